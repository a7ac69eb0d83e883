/*
 * Starts and stops WMI watchers that fire when one of two registry values under HKEY_LOCAL_MACHINE
 * changes. StartWatcher picks which watcher to create by looking for a fixed substring in the text
 * form of the callback's method, and StopWatcher uses the same test. Callback names must therefore
 * contain "Reg_DeviceCount_Watcher" or "Reg_PSU_Connected_Watcher". Each watcher lives in a static
 * field, and starting one first stops and disposes the earlier instance.
 */
using System;
using System.Management;

namespace UC_EZ_Display
{
    internal static class C_WatcherHandler
    {
        private static ManagementEventWatcher Reg_DeviceCount_Watcher;
        private static ManagementEventWatcher Reg_PSU_Connected_Watcher;

        public delegate void Delegate_EventWatcher(object sender, EventArrivedEventArgs e);

        public static void StartWatcher(Delegate_EventWatcher In_CallbackFun)
        {
            // The method's text form includes its name, which the substring checks below match on.
            string methodName = Convert.ToString(In_CallbackFun.Method);
            // Stopping first keeps a repeated start from leaving the old watcher running alongside
            // the new one.
            StopWatcher(methodName);
            try
            {
                if (methodName.IndexOf("Reg_DeviceCount_Watcher") > -1)
                {
                    // WQL string literals need backslashes escaped, so every separator is doubled
                    // before it goes into the query.
                    string keyPath = "SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\EZ Display".Replace("\\", "\\\\");
                    Reg_DeviceCount_Watcher = new ManagementEventWatcher(new WqlEventQuery(
                        "SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = '" + keyPath + "' AND ValueName = 'Now_DeviceCount'"));
                    Reg_DeviceCount_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun.Invoke);
                    Reg_DeviceCount_Watcher.Start();
                }
                // Checked independently of the block above, so a name containing both substrings
                // starts both watchers.
                if (methodName.IndexOf("Reg_PSU_Connected_Watcher") > -1)
                {
                    string keyPath = "SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Power Supply Unit".Replace("\\", "\\\\");
                    Reg_PSU_Connected_Watcher = new ManagementEventWatcher(new WqlEventQuery(
                        "SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = '" + keyPath + "' AND ValueName = 'IsConnected'"));
                    Reg_PSU_Connected_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun.Invoke);
                    // Any exception in either block is swallowed, so a failed start gives the
                    // caller no signal.
                    Reg_PSU_Connected_Watcher.Start();
                }
            }
            catch
            {
            }
        }

        public static void StopWatcher(string MethodName)
        {
            try
            {
                // The null checks make a stop before any start, or a second stop, do nothing.
                if (MethodName.IndexOf("Reg_DeviceCount_Watcher") > -1 && Reg_DeviceCount_Watcher != null)
                {
                    Reg_DeviceCount_Watcher.Stop();
                    Reg_DeviceCount_Watcher.Dispose();
                    // Cleared so the next StartWatcher's stop call skips it.
                    Reg_DeviceCount_Watcher = null;
                }
                if (MethodName.IndexOf("Reg_PSU_Connected_Watcher") > -1 && Reg_PSU_Connected_Watcher != null)
                {
                    Reg_PSU_Connected_Watcher.Stop();
                    Reg_PSU_Connected_Watcher.Dispose();
                    Reg_PSU_Connected_Watcher = null;
                }
            }
            catch
            {
            }
        }
    }
}
