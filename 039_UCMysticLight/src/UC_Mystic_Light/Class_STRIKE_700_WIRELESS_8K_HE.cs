/*
 * Sets up default lighting profiles for one keyboard model and keeps a separate set of profiles
 * for a second lighting zone, the side light. List_Profile_Init picks the wired or wireless device
 * ID from a registry string. When ProfileFunction.CheckProfile_noLoadProfile reports false for
 * that ID, it appends one StyleSetting per style in DataCenter.CurrentPartItem to DataCenter's
 * shared lists, including a per-key table built from a 68-key or 69-key layout. The side light
 * zone has three profiles in a static list, which List_Profile_Init fills with defaults and saves
 * whenever the registry value is missing or the list is empty. LoadSideProfile and SaveSideProfile
 * move that list to and from the registry as JSON, and the *_Side properties read the entry chosen
 * by DataCenter.CurrentProfileIndex.
 */
using CS_CommonAPI;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Linq;
using Microsoft.Win32;

namespace UC_Mystic_Light
{
    /// <summary>
    /// Nearly all members are static, so every caller shares the same device ID logic, key tables
    /// and side light list; Timesleep is the only per-instance field.
    /// </summary>
    public class Class_STRIKE_700_WIRELESS_8K_HE : HID_Base
    {
        /// <summary>
        /// Both IDs use the Windows hardware ID form VID_xxxx&amp;PID_xxxx, and DeviceID chooses
        /// between them at each read.
        /// </summary>
        internal const string DeviceID_Wired = "VID_0DB0&PID_32C0";
        internal const string DeviceID_Wireless = "VID_0DB0&PID_8E9A";

        /// <summary>
        /// Not cached: each read calls MainData.GetRegKey("LED", "SSimulationData") again. A change
        /// to that registry value therefore changes the ID that later callers see, including the
        /// later reads inside List_Profile_Init.
        /// </summary>
        internal static string DeviceID
        {
            get
            {
                // Returns the wired ID only when the registry string contains it as a substring;
                // any other content, including an empty string, yields the wireless ID.
                if (MainData.GetRegKey("LED", "SSimulationData").IndexOf(DeviceID_Wired) > -1)
                {
                    return DeviceID_Wired;
                }
                else
                {
                    return DeviceID_Wireless;
                }
            }
        }

        /// <summary>
        /// Prefix of the registry value name MKTName + "_SideLight_Profile", which
        /// List_Profile_Init, LoadSideProfile and SaveSideProfile all build the same way; as a
        /// static field rather than a const, changing it at run time points all three at another
        /// value.
        /// </summary>
        internal static string MKTName = "STRIKE_700_WIRELESS_8K_HE";
        internal static string Area1 = "Keyboard";
        internal static string Area2 = "Light Bar";

        public static string FW_Version = string.Empty;
        public static string Strike700_Language = string.Empty;

        /// <summary>
        /// Loop bounds for the Customize key tables: List_Profile_Init indexes List_KB_KeyIndex or
        /// List_KB_KeyIndex_69 by position up to these counts. Each constant must not exceed the
        /// length of its table, which is 68 and 69 entries now.
        /// </summary>
        public const int iKeyNumber_US = 68;
        public const int iKeyNumber_EU = 69;
        public int Timesleep = 10;

        /// <summary>
        /// Styles offered for a single key under Customize. List_Profile_Init parses each member's
        /// name into EnumStyle, so every name here must also exist in EnumStyle; otherwise
        /// Enum.Parse throws and the catch ends the rest of initialisation.
        /// </summary>
        public enum Enum_ComboBox_LED_Style : byte
        {
            Steady = 0x00,
        }

