/*
 * Delete confirmation for a media item that closes itself when the user clicks elsewhere. SetPara
 * stores which item the confirmation belongs to and, on its first call, installs a global
 * low-level mouse hook. For a horizontal image item, hookProc closes that item's delete button on
 * any press outside this control's 250 by 70 area. Button_Delete_Click hands the stored item to
 * the upload view for deletion and resets the selected video.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UC_Case
{
    /// <summary>
    /// UC_Profile_Delete_S.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Profile_Delete_S : UserControl
    {
        public UC_Profile_Delete_S()
        {
            InitializeComponent();
        }
        private delegate nint LowLevelMouseProc(int nCode, nint wParam, nint lParam);
        private const int WH_MOUSE_LL = 14;
        private const int WM_LBUTTONDOWN = 0x201;
        private const int WM_RBUTTONDOWN = 0x204;
        private const int WM_MBUTTONDOWN = 0x207;
        /// <summary>
        /// Keeps the hook delegate referenced, so the garbage collector does not reclaim it while
        /// Windows still calls it.
        /// </summary>
        private LowLevelMouseProc _proc;
        /// <summary>
        /// Handle of the installed hook. It is static, so every instance of this control shares it.
        /// </summary>
        static nint hhook = IntPtr.Zero;
        public bool bDelete;
        private bool bHooked = false;
        private string functionmode;
        private string direction;
        private string filename;
        private int listindex;
        [DllImport("user32.dll")]
        static extern nint SetWindowsHookEx(int idHook, LowLevelMouseProc callback, nint hInstance, uint threadId);
        [DllImport("user32.dll")]
        static extern bool UnhookWindowsHookEx(nint hInstance);
        [DllImport("user32.dll")]
        static extern nint CallNextHookEx(nint idHook, int nCode, Int32 wParam, nint lParam);
        [DllImport("kernel32.dll")]
        static extern nint LoadLibrary(string lpFileName);

        public nint hookProc(int code, nint wParam, nint lParam)
        {
            // A negative code means the message must only be passed on, not processed.
            if (code >= 0)
            {
                if (wParam == (IntPtr)WM_LBUTTONDOWN || wParam == (IntPtr)WM_RBUTTONDOWN || wParam == (IntPtr)WM_MBUTTONDOWN)
                {
                    Point p = Mouse.GetPosition(this);
                    // The position is relative to this control. For example, a press at (260, 30)
                    // has X above 250 and counts as outside, while a press at (100, 40) is inside
                    // and is ignored.
                    if ((p.X < 0 || p.Y < 0 || p.X > 250 || p.Y > 70))
                    {
                        if (functionmode == "Image")
                        {
                            if (direction == "H")
                            {
                                (MainData.main_window.UploadVideo.WrapPanelImgH.Children[listindex] as UserControl_ImageVideoH).CloseDeleteBtn();
                                MainData.main_window.UploadVideo.bVideo_Stop = false;
                            }

                        }
                    }

                }
            }
            // Every message is passed along the hook chain, so clicks still reach their targets.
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

            // Later calls only update the stored item; each instance installs the hook once.
            if (!bHooked)
            {
                bHooked = true;
                _proc = hookProc;
                nint hInstance = LoadLibrary("User32");
                // Thread id 0 makes the hook global, so it sees mouse input for all threads on the
                // desktop.
                hhook = SetWindowsHookEx(WH_MOUSE_LL, _proc, hInstance, 0);
            }
        }

        private void Button_Delete_Click(object sender, RoutedEventArgs e)
        {
            bDelete = true;
            MainData.main_window.UploadVideo.Button_ProfileDelete_Click(functionmode, direction, listindex, filename);
            MainData.main_window.UploadVideo.bVideo_Stop = false;
            // When index 3 is selected, the selection moves back to the first preview and its
            // checkmark.
            if (MainData.main_window.CurrentVideoIndex == 3)
            {
                MainData.main_window.UploadVideo.bt_RandioButton_view1.IsChecked = true;
                MainData.main_window.CurrentVideoIndex = 0;
                MainData.main_window.UploadVideo.bd_Preview_ScreenSaver1.Visibility = Visibility.Visible;
                MainData.main_window.UploadVideo.img_Checkmark1.Visibility = Visibility.Visible;
                MainData.main_window.UploadVideo.bd_Preview_ScreenSaver4.Visibility = Visibility.Collapsed;
                MainData.main_window.UploadVideo.img_Checkmark4.Visibility = Visibility.Collapsed;
            }
            // Clears the stored video path and records the change before resetting the upload
            // view's update flag.
            MainData.main_window.videoPath = "";
            MainData.main_window.RecordVideoInfo();

            MainData.main_window.UploadVideo.updateFlag = 0;
        }
    }
}
