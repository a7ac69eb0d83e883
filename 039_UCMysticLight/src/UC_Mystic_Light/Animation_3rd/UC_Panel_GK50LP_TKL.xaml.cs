using System.Runtime.CompilerServices;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using UC_Mystic_Light;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_GK50LP_TKL : UserControl
    {
        private Style StyleResource;

        private bool bCustSel = false;

        // Another version of the constructor and its ready handler, on a keyboard-definition library that exists nowhere; the constructor in UC_Panel_GK50LP_TKL.StyleEffect.cs is built.
#if OTHER_VERSION
        public UC_Panel_GK50LP_TKL()
        {
            if (global::PK_Define.RKbdMouDef.Value.bReady)
            {
                // The ready handler is attached only when bReady is set at construction, so a
                // later change to bReady has no effect on this instance.
                this.Loaded += new RoutedEventHandler(this.SetReady__);
            }
            this.InitializeComponent();
            StyleResource = Application.Current.Resources["LED4_mouse_Key_Style"] as Style;
        }

        private void SetReady__(object sender, RoutedEventArgs e)
        {
            HKbdMouDef.setReady_Func setReady = PK_Define.RKbdMouDef.Value.setReady;

            // Only the first visible page among Animation1, Animation2 and Animation5 is reported,
            // checked in that order; if none is visible, page 0 is sent.
            if (Animation1.Visibility == Visibility.Visible)
            {
                setReady(4u, 61u, 1u, true, false);
            }
            else if (Animation2.Visibility == Visibility.Visible)
            {
                setReady(4u, 61u, 2u, true, false);
            }
            else if (Animation5.Visibility == Visibility.Visible)
            {
                setReady(4u, 61u, 5u, true, false);
            }
            else
            {
                setReady(4u, 61u, 0u, true, false);
            }
            // This runs after setReady, so the page number is passed before the panel is shown.
            WinDev.SetReady(uiShow: true, bySelf: true);
        }
#endif
    }
}
