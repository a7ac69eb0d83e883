// Device stand-in for the GK Strike keyboard: no file of the repo gives its product ID or its
// commands (its page only names the class), so it finds no device, refuses each command and logs it
// once (DeviceStandIn). Its per-key tables are the page's own state.
using System;
using System.Collections.Generic;
using System.Windows.Shapes;

namespace UC_Mystic_Light
{
    /// <summary>
    /// The GK Strike keyboard panel's state. Its per-key editor keeps one row per key of each layout:
    /// column 1 is the key's LED code, columns 2-4 its red, green and blue, column 5 is 1 once the key
    /// has been given a colour (the rows are saved to and read from the profile as "code,R,G,B,"). The
    /// key shapes of the shown layout are collected in the RadioButtonList lists, in the rows' order;
    /// the Number fields are the rows of the key under the pointer and of the last key clicked.
    /// </summary>
    public class Class_GK_Strike
    {
        /// <summary>The key layouts the page draws (the keyboard's layout is never read: Error).</summary>
        public enum EnumLanguage
        {
            Error = 0,
            US = 1,
            EU = 2,
            JP = 3,
            KR = 4,
        }

        public static EnumLanguage Language = EnumLanguage.Error;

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

        /// <summary>Its product ID is not known: no device is opened.</summary>
        public bool Init()
        {
            return DeviceStandIn.Refuse(nameof(Class_GK_Strike), nameof(Init));
        }

        public void GetCustomize()
        {
            DeviceStandIn.Refuse(nameof(Class_GK_Strike), nameof(GetCustomize));
        }

        /// <summary>Nothing is open: false.</summary>
        public bool CloseDevice()
        {
            return false;
        }
    }
}
