/*
 * Watches one registry value through WMI and hands each change to the caller's callback.
 * StartWatcher first stops any watcher already running, so the shared static field holds at most
 * one live gaming-mode watcher. StopWatcher stops and disposes that watcher and clears the field,
 * so a later start builds a new one. Both methods swallow every exception, so a bad query or a
 * null callback leaves no watcher and reports nothing.
 */
using CS_CommonAPI;
using System;
using System.Management;

namespace UC_Dynamic
{
    internal static class C_WatcherHandler
    {
        private static string PELRAVEL_GamingMode_Reg_Root = @"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Mode\GameData\";
        private static ManagementEventWatcher Reg_GamingMode_Watcher = null;

        public delegate void Delegate_EventWatcher(object sender, EventArrivedEventArgs e);
        public static void StartWatcher(Delegate_EventWatcher In_CallbackFun)
        {
            try
            {
                // The MethodInfo text is the callback's signature, which contains its method name.
                // The name checks below match against it, so a callback whose name lacks
                // GamingModeEventWatcher starts no watcher.
                string MethodName = Convert.ToString(In_CallbackFun.Method);
                StopWatcher(MethodName);

                if (MethodName.IndexOf("GamingModeEventWatcher") > -1)
                {
                    // WQL string literals need doubled backslashes; the trailing one is
                    // trimmed first.
                    Reg_GamingMode_Watcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = '" + PELRAVEL_GamingMode_Reg_Root.TrimEnd('\\').Replace(@"\", @"\\") + @"' AND ValueName = 'Enabled'"));
                    Reg_GamingMode_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                    Reg_GamingMode_Watcher.Start();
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
                if (MethodName.IndexOf("GamingModeEventWatcher") > -1 && Reg_GamingMode_Watcher != null)
                {
                    Reg_GamingMode_Watcher.Stop();
                    Reg_GamingMode_Watcher.Dispose();
                    // Clearing the field lets the null check above skip later stops until a new
                    // watcher is started.
                    Reg_GamingMode_Watcher = null;
                }
            }
            catch
            {

            }
        }
    }
}
