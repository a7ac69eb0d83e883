/*
 * A pop-up window that publishes itself through Class_Login._W_PopContent and sizes itself to a
 * 3264×1836 design through C_ScreenView.TransferWindowSize. It sizes itself again whenever the
 * display settings change. On load it moves onto the first application window and raises both
 * windows. Later moves, such as a drag from the top thumb, carry matching windows along. A hook on
 * the window procedure marks system-menu keyboard commands as handled.
 */
using CS_CommonAPI;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;

namespace UC_Dynamic
{
    /// <summary>
    /// W_SC_PopContent.xaml 的互動邏輯
    /// </summary>
    public partial class W_SC_PopContent : Window
    {
        /// <summary>
        /// True only while Window_Loaded repositions the window, so those Top/Left writes do not
        /// set off Window_LocationChanged.
        /// </summary>
        private bool bActive = false;
        internal bool bApplyYesNo;

        public W_SC_PopContent()
        {
            InitializeComponent();
            Class_Login._W_PopContent = null;
            // The constructor sets this reference before sizing, because TransferWindowSize, the
            // display handler and LocationChanged all reach the window through it.
            Class_Login._W_PopContent = this;

            C_ScreenView.TransferWindowSize(Class_Login._W_PopContent, 3264.0, 1836.0);

            // SingleOrDefault gives null when no window is active, leaving Owner unset. It throws
            // if more than one window reports IsActive.
            Class_Login._W_PopContent.Owner = Application.Current.Windows
                .OfType<Window>()
                .SingleOrDefault(x => x.IsActive);

            // Add resolution change detection
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);
            // Also handle window location changes
            this.LocationChanged += Window_LocationChanged;
        }

        internal void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            // Recalculate window size when resolution changes
            C_ScreenView.TransferWindowSize(Class_Login._W_PopContent, 3264.0, 1836.0);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            bActive = true;
            Window mainWindow = Application.Current.Windows
                .OfType<Window>()
                .FirstOrDefault();
            if (mainWindow != null)
            {
                // 對齊位置
                Class_Login._W_PopContent.Top = mainWindow.Top;
                Class_Login._W_PopContent.Left = mainWindow.Left;

                // 優先順序操作
                mainWindow.Topmost = true;
                mainWindow.Topmost = false;
                this.Topmost = true;
                this.Topmost = false;
            }
            bActive = false;
        }


        private void Window_LocationChanged(object sender, EventArgs e)
        {
            if (bActive) return;

            // Every window whose type name matches this pop-up or its owner is moved to this
            // position and pinned topmost; with no Owner only the pop-up type matches.
            foreach (Window win in Application.Current.Windows)
            {
                if (win.GetType().Name == Class_Login._W_PopContent.GetType().Name ||
                    (Class_Login._W_PopContent.Owner != null &&
                     win.GetType().Name == Class_Login._W_PopContent.Owner.GetType().Name))
                {
                    win.Left = Class_Login._W_PopContent.Left;
                    win.Top = Class_Login._W_PopContent.Top;
                    win.Topmost = true;
                }
            }
        }

        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            // DragMove only works while the left mouse button is held down. Each step of the drag
            // raises LocationChanged.
            this.DragMove();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {

        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // System menu event
            HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
            if (source != null)
                source.AddHook(WinProc);
        }

        private IntPtr WinProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            const int WM_SYSCOMMAND = 0x112;
            const int SC_KEYMENU = 0xF100;
            switch (msg)
            {
                case WM_SYSCOMMAND:
                    // The low four bits of a system command are masked off before comparing. For
                    // example, wParam 0xF100 (or 0xF10x) gives SC_KEYMENU, so pressing Alt or F10
                    // does not open the system menu.
                    int command = LOWORD(wParam.ToInt32()) & 0xfff0;
                    handled = command == SC_KEYMENU;
                    break;
            }
            // HwndSource uses this return value only when handled is true.
            return new IntPtr(1);
        }
        private static int LOWORD(int n)
        {
            // Keeps the low 16 bits. For example, 0x0001F100 becomes 0xF100.
            return (n & 0xffff);
        }

        private void ClosePopWindow()
        {
            // Hides cv_SC_Message before the window closes.
            this.cv_SC_Message.Visibility = Visibility.Hidden;
            this.Close();
        }
    }
}
