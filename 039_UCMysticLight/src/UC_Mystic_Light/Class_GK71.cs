/*
 * Controls the lighting of one USB HID keyboard by exchanging 65-byte output and input reports.
 * Every command built in SetFeatureData starts from a cleared buffer and puts its command bytes at
 * 1 to 3, and every write is followed by one read into GetFeatureData. Settings live on the device
 * as numbered pages: readers fetch a page into a static buffer with GetPages and decode fixed byte
 * positions. Writers re-read the page, patch bytes, send it back with byte 2 set to 0x21, then
 * select the style and save. Per-key colours pass through three layout tables that map keys to
 * offsets in a 420-byte buffer spread over pages 6 to 12.
 */
using PelravelHid;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Shapes;

namespace UC_Mystic_Light
{
    /// <summary>
    /// The instance holds the device handle and the two request buffers, while the page buffers,
    /// layout tables and detected layout are static, so every instance reads and writes the same
    /// copies. Init must succeed before any other method is useful, because the request methods
    /// pass the device field straight to HID_Basic without checking it.
    /// </summary>
    public class Class_GK71
    {
        /// <summary>
        /// Stays IntPtr.Zero until Init opens the device, and CloseDevice sets it back to zero only
        /// when the close call reports success. No method here checks it before writing, so calls
        /// made before Init go to a zero handle.
        /// </summary>
        public IntPtr device = IntPtr.Zero;
        /// <summary>
        /// Outgoing command buffer, reused by every request method after Array.Clear. Byte 0 is
        /// never set, and bytes 1 to 3 carry the command and its arguments. Because all methods
        /// share this buffer and GetFeatureData, calls on one instance must not overlap.
        /// </summary>
        byte[] SetFeatureData = new byte[65];
        /// <summary>
        /// Receives each reply. The echo loops compare its bytes 1 to 3 with the command just sent,
        /// and GetPages copies all 65 bytes into the static page buffers, so it must stay exactly
        /// 65 bytes long.
        /// </summary>
        byte[] GetFeatureData = new byte[65];
        /// <summary>
        /// Vendor and product IDs that Init passes to openMyDevice_Read to find the device.
        /// </summary>
        const Int32 VID_GK71 = 3504;
        const Int32 PID_GK71 = 2938;

        //LED Style
        public enum LED_Style : byte
        {
            /// <summary>
            /// Each value is the style byte that SetStyle places at byte 5 and that GetStyle reads
            /// from reply byte 5. SetRGBColor and GetRGBColor also send it at byte 3, so the
            /// numbers must match what the device uses.
            /// </summary>
            CustomOverLap = 0x00,
            Steady = 0x01,
            Breath = 0x02,
            Wave = 0x03,
            Radar = 0x04,
            RadarSwirl = 0x05,
            WhirlpoolFix = 0x06,
            Whirlpool = 0x07,
            Horizon = 0x08,
            Ripple = 0x09,
            Reactive = 0x0A,
            Customize = 0x0B,
            /// <summary>
            /// GetLEDData has no case for Off, so reading back this style leaves every Current
            /// field as it was.
            /// </summary>
            Off = 0x0C,
        }
        /// <summary>
        /// Filled by GetLEDData and GetRGBColor from page bytes. CurrentR starts at 255 and the
        /// others start at 0. Styles without a colour, such as Whirlpool, leave R, G and B holding
        /// whatever an earlier read stored.
        /// </summary>
        public byte CurrentStyle, CurrentR = 255, CurrentG, CurrentB, CurrentDirection, CurrentSpeed, CurrentFadeOutSpeed, CurrentBrightness, CurrentRGBColor;

        //LED Number
        public enum GK71_LEDKeyIndex
        {
            /// <summary>
            /// The values step in threes, like the offsets in column 1 of the layout tables. For
            /// example, CLK_F1 = 0x24 = 36 equals the offset in row 1 of GK71_US, and CLK_TILDE = 3
            /// equals the offset 3 found in all three tables.
            /// </summary>
            CLK_ESC = 0x00,
            CLK_TILDE = 0x03,
            CLK_TAB = 0x06,
            CLK_CAP = 0x09,
            CLK_L_SHIFT = 0x0C,
            CLK_L_CTRL = 0x0F,
            CLK_1 = 0x15,
            CLK_Q = 0x18,
            CLK_A = 0x1B,
            CLK_L_WIN = 0x21,
            CLK_F1 = 0x24,
            CLK_2 = 0x27,
            CLK_W = 0x2A,
            CLK_S = 0x2D,
            CLK_Z = 0x30,
            CLK_L_ALT = 0x33,
            CLK_F2 = 0x36,
            CLK_3 = 0x39,
            CLK_E = 0x3C,
            CLK_D = 0x3F,
            CLK_X = 0x42,
            CLK_F3 = 0x48,
            CLK_4 = 0x4B,
            CLK_R = 0x4E,
            CLK_F = 0x51,
            CLK_C = 0x54,
            CLK_F4 = 0x5A,
            CLK_5 = 0x5D,
            CLK_T = 0x60,
            CLK_G = 0x63,
            CLK_V = 0x66,
            CLK_6 = 0x6F,
            CLK_Y = 0x72,
            CLK_H = 0x75,
            CLK_B = 0x78,
            CLK_SPACE = 0x7B,
            CLK_F5 = 0x7E,
            CLK_7 = 0x81,
            CLK_U = 0x84,
            CLK_J = 0x87,
            CLK_N = 0x8A,
            CLK_F6 = 0x90,
            CLK_8 = 0x93,
            CLK_I = 0x96,
            CLK_K = 0x99,
            CLK_M = 0x9C,
            CLK_F7 = 0xA2,
            CLK_9 = 0xA5,
            CLK_O = 0xA8,
            CLK_L = 0xAB,
            CLK_COMMA = 0xAE,
            CLK_F8 = 0xB4,
            CLK_0 = 0xB7,
            CLK_P = 0xBA,
            CLK_SEMICOLON = 0xBD,
            CLK_DOT = 0xC0,
            CLK_R_ALT = 0xC3,
            CLK_F9 = 0xC6,
            CLK_NEG = 0xC9,
            CLK_L_BRACKETS = 0xCC,
            CLK_APOSTROPHE = 0xCF,
            CLK_SLASH = 0xD2,
            CLK_F10 = 0xD8,
            CLK_EQUATION = 0xDB,
            CLK_R_BRACKETS = 0xDE,
            CLK_R_WIN = 0xE7,
            CLK_F11 = 0xEA,
            CLK_R_SHIFT = 0xF6,
            CLK_FN0 = 0xF9,
            CLK_F12 = 0xFC,
            CLK_BACKSPACE = 0xFF,
            CLK_BACKSLASH = 0x102,
            CLK_ENTER = 0x105,
            CLK_R_CTRL = 0x10B,
            CLK_PRINT = 0x10E,
            CLK_INSERT = 0x111,
            CLK_DEL = 0x114,
            CLK_L_ARROW = 0x11D,
            CLK_SCROLL = 0x120,
            CLK_HOME = 0x123,
            CLK_END = 0x126,
            CLK_UP_ARROW = 0x12C,
            CLK_DN_ARROW = 0x12F,
            CLK_PAUSE = 0x132,
            CLK_PGUP = 0x135,
            CLK_PGDN = 0x138,
            CLK_R_ARROW = 0x141,
            CLK_PRE_TRACK = 0x144,
            CLK_NUM_LOCK = 0x147,
            CLK_NUM_7 = 0x14A,
            CLK_NUM_4 = 0x14D,
            CLK_NUM_1 = 0x150,
            CLK_NUM_0 = 0x153,
            CLK_PLAY_PAUSER = 0x156,
            CLK_NUM_DIV = 0x159,
            CLK_NUM_8 = 0x15C,
            CLK_NUM_5 = 0x15F,
            CLK_NUM_2 = 0x162,
            CLK_NEXT_TRACK = 0x168,
            CLK_NUM_STAR = 0x16B,
            CLK_NUM_9 = 0x16E,
            CLK_NUM_6 = 0x171,
            CLK_NUM_3 = 0x174,
            CLK_NUM_DOT = 0x177,
            CLK_MUTE = 0x17A,
            CLK_NUM_NEG = 0x17D,
            CLK_NUM_PLUS = 0x180,
            CLK_NUM_ENTER = 0x189,
            /// <summary>
            /// These entries fall outside the numeric order of the list above. CLK_CODE45 = 0x1E =
            /// 30 matches an offset that appears only in GK71_EU, while 0xED = 237, 0xE4 = 228,
            /// 0x45 = 69, 0x9F = 159 and 0xB1 = 177 appear only in GK71_JP.
            /// </summary>
            CLK_CODE42 = 0xE1,
            CLK_CODE45 = 0x1E,
            CLK_CODE14 = 0xED,
            CLK_CODE56 = 0xE4,
            CLK_CODE131 = 0x45,
            CLK_CODE132 = 0x9F,
            CLK_CODE133 = 0xB1
        }

