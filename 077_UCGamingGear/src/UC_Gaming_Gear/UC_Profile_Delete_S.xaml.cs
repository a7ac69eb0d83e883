/*
 * Shows a small delete confirmation for one profile item and closes that item's delete button when
 * the user clicks elsewhere. SetPara stores which item is targeted and, the first time, installs a
 * system-wide low-level mouse hook. hookProc then sees every button press, works out where it
 * landed relative to this control, and for vertical image items outside the control's box calls
 * CloseDeleteBtn on the stored list entry. Button_Delete_Click asks the shared state to delete the
 * item and, for images, restores the default image. UnHook removes the hook.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Runtime.InteropServices;


namespace UC_Gaming_Gear
{
    public partial class UC_Profile_Delete_S : UserControl
    {
        /// <summary>
        /// Windows low-level mouse hook id; it receives mouse input from the whole desktop.
        /// </summary>
        private const int WH_MOUSE_LL = 14;
        private const int WM_LBUTTONDOWN = 0x201; // 左鍵按下
        private const int WM_RBUTTONDOWN = 0x204; // 右鍵按下
        private const int WM_MBUTTONDOWN = 0x207; // 中鍵按下

        private delegate IntPtr LowLevelMouseProc(int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern IntPtr SetWindowsHookEx(int idHook, LowLevelMouseProc callback, IntPtr hInstance, uint threadId);

        [DllImport("user32.dll")]
        private static extern bool UnhookWindowsHookEx(IntPtr hInstance);

        [DllImport("user32.dll")]
        private static extern IntPtr CallNextHookEx(IntPtr idHook, int nCode, int wParam, IntPtr lParam);

        [DllImport("kernel32")]
        private static extern IntPtr LoadLibrary(string lpFileName);

        /// <summary>
        /// Holds the delegate for as long as the hook lives, so the garbage collector cannot
        /// reclaim it while native code still calls through it.
        /// </summary>
        private LowLevelMouseProc _proc;
        private IntPtr hhook = IntPtr.Zero;
        /// <summary>
        /// Cleared by SetPara and set when Delete is clicked, so readers can tell whether the
        /// current target was actually deleted.
        /// </summary>
        public bool bDelete = false;
        /// <summary>
        /// Makes SetPara install the hook at most once per instance.
        /// </summary>
        private bool bHooked = false;

        private string functionmode = "";
        private string direction = "";
        private string filename = "";
        private int listindex = 0;

        public UC_Profile_Delete_S()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs for every system mouse message. A negative code must be passed on without being
        /// handled. The position is measured in this control's coordinates, so any value below 0,
        /// over 250 on X or over 70 on Y counts as outside.
        /// </summary>
        public IntPtr hookProc(int code, IntPtr wParam, IntPtr lParam)
        {
            if (code >= 0)
            {
                if (wParam == (IntPtr)WM_LBUTTONDOWN || wParam == (IntPtr)WM_RBUTTONDOWN || wParam == (IntPtr)WM_MBUTTONDOWN)
                {
                    // 獲取滑鼠相對於 UserControl 的位置
                    Point clickPosition = System.Windows.Input.Mouse.GetPosition(this);
                    if (clickPosition.X < 0 || clickPosition.Y < 0 || clickPosition.X > 250 || clickPosition.Y > 70)
                    {
                        if(functionmode == "Image" && direction == "V")
                            (DataCenter._MEG_HMI.WrapPanelImgV.Children[listindex] as UserControl_ImageVideoV).CloseDeleteBtn();
                    }
                }
            }
            // Passes every message on, so other hooks and applications still receive the click.
            return CallNextHookEx(hhook, code, (int)wParam, lParam);
        }

        public void UnHook()
        {
            UnhookWindowsHookEx(hhook);
        }

        /// <summary>
        /// Call this before showing the control: it resets bDelete and sets the target that
        /// hookProc and Button_Delete_Click use.
        /// </summary>
        public void SetPara(string _functionmode, string _direction, int _listindex, string _filename)
        {
            bDelete = false;
            functionmode = _functionmode;
            direction = _direction;
            listindex = _listindex;
            filename = _filename;

            if(!bHooked)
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
            DataCenter._MEG_HMI.Button_ProfileDelete_Click(functionmode, direction, listindex, filename);

            if (functionmode == "Image")
            {
                //delete image, show default
                DataCenter._MEG_HMI.CurrentGifIndex = 1;
                DataCenter._MEG_HMI.ShowDefaultImage();

                //Set rdbFrame checked
                if (direction == "V")
                    (DataCenter._MEG_HMI.WrapPanelImgV.Children[DataCenter._MEG_HMI.CurrentGifIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
            }
        }
    }
}
