// Stand-in for the host SDK's C_Watcher: WMI event watchers (System.Management) chosen by the
// handler's method name, as the suite's own watchers do (e.g. 069_GKeyAPI/src/G_Key_API/C_Watcher.cs).
// WMI exists on Windows only: elsewhere starting one throws.
using System;
using System.Collections.Generic;
using System.Management;

namespace CS_CommonAPI
{
    public static class C_Watcher
    {
        public delegate void Delegate_EventWatcher(object sender, EventArrivedEventArgs e);

        /// <summary>Watcher name (the text a handler's method name must contain) to its WMI query.</summary>
        private static readonly KeyValuePair<string, Func<string>>[] Queries =
        {
            new KeyValuePair<string, Func<string>>("ProcessStartTrace", () => "SELECT * FROM Win32_ProcessStartTrace"),
            new KeyValuePair<string, Func<string>>("ProcessStopTrace", () => "SELECT * FROM Win32_ProcessStopTrace"),
            new KeyValuePair<string, Func<string>>("USBEventWatcher", () => "SELECT * FROM __InstanceOperationEvent WITHIN 1 WHERE TargetInstance ISA 'Win32_USBControllerDevice'"),
            new KeyValuePair<string, Func<string>>("MEG38_OLEDBTNEventWatcher", () =>
                "SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = '" +
                (C_Registry.RootPath + @"\Component\Gaming Gear\MEG381CQR_Knob\MysticLightSync").Replace(@"\", @"\\") +
                "' AND ValueName = 'Apply'"),
        };

        private static readonly Dictionary<string, ManagementEventWatcher> Watchers = new Dictionary<string, ManagementEventWatcher>();
        private static readonly object Locker = new object();

        /// <summary>
        /// Starts the watcher whose name the handler's method name contains, with the handler on
        /// its EventArrived; a watcher already running under that name is stopped first. A name
        /// matching none starts nothing.
        /// </summary>
        public static void StartWatcher(Delegate_EventWatcher In_CallbackFun)
        {
            if (In_CallbackFun == null)
                return;
            string methodName = In_CallbackFun.Method.Name;
            foreach (KeyValuePair<string, Func<string>> query in Queries)
            {
                if (methodName.IndexOf(query.Key, StringComparison.Ordinal) < 0)
                    continue;
                lock (Locker)
                {
                    Stop(query.Key);
                    var watcher = new ManagementEventWatcher(new WqlEventQuery(query.Value()));
                    watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                    watcher.Start();
                    Watchers[query.Key] = watcher;
                }
                return;
            }
        }

        /// <summary>Stops the watcher whose name MethodName contains; nothing when none runs.</summary>
        public static void StopWatcher(string MethodName)
        {
            if (string.IsNullOrEmpty(MethodName))
                return;
            foreach (KeyValuePair<string, Func<string>> query in Queries)
            {
                if (MethodName.IndexOf(query.Key, StringComparison.Ordinal) < 0)
                    continue;
                lock (Locker)
                {
                    Stop(query.Key);
                }
                return;
            }
        }

        private static void Stop(string Name)
        {
            ManagementEventWatcher watcher;
            if (!Watchers.TryGetValue(Name, out watcher))
                return;
            Watchers.Remove(Name);
            try
            {
                watcher.Stop();
            }
            catch (Exception ex)
            {
                C_Log.Print($"C_Watcher: stop {Name}: {ex.Message}");
            }
            watcher.Dispose();
        }
    }
}
