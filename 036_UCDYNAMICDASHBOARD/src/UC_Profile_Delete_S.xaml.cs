using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UC_DYNAMIC_DASHBOARD
{
    /// <summary>
    /// The delete button a user image or banner tile (UserControl_ImageVideoV) pops up. While it is
    /// shown, a low-level mouse hook closes it on a click outside it; a click on it deletes the
    /// tile's file through the LCD panel and selects the first tile again.
    /// </summary>
    public partial class UC_Profile_Delete_S : UserControl
    {
        const int WH_MOUSE_LL = 14;
        const int WM_LBUTTONDOWN = 0x0201;
        const int WM_RBUTTONDOWN = 0x0204;
        const int WM_MBUTTONDOWN = 0x0207;
        delegate IntPtr LowLevelMouseProc(int nCode, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr SetWindowsHookEx(int idHook, LowLevelMouseProc callback, IntPtr hInstance, uint threadId);
        [DllImport("user32.dll", SetLastError = true)]
        static extern bool UnhookWindowsHookEx(IntPtr hhk);
        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr CallNextHookEx(IntPtr idHook, int nCode, IntPtr wParam, IntPtr lParam);
        [DllImport("kernel32.dll")]
        static extern IntPtr LoadLibrary(string lpFileName);

        private LowLevelMouseProc _proc;
        private IntPtr hhook = IntPtr.Zero;
        private string functionmode;
        private string direction;
        private int listindex;
        private string filename;

        public UC_Profile_Delete_S()
        {
            InitializeComponent();
        }

        /// <summary>Records the tile the button deletes and hooks the mouse while it is shown.</summary>
        public void SetPara(string _functionmode, string _direction, int _listindex, string _filename)
        {
            functionmode = _functionmode;
            direction = _direction;
            listindex = _listindex;
            filename = _filename;
            if (hhook == IntPtr.Zero)
            {
                _proc = hookProc;
                hhook = SetWindowsHookEx(WH_MOUSE_LL, _proc, LoadLibrary("User32"), 0);
            }
        }

        public void UnHook()
        {
            if (hhook != IntPtr.Zero)
            {
                UnhookWindowsHookEx(hhook);
                hhook = IntPtr.Zero;
            }
        }

        private IntPtr hookProc(int code, IntPtr wParam, IntPtr lParam)
        {
            if (code >= 0 && (wParam == (IntPtr)WM_LBUTTONDOWN || wParam == (IntPtr)WM_RBUTTONDOWN || wParam == (IntPtr)WM_MBUTTONDOWN))
            {
                Point point = Mouse.GetPosition(this);
                if (point.X < 0 || point.Y < 0 || point.X > ActualWidth || point.Y > ActualHeight)
                {
                    UserControl_ImageVideoV tile = Tile(listindex);
                    if (tile != null)
                        tile.CloseDeleteBtn();
                }
            }
            return CallNextHookEx(hhook, code, wParam, lParam);
        }

        /// <summary>The tile at the index in the panel's image or banner list, or null.</summary>
        private UserControl_ImageVideoV Tile(int index)
        {
            if (MainData.Panel_OLED3 == null)
                return null;
            UIElementCollection children = functionmode == "Banner" ? MainData.Panel_OLED3.WrapPanelBannerV.Children : MainData.Panel_OLED3.WrapPanelImgV.Children;
            return index >= 0 && index < children.Count ? children[index] as UserControl_ImageVideoV : null;
        }

        private void Button_Delete_Click(object sender, RoutedEventArgs e)
        {
            if (MainData.Panel_OLED3 == null)
                return;
            MainData.Panel_OLED3.Button_ProfileDelete_Click(functionmode, direction, listindex, filename);
            if (functionmode == "Image")
            {
                MainData.Panel_OLED3.CurrentGifIndex = 1;
                MainData.Panel_OLED3.ShowDefaultImage();
                UserControl_ImageVideoV first = Tile(MainData.Panel_OLED3.CurrentGifIndex);
                if (first != null)
                    first.rdbFrame.IsChecked = true;
            }
            else if (functionmode == "Banner")
            {
                MainData.Panel_OLED3.CurrentBannerIndex = 1;
                MainData.Panel_OLED3.ShowDefaultBanner();
                UserControl_ImageVideoV first = Tile(MainData.Panel_OLED3.CurrentBannerIndex);
                if (first != null)
                    first.rdbFrame.IsChecked = true;
            }
        }
    }
}
