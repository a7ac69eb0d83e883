using System;
using System.Collections.Generic;
using System.Windows.Shapes;

namespace UC_Mystic_Light
{
    /// <summary>
    /// The GK Strike keyboard panel's state, driven with the GK50 Elite's HID commands (the page names no product of its own for it, so the device opened is the base class's).
    /// Its per-key editor keeps one row per key of each layout: column 1 is the key's LED code, columns
    /// 2-4 its red, green and blue, column 5 is 1 once the key has been given a colour (the rows are
    /// saved to and read from the profile as "code,R,G,B,"). The key shapes of the shown layout are
    /// collected in the RadioButtonList lists, in the rows' order; the Number fields are the rows of
    /// the key under the pointer and of the last key clicked.
    /// </summary>
    public class Class_GK_Strike : Class_GK50ELITE
    {

        public static List<Path> GK_Strike_RadioButtonList_US = new List<Path>();
        public static int GK_Strike_US_Number = 0;
        public static int GK_Strike_US_Number_Checked = 0;
        public static List<Path> GK_Strike_RadioButtonList_EU = new List<Path>();
        public static int GK_Strike_EU_Number = 0;
        public static int GK_Strike_EU_Number_Checked = 0;
        public static List<Path> GK_Strike_RadioButtonList_JP = new List<Path>();
        public static int GK_Strike_JP_Number = 0;
        public static int GK_Strike_JP_Number_Checked = 0;

        /// <summary>US and KR layout: 108 keys.</summary>
        public static uint[,] GK_Strike_US = new uint[108, 6];
        /// <summary>EU layout: 109 keys.</summary>
        public static uint[,] GK_Strike_EU = new uint[109, 6];
        /// <summary>JP layout: 112 keys.</summary>
        public static uint[,] GK_Strike_JP = new uint[112, 6];
    }
}
