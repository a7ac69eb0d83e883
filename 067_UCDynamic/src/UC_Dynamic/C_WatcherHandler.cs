/*
 * Watches registry values under HKEY_LOCAL_MACHINE through WMI RegistryValueChangeEvent queries
 * and forwards each change to a caller-supplied callback. StartWatcher picks one of two static
 * watcher slots by looking for a known method name in the callback, then builds, subscribes and
 * starts a watcher for the given value name. StopWatcher picks the slot the same way from a plain
 * name string, then stops and releases that watcher. Each slot holds at most one running watcher
 * at a time.
 */
using System;

//This handdler for some extra .Net library.
namespace UC_Dynamic
{
    internal static class C_WatcherHandler
    {
        /// <summary>
        /// Slot for callbacks whose method text contains "Analyze_Sataus_SIF_EventWatcher"; it is
        /// null while nothing is being watched.
        /// </summary>
        private static System.Management.ManagementEventWatcher Reg_Mode_SIF_Watcher = null;
        /// <summary>
        /// Slot for callbacks whose method text contains "Current_File_EventWatcher"; it is null
        /// while nothing is being watched.
        /// </summary>
        private static System.Management.ManagementEventWatcher Reg_File_SIF_Watcher = null;

        //Delegate.
        public delegate void Delegate_EventWatcher(object sender, System.Management.EventArrivedEventArgs e);

        //Escape a value for use inside a WQL string literal.
        private static string EscapeWql(string value)
        {
            // Backslashes are doubled before quotes are escaped, so the backslash added in front
            // of a quote is not doubled again: "a'b" becomes "a\'b", and "A\B" becomes "A\\B". A
            // null value is returned as null.
            return value == null ? value : value.Replace("\\", "\\\\").Replace("'", "\\'");
        }

