/*
 * Keeps up to three WMI watchers. Each one raises an event when a single value under
 * HKEY_LOCAL_MACHINE changes: Mode under the User Scenario key, and CoolingWizardMode and
 * NV_Refresh under the Engine key. A start method turns the callback's method into text, stops the
 * matching existing watcher, and starts a new one only if that text contains the expected handler
 * name. The callback's method name therefore decides which watcher it drives; a callback with any
 * other name starts nothing. Every start and stop method swallows all exceptions.
 */
using System;
using System.Management;

namespace UC_User_Scenario
{
    internal static class C_WatcherHandler
    {
        /// <summary>
        /// Each field holds the running watcher for one registry value, or null when none is
        /// running. The stop methods reset it to null.
        /// </summary>
        private static ManagementEventWatcher Reg_Mode_Watcher = null;
        private static ManagementEventWatcher Reg_CoolingWizard_Watcher = null;
        private static ManagementEventWatcher Reg_NV_Watcher = null;

        /// <summary>
        /// The signature matches EventArrivedEventHandler so the callback can be wrapped as one
        /// when it is attached.
        /// </summary>
        public delegate void Delegate_EventWatcher(object sender, EventArrivedEventArgs e);
        public static void StartWatcher(Delegate_EventWatcher In_CallbackFun)
        {
            try
            {
                // The WMI query needs the full key path below the hive, unlike the shorter path
                // passed to IsKeyExist.
                string path = @"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\User Scenario\User Scenario\";
                if (CS_CommonAPI.C_Registry.IsKeyExist(@"Component\User Scenario\User Scenario\"))
                {
                    string q = "";
                    #region Stop_Watcher
                    // A MethodInfo turns into its signature text, such as "Void
                    // UserModeEventWatcher(System.Object,
                    // System.Management.EventArrivedEventArgs)", and the name checks below run
                    // against that text.
                    q = Convert.ToString(In_CallbackFun.Method, DataCenter.TheCulture);
                    // Stopping first releases any earlier watcher before the field is overwritten,
                    // so repeated starts do not leave an orphaned watcher running.
                    StopWatcher(q);
                    #endregion

                    #region Start_Watcher
                    if (q.IndexOf("UserModeEventWatcher") > -1)
                    {
                        // WQL string literals treat the backslash as an escape, so every separator
                        // in the key path is doubled.
                        Reg_Mode_Watcher = new ManagementEventWatcher(
                        new WqlEventQuery
                        ("SELECT * FROM RegistryValueChangeEvent WHERE " +
                           "Hive = 'HKEY_LOCAL_MACHINE' AND " +
                           "KeyPath = '" + path.Replace(@"\", @"\\") + "' AND " +
                           "ValueName = 'Mode'"));
                        // The event is raised on a WMI thread, so the callback runs off the UI
                        // thread.
                        Reg_Mode_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                        Reg_Mode_Watcher.Start();
                    }
                    #endregion
                }
            }
            catch
            {

            }
        }

        public static void StartWatcher_CoolingWizard(Delegate_EventWatcher In_CallbackFun)
        {
            try
            {
                // Same pattern as StartWatcher, but it targets the Engine key and the
                // CoolingWizardMode value.
                string path = @"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Engine\";
                if (CS_CommonAPI.C_Registry.IsKeyExist(@"Component\Engine\"))
                {
                    string q = "";
                    #region Stop_Watcher
                    // Stops any existing cooling-wizard watcher before it is replaced.
                    q = Convert.ToString(In_CallbackFun.Method, DataCenter.TheCulture);
                    StopWatcher_CoolingWizard(q);
                    #endregion

                    #region Start_Watcher
                    // Only a callback whose signature text contains CoolingWizardEventWatcher
                    // creates the watcher.
                    if (q.IndexOf("CoolingWizardEventWatcher") > -1)
                    {
                        Reg_CoolingWizard_Watcher = new ManagementEventWatcher(
                        new WqlEventQuery
                        ("SELECT * FROM RegistryValueChangeEvent WHERE " +
                           "Hive = 'HKEY_LOCAL_MACHINE' AND " +
                           "KeyPath = '" + path.Replace(@"\", @"\\") + "' AND " +
                           "ValueName = 'CoolingWizardMode'"));
                        Reg_CoolingWizard_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                        Reg_CoolingWizard_Watcher.Start();
                    }
                    #endregion
                }
            }
            catch
            {

            }
        }

        public static void StartWatcher_NV(Delegate_EventWatcher In_CallbackFun)
        {
            try
            {
                // Shares the Engine key with the cooling-wizard watcher but listens to the
                // NV_Refresh value instead.
                string path = @"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Engine\";
                if (CS_CommonAPI.C_Registry.IsKeyExist(@"Component\Engine\"))
                {
                    string q = "";
                    #region Stop_Watcher
                    // As above, any existing NV watcher is released before it is replaced.
                    q = Convert.ToString(In_CallbackFun.Method, DataCenter.TheCulture);
                    StopWatcher_NV(q);
                    #endregion

                    #region Start_Watcher
                    // Only a callback whose signature text contains NV_EventWatcher creates the
                    // watcher.
                    if (q.IndexOf("NV_EventWatcher") > -1)
                    {
                        Reg_NV_Watcher = new ManagementEventWatcher(
                        new WqlEventQuery
                        ("SELECT * FROM RegistryValueChangeEvent WHERE " +
                           "Hive = 'HKEY_LOCAL_MACHINE' AND " +
                           "KeyPath = '" + path.Replace(@"\", @"\\") + "' AND " +
                           "ValueName = 'NV_Refresh'"));
                        Reg_NV_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                        Reg_NV_Watcher.Start();
                    }
                    #endregion
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Stop matches the handler name anywhere in the text (IndexOf > -1), so a full method
        /// signature that starts with the return type still matches.
        /// </summary>
        public static void StopWatcher(string MethodName)
        {
            // The watcher is released only while the User Scenario key exists and the name
            // matches; otherwise the field is left as it is.
            try
            {
                //User Mode
                if (CS_CommonAPI.C_Registry.IsKeyExist(@"Component\User Scenario\User Scenario\"))
                {
                    if (MethodName.IndexOf("UserModeEventWatcher") > -1)
                    {
                        if (Reg_Mode_Watcher != null)
                        {
                            // Stop, then Dispose, then null, so the next start call sees no
                            // watcher and creates a fresh one.
                            Reg_Mode_Watcher.Stop();
                            Reg_Mode_Watcher.Dispose();
                            Reg_Mode_Watcher = null;
                        }
                    }
                }
            }
            catch
            {

            }
        }

        public static void StopWatcher_CoolingWizard(string MethodName)
        {
            try
            {
                // The watcher is stopped only while the Engine key exists.
                if (CS_CommonAPI.C_Registry.IsKeyExist(@"Component\Engine\"))
                {
                    if (MethodName.IndexOf("CoolingWizardEventWatcher") > -1)
                    {
                        if (Reg_CoolingWizard_Watcher != null)
                        {
                            Reg_CoolingWizard_Watcher.Stop();
                            Reg_CoolingWizard_Watcher.Dispose();
                            Reg_CoolingWizard_Watcher = null;
                        }
                    }
                }
            }
            catch
            {

            }
        }

        public static void StopWatcher_NV(string MethodName)
        {
            try
            {
                // The NV watcher is likewise stopped only while the Engine key exists and the name
                // matches.
                if (CS_CommonAPI.C_Registry.IsKeyExist(@"Component\Engine\"))
                {
                    if (MethodName.IndexOf("NV_EventWatcher") > -1)
                    {
                        if (Reg_NV_Watcher != null)
                        {
                            Reg_NV_Watcher.Stop();
                            Reg_NV_Watcher.Dispose();
                            Reg_NV_Watcher = null;
                        }
                    }
                }
            }
            catch
            {

            }
        }
    }
}
