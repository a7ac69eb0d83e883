using System;
using System.Collections.Generic;
using System.Windows;

using System.IO;

using System.Security.AccessControl;
using System.Security.Principal;



namespace UC_Analysis
{
    static class DataCenter
    {
        internal static int ComponentID;                                        // From PELRAVEL Central (UI Shell)
        internal static CS_CommonAPI.Struct_PlatformInfo PlatformInfo;          // From PELRAVEL Central (UI Shell)
        internal static void SetAccessRights(string fileName)
        {
            // Each rule that is not FullControl leads to read and write being granted to that same
            // account. Accounts already at FullControl are left as they are.
            FileSecurity fileSecurity = File.GetAccessControl(fileName);
            AuthorizationRuleCollection rules = fileSecurity.GetAccessRules(true, true, typeof(NTAccount));
            foreach (FileSystemAccessRule rule in rules)
            {
                string account = rule.IdentityReference.Value;
                if (rule.FileSystemRights != FileSystemRights.FullControl)
                {
                    // The ACL is re-read for every change so each SetAccessControl builds on the
                    // last write rather than on the snapshot being iterated.
                    FileSecurity fs = File.GetAccessControl(fileName);
                    FileSystemAccessRule farule = new FileSystemAccessRule(account, FileSystemRights.Read | FileSystemRights.Write, AccessControlType.Allow);
                    fs.AddAccessRule(farule);
                    File.SetAccessControl(fileName, fs);
                }
            }
        }

        internal static string ComponentName = "Analysis";                      // Component Name.
        internal static string[] FeatureName = { "Analysis" };            //  Feature List
        /// <summary>
        /// Index 0 is compared in UC_Recording_Perf.Set_Current_Page to start a recording, so the
        /// order of these names matters.
        /// </summary>
        internal static string[] DisplayName = { "Performance Analysis", "System Analysis" }; // UI Sub_Page Name (for binding)

        internal static CS_CommonAPI.CommandHandler Transfer_ToUI = null;
        internal static UC_MainEntry _UC_MainEntry = null;
        internal static ResourceDictionary mMultiLangDictionary = new ResourceDictionary();   // For MultiLanguage
        internal static ResourceDictionary resStyleDictionary = new ResourceDictionary();   // For Windows Style

        // 0x05 CMD
        internal static byte[] SysAnal_Start = { 0x01 };            // Start
        /// <summary>
        /// These are shared mutable arrays; writing into one changes it for every sender that uses
        /// it.
        /// </summary>
        internal static byte[] SysAnal_Stop = { 0x02 };                 // Stop
        internal static byte[] SysAnal_Check = { 0x03 };              // Check Finish
        internal static byte[] SysAnal_Init = {  0x04 };                 // Init
        internal static byte[] SysAnal_Exit = { 0x05 };                 // Exit

        /// <summary>
        /// Performance codes carry on from the system codes, 0x06 to 0x0A, matching the same
        /// Start/Stop/Check/Init/Exit order.
        /// </summary>
        internal static byte[] PerfAnal_Start = { 0x06 };            // Start
        internal static byte[] PerfAnal_Stop = { 0x07 };                 // Stop
        internal static byte[] PerfAnal_Check = { 0x08 };              // Check Finish
        internal static byte[] PerfAnal_Init = { 0x09 };                 // Init
        internal static byte[] PerfAnal_Exit = { 0x0A };                 // Exit


        /// <summary>
        /// All these command frames are eight bytes long; keep the length when editing.
        /// </summary>
        internal static byte[] CMD_SendUWP_Version = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };     // 0x07 = Send UWP_Version 

        internal static byte[] CMD_Change_UIStyle_Language = { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x07 };     // 0x07 St = change UIStyle_Language 
        internal static byte[] CMD_ActionData = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x08, 0x01 };       // Send Function Command Flag (0x08)

        internal static byte[] CMD_Show_PopWindow_Mask = { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x01 };       // Send Show PopWindow Mask Command
        internal static byte[] CMD_Hide_PopWindow_Mask = { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x02 };       // Send Hide PopWindow Mask Command


        //****  Performance Analysis  *****//
        internal static Perf_Fn perf_Fn = new Perf_Fn();
        internal static Perf_Read perf_Read = null;
        internal static ViewModel viewModel = null;
        /// <summary>
        /// The path ends with a backslash because file names such as perf_file_name and "error.txt"
        /// are appended by plain concatenation.
        /// </summary>
        internal static string perf_file_path = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\PELRAVEL\PELRAVEL Center\Performance Analysis\History\";
        internal static string perf_file_name = "PerfAnal_DB.txt";
        internal static Data_Input data_Input = new Data_Input();
        internal static Data_Send DS = null;
        /// <summary>
        /// Created once and reused, so disk and device lists persist between page loads unless BDI
        /// itself clears them.
        /// </summary>
        internal static Base_Device_Info BDI = new Base_Device_Info();



    }
}
