/*
 * Acts as the host-facing plugin object for a diagnosis page. The host calls the IPlugin_UI
 * members to hand over callbacks, platform information and byte commands, and to place the page
 * into a Grid. The static DataCenter is the shared hub: these methods store the host's callbacks,
 * the platform info and the battery view there, and read them back. MapToContent runs the setup
 * path, which trims the log, records hardware info, drops merged dictionaries from the
 * UC_NB_System Diagnosis component, creates or reuses one UC_NB_Battery_Base and records a
 * first-load date, and only then is the view placed in the grid. Transfer_Command matches
 * eight-byte prefixes to send battery-mode replies, handle style and language changes and reset
 * the mode.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using System.Diagnostics;

namespace UC_System_Diagnosis
{
    public class PluginClass : IPlugin_UI
    {
        #region Command Def
        /// <summary>
        /// These are eight-byte signatures that Transfer_Command compares against the start of
        /// incoming messages, while CMD_UPDATE_UI_SHOW is sent out to "MainUI" by the setup path.
        /// Only the first eight bytes of a message are compared, so trailing bytes such as a
        /// language code carry payload.
        /// </summary>
        internal static byte[] CMD_Change_UIStyle_Dark = new byte[] { 9, 9, 9, 9, 255, 255, 255, 5 };//Switch UI Style
        internal static byte[] CMD_Change_UIStyle_Light = new byte[] { 9, 9, 9, 9, 255, 255, 255, 6 };//Switch UI Style
        internal static byte[] CMD_Change_UIStyle_Language = new byte[] { 9, 9, 9, 9, 255, 255, 255, 7 };//Switch UI Style
        internal static byte[] CMD_SendUWP_Version = new byte[] { 5, 3, 1, 8, 7, 0, 0, 6 };// Send UWP version to About UI
        internal static byte[] CMD_UPDATE_UI_SHOW = new byte[] { 5, 3, 1, 8, 7, 1, 0, 1 };//Common UI Show
        internal static byte[] CMD_UPDATE_UI_HIDE = new byte[] { 5, 3, 1, 8, 7, 1, 0, 2 };//Common UI Hide
        internal static byte[] CMD_NB_OneButton_Reset = new byte[] { 9, 9, 9, 9, 255, 255, 255, 8 };
        #endregion

        #region Log
        internal static string sPGName = "UC_NB_System Diagnosis";
        /// <summary>
        /// Static initializers run in textual order, so m_sLogFolder must stay declared before
        /// m_sLogFile, which is built from it. Both sit under the machine-wide application data
        /// folder, which all users share.
        /// </summary>
        public static string m_sLogFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\MSI\NoteBook\SystemDiagnosis";
        public static string m_sLogFile = m_sLogFolder + @"\" + "SystemDiagnosis_UWP_Log.txt";
        #endregion
        /// <summary>
        /// This flag lets the show command go out only on the first setup run of this instance,
        /// even though MapToContent runs the setup on every call.
        /// </summary>
        bool bDetectingCircleShowed = false;
        /// <summary>
        /// The view is created lazily, by the setup path or by a style command, and then reused, so
        /// each call publishes the same view into DataCenter._battery.
        /// </summary>
        UC_NB_Battery_Base batteryBase;
        #region IPlugin_UI Members

        public void ComponentID(int ID)
        {
            // The id is kept in the shared DataCenter, where other code can read it.
            DataCenter.ComponentID = ID;
        }

        public string ComponentName()
        {
            writeLog("ComponentName");
            return DataCenter.ComponentName;
        }

        public string[] FeatureName()
        {
            return DataCenter.FeatureName;
        }

        /// <summary>
        /// Picks the name by the Windows LCID in DataCenter.PlatformInfo.DisplayLCID, stores it in
        /// DataCenter.DisplayName and returns that array. Codes not listed here, such as 1043, get
        /// the default English text. For example, 1042 yields the Korean name and 2052 the
        /// simplified Chinese one.
        /// </summary>
        public string[] DisplayName()
        {
            switch (DataCenter.PlatformInfo.DisplayLCID)
            {
                case 1041:
                    DataCenter.DisplayName = new string[] { "System Diagnosis" };
                    break;
                case 3082:
                    DataCenter.DisplayName = new string[] { "System Diagnosis" };
                    break;
                case 2052:
                    DataCenter.DisplayName = new string[] { "系统诊断" };
                    break;
                case 1028:
                    DataCenter.DisplayName = new string[] { "系統診斷" };
                    break;
                case 1031:
                    DataCenter.DisplayName = new string[] { "Systemdiagnose" };
                    break;
                case 1033:
                    DataCenter.DisplayName = new string[] { "System Diagnosis" };
                    break;
                case 1036:
                    DataCenter.DisplayName = new string[] { "System Diagnosis" };
                    break;
                case 1040:
                    DataCenter.DisplayName = new string[] { "Diagnosi sistema" };
                    break;
                case 1042:
                    DataCenter.DisplayName = new string[] { "시스템 진단" };
                    break;
                case 1045:
                    DataCenter.DisplayName = new string[] { "Diagnostyka Systemu" };
                    break;
                case 2070:
                    DataCenter.DisplayName = new string[] { "System Diagnosis" };
                    break;
                case 1049:
                    DataCenter.DisplayName = new string[] { "System Diagnosis" };
                    break;
                case 1055:
                    DataCenter.DisplayName = new string[] { "Sistem Tanılama" };
                    break;
                default:
                    DataCenter.DisplayName = new string[] { "System Diagnosis" };
                    break;
            }
            return DataCenter.DisplayName;
        }

        /// <summary>
        /// Reports the fixed value 1019 without running any setup. The real initialization is
        /// MainEntryFunction, which only MapToContent calls.
        /// </summary>
        public int MainEntry()
        {
            return 1019;
        }

        private int MainEntryFunction()
        {
            try
            {
                // The log is trimmed before anything is written to it, and the hardware block then
                // opens this session's entries.
                PrepareLogFile();
                WriteHardwareInfoToLog();

                WriteLog("UC_NB_System Diagnosis", "Log", "MainEntry", "MainEntry enter");


                // Matches are gathered first and removed in a second loop, because removing from
                // MergedDictionaries while the foreach is enumerating it would throw.
                List<ResourceDictionary> MergedDictionaries_Remove = new List<ResourceDictionary>();
                // Dictionaries without a Source are skipped.
                try
                {
                    foreach (ResourceDictionary resource in Application.Current.Resources.MergedDictionaries)
                    {
                        if (resource.Source == null) continue;
                        WriteLog("UC_NB_System Diagnosis", "Log", "MainEntry", resource.Source.ToString());
                        // Only dictionaries whose Source contains the UC_NB_System Diagnosis
                        // component pack URI are collected. Dictionaries from other components
                        // stay merged.
                        if (resource.Source.ToString().Contains("pack://application:,,,/UC_NB_System Diagnosis;Component/")) MergedDictionaries_Remove.Add(resource);
                    }
                }
                catch (Exception exception)
                {
                    // A failure while scanning is only logged, and whatever was collected before
                    // it is still removed below.
                    WriteLog("UC_NB_System Diagnosis", "Exception", "MainEntry", "resource.Source.ToString().Contains : " + exception.ToString());
                }

                for (int i=0;i< MergedDictionaries_Remove.Count;i++) 
                {
                    WriteLog("UC_NB_System Diagnosis", "Log", "MainEntry", "MergedDictionaries.Remove" + MergedDictionaries_Remove[i].ToString());
                    Application.Current.Resources.MergedDictionaries.Remove(MergedDictionaries_Remove[i]);
                }

                WriteLog("UC_NB_System Diagnosis", "Log", "MainEntry", "UWP plateform type:" + DataCenter.PlatformInfo.UI_Platform);

                writeLog("UWP for business:");
                if (!bDetectingCircleShowed)
                {
                    bDetectingCircleShowed = true;
                    DataCenter.Transfer_ToUI("MainUI", CMD_UPDATE_UI_SHOW);
                }
                // The view is created once, and later calls reuse it and publish it again to
                // DataCenter._battery.
                if(batteryBase == null)
                {
                    batteryBase = new UC_NB_Battery_Base();
                }
                DataCenter._battery = batteryBase;
                writeLog("DataCenter._battery.ToString() = " + DataCenter._battery.ToString());

                // This runs before the success check, so the first-load date is recorded even when
                // the view reports that it is not initialized.
                SetModuleFirstLoadedDate();
                // The result depends only on the view's IsInitialized flag: 1019 when it is set
                // and -1 otherwise. Any exception above also yields -1 after being logged.
                if (DataCenter._battery.IsInitialized)
                {
                    writeLog("UWP for business init success");
                    return 1019;
                }
                writeLog("UWP for business init failed");
                return -1;
            }
            catch (Exception exception)
            {
                WriteLog("UC_NB_System Diagnosis", "Exception", "MainEntry", exception.ToString());
                return -1;
            }
        }

        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            // Setup runs on every mapping and its result is ignored, so the view is placed in the
            // grid whether or not it reported itself initialized.
            MainEntryFunction();
            // A WPF element can have only one logical parent, so the shared view is first detached
            // from any earlier Panel, since adding it to a second parent while still attached
            // would throw. The null-conditional stops this lookup from throwing when
            // DataCenter._battery is null.
            Panel aOldParent = DataCenter._battery?.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(DataCenter._battery);

            Grid_Content.Children.Add(DataCenter._battery);
        }

        /// <summary>
        /// Same cleanup as at the top of MainEntryFunction. Dictionaries without a Source are
        /// skipped.
        /// </summary>
        public void Release()
        {
            // Removal again waits until the enumeration finishes, since changing
            // MergedDictionaries during the foreach would throw.
            List<ResourceDictionary> MergedDictionaries_Remove = new List<ResourceDictionary>();
            foreach (ResourceDictionary resource in Application.Current.Resources.MergedDictionaries)
            {
                if (resource.Source != null && resource.Source.ToString().Contains("pack://application:,,,/UC_NB_System Diagnosis;Component/")) MergedDictionaries_Remove.Add(resource);
            }
            for (int i = 0; i < MergedDictionaries_Remove.Count; i++)
                Application.Current.Resources.MergedDictionaries.Remove(MergedDictionaries_Remove[i]);
        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;

            // Only an existing view is told to pick its layout again. Before the first setup run,
            // the new platform info is just stored in DataCenter.
            if (batteryBase != null) batteryBase.ChangeToSelectedLayout();
        }

        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            // The handler is kept in DataCenter and used later to send byte messages to targets
            // such as "MainUI". It has to be set before the first MapToContent, because the setup
            // sends the show command through it.
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        public byte[] Transfer_Command(byte[] SourceData)
        {
            // Null input is ignored and every path returns an empty array. Each check below
            // compares only the first eight bytes of SourceData, and a result of 0 counts as a
            // match.
            if (SourceData != null)
            {
                // This prefix asks for the current battery mode on the listed platforms, and other
                // platforms fall to the default case and get no reply. The check is not part of
                // the else-if chain below, so the style, language and reset tests still run on the
                // same message.
                if (C_API.CompareBytes(SourceData, new byte[] { 0x02, 0x0, 0x0, 0x01, 0xFF, 0xFF, 0x01, 0x01 }, 0, 8) == 0)
                {
                    var iCurrOption = 0;
                    switch (DataCenter.PlatformInfo.UI_Platform)
                    {
                        case (int)EnumUI_Platform.RedRaven9:
                        case (int)EnumUI_Platform.RedRaven14:
                        case (int)EnumUI_Platform.PuntaSabbia16:
                        case (int)EnumUI_Platform.PantheraV3_14_Ultra:
                        case (int)EnumUI_Platform.PantheraV3_Alpha_15:
                        case (int)EnumUI_Platform.RedRaven11:
                        case (int)EnumUI_Platform.Typhoon14_V2:
                            // The stored mode is shifted by one and appended as a ninth byte to
                            // the request prefix. For example, iBatteryMode 0 sends 1 and 2 sends
                            // 3. A mode of 3 gives 4, which is not sent; the tray icon is
                            // refreshed from GetAIBatteryMode instead.
                            iCurrOption = UC_NB_Battery_Base.iBatteryMode;
                            iCurrOption += 1;
                            if (iCurrOption < 4)
                            {
                                DataCenter.Transfer_ToUI("MainUI", new byte[] { 0x02, 0x0, 0x0, 0x01, 0xFF, 0xFF, 0x01, 0x01, (byte)iCurrOption });
                            }
                            else
                            {
                                UC_NB_Battery_Base.UpdateSystemTrayIconToAIChargerMode(UC_NB_Battery_Base.GetAIBatteryMode());
                            }
                            break;
                        // This second platform group runs the same shifted mode reply as the group
                        // above.
                        case (int)EnumUI_Platform.Stealth16_Skylight:
                        case (int)EnumUI_Platform.RedRaven11_FalconWindow:
                        case (int)EnumUI_Platform.RedRaven15:
                        case (int)EnumUI_Platform.RedRaven15_FalconWindow:
                        case (int)EnumUI_Platform.Typhoon11:
                        case (int)EnumUI_Platform.Typhoon15:
                        case (int)EnumUI_Platform.Typhoon15_FalconWindow:
                            iCurrOption = UC_NB_Battery_Base.iBatteryMode;
                            iCurrOption += 1;
                            if (iCurrOption < 4)
                            {
                                DataCenter.Transfer_ToUI("MainUI", new byte[] { 0x02, 0x0, 0x0, 0x01, 0xFF, 0xFF, 0x01, 0x01, (byte)iCurrOption });
                            }
                            else
                            {
                                UC_NB_Battery_Base.UpdateSystemTrayIconToAIChargerMode(UC_NB_Battery_Base.GetAIBatteryMode());
                            }
                            break;
                        default:
                            break;
                    }
                }

                // A dark style command also makes sure the view exists, publishes it, records the
                // first-load date and, when the view is initialized, sends the same shifted
                // battery-mode reply as the request branch.
                if (C_API.CompareBytes(SourceData, CMD_Change_UIStyle_Dark, 0, 8) == 0)
                {
                    try
                    {
                        if (batteryBase == null)
                        {
                            batteryBase = new UC_NB_Battery_Base();
                        }
                        DataCenter._battery = batteryBase;
                        SetModuleFirstLoadedDate();
                        if (DataCenter._battery.IsInitialized)
                        {
                            int iCurrOption = UC_NB_Battery_Base.iBatteryMode;
                            iCurrOption += 1;
                            if (iCurrOption < 4)
                            {
                                DataCenter.Transfer_ToUI("MainUI", new byte[] { 0x02, 0x0, 0x0, 0x01, 0xFF, 0xFF, 0x01, 0x01, (byte)iCurrOption });
                            }
                            else
                            {
                                UC_NB_Battery_Base.UpdateSystemTrayIconToAIChargerMode(UC_NB_Battery_Base.GetAIBatteryMode());
                            }
                        }
                        else
                        {
                            writeLog("UWP for business init failed");
                        }
                    }
                    catch (Exception exception)
                    {
                        Console.WriteLine(exception.Message.ToString());
                        WriteLog("UC_NB_System Diagnosis", "Exception", "Transfer_Command", exception.ToString());
                    }
                }
                else if (C_API.CompareBytes(SourceData, CMD_Change_UIStyle_Light, 0, 8) == 0)
                {
                    try
                    {
                        if (batteryBase == null)
                        {
                            batteryBase = new UC_NB_Battery_Base();
                        }
                        DataCenter._battery = batteryBase;
                        SetModuleFirstLoadedDate();
                        if (DataCenter._battery.IsInitialized)
                        {
                            int iCurrOption = UC_NB_Battery_Base.iBatteryMode;
                            iCurrOption += 1;
                            if (iCurrOption < 4)
                            {
                                DataCenter.Transfer_ToUI("MainUI", new byte[] { 0x02, 0x0, 0x0, 0x01, 0xFF, 0xFF, 0x01, 0x01, (byte)iCurrOption });
                            }
                            else
                            {
                                UC_NB_Battery_Base.UpdateSystemTrayIconToAIChargerMode(UC_NB_Battery_Base.GetAIBatteryMode());
                            }
                        }
                        else
                        {
                            writeLog("UWP for business init failed");
                        }
                    }
                    catch (Exception exception)
                    {
                        WriteLog("UC_NB_System Diagnosis", "Exception", "Transfer_Command", exception.ToString());
                    }
                }
                else if (C_API.CompareBytes(SourceData, CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    // Everything after the eight-byte prefix is the new LCID, which BitConverter
                    // reads in the machine's byte order (little-endian on Windows). The payload
                    // must hold at least four bytes: for example, 09 04 00 00 gives 1033.
                    byte[] bytePLCID = new byte[SourceData.Length - 8];
                    Array.Copy(SourceData, 8, bytePLCID, 0, bytePLCID.Length);
                    DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(bytePLCID, 0);

                    // This refreshes DataCenter.DisplayName for the new code, and the returned
                    // array is not used here.
                    DisplayName();

                    try
                    {
                        // Finds the first merged dictionary from the UC_Base Module MultiLang
                        // folder. If none matches, First throws, and the catch below only logs it,
                        // leaving the resources unchanged.
                        var Dictionary_old = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(System.Windows.Application.Current.Resources.MergedDictionaries.Where(X => X.Source.ToString().Contains("pack://application:,,,/UC_Base Module;Component/MultiLang/")).First());
                        if (Dictionary_old != -1)
                        {
                            ResourceDictionary Dictionary_New = new ResourceDictionary();
                            // The replacement path is built from the LCID, so 1033 gives
                            // .../MultiLang/1033.xaml. It is assigned at the old index, which
                            // keeps its place in the merge order; that order decides which
                            // dictionary wins when keys are duplicated.
                            Dictionary_New.Source = new Uri(string.Format("pack://application:,,,/UC_Base Module;Component/MultiLang/" + DataCenter.PlatformInfo.DisplayLCID + ".xaml"), UriKind.RelativeOrAbsolute);
                            System.Windows.Application.Current.Resources.MergedDictionaries[Dictionary_old] = Dictionary_New;
                        }
                    }
                    catch (Exception exception)
                    {
                        WriteLog("UC_NB_System Diagnosis", "Exception", "Transfer_Command", exception.ToString());
                    }
                }

                #region Reset
                // Reset is checked apart from the chain above. It writes "0" as the battery mode
                // under both the current-user and the local-machine keys named by
                // UC_NB_Battery_Base, then sends mode 0 through WriteECtoBatteryMode.
                if (C_API.CompareBytes(SourceData, CMD_NB_OneButton_Reset, 0, 8) == 0)
                {
                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.CURRENT_USER, UC_NB_Battery_Base.sBatteryModeKeyName, UC_NB_Battery_Base.sBatteryModeValueName, "0");
                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LOCAL_MACHINE, UC_NB_Battery_Base.sBatteryModeKeyName_LM, UC_NB_Battery_Base.sBatteryModeValueName, "0");
                    UC_NB_Battery_Base.WriteECtoBatteryMode(0);
                }
                #endregion
            }
            return new byte[0];
        }

        public void Execute_Command(EventHandler FeedBackHandler)
        {
            // This only stores the host's handler in DataCenter, and nothing in this class invokes
            // it.
            DataCenter.EventHandler_Command = FeedBackHandler;
        }

        #endregion
        private void writeLog(string sLog)
        {
        }
        private void SetModuleFirstLoadedDate()
        {
            // The current-user value is handled directly through Microsoft.Win32, while the
            // local-machine value goes through the named-pipe client.
            string Daal_root = "CU";
            string DaalKeyName = "Software\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\NoteBook";
            string DaalValueName = "ModuleFirstLoadedDate";

            string UWP_KeyName = "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\System Diagnosis";

            try
            {
                // Each value is written only when it is absent, so the first recorded date is kept
                // across later loads. In the "yyyy/MM/dd" format the slash is the culture's date
                // separator, so the stored text follows the current culture.
                if (!RegistryExisted(Daal_root, DaalKeyName, DaalValueName))
                    CreateRegistry(Daal_root, DaalKeyName, DaalValueName, DateTime.Now.ToString("yyyy/MM/dd"));

                // The pipe connection is opened before the pipe-based read and write below, and
                // ReadRegistry sets bRegExists to show whether the value is present.
                NamedPipeClientLib.NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
                bool bRegExists = false;
                NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LOCAL_MACHINE, UWP_KeyName, DaalValueName, ref bRegExists);

                if (!bRegExists)
                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LOCAL_MACHINE, UWP_KeyName, DaalValueName, DateTime.Now.ToString("yyyy/MM/dd"));
            }
            catch (Exception exception)
            {
                // Failures in either store are logged and swallowed, so the caller's setup
                // continues without a recorded date.
                WriteLog("UC_NB_System Diagnosis", "Exception", "SetModuleFirstLoadedDate", exception.ToString());
                writeLog(exception.ToString());
            }
        }
        #region Registry Setting
        public static bool RegistryExisted(string sRoot, string sKeyName, string sValueName)
        {
            try
            {
                RegistryKey rk = null;

                // Only "LM" and "CU" are recognized, and any other root leaves rk null, which
                // makes the method return false.
                switch (sRoot)
                {
                    case "LM":
                        rk = Registry.LocalMachine.OpenSubKey(sKeyName);
                        break;
                    case "CU":
                        rk = Registry.CurrentUser.OpenSubKey(sKeyName);
                        break;
                }

                if (rk != null)
                {
                    // The key is opened read-only and the test is on value names, so a value
                    // holding an empty string still counts as existing.
                    return rk.GetValueNames().Contains(sValueName);
                }
                return false;
            }
            catch (Exception exception)
            {
                WriteLog("UC_NB_System Diagnosis", "Exception", "RegistryExisted", exception.ToString());
                return false;
            }
        }
        public static bool CreateRegistry(string sRoot, string sKeyName, string sValueName, string sNewValue)
        {
            try
            {
                RegistryKey rk = null;

                // CreateSubKey opens the key, or creates it, with write access. An unrecognized
                // root leaves rk null, so SetValue throws and the catch returns false.
                switch (sRoot)
                {
                    case "LM":
                        rk = Registry.LocalMachine.CreateSubKey(sKeyName);
                        break;
                    case "CU":
                        rk = Registry.CurrentUser.CreateSubKey(sKeyName);
                        break;
                }

                rk.SetValue(sValueName, sNewValue);

                // Success is confirmed by reading the value name back through RegistryExisted
                // rather than by relying on SetValue returning.
                if (RegistryExisted(sRoot, sKeyName, sValueName))
                    return true;
                else
                    return false;
            }
            catch (Exception exception)
            {
                WriteLog("UC_NB_System Diagnosis", "Exception", "CreateRegistry", exception.ToString());
                return false;
            }
        }

        #endregion
        public static void WriteLog(string sModule, string sLogType, string sFunction, string sLog)
        {
            try
            {
                // An empty message writes a bare line break as a separator. Any other message,
                // null included, is prefixed with a millisecond timestamp and then the module,
                // type and function, comma-separated, giving for example a timestamp followed by
                // ",UC_NB_System Diagnosis,Log,MainEntry,MainEntry enter".
                if (sLog != null && sLog == "")
                    sLog = "\n";
                else
                    sLog = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff") + "," + sModule + "," + sLogType + "," + sFunction + "," + sLog;

                // The file is opened in append mode and closed after every line, so earlier
                // entries are already on disk. Any I/O failure is swallowed, so logging never
                // interrupts the caller.
                using (StreamWriter fw = new StreamWriter(m_sLogFile, true))
                {
                    fw.WriteLine(sLog);
                }
            }
            catch { }
        }
        private void PrepareLogFile()
        {
            try
            {
                if (!Directory.Exists(m_sLogFolder))
                    Directory.CreateDirectory(m_sLogFolder);

                // Once the log reaches 2000 × 1024 = 2,048,000 bytes it is deleted outright, and
                // the next WriteLog creates a new one. Smaller logs keep growing across sessions.
                if (File.Exists(m_sLogFile) && new FileInfo(m_sLogFile).Length >= (2000 * 1024))
                    File.Delete(m_sLogFile);
            }
            catch (Exception exception)
            {
                WriteLog("UC_NB_System Diagnosis", "Exception", "PrepareLogFile", exception.ToString());
            }
        }
        private void WriteHardwareInfoToLog()
        {
            try
            {
                // The empty message writes a blank separator line before the asterisk banner that
                // opens this session's block.
                WriteLog("UC_NB_System Diagnosis", "Log", "WriteHardwareInfoToLog", "");
                WriteLog("UC_NB_System Diagnosis", "Log", "WriteHardwareInfoToLog", "**************************************************");

                string propValue = "";
                string keyName = "HARDWARE\\DESCRIPTION\\System\\BIOS";
                string valueName = "BaseBoardProduct";

                // The model, marketing name and BIOS version come from the local-machine hardware
                // description key. A missing key is logged as "ERROR" and a missing value as an
                // empty string, matching what ReadRegistry returns.
                propValue = ReadRegistry("LM", keyName, valueName);

                WriteLog("UC_NB_System Diagnosis", "Log", "WriteHardwareInfoToLog", "Model : " + propValue);

                string MarketingName = "";
                string MarketingName_KeyName = "HARDWARE\\DESCRIPTION\\System\\BIOS";
                string MarketingName_ValueName = "SystemProductName";
                MarketingName = ReadRegistry("LM", MarketingName_KeyName, MarketingName_ValueName);
                WriteLog("UC_NB_System Diagnosis", "Log", "WriteHardwareInfoToLog", "Marketing Name : " + MarketingName);

                string BIOSVersion = ReadRegistry("LM", keyName, "BIOSVersion");
                WriteLog("UC_NB_System Diagnosis", "Log", "WriteHardwareInfoToLog", "BIOSVersion : " + BIOSVersion);

                // The EC version is read from a current-user key instead, so it shows only what
                // has been stored for the signed-in user.
                string ECVersion = ReadRegistry("CU", "Software\\Wow6432Node\\PELRAVEL\\PELRAVEL HELP DESK\\Live Update", "EC_Version");
                WriteLog("UC_NB_System Diagnosis", "Log", "WriteHardwareInfoToLog", "EC_Version : " + ECVersion);
                WriteLog("UC_NB_System Diagnosis", "Log", "WriteHardwareInfoToLog", "**************************************************");
            }
            catch (Exception exception)
            {
                WriteLog("UC_NB_System Diagnosis", "Exception", "WriteHardwareInfoToLog", exception.ToString());
            }
        }

        private static string ReadRegistry(string sRoot, string sKeyName, string sValueName)
        {
            string sReadValue = "";
            try
            {
                RegistryKey rk = null;

                // Keys are opened read-only. An unknown root or a missing key gives "ERROR", an
                // existing key without the value gives "", and an exception gives "ERROR" after
                // logging, so callers can tell a missing key from a missing value.
                switch (sRoot)
                {
                    case "LM":
                        rk = Registry.LocalMachine.OpenSubKey(sKeyName);
                        break;
                    case "CU":
                        rk = Registry.CurrentUser.OpenSubKey(sKeyName);
                        break;

                }

                if (rk != null)
                {
                    // GetValue returns null for an absent value. Other value types, such as a
                    // DWORD, are turned into text with ToString, so 5 becomes "5".
                    var value = rk.GetValue(sValueName);
                    if (value != null)
                        sReadValue = value.ToString();
                }
                else
                {
                    sReadValue = "ERROR";
                }
            }
            catch (Exception exception)
            {
                sReadValue = "ERROR";
                WriteLog("UC_NB_System Diagnosis", "Exception", "ReadRegistry", "Read " + sKeyName + "\\" + sValueName + " error : " + exception.ToString());
            }
            return sReadValue;
        }
        public string Transfer_MultiLang(string ResourceName)
        {
            try
            {
                string returnMultiLang;
                // Only two resource names are recognized, and any other name returns an empty
                // string. Each one maps the LCID to a language suffix, such as 2052 to _chs and
                // 1043 to _nl, with English as the default.
                if (ResourceName == "T_System Diagnosis_Utility_Title")
                {
                    switch (DataCenter.PlatformInfo.DisplayLCID)
                    {
                        case 1028:
                            // ResourceManager.GetString returns null when the key is not in the
                            // resources, so a missing translation yields null rather than the
                            // English text.
                            returnMultiLang = UC_System_Diagnosis.Properties.Resources.ResourceManager.GetString("String_SystemDiagnosis_cht");
                            break;
                        case 1031:
                            returnMultiLang = UC_System_Diagnosis.Properties.Resources.ResourceManager.GetString("String_SystemDiagnosis_de");
                            break;
                        case 1036:
                            returnMultiLang = UC_System_Diagnosis.Properties.Resources.ResourceManager.GetString("String_SystemDiagnosis_fr");
                            break;
                        case 1040:
                            returnMultiLang = UC_System_Diagnosis.Properties.Resources.ResourceManager.GetString("String_SystemDiagnosis_it");
                            break;
                        case 1041:
                            returnMultiLang = UC_System_Diagnosis.Properties.Resources.ResourceManager.GetString("String_SystemDiagnosis_ja");
                            break;
                        case 1042:
                            returnMultiLang = UC_System_Diagnosis.Properties.Resources.ResourceManager.GetString("String_SystemDiagnosis_ko");
                            break;
                        case 1043:
                            returnMultiLang = UC_System_Diagnosis.Properties.Resources.ResourceManager.GetString("String_SystemDiagnosis_nl");
                            break;
                        case 1045:
                            returnMultiLang = UC_System_Diagnosis.Properties.Resources.ResourceManager.GetString("String_SystemDiagnosis_pl");
                            break;
                        case 1049:
                            returnMultiLang = UC_System_Diagnosis.Properties.Resources.ResourceManager.GetString("String_SystemDiagnosis_ru");
                            break;
                        case 2052:
                            returnMultiLang = UC_System_Diagnosis.Properties.Resources.ResourceManager.GetString("String_SystemDiagnosis_chs");
                            break;
                        case 2070:
                            returnMultiLang = UC_System_Diagnosis.Properties.Resources.ResourceManager.GetString("String_SystemDiagnosis_pt");
                            break;
                        case 3082:
                            returnMultiLang = UC_System_Diagnosis.Properties.Resources.ResourceManager.GetString("String_SystemDiagnosis_es");
                            break;
                        case 1055:
                            returnMultiLang = UC_System_Diagnosis.Properties.Resources.ResourceManager.GetString("String_SystemDiagnosis_tr");
                            break;
                        default:
                            returnMultiLang = UC_System_Diagnosis.Properties.Resources.ResourceManager.GetString("String_SystemDiagnosis_en");
                            break;
                    }
                }
                else if (ResourceName == "T_System Diagnosis_Utility_Desc")
                {
                    switch (DataCenter.PlatformInfo.DisplayLCID)
                    {
                        case 1028:
                            returnMultiLang = UC_System_Diagnosis.Properties.Resources.ResourceManager.GetString("String_SystemDiagnosis_Desc_cht");
                            break;
                        case 1031:
                            returnMultiLang = UC_System_Diagnosis.Properties.Resources.ResourceManager.GetString("String_SystemDiagnosis_Desc_de");
                            break;
                        case 1036:
                            returnMultiLang = UC_System_Diagnosis.Properties.Resources.ResourceManager.GetString("String_SystemDiagnosis_Desc_fr");
                            break;
                        case 1040:
                            returnMultiLang = UC_System_Diagnosis.Properties.Resources.ResourceManager.GetString("String_SystemDiagnosis_Desc_it");
                            break;
                        case 1041:
                            returnMultiLang = UC_System_Diagnosis.Properties.Resources.ResourceManager.GetString("String_SystemDiagnosis_Desc_ja");
                            break;
                        case 1042:
                            returnMultiLang = UC_System_Diagnosis.Properties.Resources.ResourceManager.GetString("String_SystemDiagnosis_Desc_ko");
                            break;
                        case 1043:
                            returnMultiLang = UC_System_Diagnosis.Properties.Resources.ResourceManager.GetString("String_SystemDiagnosis_Desc_nl");
                            break;
                        case 1045:
                            returnMultiLang = UC_System_Diagnosis.Properties.Resources.ResourceManager.GetString("String_SystemDiagnosis_Desc_pl");
                            break;
                        case 1049:
                            returnMultiLang = UC_System_Diagnosis.Properties.Resources.ResourceManager.GetString("String_SystemDiagnosis_Desc_ru");
                            break;
                        case 2052:
                            returnMultiLang = UC_System_Diagnosis.Properties.Resources.ResourceManager.GetString("String_SystemDiagnosis_Desc_chs");
                            break;
                        case 2070:
                            returnMultiLang = UC_System_Diagnosis.Properties.Resources.ResourceManager.GetString("String_SystemDiagnosis_Desc_pt");
                            break;
                        case 3082:
                            returnMultiLang = UC_System_Diagnosis.Properties.Resources.ResourceManager.GetString("String_SystemDiagnosis_Desc_es");
                            break;
                        case 1055:
                            returnMultiLang = UC_System_Diagnosis.Properties.Resources.ResourceManager.GetString("String_SystemDiagnosis_Desc_tr");
                            break;
                        default:
                            returnMultiLang = UC_System_Diagnosis.Properties.Resources.ResourceManager.GetString("String_SystemDiagnosis_Desc_en");
                            break;
                    }
                }
                else returnMultiLang = "";
                return returnMultiLang;
            }
            catch (Exception) 
            {
                // Any exception from the resource lookup is reduced to an empty string, so the
                // host always gets text back.
                return "";
            }
        }
    }
}
