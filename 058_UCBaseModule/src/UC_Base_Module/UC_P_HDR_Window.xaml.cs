/*
 * A pop-up user control whose clickable text opens the Windows display settings page through the
 * ms-settings:display URI. It also supports switching language, switching dark or light colours
 * through C_Localization, hiding via the close button, and dragging the hosting window by
 * uxOC_Grid.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Resources;
using System.Runtime.Remoting.Lifetime;
using Windows.System;

namespace UC_Base_Module
{
    public partial class UC_P_HDR_Window : UserControl
    {
        public UC_P_HDR_Window()
        {
            InitializeComponent();
            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
            uxOC_Grid.MouseLeftButtonDown += UxOC_Grid_MouseLeftButtonDown;
        }
        public void changeLanguage()
        {
            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
        }
        /// <summary>
        /// Plain accessor for isDark; ChengeUI_Color does not update it.
        /// </summary>
        public bool IsDark { get => isDark; set => isDark = value; }
        //Init
        bool uc_isDark = true;
        bool isDark = true;
        /// <summary>
        /// Change UI Color    //True DarkMode, False LightMode
        /// </summary>
        /// <param name="isDark"></param>
        public void ChengeUI_Color(bool isDark)
        {
            // The parameter shadows the isDark field, which keeps its previous value.
            C_Localization.ChangeUI_Color(isDark,this );
        }
        private void Run_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A mouse press here goes through CC_Display so the launch is queued on the
            // dispatcher.
            CC_Display();
        }
        private async void launchDisplay()
        {
            // The Boolean telling whether the settings page opened is discarded.
            await Launcher.LaunchUriAsync(new Uri("ms-settings:display"));
        }
        public void CC_Display()
        {
            // BeginInvoke queues the launch on this control's dispatcher and returns at once.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                launchDisplay();
            }));
        }
        private void UxClose_Click(object sender, RoutedEventArgs e)
        {
            // Only hides the control; no message is sent to the main UI.
            this.Visibility = Visibility.Collapsed;
        }
        //Mouse Window Drag起来
        private void UxOC_Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            try
            {
                // Throws when no window is active (null) or several are, or if DragMove fails; the
                // empty catch swallows all of these.
                Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive).DragMove();
            }
            catch { }
        }
    }
}
