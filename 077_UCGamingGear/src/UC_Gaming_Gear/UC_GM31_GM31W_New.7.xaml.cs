using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.ExplorerBar;
using static UC_Gaming_Gear.UC_GM31_GM31W_New;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GM31_GM31W_New.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM31_GM31W_New : UserControl
    {
        /// <summary>
        /// Static fields, so these timing values are shared by every instance of this control; note
        /// the larger suffix maps to the smaller value (30 gives 20, 10 gives 30).
        /// </summary>
        public static int Showtime_30 = 20;
        public static int Showtime_20 = 25;
        public static int Showtime_10 = 30;
        public static System.Drawing.Color _Color = System.Drawing.Color.Yellow;
        /// <summary>
        /// Static and never reassigned here, so all instances add to one list.
        /// </summary>
        public static List<string> _ListDevice = new List<string>();
        /// <summary>
        /// Holds only a string Value for drop-down list items.
        /// </summary>
        public class ComboData
        {
            public string Value { get; set; }
        }
    }
}
