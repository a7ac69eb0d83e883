/*
 * Declares the Win32 SetProcessAffinityMask import that the startup commands use to set which
 * processors a process may run on.
 */
using System;
using System.Runtime.InteropServices;

namespace PELRAVEL.NotifyServer
{
    static class Define_Dll
    {
        [DllImport("kernel32.dll", EntryPoint = "SetProcessAffinityMask")]
        public static extern bool SetProcessAffinityMask(IntPtr hProcess, UIntPtr dwProcessAffinityMask);
    }
}