        //University Serial Bus (USB) HID Usage Tables
        public enum GK71_KeyIndex
        {
            /// <summary>
            /// Usage IDs from the HID Keyboard/Keypad page. They are declared as int but must fit
            /// in a byte, because GK71Key_US casts each one to byte in its column 1.
            /// </summary>
            CLK_Escape = 0x29,			//0x000029-Escape
            CLK_F1 = 0x3A,				//0x00003A-Keyboard F1
            CLK_F2 = 0x3B,				//0x00003B-Keyboard F2
            CLK_F3 = 0x3C,				//0x00003C-Keyboard F3
            CLK_F4 = 0x3D,				//0x00003D-Keyboard F4
            CLK_F5 = 0x3E,				//0x00003E-Keyboard F5
            CLK_F6 = 0x3F,				//0x00003F-Keyboard F6
            CLK_F7 = 0x40,				//0x000040-Keyboard F7
            CLK_F8 = 0x41,				//0x000041-Keyboard F8
            CLK_F9 = 0x42,				//0x000042-Keyboard F9
            CLK_F10 = 0x43,				//0x000043-Keyboard F10
            CLK_F11 = 0x44,				//0x000044-Keyboard F11
            CLK_F12 = 0x45,				//0x000045-Keyboard F12
            CLK_GraveAccentAndTilde = 0x35,//0x000035 Keyboard Grave Accent and Tilde
            CLK_1 = 0x1E,				//0x00001E-Keyboard 1 and !
            CLK_2 = 0x1F,				//0x00001F-Keyboard 2 and @
            CLK_3 = 0x20,				//0x000020-Keyboard 3 and #
            CLK_4 = 0x21,				//0x000021-Keyboard 4 and $
            CLK_5 = 0x22,				//0x000022-Keyboard 5 and %
            CLK_6 = 0x23,				//0x000023-Keyboard 6 and ^
            CLK_7 = 0x24,				//0x000024-Keyboard 7 and &
            CLK_8 = 0x25,				//0x000025-Keyboard 8 and *
            CLK_9 = 0x26,				//0x000026-Keyboard 9 and (
            CLK_0 = 0x27,				//0x000027-Keyboard 0 and )
            CLK_MinusAndUnderscore = 0x2D,//0x00002D-Keyboard - and _
            CLK_EqualsAndPlus = 0x2E,	//0x00002E-Keyboard = and +
            CLK_Backspace = 0x2A,		//0x00002A-Keyboard DELETE (Backspace)
            CLK_Tab = 0x2B,				//0x00002B-Keyboard Tab
            CLK_CapsLock = 0x39,		//0x000039-Keyboard Caps Lock
            CLK_LeftShift = 0xE1,		//0x0000E1-Keyboard Left Shift
            CLK_LeftCtrl = 0xE0,		//0x0000E0-Keyboard Left Control
            CLK_LeftGui = 0xE3,			//0x0000E3-Keyboard Left GUI
            CLK_LeftAlt = 0xE2,			//0x0000E2-Keyboard Left Alt
            CLK_Enter = 0x28,			//0x000028-Keyboard Return (Enter)
            CLK_RightShift = 0xE5,		//0x0000E5-Keyboard Right Shift
            CLK_RightCtrl = 0xE4,		//0x0000E4-Keyboard Right Control
            CLK_RightAlt = 0xE6,		//0x0000E6-Keyboard Right Alt
            CLK_Space = 0x2C,			//0x00002C-Keyboard Spacebar
            CLK_PrintScreen = 0x46,		//0x000046-Keyboard Print Screen
            CLK_ScrollLock = 0x47,		//0x000047-Keyboard Scroll Lock
            CLK_PauseBreak = 0x48,		//0x000048 Keyboard Pause
            CLK_Insert = 0x49,			//0x000049-Keyboard Insert
            CLK_Home = 0x4A,			//0x00004A-Keyboard Home
            CLK_PageUp = 0x4B,			//0x00004B-Keyboard Page Up
            CLK_Delete = 0x4C,			//0x00004C-Keyboard Delete Forward
            CLK_End = 0x4D,				//0x00004D-Keyboard End
            CLK_PageDown = 0x4E,		//0x00004E-Keyboard Page Down
            CLK_UpArrow = 0x52,			//0x000052-Keyboard Up Arrow
            CLK_DownArrow = 0x51,		//0x000051-Keyboard Down Arrow
            CLK_LeftArrow = 0x50,		//0x000050-Keyboard Left Arrow
            CLK_RightArrow = 0x4F,		//0x00004F-Keyboard Right Arrow
            CLK_A = 0x04,				//0x000004-Keyboard a and A
            CLK_B = 0x05,				//0x000005-Keyboard b and B
            CLK_C = 0x06,				//0x000006-Keyboard c and C
            CLK_D = 0x07,				//0x000007-Keyboard d and D
            CLK_E = 0x08,				//0x000008-Keyboard e and E
            CLK_F = 0x09,				//0x000009-Keyboard f and F
            CLK_G = 0x0A,				//0x00000A-Keyboard g and G
            CLK_H = 0x0B,				//0x00000B-Keyboard h and H
            CLK_I = 0x0C,				//0x00000C-Keyboard i and I
            CLK_J = 0x0D,				//0x00000D-Keyboard j and J
            CLK_K = 0x0E,				//0x00000E-Keyboard k and K
            CLK_L = 0x0F,				//0x00000F-Keyboard l and L
            CLK_M = 0x10,				//0x000010-Keyboard m and M
            CLK_N = 0x11,				//0x000011-Keyboard n and N
            CLK_O = 0x12,				//0x000012-Keyboard o and O
            CLK_P = 0x13,				//0x000013-Keyboard p and P
            CLK_Q = 0x14,				//0x000014-Keyboard q and Q
            CLK_R = 0x15,				//0x000015-Keyboard r and R
            CLK_S = 0x16,				//0x000016-Keyboard s and S
            CLK_T = 0x17,				//0x000017-Keyboard t and T
            CLK_U = 0x18,				//0x000018-Keyboard u and U
            CLK_V = 0x19,				//0x000019-Keyboard v and V
            CLK_W = 0x1A,				//0x00001A-Keyboard w and W
            CLK_X = 0x1B,				//0x00001B-Keyboard x and X
            CLK_Y = 0x1C,				//0x00001C-Keyboard y and Y
            CLK_Z = 0x1D,				//0x00001D-Keyboard z and Z
            CLK_BracketLeft = 0x2F,		//0x00002F-Keyboard [ and {
            CLK_BracketRight = 0x30,	//0x000030-Keyboard ] and }
            CLK_SemicolonAndColon = 0x33,//0x000033-Keyboard ; and :
            CLK_ApostropheAndDoubleQuote = 0x34,//0x000034-Keyboard 'and "
            CLK_CommaAndLessThan = 0x36,//0x000036-Keyboard , and <
            CLK_PeriodAndBiggerThan = 0x37,//0x000037-Keyboard . and >
            CLK_SlashAndQuestionMark = 0x38,//0x000038-Keyboard / and ?
            CLK_Backslash = 0x31,		//0x000031-Keyboard \ and |
            CLK_NumLock = 0x53,			//0x000053-Keypad Num Lock and Clear
            CLK_Keypad0 = 0x62,			//0x000062-Keypad 0 and Insert
            CLK_Keypad1 = 0x59,			//0x000059-Keypad 1 and End
            CLK_Keypad2 = 0x5A,			//0x00005A-Keypad 2 and Down Arrow
            CLK_Keypad3 = 0x5B,			//0x00005B-Keypad 3 and Page Down
            CLK_Keypad4 = 0x5C,			//0x00005C-Keypad 4 and Left Arrow
            CLK_Keypad5 = 0x5D,			//0x00005D-Keypad 5
            CLK_Keypad6 = 0x5E,			//0x00005E-Keypad 6 and Right Arrow
            CLK_Keypad7 = 0x5F,			//0x00005F-Keypad 7 and Home
            CLK_Keypad8 = 0x60,			//0x000060-Keypad 8 and Up Arrow
            CLK_Keypad9 = 0x61,			//0x000061-Keypad 9 and Page Up
            CLK_KeypadEnter = 0x58,		//0x000058-Keypad ENTER
            CLK_KeypadPlus = 0x57,		//0x000057-Keypad + Feature-specific indicators for U.S.Keyboard.
            CLK_KeypadMinus = 0x56,		//0x000056-Keypad -
            CLK_KeypadAsterisk = 0x55,	//0x000055-Keypad *
            CLK_KeypadSlash = 0x54,		//0x000054-Keypad /
            CLK_KeypadComma = 0x63,		//0x000063-Keypad Comma
            CLK_RightGui = 0xE7,		//0x0000E7,-Keyboard Right GUI

        }

        /// <summary>
        /// Language starts at Error. GetLanguage sets it to US before looking at the version, so
        /// Error remains only until Init succeeds. While Language is Error, the custom-colour
        /// methods match none of their branches and do nothing.
        /// </summary>
        public enum EnumLanguage
        {
            Error,
            US,
            EU,
            JP,
            KR
        }

