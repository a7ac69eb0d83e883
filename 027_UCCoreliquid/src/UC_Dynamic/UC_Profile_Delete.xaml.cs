/*
 * Shows a small delete confirmation for a profile radio button and hides itself when the user
 * clicks outside it. SetPara stores the radio button and, on its first call, installs a
 * system-wide low-level mouse hook whose callback collapses the control for clicks outside a 250
 * by 70 area. Delete hands the stored radio button to main_window's profile delete handler.
 */
using CS_CommonAPI;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UC_Coreliquid
{
    public partial class UC_Profile_Delete : UserControl
    {
        const int WH_MOUSE_LL = 14;
        const int WM_LBUTTONDOWN = 0x0201;
        const int WM_RBUTTONDOWN = 0x0204;
        const int WM_MBUTTONDOWN = 0x0207;
        /// <summary>
        /// Kept in a field so the delegate stays referenced while the native hook holds a pointer
        /// to it.
        /// </summary>
        LowLevelMouseProc _proc;
        /// <summary>
        /// Static, so the handle is shared by every instance; UnHook releases whichever handle was
        /// stored last.
        /// </summary>
        static IntPtr hhook = IntPtr.Zero;
        delegate IntPtr LowLevelMouseProc(int nCode, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern IntPtr SetWindowsHookEx(int idHook, LowLevelMouseProc callback, IntPtr hInstance, uint threadId);
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern bool UnhookWindowsHookEx(IntPtr hInstance);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern IntPtr CallNextHookEx(IntPtr idHook, int nCode, int wParam, IntPtr lParam);
        [DllImport("kernel32.dll")]
        static extern IntPtr LoadLibrary(string lpFileName);

        public bool bDelete = false;
        RadioButton rdb;
        bool bHooked = false;
        public UC_Profile_Delete()
        {
            InitializeComponent();
        }
        public IntPtr hookProc(int code, IntPtr wParam, IntPtr lParam)
        {
            if (code >= 0)
            {
                if ((wParam == (IntPtr)WM_LBUTTONDOWN) || (wParam == (IntPtr)WM_RBUTTONDOWN) || (wParam == (IntPtr)WM_MBUTTONDOWN))
                {
                    var point = Mouse.GetPosition(this);
                    // The position is relative to this control, so a click at (300, 40) has X
                    // above 250 and collapses it, while (100, 40) leaves it shown.
                    if (point.X < 0 || point.Y < 0 || point.X > 250 || point.Y > 70)
                    {
                        this.Visibility = Visibility.Collapsed;
                    }
                }
            }
            // Passes every event on so other hooks and applications still see the click.
            return CallNextHookEx(hhook, code, (int)wParam, lParam);
        }
        public void UnHook()
        {
            UnhookWindowsHookEx(hhook);
        }
        public void SetPara(RadioButton _rdb)
        {
            bDelete = false;
            rdb = _rdb;
            if (!bHooked)
            {
                bHooked = true;
                _proc = hookProc;
                IntPtr hModule = LoadLibrary("User32");
                hhook = SetWindowsHookEx(WH_MOUSE_LL, _proc, hModule, 0);
            }
        }
        private void Button_Delete_Click(object sender, RoutedEventArgs e)
        {
            bDelete = true;
            DataCenter.main_window.Button_ProfileDelete_Click(rdb);
            this.Visibility = Visibility.Collapsed;
        }
    }
}
