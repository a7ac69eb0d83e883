using System.Collections.Generic;
using System.Drawing;
using System.Web;
using System.Web.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_Keyboard_Strike.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Keyboard_Strike : UserControl
    {
        public class ComboData
        {
            public string Value { get; set; }
        }

        /// <summary>
        /// Shared by every instance because it is static. The number in the name does not equal the
        /// value stored: Showtime_30 holds 20 and Showtime_10 holds 30.
        /// </summary>
        public static int Showtime_30 = 20;
        public static int Showtime_20 = 25;
        public static int Showtime_10 = 30;
        /// <summary>
        /// Qualified with System.Drawing because System.Windows.Media also defines Color.
        /// </summary>
        public static System.Drawing.Color _Color = System.Drawing.Color.Yellow;
        /// <summary>
        /// Starts empty, never null.
        /// </summary>
        public static List<string> _ListDevice = new List<string>();
    }

}
