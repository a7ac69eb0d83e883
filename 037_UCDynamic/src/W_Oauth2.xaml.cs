using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for W_Oauth2.xaml
    /// </summary>
    public partial class W_Oauth2 : Window
    {
        private UserControl g_Usercontrol;
        /// <summary>
        /// Same as W_Oauth except that TransferWindowSize is given 1300 by 1566, both at
        /// construction and when display settings change. The ref parameter makes the caller's
        /// variable point at this new window.
        /// </summary>
        public W_Oauth2(UserControl uc, ref W_Oauth2 window)
        {
            this.InitializeComponent();
            window = null;
            window = this;
            C_ScreenView.TransferWindowSize(window, 1300, 1566);
            // The owner is the window active at construction; if none is active it is null and
            // Window_LocationChanged then moves only windows of this type.
            window.Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            this.g_Usercontrol = uc;
        }
        private void SystemEvents_DisplaySettingsChanged(object sender, System.EventArgs e)
        {
            C_ScreenView.TransferWindowSize(this, 1300, 1566);
        }
        
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Turning Topmost on and straight off brings the window to the front without leaving
            // it always on top.
            this.Topmost = true;
            this.Topmost = false;
            // Both content hosts are emptied so only the control passed to the constructor is
            // shown.
            this.Canvas_PopMain.Content = null;
            this.Canvas_ChildContent.Content = null;
            this.Canvas_PopMain.Content = g_Usercontrol;
        }
        private void Window_LocationChanged(object sender, EventArgs e)
        {
            foreach (Window w in Application.Current.Windows)
            {
                // Matching is by type name, so this window, other W_Oauth2 windows and windows of
                // the owner's type all move to this window's top-left corner.
                if (w.GetType().Name == this.GetType().Name || (this.Owner != null && w.GetType().Name == this.Owner.GetType().Name))
                {
                    w.Top = this.Top;
                    w.Left = this.Left;
                }
            }
        }

        private IntPtr WinProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == 0x112) // WM_SYSCOMMAND
            {
                // The low four bits of a system command value are reserved by Windows, so they are
                // masked off; 0xF105 becomes 0xF100.
                int command = LOWORD(wParam.ToInt32()) & 0xFFF0;
                handled = command == 0xF100/*SC_KEYMENU*/;
            }
            // Returns 1 for every message, whether or not it was marked handled.
            return new IntPtr(1);
        }
        private static int LOWORD(int n)
        {
            return n & 0xffff;
        }

        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }
    }
}