        /// <summary>
        /// Set by ReadFWVersion from ASCII bytes in the firmware reply. They stay empty until that
        /// method runs.
        /// </summary>
        public static string Version = "",
            OldVersion = "";
        /// <summary>
        /// Pages 0 to 12 each hold a full 65-byte reply, header included, so the Set methods can
        /// patch and resend them. Page_Customize is 420 bytes because pages 6 to 12 each contribute
        /// 60 bytes (7 × 60).
        /// </summary>
        public static byte[] Page_0 = new byte[65],
            Page_1 = new byte[65],
            Page_2 = new byte[65],
            Page_3 = new byte[65],
            Page_4 = new byte[65],
            Page_5 = new byte[65],
            Page_6 = new byte[65],
            Page_7 = new byte[65],
            Page_8 = new byte[65],
            Page_9 = new byte[65],
            Page_10 = new byte[65],
            Page_11 = new byte[65],
            Page_12 = new byte[65],
            Page_Customize = new byte[420];
        /// <summary>
        /// Static lists of WPF Path shapes with two counters for each of the US, EU and JP layouts.
        /// Like the page buffers, they are shared by every instance of this class.
        /// </summary>
        public static List<Path> GK71_RadioButtonList_US = new List<Path>();
        public static int GK71_US_Number = 0;
        public static int GK71_US_Number_Checked = 0;
        public static List<Path> GK71_RadioButtonList_EU = new List<Path>();
        public static int GK71_EU_Number = 0;
        public static int GK71_EU_Number_Checked = 0;
        public static List<Path> GK71_RadioButtonList_JP = new List<Path>();
        public static int GK71_JP_Number = 0;
        public static int GK71_JP_Number_Checked = 0;

        /// <summary>
        /// Static, so one Init decides the layout that GetCustomize, SetCustomize and SetCustColor
        /// use for every instance. KR shares the US branch in all three of those methods.
        /// </summary>
        public static EnumLanguage Language = EnumLanguage.Error;

        /// <summary>
        /// One row per key with six columns. Column 1 is the offset of the key's three bytes in
        /// Page_Customize. GetCustomize and SetCustomize copy those bytes to and from columns 2 to
        /// 4, and SetCustColor overwrites columns 1 to 4. Columns 0 and 5 are not read or written
        /// by the methods in this class. The loops use 108 rows, and the largest offset, 393,
        /// reaches index 395 of the 420-byte buffer.
        /// </summary>
        public static uint[,] GK71_US = new uint[,]
        {
            {0,0,0,0,0,0},
            {0,36,0,0,0,0},
            {0,54,0,0,0,0},
            {0,72,0,0,0,0},
            {0,90,0,0,0,0},
            {0,126,0,0,0,0},
            {0,144,0,0,0,0},
            {0,162,0,0,0,0},
            {0,180,0,0,0,0},
            {0,198,0,0,0,0},
            {0,216,0,0,0,0},
            {0,234,0,0,0,0},
            {0,252,0,0,0,0},
            {0,270,0,0,0,0},
            {0,288,0,0,0,0},
            {0,306,0,0,0,0},
            {0,273,0,0,0,0},
            {0,291,0,0,0,0},
            {0,309,0,0,0,0},
            {0,276,0,0,0,0},
            {0,294,0,0,0,0},
            {0,312,0,0,0,0},
            {0,300,0,0,0,0},
            {0,285,0,0,0,0},
            {0,303,0,0,0,0},
            {0,321,0,0,0,0},
            {0,327,0,0,0,0},
            {0,345,0,0,0,0},
            {0,363,0,0,0,0},
            {0,381,0,0,0,0},
            {0,330,0,0,0,0},
            {0,348,0,0,0,0},
            {0,366,0,0,0,0},
            {0,384,0,0,0,0},
            {0,333,0,0,0,0},
            {0,351,0,0,0,0},
            {0,369,0,0,0,0},
            {0,336,0,0,0,0},
            {0,354,0,0,0,0},
            {0,372,0,0,0,0},
            {0,339,0,0,0,0},
            {0,375,0,0,0,0},
            {0,393,0,0,0,0},
            {0,3,0,0,0,0},
            {0,21,0,0,0,0},
            {0,39,0,0,0,0},
            {0,57,0,0,0,0},
            {0,75,0,0,0,0},
            {0,93,0,0,0,0},
            {0,111,0,0,0,0},
            {0,129,0,0,0,0},
            {0,147,0,0,0,0},
            {0,165,0,0,0,0},
            {0,183,0,0,0,0},
            {0,201,0,0,0,0},
            {0,219,0,0,0,0},
            {0,255,0,0,0,0},
            {0,6,0,0,0,0},
            {0,24,0,0,0,0},
            {0,42,0,0,0,0},
            {0,60,0,0,0,0},
            {0,78,0,0,0,0},
            {0,96,0,0,0,0},
            {0,114,0,0,0,0},
            {0,132,0,0,0,0},
            {0,150,0,0,0,0},
            {0,168,0,0,0,0},
            {0,186,0,0,0,0},
            {0,204,0,0,0,0},
            {0,222,0,0,0,0},
            {0,258,0,0,0,0},
            {0,9,0,0,0,0},
            {0,27,0,0,0,0},
            {0,45,0,0,0,0},
            {0,63,0,0,0,0},
            {0,81,0,0,0,0},
            {0,99,0,0,0,0},
            {0,117,0,0,0,0},
            {0,135,0,0,0,0},
            {0,153,0,0,0,0},
            {0,171,0,0,0,0},
            {0,189,0,0,0,0},
            {0,207,0,0,0,0},
            {0,261,0,0,0,0},
            {0,12,0,0,0,0},
            {0,48,0,0,0,0},
            {0,66,0,0,0,0},
            {0,84,0,0,0,0},
            {0,102,0,0,0,0},
            {0,120,0,0,0,0},
            {0,138,0,0,0,0},
            {0,156,0,0,0,0},
            {0,174,0,0,0,0},
            {0,192,0,0,0,0},
            {0,210,0,0,0,0},
            {0,246,0,0,0,0},
            {0,15,0,0,0,0},
            {0,33,0,0,0,0},
            {0,51,0,0,0,0},
            {0,123,0,0,0,0},
            {0,195,0,0,0,0},
            {0,231,0,0,0,0},
            {0,267,0,0,0,0},
            {0,249,0,0,0,0},
            {0,324,0,0,0,0},
            {0,342,0,0,0,0},
            {0,360,0,0,0,0},
            {0,378,0,0,0,0},
        };

        /// <summary>
        /// Used when Language is EU, and its loops cover 109 rows. It contains offsets 30 and 225,
        /// which GK71_US does not, so the same key can sit in a different row than in the US table.
        /// </summary>
        public static uint[,] GK71_EU = new uint[,]
        {
	        {0,0,0,0,0,0},
	        {0,36,0,0,0,0},
	        {0,54,0,0,0,0},
	        {0,72,0,0,0,0},
	        {0,90,0,0,0,0},
	        {0,126,0,0,0,0},
	        {0,144,0,0,0,0},
	        {0,162,0,0,0,0},
	        {0,180,0,0,0,0},
	        {0,198,0,0,0,0},
	        {0,216,0,0,0,0},
	        {0,234,0,0,0,0},
	        {0,252,0,0,0,0},
	        {0,270,0,0,0,0},
	        {0,288,0,0,0,0},
	        {0,306,0,0,0,0},
	        {0,273,0,0,0,0},
	        {0,291,0,0,0,0},
	        {0,309,0,0,0,0},
	        {0,276,0,0,0,0},
	        {0,294,0,0,0,0},
	        {0,312,0,0,0,0},
	        {0,300,0,0,0,0},
	        {0,285,0,0,0,0},
	        {0,303,0,0,0,0},
	        {0,321,0,0,0,0},
	        {0,327,0,0,0,0},
	        {0,345,0,0,0,0},
	        {0,363,0,0,0,0},
	        {0,381,0,0,0,0},
	        {0,330,0,0,0,0},
	        {0,348,0,0,0,0},
	        {0,366,0,0,0,0},
	        {0,384,0,0,0,0},
	        {0,333,0,0,0,0},
	        {0,351,0,0,0,0},
	        {0,369,0,0,0,0},
	        {0,336,0,0,0,0},
	        {0,354,0,0,0,0},
	        {0,372,0,0,0,0},
	        {0,339,0,0,0,0},
	        {0,375,0,0,0,0},
	        {0,393,0,0,0,0},
	        {0,3,0,0,0,0},
	        {0,21,0,0,0,0},
	        {0,39,0,0,0,0},
	        {0,57,0,0,0,0},
	        {0,75,0,0,0,0},
	        {0,93,0,0,0,0},
	        {0,111,0,0,0,0},
	        {0,129,0,0,0,0},
	        {0,147,0,0,0,0},
	        {0,165,0,0,0,0},
	        {0,183,0,0,0,0},
	        {0,201,0,0,0,0},
	        {0,219,0,0,0,0},
	        {0,255,0,0,0,0},
	        {0,6,0,0,0,0},
	        {0,24,0,0,0,0},
	        {0,42,0,0,0,0},
	        {0,60,0,0,0,0},
	        {0,78,0,0,0,0},
	        {0,96,0,0,0,0},
	        {0,114,0,0,0,0},
	        {0,132,0,0,0,0},
	        {0,150,0,0,0,0},
	        {0,168,0,0,0,0},
	        {0,186,0,0,0,0},
	        {0,204,0,0,0,0},
	        {0,222,0,0,0,0},
	        {0,9,0,0,0,0},
	        {0,27,0,0,0,0},
	        {0,45,0,0,0,0},
	        {0,63,0,0,0,0},
	        {0,81,0,0,0,0},
	        {0,99,0,0,0,0},
	        {0,117,0,0,0,0},
	        {0,135,0,0,0,0},
	        {0,153,0,0,0,0},
	        {0,171,0,0,0,0},
	        {0,189,0,0,0,0},
	        {0,207,0,0,0,0},
	        {0,261,0,0,0,0},
	        {0,12,0,0,0,0},
	        {0,48,0,0,0,0},
	        {0,66,0,0,0,0},
	        {0,84,0,0,0,0},
	        {0,102,0,0,0,0},
	        {0,120,0,0,0,0},
	        {0,138,0,0,0,0},
	        {0,156,0,0,0,0},
	        {0,174,0,0,0,0},
	        {0,192,0,0,0,0},
	        {0,210,0,0,0,0},
	        {0,246,0,0,0,0},
	        {0,15,0,0,0,0},
	        {0,33,0,0,0,0},
	        {0,51,0,0,0,0},
	        {0,123,0,0,0,0},
	        {0,195,0,0,0,0},
	        {0,231,0,0,0,0},
	        {0,267,0,0,0,0},
	        {0,249,0,0,0,0},
	        {0,30,0,0,0,0},
	        {0,225,0,0,0,0},
	        {0,324,0,0,0,0},
	        {0,342,0,0,0,0},
	        {0,360,0,0,0,0},
	        {0,378,0,0,0,0},
        };

