/*
 * Declares, for this control, a one-string holder class, byte-backed enums of function, DPI,
 * button and media codes, and static fields shared by every instance of the control.
 */
using System.Drawing;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.IO;
using System.Windows.Documents;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using System.Windows.Threading;
using Path = System.IO.Path;

namespace UC_Gaming_Gear
{
    public partial class UC_GM41W_New_STALKER2 : System.Windows.Controls.UserControl
    {
        public class ComboData
        {
            public string Value { get; set; }
        }
        
        /// <summary>
        /// Byte-backed, so each member casts to one byte; the codes run 0x06 through 0x0c without
        /// gaps.
        /// </summary>
        public enum Function : byte
        {
            Default = 0x06,
            Change = 0x07,
            Wheel = 0x08,
            Keyboard = 0x09,
            Media = 0x0a,
            Macro = 0x0b,
            Dpi = 0x0c,
        }
        
        public enum Function_Dpi : byte
        {
            Dpi_Inc = 0x01,
            Dpi_Dec = 0x02,
            Dpi_Default = 0x03,
            Dpi_Temp = 0x04,
        }

        /// <summary>
        /// Each member but Disable is a distinct single bit, so members can be OR-ed without
        /// overlap, e.g. LB | RB gives 3.
        /// </summary>
        public enum Function_Button : byte
        {
            Disable = 0,
            LB = 1,
            RB = 2,
            MB = 4,
            X1 = 8,
            X2 = 16
        }

        public enum Function_Media : byte
        {
            Track_Next = 0xB5,
            Track_Pre = 0xB6,
            Stop = 0xB7,
            Play_Pause = 0xCD,
            Mute = 0xE2,
            Vol_Inc = 0xE9,
            Vol_Dec = 0xEA,
        }

       

        /// <summary>
        /// Static, so these values are shared by every instance; the value rises as the name's
        /// number falls.
        /// </summary>
        public static int Showtime_30 = 20;
        public static int Showtime_20 = 25;
        public static int Showtime_10 = 30;
        /// <summary>
        /// Fully qualified because System.Windows.Media, also imported, has its own Color type.
        /// </summary>
        public static System.Drawing.Color _Color = System.Drawing.Color.Yellow;
        public static List<string> _ListDevice = new List<string>();
    }
}
