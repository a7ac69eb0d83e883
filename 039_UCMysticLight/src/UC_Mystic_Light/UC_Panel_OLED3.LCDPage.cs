/*
 * Declares a private five-value page enum nested in UC_Panel_OLED3; the values run from zero in
 * order.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Mystic_Light
{
    public partial class UC_Panel_OLED3 : UserControl
    {
        private enum LCDPage
        {
            HW_Monitor,
            GifImg,
            Banner,
            Clock,
            Weather
        }
    }
}
