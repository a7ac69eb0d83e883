/*
 * Passes system events to the loaded plugins and tracks changes to the UI's app-package folders.
 * StartWatcher picks a WMI registry-value watcher from the callback method's name and makes sure
 * the watched value exists. It keeps one live watcher of each kind in a static field, and
 * StopWatcher shuts that watcher down. The process and session handlers read values from the event
 * or string and pass them to each non-null plugin in DynamicLoading. The two FileSystemWatcher
 * handlers share IsUpdateUIVer, UICheckPending and RemoveDateTime: a change in the UI folder
 * starts a 15-second check, and a matching package created within 5 seconds of that change counts
 * as an update rather than a removal.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using CS_CommonAPI;
using static PELRAVEL.CentralServer.C_WatcherHandler;
using static PELRAVEL.CentralServer.DataCenter;

namespace PELRAVEL.CentralServer
{
    static class C_WatcherHandler
    {
        #region Register Watcher
        //-------------------------------------------------------------------------------------------
        //Register Watcher
        //-------------------------------------------------------------------------------------------
        public delegate void Delegate_EventWatcher(object sender, EventArrivedEventArgs e);
        /// <summary>
        /// Holds at most one watcher of each kind; the field is null whenever that kind is not
        /// running.
        /// </summary>
        static ManagementEventWatcher RegPowerEventWatcher = null;
        static ManagementEventWatcher RegSessionChangeEventWatcher = null;
        public static void StartWatcher(Delegate_EventWatcher In_CallbackFun)
        {
            // MethodInfo.ToString gives the return type, name and parameter types, e.g. "Void
            // PowerEventWatcher(System.Object, System.Management.EventArrivedEventArgs)". The kind
            // is chosen by a substring test on this text, and a callback that matches neither name
            // subscribes nothing.
            var MethodName = Convert.ToString(In_CallbackFun.Method);
            // Stopping first means a second StartWatcher of the same kind replaces the running
            // watcher instead of leaving it attached.
            StopWatcher(MethodName);
            try
            {
                if (MethodName.IndexOf("PowerEventWatcher") > -1)
                {
                    // When the check reports the value missing, it is written as DWORD 0, so the
                    // value exists before the subscription starts; an existing value is kept.
                    if (!C_Registry.IsKeyNameExist("Event", "PowerChange"))
                        C_Registry.SetKeyValue("Event", "PowerChange", 0, Microsoft.Win32.RegistryValueKind.DWord);

                    // WQL string literals treat a backslash as an escape, so each backslash in the
                    // registry root plus Event\ is doubled before it goes into the
                    // HKEY_LOCAL_MACHINE query.
                    string Query_Monitor = "SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = '" + (CS_CommonAPI.DataCenter.PELRAVEL_Reg_Root + "Event\\").Replace("\\", "\\\\") + "' AND ValueName = 'PowerChange'";
                    EventQuery eventQuery = new WqlEventQuery(Query_Monitor);
                    RegPowerEventWatcher = new ManagementEventWatcher(eventQuery);
                    RegPowerEventWatcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                    RegPowerEventWatcher.Start();
                }
                else if (MethodName.IndexOf("SessionChangeEventWatcher") > -1)
                {
                    if (!C_Registry.IsKeyNameExist("Event", "SessionChange"))
                        C_Registry.SetKeyValue("Event", "SessionChange", 0, Microsoft.Win32.RegistryValueKind.DWord);

                    string Query_Monitor = "SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = '" + (CS_CommonAPI.DataCenter.PELRAVEL_Reg_Root + "Event\\").Replace("\\", "\\\\") + "' AND ValueName = 'SessionChange'";
                    EventQuery eventQuery = new WqlEventQuery(Query_Monitor);
                    RegSessionChangeEventWatcher = new ManagementEventWatcher(eventQuery);
                    RegSessionChangeEventWatcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                    RegSessionChangeEventWatcher.Start();
                }    
            }
            catch (Exception ex)
            {
                // Registry and WMI failures are only logged; the caller gets no result or
                // exception.
                C_Log.Print(ex.Message);
            }

        }
        /// <summary>
        /// Uses the same substring test as StartWatcher, so either the MethodInfo text or a bare
        /// method name works. Exceptions from Stop or Dispose are swallowed.
        /// </summary>
        public static void StopWatcher(string MethodName)
        {
            try
            {
                //Power
                if (MethodName.IndexOf("PowerEventWatcher") > -1 && RegPowerEventWatcher != null)
                {
                    RegPowerEventWatcher.Stop();
                    RegPowerEventWatcher.Dispose();
                    RegPowerEventWatcher = null;
                }
                else if (MethodName.IndexOf("SessionChangeEventWatcher") > -1 && RegSessionChangeEventWatcher != null)
                {
                    RegSessionChangeEventWatcher.Stop();
                    RegSessionChangeEventWatcher.Dispose();
                    RegSessionChangeEventWatcher = null;
                }
            }
            catch
            {
            }

        }
        #endregion
        #region Trace
        //-------------------------------------------------------------------------------------------
        //Trace
        //-------------------------------------------------------------------------------------------
        internal static void ProcessStartTrace_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // Nothing here catches exceptions, so if one plugin throws, the plugins after it in
            // the list are not called for this event.
            for (int i = 0; i < DynamicLoading.List_IPlugin_SDK.Count; i++)
            {
                if (DynamicLoading.List_IPlugin_SDK[i]._IPlugin != null)
                    DynamicLoading.List_IPlugin_SDK[i]._IPlugin.ProcessChange("START", Convert.ToString(e.NewEvent.Properties["ProcessName"].Value).ToLowerInvariant(), Convert.ToInt32(e.NewEvent.Properties["ProcessID"].Value));
            }
        }
        internal static void ProcessStopTrace_EventArrived(object sender, EventArrivedEventArgs e)
        {
            for (int i = 0; i < DynamicLoading.List_IPlugin_SDK.Count; i++)
            {
                if (DynamicLoading.List_IPlugin_SDK[i]._IPlugin != null)
                    DynamicLoading.List_IPlugin_SDK[i]._IPlugin.ProcessChange("STOP", Convert.ToString(e.NewEvent.Properties["ProcessName"].Value).ToLowerInvariant(), Convert.ToInt32(e.NewEvent.Properties["ProcessID"].Value));
            }
        }
        #endregion
        #region PowerState
        //-------------------------------------------------------------------------------------------
        //PowerState
        //-------------------------------------------------------------------------------------------
        internal static void SESSIONCHANGE_Arrived(string StrWTSSESSION)
        {
            WTSSESSION_CHANGE MC_WTSSESSION_CHANGE;

            // The TryParse result is ignored. An unknown name leaves the enum at its default value
            // 0, and that value is still forwarded. A numeric string such as "5" parses to value 5
            // whether or not a member has that value.
            Enum.TryParse(StrWTSSESSION, out MC_WTSSESSION_CHANGE);
            for (int i = 0; i < DynamicLoading.List_IPlugin_SDK.Count; i++)
            {
                if (DynamicLoading.List_IPlugin_SDK[i]._IPlugin != null)
                    DynamicLoading.List_IPlugin_SDK[i]._IPlugin.SESSIONCHANGE(MC_WTSSESSION_CHANGE);
            }
        }
        #endregion
        #region UI Change
        //-------------------------------------------------------------------------------------------
        //UI Change
        //-------------------------------------------------------------------------------------------
        static string IsUpdateUIVer = "";
        /// <summary>
        /// Is 0 while no 15-second check is queued and 1 while one is; it is changed only through
        /// Interlocked, so concurrent callbacks queue at most one check.
        /// </summary>
        static int UICheckPending = 0;
        private static DateTime RemoveDateTime;
        internal static void _FileSystemWatcher_UI_Event(object sender, FileSystemEventArgs e)
        {
            if (DataCenter.IsPassReboot)
            {
                if (String.IsNullOrWhiteSpace(IsUpdateUIVer))
                {
                    if (e.FullPath.Contains(@"9426TELLAREL.PELRAVELCenter_kzh8wxbdkxb8p"))
                    {
                        // The time is stamped before the gate, so further events during a pending
                        // check keep moving RemoveDateTime forward.
                        RemoveDateTime = DateTime.UtcNow;
                        C_Log.Print("Detect PELRAVEL Center UI changes.");
                        if (Interlocked.CompareExchange(ref UICheckPending, 1, 0) != 0)
                            return;
                        Task.Run(() =>
                        {
                            Thread.Sleep(15000);
                            if (String.IsNullOrWhiteSpace(IsUpdateUIVer))
                            {
                                C_Log.Print("Detect PELRAVEL Center UI deleted.");
                                
                                Task.Run(() =>
                                {
                                    // An IsUpdateUIVer that is still empty after the wait counts
                                    // as a removal, and the ToastServer executable in the program
                                    // folder is started for the current user.
                                    EX_Task.ExecuteTask(Path_SDK_Root + "PELRAVEL.ToastServer.exe", "", "", DataCenter.PlatformInfo.CurUserFullName, false, 2);
                                });
                            }
                            else
                            {
                                C_Log.Print("Detect PELRAVEL Center " + IsUpdateUIVer + " updating.");
                                IsUpdateUIVer = "";
                            }
                            Interlocked.Exchange(ref UICheckPending, 0);
                        });
                    }
                }
            }
        }
        internal static void _FileSystemWatcher_WindowsApps_Event(object sender, FileSystemEventArgs e)
        {
            if (e.FullPath.EndsWith("_x64__kzh8wxbdkxb8p") && e.FullPath.Contains(@"9426TELLAREL.PELRAVELCenter_"))
            {
                switch (e.ChangeType)
                {
                    case WatcherChangeTypes.Created:

                        var ts = DateTime.UtcNow.Subtract(RemoveDateTime);
                        // Example: a UI folder change at 10.000 s and this creation at 13.200 s
                        // give 3200 ms, which is under 5000, so the parsed version is stored. A
                        // creation at 16.000 s gives 6000 ms and stores an empty string. If no UI
                        // event has happened yet, RemoveDateTime is DateTime.MinValue and the gap
                        // is far too large.
                        IsUpdateUIVer = ts.TotalMilliseconds < 5000 ? ParseUIVer(e.FullPath) : "";

                        C_Log.Print($"Detect install PELRAVEL Center {ParseUIVer(e.FullPath)} [{ ts.TotalMilliseconds}].");
                        break;                       
                }
            }
        }
        static string ParseUIVer(string StrName)
        {
            Regex rx = new Regex(@"9426TELLAREL.PELRAVELCenter_(\d{1,3}.\d{1,3}.\d{1,3}.\d{1,3})_x64__kzh8wxbdkxb8p");
            var match = rx.Match(StrName);
            if (match.Success)
                return match.Groups[1].Value;
            else
                return "";
        }
        #endregion
    }
}
