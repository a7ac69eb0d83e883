/*
 * Window that shows a given user control in Canvas_PopMain once loaded, sized through
 * C_ScreenView.TransferWindowSize with zero arguments at construction and on display changes. The
 * constructor stores itself in the caller's variable through the ref parameter. When the window
 * moves, every open window of its own type or its owner's type is moved to the same top-left
 * corner. WinProc marks WM_SYSCOMMAND keyboard-menu commands as handled.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for W_Oauth.xaml
    /// </summary>
    public partial class W_Oauth : Window
    {
        private UserControl g_Usercontrol;
        public W_Oauth(UserControl uc, ref W_Oauth window)
        {
            this.InitializeComponent();
            // The caller's variable passed by ref is pointed at this new window, so the caller's
            // field always refers to the latest instance.
            window = null;
            window = this;
            C_ScreenView.TransferWindowSize(window, 0, 0);
            // The owner is the window active at construction; if none is active it is null and
            // Window_LocationChanged then matches this window's type alone.
            window.Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            this.g_Usercontrol = uc;
        }
        private void SystemEvents_DisplaySettingsChanged(object sender, System.EventArgs e)
        {
            C_ScreenView.TransferWindowSize(this, 0, 0);
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Turning Topmost on and straight off brings the window to the front without leaving
            // it always on top.
            this.Topmost = true;
            this.Topmost = false;
            // Both content hosts are emptied so only the stored control ends up shown.
            this.Canvas_PopMain.Content = null;
            this.Canvas_ChildContent.Content = null;
            this.Canvas_PopMain.Content = g_Usercontrol;
        }
        private void Window_LocationChanged(object sender, EventArgs e)
        {
            foreach (Window w in Application.Current.Windows)
            {
                // Compares type names rather than references, so this window itself and any other
                // window of the same or owner's type are all matched.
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
                // Windows uses the low four bits of system command values internally, so they are
                // masked off before the comparison; 0xF10D becomes 0xF100.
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
