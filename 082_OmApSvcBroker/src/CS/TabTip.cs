/*
 * Shows or hides the touch keyboard. When no TabTip process is running, it starts TabTip.exe from
 * a fixed install path; otherwise it toggles the running keyboard through the COM ITipInvocation
 * interface, passing the desktop window handle.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace OmApSvcBroker.CS
{
    partial class TabTip
    {
        [ComImport]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        [Guid("37c994e7-432b-4834-a2f7-dce1f13b834b")]
        interface ITipInvocation
        {
            void Toggle(IntPtr hwnd);
        }

        public static void ShowHideTapTip()
        {
            if (Process.GetProcessesByName("TabTip").Length == 0)
            {
                string tabTipPath = @"C:\Program Files\Common Files\microsoft shared\ink\TabTip.exe";
                using (Process process = new Process())
                {
                    process.StartInfo.FileName = tabTipPath;
                    process.Start();
                }
            }
            else
            {
                UIHostNoLaunch uiHostNoLaunch = new UIHostNoLaunch();
                try
                {
                    ((ITipInvocation)uiHostNoLaunch).Toggle(NativeMethods.GetDesktopWindow());
                }
                catch (Exception ex)
                {
                    // COM errors go only to the debugger output, and the object is released in
                    // every case.
                    NativeMethods.OutputDebugString(ex.ToString());
                }
                finally
                {
                    Marshal.ReleaseComObject(uiHostNoLaunch);
                }
            }

        }
    }
}
