/*
 * Holds the static state shared by the plugin's host entry points and its WPF controls: the
 * identity and names reported to the dashboard, platform settings and the callback handed over by
 * the host, the lazily built main control, the language and style dictionaries, the command byte
 * arrays sent to the service, and the performance helpers and file locations. PluginClass writes
 * most of these fields as the host calls it, and UC_Recording_Perf and the other controls read
 * them back.
 */
using CS_CommonAPI;
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic
{
    /// <summary>
    /// DataCenter is for
    /// 1.Main Flow Control
    /// 2.Inter-Component Data transfer，ex:Component Start-Up
    /// 3.Global Variable
    /// </summary>
    /// 
    internal static class DataCenter
    {
        /// <summary>
        /// Set by the host through PluginClass.ComponentID and used as the target id in
        /// C_Client.SendData, for example when Release sends PerfAnal_Exit.
        /// </summary>
        internal static int ComponentID = 0;
        internal static string ComponentName = "Analysis";
        /// <summary>
        /// FeatureName[0] is the key MapToContent matches to decide whether to mount the
        /// performance view.
        /// </summary>
        internal static string[] FeatureName = { "Analysis", "System Analysis" };
        /// <summary>
        /// Replaced with a one-element localized array each time PluginClass.DisplayName runs, so
        /// only index 0 is dependable afterwards.
        /// </summary>
        internal static string[] DisplayName = { "Performance Analysis", "System Analysis" };

        /// <summary>
        /// Keeps its default value until Transfer_StructData stores the host's copy; DisplayLCID
        /// picks the language file and UI_Platform picks the dark or light style.
        /// </summary>
        internal static Struct_PlatformInfo PlatformInfo;        //UI傳過來的平台資訊

        internal static CommandHandler Transfer_ToUI = null;      //回傳給UI

        /// <summary>
        /// Built lazily by MapToContent and cleared by MainEntry, so the next MapToContent after a
        /// MainEntry creates a fresh control tree.
        /// </summary>
        internal static UC_MainEntry _UC_MainEntry = null;


        /// <summary>
        /// Walks both explicit and inherited rules with identities resolved to NT account names,
        /// and for each rule whose rights are not exactly FullControl adds an Allow FullControl
        /// rule for that same identity, whether the existing rule allows or denies. The ACL is read
        /// again before each change, so every write keeps the rules added by earlier iterations.
        /// </summary>
        internal static void SetAccessRights(string fileName)
        {
            foreach (FileSystemAccessRule rule in File.GetAccessControl(fileName).GetAccessRules(true, true, typeof(NTAccount)))
            {
                string UserName = rule.IdentityReference.Value;
                if (rule.FileSystemRights != System.Security.AccessControl.FileSystemRights.FullControl)
                {
                    FileSecurity fileSecurity = File.GetAccessControl(fileName);
                    FileSystemAccessRule fileSystemAccessRule = new FileSystemAccessRule(UserName, FileSystemRights.FullControl, System.Security.AccessControl.AccessControlType.Allow);
                    fileSecurity.AddAccessRule(fileSystemAccessRule);
                    File.SetAccessControl(fileName, fileSecurity);
                }
            }

        }

        internal static ResourceDictionary mMultiLangDictionary = new ResourceDictionary();       //多國語系Dictionary
        internal static ResourceDictionary resStyleDictionary = new ResourceDictionary();

        //System_Analysis Command
        internal static byte[] SysAnal_Start = { 1 };
        /// <summary>
        /// Single-byte commands are sent through C_Client.SendData together with ComponentID; the
        /// values 1 to 10 are kept distinct across the two command groups.
        /// </summary>
        internal static byte[] SysAnal_Stop = { 2 };
        internal static byte[] SysAnal_Check = { 3 };
        internal static byte[] SysAnal_Init = { 4 };
        internal static byte[] SysAnal_Exit = { 5 };

        //Performance Command
        internal static byte[] PerfAnal_Start = { 6 };
        internal static byte[] PerfAnal_Stop = { 7 };
        internal static byte[] PerfAnal_Check = { 8 };
        internal static byte[] PerfAnal_Init = { 9 };
        internal static byte[] PerfAnal_Exit = { 10 };

        /// <summary>
        /// These eight-byte patterns are matched against the first eight bytes of incoming data in
        /// Transfer_Command.
        /// </summary>
        internal static byte[] CMD_SendUWP_Version = { 5, 3, 1, 8, 7, 0, 0, 6 };
        internal static byte[] CMD_Change_UIStyle_Language = { 9, 9, 9, 9, 255, 255, 255, 7 };
        internal static byte[] CMD_ActionData = { 5, 3, 1, 8, 0, 0, 8, 1 };

        //Performance
        internal static Perf_Fn perf_Fn = new Perf_Fn();
        internal static Perf_Read perf_Read = null;
        internal static ViewModel viewModel = null;
        /// <summary>
        /// The path ends with a backslash, so file names can be appended directly, for example
        /// perf_file_path + "error.txt".
        /// </summary>
        internal static string perf_file_path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Performance Analysis\\History\\";
        internal static string perf_file_name = "PerfAnal_DB.txt";
        internal static Data_Input data_Input = new Data_Input();

        internal static Data_Send DS = null;
        /// <summary>
        /// Filled with CPU, RAM, GPU and disk names by UC_Recording_Perf.Get_Device_Info.
        /// </summary>
        internal static Base_Device_Info BDI = new Base_Device_Info();

    }
}
