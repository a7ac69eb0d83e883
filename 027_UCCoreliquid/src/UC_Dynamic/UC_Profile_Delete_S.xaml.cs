/*
 * Shows a delete confirmation for one image or banner item in main_window_s. SetPara records the
 * mode ("Image" or "Banner"), direction ("V" or "H"), list index and file name, and installs a
 * system-wide low-level mouse hook on its first call. A click outside a 250 by 70 area makes the
 * hook close the delete button on the item at the stored index. Delete forwards the stored values
 * to main_window_s, then resets the current index to 1, shows the default view and selects item 1
 * in the matching panel.
 */
using CS_CommonAPI;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UC_Coreliquid
{
    public partial class UC_Profile_Delete_S : UserControl
    {
        const int WH_MOUSE_LL = 14;
        const int WM_LBUTTONDOWN = 0x0201;
        const int WM_RBUTTONDOWN = 0x0204;
        const int WM_MBUTTONDOWN = 0x0207;
        /// <summary>
        /// Held in a field so the delegate is not collected while the native hook still calls it.
        /// </summary>
        LowLevelMouseProc _proc;
        /// <summary>
        /// Static and shared across instances; UnHook releases the handle stored most recently.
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
        bool bHooked = false;
        string functionmode;
        string direction;
        string filename;
        int listindex;
        public UC_Profile_Delete_S()
        {
            InitializeComponent();
        }

        public IntPtr hookProc(int code, IntPtr wParam, IntPtr lParam)
        {
            if (code >= 0)
            {
                // Only left, right and middle button-down messages are checked; moves and
                // button-up events pass straight through.
                if ((wParam == (IntPtr)WM_LBUTTONDOWN) || (wParam == (IntPtr)WM_RBUTTONDOWN) || (wParam == (IntPtr)WM_MBUTTONDOWN))
                {
                    var point = Mouse.GetPosition(this);
                    // Measured against this control: a click at (-5, 20) or (120, 90) is outside,
                    // while (120, 40) is inside and changes nothing.
                    if (point.X < 0 || point.Y < 0 || point.X > 250 || point.Y > 70)
                    {
                        // Change Delete Button Display State
                        if (functionmode == "Image")
                        {
                            // listindex must be a valid child index in the chosen panel, and the
                            // child must be the matching V or H item type.
                            if (DataCenter.main_window_s != null)
                            {
                                // Direction picks the vertical or horizontal image panel; any
                                // other direction value does nothing.
                                if (direction == "V")
                                {
                                    (DataCenter.main_window_s.WrapPanelImgV.Children[listindex] as UserControl_ImageVideoV).CloseDeleteBtn();
                                }
                                else if (direction == "H")
                                {
                                    (DataCenter.main_window_s.WrapPanelImgH.Children[listindex] as UserControl_ImageVideoH).CloseDeleteBtn();
                                }
                            }
                        }
                        else if (functionmode == "Banner")
                        {
                            if (DataCenter.main_window_s != null)
                            {
                                // Same choice for the banner panels; mode values other than Image
                                // or Banner skip the update entirely.
                                if (direction == "V")
                                {
                                    (DataCenter.main_window_s.WrapPanelBannerV.Children[listindex] as UserControl_ImageVideoV).CloseDeleteBtn();
                                }
                                else if (direction == "H")
                                {
                                    (DataCenter.main_window_s.WrapPanelBannerH.Children[listindex] as UserControl_ImageVideoH).CloseDeleteBtn();
                                }
                            }
                        }
                    }
                }
            }
            // Always forwards the event, so the click still reaches its target after the delete
            // button is closed.
            return CallNextHookEx(hhook, code, (int)wParam, lParam);
        }
        public void UnHook()
        {
            UnhookWindowsHookEx(hhook);
        }
        public void SetPara(string _functionmode, string _direction, int _listindex, string _filename)
        {
            bDelete = false;
            functionmode = _functionmode;
            direction = _direction;
            listindex = _listindex;
            filename = _filename;
            // Later calls only refresh the stored item; the hook from the first call keeps running
            // until UnHook.
            if (!bHooked)
            {
                bHooked = true;
                _proc = hookProc;
                IntPtr hModule = LoadLibrary("User32");
                // With WH_MOUSE_LL and thread id 0 the hook sees mouse input from the whole
                // desktop, not just this window.
                hhook = SetWindowsHookEx(WH_MOUSE_LL, _proc, hModule, 0);
            }
        }
        private void Button_Delete_Click(object sender, RoutedEventArgs e)
        {
            bDelete = true;
            if (DataCenter.main_window_s != null)
            {
                // The main window performs the delete with the stored mode, direction, index and
                // file name; the selection reset below runs after it returns.
                DataCenter.main_window_s.Button_ProfileDelete_Click(functionmode, direction, listindex, filename);
                if (functionmode == "Image")
                {
                    // Index 1 is used, so after the delete the panel must still hold a child at
                    // index 1 of the matching item type for its radio frame to be checked.
                    DataCenter.main_window_s.CurrentGifIndex = 1;
                    DataCenter.main_window_s.ShowDefaultImage();
                    if (direction == "V")
                    {
                        (DataCenter.main_window_s.WrapPanelImgV.Children[DataCenter.main_window_s.CurrentGifIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                    }
                    else if (direction == "H")
                    {
                        (DataCenter.main_window_s.WrapPanelImgH.Children[DataCenter.main_window_s.CurrentGifIndex] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
                    }
                }
                else if (functionmode == "Banner")
                {
                    DataCenter.main_window_s.CurrentBannerIndex = 1;
                    DataCenter.main_window_s.ShowDefaultBanner();
                    if (direction == "V")
                    {
                        (DataCenter.main_window_s.WrapPanelBannerV.Children[DataCenter.main_window_s.CurrentBannerIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                    }
                    else if (direction == "H")
                    {
                        (DataCenter.main_window_s.WrapPanelBannerH.Children[DataCenter.main_window_s.CurrentBannerIndex] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
                    }
                }

            }
        }
    }
}
