/*
 * Declares static state shared by every instance of this partial control: three integer timing
 * values, a System.Drawing yellow color, and a string list.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UC_Gaming_Gear
{
    public partial class UC_GamePad_GC300W : UserControl
    {
        public static int Showtime_30 = 20;
        public static int Showtime_20 = 25;
        public static int Showtime_10 = 30;
        public static System.Drawing.Color _Color = System.Drawing.Color.Yellow;
        /// <summary>
        /// Static and mutable, so additions from any instance stay visible to all others.
        /// </summary>
        public static List<string> _ListDevice = new List<string>();
    }
}
