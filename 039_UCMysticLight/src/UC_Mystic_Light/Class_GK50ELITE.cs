/*
 * Drives a USB HID keyboard's LED lighting through pairs of 65-byte output and input reports: each
 * command clears SetFeatureData, puts a two-byte header at bytes 1 and 2 (and sometimes an
 * argument at byte 3 or 5), writes it, then reads one reply into GetFeatureData. Init opens the
 * device and picks a key layout from its product version. GetStyle reads the active effect and,
 * through GetLEDData and GetRGBColor, copies that effect's settings from device pages into the
 * Current* fields. Each Set* method re-reads its effect's page, patches bytes, writes the page
 * back and ends in SetStyle, which selects the effect and saves. Page buffers, layout tables and
 * Language are static, so all instances share them, and every command expects device to be open;
 * ReadFWVersion closes it when done.
 */
using System;
using System.Collections.Generic;
using System.Windows.Shapes;

namespace UC_Mystic_Light
{
    public class Class_GK50ELITE
    {
        /// <summary>
        /// Vendor and product IDs that Init passes to openMyDevice_Read. The vendor ID is fixed.
        /// The product ID reaches Init only through the virtual ProductID property, which returns
        /// PID_GK50 unless a derived class overrides it.
        /// </summary>
        private const int VID_GK50 = 0x0DB0;
        private const int PID_GK50 = 0x0B5B;
        /// <summary>
        /// Handle set by Init. IntPtr.Zero means not open. The command methods pass it straight to
        /// the HID calls without checking it, so Init must succeed first, and must run again after
        /// ReadFWVersion or a successful CloseDevice.
        /// </summary>
        public IntPtr device = IntPtr.Zero;
        /// <summary>
        /// Request buffer reused by every command. Each command clears all 65 bytes before filling
        /// the header, so no byte from an earlier request leaks into the next one. Byte 0 is never
        /// set and stays 0.
        /// </summary>
        private byte[] SetFeatureData = new byte[HID_PACKET_SIZE];
        /// <summary>
        /// Reply buffer overwritten by every read. The retry loops compare its bytes 1 to 3 with
        /// the request to tell a matching reply from a stale one. GetPages copies it whole into a
        /// Page_N buffer, and ReadFWVersion decodes characters from it.
        /// </summary>
        private byte[] GetFeatureData = new byte[HID_PACKET_SIZE];
        /// <summary>
        /// Effect number taken from byte 5 of the 0x52 0x28 reply in GetStyle. Its values match
        /// LED_Style, and GetLEDData and GetRGBColor switch on it.
        /// </summary>
        public byte CurrentStyle;
        /// <summary>
        /// Settings last read from the device by GetLEDData and GetRGBColor. The Set* methods never
        /// update these fields, so after a change they match the device only once GetStyle runs
        /// again. The red default (0xFF, 0, 0) is the same colour GetLEDData sets for Customize. A
        /// field the current effect has no byte for keeps whatever an earlier effect left in it.
        /// </summary>
        public byte CurrentR = 0xFF;
        public byte CurrentG = 0x00;
        public byte CurrentB = 0x00;
        public byte CurrentDirection = 0x00;
        public byte CurrentSpeed = 0x00;
        public byte CurrentFadeOutSpeed = 0x00;
        public byte CurrentBrightness = 0x00;
        /// <summary>
        /// Byte 5 of the 0x52 0x92 reply, or page 2 byte 0x25 for Wave. SetRGBColor and SetWave
        /// write 0x00 when RGB colour is turned on and 0x01 when it is off, so 0x00 read back here
        /// means on.
        /// </summary>
        public byte CurrentRGBColor = 0x00;
        /// <summary>
        /// Filled by ReadFWVersion in the form "X.YY.ZZ". OldVersion keeps only the last two
        /// characters. Both are static, so every instance sees the last version read by any
        /// instance.
        /// </summary>
        public static string Version = "";
        public static string OldVersion = "";
        /// <summary>
        /// Copies of the 13 device settings pages. Each holds a full 65-byte reply, header bytes
        /// included. Because they are static, all instances read and patch the same buffers. Page 0
        /// holds the CustomOverLap brightness, pages 1 to 5 the settings of the other effects, and
        /// pages 6 to 12 the per-key custom colours.
        /// </summary>
        public static byte[] Page_0 = new byte[HID_PACKET_SIZE];
        public static byte[] Page_1 = new byte[HID_PACKET_SIZE];
        public static byte[] Page_2 = new byte[HID_PACKET_SIZE];
        public static byte[] Page_3 = new byte[HID_PACKET_SIZE];
        public static byte[] Page_4 = new byte[HID_PACKET_SIZE];
        public static byte[] Page_5 = new byte[HID_PACKET_SIZE];
        public static byte[] Page_6 = new byte[HID_PACKET_SIZE];
        public static byte[] Page_7 = new byte[HID_PACKET_SIZE];
        public static byte[] Page_8 = new byte[HID_PACKET_SIZE];
        public static byte[] Page_9 = new byte[HID_PACKET_SIZE];
        public static byte[] Page_10 = new byte[HID_PACKET_SIZE];
        public static byte[] Page_11 = new byte[HID_PACKET_SIZE];
        public static byte[] Page_12 = new byte[HID_PACKET_SIZE];
        /// <summary>
        /// Custom key colours collected from pages 6 to 12: 7 pages of 60 payload bytes each (page
        /// bytes 5 to 64), giving 420 bytes. A key's red, green and blue sit at the offset in
        /// column 1 of the layout tables, which is also its GK50_LEDKeyIndex value, plus 0, 1 and
        /// 2.
        /// </summary>
        public static byte[] Page_Customize = new byte[7 * 60];
        /// <summary>
        /// One WPF Path list and two counters per layout (US, EU, JP). They are static like the
        /// page buffers, so all instances share them.
        /// </summary>
        public static List<Path> GK50_RadioButtonList_US = new List<Path>();
        public static int GK50LP_US_Number = 0;
        public static int GK50LP_US_Number_Checked = 0;
        public static List<Path> GK50_RadioButtonList_EU = new List<Path>();
        public static int GK50LP_EU_Number = 0;
        public static int GK50LP_EU_Number_Checked = 0;
        public static List<Path> GK50_RadioButtonList_JP = new List<Path>();
        public static int GK50LP_JP_Number = 0;
        public static int GK50LP_JP_Number_Checked = 0;
        /// <summary>
        /// Key layout chosen by GetLanguage from the product version. KR has no table of its own:
        /// GetCustomize and SetCustomize use the US table for it, and Error makes both skip the
        /// table step.
        /// </summary>
        public enum EnumLanguage
        {
            Error = 0, // Error
            US = 1, // US101, 104
            EU = 2, // 102
            JP = 3, // 109, 109A, 106
            KR = 4, // 109, 109A, 106
        }

