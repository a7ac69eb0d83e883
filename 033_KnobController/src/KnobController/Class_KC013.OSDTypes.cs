/*
 * Defines the numbers used to describe monitor on-screen-display choices, along with a base menu
 * item and a per-monitor capability record. Most plain enums number their choices from 1, and most
 * _Apply enums derive their values from a plain enum by a fixed rule, so one number carries both
 * the setting and the choice. These numbers differ from the command values OSDControl sends to the
 * monitor, so callers have to translate between the two sets rather than pass values through.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace KnobController
{
    public partial class Class_KC013
    {
        public enum EnumInputSource
        {
            HDMI1 = 1,
            HDMI2 = 2,
            DP = 3,
            TypeC = 4,
        }

        public enum EnumHDRSupport
        {
            NoSupport = 0,
            Support = 1,
        }

        public enum EnumOSDControl
        {
            Brightness = 1,
            GameMode = 2,
            ProMode = 3,
            InputSource = 4,
            ScreenAssistance = 5,
            SmartCrosshair = 6,
            NightVersion = 7,
            RespenseTime = 8,
            OptixScope = 9,
            PIPPBP = 10,
        }

        /// <summary>
        /// Only minus and plus, with no plain counterpart; they sit at 11 and 12 like the first
        /// entries of the other _Apply enums.
        /// </summary>
        public enum EnumOSDControl_Brightness_Apply
        {
            Brightness_Minus = 11,
            Brightness_Plus = 12,
        }


        public enum EnumOSDControl_GameMode
        {
            PremiumColor = 1,
            User = 2,
            FPS = 3,
            RTS = 4,
            RPG = 5,
            Racing = 6,
        }

        /// <summary>
        /// Each value is the matching EnumOSDControl_GameMode value times ten plus one, e.g. FPS 3
        /// becomes GameMode_FPS 31 and Racing 6 becomes 61.
        /// </summary>
        public enum EnumOSDControl_GameMode_Apply
        {
            GameMode_PremiumColor = 11,
            GameMode_User = 21,
            GameMode_FPS = 31,
            GameMode_RTS = 41,
            GameMode_RPG = 51,
            GameMode_Racing=61,
        }

        public enum EnumOSDControl_ProMode
        {
            User_Pro = 1,
            AntiBlue = 2,
            Movie = 3,
            Office = 4,
            sRGB = 5,
            AdobeRGB = 6,
            DisplayP3 = 7,
            Reader = 8,
            Cinema = 9,
            Designer = 10,
        }

        /// <summary>
        /// Same times-ten-plus-one rule over EnumOSDControl_ProMode, e.g. Designer 10 becomes
        /// ProMode_Designer 101.
        /// </summary>
        public enum EnumOSDControl_ProMode_Apply
        {
            ProMode_User = 11,
            ProMode_AntiBlue = 21,
            ProMode_Movie = 31,
            ProMode_Office = 41,
            ProMode_sRGB = 51,
            ProMode_AdobeRGB = 61,
            ProMode_DisplayP3 = 71,
            ProMode_Reader = 81,
            ProMode_Cinema = 91,
            ProMode_Designer = 101,
        }

        public enum EnumOSDControl_InputSource_Apply
        {
            InputSource_HDMI1 = 11,
            InputSource_HDMI2 = 21,
            InputSource_DP = 31,
            InputSource_TypeC = 41,
        }

        /// <summary>
        /// Lists the white types before the red ones, the reverse of
        /// OSDControl.EnumScreenAssistance_CMD, so TypeWhite1 is 2 here while its command value is
        /// 7.
        /// </summary>
        public enum EnumOSDControl_ScreenAssistance
        {
            Off = 1,
            TypeWhite1 = 2,
            TypeWhite2 = 3,
            TypeWhite3 = 4,
            TypeWhite4 = 5,
            TypeWhite5 = 6,
            TypeWhite6 = 7,
            TypeRed1 = 8,
            TypeRed2 = 9,
            TypeRed3 = 10,
            TypeRed4 = 11,
            TypeRed5 = 12,
            TypeRed6 = 13,
        }

        /// <summary>
        /// Unlike the other _Apply enums these end in 9: each is the plain value times ten plus
        /// nine, e.g. Off 1 becomes 19 and TypeRed6 13 becomes 139.
        /// </summary>
        public enum EnumOSDControl_ScreenAssistance_Apply
        {
            Off = 19,
            TypeWhite1 = 29,
            TypeWhite2 = 39,
            TypeWhite3 = 49,
            TypeWhite4 = 59,
            TypeWhite5 = 69,
            TypeWhite6 = 79,
            TypeRed1 = 89,
            TypeRed2 = 99,
            TypeRed3 = 109,
            TypeRed4 = 119,
            TypeRed5 = 129,
            TypeRed6 = 139,
        }

        public enum EnumOSDControl_SmartCrosshair
        {
            Off = 1,
            Type1 = 2,
            Type2 = 3,
            Type3 = 4,
            Type4 = 5,
            Type5 = 6,
            Type6 = 7,
            Color = 8,
        }

        public enum EnumOSDControl_SmartCrosshair_Apply
        {
            Off = 11,
            Type1 = 21,
            Type2 = 31,
            Type3 = 41,
            Type4 = 51,
            Type5 = 61,
            Type6 = 71,
            Color = 81,
        }

        public enum EnumOSDControl_NightVersion
        {
            Off = 1,
            Normal = 2,
            Strong = 3,
            Strongest = 4,
            AI = 5,
        }

        public enum EnumOSDControl_NightVersion_Apply
        {
            NightVersion_Off = 11,
            NightVersion_Normal = 21,
            NightVersion_Strong = 31,
            NightVersion_Strongest = 41,
            NightVersion_AI = 51,
        }

        public enum EnumOSDControl_ResponseTime
        {
            Normal = 1,
            Fast = 2,
            Fastest = 3,
        }

        public enum EnumOSDControl_ResponseTime_Apply
        {
            ResponseTime_Normal = 11,
            ResponseTime_Fast = 21,
            ResponseTime_Fastest = 31,
        }

        public enum EnumOSDControl_PIPPBP_Apply
        {
            PIPPBP_PIP = 11,
            PIPPBP_PBP = 21,
        }

        public enum EnumPIPPBP
        {
            PIP = 1,
            PBP = 2,
        }

        public enum EnumOSDMode
        {
            Gaming = 0,
            Creator = 1,
            Commercial = 2,
        }

        /// <summary>
        /// Game styles reuse the EnumOSDControl_GameMode numbers 1 to 6, while each pro style is
        /// its EnumOSDControl_ProMode number plus 16, e.g. User_Pro 1 becomes 17 and Designer 10
        /// becomes 26, so the two ranges never overlap.
        /// </summary>
        public enum EnumOSDModeStyle
        {
            PremiumColor = 1,
            User = 2,
            FPS = 3,
            RTS = 4,
            RPG = 5,
            Racing = 6,

            User_Pro = 17,
            AntiBlue = 18,
            Movie = 19,
            Office = 20,
            sRGB = 21,
            AdobeRGB = 22,
            DisplayP3 = 23,
            Reader = 24,
            Cinema = 25,
            Designer = 26,
        }

        public partial class MainMenu
        {
            public partial class MenuItem
            {
                internal bool IsEnabled = true;
                internal MenuItem_Index menuIndex = new MenuItem_Index(255, 255, 255, 255);
                internal MenuItem_Index SpecialMenuIndex = new MenuItem_Index(255, 255, 255, 255);
                public bool isBackToScreenSaver = true;
                internal int delayMsPerFrame = 20;
                internal int CountMs_BackToScreenSaver = 10000;
                public string AnimationPath = "";

                public MenuItem()
                {

                }

                /// <summary>
                /// Every parameter is optional, but new MenuItem() with no arguments binds to the
                /// parameterless constructor and keeps the 255 defaults, while new MenuItem(1)
                /// yields levels 1, 0, 0, 0.
                /// </summary>
                public MenuItem(int level1 = 0, int level2 = 0, int level3 = 0, int level4 = 0)
                {
                    menuIndex = new MenuItem_Index(level1, level2, level3, level4);
                }

                /// <summary>
                /// The base implementation does nothing, so an item that does not override it does
                /// no work when its task runs.
                /// </summary>
                public virtual void MenuTask(Class_KC013_Control Device)
                {

                }
            }
        }

        /// <summary>
        /// Capability and state record for one monitor; the constructor sets nothing, so the list
        /// properties stay null and the flags false until a caller fills them.
        /// </summary>
        public class MonitorItem
        {
            public int Index { get; set; }
            public int ModelIndex { get; set; }
            public string ShowName { get; set; }
            public bool isHDRSupport { get; set; }
            public int Brightness { get; set; }
            /// <summary>
            /// Holds OSDControl command values rather than EnumInputSource values, so HDMI1 here is
            /// 0, not 1.
            /// </summary>
            public List<OSDControl.EnumInputSource_CMD> InputSource { get; set; }
            public int OSDModeType { get; set; }
            /// <summary>
            /// Holds EnumOSDModeStyle values, which put game and pro styles in one numbering.
            /// </summary>
            public List<EnumOSDModeStyle> ModeStyle { get; set; }
            public List<int> StyleID { get; set; }
            public List<string> StyleText { get; set; }
            public bool isScreenAssistanceSupport { get; set; }
            public bool isSmartCrosshairSupport { get; set; }
            public int AimType { get; set; }
            public bool isNightVersionSupport { get; set; }
            public bool isOptixScopeSupport { get; set; }
            public bool isPIPPBPSupport { get; set; }
            public bool isResponseTimeSupport { get; set; }
            public bool isEcoModeSupport { get; set; }
            public MonitorItem()
            {

            }
        }
    }
}
