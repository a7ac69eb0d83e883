using System.Runtime.InteropServices;

namespace SCM_Service.Libraries
{
    /// <summary>
    /// The user32 and kernel32 calls of the service's helpers (Constants, Helpers).
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern uint RegisterWindowMessage(string lpString);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        internal static extern void OutputDebugString(string lpOutputString);
    }
}
