/*
 * Watches WMI for power-management events and for changes to two registry values, keeping each
 * watcher in a static field so it can be stopped later. InitPowerEvents subscribes
 * PowerEventArrive to Win32_PowerManagementEvent. On suspend or automatic resume, that handler
 * logs through DataCenter._MainWindow and sets or clears DataCenter.PowerSavingMode_GM31W, unless
 * the named process it checks for is running. StartWatcher picks which registry watcher to build
 * from the callback's method name, and StopWatcher tears one down by name. Stop only reaches the
 * power watcher, and both Stop and the power handler need InitPowerEvents and
 * DataCenter._MainWindow to be set first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management; // PM event trigger           
using System.Windows.Input;   // Mouse and keyboard event handler

namespace UC_Gaming_Gear
{
    /// <summary>
    /// All state is static, so there is one set of watchers per process, and each field stays null
    /// until its start call assigns it.
    /// </summary>
    internal static class C_WatcherHandler
    {
        /// <summary>
        /// 攔截電源管理事件
        /// https://msdn.microsoft.com/zh-tw/library/aa394584(v=vs.85).aspx
        /// https://msdn.microsoft.com/en-us/library/aa394396(v=vs.85).aspx
        /// https://msdn.microsoft.com/zh-tw/library/aa394362(v=vs.85).aspx
        /// </summary>         
        private static ManagementEventWatcher PowerEventWatcher;
        /// <summary>
        /// 監聽B922TouchPanel
        /// </summary>
        private static ManagementEventWatcher Reg_B922TouchPanel_GG_Watcher = null;
        /// <summary>
        /// 監聽SilentStormAnimation
        /// </summary>
        private static ManagementEventWatcher SilentStormAnimation_EventWatcher;
        /// <summary>
        /// Maps Win32_PowerManagementEvent type codes, as strings, to log text; 7 and 18 match
        /// DataCenter.PBT_APMRESUMESUSPEND and PBT_APMRESUMEAUTOMATIC. A value with no entry passes
        /// through unchanged, and the handler compares the mapped text, so codes 4 and 18 are what
        /// trigger its two branches.
        /// </summary>
        private static readonly Dictionary<string, string> powerValues = new Dictionary<string, string>()
        {
            { "4", "Entering Suspend" },
            { "7", "Resume from Suspend" },
            { "10","Power Status Change" },
            { "11", "OEM Event" },
            { "18", "Resume Automatic" },
        };
        /// <summary>
        /// 監聽註冊表改變
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void Delegate_EventWatcher(object sender, EventArrivedEventArgs e);

        /// <summary>
        /// Start returns at once; events then arrive asynchronously on a WMI worker thread rather
        /// than the UI thread, and go to PowerEventArrive.
        /// </summary>
        public static void InitPowerEvents()
        {
            WqlEventQuery _Query = new WqlEventQuery();
            ManagementScope _Scope = new ManagementScope(@"root\CIMV2");

            // Setting only EventClassName gives a query for every instance of that class with no
            // WHERE filter, so all power event types reach the handler.
            _Query.EventClassName = "Win32_PowerManagementEvent";
            PowerEventWatcher = new ManagementEventWatcher(_Scope, _Query);
            // The handler is attached before Start, so no event is delivered without a subscriber.
            PowerEventWatcher.EventArrived += new EventArrivedEventHandler(PowerEventArrive);
            PowerEventWatcher.Start();
        }

        /// <summary>
        /// Runs on the watcher's thread, not the UI thread, which is why DeviceList is only read
        /// inside Dispatcher.Invoke.
        /// </summary>
        private static void PowerEventArrive(object sender, EventArrivedEventArgs e)
        {
            try
            {
                // Every non-null property of the event is translated and tested, not only the
                // event type; for example, a property holding 4 becomes "Entering Suspend".
                foreach (PropertyData pd in e.NewEvent.Properties)
                {
                    if (pd != null && pd.Value != null)
                    {
                        // 根據返回的值獲取解釋
                        string value = powerValues.ContainsKey(pd.Value.ToString()) ? powerValues[pd.Value.ToString()] : pd.Value.ToString();
                        if (value == "Entering Suspend")
                        {
                            // The log line is written before the process test, so it appears even
                            // when break then leaves the property loop and the flag keeps its old
                            // value.
                            DataCenter._MainWindow.WriteLog(value);
                            // LEDKeeper2 support - Begin

                            //if LEDKeeper2 exist, disable PowerSavingMode.
                            if (System.Diagnostics.Process.GetProcessesByName("LEDKeeper2").Length > 0)
                                break;

                            //12x GM31/31W/GM31WSE
                            DataCenter.PowerSavingMode_GM31W = true;
                            // Invoke blocks this thread until the UI thread has run the device
                            // check, so the handler does not go on before DeviceList has been
                            // read.
                            DataCenter._MainWindow.Dispatcher.Invoke(() =>
                            {
                                if (DataCenter._MainWindow.DeviceList.Contains("VID_0DB0&PID_0D3B") ||
                                    DataCenter._MainWindow.DeviceList.Contains("VID_0DB0&PID_0D3C"))
                                    DataCenter.PowerSavingMode_GM31W = true;
                            });
                        }
                        else if (value == "Resume Automatic")
                        {
                            // Resume follows the suspend steps in the same order (log, process
                            // test, then the flag), but clears the flag instead of setting it.
                            DataCenter._MainWindow.WriteLog("Resume Automatic");

                            //if LEDKeeper2 exist, disable PowerSavingMode.
                            if (System.Diagnostics.Process.GetProcessesByName("LEDKeeper2").Length > 0)
                                break;

                            //12x GM31/31W/GM31WSE
                            DataCenter.PowerSavingMode_GM31W = false;
                            // On resume the flag is cleared first. When either listed device is in
                            // DeviceList, the UI thread clears it again, after any UI work already
                            // queued there that sets it.
                            DataCenter._MainWindow.Dispatcher.Invoke(() =>
                            {
                                if (DataCenter._MainWindow.DeviceList.Contains("VID_0DB0&PID_0D3B") ||
                                    DataCenter._MainWindow.DeviceList.Contains("VID_0DB0&PID_0D3C"))
                                    DataCenter.PowerSavingMode_GM31W = false;
                            });

                            // LEDKeeper2 support - End
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // Any failure while reading the event is reduced to its message in the log and not
                // rethrown.
                DataCenter._MainWindow.WriteLog(exp.Message);
            }
        }

        public static void Stop()
        {
            // Stops only the power watcher; it throws NullReferenceException if InitPowerEvents
            // has not run, and the registry watchers keep running.
            PowerEventWatcher.Stop();
        }

        /// <summary>
        /// 啟動WMI監聽
        /// </summary>
        /// <param name="In_CallbackFun"></param>
        /// <param name="ValueName"></param>
        public static void StartWatcher(Delegate_EventWatcher In_CallbackFun, string ValueName)
        {
            // MethodInfo.ToString gives the signature, e.g. "Void
            // B922TouchPanel_GG_EventWatcher(System.Object,
            // System.Management.EventArrivedEventArgs)", so the tests below find the handler's
            // name as a substring anywhere in it.
            string cbf = Convert.ToString(In_CallbackFun.Method);

            // The else below pairs with the inner null test: the first call creates the
            // touch-panel watcher, and any later call stops, disposes and rebuilds it, so only one
            // exists and the newest ValueName applies.
            if (cbf.IndexOf("B922TouchPanel_GG_EventWatcher") > -1)
                if (Reg_B922TouchPanel_GG_Watcher == null)
                {
                    // KeyPath backslashes are doubled because WQL string literals treat a
                    // backslash as an escape. ValueName goes through EscapeWql for the same
                    // reason, and a null ValueName concatenates as an empty string.
                    Reg_B922TouchPanel_GG_Watcher = new ManagementEventWatcher(
                        new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' " +
                                          @"AND KeyPath = '" + @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\MEG_HMI\MEG Trident X2 HMI".Replace(@"\", @"\\") + "' AND ValueName = '" + EscapeWql(ValueName) + "'")
                    );
                    // In_CallbackFun can be wrapped in an EventArrivedEventHandler because
                    // Delegate_EventWatcher has the same signature.
                    Reg_B922TouchPanel_GG_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                    Reg_B922TouchPanel_GG_Watcher.Start();
                }
                else
                {
                    Reg_B922TouchPanel_GG_Watcher.Stop();
                    Reg_B922TouchPanel_GG_Watcher.Dispose();
                    Reg_B922TouchPanel_GG_Watcher = null;
                    Reg_B922TouchPanel_GG_Watcher = new ManagementEventWatcher(
                        new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' " +
                                          @"AND KeyPath = '" + @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\MEG_HMI\MEG Trident X2 HMI".Replace(@"\", @"\\") + "' AND ValueName = '" + EscapeWql(ValueName) + "'")
                    );
                    Reg_B922TouchPanel_GG_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                    Reg_B922TouchPanel_GG_Watcher.Start();
                }

            // This test is independent of the one above. This branch has no null test, so it
            // builds and starts a new watcher on every matching call, with the value name fixed in
            // the query.
            if (cbf.IndexOf("SilentStormAnimation_EventWatcher") > -1)
            {
                SilentStormAnimation_EventWatcher = new ManagementEventWatcher(
                    new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' " +
                                      @"AND KeyPath = '" + @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\MEG_VisionX".Replace(@"\", @"\\") + @"' AND ValueName = 'SilentStormAnimation'")
                );
                SilentStormAnimation_EventWatcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                SilentStormAnimation_EventWatcher.Start();
            }
        }

        /// <summary>
        /// Escapes a value for a single-quoted WQL literal. Backslashes are doubled before quotes
        /// are escaped, so the backslash put in front of a quote is not doubled again: a'b\c
        /// becomes a\'b\\c. Null is returned as null.
        /// </summary>
        private static string EscapeWql(string value)
        {
            return value == null ? value : value.Replace(@"\", @"\\").Replace("'", @"\'");
        }

        /// <summary>
        /// 停止WMI監聽
        /// </summary>
        /// <param name="MethodName"></param>
        public static void StopWatcher(string MethodName)
        {
            // Unlike StartWatcher, this test needs the name at index 0, so MethodName must begin
            // with the handler name; a full signature string starting with "Void " would not
            // match.
            if (MethodName.IndexOf("B922TouchPanel_GG_EventWatcher") == 0)
                if (Reg_B922TouchPanel_GG_Watcher != null)
                {
                    Reg_B922TouchPanel_GG_Watcher.Stop();
                    Reg_B922TouchPanel_GG_Watcher.Dispose();
                    // Clearing the field after Stop and Dispose lets the next StartWatcher take
                    // its create path rather than the rebuild path.
                    Reg_B922TouchPanel_GG_Watcher = null;
                }
            if (MethodName.IndexOf("SilentStormAnimation_EventWatcher") == 0)
                if (SilentStormAnimation_EventWatcher != null)
                {
                    SilentStormAnimation_EventWatcher.Stop();
                    SilentStormAnimation_EventWatcher.Dispose();
                    // With the field null, a repeated StopWatcher for the same name does nothing.
                    SilentStormAnimation_EventWatcher = null;
                }
        }
    }
}
