/*
 * Adds to the partial user control a nested type that carries a single settable string.
 */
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
        /// Because it is nested, outside code names it UC_GM31_GM31W_New.ComboData; a new instance
        /// starts with Value null.
        /// </summary>
        public class ComboData
        {
            public string Value { get; set; }
        }
    }
}