        /// <summary>
        /// Used when Language is JP, and its loops cover 112 rows. It includes offsets such as 237,
        /// 228, 69, 159 and 177 that the US table lacks, so rows from one layout cannot be copied
        /// into another by index.
        /// </summary>
        public static uint[,] GK71_JP = new uint[,]
        {
            {0,0,0,0,0,0},
            {0,36,0,0,0,0},
            {0,54,0,0,0,0},
            {0,72,0,0,0,0},
            {0,90,0,0,0,0},
            {0,126,0,0,0,0},
            {0,144,0,0,0,0},
            {0,162,0,0,0,0},
            {0,180,0,0,0,0},
            {0,198,0,0,0,0},
            {0,216,0,0,0,0},
            {0,234,0,0,0,0},
            {0,252,0,0,0,0},
            {0,270,0,0,0,0},
            {0,288,0,0,0,0},
            {0,306,0,0,0,0},
            {0,273,0,0,0,0},
            {0,291,0,0,0,0},
            {0,309,0,0,0,0},
            {0,276,0,0,0,0},
            {0,294,0,0,0,0},
            {0,312,0,0,0,0},
            {0,300,0,0,0,0},
            {0,285,0,0,0,0},
            {0,303,0,0,0,0},
            {0,321,0,0,0,0},
            {0,327,0,0,0,0},
            {0,345,0,0,0,0},
            {0,363,0,0,0,0},
            {0,381,0,0,0,0},
            {0,330,0,0,0,0},
            {0,348,0,0,0,0},
            {0,366,0,0,0,0},
            {0,384,0,0,0,0},
            {0,333,0,0,0,0},
            {0,351,0,0,0,0},
            {0,369,0,0,0,0},
            {0,336,0,0,0,0},
            {0,354,0,0,0,0},
            {0,372,0,0,0,0},
            {0,339,0,0,0,0},
            {0,375,0,0,0,0},
            {0,393,0,0,0,0},
            {0,3,0,0,0,0},
            {0,21,0,0,0,0},
            {0,39,0,0,0,0},
            {0,57,0,0,0,0},
            {0,75,0,0,0,0},
            {0,93,0,0,0,0},
            {0,111,0,0,0,0},
            {0,129,0,0,0,0},
            {0,147,0,0,0,0},
            {0,165,0,0,0,0},
            {0,183,0,0,0,0},
            {0,201,0,0,0,0},
            {0,219,0,0,0,0},
            {0,255,0,0,0,0},
            {0,6,0,0,0,0},
            {0,24,0,0,0,0},
            {0,42,0,0,0,0},
            {0,60,0,0,0,0},
            {0,78,0,0,0,0},
            {0,96,0,0,0,0},
            {0,114,0,0,0,0},
            {0,132,0,0,0,0},
            {0,150,0,0,0,0},
            {0,168,0,0,0,0},
            {0,186,0,0,0,0},
            {0,204,0,0,0,0},
            {0,222,0,0,0,0},
            {0,9,0,0,0,0},
            {0,27,0,0,0,0},
            {0,45,0,0,0,0},
            {0,63,0,0,0,0},
            {0,81,0,0,0,0},
            {0,99,0,0,0,0},
            {0,117,0,0,0,0},
            {0,135,0,0,0,0},
            {0,153,0,0,0,0},
            {0,171,0,0,0,0},
            {0,189,0,0,0,0},
            {0,207,0,0,0,0},
            {0,261,0,0,0,0},
            {0,12,0,0,0,0},
            {0,48,0,0,0,0},
            {0,66,0,0,0,0},
            {0,84,0,0,0,0},
            {0,102,0,0,0,0},
            {0,120,0,0,0,0},
            {0,138,0,0,0,0},
            {0,156,0,0,0,0},
            {0,174,0,0,0,0},
            {0,192,0,0,0,0},
            {0,210,0,0,0,0},
            {0,246,0,0,0,0},
            {0,15,0,0,0,0},
            {0,33,0,0,0,0},
            {0,51,0,0,0,0},
            {0,123,0,0,0,0},
            {0,231,0,0,0,0},
            {0,267,0,0,0,0},
            {0,249,0,0,0,0},
            {0,237,0,0,0,0},
            {0,225,0,0,0,0},
            {0,228,0,0,0,0},
            {0,69,0,0,0,0},
            {0,159,0,0,0,0},
            {0,177,0,0,0,0},
            {0,324,0,0,0,0},
            {0,342,0,0,0,0},
            {0,360,0,0,0,0},
            {0,378,0,0,0,0},
        };

        //https://usb.org/sites/default/files/hut1_21_0_0.zip
        //HID Usage Tables /Keyboard/Keypad Page(0x07)
        public static byte[,] GK71Key_US = new byte[,]{
            {0 ,(byte)GK71_KeyIndex.CLK_Escape ,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_F1,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_F2,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_F3,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_F4,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_F5,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_F6,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_F7,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_F8,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_F9,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_F10,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_F11,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_F12,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_PrintScreen,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_ScrollLock,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_PauseBreak,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_GraveAccentAndTilde,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_1,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_2,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_3,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_4,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_5,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_6,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_7,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_8,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_9,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_0,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_MinusAndUnderscore,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_EqualsAndPlus,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_Backspace,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_Insert,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_Home,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_PageUp,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_Tab,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_Q,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_W,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_E,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_R,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_T,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_Y,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_U,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_I,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_O,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_P,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_BracketLeft,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_BracketRight,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_Backslash,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_Delete,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_End,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_PageDown,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_CapsLock,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_A,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_S,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_D,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_F,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_G,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_H,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_J,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_K,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_L,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_SemicolonAndColon,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_ApostropheAndDoubleQuote,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_LeftShift,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_Z,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_X,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_C,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_V,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_B,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_N,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_M,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_CommaAndLessThan,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_PeriodAndBiggerThan,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_SlashAndQuestionMark,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_RightShift,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_UpArrow,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_LeftCtrl,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_LeftGui,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_LeftAlt,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_Space,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_RightAlt,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_RightCtrl,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_LeftArrow,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_DownArrow,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_RightArrow,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_NumLock,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_KeypadSlash,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_KeypadAsterisk,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_KeypadMinus,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_Keypad7,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_Keypad8,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_Keypad9,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_KeypadPlus,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_Keypad4,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_Keypad5,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_Keypad6,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_Keypad1,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_Keypad2,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_Keypad3,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_KeypadEnter,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_Keypad0,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_KeypadComma,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_Enter,0,0,0,0},
            {0 ,(byte)GK71_KeyIndex.CLK_RightGui,0,0,0,0},
        };


        /// <summary>
        /// Chooses the layout from the device's version number as read through
        /// HID_Basic.GetAttributes. Only the version is used, and the vendor and product IDs read
        /// alongside it are ignored.
        /// </summary>
        public void GetLanguage()
        {
            // All three values start at zero. If GetAttributes leaves the version unchanged, "0"
            // falls into the default case and the layout stays US.
            UInt16 uhVID = 0, uhPID = 0, uhVersionNumber = 0;
            HID_Basic.GetAttributes(device, ref uhVID, ref uhPID, ref uhVersionNumber);

            // Sets US before the switch so that an unrecognised version still yields a usable
            // layout instead of Error.
            Language = EnumLanguage.US;
            // Formats the version as hexadecimal without padding. For example, 0x0120 becomes
            // "120" and selects EU, while 0x0121 becomes "121" and keeps US.
            switch(uhVersionNumber.ToString("X"))
            {
                default:
                    break;

                case "110":
                    Language = EnumLanguage.US;
                    break;

                case "120":
                    Language = EnumLanguage.EU;
                    break;

                case "130":
                    Language = EnumLanguage.JP;
                    break;

                case "140":
                    Language = EnumLanguage.KR;
                    break;
            }
        }

