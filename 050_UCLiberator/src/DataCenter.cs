/*
 * Holds the Liberator component's shared static state: identity and platform info, four device
 * slots, the current folder and profile, resource dictionaries, byte command arrays, file paths
 * and UI flags. Other classes read and write these fields directly, with no locking, so what a
 * caller sees depends on the order in which others set them. Several fields are filled during type
 * initialization from the registry, the file system and special folder paths, so they reflect the
 * machine's state when the class is first used.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Timers;
using System.Windows;

namespace UC_Liberator
{
    internal static class DataCenter
    {
        #region Enum
        /// <summary>
        /// Error is the first member, so an unassigned EnumButtonType value is Error (0).
        /// </summary>
        public enum EnumButtonType
        {
            Error,
            Left,
            Middle,
            Right
        }

        #endregion

        internal static string ComponentName = "Liberator";
        internal static int ComponentID;
        internal static string[] FeatureName = { "Liberator" };
        internal static string[] DisplayName = { "Liberator" };
        internal static Struct_PlatformInfo PlatformInfo;
        internal static Thread BackgroundThread;


        /// <summary>
        /// Both handlers stay null until some caller assigns them, so code that invokes them has to
        /// check first.
        /// </summary>
        internal static CommandHandler Transfer_ToUI = null;
        internal static CoolingWizardHandler Transfer_ToModule = null;

        internal static List<Liberator_Folder> Liberator_Folder_List_D1;
        internal static List<Liberator_IconFolder> Liberator_IconFolder_List;

        internal static Liberator_DeviceData Device_1;
        internal static Liberator_DeviceData Device_2;
        internal static Liberator_DeviceData Device_3;
        internal static Liberator_DeviceData Device_4;

        internal static MainUI.EnumLiberatorType MainDeviceType;

        internal static Liberator_Folder CurrentFolder;
        internal static Liberator_Profile CurrentProfile;

        internal static ResourceDictionary ResourceDictionary_Main = new ResourceDictionary();

        /// <summary>
        /// These start null and are set by MainEntry's Resources_Base, Resources_MultiLang and
        /// Resources_Theme, which keep the dictionary they merge in these fields.
        /// </summary>
        internal static ResourceDictionary ResDict_MultiLang = null;
        internal static ResourceDictionary ResDict_Font = null;

        internal static ResourceDictionary ResDict_Template = null;
        internal static ResourceDictionary ResDict_Common = null;

        /// <summary>
        /// The default stays in effect until Resources_MultiLang copies PlatformInfo.DisplayLCID
        /// here; the same number names the language file that method falls back to.
        /// </summary>
        internal static uint CenterDisplay_LCID = 1033;

        internal static byte[] CMD_Show_PopWindow_Mask = new byte[] { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x01 };
        internal static byte[] CMD_Hide_PopWindow_Mask = new byte[] { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x02 };
        internal static byte[] CMD_Show_Librator = new byte[] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x26 };
        internal static byte[] CMD_Show_Librator_Show = new byte[] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x26, 0x01 };
        internal static byte[] CMD_Show_Librator_NotShow = new byte[] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x26, 0x02 };

        internal static byte[] CMD_Change_UIStyle_Language = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x07 };
        internal static byte[] CMD_USB_DeviceChange = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x08 };
        internal static byte[] CMD_Liberator_UpdateProgramMonitorList = new byte[] { 0x02, 0x01 };
        internal static byte[] CMD_Liberator_ProfileChange = new byte[] { 0x02, 0x02 };
        /// <summary>
        /// Liberator_Device.SetRegValue replaces this array with a longer copy that keeps its first
        /// two bytes, so after that call it no longer has length 2.
        /// </summary>
        internal static byte[] CMD_Liberator_ProfileChange_Finish = new byte[] { 0x02, 0x03 };
        internal static byte[] CMD_Liberator_CurrentProfileChange = new byte[] { 0x02, 0x04 };
        internal static byte[] CMD_Liberator_ProfileSync_Finish = new byte[] { 0x02, 0x05 };
        internal static byte[] CMD_Liberator_SetLED_DPISync = new byte[] { 0x03, 0x01};
        /// <summary>
        /// Four flags, all false at start.
        /// </summary>
        internal static bool[] IsDeviceInit = new bool[] { false, false, false, false };

        internal static MainEntry _MainEntry = null;
        internal static EX_Main _Main = null;
        internal static MainUI _MainUI = null;
        internal static Class_Liberator class_Liberator = null;

        /// <summary>
        /// Receives "HID\" plus each supported VID/PID string found by
        /// Liberator_Device.DetectSupportUsbDevice, which appends to it without clearing it.
        /// </summary>
        internal static List<string> List_CurrentDevice = new List<string>();
        internal static MainUI.EnumLiberatorNumber CurrentLiberatorNumber = MainUI.EnumLiberatorNumber.D1;
        internal static List<string> List_MonitorProgram = new List<string>();

        internal static int DeviceConnectNumber = 0;
        internal static string FolderListFilePath = "";
        internal static string DeviceListFilePath = "";
        internal static string IconsListFilePath = "";
        internal static string BuildinIconsFolderListPath = "";
        internal static string IconsPath = "";
        internal static bool InUI = false;
        /// <summary>
        /// Computed once at type initialization: each category name maps to a folder under the
        /// 32-bit Program Files folder returned by Environment.SpecialFolder.ProgramFilesX86.
        /// </summary>
        internal static Dictionary<string, string> BuildinIconsListPath = new Dictionary<string, string>()
        {
            { "General" , Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)  + @"\MSI\PELRAVEL Center\Liberator\Icons\Icons\General"},
            { "Gaming" , Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)  + @"\MSI\PELRAVEL Center\Liberator\Icons\Icons\Gaming"},
            { "Video" , Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)  +  @"\MSI\PELRAVEL Center\Liberator\Icons\Icons\Video"},
            { "Creator" , Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) +  @"\MSI\PELRAVEL Center\Liberator\Icons\Icons\Creator"}
        };
        internal static string BuildinIconsPath = "";

        #region Var

        /// <summary>
        /// Read during type initialization. Static fields initialize in textual order, so this
        /// value is ready when List_FileContent uses it on the next line.
        /// </summary>
        internal static string InstallPath = C_Registry.GetExternKeyValue(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\SDK\", "WorkDir");
        /// <summary>
        /// The path is built by appending "Data\Device.dat" with no separator, so the registry
        /// value must end with a backslash. Liberator_Device's version check reads the lines as
        /// "Name,Version", and a later line with the same name wins there.
        /// </summary>
        internal static List<string> List_FileContent = C_File.GetFileContent_List(InstallPath + @"Data\Device.dat");

        internal static bool profilechangeFlag = false;

        #endregion
        internal static bool IconUILoad = false;

        internal static bool IsIconEditPage = false;
        /// <summary>
        /// Ends with a backslash so image file names can be appended directly.
        /// </summary>
        internal static string APIImagePath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\Liberator\Image\";

        internal static bool SyncDataChangeByLiberator = false;
    }
}
