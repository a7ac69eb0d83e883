using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic
{
    /// <summary>
    /// The page for the non-gaming entry (DataCenter.isGaming false). Nothing in this build creates
    /// it, since MainEntry always sets isGaming; it holds only the members PluginClass calls.
    /// </summary>
    public class UC_P_MainEntry : UserControl
    {
        /// <summary>
        /// Whether the page's readings run, as UC_MainEntry.IsShowRun_DC_Visual.
        /// </summary>
        public bool IsShowRun_CC_Visual { get; set; }

        public void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        public void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
