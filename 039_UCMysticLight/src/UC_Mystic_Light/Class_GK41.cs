/*
 * Drives a USB HID keyboard's lighting through 65-byte output/input report pairs. Init opens the
 * device by vendor and product ID, then reads the layout variant and the skin, so later methods
 * know which key-offset table to use. Each command clears the shared SetFeatureData buffer, puts a
 * command pair in bytes 1 and 2, writes it, and reads the reply into GetFeatureData; several
 * readers retry until the reply echoes the command. Effect settings live on the device as numbered
 * pages: the Set methods read a page into a static Page_n buffer, patch a few bytes, write the
 * whole page back, then select the style and send the save command. Per-key colors travel through
 * Page_Customize, a 420-byte image spread over pages 6 to 13 and mapped to keys by the layout
 * tables. Page buffers, tables, Language and Skin are static and shared by every instance, while
 * the device handle and the Current* readback values belong to one instance.
 */
using System;
using System.Collections.Generic;
using PelravelHid;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace UC_Mystic_Light
{
    /// <summary>
    /// GK41設備主要的控制Class。方便透過USB指令控制GK41裝置功能。
    /// </summary>
    public class Class_GK41
    {
        /// <summary>
        /// Vendor and product IDs that Init hands to HID_Basic.openMyDevice_Overlapped to locate
        /// the keyboard.
        /// </summary>
        private const int VID_GK41 = 0xDB0;
        private const int PID_GK41 = 0xB41;
        /// <summary>
        /// Native handle of the open device, where IntPtr.Zero means not open. Init sets it, and
        /// CloseDevice resets it only when the close succeeds. The command methods pass it straight
        /// to HID_Basic without testing it, so Init must have succeeded first.
        /// </summary>
        public nint device = IntPtr.Zero;

        #region -- LP_LED Key Array --

        /// <summary>
        /// Key codes, one per key; each value equals a column-1 code in the GK41_US table, e.g.
        /// CLK_Escape 0x29 is the first row and CLK_A 0x04 appears further down.
        /// </summary>
        public enum GK41_KeyIndex
        {
            CLK_Escape = 0x29,
            CLK_F1 = 0x3A,
            CLK_F2 = 0x3B,
            CLK_F3 = 0x3C,
            CLK_F4 = 0x3D,
            CLK_F5 = 0x3E,
            CLK_F6 = 0x3F,
            CLK_F7 = 0x40,
            CLK_F8 = 0x41,
            CLK_F9 = 0x42,
            CLK_F10 = 0x43,
            CLK_F11 = 0x44,
            CLK_F12 = 0x45,

            CLK_GraveAccentAndTilde = 0x35,  //`~
            CLK_1 = 0x1E,
            CLK_2 = 0x1F,
            CLK_3 = 0x20,
            CLK_4 = 0x21,
            CLK_5 = 0x22,
            CLK_6 = 0x23,
            CLK_7 = 0x24,
            CLK_8 = 0x25,
            CLK_9 = 0x26,
            CLK_0 = 0x27,
            CLK_MinusAndUnderscore = 0x2D,
            CLK_EqualsAndPlus = 0x2E,
            CLK_Backspace = 0x2A,

            CLK_Tab = 0x2B,
            CLK_CapsLock = 0x39,
            CLK_LeftShift = 0xE1,
            CLK_LeftCtrl = 0xE0,
            CLK_LeftGui = 0xE3,
            CLK_LeftAlt = 0xE2,
            CLK_Enter = 0x28,

            CLK_RightShift = 0xE5,
            CLK_RightCtrl = 0xE4,
            CLK_RightAlt = 0xE6,
            CLK_Space = 0x2C,
            CLK_PrintScreen = 0x46,
            CLK_ScrollLock = 0x47,
            CLK_PauseBreak = 0x48,
            CLK_Insert = 0x49,
            CLK_Home = 0x4A,
            CLK_PageUp = 0x4B,
            CLK_Delete = 0x4C,
            CLK_End = 0x4D,
            CLK_PageDown = 0x4E,
            CLK_UpArrow = 0x52,
            CLK_DownArrow = 0x51,
            CLK_LeftArrow = 0x50,
            CLK_RightArrow = 0x4F,
            CLK_A = 0x04,
            CLK_B = 0x05,
            CLK_C = 0x06,
            CLK_D = 0x07,
            CLK_E = 0x08,
            CLK_F = 0x09,
            CLK_G = 0x0A,
            CLK_H = 0x0B,
            CLK_I = 0x0C,
            CLK_J = 0x0D,
            CLK_K = 0x0E,
            CLK_L = 0x0F,
            CLK_M = 0x10,
            CLK_N = 0x11,
            CLK_O = 0x12,
            CLK_P = 0x13,
            CLK_Q = 0x14,
            CLK_R = 0x15,
            CLK_S = 0x16,
            CLK_T = 0x17,
            CLK_U = 0x18,
            CLK_V = 0x19,
            CLK_W = 0x1A,
            CLK_X = 0x1B,
            CLK_Y = 0x1C,
            CLK_Z = 0x1D,
            CLK_BracketLeft = 0x2F,
            CLK_BracketRight = 0x30,
            CLK_SemicolonAndColon = 0x33,
            CLK_ApostropheAndDoubleQuote = 0x34,
            CLK_CommaAndLessThan = 0x36,
            CLK_PeriodAndBiggerThan = 0x37,
            CLK_SlashAndQuestionMark = 0x38,
            CLK_Backslash = 0x31,
            CLK_NumLock = 0x53,
            CLK_Keypad0 = 0x62,
            CLK_Keypad1 = 0x59,
            CLK_Keypad2 = 0x5A,
            CLK_Keypad3 = 0x5B,
            CLK_Keypad4 = 0x5C,
            CLK_Keypad5 = 0x5D,
            CLK_Keypad6 = 0x5E,
            CLK_Keypad7 = 0x5F,
            CLK_Keypad8 = 0x60,
            CLK_Keypad9 = 0x61,
            CLK_KeypadEnter = 0x58,
            CLK_KeypadPlus = 0x57,
            CLK_KeypadMinus = 0x56,
            CLK_KeypadAsterisk = 0x55,
            CLK_KeypadSlash = 0x54,
            CLK_KeypadComma = 0x63,
            CLK_RightGui = 0xE7,
        }

        /// <summary>
        /// Byte offsets of each key's color inside Page_Customize. Every value is a multiple of
        /// three because a key takes three consecutive bytes: red, then green, then blue. The same
        /// numbers appear in column 1 of GK41LP_US, GK41LP_EU and GK41LP_JP. For example, CLK_F1 =
        /// 36 = 0x24 is row 1 of each table, so GetCustomize reads its color from
        /// Page_Customize[36] to [38].
        /// </summary>
        public enum GK41_LEDKeyIndex
        {
            CLK_ESC = 0,
            CLK_TILDE = 3,
            CLK_TAB = 6,
            CLK_CAP = 9,
            CLK_L_SHIFT = 12,
            CLK_L_CTRL = 15,
            CLK_1 = 21,
            CLK_Q = 24,
            CLK_A = 27,
            CLK_L_WIN = 33,
            CLK_F1 = 36,
            CLK_2 = 39,
            CLK_W = 42,
            CLK_S = 45,
            CLK_Z = 48,
            CLK_L_ALT = 51,
            CLK_F2 = 54,
            CLK_3 = 57,
            CLK_E = 60,
            CLK_D = 63,
            CLK_X = 66,
            CLK_F3 = 72,
            CLK_4 = 75,
            CLK_R = 78,
            CLK_F = 81,
            CLK_C = 84,
            CLK_F4 = 90,
            CLK_5 = 93,
            CLK_T = 96,
            CLK_G = 99,
            CLK_V = 102,
            CLK_6 = 111,
            CLK_Y = 114,
            CLK_H = 117,
            CLK_B = 120,
            CLK_SPACE = 123,
            CLK_F5 = 126,
            CLK_7 = 129,
            CLK_U = 132,
            CLK_J = 135,
            CLK_N = 138,
            CLK_F6 = 144,
            CLK_8 = 147,
            CLK_I = 150,
            CLK_K = 153,
            CLK_M = 156,
            CLK_F7 = 162,
            CLK_9 = 165,
            CLK_O = 168,
            CLK_L = 171,
            CLK_COMMA = 174,
            CLK_F8 = 180,
            CLK_0 = 183,
            CLK_P = 186,
            CLK_SEMICOLON = 189,
            CLK_DOT = 192,
            CLK_R_ALT = 195,
            CLK_F9 = 198,
            CLK_NEG = 201,
            CLK_L_BRACKETS = 204,
            CLK_APOSTROPHE = 207,
            CLK_SLASH = 210,
            CLK_F10 = 216,
            CLK_EQUATION = 219,
            CLK_R_BRACKETS = 222,
            CLK_R_WIN = 231,
            CLK_F11 = 234,
            CLK_R_SHIFT = 246,
            CLK_FN0 = 249,
            CLK_F12 = 252,
            CLK_BACKSPACE = 255,
            CLK_BACKSLASH = 258,
            CLK_ENTER = 261,
            CLK_R_CTRL = 267,
            CLK_PRINT = 270,
            CLK_INSERT = 273,
            CLK_DEL = 276,
            CLK_L_ARROW = 285,
            CLK_SCROLL = 288,
            CLK_HOME = 291,
            CLK_END = 294,
            CLK_UP_ARROW = 300,
            CLK_DN_ARROW = 303,
            CLK_PAUSE = 306,
            CLK_PGUP = 309,
            CLK_PGDN = 312,
            CLK_R_ARROW = 321,
            CLK_L_NUM = 324,
            CLK_NUM_LOCK = 327,
            CLK_NUM_7 = 330,
            CLK_NUM_4 = 333,
            CLK_NUM_1 = 336,
            CLK_NUM_0 = 339,
            CLK_L_CAP = 342,
            CLK_NUM_DIV = 345,
            CLK_NUM_8 = 348,
            CLK_NUM_5 = 351,
            CLK_NUM_2 = 354,
            CLK_L_SCR = 360,
            CLK_NUM_STAR = 363,
            CLK_NUM_9 = 366,
            CLK_NUM_6 = 369,
            CLK_NUM_3 = 372,
            CLK_NUM_DOT = 375,
            CLK_NUM_NEG = 381,
            CLK_NUM_PLUS = 384,
            CLK_NUM_ENTER = 393,

            /// <summary>
            /// These extra entries share the same offset space. Some of their offsets appear only
            /// in the EU or JP tables, e.g. 225 = 0xE1 and 30 = 0x1E, so their colors are exchanged
            /// only while that layout is active.
            /// </summary>
            CLK_CODE42 = 225,               // WASD
            CLK_CODE45 = 30,                // MIC
            CLK_CODE14 = 237,               // HEADPHONE
            CLK_CODE56 = 228,               // Lock J
            CLK_CODE131 = 69,               // Logo
            CLK_CODE132 = 177,              // RGB logo
            CLK_CODE133 = 213,              // lamp
        }

        /// <summary>
        /// Layout variant, decided by GetLanguage from the device's version number. Error is only
        /// the initial value, because GetLanguage falls back to US for unknown numbers. KR shares
        /// the US table in GetCustomize, SetCustomize and SetCustColor.
        /// </summary>
        public enum EnumLanguage
        {
            Error = 0,
            US = 1,
            EU = 2,
            JP = 3,
            KR = 4,
        }

        /// <summary>
        /// Skin variant written by GetGK41style. The numeric values equal the int that method
        /// returns, with UNKNOW (0) for a failed or unrecognized reply.
        /// </summary>
        public enum EnumSkin
        {
            UNKNOW = 0,
            DUSK_A1 = 1,
            DUSK_A2 = 2,
            DAWN_B1 = 3,
            DAWN_B2 = 4,
        }

        /// <summary>
        /// Lighting effect codes. SetStyle sends one in byte 5 of the 0x51/0x28 command, and
        /// GetStyle reads it back from reply byte 5. GetLEDData switches on the same values to find
        /// where each effect keeps its settings. Off (0x0D) has no case there, so reading it leaves
        /// the Current fields unchanged.
        /// </summary>
        public enum LED_Style : byte
        {
            CustomOverLap = 0x00,
            Steady = 0x01,
            Breath = 0x02,
            ColorCycle = 0x03,
            Wave = 0x04,
            Radar = 0x05,
            RadarSwirl = 0x06,
            WhirlpoolFix = 0x07,
            Whirlpool = 0x08,
            Horizon = 0x09,
            Ripple = 0x0A,
            Reactive = 0x0B,
            Customize = 0x0C,
            Off = 0x0D,
        }

        /// <summary>
        /// Six columns per key: column 1 holds the key code found in GK41_KeyIndex, and the other
        /// columns start at zero. This is a byte table, unlike the uint GK41LP tables below, which
        /// carry Page_Customize offsets.
        /// </summary>
        public static byte[,] GK41_US = new byte[,]
        {
            /* Key,Number,    R,  G,  B  */
            { 0x00, 0x29, 0, 0, 0, 0 },
            { 0x00, 0x3A, 0, 0, 0, 0 },
            { 0x00, 0x3B, 0, 0, 0, 0 },
            { 0x00, 0x3C, 0, 0, 0, 0 },
            { 0x00, 0x3D, 0, 0, 0, 0 },
            { 0x00, 0x3E, 0, 0, 0, 0 },
            { 0x00, 0x3F, 0, 0, 0, 0 },
            { 0x00, 0x40, 0, 0, 0, 0 },
            { 0x00, 0x41, 0, 0, 0, 0 },
            { 0x00, 0x42, 0, 0, 0, 0 },
            { 0x00, 0x43, 0, 0, 0, 0 },
            { 0x00, 0x44, 0, 0, 0, 0 },
            { 0x00, 0x45, 0, 0, 0, 0 },
            { 0x00, 0x46, 0, 0, 0, 0 },
            { 0x00, 0x47, 0, 0, 0, 0 },
            { 0x00, 0x48, 0, 0, 0, 0 },
            { 0x00, 0x35, 0, 0, 0, 0 },
            { 0x00, 0x1E, 0, 0, 0, 0 },
            { 0x00, 0x1F, 0, 0, 0, 0 },
            { 0x00, 0x20, 0, 0, 0, 0 },
            { 0x00, 0x21, 0, 0, 0, 0 },
            { 0x00, 0x22, 0, 0, 0, 0 },
            { 0x00, 0x23, 0, 0, 0, 0 },
            { 0x00, 0x24, 0, 0, 0, 0 },
            { 0x00, 0x25, 0, 0, 0, 0 },
            { 0x00, 0x26, 0, 0, 0, 0 },
            { 0x00, 0x27, 0, 0, 0, 0 },
            { 0x00, 0x2D, 0, 0, 0, 0 },
            { 0x00, 0x2E, 0, 0, 0, 0 },
            { 0x00, 0x2A, 0, 0, 0, 0 },
            { 0x00, 0x49, 0, 0, 0, 0 },
            { 0x00, 0x4A, 0, 0, 0, 0 },
            { 0x00, 0x4B, 0, 0, 0, 0 },
            { 0x00, 0x2B, 0, 0, 0, 0 },
            { 0x00, 0x14, 0, 0, 0, 0 },
            { 0x00, 0x1A, 0, 0, 0, 0 },
            { 0x00, 0x08, 0, 0, 0, 0 },
            { 0x00, 0x15, 0, 0, 0, 0 },
            { 0x00, 0x17, 0, 0, 0, 0 },
            { 0x00, 0x1C, 0, 0, 0, 0 },
            { 0x00, 0x18, 0, 0, 0, 0 },
            { 0x00, 0x0C, 0, 0, 0, 0 },
            { 0x00, 0x12, 0, 0, 0, 0 },
            { 0x00, 0x13, 0, 0, 0, 0 },
            { 0x00, 0x2F, 0, 0, 0, 0 },
            { 0x00, 0x30, 0, 0, 0, 0 },
            { 0x00, 0x31, 0, 0, 0, 0 },
            { 0x00, 0x4C, 0, 0, 0, 0 },
            { 0x00, 0x4D, 0, 0, 0, 0 },
            { 0x00, 0x4E, 0, 0, 0, 0 },
            { 0x00, 0x39, 0, 0, 0, 0 },
            { 0x00, 0x04, 0, 0, 0, 0 },
            { 0x00, 0x16, 0, 0, 0, 0 },
            { 0x00, 0x07, 0, 0, 0, 0 },
            { 0x00, 0x09, 0, 0, 0, 0 },
            { 0x00, 0x0A, 0, 0, 0, 0 },
            { 0x00, 0x0B, 0, 0, 0, 0 },
            { 0x00, 0x0D, 0, 0, 0, 0 },
            { 0x00, 0x0E, 0, 0, 0, 0 },
            { 0x00, 0x0F, 0, 0, 0, 0 },
            { 0x00, 0x33, 0, 0, 0, 0 },
            { 0x00, 0x34, 0, 0, 0, 0 },
            { 0x00, 0xE1, 0, 0, 0, 0 },
            { 0x00, 0x1D, 0, 0, 0, 0 },
            { 0x00, 0x1B, 0, 0, 0, 0 },
            { 0x00, 0x06, 0, 0, 0, 0 },
            { 0x00, 0x19, 0, 0, 0, 0 },
            { 0x00, 0x05, 0, 0, 0, 0 },
            { 0x00, 0x11, 0, 0, 0, 0 },
            { 0x00, 0x10, 0, 0, 0, 0 },
            { 0x00, 0x36, 0, 0, 0, 0 },
            { 0x00, 0x37, 0, 0, 0, 0 },
            { 0x00, 0x38, 0, 0, 0, 0 },
            { 0x00, 0xE5, 0, 0, 0, 0 },
            { 0x00, 0x52, 0, 0, 0, 0 },
            { 0x00, 0xE0, 0, 0, 0, 0 },
            { 0x00, 0xE3, 0, 0, 0, 0 },
            { 0x00, 0xE2, 0, 0, 0, 0 },
            { 0x00, 0x2C, 0, 0, 0, 0 },
            { 0x00, 0xE6, 0, 0, 0, 0 },
            { 0x00, 0xE4, 0, 0, 0, 0 },
            { 0x00, 0x50, 0, 0, 0, 0 },
            { 0x00, 0x51, 0, 0, 0, 0 },
            { 0x00, 0x4F, 0, 0, 0, 0 },
            { 0x00, 0x53, 0, 0, 0, 0 },
            { 0x00, 0x54, 0, 0, 0, 0 },
            { 0x00, 0x55, 0, 0, 0, 0 },
            { 0x00, 0x56, 0, 0, 0, 0 },
            { 0x00, 0x5F, 0, 0, 0, 0 },
            { 0x00, 0x60, 0, 0, 0, 0 },
            { 0x00, 0x61, 0, 0, 0, 0 },
            { 0x00, 0x57, 0, 0, 0, 0 },
            { 0x00, 0x5C, 0, 0, 0, 0 },
            { 0x00, 0x5D, 0, 0, 0, 0 },
            { 0x00, 0x5E, 0, 0, 0, 0 },
            { 0x00, 0x59, 0, 0, 0, 0 },
            { 0x00, 0x5A, 0, 0, 0, 0 },
            { 0x00, 0x5B, 0, 0, 0, 0 },
            { 0x00, 0x58, 0, 0, 0, 0 },
            { 0x00, 0x62, 0, 0, 0, 0 },
            { 0x00, 0x63, 0, 0, 0, 0 },
            { 0x00, 0x28, 0, 0, 0, 0 },
            { 0x00, 0xE7, 0, 0, 0, 0 }
        };

        #endregion

        /// <summary>
        /// Using to Save Current Style Relative to GK41 Style State
        /// </summary>
        public byte CurrentStyle = 0x00;
        /// <summary>
        /// Readback values filled by GetLEDData, GetSideLED and GetSideLEDData. They start as red
        /// (0xFF, 0x00, 0x00) with every other setting zero until a read replaces them.
        /// </summary>
        public byte CurrentR = 0xFF;
        public byte CurrentG = 0x00;
        public byte CurrentB = 0x00;
        public byte CurrentDirection = 0x00;
        public byte CurrentSpeed = 0x00;
        public byte CurrentFadeOutSpeed = 0x00;
        public byte CurrentBrightness = 0x00;
        public byte CurrentRGBColor = 0x00;
        public byte CurrentSideColor = 0x00;
        public bool SideMode = false;   //Normal Mode(KB mode):False,Side Mode:True

        #region -- GK41 Remote Control Command --
        /// <summary>
        /// Size of every report buffer. Array.Clear leaves byte 0 at zero, the command pair sits in
        /// bytes 1 and 2, a page or style selector usually sits in byte 3, and data runs from byte
        /// 5 up to the last index, 64.
        /// </summary>
        private const int DataLength_RW = 65;
        /// <summary>
        /// Both buffers are shared by all command methods of an instance, so calls on one instance
        /// must not overlap. Each request method clears SetFeatureData before filling it.
        /// </summary>
        private byte[] SetFeatureData = new byte[DataLength_RW];
        private byte[] GetFeatureData = new byte[DataLength_RW];
        /// <summary>
        /// Static strings set by ReadFWVersion; both stay empty until it runs.
        /// </summary>
        public static string Version = "";
        public static string OldVersion = "";

        /// <summary>
        /// Static copies of device pages 0 to 13. GetPages fills them, and the Set methods patch
        /// them in place before writing them back whole. Because they are static, one instance's
        /// last reads are visible to every other instance.
        /// </summary>
        public static byte[] Page_0 = new byte[DataLength_RW];
        public static byte[] Page_1 = new byte[DataLength_RW];
        public static byte[] Page_2 = new byte[DataLength_RW];
        public static byte[] Page_3 = new byte[DataLength_RW];
        public static byte[] Page_4 = new byte[DataLength_RW];
        public static byte[] Page_5 = new byte[DataLength_RW];
        public static byte[] Page_6 = new byte[DataLength_RW];
        public static byte[] Page_7 = new byte[DataLength_RW];
        public static byte[] Page_8 = new byte[DataLength_RW];
        public static byte[] Page_9 = new byte[DataLength_RW];
        public static byte[] Page_10 = new byte[DataLength_RW];
        public static byte[] Page_11 = new byte[DataLength_RW];
        public static byte[] Page_12 = new byte[DataLength_RW];
        public static byte[] Page_13 = new byte[DataLength_RW];
        /// <summary>
        /// Contiguous image of per-key colors, 30 * 14 = 420 bytes. It holds 32 bytes from page 6,
        /// 60 from each of pages 7 to 12 and 28 from page 13, so 32 + 360 + 28 = 420. The largest
        /// table offset, 0x189 = 393, plus two is 395, which stays inside the array.
        /// </summary>
        public static byte[] Page_Customize = new byte[30 * 14];
        #endregion

        #region -- UI Relative --

        public static List<Path> GK41_RadioButtonList_US = new List<Path>();
        public static int GK41LP_US_Number = 0;
        public static int GK41LP_US_Number_Checked = 0;

        public static List<Path> GK41_RadioButtonList_EU = new List<Path>();
        public static int GK41LP_EU_Number = 0;
        public static int GK41LP_EU_Number_Checked = 0;

        public static List<Path> GK41_RadioButtonList_JP = new List<Path>();
        public static int GK41LP_JP_Number = 0;
        public static int GK41LP_JP_Number_Checked = 0;

        /// <summary>
        /// Until Init has run, Language is Error. In that state none of the three layout branches
        /// in GetCustomize, SetCustomize and SetCustColor runs.
        /// </summary>
        public static EnumLanguage Language = EnumLanguage.Error;       //Write In GetLanguage
        public static EnumSkin Skin = EnumSkin.UNKNOW;                  //Write In GetGK41style
        #endregion

        #region -- Customize Relative --

        /// <summary>
        /// Per-key table for the US and KR layouts: column 1 is the Page_Customize offset and
        /// columns 2 to 4 are red, green and blue. GetCustomize, SetCustomize and SetCustColor
        /// touch only columns 1 to 4, over the first 104 rows. Row 1 has offset 0x24 = 36, so the
        /// F1 color sits at Page_Customize[36] to [38].
        /// </summary>
        public static uint[,] GK41LP_US = new uint[,]
        {
            /* Key,Number,    R,  G,  B  */
            { 0x00, 0x00, 0, 0, 0, 0 },
            { 0x00, 0x24, 0, 0, 0, 0 },
            { 0x00, 0x36, 0, 0, 0, 0 },
            { 0x00, 0x48, 0, 0, 0, 0 },
            { 0x00, 0x5A, 0, 0, 0, 0 },
            { 0x00, 0x7E, 0, 0, 0, 0 },
            { 0x00, 0x90, 0, 0, 0, 0 },
            { 0x00, 0xA2, 0, 0, 0, 0 },
            { 0x00, 0xB4, 0, 0, 0, 0 },
            { 0x00, 0xC6, 0, 0, 0, 0 },
            { 0x00, 0xD8, 0, 0, 0, 0 },
            { 0x00, 0xEA, 0, 0, 0, 0 },
            { 0x00, 0xFC, 0, 0, 0, 0 },
            { 0x00, 0x10E, 0, 0, 0, 0 },
            { 0x00, 0x120, 0, 0, 0, 0 },
            { 0x00, 0x132, 0, 0, 0, 0 },
            { 0x00, 0x111, 0, 0, 0, 0 },
            { 0x00, 0x123, 0, 0, 0, 0 },
            { 0x00, 0x135, 0, 0, 0, 0 },
            { 0x00, 0x114, 0, 0, 0, 0 },
            { 0x00, 0x126, 0, 0, 0, 0 },
            { 0x00, 0x138, 0, 0, 0, 0 },
            { 0x00, 0x12C, 0, 0, 0, 0 },
            { 0x00, 0x11D, 0, 0, 0, 0 },
            { 0x00, 0x12F, 0, 0, 0, 0 },
            { 0x00, 0x141, 0, 0, 0, 0 },
            { 0x00, 0x147, 0, 0, 0, 0 },
            { 0x00, 0x159, 0, 0, 0, 0 },
            { 0x00, 0x16B, 0, 0, 0, 0 },
            { 0x00, 0x17D, 0, 0, 0, 0 },
            { 0x00, 0x14A, 0, 0, 0, 0 },
            { 0x00, 0x15C, 0, 0, 0, 0 },
            { 0x00, 0x16E, 0, 0, 0, 0 },
            { 0x00, 0x180, 0, 0, 0, 0 },
            { 0x00, 0x14D, 0, 0, 0, 0 },
            { 0x00, 0x15F, 0, 0, 0, 0 },
            { 0x00, 0x171, 0, 0, 0, 0 },
            { 0x00, 0x150, 0, 0, 0, 0 },
            { 0x00, 0x162, 0, 0, 0, 0 },
            { 0x00, 0x174, 0, 0, 0, 0 },
            { 0x00, 0x153, 0, 0, 0, 0 },
            { 0x00, 0x177, 0, 0, 0, 0 },
            { 0x00, 0x189, 0, 0, 0, 0 },
            { 0x00, 0x03, 0, 0, 0, 0 },
            { 0x00, 0x15, 0, 0, 0, 0 },
            { 0x00, 0x27, 0, 0, 0, 0 },
            { 0x00, 0x39, 0, 0, 0, 0 },
            { 0x00, 0x4B, 0, 0, 0, 0 },
            { 0x00, 0x5D, 0, 0, 0, 0 },
            { 0x00, 0x6F, 0, 0, 0, 0 },
            { 0x00, 0x81, 0, 0, 0, 0 },
            { 0x00, 0x93, 0, 0, 0, 0 },
            { 0x00, 0xA5, 0, 0, 0, 0 },
            { 0x00, 0xB7, 0, 0, 0, 0 },
            { 0x00, 0xC9, 0, 0, 0, 0 },
            { 0x00, 0xDB, 0, 0, 0, 0 },
            { 0x00, 0xFF, 0, 0, 0, 0 },
            { 0x00, 0x06, 0, 0, 0, 0 },
            { 0x00, 0x18, 0, 0, 0, 0 },
            { 0x00, 0x2A, 0, 0, 0, 0 },
            { 0x00, 0x3C, 0, 0, 0, 0 },
            { 0x00, 0x4E, 0, 0, 0, 0 },
            { 0x00, 0x60, 0, 0, 0, 0 },
            { 0x00, 0x72, 0, 0, 0, 0 },
            { 0x00, 0x84, 0, 0, 0, 0 },
            { 0x00, 0x96, 0, 0, 0, 0 },
            { 0x00, 0xA8, 0, 0, 0, 0 },
            { 0x00, 0xBA, 0, 0, 0, 0 },
            { 0x00, 0xCC, 0, 0, 0, 0 },
            { 0x00, 0xDE, 0, 0, 0, 0 },
            { 0x00, 0x102, 0, 0, 0, 0 },
            { 0x00, 0x09, 0, 0, 0, 0 },
            { 0x00, 0x1B, 0, 0, 0, 0 },
            { 0x00, 0x2D, 0, 0, 0, 0 },
            { 0x00, 0x3F, 0, 0, 0, 0 },
            { 0x00, 0x51, 0, 0, 0, 0 },
            { 0x00, 0x63, 0, 0, 0, 0 },
            { 0x00, 0x75, 0, 0, 0, 0 },
            { 0x00, 0x87, 0, 0, 0, 0 },
            { 0x00, 0x99, 0, 0, 0, 0 },
            { 0x00, 0xAB, 0, 0, 0, 0 },
            { 0x00, 0xBD, 0, 0, 0, 0 },
            { 0x00, 0xCF, 0, 0, 0, 0 },
            { 0x00, 0x105, 0, 0, 0, 0 },
            { 0x00, 0x0C, 0, 0, 0, 0 },
            { 0x00, 0x30, 0, 0, 0, 0 },
            { 0x00, 0x42, 0, 0, 0, 0 },
            { 0x00, 0x54, 0, 0, 0, 0 },
            { 0x00, 0x66, 0, 0, 0, 0 },
            { 0x00, 0x78, 0, 0, 0, 0 },
            { 0x00, 0x8A, 0, 0, 0, 0 },
            { 0x00, 0x9C, 0, 0, 0, 0 },
            { 0x00, 0xAE, 0, 0, 0, 0 },
            { 0x00, 0xC0, 0, 0, 0, 0 },
            { 0x00, 0xD2, 0, 0, 0, 0 },
            { 0x00, 0xF6, 0, 0, 0, 0 },
            { 0x00, 0x0F, 0, 0, 0, 0 },
            { 0x00, 0x21, 0, 0, 0, 0 },
            { 0x00, 0x33, 0, 0, 0, 0 },
            { 0x00, 0x7B, 0, 0, 0, 0 },
            { 0x00, 0xC3, 0, 0, 0, 0 },
            { 0x00, 0xE7, 0, 0, 0, 0 },
            { 0x00, 0x10B, 0, 0, 0, 0 },
            { 0x00, 0xF9, 0, 0, 0, 0 },
        };

        /// <summary>
        /// EU counterpart, walked for 105 rows. Its closing rows differ from the US table, and it
        /// includes offsets 0xE1 and 0x1E, which the US table lacks.
        /// </summary>
        public static uint[,] GK41LP_EU = new uint[,]
        {
            /* Key,Number,    R,  G,  B  */
            { 0x00, 0x00, 0, 0, 0, 0 },
            { 0x00, 0x24, 0, 0, 0, 0 },
            { 0x00, 0x36, 0, 0, 0, 0 },
            { 0x00, 0x48, 0, 0, 0, 0 },
            { 0x00, 0x5A, 0, 0, 0, 0 },
            { 0x00, 0x7E, 0, 0, 0, 0 },
            { 0x00, 0x90, 0, 0, 0, 0 },
            { 0x00, 0xA2, 0, 0, 0, 0 },
            { 0x00, 0xB4, 0, 0, 0, 0 },
            { 0x00, 0xC6, 0, 0, 0, 0 },
            { 0x00, 0xD8, 0, 0, 0, 0 },
            { 0x00, 0xEA, 0, 0, 0, 0 },
            { 0x00, 0xFC, 0, 0, 0, 0 },
            { 0x00, 0x10E, 0, 0, 0, 0 },
            { 0x00, 0x120, 0, 0, 0, 0 },
            { 0x00, 0x132, 0, 0, 0, 0 },
            { 0x00, 0x111, 0, 0, 0, 0 },
            { 0x00, 0x123, 0, 0, 0, 0 },
            { 0x00, 0x135, 0, 0, 0, 0 },
            { 0x00, 0x114, 0, 0, 0, 0 },
            { 0x00, 0x126, 0, 0, 0, 0 },
            { 0x00, 0x138, 0, 0, 0, 0 },
            { 0x00, 0x12C, 0, 0, 0, 0 },
            { 0x00, 0x11D, 0, 0, 0, 0 },
            { 0x00, 0x12F, 0, 0, 0, 0 },
            { 0x00, 0x141, 0, 0, 0, 0 },
            { 0x00, 0x147, 0, 0, 0, 0 },
            { 0x00, 0x159, 0, 0, 0, 0 },
            { 0x00, 0x16B, 0, 0, 0, 0 },
            { 0x00, 0x17D, 0, 0, 0, 0 },
            { 0x00, 0x14A, 0, 0, 0, 0 },
            { 0x00, 0x15C, 0, 0, 0, 0 },
            { 0x00, 0x16E, 0, 0, 0, 0 },
            { 0x00, 0x180, 0, 0, 0, 0 },
            { 0x00, 0x14D, 0, 0, 0, 0 },
            { 0x00, 0x15F, 0, 0, 0, 0 },
            { 0x00, 0x171, 0, 0, 0, 0 },
            { 0x00, 0x150, 0, 0, 0, 0 },
            { 0x00, 0x162, 0, 0, 0, 0 },
            { 0x00, 0x174, 0, 0, 0, 0 },
            { 0x00, 0x189, 0, 0, 0, 0 },
            { 0x00, 0x153, 0, 0, 0, 0 },
            { 0x00, 0x177, 0, 0, 0, 0 },
            { 0x00, 0x03, 0, 0, 0, 0 },
            { 0x00, 0x15, 0, 0, 0, 0 },
            { 0x00, 0x27, 0, 0, 0, 0 },
            { 0x00, 0x39, 0, 0, 0, 0 },
            { 0x00, 0x4B, 0, 0, 0, 0 },
            { 0x00, 0x5D, 0, 0, 0, 0 },
            { 0x00, 0x6F, 0, 0, 0, 0 },
            { 0x00, 0x81, 0, 0, 0, 0 },
            { 0x00, 0x93, 0, 0, 0, 0 },
            { 0x00, 0xA5, 0, 0, 0, 0 },
            { 0x00, 0xB7, 0, 0, 0, 0 },
            { 0x00, 0xC9, 0, 0, 0, 0 },
            { 0x00, 0xDB, 0, 0, 0, 0 },
            { 0x00, 0xFF, 0, 0, 0, 0 },
            { 0x00, 0x06, 0, 0, 0, 0 },
            { 0x00, 0x18, 0, 0, 0, 0 },
            { 0x00, 0x2A, 0, 0, 0, 0 },
            { 0x00, 0x3C, 0, 0, 0, 0 },
            { 0x00, 0x4E, 0, 0, 0, 0 },
            { 0x00, 0x60, 0, 0, 0, 0 },
            { 0x00, 0x72, 0, 0, 0, 0 },
            { 0x00, 0x84, 0, 0, 0, 0 },
            { 0x00, 0x96, 0, 0, 0, 0 },
            { 0x00, 0xA8, 0, 0, 0, 0 },
            { 0x00, 0xBA, 0, 0, 0, 0 },
            { 0x00, 0xCC, 0, 0, 0, 0 },
            { 0x00, 0xDE, 0, 0, 0, 0 },
            { 0x00, 0x105, 0, 0, 0, 0 },
            { 0x00, 0x09, 0, 0, 0, 0 },
            { 0x00, 0x1B, 0, 0, 0, 0 },
            { 0x00, 0x2D, 0, 0, 0, 0 },
            { 0x00, 0x3F, 0, 0, 0, 0 },
            { 0x00, 0x51, 0, 0, 0, 0 },
            { 0x00, 0x63, 0, 0, 0, 0 },
            { 0x00, 0x75, 0, 0, 0, 0 },
            { 0x00, 0x87, 0, 0, 0, 0 },
            { 0x00, 0x99, 0, 0, 0, 0 },
            { 0x00, 0xAB, 0, 0, 0, 0 },
            { 0x00, 0xBD, 0, 0, 0, 0 },
            { 0x00, 0xCF, 0, 0, 0, 0 },
            { 0x00, 0xE1, 0, 0, 0, 0 },
            { 0x00, 0x0C, 0, 0, 0, 0 },
            { 0x00, 0x1E, 0, 0, 0, 0 },
            { 0x00, 0x30, 0, 0, 0, 0 },
            { 0x00, 0x42, 0, 0, 0, 0 },
            { 0x00, 0x54, 0, 0, 0, 0 },
            { 0x00, 0x66, 0, 0, 0, 0 },
            { 0x00, 0x78, 0, 0, 0, 0 },
            { 0x00, 0x8A, 0, 0, 0, 0 },
            { 0x00, 0x9C, 0, 0, 0, 0 },
            { 0x00, 0xAE, 0, 0, 0, 0 },
            { 0x00, 0xC0, 0, 0, 0, 0 },
            { 0x00, 0xD2, 0, 0, 0, 0 },
            { 0x00, 0xF6, 0, 0, 0, 0 },
            { 0x00, 0x0F, 0, 0, 0, 0 },
            { 0x00, 0x21, 0, 0, 0, 0 },
            { 0x00, 0x33, 0, 0, 0, 0 },
            { 0x00, 0x7B, 0, 0, 0, 0 },
            { 0x00, 0xC3, 0, 0, 0, 0 },
            { 0x00, 0xE7, 0, 0, 0, 0 },
            { 0x00, 0xF9, 0, 0, 0, 0 },
            { 0x00, 0x10B, 0, 0, 0, 0 },
        };

        /// <summary>
        /// JP counterpart, walked for 108 rows. It includes offsets 0xED, 0xE4, 0x45, 0xB1 and
        /// 0xD5, which match the CLK_CODE entries of GK41_LEDKeyIndex and are absent from the US
        /// table.
        /// </summary>
        public static uint[,] GK41LP_JP = new uint[,]
        {
            /* Key,Number,    R,  G,  B  */
            { 0x00, 0x00, 0, 0, 0, 0 },
            { 0x00, 0x24, 0, 0, 0, 0 },
            { 0x00, 0x36, 0, 0, 0, 0 },
            { 0x00, 0x48, 0, 0, 0, 0 },
            { 0x00, 0x5A, 0, 0, 0, 0 },
            { 0x00, 0x7E, 0, 0, 0, 0 },
            { 0x00, 0x90, 0, 0, 0, 0 },
            { 0x00, 0xA2, 0, 0, 0, 0 },
            { 0x00, 0xB4, 0, 0, 0, 0 },
            { 0x00, 0xC6, 0, 0, 0, 0 },
            { 0x00, 0xD8, 0, 0, 0, 0 },
            { 0x00, 0xEA, 0, 0, 0, 0 },
            { 0x00, 0xFC, 0, 0, 0, 0 },
            { 0x00, 0x10E, 0, 0, 0, 0 },
            { 0x00, 0x120, 0, 0, 0, 0 },
            { 0x00, 0x132, 0, 0, 0, 0 },
            { 0x00, 0x111, 0, 0, 0, 0 },
            { 0x00, 0x123, 0, 0, 0, 0 },
            { 0x00, 0x135, 0, 0, 0, 0 },
            { 0x00, 0x114, 0, 0, 0, 0 },
            { 0x00, 0x126, 0, 0, 0, 0 },
            { 0x00, 0x138, 0, 0, 0, 0 },
            { 0x00, 0x12C, 0, 0, 0, 0 },
            { 0x00, 0x11D, 0, 0, 0, 0 },
            { 0x00, 0x12F, 0, 0, 0, 0 },
            { 0x00, 0x141, 0, 0, 0, 0 },
            { 0x00, 0x147, 0, 0, 0, 0 },
            { 0x00, 0x159, 0, 0, 0, 0 },
            { 0x00, 0x16B, 0, 0, 0, 0 },
            { 0x00, 0x17D, 0, 0, 0, 0 },
            { 0x00, 0x14A, 0, 0, 0, 0 },
            { 0x00, 0x15C, 0, 0, 0, 0 },
            { 0x00, 0x16E, 0, 0, 0, 0 },
            { 0x00, 0x180, 0, 0, 0, 0 },
            { 0x00, 0x14D, 0, 0, 0, 0 },
            { 0x00, 0x15F, 0, 0, 0, 0 },
            { 0x00, 0x171, 0, 0, 0, 0 },
            { 0x00, 0x150, 0, 0, 0, 0 },
            { 0x00, 0x162, 0, 0, 0, 0 },
            { 0x00, 0x174, 0, 0, 0, 0 },
            { 0x00, 0x153, 0, 0, 0, 0 },
            { 0x00, 0x177, 0, 0, 0, 0 },
            { 0x00, 0x189, 0, 0, 0, 0 },
            { 0x00, 0x03, 0, 0, 0, 0 },
            { 0x00, 0x15, 0, 0, 0, 0 },
            { 0x00, 0x27, 0, 0, 0, 0 },
            { 0x00, 0x39, 0, 0, 0, 0 },
            { 0x00, 0x4B, 0, 0, 0, 0 },
            { 0x00, 0x5D, 0, 0, 0, 0 },
            { 0x00, 0x6F, 0, 0, 0, 0 },
            { 0x00, 0x81, 0, 0, 0, 0 },
            { 0x00, 0x93, 0, 0, 0, 0 },
            { 0x00, 0xA5, 0, 0, 0, 0 },
            { 0x00, 0xB7, 0, 0, 0, 0 },
            { 0x00, 0xC9, 0, 0, 0, 0 },
            { 0x00, 0xDB, 0, 0, 0, 0 },
            { 0x00, 0xFF, 0, 0, 0, 0 },
            { 0x00, 0x06, 0, 0, 0, 0 },
            { 0x00, 0x18, 0, 0, 0, 0 },
            { 0x00, 0x2A, 0, 0, 0, 0 },
            { 0x00, 0x3C, 0, 0, 0, 0 },
            { 0x00, 0x4E, 0, 0, 0, 0 },
            { 0x00, 0x60, 0, 0, 0, 0 },
            { 0x00, 0x72, 0, 0, 0, 0 },
            { 0x00, 0x84, 0, 0, 0, 0 },
            { 0x00, 0x96, 0, 0, 0, 0 },
            { 0x00, 0xA8, 0, 0, 0, 0 },
            { 0x00, 0xBA, 0, 0, 0, 0 },
            { 0x00, 0xCC, 0, 0, 0, 0 },
            { 0x00, 0xDE, 0, 0, 0, 0 },
            { 0x00, 0x09, 0, 0, 0, 0 },
            { 0x00, 0x1B, 0, 0, 0, 0 },
            { 0x00, 0x2D, 0, 0, 0, 0 },
            { 0x00, 0x3F, 0, 0, 0, 0 },
            { 0x00, 0x51, 0, 0, 0, 0 },
            { 0x00, 0x63, 0, 0, 0, 0 },
            { 0x00, 0x75, 0, 0, 0, 0 },
            { 0x00, 0x87, 0, 0, 0, 0 },
            { 0x00, 0x99, 0, 0, 0, 0 },
            { 0x00, 0xAB, 0, 0, 0, 0 },
            { 0x00, 0xBD, 0, 0, 0, 0 },
            { 0x00, 0xCF, 0, 0, 0, 0 },
            { 0x00, 0x105, 0, 0, 0, 0 },
            { 0x00, 0x0C, 0, 0, 0, 0 },
            { 0x00, 0x30, 0, 0, 0, 0 },
            { 0x00, 0x42, 0, 0, 0, 0 },
            { 0x00, 0x54, 0, 0, 0, 0 },
            { 0x00, 0x66, 0, 0, 0, 0 },
            { 0x00, 0x78, 0, 0, 0, 0 },
            { 0x00, 0x8A, 0, 0, 0, 0 },
            { 0x00, 0x9C, 0, 0, 0, 0 },
            { 0x00, 0xAE, 0, 0, 0, 0 },
            { 0x00, 0xC0, 0, 0, 0, 0 },
            { 0x00, 0xD2, 0, 0, 0, 0 },
            { 0x00, 0xF6, 0, 0, 0, 0 },
            { 0x00, 0x0F, 0, 0, 0, 0 },
            { 0x00, 0x21, 0, 0, 0, 0 },
            { 0x00, 0x33, 0, 0, 0, 0 },
            { 0x00, 0x7B, 0, 0, 0, 0 },
            { 0x00, 0xD5, 0, 0, 0, 0 },
            { 0x00, 0x10B, 0, 0, 0, 0 },
            { 0x00, 0xF9, 0, 0, 0, 0 },
            { 0x00, 0xED, 0, 0, 0, 0 },
            { 0x00, 0xE1, 0, 0, 0, 0 },
            { 0x00, 0xE4, 0, 0, 0, 0 },
            { 0x00, 0x45, 0, 0, 0, 0 },
            { 0x00, 0xB1, 0, 0, 0, 0 },
            { 0x00, 0xC3, 0, 0, 0, 0 },
        };
        #endregion

        /// <summary>
        /// Does no device work; Init must be called to open the handle before any command method.
        /// </summary>
        public Class_GK41()
        {
        }

        /// <summary>
        /// Get Language Join UC_Initialize
        /// </summary>
        public void GetLanguage()
        {
            // HID_Basic.GetAttributes fills these from the open handle, and only versionNumber is
            // used. The handle must already be open, which Init ensures by calling this method
            // only after opening succeeds.
            ushort raw_vid = 0;
            ushort raw_pid = 0;
            ushort versionNumber = 0;

            HID_Basic.GetAttributes(device, ref raw_vid, ref raw_pid, ref versionNumber);

            // The version number is formatted as uppercase hex without leading zeros. So 0x0020
            // becomes "20" and selects EU, while 0x0021 becomes "21" and falls to the default.
            switch (versionNumber.ToString("X"))
            {
                case "10":
                    Language = EnumLanguage.US;
                    break;
                case "20":
                    Language = EnumLanguage.EU;
                    break;
                case "30":
                    Language = EnumLanguage.JP;
                    break;
                case "40":
                    Language = EnumLanguage.KR;
                    break;
                // Unknown or failed readings count as US, so Language is never left at Error once
                // this has run.
                default:
                    Language = EnumLanguage.US;
                    break;
            }
        }

        /// <summary>
        /// Open GK41 USB Device
        /// </summary>
        public bool Init()
        {
            // Opens by vendor and product ID, passing the extra arguments 0x01, 0x00 and 0x01
            // through to HID_Basic. A zero handle means no matching device was opened, and the
            // method returns false without reading anything.
            device = HID_Basic.openMyDevice_Overlapped(VID_GK41, PID_GK41, 0x01, 0x00, 0x01);

            if (device != IntPtr.Zero)
            {
                // Both calls need the open handle. GetLanguage picks the layout table that the
                // customize methods use later, and GetGK41style fills Skin through two command
                // exchanges.
                GetLanguage();

                GetGK41style();

                return true;
            }
            else
                return false;     //FAIL
        }

        /// <summary>
        /// 關閉Device (rawhide)
        /// </summary>
        public bool CloseDevice()
        {
            // HID_Basic.CloseDevice reports success as 1. Any other value leaves device unchanged,
            // so a failed close can be retried with the same handle.
            if (HID_Basic.CloseDevice(device) == 1)
            {
                device = IntPtr.Zero;
                return true;            //SUCCESS
            }
            else
                return false;           //FAIL
        }

        /// <summary>
        /// Get GK41 Controller FW Version, include OldVersion in 1.00, New Version in1.01
        /// </summary>
        public void ReadFWVersion()
        {
            // Works in two phases. The for loop retries the 0x12/0x20 exchange while it throws, up
            // to 100 times with 10 ms pauses, and stops at the first exchange that completes. The
            // while loop then repeats it until the reply echoes 0x12 in byte 1 and 0x20 in byte 2,
            // giving up after 101 more tries. Exceptions in the second phase are not caught.
            int i = 0;

            for (int j = 0; j < 100; j++)
            {
                try
                {
                    Array.Clear(SetFeatureData, 0, DataLength_RW);
                    SetFeatureData[1] = 0x12;
                    SetFeatureData[2] = 0x20;

                    HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, DataLength_RW);
                    HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
                }
                catch (Exception ex)
                {
                    Thread.Sleep(10);
                    continue;
                }

                break;
            }

            // The single | evaluates both comparisons and gives the same truth value as ||, so the
            // loop continues while either echo byte differs.
            while ((GetFeatureData[1] != 0x12) | (GetFeatureData[2] != 0x20))
            {
                Array.Clear(SetFeatureData, 0, DataLength_RW);
                SetFeatureData[1] = 0x12;
                SetFeatureData[2] = 0x20;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, (ulong)DataLength_RW);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, (ulong)DataLength_RW);
                Thread.Sleep(10);
                i++;
                if (i > 100)
                    break;
            }

            // Built from the bytes at reply positions 11, 15, 17, 21 and 23, each turned into a
            // char, in the pattern X.YY.ZZ. For example, bytes '1','0','1','0','5' give "1.01.05".
            // If every retry failed, the string comes from whatever the last reply left in
            // GetFeatureData.
            Version = Convert.ToChar(GetFeatureData[11]).ToString() + "." + Convert.ToChar(GetFeatureData[15]).ToString() + Convert.ToChar(GetFeatureData[17]).ToString()
             + "." + Convert.ToChar(GetFeatureData[21]).ToString() + Convert.ToChar(GetFeatureData[23]).ToString(); //Model Name, Piovt Version, Build Version

            // Uses only bytes 21 and 23, so OldVersion equals the last segment of Version.
            OldVersion = Convert.ToChar(GetFeatureData[21]).ToString() + Convert.ToChar(GetFeatureData[23]).ToString(); //Build Version
        }

        /// <summary>
        /// Enable Remote Control
        /// </summary>
        public void EnableRemoteControl()
        {
            // Command 0x41 with 0x80 in byte 2. DisableRemoteControl sends the same command with
            // 0x00, and neither method checks the reply.
            Array.Clear(SetFeatureData, 0, DataLength_RW);
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x80;

            HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, (ulong)DataLength_RW);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, (ulong)DataLength_RW);
        }

        /// <summary>
        /// Disable Remote Control
        /// </summary>
        public void DisableRemoteControl()
        {
            Array.Clear(SetFeatureData, 0, DataLength_RW);
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x00;

            HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, (ulong)DataLength_RW);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, (ulong)DataLength_RW);
        }

        /// <summary>
        /// 0-Error;1-Dusk-A1;2-Dusk-A2;3-Dawn-B1;4-Dawn-B2
        /// </summary>
        public int GetGK41style()
        {
            // First exchange is command 0x41/0x04. It repeats every 10 ms, up to 101 more times,
            // until the reply echoes both bytes. GetFeatureData is cleared before each read so
            // that bytes left by an earlier command cannot pass the echo test.
            Array.Clear(SetFeatureData, 0, DataLength_RW);
            Array.Clear(GetFeatureData, 0, DataLength_RW);
            SetFeatureData[1] = 0x41;   //Report ID
            SetFeatureData[2] = 0x04;

            HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, (ulong)DataLength_RW);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, (ulong)DataLength_RW);

            int CMDCount = 0;
            while ((GetFeatureData[1] != 0x41) || (GetFeatureData[2] != 0x04))  // if Get fail, try get again
            {
                Array.Clear(SetFeatureData, 0, DataLength_RW);
                Array.Clear(GetFeatureData, 0, DataLength_RW);
                SetFeatureData[1] = 0x41;   //Report ID
                SetFeatureData[2] = 0x04;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, (ulong)DataLength_RW);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, (ulong)DataLength_RW);
                Thread.Sleep(10);
                CMDCount++;
                if (CMDCount > 100)
                    break;
            }

            // The second exchange, 0x55/0x41 with 0x02 in byte 5, is sent once. The skin is
            // decided only if the reply echoes all three bytes; a non-matching reply yields UNKNOW
            // rather than a retry.
            Array.Clear(SetFeatureData, 0, DataLength_RW);
            Array.Clear(GetFeatureData, 0, DataLength_RW);
            SetFeatureData[1] = 0x55;   //Report ID
            SetFeatureData[2] = 0x41;
            SetFeatureData[5] = 0x02;

            HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, (ulong)DataLength_RW);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, (ulong)DataLength_RW);
            Thread.Sleep(10);

            if ((GetFeatureData[1] == 0x55) && (GetFeatureData[2] == 0x41) && (GetFeatureData[5] == 0x02))
            {
                // Bytes 6 and 7 pick the skin: 0x41/0x31 gives DUSK_A1 (1), 0x41/0x32 gives
                // DUSK_A2 (2), 0x42/0x31 gives DAWN_B1 (3) and 0x42/0x32 gives DAWN_B2 (4). Any
                // other pair gives UNKNOW (0).
                if ((GetFeatureData[6] == 0x41) && (GetFeatureData[7] == 0x31))
                {
                    Skin = EnumSkin.DUSK_A1;
                    return 1;
                }
                else if ((GetFeatureData[6] == 0x41) && (GetFeatureData[7] == 0x32))
                {
                    Skin = EnumSkin.DUSK_A2;
                    return 2;
                }
                else if ((GetFeatureData[6] == 0x42) && (GetFeatureData[7] == 0x31))
                {
                    Skin = EnumSkin.DAWN_B1;
                    return 3;
                }
                else if ((GetFeatureData[6] == 0x42) && (GetFeatureData[7] == 0x32))
                {
                    Skin = EnumSkin.DAWN_B2;
                    return 4;
                }
                else
                {
                    Skin = EnumSkin.UNKNOW;
                    return 0;
                }
            }
            else
            {
                Skin = EnumSkin.UNKNOW;
                return 0;
            }
        }

        /// <summary>
        /// Read the current style and its LED data
        /// </summary>
        public void GetStyle()
        {
            // Command 0x52/0x28 returns the active style in reply byte 5. Unlike the other
            // readers, it is sent once with no echo check before the value is trusted.
            Array.Clear(SetFeatureData, 0, DataLength_RW);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x28;

            HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, (ulong)DataLength_RW);

            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, (ulong)DataLength_RW);

            CurrentStyle = GetFeatureData[5];

            // Fetches the page or pages that store this style's settings.
            GetLEDData(CurrentStyle);
        }

        /// <summary>
        /// Maps a style code to the page and byte offsets where its settings live, and copies them
        /// into the Current fields; each page is read fresh through GetPages. The offsets mirror
        /// the Set methods: Breath reads R, G, B, brightness and speed from Page_2 bytes 9, 10, 11,
        /// 12 and 15, exactly where SetBreath writes them. Fields a style lacks keep their previous
        /// values, and codes with no case change nothing.
        /// </summary>
        public void GetLEDData(byte Style)
        {
            switch (Style)
            {
                // CustomOverLap reports only Page_0 byte 16. SetCustomOverLap also writes byte 40,
                // which has no readback here.
                case 0x00:
                    GetPages(0);
                    CurrentBrightness = Page_0[16];
                    break;
                case 0x01:
                    GetPages(1);
                    CurrentR = Page_1[49];
                    CurrentG = Page_1[50];
                    CurrentB = Page_1[51];
                    CurrentBrightness = Page_1[52];
                    break;
                case 0x02:
                    GetPages(2);
                    CurrentR = Page_2[9];
                    CurrentG = Page_2[10];
                    CurrentB = Page_2[11];
                    CurrentBrightness = Page_2[12];
                    CurrentSpeed = Page_2[15];
                    break;
                // Color Cycle shares page 2 with Breath and Wave but has no color, so CurrentR,
                // CurrentG and CurrentB keep their previous values.
                case 0x03:
                    GetPages(2);
                    CurrentBrightness = Page_2[40];
                    CurrentSpeed = Page_2[43];
                    break;
                // Wave spans two pages. Color, brightness and speed sit at Page_2 bytes 61 to 64
                // and 57; the RGB-mode flag and direction sit at Page_3 bytes 5 and 6, so page 2
                // is fetched before page 3.
                case 0x04:
                    GetPages(2);
                    CurrentR = Page_2[61];
                    CurrentG = Page_2[62];
                    CurrentB = Page_2[63];
                    CurrentBrightness = Page_2[64];
                    CurrentSpeed = Page_2[57];
                    GetPages(3);
                    CurrentRGBColor = Page_3[5];
                    CurrentDirection = Page_3[6];
                    break;
                case 0x05:
                    GetPages(3);
                    CurrentR = Page_3[25];
                    CurrentG = Page_3[26];
                    CurrentB = Page_3[27];
                    CurrentBrightness = Page_3[28];
                    CurrentDirection = Page_3[30];
                    CurrentFadeOutSpeed = Page_3[31];
                    CurrentSpeed = Page_3[21];
                    break;
                case 0x06:
                    GetPages(3);
                    CurrentR = Page_3[49];
                    CurrentG = Page_3[50];
                    CurrentB = Page_3[51];
                    CurrentBrightness = Page_3[52];
                    CurrentDirection = Page_3[54];
                    CurrentFadeOutSpeed = Page_3[55];
                    CurrentSpeed = Page_3[45];
                    break;
                case 0x07:
                    GetPages(4);
                    CurrentBrightness = Page_4[20];
                    CurrentDirection = Page_4[23];
                    CurrentSpeed = Page_4[13];
                    break;
                case 0x08:
                    GetPages(4);
                    CurrentBrightness = Page_4[48];
                    CurrentDirection = Page_4[51];
                    CurrentSpeed = Page_4[41];
                    break;
                case 0x09:
                    GetPages(5);
                    CurrentR = Page_5[13];
                    CurrentG = Page_5[14];
                    CurrentB = Page_5[15];
                    CurrentBrightness = Page_5[16];
                    CurrentDirection = Page_5[18];
                    CurrentFadeOutSpeed = Page_5[19];
                    CurrentSpeed = Page_5[9];
                    break;
                case 0x0A:
                    GetPages(5);
                    CurrentR = Page_5[37];
                    CurrentG = Page_5[38];
                    CurrentB = Page_5[39];
                    CurrentBrightness = Page_5[40];
                    CurrentDirection = Page_5[42];
                    CurrentFadeOutSpeed = Page_5[47];
                    CurrentSpeed = Page_5[33];
                    break;
                // Reactive keeps color, brightness and speed at the end of page 5 and its
                // direction at Page_6 byte 10, so it needs two page reads.
                case 0x0B:
                    GetPages(5);
                    CurrentR = Page_5[61];
                    CurrentG = Page_5[62];
                    CurrentB = Page_5[63];
                    CurrentBrightness = Page_5[64];
                    CurrentSpeed = Page_5[57];
                    GetPages(6);
                    CurrentDirection = Page_6[10];
                    break;
                // Customize reports only brightness, from Page_6 byte 28, and forces the Current
                // color to red. Per-key colors are read separately by GetCustomize.
                case 0x0C:
                    GetPages(6);
                    CurrentBrightness = Page_6[28];
                    CurrentR = 0xFF;
                    CurrentG = 0x00;
                    CurrentB = 0x00;
                    break;
            }
        }

        /// <summary>
        /// Reads one 65-byte page with command 0x56/0x20 and the page number in byte 3. It retries,
        /// waiting 5 ms before and 10 ms after each try, up to 101 more times until the reply
        /// echoes all three bytes. The whole reply is then copied into the matching static Page_n.
        /// Once the retries run out, the unmatched reply is stored anyway; page numbers above 13
        /// store nothing.
        /// </summary>
        public void GetPages(byte PageNumber)
        {
            Array.Clear(SetFeatureData, 0, DataLength_RW);
            SetFeatureData[1] = 0x56;
            SetFeatureData[2] = 0x20;
            SetFeatureData[3] = PageNumber;

            HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, (ulong)DataLength_RW);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, (ulong)DataLength_RW);

            int CMDCount = 0;
            while ((GetFeatureData[1] != 0x56) || (GetFeatureData[2] != 0x20) || (GetFeatureData[3] != PageNumber))
            {
                Thread.Sleep(5);
                Array.Clear(SetFeatureData, 0, DataLength_RW);
                SetFeatureData[1] = 0x56;
                SetFeatureData[2] = 0x20;
                SetFeatureData[3] = PageNumber;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, (ulong)DataLength_RW);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, (ulong)DataLength_RW);
                Thread.Sleep(10);
                CMDCount++;
                if (CMDCount > 100)
                    break;
            }

            // Copying the full reply keeps header bytes 0 to 4 in place. The Set methods later
            // overwrite only byte 2 and their own data bytes before sending the buffer back.
            switch (PageNumber)
            {
                case 0x00:
                    for (int i = 0; i < DataLength_RW; i++)
                    {
                        Page_0[i] = GetFeatureData[i];
                    }
                    break;
                case 0x01:
                    for (int i = 0; i < DataLength_RW; i++)
                    {
                        Page_1[i] = GetFeatureData[i];
                    }
                    break;
                case 0x02:
                    for (int i = 0; i < DataLength_RW; i++)
                    {
                        Page_2[i] = GetFeatureData[i];
                    }
                    break;
                case 0x03:
                    for (int i = 0; i < DataLength_RW; i++)
                    {
                        Page_3[i] = GetFeatureData[i];
                    }
                    break;
                case 0x04:
                    for (int i = 0; i < DataLength_RW; i++)
                    {
                        Page_4[i] = GetFeatureData[i];
                    }
                    break;
                case 0x05:
                    for (int i = 0; i < DataLength_RW; i++)
                    {
                        Page_5[i] = GetFeatureData[i];
                    }
                    break;
                case 0x06:
                    for (int i = 0; i < DataLength_RW; i++)
                    {
                        Page_6[i] = GetFeatureData[i];
                    }
                    break;
                case 0x07:
                    for (int i = 0; i < DataLength_RW; i++)
                    {
                        Page_7[i] = GetFeatureData[i];
                    }
                    break;
                case 0x08:
                    for (int i = 0; i < DataLength_RW; i++)
                    {
                        Page_8[i] = GetFeatureData[i];
                    }
                    break;
                case 0x09:
                    for (int i = 0; i < DataLength_RW; i++)
                    {
                        Page_9[i] = GetFeatureData[i];
                    }
                    break;
                case 0x0A:
                    for (int i = 0; i < DataLength_RW; i++)
                    {
                        Page_10[i] = GetFeatureData[i];
                    }
                    break;
                case 0x0B:
                    for (int i = 0; i < DataLength_RW; i++)
                    {
                        Page_11[i] = GetFeatureData[i];
                    }
                    break;
                case 0x0C:
                    for (int i = 0; i < DataLength_RW; i++)
                    {
                        Page_12[i] = GetFeatureData[i];
                    }
                    break;
                case 0x0D:
                    for (int i = 0; i < DataLength_RW; i++)
                    {
                        Page_13[i] = GetFeatureData[i];
                    }
                    break;
            }
        }

        /// <summary>
        /// Is RGB Color, refer Front.UC_Func_GK41WIN_RGBColor
        /// </summary>
        public void GetRGBColor(byte Style)
        {
            // Only Breath, Wave, Radar, RadarSwirl, Horizon and Ripple (0x02, 0x04, 0x05, 0x06,
            // 0x09, 0x0A) are queried. For any other style the method returns without touching
            // CurrentRGBColor.
            if ((Style == 0x02) || (Style == 0x04) || (Style == 0x05) || (Style == 0x06) || (Style == 0x09) || (Style == 0x0A))
            {
                Array.Clear(SetFeatureData, 0, DataLength_RW);
                SetFeatureData[1] = 0x52;
                SetFeatureData[2] = 0x92;
                SetFeatureData[3] = Style;

                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, (ulong)DataLength_RW);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, (ulong)DataLength_RW);

                // Same echo-and-retry rule as GetPages, here on bytes 1 to 3 (0x52, 0x92, style).
                // After 101 failed retries, byte 5 of the last reply is taken as it is.
                int CMDCount = 0;
                while ((GetFeatureData[1] != 0x52) || (GetFeatureData[2] != 0x92) || (GetFeatureData[3] != Style))
                {
                    Array.Clear(SetFeatureData, 0, DataLength_RW);
                    SetFeatureData[1] = 0x52;
                    SetFeatureData[2] = 0x92;
                    SetFeatureData[3] = Style;
                    HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, (ulong)DataLength_RW);
                    HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, (ulong)DataLength_RW);
                    Thread.Sleep(10);
                    CMDCount++;
                    if (CMDCount > 100)
                        break;
                }

                CurrentRGBColor = GetFeatureData[5];
            }
        }

        /// <summary>
        /// RGBColor: True is RGBColor Off, False is RGBColor On
        /// </summary>
        /// <param name="Style"></param>
        /// <param name="bRGBColor"></param>
        public void SetRGBColor(byte Style, bool bRGBColor)
        {
            // Both branches send 0x51/0x92 with the style in byte 3; they differ only in byte 5.
            // Byte 5 stays 0x00 when bRGBColor is true and becomes 0x01 when false. SetWave stores
            // the same mapping in Page_3 byte 5, and GetRGBColor reads the value back from reply
            // byte 5.
            if (bRGBColor)
            {
                Array.Clear(SetFeatureData, 0, DataLength_RW);
                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x92;
                SetFeatureData[3] = Style;

                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, (ulong)DataLength_RW);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, (ulong)DataLength_RW);
            }
            else
            {
                Array.Clear(SetFeatureData, 0, DataLength_RW);
                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x92;
                SetFeatureData[3] = Style;
                SetFeatureData[5] = 0x01;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, (ulong)DataLength_RW);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, (ulong)DataLength_RW);
            }
        }

        /// <summary>
        /// Selects the active effect with command 0x51/0x28 and the style code in byte 5, then
        /// sends the save command unless bSave is false. Exceptions from the exchange are
        /// swallowed, so Save still runs after a failed select.
        /// </summary>
        public void SetStyle(byte Style, bool bSave = true)
        {
            try
            {
                Array.Clear(SetFeatureData, 0, DataLength_RW);
                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x28;
                SetFeatureData[5] = Style;                                      // Setting GK41 to Style
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, DataLength_RW);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);

            }
            catch (Exception ex)
            {
            }

            if (bSave)
                Save();
        }

        /// <summary>
        /// Sends command 0x50/0x55 with no data and swallows any exception. The effect setters
        /// reach it through SetStyle(..., true), while SetSteadySync, SetRGBColor, SetCustColor and
        /// SetSideLED never send it.
        /// </summary>
        public void Save()
        {
            try
            {

                Array.Clear(SetFeatureData, 0, DataLength_RW);
                SetFeatureData[1] = 0x50;
                SetFeatureData[2] = 0x55;
                HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, DataLength_RW);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Setting GK41 RGB Group
        /// </summary>
        /// <param name="setCount">Default 1</param>
        /// <param name="dataPoint_Define">which group froup we define</param>
        /// <returns></returns>
        private bool SetGroupData(byte setCount, byte dataPoint_Define)
        {
            // Builds its request in a local buffer, so SetFeatureData is left as it was; the reply
            // still lands in the shared GetFeatureData.
            byte[] msData = new byte[DataLength_RW];
            Array.Clear(msData, 0, DataLength_RW);
            msData[1] = 0x56;
            msData[2] = 0x15;
            msData[3] = 0x00;
            msData[5] = setCount;
            msData[7] = dataPoint_Define;
            msData[9] = 0x99;
            msData[10] = 0x99;
            msData[11] = 0x99;
            msData[12] = 0x99;

            int output = HID_Basic.WriteDeviceOutput_Overlapped(device, msData, (ulong)DataLength_RW);
            int input = HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, (ulong)DataLength_RW);
            Thread.Sleep(1);
            // Returns true only when the bitwise AND of both return values is exactly 1. For
            // example, 1 and 1 give true, 1 and 0 give false, and 3 and 1 also give true because 3
            // & 1 is 1.
            return ((output & input) == 1);
        }

        /// <summary>
        /// 0x00 Custom Overlap, _0 Byte[16];Byte[40],    Brightness : 0x00~0x64
        /// </summary>
        /// <param name="Brightness">0x00~0x64</param>
        public void SetCustomOverLap(byte Brightness)
        {
            // The page setters share one pattern: read the current page so bytes owned by other
            // effects on the same page survive, set byte 2 to 0x21, patch this effect's bytes,
            // write the whole page back and read the reply, then select and save the style. Here
            // Page_0 bytes 16 and 40 both take the same brightness.
            GetPages(0);
            // After a successful GetPages, byte 2 holds the read command's 0x20. Each page write
            // here replaces it with 0x21 before the page goes back out.
            Page_0[0x02] = 0x21;
            Page_0[16] = Brightness;
            Page_0[40] = Brightness;
            HID_Basic.WriteDeviceOutput_Overlapped(device, Page_0, DataLength_RW);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
            SetStyle(Convert.ToByte(LED_Style.CustomOverLap), true);
        }

        /// <summary>
        /// 0x01, Steady Byte[49]~Byte[52]
        /// </summary>
        /// <param name="R">0x00~0xFF</param>
        /// <param name="G">0x00~0xFF</param>
        /// <param name="B">0x00~0xFF</param>
        /// <param name="Brightness">0x00~0x64</param>
        public void SetSteady(byte R, byte G, byte B, byte Brightness)
        {
            // Page_1 bytes 49 to 51 take R, G and B, and byte 52 takes brightness; GetLEDData
            // reads the same four bytes for style 0x01.
            GetPages(1);
            Page_1[0x02] = 0x21;
            Page_1[49] = R;
            Page_1[50] = G;
            Page_1[51] = B;
            Page_1[52] = Brightness;
            HID_Basic.WriteDeviceOutput_Overlapped(device, Page_1, DataLength_RW);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
            SetStyle(Convert.ToByte(LED_Style.Steady), true);
        }

        /// <summary>
        /// GK41 Change Color
        /// </summary>
        /// <param name="R">0x00~0xFF</param>
        /// <param name="G">0x00~0xFF</param>
        /// <param name="B">0x00~0xFF</param>
        public void SetSteadySync(byte R, byte G, byte B, byte Brightness)
        {
            // Unlike SetSteady, this does not fetch page 1 first, so Page_1 is sent as it stands.
            // Page 1 should already have been read, through SetSteady, GetPages(1) or GetLEDData
            // for style 0x01. Otherwise every byte except 2 and 49 to 52 goes out as zero. No save
            // command is sent, and exceptions are swallowed.
            try
            {
                Page_1[0x02] = 0x21;
                Page_1[49] = R;
                Page_1[50] = G;
                Page_1[51] = B;
                Page_1[52] = Brightness;
                HID_Basic.WriteDeviceOutput_Overlapped(device, Page_1, DataLength_RW);
                HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
                SetStyle(Convert.ToByte(LED_Style.Steady), false);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// 0x02, Breath Byte[9]~Byte[12]
        /// </summary>
        /// <param name="R">0x00~0xFF</param>
        /// <param name="G">0x00~0xFF</param>
        /// <param name="B">0x00~0xFF</param>
        /// <param name="Brightness">0x00~0x64(0~100)</param>
        /// <param name="bRGBColor"></param>
        public void SetBreath(byte R, byte G, byte B, byte Brightness, byte Speed, bool RGBColor)
        {
            // SetRGBColor runs before GetPages, so the RGB-mode command and the page write are
            // separate exchanges. Breath takes color and brightness at Page_2 bytes 9 to 12 and
            // speed at byte 15.
            SetRGBColor(Convert.ToByte(LED_Style.Breath), RGBColor);
            GetPages(2);
            Page_2[2] = 0x21;
            Page_2[9] = R;
            Page_2[10] = G;
            Page_2[11] = B;
            Page_2[12] = Brightness;
            Page_2[15] = Speed;
            HID_Basic.WriteDeviceOutput_Overlapped(device, Page_2, DataLength_RW);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
            SetStyle(Convert.ToByte(LED_Style.Breath), true);
        }

        /// <summary>
        /// 0x03, Color Cycle Byte[40]~Byte[43]
        /// </summary>
        /// <param name="Brightness">0x00~0x64(0~100)</param>
        /// <param name="Speed">0x01~0x64(0~100)</param>
        public void SetColorCycle(byte Brightness, byte Speed)
        {
            // Color Cycle always passes false to SetRGBColor, so byte 5 of that command is 0x01.
            // It changes only Page_2 bytes 40 and 43, leaving the Breath and Wave bytes of the
            // page as they were read.
            SetRGBColor(Convert.ToByte(LED_Style.ColorCycle), false);
            GetPages(2);
            Page_2[2] = 0x21;
            Page_2[40] = Brightness;
            Page_2[43] = Speed;
            HID_Basic.WriteDeviceOutput_Overlapped(device, Page_2, DataLength_RW);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
            SetStyle(Convert.ToByte(LED_Style.ColorCycle), true);
        }

        /// <summary>
        /// 0x04, Wave Byte[61]~64] , Byte[5] , Byte[6]
        /// </summary>
        /// <param name="R">0x00~0xFF</param>
        /// <param name="G">0x00~0xFF</param>
        /// <param name="B">0x00~0xFF</param>
        /// <param name="Brightness">0x00~0x64(0~100)</param>
        /// <param name="Speed">0x01~0x64(0~100)</param>
        /// <param name="Direction">0x01=Right,0x02=Up,0x03=Left,0x04=Down</param>
        /// <param name="bRGBColor"></param>
        public void SetWave(byte R, byte G, byte B, byte Brightness, byte Speed, byte Direction, bool RGBColor)
        {
            SetRGBColor(Convert.ToByte(LED_Style.Wave), RGBColor);

            // With RGBColor true, the passed color is replaced by white (0xFF, 0xFF, 0xFF) before
            // it is stored, so a later GetLEDData for Wave reports white in that mode.
            if (RGBColor == true)
            {
                R = 0xFF;
                G = 0xFF;
                B = 0xFF;
            }

            GetPages(2);
            Page_2[2] = 0x21;
            Page_2[61] = R;
            Page_2[62] = G;
            Page_2[63] = B;
            Page_2[64] = Brightness;
            Page_2[57] = Speed;
            HID_Basic.WriteDeviceOutput_Overlapped(device, Page_2, DataLength_RW);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);

            // Page 3 is fetched only after page 2 has been written. It receives the RGB flag in
            // byte 5 (0x00 for true, 0x01 for false) and the direction in byte 6, and the fresh
            // read preserves the Radar and RadarSwirl fields that share the page.
            GetPages(3);
            Page_3[2] = 0x21;
            Page_3[5] = Convert.ToByte(RGBColor == true ? 0x00 : 0x01);
            Page_3[6] = Direction;
            HID_Basic.WriteDeviceOutput_Overlapped(device, Page_3, DataLength_RW);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
            SetStyle(Convert.ToByte(LED_Style.Wave), true);
        }

        /// <summary>
        /// 0x05, Radar Byte[25]~Byte[31]
        /// </summary>
        /// <param name="R">0x00~0xFF</param>
        /// <param name="G">0x00~0xFF</param>
        /// <param name="B">0x00~0xFF</param>
        /// <param name="Brightness">0x00~0x64(0~100)</param>
        /// <param name="Speed">0x01~0x64(0~100)</param>
        /// <param name="Direction">0x01=Right,0x02=Up,0x03=Left,0x04=Down</param>
        /// <param name="FadeOutSpeed">0x01~0x64(0~100)</param>
        /// <param name="bRGBColor"></param>
        public void SetRadar(byte R, byte G, byte B, byte Brightness, byte Speed, byte Direction, byte FadeOutSpeed, bool RGBColor)
        {
            // Radar lives in Page_3: color at 25 to 27, brightness at 28, direction at 30,
            // fade-out at 31 and speed at 21. RadarSwirl uses the same layout 24 bytes later (49
            // to 51, 52, 54, 55 and 45).
            SetRGBColor(Convert.ToByte(LED_Style.Radar), RGBColor);
            GetPages(3);
            Page_3[2] = 0x21;
            Page_3[25] = R;
            Page_3[26] = G;
            Page_3[27] = B;
            Page_3[28] = Brightness;
            Page_3[30] = Direction;
            Page_3[31] = FadeOutSpeed;
            Page_3[21] = Speed;
            HID_Basic.WriteDeviceOutput_Overlapped(device, Page_3, DataLength_RW);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
            SetStyle(Convert.ToByte(LED_Style.Radar), true);
        }

        /// <summary>
        /// 0x06, RadarSwirl Byte[49]~Byte[55]
        /// </summary>
        /// <param name="R">0x00~0xFF</param>
        /// <param name="G">0x00~0xFF</param>
        /// <param name="B">0x00~0xFF</param>
        /// <param name="Brightness">0x00~0x64(0~100)</param>
        /// <param name="Speed">0x01~0x64(0~100)</param>
        /// <param name="Direction">0x01=Right,0x02=Up,0x03=Left,0x04=Down</param>
        /// <param name="FadeOutSpeed">0x01~0x64(0~100)</param>
        /// <param name="bRGBColor"></param>
        public void SetRadarSwirl(byte R, byte G, byte B, byte Brightness, byte Speed, byte Direction, byte FadeOutSpeed, bool RGBColor)
        {
            SetRGBColor(Convert.ToByte(LED_Style.RadarSwirl), RGBColor);
            GetPages(3);
            Page_3[2] = 0x21;
            Page_3[49] = R;
            Page_3[50] = G;
            Page_3[51] = B;
            Page_3[52] = Brightness;
            Page_3[54] = Direction;
            Page_3[55] = FadeOutSpeed;
            Page_3[45] = Speed;
            HID_Basic.WriteDeviceOutput_Overlapped(device, Page_3, DataLength_RW);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
            SetStyle(Convert.ToByte(LED_Style.RadarSwirl), true);
        }

        /// <summary>
        /// 0x07, WhirlpoolFix Byte[13],Byte[20],Byte[23]
        /// </summary>
        /// <param name="Brightness">0x00~0x64(0~100)</param>
        /// <param name="Speed">0x01~0x64(0~100)</param>
        /// <param name="Direction">0x01=Right,0x02=Up,0x03=Left,0x04=Down</param>
        public void SetWhirlpoolFix(byte Brightness, byte Speed, byte Direction)
        {
            // WhirlpoolFix and Whirlpool share page 4 with the same layout 28 bytes apart: speed
            // at 13 and 41, brightness at 20 and 48, direction at 23 and 51. Neither setter sends
            // an RGB-mode command.
            GetPages(4);
            Page_4[2] = 0x21;
            Page_4[20] = Brightness;
            Page_4[23] = Direction;
            Page_4[13] = Speed;
            HID_Basic.WriteDeviceOutput_Overlapped(device, Page_4, DataLength_RW);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
            SetStyle(Convert.ToByte(LED_Style.WhirlpoolFix), true);
        }

        /// <summary>
        /// 0x08, Whirlpool Byte[41],Byte[48],Byte[51]
        /// </summary>
        /// <param name="Brightness">0x00~0x64(0~100)</param>
        /// <param name="Speed">0x01~0x64(0~100)</param>
        /// <param name="Direction">0x01=Right,0x02=Up,0x03=Left,0x04=Down</param>
        public void SetWhirlpool(byte Brightness, byte Speed, byte Direction)
        {
            GetPages(4);
            Page_4[2] = 0x21;
            Page_4[48] = Brightness;
            Page_4[51] = Direction;
            Page_4[41] = Speed;
            HID_Basic.WriteDeviceOutput_Overlapped(device, Page_4, DataLength_RW);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
            SetStyle(Convert.ToByte(LED_Style.Whirlpool), true);
        }

        /// <summary>
        /// 0x09, Horizon Byte[13]~Byte[19]
        /// </summary>
        /// <param name="R">0x00~0xFF</param>
        /// <param name="G">0x00~0xFF</param>
        /// <param name="B">0x00~0xFF</param>
        /// <param name="Brightness">0x00~0x64(0~100)</param>
        /// <param name="Speed">0x01~0x64(0~100)</param>
        /// <param name="Direction">0x01=Right,0x02=Up,0x03=Left,0x04=Down</param>
        /// <param name="FadeOutSpeed">0x01~0x64(0~100)</param>
        /// <param name="bRGBColor"></param>
        public void SetHorizon(byte R, byte G, byte B, byte Brightness, byte Speed, byte Direction, byte FadeOutSpeed, bool RGBColor)
        {
            // Horizon and Ripple share page 5 with a 24-byte stride: color and brightness at 13 to
            // 16 and 37 to 40, direction at 18 and 42, speed at 9 and 33. Horizon has one fade-out
            // byte, at 19.
            SetRGBColor(Convert.ToByte(LED_Style.Horizon), RGBColor);
            GetPages(5);
            Page_5[2] = 0x21;
            Page_5[13] = R;
            Page_5[14] = G;
            Page_5[15] = B;
            Page_5[16] = Brightness;
            Page_5[18] = Direction;
            Page_5[19] = FadeOutSpeed;
            Page_5[9] = Speed;
            HID_Basic.WriteDeviceOutput_Overlapped(device, Page_5, DataLength_RW);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
            SetStyle(Convert.ToByte(LED_Style.Horizon), true);
        }

        /// <summary>
        /// 0x0A, Ripple Byte[37]~Byte[48]
        /// </summary>
        /// <param name="R">0x00~0xFF</param>
        /// <param name="G">0x00~0xFF</param>
        /// <param name="B">0x00~0xFF</param>
        /// <param name="Brightness">0x00~0x64(0~100)</param>
        /// <param name="Speed">0x01~0x64(0~100)</param>
        /// <param name="Direction">0x01=Right,0x02=Up,0x03=Left,0x04=Down</param>
        /// <param name="FadeOutSpeed1">0x01~0x64(0~100)</param>
        /// <param name="FadeOutSpeed2">0x01~0x64(0~100)</param>
        /// <param name="bRGBColor"></param>
        public void SetRipple(byte R, byte G, byte B, byte Brightness, byte Speed, byte Direction, byte FadeOutSpeed1, byte FadeOutSpeed2, bool RGBColor)
        {
            SetRGBColor(Convert.ToByte(LED_Style.Ripple), RGBColor);
            GetPages(5);
            Page_5[2] = 0x21;
            Page_5[37] = R;
            Page_5[38] = G;
            Page_5[39] = B;
            Page_5[40] = Brightness;
            Page_5[42] = Direction;
            Page_5[47] = FadeOutSpeed1;
            // Ripple's two fade-out values sit at bytes 47 and 48. GetLEDData reads back only byte
            // 47 into CurrentFadeOutSpeed.
            Page_5[48] = FadeOutSpeed2;
            Page_5[33] = Speed;
            HID_Basic.WriteDeviceOutput_Overlapped(device, Page_5, DataLength_RW);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
            SetStyle(Convert.ToByte(LED_Style.Ripple), true);
        }

        /// <summary>
        /// 0x0B, Reactive Byte[61]~Byte[64]
        /// </summary>
        /// <param name="R">0x00~0xFF</param>
        /// <param name="G">0x00~0xFF</param>
        /// <param name="B">0x00~0xFF</param>
        /// <param name="Brightness">0x00~0x64(0~100)</param>
        /// <param name="Speed">0x01~0x64(0~100)</param>
        /// <param name="Direction">0x01=Right,0x02=Up,0x03=Left,0x04=Down</param>
        public void SetReactive(byte R, byte G, byte B, byte Brightness, byte Speed, byte Direction)
        {
            // The RGB mode is fixed to false, so Reactive always sends byte 5 = 0x01 with the
            // 0x51/0x92 command. Its settings continue the page 5 stride (color at 61 to 63,
            // brightness at 64, speed at 57) and spill into page 6, whose byte 10 takes the
            // direction.
            bool RGBColor = false;
            SetRGBColor(Convert.ToByte(LED_Style.Reactive), RGBColor);
            GetPages(5);
            Page_5[2] = 0x21;
            Page_5[61] = R;
            Page_5[62] = G;
            Page_5[63] = B;
            Page_5[64] = Brightness;
            Page_5[57] = Speed;
            HID_Basic.WriteDeviceOutput_Overlapped(device, Page_5, DataLength_RW);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);

            GetPages(6);
            Page_6[2] = 0x21;
            Page_6[10] = Direction;
            HID_Basic.WriteDeviceOutput_Overlapped(device, Page_6, DataLength_RW);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
            SetStyle(Convert.ToByte(LED_Style.Reactive), true);
        }


        /// <summary>
        /// 0x0C, Customize
        /// </summary>
        public void GetCustomize()
        {
            // Rebuilds Page_Customize from pages 6 to 13, then unpacks it into the active layout
            // table. Each page contributes a fixed slice: page 6 bytes 33 to 64 fill indexes 0 to
            // 31, pages 7 to 12 bytes 5 to 64 fill 60 indexes each, and page 13 bytes 5 to 32 fill
            // indexes 392 to 419. Brightness is taken first, from Page_6 byte 28.
            GetPages(6);
            CurrentBrightness = Page_6[28];
            
            //Single Key Color define 
            GetPages(6);            //Byte 33~63
            // Worked example: Page_Customize index 36 falls in page 7's slice (indexes 32 to 91),
            // so it comes from Page_7[36 - 32 + 5] = Page_7[9].
            for (int i = 0; i < 32; i++)
            {
                Page_Customize[i] = Page_6[i + 33];
            }

            GetPages(7);            //Byte 5~59
            for (int i = 0; i < 60; i++)
            {
                Page_Customize[32 + i] = Page_7[i + 5];
            }

            GetPages(8);            //Byte 5~59
            for (int i = 0; i < 60; i++)
            {
                Page_Customize[32 + 60 + i] = Page_8[i + 5];
            }

            GetPages(9);           //Byte 5~59
            for (int i = 0; i < 60; i++)
            {
                Page_Customize[32 + 60 + 60 + i] = Page_9[i + 5];
            }

            GetPages(10);           //Byte 5~59
            for (int i = 0; i < 60; i++)
            {
                Page_Customize[32 + 60 + 60 + 60 + i] = Page_10[i + 5];
            }

            GetPages(11);           //Byte 5~59
            for (int i = 0; i < 60; i++)
            {
                Page_Customize[32 + 60 + 60 + 60 + 60 + i] = Page_11[i + 5];
            }

            GetPages(12);           //Byte 5~59
            for (int i = 0; i < 60; i++)
            {
                Page_Customize[32 + 60 + 60 + 60 + 60 + 60 + i] = Page_12[i + 5];
            }

            // Page 13 supplies only 28 bytes, which brings the total to exactly the 420 bytes of
            // Page_Customize.
            GetPages(13);           //Byte 5~32
            for (int i = 0; i < 28; i++)
            {
                Page_Customize[32 + 60 + 60 + 60 + 60 + 60 + 60 + i] = Page_13[i + 5];
            }

            // Unpacking uses each row's column-1 offset. Row 1 of the US table has offset 0x24, so
            // its red, green and blue come from Page_Customize[36], [37] and [38]. Language Error
            // matches no branch and leaves every table untouched.
            uint bias = 0;
            if ((Language == EnumLanguage.US) || (Language == EnumLanguage.KR))
            {
                for (uint i = 0; i < 104; i++)
                {
                    bias = GK41LP_US[i, 1];

                    GK41LP_US[i, 2] = Page_Customize[bias];
                    GK41LP_US[i, 3] = Page_Customize[bias + 1];
                    GK41LP_US[i, 4] = Page_Customize[bias + 2];
                }
            }
            else if (Language == EnumLanguage.EU)
            {
                for (uint i = 0; i < 105; i++)
                {
                    bias = GK41LP_EU[i, 1];

                    GK41LP_EU[i, 2] = Page_Customize[bias];
                    GK41LP_EU[i, 3] = Page_Customize[bias + 1];
                    GK41LP_EU[i, 4] = Page_Customize[bias + 2];
                }
            }
            else if (Language == EnumLanguage.JP)
            {
                for (uint i = 0; i < 108; i++)
                {
                    bias = GK41LP_JP[i, 1];

                    GK41LP_JP[i, 2] = Page_Customize[bias];
                    GK41LP_JP[i, 3] = Page_Customize[bias + 1];
                    GK41LP_JP[i, 4] = Page_Customize[bias + 2];
                }
            }
        }

        /// <summary>
        /// Reverse of GetCustomize. It packs the active layout table into Page_Customize, slices it
        /// back into Page_6 to Page_13 at the same positions, writes the eight pages and then
        /// selects and saves style 0x0C. The pages are not fetched first, so bytes outside the
        /// slices go out as last read; calling GetCustomize beforehand supplies them.
        /// </summary>
        public void SetCustomize(byte Brightness)
        {
            // Byte 28 of page 6 is the brightness that GetLEDData reports for style 0x0C.
            Page_6[2] = 0x21;
            Page_6[28] = Brightness;

            uint bias = 0;
            // Convert.ToByte throws OverflowException for any table value above 255, which
            // SetCustColor input can produce. The throw comes before any page is sent, but Page_6
            // and Page_Customize are already partly changed by then.
            if ((Language == EnumLanguage.US) || (Language == EnumLanguage.KR))
            {
                for (uint i = 0; i < 104; i++)
                {
                    bias = GK41LP_US[i, 1];

                    Page_Customize[bias] = Convert.ToByte(GK41LP_US[i, 2]);
                    Page_Customize[bias + 1] = Convert.ToByte(GK41LP_US[i, 3]);
                    Page_Customize[bias + 2] = Convert.ToByte(GK41LP_US[i, 4]);
                }
            }
            else if (Language == EnumLanguage.EU)
            {
                for (uint i = 0; i < 105; i++)
                {
                    bias = GK41LP_EU[i, 1];

                    Page_Customize[bias] = Convert.ToByte(GK41LP_EU[i, 2]);
                    Page_Customize[bias + 1] = Convert.ToByte(GK41LP_EU[i, 3]);
                    Page_Customize[bias + 2] = Convert.ToByte(GK41LP_EU[i, 4]);
                }
            }
            else if (Language == EnumLanguage.JP)
            {
                for (uint i = 0; i < 108; i++)
                {
                    bias = GK41LP_JP[i, 1];

                    Page_Customize[bias] = Convert.ToByte(GK41LP_JP[i, 2]);
                    Page_Customize[bias + 1] = Convert.ToByte(GK41LP_JP[i, 3]);
                    Page_Customize[bias + 2] = Convert.ToByte(GK41LP_JP[i, 4]);
                }
            }

            // Bytes of Page_Customize that no table row points at are copied back unchanged, so
            // they keep whatever GetCustomize last read.
            Page_6[2] = 0x21;
            for (int i = 0; i < 32; i++)
            {
                Page_6[i + 33] = Page_Customize[i];
            }

            Page_7[2] = 0x21;
            for (int i = 0; i < 60; i++)
            {
                Page_7[i + 5] = Page_Customize[32 + i];
            }

            Page_8[2] = 0x21;
            for (int i = 0; i < 60; i++)
            {
                Page_8[i + 5] = Page_Customize[32 + 60 + i];
            }

            Page_9[2] = 0x21;
            for (int i = 0; i < 60; i++)
            {
                Page_9[i + 5] = Page_Customize[32 + 60 + 60 + i];
            }

            Page_10[2] = 0x21;
            for (int i = 0; i < 60; i++)
            {
                Page_10[i + 5] = Page_Customize[32 + 60 + 60 + 60 + i];
            }

            Page_11[2] = 0x21;
            for (int i = 0; i < 60; i++)
            {
                Page_11[i + 5] = Page_Customize[32 + 60 + 60 + 60 + 60 + i];
            }

            Page_12[2] = 0x21;
            for (int i = 0; i < 60; i++)
            {
                Page_12[i + 5] = Page_Customize[32 + 60 + 60 + 60 + 60 + 60 + i];
            }

            Page_13[2] = 0x21;
            for (int i = 0; i < 28; i++)
            {
                Page_13[i + 5] = Page_Customize[32 + 60 + 60 + 60 + 60 + 60 + 60 + i];
            }

            // The eight pages go out in order, 6 to 13, each write followed by a read. Only after
            // all eight does SetStyle select Customize and save.
            HID_Basic.WriteDeviceOutput_Overlapped(device, Page_6, DataLength_RW);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
            HID_Basic.WriteDeviceOutput_Overlapped(device, Page_7, DataLength_RW);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
            HID_Basic.WriteDeviceOutput_Overlapped(device, Page_8, DataLength_RW);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
            HID_Basic.WriteDeviceOutput_Overlapped(device, Page_9, DataLength_RW);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
            HID_Basic.WriteDeviceOutput_Overlapped(device, Page_10, DataLength_RW);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
            HID_Basic.WriteDeviceOutput_Overlapped(device, Page_11, DataLength_RW);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
            HID_Basic.WriteDeviceOutput_Overlapped(device, Page_12, DataLength_RW);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
            HID_Basic.WriteDeviceOutput_Overlapped(device, Page_13, DataLength_RW);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
            SetStyle(Convert.ToByte(LED_Style.Customize), true);
        }

        /// <summary>
        /// Loads per-key data from comma-separated text, four fields per row: offset, red, green,
        /// blue. For US, "0,255,0,0,36,0,255,0,..." sets row 0 to offset 0 in red and row 1 to
        /// offset 36 in green. Only the tables change here; SetCustomize sends them.
        /// </summary>
        public void SetCustColor(string info)
        {
            String[] array = info.Split(',');

            if ((Language == EnumLanguage.US) || (Language == EnumLanguage.KR))
            {
                // Too few fields returns without changing anything: US and KR need 104 * 4 = 416
                // fields, EU needs 420 and JP needs 432. Extra fields are ignored. A non-numeric
                // or negative field makes Convert.ToUInt32 throw, after earlier rows have already
                // been overwritten.
                if (array.Length < 104 * 4)
                {
                    return;
                }

                for (uint i = 0; i < 104; i++)
                {
                    // The offset column is overwritten too, so the text decides where each color
                    // lands in Page_Customize. An offset above 417 would make the next
                    // SetCustomize or GetCustomize index past the 420-byte array.
                    GK41LP_US[i, 1] = Convert.ToUInt32(array[i * 4]);
                    GK41LP_US[i, 2] = Convert.ToUInt32(array[i * 4 + 1]);
                    GK41LP_US[i, 3] = Convert.ToUInt32(array[i * 4 + 2]);
                    GK41LP_US[i, 4] = Convert.ToUInt32(array[i * 4 + 3]);
                }
            }
            else if (Language == EnumLanguage.EU)
            {
                if (array.Length < 105 * 4)
                {
                    return;
                }

                for (uint i = 0; i < 105; i++)
                {
                    GK41LP_EU[i, 1] = Convert.ToUInt32(array[i * 4]);
                    GK41LP_EU[i, 2] = Convert.ToUInt32(array[i * 4 + 1]);
                    GK41LP_EU[i, 3] = Convert.ToUInt32(array[i * 4 + 2]);
                    GK41LP_EU[i, 4] = Convert.ToUInt32(array[i * 4 + 3]);
                }
            }
            else if (Language == EnumLanguage.JP)
            {
                if (array.Length < 108 * 4)
                {
                    return;
                }
                for (uint i = 0; i < 108; i++)
                {
                    GK41LP_JP[i, 1] = Convert.ToUInt32(array[i * 4]);
                    GK41LP_JP[i, 2] = Convert.ToUInt32(array[i * 4 + 1]);
                    GK41LP_JP[i, 3] = Convert.ToUInt32(array[i * 4 + 2]);
                    GK41LP_JP[i, 4] = Convert.ToUInt32(array[i * 4 + 3]);
                }
            }
        }

        /// <summary>
        /// Only selects style 0x0D and saves; no page is written.
        /// </summary>
        public void SetOff()
        {
            SetStyle(Convert.ToByte(LED_Style.Off), true);
        }

        #region -- rawhid Side Control --
        /// <summary>
        /// Side LED style codes. Reply byte 5 of the 0x52/0xA0 read holds one, and the same value
        /// indexes the speed, color and brightness blocks, each six bytes long to fit codes 0 to 5.
        /// </summary>
        public enum Enum_SideLED_Style : byte
        {
            Steady = 0x00,
            Breath_Single = 0x01,
            Wave_Top = 0x02,
            Wave_Down = 0x03,
            Breath_RGB = 0x04,
            Off = 0x05
        }

        /// <summary>
        /// Color indexes stored in the side LED color block. GetSideLED and GetSideLEDData turn
        /// each into fixed RGB values; for example, Orange (0x01) gives 0xFF, 0xA5, 0x00 and Purple
        /// (0x05) gives 0x7D, 0x00, 0xFF.
        /// </summary>
        public enum Enum_SideLED_Color : byte
        {
            Red = 0x00,
            Orange = 0x01,
            Yellow = 0x02,
            Green = 0x03,
            Blue = 0x04,
            Purple = 0x05,
            Magenta = 0x06,
            White = 0x07
        }
        #endregion

        /// <summary>
        /// Reads the side LED state with 0x52/0xA0 and copies the whole reply into SetFeatureData,
        /// so SetSideLED can change a few bytes and send the rest back unchanged. The reply holds
        /// the active style in byte 5 and three six-byte blocks indexed by style: speed at 6 +
        /// style, color at 12 + style and brightness at 18 + style.
        /// </summary>
        public void GetSideLED()
        {
            Array.Clear(SetFeatureData, 0, DataLength_RW);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0xA0;

            HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, (ulong)DataLength_RW);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, (ulong)DataLength_RW);

            // Example: a reply with style 2 in byte 5 takes speed from byte 8, color from byte 14
            // and brightness from byte 20. The Current fields receive only the active style's
            // values.
            for (int i = 0; i < SetFeatureData.Length; i++)
            {
                SetFeatureData[i] = GetFeatureData[i];
            }

            // Data[5] Describes the Set Style
            CurrentStyle = GetFeatureData[5];
            //GetFeatureData[6~11] = Data_Speed [0x64, 0x64, 0x64, 0x64, 0x64, 0x64]
            CurrentSpeed = GetFeatureData[6 + CurrentStyle];
            //GetFeatureData[12~17] = Data_Color [0x00, 0x01, 0x00, 0x00, 0x00, 0x00]
            CurrentSideColor = GetFeatureData[12 + CurrentStyle];
            //GetFeatureData[18~23] = Data_Brightness [0x64, 0x64, 0x64, 0x64, 0x64, 0x64]
            CurrentBrightness = GetFeatureData[18 + CurrentStyle];
            // Color indexes 0 to 7 set CurrentR, CurrentG and CurrentB; any other index leaves
            // them as they were.
            switch (CurrentSideColor)
            {
                case 0x00:
                    CurrentR = 0xFF;
                    CurrentG = 0x00;
                    CurrentB = 0x00;
                    break;

                case 0x01:
                    CurrentR = 0xFF;
                    CurrentG = 0xA5;
                    CurrentB = 0x00;
                    break;

                case 0x02:
                    CurrentR = 0xFF;
                    CurrentG = 0xFF;
                    CurrentB = 0x00;
                    break;

                case 0x03:
                    CurrentR = 0x00;
                    CurrentG = 0xFF;
                    CurrentB = 0x00;
                    break;

                case 0x04:
                    CurrentR = 0x00;
                    CurrentG = 0x00;
                    CurrentB = 0xFF;
                    break;

                case 0x05:
                    CurrentR = 0x7d;
                    CurrentG = 0x00;
                    CurrentB = 0xFF;
                    break;

                case 0x06:
                    CurrentR = 0xFF;
                    CurrentG = 0x00;
                    CurrentB = 0xFF;
                    break;

                case 0x07:
                    CurrentR = 0xFF;
                    CurrentG = 0xFF;
                    CurrentB = 0xFF;
                    break;
            }
        }

        /// <summary>
        /// Read-modify-write. GetSideLED first loads the current report into SetFeatureData, then
        /// the header changes from read 0x52 to write 0x51 and only the chosen style's slots are
        /// replaced. The other five styles keep their stored speed, color and brightness. No save
        /// command follows, and the Current fields end up holding the state from before this
        /// change.
        /// </summary>
        public void SetSideLED(byte Style, byte Speed, byte Color, byte Brightness)
        {
            GetSideLED();

            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0xA0;

            // Style must be 0 to 5 for each value to stay in its own block; style 6, for example,
            // would put speed at byte 12, the first color slot.
            SetFeatureData[5] = Style;
            //GetFeatureData[6~11] = Data_Speed [0x64, 0x64, 0x64, 0x64, 0x64, 0x64]
            SetFeatureData[6 + Style] = Speed;
            //GetFeatureData[12~17] = Data_Color [0x00, 0x01, 0x00, 0x00, 0x00, 0x00]
            SetFeatureData[12 + Style] = Color;
            //GetFeatureData[18~23] = Data_Brightness [0x64, 0x64, 0x64, 0x64, 0x64, 0x64]
            SetFeatureData[18 + Style] = Brightness;

            HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, DataLength_RW);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
        }

        /// <summary>
        /// Same read as GetSideLED, but the caller names the style, so values for a style other
        /// than the active one can be shown. CurrentStyle is not changed, and the reply is still
        /// copied into SetFeatureData.
        /// </summary>
        public void GetSideLEDData(byte Style)
        {
            Array.Clear(SetFeatureData, 0, DataLength_RW);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0xA0;

            HID_Basic.WriteDeviceOutput_Overlapped(device, SetFeatureData, (ulong)DataLength_RW);
            HID_Basic.ReadDeviceInput_Overlapped(device, GetFeatureData, (ulong)DataLength_RW);

            for (int i = 0; i < SetFeatureData.Length; i++)
            {
                SetFeatureData[i] = GetFeatureData[i];
            }

            //GetFeatureData[6~11] = Data_Speed [0x64, 0x64, 0x64, 0x64, 0x64, 0x64]
            CurrentSpeed = GetFeatureData[6 + Style];
            //GetFeatureData[12~17] = Data_Color [0x00, 0x01, 0x00, 0x00, 0x00, 0x00]
            CurrentSideColor = GetFeatureData[12 + Style];
            //GetFeatureData[18~23] = Data_Brightness [0x64, 0x64, 0x64, 0x64, 0x64, 0x64]
            CurrentBrightness = GetFeatureData[18 + Style];
            // Same color-index table as GetSideLED; indexes above 7 keep the previous RGB values.
            switch (CurrentSideColor)
            {
                case 0x00:
                    CurrentR = 0xFF;
                    CurrentG = 0x00;
                    CurrentB = 0x00;
                    break;

                case 0x01:
                    CurrentR = 0xFF;
                    CurrentG = 0xA5;
                    CurrentB = 0x00;
                    break;

                case 0x02:
                    CurrentR = 0xFF;
                    CurrentG = 0xFF;
                    CurrentB = 0x00;
                    break;

                case 0x03:
                    CurrentR = 0x00;
                    CurrentG = 0xFF;
                    CurrentB = 0x00;
                    break;

                case 0x04:
                    CurrentR = 0x00;
                    CurrentG = 0x00;
                    CurrentB = 0xFF;
                    break;

                case 0x05:
                    CurrentR = 0x7d;
                    CurrentG = 0x00;
                    CurrentB = 0xFF;
                    break;

                case 0x06:
                    CurrentR = 0xFF;
                    CurrentG = 0x00;
                    CurrentB = 0xFF;
                    break;

                case 0x07:
                    CurrentR = 0xFF;
                    CurrentG = 0xFF;
                    CurrentB = 0xFF;
                    break;
            }
        }
    }
}
