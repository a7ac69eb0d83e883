using System;
using System.Collections.Generic;
using System.Windows.Shapes;

namespace UC_Mystic_Light
{
    /// <summary>
    /// The STRIKE 600 keyboard (VID_0DB0&amp;PID_CBB6), driven with the GK50 Elite's HID commands.
    /// Its per-key editor keeps one row per key of each layout: column 1 is the key's LED code, columns
    /// 2-4 its red, green and blue, column 5 is 1 once the key has been given a colour (the rows are
    /// saved to and read from the profile as "code,R,G,B,"). The key shapes of the shown layout are
    /// collected in the RadioButtonList lists, in the rows' order; the Number fields are the rows of
    /// the key under the pointer and of the last key clicked.
    /// </summary>
    public class Class_STRIKE600 : Class_GK50ELITE
    {
        public const string DeviceID = "VID_0DB0&PID_CBB6";

        protected override ushort ProductID => 0xCBB6;

        public static List<Path> STRIKE600_RadioButtonList_US = new List<Path>();
        public static int STRIKE600_US_Number = 0;
        public static int STRIKE600_US_Number_Checked = 0;
        public static List<Path> STRIKE600_RadioButtonList_EU = new List<Path>();
        public static int STRIKE600_EU_Number = 0;
        public static int STRIKE600_EU_Number_Checked = 0;
        public static List<Path> STRIKE600_RadioButtonList_JP = new List<Path>();
        public static int STRIKE600_JP_Number = 0;
        public static int STRIKE600_JP_Number_Checked = 0;

        /// <summary>US and KR layout: 108 keys.</summary>
        public static uint[,] STRIKE600_US = new uint[108, 6];
        /// <summary>EU layout: 109 keys.</summary>
        public static uint[,] STRIKE600_EU = new uint[109, 6];
        /// <summary>JP layout: 112 keys.</summary>
        public static uint[,] STRIKE600_JP = new uint[112, 6];
    }
}
