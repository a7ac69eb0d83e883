/*
 * Declares the fixed set of LCD page kinds that UC_Panel_OLED3 can select among, as a private
 * enum.
 */
using CommonAPI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.TextFormatting;

namespace UC_M_VISION_DASHBOARD
{
    /// <summary>
    /// UC_Panel_OLED3.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_OLED3 : UserControl
    {
        private enum LCDPage { HW_Monitor, GifImg, Banner, Clock, Weather };
    }
}
