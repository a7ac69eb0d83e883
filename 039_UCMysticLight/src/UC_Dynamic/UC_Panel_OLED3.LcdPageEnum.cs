/*
 * Adds to the partial UC_Panel_OLED3 control a private enumeration of five LCD page kinds, usable
 * only inside that class.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Panel_OLED3.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_OLED3 : UserControl
    {
        private enum LCDPage
        { 
            HW_Monitor,
            GifImg,
            Banner,
            Clock,
            Weather,
        }
    }
}
