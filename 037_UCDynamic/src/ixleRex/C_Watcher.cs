using System;
using System.Management;

namespace ixleRex
{
    /// <summary>
    /// WMI event watchers, chosen by the handler's method name as the suite's other C_Watcher
    /// copies do. "RouterEvent": the router list that the My Device SDK plug-in (048) writes to
    /// the registry (Component\My Device, value device_list) has changed. WMI exists on Windows
    /// only: elsewhere starting a watcher throws.
    /// </summary>
    public static class C_Watcher
    {
        public delegate void Delegate_EventWatcher(object sender, EventArrivedEventArgs e);

        private static ManagementEventWatcher RegEvent_RouterEvent_Watcher = null;

        public static void StartWatcher(Delegate_EventWatcher In_CallbackFun)
        {
            string Called_FunctionName = Convert.ToString(In_CallbackFun.Method);

            // A second start replaces the earlier subscription.
            StopWatcher(Called_FunctionName);

            if (Called_FunctionName.IndexOf("RouterEvent") > -1)
            {
                // WQL string literals need doubled backslashes; KeyPath excludes the hive.
                RegEvent_RouterEvent_Watcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM " +
                                                                                          "RegistryValueChangeEvent " +
                                                                                          "WHERE Hive = 'HKEY_LOCAL_MACHINE' " +
                                                                                          "AND KeyPath = '" + (CS_CommonAPI.C_Registry.RootPath + @"\Component\My Device").Replace("\\", "\\\\") + "' " +
                                                                                          "AND ValueName = 'device_list'"));
                RegEvent_RouterEvent_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                RegEvent_RouterEvent_Watcher.Start();
            }
        }

        public static void StopWatcher(string MethodName)
        {
            if ((MethodName.IndexOf("RouterEvent") > -1) && (RegEvent_RouterEvent_Watcher != null))
            {
                RegEvent_RouterEvent_Watcher.Stop();
                RegEvent_RouterEvent_Watcher.Dispose();
                RegEvent_RouterEvent_Watcher = null;
            }
        }
    }
}
