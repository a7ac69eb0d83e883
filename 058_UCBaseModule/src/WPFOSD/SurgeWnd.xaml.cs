/*
 * A surge-mode notice that localizes and themes itself, then picks its image, title and note
 * elements from two flags. Its OK and close buttons set isUser_ON, collapse the hosting Grid and
 * ask the main UI to remove the pop-up mask.
 */
using System.Windows;
using System.Windows.Controls;
using UC_Base_Module;

namespace WPFOSD
{
    public partial class SurgeWnd : UserControl
    {
        public bool isUser_ON;

        public SurgeWnd(bool isDark, Visibility IsBatteryHybridModeSurge = Visibility.Collapsed, bool IsBatteryHybridMode_Special_Ex = false)
        {
            this.InitializeComponent();

            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);

            C_Localization.ChangeUI_Color(isDark, this);
            // With the default Collapsed flag, the image shows and the title hides, along with
            // notes 1 and 2, or the Apex note instead when the special flag is true. Any other
            // flag value shows the image and Apex note in the special case, and otherwise only the
            // title. Elements not set here keep their XAML visibility.
            if (IsBatteryHybridModeSurge == Visibility.Collapsed)
            {
                uxDragonImg.Visibility = Visibility.Visible;
                lbl_gw_title.Visibility = Visibility.Hidden;
                if (IsBatteryHybridMode_Special_Ex == false)
                {
                    uxNote1.Visibility = Visibility.Visible;
                    uxNote2.Visibility = Visibility.Visible;
                }
                else
                {
                    uxApexNote.Visibility = Visibility.Visible;
                }
            }
            else
            {
                if (IsBatteryHybridMode_Special_Ex == true)
                {
                    uxDragonImg.Visibility = Visibility.Visible;
                    lbl_gw_title.Visibility = Visibility.Hidden;
                    uxApexNote.Visibility = Visibility.Visible;
                }
                else
                {
                    uxDragonImg.Visibility = Visibility.Hidden;
                    lbl_gw_title.Visibility = Visibility.Visible;
                }
            }
        }

        public void changeLanguage()
        {
            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
        }

        public void ChangeUI_Color(bool isDark)
        {
            // Re-theming resets isUser_ON, so an earlier answer is not reused.
            isUser_ON = false;
            C_Localization.ChangeUI_Color(isDark, this);
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            isUser_ON = false;

            (this.Parent as Grid).Visibility = Visibility.Collapsed;

            // The mask is removed by sending a command addressed to "MainUI" through
            // DataCenter.Transfer_ToUI, not by this control.
            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        private void Btn_OK_Click(object sender, RoutedEventArgs e)
        {
            isUser_ON = true;

            (this.Parent as Grid).Visibility = Visibility.Collapsed;

            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }
    }
}