        //Static method. Start watch registry value.
        public static void StartWatcher(Delegate_EventWatcher In_CallbackFun, string ValueName)
        {
            // MethodInfo text includes the return type and the parameter list, so the name is
            // searched for anywhere in it rather than only at the start.
            String In_CallbackFun_Method = System.Convert.ToString(In_CallbackFun.Method);

            // This test and the next are separate ifs, so text that contains both names would fill
            // both slots.
            if (In_CallbackFun_Method.IndexOf("Analyze_Sataus_SIF_EventWatcher") > -1)
            {
                //https://msdn.microsoft.com/en-us/library/system.management.registryvaluechangeevent(v=vs.110).aspx       # 或官網搜尋 "RegistryValueChangeEvent class"
                if (Reg_Mode_SIF_Watcher == null)
                {
                    // Only changes to the one value ValueName under the key path in
                    // HKEY_LOCAL_MACHINE are reported. The key path has its backslashes doubled,
                    // as WQL string literals require.
                    Reg_Mode_SIF_Watcher = new System.Management.ManagementEventWatcher(
                        new System.Management.WqlEventQuery(
                            "SELECT * FROM RegistryValueChangeEvent " +
                            "WHERE Hive = 'HKEY_LOCAL_MACHINE' " +
                            @"AND KeyPath = '" + C_DEFINE.Reg_Path_To_SIF_Data_Key.Replace("\\", "\\\\") + "' " +
                            "AND ValueName = '" + EscapeWql(ValueName) + "'")
                        );
                    // Wrapping the delegate's Invoke passes each event's sender and arguments
                    // straight to the caller's callback.
                    Reg_Mode_SIF_Watcher.EventArrived += new System.Management.EventArrivedEventHandler(In_CallbackFun.Invoke);
                    Reg_Mode_SIF_Watcher.Start();
                }
                else
                {
                    // A call made while a watcher already exists stops and disposes it first, so
                    // the new value name and callback replace the old ones instead of adding a
                    // second subscription.
                    Reg_Mode_SIF_Watcher.Stop();
                    Reg_Mode_SIF_Watcher.Dispose();
                    Reg_Mode_SIF_Watcher = null;

                    Reg_Mode_SIF_Watcher = new System.Management.ManagementEventWatcher(
                        new System.Management.WqlEventQuery(
                            "SELECT * FROM RegistryValueChangeEvent " +
                            "WHERE Hive = 'HKEY_LOCAL_MACHINE' " +
                            @"AND KeyPath = '" + C_DEFINE.Reg_Path_To_SIF_Data_Key.Replace("\\", "\\\\") + "' " +
                            "AND ValueName = '" + EscapeWql(ValueName) + "'")
                        );
                    Reg_Mode_SIF_Watcher.EventArrived += new System.Management.EventArrivedEventHandler(In_CallbackFun.Invoke);
                    Reg_Mode_SIF_Watcher.Start();
                }
            }

            if (In_CallbackFun_Method.IndexOf("Current_File_EventWatcher") > -1)
            {
                //https://msdn.microsoft.com/en-us/library/system.management.registryvaluechangeevent(v=vs.110).aspx       # 或官網搜尋 "RegistryValueChangeEvent class"
                if (Reg_File_SIF_Watcher == null)
                {
                    Reg_File_SIF_Watcher = new System.Management.ManagementEventWatcher(
                        new System.Management.WqlEventQuery(
                            "SELECT * FROM RegistryValueChangeEvent " +
                            "WHERE Hive = 'HKEY_LOCAL_MACHINE' " +
                            @"AND KeyPath = '" + C_DEFINE.Reg_Path_To_SIF_Data_Key.Replace("\\", "\\\\") + "' " +
                            "AND ValueName = '" + EscapeWql(ValueName) + "'")
                        );
                    Reg_File_SIF_Watcher.EventArrived += new System.Management.EventArrivedEventHandler(In_CallbackFun.Invoke);
                    Reg_File_SIF_Watcher.Start();
                }
                else
                {
                    // Same replacement rule as the other slot: the old watcher is stopped and
                    // disposed before the new query is built.
                    Reg_File_SIF_Watcher.Stop();
                    Reg_File_SIF_Watcher.Dispose();
                    Reg_File_SIF_Watcher = null;

                    Reg_File_SIF_Watcher = new System.Management.ManagementEventWatcher(
                        new System.Management.WqlEventQuery(
                            "SELECT * FROM RegistryValueChangeEvent " +
                            "WHERE Hive = 'HKEY_LOCAL_MACHINE' " +
                            @"AND KeyPath = '" + C_DEFINE.Reg_Path_To_SIF_Data_Key.Replace("\\", "\\\\") + "' " +
                            "AND ValueName = '" + EscapeWql(ValueName) + "'")
                        );
                    Reg_File_SIF_Watcher.EventArrived += new System.Management.EventArrivedEventHandler(In_CallbackFun.Invoke);
                    Reg_File_SIF_Watcher.Start();
                }
            }
        }

        //Static method. Stop watch registry value.
        public static void StopWatcher(string MethodName)
        {
            // StopWatcher only matches when the string starts with the name, so it must be given
            // the bare method name, not the MethodInfo text. Because of the else-if, at most one
            // watcher is stopped per call, and an empty slot is left untouched.
            if ((MethodName.IndexOf("Analyze_Sataus_SIF_EventWatcher") == 0) && (Reg_Mode_SIF_Watcher != null))
            {
                Reg_Mode_SIF_Watcher.Stop();
                Reg_Mode_SIF_Watcher.Dispose();
                Reg_Mode_SIF_Watcher = null;
            }
            else if ((MethodName.IndexOf("Current_File_EventWatcher") == 0) && (Reg_File_SIF_Watcher != null))
            {
                Reg_File_SIF_Watcher.Stop();
                Reg_File_SIF_Watcher.Dispose();
                Reg_File_SIF_Watcher = null;
            }
        }
    }
}
