/*
 * Shows a small delete confirmation for one profile list entry. SetPara must run first: it stores
 * the entry's mode, direction, index and file name and, the first time, installs a system-wide
 * low-level mouse hook. The hook watches for mouse-button presses outside the control's 250×70
 * area. For vertical image entries it then tells that list item to close its delete button.
 * Clicking Delete passes the stored entry to the HMI's delete routine and, for images, resets the
 * selection to index 1.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Windows.Interop;


namespace UC_Dynamic
{
    /// <summary>
    /// UC_Profile_Delete_S.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Profile_Delete_S : UserControl
    {
        /// <summary>
        /// WH_MOUSE_LL is the Win32 low-level mouse hook id. The three WM_ values are the left,
        /// right and middle button-down messages the hook reacts to.
        /// </summary>
        const int WH_MOUSE_LL = 14;
        const int WM_LBUTTONDOWN = 0x0201;
        const int WM_RBUTTONDOWN = 0x0204;
        const int WM_MBUTTONDOWN = 0x0207;
        /// <summary>
        /// Keeps the hook delegate referenced from this field so the garbage collector does not
        /// reclaim it while unmanaged code still calls it.
        /// </summary>
        LowLevelMouseProc _proc;

        /// <summary>
        /// Reset to false by each SetPara and set to true once Delete is clicked.
        /// </summary>
        public bool bDelete = false;
        private delegate IntPtr LowLevelMouseProc(int nCode, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// Held per instance, so UnHook removes the hook that this control installed.
        /// </summary>
        private IntPtr hhook = IntPtr.Zero;

        String functionmode;
        String direction;
        String filename;
        int listindex;
        /// <summary>
        /// Makes SetPara install the hook only once per instance.
        /// </summary>
        bool bHooked = false;

        public UC_Profile_Delete_S()
        {
            InitializeComponent();
        }

        [DllImport("user32.dll")]
        private static extern IntPtr SetWindowsHookEx(int idHook, LowLevelMouseProc callback, IntPtr hInstance, uint threadId);

        [DllImport("user32.dll")]
        private static extern bool UnhookWindowsHookEx(IntPtr hInstance);

        [DllImport("user32.dll")]
        private static extern IntPtr CallNextHookEx(IntPtr idHook, int nCode, int wParam, IntPtr lParam);

        [DllImport("kernel32.dll")]
        private static extern IntPtr LoadLibrary(String lpFileName);

        /// <summary>
        /// Runs for every mouse event on the desktop. A negative code must be passed on untouched,
        /// so only button presses with code &gt;= 0 are checked.
        /// </summary>
        public IntPtr hookProc(int code, IntPtr wParam, IntPtr lParam)
        {
            if (code >= 0 && (wParam == (IntPtr)WM_LBUTTONDOWN || wParam == (IntPtr)WM_RBUTTONDOWN || wParam == (IntPtr)WM_MBUTTONDOWN))
            {
                System.Windows.Point point = System.Windows.Input.Mouse.GetPosition(this);
                // The position is relative to this control. A press at (260, 30) lies past the
                // 250-pixel width and counts as outside.
                if ((point.X < 0) || (point.Y < 0) || (point.X > 250) || (point.Y > 70))
                {
                    if (functionmode == "Image")
                    {
                        // Only vertical image entries react. The stored listindex selects the
                        // child in WrapPanelImgV whose delete button is closed.
                        if (direction == "V")
                        {
                            (DataCenter._MEG_HMI.WrapPanelImgV.Children[listindex] as UserControl_ImageVideoV).CloseDeleteBtn();
                        }
                    }
                }
            }
            // The event is always passed on, so other hooks and the target window still receive
            // the click.
            return CallNextHookEx(hhook, code, (int)(IntPtr)wParam, lParam);
        }

        public void UnHook()
        {
            UnhookWindowsHookEx(hhook);
        }

        public void SetPara(String _functionmode, String _direction, int _listindex, String _filename)
        {
            bDelete = false;

            functionmode = _functionmode;
            direction = _direction;
            listindex = _listindex;
            filename = _filename;

            if (!bHooked)
            {
                bHooked = true;
                _proc = hookProc;
                // Supplies a module handle for SetWindowsHookEx. With threadId 0 the low-level
                // hook is global.
                IntPtr hInstance = LoadLibrary("User32");
                hhook = SetWindowsHookEx(WH_MOUSE_LL, _proc, hInstance, 0);
            }
        }

        private void Button_Delete_Click(object sender, RoutedEventArgs e)
        {
            bDelete = true;
            // Forwards the entry stored by SetPara, so a click on Delete before SetPara sends
            // default values.
            DataCenter._MEG_HMI.Button_ProfileDelete_Click(functionmode, direction, listindex, filename);

            if (functionmode == "Image")
            {
                // After an image delete, the selection is reset to index 1 and the default image
                // is shown. For vertical lists, the frame of that child is then checked.
                DataCenter._MEG_HMI.CurrentGifIndex = 1;
                DataCenter._MEG_HMI.ShowDefaultImage();

                if (direction == "V")
                {
                    (DataCenter._MEG_HMI.WrapPanelImgV.Children[DataCenter._MEG_HMI.CurrentGifIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                }
            }
        }
    }
}