        /// <summary>
        /// US layout with 68 entries. A key's position becomes Class_KeySetting.index, and its enum
        /// value cast to byte becomes KeyIndex, which drives the default color choice.
        /// </summary>
        private static List<Enum_KB_KeyIndex> List_KB_KeyIndex = new List<Enum_KB_KeyIndex>
        {
            Enum_KB_KeyIndex.KB_ESC,
            Enum_KB_KeyIndex.KB_1,
            Enum_KB_KeyIndex.KB_2,
            Enum_KB_KeyIndex.KB_3,
            Enum_KB_KeyIndex.KB_4,
            Enum_KB_KeyIndex.KB_5,
            Enum_KB_KeyIndex.KB_6,
            Enum_KB_KeyIndex.KB_7,
            Enum_KB_KeyIndex.KB_8,
            Enum_KB_KeyIndex.KB_9,
            Enum_KB_KeyIndex.KB_0,
            Enum_KB_KeyIndex.KB_MinusAndUnderscore,
            Enum_KB_KeyIndex.KB_EqualsAndPlus,
            Enum_KB_KeyIndex.KB_Backspace,
            Enum_KB_KeyIndex.KB_Delete,
            Enum_KB_KeyIndex.KB_Tab,
            Enum_KB_KeyIndex.KB_Q,
            Enum_KB_KeyIndex.KB_W,
            Enum_KB_KeyIndex.KB_E,
            Enum_KB_KeyIndex.KB_R,
            Enum_KB_KeyIndex.KB_T,
            Enum_KB_KeyIndex.KB_Y,
            Enum_KB_KeyIndex.KB_U,
            Enum_KB_KeyIndex.KB_I,
            Enum_KB_KeyIndex.KB_O,
            Enum_KB_KeyIndex.KB_P,
            Enum_KB_KeyIndex.KB_BracketLeft,
            Enum_KB_KeyIndex.KB_BracketRight,
            Enum_KB_KeyIndex.KB_Backslash,
            Enum_KB_KeyIndex.KB_Insert,
            Enum_KB_KeyIndex.KB_CapsLock,
            Enum_KB_KeyIndex.KB_A,
            Enum_KB_KeyIndex.KB_S,
            Enum_KB_KeyIndex.KB_D,
            Enum_KB_KeyIndex.KB_F,
            Enum_KB_KeyIndex.KB_G,
            Enum_KB_KeyIndex.KB_H,
            Enum_KB_KeyIndex.KB_J,
            Enum_KB_KeyIndex.KB_K,
            Enum_KB_KeyIndex.KB_L,
            Enum_KB_KeyIndex.KB_SemicolonAndColon,
            Enum_KB_KeyIndex.KB_ApostropheAndDoubleQuote,
            Enum_KB_KeyIndex.KB_Enter,
            Enum_KB_KeyIndex.KB_PageUp,
            Enum_KB_KeyIndex.KB_LeftShift,
            Enum_KB_KeyIndex.KB_Z,
            Enum_KB_KeyIndex.KB_X,
            Enum_KB_KeyIndex.KB_C,
            Enum_KB_KeyIndex.KB_V,
            Enum_KB_KeyIndex.KB_B,
            Enum_KB_KeyIndex.KB_N,
            Enum_KB_KeyIndex.KB_M,
            Enum_KB_KeyIndex.KB_CommaAndLessThan,
            Enum_KB_KeyIndex.KB_PeriodAndBiggerThan,
            Enum_KB_KeyIndex.KB_SlashAndQuestionMark,
            Enum_KB_KeyIndex.KB_RightShift,
            Enum_KB_KeyIndex.KB_UpArrow,
            Enum_KB_KeyIndex.KB_PageDown,
            Enum_KB_KeyIndex.KB_LeftCtrl,
            Enum_KB_KeyIndex.KB_LeftGui,
            Enum_KB_KeyIndex.KB_LeftAlt,
            Enum_KB_KeyIndex.KB_Space,
            Enum_KB_KeyIndex.KB_RightAlt,
            Enum_KB_KeyIndex.KB_FN,
            Enum_KB_KeyIndex.KB_RightGui,
            Enum_KB_KeyIndex.KB_LeftArrow,
            Enum_KB_KeyIndex.KB_DownArrow,
            Enum_KB_KeyIndex.KB_RightArrow,
        };

        /// <summary>
        /// EU layout with 69 entries, in the US order except for three changes. Enter follows
        /// BracketRight where the US list has Backslash, TildeAndShape_EU takes the US Enter slot,
        /// and Backslash is inserted after LeftShift, so each later key sits one position further
        /// on.
        /// </summary>
        private static List<Enum_KB_KeyIndex> List_KB_KeyIndex_69 = new List<Enum_KB_KeyIndex>
        {
            Enum_KB_KeyIndex.KB_ESC,
            Enum_KB_KeyIndex.KB_1,
            Enum_KB_KeyIndex.KB_2,
            Enum_KB_KeyIndex.KB_3,
            Enum_KB_KeyIndex.KB_4,
            Enum_KB_KeyIndex.KB_5,
            Enum_KB_KeyIndex.KB_6,
            Enum_KB_KeyIndex.KB_7,
            Enum_KB_KeyIndex.KB_8,
            Enum_KB_KeyIndex.KB_9,
            Enum_KB_KeyIndex.KB_0,
            Enum_KB_KeyIndex.KB_MinusAndUnderscore,
            Enum_KB_KeyIndex.KB_EqualsAndPlus,
            Enum_KB_KeyIndex.KB_Backspace,
            Enum_KB_KeyIndex.KB_Delete,
            Enum_KB_KeyIndex.KB_Tab,
            Enum_KB_KeyIndex.KB_Q,
            Enum_KB_KeyIndex.KB_W,
            Enum_KB_KeyIndex.KB_E,
            Enum_KB_KeyIndex.KB_R,
            Enum_KB_KeyIndex.KB_T,
            Enum_KB_KeyIndex.KB_Y,
            Enum_KB_KeyIndex.KB_U,
            Enum_KB_KeyIndex.KB_I,
            Enum_KB_KeyIndex.KB_O,
            Enum_KB_KeyIndex.KB_P,
            Enum_KB_KeyIndex.KB_BracketLeft,
            Enum_KB_KeyIndex.KB_BracketRight,
            Enum_KB_KeyIndex.KB_Enter,
            Enum_KB_KeyIndex.KB_Insert,
            Enum_KB_KeyIndex.KB_CapsLock,
            Enum_KB_KeyIndex.KB_A,
            Enum_KB_KeyIndex.KB_S,
            Enum_KB_KeyIndex.KB_D,
            Enum_KB_KeyIndex.KB_F,
            Enum_KB_KeyIndex.KB_G,
            Enum_KB_KeyIndex.KB_H,
            Enum_KB_KeyIndex.KB_J,
            Enum_KB_KeyIndex.KB_K,
            Enum_KB_KeyIndex.KB_L,
            Enum_KB_KeyIndex.KB_SemicolonAndColon,
            Enum_KB_KeyIndex.KB_ApostropheAndDoubleQuote,
            Enum_KB_KeyIndex.KB_TildeAndShape_EU,
            Enum_KB_KeyIndex.KB_PageUp,
            Enum_KB_KeyIndex.KB_LeftShift,
            Enum_KB_KeyIndex.KB_Backslash,
            Enum_KB_KeyIndex.KB_Z,
            Enum_KB_KeyIndex.KB_X,
            Enum_KB_KeyIndex.KB_C,
            Enum_KB_KeyIndex.KB_V,
            Enum_KB_KeyIndex.KB_B,
            Enum_KB_KeyIndex.KB_N,
            Enum_KB_KeyIndex.KB_M,
            Enum_KB_KeyIndex.KB_CommaAndLessThan,
            Enum_KB_KeyIndex.KB_PeriodAndBiggerThan,
            Enum_KB_KeyIndex.KB_SlashAndQuestionMark,
            Enum_KB_KeyIndex.KB_RightShift,
            Enum_KB_KeyIndex.KB_UpArrow,
            Enum_KB_KeyIndex.KB_PageDown,
            Enum_KB_KeyIndex.KB_LeftCtrl,
            Enum_KB_KeyIndex.KB_LeftGui,
            Enum_KB_KeyIndex.KB_LeftAlt,
            Enum_KB_KeyIndex.KB_Space,
            Enum_KB_KeyIndex.KB_RightAlt,
            Enum_KB_KeyIndex.KB_FN,
            Enum_KB_KeyIndex.KB_RightGui,
            Enum_KB_KeyIndex.KB_LeftArrow,
            Enum_KB_KeyIndex.KB_DownArrow,
            Enum_KB_KeyIndex.KB_RightArrow,
        };

