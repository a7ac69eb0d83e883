/*
 * Debug output helper: ShowDebug sends a prefixed message to the debugger only when its flag is
 * true.
 */
using System;
using System.Diagnostics;
using SCM_Service.Libraries;

namespace SCM_Service.Libraries
{
    internal class Helpers
    {
        internal static void ShowDebug(string debugMsg, Boolean IsDebugging = false)
        {
            if (IsDebugging)
                NativeMethods.OutputDebugString("Debug: " + debugMsg);
        }

        internal static void Log(string logContent)
        {
           
        }
}
}