        /// <summary>
        /// Opens the device with the fixed IDs and, only if a handle comes back, reads the layout.
        /// It returns false and leaves Language unchanged when the open fails.
        /// </summary>
        public bool Init()
        {
            // The three trailing constants are passed through unchanged to openMyDevice_Read
            // together with the vendor and product IDs.
            device = HID_Basic.openMyDevice_Read(VID_GK71, PID_GK71
                , 0x01
                , 0x0000
                , 0x0001
                );

            if (device != IntPtr.Zero)
            {
                // The layout must be known before SetCustColor, GetCustomize or SetCustomize run,
                // because all three branch on Language.
                GetLanguage();

                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Returns true and clears the handle only when HID_Basic.CloseDevice returns 1. Any other
        /// result keeps the old handle and returns false.
        /// </summary>
        public bool CloseDevice()
        {
            if (HID_Basic.CloseDevice(device) == 1)
            {
                device = IntPtr.Zero;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Repeats the 0x12 0x20 request until the reply echoes those two bytes, pausing 10 ms
        /// between tries. It gives up after about 100 retries and goes on with whatever reply it has.
        /// </summary>
        public void ReadFWVersion()
        {
            // Clearing first matters because the buffer still holds bytes from the previous
            // command, and stale bytes past index 2 would go to the device.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x12;
            SetFeatureData[2] = 0x20;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            // The first reply may belong to an earlier request, so it is checked in the loop below
            // before any bytes are decoded.
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            int CMDCount = 0;
            // Keeps asking until reply bytes 1 and 2 echo 0x12 0x20. Counting the first request,
            // at most 102 requests are sent.
            while (!(GetFeatureData[1] == 0x12 && GetFeatureData[2] == 0x20))
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x12;
                SetFeatureData[2] = 0x20;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                // The 10 ms pause comes after each retry's read, so a run that exhausts its
                // retries spends roughly one second in sleeps alone.
                System.Threading.Thread.Sleep(10);
                CMDCount++;
                // After a give-up the loop exits quietly, and the version below is built from
                // whatever reply arrived last.
                if (CMDCount > 100)
                    break;
            }

            //Yes Char
            Version = Convert.ToChar(GetFeatureData[11]).ToString()
                + "." + Convert.ToChar(GetFeatureData[15]).ToString()
                + Convert.ToChar(GetFeatureData[17]).ToString()
                + "." + Convert.ToChar(GetFeatureData[21]).ToString()
                + Convert.ToChar(GetFeatureData[23]).ToString();

            // Holds only the last two version characters, taken from bytes 21 and 23. For reply
            // characters '1', '0', '2', '0', '5' at bytes 11, 15, 17, 21 and 23, Version is
            // "1.02.05" and OldVersion is "05".
            OldVersion = Convert.ToChar(GetFeatureData[21]).ToString()
                + Convert.ToChar(GetFeatureData[23]).ToString();

        }

        /// <summary>
        /// Sends 0x41 with 0x80 in byte 2 and reads one reply without checking it.
        /// DisableRemoteControl sends the same command with 0x00.
        /// </summary>
        public void EnableRemoteControl()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x80;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
        }

        /// <summary>
        /// Same command as EnableRemoteControl but with byte 2 cleared to 0x00. The reply is read
        /// and discarded.
        /// </summary>
        public void DisableRemoteControl()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x00;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
        }

        /// <summary>
        /// Reads the active style from reply byte 5, then loads that style's settings and colour
        /// mode. Like the other echo loops it gives up after about 100 retries.
        /// </summary>
        public void GetStyle()
        {
            // Asks for the current style with 0x52 0x28. The reply carries the style at byte 5.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x28;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            int CMDCount = 0;
            while (!(GetFeatureData[1] == 0x52 && GetFeatureData[2] == 0x28))
            {
                // This retry loop sleeps 5 ms before resending, unlike ReadFWVersion, which sleeps
                // after the read.
                System.Threading.Thread.Sleep(5);

                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x52;
                SetFeatureData[2] = 0x28;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                CMDCount++;
                if (CMDCount > 100)
                    break;
            }
            // After a give-up, byte 5 comes from whatever reply arrived last and may not be a
            // style value. In that case GetLEDData and GetRGBColor simply match no case.
            CurrentStyle = GetFeatureData[5];
            // GetLEDData runs first so that the Wave style can set CurrentRGBColor from page
            // bytes. GetRGBColor has no Wave case and leaves that value alone.
            GetLEDData(CurrentStyle);
            GetRGBColor(CurrentStyle);
        }

        /// <summary>
        /// Fetches the page that holds the given style's settings and copies that style's bytes
        /// into the Current fields. Several styles share a page: Breath, Wave and Radar use page 2,
        /// and Ripple, Reactive and Customize use page 5. Unknown styles and Off match no case, so
        /// nothing is read.
        /// </summary>
        public void GetLEDData(byte Style)
        {
            switch (Style)
            {
                // CustomOverLap only updates brightness, from byte 16. SetCustomOverLap also
                // writes byte 40, but that byte is not read back here.
                case (byte)LED_Style.CustomOverLap:
                    GetPages(0);
                    CurrentBrightness = Page_0[16];
                    break;
                case (byte)LED_Style.Steady:
                    GetPages(1);
                    CurrentR = Page_1[49];
                    CurrentG = Page_1[50];
                    CurrentB = Page_1[51];
                    CurrentBrightness = Page_1[52];
                    break;
                case (byte)LED_Style.Breath:
                    GetPages(2);
                    CurrentR = Page_2[9];
                    CurrentG = Page_2[10];
                    CurrentB = Page_2[11];
                    CurrentBrightness = Page_2[12];
                    CurrentSpeed = Page_2[15];
                    break;
                case (byte)LED_Style.Wave:
                    GetPages(2);
                    CurrentR = Page_2[33];
                    CurrentG = Page_2[34];
                    CurrentB = Page_2[35];
                    CurrentBrightness = Page_2[36];
                    // Only Wave stores its colour mode inside the page. Byte 37 holds 0 when the
                    // colour flag was set, the same encoding that GetRGBColor reads for other
                    // styles.
                    CurrentRGBColor = Page_2[37];
                    CurrentDirection = Page_2[38];
                    // Speed for Wave sits at byte 29, ahead of the colour bytes. Each style on a
                    // page has its own block, so these indexes must match the ones in SetWave.
                    CurrentSpeed = Page_2[29];
                    break;
                case (byte)LED_Style.Radar:
                    GetPages(2);
                    CurrentR = Page_2[57];
                    CurrentG = Page_2[58];
                    CurrentB = Page_2[59];
                    CurrentBrightness = Page_2[60];
                    CurrentDirection = Page_2[62];
                    CurrentFadeOutSpeed = Page_2[63];
                    CurrentSpeed = Page_2[53];
                    break;
                case (byte)LED_Style.RadarSwirl:
                    GetPages(3);
                    CurrentR = Page_3[21];
                    CurrentG = Page_3[22];
                    CurrentB = Page_3[23];
                    CurrentBrightness = Page_3[24];
                    CurrentDirection = Page_3[26];
                    CurrentFadeOutSpeed = Page_3[27];
                    CurrentSpeed = Page_3[17];
                    break;
                // WhirlpoolFix and Whirlpool have no R, G or B bytes here, so the colour fields
                // keep earlier values.
                case (byte)LED_Style.WhirlpoolFix:
                    GetPages(3);
                    CurrentBrightness = Page_3[52];
                    CurrentDirection = Page_3[55];
                    CurrentSpeed = Page_3[45];
                    break;
                case (byte)LED_Style.Whirlpool:
                    GetPages(4);
                    CurrentBrightness = Page_4[20];
                    CurrentDirection = Page_4[23];
                    CurrentSpeed = Page_4[13];
                    break;
                case (byte)LED_Style.Horizon:
                    GetPages(4);
                    CurrentR = Page_4[45];
                    CurrentG = Page_4[46];
                    CurrentB = Page_4[47];
                    CurrentBrightness = Page_4[48];
                    CurrentDirection = Page_4[50];
                    CurrentFadeOutSpeed = Page_4[51];
                    CurrentSpeed = Page_4[41];
                    break;
                case (byte)LED_Style.Ripple:
                    GetPages(5);
                    CurrentR = Page_5[9];
                    CurrentG = Page_5[10];
                    CurrentB = Page_5[11];
                    CurrentBrightness = Page_5[12];
                    CurrentDirection = Page_5[14];
                    // Only the second of the two fade bytes that SetRipple writes, byte 20, is
                    // read back. Byte 19 is not reflected in any Current field.
                    CurrentFadeOutSpeed = Page_5[20];
                    CurrentSpeed = Page_5[5];
                    break;
                case (byte)LED_Style.Reactive:
                    GetPages(5);
                    CurrentR = Page_5[33];
                    CurrentG = Page_5[34];
                    CurrentB = Page_5[35];
                    CurrentBrightness = Page_5[36];
                    CurrentDirection = Page_5[42];
                    CurrentSpeed = Page_5[29];
                    break;
                // Customize reads only brightness from page 5 and sets a fixed colour of 255, 0,
                // 0. The per-key colours on pages 6 to 12 are loaded by GetCustomize instead.
                case (byte)LED_Style.Customize:
                    GetPages(5);
                    CurrentBrightness = Page_5[60];
                    CurrentR = 255;
                    CurrentG = 0;
                    CurrentB = 0;
                    break;
            }
        }

        /// <summary>
        /// Requests page N with 0x56 0x20 and waits until the reply echoes the command and the page
        /// number, giving up after about 100 retries. The whole reply, header included, is copied
        /// into Page_N (after a give-up, the last reply), which is what lets the Set* methods send it
        /// back as a write. Page numbers above 12 are still requested, but their reply is not kept.
        /// </summary>
        public void GetPages(byte PageNumber)
        {
            // The page number goes in byte 3 so the echo check below can tell replies for
            // different pages apart.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x56;
            SetFeatureData[2] = 0x20;
            SetFeatureData[3] = PageNumber;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            int CMDCount = 0;
            // A reply counts only if it echoes all three header bytes, which stops a reply for
            // another page from being stored under this page number.
            while (!(GetFeatureData[1] == 0x56 && GetFeatureData[2] == 0x20 && GetFeatureData[3] == PageNumber))
            {
                System.Threading.Thread.Sleep(5);

                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x56;
                SetFeatureData[2] = 0x20;
                SetFeatureData[3] = PageNumber;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                CMDCount++;
                if (CMDCount > 100)
                    break;
            }
            // Copies the full reply, header included, so the page buffer starts with byte 1 = 0x56
            // and byte 3 = the page number. The Set methods then change only byte 2 to 0x21 before
            // sending it back.
            switch (PageNumber)
            {
                case 0:
                    for (int i = 0; i < 65; i++)
                    {
                        Page_0[i] = GetFeatureData[i];
                    }
                    break;
                case 1:
                    for (int i = 0; i < 65; i++)
                    {
                        Page_1[i] = GetFeatureData[i];
                    }
                    break;
                case 2:
                    for (int i = 0; i < 65; i++)
                    {
                        Page_2[i] = GetFeatureData[i];
                    }
                    break;
                case 3:
                    for (int i = 0; i < 65; i++)
                    {
                        Page_3[i] = GetFeatureData[i];
                    }
                    break;
                case 4:
                    for (int i = 0; i < 65; i++)
                    {
                        Page_4[i] = GetFeatureData[i];
                    }
                    break;
                case 5:
                    for (int i = 0; i < 65; i++)
                    {
                        Page_5[i] = GetFeatureData[i];
                    }
                    break;
                case 6:
                    for (int i = 0; i < 65; i++)
                    {
                        Page_6[i] = GetFeatureData[i];
                    }
                    break;
                case 7:
                    for (int i = 0; i < 65; i++)
                    {
                        Page_7[i] = GetFeatureData[i];
                    }
                    break;
                case 8:
                    for (int i = 0; i < 65; i++)
                    {
                        Page_8[i] = GetFeatureData[i];
                    }
                    break;
                case 9:
                    for (int i = 0; i < 65; i++)
                    {
                        Page_9[i] = GetFeatureData[i];
                    }
                    break;
                case 10:
                    for (int i = 0; i < 65; i++)
                    {
                        Page_10[i] = GetFeatureData[i];
                    }
                    break;
                case 11:
                    for (int i = 0; i < 65; i++)
                    {
                        Page_11[i] = GetFeatureData[i];
                    }
                    break;
                case 12:
                    for (int i = 0; i < 65; i++)
                    {
                        Page_12[i] = GetFeatureData[i];
                    }
                    break;
                // Page numbers above 12 have no buffer, so their reply is requested but left only
                // in GetFeatureData.
                default:
                    break;
            }
        }

        /// <summary>
        /// Queries the colour mode for the six styles listed, using 0x52 0x92 with the style in
        /// byte 3, and stores reply byte 5 in CurrentRGBColor. Other styles send nothing and leave
        /// CurrentRGBColor unchanged.
        /// </summary>
        public void GetRGBColor(byte Style)
        {
            switch (Style)
            {
                case (byte)LED_Style.Breath:
                case (byte)LED_Style.RadarSwirl:
                case (byte)LED_Style.Radar:
                case (byte)LED_Style.Horizon:
                case (byte)LED_Style.Reactive:
                case (byte)LED_Style.Ripple:
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x52;
                    SetFeatureData[2] = 0x92;
                    SetFeatureData[3] = Style;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                    int CMDCount = 0;
                    // The style byte is part of the echo check, so a late reply for another style
                    // is rejected rather than read as this style's mode.
                    while (!(GetFeatureData[1] == 0x52 && GetFeatureData[2] == 0x92 && GetFeatureData[3] == Style))
                    {
                        Array.Clear(SetFeatureData, 0, 65);
                        SetFeatureData[1] = 0x52;
                        SetFeatureData[2] = 0x92;
                        SetFeatureData[3] = Style;
                        HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                        HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                        System.Threading.Thread.Sleep(10);
                        CMDCount++;
                        if (CMDCount > 100)
                            break;
                    }
                    // The stored value is 0 when the style was set with the colour flag true in
                    // SetRGBColor, and 1 when it was false, following the byte 5 that SetRGBColor
                    // sends.
                    CurrentRGBColor = GetFeatureData[5];
                    break;
            }
        }

        /// <summary>
        /// Sends 0x51 0x92 with the style in byte 3. The only difference between the two branches
        /// is byte 5: 0 when bRGBColor is true and 1 when it is false. The reply is read but not
        /// checked.
        /// </summary>
        public void SetRGBColor(byte Style, bool bRGBColor)
        {
            if (bRGBColor)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x92;
                SetFeatureData[3] = Style;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            }
            else
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x92;
                SetFeatureData[3] = Style;
                // Setting byte 5 to 1 is the only difference from the branch above. It matches the
                // 1 that SetWave writes into page byte 37 when its colour flag is false.
                SetFeatureData[5] = 1;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            }
        }