        /// <summary>
        /// Static, so the last layout detected is shared by all instances. It stays Error until a
        /// recognised version is seen. A later unrecognised version leaves the earlier value in
        /// place instead of resetting it.
        /// </summary>
        public static EnumLanguage Language = EnumLanguage.Error;
        /// <summary>
        /// Reads the open device's HID attributes and chooses the layout from the product version,
        /// formatted by ToString("X") as upper-case hex without leading zeros. For example, version
        /// 0x0120 becomes "120" and selects EU, while 0x0150 matches no case and changes nothing.
        /// The case labels must be written in that unpadded upper-case form. Init calls this right
        /// after a successful open.
        /// </summary>
        public void GetLanguage()
        {
            ushort vendorID = 0;
            ushort productID = 0;
            ushort productVersion = 0;
            PelravelHid.HID_Basic.GetAttributes(device, ref vendorID, ref productID, ref productVersion);
            switch (productVersion.ToString("X"))
            {
                case "110":
                    Language = EnumLanguage.US; break;
                case "120":
                    Language = EnumLanguage.EU; break;
                case "130":
                    Language = EnumLanguage.JP; break;
                case "140":
                    Language = EnumLanguage.KR; break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Offset of each key's red byte in Page_Customize; green and blue follow at +1 and +2. The
        /// values step by 3 but skip some slots, such as 18, 108 and 240, that no member names. The
        /// trailing comments number the keys in declaration order. The CLK_CODE members are extra
        /// keys used only in the EU or JP tables.
        /// </summary>
        public enum GK50_LEDKeyIndex
        {
            CLK_ESC = 0, // 0
            CLK_TILDE = 3, // 1
            CLK_TAB = 6, // 2
            CLK_CAP = 9, // 3
            CLK_L_SHIFT = 12, // 4
            CLK_L_CTRL = 15, // 5
            CLK_1 = 21, // 6
            CLK_Q = 24, // 7
            CLK_A = 27, // 8
            CLK_L_WIN = 33, // 9
            CLK_F1 = 36, // 10
            CLK_2 = 39, // 11
            CLK_W = 42, // 12
            CLK_S = 45, // 13
            CLK_Z = 48, // 14
            CLK_L_ALT = 51, // 15
            CLK_F2 = 54, // 16
            CLK_3 = 57, // 17
            CLK_E = 60, // 18
            CLK_D = 63, // 19
            CLK_X = 66, // 20
            CLK_F3 = 72, // 21
            CLK_4 = 75, // 22
            CLK_R = 78, // 23
            CLK_F = 81, // 24
            CLK_C = 84, // 25
            CLK_F4 = 90, // 26
            CLK_5 = 93, // 27
            CLK_T = 96, // 28
            CLK_G = 99, // 29
            CLK_V = 102, // 30
            CLK_6 = 111, // 31
            CLK_Y = 114, // 32
            CLK_H = 117, // 33
            CLK_B = 120, // 34
            CLK_SPACE = 123, // 35
            CLK_F5 = 126, // 36
            CLK_7 = 129, // 37
            CLK_U = 132, // 38
            CLK_J = 135, // 39
            CLK_N = 138, // 40
            CLK_F6 = 144, // 41
            CLK_8 = 147, // 42
            CLK_I = 150, // 43
            CLK_K = 153, // 44
            CLK_M = 156, // 45
            CLK_F7 = 162, // 46
            CLK_9 = 165, // 47
            CLK_O = 168, // 48
            CLK_L = 171, // 49
            CLK_COMMA = 174, // 50
            CLK_F8 = 180, // 51
            CLK_0 = 183, // 52
            CLK_P = 186, // 53
            CLK_SEMICOLON = 189, // 54
            CLK_DOT = 192, // 55
            CLK_R_ALT = 195, // 56
            CLK_F9 = 198, // 57
            CLK_NEG = 201, // 58
            CLK_L_BRACKETS = 204, // 59
            CLK_APOSTROPHE = 207, // 60
            CLK_SLASH = 210, // 61
            CLK_F10 = 216, // 62
            CLK_EQUATION = 219, // 63
            CLK_R_BRACKETS = 222, // 64
            CLK_R_WIN = 231, // 65
            CLK_F11 = 234, // 66
            CLK_R_SHIFT = 246, // 67
            CLK_FN0 = 249, // 68
            CLK_F12 = 252, // 69
            CLK_BACKSPACE = 255, // 70
            CLK_BACKSLASH = 258, // 71
            CLK_ENTER = 261, // 72
            CLK_R_CTRL = 267, // 73
            CLK_PRINT = 270, // 74
            CLK_INSERT = 273, // 75
            CLK_DEL = 276, // 76
            CLK_L_ARROW = 285, // 77
            CLK_SCROLL = 288, // 78
            CLK_HOME = 291, // 79
            CLK_END = 294, // 80
            CLK_UP_ARROW = 300, // 81
            CLK_DN_ARROW = 303, // 82
            CLK_PAUSE = 306, // 83
            CLK_PGUP = 309, // 84
            CLK_PGDN = 312, // 85
            CLK_R_ARROW = 321, // 86
            CLK_L_NUM = 324, // 87
            CLK_NUM_LOCK = 327, // 88
            CLK_NUM_7 = 330, // 89
            CLK_NUM_4 = 333, // 90
            CLK_NUM_1 = 336, // 91
            CLK_NUM_0 = 339, // 92
            CLK_L_CAP = 342, // 93
            CLK_NUM_DIV = 345, // 94
            CLK_NUM_8 = 348, // 95
            CLK_NUM_5 = 351, // 96
            CLK_NUM_2 = 354, // 97
            CLK_L_SCR = 360, // 98
            CLK_NUM_STAR = 363, // 99
            CLK_NUM_9 = 366, // 100
            CLK_NUM_6 = 369, // 101
            CLK_NUM_3 = 372, // 102
            CLK_NUM_DOT = 375, // 103
            CLK_NUM_NEG = 381, // 104
            CLK_NUM_PLUS = 384, // 105
            CLK_NUM_ENTER = 393, // 106
            CLK_CODE42 = 225,
            CLK_CODE45 = 30,
            CLK_CODE14 = 237,
            CLK_CODE56 = 228,
            CLK_CODE131 = 69,
            CLK_CODE132 = 177,
            CLK_CODE133 = 213,
        }
        /// <summary>
        /// US-layout LED table with 104 rows, used for both US and KR. GetCustomize and
        /// SetCustomize loop over exactly 104 rows, so adding or removing a row needs those bounds
        /// changed too. Column 1 is the key's Page_Customize offset, equal to its GK50_LEDKeyIndex
        /// value. Columns 2 to 4 hold the colour that GetCustomize fills and SetCustomize sends;
        /// columns 0 and 5 are not touched by this class. Example: CLK_W has offset 42, so its
        /// colour is Page_Customize[42..44], taken from Page_6 bytes 47 to 49.
        /// </summary>
        public static uint[,] GK50LP_US = new uint[,]
        {
                // LED, X-AXIS, R, G, B, Brightness
                { 0, 0, 0, 0, 0, 0 },   // CLK_ESC
                { 0, 36, 0, 0, 0, 0 },  // CLK_F1
                { 0, 54, 0, 0, 0, 0 },  // CLK_F2
                { 0, 72, 0, 0, 0, 0 },  // CLK_F3
                { 0, 90, 0, 0, 0, 0 },  // CLK_F4
                { 0, 126, 0, 0, 0, 0 }, // CLK_F5
                { 0, 144, 0, 0, 0, 0 }, // CLK_F6
                { 0, 162, 0, 0, 0, 0 }, // CLK_F7
                { 0, 180, 0, 0, 0, 0 }, // CLK_F8
                { 0, 198, 0, 0, 0, 0 }, // CLK_F9
                { 0, 216, 0, 0, 0, 0 }, // CLK_F10
                { 0, 234, 0, 0, 0, 0 }, // CLK_F11
                { 0, 252, 0, 0, 0, 0 }, // CLK_F12
                { 0, 270, 0, 0, 0, 0 }, // CLK_PRINT
                { 0, 288, 0, 0, 0, 0 }, // CLK_SCROLL
                { 0, 306, 0, 0, 0, 0 }, // CLK_PAUSE
                { 0, 273, 0, 0, 0, 0 }, // CLK_INSERT
                { 0, 291, 0, 0, 0, 0 }, // CLK_HOME
                { 0, 309, 0, 0, 0, 0 }, // CLK_PGUP
                { 0, 276, 0, 0, 0, 0 }, // CLK_DEL
                { 0, 294, 0, 0, 0, 0 }, // CLK_END
                { 0, 312, 0, 0, 0, 0 }, // CLK_PGDN
                { 0, 300, 0, 0, 0, 0 }, // CLK_UP_ARROW
                { 0, 285, 0, 0, 0, 0 }, // CLK_L_ARROW
                { 0, 303, 0, 0, 0, 0 }, // CLK_DN_ARROW
                { 0, 321, 0, 0, 0, 0 }, // CLK_R_ARROW
                { 0, 327, 0, 0, 0, 0 }, // CLK_NUM_LOCK
                { 0, 345, 0, 0, 0, 0 }, // CLK_NUM_DIV
                { 0, 363, 0, 0, 0, 0 }, // CLK_NUM_STAR
                { 0, 381, 0, 0, 0, 0 }, // CLK_NUM_NEG
                { 0, 330, 0, 0, 0, 0 }, // CLK_NUM_7
                { 0, 348, 0, 0, 0, 0 }, // CLK_NUM_8
                { 0, 366, 0, 0, 0, 0 }, // CLK_NUM_9
                { 0, 384, 0, 0, 0, 0 }, // CLK_NUM_PLUS
                { 0, 333, 0, 0, 0, 0 }, // CLK_NUM_4
                { 0, 351, 0, 0, 0, 0 }, // CLK_NUM_5
                { 0, 369, 0, 0, 0, 0 }, // CLK_NUM_6
                { 0, 336, 0, 0, 0, 0 }, // CLK_NUM_1
                { 0, 354, 0, 0, 0, 0 }, // CLK_NUM_2
                { 0, 372, 0, 0, 0, 0 }, // CLK_NUM_3
                { 0, 339, 0, 0, 0, 0 }, // CLK_NUM_0
                { 0, 375, 0, 0, 0, 0 }, // CLK_NUM_DOT
                { 0, 393, 0, 0, 0, 0 }, // CLK_NUM_ENTER
                { 0, 3, 0, 0, 0, 0 },   // CLK_TILDE
                { 0, 21, 0, 0, 0, 0 },  // CLK_1
                { 0, 39, 0, 0, 0, 0 },  // CLK_2
                { 0, 57, 0, 0, 0, 0 },  // CLK_3
                { 0, 75, 0, 0, 0, 0 },  // CLK_4
                { 0, 93, 0, 0, 0, 0 },  // CLK_5
                { 0, 111, 0, 0, 0, 0 }, // CLK_6
                { 0, 129, 0, 0, 0, 0 }, // CLK_7
                { 0, 147, 0, 0, 0, 0 }, // CLK_8
                { 0, 165, 0, 0, 0, 0 }, // CLK_9
                { 0, 183, 0, 0, 0, 0 }, // CLK_0
                { 0, 201, 0, 0, 0, 0 }, // CLK_NEG
                { 0, 219, 0, 0, 0, 0 }, // CLK_EQUATION
                { 0, 255, 0, 0, 0, 0 }, // CLK_BACKSPACE
                { 0, 6, 0, 0, 0, 0 },   // CLK_TAB
                { 0, 24, 0, 0, 0, 0 },  // CLK_Q
                { 0, 42, 0, 0, 0, 0 },  // CLK_W
                { 0, 60, 0, 0, 0, 0 },  // CLK_E
                { 0, 78, 0, 0, 0, 0 },  // CLK_R
                { 0, 96, 0, 0, 0, 0 },  // CLK_T
                { 0, 114, 0, 0, 0, 0 }, // CLK_Y
                { 0, 132, 0, 0, 0, 0 }, // CLK_U
                { 0, 150, 0, 0, 0, 0 }, // CLK_I
                { 0, 168, 0, 0, 0, 0 }, // CLK_O
                { 0, 186, 0, 0, 0, 0 }, // CLK_P
                { 0, 204, 0, 0, 0, 0 }, // CLK_L_BRACKETS
                { 0, 222, 0, 0, 0, 0 }, // CLK_R_BRACKETS
                { 0, 258, 0, 0, 0, 0 }, // CLK_BACKSLASH
                { 0, 9, 0, 0, 0, 0 },   // CLK_CAP
                { 0, 27, 0, 0, 0, 0 },  // CLK_A
                { 0, 45, 0, 0, 0, 0 },  // CLK_S
                { 0, 63, 0, 0, 0, 0 },  // CLK_D
                { 0, 81, 0, 0, 0, 0 },  // CLK_F
                { 0, 99, 0, 0, 0, 0 },  // CLK_G
                { 0, 117, 0, 0, 0, 0 }, // CLK_H
                { 0, 135, 0, 0, 0, 0 }, // CLK_J
                { 0, 153, 0, 0, 0, 0 }, // CLK_K
                { 0, 171, 0, 0, 0, 0 }, // CLK_L
                { 0, 189, 0, 0, 0, 0 }, // CLK_SEMICOLON
                { 0, 207, 0, 0, 0, 0 }, // CLK_APOSTROPHE
                { 0, 261, 0, 0, 0, 0 }, // CLK_ENTER
                { 0, 12, 0, 0, 0, 0 },  // CLK_L_SHIFT
                { 0, 48, 0, 0, 0, 0 },  // CLK_Z
                { 0, 66, 0, 0, 0, 0 },  // CLK_X
                { 0, 84, 0, 0, 0, 0 },  // CLK_C
                { 0, 102, 0, 0, 0, 0 }, // CLK_V
                { 0, 120, 0, 0, 0, 0 }, // CLK_B
                { 0, 138, 0, 0, 0, 0 }, // CLK_N
                { 0, 156, 0, 0, 0, 0 }, // CLK_M
                { 0, 174, 0, 0, 0, 0 }, // CLK_COMMA
                { 0, 192, 0, 0, 0, 0 }, // CLK_DOT
                { 0, 210, 0, 0, 0, 0 }, // CLK_SLASH
                { 0, 246, 0, 0, 0, 0 }, // CLK_R_SHIFT
                { 0, 15, 0, 0, 0, 0 },  // CLK_L_CTRL
                { 0, 33, 0, 0, 0, 0 },  // CLK_L_WIN
                { 0, 51, 0, 0, 0, 0 },  // CLK_L_ALT
                { 0, 123, 0, 0, 0, 0 }, // CLK_SPACE
                { 0, 195, 0, 0, 0, 0 }, // CLK_R_ALT
                { 0, 231, 0, 0, 0, 0 }, // CLK_R_WIN
                { 0, 267, 0, 0, 0, 0 }, // CLK_R_CTRL
                { 0, 249, 0, 0, 0, 0 }, // CLK_FN0
        };

        /// <summary>
        /// EU-layout table with 105 rows: the US rows without CLK_BACKSLASH, plus CLK_CODE45 at
        /// offset 30 and CLK_CODE42 at offset 225. The EU loops in GetCustomize and SetCustomize
        /// use 105 as their bound.
        /// </summary>
        public static uint[,] GK50LP_EU = new uint[,]
        {
                // LED, X-AXIS, R, G, B, Brightness
                { 0, 0, 0, 0, 0, 0 },   // CLK_ESC
                { 0, 36, 0, 0, 0, 0 },  // CLK_F1
                { 0, 54, 0, 0, 0, 0 },  // CLK_F2
                { 0, 72, 0, 0, 0, 0 },  // CLK_F3
                { 0, 90, 0, 0, 0, 0 },  // CLK_F4
                { 0, 126, 0, 0, 0, 0 }, // CLK_F5
                { 0, 144, 0, 0, 0, 0 }, // CLK_F6
                { 0, 162, 0, 0, 0, 0 }, // CLK_F7
                { 0, 180, 0, 0, 0, 0 }, // CLK_F8
                { 0, 198, 0, 0, 0, 0 }, // CLK_F9
                { 0, 216, 0, 0, 0, 0 }, // CLK_F10
                { 0, 234, 0, 0, 0, 0 }, // CLK_F11
                { 0, 252, 0, 0, 0, 0 }, // CLK_F12
                { 0, 270, 0, 0, 0, 0 }, // CLK_PRINT
                { 0, 288, 0, 0, 0, 0 }, // CLK_SCROLL
                { 0, 306, 0, 0, 0, 0 }, // CLK_PAUSE
                { 0, 273, 0, 0, 0, 0 }, // CLK_INSERT
                { 0, 291, 0, 0, 0, 0 }, // CLK_HOME
                { 0, 309, 0, 0, 0, 0 }, // CLK_PGUP
                { 0, 276, 0, 0, 0, 0 }, // CLK_DEL
                { 0, 294, 0, 0, 0, 0 }, // CLK_END
                { 0, 312, 0, 0, 0, 0 }, // CLK_PGDN
                { 0, 300, 0, 0, 0, 0 }, // CLK_UP_ARROW
                { 0, 285, 0, 0, 0, 0 }, // CLK_L_ARROW
                { 0, 303, 0, 0, 0, 0 }, // CLK_DN_ARROW
                { 0, 321, 0, 0, 0, 0 }, // CLK_R_ARROW
                { 0, 327, 0, 0, 0, 0 }, // CLK_NUM_LOCK
                { 0, 345, 0, 0, 0, 0 }, // CLK_NUM_DIV
                { 0, 363, 0, 0, 0, 0 }, // CLK_NUM_STAR
                { 0, 381, 0, 0, 0, 0 }, // CLK_NUM_NEG
                { 0, 330, 0, 0, 0, 0 }, // CLK_NUM_7
                { 0, 348, 0, 0, 0, 0 }, // CLK_NUM_8
                { 0, 366, 0, 0, 0, 0 }, // CLK_NUM_9
                { 0, 384, 0, 0, 0, 0 }, // CLK_NUM_PLUS
                { 0, 333, 0, 0, 0, 0 }, // CLK_NUM_4
                { 0, 351, 0, 0, 0, 0 }, // CLK_NUM_5
                { 0, 369, 0, 0, 0, 0 }, // CLK_NUM_6
                { 0, 336, 0, 0, 0, 0 }, // CLK_NUM_1
                { 0, 354, 0, 0, 0, 0 }, // CLK_NUM_2
                { 0, 372, 0, 0, 0, 0 }, // CLK_NUM_3
                { 0, 339, 0, 0, 0, 0 }, // CLK_NUM_0
                { 0, 375, 0, 0, 0, 0 }, // CLK_NUM_DOT
                { 0, 393, 0, 0, 0, 0 }, // CLK_NUM_ENTER
                { 0, 3, 0, 0, 0, 0 },   // CLK_TILDE
                { 0, 21, 0, 0, 0, 0 },  // CLK_1
                { 0, 39, 0, 0, 0, 0 },  // CLK_2
                { 0, 57, 0, 0, 0, 0 },  // CLK_3
                { 0, 75, 0, 0, 0, 0 },  // CLK_4
                { 0, 93, 0, 0, 0, 0 },  // CLK_5
                { 0, 111, 0, 0, 0, 0 }, // CLK_6
                { 0, 129, 0, 0, 0, 0 }, // CLK_7
                { 0, 147, 0, 0, 0, 0 }, // CLK_8
                { 0, 165, 0, 0, 0, 0 }, // CLK_9
                { 0, 183, 0, 0, 0, 0 }, // CLK_0
                { 0, 201, 0, 0, 0, 0 }, // CLK_NEG
                { 0, 219, 0, 0, 0, 0 }, // CLK_EQUATION
                { 0, 255, 0, 0, 0, 0 }, // CLK_BACKSPACE
                { 0, 6, 0, 0, 0, 0 },   // CLK_TAB
                { 0, 24, 0, 0, 0, 0 },  // CLK_Q
                { 0, 42, 0, 0, 0, 0 },  // CLK_W
                { 0, 60, 0, 0, 0, 0 },  // CLK_E
                { 0, 78, 0, 0, 0, 0 },  // CLK_R
                { 0, 96, 0, 0, 0, 0 },  // CLK_T
                { 0, 114, 0, 0, 0, 0 }, // CLK_Y
                { 0, 132, 0, 0, 0, 0 }, // CLK_U
                { 0, 150, 0, 0, 0, 0 }, // CLK_I
                { 0, 168, 0, 0, 0, 0 }, // CLK_O
                { 0, 186, 0, 0, 0, 0 }, // CLK_P
                { 0, 204, 0, 0, 0, 0 }, // CLK_L_BRACKETS
                { 0, 222, 0, 0, 0, 0 }, // CLK_R_BRACKETS
                { 0, 9, 0, 0, 0, 0 },   // CLK_CAP
                { 0, 27, 0, 0, 0, 0 },  // CLK_A
                { 0, 45, 0, 0, 0, 0 },  // CLK_S
                { 0, 63, 0, 0, 0, 0 },  // CLK_D
                { 0, 81, 0, 0, 0, 0 },  // CLK_F
                { 0, 99, 0, 0, 0, 0 },  // CLK_G
                { 0, 117, 0, 0, 0, 0 }, // CLK_H
                { 0, 135, 0, 0, 0, 0 }, // CLK_J
                { 0, 153, 0, 0, 0, 0 }, // CLK_K
                { 0, 171, 0, 0, 0, 0 }, // CLK_L
                { 0, 189, 0, 0, 0, 0 }, // CLK_SEMICOLON
                { 0, 207, 0, 0, 0, 0 }, // CLK_APOSTROPHE
                { 0, 261, 0, 0, 0, 0 }, // CLK_ENTER
                { 0, 12, 0, 0, 0, 0 },  // CLK_L_SHIFT
                { 0, 48, 0, 0, 0, 0 },  // CLK_Z
                { 0, 66, 0, 0, 0, 0 },  // CLK_X
                { 0, 84, 0, 0, 0, 0 },  // CLK_C
                { 0, 102, 0, 0, 0, 0 }, // CLK_V
                { 0, 120, 0, 0, 0, 0 }, // CLK_B
                { 0, 138, 0, 0, 0, 0 }, // CLK_N
                { 0, 156, 0, 0, 0, 0 }, // CLK_M
                { 0, 174, 0, 0, 0, 0 }, // CLK_COMMA
                { 0, 192, 0, 0, 0, 0 }, // CLK_DOT
                { 0, 210, 0, 0, 0, 0 }, // CLK_SLASH
                { 0, 246, 0, 0, 0, 0 }, // CLK_R_SHIFT
                { 0, 15, 0, 0, 0, 0 },  // CLK_L_CTRL
                { 0, 33, 0, 0, 0, 0 },  // CLK_L_WIN
                { 0, 51, 0, 0, 0, 0 },  // CLK_L_ALT
                { 0, 123, 0, 0, 0, 0 }, // CLK_SPACE
                { 0, 195, 0, 0, 0, 0 }, // CLK_R_ALT
                { 0, 231, 0, 0, 0, 0 }, // CLK_R_WIN
                { 0, 267, 0, 0, 0, 0 }, // CLK_R_CTRL
                { 0, 249, 0, 0, 0, 0 }, // CLK_FN0
                { 0, 30, 0, 0, 0, 0 },  // CLK_CODE45
                { 0, 225, 0, 0, 0, 0 }, // CLK_CODE42
        };

        /// <summary>
        /// JP-layout table with 108 rows: the US rows without CLK_BACKSLASH and CLK_R_WIN, plus
        /// CLK_CODE133, CLK_CODE14, CLK_CODE42, CLK_CODE56, CLK_CODE131 and CLK_CODE132, with
        /// CLK_R_ALT moved to the end. Row order does not change where colours land, because each
        /// row carries its own offset.
        /// </summary>
        public static uint[,] GK50LP_JP = new uint[,]
        {
                // LED, X-AXIS, R, G, B, Brightness
                { 0, 0, 0, 0, 0, 0 },   // CLK_ESC
                { 0, 36, 0, 0, 0, 0 },  // CLK_F1
                { 0, 54, 0, 0, 0, 0 },  // CLK_F2
                { 0, 72, 0, 0, 0, 0 },  // CLK_F3
                { 0, 90, 0, 0, 0, 0 },  // CLK_F4
                { 0, 126, 0, 0, 0, 0 }, // CLK_F5
                { 0, 144, 0, 0, 0, 0 }, // CLK_F6
                { 0, 162, 0, 0, 0, 0 }, // CLK_F7
                { 0, 180, 0, 0, 0, 0 }, // CLK_F8
                { 0, 198, 0, 0, 0, 0 }, // CLK_F9
                { 0, 216, 0, 0, 0, 0 }, // CLK_F10
                { 0, 234, 0, 0, 0, 0 }, // CLK_F11
                { 0, 252, 0, 0, 0, 0 }, // CLK_F12
                { 0, 270, 0, 0, 0, 0 }, // CLK_PRINT
                { 0, 288, 0, 0, 0, 0 }, // CLK_SCROLL
                { 0, 306, 0, 0, 0, 0 }, // CLK_PAUSE
                { 0, 273, 0, 0, 0, 0 }, // CLK_INSERT
                { 0, 291, 0, 0, 0, 0 }, // CLK_HOME
                { 0, 309, 0, 0, 0, 0 }, // CLK_PGUP
                { 0, 276, 0, 0, 0, 0 }, // CLK_DEL
                { 0, 294, 0, 0, 0, 0 }, // CLK_END
                { 0, 312, 0, 0, 0, 0 }, // CLK_PGDN
                { 0, 300, 0, 0, 0, 0 }, // CLK_UP_ARROW
                { 0, 285, 0, 0, 0, 0 }, // CLK_L_ARROW
                { 0, 303, 0, 0, 0, 0 }, // CLK_DN_ARROW
                { 0, 321, 0, 0, 0, 0 }, // CLK_R_ARROW
                { 0, 327, 0, 0, 0, 0 }, // CLK_NUM_LOCK
                { 0, 345, 0, 0, 0, 0 }, // CLK_NUM_DIV
                { 0, 363, 0, 0, 0, 0 }, // CLK_NUM_STAR
                { 0, 381, 0, 0, 0, 0 }, // CLK_NUM_NEG
                { 0, 330, 0, 0, 0, 0 }, // CLK_NUM_7
                { 0, 348, 0, 0, 0, 0 }, // CLK_NUM_8
                { 0, 366, 0, 0, 0, 0 }, // CLK_NUM_9
                { 0, 384, 0, 0, 0, 0 }, // CLK_NUM_PLUS
                { 0, 333, 0, 0, 0, 0 }, // CLK_NUM_4
                { 0, 351, 0, 0, 0, 0 }, // CLK_NUM_5
                { 0, 369, 0, 0, 0, 0 }, // CLK_NUM_6
                { 0, 336, 0, 0, 0, 0 }, // CLK_NUM_1
                { 0, 354, 0, 0, 0, 0 }, // CLK_NUM_2
                { 0, 372, 0, 0, 0, 0 }, // CLK_NUM_3
                { 0, 339, 0, 0, 0, 0 }, // CLK_NUM_0
                { 0, 375, 0, 0, 0, 0 }, // CLK_NUM_DOT
                { 0, 393, 0, 0, 0, 0 }, // CLK_NUM_ENTER
                { 0, 3, 0, 0, 0, 0 },   // CLK_TILDE
                { 0, 21, 0, 0, 0, 0 },  // CLK_1
                { 0, 39, 0, 0, 0, 0 },  // CLK_2
                { 0, 57, 0, 0, 0, 0 },  // CLK_3
                { 0, 75, 0, 0, 0, 0 },  // CLK_4
                { 0, 93, 0, 0, 0, 0 },  // CLK_5
                { 0, 111, 0, 0, 0, 0 }, // CLK_6
                { 0, 129, 0, 0, 0, 0 }, // CLK_7
                { 0, 147, 0, 0, 0, 0 }, // CLK_8
                { 0, 165, 0, 0, 0, 0 }, // CLK_9
                { 0, 183, 0, 0, 0, 0 }, // CLK_0
                { 0, 201, 0, 0, 0, 0 }, // CLK_NEG
                { 0, 219, 0, 0, 0, 0 }, // CLK_EQUATION
                { 0, 255, 0, 0, 0, 0 }, // CLK_BACKSPACE
                { 0, 6, 0, 0, 0, 0 },   // CLK_TAB
                { 0, 24, 0, 0, 0, 0 },  // CLK_Q
                { 0, 42, 0, 0, 0, 0 },  // CLK_W
                { 0, 60, 0, 0, 0, 0 },  // CLK_E
                { 0, 78, 0, 0, 0, 0 },  // CLK_R
                { 0, 96, 0, 0, 0, 0 },  // CLK_T
                { 0, 114, 0, 0, 0, 0 }, // CLK_Y
                { 0, 132, 0, 0, 0, 0 }, // CLK_U
                { 0, 150, 0, 0, 0, 0 }, // CLK_I
                { 0, 168, 0, 0, 0, 0 }, // CLK_O
                { 0, 186, 0, 0, 0, 0 }, // CLK_P
                { 0, 204, 0, 0, 0, 0 }, // CLK_L_BRACKETS
                { 0, 222, 0, 0, 0, 0 }, // CLK_R_BRACKETS
                { 0, 9, 0, 0, 0, 0 },   // CLK_CAP
                { 0, 27, 0, 0, 0, 0 },  // CLK_A
                { 0, 45, 0, 0, 0, 0 },  // CLK_S
                { 0, 63, 0, 0, 0, 0 },  // CLK_D
                { 0, 81, 0, 0, 0, 0 },  // CLK_F
                { 0, 99, 0, 0, 0, 0 },  // CLK_G
                { 0, 117, 0, 0, 0, 0 }, // CLK_H
                { 0, 135, 0, 0, 0, 0 }, // CLK_J
                { 0, 153, 0, 0, 0, 0 }, // CLK_K
                { 0, 171, 0, 0, 0, 0 }, // CLK_L
                { 0, 189, 0, 0, 0, 0 }, // CLK_SEMICOLON
                { 0, 207, 0, 0, 0, 0 }, // CLK_APOSTROPHE
                { 0, 261, 0, 0, 0, 0 }, // CLK_ENTER
                { 0, 12, 0, 0, 0, 0 },  // CLK_L_SHIFT
                { 0, 48, 0, 0, 0, 0 },  // CLK_Z
                { 0, 66, 0, 0, 0, 0 },  // CLK_X
                { 0, 84, 0, 0, 0, 0 },  // CLK_C
                { 0, 102, 0, 0, 0, 0 }, // CLK_V
                { 0, 120, 0, 0, 0, 0 }, // CLK_B
                { 0, 138, 0, 0, 0, 0 }, // CLK_N
                { 0, 156, 0, 0, 0, 0 }, // CLK_M
                { 0, 174, 0, 0, 0, 0 }, // CLK_COMMA
                { 0, 192, 0, 0, 0, 0 }, // CLK_DOT
                { 0, 210, 0, 0, 0, 0 }, // CLK_SLASH
                { 0, 246, 0, 0, 0, 0 }, // CLK_R_SHIFT
                { 0, 15, 0, 0, 0, 0 },  // CLK_L_CTRL
                { 0, 33, 0, 0, 0, 0 },  // CLK_L_WIN
                { 0, 51, 0, 0, 0, 0 },  // CLK_L_ALT
                { 0, 123, 0, 0, 0, 0 }, // CLK_SPACE
                { 0, 213, 0, 0, 0, 0 }, // CLK_CODE133
                { 0, 267, 0, 0, 0, 0 }, // CLK_R_CTRL
                { 0, 249, 0, 0, 0, 0 }, // CLK_FN0
                { 0, 237, 0, 0, 0, 0 }, // CLK_CODE14
                { 0, 225, 0, 0, 0, 0 }, // CLK_CODE42
                { 0, 228, 0, 0, 0, 0 }, // CLK_CODE56
                { 0, 69, 0, 0, 0, 0 },  // CLK_CODE131
                { 0, 177, 0, 0, 0, 0 }, // CLK_CODE132
                { 0, 195, 0, 0, 0, 0 }, // CLK_R_ALT
        };

        /// <summary>
        /// Key-code table. Column 1 of each row holds a GK50_KeyIndex value, starting with 41
        /// (CLK_Escape), then 58 to 69 (CLK_F1 to CLK_F12). Every other column is zero. Unlike the
        /// uint LED tables above, it is a byte array.
        /// </summary>
        public static byte[,] GK50_US = new byte[,]
        {
                { 0, 41, 0, 0, 0, 0 },
                { 0, 58, 0, 0, 0, 0 },
                { 0, 59, 0, 0, 0, 0 },
                { 0, 60, 0, 0, 0, 0 },
                { 0, 61, 0, 0, 0, 0 },
                { 0, 62, 0, 0, 0, 0 },
                { 0, 63, 0, 0, 0, 0 },
                { 0, 64, 0, 0, 0, 0 },
                { 0, 65, 0, 0, 0, 0 },
                { 0, 66, 0, 0, 0, 0 },
                { 0, 67, 0, 0, 0, 0 },
                { 0, 68, 0, 0, 0, 0 },
                { 0, 69, 0, 0, 0, 0 },
                { 0, 70, 0, 0, 0, 0 },
                { 0, 71, 0, 0, 0, 0 },
                { 0, 72, 0, 0, 0, 0 },
                { 0, 53, 0, 0, 0, 0 },
                { 0, 30, 0, 0, 0, 0 },
                { 0, 31, 0, 0, 0, 0 },
                { 0, 32, 0, 0, 0, 0 },
                { 0, 33, 0, 0, 0, 0 },
                { 0, 34, 0, 0, 0, 0 },
                { 0, 35, 0, 0, 0, 0 },
                { 0, 36, 0, 0, 0, 0 },
                { 0, 37, 0, 0, 0, 0 },
                { 0, 38, 0, 0, 0, 0 },
                { 0, 39, 0, 0, 0, 0 },
                { 0, 45, 0, 0, 0, 0 },
                { 0, 46, 0, 0, 0, 0 },
                { 0, 42, 0, 0, 0, 0 },
                { 0, 73, 0, 0, 0, 0 },
                { 0, 74, 0, 0, 0, 0 },
                { 0, 75, 0, 0, 0, 0 },
                { 0, 43, 0, 0, 0, 0 },
                { 0, 20, 0, 0, 0, 0 },
                { 0, 26, 0, 0, 0, 0 },
                { 0, 8, 0, 0, 0, 0 },
                { 0, 21, 0, 0, 0, 0 },
                { 0, 23, 0, 0, 0, 0 },
                { 0, 28, 0, 0, 0, 0 },
                { 0, 24, 0, 0, 0, 0 },
                { 0, 12, 0, 0, 0, 0 },
                { 0, 18, 0, 0, 0, 0 },
                { 0, 19, 0, 0, 0, 0 },
                { 0, 47, 0, 0, 0, 0 },
                { 0, 48, 0, 0, 0, 0 },
                { 0, 49, 0, 0, 0, 0 },
                { 0, 76, 0, 0, 0, 0 },
                { 0, 77, 0, 0, 0, 0 },
                { 0, 78, 0, 0, 0, 0 },
                { 0, 57, 0, 0, 0, 0 },
                { 0, 4, 0, 0, 0, 0 },
                { 0, 22, 0, 0, 0, 0 },
                { 0, 7, 0, 0, 0, 0 },
                { 0, 9, 0, 0, 0, 0 },
                { 0, 10, 0, 0, 0, 0 },
                { 0, 11, 0, 0, 0, 0 },
                { 0, 13, 0, 0, 0, 0 },
                { 0, 14, 0, 0, 0, 0 },
                { 0, 15, 0, 0, 0, 0 },
                { 0, 51, 0, 0, 0, 0 },
                { 0, 52, 0, 0, 0, 0 },
                { 0, 225, 0, 0, 0, 0 },
                { 0, 29, 0, 0, 0, 0 },
                { 0, 27, 0, 0, 0, 0 },
                { 0, 6, 0, 0, 0, 0 },
                { 0, 25, 0, 0, 0, 0 },
                { 0, 5, 0, 0, 0, 0 },
                { 0, 17, 0, 0, 0, 0 },
                { 0, 16, 0, 0, 0, 0 },
                { 0, 54, 0, 0, 0, 0 },
                { 0, 55, 0, 0, 0, 0 },
                { 0, 56, 0, 0, 0, 0 },
                { 0, 229, 0, 0, 0, 0 },
                { 0, 82, 0, 0, 0, 0 },
                { 0, 224, 0, 0, 0, 0 },
                { 0, 227, 0, 0, 0, 0 },
                { 0, 226, 0, 0, 0, 0 },
                { 0, 44, 0, 0, 0, 0 },
                { 0, 230, 0, 0, 0, 0 },
                { 0, 228, 0, 0, 0, 0 },
                { 0, 80, 0, 0, 0, 0 },
                { 0, 81, 0, 0, 0, 0 },
                { 0, 79, 0, 0, 0, 0 },
                { 0, 83, 0, 0, 0, 0 },
                { 0, 84, 0, 0, 0, 0 },
                { 0, 85, 0, 0, 0, 0 },
                { 0, 86, 0, 0, 0, 0 },
                { 0, 95, 0, 0, 0, 0 },
                { 0, 96, 0, 0, 0, 0 },
                { 0, 97, 0, 0, 0, 0 },
                { 0, 87, 0, 0, 0, 0 },
                { 0, 92, 0, 0, 0, 0 },
                { 0, 93, 0, 0, 0, 0 },
                { 0, 94, 0, 0, 0, 0 },
                { 0, 89, 0, 0, 0, 0 },
                { 0, 90, 0, 0, 0, 0 },
                { 0, 91, 0, 0, 0, 0 },
                { 0, 88, 0, 0, 0, 0 },
                { 0, 98, 0, 0, 0, 0 },
                { 0, 99, 0, 0, 0, 0 },
                { 0, 40, 0, 0, 0, 0 },
                { 0, 231, 0, 0, 0, 0 },
        };


        /// <summary>
        /// Keyboard key codes, numbered as in the USB HID keyboard usage table that the per-member
        /// comments name. GK50_US stores the same numbers in its column 1.
        /// </summary>
        public enum GK50_KeyIndex
        {
            // Keyboard Escape
            CLK_Escape = 41,
            // Keyboard F1
            CLK_F1 = 58,
            // Keyboard F2
            CLK_F2 = 59,
            // Keyboard F3
            CLK_F3 = 60,
            // Keyboard F4
            CLK_F4 = 61,
            // Keyboard F5
            CLK_F5 = 62,
            // Keyboard F6
            CLK_F6 = 63,
            // Keyboard F7
            CLK_F7 = 64,
            // Keyboard F8
            CLK_F8 = 65,
            // Keyboard F9
            CLK_F9 = 66,
            // Keyboard F10
            CLK_F10 = 67,
            // Keyboard F11
            CLK_F11 = 68,
            // Keyboard F12
            CLK_F12 = 69,
            // Keyboard Grave Accent and Tilde
            CLK_GraveAccentAndTilde = 53,
            // Keyboard 1 and !
            CLK_1 = 30,
            // Keyboard 2 and @
            CLK_2 = 31,
            // Keyboard 3 and #
            CLK_3 = 32,
            // Keyboard 4 and $
            CLK_4 = 33,
            // Keyboard 5 and %
            CLK_5 = 34,
            // Keyboard 6 and ^
            CLK_6 = 35,
            // Keyboard 7 and &
            CLK_7 = 36,
            // Keyboard 8 and *
            CLK_8 = 37,
            // Keyboard 9 and (
            CLK_9 = 38,
            // Keyboard 0 and )
            CLK_0 = 39,
            // Keyboard - and _
            CLK_MinusAndUnderscore = 45,
            // Keyboard = and +
            CLK_EqualsAndPlus = 46,
            // Keyboard Backspace
            CLK_Backspace = 42,
            // Keyboard Tab
            CLK_Tab = 43,
            // Keyboard CapsLock
            CLK_CapsLock = 57,
            // Keyboard Left Shift
            CLK_LeftShift = 225,
            // Keyboard Left Control
            CLK_LeftCtrl = 224,
            // Keyboard Left GUI
            CLK_LeftGui = 227,
            // Keyboard Left Alt
            CLK_LeftAlt = 226,
            // Keyboard Enter
            CLK_Enter = 40,
            // Keyboard Right Shift
            CLK_RightShift = 229,
            // Keyboard Right Control
            CLK_RightCtrl = 228,
            // Keyboard Right Alt
            CLK_RightAlt = 230,
            // Keyboard Space
            CLK_Space = 44,
            // Keyboard PrintScreen
            CLK_PrintScreen = 70,
            // Keyboard Scroll Lock
            CLK_ScrollLock = 71,
            // Keyboard Pause
            CLK_PauseBreak = 72,
            // Keyboard Insert
            CLK_Insert = 73,
            // Keyboard Home
            CLK_Home = 74,
            // Keyboard Page Up
            CLK_PageUp = 75,
            // Keyboard Delete Forward
            CLK_Delete = 76,
            // Keyboard End
            CLK_End = 77,
            // Keyboard Page Down
            CLK_PageDown = 78,
            // Keyboard Up Arrow
            CLK_UpArrow = 82,
            // Keyboard Down Arrow
            CLK_DownArrow = 81,
            // Keyboard Left Arrow
            CLK_LeftArrow = 80,
            // Keyboard Right Arrow
            CLK_RightArrow = 79,
            // Keyboard a and A
            CLK_A = 4,
            // Keyboard b and B
            CLK_B = 5,
            // Keyboard c and C
            CLK_C = 6,
            // Keyboard d and D
            CLK_D = 7,
            // Keyboard e and E
            CLK_E = 8,
            // Keyboard f and F
            CLK_F = 9,
            // Keyboard g and G
            CLK_G = 10,
            // Keyboard h and H
            CLK_H = 11,
            // Keyboard i and I
            CLK_I = 12,
            // Keyboard j and J
            CLK_J = 13,
            // Keyboard k and K
            CLK_K = 14,
            // Keyboard l and L
            CLK_L = 15,
            // Keyboard m and M
            CLK_M = 16,
            // Keyboard n and N
            CLK_N = 17,
            // Keyboard o and O
            CLK_O = 18,
            // Keyboard p and P
            CLK_P = 19,
            // Keyboard q and Q
            CLK_Q = 20,
            // Keyboard r and R
            CLK_R = 21,
            // Keyboard s and S
            CLK_S = 22,
            // Keyboard t and T
            CLK_T = 23,
            // Keyboard u and U
            CLK_U = 24,
            // Keyboard v and V
            CLK_V = 25,
            // Keyboard w and W
            CLK_W = 26,
            // Keyboard x and X
            CLK_X = 27,
            // Keyboard y and Y
            CLK_Y = 28,
            // Keyboard z and Z
            CLK_Z = 29,
            // Keyboard [ and { 
            CLK_BracketLeft = 47,
            // Keyboard ] and } 
            CLK_BracketRight = 48,
            // Keyboard ; and :
            CLK_SemicolonAndColon = 51,
            // Keyboard ' and "
            CLK_ApostropheAndDoubleQuote = 52,
            // Keyboard , and <  
            CLK_CommaAndLessThan = 54,
            // Keyboard . and >
            CLK_PeriodAndBiggerThan = 55,
            // Keyboard / and ?
            CLK_SlashAndQuestionMark = 56,
            // Keyboard \ and |
            CLK_Backslash = 49,
            // Keyboard Keypad Number Lock and Clear
            CLK_NumLock = 83,
            // Keypad 0 and Insert
            CLK_Keypad0 = 98,
            // Keypad 1 and End
            CLK_Keypad1 = 89,
            // Keypad 2 and Down Arrow
            CLK_Keypad2 = 90,
            // Keypad 3 and Page Down
            CLK_Keypad3 = 91,
            // Keypad 4 and Left Arrow
            CLK_Keypad4 = 92,
            // Keypad 5
            CLK_Keypad5 = 93,
            // Keypad 6 and Right Arrow
            CLK_Keypad6 = 94,
            // Keypad 7 and Home
            CLK_Keypad7 = 95,
            // Keypad 8 and Up Arrow
            CLK_Keypad8 = 96,
            // Keypad 9 and Page Up
            CLK_Keypad9 = 97,
            // Keyboard Keypad Enter
            CLK_KeypadEnter = 88,
            // Keyboard Keypad +
            CLK_KeypadPlus = 87,
            // Keyboard Keypad -
            CLK_KeypadMinus = 86,
            // Keyboard Keypad *
            CLK_KeypadAsterisk = 85,
            // Keyboard Keypad /
            CLK_KeypadSlash = 84,
            // Keyboard Keypad Decimal and Delete
            CLK_KeypadComma = 99,
            // Keyboard Right Windows
            CLK_RightGui = 231,
        }

        /// <summary>
        /// Effect numbers. SetStyle sends one at request byte 5, GetStyle reads one from reply byte
        /// 5, and GetLEDData and GetRGBColor switch on the same values.
        /// </summary>
        public enum LED_Style : byte
        {
            CustomOverLap = 0x00, // CustomOverLap
            Steady = 0x01, // Steady
            Breath = 0x02, // Breath
            Wave = 0x03, // Wave
            Radar = 0x04, // Radar
            RadarSwirl = 0x05, // Radar Swirl
            WhirlpoolFix = 0x06, // Whirlpool Fix
            Whirlpool = 0x07, // Whirlpool
            Horizon = 0x08, // Horizon
            Ripple = 0x09, // Ripple
            Reactive = 0x0A, // Reactive
            Customize = 0x0B, // Customize
            Off = 0x0C, // Off
        }

        /// <summary>
        /// Length of every request and reply: byte 0 plus 64 bytes, with the command header at
        /// bytes 1 and 2. The field initialisers above can use it before this declaration because
        /// it is a constant.
        /// </summary>
        private const int HID_PACKET_SIZE = 65;

        /// <summary>The product Init opens; the keyboards that share this protocol give theirs.</summary>
        protected virtual ushort ProductID => PID_GK50;

        // Class Constructor
        public Class_GK50ELITE()
        {
        }

        /// <summary>
        /// Opens the device by the fixed vendor ID and ProductID. On success it sets Language and
        /// returns true. On failure device stays IntPtr.Zero, Language keeps its earlier value, and
        /// false is returned.
        /// </summary>
        public bool Init()
        {
            device = PelravelHid.HID_Basic.openMyDevice_Read(VID_GK50, ProductID, 1, 0, 1);
            if (device != IntPtr.Zero)
            {
                GetLanguage();
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Closes the handle, clearing device and returning true only when the HID library reports
        /// 1. Any other result returns false and leaves the old handle in device.
        /// </summary>
        public bool CloseDevice()
        {
            if (PelravelHid.HID_Basic.CloseDevice(device) == 1)
            {
                device = IntPtr.Zero;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Sends 0x12 0x20 and waits for a reply that echoes both bytes, then decodes the version
        /// and closes the device. Because it ends with CloseDevice, Init must be called again
        /// before any other command.
        /// </summary>
        public void ReadFWVersion()
        {
            Array.Clear(SetFeatureData, 0, HID_PACKET_SIZE);
            SetFeatureData[0x01] = 0x12;
            SetFeatureData[0x02] = 0x20;
            PelravelHid.HID_Basic.WriteDeviceOutput(device, SetFeatureData, HID_PACKET_SIZE);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, HID_PACKET_SIZE);
            // Unlike GetPages, this loop has no retry counter and ends only on a matching echo. It
            // sleeps 10 ms after each new request rather than before it.
            while (GetFeatureData[0x01] != 0x12 || GetFeatureData[0x02] != 0x20)
            {
                Array.Clear(SetFeatureData, 0, HID_PACKET_SIZE);
                SetFeatureData[0x01] = 0x12;
                SetFeatureData[0x02] = 0x20;
                PelravelHid.HID_Basic.WriteDeviceOutput(device, SetFeatureData, HID_PACKET_SIZE);
                PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, HID_PACKET_SIZE);
                System.Threading.Thread.Sleep(10);
            }
            // Builds "X.YY.ZZ" from single bytes at offsets 11, 15, 17, 21 and 23, each turned
            // into one character by Convert.ToChar. Example: the characters '1', '0', '2', '0',
            // '5' give "1.02.05".
            Version = Convert.ToChar(GetFeatureData[11]).ToString() + "." +
                Convert.ToChar(GetFeatureData[15]).ToString() + Convert.ToChar(GetFeatureData[17]).ToString() + "." +
                Convert.ToChar(GetFeatureData[21]).ToString() + Convert.ToChar(GetFeatureData[23]).ToString();
            // Uses the same two bytes that form the last part of Version, so with the example
            // above OldVersion is "05".
            OldVersion = Convert.ToChar(GetFeatureData[21]).ToString() + Convert.ToChar(GetFeatureData[23]).ToString();
            CloseDevice();
        }

        /// <summary>
        /// Sends 0x41 with 0x80 in byte 2. DisableRemoteControl sends the same command with 0x00.
        /// The one reply read is not checked.
        /// </summary>
        public void EnableRemoteControl()
        {
            Array.Clear(SetFeatureData, 0, HID_PACKET_SIZE);
            SetFeatureData[0x01] = 0x41;
            SetFeatureData[0x02] = 0x80;
            PelravelHid.HID_Basic.WriteDeviceOutput(device, SetFeatureData, HID_PACKET_SIZE);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, HID_PACKET_SIZE);
        }

        /// <summary>
        /// Counterpart of EnableRemoteControl with byte 2 left at 0x00. As there, exactly one reply
        /// is read and not examined.
        /// </summary>
        public void DisableRemoteControl()
        {
            Array.Clear(SetFeatureData, 0, HID_PACKET_SIZE);
            SetFeatureData[0x01] = 0x41;
            SetFeatureData[0x02] = 0x00;
            PelravelHid.HID_Basic.WriteDeviceOutput(device, SetFeatureData, HID_PACKET_SIZE);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, HID_PACKET_SIZE);
        }

        /// <summary>
        /// Reads the active effect with 0x52 0x28, then loads its settings. The effect number comes
        /// back at reply byte 5, the same position SetStyle writes it to. One call can start two
        /// more request-and-retry cycles: the page read in GetLEDData and, for six effects, the
        /// flag query in GetRGBColor.
        /// </summary>
        public void GetStyle()
        {
            Array.Clear(SetFeatureData, 0, HID_PACKET_SIZE);
            SetFeatureData[0x01] = 0x52;
            SetFeatureData[0x02] = 0x28;
            PelravelHid.HID_Basic.WriteDeviceOutput(device, SetFeatureData, HID_PACKET_SIZE);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, HID_PACKET_SIZE);
            // Retries until bytes 1 and 2 echo 0x52 0x28, waiting 5 ms before each new request.
            // There is no retry counter.
            while (GetFeatureData[0x01] != 0x52 || GetFeatureData[0x02] != 0x28)
            {
                System.Threading.Thread.Sleep(5);
                Array.Clear(SetFeatureData, 0, HID_PACKET_SIZE);
                SetFeatureData[0x01] = 0x52;
                SetFeatureData[0x02] = 0x28;
                PelravelHid.HID_Basic.WriteDeviceOutput(device, SetFeatureData, HID_PACKET_SIZE);
                PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, HID_PACKET_SIZE);
            }
            CurrentStyle = GetFeatureData[0x05];
            // For Wave, GetLEDData has already set CurrentRGBColor from page 2 and GetRGBColor
            // then sends nothing. For Breath, Radar, Radar Swirl, Horizon, Ripple and Reactive,
            // the flag comes from GetRGBColor.
            GetLEDData(CurrentStyle);
            GetRGBColor(CurrentStyle);
        }

