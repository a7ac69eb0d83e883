/*
 * Holds static values shared by every UC_VERSAPRO instance, plus a small class that wraps one
 * string.
 */
namespace UC_Gaming_Gear
{
    public partial class UC_VERSAPRO
    {
        public static int Showtime_30 = 20;
        public static int Showtime_20 = 25;
        public static int Showtime_10 = 30;
        public static System.Drawing.Color _Color = System.Drawing.Color.Yellow;
        /// <summary>
        /// Starts empty, and because it is static, one list is shared by all instances.
        /// </summary>
        public static System.Collections.Generic.List<string> _ListDevice = new System.Collections.Generic.List<string>();

        public class ComboData
        {
            /// <summary>
            /// Stays null until assigned, since the parameterless constructor sets nothing.
            /// </summary>
            public string Value { get; set; }

            public ComboData() { }
        }
    }
}
