/*
 * A reset confirmation panel that is localized and themed when built, stores whether OK was
 * pressed in returnValue and collapses the Grid held in ParentGrid.
 */
using System.Windows;
using System.Windows.Controls;
using UC_Base_Module;

namespace WPFOSD
{
    public partial class ReSetWnd : UserControl
    {
        public bool returnValue = false;
        public Grid ParentGrid = null;
        private bool isEnablePowerShare = false;
        /// <summary>
        /// The setter shows one power-share element and hides the other according to the value;
        /// reading returns only the stored flag.
        /// </summary>
        public bool IsEnablePowerShare
        {
            get
            {
                return this.isEnablePowerShare;
            }
            set
            {
                this.isEnablePowerShare = value;
                if (value)
                {
                    PowerShareEnable.Visibility = System.Windows.Visibility.Visible;
                    PowerShareDisable.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    PowerShareEnable.Visibility = System.Windows.Visibility.Hidden;
                    PowerShareDisable.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Language is applied before the colour theme.
        /// </summary>
        public ReSetWnd(bool isDark)
        {
            this.InitializeComponent();
            // Insert code required on object creation below this point.
            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);

            C_Localization.ChangeUI_Color(isDark, this);
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            // Any button not named "btn_OK" leaves returnValue false. ParentGrid has to be set
            // before the user can click.
            returnValue = ((Button)sender).Name == "btn_OK";

            (ParentGrid.Visibility) = System.Windows.Visibility.Collapsed;
        }
    }
}
