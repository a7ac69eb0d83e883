/*
 * Builds the default lighting profile for one keyboard model when the profile store has none for
 * it, and decides which of two hardware IDs that model is addressed by. DeviceID picks the ID from
 * a simulation string in the registry. List_Profile_Init uses that ID as the device name, asks the
 * shared ProfileFunction whether a profile already exists, and if not fills DataCenter's shared
 * lists with one StyleSetting per entry of DataCenter.CurrentPartItem.Style. Each style gets fixed
 * starting colors, speed, direction and similar values; the Customize style also gets a per-key
 * color table sized by the keyboard layout and style items taken from Enum_ComboBox_LED_Style.
 * DataCenter.CurrentPartItem must be set before the call, because its Style list drives the whole
 * loop, and exceptions inside the method are logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace UC_Mystic_Light
{
    /// <summary>
    /// The static members work only on DataCenter's shared state; device and Timesleep are
    /// per-instance and List_Profile_Init does not use them.
    /// </summary>
    public class Class_STRIKE_PRO_WIRELESS : HID_Base
    {
        /// <summary>
        /// Recomputed on every read: the registry value LED/SSimulationData is fetched and searched
        /// for DeviceID_1620, and if that text appears anywhere in it the result is DeviceID_1620,
        /// otherwise DeviceID_B231. So a string such as "x;VID_0DB0&amp;PID_1620;y" selects the
        /// 1620 ID and an empty string selects B231. List_Profile_Init reads this several times, so
        /// each of those reads queries the registry again.
        /// </summary>
        internal static string DeviceID
        {
            get
            {
                bool flag = MainData.GetRegKey("LED", "SSimulationData").IndexOf(Class_STRIKE_PRO_WIRELESS.DeviceID_1620) > -1;
                string result;
                if (flag)
                {
                    result = Class_STRIKE_PRO_WIRELESS.DeviceID_1620;
                }
                else
                {
                    result = Class_STRIKE_PRO_WIRELESS.DeviceID_B231;
                }
                return result;
            }
        }

        /// <summary>
        /// Builds first-run defaults only when CheckProfile_noLoadProfile returns false for
        /// DeviceID; when it returns true the method only sets CurrentMainDeviceName and, if
        /// needed, creates ProfileFunction, leaving every list untouched.
        /// </summary>
        public static void List_Profile_Init()
        {
            try
            {
                // Set before the profile check so the current device name is updated whether or
                // not defaults are built.
                DataCenter.CurrentMainDeviceName = Class_STRIKE_PRO_WIRELESS.DeviceID;
                // Created lazily so the profile check below always has an instance to call; an
                // existing instance is reused as is.
                bool flag = DataCenter.CurrentProfileFunction == null;
                if (flag)
                {
                    DataCenter.CurrentProfileFunction = new ProfileFunction();
                }
                bool flag2 = DataCenter.CurrentProfileFunction.CheckProfile_noLoadProfile(Class_STRIKE_PRO_WIRELESS.DeviceID);
                if (!flag2)
                {
                    bool flag3 = DataCenter.CurrentList_DeviceSetting == null;
                    if (flag3)
                    {
                        DataCenter.CurrentList_DeviceSetting = new List<DeviceSetting>();
                    }
                    // With no current DeviceSetting, a new one is appended holding an empty
                    // StyleData list and StyleSelectIndex at the position of Wave in the style
                    // list (FindIndex gives -1 if Wave is absent). In this branch
                    // CurrentList_StyleSetting is not reset, so the loop below appends to whatever
                    // list it already refers to.
                    bool flag4 = DataCenter.CurrentDeviceSetting == null;
                    if (flag4)
                    {
                        DeviceSetting hasdata = new DeviceSetting
                        {
                            DeviceName = Class_STRIKE_PRO_WIRELESS.DeviceID,
                            StyleSelectIndex = DataCenter.CurrentPartItem.Style.FindIndex((EnumStyle x) => x == EnumStyle.Wave),
                            StyleData = new List<StyleSetting>()
                        };
                        DataCenter.CurrentList_DeviceSetting.Add(hasdata);
                    }
                    else
                    {
                        // With an existing DeviceSetting, the current style index points at Wave
                        // and the style list is replaced with an empty one, so the loop fills it
                        // from scratch. Example: if Style is [Steady, Breath, Wave],
                        // CurrentStyleIndex becomes 2.
                        DataCenter.CurrentStyleIndex = DataCenter.CurrentPartItem.Style.FindIndex((EnumStyle x) => x == EnumStyle.Wave);
                        DataCenter.CurrentList_StyleSetting = new List<StyleSetting>();
                    }
                    // j counts loop passes, so each StyleSetting's StyleIndex equals its position
                    // in CurrentPartItem.Style; with [Steady, Customize] they get 0 and 1.
                    int j = 0;
                    foreach (EnumStyle val in DataCenter.CurrentPartItem.Style)
                    {
                        // Every style starts with LEDEffect on and Brightness 3; the switch then
                        // adds what that style needs, and a style with no case keeps only these
                        // values.
                        StyleSetting styleSetting = new StyleSetting
                        {
                            StyleIndex = j,
                            Style = val,
                            LEDEffect = true,
                            Brightness = 3
                        };
                        switch (val)
                        {
                            case EnumStyle.Steady:
                            {
                                styleSetting.RGBMode = false;
                                // Each case builds a template list and then copies it entry by
                                // entry into a new Color list, so the stored ColorSetting objects
                                // are separate from the template. Steady gets one entry, R=0xff,
                                // G=0, B=0, with RGBMode off and no speed.
                                List<ColorSetting> list_old = new List<ColorSetting>
                                {
                                    new ColorSetting
                                    {
                                        ColorR = 0xff,
                                        ColorG = 0,
                                        ColorB = 0,
                                        ToggleButton = true
                                    }
                                };
                                styleSetting.Color = new List<ColorSetting>();
                                for (int k = 0; k < list_old.Count; k++)
                                {
                                    ColorSetting colorSetting = new ColorSetting
                                    {
                                        ColorR = list_old[k].ColorR,
                                        ColorG = list_old[k].ColorG,
                                        ColorB = list_old[k].ColorB,
                                        ToggleButton = list_old[k].ToggleButton
                                    };
                                    styleSetting.Color.Add(colorSetting);
                                }
                                break;
                            }
                            case EnumStyle.Breath:
                            {
                                styleSetting.RGBMode = false;
                                // Two entries, (0, 0xff, 0xff) and (0xff, 0, 0xff), both toggled
                                // on; RGBMode stays off here, while ColorCycle and Wave use the
                                // same pair with RGBMode on.
                                List<ColorSetting> list_old2 = new List<ColorSetting>
                                {
                                    new ColorSetting
                                    {
                                        ColorR = 0,
                                        ColorG = 0xff,
                                        ColorB = 0xff,
                                        ToggleButton = true
                                    },
                                    new ColorSetting
                                    {
                                        ColorR = 0xff,
                                        ColorG = 0,
                                        ColorB = 0xff,
                                        ToggleButton = true
                                    }
                                };
                                styleSetting.Color = new List<ColorSetting>();
                                for (int l = 0; l < list_old2.Count; l++)
                                {
                                    ColorSetting colorSetting2 = new ColorSetting
                                    {
                                        ColorR = list_old2[l].ColorR,
                                        ColorG = list_old2[l].ColorG,
                                        ColorB = list_old2[l].ColorB,
                                        ToggleButton = list_old2[l].ToggleButton
                                    };
                                    styleSetting.Color.Add(colorSetting2);
                                }
                                styleSetting.Speed = 2;
                                break;
                            }
                            case EnumStyle.ColorCycle:
                            {
                                styleSetting.RGBMode = true;
                                List<ColorSetting> list_old = new List<ColorSetting>
                                {
                                    new ColorSetting
                                    {
                                        ColorR = 0,
                                        ColorG = 0xff,
                                        ColorB = 0xff,
                                        ToggleButton = true
                                    },
                                    new ColorSetting
                                    {
                                        ColorR = 0xff,
                                        ColorG = 0,
                                        ColorB = 0xff,
                                        ToggleButton = true
                                    }
                                };
                                styleSetting.Color = new List<ColorSetting>();
                                for (int k = 0; k < list_old.Count; k++)
                                {
                                    ColorSetting colorSetting = new ColorSetting
                                    {
                                        ColorR = list_old[k].ColorR,
                                        ColorG = list_old[k].ColorG,
                                        ColorB = list_old[k].ColorB,
                                        ToggleButton = list_old[k].ToggleButton
                                    };
                                    styleSetting.Color.Add(colorSetting);
                                }
                                styleSetting.Speed = 2;
                                break;
                            }
                            // Dance and Whirlpool set no colors and no RGBMode, so Color and
                            // RGBMode keep whatever defaults StyleSetting gives them.
                            case EnumStyle.Dance:
                                styleSetting.Speed = 2;
                                break;
                            case EnumStyle.Wave:
                            {
                                styleSetting.RGBMode = true;
                                List<ColorSetting> list_old = new List<ColorSetting>
                                {
                                    new ColorSetting
                                    {
                                        ColorR = 0,
                                        ColorG = 0xff,
                                        ColorB = 0xff,
                                        ToggleButton = true
                                    },
                                    new ColorSetting
                                    {
                                        ColorR = 0xff,
                                        ColorG = 0,
                                        ColorB = 0xff,
                                        ToggleButton = true
                                    }
                                };
                                styleSetting.Color = new List<ColorSetting>();
                                for (int k = 0; k < list_old.Count; k++)
                                {
                                    ColorSetting colorSetting = new ColorSetting
                                    {
                                        ColorR = list_old[k].ColorR,
                                        ColorG = list_old[k].ColorG,
                                        ColorB = list_old[k].ColorB,
                                        ToggleButton = list_old[k].ToggleButton
                                    };
                                    styleSetting.Color.Add(colorSetting);
                                }
                                styleSetting.Speed = 2;
                                // Wave is the only style here with Direction 1; Radar and
                                // Whirlpool use 10, and Horizon and Ripple use 6.
                                styleSetting.Direction = 1;
                                break;
                            }
                            case EnumStyle.Radar:
                            {
                                styleSetting.RGBMode = true;
                                List<ColorSetting> list_old = new List<ColorSetting>
                                {
                                    new ColorSetting
                                    {
                                        ColorR = 0xff,
                                        ColorG = 0,
                                        ColorB = 0,
                                        ToggleButton = true
                                    }
                                };
                                styleSetting.Color = new List<ColorSetting>();
                                for (int k = 0; k < list_old.Count; k++)
                                {
                                    ColorSetting colorSetting = new ColorSetting
                                    {
                                        ColorR = list_old[k].ColorR,
                                        ColorG = list_old[k].ColorG,
                                        ColorB = list_old[k].ColorB,
                                        ToggleButton = list_old[k].ToggleButton
                                    };
                                    styleSetting.Color.Add(colorSetting);
                                }
                                styleSetting.Speed = 2;
                                // Radar differs from Horizon and Ripple only in Direction; all
                                // three use one (0xff, 0, 0) entry, Speed 2 and WaveLength 2.
                                styleSetting.Direction = 10;
                                styleSetting.WaveLength = 2;
                                break;
                            }
                            case EnumStyle.Reactive:
                            {
                                styleSetting.RGBMode = true;
                                List<ColorSetting> list_old = new List<ColorSetting>
                                {
                                    new ColorSetting
                                    {
                                        ColorR = 0xff,
                                        ColorG = 0,
                                        ColorB = 0,
                                        ToggleButton = true
                                    }
                                };
                                styleSetting.Color = new List<ColorSetting>();
                                for (int k = 0; k < list_old.Count; k++)
                                {
                                    ColorSetting colorSetting = new ColorSetting
                                    {
                                        ColorR = list_old[k].ColorR,
                                        ColorG = list_old[k].ColorG,
                                        ColorB = list_old[k].ColorB,
                                        ToggleButton = list_old[k].ToggleButton
                                    };
                                    styleSetting.Color.Add(colorSetting);
                                }
                                styleSetting.Speed = 2;
                                // Reactive sets WaveMode instead of Direction and is the only case
                                // that sets WaveMode.
                                styleSetting.WaveMode = 1;
                                break;
                            }
                            case EnumStyle.Whirlpool:
                                styleSetting.Speed = 2;
                                styleSetting.Direction = 10;
                                break;
                            case EnumStyle.Horizon:
                            {
                                styleSetting.RGBMode = true;
                                List<ColorSetting> list_old = new List<ColorSetting>
                                {
                                    new ColorSetting
                                    {
                                        ColorR = 0xff,
                                        ColorG = 0,
                                        ColorB = 0,
                                        ToggleButton = true
                                    }
                                };
                                styleSetting.Color = new List<ColorSetting>();
                                for (int k = 0; k < list_old.Count; k++)
                                {
                                    ColorSetting colorSetting = new ColorSetting
                                    {
                                        ColorR = list_old[k].ColorR,
                                        ColorG = list_old[k].ColorG,
                                        ColorB = list_old[k].ColorB,
                                        ToggleButton = list_old[k].ToggleButton
                                    };
                                    styleSetting.Color.Add(colorSetting);
                                }
                                styleSetting.Speed = 2;
                                styleSetting.Direction = 6;
                                styleSetting.WaveLength = 2;
                                break;
                            }
                            case EnumStyle.Ripple:
                            {
                                styleSetting.RGBMode = true;
                                List<ColorSetting> list_old = new List<ColorSetting>
                                {
                                    new ColorSetting
                                    {
                                        ColorR = 0xff,
                                        ColorG = 0,
                                        ColorB = 0,
                                        ToggleButton = true
                                    }
                                };
                                styleSetting.Color = new List<ColorSetting>();
                                for (int k = 0; k < list_old.Count; k++)
                                {
                                    ColorSetting colorSetting = new ColorSetting
                                    {
                                        ColorR = list_old[k].ColorR,
                                        ColorG = list_old[k].ColorG,
                                        ColorB = list_old[k].ColorB,
                                        ToggleButton = list_old[k].ToggleButton
                                    };
                                    styleSetting.Color.Add(colorSetting);
                                }
                                styleSetting.Speed = 2;
                                styleSetting.Direction = 6;
                                styleSetting.WaveLength = 2;
                                break;
                            }
                            // Customize carries its own Device_Customized_Setting: one
                            // Class_KeySetting per key plus one Class_StyleItem per
                            // Enum_ComboBox_LED_Style member, with the first style item selected.
                            case EnumStyle.Customize:
                            {
                                styleSetting.Device_Customized_Setting = new Device_Customized_Setting
                                {
                                    Cust_StyleSelectedIndex = 0,
                                    List_KeySetting = new List<Class_KeySetting>(),
                                    List_StyleItem = new List<Class_StyleItem>()
                                };
                                // The key count comes from the panel's KeyboardLanguage: exactly
                                // "02" gives iKeyNumber_EU (110 keys), any other value gives
                                // iKeyNumber_US (108). This reads MainData.main_window, so that
                                // window and its Panel_STRIKE_PRO_WIRELESS must exist when
                                // defaults are built; if either is null the exception is caught
                                // and logged, and the style list ends without the Customize entry
                                // or any after it.
                                int num = (MainData.main_window.Panel_STRIKE_PRO_WIRELESS.KeyboardLanguage == "02") ? Class_STRIKE_PRO_WIRELESS.iKeyNumber_EU : Class_STRIKE_PRO_WIRELESS.iKeyNumber_US;
                                for (int num2 = 0; num2 < num; num2++)
                                {
                                    Class_KeySetting class_KeySetting = new Class_KeySetting
                                    {
                                        index = num2,
                                        LEDStyle = EnumStyle.Steady,
                                        ColorBall_RGB = new List<ColorSetting>()
                                    };
                                    int index = class_KeySetting.index;
                                    // Each key gets exactly one Steady color, chosen by index
                                    // ranges checked in order: 17–20 get (0xff, 0, 0xff), 31–34
                                    // get (0xff, 0, 0), 45–48 get (0, 0, 0xff), keys 30, 69 and 72
                                    // get (0, 0xff, 0), and every other key gets (0, 0, 0) with
                                    // ToggleButton still true. For example, index 33 gets R=0xff
                                    // and index 44 gets all zeros. All these indices are below
                                    // 108, so both layouts color the same keys.
                                    if (index >= 17 && index <= 20)
                                    {
                                        ColorSetting colorSetting3 = new ColorSetting
                                        {
                                            ColorR = 0xff,
                                            ColorG = 0,
                                            ColorB = 0xff,
                                            ToggleButton = true
                                        };
                                        class_KeySetting.ColorBall_RGB.Add(colorSetting3);
                                    }
                                    else
                                    {
                                        if (index >= 31 && index <= 34)
                                        {
                                            ColorSetting colorSetting4 = new ColorSetting
                                            {
                                                ColorR = 0xff,
                                                ColorG = 0,
                                                ColorB = 0,
                                                ToggleButton = true
                                            };
                                            class_KeySetting.ColorBall_RGB.Add(colorSetting4);
                                        }
                                        else
                                        {
                                            if (index >= 45 && index <= 48)
                                            {
                                                ColorSetting colorSetting5 = new ColorSetting
                                                {
                                                    ColorR = 0,
                                                    ColorG = 0,
                                                    ColorB = 0xff,
                                                    ToggleButton = true
                                                };
                                                class_KeySetting.ColorBall_RGB.Add(colorSetting5);
                                            }
                                            else
                                            {
                                                if (index == 30 || index == 69 || index == 72)
                                                {
                                                    ColorSetting colorSetting6 = new ColorSetting
                                                    {
                                                        ColorR = 0,
                                                        ColorG = 0xff,
                                                        ColorB = 0,
                                                        ToggleButton = true
                                                    };
                                                    class_KeySetting.ColorBall_RGB.Add(colorSetting6);
                                                }
                                                else
                                                {
                                                    ColorSetting colorSetting9 = new ColorSetting
                                                    {
                                                        ColorR = 0,
                                                        ColorG = 0,
                                                        ColorB = 0,
                                                        ToggleButton = true
                                                    };
                                                    class_KeySetting.ColorBall_RGB.Add(colorSetting9);
                                                }
                                            }
                                        }
                                    }
                                    styleSetting.Device_Customized_Setting.List_KeySetting.Add(class_KeySetting);
                                }
                                // Each member name is turned into an EnumStyle value with
                                // Enum.Parse, so every member of Enum_ComboBox_LED_Style needs an
                                // EnumStyle member of the same name; a name with no match throws
                                // ArgumentException, which ends the method through the catch. With
                                // Steady as the only member, one style item is made.
                                foreach (object obj in Enum.GetValues(typeof(Class_STRIKE_PRO_WIRELESS.Enum_ComboBox_LED_Style)))
                                {
                                    Class_STRIKE_PRO_WIRELESS.Enum_ComboBox_LED_Style enum_ComboBox_LED_Style = (Class_STRIKE_PRO_WIRELESS.Enum_ComboBox_LED_Style)obj;
                                    Class_StyleItem class_StyleItem = new Class_StyleItem();
                                    class_StyleItem.Style = (EnumStyle)Enum.Parse(typeof(EnumStyle), enum_ComboBox_LED_Style.ToString());
                                    // Only a Steady item gets a color list, holding one entry
                                    // (0xff, 0, 0); any other item is added with ColorBall_RGB
                                    // left at its default.
                                    bool flag8 = class_StyleItem.Style == EnumStyle.Steady;
                                    if (flag8)
                                    {
                                        List<ColorSetting> list_old = new List<ColorSetting>
                            {
                                new ColorSetting
                                {
                                    ColorR = 0xff,
                                    ColorG = 0,
                                    ColorB = 0,
                                    ToggleButton = true
                                }
                            };
                                        List<ColorSetting> list_new = new List<ColorSetting>();
                                        for (int num3 = 0; num3 < list_old.Count; num3++)
                                        {
                                            // Convert.ToByte accepts 0 through 255; the template
                                            // holds only 0 and 0xff, so these conversions cannot
                                            // overflow.
                                            ColorSetting colorSetting10 = new ColorSetting
                                            {
                                                ColorR = Convert.ToByte(list_old[num3].ColorR),
                                                ColorG = Convert.ToByte(list_old[num3].ColorG),
                                                ColorB = Convert.ToByte(list_old[num3].ColorB),
                                                ToggleButton = list_old[num3].ToggleButton
                                            };
                                            list_new.Add(colorSetting10);
                                        }
                                        class_StyleItem.ColorBall_RGB = list_new;
                                    }
                                    styleSetting.Device_Customized_Setting.List_StyleItem.Add(class_StyleItem);
                                }
                                break;
                            }
                        }
                        // Added after the switch, so a style whose case throws is never added, and
                        // the catch leaves the list holding only the styles that came before it.
                        DataCenter.CurrentList_StyleSetting.Add(styleSetting);
                        j++;
                    }
                }
            }
            catch (Exception ex)
            {
                // The log line joins the source file name from the current stack frame, the method
                // name and the full exception text. When file information is unavailable,
                // GetFileName returns null and Path.GetFileName(null) returns null, so the message
                // starts with an empty name.
                DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        internal static string MKTName = "STRIKE_PRO_WIRELESS";

        /// <summary>
        /// Starts as an empty string; nothing in this class assigns it.
        /// </summary>
        public static string FW_Version = string.Empty;

        /// <summary>
        /// Starts as IntPtr.Zero; List_Profile_Init, being static, never reads it.
        /// </summary>
        private IntPtr device = IntPtr.Zero;

        /// <summary>
        /// Per-instance value, 10 by default; no member of this class reads it.
        /// </summary>
        public int Timesleep = 10;

        /// <summary>
        /// DeviceID returns one of these two in full; the 1620 ID is chosen only when the
        /// simulation string contains its exact text, and B231 is the fallback.
        /// </summary>
        internal const string DeviceID_B231 = "VID_0DB0&PID_B231";

        internal const string DeviceID_1620 = "VID_0DB0&PID_1620";

        /// <summary>
        /// Key counts for the Customize table; the EU layout is two keys longer, so the table
        /// covers indices 0–107 or 0–109.
        /// </summary>
        public const int iKeyNumber_US = 108;

        public const int iKeyNumber_EU = 110;

        /// <summary>
        /// Member names must match EnumStyle names because List_Profile_Init converts them with
        /// Enum.Parse; each member adds one Class_StyleItem to the Customize setting.
        /// </summary>
        public enum Enum_ComboBox_LED_Style : byte
        {
            Steady
        }
    }
}
