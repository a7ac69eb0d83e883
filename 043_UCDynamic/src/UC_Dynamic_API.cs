/*
 * Holds the component's shared static state and a registry change watcher. C_Watch starts a WMI
 * watcher that calls the caller's callback whenever the value init under one HKEY_LOCAL_MACHINE
 * key changes. It keeps at most one such watcher alive by stopping the old one before it creates a
 * new one. DataCenter is a static store of component names, paths, flags, SSD data lists and
 * byte-array command codes, with no locking around any of it.
 */
namespace UC_Dynamic
{
    using CS_CommonAPI;
    using Microsoft.Data.Sqlite;
    using ixleRex;
    using System;
    using System.Collections.Generic;
    using System.Management;

    public static class C_Watch
    {
        /// <summary>
        /// The one live watcher, or null when none is running; StartWatcher and StopWatcher both
        /// replace or clear it.
        /// </summary>
        private static ManagementEventWatcher SystemDiagnosisRegEventWatcher;

        public delegate void Delegate_EventWatcher(object sender, EventArrivedEventArgs e);

        public static void StartWatcher(Delegate_EventWatcher In_CallbackFun)
        {
            // Converting the callback's MethodInfo to a string gives its signature, such as "Void
            // SystemDiagnosisRegEventWatcher(System.Object,
            // System.Management.EventArrivedEventArgs)", so the checks below select by method
            // name. A callback whose name lacks that text neither stops nor starts anything.
            string str = Convert.ToString(In_CallbackFun.Method);
            // Stopping first disposes any watcher left by an earlier call, so repeated starts do
            // not stack handlers or leave old watchers running.
            StopWatcher(str);
            if (str.IndexOf("SystemDiagnosisRegEventWatcher") > -1)
            {
                // WQL string literals treat the backslash as an escape, so each backslash in the
                // key path is doubled before it goes into the query; without this the KeyPath
                // would not match. The event fires when the value named init under that key
                // changes.
                SystemDiagnosisRegEventWatcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = '" + @"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\System Diagnosis".Replace(@"\", @"\\") + "' AND ValueName = 'init'"));
                // The handler is attached before Start, so the first event after the watcher
                // starts already reaches the callback.
                SystemDiagnosisRegEventWatcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                SystemDiagnosisRegEventWatcher.Start();
            }
        }

        /// <summary>
        /// Matches by substring in the same way as StartWatcher, so either a bare method name or a
        /// full signature works. It does nothing when no watcher exists.
        /// </summary>
        public static void StopWatcher(string MethodName)
        {
            if (((MethodName.IndexOf("SystemDiagnosisRegEventWatcher") > -1) && (SystemDiagnosisRegEventWatcher != null)))
            {
                SystemDiagnosisRegEventWatcher.Stop();
                SystemDiagnosisRegEventWatcher.Dispose();
                // Clearing the field makes a second stop a no-op instead of touching a watcher
                // that is already disposed.
                SystemDiagnosisRegEventWatcher = null;
            }
        }
    }

