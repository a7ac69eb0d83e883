/*
 * A fan-level confirmation panel: SetFanCheckWnd themes it and shows the panel for level 1, 2 or
 * 3, and the two buttons record the user's answer in isUser_ON before collapsing the hosting Grid.
 */
using System.Windows;
using System.Windows.Controls;
using UC_Base_Module;

namespace WPFOSD
{
    public partial class FanCheckWnd : UserControl
    {
        public bool isUser_ON;

        public FanCheckWnd()
        {
            this.InitializeComponent();
        }

        public void SetFanCheckWnd(bool isDark, int Leval)
        {
            C_Localization.ChangeUI_Color(isDark, this);

            // Level 1, 2 or 3 shows exactly one of the three panels; any other value leaves their
            // visibility as it was.
            switch (Leval)
            {
                default:
                    break;
                case 1:
                    uxLowSP.Visibility = Visibility.Visible;
                    uxNorSP.Visibility = Visibility.Hidden;
                    uxHighSP.Visibility = Visibility.Hidden;
                    break;
                case 2:
                    uxLowSP.Visibility = Visibility.Hidden;
                    uxNorSP.Visibility = Visibility.Visible;
                    uxHighSP.Visibility = Visibility.Hidden;
                    break;
                case 3:
                    uxLowSP.Visibility = Visibility.Hidden;
                    uxNorSP.Visibility = Visibility.Hidden;
                    uxHighSP.Visibility = Visibility.Visible;
                    break;
            }
        }

        public void ChangeUI_Color(bool isDark)
        {
            // Re-theming also clears isUser_ON, so an earlier OK does not carry over.
            isUser_ON = false;
            C_Localization.ChangeUI_Color(isDark, this);
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            isUser_ON = false;
            (this.Parent as Grid).Visibility = Visibility.Collapsed;
        }

        private void Btn_OK_Click(object sender, RoutedEventArgs e)
        {
            // Callers read isUser_ON after the panel closes. Hiding goes through Parent, so the
            // control has to sit directly inside a Grid.
            isUser_ON = true;
            (this.Parent as Grid).Visibility = Visibility.Collapsed;
        }
    }
}
