/*
 * Watches one fixed registry value through WMI and hands each change to a callback passed in by
 * the caller. StartWatcher picks the watch by the text of the callback's method signature, first
 * tears down any earlier watcher, then keeps the new one in a static field; StopWatcher matches
 * the same text to stop and release it.
 */
using System;
using System.Management;

namespace AlteNix
{
    public static class C_Watcher
    {
        static string ClassName = "CWatcher";

        #region Event Watcher
        public delegate void Delegate_EventWatcher(object sender, EventArrivedEventArgs e);
        static ManagementEventWatcher ZeroFrozrStatusSettingEventWatcher = null;

        #region Cooling Wizard

        public static void StartWatcher(Delegate_EventWatcher In_CallbackFun)
        {
            string MethodName = System.Convert.ToString(In_CallbackFun.Method);
            // Stopping first means a repeated start replaces the running watcher rather than
            // leaving the old one subscribed.
            StopWatcher(MethodName);

            // MethodInfo.ToString yields the return type, name and parameter types, so only a
            // callback whose method name contains this text starts a watch; any other callback
            // returns silently.
            if (MethodName.IndexOf("ZeroFrozrStatusSettingEventWatcher") > -1)
            {
                string Hive = @"HKEY_LOCAL_MACHINE";
                string KeyPath = @"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Engine";
                string ValueName = "ZeroFrozrStatus";
                // Backslashes are doubled because WQL string literals treat the backslash as an
                // escape character.
                ZeroFrozrStatusSettingEventWatcher = new ManagementEventWatcher(
                 new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE " +
                 "Hive = '" + Hive.Replace(@"\", @"\\") +
                 "' AND KeyPath = '" + KeyPath.Replace(@"\", @"\\") +
                 "' AND ValueName = '" + ValueName +
                 "'"));
                ZeroFrozrStatusSettingEventWatcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                ZeroFrozrStatusSettingEventWatcher.Start();
            }
        }

        public static void StopWatcher(string MethodName)
        {
            if (MethodName.IndexOf("ZeroFrozrStatusSettingEventWatcher") > -1)
            {
                if (ZeroFrozrStatusSettingEventWatcher != null)
                {
                    ZeroFrozrStatusSettingEventWatcher.Stop();
                    ZeroFrozrStatusSettingEventWatcher.Dispose();
                    ZeroFrozrStatusSettingEventWatcher = null;
                }
            }
        }
        #endregion

        #endregion

    }
}
