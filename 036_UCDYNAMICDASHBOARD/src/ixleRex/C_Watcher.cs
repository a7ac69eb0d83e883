using System;
using System.Collections.Generic;
using System.Management;

namespace ixleRex
{
    /// <summary>
    /// WMI event watchers on the LCD values of Component\DYNAMIC DASHBOARD\LCD, chosen by the
    /// handler's method name as the suite's other C_Watcher copies do: "IsController" watches
    /// 4490Controllable, "ControlDone" IsControlDone and "Ready" 4490Ready. WMI exists on
    /// Windows only: elsewhere starting a watcher throws.
    /// </summary>
    public static class C_Watcher
    {
        public delegate void Delegate_EventWatcher(object sender, EventArrivedEventArgs e);

        private static readonly string[,] Values =
        {
            { "IsController", "4490Controllable" },
            { "ControlDone", "IsControlDone" },
            { "Ready", "4490Ready" },
        };

        private static readonly Dictionary<string, ManagementEventWatcher> Watchers = new Dictionary<string, ManagementEventWatcher>();

        public static void StartWatcher(Delegate_EventWatcher In_CallbackFun)
        {
            string Called_FunctionName = Convert.ToString(In_CallbackFun.Method);

            // A second start replaces the earlier subscription.
            StopWatcher(Called_FunctionName);

            for (int i = 0; i < Values.GetLength(0); i++)
            {
                if (Called_FunctionName.IndexOf(Values[i, 0]) > -1)
                {
                    // WQL string literals need doubled backslashes; KeyPath excludes the hive.
                    ManagementEventWatcher watcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM " +
                                                                                               "RegistryValueChangeEvent " +
                                                                                               "WHERE Hive = 'HKEY_LOCAL_MACHINE' " +
                                                                                               "AND KeyPath = '" + (CS_CommonAPI.C_Registry.RootPath + @"\Component\DYNAMIC DASHBOARD\LCD").Replace("\\", "\\\\") + "' " +
                                                                                               "AND ValueName = '" + Values[i, 1] + "'"));
                    watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                    watcher.Start();
                    lock (Watchers)
                    {
                        Watchers[Values[i, 0]] = watcher;
                    }
                    return;
                }
            }
        }

        public static void StopWatcher(string MethodName)
        {
            for (int i = 0; i < Values.GetLength(0); i++)
            {
                if (MethodName.IndexOf(Values[i, 0]) > -1)
                {
                    ManagementEventWatcher watcher;
                    lock (Watchers)
                    {
                        if (!Watchers.TryGetValue(Values[i, 0], out watcher))
                            return;
                        Watchers.Remove(Values[i, 0]);
                    }
                    watcher.Stop();
                    watcher.Dispose();
                    return;
                }
            }
        }
    }
}
