/*
 * Holds mutable static values that every instance of this gamepad control shares: three integer
 * timing settings, a default colour and a string list.
 */
using CS_CommonAPI;
using HidSharp;
using System.Collections.Generic;
using System.Drawing;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;

namespace UC_Gaming_Gear
{
    public partial class UC_GamePad_ForceProW : UserControl
    {

        public static int Showtime_30 = 20;
        public static int Showtime_20 = 25;
        public static int Showtime_10 = 30;

        public static System.Drawing.Color _Color = System.Drawing.Color.Yellow;
        /// <summary>
        /// Being static, one list serves every control instance, so entries added by one are seen
        /// by all.
        /// </summary>
        public static List<string> _ListDevice = new List<string>();//裝置路徑

    }
}