    /// <summary>
    /// Fields without an initializer, such as ComponentID, OverOneYear, Transfer_ToUI and
    /// PlatformInfo, start at their default of 0, false, null or an empty struct.
    /// </summary>
    public static class DataCenter
    {
        internal static string ComponentName = "System Diagnosis";
        internal static int ComponentID;
        internal static string[] FeatureName = new string[] { "System Diagnosis" };
        internal static string[] DisplayName = new string[] { "System Diagnosis" };
        internal static CommandHandler Transfer_ToUI;
        internal static CS_CommonAPI.Struct_PlatformInfo PlatformInfo;
        internal static Version API_Version;
        internal static System.Windows.ResourceDictionary resSystemDiagnosisLangDictionary;
        internal static IntPtr _SystemDiagnosisLangDLL;
        internal static bool OverOneYear;
        /// <summary>
        /// An absolute path fixed under C:\ProgramData; it does not follow the system drive letter.
        /// </summary>
        internal static string Path_OverYear = @"C:\ProgramData\PELRAVEL\PELRAVEL Center\System Diagnosis\OverYear.txt";
        internal static string SupportSSD = "SSD_";
        internal static string DirectStorage = "";
        internal static bool bDirectStorage;
        internal static int DiskCount;
        internal static string IsInitSSDDLL = "";
        internal static bool FirstInit;
        /// <summary>
        /// SSD_Data starts as an empty list, while SSD_List on the next line stays null until
        /// something assigns it, so code that reads SSD_List must check for null.
        /// </summary>
        internal static List<C_SSD_Struct> SSD_Data = new List<C_SSD_Struct>();
        internal static List<C_List_Struct> SSD_List;
        internal static UC_SystemDiagnosis _SystemDiagnosis;
        internal static string sData = "";
        internal static string sDriveMap = "";
        internal static bool bRelease;
        internal static string systemDriveMap = "";
        /// <summary>
        /// Command codes are kept as byte arrays, with eight-byte and two-byte codes side by side.
        /// Arrays are mutable and shared, so writing into one changes it for every later user.
        /// </summary>
        internal static byte[] CMD_Change_UIStyle_Dark = new byte[] { 9, 9, 9, 9, 0xff, 0xff, 0xff, 5 };
        internal static byte[] CMD_Change_UIStyle_Light = new byte[] { 9, 9, 9, 9, 0xff, 0xff, 0xff, 6 };
        internal static byte[] CMD_Change_UIStyle_Language = new byte[] { 9, 9, 9, 9, 0xff, 0xff, 0xff, 7 };
        internal static byte[] CMD_Common_Engine_FreeMemory = new byte[] { 5, 3, 1, 8, 3, 0, 0, 1 };
        internal static byte[] CMD_Show_PopWindow_Mask = new byte[] { 7, 1, 1, 1, 1, 0, 0, 1 };
        internal static byte[] CMD_Hide_PopWindow_Mask = new byte[] { 7, 1, 1, 1, 1, 0, 0, 2 };
        internal static byte[] CMD_SendUWP_Version = new byte[] { 5, 3, 1, 8, 7, 0, 0, 6 };
        internal static byte[] CMD_SSD_InitDLL = new byte[] { 0, 1 };
        internal static byte[] CMD_SSD_InitDLLDone = new byte[] { 1, 1 };
        internal static byte[] CMD_SSD_ReleaseDLL = new byte[] { 0, 2 };
        internal static byte[] CMD_SSD_GetData = new byte[] { 0, 3 };
        internal static byte[] CMD_SSD_GetTemperature = new byte[] { 0, 4 };
        internal static byte[] CMD_SSD_GetDiskCount = new byte[] { 0, 5 };
        internal static byte[] CMD_GetPerformance_Init = new byte[] { 0, 6 };
        internal static byte[] CMD_GetPerformance_Data = new byte[] { 0, 7 };
        internal static byte[] CMD_GetPerformance_Close = new byte[] { 0, 8 };
        internal static byte[] CMD_SSD_DriveMap = new byte[] { 0, 9 };
        /// <summary>
        /// The second byte is written in hex from here on, so after {0, 9} comes 0x10, which is 16.
        /// Likewise 0x20 and later mean 32 and up.
        /// </summary>
        internal static byte[] CMD_SSD_InitTXT = new byte[] { 0, 0x10 };
        internal static byte[] CMD_Start_Backup = new byte[] { 0, 0x12 };
        internal static byte[] CMD_Start_Restore = new byte[] { 0, 0x13 };
        internal static byte[] CMD_ActionData = new byte[] { 5, 3, 1, 8, 0, 0, 8, 1 };
        internal static byte[] CMD_DirectStorage = new byte[] { 0, 0x14 };
        internal static byte[] CMD_CheckProcess = new byte[] { 0, 0x15 };
        internal static byte[] CMD_CloseProcess = new byte[] { 0, 0x16 };
        internal static byte[] CMD_DirectStorage_Log = new byte[] { 0, 0x17 };
        internal static byte[] CMD_Get_SSDList = new byte[] { 0, 0x18 };
        internal static byte[] CMD_Set_OverOneYear = new byte[] { 0, 0x19 };
        internal static byte[] CMD_DirectStorageRead = new byte[] { 0, 0x20 };
        internal static byte[] CMD_GetConfig = new byte[] { 0, 0x21 };
        internal static byte[] CMD_FreeUpMemory = new byte[] { 0, 0x22 };
        internal static byte[] CMD_CommonEngine_RefreshDisk = new byte[] { 5, 3, 1, 8, 3, 4, 0, 1 };
        internal static byte[] CMD_UPDATE_UI_SHOW = new byte[] { 5, 3, 1, 8, 7, 1, 0, 1 };
        internal static byte[] CMD_UPDATE_UI_HIDE = new byte[] { 5, 3, 1, 8, 7, 1, 0, 2 };
        /// <summary>
        /// Supported model names. The generic entries "SATA SSD", "PCIe SSD" and "PELRAVEL" are
        /// broad, so how matching against this list is done decides how many drives qualify.
        /// </summary>
        internal static List<string> Locked_SSD_List = new List<string> {
            "PELRAVEL S280 240GB", "PELRAVEL S280 256GB", "PELRAVEL S280 480GB", "PELRAVEL S280 512GB", "PELRAVEL S280 1TB",
            "PELRAVEL M370 256GB", "PELRAVEL M370 512GB", "PELRAVEL M370 1TB", "PELRAVEL M370 2TB",
            "PELRAVEL M371 1TB", "PELRAVEL M371 2TB",
            "PELRAVEL M380 256GB", "PELRAVEL M380 512GB", "PELRAVEL M380 1TB", "PELRAVEL M380 2TB",
            "PELRAVEL M381 500GB", "PELRAVEL M381 1TB",
            "PELRAVEL M470 1TB", "PELRAVEL M470 2TB",
            "PELRAVEL M471 1TB", "PELRAVEL M471 2TB",
            "PELRAVEL M480 500GB", "PELRAVEL M480 1TB", "PELRAVEL M480 2TB",
            "INTEL SSDPEKKW512G8", "SATA SSD", "PELRAVEL RX210 1TB", "PCIe SSD", "PELRAVEL RX300 1TB", "PELRAVEL"
        };
    }
}
