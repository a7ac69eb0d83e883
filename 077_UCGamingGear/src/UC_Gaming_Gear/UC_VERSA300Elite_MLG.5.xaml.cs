using CS_CommonAPI;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_VERSA300Elite_MLG.xaml 的互動邏輯
    /// </summary>
    public partial class UC_VERSA300Elite_MLG : UserControl
    {
        /// <summary>
        /// Static, so all instances share these durations; each name's suffix differs from its
        /// value (Showtime_30 holds 20).
        /// </summary>
        public static int Showtime_30 = 20;
        public static int Showtime_20 = 25;
        public static int Showtime_10 = 30;

        /// <summary>
        /// A System.Drawing colour rather than a WPF Media colour, shared by all instances.
        /// </summary>
        public static System.Drawing.Color _Color = System.Drawing.Color.Yellow;
        /// <summary>
        /// Starts empty and is shared by all instances.
        /// </summary>
        public static List<string> _ListDevice = new List<string> { };

        public class ComboData
        {
            public string Value { get; set; }
        }
    }
}