        /// <summary>
        /// Fetches the page that holds the given effect and copies its bytes into the Current*
        /// fields. Pages are shared: page 2 holds Breath, Wave and Radar; page 3 Radar Swirl and
        /// Whirlpool Fix; page 4 Whirlpool and Horizon; page 5 Ripple, Reactive and the Customize
        /// brightness. Off (0x0C) and unknown numbers fall to default and change nothing. These
        /// offsets must stay equal to those the Set* methods write.
        /// </summary>
        public void GetLEDData(byte Style)
        {
            switch (Style)
            {
                default:
                    break;
                case 0x00: // CustomOverLap
                    GetPages(0x00);
                    // CustomOverLap has only a brightness here. SetCustomOverLap also writes byte
                    // 0x28, but only 0x10 is read back.
                    CurrentBrightness = Page_0[0x10];
                    break;
                case 0x01: // Steady
                    GetPages(0x01);
                    CurrentR = Page_1[0x31];
                    CurrentG = Page_1[0x32];
                    CurrentB = Page_1[0x33];
                    CurrentBrightness = Page_1[0x34];
                    break;
                case 0x02: // Breath
                    GetPages(0x02);
                    CurrentR = Page_2[0x09];
                    CurrentG = Page_2[0x0A];
                    CurrentB = Page_2[0x0B];
                    CurrentBrightness = Page_2[0x0C];
                    CurrentSpeed = Page_2[0x0F];
                    break;
                case 0x03: // Wave
                    GetPages(0x02);
                    CurrentR = Page_2[0x21];
                    CurrentG = Page_2[0x22];
                    CurrentB = Page_2[0x23];
                    CurrentBrightness = Page_2[0x24];
                    // Wave keeps its RGB flag on the page at 0x25 instead of behind the 0x52 0x92
                    // query that GetRGBColor sends.
                    CurrentRGBColor = Page_2[0x25];
                    CurrentDirection = Page_2[0x26];
                    CurrentSpeed = Page_2[0x1D];
                    break;
                case 0x04: // Radar
                    GetPages(0x02);
                    CurrentR = Page_2[0x39];
                    CurrentG = Page_2[0x3A];
                    CurrentB = Page_2[0x3B];
                    CurrentBrightness = Page_2[0x3C];
                    CurrentDirection = Page_2[0x3E];
                    CurrentFadeOutSpeed = Page_2[0x3F];
                    CurrentSpeed = Page_2[0x35];
                    break;
                case 0x05: // Radar Swirl
                    GetPages(0x03);
                    CurrentR = Page_3[0x15];
                    CurrentG = Page_3[0x16];
                    CurrentB = Page_3[0x17];
                    CurrentBrightness = Page_3[0x18];
                    CurrentDirection = Page_3[0x1A];
                    CurrentFadeOutSpeed = Page_3[0x1B];
                    CurrentSpeed = Page_3[0x11];
                    break;
                // Whirlpool Fix and Whirlpool have no colour bytes, so CurrentR, CurrentG and
                // CurrentB keep the values of whichever effect set them last.
                case 0x06: // Whirlpool Fix
                    GetPages(0x03);
                    CurrentBrightness = Page_3[0x34];
                    CurrentDirection = Page_3[0x37];
                    CurrentSpeed = Page_3[0x2D];
                    break;
                case 0x07: // Whirlpool
                    GetPages(0x04);
                    CurrentBrightness = Page_4[0x14];
                    CurrentDirection = Page_4[0x17];
                    CurrentSpeed = Page_4[0x0D];
                    break;
                case 0x08: // Horizon
                    GetPages(0x04);
                    CurrentR = Page_4[0x2D];
                    CurrentG = Page_4[0x2E];
                    CurrentB = Page_4[0x2F];
                    CurrentBrightness = Page_4[0x30];
                    CurrentDirection = Page_4[0x32];
                    CurrentFadeOutSpeed = Page_4[0x33];
                    CurrentSpeed = Page_4[0x29];
                    break;
                case 0x09: // Ripple
                    GetPages(0x05);
                    CurrentR = Page_5[0x09];
                    CurrentG = Page_5[0x0A];
                    CurrentB = Page_5[0x0B];
                    CurrentBrightness = Page_5[0x0C];
                    CurrentDirection = Page_5[0x0E];
                    // SetRipple writes two fade-out bytes, 0x13 and 0x14; only 0x14 is read back
                    // into CurrentFadeOutSpeed.
                    CurrentFadeOutSpeed = Page_5[0x14];
                    CurrentSpeed = Page_5[0x05];
                    break;
                case 0x0A: // Reactive
                    GetPages(0x05);
                    CurrentR = Page_5[0x21];
                    CurrentG = Page_5[0x22];
                    CurrentB = Page_5[0x23];
                    CurrentBrightness = Page_5[0x24];
                    CurrentDirection = Page_5[0x2A];
                    CurrentSpeed = Page_5[0x1D];
                    break;
                // Customize colours are per key and are read by GetCustomize. This case reads only
                // the brightness at page 5 byte 0x3C and resets the single colour to red.
                case 0x0B: // Customize
                    GetPages(0x05);
                    CurrentBrightness = Page_5[0x3C];
                    CurrentR = 0xFF;
                    CurrentG = 0;
                    CurrentB = 0;
                    break;
            }
        }

