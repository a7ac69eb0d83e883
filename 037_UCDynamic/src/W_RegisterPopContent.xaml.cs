/*
 * Pop-up host control with a navigation stack kept in Class_Login._PopWindow_Stack: setUC pushes a
 * control and shows it, BackUC pops back to the one beneath. It also shows a warning overlay and a
 * ShowPop element on request. Whenever the warning is dismissed, or the control becomes invisible,
 * it asks the main UI to hide its pop-up mask. Closing puts a fresh instance in
 * DataCenter._W_RegisterPopContent and empties the stack.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using System.Linq;
using ixleRex;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using Microsoft.Win32;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for W_RegisterPopContent.xaml
    /// </summary>
    public partial class W_RegisterPopContent : UserControl
    {
        /// <summary>
        /// Set only while Window_Loaded toggles Topmost, so location changes caused by that toggle
        /// are not taken for a drag.
        /// </summary>
        bool bActive = false;
        /// <summary>
        /// Set while the left button is held on the warning; a location change during that time
        /// sets bMouseMove, so the release counts as a drag rather than a click.
        /// </summary>
        bool bMouseLeftDown = false;
        bool bMouseMove = false;
        public W_RegisterPopContent(UserControl uc, ref W_RegisterPopContent window)
        {
            C_Log.Print("New Mask");
            this.InitializeComponent();
            // Subscribes to a static system event for the lifetime of the process; the handler
            // below does nothing.
            SystemEvents.DisplaySettingsChanged += this.SystemEvents_DisplaySettingsChanged;
            window = null;
            window = this;
            // Each construction replaces the shared stack, dropping whatever the previous instance
            // had pushed.
            Class_Login._PopWindow_Stack = new System.Collections.Generic.Stack<UserControl>();
            Class_Login._PopWindow_Stack.Push(uc);
        }
        private void SystemEvents_DisplaySettingsChanged(object sender, System.EventArgs e)
        {
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Canvas_PopMain.Content = null;
            Canvas_ChildContent.Content = null;
            // First() on a Stack enumerates from the top, so this shows the most recently pushed
            // control.
            Canvas_PopMain.Content = Class_Login._PopWindow_Stack.First();
            bActive = true;
            // Takes the first window in the application's list, which need not be the one hosting
            // this control.
            var window = Application.Current.Windows.OfType<Window>().FirstOrDefault();
            if (window != null)
            {
                window.Topmost = true;
                window.Topmost = false;
            }
            bActive = false;
        }
        public void setUC(UserControl uc)
        {
            Class_Login._PopWindow_Stack.Push(uc);
            // Push then First shows the control just pushed, e.g. pushing B onto [A] displays B.
            Canvas_PopMain.Content = Class_Login._PopWindow_Stack.First();
        }
        public void BackUC()
        {
            // Needs at least two entries: Pop throws on an empty stack, and First throws if the
            // pop leaves none.
            Class_Login._PopWindow_Stack.Pop();
            Canvas_PopMain.Content = Class_Login._PopWindow_Stack.First();
        }

        public void setWindowBackground( System.Windows.Media.Imaging.BitmapImage image)
        {
            ImageBrush background = new ImageBrush();
            background.ImageSource = image;
            // The image is used as an ImageBrush that fills Canvas_Main's background.
            Canvas_Main.Background = background;
        }
        private void Window_LocationChanged(object sender, EventArgs e)
        {
            // Moves caused by the Topmost toggle in Window_Loaded are ignored.
            if (bActive)
                return;

            if (bMouseLeftDown)
                bMouseMove = true;
        }

        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }
        public void Close_Window()
        {
            // Clearing Popup_flag makes later CloseWindow calls do nothing until it is set again.
            Class_Login.Popup_flag = false;
            // The new instance's constructor builds a new stack holding an empty UserControl; the
            // Clear below then leaves it with no entries until setUC is called.
            DataCenter._W_RegisterPopContent = new W_RegisterPopContent(new UserControl(), ref DataCenter._W_RegisterPopContent);
            Class_Login._PopWindow_Stack.Clear();
        }    
        public void CloseWindow()
        {
            // Only acts while Popup_flag is set: it shows the login pop-up again, replaces the
            // shared instance and empties the new stack.
            if (Class_Login.Popup_flag)
                {
                DataCenter._RegisterLogin.Pop_Login.Visibility = Visibility.Visible;
                DataCenter._W_RegisterPopContent = new W_RegisterPopContent(new UserControl(), ref DataCenter._W_RegisterPopContent);
                Class_Login._PopWindow_Stack.Clear();
            }
        }
        private void Visible_Changed(object sender, DependencyPropertyChangedEventArgs e)
        {
           
        }
        private IntPtr WinProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == 0x112) // WM_SYSCOMMAND
            {
                // The low four bits of a system command value are reserved by Windows and are
                // masked off; 0xF10D becomes 0xF100.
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

        private void Warning_Close_Click(object sender, RoutedEventArgs e)
        {
            // Unlike a click on the warning area, the close button also clears the warning text.
            this.Warning_Main.Visibility = Visibility.Collapsed;
            this.warning_text.Text = "";
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        private void Warning_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            bMouseLeftDown = true;
        }

        private void Warning_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A press and release with no window move in between counts as a click and closes the
            // warning; both flags are reset after every release.
            if (!bMouseMove)
            {
                this.Warning_Main.Visibility = Visibility.Collapsed;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            }
            bMouseLeftDown = false;
            bMouseMove = false;
        }

        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool bV = (bool)e.NewValue;
            // Hiding the control also closes the warning and hides the main UI's mask, and clears
            // the drag flags so a press that started before hiding is not counted later.
            if (!bV)
            {
                this.Warning_Main.Visibility = Visibility.Collapsed;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                bMouseLeftDown = false;
                bMouseMove = false;
            }
        }

        public void Show_Warning (string text)
        {
            // Shows the warning only; it does not ask the main UI to show its mask.
            this.warning_text.Text = text;
            this.Warning_Main.Visibility = Visibility.Visible;
        }
        public void Show_Pop ()
        {
            ShowPop.Visibility = Visibility.Visible;
        }
        public void Hide_Pop ()
        {
            ShowPop.Visibility = Visibility.Collapsed;
        }

        private void WarningClose_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
