/*
 * Adds two private fields to a partial WPF user control, whose other partial declarations share
 * them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Newtonsoft.Json;

namespace UC_Mystic_Light.Animation_3rd {
    /// <summary>
    /// UC_Panel_GK50LP.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_GK50LP : UserControl {
        /// <summary>
        /// Starts null until a style is assigned.
        /// </summary>
        private System.Windows.Style StyleResource;
        /// <summary>
        /// Starts false by default.
        /// </summary>
        private bool bCustSel;
    }
}