        /// <summary>
        /// Reads one 65-byte settings page into the matching static Page_N buffer. The request
        /// carries command bytes 0x56 0x20 and the page number in byte 3. A reply counts only when
        /// it echoes all three bytes, which discards stale input reports left by earlier commands.
        /// After about 100 retries it gives up and stores the last reply. Page numbers above 12 are
        /// still requested, but nothing is stored.
        /// </summary>
        public void GetPages(byte PageNumber)
        {
            // Byte 3 carries the page number, so replies for different pages can be told apart by
            // the echo check below.
            Array.Clear(SetFeatureData, 0, HID_PACKET_SIZE);
            SetFeatureData[0x01] = 0x56;
            SetFeatureData[0x02] = 0x20;
            SetFeatureData[0x03] = PageNumber;
            PelravelHid.HID_Basic.WriteDeviceOutput(device, SetFeatureData, HID_PACKET_SIZE);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, HID_PACKET_SIZE);
            // This retries until the device echoes the request, giving up after about 100
            // retries. The 5 ms sleep comes before each new request to give the device time
            // between attempts.
            int CMDCount = 0;
            // CMDCount reaches 101 on the 101st retry and the loop breaks, so at most 102 requests
            // are sent. If no reply matched, the switch below still copies the last one.
            while (GetFeatureData[0x01] != 0x56 || GetFeatureData[0x02] != 0x20 || GetFeatureData[0x03] != PageNumber)
            {
                System.Threading.Thread.Sleep(5);
                Array.Clear(SetFeatureData, 0, HID_PACKET_SIZE);
                SetFeatureData[0x01] = 0x56;
                SetFeatureData[0x02] = 0x20;
                SetFeatureData[0x03] = PageNumber;
                PelravelHid.HID_Basic.WriteDeviceOutput(device, SetFeatureData, HID_PACKET_SIZE);
                PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, HID_PACKET_SIZE);
                CMDCount++;
                if (CMDCount > 100)
                    break;
            }

