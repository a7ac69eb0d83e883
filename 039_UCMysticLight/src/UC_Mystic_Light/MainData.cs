/*
 * Serves as the static shared state and command layer for the lighting UI. The UI reaches a
 * separate component only through C_Client.SendData: each outgoing message is a short byte header
 * followed by a UTF-8 payload, usually fields joined by ';', sent to DataCenter.ComponentID or
 * GameDataID. The central shared state is List_PartItem. LoadData fills it from a registry string,
 * and PartItemToStructPartItem mirrors it index for index into DataCenter.List_Struct_PartItem
 * under lock_PartItem before SaveData or SetSubSyncStatus serialize it to JSON. Ambient-link
 * support is decided per device: first by asking the component, then by chipset and a key looked
 * up in the encrypted online data file that GetUIDefine decodes.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Globalization;
using System.Threading.Tasks;
using System.Management;
using CS_CommonAPI;
using System.Windows.Controls;
using Microsoft.Win32;

namespace UC_Mystic_Light
{
    public static partial class MainData
    {
        public static MainWindow main_window;
        public static UC_Mystic_LightClass main_entry;

        /// <summary>
        /// Created lazily by SetLogErr on its first call and reused by every later call.
        /// </summary>
        static Class_INI log_err = null;
        /// <summary>
        /// Each panel reference starts as null. Of these, only Panel_OLED3 is used in this file:
        /// SetSImageDefault, SUploadProfile, SUploadBanner and SetShowSHWMonitor dereference it
        /// without a null check, so it must be assigned before any of them is called.
        /// </summary>
        public static UC_Panel_OLED Panel_OLED = null; // E30 Creator
        public static UC_Panel_OLED2 Panel_OLED2 = null;
        public static UC_Panel_OLED3 Panel_OLED3 = null;
        public static UC_Panel_VGA_Persistence Panel_VGA_Persistence = null;
        public static UC_Panel_VGA_OLED Panel_VGA_OLED = null; 
        public static UC_Panel_SmartRGB Panel_SmartRGB = null;
        public static UC_Panel_Settings Panel_Settings = null;
        public static UC_Panel_VoiceMod Panel_VoiceMod = null;
        public static bool UC_Panel_VoiceMod_initial = true;
        public static UC_Panel_MixEffect Panel_MixEffect = null;
        public static UC_Panel_JARGB_V2 Panel_JARGB_V2 = null;

        public static AmbiWindow ambi_window = null;
        public static UC_MB_FW_Reminder mb_fw_reminder = null;
        public static UC_MB_Message_Style1 mb_message_style1 = null;
        public static UC_MB_Message_Style3 mb_message_style3 = null;
        public static UC_Message_ProgramLock message_ProgramLock = null;
        public static UC_Mouse_PowerSave_Message Mouse_PowerSave_Message = null;
        public static UC_Panel_NormalDevice Panel_NormalDevice = null;
        public static UC_Login_Router login_Router = null;
        /// <summary>
        /// Unlike the panel fields, this instance is created eagerly when the class's static fields
        /// are initialized.
        /// </summary>
        public static Class_F24 class_F24 = new Class_F24();
        /// <summary>
        /// AppDomain base directory of the running process, captured once at type initialization.
        /// </summary>
        internal static string CurrentWorkPath = System.AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Fixed en-US culture that callers can pass to parse and format calls, so that number and
        /// date text does not depend on the user's regional settings.
        /// </summary>
        public static System.Globalization.CultureInfo CultureInfoUS = new System.Globalization.CultureInfo("en-US");
        public static int TempUnit = 0; // 0:Fahrenheit 1:Celsius
        public static PELRAVEL_MLC Device_MSI_MLC = new PELRAVEL_MLC();
        public static Class_LogMessage LogMessage = null;
        /// <summary>
        /// Four separate lists, so valid indexes into the array are 0 to 3. Each list starts empty
        /// rather than null, so callers can Add without creating it first.
        /// </summary>
        public static List<LED_Setting>[] Led_Settings = new List<LED_Setting>[] { new List<LED_Setting>(), new List<LED_Setting>(), new List<LED_Setting>(), new List<LED_Setting>() };

        /// <summary>
        /// Same four-slot layout as Led_Settings, with an element type of LED_Setting_MB800.
        /// </summary>
        public static List<LED_Setting_MB800>[] Led_Settings_MB800 = new List<LED_Setting_MB800>[] { new List<LED_Setting_MB800>(), new List<LED_Setting_MB800>(), new List<LED_Setting_MB800>(), new List<LED_Setting_MB800>() };

        /// <summary>
        /// Master list of device entries that the whole file works on. It stays null until
        /// assigned. LoadData overwrites fields of existing entries by position,
        /// PartItemToStructPartItem copies it into DataCenter.List_Struct_PartItem, and
        /// CheckAmbientLinkList walks its indexes.
        /// </summary>
        public static List<PartItem> List_PartItem;
        /// <summary>
        /// Two-dimensional table with 4 rows of 240 elements each. Valid indexes are [0..3,
        /// 0..239], and every element starts as the default value of Custom_LED_Setting.
        /// </summary>
        public static Custom_LED_Setting[,] Custom_Led_Setting = new Custom_LED_Setting[4, 240];// 240 codes

        // 20210823 add JARGBV2
        public static int iJargbV2_Speed = 3;
        /// <summary>
        /// Default speed and brightness values. The per-slot brightness array holds four entries,
        /// each starting at 5, so its valid indexes are 0 to 3.
        /// </summary>
        public static int iJargbV2_Brightness = 5;
        public static int[] iArrayJargbV2_Brightness = new int[4] { 5, 5, 5, 5 };
        /// <summary>
        /// Currently selected light number; it starts at 1, not 0.
        /// </summary>
        public static int iJargbV2_CurrentSelectedLight = 1;
        public static bool bJargbV2_BasicChecked = true;
        public static bool bSupportJargbV2 = false;
        /// <summary>
        /// Three lists that start empty and are filled elsewhere.
        /// </summary>
        public static List<string> JargbV2_Gen2_Basic_Style = new List<string>(); // JargbV2 gen2
        public static List<int> JargbV2_Gen2_Basic_Speed = new List<int>();
        public static List<int> JargbV2_Gen2_Basic_Brightness = new List<int>();

        /// <summary>
        /// Callback indexes use -1 to mean that no index is set yet.
        /// </summary>
        public static int iEnterCallBackIndex = -1;
        public static int iLeaveCallBackIndex = -1;
        public static int iCheckedCallBackIndex = -1;

        public static int iApacerIndex = 161;
        public static int iPartItemType = 1;
        /// <summary>
        /// Takes the first three characters of the WINDIR environment variable, which gives the
        /// drive root with its trailing backslash (for example "C:\" from "C:\Windows"), and
        /// appends a fixed relative profile folder. The Substring call throws if WINDIR is missing
        /// or shorter than three characters.
        /// </summary>
        public static string DirPath = System.Environment.GetEnvironmentVariable("WINDIR").Substring(0, 3) + "MSI\\MSI Center\\" + "Mystic Light\\Profile\\";
        public static string System_Product = "";
        public static bool bMonitor_MAG = false;
        public static bool bRazerDevice = false;
        public static bool bX299 = false;
        public static bool SupportMixEffect = false;
        /// <summary>
        /// Single byte that starts at 0 until something assigns it.
        /// </summary>
        public static byte gNV5000_FW = 0;

        /// <summary>
        /// Every image folder path is built the same way: the 32-bit Program Files folder plus a
        /// fixed relative path that ends in a backslash, so callers can append a file name
        /// directly.
        /// </summary>
        public static string FilePath_Style_Button_Keyboard = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + "\\MSI\\MSI Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_Keyboard\\";
        public static string FilePath_Style_Button_Mouse = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + "\\MSI\\MSI Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_Mouse\\";
        public static string FilePath_Style_Button_DRAM = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + "\\MSI\\MSI Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_DRAM\\";
        public static string FilePath_Style_Button_Gamepad = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + "\\MSI\\MSI Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_Gamepad\\";
        public static string FilePath_Style_Button_Router = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + "\\MSI\\MSI Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_Router\\";
        public static string FilePath_Style_Button_Liberator = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + "\\MSI\\MSI Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_Liberator\\";
        public static string FilePath_Style_Button_Monitor = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + "\\MSI\\MSI Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_Monitor\\";
        public static string FilePath_Style_Button_PCIE = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + "\\MSI\\MSI Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_PCIE\\";
        public static string FilePath_Style_Button_USBDevice = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + "\\MSI\\MSI Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_USBDevice\\";
        public static string FilePath_Style_Button_MB = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + "\\MSI\\MSI Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_MB\\";
        public static string FilePath_Style_Button_SPB = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + "\\MSI\\MSI Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_SPB\\";
        public static string FilePath_Style_Button_VGA = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + "\\MSI\\MSI Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_VGA\\";

        /// <summary>
        /// Fixed command byte sequences kept internal to the assembly. Unlike the private two-byte
        /// headers further down, these are complete messages and are not combined with a payload in
        /// this file.
        /// </summary>
        internal static byte[] CMD_Get_ProfileIndex = new byte[] { 0x01, 0x09, 0x00, 0x04, 0x00, 0x01 };
        internal static byte[] CMD_Get_MysticLightMode = new byte[] { 0x01, 0x09, 0x00, 0x04, 0x00, 0x02 };
        internal static byte[] CMD_UPDATE_UI_SHOW = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x05 };
        internal static byte[] CMD_UPDATE_UI_HIDE = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x02 };
        internal static byte[] CMD_USB_CreationEvent = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x09, 0x09, 0x00, 0x01 };
        internal static byte[] CMD_USB_DeletionEvent = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x09, 0x09, 0x00, 0x02 };
        internal static byte[] CMD_USB_DeviceChange = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x08 };
        internal static byte[] CMD_DCv2_Hide = new byte[] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x08 };
        internal static byte[] CMD_DCv2_Show = new byte[] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x09 };

        /// <summary>
        /// Shared collections and the page name start as null or empty until they are assigned.
        /// </summary>
        public static List<LightObjEx> lightobjEx_list = null;
        public static Dictionary<string, string> loader = null;
        public static Dictionary<string, string> all_switch = null;
        public static string ShowPage = "";

        /// <summary>
        /// Filled by GetGameData_GameMode from the JSON reply and serialized back out by
        /// SetGameData_GameMode.
        /// </summary>
        internal static Online_GameDataV2 GameData;
        /// <summary>
        /// Index into GameData.List_Option that GetGameData_GameMode sets. It is -1 when no option
        /// title matches and 3 when the list is absent.
        /// </summary>
        public static int iGameOptionIndex;
        /// <summary>
        /// Target ID for the game-data requests. Those requests go to this ID instead of
        /// DataCenter.ComponentID.
        /// </summary>
        public static int GameDataID = 1001;

        /// <summary>
        /// Appends one line to the error log. The key is a millisecond-precision local timestamp,
        /// four spaces and the message, the value is "1", and everything goes under the "Log"
        /// section.
        /// </summary>
        public static void SetLogErr(string Value)
        {
            // The log file object is created on the first call only, so a program that never logs
            // an error never creates it.
            if (log_err == null)
                log_err = new Class_INI("Log_err.txt");

            DateTime now = DateTime.Now;
            log_err.IniWriteValue("Log", now.ToString("yyyy/MM/dd HH:mm:ss.fff") + "    " + Value, "1");
        }
        #region Reload Ami Data Package

        /// <summary>
        /// Reads the whole encrypted data file and decrypts it. It then splits the plain text into
        /// lines and collects three sections: UI define lines, device image lines and game sync
        /// lines. The results go into DataCenter lists that CheckAmbientLinkSupportDevice and
        /// others read. If decryption yields blank text, nothing is changed.
        /// </summary>
        public static void GetUIDefine(string _FilePath)
        {
            string tempstr = "";
            StringBuilder target_packet = new StringBuilder();
            // Read Online package and store in target_packet
            using (System.IO.StreamReader file = new System.IO.StreamReader(_FilePath))
            {
                // ReadLine strips the line endings and AppendLine adds Environment.NewLine back,
                // so the rebuilt text uses CRLF on Windows. The Split on "\r\n" below relies on
                // that.
                while ((tempstr = file.ReadLine()) != null)
                {
                    target_packet.AppendLine(tempstr);
                }
            }
            // A fixed number turned into uppercase hexadecimal text, which is passed as the second
            // argument to DecryptBase64. The same expression appears in GetOnlineDataTime and
            // IsSupportMixEffect, so all three readers decode the file in the same way.
            string str = 232345599.ToString("X");

            // The first 7 characters of the text are skipped and the rest is decrypted. A file
            // shorter than 7 characters makes StringBuilder.ToString throw
            // ArgumentOutOfRangeException, and that exception leaves this method.
            tempstr = C_Encrypt.DecryptBase64(target_packet.ToString(7, target_packet.Length - 7), str);
            if (!string.IsNullOrWhiteSpace(tempstr))
            {
                bool _bTrue = false;
                string[] sResult = { "\r\n" };
                // 取得UI_Define Data
                DataCenter.List_FileUI_Define = new List<string>();
                // Split with StringSplitOptions.None keeps empty strings, so blank lines inside a
                // section are collected as empty entries.
                List<string> list_result = new List<string>(tempstr.Split(sResult, System.StringSplitOptions.None).ToList());
                foreach (string _iStr in list_result)
                {
                    // Collection starts on the line after one containing "[UI_Image]". The header
                    // line itself is skipped by the continue.
                    if (_iStr.IndexOf("[UI_Image]") > -1)
                    {
                        _bTrue = true;
                        continue;
                    }
                    else if (_iStr.IndexOf("[Motherboard]") > -1)
                    {
                        break;
                    }
                    if (_bTrue)
                    {
                        DataCenter.List_FileUI_Define.Add(_iStr);
                    }
                }
                // 取得Device_Online_Image
                _bTrue = false;
                // The second and third scans stop at the first line containing "[" after their
                // header. Unlike List_FileUI_Define, the target lists are not recreated here, so
                // each call appends its lines to whatever they already hold.
                foreach (string _iStr in list_result)
                {
                    if (_iStr.IndexOf("[Device_Online_Image]") > -1)
                    {
                        _bTrue = true;
                        continue;
                    }
                    else if (_bTrue && _iStr.IndexOf("[") > -1)
                    {
                        break;
                    }
                    if (_bTrue)
                    {
                        DataCenter.List_Device_Image_Define.Add(_iStr);
                    }
                }
                // 取得GameSync Data
                _bTrue = false;
                foreach (string _iStr in list_result)
                {
                    // Same header-to-next-bracket pattern as the image scan, this time gathering
                    // lines into DataCenter.List_GameSync_Define.
                    if (_iStr.IndexOf("[GameSync_Online_List_Abandon]") > -1)
                    {
                        _bTrue = true;
                        continue;
                    }
                    else if (_bTrue && _iStr.IndexOf("[") > -1)
                    {
                        break;
                    }
                    if (_bTrue)
                    {
                        DataCenter.List_GameSync_Define.Add(_iStr);
                    }
                }
            }
        }
        /// <summary>
        /// Returns the number on the line right after "[Edit_Time]" in the decrypted file. It
        /// returns 0 when the file is missing, when decryption gives blank text, when there is no
        /// such header, or when that next line is not a valid Int64. For example, the lines
        /// "[Edit_Time]" and "12345" give 12345, while "[Edit_Time]" followed by "abc" gives 0.
        /// </summary>
        public static long GetOnlineDataTime(string path)
        {
            long result = 0;
            if (System.IO.File.Exists(path))
            {
                string tempstr = "";
                string str = 232345599.ToString("X");
                StringBuilder target_packet = new StringBuilder();
                using (System.IO.StreamReader file = new System.IO.StreamReader(path))
                {
                    while ((tempstr = file.ReadLine()) != null)
                    {
                        target_packet.AppendLine(tempstr);
                    }
                }
                // Uses the same 7-character skip and key as GetUIDefine, so a file shorter than 7
                // characters throws here too.
                tempstr =
                    C_Encrypt.DecryptBase64(target_packet.ToString(7, target_packet.Length - 7), str);
                if (!string.IsNullOrWhiteSpace(tempstr))
                {
                    List<string> List_UI_Define = new List<string>();
                    bool _bTrue = false;
                    string[] sResult = { "\r\n" };
                    foreach (string _iStr in new List<string>(tempstr.Split(sResult, System.StringSplitOptions.None).ToList()))
                    {
                        // Once the header is found, only the very next line is examined and the
                        // loop breaks whether it parses or not. A later valid number is never
                        // used.
                        if (_bTrue.Equals(true))
                        {
                            bool bBool = false;
                            long parsedValue = 0;
                            bBool = System.Int64.TryParse(_iStr, out parsedValue);
                            if (bBool.Equals(true))
                            {
                                result = parsedValue;
                            }
                            break;
                        }
                        else if (_iStr.IndexOf("[Edit_Time]") > -1)
                        {
                            _bTrue = true;
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Returns true only when the line right after "[MIXEFFECT]" is exactly "TRUE". The match
        /// is case-sensitive, so "True" or "TRUE " gives false, as does a missing file or a missing
        /// header.
        /// </summary>
        public static bool IsSupportMixEffect(string path)
        {
            bool result = false;
            if (System.IO.File.Exists(path))
            {
                string tempstr = "";
                string str = 232345599.ToString("X");
                StringBuilder target_packet = new StringBuilder();
                using (System.IO.StreamReader file = new System.IO.StreamReader(path))
                {
                    while ((tempstr = file.ReadLine()) != null)
                    {
                        target_packet.AppendLine(tempstr);
                    }
                }
                tempstr =
                    C_Encrypt.DecryptBase64(target_packet.ToString(7, target_packet.Length - 7), str);
                if (!string.IsNullOrWhiteSpace(tempstr))
                {
                    List<string> List_UI_Define = new List<string>();
                    bool _bTrue = false;
                    string[] sResult = { "\r\n" };
                    foreach (string _iStr in new List<string>(tempstr.Split(sResult, System.StringSplitOptions.None).ToList()))
                    {
                        if (_bTrue.Equals(true))
                        {
                            // Only the first line after the header counts, and the loop breaks
                            // either way.
                            if (_iStr.Equals("TRUE"))
                            {
                                result = true;
                            }
                            break;
                        }
                        else if (_iStr.IndexOf("[MIXEFFECT]") > -1)
                        {
                            _bTrue = true;
                        }
                    }
                }
            }
            return result;
        }

        #endregion

        #region FW API
        /// <summary>
        /// Two-byte command headers for the setter messages. Each setter below copies its header to
        /// the front of a new array and appends the UTF-8 payload.
        /// </summary>
        private static byte[] CMD_UI_Set_RegKey // 0201
        = new byte[] { 0x02, 0x01 };
        private static byte[] CMD_UI_Set_External_RegKey // 0202
        = new byte[] { 0x02, 0x02 };
        private static byte[] CMD_UI_Set_External_RegKey_DWORD // 0207
        = new byte[] { 0x02, 0x07 };
        private static byte[] CMD_UI_Set_Module_SaveData // 0203
        = new byte[] { 0x02, 0x03 };
        private static byte[] CMD_UI_Set_Module_SetSubSyncStatus // 0204
        = new byte[] { 0x02, 0x04 };

        /// <summary>
        /// Sends a registry write request instead of writing locally. The payload is
        /// "KeyPath;KeyName;Value" in UTF-8. For example, ("LED", "SettingData", "x") gives the 17
        /// bytes of "LED;SettingData;x", so the message is 2 + 17 = 19 bytes long.
        /// </summary>
        public static void SetRegKey(string KeyPath, string KeyName, object KeyValue, RegistryValueKind Kind = RegistryValueKind.String)
        {
            string insertKey = "";
            // KeyValue.ToString() runs with the current culture, and a null KeyValue throws
            // NullReferenceException here before anything is sent.
            insertKey = KeyPath + ";" + KeyName + ";" + KeyValue.ToString();
            byte[] bAcpiGUID_Data = Encoding.UTF8.GetBytes(insertKey);
            byte[] sendData = new byte[CMD_UI_Set_RegKey.Length + bAcpiGUID_Data.Length];
            Buffer.BlockCopy(CMD_UI_Set_RegKey, 0, sendData, 0, CMD_UI_Set_RegKey.Length);
            Buffer.BlockCopy(bAcpiGUID_Data, 0, sendData, CMD_UI_Set_RegKey.Length, bAcpiGUID_Data.Length);
            C_Client.SendData(DataCenter.ComponentID, sendData);
        }
        /// <summary>
        /// Reads come straight from the registry through C_Registry, with "Component\Mystic Light\"
        /// put in front of KeyPath. Writes instead go through SetRegKey as a message, so a value
        /// written by SetRegKey only becomes readable here once the receiving side has stored it.
        /// </summary>
        public static string GetRegKey(string KeyPath, string KeyName)
        {
            return C_Registry.GetKeyValue("Component\\Mystic Light\\" + KeyPath, KeyName);
        }
        /// <summary>
        /// Same "path;name;value" payload as SetRegKey but with a different header, and no fixed
        /// prefix is added to ExternalKeyPath. It always returns true, because the reply from
        /// SendData is not examined.
        /// </summary>
        public static bool SetExternalKeyValue(string ExternalKeyPath, string KeyName, object KeyValue, RegistryValueKind Kind)
        {
            string insertKey = "";
            insertKey = ExternalKeyPath + ";" + KeyName + ";" + KeyValue.ToString();
            byte[] bAcpiGUID_Data = Encoding.UTF8.GetBytes(insertKey);
            byte[] sendData = new byte[CMD_UI_Set_External_RegKey.Length + bAcpiGUID_Data.Length];
            Buffer.BlockCopy(CMD_UI_Set_External_RegKey, 0, sendData, 0, CMD_UI_Set_External_RegKey.Length);
            Buffer.BlockCopy(bAcpiGUID_Data, 0, sendData, CMD_UI_Set_External_RegKey.Length, bAcpiGUID_Data.Length);
            C_Client.SendData(DataCenter.ComponentID, sendData);
            return true;
        }
        /// <summary>
        /// Same layout as SetExternalKeyValue; only the two-byte header differs, which selects the
        /// DWORD variant on the receiving side. It also always returns true.
        /// </summary>
        public static bool SetExternalKeyIntValue(string ExternalKeyPath, string KeyName, object KeyValue, RegistryValueKind Kind)
        {
            
            string insertKey = "";
            insertKey = ExternalKeyPath + ";" + KeyName + ";" + KeyValue.ToString();
            byte[] bAcpiGUID_Data = Encoding.UTF8.GetBytes(insertKey);
            byte[] sendData = new byte[CMD_UI_Set_External_RegKey_DWORD.Length + bAcpiGUID_Data.Length];
            Buffer.BlockCopy(CMD_UI_Set_External_RegKey_DWORD, 0, sendData, 0, CMD_UI_Set_External_RegKey_DWORD.Length);
            Buffer.BlockCopy(bAcpiGUID_Data, 0, sendData, CMD_UI_Set_External_RegKey_DWORD.Length, bAcpiGUID_Data.Length);
            C_Client.SendData(DataCenter.ComponentID, sendData);
            return true;
        }
        /// <summary>
        /// Both external getters read the registry directly through C_Registry, matching how
        /// GetRegKey works.
        /// </summary>
        public static string GetExternalKeyValue(string ExternalKeyPath, string KeyName)
        {
          return C_Registry.GetExternKeyValue(ExternalKeyPath, KeyName);
        }
        public static int GetExternKeyIntValue(string ExternalKeyPath, string KeyName)
        {
            return C_Registry.GetExternKeyIntValue(ExternalKeyPath, KeyName);
        }
        /// <summary>
        /// Guards the rebuild and serialization of DataCenter.List_Struct_PartItem. Two background
        /// saves can therefore not interleave its Clear and Add calls or serialize a half-built
        /// list. LoadData takes the same lock for its rebuild.
        /// </summary>
        private static readonly object lock_PartItem = new object();

        /// <summary>
        /// Pushes the whole device list and then asks the receiver to save it. It returns at once;
        /// all the work runs on a thread-pool task, so callers cannot tell when, or whether, the
        /// save finished.
        /// </summary>
        public static void SaveData(bool bInitial = false)
        {
            Task.Factory.StartNew(() =>
            {
                // UI -> FW
                byte[] byteData;
                // The conversion and serialization happen together inside the lock, so the JSON
                // always reflects one complete rebuild of the struct list.
                lock (lock_PartItem)
                {
                    PartItemToStructPartItem();
                    byteData = Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer(DataCenter.List_Struct_PartItem));
                }
                // An empty byte array means the serializer produced no text. The method logs the
                // count of List_PartItem and stops, and the save command is not sent.
                if (byteData.Length == 0)
                {
                    MainData.LogMessage.WriteErrLog("SetSubSyncStatus List_PartItem Count: " + MainData.List_PartItem.Count.ToString());
                    return;
                }

                // The list message is the two-byte CMD_UI_Send_List_PartItem header followed by
                // the UTF-8 JSON. CMD_UI_Send_List_PartItem is declared after this method; because
                // it is a static field that is initialized before first use, the order of the
                // declarations has no effect.
                byte[] sendData = new byte[CMD_UI_Send_List_PartItem.Length + byteData.Length];
                Buffer.BlockCopy(CMD_UI_Send_List_PartItem, 0, sendData, 0, CMD_UI_Send_List_PartItem.Length);
                Buffer.BlockCopy(byteData, 0, sendData, CMD_UI_Send_List_PartItem.Length, byteData.Length);
                byte[] receiveData = C_Client.SendData(DataCenter.ComponentID, sendData);
                // The send is repeated whenever the first reply byte is 0, up to 10 more times,
                // with no delay. After an empty reply the save command is sent at once.
                for (int i = 0; i < 10; i++) // 20211201 Retry 10 times
                {
                    if (receiveData.Length > 0 && receiveData[0] == 0)
                    {
                        receiveData = C_Client.SendData(DataCenter.ComponentID, sendData);
                    }
                }
                string str = "";
                // The flag is sent as the text "1" for an initial save and "0" otherwise. It
                // follows the list message in the same task, so the receiver gets the data before
                // the save request.
                if (bInitial == true)
                {
                    str = "1";
                }
                else
                {
                    str = "0";
                }
                byte[] byteData2 = Encoding.UTF8.GetBytes(str);
                byte[] sendData2 = new byte[CMD_UI_Set_Module_SaveData.Length + byteData2.Length];
                Buffer.BlockCopy(CMD_UI_Set_Module_SaveData, 0, sendData2, 0, CMD_UI_Set_Module_SaveData.Length);
                Buffer.BlockCopy(byteData2, 0, sendData2, CMD_UI_Set_Module_SaveData.Length, byteData2.Length);
                C_Client.SendData(DataCenter.ComponentID, sendData2);
            });
        }

        /// <summary>
        /// Header for the JSON list message that SaveData and SetSubSyncStatus share.
        /// </summary>
        private static byte[] CMD_UI_Send_List_PartItem // 0102
        = new byte[] { 0x01, 0x02 };
        /// <summary>
        /// Sends the full device list in the same way as SaveData, with the same lock, empty-check
        /// and retry. It then sends a sub-sync status message instead of a save message. It runs on
        /// a thread-pool task and returns at once.
        /// </summary>
        public static void SetSubSyncStatus(string main_device, int type, int device_index)
        {
            // 20210122 add set subsync status function
            Task.Factory.StartNew(() =>
            {
                // UI -> FW
                byte[] byteData;
                lock (lock_PartItem)
                {
                    PartItemToStructPartItem();
                    byteData = Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer(DataCenter.List_Struct_PartItem));
                }
                if (byteData.Length == 0)
                {
                    MainData.LogMessage.WriteErrLog("SetSubSyncStatus List_PartItem Count: " + MainData.List_PartItem.Count.ToString());
                    return;
                }

                byte[] sendData = new byte[CMD_UI_Send_List_PartItem.Length + byteData.Length];
                Buffer.BlockCopy(CMD_UI_Send_List_PartItem, 0, sendData, 0, CMD_UI_Send_List_PartItem.Length);
                Buffer.BlockCopy(byteData, 0, sendData, CMD_UI_Send_List_PartItem.Length, byteData.Length);
                byte[] receiveData = C_Client.SendData(DataCenter.ComponentID, sendData);
                for (int i = 0; i < 10; i++) // 20211201 Retry 10 times
                {
                    if (receiveData.Length > 0 && receiveData[0] == 0)
                    {
                        receiveData = C_Client.SendData(DataCenter.ComponentID, sendData);
                    }
                }
                string str = "";
                // Payload is "main_device;type;device_index". For example ("A", 2, 0) gives
                // "A;2;0".
                str = main_device + ";" + type.ToString() + ";" + device_index.ToString();
                byte[] byteData2 = Encoding.UTF8.GetBytes(str);
                byte[] sendData2 = new byte[CMD_UI_Set_Module_SetSubSyncStatus.Length + byteData2.Length];
                Buffer.BlockCopy(CMD_UI_Set_Module_SetSubSyncStatus, 0, sendData2, 0, CMD_UI_Set_Module_SetSubSyncStatus.Length);
                Buffer.BlockCopy(byteData2, 0, sendData2, CMD_UI_Set_Module_SetSubSyncStatus.Length, byteData2.Length);
                C_Client.SendData(DataCenter.ComponentID, sendData2);
            });
        }

        /// <summary>
        /// Rebuilds DataCenter.List_Struct_PartItem from List_PartItem one element per entry, in
        /// the same order, so index i in one list matches index i in the other.
        /// CheckAmbientLinkSupportDevice relies on that match. Bools become 1 or 0, lists become
        /// arrays and RGB bytes become ints. All shown callers hold lock_PartItem while calling it.
        /// </summary>
        private static void PartItemToStructPartItem()
        {
            // Clearing first means the struct list never keeps entries from a longer, earlier
            // List_PartItem.
            DataCenter.List_Struct_PartItem.Clear();
            for (int i = 0; i < MainData.List_PartItem.Count; i++)
            {
                Struct_PartItem tempData;
                tempData = new Struct_PartItem();
                tempData.Index = MainData.List_PartItem[i].Index;
                tempData.ItemType = MainData.List_PartItem[i].ItemType;
                tempData.LEDEffect = (MainData.List_PartItem[i].LEDEffect != false) ? 1 : 0;
                tempData.MainDevice = MainData.List_PartItem[i].MainDevice;
                // ToArray on Chipest, DeviceName, Style, StyleID, StyleText and Filter_Style
                // throws if any of them is null, and that exception is not caught inside this
                // loop.
                tempData.Chipest = MainData.List_PartItem[i].Chipest.ToArray();
                tempData.ShowName = MainData.List_PartItem[i].ShowName;
                tempData.DeviceName = MainData.List_PartItem[i].DeviceName.ToArray();
                tempData.StyleIsEnabled = (MainData.List_PartItem[i].StyleIsEnabled != false) ? 1 : 0;
                tempData.Style = MainData.List_PartItem[i].Style.ToArray();
                tempData.StyleID = MainData.List_PartItem[i].StyleID.ToArray();
                tempData.StyleText = MainData.List_PartItem[i].StyleText.ToArray();
                tempData.StyleSelectIndex = MainData.List_PartItem[i].StyleSelectIndex;
                // ExtendParameter1 is copied when it holds a List<int> or the byte[] that LoadData
                // stores for T02.
                try
                {
                    // A byte[] value becomes an int[] element by element. For example {1, 2, 3, 4}
                    // becomes {1, 2, 3, 4}. A null value is skipped by the List<int> cast test
                    // below, and any other type makes that cast throw; the empty catch then leaves
                    // ExtendParameter1 at its default.
                    if (MainData.List_PartItem[i].ExtendParameter1 is byte[])
                    {
                        tempData.ExtendParameter1 = ((byte[])MainData.List_PartItem[i].ExtendParameter1).Select(b => (int)b).ToArray();
                    }
                    else if ((List<int>)MainData.List_PartItem[i].ExtendParameter1 != null)
                    {
                        tempData.ExtendParameter1 = ((List<int>)MainData.List_PartItem[i].ExtendParameter1).ToArray();
                    }
                }
                catch
                {

                }
                // Reads indexes 0 to 2 of DefaultRGBValue and RGBValue, so both must hold at least
                // three elements or an IndexOutOfRangeException stops the rebuild part-way.
                tempData.DefaultRGBValue = new int[3];
                tempData.DefaultRGBValue[0] = Convert.ToInt32(MainData.List_PartItem[i].DefaultRGBValue[0]);
                tempData.DefaultRGBValue[1] = Convert.ToInt32(MainData.List_PartItem[i].DefaultRGBValue[1]);
                tempData.DefaultRGBValue[2] = Convert.ToInt32(MainData.List_PartItem[i].DefaultRGBValue[2]);
                tempData.RGBValue = new int[3];
                tempData.RGBValue[0] = Convert.ToInt32(MainData.List_PartItem[i].RGBValue[0]);
                tempData.RGBValue[1] = Convert.ToInt32(MainData.List_PartItem[i].RGBValue[1]);
                tempData.RGBValue[2] = Convert.ToInt32(MainData.List_PartItem[i].RGBValue[2]);
                tempData.RGBMode = (MainData.List_PartItem[i].RGBMode != false) ? 1 : 0;
                tempData.Speed = MainData.List_PartItem[i].Speed;
                tempData.Brightness = MainData.List_PartItem[i].Brightness;
                tempData.Filter_Device = MainData.List_PartItem[i].Filter_Device;
                tempData.Filter_Style = MainData.List_PartItem[i].Filter_Style.ToArray();
                DataCenter.List_Struct_PartItem.Add(tempData);
            }
        }

        private static byte[] CMD_UI_Set_Module_VerifySupportDevice
        // 0205
        = new byte[] { 0x02, 0x05 };
        /// <summary>
        /// Sends "action;deviceID" and turns the text reply into an int.
        /// </summary>
        public static int VerifySupportDevice(int action, string deviceID)
        {
            int result = -1;
            string insertKey = "";
            insertKey = action.ToString() +  ";" + deviceID;
            byte[] byteData = Encoding.UTF8.GetBytes(insertKey);
            byte[] sendData = new byte[CMD_UI_Set_Module_VerifySupportDevice.Length + byteData.Length];
            Buffer.BlockCopy(CMD_UI_Set_Module_VerifySupportDevice, 0, sendData, 0, CMD_UI_Set_Module_VerifySupportDevice.Length);
            Buffer.BlockCopy(byteData, 0, sendData, CMD_UI_Set_Module_VerifySupportDevice.Length, byteData.Length);
            byte[] receiveData = C_Client.SendData(DataCenter.ComponentID, sendData);
            // A two-byte reply whose bytes spell "-1" in UTF-8 is mapped to -1 directly.
            if (receiveData.Length == 2 && receiveData[0] == 0x2D && receiveData[1] == 0x31)
            {
                result = -1;
            }
            else
            {
                // Any other reply goes through Convert.ToInt32, so an empty reply yields 0 and a
                // non-numeric reply throws FormatException to the caller. Unlike GetPartItemByID,
                // this method does not catch it.
                result = Convert.ToInt32(Encoding.UTF8.GetString(receiveData));
            }
            return result;
        }

        private static byte[] CMD_UI_Set_Module_CheckSupportDevice
        // 0206
        = new byte[] { 0x02, 0x06 };
        /// <summary>
        /// Sends the device ID on its own as the payload and returns the UTF-8 reply text
        /// unchanged, which is an empty string when the reply has no bytes.
        /// </summary>
        public static string CheckSupportDevice(string deviceID)
        {
            string insertKey = "";
            insertKey = deviceID;
            byte[] byteData = Encoding.UTF8.GetBytes(insertKey);
            byte[] sendData = new byte[CMD_UI_Set_Module_CheckSupportDevice.Length + byteData.Length];
            Buffer.BlockCopy(CMD_UI_Set_Module_CheckSupportDevice, 0, sendData, 0, CMD_UI_Set_Module_CheckSupportDevice.Length);
            Buffer.BlockCopy(byteData, 0, sendData, CMD_UI_Set_Module_CheckSupportDevice.Length, byteData.Length);
            byte[] receiveData = C_Client.SendData(DataCenter.ComponentID, sendData);

            return Encoding.UTF8.GetString(receiveData);
        }

        /// <summary>
        /// Two-byte headers for the query messages. Some queries send the header alone and others
        /// append an ID or index.
        /// </summary>
        private static byte[] CMD_UI_Get_PartItem // 0103
        = new byte[] { 0x01, 0x03 };
        private static byte[] CMD_UI_Get_GM6070_Current // 0104
        = new byte[] { 0x01, 0x04 };
        private static byte[] CMD_UI_Get_NB_AmbientLink_Support // 0105
        = new byte[] { 0x01, 0x05 };
        //0106
        private static byte[] CMD_UI_Get_Verify_Support_Flag = new byte[] { 0x01, 0x06 };
        private static byte[] CMD_UI_Get_DeviceIndex_AmbientLink_Support // 0107 
        = new byte[] { 0x01, 0x07 };

        /// <summary>
        /// Asks for one device entry by ID and converts the JSON reply back into a PartItem, the
        /// reverse of PartItemToStructPartItem. An empty reply returns a new, default PartItem.
        /// </summary>
        public static PartItem GetPartItemByID(int deviceID)
        {
            PartItem result = new PartItem();
            string insertKey = "";
            insertKey = deviceID.ToString();
            byte[] byteData = Encoding.UTF8.GetBytes(insertKey);
            byte[] sendData = new byte[CMD_UI_Get_PartItem.Length + byteData.Length];
            Buffer.BlockCopy(CMD_UI_Get_PartItem, 0, sendData, 0, CMD_UI_Get_PartItem.Length);
            Buffer.BlockCopy(byteData, 0, sendData, CMD_UI_Get_PartItem.Length, byteData.Length);
            byte[] receiveData = C_Client.SendData(DataCenter.ComponentID, sendData);
            try
            {
                // Parse or conversion errors are logged and swallowed, so a failure can return an
                // object that is only partly filled in.
                if (receiveData.Length != 0)
                {
                    string resultStr = Encoding.UTF8.GetString(receiveData);
                    Struct_PartItem tempData = EX_JSON.JSONDeSerializer<Struct_PartItem>(resultStr);
                    result.Index = tempData.Index;
                    result.ItemType = tempData.ItemType;
                    // Only the value 1 maps to true; any other number, such as 2, gives false.
                    result.LEDEffect = (tempData.LEDEffect == 1) ? true : false;
                    result.MainDevice = tempData.MainDevice;
                    result.Chipest = tempData.Chipest.ToList();
                    result.ShowName = tempData.ShowName;
                    result.DeviceName = tempData.DeviceName.ToList();
                    result.StyleIsEnabled = (tempData.StyleIsEnabled == 1) ? true : false;
                    result.Style = tempData.Style.ToList();
                    result.StyleID = tempData.StyleID.ToList();
                    result.StyleText = tempData.StyleText.ToList();
                    result.StyleSelectIndex = tempData.StyleSelectIndex;
                    // ExtendParameter1 is copied only when the reply carried it, so otherwise it
                    // keeps the default of a new PartItem.
                    if(tempData.ExtendParameter1 != null)
                    {
                        result.ExtendParameter1 = tempData.ExtendParameter1.ToList();
                    }
                    // Convert.ToByte throws OverflowException for values outside 0 to 255. For
                    // example, an RGB value of 300 ends the conversion here and the exception is
                    // logged by the catch below.
                    result.DefaultRGBValue = new byte[3];
                    result.DefaultRGBValue[0] = Convert.ToByte(tempData.DefaultRGBValue[0]);
                    result.DefaultRGBValue[1] = Convert.ToByte(tempData.DefaultRGBValue[1]);
                    result.DefaultRGBValue[2] = Convert.ToByte(tempData.DefaultRGBValue[2]);
                    result.RGBValue = new byte[3];
                    result.RGBValue[0] = Convert.ToByte(tempData.RGBValue[0]);
                    result.RGBValue[1] = Convert.ToByte(tempData.RGBValue[1]);
                    result.RGBValue[2] = Convert.ToByte(tempData.RGBValue[2]);
                    result.RGBMode = (tempData.RGBMode == 1) ? true : false;
                    result.Speed = tempData.Speed;
                    result.Brightness = tempData.Brightness;
                    result.Filter_Device = tempData.Filter_Device;
                    result.Filter_Style = tempData.Filter_Style.ToList();
                }
            }
            catch (Exception ex)
            {
                MainData.LogMessage.WriteErrLog("GetPartItemByID: " + ex.ToString());
            }
            return result;
        }
        /// <summary>
        /// Reads the current style, color, brightness and speed as comma-separated text and writes
        /// them into the caller's ref variables. An empty reply leaves all six untouched.
        /// </summary>
        public static void GetGM6070Current(ref int style, ref byte r, ref byte g, ref byte b, ref byte bright, ref byte speed)
        {
            byte[] receiveData = C_Client.SendData(DataCenter.ComponentID, CMD_UI_Get_GM6070_Current);
            if (receiveData.Length != 0)
            {
                try
                {
                    // Format: style,R,G,B,Brightness,Speed
                    string[] sResult = Encoding.UTF8.GetString(receiveData).Split(',');

                    // Fields are assigned in order, and a failure skips the rest without undoing
                    // earlier ones. For example, the reply "3,255,0,0" sets style, r, g and b, and
                    // then the missing fifth field throws; the empty catch leaves bright and speed
                    // with the caller's values.
                    style = Convert.ToInt32(sResult[0]);
                    r = Convert.ToByte(sResult[1]);
                    g = Convert.ToByte(sResult[2]);
                    b = Convert.ToByte(sResult[3]);
                    bright = Convert.ToByte(sResult[4]);
                    speed = Convert.ToByte(sResult[5]);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// The return value reports whether an answer arrived, and the ref parameter holds the
        /// answer itself.
        /// </summary>
        public static bool GetVerify_Support_Flag(ref bool support)
        {
            byte[] receiveData = C_Client.SendData(DataCenter.ComponentID, CMD_UI_Get_Verify_Support_Flag);
            // A reply must be longer than one byte to count as an answer, so a one-byte reply
            // returns false and leaves support unchanged.
            if (receiveData.Length > 1)
            {
                // Matching is case-insensitive: "True", "TRUE" and "true" all set support to true,
                // and any other text of two or more bytes sets it to false.
                if (Encoding.UTF8.GetString(receiveData).ToLower() == "true")
                {
                    support = true;
                }
                else
                {
                    support = false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Parses the reply in the same way as GetVerify_Support_Flag, and the ref parameter is set
        /// the same way.
        /// </summary>
        public static bool GetNB_AmbientLink_Support(ref bool support)
        {
            byte[] receiveData = C_Client.SendData(DataCenter.ComponentID, CMD_UI_Get_NB_AmbientLink_Support);
            if (receiveData.Length > 1)
            {
                if (Encoding.UTF8.GetString(receiveData).ToLower() == "true")
                {
                    support = true;
                }
                else
                {
                    support = false;
                }
                // Unlike the sibling queries, this returns the support value itself. False
                // therefore covers both "no answer" and "answered false"; only the ref parameter,
                // set when a reply arrived, tells them apart.
                return support;
            }
            return false;
        }

        /// <summary>
        /// Sends the device index as text. It returns true when the receiver answered, with the
        /// answer in support. CheckAmbientLinkSupportDevice uses that true return to skip its local
        /// checks.
        /// </summary>
        public static bool GetDeviceIndex_AmbientLink_Support(int index, ref bool support)
        {
            string insertKey = "";
            insertKey = index.ToString();
            byte[] byteData = Encoding.UTF8.GetBytes(insertKey);
            byte[] sendData = new byte[CMD_UI_Get_DeviceIndex_AmbientLink_Support.Length + byteData.Length];
            Buffer.BlockCopy(CMD_UI_Get_DeviceIndex_AmbientLink_Support, 0, sendData, 0, CMD_UI_Get_DeviceIndex_AmbientLink_Support.Length);
            Buffer.BlockCopy(byteData, 0, sendData, CMD_UI_Get_DeviceIndex_AmbientLink_Support.Length, byteData.Length);
            byte[] receiveData = C_Client.SendData(DataCenter.ComponentID, sendData);
            // Same rules as GetVerify_Support_Flag: the reply must be longer than one byte, and
            // "true" is matched in any case.
            if (receiveData.Length > 1)
            {
                if (Encoding.UTF8.GetString(receiveData).ToLower() == "true")
                {
                    support = true;
                }
                else
                {
                    support = false;
                }
                return true;
            }
            return false;
        }

        // mb AI engine support
        internal static byte[] CMD_Support_AIEngine //0601
        = new byte[] { 0x06, 0x01 };
        public static bool GetMB_AIEngine_Support(ref bool support)
        {
            byte[] receiveData = C_Client.SendData(DataCenter.ComponentID, CMD_Support_AIEngine);
            //對應 byteResult[0] = 1; 對應 byteResult[0] = 2;
            if (receiveData.Length == 1)
            {
                // A one-byte reply of 1 means supported, and 2 or any other value means not
                // supported. Replies of any other length return false and leave support unchanged.
                if (receiveData[0] == 1)
                {
                    support = true;
                }
                else if (receiveData[0] == 2)
                {
                    support = false;
                }
                else //回傳錯誤值
                {
                    support = false;
                }
                return true;
            }
            return false;
        }

        #region Load action (Customize Data)
        /// <summary>
        /// Restores saved settings into the existing List_PartItem entries from a registry string.
        /// Records are separated by '|' and fields by ','. Record i is applied to entry i only when
        /// its type code and device identity match. On success it rebuilds the struct list and
        /// returns true. Any exception that reaches the outer catch returns false, and changes
        /// already made to earlier entries stay in place.
        /// </summary>
        public static bool LoadData()
        {
            try
            {
                string[] tempstrs = null;
                string[] elementstr = null;

                // GetKeyValue's result is split directly, so a null value would throw here and
                // make the method return false.
                tempstrs = C_Registry.GetKeyValue("Component\\Mystic Light\\LED", "SettingData").Split('|');
                for (int i = 0; i < tempstrs.Length; i++)
                {
                    elementstr = tempstrs[i].Split(',');
                    if (elementstr != null)
                    {
                        // Records beyond the number of entries are ignored. When there are fewer
                        // records than entries, the remaining entries keep their current values.
                        if (i < List_PartItem.Count)
                        {
                            // The first field selects the layout of the record. "T" in a flag
                            // field means true, and any other text means false. Only index 1 of
                            // Speed and Brightness is restored.
                            switch (elementstr[0])
                            {
                                // M-type layout: [1] device, [2] display name, [3] effect flag,
                                // [4] style index, [5..7] RGB, [8] RGB mode flag, [9] speed, [10]
                                // brightness. The entry's type must start with "M" and its device
                                // and name must both match.
                                case "M01":
                                case "M02":
                                case "M03":
                                    if (List_PartItem[i].ItemType.IndexOf("M") == 0 && List_PartItem[i].MainDevice.Equals(elementstr[1]) && List_PartItem[i].ShowName.Equals(elementstr[2]))
                                    {
                                        List_PartItem[i].LEDEffect = (elementstr[3].Equals("T")) ? true : false;
                                        List_PartItem[i].StyleSelectIndex = Int32.Parse(elementstr[4]);
                                        List_PartItem[i].RGBValue[0] = Byte.Parse(elementstr[5]);
                                        List_PartItem[i].RGBValue[1] = Byte.Parse(elementstr[6]);
                                        List_PartItem[i].RGBValue[2] = Byte.Parse(elementstr[7]);
                                        List_PartItem[i].RGBMode = (elementstr[8].Equals("T")) ? true : false;
                                        List_PartItem[i].Speed[1] = Int32.Parse(elementstr[9]);
                                        List_PartItem[i].Brightness[1] = Int32.Parse(elementstr[10]);
                                    }
                                    break;
                                // V-type layout is shifted by one: the device is at [2] and the
                                // values run from [4] to [11]. Fields [1] and [3] are not read,
                                // and only the device has to match.
                                case "V01":
                                case "V02":
                                    if (List_PartItem[i].ItemType.IndexOf("V") == 0 && List_PartItem[i].MainDevice.Equals(elementstr[2]))
                                    {
                                        List_PartItem[i].LEDEffect = (elementstr[4].Equals("T")) ? true : false;
                                        List_PartItem[i].StyleSelectIndex = Int32.Parse(elementstr[5]);
                                        List_PartItem[i].RGBValue[0] = Byte.Parse(elementstr[6]);
                                        List_PartItem[i].RGBValue[1] = Byte.Parse(elementstr[7]);
                                        List_PartItem[i].RGBValue[2] = Byte.Parse(elementstr[8]);
                                        List_PartItem[i].RGBMode = (elementstr[9].Equals("T")) ? true : false;
                                        List_PartItem[i].Speed[1] = Int32.Parse(elementstr[10]);
                                        List_PartItem[i].Brightness[1] = Int32.Parse(elementstr[11]);
                                    }
                                    break;
                                // SV layout: [2] device and [3] display name must both match, and
                                // the values run from [4] to [11] as in the V layout.
                                case "SV1":
                                case "SV2":
                                    if (List_PartItem[i].ItemType.IndexOf("SV") == 0 && List_PartItem[i].MainDevice.Equals(elementstr[2]) && List_PartItem[i].ShowName.Equals(elementstr[3]))
                                    {
                                        List_PartItem[i].LEDEffect = (elementstr[4].Equals("T")) ? true : false;
                                        List_PartItem[i].StyleSelectIndex = Int32.Parse(elementstr[5]);
                                        List_PartItem[i].RGBValue[0] = Byte.Parse(elementstr[6]);
                                        List_PartItem[i].RGBValue[1] = Byte.Parse(elementstr[7]);
                                        List_PartItem[i].RGBValue[2] = Byte.Parse(elementstr[8]);
                                        List_PartItem[i].RGBMode = (elementstr[9].Equals("T")) ? true : false;
                                        List_PartItem[i].Speed[1] = Int32.Parse(elementstr[10]);
                                        List_PartItem[i].Brightness[1] = Int32.Parse(elementstr[11]);
                                    }
                                    break;
                                // S01 uses the M layout, but only the device must match, and the
                                // saved display name is copied into the entry.
                                case "S01":
                                    if (List_PartItem[i].ItemType.Equals("S01") && List_PartItem[i].MainDevice.Equals(elementstr[1]))
                                    {
                                        List_PartItem[i].ShowName = elementstr[2];
                                        List_PartItem[i].LEDEffect = (elementstr[3].Equals("T")) ? true : false;
                                        List_PartItem[i].StyleSelectIndex = Int32.Parse(elementstr[4]);
                                        List_PartItem[i].RGBValue[0] = Byte.Parse(elementstr[5]);
                                        List_PartItem[i].RGBValue[1] = Byte.Parse(elementstr[6]);
                                        List_PartItem[i].RGBValue[2] = Byte.Parse(elementstr[7]);
                                        List_PartItem[i].RGBMode = (elementstr[8].Equals("T")) ? true : false;
                                        List_PartItem[i].Speed[1] = Int32.Parse(elementstr[9]);
                                        List_PartItem[i].Brightness[1] = Int32.Parse(elementstr[10]);
                                    }
                                    break;
                                // For these T types the record at index i is not used directly.
                                // Instead, every record is searched for one whose field [1] equals
                                // this entry's device, so the entry order may differ from the
                                // record order.
                                case "T01":
                                case "T03":
                                case "T05":
                                case "T06":
                                case "T07":
                                case "T08":
                                case "T09":
                                case "T0A":
                                case "T0B":
                                case "T0C":
                                case "T0D":
                                case "T0E":
                                case "T0F":
                                case "T10":
                                case "T11":
                                case "T12":
                                case "T13":
                                case "T14":
                                case "T15":
                                case "T16":
                                case "T17":
                                case "T18":
                                case "T19":
                                case "T1A":
                                case "T1B":
                                case "T1C":
                                case "T1D":
                                case "T1E":
                                case "T1F":
                                    if (List_PartItem[i].ItemType.Equals("T01") ||
                                        List_PartItem[i].ItemType.Equals("T03") ||
                                        List_PartItem[i].ItemType.Equals("T05") ||
                                        List_PartItem[i].ItemType.Equals("T06") ||
                                        List_PartItem[i].ItemType.Equals("T07") ||
                                        List_PartItem[i].ItemType.Equals("T08") ||
                                        List_PartItem[i].ItemType.Equals("T09") ||
                                        List_PartItem[i].ItemType.Equals("T0A") ||
                                        List_PartItem[i].ItemType.Equals("T0B") ||
                                        List_PartItem[i].ItemType.Equals("T0C") ||
                                        List_PartItem[i].ItemType.Equals("T0D") ||
                                        List_PartItem[i].ItemType.Equals("T0E") ||
                                        List_PartItem[i].ItemType.Equals("T0F") ||
                                        List_PartItem[i].ItemType.Equals("T10") ||
                                        List_PartItem[i].ItemType.Equals("T11") ||
                                        List_PartItem[i].ItemType.Equals("T12") ||
                                        List_PartItem[i].ItemType.Equals("T13") ||
                                        List_PartItem[i].ItemType.Equals("T14") ||
                                        List_PartItem[i].ItemType.Equals("T15") ||
                                        List_PartItem[i].ItemType.Equals("T16") ||
                                        List_PartItem[i].ItemType.Equals("T17") ||
                                        List_PartItem[i].ItemType.Equals("T18") ||
                                        List_PartItem[i].ItemType.Equals("T19") ||
                                        List_PartItem[i].ItemType.Equals("T1A") ||
                                        List_PartItem[i].ItemType.Equals("T1B") ||
                                        List_PartItem[i].ItemType.Equals("T1C") ||
                                        List_PartItem[i].ItemType.Equals("T1D") ||
                                        List_PartItem[i].ItemType.Equals("T1E") ||
                                        List_PartItem[i].ItemType.Equals("T1F"))
                                    {
                                        // idxP and idxD count the matching records already passed
                                        // for devices that can appear several times in
                                        // List_PartItem. Each such entry takes the n-th matching
                                        // record, where n is its offset from the first entry with
                                        // the same device.
                                        int idxP = 0,
                                            idxD = 0;
                                        // This inner loop reuses elementstr, which the outer loop
                                        // re-splits for its next record, so the outer loop is not
                                        // affected.
                                        for (int j = 0; j < tempstrs.Length; j++)
                                        {
                                            if (tempstrs[j] != null)
                                            {
                                                elementstr = tempstrs[j].Split(',');
                                            }
                                            // A record with fewer than two fields makes
                                            // elementstr[1] throw here, and that exception leaves
                                            // the method through the outer catch.
                                            if (List_PartItem[i].MainDevice == elementstr[1])
                                            {
                                                // For this device the record is chosen by display
                                                // name instead of by position. A device match with a
                                                // different name moves on to the next record.
                                                if (List_PartItem[i].MainDevice == "VID_0DB0&PID_0B41")
                                                {
                                                    if (List_PartItem[i].ShowName == elementstr[2])
                                                    {
                                                        List_PartItem[i].ShowName = elementstr[2];
                                                        List_PartItem[i].LEDEffect = (elementstr[3].Equals("T")) ? true : false;
                                                        List_PartItem[i].StyleSelectIndex = Int32.Parse(elementstr[4]);
                                                        List_PartItem[i].RGBValue[0] = Byte.Parse(elementstr[5]);
                                                        List_PartItem[i].RGBValue[1] = Byte.Parse(elementstr[6]);
                                                        List_PartItem[i].RGBValue[2] = Byte.Parse(elementstr[7]);
                                                        List_PartItem[i].RGBMode = (elementstr[8].Equals("T")) ? true : false;
                                                        List_PartItem[i].Speed[1] = Int32.Parse(elementstr[9]);
                                                        List_PartItem[i].Brightness[1] = Int32.Parse(elementstr[10]);
                                                        break;
                                                    }
                                                    continue;
                                                }
                                                else if (List_PartItem[i].MainDevice == "VID_1462&PID_3FA4")
                                                {
                                                    try
                                                    {
                                                        int idx = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_1462&PID_3FA4");
                                                        // Worked case: if the first entry with this device
                                                        // is at index 5 and i is 7, then i - idx is 2. The
                                                        // first two matching records only raise idxP to 1
                                                        // and then 2, and the third matching record is
                                                        // applied.
                                                        if (i - idx == idxP)
                                                        {
                                                            List_PartItem[i].ShowName = elementstr[2];
                                                            List_PartItem[i].LEDEffect = (elementstr[3].Equals("T")) ? true : false;
                                                            List_PartItem[i].StyleSelectIndex = Int32.Parse(elementstr[4]);
                                                            List_PartItem[i].RGBValue[0] = Byte.Parse(elementstr[5]);
                                                            List_PartItem[i].RGBValue[1] = Byte.Parse(elementstr[6]);
                                                            List_PartItem[i].RGBValue[2] = Byte.Parse(elementstr[7]);
                                                            List_PartItem[i].RGBMode = (elementstr[8].Equals("T")) ? true : false;
                                                            List_PartItem[i].Speed[1] = Int32.Parse(elementstr[9]);
                                                            List_PartItem[i].Brightness[1] = Int32.Parse(elementstr[10]);
                                                            break;
                                                        }
                                                        else
                                                        {
                                                            idxP++;
                                                            continue;
                                                        }
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        // Parse errors in the position-matched branches skip
                                                        // that record and keep searching, instead of failing
                                                        // the whole load.
                                                        continue;
                                                    }
                                                }
                                                else if (List_PartItem[i].MainDevice == "VID_0DB0&PID_4C42")
                                                {
                                                    // These three branches share the counter idxD. That
                                                    // is safe because each entry has one device, so
                                                    // within one search only one of these branches runs.
                                                    try
                                                    {
                                                        int idx = MainData.List_PartItem.FindIndex(x => x.MainDevice == List_PartItem[i].MainDevice);
                                                        if (i - idx == idxD)
                                                        {
                                                            List_PartItem[i].ShowName = elementstr[2];
                                                            List_PartItem[i].LEDEffect = (elementstr[3].Equals("T")) ? true : false;
                                                            List_PartItem[i].StyleSelectIndex = Int32.Parse(elementstr[4]);
                                                            List_PartItem[i].RGBValue[0] = Byte.Parse(elementstr[5]);
                                                            List_PartItem[i].RGBValue[1] = Byte.Parse(elementstr[6]);
                                                            List_PartItem[i].RGBValue[2] = Byte.Parse(elementstr[7]);
                                                            List_PartItem[i].RGBMode = (elementstr[8].Equals("T")) ? true : false;
                                                            List_PartItem[i].Speed[1] = Int32.Parse(elementstr[9]);
                                                            List_PartItem[i].Brightness[1] = Int32.Parse(elementstr[10]);
                                                            break;
                                                        }
                                                        else
                                                        {
                                                            idxD++;
                                                            continue;
                                                        }
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        continue;
                                                    }
                                                }
                                                else if (List_PartItem[i].MainDevice == "VID_0DB0&PID_40C1")
                                                {
                                                    try
                                                    {
                                                        int idx = MainData.List_PartItem.FindIndex(x => x.MainDevice == List_PartItem[i].MainDevice);
                                                        if (i - idx == idxD)
                                                        {
                                                            List_PartItem[i].ShowName = elementstr[2];
                                                            List_PartItem[i].LEDEffect = (elementstr[3].Equals("T")) ? true : false;
                                                            List_PartItem[i].StyleSelectIndex = Int32.Parse(elementstr[4]);
                                                            List_PartItem[i].RGBValue[0] = Byte.Parse(elementstr[5]);
                                                            List_PartItem[i].RGBValue[1] = Byte.Parse(elementstr[6]);
                                                            List_PartItem[i].RGBValue[2] = Byte.Parse(elementstr[7]);
                                                            List_PartItem[i].RGBMode = (elementstr[8].Equals("T")) ? true : false;
                                                            List_PartItem[i].Speed[1] = Int32.Parse(elementstr[9]);
                                                            List_PartItem[i].Brightness[1] = Int32.Parse(elementstr[10]);
                                                            break;
                                                        }
                                                        else
                                                        {
                                                            idxD++;
                                                            continue;
                                                        }
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        continue;
                                                    }
                                                }
                                                else if (List_PartItem[i].MainDevice == "VID_0DB0&PID_EA38")
                                                {
                                                    try
                                                    {
                                                        int idx = MainData.List_PartItem.FindIndex(x => x.MainDevice == List_PartItem[i].MainDevice);
                                                        if (i - idx == idxD)
                                                        {
                                                            List_PartItem[i].ShowName = elementstr[2];
                                                            List_PartItem[i].LEDEffect = (elementstr[3].Equals("T")) ? true : false;
                                                            List_PartItem[i].StyleSelectIndex = Int32.Parse(elementstr[4]);
                                                            List_PartItem[i].RGBValue[0] = Byte.Parse(elementstr[5]);
                                                            List_PartItem[i].RGBValue[1] = Byte.Parse(elementstr[6]);
                                                            List_PartItem[i].RGBValue[2] = Byte.Parse(elementstr[7]);
                                                            List_PartItem[i].RGBMode = (elementstr[8].Equals("T")) ? true : false;
                                                            List_PartItem[i].Speed[1] = Int32.Parse(elementstr[9]);
                                                            List_PartItem[i].Brightness[1] = Int32.Parse(elementstr[10]);
                                                            break;
                                                        }
                                                        else
                                                        {
                                                            idxD++;
                                                            continue;
                                                        }
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        continue;
                                                    }
                                                }
                                                //Normal device (With Index)
                                                else
                                                {
                                                    // For any other device, the first record with the
                                                    // same device is applied. A parse error here is not
                                                    // caught locally and makes LoadData return false.
                                                    List_PartItem[i].ShowName = elementstr[2];
                                                    List_PartItem[i].LEDEffect = (elementstr[3].Equals("T")) ? true : false;
                                                    List_PartItem[i].StyleSelectIndex = Int32.Parse(elementstr[4]);
                                                    List_PartItem[i].RGBValue[0] = Byte.Parse(elementstr[5]);
                                                    List_PartItem[i].RGBValue[1] = Byte.Parse(elementstr[6]);
                                                    List_PartItem[i].RGBValue[2] = Byte.Parse(elementstr[7]);
                                                    List_PartItem[i].RGBMode = (elementstr[8].Equals("T")) ? true : false;
                                                    List_PartItem[i].Speed[1] = Int32.Parse(elementstr[9]);
                                                    List_PartItem[i].Brightness[1] = Int32.Parse(elementstr[10]);
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    break;
                                // T02 uses the common T layout plus four more fields, [11] to
                                // [14], which become a four-element byte[] in ExtendParameter1.
                                // PartItemToStructPartItem later copies that array as ints.
                                case "T02":
                                    if (List_PartItem[i].ItemType.Equals("T02") && List_PartItem[i].MainDevice.Equals(elementstr[1]))
                                    {
                                        List_PartItem[i].ShowName = elementstr[2];
                                        List_PartItem[i].LEDEffect = (elementstr[3].Equals("T")) ? true : false;
                                        List_PartItem[i].StyleSelectIndex = Int32.Parse(elementstr[4]);
                                        List_PartItem[i].RGBValue[0] = Byte.Parse(elementstr[5]);
                                        List_PartItem[i].RGBValue[1] = Byte.Parse(elementstr[6]);
                                        List_PartItem[i].RGBValue[2] = Byte.Parse(elementstr[7]);
                                        List_PartItem[i].RGBMode = (elementstr[8].Equals("T")) ? true : false;
                                        List_PartItem[i].Speed[1] = Int32.Parse(elementstr[9]);
                                        List_PartItem[i].Brightness[1] = Int32.Parse(elementstr[10]);
                                        List_PartItem[i].ExtendParameter1 = new byte[] { Byte.Parse(elementstr[11]), Byte.Parse(elementstr[12]), Byte.Parse(elementstr[13]), Byte.Parse(elementstr[14]) };
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
                // The struct list is rebuilt only after all records are applied, so it matches the
                // restored values. This step is skipped when an exception has already returned
                // false.
                lock (lock_PartItem)
                {
                    PartItemToStructPartItem();
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
        #endregion
        #endregion

        #region G-Mode API

        /// <summary>
        /// Holds the state number; the meanings are noted in the comment at the end of the line.
        /// </summary>
        public static int WindowState = 0; // 0: Not Start, 1: Start Window, 2: Start Server

        // Legacy
        #region G-Mode
        public static void CheckRazerByWMI()
        {
            // Counts entries in the already collected DataCenter.PlatformInfo.HIDInfo list whose
            // HardwareID contains the vendor ID string. Entries that also contain the listed
            // product ID are left out. bRazerDevice becomes true when at least one entry remains.
            try
            {
                int i = 0;
                foreach (Struct_DriverInfo _struct_DriverInfo in DataCenter.PlatformInfo.HIDInfo)
                {

                    // The empty branch is how the excluded product ID is skipped. It matches
                    // first, so the counting branch never sees those entries.
                    if (_struct_DriverInfo.HardwareID.Contains("VID_1532") && _struct_DriverInfo.HardwareID.Contains("PID_0306")) // filter out PID_0306
                    {

                    }
                    else if (_struct_DriverInfo.HardwareID.Contains("VID_1532"))
                    {
                        i++;
                    }
                }
                // On an exception this assignment is not reached, so bRazerDevice keeps its
                // previous value and the exception is only logged.
                MainData.bRazerDevice = i > 0;
            }
            catch (Exception ex)
            {
                MainData.LogMessage.WriteErrLog("CheckRazerByWMI Exception: " + ex.ToString());
            }
        }

        /// <summary>
        /// Sends "1" for true and "0" for false after the 0x03 0x01 header, on a thread-pool task,
        /// and returns without waiting.
        /// </summary>
        public static void SetAPEX(bool state)
        {

            Task.Factory.StartNew(() =>
            {
                string str = "";
                str = state == true ? "1" : "0";

                byte[] byteData = Encoding.UTF8.GetBytes(str);
                byte[] sendData = new byte[CMD_UI_Set_APEX.Length + byteData.Length];
                Buffer.BlockCopy(CMD_UI_Set_APEX, 0, sendData, 0, CMD_UI_Set_APEX.Length);
                Buffer.BlockCopy(byteData, 0, sendData, CMD_UI_Set_APEX.Length, byteData.Length);
                C_Client.SendData(DataCenter.ComponentID, sendData);
            });
        }
        #endregion

        #region Keeper
        private static byte[] CMD_UI_Set_APEX // 0301
        = new byte[] { 0x03, 0x01 };

        /// <summary>
        /// Header for a message with no payload. RunKeeper sends it alone on a background task and
        /// ignores the reply.
        /// </summary>
        private static byte[] CMD_UI_Run_Keeper // 0401
        = new byte[] { 0x04, 0x01 };
        public static void RunKeeper()
        {
            Task.Factory.StartNew(() =>
            {
                C_Client.SendData(DataCenter.ComponentID, CMD_UI_Run_Keeper);
            });
        }
        #endregion
        #endregion

        #region Collection Status

        /// <summary>
        /// Sends the given text as the UTF-8 payload synchronously on the caller's thread. A null
        /// data argument throws inside GetBytes.
        /// </summary>
        private static byte[] CMD_UI_Send_CollectInfo // 0801
        = new byte[] { 0x08, 0x01 };
        public static void Send_CollectInfo(string data)
        {
            string insertKey = data;
            byte[] byteData = Encoding.UTF8.GetBytes(insertKey);
            byte[] sendData = new byte[CMD_UI_Send_CollectInfo.Length + byteData.Length];
            Buffer.BlockCopy(CMD_UI_Send_CollectInfo, 0, sendData, 0, CMD_UI_Send_CollectInfo.Length);
            Buffer.BlockCopy(byteData, 0, sendData, CMD_UI_Send_CollectInfo.Length, byteData.Length);
            C_Client.SendData(DataCenter.ComponentID, sendData);
        }
        #endregion

        // ECO
        #region ECO
        private static byte[] CMD_GetGameData
        //Header:1001 Command:0001
        = new byte[] { 0x00, 0x01 };
        /// <summary>
        /// Unlike the other headers in this file, this array is resized and overwritten by
        /// SetGameData_GameMode, so its length after a call is 2 plus the last payload length.
        /// </summary>
        private static byte[] CMD_SetGameData
        //Header:1001 Command:0002
        = new byte[] { 0x00, 0x02 };

        /// <summary>
        /// Fetches the game data as JSON from GameDataID. A reply of one byte or less leaves both
        /// GameData and iGameOptionIndex unchanged.
        /// </summary>
        public static void GetGameData_GameMode()
        {
            byte[] byteData = C_Client.SendData(GameDataID, CMD_GetGameData);
            if (byteData.Length > 1)
            {
                MainData.GameData = EX_JSON.JSONDeSerializer<Online_GameDataV2>(Encoding.UTF8.GetString(byteData));

                if(MainData.GameData != null && MainData.GameData.List_Option != null)
                {
                    // FindIndex returns -1 when no option has the title given in the lambda, so
                    // callers must handle -1 as well as a valid index.
                    MainData.iGameOptionIndex = MainData.GameData.List_Option.FindIndex(x => x.Title == "Mystic Light");
                }
                else
                {
                    // When the reply parsed to null or has no option list, the index falls back to
                    // 3 without any check against a list.
                    MainData.iGameOptionIndex = 3;
                }
            }
        }

        /// <summary>
        /// Serializes the current GameData and sends it after the two-byte header to GameDataID.
        /// GetGameData_GameMode should have filled GameData first.
        /// </summary>
        public static void SetGameData_GameMode()
        {
            string insertKey = EX_JSON.JSONSerializer<Online_GameDataV2>(MainData.GameData);
            byte[] byteData = Encoding.UTF8.GetBytes(insertKey);
            // Array.Resize keeps the first two header bytes and gives an array of exactly 2 +
            // payload length. The payload is then copied from offset 2, so no bytes from an
            // earlier, longer payload remain.
            Array.Resize(ref CMD_SetGameData, 2 + byteData.Length);
            Array.Copy(byteData, 0, CMD_SetGameData, 2, byteData.Length);
            C_Client.SendData(GameDataID, CMD_SetGameData);
        }
        #endregion


        // OLED
        #region OLED
        internal static byte[] CMD_SetShowSHWMonitor
        = new byte[] { 0x04, 0x04, 0x08, 0x03, 0x05, 0x00 };
        /// <summary>
        /// The OLED headers share their first five bytes and differ only in the sixth, which
        /// selects the operation. The payload follows directly after it.
        /// </summary>
        internal static byte[] CMD_SetOLEDSBrightness
        = new byte[] { 0x04, 0x04, 0x08, 0x03, 0x05, 0x02 };
        internal static byte[] CMD_SetOLEDSDirection
        = new byte[] { 0x04, 0x04, 0x08, 0x03, 0x05, 0x04 };

        internal static byte[] CMD_SetShowSDefImg
        = new byte[] { 0x04, 0x04, 0x08, 0x03, 0x05, 0x05 };

        internal static byte[] CMD_SUploadImg
        = new byte[] { 0x04, 0x04, 0x08, 0x03, 0x05, 0x07 };
        internal static byte[] CMD_SUploadBanner
        = new byte[] { 0x04, 0x04, 0x08, 0x03, 0x05, 0x08 };
        internal static byte[] CMD_SetSClockStyle
        = new byte[] { 0x04, 0x04, 0x08, 0x03, 0x05, 0x09 };
        internal static byte[] CMD_SetSWeather
        = new byte[] { 0x04, 0x04, 0x08, 0x03, 0x05, 0x0B };
        internal static byte[] CMD_SetOLEDSSoundEffectMute
        = new byte[] { 0x04, 0x04, 0x08, 0x03, 0x05, 0x0C };
        internal static byte[] CMD_SetUploadPCM
        = new byte[] { 0x04, 0x04, 0x08, 0x03, 0x05, 0x0D };
        internal static byte[] CMD_SetSAppShortcut
        = new byte[] { 0x04, 0x04, 0x08, 0x03, 0x05, 0x0E };

        /// <summary>
        /// Sends the brightness text unchanged after the header, synchronously on the caller's
        /// thread.
        /// </summary>
        public static void SetSBrightness(string bright)
        {
            string insertKey = "";
            insertKey = bright;
            byte[] byteData = Encoding.UTF8.GetBytes(insertKey);
            byte[] sendData = new byte[CMD_SetOLEDSBrightness.Length + byteData.Length];
            Buffer.BlockCopy(CMD_SetOLEDSBrightness, 0, sendData, 0, CMD_SetOLEDSBrightness.Length);
            Buffer.BlockCopy(byteData, 0, sendData, CMD_SetOLEDSBrightness.Length, byteData.Length);
            C_Client.SendData(DataCenter.ComponentID, sendData);
        }
        /// <summary>
        /// Same pattern as SetSBrightness, with the direction text as the payload.
        /// </summary>
        public static void SetSDirection(string direction)
        {
            {
                string insertKey = "";
                insertKey = direction;
                byte[] byteData = Encoding.UTF8.GetBytes(insertKey);
                byte[] sendData = new byte[CMD_SetOLEDSDirection.Length + byteData.Length];
                Buffer.BlockCopy(CMD_SetOLEDSDirection, 0, sendData, 0, CMD_SetOLEDSDirection.Length);
                Buffer.BlockCopy(byteData, 0, sendData, CMD_SetOLEDSDirection.Length, byteData.Length);
                C_Client.SendData(DataCenter.ComponentID, sendData);
            }
        }
        /// <summary>
        /// Same pattern, with the mute text as the payload.
        /// </summary>
        public static void SetSSoundEffectMute(string mute)
        {
            string insertKey = "";
            insertKey = mute;
            byte[] byteData = Encoding.UTF8.GetBytes(insertKey);
            byte[] sendData = new byte[CMD_SetOLEDSSoundEffectMute.Length + byteData.Length];
            Buffer.BlockCopy(CMD_SetOLEDSSoundEffectMute, 0, sendData, 0, CMD_SetOLEDSSoundEffectMute.Length);
            Buffer.BlockCopy(byteData, 0, sendData, CMD_SetOLEDSSoundEffectMute.Length, byteData.Length);
            C_Client.SendData(DataCenter.ComponentID, sendData);
        }
        /// <summary>
        /// Sends the given text with the CMD_SetUploadPCM header, synchronously on the caller's
        /// thread.
        /// </summary>
        public static void SUploadCPM(string list)
        {
            string insertKey = "";
            insertKey = list;
            byte[] byteData = Encoding.UTF8.GetBytes(insertKey);
            byte[] sendData = new byte[CMD_SetUploadPCM.Length + byteData.Length];
            Buffer.BlockCopy(CMD_SetUploadPCM, 0, sendData, 0, CMD_SetUploadPCM.Length);
            Buffer.BlockCopy(byteData, 0, sendData, CMD_SetUploadPCM.Length, byteData.Length);
            C_Client.SendData(DataCenter.ComponentID, sendData);
        }
        /// <summary>
        /// Shows a mask and a loading animation, sends the default-image index on a background
        /// task, and then hides both again on the UI thread. It must be called on the UI thread,
        /// because it touches WPF elements before the task starts.
        /// </summary>
        public static void SetSImageDefault(int index)
        {
            // The mask and animation are started before the task, so they are visible for the
            // whole time the send blocks.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            MainData.Panel_OLED3.Canvas_Loading.Visibility = System.Windows.Visibility.Visible;
            MainData.Panel_OLED3.story.Begin();
            Task.Factory.StartNew(() =>
            {
                string insertKey = "";
                insertKey = index.ToString();
                byte[] byteData = Encoding.UTF8.GetBytes(insertKey);
                byte[] sendData = new byte[CMD_SetShowSDefImg.Length + byteData.Length];
                Buffer.BlockCopy(CMD_SetShowSDefImg, 0, sendData, 0, CMD_SetShowSDefImg.Length);
                Buffer.BlockCopy(byteData, 0, sendData, CMD_SetShowSDefImg.Length, byteData.Length);
                C_Client.SendData(DataCenter.ComponentID, sendData);
                // BeginInvoke moves the cleanup back to the dispatcher thread, because the task's
                // thread cannot touch the panel's WPF elements.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainData.Panel_OLED3.story.Stop();
                    MainData.Panel_OLED3.Canvas_Loading.Visibility = System.Windows.Visibility.Collapsed;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                }));

            });
        }
        /// <summary>
        /// Payload is "type;filename". It shows and hides the same mask and animation as
        /// SetSImageDefault around a background send.
        /// </summary>
        public static void SUploadProfile(string type, string filename)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            MainData.Panel_OLED3.Canvas_Loading.Visibility = System.Windows.Visibility.Visible;
            MainData.Panel_OLED3.story.Begin();
            Task.Factory.StartNew(() =>
            {
                string insertKey = "";
                insertKey = type + ";" + filename;
                byte[] byteData = Encoding.UTF8.GetBytes(insertKey);
                byte[] sendData = new byte[CMD_SUploadImg.Length + byteData.Length];
                Buffer.BlockCopy(CMD_SUploadImg, 0, sendData, 0, CMD_SUploadImg.Length);
                Buffer.BlockCopy(byteData, 0, sendData, CMD_SUploadImg.Length, byteData.Length);
                C_Client.SendData(DataCenter.ComponentID, sendData);
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainData.Panel_OLED3.story.Stop();
                    MainData.Panel_OLED3.Canvas_Loading.Visibility = System.Windows.Visibility.Collapsed;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                }));
            });
        }
        /// <summary>
        /// Payload is "style;lines;speed;filename", with the same mask and animation handling as
        /// the other uploads.
        /// </summary>
        public static void SUploadBanner(string style, string lines, string speed, string filename)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            MainData.Panel_OLED3.Canvas_Loading.Visibility = System.Windows.Visibility.Visible;
            MainData.Panel_OLED3.story.Begin();
            Task.Factory.StartNew(() =>
            {
                string insertKey = "";
                insertKey = style + ";" + lines + ";" + speed + ";" + filename;
                byte[] byteData = Encoding.UTF8.GetBytes(insertKey);
                byte[] sendData = new byte[CMD_SUploadBanner.Length + byteData.Length];
                Buffer.BlockCopy(CMD_SUploadBanner, 0, sendData, 0, CMD_SUploadBanner.Length);
                Buffer.BlockCopy(byteData, 0, sendData, CMD_SUploadBanner.Length, byteData.Length);
                C_Client.SendData(DataCenter.ComponentID, sendData);
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainData.Panel_OLED3.story.Stop();
                    MainData.Panel_OLED3.Canvas_Loading.Visibility = System.Windows.Visibility.Collapsed;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                }));
            });
        }
        /// <summary>
        /// Unlike most payloads here, this one joins its two fields with a comma, for example (2,
        /// "A") gives "2,A".
        /// </summary>
        public static void SetSClockStyle(int index, string style)
        {
            string insertKey = "";
            insertKey = index.ToString() + "," + style;
            byte[] byteData = Encoding.UTF8.GetBytes(insertKey);
            byte[] sendData = new byte[CMD_SetSClockStyle.Length + byteData.Length];
            Buffer.BlockCopy(CMD_SetSClockStyle, 0, sendData, 0, CMD_SetSClockStyle.Length);
            Buffer.BlockCopy(byteData, 0, sendData, CMD_SetSClockStyle.Length, byteData.Length);
            C_Client.SendData(DataCenter.ComponentID, sendData);
        }
        /// <summary>
        /// bool.ToString gives "True" or "False", so the receiver gets capitalized words, not "1"
        /// or "0".
        /// </summary>
        public static void SetSWeather(bool bCheck)
        {
            string insertKey = "";
            insertKey = bCheck.ToString();
            byte[] byteData = Encoding.UTF8.GetBytes(insertKey);
            byte[] sendData = new byte[CMD_SetSWeather.Length + byteData.Length];
            Buffer.BlockCopy(CMD_SetSWeather, 0, sendData, 0, CMD_SetSWeather.Length);
            Buffer.BlockCopy(byteData, 0, sendData, CMD_SetSWeather.Length, byteData.Length);
            C_Client.SendData(DataCenter.ComponentID, sendData);
        }
        /// <summary>
        /// Payload is "list;style", sent on a background task with the same mask and animation
        /// handling as the uploads.
        /// </summary>
        public static void SetShowSHWMonitor(string list, string style)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            MainData.Panel_OLED3.Canvas_Loading.Visibility = System.Windows.Visibility.Visible;
            MainData.Panel_OLED3.story.Begin();
            Task.Factory.StartNew(() =>
            {
                string insertKey = "";
                insertKey = list + ";" + style;
                byte[] byteData = Encoding.UTF8.GetBytes(insertKey);
                byte[] sendData = new byte[CMD_SetShowSHWMonitor.Length + byteData.Length];
                Buffer.BlockCopy(CMD_SetShowSHWMonitor, 0, sendData, 0, CMD_SetShowSHWMonitor.Length);
                Buffer.BlockCopy(byteData, 0, sendData, CMD_SetShowSHWMonitor.Length, byteData.Length);
                C_Client.SendData(DataCenter.ComponentID, sendData);
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainData.Panel_OLED3.story.Stop();
                    MainData.Panel_OLED3.Canvas_Loading.Visibility = System.Windows.Visibility.Collapsed;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                }));
            });
        }
        /// <summary>
        /// Sends the header alone, with no payload, synchronously on the caller's thread.
        /// </summary>
        public static void SetSAppShortcut()
        {
            C_Client.SendData(DataCenter.ComponentID, CMD_SetSAppShortcut);
        }

        #endregion


        #region Check AmbientLinkList
        /// <summary>
        /// Returns true when any device supports ambient link. On a notebook platform it asks the
        /// component first. If that gives false, or on any other platform, it checks each entry of
        /// List_PartItem by index and stops at the first true.
        /// </summary>
        public static bool CheckAmbientLinkList()
        {
            bool bResult = false;
            //Platform NB
            if(DataCenter.PlatformInfo.PlatformType == Enum_Platform.Notebook)
            {
                // The bool return of the query is ignored; only the value written into bResult
                // matters here.
                GetNB_AmbientLink_Support(ref bResult);
            }

            if(!bResult)
            {
                if (MainData.List_PartItem != null)
                {
                    for (int i = 0; i < MainData.List_PartItem.Count; i++)
                    {
                        try
                        {
                            // An exception from one device is swallowed and the scan moves on.
                            // bResult can only be false at that point, because a true result
                            // breaks out of the loop.
                            bResult = CheckAmbientLinkSupportDevice(i);
                        }
                        catch (Exception ex)
                        {
                            continue;
                        }

                        if (bResult)
                        {
                            break;
                        }
                    }
                }
            }
            return bResult;
        }


        /// <summary>
        /// Decides support for the entry at index. An answer from the component wins. Otherwise a
        /// chipset rule gives a first result, the device ID is mapped to a key through the UI
        /// define lines, and a switch on that key can override the result. The index must be valid
        /// in DataCenter.List_Struct_PartItem, which PartItemToStructPartItem keeps aligned with
        /// List_PartItem.
        /// </summary>
        public static bool CheckAmbientLinkSupportDevice(int index)
        {
            bool bResult = false;
            // When the component answered, its answer is returned at once and none of the local
            // files are read.
            if (GetDeviceIndex_AmbientLink_Support(index, ref bResult))
            {
                return bResult; 
            }
            string tempResult;
            // Only the first chipset of the entry is checked. An empty Chipest array throws here.
            EnumChipest temptype = DataCenter.List_Struct_PartItem[index].Chipest[0];
            // Listed chipsets set true, and every other chipset leaves false. The key switch below
            // still changes the result only for keys it lists; for any other key the chipset
            // result stands.
            switch (temptype)
            {
                case EnumChipest.ITE3:
                case EnumChipest.ITE4:
                case EnumChipest.ITE5:
                case EnumChipest.ITE6:
                case EnumChipest.ITE7:
                case EnumChipest.ITE8:
                case EnumChipest.ITE9:
                case EnumChipest.ITE10:
                case EnumChipest.NUC126_7B10:
                case EnumChipest.NUC126_Z490:
                case EnumChipest.NUC126_B931:
                case EnumChipest.NUC126_7D26: //MAG Z790 Tomahawk
                case EnumChipest.NUC126_MB800:
                    bResult = true;
                    break;
                case EnumChipest.SIO6687:
                case EnumChipest.SIO5567D:
                    break;
                case EnumChipest.NUC126_B926: //20211109 cf light patch
                    break;
                case EnumChipest.NUC126_B915: //20211109 cf light patch
                    break;
                case EnumChipest.NUC126_B929: //20211109 cf light patch
                    break;
                default:
                    break;
            }

            //裝置ID列表
            tempResult = DataCenter.List_Struct_PartItem[index].MainDevice;

            // Picks which online data file to read. When both exist, the one with the larger
            // Edit_Time is used, and a tie goes to the local copy. For example, times 100 for the
            // local file and 200 for the other choose the other file.
            string filepath = String.Empty;
            string localserver = "Data\\Mystic Light Online Data.dat";
            string serverpart = "Mystic Light\\Mystic Light Online Data.dat";
            if (System.IO.File.Exists(DataCenter.InstallPath + localserver)
                && System.IO.File.Exists(DataCenter.InstallPath + serverpart))
            {
                long localTime = 0;
                localTime = GetOnlineDataTime(DataCenter.InstallPath + localserver);
                if (GetOnlineDataTime(DataCenter.InstallPath + serverpart) > localTime)
                {
                    filepath = DataCenter.InstallPath + serverpart;
                }
                else
                {
                    filepath = DataCenter.InstallPath + localserver;
                }
            }
            else if (System.IO.File.Exists(DataCenter.InstallPath + localserver))
            {
                filepath = DataCenter.InstallPath + localserver;
            }
            else if (System.IO.File.Exists(DataCenter.InstallPath + serverpart))
            {
                filepath = DataCenter.InstallPath + serverpart;
            }
            else
            {
                // The fallback path is the same as the local path, which was just found to be
                // missing, so the File.Exists check below fails and the plain UI define file is
                // read instead.
                filepath = DataCenter.InstallPath + "Data\\Mystic Light Online Data.dat";
            }
            // GetUIDefine and IsSupportMixEffect run on every call of this method, so checking
            // several devices decrypts the file again each time. As a side effect, the shared
            // lists and SupportMixEffect are refreshed.
            if (System.IO.File.Exists(filepath))
            {
                GetUIDefine(filepath);
                SupportMixEffect = IsSupportMixEffect(filepath);
            }
            else
            {
                // Without an online file, the UI define lines come from a plain file and replace
                // the list entirely.
                DataCenter.List_FileUI_Define = C_File.GetFileContent_List(DataCenter.InstallPath + "Data\\Mystic Light UI Define.dat");
            }
            // Each line is "key,deviceID". The first line whose second field equals this device's
            // ID turns tempResult into that key. With no match, tempResult stays the device ID,
            // which is why some cases below are raw device IDs.
            foreach (string Data in DataCenter.List_FileUI_Define)
            {
                string[] temp = Data.Split(',');
                // A line with no comma, including an empty line, makes temp[1] throw. The
                // exception leaves this method, and CheckAmbientLinkList then skips the device.
                if (temp[1] == tempResult)
                {
                    tempResult = temp[0];
                    break;
                }
            }

            //=================================================================================================================
            switch (tempResult)
            {
                //UIDefine 
                default:
                    // The default label sits first, but C# matches case labels regardless of their
                    // order, so default still applies only when no listed key matches. It keeps
                    // the chipset result.
                    break;
                // Keys in this group set true no matter what the chipset rule decided.
                case "MS-7B12_1": // Trident X
                    //Motherboard
                    bResult = true;
                    break;
                case "MS-7B17_2": // Trident A
                    //Motherboard
                    bResult = true;
                    break;
                case "MS-7B50_1": // X570 MEG ACE Infinite
                    //Motherboard
                    bResult = true;
                    break;
                    //B650 Edge Wifi ddr4
                case "MS-7C06_1":
                    bResult = true;
                    break;
                    //B650 Edge Wifi ddr5
                case "MS-7C05_1":
                    bResult = true;
                    break;
                case "Trident X":
                    //VGA
                    bResult = true;
                    break;
                case "Trident X Plus":
                    //VGA
                    bResult = true;
                    break;
                case "Trident A Plus":
                    //VGA
                    bResult = true;
                    break;
                case "Trident X 10":
                    //VGA
                    bResult = true;
                    break;
                case "Trident A 10":
                    //VGA
                    bResult = true;
                    break;
                case "B360 Gaming Infinite A":
                    //Motherboard
                    bResult = true;
                    break;
                case "Z370 Gaming Infinite X":
                    //Motherboard
                    bResult = true;
                    break;
                case "Z390 Gaming Infinite X Plus 9":
                    //Motherboard
                    bResult = true;
                    break;
                case "MEG Z490 Infinite X":
                    //Motherboard
                    bResult = true;
                    break;
                case "MEG Z590 Infinite X":
                    //Motherboard
                    bResult = true;
                    break;
                case "B360 Gaming Aegis 3 8":
                    bResult = true;
                    //Motherboard
                    break;
                case "MEG Z790 Trident X2":
                    bResult = true;
                    //Motherboard
                    break;
                case "MPG H410 Trident 3":
                    bResult = true;
                    break;
                case "MPG H510 Trident 3":
                    bResult = true;
                    break;
                case "MPG H610 Trident 3":
                    bResult = true;
                    break;
                case "MPG H610 Trident 3 13":
                    bResult = true;
                    break;
                case "HyperX Predator DDR4 RGB":
                    bResult = true;
                    //DARM
                    break;
                case "HyperX Fury DDR4 RGB":
                    bResult = true;
                    //DARM
                    break;
                case "Kingston Fury Renegade DDR4 RGB":
                    bResult = true;
                    //DARM
                    break;
                case "Kingston Fury Beast DDR4 RGB":
                    bResult = true;
                    //DARM
                    break;
                case "Kingston Fury Beast SE DDR4 RGB":
                    bResult = true;
                    //DARM
                    break;
                case "Kingston Fury Beast DDR5 RGB":
                    bResult = true;
                    //DARM
                    break;
                case "DRAM":
                    bResult = true;
                    //DARM
                    break;
                case "DRAM MSI":
                    bResult = true;
                    //DARM
                    break;
                case "SONIX DRAM RGB":
                    bResult = true;
                    //DARM
                    break;
                case "PATRIOT VIPER RGB":
                    bResult = true;
                    //DARM
                    break;
                case "SKYWALKER PRISM RGB U-DIMM":
                    bResult = true;
                    //DARM
                    break;
                case "GAMER II Plus Sync":
                    bResult = true;
                    break;
                case "VID_0D22&PID_0B70":
                    bResult = true;
                    //MSI Mini
                    break;
                case "VID_0D22&PID_0B80":
                    bResult = true;
                    //MSI Mini
                    break;
                case "VID_0DB0&PID_0B5A":
                    bResult = true;
                    //GK40
                    break;
                case "VID_0DB0&PID_0B41":
                    bResult = true;
                    //GK50Z
                    break;
                case "VID_0DB0&PID_0B5B":
                    bResult = true;
                    //GK20
                    break;
                case "VID_0DB0&PID_0B5C":
                    bResult = true;
                    //GK20
                    break;
                case "VID_0DB0&PID_0B5D":
                    bResult = true;
                    //GK30
                    break;
                case "VID_0DB0&PID_0B7A":
                    bResult = true;
                    //GG100 forest
                    break;
                case "VID_0DB0&PID_CBB6":
                    bResult = true;
                    //GK40 v2
                    break;
                case "VID_0DB0&PID_B231":
                    bResult = true;
                    //DS590 v2
                    break;
                case "VID_0DB0&PID_1620":
                    bResult = true;
                    //GM08
                    break;
                case "VID_0DB0&PID_32C0":
                    bResult = true;
                    //DS200
                    break;
                case "VID_0DB0&PID_8E9A":
                    bResult = true;
                    //DS200 v2
                    break;
                case "VID_0DB0&PID_0D50":
                    bResult = true;
                    //GM41 Lightweight
                    break;
                case "VID_0DB0&PID_0D30":
                    bResult = true;
                    break;
                case "VID_0DB0&PID_0D31":
                    bResult = true;
                    //GM08 Boarder_Large NORMAL
                    break;
                case "VID_0DB0&PID_0D3B":
                    bResult = true;
                    //GM08 Boarder_Small NORMAL
                    break;
                case "VID_0DB0&PID_0D41":
                    bResult = true;
                    //GM11 NORMAL
                    break;
                case "VID_0DB0&PID_0D4B":
                    bResult = true;
                    //GM12 NORMAL
                    break;
                case "VID_0DB0&PID_0D51":
                    bResult = true;
                    //GM13 NORMAL
                    break;
                case "VID_0DB0&PID_0D5B":
                    bResult = true;
                    //GM13 Lightweight NORMAL
                    break;
                case "VID_0DB0&PID_87CF":
                    bResult = true;
                    //MSI Microphone I
                    break;
                case "VID_0DB0&PID_BB4B":
                    bResult = true;
                    //microphone
                    break;
                case "VID_0DB0&PID_0750":
                    bResult = true;
                    //AOC AG322
                    break;
                case "VID_0DB0&PID_40C1":
                    bResult = true;
                    //Optix G241
                    break;
                case "VID_0DB0&PID_4C42":
                    bResult = true;
                    //Optix G281UV
                    break;
                case "VID_0DB0&PID_EA38":
                    bResult = true;
                    //Optix MPG341CQR
                    break;
                case "VID_0DB0&PID_48D1":
                    bResult = true;
                    //PCR11
                    break;
                case "VID_1038&PID_1126":
                    bResult = true;
                    //Mouse Bakcwinds
                    break;
                case "VID_1038&PID_1128":
                    bResult = true;
                    //Mouse Hummingbird White
                    break;
                case "VID_1038&PID_1136":
                    bResult = true;
                    //Mouse Hummingbird Black
                    break;
                case "GRAXE66":
                    bResult = true;
                    //Optix MAG322CQR
                    break;
                case "2FDB11F0-F1B9-47FE-A96F-1620D200F834":
                    bResult = true;
                    //Optix MAG241C
                    break;
                case "08AB2783-9741-4F2E-88A0-7250094B84F0":
                    bResult = true;
                    //MAG274UPF
                    break;
                case "VID_0DB0&PID_1F1E":
                    bResult = true;
                    //RTL8152_GREEN_POWER1.0
                    break;
                case "VID_0DB0&PID_C9EB":
                    bResult = true;
                    //RTL8156_GREEN_POWER2.0
                    break;
                case "VID_0DB0&PID_361A":
                    bResult = true;
                    //GigabitEthenetGreenmodeType1
                    break;
                case "VID_0DB0&PID_1FC6":
                    bResult = true;
                    //RTL8157_GREEN_n_PROTECT
                    break;
                case "VID_0DB0&PID_8BA3":
                    bResult = true;
                    //RTL8159_GREEN_n_PROTECT
                    break;
                case "VID_0DB0&PID_E77E":
                    bResult = true;
                    //RadiantGoProStreamer
                    break;
                case "VID_0DB0&PID_1188":
                    bResult = true;
                    //MSI Dual M.2 Kit Heatsink
                    break;
                // For this device, the result depends on per-position registry values. The offset
                // of this entry from the first entry with the same device picks the value names,
                // so offset 1 reads "MAG_ModelIndex1" and "MAG_HighVersion1".
                case "VID_1462&PID_3FA4":
                    //RTX2060
                    //VGA
                    string regstr = "";
                    string regstr2 = "";
                    // RTX 2060 設定 Index0
                    int idx = DataCenter.List_Struct_PartItem.FindIndex(x => x.MainDevice == "VID_1462&PID_3FA4");
                    // When FindIndex finds no entry, idx stays -1, and the second read below uses
                    // index + 1 as its offset.
                    if (idx > -1)
                    {
                        regstr = GetRegKey("LED", "MAG_ModelIndex" + (index - idx).ToString());
                    }
                    regstr2 = GetRegKey("LED", "MAG_HighVersion" + (index - idx).ToString());
                    //防呆 regstr = ""
                    try
                    {
                        if (regstr != "")
                        {
                            Convert.ToInt32(regstr);
                        }
                    }
                    catch { }

                    // 32 is the value used when the version text is empty or not a number, and it
                    // leads to true.
                    int iTemp = 32;
                    //防呆 regstr2 = ""
                    try
                    {
                        if (regstr2 != "")
                        {
                            iTemp = Convert.ToInt32(regstr2);
                        }
                    }
                    catch { }
                    // Only versions 2 and 14 turn support off. For example, "14" gives false,
                    // while "5" or an empty value gives true.
                    if (iTemp == 2 || iTemp == 14)
                    {
                        bResult = false;
                        //VGA
                    }
                    else
                    {
                        bResult = true;
                        //VGA
                    }
                    break;

                //B450_A PRO
                case "MS-7B17_1":
                    // For these keys the result depends on the platform MKT text. A case-sensitive
                    // "AC" or "WIFI" anywhere in it gives true, so "X WIFI" is true and "X wifi"
                    // is false.
                    if (DataCenter.PlatformInfo.MKT.IndexOf("AC") > -1)
                    {
                        bResult = true;
                    } //Motherboard
                    else if (DataCenter.PlatformInfo.MKT.IndexOf("WIFI") > -1)
                    {
                        bResult = true;
                    } //Motherboard
                    else
                    {
                        bResult = false;
                    } //Motherboard
                    break;
                case "MS-7B85_1": //b550 tomahawk max wifi
                    if (DataCenter.PlatformInfo.MKT.IndexOf("AC") > -1)
                    {
                        bResult = true;
                    } //Motherboard
                    else if (DataCenter.PlatformInfo.MKT.IndexOf("WIFI") > -1)
                    {
                        bResult = true;
                    } //Motherboard
                    else
                    {
                        bResult = false;
                    } //Motherboard
                    break;
                //B550_A PRO
                case "MS-7C82_1":
                    //Motherboard
                    if (DataCenter.PlatformInfo.MKT.IndexOf("WIFI") > -1)
                    {
                        bResult = true;
                    } //Motherboard
                    else
                    {
                        bResult = false;
                    } //Motherboard
                    break;
                case "MS-7D17_1": //pro x870-P wifi
                    if (DataCenter.PlatformInfo.MKT.IndexOf("WIFI") > -1)
                    {
                        bResult = true;
                    } //Motherboard
                    else
                    {
                        bResult = false;
                    } //Motherboard
                    break;
                //B550 GAMING CARBON WIFI
                case "MS-7C94_1":
                    //Motherboard
                    if (DataCenter.PlatformInfo.MKT.IndexOf("WIFI") > -1)
                    {
                        bResult = true;
                    } //Motherboard
                    else
                    {
                        bResult = false;
                    } //Motherboard
                    break;
                // Keys from here on set false, overriding a true from the chipset rule.
                case "MS-7C37_2":
                    /*
                       * MotherBoard - 廉價RGB->類型1
                       * B560-XXXXX */
                    bResult = false;
                    break;
                case "MS-7C37_3":
                    /*
                       * MotherBoard - 廉價RGB->類型1
                       * H510-XXXXX */
                    bResult = false;
                    break;
                case "MS-7C67_1":
                    /*
                       * MotherBoard - 廉價RGB->類型1
                       * B560-XXXXX */
                    bResult = false;
                    break;
                case "MS-7C60_1":
                    /*
                       * MotherBoard - 廉價RGB->類型1
                       * B560-XXXXX */
                    bResult = false;
                    break;
                case "MS-7B94_1":
                    /*
                       * Legacy -> B360 Gaming Plus A */
                    bResult = false;
                    break;
                case "MS-7C75_1":
                    /*
                       * H510M A PRO */
                    bResult = false;
                    break;
                case "MS-7C75_2":
                    /*
                       * H510M A PRO */
                    bResult = false;
                    break;
                case "MS-7C98_1":
                    /*
                       * MotherBoard - 廉價RGB->類型2
                       * A520-T */
                    bResult = false;
                    break;
                case "MS-7C99_1":
                    /*
                       * MotherBoard - 廉價RGB->類型2
                       * A520-T */
                    bResult = false;
                    break;
                case "MS-7C80_1":
                    /*
                       * MotherBoard - 廉價RGB->類型2
                       * B550-T */
                    bResult = false;
                    break;
                case "MS-7C81_1":
                    /*
                       * MotherBoard - 廉價RGB->類型2
                       * B550-P */
                    bResult = false;
                    break;
                case "MS-7C81_2":
                    /*
                       * MotherBoard - 廉價RGB->類型2
                       * B550-P */
                    bResult = false;
                    break;
                case "MS-7C83_1":
                    /*
                       * MotherBoard - 廉價RGB->類型2
                       * B550-VP */
                    bResult = false;
                    break;
                case "MS-7C83_2":
                    /*
                       * MotherBoard - 廉價RGB->類型2
                       * B550-VP */
                    bResult = false;
                    break;
                case "MS-7C85_1":
                    /*
                       * MotherBoard - 廉價RGB->類型2
                       * X570-S */
                    bResult = false;
                    break;
                case "MS-7C86_2":
                    /*
                       * MotherBoard - 廉價RGB->類型2
                       * MPG-X570-Gaming Plus */
                    bResult = false;
                    break;
                case "MS-7C88_1":
                    /*
                       * MotherBoard - 廉價RGB->類型2
                       * MEG X570GODLIKE */
                    bResult = false;
                    break;
                case "MS-7C89_1":
                    /*
                       * MotherBoard - 廉價RGB->類型2
                       * MEG X570S CORE */
                    bResult = false;
                    break;
                case "MS-7C56_1":
                    /*
                       * MotherBoard - 廉價RGB->類型2
                       * PRO Z690-A DDR5 */
                    bResult = false;
                    break;
                case "MS-7C56_2":
                    /*
                       * MotherBoard - 廉價RGB->類型2
                       * PRO Z690-A DDR5 */
                    bResult = false;
                    break;
                case "MS-7C56_3":
                    /*
                       * MotherBoard - 廉價RGB->類型2
                       * PRO Z690-A DDR5 */
                    bResult = false;
                    break;
                case "MS-7C56_4":
                    /*
                       * MotherBoard - 廉價RGB->類型2
                       * PRO Z690-A DDR5 */
                    bResult = false;
                    break;
                case "MS-7C57_1":
                    /*
                       * MotherBoard - 廉價RGB->類型1
                       * Pro Z690-P DDR4*/
                    bResult = false;
                    break;
                case "MS-7C91_2":
                    /*
                       * MotherBoard - 廉價RGB->類型2
                       * b650 gaming plus */
                    bResult = false;
                    break;
                case "MS-7C91_3":
                    /*
                       * MotherBoard - 廉價RGB->類型2
                       * b650 gaming plus ddr4*/
                    bResult = false;
                    break;
                case "MS-7C95_1":
                    /*
                       * MotherBoard - 廉價RGB->類型2
                       * b650-v */
                    bResult = false;
                    break;
                case "MS-7C95_2":
                    /*
                       * MotherBoard - 廉價RGB->類型2
                       * b650-v */
                    bResult = false;
                    break;
                case "MS-7C96_1":
                    /*
                       * MotherBoard - 廉價RGB->類型2
                       * ATX x670e carbon wifi */
                    bResult = false;
                    break;
                case "MS-7D06_2":
                    // MSI B760M Gaming Plus WiFi DDR4 v2
                    bResult = false;
                    break;
                case "MS-7D07_2":
                    // MSI B760 Gaming Plus WiFi DDR4
                    bResult = false;
                    break;
                case "MS-7D08_2":
                    // MSI B760M Gaming Plus WiFi DDR5 v2
                    bResult = false;
                    break;
                case "MS-7D09_1":
                    // MSI H610M Gaming Plus DDR4
                    bResult = false;
                    break;
                case "MS-7D10_1":
                    // MSI H610 Gaming Plus DDR4
                    bResult = false;
                    break;
                case "MS-7D11_1":
                    // MSI H610 Gaming Plus DDR5
                    bResult = false;
                    break;
                case "MS-7D12_2":
                    // MSI H610M Gaming Plus DDR4 v2
                    bResult = false;
                    break;
                case "MS-7D14_1":
                    // MPG H610I edge wifi
                    bResult = false;
                    break;
                case "MS-7D15_2":
                    // MSI H610M Gaming Plus DDR5 v2
                    bResult = false;
                    break;
                case "MS-7D15_3":
                    // MSI H610M Gaming Plus DDR5 v3
                    bResult = false;
                    break;
                case "MS-7D18_1":
                    // B760M-P DDR4
                    bResult = false;
                    break;
                case "MS-7D18_2":
                    // B760M-P DDR4 v2
                    bResult = false;
                    break;
                case "MS-7D20_1":
                    // B760M-G
                    bResult = false;
                    break;
                case "MS-7D21_1":
                    // B760M-P DDR5
                    bResult = false;
                    break;
                case "MS-7D22_1":
                    // B760M-E
                    bResult = false;
                    break;
                case "MS-7D49_1":
                    //MSI PRO Z790-A
                    bResult = false;
                    break;
                case "MS-7D51_1":
                    //MSI PRO Z790-P
                    bResult = false;
                    break;
                case "MS-7D54_2":
                    //MSI Z790 Gaming Plus WiFi DDR4
                    bResult = false;
                    break;
                case "MS-7D55_1":
                    //MSI Z790 Gaming Plus WiFi
                    bResult = false;
                    break;
                case "MS-7D55_2":
                    //MSI Z790 Gaming Plus WiFi
                    bResult = false;
                    break;
                case "MS-7D32_2":
                    //MSI B650 Gaming Plus WiFi/AC
                    bResult = false;
                    break;
                case "MS-7D33_1":
                    //MSI X870 Gaming Plus WiFi
                    bResult = false;
                    break;
                case "MS-7B86_5":
                    //Gigabyte Technology Co., Ltd.
                    bResult = false;
                    break;
                case "MS-7B86_6":
                    //Gigabyte Technology Co., Ltd.
                    bResult = false;
                    break;
                case "MS-7D95_1":
                    //MSI B840 Gaming Plus
                    bResult = false;
                    break;
                case "MS-7E05_1":
                    // PRO B850M-P
                    bResult = false;
                    break;
                case "MS-7E05_2":
                    // B850M Gaming Plus WiFi
                    bResult = false;
                    break;
                case "MS-7A40_2":
                    // MSI MEG X799 GODLIKE MAX
                    bResult = false;
                    break;
            }
            // Reached only when the component gave no answer, and holds the chipset result unless
            // a listed key changed it.
            return bResult;
        }
        #endregion
    }
}
