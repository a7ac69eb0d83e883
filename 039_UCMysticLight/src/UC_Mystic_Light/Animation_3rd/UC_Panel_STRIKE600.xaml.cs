#pragma warning disable CA1416
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_STRIKE600 : UserControl
    {
        /// <summary>
        /// Nothing in this file assigns or reads this field, so its value is only what other
        /// members of the partial class give it.
        /// </summary>
        private Style StyleResource;

        private bool bCustSel;

        /// <summary>The storyboard the current effect runs, and the pause before a new one starts.</summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        private int SleepTime = 10;
    }
}
