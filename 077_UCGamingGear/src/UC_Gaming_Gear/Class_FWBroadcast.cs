/*
 * Listens for a window message registered by name and turns its parameters into firmware update
 * progress. RunBackgroundProcess hooks WndProc into a WPF window and registers the message id.
 * WndProc then reads wParam as the kind of report and lParam as its value, records the step in
 * UpdateStatus and logs text through the main window on that window's thread. The remaining
 * helpers find native window handles: a console window by briefly giving it a unique title, and
 * WPF windows through WindowInteropHelper.
 */
using System;
using System.Security.Policy;
using System.Text;
using System.Threading;
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace UC_Gaming_Gear
{
    //* For Update Firmware *//
    internal class Class_FWBroadcast
    {
        /// <summary>
        /// Values carried in wParam, telling WndProc how to read lParam.
        /// </summary>
        const int BROADCAST_DFU_STEP = 1;
        const int BROADCAST_DFU_PERCENTAGE = 2;
        const int BROADCAST_DFU_EXIT_CODE = 3;
        /// <summary>
        /// Values carried in lParam when wParam is BROADCAST_DFU_STEP; UpdateStatus takes one of
        /// these.
        /// </summary>
        const int BROADCAST_DFU_STEP_START = 1;
        const int BROADCAST_DFU_STEP_SUCCESS = 2;
        const int BROADCAST_DFU_STEP_FAILURE = 3;
        /// <summary>
        /// Stays 0 until the first recognised step message arrives, then holds the last step value
        /// received: 1, 2 or 3.
        /// </summary>
        public int UpdateStatus = 0;

        /// <summary>
        /// Message id from RegisterWindowMessage, which gives every process that registers the same
        /// string the same id, so a sender in another process can reach this window with it.
        /// </summary>
        uint BroadcastMsg_Device = 0;


        #region "PARAMETERS"
        // Use P/Invoke to call the FindWindow function.
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern uint RegisterWindowMessage(string lpString);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern bool GetConsoleTitle(System.Text.StringBuilder sb, int capacity);
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern bool SetConsoleTitle(string lpConsoleTitle);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("User32.dll")]
        private static extern bool GetMessage(out MSG lpMsg, IntPtr hWnd, uint wMsgFilterMin, uint wMsgFilterMax);

        [DllImport("User32.dll")]
        private static extern bool TranslateMessage(ref MSG lpMsg);

        [DllImport("User32.dll")]
        private static extern IntPtr DispatchMessage(ref MSG lpMsg);

        [DllImport("Kernel32.dll")]
        private static extern int GetCurrentProcessId();

        /// <summary>
        /// hwnd must belong to a WPF window, because HwndSource.FromHwnd is what attaches the hook.
        /// </summary>
        public void RunBackgroundProcess(IntPtr hwnd)
        {
            var source = System.Windows.Interop.HwndSource.FromHwnd(hwnd);
            source.AddHook(WndProc);
            BroadcastMsg_Device = RegisterWindowMessage("PelraVelForce700Pro_BROADCAST");
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Messages other than the registered one pass through untouched, with handled left as
            // it was.
            if (msg == BroadcastMsg_Device)
            {
                // Invoke runs the block synchronously on the main window's dispatcher, so the
                // logging calls run on the thread that owns that window. Example: wParam 2 with
                // lParam 45 logs "45% "; wParam 1 with lParam 2 sets UpdateStatus to 2 and logs
                // success.
                DataCenter._MainWindow.Dispatcher.Invoke(() =>
                {
                    int CommandType = wParam.ToInt32();
                    switch (CommandType)
                    {
                        case BROADCAST_DFU_STEP:
                            // Any other step value is ignored, and UpdateStatus keeps its previous
                            // value.
                            switch (lParam.ToInt32())
                            {
                                case BROADCAST_DFU_STEP_START:
                                    UpdateStatus = BROADCAST_DFU_STEP_START;
                                    DataCenter._MainWindow.ProgramLogMessagePrint("Class_FWBroadcast", "\nSTART --- PelraVel Force Pro Firmware Update\n");
                                    break;
                                case BROADCAST_DFU_STEP_SUCCESS:
                                    UpdateStatus = BROADCAST_DFU_STEP_SUCCESS;
                                    DataCenter._MainWindow.ProgramLogMessagePrint("Class_FWBroadcast", "\nSUCCESS !");
                                    break;
                                case BROADCAST_DFU_STEP_FAILURE:
                                    UpdateStatus = BROADCAST_DFU_STEP_FAILURE;
                                    DataCenter._MainWindow.ProgramLogMessagePrint("Class_FWBroadcast", "\nFAILURE !");
                                    break;
                            }
                            break;
                        case BROADCAST_DFU_PERCENTAGE:
                            DataCenter._MainWindow.ProgramLogMessagePrint("Class_FWBroadcast", $"{lParam.ToInt32()}% ");
                            break;
                        case BROADCAST_DFU_EXIT_CODE:
                            DataCenter._MainWindow.ProgramLogMessagePrint("Class_FWBroadcast", $"ExitCode = {lParam.ToInt32()}");
                            break;
                    }
                });
                // Marks the message as consumed, so later hooks and the default window procedure
                // do not process it.
                handled = true;
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Finds the console window by giving it a title unique to this moment and process (tick
        /// count and process id), looking that title up, then putting the old title back.
        /// </summary>
        private IntPtr GetConsoleHwnd()
        {
            var savedConsoleTitle = new System.Text.StringBuilder(1024);
            // Saves up to 1024 characters of the current title so it can be restored after the
            // lookup.
            GetConsoleTitle(savedConsoleTitle, 1024);

            var titleBuilder = new StringBuilder();
            titleBuilder.AppendFormat("{0}/{1}", Environment.TickCount, GetCurrentProcessId());
            SetConsoleTitle(titleBuilder.ToString());

            // Wait for the window title to update
            Thread.Sleep(40);
            // With a null class name, FindWindow matches by title only; the result is zero if no
            // window carries that title.
            var handle = FindWindow(null, titleBuilder.ToString());

            // Restore title and return handle
            SetConsoleTitle(savedConsoleTitle.ToString());
            return handle;
        }

        /// <summary>
        /// WindowInteropHelper.Handle is zero if the main window's native window has not been
        /// created yet; with no main window at all this throws InvalidOperationException.
        /// </summary>
        public IntPtr GetMainWindowHandle()
        {
            var window = System.Windows.Application.Current.MainWindow;
            if (window != null)
            {
                var helper = new System.Windows.Interop.WindowInteropHelper(window);
                return helper.Handle;
            }

            throw new InvalidOperationException("No main window found.");
        }

        /// <summary>
        /// Works only for a DependencyObject hosted inside a Window; any other context, including
        /// null, throws InvalidOperationException.
        /// </summary>
        public IntPtr GetWindowHandle(object context)
        {
            if (context is System.Windows.DependencyObject dependencyObject)
            {
                var window = System.Windows.Window.GetWindow(dependencyObject);
                if (window != null)
                {
                    var helper = new System.Windows.Interop.WindowInteropHelper(window);
                    return helper.Handle;
                }
            }

            throw new InvalidOperationException("No parent window found for the provided context.");
        }
        #endregion
    }
}