        /// <summary>
        /// Selects the style by sending 0x51 0x28 with the style at byte 5, the same position
        /// GetStyle reads it from. By default it then calls Save, and SetSteadySync passes false to
        /// skip that.
        /// </summary>
        public void SetStyle(byte Style, bool bSave = true)
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x28;
            SetFeatureData[5] = Style;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            // Without Save, the selected style is sent to the device, but the persist command 0x50
            // 0x55 is not.
            if (bSave)
            {
                Save();
            }
        }

        /// <summary>
        /// Sends the fixed command 0x50 0x55 and reads one reply without checking it. SetStyle
        /// calls it by default, so most Set methods persist their change.
        /// </summary>
        public void Save()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x50;
            SetFeatureData[2] = 0x55;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
        }

        /// <summary>
        /// Re-reads page 0 so that every byte it does not change keeps the device's current value.
        /// It then writes brightness into bytes 16 and 40 and selects the style.
        /// </summary>
        public void SetCustomOverLap(byte Brightness)
        {
            GetPages(0);

            // Changing byte 2 from 0x20 to 0x21 turns the stored read reply into a write for the
            // same page. Bytes 1 and 3 still hold 0x56 and the page number from GetPages.
            Page_0[2] = 0x21;
            Page_0[16] = Brightness;
            Page_0[40] = Brightness;
            HID_Basic.WriteDeviceOutput(device, Page_0, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            SetStyle((byte)LED_Style.CustomOverLap);
        }

        /// <summary>
        /// Reads page 1 fresh, patches colour bytes 49 to 51 and brightness byte 52, writes the
        /// page back, then selects and saves Steady.
        /// </summary>
        public void SetSteady(byte R, byte G, byte B, byte Brightness)
        {
            GetPages(1);

            Page_1[2] = 0x21;
            Page_1[49] = R;
            Page_1[50] = G;
            Page_1[51] = B;
            Page_1[52] = Brightness;
            // The reply to a page write is read into GetFeatureData and not checked, so a rejected
            // write goes unnoticed here.
            HID_Basic.WriteDeviceOutput(device, Page_1, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            SetStyle((byte)LED_Style.Steady);
        }

        /// <summary>
        /// Sends the same bytes as SetSteady without re-reading page 1, and selects Steady without
        /// saving. Page_1 must already hold a reply from GetPages(1), or bytes 1 and 3 of the
        /// report are still zero.
        /// </summary>
        public void SetSteadySync(byte R, byte G, byte B, byte Brightness)
        {
            Page_1[2] = 0x21;
            Page_1[49] = R;
            Page_1[50] = G;
            Page_1[51] = B;
            Page_1[52] = Brightness;
            HID_Basic.WriteDeviceOutput(device, Page_1, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            SetStyle((byte)LED_Style.Steady,false);
        }

        /// <summary>
        /// Sets the colour mode first, then re-reads page 2 and writes colour, brightness and speed
        /// into the Breath block at bytes 9 to 15.
        /// </summary>
        public void SetBreath(byte R, byte G, byte B, byte Brightness, byte Speed, bool RGBColor)
        {
            SetRGBColor((byte)LED_Style.Breath, RGBColor);

            // Page 2 also holds the Wave and Radar blocks. Reading it again right before the write
            // keeps those blocks at the device's current values.
            GetPages(2);

            Page_2[2] = 0x21;
            Page_2[9] = R;
            Page_2[10] = G;
            Page_2[11] = B;
            Page_2[12] = Brightness;
            Page_2[15] = Speed;
            HID_Basic.WriteDeviceOutput(device, Page_2, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            SetStyle((byte)LED_Style.Breath);
        }

        /// <summary>
        /// Wave carries its colour mode in page byte 37 instead of calling SetRGBColor. When
        /// RGBColor is true, the colour is forced to white (0xFF each) and byte 37 is 0; otherwise
        /// byte 37 is 1.
        /// </summary>
        public void SetWave(byte R, byte G, byte B, byte Brightness, byte Speed, byte Direction, bool RGBColor)
        {
            if (RGBColor)
            {
                R = 0xFF;
                G = 0xFF;
                B = 0xFF;
            }

            GetPages(2);

            Page_2[2] = 0x21;
            Page_2[33] = R;
            Page_2[34] = G;
            Page_2[35] = B;
            Page_2[36] = Brightness;
            // Example: RGBColor false gives byte 37 = 1 with the caller's R, G and B, and
            // GetLEDData later reads that 1 back as CurrentRGBColor.
            Page_2[37] = (byte)(RGBColor ? 0 : 1);
            Page_2[38] = Direction;
            Page_2[29] = Speed;
            HID_Basic.WriteDeviceOutput(device, Page_2, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            SetStyle((byte)LED_Style.Wave);
        }

        /// <summary>
        /// Sets the Radar colour mode, re-reads page 2 and patches the Radar block at bytes 53 to
        /// 63. Byte 61 is left as the device sent it.
        /// </summary>
        public void SetRadar(byte R, byte G, byte B, byte Brightness, byte Speed, byte Direction, byte FadeOutSpeed, bool RGBColor)
        {
            SetRGBColor((byte)LED_Style.Radar, RGBColor);

            GetPages(2);

            Page_2[2] = 0x21;
            Page_2[57] = R;
            Page_2[58] = G;
            Page_2[59] = B;
            Page_2[60] = Brightness;
            Page_2[62] = Direction;
            Page_2[63] = FadeOutSpeed;
            Page_2[53] = Speed;
            HID_Basic.WriteDeviceOutput(device, Page_2, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            SetStyle((byte)LED_Style.Radar);
        }

        /// <summary>
        /// Like SetRadar, but for the block at bytes 17 to 27 of page 3. That page also holds the
        /// WhirlpoolFix block, which the fresh read preserves.
        /// </summary>
        public void SetRadarSwirl(byte R, byte G, byte B, byte Brightness, byte Speed, byte Direction, byte FadeOutSpeed, bool RGBColor)
        {
            SetRGBColor((byte)LED_Style.RadarSwirl, RGBColor);

            GetPages(3);

            Page_3[2] = 0x21;
            Page_3[21] = R;
            Page_3[22] = G;
            Page_3[23] = B;
            Page_3[24] = Brightness;
            Page_3[26] = Direction;
            Page_3[27] = FadeOutSpeed;
            Page_3[17] = Speed;
            HID_Basic.WriteDeviceOutput(device, Page_3, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            SetStyle((byte)LED_Style.RadarSwirl);
        }

        /// <summary>
        /// No colour and no colour-mode command. Only brightness, direction and speed at page 3
        /// bytes 52, 55 and 45 are changed.
        /// </summary>
        public void SetWhirlpoolFix(byte Brightness, byte Speed, byte Direction)
        {
            GetPages(3);

            Page_3[2] = 0x21;
            Page_3[52] = Brightness;
            Page_3[55] = Direction;
            Page_3[45] = Speed;
            HID_Basic.WriteDeviceOutput(device, Page_3, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            SetStyle((byte)LED_Style.WhirlpoolFix);
        }

        /// <summary>
        /// Patches page 4 bytes 20, 23 and 13. Page 4 also holds the Horizon block, which the fresh
        /// read leaves at the device's values.
        /// </summary>
        public void SetWhirlpool(byte Brightness, byte Speed, byte Direction)
        {
            GetPages(4);

            Page_4[2] = 0x21;
            Page_4[20] = Brightness;
            Page_4[23] = Direction;
            Page_4[13] = Speed;
            HID_Basic.WriteDeviceOutput(device, Page_4, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            SetStyle((byte)LED_Style.Whirlpool);
        }

        /// <summary>
        /// Sets the Horizon colour mode, then patches page 4 bytes 41 to 51. Byte 49 is not
        /// touched.
        /// </summary>
        public void SetHorizon(byte R, byte G, byte B, byte Brightness, byte Speed, byte Direction, byte FadeOutSpeed, bool RGBColor)
        {
            SetRGBColor((byte)LED_Style.Horizon, RGBColor);

            GetPages(4);

            Page_4[2] = 0x21;
            Page_4[45] = R;
            Page_4[46] = G;
            Page_4[47] = B;
            Page_4[48] = Brightness;
            Page_4[50] = Direction;
            Page_4[51] = FadeOutSpeed;
            Page_4[41] = Speed;
            HID_Basic.WriteDeviceOutput(device, Page_4, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            SetStyle((byte)LED_Style.Horizon);
        }

        /// <summary>
        /// Takes two fade values, written to page 5 bytes 19 and 20. GetLEDData reads back only
        /// byte 20.
        /// </summary>
        public void SetRipple(byte R, byte G, byte B, byte Brightness, byte Speed, byte Direction, byte FadeOutSpeed1, byte FadeOutSpeed2, bool RGBColor)
        {
            SetRGBColor((byte)LED_Style.Ripple, RGBColor);

            GetPages(5);

            Page_5[2] = 0x21;
            Page_5[9] = R;
            Page_5[10] = G;
            Page_5[11] = B;
            Page_5[12] = Brightness;
            Page_5[14] = Direction;
            // Byte 19 is written only here, so a value read back from the device cannot restore it
            // through GetLEDData.
            Page_5[19] = FadeOutSpeed1;
            Page_5[20] = FadeOutSpeed2;
            Page_5[5] = Speed;
            HID_Basic.WriteDeviceOutput(device, Page_5, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            SetStyle((byte)LED_Style.Ripple);
        }

        /// <summary>
        /// Sets the Reactive colour mode, then patches the block at page 5 bytes 29 to 42. Unlike
        /// Ripple and Horizon, it has no fade-out byte.
        /// </summary>
        public void SetReactive(byte R, byte G, byte B, byte Brightness, byte Speed, byte Direction, bool RGBColor)
        {
            SetRGBColor((byte)LED_Style.Reactive, RGBColor);

            GetPages(5);

            Page_5[2] = 0x21;
            Page_5[33] = R;
            Page_5[34] = G;
            Page_5[35] = B;
            Page_5[36] = Brightness;
            Page_5[42] = Direction;
            Page_5[29] = Speed;
            HID_Basic.WriteDeviceOutput(device, Page_5, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            SetStyle((byte)LED_Style.Reactive);
        }

        /// <summary>
        /// Loads brightness from page 5, then fetches pages 6 to 12 in order and joins bytes 5 to
        /// 64 of each into Page_Customize. Each key's three bytes are then copied into columns 2 to
        /// 4 of the table for the current layout. SetCustomize depends on the page buffers this
        /// leaves behind.
        /// </summary>
        public void GetCustomize()
        {
            GetPages(5);
            CurrentBrightness = Page_5[60];
            GetPages(6);
            // Page 6 fills Page_Customize 0 to 59 from its bytes 5 to 64. Page 7 fills 60 to 119,
            // and so on up to page 12, which fills 360 to 419.
            for (int i = 0; i < 60; i++)
            {
                Page_Customize[i] = Page_6[i + 5];
            }
            GetPages(7);
            for (int i = 0; i < 60; i++)
            {
                Page_Customize[60 + i] = Page_7[i + 5];
            }
            GetPages(8);
            for (int i = 0; i < 60; i++)
            {
                Page_Customize[120 + i] = Page_8[i + 5];
            }
            GetPages(9);
            for (int i = 0; i < 60; i++)
            {
                Page_Customize[180 + i] = Page_9[i + 5];
            }
            GetPages(10);
            for (int i = 0; i < 60; i++)
            {
                Page_Customize[240 + i] = Page_10[i + 5];
            }
            GetPages(11);
            for (int i = 0; i < 60; i++)
            {
                Page_Customize[300 + i] = Page_11[i + 5];
            }
            GetPages(12);
            for (int i = 0; i < 60; i++)
            {
                Page_Customize[360 + i] = Page_12[i + 5];
            }

            // Column 1 of a row is the offset of that key's three consecutive bytes in
            // Page_Customize.
            uint NewLedNO = 0;

            // KR uses the US table. When Language is Error, no branch runs and the tables keep
            // their previous colours.
            if (Language == EnumLanguage.US || Language == EnumLanguage.KR)
            {
                for (uint i = 0; i < 108; i++)
                {
                    // Example: row 1 has offset 36, so Page_Customize 36 to 38 fill columns 2 to
                    // 4, and those bytes came from Page_6 bytes 41 to 43. Offset 393 maps to
                    // Page_12 bytes 38 to 40.
                    NewLedNO = GK71_US[i, 1];
                    GK71_US[i, 2] = Page_Customize[NewLedNO];
                    GK71_US[i, 3] = Page_Customize[NewLedNO + 1];
                    GK71_US[i, 4] = Page_Customize[NewLedNO + 2];
                }
            }
            else if (Language == EnumLanguage.EU)
            {
                for (uint i = 0; i < 109; i++)
                {
                    NewLedNO = GK71_EU[i, 1];
                    GK71_EU[i, 2] = Page_Customize[NewLedNO];
                    GK71_EU[i, 3] = Page_Customize[NewLedNO + 1];
                    GK71_EU[i, 4] = Page_Customize[NewLedNO + 2];
                }
            }
            else if (Language == EnumLanguage.JP)
            {
                for (uint i = 0; i < 112; i++)
                {
                    NewLedNO = GK71_JP[i, 1];
                    GK71_JP[i, 2] = Page_Customize[NewLedNO];
                    GK71_JP[i, 3] = Page_Customize[NewLedNO + 1];
                    GK71_JP[i, 4] = Page_Customize[NewLedNO + 2];
                }
            }
        }

        /// <summary>
        /// Writes the layout table's colours into Page_Customize, splits that buffer into pages 6
        /// to 12, sends pages 5 to 12 in order, then selects and saves Customize. It does not
        /// re-read any page, so the page buffers must already hold replies from GetCustomize or
        /// GetPages.
        /// </summary>
        public void SetCustomize(byte Brightness)
        {
            // Only brightness byte 60 of page 5 changes. The rest of Page_5, including the Ripple
            // and Reactive blocks, is resent exactly as last read.
            Page_5[2] = 0x21;
            Page_5[60] = Brightness;

            uint NewLedNO = 0;

            // When Language is Error, no branch runs, but the pages are still rebuilt from the
            // existing Page_Customize and sent.
            if (Language == EnumLanguage.US || Language == EnumLanguage.KR)
            {
                for (uint i = 0; i < 108; i++)
                {
                    NewLedNO = GK71_US[i, 1];
                    // Convert.ToByte throws OverflowException for table values above 255. Offsets
                    // above 417 in column 1 throw IndexOutOfRangeException before any page is
                    // sent.
                    Page_Customize[NewLedNO] = Convert.ToByte(GK71_US[i, 2]);
                    Page_Customize[NewLedNO + 1] = Convert.ToByte(GK71_US[i, 3]);
                    Page_Customize[NewLedNO + 2] = Convert.ToByte(GK71_US[i, 4]);
                }
            }
            else if (Language == EnumLanguage.EU)
            {
                for (uint i = 0; i < 109; i++)
                {
                    NewLedNO = GK71_EU[i, 1];
                    Page_Customize[NewLedNO] = Convert.ToByte(GK71_EU[i, 2]);
                    Page_Customize[NewLedNO + 1] = Convert.ToByte(GK71_EU[i, 3]);
                    Page_Customize[NewLedNO + 2] = Convert.ToByte(GK71_EU[i, 4]);
                }
            }
            else if (Language == EnumLanguage.JP)
            {
                for (uint i = 0; i < 112; i++)
                {
                    NewLedNO = GK71_JP[i, 1];
                    Page_Customize[NewLedNO] = Convert.ToByte(GK71_JP[i, 2]);
                    Page_Customize[NewLedNO + 1] = Convert.ToByte(GK71_JP[i, 3]);
                    Page_Customize[NewLedNO + 2] = Convert.ToByte(GK71_JP[i, 4]);
                }
            }

            // Bytes 5 to 64 of each page are refilled from Page_Customize. Bytes 1 and 3 keep the
            // header copied by GetPages, and byte 2 becomes the write marker.
            Page_6[2] = 0x21;
            for (int i = 0; i < 60; i++)
            {
                Page_6[i + 5] = Page_Customize[i];
            }
            Page_7[2] = 0x21;
            for (int i = 0; i < 60; i++)
            {
                Page_7[i + 5] = Page_Customize[60 + i];
            }
            Page_8[2] = 0x21;
            for (int i = 0; i < 60; i++)
            {
                Page_8[i + 5] = Page_Customize[120 + i];
            }
            Page_9[2] = 0x21;
            for (int i = 0; i < 60; i++)
            {
                Page_9[i + 5] = Page_Customize[180 + i];
            }
            Page_10[2] = 0x21;
            for (int i = 0; i < 60; i++)
            {
                Page_10[i + 5] = Page_Customize[240 + i];
            }
            Page_11[2] = 0x21;
            for (int i = 0; i < 60; i++)
            {
                Page_11[i + 5] = Page_Customize[300 + i];
            }
            Page_12[2] = 0x21;
            for (int i = 0; i < 60; i++)
            {
                Page_12[i + 5] = Page_Customize[360 + i];
            }

            // Page 5 is sent first, then pages 6 to 12 in ascending order, with one unchecked
            // reply read after each write.
            HID_Basic.WriteDeviceOutput(device, Page_5, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            HID_Basic.WriteDeviceOutput(device, Page_6, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            HID_Basic.WriteDeviceOutput(device, Page_7, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            HID_Basic.WriteDeviceOutput(device, Page_8, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            HID_Basic.WriteDeviceOutput(device, Page_9, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            HID_Basic.WriteDeviceOutput(device, Page_10, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            HID_Basic.WriteDeviceOutput(device, Page_11, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            HID_Basic.WriteDeviceOutput(device, Page_12, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            // The style change and the save come after all eight page writes, so Customize is
            // selected only once the full colour data has been sent.
            SetStyle((byte)LED_Style.Customize);
        }

        /// <summary>
        /// Parses a comma-separated list with four numbers per key (offset, then three colour
        /// values) into columns 1 to 4 of the current layout's table. Nothing is sent to the
        /// device. SetCustomize does that later.
        /// </summary>
        public void SetCustColor(string info)
        {
            // A null info throws here. Non-numeric items make Convert.ToUInt32 throw partway
            // through, which leaves earlier rows already overwritten.
            string[] values = info.Split(',');

            if (Language == EnumLanguage.US || Language == EnumLanguage.KR)
            {
                // Requires four values for each of the 108 rows (108 × 4 = 432). A shorter list
                // returns with the table unchanged, and any values past 432 are ignored.
                if (values.Length < 432)//unuse color				
                    return;

                for (uint i = 0; i < 108; i++)
                {
                    // Row i reads values 4i to 4i + 3. For example, row 2 takes values 8 to 11.
                    // Because column 1 is overwritten too, the input decides each key's offset in
                    // Page_Customize.
                    GK71_US[i, 1] = Convert.ToUInt32(values[i * 4]);
                    GK71_US[i, 2] = Convert.ToUInt32(values[i * 4 + 1]);
                    GK71_US[i, 3] = Convert.ToUInt32(values[i * 4 + 2]);
                    GK71_US[i, 4] = Convert.ToUInt32(values[i * 4 + 3]);
                }
            }
            else if (Language == EnumLanguage.EU)
            {
                // 109 rows × 4 = 436 values are needed for the EU table.
                if (values.Length < 436)//unuse color				 
                    return;

                for (uint i = 0; i < 109; i++)
                {
                    GK71_EU[i, 1] = Convert.ToUInt32(values[i * 4]);
                    GK71_EU[i, 2] = Convert.ToUInt32(values[i * 4 + 1]);
                    GK71_EU[i, 3] = Convert.ToUInt32(values[i * 4 + 2]);
                    GK71_EU[i, 4] = Convert.ToUInt32(values[i * 4 + 3]);
                }
            }
            else if (Language == EnumLanguage.JP)
            {
                // 112 rows × 4 = 448 values are needed for the JP table.
                if (values.Length < 448)//unuse color											  
                    return;

                for (uint i = 0; i < 112; i++)
                {
                    GK71_JP[i, 1] = Convert.ToUInt32(values[i * 4]);
                    GK71_JP[i, 2] = Convert.ToUInt32(values[i * 4 + 1]);
                    GK71_JP[i, 3] = Convert.ToUInt32(values[i * 4 + 2]);
                    GK71_JP[i, 4] = Convert.ToUInt32(values[i * 4 + 3]);
                }
            }
        }

        /// <summary>
        /// Selects the Off style and saves. No page is changed, so the previous style's settings
        /// remain on the device.
        /// </summary>
        public void SetOff()
        {
            SetStyle((byte)LED_Style.Off);
        }
    }
}
