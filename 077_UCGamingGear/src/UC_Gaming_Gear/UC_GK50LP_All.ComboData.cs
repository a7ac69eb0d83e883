/*
 * Nests a plain holder of one settable string inside the user control class.
 */
using System.Windows;
using System.Windows.Controls;


namespace UC_Gaming_Gear
{
    public partial class UC_GK50LP_All : UserControl
    {
        public class ComboData
        {
            public string Value { get; set; }
        }
    }
}
