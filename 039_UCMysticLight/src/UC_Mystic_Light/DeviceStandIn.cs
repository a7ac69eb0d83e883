// Shared part of the lighting page's device stand-ins (Class_GM11, Class_GM30, Class_GM31,
// Class_GK_Strike, Multimedia.Device_Gamepad), which find their device among the HID devices by its
// own IDs through 077's DeviceStandIn.IsPresent: refusing the commands whose bytes no file of the
// repo gives (written to the trace and to the plug-in's error log, once per command).
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace UC_Mystic_Light
{
    public static class DeviceStandIn
    {
        private static readonly HashSet<string> logged = new HashSet<string>();

        /// <summary>Refuses a command that cannot be sent; logs it the first time. Always false.</summary>
        public static bool Refuse(string device, string command)
        {
            string text = device + "." + command + ": not sent, the device command's bytes are not in the repository";
            lock (logged)
            {
                if (!logged.Add(device + "." + command))
                    return false;
            }
            Trace.WriteLine(text);
            try
            {
                WriteErrorLog(text);
            }
            catch (Exception)
            {
                // The log is best effort (and the main view's types may not load in the host).
            }
            return false;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void WriteErrorLog(string text)
        {
            MainData.LogMessage?.WriteErrLog(text);
        }
    }
}
