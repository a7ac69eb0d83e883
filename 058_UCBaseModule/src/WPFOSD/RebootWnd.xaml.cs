/*
 * A reboot confirmation panel that is localized and themed when built, reports the pressed button
 * through returnValue and hides the Grid given in ParentGrid.
 */
using System.Windows;
using System.Windows.Controls;
using UC_Base_Module;

namespace WPFOSD
{
    public partial class RebootWnd : UserControl
    {
        public bool returnValue = false;
        public Grid ParentGrid = null;
        private bool isEnablePowerShare = false;

        /// <summary>
        /// Setting this switches which of the two power-share elements is visible; the getter only
        /// returns the stored flag.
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
        /// The language resources are applied first, then the dark or light colours.
        /// </summary>
        public RebootWnd(bool isDark)
        {
            this.InitializeComponent();

            // Insert code required on object creation below this point.
            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);

            C_Localization.ChangeUI_Color(isDark, this);
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            // Both buttons share this handler: only a button named "btn_OK" gives true, and any
            // other gives false. ParentGrid must be assigned before a click.
            returnValue = ((Button)sender).Name == "btn_OK";

            (ParentGrid.Visibility) = System.Windows.Visibility.Collapsed;
        }
    }
}