            // The whole 65-byte reply is kept, header included, so Page_N bytes 1 to 3 hold 0x56,
            // 0x20 and N. The Set* methods rely on this: they change only byte 2 to 0x21 and send
            // the page back, so the write request becomes 0x56 0x21 N followed by the page's own
            // data.
            switch (PageNumber)
            {
                default:
                    break;
                case 0:
                    for (int i = 0; i < HID_PACKET_SIZE; i++)
                    {
                        Page_0[i] = GetFeatureData[i];
                    }
                    break;
                case 1:
                    for (int i = 0; i < HID_PACKET_SIZE; i++)
                    {
                        Page_1[i] = GetFeatureData[i];
                    }
                    break;
                case 2:
                    for (int i = 0; i < HID_PACKET_SIZE; i++)
                    {
                        Page_2[i] = GetFeatureData[i];
                    }
                    break;
                case 3:
                    for (int i = 0; i < HID_PACKET_SIZE; i++)
                    {
                        Page_3[i] = GetFeatureData[i];
                    }
                    break;
                case 4:
                    for (int i = 0; i < HID_PACKET_SIZE; i++)
                    {
                        Page_4[i] = GetFeatureData[i];
                    }
                    break;
                case 5:
                    for (int i = 0; i < HID_PACKET_SIZE; i++)
                    {
                        Page_5[i] = GetFeatureData[i];
                    }
                    break;
                case 6:
                    for (int i = 0; i < HID_PACKET_SIZE; i++)
                    {
                        Page_6[i] = GetFeatureData[i];
                    }
                    break;
                case 7:
                    for (int i = 0; i < HID_PACKET_SIZE; i++)
                    {
                        Page_7[i] = GetFeatureData[i];
                    }
                    break;
                case 8:
                    for (int i = 0; i < HID_PACKET_SIZE; i++)
                    {
                        Page_8[i] = GetFeatureData[i];
                    }
                    break;
                case 9:
                    for (int i = 0; i < HID_PACKET_SIZE; i++)
                    {
                        Page_9[i] = GetFeatureData[i];
                    }
                    break;
                case 10:
                    for (int i = 0; i < HID_PACKET_SIZE; i++)
                    {
                        Page_10[i] = GetFeatureData[i];
                    }
                    break;
                case 11:
                    for (int i = 0; i < HID_PACKET_SIZE; i++)
                    {
                        Page_11[i] = GetFeatureData[i];
                    }
                    break;
                case 12:
                    for (int i = 0; i < HID_PACKET_SIZE; i++)
                    {
                        Page_12[i] = GetFeatureData[i];
                    }
                    break;
            }
        }

        /// <summary>
        /// Reads an effect's RGB flag with 0x52 0x92 and the effect number in byte 3, taking the
        /// flag from reply byte 5. Only the six listed effects are queried; for any other number
        /// nothing is sent and CurrentRGBColor keeps its value.
        /// </summary>
        public void GetRGBColor(byte Style)
        {
            switch (Style)
            {
                case 0x02: // Breath
                case 0x04: // Radar
                case 0x05: // Radar Swirl
                case 0x08: // Horizon
                case 0x09: // Ripple
                case 0x0A: // Reactive
                    Array.Clear(SetFeatureData, 0, HID_PACKET_SIZE);
                    SetFeatureData[0x01] = 0x52;
                    SetFeatureData[0x02] = 0x92;
                    SetFeatureData[0x03] = Style;
                    PelravelHid.HID_Basic.WriteDeviceOutput(device, SetFeatureData, HID_PACKET_SIZE);
                    PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, HID_PACKET_SIZE);
                    // The echo must match all three header bytes, including the effect number.
                    // This loop has no retry counter and sleeps 10 ms after each new request.
                    while (GetFeatureData[0x01] != 0x52 || GetFeatureData[0x02] != 0x92 || GetFeatureData[0x03] != Style)
                    {
                        Array.Clear(SetFeatureData, 0, HID_PACKET_SIZE);
                        SetFeatureData[0x01] = 0x52;
                        SetFeatureData[0x02] = 0x92;
                        SetFeatureData[0x03] = Style;
                        PelravelHid.HID_Basic.WriteDeviceOutput(device, SetFeatureData, HID_PACKET_SIZE);
                        PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, HID_PACKET_SIZE);
                        System.Threading.Thread.Sleep(10);
                    }
                    CurrentRGBColor = GetFeatureData[0x05];
                    break;
            }
        }

        /// <summary>
        /// Writes an effect's RGB flag with 0x51 0x92, the same sub-command GetRGBColor queries
        /// with 0x52. True leaves byte 5 at 0x00 from the clear; false sets it to 0x01. The one
        /// reply read is not checked. The effect setters call this before re-reading their page.
        /// </summary>
        public void SetRGBColor(byte Style, bool bRGBColor)
        {
            if (bRGBColor.Equals(true))
            {
                Array.Clear(SetFeatureData, 0, HID_PACKET_SIZE);
                SetFeatureData[0x01] = 0x51;
                SetFeatureData[0x02] = 0x92;
                SetFeatureData[0x03] = Style;
                PelravelHid.HID_Basic.WriteDeviceOutput(device, SetFeatureData, HID_PACKET_SIZE);
                PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, HID_PACKET_SIZE);
            }
            else
            {
                Array.Clear(SetFeatureData, 0, HID_PACKET_SIZE);
                SetFeatureData[0x01] = 0x51;
                SetFeatureData[0x02] = 0x92;
                SetFeatureData[0x03] = Style;
                SetFeatureData[0x05] = 0x01;
                PelravelHid.HID_Basic.WriteDeviceOutput(device, SetFeatureData, HID_PACKET_SIZE);
                PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, HID_PACKET_SIZE);
            }
        }

        /// <summary>
        /// Selects an effect by sending 0x51 0x28 with its number in byte 5, then saves. Every
        /// effect setter ends here, so each change is followed by exactly one Save.
        /// </summary>
        public void SetStyle(byte Style)
        {
            #region SetStyle
            Array.Clear(SetFeatureData, 0, HID_PACKET_SIZE);
            SetFeatureData[0x01] = 0x51;
            SetFeatureData[0x02] = 0x28;
            SetFeatureData[0x05] = Style;
            PelravelHid.HID_Basic.WriteDeviceOutput(device, SetFeatureData, HID_PACKET_SIZE);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, HID_PACKET_SIZE);
            #endregion
            #region Save
            // Save is sent right after the style write, without looking at that write's reply.
            Save();
            #endregion
        }

        /// <summary>
        /// Sends 0x50 0x55 and reads one reply. SetStyle calls it after every style change; it is
        /// also public for direct use.
        /// </summary>
        public void Save()
        {
            #region Save
            Array.Clear(SetFeatureData, 0, HID_PACKET_SIZE);
            SetFeatureData[0x01] = 0x50;
            SetFeatureData[0x02] = 0x55;
            PelravelHid.HID_Basic.WriteDeviceOutput(device, SetFeatureData, HID_PACKET_SIZE);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, HID_PACKET_SIZE);
            #endregion
        }

        /// <summary>
        /// Re-reads page 0, sets the brightness at 0x10 and 0x28, and writes the page back. Because
        /// the page is read fresh, its other bytes go back as the device reported them. The method
        /// then selects CustomOverLap and saves.
        /// </summary>
        public void SetCustomOverLap(byte Brightness)
        {
            GetPages(0x00);
            // Turns the stored 0x56 0x20 0 header into 0x56 0x21 0 for the write. The other
            // setters do the same on their own pages.
            Page_0[0x02] = 0x21;
            Page_0[0x10] = Brightness;
            Page_0[0x28] = Brightness;
            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_0, HID_PACKET_SIZE);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, HID_PACKET_SIZE);
            SetStyle(Convert.ToByte(LED_Style.CustomOverLap));
        }

        /// <summary>
        /// Same read-patch-write pattern on page 1, with R, G, B and brightness at 0x31 to 0x34,
        /// the offsets GetLEDData reads. For example, SetSteady(0xFF, 0, 0, b) sends page 1 with
        /// 0xFF, 0, 0, b at those bytes, then selects Steady and saves.
        /// </summary>
        public void SetSteady(byte R, byte G, byte B, byte Brightness)
        {
            GetPages(0x01);
            Page_1[0x02] = 0x21;
            Page_1[0x31] = R;
            Page_1[0x32] = G;
            Page_1[0x33] = B;
            Page_1[0x34] = Brightness;
            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_1, HID_PACKET_SIZE);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, HID_PACKET_SIZE);
            SetStyle(Convert.ToByte(LED_Style.Steady));
        }

        /// <summary>
        /// Sets the RGB flag first, then patches page 2. Page 2 also holds the Wave and Radar
        /// settings. Re-reading it just before the patch keeps those as the device has them,
        /// instead of whatever an earlier call left in the shared Page_2 buffer.
        /// </summary>
        public void SetBreath(byte R, byte G, byte B, byte Brightness, byte Speed, bool RGBColor)
        {
            SetRGBColor(Convert.ToByte(LED_Style.Breath), RGBColor);
            GetPages(0x02);
            Page_2[0x02] = 0x21;
            Page_2[0x09] = R;
            Page_2[0x0A] = G;
            Page_2[0x0B] = B;
            Page_2[0x0C] = Brightness;
            Page_2[0x0F] = Speed;
            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_2, HID_PACKET_SIZE);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, HID_PACKET_SIZE);
            SetStyle(Convert.ToByte(LED_Style.Breath));
        }

        /// <summary>
        /// Wave calls no SetRGBColor. Its flag goes into page 2 at 0x25: 0x00 for RGB on and 0x01
        /// for off, the same values SetRGBColor uses.
        /// </summary>
        public void SetWave(byte R, byte G, byte B, byte Brightness, byte Speed, byte Direction, bool RGBColor)
        {
            GetPages(0x02);
            Page_2[0x02] = 0x21;
            Page_2[0x21] = R;
            Page_2[0x22] = G;
            Page_2[0x23] = B;
            Page_2[0x24] = Brightness;
            if (RGBColor.Equals(true)) Page_2[0x25] = 0x00; else Page_2[0x25] = 0x01;
            Page_2[0x26] = Direction;
            Page_2[0x1D] = Speed;
            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_2, HID_PACKET_SIZE);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, HID_PACKET_SIZE);
            SetStyle(Convert.ToByte(LED_Style.Wave));
        }

        /// <summary>
        /// Radar uses page 2 bytes 0x35 to 0x3F, with speed at 0x35. It follows the same order as
        /// SetBreath: flag, fresh page read, patch, write, SetStyle.
        /// </summary>
        public void SetRadar(byte R, byte G, byte B, byte Brightness, byte Speed, byte Direction, byte FadeOutSpeed, bool RGBColor)
        {
            SetRGBColor(Convert.ToByte(LED_Style.Radar), RGBColor);
            GetPages(0x02);
            Page_2[0x02] = 0x21;
            Page_2[0x39] = R;
            Page_2[0x3A] = G;
            Page_2[0x3B] = B;
            Page_2[0x3C] = Brightness;
            Page_2[0x3E] = Direction;
            Page_2[0x3F] = FadeOutSpeed;
            Page_2[0x35] = Speed;
            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_2, HID_PACKET_SIZE);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, HID_PACKET_SIZE);
            SetStyle(Convert.ToByte(LED_Style.Radar));
        }

        /// <summary>
        /// Radar Swirl shares page 3 with Whirlpool Fix. Its bytes are 0x11 for speed and 0x15 to
        /// 0x1B for colour, brightness, direction and fade-out.
        /// </summary>
        public void SetRadarSwirl(byte R, byte G, byte B, byte Brightness, byte Speed, byte Direction, byte FadeOutSpeed, bool RGBColor)
        {
            SetRGBColor(Convert.ToByte(LED_Style.RadarSwirl), RGBColor);
            GetPages(0x03);
            Page_3[0x02] = 0x21;
            Page_3[0x15] = R;
            Page_3[0x16] = G;
            Page_3[0x17] = B;
            Page_3[0x18] = Brightness;
            Page_3[0x1A] = Direction;
            Page_3[0x1B] = FadeOutSpeed;
            Page_3[0x11] = Speed;
            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_3, HID_PACKET_SIZE);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, HID_PACKET_SIZE);
            SetStyle(Convert.ToByte(LED_Style.RadarSwirl));
        }
        
        /// <summary>
        /// No colour and no RGB flag, only brightness, direction and speed on page 3. Radar Swirl's
        /// bytes on the same page are sent back unchanged from the fresh read.
        /// </summary>
        public void SetWhirlpoolFix(byte Brightness, byte Speed, byte Direction)
        {
            GetPages(0x03);
            Page_3[0x02] = 0x21;
            Page_3[0x34] = Brightness;
            Page_3[0x37] = Direction;
            Page_3[0x2D] = Speed;
            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_3, HID_PACKET_SIZE);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, HID_PACKET_SIZE);
            SetStyle(Convert.ToByte(LED_Style.WhirlpoolFix));
        }

        /// <summary>
        /// Whirlpool is on page 4 at 0x0D, 0x14 and 0x17. Page 4 also holds Horizon, which the
        /// fresh read preserves.
        /// </summary>
        public void SetWhirlpool(byte Brightness, byte Speed, byte Direction)
        {
            GetPages(0x04);
            Page_4[0x02] = 0x21;
            Page_4[0x14] = Brightness;
            Page_4[0x17] = Direction;
            Page_4[0x0D] = Speed;
            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_4, HID_PACKET_SIZE);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, HID_PACKET_SIZE);
            SetStyle(Convert.ToByte(LED_Style.Whirlpool));
        }

        /// <summary>
        /// Horizon is on page 4 at 0x29 to 0x33. Its RGB flag is written first through SetRGBColor.
        /// </summary>
        public void SetHorizon(byte R, byte G, byte B, byte Brightness, byte Speed, byte Direction, byte FadeOutSpeed, bool RGBColor)
        {
            SetRGBColor(Convert.ToByte(LED_Style.Horizon), RGBColor);
            GetPages(0x04);
            Page_4[0x02] = 0x21;
            Page_4[0x2D] = R;
            Page_4[0x2E] = G;
            Page_4[0x2F] = B;
            Page_4[0x30] = Brightness;
            Page_4[0x32] = Direction;
            Page_4[0x33] = FadeOutSpeed;
            Page_4[0x29] = Speed;
            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_4, HID_PACKET_SIZE);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, HID_PACKET_SIZE);
            SetStyle(Convert.ToByte(LED_Style.Horizon));
        }

        /// <summary>
        /// Ripple is on page 5. The two fade-out values go to 0x13 and 0x14, and speed goes to
        /// 0x05.
        /// </summary>
        public void SetRipple(byte R, byte G, byte B, byte Brightness, byte Speed, byte Direction, byte FadeOutSpeed1, byte FadeOutSpeed2, bool RGBColor)
        {
            SetRGBColor(Convert.ToByte(LED_Style.Ripple), RGBColor);
            GetPages(0x05);
            Page_5[0x02] = 0x21;
            Page_5[0x09] = R;
            Page_5[0x0A] = G;
            Page_5[0x0B] = B;
            Page_5[0x0C] = Brightness;
            Page_5[0x0E] = Direction;
            Page_5[0x13] = FadeOutSpeed1;
            Page_5[0x14] = FadeOutSpeed2;
            Page_5[0x05] = Speed;
            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_5, HID_PACKET_SIZE);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, HID_PACKET_SIZE);
            SetStyle(Convert.ToByte(LED_Style.Ripple));
        }

        /// <summary>
        /// Reactive is on page 5 at 0x1D to 0x2A. Page 5 also holds Ripple and the Customize
        /// brightness, so the fresh read keeps those intact.
        /// </summary>
        public void SetReactive(byte R, byte G, byte B, byte Brightness, byte Speed, byte Direction, bool RGBColor)
        {
            SetRGBColor(Convert.ToByte(LED_Style.Reactive), RGBColor);
            GetPages(0x05);
            Page_5[0x02] = 0x21;
            Page_5[0x21] = R;
            Page_5[0x22] = G;
            Page_5[0x23] = B;
            Page_5[0x24] = Brightness;
            Page_5[0x2A] = Direction;
            Page_5[0x1D] = Speed;
            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_5, HID_PACKET_SIZE);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, HID_PACKET_SIZE);
            SetStyle(Convert.ToByte(LED_Style.Reactive));
        }

        /// <summary>
        /// Reads the Customize brightness from page 5, then pages 6 to 12, joining bytes 5 to 64 of
        /// each into Page_Customize. Page 6 fills 0 to 59, page 7 fills 60 to 119, and so on up to
        /// page 12 at 360 to 419. It then copies each key's three bytes into columns 2 to 4 of the
        /// current layout table. Example: CLK_NUM_ENTER has offset 393, which is 33 into page 12's
        /// slice, so its colour comes from Page_12 bytes 38 to 40.
        /// </summary>
        public void GetCustomize()
        {
            GetPages(0x05);
            CurrentBrightness = Page_5[0x3C];
            GetPages(0x06);
            for (int i = 0; i < 60; i++)
            {
                Page_Customize[i] = Page_6[i + 5];
            }
            GetPages(0x07);
            for (int i = 0; i < 60; i++)
            {
                Page_Customize[60 + i] = Page_7[i + 5];
            }
            GetPages(0x08);
            for (int i = 0; i < 60; i++)
            {
                Page_Customize[120 + i] = Page_8[i + 5];
            }
            GetPages(0x09);
            for (int i = 0; i < 60; i++)
            {
                Page_Customize[180 + i] = Page_9[i + 5];
            }
            GetPages(0x0A);
            for (int i = 0; i < 60; i++)
            {
                Page_Customize[240 + i] = Page_10[i + 5];
            }
            GetPages(0x0B);
            for (int i = 0; i < 60; i++)
            {
                Page_Customize[300 + i] = Page_11[i + 5];
            }
            GetPages(0x0C);
            for (int i = 0; i < 60; i++)
            {
                Page_Customize[360 + i] = Page_12[i + 5];
            }
            // The largest offset in any table is 393, so offset + 2 stays inside the 420-byte
            // array. When Language is Error, none of the branches below runs and no table is
            // filled.
            uint xAxis = 0;
            if (Language == EnumLanguage.US || Language == EnumLanguage.KR)
            {
                // The bound 104 equals the US table's row count; KR also uses this table.
                for (uint i = 0; i < 104; i++)
                {
                    xAxis = GK50LP_US[i, 1];
                    GK50LP_US[i, 2] = Page_Customize[xAxis];
                    GK50LP_US[i, 3] = Page_Customize[xAxis + 1];
                    GK50LP_US[i, 4] = Page_Customize[xAxis + 2];
                }
            }
            else if (Language == EnumLanguage.EU)
            {
                for (uint i = 0; i < 105; i++)
                {
                    xAxis = GK50LP_EU[i, 1];
                    GK50LP_EU[i, 2] = Page_Customize[xAxis];
                    GK50LP_EU[i, 3] = Page_Customize[xAxis + 1];
                    GK50LP_EU[i, 4] = Page_Customize[xAxis + 2];
                }
            }
            else if (Language == EnumLanguage.JP)
            {
                for (uint i = 0; i < 108; i++)
                {
                    xAxis = GK50LP_JP[i, 1];
                    GK50LP_JP[i, 2] = Page_Customize[xAxis];
                    GK50LP_JP[i, 3] = Page_Customize[xAxis + 1];
                    GK50LP_JP[i, 4] = Page_Customize[xAxis + 2];
                }
            }
        }

        /// <summary>
        /// Reverse of GetCustomize. It copies the colour columns of the current table into
        /// Page_Customize, spreads that back over bytes 5 to 64 of pages 6 to 12, writes page 5 and
        /// pages 6 to 12, then selects Customize and saves. It calls no GetPages, so GetCustomize
        /// must have filled Page_5 to Page_12 first. Otherwise those buffers still hold zeros, and
        /// bytes 1 and 3 of each request are 0 instead of 0x56 and the page number.
        /// </summary>
        public void SetCustomize(byte Brightness)
        {
            Page_5[0x02] = 0x21;
            Page_5[0x3C] = Brightness;
            uint xAxis = 0;
            // When Language is Error, no branch runs. Page_Customize then keeps its previous
            // contents, which are still sent below.
            if (Language == EnumLanguage.US || Language == EnumLanguage.KR)
            {
                for (uint i = 0; i < 104; i++)
                {
                    xAxis = GK50LP_US[i, 1];
                    // Convert.ToByte throws OverflowException if a colour column holds more than
                    // 255, so callers must keep columns 2 to 4 within a byte.
                    Page_Customize[xAxis] = Convert.ToByte(GK50LP_US[i, 2]);
                    Page_Customize[xAxis + 1] = Convert.ToByte(GK50LP_US[i, 3]);
                    Page_Customize[xAxis + 2] = Convert.ToByte(GK50LP_US[i, 4]);
                }
            }
            else if (Language == EnumLanguage.EU)
            {
                for (uint i = 0; i < 105; i++)
                {
                    xAxis = GK50LP_EU[i, 1];
                    Page_Customize[xAxis] = Convert.ToByte(GK50LP_EU[i, 2]);
                    Page_Customize[xAxis + 1] = Convert.ToByte(GK50LP_EU[i, 3]);
                    Page_Customize[xAxis + 2] = Convert.ToByte(GK50LP_EU[i, 4]);
                }
            }
            else if (Language == EnumLanguage.JP)
            {
                for (uint i = 0; i < 108; i++)
                {
                    xAxis = GK50LP_JP[i, 1];
                    Page_Customize[xAxis] = Convert.ToByte(GK50LP_JP[i, 2]);
                    Page_Customize[xAxis + 1] = Convert.ToByte(GK50LP_JP[i, 3]);
                    Page_Customize[xAxis + 2] = Convert.ToByte(GK50LP_JP[i, 4]);
                }
            }
            // Each page gets 0x21 at byte 2, as in the other setters, before its 60-byte slice is
            // copied back at bytes 5 to 64.
            Page_6[0x02] = 0x21;
            for (int i = 0; i < 60; i++)
            {
                Page_6[i + 5] = Page_Customize[i];
            }
            Page_7[0x02] = 0x21;
            for (int i = 0; i < 60; i++)
            {
                Page_7[i + 5] = Page_Customize[60 + i];
            }
            Page_8[0x02] = 0x21;
            for (int i = 0; i < 60; i++)
            {
                Page_8[i + 5] = Page_Customize[120 + i];
            }
            Page_9[0x02] = 0x21;
            for (int i = 0; i < 60; i++)
            {
                Page_9[i + 5] = Page_Customize[180 + i];
            }
            Page_10[0x02] = 0x21;
            for (int i = 0; i < 60; i++)
            {
                Page_10[i + 5] = Page_Customize[240 + i];
            }
            Page_11[0x02] = 0x21;
            for (int i = 0; i < 60; i++)
            {
                Page_11[i + 5] = Page_Customize[300 + i];
            }
            Page_12[0x02] = 0x21;
            for (int i = 0; i < 60; i++)
            {
                Page_12[i + 5] = Page_Customize[360 + i];
            }
            // Page 5 goes first with the new brightness, then pages 6 to 12 in order. Each write
            // is followed by one reply read that is not checked.
            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_5, HID_PACKET_SIZE);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, HID_PACKET_SIZE);

            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_6, HID_PACKET_SIZE);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, HID_PACKET_SIZE);
            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_7, HID_PACKET_SIZE);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, HID_PACKET_SIZE);
            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_8, HID_PACKET_SIZE);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, HID_PACKET_SIZE);
            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_9, HID_PACKET_SIZE);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, HID_PACKET_SIZE);
            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_10, HID_PACKET_SIZE);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, HID_PACKET_SIZE);
            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_11, HID_PACKET_SIZE);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, HID_PACKET_SIZE);
            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_12, HID_PACKET_SIZE);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, HID_PACKET_SIZE);
            // Customize is selected and saved only after all eight pages have been sent.
            SetStyle(Convert.ToByte(LED_Style.Customize));
        }

        /// <summary>
        /// Selects style 0x0C and saves. No page data is written, so the previous effect settings
        /// stay on the device pages.
        /// </summary>
        public void SetOff()
        {
            SetStyle(Convert.ToByte(LED_Style.Off));
        }
    }
}
