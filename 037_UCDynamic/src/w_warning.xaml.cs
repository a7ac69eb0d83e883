/*
 * A non-modal warning window: the constructor sets the text, takes the first application window as
 * Owner and shows itself at once. On load it raises itself once without staying topmost. Moving it
 * moves every window whose type name matches its own or its owner's. The close button closes it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Microsoft.Win32;

namespace UC_Dynamic
{
    /// <summary>
    /// W_Warning.xaml 的互動邏輯
    /// </summary>
    public partial class W_Warning : Window
    {
        public W_Warning(string text)
        {
            InitializeComponent();
            this.warning_text.Text = text;
            this.Owner = Application.Current.Windows.OfType<Window>().FirstOrDefault();
            // Show is called inside the constructor, so `new W_Warning(text)` already displays the
            // window and returns without waiting.
            this.Show();
        }

        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            // Sizes the window to an 800×450 design through the shared scaling rule.
            C_ScreenView.TransferWindowSize(this, 800.0, 450.0);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.Topmost = true;
            this.Topmost = false;
        }

        private void Window_LocationChanged(object sender, EventArgs e)
        {
            foreach ( Window win in Application.Current.Windows )
            {
                // This follows the pop-up's rule, but here it compares against Owner directly and
                // does not pin the moved windows topmost.
                if ( win.GetType().Name == this.GetType().Name || win.GetType().Name == this.Owner.GetType().Name )
                {
                    win.Top = this.Top;
                    win.Left = this.Left;
                }
            }
        }

        private IntPtr WinProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            const int WM_SYSCOMMAND = 0x112;
            const int SC_KEYMENU = 0xF100;
            switch ( msg )
            {
                case WM_SYSCOMMAND:
                    int command = LOWORD(wParam.ToInt32()) & 0xfff0;
                    handled = command == SC_KEYMENU;
                    break;
            }
            return new IntPtr(1);
        }
        private static int LOWORD(int n)
        {
            return (n & 0xffff);
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
