/*
 * Implements the host's plugin interface for a case feature, keeping all of its state in the
 * shared static DataCenter and MainData holders. MainEntry reads an IsConnected registry value and
 * tells the host UI whether to show or hide the feature, using the callback stored by
 * Transfer_ToUI. It then starts a WMI watcher that repeats that check whenever the value changes,
 * and Release stops the watcher. MapToContent creates the single main window on first use and
 * moves it into the host's grid. Transfer_StructData swaps theme dictionaries, and
 * Transfer_Command decodes 8-byte command headers to change language, pause a timer or forward USB
 * events.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Net.Http;
using System.Management;
using Microsoft.Win32;
using CS_CommonAPI;

namespace UC_Dynamic
{
    public class PluginClass : IPlugin_UI
    {        
        /// <summary>
        /// Part of the registry key path in the WQL query built by StartWatcher, so changing it
        /// changes which key the watcher listens to.
        /// </summary>
        public static string CenterType = "PELRAVEL Center";
        /// <summary>
        /// Result of the last IsConnected check: true only when the stored value lies between 1 and
        /// 98 inclusive.
        /// </summary>
        private bool bConnectedS;
        /// <summary>
        /// Created by StartWatcher and released and set back to null by StopWatcher; null means no
        /// watcher is running.
        /// </summary>
        private ManagementEventWatcher ConnectedWatcher;
        /// <summary>
        /// The E_Display value that CheckConnectedKeyValue last sent to the host, either
        /// Display_Case or Hide.
        /// </summary>
        private int DisplayFeatures;
        /// <summary>
        /// When plugin loaded, Initialization
        /// </summary>
        /// <param name="ID"></param>
        public void ComponentID(int ID)
        {
            // The ID is kept in the shared DataCenter, so every part of the plugin reads the same
            // value.
            DataCenter.ComponentID = ID;
        }
        /// <summary>
        /// Please pass the name of the plugin
        /// </summary>
        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }
        /// <summary>
        /// PELRAVEL Center Main Feature name
        /// </summary>
        public string[] FeatureName()
        {
            return DataCenter.FeatureName;
        }
        /// <summary>
        /// PELRAVEL Center Main Feature name
        /// </summary>
        public string[] DisplayName()
        {            
            // Picks the feature label from the host's display LCID. Any LCID not listed falls to
            // the default label "Case". The result is stored in DataCenter.DisplayName as well as
            // returned, so Transfer_Command can call this again after a language change to refresh
            // the shared value.
            switch (DataCenter.PlatformInfo.DisplayLCID)
            {
                case 3082:
                    DataCenter.DisplayName = new string[] { "Caso" };
                    break;
                case 2070:
                    DataCenter.DisplayName = new string[] { "Caso" };
                    break;
                case 2052:
                    DataCenter.DisplayName = new string[] { "机箱" };
                    break;
                case 1042:
                    DataCenter.DisplayName = new string[] { "사례." };
                    break;
                case 1031:
                    DataCenter.DisplayName = new string[] { "Gehäuse" };
                    break;
                case 1036:
                    DataCenter.DisplayName = new string[] { "Boîtier PC" };
                    break;
                case 1045:
                    DataCenter.DisplayName = new string[] { "Obudowa" };
                    break;
                case 1055:
                    DataCenter.DisplayName = new string[] { "Kasa" };
                    break;
                case 1028:
                    DataCenter.DisplayName = new string[] { "機殼" };
                    break;
                default:
                    DataCenter.DisplayName = new string[] { "Case" };
                    break;
            }
            return DataCenter.DisplayName;
        }
        /// <summary>
        /// Mainloop of the plugin。
        /// </summary>
        public int MainEntry()
        {
            // The registry check runs before the watcher starts, so the host gets an initial show
            // or hide command even if the value never changes. It calls DataCenter.Transfer_ToUI,
            // so the host must have called Transfer_ToUI before MainEntry.
            CheckConnectedKeyValue();
            StartWatcher();
            // The return value is the constant 1 whatever the check or the watcher setup did.
            return 1;
        }
        /// <summary>
        /// Add a user control panel to mainiu  
        /// </summary>
        /// <param name="DisplayName">
        /// Feature's display name        
        /// </param>
        /// <param name="Grid_Content">
        /// Main window's Grid name         
        /// </param>
        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            // The window is created only once and reused on every later call. The SDK version is
            // read from the registry only at that first creation, and an empty or missing value
            // leaves DataCenter.sSDK_Version unchanged.
            if (MainData.main_window == null)
            {
                string str = CS_CommonAPI.C_Registry.GetKeyValue("Component\\SDK", "Version");
                if (!string.IsNullOrWhiteSpace(str))
                {
                    DataCenter.sSDK_Version = new Version(str);
                }

                MainData.main_window = new UC_CaseMainWindow();
            }

            // A WPF element can have only one logical parent, so the window is first removed from
            // whatever panel holds it now. Adding it to the new grid while another panel still
            // holds it would throw.
            Panel aOldParent = MainData.main_window.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(MainData.main_window);

            Grid_Content.Children.Add(MainData.main_window);
        }
        /// <summary>
        /// When close whole program.          
        /// </summary>
        public void Release()
        {
            // Logs a closing marker and then stops the registry watcher so that no further
            // IsConnected events run.
            Log.RecordLogWriter("Case Release", false);
            Log.RecordLogWriter("==============================================================================", false);
            StopWatcher();
        }
        /// <summary>
        /// 接收MSI Center程序端通知，由子系統單元傳送使用者作業系統狀態。
        /// </summary>
        /// <param name="PlatformInfo">
        /// 主程式會傳回之系統狀態參數。        
        /// </param>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            // The platform info is stored first, so it is kept even if the theme swap below
            // throws.
            DataCenter.PlatformInfo = PlatformInfo;

            try
            {
                // UI_Platform picks which theme dictionary replaces the current Img dictionary: 1
                // gives Gaming, 2 gives PrestigeImage, 3 gives EVA_Dark and 4 gives EVA_Light.
                // Values 1 and 2 act on MainData.main_window, while 3 and 4 act on
                // DataCenter._CaseMainWindow. Any other value leaves the theme unchanged.
                if (DataCenter.PlatformInfo.UI_Platform == 1)
                {
                    if (MainData.main_window != null)
                    {
                        int iDictionaryIndex = -1;
                        // Finds the merged dictionary whose Source contains this component's Img
                        // pack path and replaces it in the same slot, which keeps the merge order
                        // and therefore resource precedence unchanged. If no dictionary matches,
                        // First throws and the outer catch ends the whole method, so the
                        // temperature unit below is then not updated.
                        iDictionaryIndex = MainData.main_window.Resources.MergedDictionaries.IndexOf(MainData.main_window.Resources.MergedDictionaries.First(x => x.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                        if (iDictionaryIndex != -1)
                        {
                            ResourceDictionary res_Color = new ResourceDictionary();
                            res_Color.Source = new System.Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/Gaming.xaml", DataCenter.UC_ComponentName), System.UriKind.RelativeOrAbsolute);
                            MainData.main_window.Resources.MergedDictionaries[iDictionaryIndex] = res_Color;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 2)
                {
                    if (MainData.main_window != null)
                    {
                        int iDictionaryIndex = -1;
                        iDictionaryIndex = MainData.main_window.Resources.MergedDictionaries.IndexOf(MainData.main_window.Resources.MergedDictionaries.First(x => x.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                        if (iDictionaryIndex != -1)
                        {
                            ResourceDictionary res_Color = new ResourceDictionary();
                            res_Color.Source = new System.Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/PrestigeImage.xaml", DataCenter.UC_ComponentName), System.UriKind.RelativeOrAbsolute);
                            MainData.main_window.Resources.MergedDictionaries[iDictionaryIndex] = res_Color;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 3)
                {
                    if (DataCenter._CaseMainWindow != null)
                    {
                        int iDictionaryIndex = -1;
                        iDictionaryIndex = DataCenter._CaseMainWindow.Resources.MergedDictionaries.IndexOf(DataCenter._CaseMainWindow.Resources.MergedDictionaries.First(x => x.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                        if (iDictionaryIndex != -1)
                        {
                            ResourceDictionary res_Color = new ResourceDictionary();
                            res_Color.Source = new System.Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/EVA_Dark.xaml", DataCenter.UC_ComponentName), System.UriKind.RelativeOrAbsolute);
                            DataCenter._CaseMainWindow.Resources.MergedDictionaries[iDictionaryIndex] = res_Color;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    if (DataCenter._CaseMainWindow != null)
                    {
                        int iDictionaryIndex = -1;
                        iDictionaryIndex = DataCenter._CaseMainWindow.Resources.MergedDictionaries.IndexOf(DataCenter._CaseMainWindow.Resources.MergedDictionaries.First(x => x.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                        if (iDictionaryIndex != -1)
                        {
                            ResourceDictionary res_Color = new ResourceDictionary();
                            res_Color.Source = new System.Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/EVA_Light.xaml", DataCenter.UC_ComponentName), System.UriKind.RelativeOrAbsolute);
                            DataCenter._CaseMainWindow.Resources.MergedDictionaries[iDictionaryIndex] = res_Color;
                        }
                    }
                }

                // A Degree_Temperature of -1 or less means no unit was sent, and the stored unit
                // is left as it was. Any other value is copied as is into
                // MainData.PELRAVELTempUnit, but only once the main window exists.
                if (DataCenter.PlatformInfo.Degree_Temperature > -1 && MainData.main_window != null)
                {
                    int tmpDictionaryIndex = -1;
                    tmpDictionaryIndex = DataCenter.PlatformInfo.Degree_Temperature;

                    if (tmpDictionaryIndex != -1)
                    {
                        //Temperature_Unit = C, F
                        MainData.PELRAVELTempUnit = tmpDictionaryIndex;
                    }
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// 控制項之間如要呼叫，可透過此指令傳遞。        
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            // Each command starts with an 8-byte header that is compared against the known command
            // arrays, and the payload follows from offset 8. This method returns null for every
            // command.
            if (SourceData != null)
            {
                // Language-change command. The first four payload bytes are read as the new LCID,
                // using the machine byte order. For example, on a little-endian machine the
                // payload bytes 04 08 00 00 give LCID 2052. A payload shorter than four bytes
                // makes BitConverter throw.
                if(C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    //Packet.PacketLength - CMD.Length
                    byte[] Packet_BodyData = new byte[SourceData.Length - 8];
                    //CMD.Length
                    Array.Copy(SourceData, 8, Packet_BodyData, 0, Packet_BodyData.Length);

                    DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(Packet_BodyData, 0);                    
                    // Refreshes the shared display name for the new LCID. The cached title
                    // dictionary is then cleared so that Title_Content_MultiLang reloads it from
                    // the new LCID's file.
                    DisplayName();

                    DataCenter.res_CaseLangDictionary = null;
                    Title_Content_MultiLang();

                    if (MainData.main_window != null)
                    {
                        int iDictionaryIndex = -1;
                        try
                        {
                            // Swaps the window's Langs dictionary in its current slot for the file
                            // named after the LCID. If that file fails to load, the catch below
                            // loads 1033.xaml into the same slot. If no Langs dictionary was
                            // found, the index stays -1 and the fallback does nothing.
                            iDictionaryIndex = MainData.main_window.Resources.MergedDictionaries.IndexOf(MainData.main_window.Resources.MergedDictionaries.First(x => x.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Langs", DataCenter.UC_ComponentName))));
                            if (iDictionaryIndex != -1)
                            {
                                ResourceDictionary res_Lanaguage = new ResourceDictionary();
                                res_Lanaguage.Source = new System.Uri(string.Format("pack://application:,,,/{0};Component/Resources/Langs/{1}.xaml", DataCenter.UC_ComponentName, DataCenter.PlatformInfo.DisplayLCID.ToString()), System.UriKind.RelativeOrAbsolute);

                                MainData.main_window.Resources.MergedDictionaries[iDictionaryIndex] = res_Lanaguage;
                                MainData.main_window.iSystemDefaultLangID = DataCenter.PlatformInfo.DisplayLCID;
                            }
                        }
                        catch
                        {
                            try
                            {
                                if (iDictionaryIndex != -1)
                                {
                                    ResourceDictionary res_Lanaguage = new ResourceDictionary();
                                    res_Lanaguage.Source = new System.Uri(string.Format("pack://application:,,,/{0};Component/Resources/Langs/1033.xaml", DataCenter.UC_ComponentName), System.UriKind.RelativeOrAbsolute);
                                    MainData.main_window.Resources.MergedDictionaries[iDictionaryIndex] = res_Lanaguage;
                                    MainData.main_window.iSystemDefaultLangID = 1033;
                                }
                            }
                            catch (Exception) { }
                        }

                        // The index is reset, so a failed Langs lookup cannot cause the Custom
                        // fallback to overwrite the wrong slot. The Custom dictionary is then
                        // swapped by the same LCID and fallback rules as Langs.
                        iDictionaryIndex = -1;
                        try
                        {
                            iDictionaryIndex = MainData.main_window.Resources.MergedDictionaries.IndexOf(MainData.main_window.Resources.MergedDictionaries.First(x => x.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Custom", DataCenter.UC_ComponentName))));
                            if (iDictionaryIndex != -1)
                            {
                                ResourceDictionary LangTexts = new ResourceDictionary();
                                LangTexts.Source = new System.Uri(string.Format("pack://application:,,,/{0};Component/Resources/Custom/{1}.xaml", DataCenter.UC_ComponentName, DataCenter.PlatformInfo.DisplayLCID.ToString()), System.UriKind.RelativeOrAbsolute);

                                MainData.main_window.Resources.MergedDictionaries[iDictionaryIndex] = LangTexts;
                            }
                        }
                        catch
                        {
                            try
                            {
                                if (iDictionaryIndex != -1)
                                {
                                    ResourceDictionary LangTexts = new ResourceDictionary();
                                    LangTexts.Source = new System.Uri(string.Format("pack://application:,,,/{0};Component/Resources/Custom/1033.xaml", DataCenter.UC_ComponentName), System.UriKind.RelativeOrAbsolute);
                                    MainData.main_window.Resources.MergedDictionaries[iDictionaryIndex] = LangTexts;
                                }
                            }
                            catch (Exception) { }
                        }

                    }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                {

                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_WndProc_S3S4, 0, 8) == 0)
                {
                    // Stops the window's timer, blocks the calling thread for one second and then
                    // starts the timer again. Any exception, including a missing window, is
                    // ignored.
                    try
                    {
                        DataCenter._CaseMainWindow._timer.Stop();
                        System.Threading.Thread.CurrentThread.Join(1000);
                        DataCenter._CaseMainWindow._timer.Start();
                    }
                    catch { }
                }

                // The USB checks form a separate chain, so they run after the commands above
                // rather than as an alternative to them. The payload is decoded as a UTF-8 WMI
                // class name and forwarded with the matching event type, but only if the window
                // exists.
                if (C_API.CompareBytes(SourceData, MainData.CMD_USB_CreationEvent, 0, 8) == 0)
                {
                    string EventClassName = System.Text.Encoding.UTF8.GetString(SourceData, 8, SourceData.Length - 8);

                    if (MainData.main_window != null)
                    {
                        MainData.main_window.USBEventWatcher_EventArrived("__InstanceCreationEvent", EventClassName);
                    }
                }
                else if (C_API.CompareBytes(SourceData, MainData.CMD_USB_DeletionEvent, 0, 8) == 0)
                {
                    string EventClassName = System.Text.Encoding.UTF8.GetString(SourceData, 8, SourceData.Length - 8);

                    if (MainData.main_window != null)
                    {
                        MainData.main_window.USBEventWatcher_EventArrived("__InstanceDeletionEvent", EventClassName);
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// 控制項若需要將值傳遞給MainUI執行，可透過此方法進行傳遞。        
        /// </summary>
        /// <param name="FeedBackHandler">
        /// 主程式會傳回CommandHandler結果。        
        /// </param>
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            // Stores the host callback that CheckConnectedKeyValue later uses to send show and
            // hide commands to the main UI.
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }
        /// <summary>
        /// 呈現MSI Center上Title與Contet使用之MutiLang資源。
        /// </summary>
        /// <param name="ResourceName">
        /// 資源定義名稱。        
        /// </param>
        public string Transfer_MultiLang(string ResourceName)
        {
            // Makes sure the title dictionary is loaded before the lookup. Every path that does
            // not find a non-empty entry returns the plain label "Case".
            Title_Content_MultiLang();

            if (!string.IsNullOrEmpty(ResourceName))
            {
                if (DataCenter.res_CaseLangDictionary != null)
                {
                    // The host's title key is looked up under a different resource key. Any other
                    // key is looked up as given.
                    if (ResourceName == "T_CaseUtility_Title") ResourceName = "Str_bt_WlanAnalysis";
                    try
                    {
                        string valueString = "Case";

                        if (DataCenter.res_CaseLangDictionary.Contains(ResourceName))
                        {
                            valueString = (string)DataCenter.res_CaseLangDictionary[ResourceName];

                            if (!string.IsNullOrEmpty(valueString))
                                return valueString;
                        }
                    }
                    catch (Exception) { }

                    return "Case";
                }
                else
                {
                    // When no dictionary could be created, only these two fixed keys get built-in
                    // text.
                    if (ResourceName == "T_Case_Utility_Title") return "Case";
                    else if (ResourceName == "T_Case_Utility_Desc") return "Case can help you to detect surrounding WiFi signals. You can choose the best signal based on the analysis.";

                    return "Case";
                }
            }

            return "Case";
        }

        public void Title_Content_MultiLang()
        {
            // Loads the title dictionary only when none is cached, and Transfer_Command clears the
            // cache after a language change. If the LCID file fails to load, it retries with
            // 1033.xaml on the same object. The dictionary object stays assigned even when both
            // loads fail.
            if (DataCenter.res_CaseLangDictionary == null)
            {
                try
                {
                    DataCenter.res_CaseLangDictionary = new ResourceDictionary();
                    DataCenter.res_CaseLangDictionary.Source = new System.Uri(string.Format("pack://application:,,,/{0};Component/Resources/Langs/{1}.xaml", DataCenter.UC_ComponentName, DataCenter.PlatformInfo.DisplayLCID.ToString()), System.UriKind.RelativeOrAbsolute);
                }
                catch
                {
                    try
                    {
                        DataCenter.res_CaseLangDictionary.Source = new System.Uri(string.Format("pack://application:,,,/{0};Component/Resources/Langs/1033.xaml", DataCenter.UC_ComponentName), System.UriKind.RelativeOrAbsolute);
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Reads IsConnected from the 32-bit registry view. Values 1 to 98 send Display_Case and
        /// all other values send Hide, so 0, 99 and negative values all hide the feature. A missing
        /// value is only logged, and no command is sent.
        /// </summary>
        private void CheckConnectedKeyValue()
        {
            object objResult = RegistryReadValue(RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\PELRAVEL Center\Component\" + DataCenter.ComponentName, "IsConnected", RegistryView.Registry32);
            if (objResult != null)
            {
                int iConnectedStatus = Convert.ToInt32(objResult);
                Log.RecordLogWriter(">> IsConnected value: " + iConnectedStatus.ToString(), false);
                bConnectedS = (iConnectedStatus < 99 && iConnectedStatus > 0) ? true : false;

                if (bConnectedS)
                {
                    Log.RecordLogWriter("Display Case", false);
                    DisplayFeatures = (int)E_Display.Display_Case;
                    byte[] tmpPELRAVEL_Cmd = new byte[] { (byte)DisplayFeatures };
                    // Resizes the shared command to 9 bytes, which keeps its 8-byte header, and
                    // writes the display value at index 8. For example, an IsConnected value of 5
                    // puts Display_Case in byte 8.
                    Array.Resize<byte>(ref MainData.CMD_Show_Case, 8 + tmpPELRAVEL_Cmd.Length);
                    Array.Copy(tmpPELRAVEL_Cmd, 0, MainData.CMD_Show_Case, 8, tmpPELRAVEL_Cmd.Length);
                    DataCenter.Transfer_ToUI("MainUI", MainData.CMD_Show_Case);
                }
                else
                {
                    Log.RecordLogWriter("Hide Case", false);
                    DisplayFeatures = (int)E_Display.Hide;
                    byte[] tmpPELRAVEL_Cmd = new byte[] { (byte)DisplayFeatures };
                    Array.Resize<byte>(ref MainData.CMD_Show_Case, 8 + tmpPELRAVEL_Cmd.Length);
                    Array.Copy(tmpPELRAVEL_Cmd, 0, MainData.CMD_Show_Case, 8, tmpPELRAVEL_Cmd.Length);
                    DataCenter.Transfer_ToUI("MainUI", MainData.CMD_Show_Case);
                }
            }
            else
            {
                Log.RecordLogWriter("Not found the key >> \"IsConnected\"", false);
            }
        }

        /// <summary>
        /// The backslashes are doubled because WQL string literals need them escaped. The path
        /// includes WOW6432Node, which matches the 32-bit view used by RegistryReadValue. Any setup
        /// failure is logged, and the plugin then runs without change notifications.
        /// </summary>
        public void StartWatcher()
        {
            Log.RecordLogWriter("OnStart", false);
            try
            {
                WqlEventQuery IsConnectedQuery = new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent " +
                @"WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='" + string.Format("SOFTWARE\\\\WOW6432Node\\\\PELRAVEL\\\\{0}\\\\Component\\\\Case", CenterType) + @"' " +
                "AND ValueName='IsConnected'");

                ConnectedWatcher = new ManagementEventWatcher(IsConnectedQuery);
                ConnectedWatcher.EventArrived += new EventArrivedEventHandler(ConnectedWatcher_EventArrived);
                ConnectedWatcher.Start();
            }
            catch (Exception ex)
            {
                Log.RecordLogWriter(ex.ToString(), false);
            }
        }
        /// <summary>
        /// WMI raises this event off the UI thread. It re-reads the value and sends a fresh show or
        /// hide command on every change.
        /// </summary>
        private void ConnectedWatcher_EventArrived(object sender, EventArgs e)
        {
            Log.RecordLogWriter("ConnectedWatcher_EventArrived", false);
            CheckConnectedKeyValue();
        }
        /// <summary>
        /// Unsubscribes and disposes the watcher, then sets the field to null. A second call finds
        /// null and does nothing except log.
        /// </summary>
        public void StopWatcher()
        {
            Log.RecordLogWriter("Stop Watcher", false);
            try
            {
                if (ConnectedWatcher != null)
                {
                    ConnectedWatcher.EventArrived -= new EventArrivedEventHandler(ConnectedWatcher_EventArrived);
                    ConnectedWatcher.Dispose();
                    ConnectedWatcher = null;
                }
            }
            catch (Exception ex)
            {
                Log.RecordLogWriter(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Opens the base key in the requested view and the subkey read-only. It returns the raw
        /// value, or null when the subkey or value is missing or any exception is thrown.
        /// </summary>
        public static object RegistryReadValue(RegistryHive hKey, string sRegPath, string sValueName, RegistryView hKeyView = RegistryView.Registry32)
        {
            try
            {
                RegistryKey rk = RegistryKey.OpenBaseKey(hKey, hKeyView);
                rk = rk.OpenSubKey(sRegPath, false);

                if (rk != null)
                {
                    return rk.GetValue(sValueName, null);
                }
            }
            catch (Exception) { }

            return null;
        }
    }
}
