/*
 * Watches one registry value through WMI and calls back on every change. StartWatcher picks the
 * watcher from text in the callback's method name, stops any watcher already held in the static
 * field, then builds a RegistryValueChangeEvent query and starts it. StopWatcher stops and
 * disposes that watcher. Only a callback whose method name contains "HWInfoMonitor_Watcher" has
 * any effect; others are ignored silently.
 */
using System;
using System.Management;

namespace UC_OLED_Care
{
    internal static class C_WatcherHandler
    {
        #region - External variable declarate - 
        private static ManagementEventWatcher Reg_HWInfoMonitor_Watcher = null;
        #endregion

        #region - Public Method - 

        public delegate void Delegate_EventWatcher(object sender, EventArrivedEventArgs e);

        /// <summary>
        /// Use WMI: management to monitor registry change
        /// </summary>
        /// <param name="In_CallbackFun"></param>
        public static void StartWatcher(Delegate_EventWatcher In_CallbackFun)
        {
            // Converting the MethodInfo gives its signature text, such as "Void
            // HWInfoMonitor_Watcher(System.Object, ...)", so the match is by substring.
            var methodname = Convert.ToString(In_CallbackFun.Method);

            //==-[ Clear at first ]-==
            StopWatcher(methodname);
            try
            {
                // for HWInfoMonitor
                if (methodname.IndexOf(@"HWInfoMonitor_Watcher") > -1)
                {
                    Reg_HWInfoMonitor_Watcher = new ManagementEventWatcher(new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent" + 
                                                                       @" WHERE Hive = 'HKEY_LOCAL_MACHINE'" + 
                                                                       @" AND KeyPath = '" + 
                                                                       @"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\HWInfo\Monitor".Replace(@"\", @"\\") + // replace char ( SingleChar = DobleChar ) ex. '\' = '\\'
                                                                       @"' AND ValueName = 'Counts'"));    // add args. ValueName

                    Reg_HWInfoMonitor_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                    Reg_HWInfoMonitor_Watcher.Start();
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Use WMI: management to clear monitor registry change
        /// </summary>
        /// <param name="MethodName"></param>
        public static void StopWatcher(string MethodName)
        {
            try
            {
                // for HWInfoMonitor
                if (MethodName.IndexOf(@"HWInfoMonitor_Watcher") > -1 && Reg_HWInfoMonitor_Watcher != null)
                {
                    Reg_HWInfoMonitor_Watcher.Stop();
                    Reg_HWInfoMonitor_Watcher.Dispose();
                    Reg_HWInfoMonitor_Watcher = null;
                }
            }
            catch { }
        }
        #endregion
    }
}
