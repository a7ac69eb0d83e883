// Shared part of the gaming-gear device stand-ins: finding a device among the HID devices by the
// VID/PID pairs the plug-in's detection list (MainWindow.Detect.cs) gives, and reporting the
// commands that cannot be sent because their bytes are shown nowhere in the repo. The search and
// the once-only record are the back ends' (stubs/StandIn/C_StandIn.cs, compiled in).
using System;
using System.Diagnostics;
using PelravelHid;
using StandIn;

namespace UC_Gaming_Gear
{
    public static class DeviceStandIn
    {
        /// <summary>
        /// Records that a command was not sent: its bytes are not known. Writes the reason to the
        /// trace and to the plug-in's error log (when the main window is up) the first time.
        /// </summary>
        public static void Unsupported(string device, string command)
        {
            string text = device + "." + command + ": not sent, the device command's bytes are not in the repository";
            // The pages poll some commands every few milliseconds: each is written to the logs once.
            if (!C_StandIn.IsFirst(device + "." + command))
                return;
            Trace.WriteLine(text);
            try
            {
                WriteErrorLog(text);
            }
            catch (Exception)
            {
                // The log is best effort; a refused command must not take the page down (nor a
                // host without the main view's types: the call is kept in a method of its own).
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void WriteErrorLog(string text)
        {
            DataCenter._MainWindow?.ErrorLogMessagePrint(text);
        }

        /// <summary>Same as <see cref="Unsupported"/>, returning false for the callers that test the result.</summary>
        public static bool Fail(string device, string command)
        {
            Unsupported(device, command);
            return false;
        }

        /// <summary>
        /// The first of the (VID, PID) pairs present among the HID devices, on any of its first
        /// four interfaces: { VID, PID, MI }, or null.
        /// </summary>
        public static ushort[] FindFirst(params ushort[] vidPidPairs)
        {
            return C_StandIn.FindFirst(vidPidPairs);
        }

        /// <summary>True when any of the (VID, PID) pairs is present among the HID devices.</summary>
        public static bool IsPresent(params ushort[] vidPidPairs)
        {
            return C_StandIn.IsPresent(vidPidPairs);
        }

        /// <summary>Opens the first present (VID, PID) pair; IntPtr.Zero when none is present or it cannot be opened.</summary>
        public static IntPtr OpenFirst(params ushort[] vidPidPairs)
        {
            ushort[] ids = FindFirst(vidPidPairs);
            return ids == null ? IntPtr.Zero : HID_Basic.openMyDevice(ids[0], ids[1], ids[2], 0, 1);
        }
    }
}
