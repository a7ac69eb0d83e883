/*
 * Holds static values shared by every UC_GM51W control instance: three integers, a drawing color
 * starting as yellow, and a list of device strings, plus a nested class carrying one string.
 */
using DeviceIO;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO.Ports;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using UCCommonAPI;

using UCee;
using System.Windows.Forms;
using UCCommonAPI._Native.User32;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_GM51W.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM51W : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Being static, a change made through one control instance is seen by every other
        /// instance.
        /// </summary>
        public static int Showtime_30 = 20;
        public static int Showtime_20 = 25;
        public static int Showtime_10 = 30;

        public static System.Drawing.Color _Color = System.Drawing.Color.Yellow;

        /// <summary>
        /// Created empty when the class is first used, and shared rather than kept per control.
        /// </summary>
        public static List<string> _ListDevice = new List<string>();

        public class ComboData
        {
            public string Value { get; set; }
        }
    }
}
