/*
 * Builds the default lighting settings for this keyboard and keeps a separate set of side light
 * profiles. List_Profile_Init fills DataCenter's current style list with one StyleSetting per
 * style the current part offers, but only when no stored profile exists for the device ID. For the
 * Customize style it also builds a per-key colour table in US (104-key) or EU (105-key) order. The
 * same method then builds three side profiles in a static list and writes them to the registry as
 * JSON when none are stored. LoadSideProfile and SaveSideProfile move that list to and from the
 * registry, and the static properties reach it through DataCenter.CurrentProfileIndex.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Windows.Devices.HumanInterfaceDevice;

namespace UC_Mystic_Light
{
    /// <summary>
    /// The members shown here only prepare, hold and persist settings; none of them sends data to
    /// the device. Apart from the Timesleep field, all the data is static, so every caller shares
    /// one copy of the side profiles.
    /// </summary>
    public class Class_STRIKE_650_WIRELESS : HID_Base
    {
        //===========================================================
        // 常數宣告
        //===========================================================

        #region -- 常數宣告 --
        internal static string MKTName = "STRIKE_650_WIRELESS";
        internal static string Area1 = "Keyboard";
        internal static string Area2 = "Light Bar";

        /// <summary>
        /// Loop bound for the US per-key table, and it must equal the length of List_KB_KeyIndex
        /// (104 entries). A larger value indexes past the list and throws; a smaller one leaves
        /// keys out of the table.
        /// </summary>
        public const int iKeyNumber_US = 104;
        /// <summary>
        /// Loop bound for the EU per-key table, and it must equal the length of
        /// List_KB_KeyIndex_105 (105 entries). The two counts differ by one because the EU order
        /// removes one backslash key and adds two EU-only keys.
        /// </summary>
        public const int iKeyNumber_EU = 105;
        /// <summary>
        /// Number of side profiles built by List_Profile_Init. DeviceSetting_Side indexes the list
        /// with DataCenter.CurrentProfileIndex, so that index has to stay within 0 to
        /// SideProfileCount - 1.
        /// </summary>
        private const int SideProfileCount = 3;
        internal const string DeviceID_Wired = "VID_0DB0&PID_4C86";
        internal const string DeviceID_Wireless = "VID_0DB0&PID_043B";

        /// <summary>
        /// Chosen again on every read, by a substring search of the registry value
        /// "SSimulationData" under "LED". If the wired ID occurs anywhere in that value, the wired
        /// ID is returned; in every other case the wireless ID is returned. A registry change
        /// therefore takes effect at the next access, including inside the same run of
        /// List_Profile_Init.
        /// </summary>
        internal static string DeviceID 
        { 
            get 
            {
                if (MainData.GetRegKey("LED", "SSimulationData").IndexOf(DeviceID_Wired) > -1)
                    return DeviceID_Wired;
                else
                    return DeviceID_Wireless;
            } 
        }

        public static string FW_Version = string.Empty;
        public static string Strike650_Language = string.Empty;

        /// <summary>
        /// US key order for the Customize table: position i gives the KeyIndex of key setting i, so
        /// reordering entries changes which key each stored setting belongs to. It holds 104
        /// entries, and the backslash sits in the row after the brackets.
        /// </summary>
        private static List<Enum_KB_KeyIndex> List_KB_KeyIndex = new List<Enum_KB_KeyIndex>{
         Enum_KB_KeyIndex.KB_ESC,
         Enum_KB_KeyIndex.KB_F1,
         Enum_KB_KeyIndex.KB_F2,
         Enum_KB_KeyIndex.KB_F3,
         Enum_KB_KeyIndex.KB_F4,
         Enum_KB_KeyIndex.KB_F5,
         Enum_KB_KeyIndex.KB_F6,
         Enum_KB_KeyIndex.KB_F7,
         Enum_KB_KeyIndex.KB_F8,
         Enum_KB_KeyIndex.KB_F9,
         Enum_KB_KeyIndex.KB_F10,
         Enum_KB_KeyIndex.KB_F11,
         Enum_KB_KeyIndex.KB_F12,
         Enum_KB_KeyIndex.KB_PrintScreen,
         Enum_KB_KeyIndex.KB_ScrollLock,
         Enum_KB_KeyIndex.KB_PauseBreak,
         Enum_KB_KeyIndex.KB_GraveAccentAndTilde,// `~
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
         Enum_KB_KeyIndex.KB_Insert,
         Enum_KB_KeyIndex.KB_Home,
         Enum_KB_KeyIndex.KB_PageUp,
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
         Enum_KB_KeyIndex.KB_Delete,
         Enum_KB_KeyIndex.KB_End,
         Enum_KB_KeyIndex.KB_PageDown,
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
         Enum_KB_KeyIndex.KB_LeftCtrl,
         Enum_KB_KeyIndex.KB_LeftGui,
         Enum_KB_KeyIndex.KB_LeftAlt,
         Enum_KB_KeyIndex.KB_Space,
         Enum_KB_KeyIndex.KB_RightAlt,
         Enum_KB_KeyIndex.KB_FN,
         Enum_KB_KeyIndex.KB_RightGui,
         Enum_KB_KeyIndex.KB_RightCtrl,
         Enum_KB_KeyIndex.KB_LeftArrow,
         Enum_KB_KeyIndex.KB_DownArrow,
         Enum_KB_KeyIndex.KB_RightArrow,
         Enum_KB_KeyIndex.KB_NumLock,
         Enum_KB_KeyIndex.KB_KeypadSlash,
         Enum_KB_KeyIndex.KB_KeypadAsterisk,
         Enum_KB_KeyIndex.KB_KeypadMinus,
         Enum_KB_KeyIndex.KB_KeypadPlus,
         Enum_KB_KeyIndex.KB_KeypadComma,
         Enum_KB_KeyIndex.KB_KeypadEnter,
         Enum_KB_KeyIndex.KB_Keypad1,
         Enum_KB_KeyIndex.KB_Keypad2,
         Enum_KB_KeyIndex.KB_Keypad3,
         Enum_KB_KeyIndex.KB_Keypad4,
         Enum_KB_KeyIndex.KB_Keypad5,
         Enum_KB_KeyIndex.KB_Keypad6,
         Enum_KB_KeyIndex.KB_Keypad7,
         Enum_KB_KeyIndex.KB_Keypad8,
         Enum_KB_KeyIndex.KB_Keypad9,
         Enum_KB_KeyIndex.KB_Keypad0,
        };


        /// <summary>
        /// EU key order, 105 entries. Compared with the US list, the backslash leaves the bracket
        /// row, KB_TildeAndShape_EU comes before Enter and KB_Backslash_EU comes after LeftShift.
        /// Every later key shifts position: Delete, for example, is index 47 in the US list and 46
        /// here.
        /// </summary>
        private static List<Enum_KB_KeyIndex> List_KB_KeyIndex_105 = new List<Enum_KB_KeyIndex> { 
         Enum_KB_KeyIndex.KB_ESC,
         Enum_KB_KeyIndex.KB_F1,
         Enum_KB_KeyIndex.KB_F2,
         Enum_KB_KeyIndex.KB_F3,
         Enum_KB_KeyIndex.KB_F4,
         Enum_KB_KeyIndex.KB_F5,
         Enum_KB_KeyIndex.KB_F6,
         Enum_KB_KeyIndex.KB_F7,
         Enum_KB_KeyIndex.KB_F8,
         Enum_KB_KeyIndex.KB_F9,
         Enum_KB_KeyIndex.KB_F10,
         Enum_KB_KeyIndex.KB_F11,
         Enum_KB_KeyIndex.KB_F12,
         Enum_KB_KeyIndex.KB_PrintScreen,
         Enum_KB_KeyIndex.KB_ScrollLock,
         Enum_KB_KeyIndex.KB_PauseBreak,
         Enum_KB_KeyIndex.KB_GraveAccentAndTilde,// `~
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
         Enum_KB_KeyIndex.KB_Insert,
         Enum_KB_KeyIndex.KB_Home,
         Enum_KB_KeyIndex.KB_PageUp,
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
         Enum_KB_KeyIndex.KB_Delete,
         Enum_KB_KeyIndex.KB_End,
         Enum_KB_KeyIndex.KB_PageDown,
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
         Enum_KB_KeyIndex.KB_TildeAndShape_EU,// Tilde(~) and Shape(#)
         Enum_KB_KeyIndex.KB_Enter,
         Enum_KB_KeyIndex.KB_LeftShift,
         Enum_KB_KeyIndex.KB_Backslash_EU,// Backslash(\) and Vertical_Line(|) 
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
         Enum_KB_KeyIndex.KB_LeftCtrl,
         Enum_KB_KeyIndex.KB_LeftGui,
         Enum_KB_KeyIndex.KB_LeftAlt,
         Enum_KB_KeyIndex.KB_Space,
         Enum_KB_KeyIndex.KB_RightAlt,
         Enum_KB_KeyIndex.KB_FN,
         Enum_KB_KeyIndex.KB_RightGui,
         Enum_KB_KeyIndex.KB_RightCtrl,
         Enum_KB_KeyIndex.KB_LeftArrow,
         Enum_KB_KeyIndex.KB_DownArrow,
         Enum_KB_KeyIndex.KB_RightArrow,
         Enum_KB_KeyIndex.KB_NumLock,
         Enum_KB_KeyIndex.KB_KeypadSlash,
         Enum_KB_KeyIndex.KB_KeypadAsterisk,
         Enum_KB_KeyIndex.KB_KeypadMinus,
         Enum_KB_KeyIndex.KB_KeypadPlus,
         Enum_KB_KeyIndex.KB_KeypadComma,
         Enum_KB_KeyIndex.KB_KeypadEnter,
         Enum_KB_KeyIndex.KB_Keypad1,
         Enum_KB_KeyIndex.KB_Keypad2,
         Enum_KB_KeyIndex.KB_Keypad3,
         Enum_KB_KeyIndex.KB_Keypad4,
         Enum_KB_KeyIndex.KB_Keypad5,
         Enum_KB_KeyIndex.KB_Keypad6,
         Enum_KB_KeyIndex.KB_Keypad7,
         Enum_KB_KeyIndex.KB_Keypad8,
         Enum_KB_KeyIndex.KB_Keypad9,
         Enum_KB_KeyIndex.KB_Keypad0
    };

        /// <summary>
        /// The five styles each side profile gets, in this order, so StyleIndex equals the position
        /// here. The default StyleSelectIndex of 4 in List_Profile_Init therefore selects Wave.
        /// </summary>
        private static List<EnumStyle> enumStyle_Side = new List<EnumStyle> { 
        EnumStyle.Off,
        EnumStyle.Steady,
        EnumStyle.Breath,
        EnumStyle.ColorCycle,
        EnumStyle.Wave
        };

        /// <summary>
        /// Starts empty. List_Profile_Init reads an empty list as "no side profiles yet" and
        /// rebuilds the defaults, so it must be filled before that call if stored profiles are to
        /// survive.
        /// </summary>
        private static List<DeviceSetting> list_DeviceSetting_Side = new List<DeviceSetting>();

        #endregion -- 常數宣告 --

        //===========================================================
        // 自訂 Enum 區段
        //===========================================================

        #region -- 自訂 Enum --

        public enum Enum_ComboBox_LED_Style : byte
        {
            /// <summary>
            /// The Customize branch maps each member to EnumStyle by name with Enum.Parse, so every
            /// name here must also exist in EnumStyle. With this single member, exactly one style
            /// item is created.
            /// </summary>
            Steady = 0x00,
        }

        /// <summary>
        /// Values 0 to 4 line up with the positions of the same styles in enumStyle_Side.
        /// </summary>
        public enum Enum_SideStyle
        {
            Off = 0x00,
            Steady = 0x01,
            Breath = 0x02,
            ColorCycle = 0x03,
            Wave = 0x04
        }

        #endregion -- 自訂 Enum --

        //===========================================================
        // 自訂 Object & Struct 區段
        //===========================================================

        #region -- 自訂 Object & Struct --
        public int Timesleep = 10;

        #region =======  Profile 設定值區段 ======

        /// <summary>
        /// The setter never stores null; a null value becomes a new empty list, so Count and Clear
        /// on this list do not throw on a null reference. LoadSideProfile relies on this when
        /// deserialization yields null.
        /// </summary>
        public static List<DeviceSetting> List_DeviceSetting_Side
        {
            get { return list_DeviceSetting_Side; }
            set { list_DeviceSetting_Side = value ?? new List<DeviceSetting>(); }
        }

        /// <summary>
        /// Selects the side profile with the same DataCenter.CurrentProfileIndex as the main
        /// profile. It throws ArgumentOutOfRangeException while the list is empty or when the index
        /// is 3 or more. The setter replaces a null with a fresh DeviceSetting.
        /// </summary>
        public static DeviceSetting DeviceSetting_Side
        {
            get { return List_DeviceSetting_Side[DataCenter.CurrentProfileIndex]; }
            set { List_DeviceSetting_Side[DataCenter.CurrentProfileIndex] = value ?? new DeviceSetting(); }
        }

        /// <summary>
        /// Passes straight through to the current side profile's StyleData, so it inherits the
        /// index rules of DeviceSetting_Side. Assigning null stores an empty list instead.
        /// </summary>
        public static List<StyleSetting> CurrentStyleSettings_Side
        {
            get { return DeviceSetting_Side.StyleData; }
            set { DeviceSetting_Side.StyleData = value ?? new List<StyleSetting>(); }
        }

        /// <summary>
        /// A raw pass-through with no range check, so any int, including -1, can be stored; only
        /// CurrentStyle_Side guards its use.
        /// </summary>
        public static int CurrentStyleIndex_Side
        {
            get { return DeviceSetting_Side.StyleSelectIndex; }
            set { DeviceSetting_Side.StyleSelectIndex = value; }
        }

        /// <summary>
        /// Returns null instead of throwing when there is no style data or the selected index is
        /// outside it. With the five default side styles, an index of -1 or 5 returns null, while 4
        /// returns the Wave style.
        /// </summary>
        public static StyleSetting CurrentStyle_Side
        {
            get
            {
                if (DeviceSetting_Side.StyleData == null || DeviceSetting_Side.StyleData.Count == 0)
                    return null;
                int currentIndex = CurrentStyleIndex_Side;
                if (currentIndex < 0 || currentIndex >= DeviceSetting_Side.StyleData.Count)
                    return null;
                return DeviceSetting_Side.StyleData[currentIndex];
            }
        }

        /// <summary>
        /// Does two independent jobs: it seeds the main style list when the device has no stored
        /// profile, then rebuilds the side profiles if none exist. Everything runs inside one try,
        /// so an exception in the first job also skips the second.
        /// </summary>
        public static void List_Profile_Init()
        {
            try
            {
                // Runs on every call, before any check, so the current main device name always
                // reflects the wired or wireless ID chosen at this moment.
                DataCenter.CurrentMainDeviceName = DeviceID;
                if (DataCenter.CurrentProfileFunction == null)
                    DataCenter.CurrentProfileFunction = new ProfileFunction();
                // Defaults are built only when CheckProfile_noLoadProfile returns false for this
                // ID. When it returns true, the main style list is left untouched and only the
                // side-profile check below runs.
                if (DataCenter.CurrentProfileFunction.CheckProfile_noLoadProfile(DeviceID) == false)
                {
                    if (DataCenter.CurrentList_DeviceSetting == null)
                        DataCenter.CurrentList_DeviceSetting = new List<DeviceSetting>();

                    // With no current device setting, a new one with an empty StyleData is
                    // appended. Otherwise the existing setting is kept, its selected index is
                    // reset to Wave and its style list is replaced by an empty one, dropping the
                    // old styles.
                    if (DataCenter.CurrentDeviceSetting == null)
                    {
                        // List.FindIndex returns -1 when the part offers no Wave style, so
                        // StyleSelectIndex can start at -1.
                        DeviceSetting Cls_DeviceSetting = new DeviceSetting()
                        {
                            DeviceName = DeviceID,
                            StyleSelectIndex = DataCenter.CurrentPartItem.Style.FindIndex(x => x == EnumStyle.Wave),
                            StyleData = new List<StyleSetting>() { }
                        };

                        DataCenter.CurrentList_DeviceSetting.Add(Cls_DeviceSetting);
                    }
                    else
                    {
                        //將新的style選項寫入
                        DataCenter.CurrentStyleIndex = DataCenter.CurrentPartItem.Style.FindIndex(x => x == EnumStyle.Wave);
                        // From here the loop below appends to DataCenter.CurrentList_StyleSetting,
                        // which is now a new empty list rather than the previous styles.
                        DataCenter.CurrentList_StyleSetting = new List<StyleSetting>();
                    }

                    // Counts in step with the position in CurrentPartItem.Style, so each
                    // StyleIndex equals its list position and the FindIndex result above points at
                    // the Wave entry.
                    int idx = 0;
                    foreach (var style in DataCenter.CurrentPartItem.Style)
                    {
                        // Fields shared by every style: LEDEffect on and Brightness 3. The switch
                        // then adds fields for each style; Off and any style not listed keep only
                        // these.
                        StyleSetting Cls_Style = new StyleSetting
                        {
                            StyleIndex = idx,
                            Style = style,
                            LEDEffect = true,
                            Brightness = 3
                        };

                        // Every branch that sets colours builds one red entry (255, 0, 0) with
                        // ToggleButton on. They differ in RGBMode, Speed and Direction.
                        switch (style)
                        {
                            case EnumStyle.Steady:
                                // Steady uses RGBMode false and sets no Speed or Direction.
                                Cls_Style.RGBMode = false;
                                List<ColorSetting> list_OneColor = new List<ColorSetting>() {
                                  new ColorSetting { ColorR = 255,ColorG = 0,ColorB = 0,ToggleButton = true}
                                };
                                Cls_Style.Color = new List<ColorSetting>();
                                // Copies each template entry into a new ColorSetting, so every
                                // style owns its own colour objects and editing one style's colour
                                // cannot change another's.
                                for(int i = 0;i < list_OneColor.Count;i++)
                                {
                                    ColorSetting Cls_ColorSetting = new ColorSetting()
                                    {
                                        ColorR = list_OneColor[i].ColorR,
                                        ColorG = list_OneColor[i].ColorG,
                                        ColorB = list_OneColor[i].ColorB,
                                        ToggleButton = list_OneColor[i].ToggleButton
                                    };
                                    Cls_Style.Color.Add(Cls_ColorSetting);
                                }
                                break;

                            // Breath uses RGBMode false, one red colour and Speed 2.
                            case EnumStyle.Breath:
                                Cls_Style.RGBMode = false;
                                List<ColorSetting> list_Flash = new List<ColorSetting> {
                             new ColorSetting { ColorR = 255,ColorG = 0,ColorB = 0,ToggleButton = true},
                                };
                                Cls_Style.Color = new List<ColorSetting>();
                                for(int i = 0;i < list_Flash.Count;i++)
                                {
                                    ColorSetting Cls_ColorSetting = new ColorSetting()
                                    {
                                        ColorR = list_Flash[i].ColorR,
                                        ColorG = list_Flash[i].ColorG,
                                        ColorB = list_Flash[i].ColorB,
                                        ToggleButton = list_Flash[i].ToggleButton
                                    };
                                    Cls_Style.Color.Add(Cls_ColorSetting);
                                }
                                Cls_Style.Speed = 2;
                                break;

                            // The main Wave default: RGBMode true, one red colour, Speed 2 and
                            // Direction 1. This style is also the one preselected by FindIndex
                            // above.
                            case EnumStyle.Wave:
                                Cls_Style.RGBMode = true;

                                List<ColorSetting> list_ColorIndex = new List<ColorSetting>() {
                                new ColorSetting { ColorR = 255,ColorG = 0,ColorB = 0,ToggleButton = true},
                            };
                                Cls_Style.Color = new List<ColorSetting>();
                                for (int i = 0; i < list_ColorIndex.Count; i++)
                                {
                                    ColorSetting Cls_ColorSetting = new ColorSetting()
                                    {
                                        ColorR = list_ColorIndex[i].ColorR,
                                        ColorG = list_ColorIndex[i].ColorG,
                                        ColorB = list_ColorIndex[i].ColorB,
                                        ToggleButton = list_ColorIndex[i].ToggleButton
                                    };
                                    Cls_Style.Color.Add(Cls_ColorSetting);
                                }
                                Cls_Style.Speed = 2;
                                Cls_Style.Direction = 1;
                                break;

                            // Reactive: one red colour and Speed 2, with no Direction.
                            case EnumStyle.Reactive:
                                // ✅ 注意: 千萬不要加 Cls_Style.RGBMode = false;
                                Cls_Style.RGBMode = true;

                                List<ColorSetting> list_ReactiveColor = new List<ColorSetting>() {
                             new ColorSetting { ColorR = 255,ColorG = 0,ColorB = 0,ToggleButton = true},
                                };
                                Cls_Style.Color = new List<ColorSetting>();
                                for(int i = 0;i < list_ReactiveColor.Count;i++)
                                {
                                    ColorSetting Cls_ColorSetting = new ColorSetting()
                                    {
                                        ColorR = list_ReactiveColor[i].ColorR,
                                        ColorG = list_ReactiveColor[i].ColorG,
                                        ColorB = list_ReactiveColor[i].ColorB,
                                        ToggleButton = list_ReactiveColor[i].ToggleButton
                                    };
                                    Cls_Style.Color.Add(Cls_ColorSetting);
                                }
                                Cls_Style.Speed = 2;
                                break;
                            // Whirlpool sets only Speed 2 and Direction 10. No RGBMode or Color
                            // list is assigned, so both keep whatever StyleSetting starts with.
                            case EnumStyle.Whirlpool:
                                Cls_Style.Speed = 2;
                                Cls_Style.Direction = 10;
                                break;
                            // Horizon: RGBMode true, one red colour, Speed 2 and no Direction.
                            case EnumStyle.Horizon:
                                // ✅ 注意: 千萬不要加 Cls_Style.RGBMode = false;
                                Cls_Style.RGBMode = true;

                                List<ColorSetting> list_Horizon = new List<ColorSetting>()
                                {
                                    new ColorSetting { ColorR = 255,ColorG = 0,ColorB = 0,ToggleButton = true},
                                };
                                Cls_Style.Color = new List<ColorSetting>();
                                for(int i = 0;i < list_Horizon.Count;i++)
                                {
                                    ColorSetting Cls_ColorSetting = new ColorSetting()
                                    {
                                        ColorR = list_Horizon[i].ColorR,
                                        ColorG = list_Horizon[i].ColorG,
                                        ColorB = list_Horizon[i].ColorB,
                                        ToggleButton = list_Horizon[i].ToggleButton
                                    };
                                    Cls_Style.Color.Add(Cls_ColorSetting);
                                }
                                Cls_Style.Speed = 2;
                                break;
                            // Ripple: the same fields as Horizon, with RGBMode true, one red
                            // colour and Speed 2.
                            case EnumStyle.Ripple:
                                // ✅ 注意: 千萬不要加 Cls_Style.RGBMode = false;
                                Cls_Style.RGBMode = true;

                                List<ColorSetting> list_Ripple = new List<ColorSetting>()
                                {
                            new ColorSetting { ColorR = 255,ColorG = 0,ColorB = 0,ToggleButton = true},
                                };
                                Cls_Style.Color = new List<ColorSetting>();
                                for(int i = 0;i < list_Ripple.Count;i++)
                                {
                                    ColorSetting Cls_ColorSetting = new ColorSetting()
                                    {
                                        ColorR = list_Ripple[i].ColorR,
                                        ColorG = list_Ripple[i].ColorG,
                                        ColorB = list_Ripple[i].ColorB,
                                        ToggleButton = list_Ripple[i].ToggleButton
                                    };
                                    Cls_Style.Color.Add(Cls_ColorSetting);
                                }
                                Cls_Style.Speed = 2;
                                break;
                            // Music: RGBMode true, one red colour and Direction 17. No Speed is
                            // set, unlike the other animated styles.
                            case EnumStyle.Music:
                                // ✅ 注意: 千萬不要加 Cls_Style.RGBMode = false;
                                Cls_Style.RGBMode = true;

                                List<ColorSetting> list_Music = new List<ColorSetting>() {
                               new ColorSetting { ColorR = 255,ColorG = 0,ColorB = 0,ToggleButton = true},
                                };
                                Cls_Style.Color = new List<ColorSetting>();
                                for(int i = 0;i < list_Music.Count;i++)
                                {
                                    ColorSetting Cls_ColorSetting = new ColorSetting()
                                    {
                                        ColorR = list_Music[i].ColorR,
                                        ColorG = list_Music[i].ColorG,
                                        ColorB = list_Music[i].ColorB,
                                        ToggleButton = list_Music[i].ToggleButton
                                    };
                                    Cls_Style.Color.Add(Cls_ColorSetting);
                                }
                                Cls_Style.Direction = 17;
                                break;
                            // Customize builds a per-key colour table plus a list of style items
                            // instead of a single colour list; the per-key selection starts at
                            // item 0.
                            case EnumStyle.Customize:
                                Cls_Style.Device_Customized_Setting = new Device_Customized_Setting()
                                {
                                    Cust_StyleSelectedIndex = 0,
                                    List_KeySetting = new List<Class_KeySetting>(),
                                    List_StyleItem = new List<Class_StyleItem>()
                                };

                                // The layout is chosen by the registry value "Strike700_Language":
                                // exactly "EU" selects the 105-key order, and any other value
                                // selects the 104-key US order.
                                if (MainData.GetRegKey("LED", "Strike700_Language") == "EU")
                                {
                                    // i runs from 0 to 104. It becomes both the setting's index
                                    // and the position in List_KB_KeyIndex_105, so
                                    // List_KeySetting[i].index equals i.
                                    for (int i = 0; i < iKeyNumber_EU; i++)
                                    {
                                        Class_KeySetting ClsKeySet = new Class_KeySetting()
                                        {
                                            index = i,
                                            KeyIndex = (byte)List_KB_KeyIndex_105[i],
                                            LEDStyle = EnumStyle.Steady,
                                            ColorBall_RGB = new List<ColorSetting>()
                                        };

                                        // The switch compares the byte key code, which is why each
                                        // case casts its enum member to byte.
                                        byte PID = ClsKeySet.KeyIndex;

                                        switch(PID)
                                        {
                                            // EU colour groups: F1 to F4 get (255, 0, 255), F5 to
                                            // F8 get red, keypad *, -, + and comma get blue (0, 0,
                                            // 255), and Z and RightAlt get green.
                                            case ((byte)Enum_KB_KeyIndex.KB_F1)://F1~F4為紫色
                                            case ((byte)Enum_KB_KeyIndex.KB_F2):
                                            case ((byte)Enum_KB_KeyIndex.KB_F3):
                                            case ((byte)Enum_KB_KeyIndex.KB_F4):
                                                ColorSetting Color_Setting_1 = new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 255, ToggleButton = true };
                                                ClsKeySet.ColorBall_RGB.Add(Color_Setting_1);
                                                break;
                                            case ((byte)Enum_KB_KeyIndex.KB_F5)://F5~F8為紅色
                                            case ((byte)Enum_KB_KeyIndex.KB_F6):
                                            case ((byte)Enum_KB_KeyIndex.KB_F7):
                                            case ((byte)Enum_KB_KeyIndex.KB_F8):
                                                ColorSetting Color_Setting_2 = new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true };
                                                ClsKeySet.ColorBall_RGB.Add(Color_Setting_2);
                                                break;
                                            case ((byte)Enum_KB_KeyIndex.KB_KeypadAsterisk)://Key_Asterisk
                                            case ((byte)Enum_KB_KeyIndex.KB_KeypadMinus):
                                            case ((byte)Enum_KB_KeyIndex.KB_KeypadPlus):
                                            case ((byte)Enum_KB_KeyIndex.KB_KeypadComma):
                                                ColorSetting Color_Setting_3 = new ColorSetting() { ColorR = 0, ColorG = 0, ColorB = 255, ToggleButton = true };
                                                ClsKeySet.ColorBall_RGB.Add(Color_Setting_3);
                                                break;
                                            case ((byte)Enum_KB_KeyIndex.KB_Z):
                                            case ((byte)Enum_KB_KeyIndex.KB_ZAndParagraph_EU)://ZAndParagraph_EU
                                            case ((byte)Enum_KB_KeyIndex.KB_RightAlt):
                                                ColorSetting Color_Setting_4 = new ColorSetting() { ColorR = 0, ColorG = 255, ColorB = 0, ToggleButton = true };
                                                ClsKeySet.ColorBall_RGB.Add(Color_Setting_4);
                                                break;
                                            // Every key outside the groups gets (0, 0, 0). Every
                                            // key therefore ends up with exactly one colour entry.
                                            default:
                                                ColorSetting Color_Setting_Default = new ColorSetting() { ColorR = 0, ColorG = 0, ColorB = 0, ToggleButton = true };
                                                ClsKeySet.ColorBall_RGB.Add(Color_Setting_Default);
                                                break;
                                        }

                                        // Appended in loop order, so the position in
                                        // List_KeySetting matches both i and the key-order list.
                                        Cls_Style.Device_Customized_Setting.List_KeySetting.Add(ClsKeySet);
                                    }
                                }
                                else
                                {
                                    // i runs from 0 to 103 over List_KB_KeyIndex, so each
                                    // setting's index again equals its position.
                                    for (int i = 0; i < iKeyNumber_US; i++)
                                    {
                                        Class_KeySetting ClsKeySet = new Class_KeySetting()
                                        {
                                            index = i,
                                            KeyIndex = (byte)List_KB_KeyIndex[i],
                                            LEDStyle = EnumStyle.Steady,
                                            ColorBall_RGB = new List<ColorSetting>()
                                        };

                                        byte PID = ClsKeySet.KeyIndex;

                                        switch (PID)
                                        {
                                            // US colour groups match the EU ones for F1 to F8. The
                                            // blue group is keypad 7, 8, 9 and comma, and the
                                            // green group is Y, Z and RightAlt.
                                            case ((byte)Enum_KB_KeyIndex.KB_F1)://F1~F4為紫色
                                            case ((byte)Enum_KB_KeyIndex.KB_F2):
                                            case ((byte)Enum_KB_KeyIndex.KB_F3):
                                            case ((byte)Enum_KB_KeyIndex.KB_F4):
                                                ColorSetting Color_Setting_1 = new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 255, ToggleButton = true };
                                                ClsKeySet.ColorBall_RGB.Add(Color_Setting_1);
                                                break;
                                            case ((byte)Enum_KB_KeyIndex.KB_F5)://F5~F8為紅色
                                            case ((byte)Enum_KB_KeyIndex.KB_F6):
                                            case ((byte)Enum_KB_KeyIndex.KB_F7):
                                            case ((byte)Enum_KB_KeyIndex.KB_F8):
                                                ColorSetting Color_Setting_2 = new ColorSetting() { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true };
                                                ClsKeySet.ColorBall_RGB.Add(Color_Setting_2);
                                                break;
                                            case ((byte)Enum_KB_KeyIndex.KB_Keypad7)://Key_7
                                            case ((byte)Enum_KB_KeyIndex.KB_Keypad8):
                                            case ((byte)Enum_KB_KeyIndex.KB_Keypad9):
                                            case ((byte)Enum_KB_KeyIndex.KB_KeypadComma):
                                                ColorSetting Color_Setting_3 = new ColorSetting() { ColorR = 0, ColorG = 0, ColorB = 255, ToggleButton = true };
                                                ClsKeySet.ColorBall_RGB.Add(Color_Setting_3);
                                                break;
                                            case ((byte)Enum_KB_KeyIndex.KB_Y):
                                            case ((byte)Enum_KB_KeyIndex.KB_Z):
                                            case ((byte)Enum_KB_KeyIndex.KB_RightAlt):
                                                ColorSetting Color_Setting_4 = new ColorSetting() { ColorR = 0, ColorG = 255, ColorB = 0, ToggleButton = true };
                                                ClsKeySet.ColorBall_RGB.Add(Color_Setting_4);
                                                break;
                                            default:
                                                ColorSetting Color_Setting_Default = new ColorSetting() { ColorR = 0, ColorG = 0, ColorB = 0, ToggleButton = true };
                                                ClsKeySet.ColorBall_RGB.Add(Color_Setting_Default);
                                                break;
                                        }

                                        Cls_Style.Device_Customized_Setting.List_KeySetting.Add(ClsKeySet);
                                    }
                                }


                                // Enum.Parse throws ArgumentException for a name EnumStyle lacks.
                                // The catch at the end only logs it, leaving the current style
                                // unadded and skipping the remaining styles and the side profiles.
                                foreach (Enum_ComboBox_LED_Style value in Enum.GetValues(typeof(Enum_ComboBox_LED_Style)))
                                {
                                    Class_StyleItem StyleItem = new Class_StyleItem();
                                    StyleItem.Style = (EnumStyle)Enum.Parse(typeof(EnumStyle), value.ToString());

                                    // Only a Steady item receives a colour ball. An item of any
                                    // other style would be added with ColorBall_RGB left unset.
                                    if (StyleItem.Style == EnumStyle.Steady)
                                    {
                                        List<ColorSetting> list_OneColor_1 = new List<ColorSetting>() { 
                                         new ColorSetting { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true} 
                                        };
                                        List<ColorSetting> list_OneColor_2 = new List<ColorSetting>();
                                        for (int i = 0; i < list_OneColor_1.Count; i++)
                                        {
                                            // Convert.ToByte throws OverflowException for values
                                            // above 255; the template values 255 and 0 are within
                                            // range.
                                            ColorSetting Cls_ColorSetting = new ColorSetting()
                                            {
                                                ColorR = System.Convert.ToByte(list_OneColor_1[i].ColorR),
                                                ColorG = System.Convert.ToByte(list_OneColor_1[i].ColorG),
                                                ColorB = System.Convert.ToByte(list_OneColor_1[i].ColorB),
                                                ToggleButton = list_OneColor_1[i].ToggleButton
                                            };
                                            list_OneColor_2.Add(Cls_ColorSetting);
                                        }

                                        StyleItem.ColorBall_RGB = list_OneColor_2;
                                    }
                                    // One style item is added per member of
                                    // Enum_ComboBox_LED_Style, whether or not it received a
                                    // colour.
                                    Cls_Style.Device_Customized_Setting.List_StyleItem.Add(StyleItem);
                                }
                                break;
                            case EnumStyle.Off:
                                break;
                            default:
                                break;
                        }
                        // Each style is appended in the part's style order, keeping StyleIndex
                        // equal to the position in the list.
                        DataCenter.CurrentList_StyleSetting.Add(Cls_Style);
                        idx++;
                    }
                }

                // The side profiles are rebuilt when the registry value is missing or the
                // in-memory list is empty. The list is filled only by LoadSideProfile or by this
                // block, so LoadSideProfile must run first, or existing stored profiles will be
                // overwritten by the defaults saved below.
                if (Class_Registry.IsKeyNameExist(DataCenter.Path_Reg_ML_LED, Class_STRIKE_650_WIRELESS.MKTName + "_SideLight_Profile") == false
                    || List_DeviceSetting_Side.Count == 0)
                {
                    #region === Side Light Profile initialize ======
                    // This also throws away in-memory profiles when only the registry value is
                    // missing, so exactly three profiles remain afterwards.
                    List_DeviceSetting_Side.Clear();
                    // All three profiles are built identically; users tell them apart only through
                    // later edits.
                    for (int prf = 0; prf < SideProfileCount; prf++)    //產生Profile 1 ~ 3
                    {
                        // Index 4 is Wave in enumStyle_Side, and the device name is read from
                        // DeviceID again here rather than reused from above.
                        DeviceSetting Cls_DeviceSetting = new DeviceSetting()
                        {
                            DeviceName = Class_STRIKE_650_WIRELESS.DeviceID,
                            StyleSelectIndex = 4,
                            StyleData = new List<StyleSetting>()
                        };

                        int idx = 0;
                        foreach (var style in enumStyle_Side)
                        {
                            StyleSetting Cls_Style = new StyleSetting
                            {
                                StyleIndex = idx,
                                Style = style,
                                LEDEffect = true,
                                Brightness = 3
                            };

                            switch (style)
                            {
                                // Side Steady uses RGBMode true, unlike the main Steady, with one
                                // red colour.
                                case EnumStyle.Steady:
                                    Cls_Style.RGBMode = true;
                                    List<ColorSetting> list_OneColor = new List<ColorSetting>() {
                                                        new ColorSetting { ColorR = 255,ColorG = 0,ColorB = 0,ToggleButton = true}
                                                    };
                                    Cls_Style.Color = new List<ColorSetting>();
                                    for (int i = 0; i < list_OneColor.Count; i++)
                                    {
                                        ColorSetting Cls_ColorSetting = new ColorSetting()
                                        {
                                            ColorR = list_OneColor[i].ColorR,
                                            ColorG = list_OneColor[i].ColorG,
                                            ColorB = list_OneColor[i].ColorB,
                                            ToggleButton = list_OneColor[i].ToggleButton
                                        };
                                        Cls_Style.Color.Add(Cls_ColorSetting);
                                    }
                                    break;
                                // Side Breath: RGBMode true, one red colour and Speed 2.
                                case EnumStyle.Breath:
                                    Cls_Style.RGBMode = true;
                                    List<ColorSetting> list_Flash = new List<ColorSetting> {
                                                     new ColorSetting { ColorR = 255,ColorG = 0,ColorB = 0,ToggleButton = true},
                                                    };
                                    Cls_Style.Color = new List<ColorSetting>();
                                    for (int i = 0; i < list_Flash.Count; i++)
                                    {
                                        ColorSetting Cls_ColorSetting = new ColorSetting()
                                        {
                                            ColorR = list_Flash[i].ColorR,
                                            ColorG = list_Flash[i].ColorG,
                                            ColorB = list_Flash[i].ColorB,
                                            ToggleButton = list_Flash[i].ToggleButton
                                        };
                                        Cls_Style.Color.Add(Cls_ColorSetting);
                                    }
                                    Cls_Style.Speed = 2;
                                    break;
                                // ColorCycle sets RGBMode true and Speed 2 but no Color list.
                                case EnumStyle.ColorCycle:
                                    Cls_Style.RGBMode = true;
                                    Cls_Style.Speed = 2;
                                    break;
                                // Side Wave: RGBMode true, one red colour and Speed 2, with no
                                // Direction, unlike the main Wave's Direction 1.
                                case EnumStyle.Wave:
                                    Cls_Style.RGBMode = true;

                                    List<ColorSetting> list_ColorIndex = new List<ColorSetting>() {
                                                        new ColorSetting { ColorR = 255,ColorG = 0,ColorB = 0,ToggleButton = true},
                                                    };
                                    Cls_Style.Color = new List<ColorSetting>();
                                    for (int i = 0; i < list_ColorIndex.Count; i++)
                                    {
                                        ColorSetting Cls_ColorSetting = new ColorSetting()
                                        {
                                            ColorR = list_ColorIndex[i].ColorR,
                                            ColorG = list_ColorIndex[i].ColorG,
                                            ColorB = list_ColorIndex[i].ColorB,
                                            ToggleButton = list_ColorIndex[i].ToggleButton
                                        };
                                        Cls_Style.Color.Add(Cls_ColorSetting);
                                    }
                                    Cls_Style.Speed = 2;
                                    break;
                                case EnumStyle.Off:
                                    break;
                                default:
                                    break;
                            }
                            // As in the main list, each StyleIndex equals the style's position in
                            // StyleData.
                            Cls_DeviceSetting.StyleData.Add(Cls_Style);
                            idx++;
                        }

                        // Profiles are added in order, so profile n is found at
                        // CurrentProfileIndex n.
                        List_DeviceSetting_Side.Add(Cls_DeviceSetting);
                    }

                    // Writing at once means that on the next start the registry value exists and,
                    // once LoadSideProfile has run, the defaults are not rebuilt.
                    SaveSideProfile();

                    #endregion
                }
            }
            catch (Exception ee)
            {
                // Logs the file name taken from the current stack frame, the method name and the
                // full exception, then returns normally. Callers get no error signal, and partial
                // state can remain, such as a cleared side list that was never refilled.
                DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName())
                                    + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ee.ToString());
            }
        }

        /// <summary>
        /// Replaces the whole side list from the registry JSON when the value exists. When it is
        /// missing, the current list is left as it is. A failed read or parse is logged and also
        /// leaves the list unchanged.
        /// </summary>
        public static void LoadSideProfile()
        {
            try
            {
                if (Class_Registry.IsKeyNameExist(DataCenter.Path_Reg_ML_LED, Class_STRIKE_650_WIRELESS.MKTName + "_SideLight_Profile"))
                {
                    // The assignment goes through the property setter, so a null result becomes an
                    // empty list, which the next List_Profile_Init treats as "no side profiles"
                    // and rebuilds.
                    List_DeviceSetting_Side = (List<DeviceSetting>)CS_CommonAPI.EX_JSON.JSONDeSerializer<List<DeviceSetting>>(Class_Registry.GetKeyValue(DataCenter.Path_Reg_ML_LED, Class_STRIKE_650_WIRELESS.MKTName + "_SideLight_Profile"));
                }
            }
            catch (Exception ee)
            {
                DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName())
                                    + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ee.ToString());
            }
        }

        /// <summary>
        /// Writes the whole side list, all profiles and styles, as one JSON string value,
        /// overwriting any earlier value. Errors are logged, not thrown.
        /// </summary>
        public static void SaveSideProfile()
        {
            try
            {
                // Registry value name and JSON format must match LoadSideProfile and the existence
                // check in List_Profile_Init, which all use the same MKTName-based name.
                Class_Registry.SetKeyValue(DataCenter.Path_Reg_ML_LED, Class_STRIKE_650_WIRELESS.MKTName + "_SideLight_Profile", CS_CommonAPI.EX_JSON.JSONSerializer<List<DeviceSetting>>(List_DeviceSetting_Side), Microsoft.Win32.RegistryValueKind.String);
            }
            catch (Exception ee)
            {
                DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName())
                                    + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ee.ToString());
            }
        }
        #endregion =======  Profile 設定值區段 ======

        #endregion -- 自訂 Object & Struct --
    }
}
