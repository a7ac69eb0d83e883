/*
 * Holds the UC_VERSA3008K control's nested types and static fields, which all of its instances
 * share.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace UC_Gaming_Gear
{
    public partial class UC_VERSA3008K : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// The enum is stored as a byte and numbered from 1, so its default value 0 matches no
        /// named member.
        /// </summary>
        public enum MacroTriggerType : byte
        {
            RepeatByCount = 1,
            RepeatUntilAnyKey = 2,
            RepeatUntilRelease = 3,
        }

        public static int Showtime_30 = 20;

        public static int Showtime_20 = 25;


        public static System.Drawing.Color _Color = System.Drawing.Color.Yellow;

        /// <summary>
        /// The list is created empty when the type is initialized, before any instance exists.
        /// </summary>
        public static List<string> _ListDevice = new List<string>();

        public class ComboData
        {

            public string Value { get; set; }
        }
    }
}
