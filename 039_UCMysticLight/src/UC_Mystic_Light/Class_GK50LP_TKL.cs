/*
 * Drives the lighting of one USB HID keyboard through 65-byte reports: Init opens the device and
 * reads its layout code, and each later request clears SetFeatureData, puts a command pair in
 * bytes 1 and 2, writes it and reads the reply into GetFeatureData. Lighting settings live in
 * numbered pages. Each setter fetches a page with GetPages, patches fields in the static Page_n
 * copy, sends that whole buffer back with byte 2 set to 0x21, then calls SetStyle, which also
 * calls Save. Per-key colours for the Customize style span pages 6 to 12; GetCustomize joins them
 * into Page_Customize and spreads them into the table chosen by Language, and SetCustomize does
 * the reverse. All requests reuse the same two report buffers and the static pages, so they must
 * run one at a time, and SetCustomize depends on pages 5 to 12 having been fetched first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace UC_Mystic_Light
{
    /// <summary>
    /// An instance holds the device handle, its two report buffers and the Current* values. The
    /// page buffers, key tables, Language and Version are static, so every instance reads and
    /// overwrites the same copies.
    /// </summary>
    public class Class_GK50LP_TKL
    {
        /// <summary>
        /// Error is the value until GetLanguage matches a layout code. In the customize code KR
        /// uses the US table, and Error selects no table.
        /// </summary>
        public enum EnumLanguage
        {
            Error,
            US,
            EU,
            JP,
            KR,
        }

        /// <summary>
        /// Init passes these two IDs to openMyDevice_Read to find the device.
        /// </summary>
        private const int VID_GK50 = 0x0DB0;
        private const int PID_GK50 = 0x0B54;
        /// <summary>
        /// IntPtr.Zero means no device is open. Init sets this handle, CloseDevice resets it only
        /// when the close call returns 1, and ReadFWVersion closes the device when it finishes.
        /// Every request method sends on whatever handle is stored here.
        /// </summary>
        public IntPtr device = IntPtr.Zero;
        /// <summary>
        /// Outgoing report. Each request first clears all 65 bytes, so byte 0 and every byte the
        /// command does not set go out as zero. Bytes 1 and 2 hold the command pair, byte 3 an
        /// optional argument such as a page number or style, and byte 5 a value.
        /// </summary>
        byte[] SetFeatureData = new byte[65];
        /// <summary>
        /// Every reply lands here, including the replies the setters read and then ignore. The
        /// polling loops treat a reply as the answer only when bytes 1 and 2, and byte 3 where one
        /// was sent, echo the request.
        /// </summary>
        byte[] GetFeatureData = new byte[65];

        /// <summary>
        /// GetLEDData overwrites these colour values from the fetched page. Styles that store no
        /// colour leave them as they are, except Customize, which forces them back to this same
        /// 0xFF, 0x00, 0x00.
        /// </summary>
        public byte CurrentR = 0xFF;
        public byte CurrentG = 0x00;
        public byte CurrentB = 0x00;

        /// <summary>
        /// GetStyle stores byte 5 of its reply here. Values follow LED_Style, and this value
        /// selects the branch taken in GetLEDData and GetRGBColor.
        /// </summary>
        public byte CurrentStyle = 0x00;
        public byte CurrentDirection = 0x00;
        /// <summary>
        /// These values are written only by GetLEDData. Each style fills the subset it stores, so a
        /// value that style lacks keeps whatever an earlier read left in it.
        /// </summary>
        public byte CurrentSpeed = 0x00;
        public byte CurrentFadeOutSpeed = 0x00;
        public byte CurrentBrightness = 0x00;
        /// <summary>
        /// GetRGBColor sets this from reply byte 5, and the Wave branch of GetLEDData sets it from
        /// page byte 0x25. In both places 0 pairs with RGBColor = true in the setters and 1 with
        /// false, since SetRGBColor sends 0 or 1 and SetWave stores !RGBColor.
        /// </summary>
        public byte CurrentRGBColor = 0x00;

        /// <summary>
        /// ReadFWVersion fills this as X.YZ.UV from five ASCII bytes of its reply. OldVersion holds
        /// only the last two characters, UV.
        /// </summary>
        public static string Version = "";
        public static string OldVersion = "";



        /// <summary>
        /// Each Page_n holds the last reply fetched for page n, header bytes included. The setters
        /// send the whole array back, so bytes 1 and 3 must still hold the echoed 0x56 and the page
        /// number from that fetch. Byte 2 is switched from 0x20 to 0x21 before sending.
        /// </summary>
        public static byte[] Page_0 = new byte[65];
        public static byte[] Page_1 = new byte[65];
        public static byte[] Page_2 = new byte[65];
        public static byte[] Page_3 = new byte[65];
        public static byte[] Page_4 = new byte[65];
        public static byte[] Page_5 = new byte[65];
        public static byte[] Page_6 = new byte[65];
        public static byte[] Page_7 = new byte[65];
        public static byte[] Page_8 = new byte[65];
        public static byte[] Page_9 = new byte[65];
        public static byte[] Page_10 = new byte[65];
        public static byte[] Page_11 = new byte[65];
        public static byte[] Page_12 = new byte[65];
        /// <summary>
        /// 420 = 7 × 60: the 60 payload bytes (offsets 5 to 64) of pages 6 to 12, placed back to
        /// back at offsets 0, 0x3C, 0x78, 0xB4, 0xF0, 0x12C and 0x168. Each key uses three
        /// consecutive bytes starting at an offset taken from column 1 of a layout table.
        /// </summary>
        public static byte[] Page_Customize = new byte[420];

        public static List<Path> GK50_TKL_RadioButtonList_US = new List<Path>();
        public static int GK50LP_TKL_US_Number = 0;
        public static int GK50LP_TKL_US_Number_Checked = 0;
        public static List<Path> GK50_TKL_RadioButtonList_EU = new List<Path>();
        public static int GK50LP_TKL_EU_Number = 0;
        public static int GK50LP_TKL_EU_Number_Checked = 0;
        public static List<Path> GK50_TKL_RadioButtonList_JP = new List<Path>();
        public static int GK50LP_TKL_JP_Number = 0;
        public static int GK50LP_TKL_JP_Number_Checked = 0;


        /// <summary>
        /// The layout chosen by GetLanguage. Because it is static, it stays set across instances
        /// and across CloseDevice and Init.
        /// </summary>
        public static EnumLanguage Language = EnumLanguage.Error;

        /// <summary>
        /// US and KR table, 87 rows, which is the bound the customize loops use. Column 1 is a byte
        /// offset into Page_Customize, and the values match GK50_LEDKeyIndex (0 = CLK_ESC, 0x24 =
        /// 36 = CLK_F1). GetCustomize copies the three bytes at that offset into columns 2 to 4.
        /// Example: row 1 has offset 36, so it takes Page_Customize[36..38], which is
        /// Page_6[41..43]. Columns 0 and 5 are not touched here.
        /// </summary>
        public static uint[,] GK50LP_TKL_US = new uint[,]
        {
            {0, 0, 0, 0, 0, 0},
            {0, 0x24, 0, 0, 0, 0},
            {0, 0x36, 0, 0, 0, 0},
            {0, 0x48, 0, 0, 0, 0},
            {0, 0x5A, 0, 0, 0, 0},
            {0, 0x7E, 0, 0, 0, 0},
            {0, 0x90, 0, 0, 0, 0},
            {0, 0xA2, 0, 0, 0, 0},
            {0, 0xB4, 0, 0, 0, 0},
            {0, 0xC6, 0, 0, 0, 0},
            {0, 0xD8, 0, 0, 0, 0},
            {0, 0xEA, 0, 0, 0, 0},
            {0, 0xFC, 0, 0, 0, 0},
            {0, 0x10E, 0, 0, 0, 0},
            {0, 0x120, 0, 0, 0, 0},
            {0, 0x132, 0, 0, 0, 0},
            {0, 0x111, 0, 0, 0, 0},
            {0, 0x123, 0, 0, 0, 0},
            {0, 0x135, 0, 0, 0, 0},
            {0, 0x114, 0, 0, 0, 0},
            {0, 0x126, 0, 0, 0, 0},
            {0, 0x138, 0, 0, 0, 0},
            {0, 0x12C, 0, 0, 0, 0},
            {0, 0x11D, 0, 0, 0, 0},
            {0, 0x12F, 0, 0, 0, 0},
            {0, 0x141, 0, 0, 0, 0},
            {0, 0x3, 0, 0, 0, 0},
            {0, 0x15, 0, 0, 0, 0},
            {0, 0x27, 0, 0, 0, 0},
            {0, 0x39, 0, 0, 0, 0},
            {0, 0x4B, 0, 0, 0, 0},
            {0, 0x5D, 0, 0, 0, 0},
            {0, 0x6F, 0, 0, 0, 0},
            {0, 0x81, 0, 0, 0, 0},
            {0, 0x93, 0, 0, 0, 0},
            {0, 0xA5, 0, 0, 0, 0},
            {0, 0xB7, 0, 0, 0, 0},
            {0, 0xC9, 0, 0, 0, 0},
            {0, 0xDB, 0, 0, 0, 0},
            {0, 0xFF, 0, 0, 0, 0},
            {0, 0x6, 0, 0, 0, 0},
            {0, 0x18, 0, 0, 0, 0},
            {0, 0x2A, 0, 0, 0, 0},
            {0, 0x3C, 0, 0, 0, 0},
            {0, 0x4E, 0, 0, 0, 0},
            {0, 0x60, 0, 0, 0, 0},
            {0, 0x72, 0, 0, 0, 0},
            {0, 0x84, 0, 0, 0, 0},
            {0, 0x96, 0, 0, 0, 0},
            {0, 0xA8, 0, 0, 0, 0},
            {0, 0xBA, 0, 0, 0, 0},
            {0, 0xCC, 0, 0, 0, 0},
            {0, 0xDE, 0, 0, 0, 0},
            {0, 0x102, 0, 0, 0, 0},
            {0, 0x9, 0, 0, 0, 0},
            {0, 0x1B, 0, 0, 0, 0},
            {0, 0x2D, 0, 0, 0, 0},
            {0, 0x3F, 0, 0, 0, 0},
            {0, 0x51, 0, 0, 0, 0},
            {0, 0x63, 0, 0, 0, 0},
            {0, 0x75, 0, 0, 0, 0},
            {0, 0x87, 0, 0, 0, 0},
            {0, 0x99, 0, 0, 0, 0},
            {0, 0xAB, 0, 0, 0, 0},
            {0, 0xBD, 0, 0, 0, 0},
            {0, 0xCF, 0, 0, 0, 0},
            {0, 0x105, 0, 0, 0, 0},
            {0, 0xC, 0, 0, 0, 0},
            {0, 0x30, 0, 0, 0, 0},
            {0, 0x42, 0, 0, 0, 0},
            {0, 0x54, 0, 0, 0, 0},
            {0, 0x66, 0, 0, 0, 0},
            {0, 0x78, 0, 0, 0, 0},
            {0, 0x8A, 0, 0, 0, 0},
            {0, 0x9C, 0, 0, 0, 0},
            {0, 0xAE, 0, 0, 0, 0},
            {0, 0xC0, 0, 0, 0, 0},
            {0, 0xD2, 0, 0, 0, 0},
            {0, 0xF6, 0, 0, 0, 0},
            {0, 0xF, 0, 0, 0, 0},
            {0, 0x21, 0, 0, 0, 0},
            {0, 0x33, 0, 0, 0, 0},
            {0, 0x7B, 0, 0, 0, 0},
            {0, 0xC3, 0, 0, 0, 0},
            {0, 0xE7, 0, 0, 0, 0},
            {0, 0x10B, 0, 0, 0, 0},
            {0, 0xF9, 0, 0, 0, 0}
        };

        /// <summary>
        /// These byte values go into byte 5 of the SetStyle request and come back in byte 5 of the
        /// GetStyle reply. The same values pick the switch branches in GetLEDData and GetRGBColor,
        /// and GetRGBColor also sends one as its byte 3 argument.
        /// </summary>
        public enum LED_Style : byte
        {
            CustomOverLap = 0,
            Steady = 1,
            Breath = 2,
            Wave = 3,
            Radar = 4,
            RadarSwirl = 5,
            WhirlpoolFix = 6,
            Whirlpool = 7,
            Horizon = 8,
            Ripple = 9,
            Reactive = 10,
            Customize = 11,
            Off = 12
        }
        #region GK50LP_TKL_EU

        /// <summary>
        /// EU table, 88 rows. It matches the US table except that offset 0x102 is absent and
        /// offsets 0x1E and 0xF3 are added at the end. GetCustomize and SetCustomize loop over
        /// exactly 88 rows here.
        /// </summary>
        public static uint[,] GK50LP_TKL_EU = new uint[,]
        {
            {0, 0, 0, 0, 0, 0},
            {0, 0x24, 0, 0, 0, 0},
            {0, 0x36, 0, 0, 0, 0},
            {0, 0x48, 0, 0, 0, 0},
            {0, 0x5A, 0, 0, 0, 0},
            {0, 0x7E, 0, 0, 0, 0},
            {0, 0x90, 0, 0, 0, 0},
            {0, 0xA2, 0, 0, 0, 0},
            {0, 0xB4, 0, 0, 0, 0},
            {0, 0xC6, 0, 0, 0, 0},
            {0, 0xD8, 0, 0, 0, 0},
            {0, 0xEA, 0, 0, 0, 0},
            {0, 0xFC, 0, 0, 0, 0},
            {0, 0x10E, 0, 0, 0, 0},
            {0, 0x120, 0, 0, 0, 0},
            {0, 0x132, 0, 0, 0, 0},
            {0, 0x111, 0, 0, 0, 0},
            {0, 0x123, 0, 0, 0, 0},
            {0, 0x135, 0, 0, 0, 0},
            {0, 0x114, 0, 0, 0, 0},
            {0, 0x126, 0, 0, 0, 0},
            {0, 0x138, 0, 0, 0, 0},
            {0, 0x12C, 0, 0, 0, 0},
            {0, 0x11D, 0, 0, 0, 0},
            {0, 0x12F, 0, 0, 0, 0},
            {0, 0x141, 0, 0, 0, 0},
            {0, 0x3, 0, 0, 0, 0},
            {0, 0x15, 0, 0, 0, 0},
            {0, 0x27, 0, 0, 0, 0},
            {0, 0x39, 0, 0, 0, 0},
            {0, 0x4B, 0, 0, 0, 0},
            {0, 0x5D, 0, 0, 0, 0},
            {0, 0x6F, 0, 0, 0, 0},
            {0, 0x81, 0, 0, 0, 0},
            {0, 0x93, 0, 0, 0, 0},
            {0, 0xA5, 0, 0, 0, 0},
            {0, 0xB7, 0, 0, 0, 0},
            {0, 0xC9, 0, 0, 0, 0},
            {0, 0xDB, 0, 0, 0, 0},
            {0, 0xFF, 0, 0, 0, 0},
            {0, 0x6, 0, 0, 0, 0},
            {0, 0x18, 0, 0, 0, 0},
            {0, 0x2A, 0, 0, 0, 0},
            {0, 0x3C, 0, 0, 0, 0},
            {0, 0x4E, 0, 0, 0, 0},
            {0, 0x60, 0, 0, 0, 0},
            {0, 0x72, 0, 0, 0, 0},
            {0, 0x84, 0, 0, 0, 0},
            {0, 0x96, 0, 0, 0, 0},
            {0, 0xA8, 0, 0, 0, 0},
            {0, 0xBA, 0, 0, 0, 0},
            {0, 0xCC, 0, 0, 0, 0},
            {0, 0xDE, 0, 0, 0, 0},
            {0, 0x9, 0, 0, 0, 0},
            {0, 0x1B, 0, 0, 0, 0},
            {0, 0x2D, 0, 0, 0, 0},
            {0, 0x3F, 0, 0, 0, 0},
            {0, 0x51, 0, 0, 0, 0},
            {0, 0x63, 0, 0, 0, 0},
            {0, 0x75, 0, 0, 0, 0},
            {0, 0x87, 0, 0, 0, 0},
            {0, 0x99, 0, 0, 0, 0},
            {0, 0xAB, 0, 0, 0, 0},
            {0, 0xBD, 0, 0, 0, 0},
            {0, 0xCF, 0, 0, 0, 0},
            {0, 0x105, 0, 0, 0, 0},
            {0, 0xC, 0, 0, 0, 0},
            {0, 0x30, 0, 0, 0, 0},
            {0, 0x42, 0, 0, 0, 0},
            {0, 0x54, 0, 0, 0, 0},
            {0, 0x66, 0, 0, 0, 0},
            {0, 0x78, 0, 0, 0, 0},
            {0, 0x8A, 0, 0, 0, 0},
            {0, 0x9C, 0, 0, 0, 0},
            {0, 0xAE, 0, 0, 0, 0},
            {0, 0xC0, 0, 0, 0, 0},
            {0, 0xD2, 0, 0, 0, 0},
            {0, 0xF6, 0, 0, 0, 0},
            {0, 0xF, 0, 0, 0, 0},
            {0, 0x21, 0, 0, 0, 0},
            {0, 0x33, 0, 0, 0, 0},
            {0, 0x7B, 0, 0, 0, 0},
            {0, 0xC3, 0, 0, 0, 0},
            {0, 0xE7, 0, 0, 0, 0},
            {0, 0x10B, 0, 0, 0, 0},
            {0, 0xF9, 0, 0, 0, 0},
            {0, 0x1E, 0, 0, 0, 0},
            {0, 0xF3, 0, 0, 0, 0}
        };
        #endregion


        #region GK50LP_TKL_JP

        /// <summary>
        /// JP table, 92 rows. It is the EU table without 0x1E, plus the six extra offsets at the
        /// end. The customize loops use 92 as the bound, so adding or removing a row means changing
        /// that count too.
        /// </summary>
        public static uint[,] GK50LP_TKL_JP = new uint[,]
        {
            {0, 0, 0, 0, 0, 0},
            {0, 0x24, 0, 0, 0, 0},
            {0, 0x36, 0, 0, 0, 0},
            {0, 0x48, 0, 0, 0, 0},
            {0, 0x5A, 0, 0, 0, 0},
            {0, 0x7E, 0, 0, 0, 0},
            {0, 0x90, 0, 0, 0, 0},
            {0, 0xA2, 0, 0, 0, 0},
            {0, 0xB4, 0, 0, 0, 0},
            {0, 0xC6, 0, 0, 0, 0},
            {0, 0xD8, 0, 0, 0, 0},
            {0, 0xEA, 0, 0, 0, 0},
            {0, 0xFC, 0, 0, 0, 0},
            {0, 0x10E, 0, 0, 0, 0},
            {0, 0x120, 0, 0, 0, 0},
            {0, 0x132, 0, 0, 0, 0},
            {0, 0x111, 0, 0, 0, 0},
            {0, 0x123, 0, 0, 0, 0},
            {0, 0x135, 0, 0, 0, 0},
            {0, 0x114, 0, 0, 0, 0},
            {0, 0x126, 0, 0, 0, 0},
            {0, 0x138, 0, 0, 0, 0},
            {0, 0x12C, 0, 0, 0, 0},
            {0, 0x11D, 0, 0, 0, 0},
            {0, 0x12F, 0, 0, 0, 0},
            {0, 0x141, 0, 0, 0, 0},
            {0, 0x3, 0, 0, 0, 0},
            {0, 0x15, 0, 0, 0, 0},
            {0, 0x27, 0, 0, 0, 0},
            {0, 0x39, 0, 0, 0, 0},
            {0, 0x4B, 0, 0, 0, 0},
            {0, 0x5D, 0, 0, 0, 0},
            {0, 0x6F, 0, 0, 0, 0},
            {0, 0x81, 0, 0, 0, 0},
            {0, 0x93, 0, 0, 0, 0},
            {0, 0xA5, 0, 0, 0, 0},
            {0, 0xB7, 0, 0, 0, 0},
            {0, 0xC9, 0, 0, 0, 0},
            {0, 0xDB, 0, 0, 0, 0},
            {0, 0xFF, 0, 0, 0, 0},
            {0, 0x6, 0, 0, 0, 0},
            {0, 0x18, 0, 0, 0, 0},
            {0, 0x2A, 0, 0, 0, 0},
            {0, 0x3C, 0, 0, 0, 0},
            {0, 0x4E, 0, 0, 0, 0},
            {0, 0x60, 0, 0, 0, 0},
            {0, 0x72, 0, 0, 0, 0},
            {0, 0x84, 0, 0, 0, 0},
            {0, 0x96, 0, 0, 0, 0},
            {0, 0xA8, 0, 0, 0, 0},
            {0, 0xBA, 0, 0, 0, 0},
            {0, 0xCC, 0, 0, 0, 0},
            {0, 0xDE, 0, 0, 0, 0},
            {0, 0x9, 0, 0, 0, 0},
            {0, 0x1B, 0, 0, 0, 0},
            {0, 0x2D, 0, 0, 0, 0},
            {0, 0x3F, 0, 0, 0, 0},
            {0, 0x51, 0, 0, 0, 0},
            {0, 0x63, 0, 0, 0, 0},
            {0, 0x75, 0, 0, 0, 0},
            {0, 0x87, 0, 0, 0, 0},
            {0, 0x99, 0, 0, 0, 0},
            {0, 0xAB, 0, 0, 0, 0},
            {0, 0xBD, 0, 0, 0, 0},
            {0, 0xCF, 0, 0, 0, 0},
            {0, 0x105, 0, 0, 0, 0},
            {0, 0xC, 0, 0, 0, 0},
            {0, 0x30, 0, 0, 0, 0},
            {0, 0x42, 0, 0, 0, 0},
            {0, 0x54, 0, 0, 0, 0},
            {0, 0x66, 0, 0, 0, 0},
            {0, 0x78, 0, 0, 0, 0},
            {0, 0x8A, 0, 0, 0, 0},
            {0, 0x9C, 0, 0, 0, 0},
            {0, 0xAE, 0, 0, 0, 0},
            {0, 0xC0, 0, 0, 0, 0},
            {0, 0xD2, 0, 0, 0, 0},
            {0, 0xF6, 0, 0, 0, 0},
            {0, 0xF, 0, 0, 0, 0},
            {0, 0x21, 0, 0, 0, 0},
            {0, 0x33, 0, 0, 0, 0},
            {0, 0x7B, 0, 0, 0, 0},
            {0, 0xC3, 0, 0, 0, 0},
            {0, 0xE7, 0, 0, 0, 0},
            {0, 0x10B, 0, 0, 0, 0},
            {0, 0xF9, 0, 0, 0, 0},
            {0, 0xED, 0, 0, 0, 0},
            {0, 0xF3, 0, 0, 0, 0},
            {0, 0xE4, 0, 0, 0, 0},
            {0, 0x57, 0, 0, 0, 0},
            {0, 0x9F, 0, 0, 0, 0},
            {0, 0xB1, 0, 0, 0, 0}
        };
        #endregion

        /// <summary>
        /// Column 1 holds values equal to GK50_KeyIndex members (41 = CLK_Escape, 58 = CLK_F1). The
        /// first sixteen rows name the same keys as GK50LP_TKL_US: Escape, F1 to F12, PrintScreen,
        /// ScrollLock and Pause. From row 16 the two orders differ (53 here, 0x111 = CLK_INSERT
        /// there), so a row index in one table does not match a row index in the other.
        /// </summary>
        public static byte[,] GK50_TKL_US = new byte[,]
        {
            {0, 41, 0, 0, 0, 0},
            {0, 58, 0, 0, 0, 0},
            {0, 59, 0, 0, 0, 0},
            {0, 60, 0, 0, 0, 0},
            {0, 61, 0, 0, 0, 0},
            {0, 62, 0, 0, 0, 0},
            {0, 63, 0, 0, 0, 0},
            {0, 64, 0, 0, 0, 0},
            {0, 65, 0, 0, 0, 0},
            {0, 66, 0, 0, 0, 0},
            {0, 67, 0, 0, 0, 0},
            {0, 68, 0, 0, 0, 0},
            {0, 69, 0, 0, 0, 0},
            {0, 70, 0, 0, 0, 0},
            {0, 71, 0, 0, 0, 0},
            {0, 72, 0, 0, 0, 0},
            {0, 53, 0, 0, 0, 0},
            {0, 30, 0, 0, 0, 0},
            {0, 31, 0, 0, 0, 0},
            {0, 32, 0, 0, 0, 0},
            {0, 33, 0, 0, 0, 0},
            {0, 34, 0, 0, 0, 0},
            {0, 35, 0, 0, 0, 0},
            {0, 36, 0, 0, 0, 0},
            {0, 37, 0, 0, 0, 0},
            {0, 38, 0, 0, 0, 0},
            {0, 39, 0, 0, 0, 0},
            {0, 45, 0, 0, 0, 0},
            {0, 46, 0, 0, 0, 0},
            {0, 42, 0, 0, 0, 0},
            {0, 73, 0, 0, 0, 0},
            {0, 74, 0, 0, 0, 0},
            {0, 75, 0, 0, 0, 0},
            {0, 43, 0, 0, 0, 0},
            {0, 20, 0, 0, 0, 0},
            {0, 26, 0, 0, 0, 0},
            {0, 8, 0, 0, 0, 0},
            {0, 21, 0, 0, 0, 0},
            {0, 23, 0, 0, 0, 0},
            {0, 28, 0, 0, 0, 0},
            {0, 24, 0, 0, 0, 0},
            {0, 12, 0, 0, 0, 0},
            {0, 18, 0, 0, 0, 0},
            {0, 19, 0, 0, 0, 0},
            {0, 47, 0, 0, 0, 0},
            {0, 48, 0, 0, 0, 0},
            {0, 49, 0, 0, 0, 0},
            {0, 76, 0, 0, 0, 0},
            {0, 77, 0, 0, 0, 0},
            {0, 78, 0, 0, 0, 0},
            {0, 57, 0, 0, 0, 0},
            {0, 4, 0, 0, 0, 0},
            {0, 22, 0, 0, 0, 0},
            {0, 7, 0, 0, 0, 0},
            {0, 9, 0, 0, 0, 0},
            {0, 10, 0, 0, 0, 0},
            {0, 11, 0, 0, 0, 0},
            {0, 13, 0, 0, 0, 0},
            {0, 14, 0, 0, 0, 0},
            {0, 15, 0, 0, 0, 0},
            {0, 51, 0, 0, 0, 0},
            {0, 52, 0, 0, 0, 0},
            {0, 225, 0, 0, 0, 0},
            {0, 29, 0, 0, 0, 0},
            {0, 27, 0, 0, 0, 0},
            {0, 6, 0, 0, 0, 0},
            {0, 25, 0, 0, 0, 0},
            {0, 5, 0, 0, 0, 0},
            {0, 17, 0, 0, 0, 0},
            {0, 16, 0, 0, 0, 0},
            {0, 54, 0, 0, 0, 0},
            {0, 55, 0, 0, 0, 0},
            {0, 56, 0, 0, 0, 0},
            {0, 229, 0, 0, 0, 0},
            {0, 82, 0, 0, 0, 0},
            {0, 224, 0, 0, 0, 0},
            {0, 227, 0, 0, 0, 0},
            {0, 226, 0, 0, 0, 0},
            {0, 44, 0, 0, 0, 0},
            {0, 230, 0, 0, 0, 0},
            {0, 228, 0, 0, 0, 0},
            {0, 80, 0, 0, 0, 0},
            {0, 81, 0, 0, 0, 0},
            {0, 79, 0, 0, 0, 0},
            {0, 40, 0, 0, 0, 0},
            {0, 231, 0, 0, 0, 0}
        };

        #region Key_Index
        /// <summary>
        /// The values follow the USB HID keyboard usage IDs, for example A = 4, Escape = 41 and
        /// LeftCtrl = 224.
        /// </summary>
        public enum GK50_KeyIndex
        {
            CLK_Escape = 41,
            CLK_F1 = 58,
            CLK_F2 = 59,
            CLK_F3 = 60,
            CLK_F4 = 61,
            CLK_F5 = 62,
            CLK_F6 = 63,
            CLK_F7 = 64,
            CLK_F8 = 65,
            CLK_F9 = 66,
            CLK_F10 = 67,
            CLK_F11 = 68,
            CLK_F12 = 69,
            CLK_GraveAccentAndTilde = 53,
            CLK_1 = 30,
            CLK_2 = 31,
            CLK_3 = 32,
            CLK_4 = 33,
            CLK_5 = 34,
            CLK_6 = 35,
            CLK_7 = 36,
            CLK_8 = 37,
            CLK_9 = 38,
            CLK_0 = 39,
            CLK_MinusAndUnderscore = 45,
            CLK_EqualsAndPlus = 46,
            CLK_Backspace = 42,
            CLK_Tab = 43,
            CLK_CapsLock = 57,
            CLK_LeftShift = 225,
            CLK_LeftCtrl = 224,
            CLK_LeftGui = 227,
            CLK_LeftAlt = 226,
            CLK_Enter = 40,
            CLK_RightShift = 229,
            CLK_RightCtrl = 228,
            CLK_RightAlt = 230,
            CLK_Space = 44,
            CLK_PrintScreen = 70,
            CLK_ScrollLock = 71,
            CLK_PauseBreak = 72,
            CLK_Insert = 73,
            CLK_Home = 74,
            CLK_PageUp = 75,
            CLK_Delete = 76,
            CLK_End = 77,
            CLK_PageDown = 78,
            CLK_UpArrow = 82,
            CLK_DownArrow = 81,
            CLK_LeftArrow = 80,
            CLK_RightArrow = 79,
            CLK_A = 4,
            CLK_B = 5,
            CLK_C = 6,
            CLK_D = 7,
            CLK_E = 8,
            CLK_F = 9,
            CLK_G = 10,
            CLK_H = 11,
            CLK_I = 12,
            CLK_J = 13,
            CLK_K = 14,
            CLK_L = 15,
            CLK_M = 16,
            CLK_N = 17,
            CLK_O = 18,
            CLK_P = 19,
            CLK_Q = 20,
            CLK_R = 21,
            CLK_S = 22,
            CLK_T = 23,
            CLK_U = 24,
            CLK_V = 25,
            CLK_W = 26,
            CLK_X = 27,
            CLK_Y = 28,
            CLK_Z = 29,
            CLK_BracketLeft = 47,
            CLK_BracketRight = 48,
            CLK_SemicolonAndColon = 51,
            CLK_ApostropheAndDoubleQuote = 52,
            CLK_CommaAndLessThan = 54,
            CLK_PeriodAndBiggerThan = 55,
            CLK_SlashAndQuestionMark = 56,
            CLK_Backslash = 49,
            CLK_NumLock = 83,
            CLK_Keypad0 = 98,
            CLK_Keypad1 = 89,
            CLK_Keypad2 = 90,
            CLK_Keypad3 = 91,
            CLK_Keypad4 = 92,
            CLK_Keypad5 = 93,
            CLK_Keypad6 = 94,
            CLK_Keypad7 = 95,
            CLK_Keypad8 = 96,
            CLK_Keypad9 = 97,
            CLK_KeypadEnter = 88,
            CLK_KeypadPlus = 87,
            CLK_KeypadMinus = 86,
            CLK_KeypadAsterisk = 85,
            CLK_KeypadSlash = 84,
            CLK_KeypadComma = 99,
            CLK_RightGui = 231,
        }
        #endregion

        #region LED_Index
        /// <summary>
        /// Byte offsets into Page_Customize, one three-byte slot per key, so every value is a
        /// multiple of 3. The largest, 393 for CLK_NUM_ENTER, ends at byte 395, inside the 420-byte
        /// buffer. The layout tables' column 1 uses these same offsets.
        /// </summary>
        public enum GK50_LEDKeyIndex
        {
            CLK_ESC = 0 ,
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
            CLK_CODE42 = 243,
            CLK_CODE45 = 30,
            CLK_CODE14 = 237,
            CLK_CODE56 = 228,
            CLK_CODE131 = 87,
            CLK_CODE132 = 159,
            CLK_CODE133 = 177,
        }
        #endregion


        /// <summary>
        /// Reads the third attribute the device reports, the one stored in Lang, and maps it to
        /// Language. It needs an open device, so Init calls it only after the handle is valid.
        /// </summary>
        public void GetLanguage()
        {
            ushort VID = 0;
            ushort PID = 0;
            ushort Lang = 0;

            PelravelHid.HID_Basic.GetAttributes(device, ref VID, ref PID, ref Lang);
            // The value is formatted as unpadded upper-case hex before matching, so 0x10 becomes
            // "10" and selects US, and 0x40 becomes "40" and selects KR.
            string Lang_Str = string.Format("{0:X}", Lang);
            // Any other code matches no case and leaves Language as it was, which is Error on a
            // first run.
            switch (Lang_Str)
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
            }
        }


        /// <summary>
        /// Opens the device and, only when the handle is non-zero, reads the layout code. A false
        /// return leaves device at IntPtr.Zero, and every later request would then go to that
        /// handle.
        /// </summary>
        public bool Init()
        {
            device = PelravelHid.HID_Basic.openMyDevice_Read(VID_GK50, PID_GK50, 0x01, 0, 0x01);
            if (device != IntPtr.Zero)
            {
                
                GetLanguage();
                return true;
            }
            else
                return false;
        }

        public bool CloseDevice()
        {
            // Only a return of 1 counts as closed. Any other result keeps the old handle and
            // returns false.
            if (PelravelHid.HID_Basic.CloseDevice(device) == 1)
            {
                device = IntPtr.Zero;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Sends the command pair 0x12, 0x20 and keeps resending, with 10 ms between tries, until a
        /// reply echoes that pair. It then builds Version and OldVersion from ASCII bytes and
        /// closes the device.
        /// </summary>
        public void ReadFWVersion()
        {
            Array.Clear(SetFeatureData, 0, SetFeatureData.Length);
            SetFeatureData[1] = 0x12;
            SetFeatureData[2] = 0x20;

            PelravelHid.HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            // This loop has no retry counter, unlike GetPages. It exits only when a matching echo
            // arrives.
            while (GetFeatureData[1]!= 0x12 || GetFeatureData[2] != 0x20)
            {
                Array.Clear(SetFeatureData, 0, SetFeatureData.Length);
                SetFeatureData[1] = 0x12;
                SetFeatureData[2] = 0x20;

                PelravelHid.HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                System.Threading.Thread.Sleep(10);
            }

            // Each byte is read as one character. If bytes 0x0B, 0x0F, 0x11, 0x15 and 0x17 held
            // '1', '0', '2', '0' and '5', Version would be "1.02.05" and OldVersion "05".
            Version = Convert.ToChar(GetFeatureData[0x0B]).ToString() + "." + Convert.ToChar(GetFeatureData[0x0F]).ToString() + Convert.ToChar(GetFeatureData[0x11]).ToString() + "." + Convert.ToChar(GetFeatureData[0x15]).ToString() + Convert.ToChar(GetFeatureData[0x17]).ToString();
            OldVersion = Convert.ToChar(GetFeatureData[0x15]).ToString() + Convert.ToChar(GetFeatureData[0x17]).ToString();
            // The handle is closed here, so the caller must call Init again before any further
            // request.
            CloseDevice();
        }

        /// <summary>
        /// Sends 0x41 with 0x80 in byte 2. DisableRemoteControl sends the same command with 0x00.
        /// Both read one reply and do not check it.
        /// </summary>
        public void EnableRemoteControl()
        {
            Array.Clear(SetFeatureData, 0, SetFeatureData.Length);
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x80;

            PelravelHid.HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
        }

        public void DisableRemoteControl()
        {
            Array.Clear(SetFeatureData, 0, SetFeatureData.Length);
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x00;

            PelravelHid.HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
        }

        /// <summary>
        /// Polls for the current style with the pair 0x52, 0x28, sleeping 5 ms before each retry
        /// and without a retry limit. It then stores byte 5 and reads that style's settings.
        /// </summary>
        public void GetStyle()
        {
            Array.Clear(SetFeatureData, 0, SetFeatureData.Length);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x28;

            PelravelHid.HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            while (GetFeatureData[1] != 0x52 || GetFeatureData[2] != 0x28)
            {
                System.Threading.Thread.Sleep(5);

                Array.Clear(SetFeatureData, 0, SetFeatureData.Length);
                SetFeatureData[1] = 0x52;
                SetFeatureData[2] = 0x28;

                PelravelHid.HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            }

            CurrentStyle = GetFeatureData[0x5];

            // GetLEDData must run first because its Wave branch is the only place CurrentRGBColor
            // comes from for Wave. GetRGBColor then sets CurrentRGBColor only for its six styles,
            // so the two never overwrite each other.
            GetLEDData(CurrentStyle);

            GetRGBColor(CurrentStyle);
        }

        /// <summary>
        /// Fetches the page that holds the given style's settings and copies that style's fields
        /// into the Current* values. A style value outside these cases, such as Off (12), fetches
        /// nothing and changes nothing.
        /// </summary>
        public void GetLEDData(byte Style)
        {
            switch (Style)
            {
                // This branch reads only byte 0x10. SetCustomOverLap writes the same brightness to
                // both 0x10 and 0x28.
                case (byte)LED_Style.CustomOverLap:
                    GetPages(0);
                    CurrentBrightness = Page_0[0x10]; 
                    break;
                case (byte)LED_Style.Steady:
                    GetPages(1);
                    CurrentR = Page_1[0x31]; 
                    CurrentG = Page_1[0x32]; 
                    CurrentB = Page_1[0x33]; 
                    CurrentBrightness = Page_1[0x34]; 
                    break;
                // Breath, Wave and Radar share page 2 in separate ranges: 0x09 to 0x0F, 0x1D to
                // 0x26 and 0x35 to 0x3F. The setters for these styles patch only their own range.
                case (byte)LED_Style.Breath:
                    GetPages(2);
                    CurrentR = Page_2[0x09]; 
                    CurrentG = Page_2[0x0A]; 
                    CurrentB = Page_2[0x0B]; 
                    CurrentBrightness = Page_2[0x0C]; 
                    CurrentSpeed = Page_2[0x0F]; 
                    break;
                case (byte)LED_Style.Wave:
                    GetPages(2);
                    CurrentR = Page_2[0x21]; 
                    CurrentG = Page_2[0x22]; 
                    CurrentB = Page_2[0x23]; 
                    CurrentBrightness = Page_2[0x24]; 
                    CurrentRGBColor = Page_2[0x25]; 
                    CurrentDirection = Page_2[0x26]; 
                    CurrentSpeed = Page_2[0x1D]; 
                    break;
                case (byte)LED_Style.Radar:
                    GetPages(2);
                    CurrentR = Page_2[0x39]; 
                    CurrentG = Page_2[0x3A]; 
                    CurrentB = Page_2[0x3B]; 
                    CurrentBrightness = Page_2[0x3C]; 
                    CurrentDirection = Page_2[0x3E]; 
                    CurrentFadeOutSpeed = Page_2[0x3F]; 
                    CurrentSpeed = Page_2[0x35]; 
                    break;
                // Page 3 holds RadarSwirl at 0x11 to 0x1B and WhirlpoolFix at 0x2D to 0x37.
                case (byte)LED_Style.RadarSwirl:
                    GetPages(3);      
                    CurrentR = Page_3[0x15];
                    CurrentG = Page_3[0x16];
                    CurrentB = Page_3[0x17];
                    CurrentBrightness = Page_3[0x18];
                    CurrentDirection = Page_3[0x1A];
                    CurrentFadeOutSpeed = Page_3[0x1B];
                    CurrentSpeed = Page_3[0x11];
                    break;
                // WhirlpoolFix and Whirlpool store no colour, so the colour values and
                // CurrentRGBColor keep their earlier values.
                case (byte)LED_Style.WhirlpoolFix:
                    GetPages(3);
                    CurrentBrightness = Page_3[0x34]; 
                    CurrentDirection = Page_3[0x37]; 
                    CurrentSpeed = Page_3[0x2D]; 
                    break;
                case (byte)LED_Style.Whirlpool:
                    GetPages(4);
                    CurrentBrightness = Page_4[0x14]; 
                    CurrentDirection = Page_4[0x17]; 
                    CurrentSpeed = Page_4[0x0D]; 
                    break;
                // Page 4 holds Whirlpool at 0x0D to 0x17 and Horizon at 0x29 to 0x33.
                case (byte)LED_Style.Horizon:
                    GetPages(4);   
                    CurrentR = Page_4[0x2D]; 
                    CurrentG = Page_4[0x2E]; 
                    CurrentB = Page_4[0x2F]; 
                    CurrentBrightness = Page_4[0x30]; 
                    CurrentDirection = Page_4[0x32]; 
                    CurrentFadeOutSpeed = Page_4[0x33]; 
                    CurrentSpeed = Page_4[0x29]; 
                    break;
                // Page 5 holds Ripple at 0x05 to 0x14, Reactive at 0x1D to 0x2A and the Customize
                // brightness at 0x3C. Ripple's fade value is read from 0x14, the second of the two
                // fade bytes SetRipple writes.
                case (byte)LED_Style.Ripple:
                    GetPages(5);
                    CurrentR = Page_5[0x09];
                    CurrentG = Page_5[0x0A];
                    CurrentB = Page_5[0x0B];
                    CurrentBrightness = Page_5[0x0C];
                    CurrentDirection = Page_5[0x0E];
                    CurrentFadeOutSpeed = Page_5[0x14];
                    CurrentSpeed = Page_5[0x05];
                    break;
                case (byte)LED_Style.Reactive:
                    GetPages(5);               
                    CurrentR = Page_5[0x21];
                    CurrentG = Page_5[0x22];
                    CurrentB = Page_5[0x23];
                    CurrentBrightness = Page_5[0x24];
                    CurrentDirection = Page_5[0x2A];
                    CurrentSpeed = Page_5[0x1D];
                    break;
                // Customize keeps its colours per key on pages 6 to 12, which GetCustomize reads.
                // Here only the brightness is read, and the single colour is forced to 0xFF, 0x00,
                // 0x00.
                case (byte)LED_Style.Customize:
                    GetPages(5);
                    CurrentBrightness = Page_5[0x3C];
                    CurrentR = 0xFF;
                    CurrentG = 0x00;
                    CurrentB = 0x00;
                    break;

            }
        }

        /// <summary>
        /// Fetches page PageNumber into the matching static Page_n buffer. A reply counts only when
        /// bytes 1 to 3 echo 0x56, 0x20 and the page number, so a late reply for another page is
        /// skipped; after about 100 retries the last reply is stored anyway. Page numbers above 12
        /// are fetched but stored nowhere.
        /// </summary>
        public void GetPages(byte PageNumber)
        {
            // The request is 0x56, 0x20 plus the page number in byte 3. The same three bytes are
            // rebuilt before each retry, because the buffer is cleared each time.
            Array.Clear(SetFeatureData, 0, SetFeatureData.Length);
            SetFeatureData[1] = 0x56;
            SetFeatureData[2] = 0x20;
            SetFeatureData[3] = PageNumber;

            PelravelHid.HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            // CMDCount counts retries. It breaks once it passes 100, so at most 102 requests go
            // out: the first plus 101 retries. After the break, GetFeatureData holds whatever the
            // last read returned.
            int CMDCount = 0;
            while (GetFeatureData[1] != 0x56 || GetFeatureData[2] != 0x20 || GetFeatureData[3] != PageNumber)
            {
                System.Threading.Thread.Sleep(5);

                Array.Clear(SetFeatureData, 0, SetFeatureData.Length);
                SetFeatureData[1] = 0x56;
                SetFeatureData[2] = 0x20;
                SetFeatureData[3] = PageNumber;

                PelravelHid.HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                CMDCount++;
                if (CMDCount > 100)
                    break;
            }

            // All 65 bytes are copied, including the echoed header. The setters rely on this,
            // because they send the page back as their write command after changing only byte 2.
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
            }
        }

        /// <summary>
        /// Only the six styles listed have this setting. The request 0x52, 0x92 carries the style
        /// in byte 3, and the reply must echo all three bytes. Retries follow a 10 ms sleep and
        /// have no limit. Other styles return at once without sending anything.
        /// </summary>
        public void GetRGBColor(byte Style)
        {
            switch (Style)
            {

                case (byte)LED_Style.Breath:
                case (byte)LED_Style.Radar:
                case (byte)LED_Style.RadarSwirl:
                case (byte)LED_Style.Horizon:
                case (byte)LED_Style.Ripple:
                case (byte)LED_Style.Reactive:
                    Array.Clear(SetFeatureData, 0, SetFeatureData.Length);
                    SetFeatureData[1] = 0x52;
                    SetFeatureData[2] = 0x92;
                    SetFeatureData[3] = Style;

                    PelravelHid.HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                    while (GetFeatureData[1] != 0x52 || GetFeatureData[2] != 0x92 || GetFeatureData[3] != Style)
                    {
                        Array.Clear(SetFeatureData, 0, SetFeatureData.Length);
                        SetFeatureData[1] = 0x52;
                        SetFeatureData[2] = 0x92;
                        SetFeatureData[3] = Style;

                        PelravelHid.HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                        PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                        System.Threading.Thread.Sleep(10);
                    }

                    CurrentRGBColor = GetFeatureData[0x05];
                    break;

            }
        }

        /// <summary>
        /// Both branches send 0x51, 0x92 with the style in byte 3. They differ only in byte 5: true
        /// leaves it 0 and false sets it to 1. The reply is read and not checked.
        /// </summary>
        public void SetRGBColor(byte Style, bool bRGBColor)
        {
            if (bRGBColor)
            {
                Array.Clear(SetFeatureData, 0, SetFeatureData.Length);
                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x92;
                SetFeatureData[3] = Style;

                PelravelHid.HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            }
            else
            {
                Array.Clear(SetFeatureData, 0, SetFeatureData.Length);
                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x92;
                SetFeatureData[3] = Style;
                SetFeatureData[5] = 0x1;

                PelravelHid.HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            }
        }

        /// <summary>
        /// Sends the style in byte 5 of a 0x51, 0x28 request, then calls Save. Every setter ends
        /// here, so each change is followed by a Save request.
        /// </summary>
        public void SetStyle(byte Style)
        {
            Array.Clear(SetFeatureData, 0, SetFeatureData.Length);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x28;
            SetFeatureData[5] = Style;

            PelravelHid.HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            Save();
        }

        /// <summary>
        /// Sends the pair 0x50, 0x55 and ignores the reply. SetStyle calls this after every style
        /// change.
        /// </summary>
        public void Save()
        {
            Array.Clear(SetFeatureData, 0, SetFeatureData.Length);
            SetFeatureData[1] = 0x50;
            SetFeatureData[2] = 0x55;

            PelravelHid.HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
        }

        /// <summary>
        /// Each setter below uses the same read-modify-write: fetch the page, patch the style's
        /// fields, write the page, then select the style. Fetching first keeps the other styles'
        /// values on that page as the device reported them.
        /// </summary>
        public void SetCustomOverLap(byte Brightness)
        {
            GetPages(0);
            // This changes only byte 2, from the fetched 0x20 to 0x21, and turns the stored reply
            // into a write request. Bytes 1 and 3 still hold 0x56 and the page number from the
            // fetch.
            Page_0[2] = 0x21;
            Page_0[0x10] = Brightness;
            Page_0[0x28] = Brightness;

            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_0, 65);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            SetStyle(Convert.ToByte(LED_Style.CustomOverLap));
        }

        public void SetSteady(byte R, byte G, byte B, byte Brightness)
        {
            GetPages(1);
            Page_1[2] = 0x21;
            Page_1[0x31] = R;
            Page_1[0x32] = G;
            Page_1[0x33] = B;
            Page_1[0x34] = Brightness;

            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_1, 65);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            SetStyle(Convert.ToByte(LED_Style.Steady));
        }

        /// <summary>
        /// SetRGBColor runs before the page fetch because it is a separate command. Its reply goes
        /// into GetFeatureData and does not touch Page_2.
        /// </summary>
        public void SetBreath(byte R, byte G, byte B, byte Brightness, byte Speed, bool RGBColor)
        {
            SetRGBColor(Convert.ToByte(LED_Style.Breath), RGBColor);

            GetPages(2);

            Page_2[2] = 0x21;
            Page_2[0x09] = R;
            Page_2[0x0A] = G;
            Page_2[0x0B] = B;
            Page_2[0x0C] = Brightness;
            Page_2[0x0F] = Speed;

            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_2, 65);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            SetStyle(Convert.ToByte(LED_Style.Breath));
        }

        /// <summary>
        /// Wave does not call SetRGBColor. Its flag is stored in page byte 0x25 as !RGBColor, so
        /// true is written as 0 and false as 1, the same encoding SetRGBColor uses in byte 5.
        /// </summary>
        public void SetWave(byte R, byte G, byte B, byte Brightness, byte Speed, byte Direction, bool RGBColor)
        {
            GetPages(2);

            Page_2[2] = 0x21;
            Page_2[0x21] = R;
            Page_2[0x22] = G;
            Page_2[0x23] = B;
            Page_2[0x24] = Brightness;
            Page_2[0x25] = Convert.ToByte(!RGBColor);
            Page_2[0x26] = Direction;
            Page_2[0x1D] = Speed;

            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_2, 65);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            SetStyle(Convert.ToByte(LED_Style.Wave));
        }

        public void SetRadar(byte R, byte G, byte B, byte Brightness, byte Speed, byte Direction, byte FadeOutSpeed, bool RGBColor)
        {
            SetRGBColor(Convert.ToByte(LED_Style.Radar), RGBColor);

            GetPages(2);

            Page_2[2] = 0x21;
            Page_2[0x39] = R;
            Page_2[0x3A] = G;
            Page_2[0x3B] = B;
            Page_2[0x3C] = Brightness;
            Page_2[0x3E] = Direction;
            Page_2[0x3F] = FadeOutSpeed;
            Page_2[0x35] = Speed;

            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_2, 65);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            SetStyle(Convert.ToByte(LED_Style.Radar));
        }

        /// <summary>
        /// RadarSwirl writes only 0x11 to 0x1B of page 3, so the WhirlpoolFix fields at 0x2D to
        /// 0x37 go back unchanged from the fetch.
        /// </summary>
        public void SetRadarSwirl(byte R, byte G, byte B, byte Brightness, byte Speed, byte Direction, byte FadeOutSpeed, bool RGBColor)
        {
            SetRGBColor(Convert.ToByte(LED_Style.RadarSwirl), RGBColor);

            GetPages(3);

            Page_3[2] = 0x21;
            Page_3[0x15] = R;
            Page_3[0x16] = G;
            Page_3[0x17] = B;
            Page_3[0x18] = Brightness;
            Page_3[0x1A] = Direction;
            Page_3[0x1B] = FadeOutSpeed;
            Page_3[0x11] = Speed;

            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_3, 65);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            SetStyle(Convert.ToByte(LED_Style.RadarSwirl));


        }

        public void SetWhirlpoolFix(byte Brightness, byte Speed, byte Direction)
        {
            GetPages(3);

            Page_3[2] = 0x21;
            Page_3[0x34] = Brightness;
            Page_3[0x37] = Direction;
            Page_3[0x2D] = Speed;

            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_3, 65);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            SetStyle(Convert.ToByte(LED_Style.WhirlpoolFix));
        }

        public void SetWhirlpool(byte Brightness, byte Speed, byte Direction)
        {
            GetPages(4);

            Page_4[2] = 0x21;
            Page_4[0x14] = Brightness;
            Page_4[0x17] = Direction;
            Page_4[0x0D] = Speed;

            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_4, 65);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            SetStyle(Convert.ToByte(LED_Style.Whirlpool));
        }

        public void SetHorizon(byte R, byte G, byte B, byte Brightness, byte Speed, byte Direction, byte FadeOutSpeed, bool RGBColor)
        {
            SetRGBColor(Convert.ToByte(LED_Style.Horizon), RGBColor);

            GetPages(4);

            Page_4[2] = 0x21;
            Page_4[0x2D] = R;
            Page_4[0x2E] = G;
            Page_4[0x2F] = B;
            
            Page_4[0x30] = Brightness;
            Page_4[0x32] = Direction;
            Page_4[0x33] = FadeOutSpeed;
            Page_4[0x29] = Speed;

            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_4, 65);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            SetStyle(Convert.ToByte(LED_Style.Horizon));
        }

        /// <summary>
        /// Two fade bytes are written, FadeOutSpeed1 to 0x13 and FadeOutSpeed2 to 0x14. GetLEDData
        /// reads back only 0x14.
        /// </summary>
        public void SetRipple(byte R, byte G, byte B, byte Brightness, byte Speed, byte Direction, byte FadeOutSpeed1, byte FadeOutSpeed2, bool RGBColor)
        {
            SetRGBColor(Convert.ToByte(LED_Style.Ripple), RGBColor);

            GetPages(5);

            Page_5[2] = 0x21;
            Page_5[0x09] = R;
            Page_5[0x0A] = G;
            Page_5[0x0B] = B;
            Page_5[0x0C] = Brightness;
            Page_5[0x0E] = Direction;
            Page_5[0x13] = FadeOutSpeed1;
            Page_5[0x14] = FadeOutSpeed2;
            Page_5[0x05] = Speed;

            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_5, 65);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            SetStyle(Convert.ToByte(LED_Style.Ripple));
        }

        public void SetReactive(byte R, byte G, byte B, byte Brightness, byte Speed, byte Direction, bool RGBColor)
        {
            SetRGBColor(Convert.ToByte(LED_Style.Reactive), RGBColor);

            GetPages(5);

            Page_5[2] = 0x21;
            Page_5[0x21] = R;
            Page_5[0x22] = G;
            Page_5[0x23] = B;
            Page_5[0x24] = Brightness;
            Page_5[0x2A] = Direction;
            Page_5[0x1D] = Speed;

            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_5, 65);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            SetStyle(Convert.ToByte(LED_Style.Reactive));
        }

        /// <summary>
        /// Reads the Customize brightness from page 5, then fetches pages 6 to 12 in turn. Their
        /// payloads are joined into Page_Customize, and three bytes per key are copied into the
        /// table for the current Language. Each fetch overwrites GetFeatureData, so each page is
        /// copied out before the next fetch.
        /// </summary>
        public void GetCustomize()
        {

            GetPages(5);
            CurrentBrightness = Page_5[0x3C];

            GetPages(6);

            // i + 5 skips the five header bytes of the reply. Bytes 5 to 64 are the 60 payload
            // bytes placed at the given Page_Customize offset.
            for (int i = 0; i < 60; i++)
            {
                Page_Customize[i] = Page_6[i + 5];
            }

            GetPages(7);

            for (int i = 0; i < 60; i++)
            {
                Page_Customize[0x3C + i] = Page_7[i + 5];
            }

            GetPages(8);

            for (int i = 0; i < 60; i++)
            {
                Page_Customize[0x78 + i] = Page_8[i + 5];
            }
            GetPages(9);

            for (int i = 0; i < 60; i++)
            {
                Page_Customize[0xB4 + i] = Page_9[i + 5];
            }
            GetPages(10);
            
            for (int i = 0; i < 60; i++)
            {
                Page_Customize[0xF0 + i] = Page_10[i + 5];
            }
            GetPages(11);
            
            for (int i = 0; i < 60; i++)
            {
                Page_Customize[0x12C + i] = Page_11[i + 5];
            }
            GetPages(12);

            for (int i = 0; i < 60; i++)
            {
                Page_Customize[0x168 + i] = Page_12[i + 5];
            }
            uint Index = 0;

            // KR uses the US table. With Language still Error, no table is filled, although
            // Page_Customize and pages 5 to 12 have already been updated.
            if (Language == EnumLanguage.US || Language == EnumLanguage.KR)
            {
                for (UInt32 i = 0; i < 87; i++)
                {
                    // Example: row 0 has offset 0, so columns 2 to 4 get Page_Customize[0..2],
                    // which is Page_6[5..7]. The last US row, 0xF9 = 249, reads bytes 249 to 251,
                    // which come from Page_10 at offsets 14 to 16.
                    Index = GK50LP_TKL_US[i, 1];

                    GK50LP_TKL_US[i, 2] = Page_Customize[Index];
                    GK50LP_TKL_US[i, 3] = Page_Customize[Index + 1];
                    GK50LP_TKL_US[i, 4] = Page_Customize[Index + 2];
                }       
            }
            else if (Language == EnumLanguage.EU)
            {
                for (UInt32 i = 0; i < 88; i++)
                {
                    Index = GK50LP_TKL_EU[i, 1];

                    GK50LP_TKL_EU[i, 2] = Page_Customize[Index];
                    GK50LP_TKL_EU[i, 3] = Page_Customize[Index + 1];
                    GK50LP_TKL_EU[i, 4] = Page_Customize[Index + 2];
                }
            }
            else if (Language == EnumLanguage.JP)
            {
                for (UInt32 i = 0; i < 92; i++)
                {
                    Index = GK50LP_TKL_JP[i, 1];

                    GK50LP_TKL_JP[i, 2] = Page_Customize[Index];
                    GK50LP_TKL_JP[i, 3] = Page_Customize[Index + 1];
                    GK50LP_TKL_JP[i, 4] = Page_Customize[Index + 2];
                }
            }          
        }

        /// <summary>
        /// Sends the reverse of GetCustomize without fetching anything. It patches byte 2 and the
        /// payload of Page_5 to Page_12 as they are in memory, so those pages must already hold
        /// fetched headers. Otherwise bytes 1 and 3 go out as zero.
        /// </summary>
        public void SetCustomize(byte Brightness)
        {
            Page_5[2] = 0x21;
            Page_5[0x3C] = Brightness;

            // Columns 2 to 4 of the table are written into Page_Customize at each row's offset.
            // Convert.ToByte throws OverflowException for any table value above 255, so callers
            // must keep colour entries in 0 to 255.
            uint Index = 0;
            if (Language == EnumLanguage.US || Language == EnumLanguage.KR)
            {
                for (UInt32 i = 0; i < 87; i++)
                {
                    Index = GK50LP_TKL_US[i, 1];

                    Page_Customize[Index] = Convert.ToByte(GK50LP_TKL_US[i, 2]);
                    Page_Customize[Index + 1] = Convert.ToByte(GK50LP_TKL_US[i, 3]);
                    Page_Customize[Index + 2] = Convert.ToByte(GK50LP_TKL_US[i, 4]);
                }
            }
            else if (Language == EnumLanguage.EU)
            {
                for (UInt32 i = 0; i < 88; i++)
                {
                    Index = GK50LP_TKL_EU[i, 1];

                    Page_Customize[Index] = Convert.ToByte(GK50LP_TKL_EU[i, 2]);
                    Page_Customize[Index + 1] = Convert.ToByte(GK50LP_TKL_EU[i, 3]);
                    Page_Customize[Index + 2] = Convert.ToByte(GK50LP_TKL_EU[i, 4]);
                }
            }
            else if (Language == EnumLanguage.JP)
            {
                for (UInt32 i = 0; i < 92; i++)
                {
                    Index = GK50LP_TKL_JP[i, 1];

                    Page_Customize[Index] = Convert.ToByte(GK50LP_TKL_JP[i, 2]);
                    Page_Customize[Index + 1] = Convert.ToByte(GK50LP_TKL_JP[i, 3]);
                    Page_Customize[Index + 2] = Convert.ToByte(GK50LP_TKL_JP[i, 4]);
                }
            }



            // Each page gets the write marker in byte 2 and its 60-byte slice of Page_Customize
            // back at offsets 5 to 64. This matches the layout GetCustomize read, with Page_6
            // taking bytes 0 to 59 and Page_12 taking bytes 0x168 to 0x1A3.
            Page_6[2] = 0x21;
            for (int i = 0; i < 60; i++)
            {
                Page_6[i + 5] = Page_Customize[i];
            }
            Page_7[2] = 0x21;
            for (int i = 0; i < 60; i++)
            {
                Page_7[i + 5] = Page_Customize[0x3C + i];
            }
            Page_8[2] = 0x21;
            for (int i = 0; i < 60; i++)
            {
                Page_8[i + 5] = Page_Customize[0x78 + i];
            }
            Page_9[2] = 0x21;
            for (int i = 0; i < 60; i++)
            {
                Page_9[i + 5] = Page_Customize[0xB4 + i];
            }
            Page_10[2] = 0x21;
            for (int i = 0; i < 60; i++)
            {
                Page_10[i + 5] = Page_Customize[0xF0 + i];
            }
            Page_11[2] = 0x21;
            for (int i = 0; i < 60; i++)
            {
                Page_11[i + 5] = Page_Customize[0x12C + i];
            }
            Page_12[2] = 0x21;
            for (int i = 0; i < 60; i++)
            {
                Page_12[i + 5] = Page_Customize[0x168 + i];
            }

            // Pages 5 to 12 are written in order, with one read after each write. Replies are not
            // checked.
            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_5, 65);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_6, 65);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_7, 65);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_8, 65);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_9, 65);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_10, 65);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_11, 65);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            PelravelHid.HID_Basic.WriteDeviceOutput(device, Page_12, 65);
            PelravelHid.HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

            // Selecting Customize also triggers Save through SetStyle.
            SetStyle(Convert.ToByte(LED_Style.Customize));
        }

        /// <summary>
        /// Only the style changes. No page is written, and GetLEDData has no case for Off, so
        /// reading the style back leaves the Current* values as they were.
        /// </summary>
        public void SetOff()
        {
            SetStyle(Convert.ToByte(LED_Style.Off));
        }
    }
}