        /// <summary>
        /// Called to prepare defaults for both zones. The main zone is rebuilt only when the
        /// profile check for DeviceID returns false, whereas the side light block at the end runs
        /// on its own condition either way. Any exception ends the call at the catch without
        /// undoing entries already added to the shared lists.
        /// </summary>
        public static void List_Profile_Init()
        {
            try
            {
                // DeviceID is read again for the profile check and for each new DeviceSetting; all
                // of them agree only while the simulation registry value stays the same during the
                // call.
                DataCenter.CurrentMainDeviceName = DeviceID;

                // Created on demand, so the check below never calls through a null
                // ProfileFunction.
                if (DataCenter.CurrentProfileFunction == null)
                {
                    DataCenter.CurrentProfileFunction = new ProfileFunction();
                }

                // When the check returns true, the main zone's current settings are left untouched
                // and only the side light block below can change anything.
                if (DataCenter.CurrentProfileFunction.CheckProfile_noLoadProfile(DeviceID) == false)
                {
                    if (DataCenter.CurrentList_DeviceSetting == null)
                    {
                        DataCenter.CurrentList_DeviceSetting = new List<DeviceSetting>();
                    }

                    // Two paths. With no current device, a new DeviceSetting whose selected style
                    // is Wave is appended to the device list. With one,
                    // DataCenter.CurrentStyleIndex is set to Wave's position and
                    // DataCenter.CurrentList_StyleSetting is replaced by an empty list. FindIndex
                    // yields -1 if CurrentPartItem.Style has no Wave, and that -1 is stored
                    // unchanged.
                    if (DataCenter.CurrentDeviceSetting == null)
                    {
                        DeviceSetting Device = new DeviceSetting
                        {
                            DeviceName = DeviceID,
                            StyleSelectIndex = DataCenter.CurrentPartItem.Style.FindIndex(x => x == EnumStyle.Wave),
                            StyleData = new List<StyleSetting>(),
                        };

                        // The loop below appends styles to DataCenter.CurrentList_StyleSetting,
                        // not to this Device.StyleData directly.
                        DataCenter.CurrentList_DeviceSetting.Add(Device);
                    }
                    else
                    {
                        DataCenter.CurrentStyleIndex = DataCenter.CurrentPartItem.Style.FindIndex(x => x == EnumStyle.Wave);
                        DataCenter.CurrentList_StyleSetting = new List<StyleSetting>();
                    }

                    // index follows positions in CurrentPartItem.Style, so each StyleIndex equals
                    // its list position; for a style list Steady, Breath, Wave, the Wave entry
                    // gets StyleIndex 2, matching the selected index 2 set above.
                    var index = 0;
                    foreach (var Style in DataCenter.CurrentPartItem.Style)
                    {
                        // Common defaults for every style are an active effect and Brightness 3;
                        // the switch adds style-specific fields, and styles without a case keep
                        // only these.
                        var S = new StyleSetting
                        {
                            StyleIndex = index,
                            Style = Style,
                            LEDEffect = true,
                            Brightness = 3,
                        };

                        switch (Style)
                        {
                            // Steady gets one red color (255,0,0) with RGBMode off, and no Speed
                            // or Direction.
                            case EnumStyle.Steady:
                                S.RGBMode = false;
                                List<ColorSetting> colorSetting = new List<ColorSetting>
                            {
                                new ColorSetting
                                {
                                    ColorR = 255,
                                    ColorG = 0,
                                    ColorB = 0,
                                    ToggleButton = true,
                                },
                            };
                                // The one-entry template is copied field by field into new
                                // ColorSetting objects in S.Color; each colored case below repeats
                                // the same copy pattern with its own template.
                                S.Color = new List<ColorSetting>();
                                for (var i = 0; i < colorSetting.Count; i++)
                                {
                                    var C = new ColorSetting
                                    {
                                        ColorR = colorSetting[i].ColorR,
                                        ColorG = colorSetting[i].ColorG,
                                        ColorB = colorSetting[i].ColorB,
                                        ToggleButton = colorSetting[i].ToggleButton,
                                    };
                                    S.Color.Add(C);
                                }
                                break;

                            // Breath uses the same red color and RGBMode off as Steady, plus Speed
                            // 2.
                            case EnumStyle.Breath:
                                S.RGBMode = false;
                                List<ColorSetting> BcolorSetting = new List<ColorSetting>
                            {
                                new ColorSetting
                                {
                                    ColorR = 255,
                                    ColorG = 0,
                                    ColorB = 0,
                                    ToggleButton = true,
                                },
                            };
                                S.Color = new List<ColorSetting>();
                                for (var i = 0; i < BcolorSetting.Count; i++)
                                {
                                    var C = new ColorSetting
                                    {
                                        ColorR = BcolorSetting[i].ColorR,
                                        ColorG = BcolorSetting[i].ColorG,
                                        ColorB = BcolorSetting[i].ColorB,
                                        ToggleButton = BcolorSetting[i].ToggleButton,
                                    };
                                    S.Color.Add(C);
                                }
                                S.Speed = 2;
                                break;

                            // Wave turns RGBMode on with red, Speed 2 and Direction 1; it is also
                            // the style preselected for the device above.
                            case EnumStyle.Wave:
                                S.RGBMode = true;
                                List<ColorSetting> WcolorSetting = new List<ColorSetting>
                            {
                                new ColorSetting
                                {
                                    ColorR = 255,
                                    ColorG = 0,
                                    ColorB = 0,
                                    ToggleButton = true,
                                },
                            };
                                S.Color = new List<ColorSetting>();
                                for (var i = 0; i < WcolorSetting.Count; i++)
                                {
                                    var C = new ColorSetting
                                    {
                                        ColorR = WcolorSetting[i].ColorR,
                                        ColorG = WcolorSetting[i].ColorG,
                                        ColorB = WcolorSetting[i].ColorB,
                                        ToggleButton = WcolorSetting[i].ToggleButton,
                                    };
                                    S.Color.Add(C);
                                }
                                S.Speed = 2;
                                S.Direction = 1;
                                break;

                            // Reactive has RGBMode on, red, and Speed 2, with no Direction.
                            case EnumStyle.Reactive:
                                S.RGBMode = true;
                                List<ColorSetting> RcolorSetting = new List<ColorSetting>
                            {
                                new ColorSetting
                                {
                                    ColorR = 255,
                                    ColorG = 0,
                                    ColorB = 0,
                                    ToggleButton = true,
                                },
                            };
                                S.Color = new List<ColorSetting>();
                                for (var i = 0; i < RcolorSetting.Count; i++)
                                {
                                    var C = new ColorSetting
                                    {
                                        ColorR = RcolorSetting[i].ColorR,
                                        ColorG = RcolorSetting[i].ColorG,
                                        ColorB = RcolorSetting[i].ColorB,
                                        ToggleButton = RcolorSetting[i].ToggleButton,
                                    };
                                    S.Color.Add(C);
                                }
                                S.Speed = 2;
                                break;

                            // Whirlpool gets no color list and does not set RGBMode, leaving
                            // StyleSetting's default; only Speed 2 and Direction 10 are set.
                            case EnumStyle.Whirlpool:
                                S.Speed = 2;
                                S.Direction = 10;
                                break;

                            // Horizon has RGBMode on, red, and Speed 2.
                            case EnumStyle.Horizon:
                                S.RGBMode = true;
                                List<ColorSetting> HcolorSetting = new List<ColorSetting>
                            {
                                new ColorSetting
                                {
                                    ColorR = 255,
                                    ColorG = 0,
                                    ColorB = 0,
                                    ToggleButton = true,
                                },
                            };
                                S.Color = new List<ColorSetting>();
                                for (var i = 0; i < HcolorSetting.Count; i++)
                                {
                                    var C = new ColorSetting
                                    {
                                        ColorR = HcolorSetting[i].ColorR,
                                        ColorG = HcolorSetting[i].ColorG,
                                        ColorB = HcolorSetting[i].ColorB,
                                        ToggleButton = HcolorSetting[i].ToggleButton,
                                    };
                                    S.Color.Add(C);
                                }
                                S.Speed = 2;
                                break;

                            // Ripple has the same defaults as Horizon: RGBMode on, red, and Speed
                            // 2.
                            case EnumStyle.Ripple:
                                S.RGBMode = true;
                                List<ColorSetting> RPcolorSetting = new List<ColorSetting>
                            {
                                new ColorSetting
                                {
                                    ColorR = 255,
                                    ColorG = 0,
                                    ColorB = 0,
                                    ToggleButton = true,
                                },
                            };
                                S.Color = new List<ColorSetting>();
                                for (var i = 0; i < RPcolorSetting.Count; i++)
                                {
                                    var C = new ColorSetting
                                    {
                                        ColorR = RPcolorSetting[i].ColorR,
                                        ColorG = RPcolorSetting[i].ColorG,
                                        ColorB = RPcolorSetting[i].ColorB,
                                        ToggleButton = RPcolorSetting[i].ToggleButton,
                                    };
                                    S.Color.Add(C);
                                }
                                S.Speed = 2;
                                break;

                            // Music sets Direction 17 and, unlike the other colored styles here,
                            // no Speed.
                            case EnumStyle.Music:
                                S.RGBMode = true;
                                List<ColorSetting> MUcolorSetting = new List<ColorSetting>
                            {
                                new ColorSetting
                                {
                                    ColorR = 255,
                                    ColorG = 0,
                                    ColorB = 0,
                                    ToggleButton = true,
                                },
                            };
                                S.Color = new List<ColorSetting>();
                                for (var i = 0; i < MUcolorSetting.Count; i++)
                                {
                                    var C = new ColorSetting
                                    {
                                        ColorR = MUcolorSetting[i].ColorR,
                                        ColorG = MUcolorSetting[i].ColorG,
                                        ColorB = MUcolorSetting[i].ColorB,
                                        ToggleButton = MUcolorSetting[i].ToggleButton,
                                    };
                                    S.Color.Add(C);
                                }
                                S.Direction = 17;
                                break;

                            // Customize holds one Class_KeySetting per physical key plus the list
                            // of styles a key can take; the first style item is selected.
                            case EnumStyle.Customize:
                                S.Device_Customized_Setting = new Device_Customized_Setting
                                {
                                    Cust_StyleSelectedIndex = 0,
                                    List_KeySetting = new List<Class_KeySetting>(),
                                    List_StyleItem = new List<Class_StyleItem>()
                                };

                                // Only the exact string EU selects the 69-key table; any other
                                // value returned for Strike700_Language falls through to the US
                                // table.
                                if (MainData.GetRegKey("LED", "Strike700_Language") == "EU")
                                {
                                    for (int i = 0; i < iKeyNumber_EU; i++)
                                    {
                                        Class_KeySetting itemFX = new Class_KeySetting();
                                        itemFX.index = i;
                                        // The enum value, not the position, is stored and switched
                                        // on below, so a key keeps its default color even when the
                                        // EU table moves it to another slot.
                                        itemFX.KeyIndex = (byte)List_KB_KeyIndex_69[i];
                                        itemFX.LEDStyle = EnumStyle.Steady;
                                        itemFX.ColorBall_RGB = new List<ColorSetting>();
                                        // Picks one default color by enum value. Values 0x11–0x14
                                        // get (255,0,255), 0x1f–0x22 red, 0x2d–0x30 blue, and
                                        // 0x1e, 0x45 and 0x48 green. Every other key gets (0,0,0),
                                        // still with ToggleButton true. A case value that no table
                                        // entry carries simply never matches.
                                        switch (itemFX.KeyIndex)
                                        {
                                            case 0x11:
                                            case 0x12:
                                            case 0x13:
                                            case 0x14:
                                                ColorSetting _cs = new ColorSetting
                                                {
                                                    ColorR = 255,
                                                    ColorG = 0,
                                                    ColorB = 255,
                                                    ToggleButton = true,
                                                };
                                                itemFX.ColorBall_RGB.Add(_cs);
                                                break;

                                            case 0x1f:
                                            case 0x20:
                                            case 0x21:
                                            case 0x22:
                                                ColorSetting _cs1 = new ColorSetting
                                                {
                                                    ColorR = 255,
                                                    ColorG = 0,
                                                    ColorB = 0,
                                                    ToggleButton = true,
                                                };
                                                itemFX.ColorBall_RGB.Add(_cs1);
                                                break;

                                            case 0x2d:
                                            case 0x2e:
                                            case 0x2f:
                                            case 0x30:
                                                ColorSetting _cs2 = new ColorSetting
                                                {
                                                    ColorR = 0,
                                                    ColorG = 0,
                                                    ColorB = 255,
                                                    ToggleButton = true,
                                                };
                                                itemFX.ColorBall_RGB.Add(_cs2);
                                                break;

                                            case 0x1e:
                                            case 0x45:
                                            case 0x48:
                                                ColorSetting _cs3 = new ColorSetting
                                                {
                                                    ColorR = 0,
                                                    ColorG = 255,
                                                    ColorB = 0,
                                                    ToggleButton = true,
                                                };
                                                itemFX.ColorBall_RGB.Add(_cs3);
                                                break;

                                            // Keys outside the listed values start unlit at
                                            // (0,0,0), yet remain enabled through ToggleButton.
                                            default:
                                                ColorSetting _cs4 = new ColorSetting
                                                {
                                                    ColorR = 0,
                                                    ColorG = 0,
                                                    ColorB = 0,
                                                    ToggleButton = true,
                                                };
                                                itemFX.ColorBall_RGB.Add(_cs4);
                                                break;
                                        }
                                        // Appended in table order, so List_KeySetting[i].index
                                        // equals i.
                                        S.Device_Customized_Setting.List_KeySetting.Add(itemFX);
                                    }
                                }
                                else
                                {
                                    // Same per-key build as the EU branch over the 68-entry US
                                    // table; the two color switches are separate copies, so a
                                    // change to one must be made to the other.
                                    for (int i = 0; i < iKeyNumber_US; i++)
                                    {
                                        Class_KeySetting itemFX = new Class_KeySetting();
                                        itemFX.index = i;
                                        itemFX.KeyIndex = (byte)List_KB_KeyIndex[i];
                                        itemFX.LEDStyle = EnumStyle.Steady;
                                        itemFX.ColorBall_RGB = new List<ColorSetting>();
                                        switch (itemFX.KeyIndex)
                                        {
                                            case 0x11:
                                            case 0x12:
                                            case 0x13:
                                            case 0x14:
                                                ColorSetting _cs = new ColorSetting
                                                {
                                                    ColorR = 255,
                                                    ColorG = 0,
                                                    ColorB = 255,
                                                    ToggleButton = true,
                                                };
                                                itemFX.ColorBall_RGB.Add(_cs);
                                                break;

                                            case 0x1f:
                                            case 0x20:
                                            case 0x21:
                                            case 0x22:
                                                ColorSetting _cs1 = new ColorSetting
                                                {
                                                    ColorR = 255,
                                                    ColorG = 0,
                                                    ColorB = 0,
                                                    ToggleButton = true,
                                                };
                                                itemFX.ColorBall_RGB.Add(_cs1);
                                                break;

                                            case 0x2d:
                                            case 0x2e:
                                            case 0x2f:
                                            case 0x30:
                                                ColorSetting _cs2 = new ColorSetting
                                                {
                                                    ColorR = 0,
                                                    ColorG = 0,
                                                    ColorB = 255,
                                                    ToggleButton = true,
                                                };
                                                itemFX.ColorBall_RGB.Add(_cs2);
                                                break;

                                            case 0x1e:
                                            case 0x45:
                                            case 0x48:
                                                ColorSetting _cs3 = new ColorSetting
                                                {
                                                    ColorR = 0,
                                                    ColorG = 255,
                                                    ColorB = 0,
                                                    ToggleButton = true,
                                                };
                                                itemFX.ColorBall_RGB.Add(_cs3);
                                                break;

                                            default:
                                                ColorSetting _cs4 = new ColorSetting
                                                {
                                                    ColorR = 0,
                                                    ColorG = 0,
                                                    ColorB = 0,
                                                    ToggleButton = true,
                                                };
                                                itemFX.ColorBall_RGB.Add(_cs4);
                                                break;
                                        }
                                        S.Device_Customized_Setting.List_KeySetting.Add(itemFX);
                                    }
                                }

                                // Builds one Class_StyleItem per Enum_ComboBox_LED_Style member;
                                // only Steady receives a color list, so a newly added member would
                                // get no ColorBall_RGB unless a branch is added here.
                                foreach (Enum_ComboBox_LED_Style item in Enum.GetValues(typeof(Enum_ComboBox_LED_Style)))
                                {
                                    Class_StyleItem ComboItem = new Class_StyleItem();
                                    // Conversion goes through the member name, so the byte values
                                    // of Enum_ComboBox_LED_Style need not match EnumStyle's
                                    // values, only the names.
                                    ComboItem.Style = (EnumStyle)Enum.Parse(typeof(EnumStyle), item.ToString());
                                    if (ComboItem.Style == EnumStyle.Steady)
                                    {
                                        List<ColorSetting> CcolorSetting = new List<ColorSetting>
                                        {
                                            new ColorSetting
                                            {
                                                ColorR = 255,
                                                ColorG = 0,
                                                ColorB = 0,
                                                ToggleButton = true,
                                            },
                                        };
                                        List<ColorSetting> RGB = new List<ColorSetting>();
                                        for (var i = 0; i < CcolorSetting.Count; i++)
                                        {
                                            // Convert.ToByte throws for values outside 0–255; the
                                            // template holds only 255 and 0, so it stays in range.
                                            ColorSetting C = new ColorSetting
                                            {
                                                ColorR = Convert.ToByte(CcolorSetting[i].ColorR),
                                                ColorG = Convert.ToByte(CcolorSetting[i].ColorG),
                                                ColorB = Convert.ToByte(CcolorSetting[i].ColorB),
                                                ToggleButton = CcolorSetting[i].ToggleButton,
                                            };
                                            RGB.Add(C);
                                        }
                                        ComboItem.ColorBall_RGB = RGB;
                                    }
                                    S.Device_Customized_Setting.List_StyleItem.Add(ComboItem);
                                }
                                break;

                            // Off keeps only the common fields: no colors, speed or direction.
                            case EnumStyle.Off:
                                break;

                            default:
                                break;
                        }
                        // Each style's settings go to the shared DataCenter list in
                        // CurrentPartItem.Style order, so list position and StyleIndex agree.
                        DataCenter.CurrentList_StyleSetting.Add(S);
                        index++;
                    }
                }

                // Rebuilds side light defaults when the registry value is absent or the in-memory
                // list is empty. If the value exists but LoadSideProfile has not filled the list
                // yet, this rebuild runs, and SaveSideProfile then overwrites the stored value
                // with defaults. LoadSideProfile must therefore run first for saved side profiles
                // to survive.
                if (!Class_Registry.IsKeyNameExist(DataCenter.Path_Reg_ML_LED, MKTName + "_SideLight_Profile") || List_DeviceSetting_Side.Count == 0)
                {
                    // Cleared first, so the list ends with exactly SideProfileCount entries and no
                    // leftovers from an earlier load.
                    List_DeviceSetting_Side.Clear();
                    // All three side profiles start identical; DeviceSetting_Side later picks one
                    // of them by DataCenter.CurrentProfileIndex.
                    for (int p = 0; p < SideProfileCount; p++)
                    {
                        // StyleSelectIndex 3 is the fourth entry of enumStyle_Side, Wave (Off 0,
                        // Steady 1, ColorCycle 2, Wave 3).
                        DeviceSetting Device = new DeviceSetting
                        {
                            DeviceName = DeviceID,
                            StyleSelectIndex = 3,
                            StyleData = new List<StyleSetting>(),
                        };
                        int index = 0;
                        // One StyleSetting per side style, with StyleIndex equal to its position
                        // in enumStyle_Side.
                        foreach (var Style in enumStyle_Side)
                        {
                            StyleSetting S = new StyleSetting
                            {
                                StyleIndex = index,
                                Style = Style,
                                LEDEffect = true,
                                Brightness = 3,
                            };

                            switch (Style)
                            {
                                // Side light Steady turns RGBMode on, unlike the main zone's
                                // Steady, with one red color.
                                case EnumStyle.Steady:
                                    S.RGBMode = true;
                                    List<ColorSetting> colorSetting = new List<ColorSetting>
                                    {
                                        new ColorSetting
                                        {
                                            ColorR = 255,
                                            ColorG = 0,
                                            ColorB = 0,
                                            ToggleButton = true,
                                        },
                                    };
                                    S.Color = new List<ColorSetting>();
                                    for (var i = 0; i < colorSetting.Count; i++)
                                    {
                                        var C = new ColorSetting
                                        {
                                            ColorR = colorSetting[i].ColorR,
                                            ColorG = colorSetting[i].ColorG,
                                            ColorB = colorSetting[i].ColorB,
                                            ToggleButton = colorSetting[i].ToggleButton,
                                        };
                                        S.Color.Add(C);
                                    }
                                    break;

                                // ColorCycle gets no color list, only RGBMode on and Speed 2.
                                case EnumStyle.ColorCycle:
                                    S.RGBMode = true;
                                    S.Speed = 2;
                                    break;

                                // Side light Wave has red and Speed 2 but, unlike the main zone
                                // Wave, no Direction.
                                case EnumStyle.Wave:
                                    S.RGBMode = true;
                                    List<ColorSetting> WcolorSetting = new List<ColorSetting>
                                    {
                                        new ColorSetting
                                        {
                                            ColorR = 255,
                                            ColorG = 0,
                                            ColorB = 0,
                                            ToggleButton = true,
                                        },
                                    };
                                    S.Color = new List<ColorSetting>();
                                    for (var i = 0; i < WcolorSetting.Count; i++)
                                    {
                                        var C = new ColorSetting
                                        {
                                            ColorR = WcolorSetting[i].ColorR,
                                            ColorG = WcolorSetting[i].ColorG,
                                            ColorB = WcolorSetting[i].ColorB,
                                            ToggleButton = WcolorSetting[i].ToggleButton,
                                        };
                                        S.Color.Add(C);
                                    }
                                    S.Speed = 2;
                                    break;

                                case EnumStyle.Off:
                                    break;

                                default:
                                    break;
                            }
                            Device.StyleData.Add(S);
                            index++;
                        }
                        List_DeviceSetting_Side.Add(Device);
                    }
                    // Saved right away so the registry value exists; later calls skip this rebuild
                    // as long as the list is non-empty too.
                    SaveSideProfile();
                }

            }
            catch (Exception ex)
            {
                // Logs the source file name from the current stack frame, the method name and the
                // full exception text; the file name can come out empty when no symbol information
                // is available.
                DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Backing list for all side light profiles, shared by LoadSideProfile, SaveSideProfile and
        /// List_Profile_Init.
        /// </summary>
        public static List<DeviceSetting> List_DeviceSetting_Side
        {
            get
            {
                return list_DeviceSetting_Side;
            }
            set
            {
                // A null assignment becomes an empty list, so the getter never returns null and
                // callers can read Count safely.
                list_DeviceSetting_Side = value ?? new List<DeviceSetting>();
            }
        }

        /// <summary>
        /// Indexes the side light list with DataCenter.CurrentProfileIndex, the same index the rest
        /// of the program uses for the current profile. It must lie between 0 and Count-1, which is
        /// 0–2 after defaults; otherwise List throws ArgumentOutOfRangeException, as does every
        /// property built on this one.
        /// </summary>
        public static DeviceSetting DeviceSetting_Side
        {
            get
            {
                return List_DeviceSetting_Side[DataCenter.CurrentProfileIndex];
            }
            set
            {
                // A null assignment is replaced by a fresh DeviceSetting in the same slot, so the
                // list length never changes through this setter.
                List_DeviceSetting_Side[DataCenter.CurrentProfileIndex] = value ?? new DeviceSetting();
            }
        }

        /// <summary>
        /// Style list of the current side profile; a null assignment becomes an empty list, so
        /// CurrentStyle_Side then returns null instead of throwing.
        /// </summary>
        public static List<StyleSetting> CurrentStyleSettings_Side
        {
            get
            {
                return DeviceSetting_Side.StyleData;
            }
            set
            {
                DeviceSetting_Side.StyleData = value ?? new List<StyleSetting>();
            }
        }

        /// <summary>
        /// Selected style position of the current side profile, read back by CurrentStyle_Side; the
        /// setter does no range check.
        /// </summary>
        public static int CurrentStyleIndex_Side
        {
            get
            {
                return DeviceSetting_Side.StyleSelectIndex;
            }
            set
            {
                DeviceSetting_Side.StyleSelectIndex = value;
            }
        }

        /// <summary>
        /// Returns null instead of throwing when the style list is null or empty or the selected
        /// index is out of range. For example, the defaults have 4 styles and index 3, giving the
        /// Wave entry, while an index of 4 or -1 yields null. An out-of-range profile index still
        /// throws through DeviceSetting_Side.
        /// </summary>
        public static StyleSetting CurrentStyle_Side
        {
            get
            {
                if (DeviceSetting_Side.StyleData == null || DeviceSetting_Side.StyleData.Count == 0)
                {
                    return null;
                }

                // Read once so the range check and the lookup use the same value.
                int id = CurrentStyleIndex_Side;

                if (id < 0 || id >= DeviceSetting_Side.StyleData.Count)
                {
                    return null;
                }

                return DeviceSetting_Side.StyleData[id];
            }
        }

        /// <summary>
        /// Member values 0 to 3 line up with the positions in enumStyle_Side, so one can stand for
        /// the other as long as both keep this order.
        /// </summary>
        public enum Enum_SideStyle
        {
            Off,
            Steady,
            ColorCycle,
            Wave
        }

        /// <summary>
        /// Number of side light profiles created by List_Profile_Init, and therefore the valid
        /// range 0–2 for DataCenter.CurrentProfileIndex when DeviceSetting_Side is read after
        /// defaults.
        /// </summary>
        private const int SideProfileCount = 3;

        /// <summary>
        /// Order fixes each side style's StyleIndex and what the default StyleSelectIndex 3 means;
        /// reordering changes the style preselected in new profiles.
        /// </summary>
        static List<EnumStyle> enumStyle_Side = new List<EnumStyle>
        {
            EnumStyle.Off,
            EnumStyle.Steady,
            EnumStyle.ColorCycle,
            EnumStyle.Wave,
        };

        /// <summary>
        /// Starts empty, so until LoadSideProfile or List_Profile_Init fills it, DeviceSetting_Side
        /// would throw on any index.
        /// </summary>
        static List<DeviceSetting> list_DeviceSetting_Side = new List<DeviceSetting>();

        /// <summary>
        /// Does nothing when the registry value is absent, leaving the current list as it is;
        /// List_Profile_Init then fills and saves defaults.
        /// </summary>
        public static void LoadSideProfile()
        {
            try
            {
                if (Class_Registry.IsKeyNameExist(DataCenter.Path_Reg_ML_LED, MKTName + "_SideLight_Profile"))
                {
                    // Replaces the whole list through the property setter, so a null result
                    // becomes an empty list. If the registry read or deserialisation throws, the
                    // assignment is skipped, the previous list stays, and the error is only
                    // logged.
                    List_DeviceSetting_Side = EX_JSON.JSONDeSerializer<List<DeviceSetting>>(Class_Registry.GetKeyValue(DataCenter.Path_Reg_ML_LED, MKTName + "_SideLight_Profile"));
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Writes every side profile as one JSON string (a REG_SZ value), replacing what was stored
        /// before; failures are only logged and the caller is not told.
        /// </summary>
        public static void SaveSideProfile()
        {
            try
            {
                Class_Registry.SetKeyValue(DataCenter.Path_Reg_ML_LED, MKTName + "_SideLight_Profile", EX_JSON.JSONSerializer<List<DeviceSetting>>(List_DeviceSetting_Side), Microsoft.Win32.RegistryValueKind.String);
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }
    }
}
