/*
 * A UI plug-in that hosts one shared OLED page control and decides whether the page is shown. It
 * matches the device IDs of connected monitors against a JSON support list. MainEntry, the delayed
 * display-change handler and the CMD_Show_OLED_Module command each run the same match, then send a
 * show (0x01) or hide (0x02) byte to MainUI through ShowModuleControl. Shared state lives in
 * DataCenter: platform info, command headers, the feedback handler and the page control, which
 * MapToContent creates once and reparents. MainEntry needs DataCenter.PlatformInfo and the
 * Transfer_ToUI handler set beforehand. Transfer_Command routes commands with an 8-byte header to
 * a language change or a page refresh.
 */
extern alias UC_NB_OLED_Care;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Management;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Xml.XPath;
using System.IO;
using System.Xml.Linq;
using NB_Support;
using CS_CommonAPI;
using System.Diagnostics;
using Microsoft.Win32;
namespace UC_OLED_Care
{
    /// <summary>
    /// IPlugin_UI 插件功能接口
    /// </summary>
    public class PluginClass : IPlugin_UI
    {
        public void ComponentID(int ID)
        {
            DataCenter.ComponentID = ID;
        }

        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }
        public string[] FeatureName()
        {
            return DataCenter.FeatureName;
        }
        /// <summary>
        /// Picks the plug-in title for the current DisplayLCID, stores it in DataCenter.DisplayName
        /// and returns it as a one-element array. Unlisted LCIDs get the default English title.
        /// Transfer_Command calls this again after a language change, so the stored name follows
        /// the new language.
        /// </summary>
        public string[] DisplayName()
        {

            string str_DisplayName = "";
            switch (DataCenter.PlatformInfo.DisplayLCID)
            {
                case 0x0404: // zh-TW
                    str_DisplayName = "PELRAVEL OLED Care";
                    break;

                case 0x0804: // zh-CN
                    str_DisplayName = "PELRAVEL OLED 保护";
                    break;

                case 0x040C: // fr-FR
                    str_DisplayName = "PELRAVEL OLED Care";
                    break;

                case 0x0407: // de-DE
                    str_DisplayName = "PELRAVEL OLED Care";
                    break;

                case 0x040A: // es-ES
                    str_DisplayName = "PELRAVEL OLED Care";
                    break;

                case 0x0410: // it-IT
                    str_DisplayName = "Cura di PELRAVEL OLED";
                    break;

                case 0x0411: // ja-JP
                    str_DisplayName = "PELRAVEL OLED ケア";
                    break;

                case 0x0412: // ko-KR
                    str_DisplayName = "PELRAVEL OLED 보호";
                    break;

                case 0x0413: // nl-NL
                    str_DisplayName = "PELRAVEL OLED Care";
                    break;

                case 0x0415: // pl-PL
                    str_DisplayName = "PELRAVEL OLED Care";
                    break;

                case 0x0416: // pt-BR
                    str_DisplayName = "PELRAVEL OLED Care";
                    break;

                case 0x0419: // ru-RU
                    str_DisplayName = "PELRAVEL OLED Care";
                    break;

                case 0x041F: // tr-TR
                    str_DisplayName = "PELRAVEL OLED Bakımı";
                    break;

                case 0x0C0A: // es-ES
                    str_DisplayName = "PELRAVEL OLED Care";
                    break;

                default:
                    str_DisplayName = "PELRAVEL OLED Care";
                    break;
            }

            DataCenter.DisplayName = new string[] { str_DisplayName };

            return DataCenter.DisplayName;
        }
        /// <summary>
        /// Set by MainEntry and by the CMD_Show_OLED_Module command. The display-change handler
        /// reads this cached copy and does not reload the file.
        /// </summary>
        public SupportModels supportModels { get; set; }
        /// <summary>
        /// Returns 0 only when the component's registry Version is empty. Every other path returns
        /// 3011, including the early laptop exit and the exception path.
        /// </summary>
        public int MainEntry()
        {
            Helpers.Log("MainEntry() start");

            // Clears this assembly's merged resource dictionaries from the application before
            // visibility is decided.
            RemoveResources();

            try
            {
                string str_version = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\OLED Care\", "Version");
                if (string.IsNullOrEmpty(str_version))
                {
                    // With no version, visibility is left as it was and display changes are not
                    // subscribed to.
                    return 0;
                }

                if ((DataCenter.PlatformInfo.PlatformType == Enum_Platform.Laptop) && !string.IsNullOrEmpty(str_version))
                {
                    Version ver = new Version(str_version);
                    Version ver_compare = new Version("1.0.2301.1201");
                    // On laptops, an installed version at or below 1.0.2301.1201 shows the page
                    // without using the support list. For example, 1.0.2212.1 compares lower and
                    // returns here, while 1.0.2301.1202 goes on to the matching.
                    if (ver <= ver_compare)
                    {
                        ShowModuleControl(new byte[] { 0x01 });
                        return 3011;
                    }
                }

                supportModels = LoadSupportList();
                string str_MonitorHardwareId_log = string.Empty;
                bool IsMatchOLED = false;
                // If the data file was missing or unreadable, oledDatas is null, IsMatchOLED stays
                // false and the page is hidden.
                if (supportModels.oledDatas != null)
                {
                    int monitorTotal = DataCenter.PlatformInfo.MonitorInfo.Count;
                    for (int i = 0; i < monitorTotal; i++)
                    {
                        string str_MonitorHardwareId = DataCenter.PlatformInfo.MonitorInfo[i].DeviceID;
                        if (!string.IsNullOrEmpty(str_MonitorHardwareId))
                        {
                            // A match means some listed DeviceID contains the monitor's ID as a
                            // substring. A monitor with an empty ID keeps the previous result.
                            IsMatchOLED = supportModels.oledDatas.Any(x => x.DeviceID.Contains(str_MonitorHardwareId));
                        }

                        // The log collects every ID checked up to the match. With monitors A and B
                        // and no match, it reads "A,B".
                        if (string.IsNullOrEmpty(str_MonitorHardwareId_log))
                        {
                            str_MonitorHardwareId_log = str_MonitorHardwareId;
                        }
                        else
                        {
                            str_MonitorHardwareId_log = str_MonitorHardwareId_log + "," + str_MonitorHardwareId;
                        }

                        if (IsMatchOLED)
                        {
                            // Stops at the first matching monitor, so one supported panel among
                            // several monitors is enough to show the page.
                            break;
                        }
                    }
                }
                if (IsMatchOLED)
                {
                    ShowModuleControl(new byte[] { 0x01 });
                }
                else
                {
                    ShowModuleControl(new byte[] { 0x02 });
                    Helpers.Log("MainEntry : Module not show , Monitor Device ID = " + str_MonitorHardwareId_log);
                }

                // Subscribed only after supportModels has been assigned above, which the handler
                // depends on. An exception earlier in this block skips the subscription.
                SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged_OLED_Care);
            }
            catch (Exception ex)
            {
                Helpers.Log("MainEntry() Exception : " + ex.ToString());
                // Any exception hides the page.
                ShowModuleControl(new byte[] { 0x02 });
            }

            Helpers.Log("MainEntry() finished");
            return 3011;
        }

        /// <summary>
        /// Runs the monitor match again after a display change, on a thread-pool thread, using the
        /// cached support list. The event call returns to the caller at once.
        /// </summary>
        private async void SystemEvents_DisplaySettingsChanged_OLED_Care(object sender, EventArgs e)
        {
            await Task.Run(() =>
            {
                // The condition is never true, so SpinUntil simply waits the full 5000 ms before
                // the monitor list is read.
                System.Threading.SpinWait.SpinUntil(() => { return false; }, 5000);

                int monitorTotal = DataCenter.PlatformInfo.MonitorInfo.Count;
                bool IsMatchOLED = false;
                string str_MonitorHardwareId_log = string.Empty;
                if (supportModels.oledDatas != null)
                {
                    for (int i = 0; i < monitorTotal; i++)
                    {
                        string str_MonitorHardwareId = DataCenter.PlatformInfo.MonitorInfo[i].DeviceID;
                        if (string.IsNullOrEmpty(str_MonitorHardwareId_log))
                        {
                            str_MonitorHardwareId_log = str_MonitorHardwareId;
                        }
                        else
                        {
                            str_MonitorHardwareId_log = str_MonitorHardwareId_log + "," + str_MonitorHardwareId;
                        }

                        if (!string.IsNullOrEmpty(str_MonitorHardwareId))
                        {
                            IsMatchOLED = supportModels.oledDatas.Any(x => x.DeviceID.Contains(str_MonitorHardwareId));
                        }

                        if (IsMatchOLED)
                        {
                            break;
                        }
                    }
                }
                if (IsMatchOLED)
                {
                    ShowModuleControl(new byte[] { 0x01 });

                    // Refreshes the page only if MapToContent has already created it.
                    if (DataCenter._oledGuard != null)
                        DataCenter._oledGuard.eventUpdateUI();
                }
                else
                {
                    ShowModuleControl(new byte[] { 0x02 });
                    Helpers.Log("DisplaySettingsChanged : Module not show , Monitor Device ID = " + str_MonitorHardwareId_log);
                }
            });
        }

        /// <summary>
        /// Creates the page control once and moves it into the host's grid. A WPF element can have
        /// only one logical parent, so it is first removed from any earlier Panel parent.
        /// </summary>
        public void MapToContent(string DisplayName, Grid Grid_Content)
        {

            if (DataCenter._oledGuard == null)
                DataCenter._oledGuard = new UC_NB_OledGuard(Compatibility: true);

            Panel aOldParent = DataCenter._oledGuard.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(DataCenter._oledGuard);

            Grid_Content.Children.Add(DataCenter._oledGuard);
            return;
        }
        /// <summary>
        /// Removes this assembly's resources, then tells MainUI that the component closed by
        /// placing the payload 0x01 after the CMD_CloseDevice header.
        /// </summary>
        public void Release()
        {
            RemoveResources();

            // 隱藏完，要丟命令告知主程式，該元件已關閉，之後須回歸等待狀態
            byte[] CMD_data = new byte[] { 0x01 };
            // Resizing keeps the first 8 bytes, the command header, and makes the array header
            // plus payload: 9 bytes here. The shared array keeps this payload afterwards.
            Array.Resize<byte>(ref DataCenter.CMD_CloseDevice, 8 + CMD_data.Length);
            Array.Copy(CMD_data, 0, DataCenter.CMD_CloseDevice, 8, CMD_data.Length);
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_CloseDevice);

        }
        /// <summary>
        /// Matches dictionaries whose pack URI points at this assembly's component resources.
        /// </summary>
        private static void RemoveResources()
        {
            System.Collections.Generic.List<System.Windows.ResourceDictionary> _RemoveList = new System.Collections.Generic.List<System.Windows.ResourceDictionary>();
            foreach (System.Windows.ResourceDictionary d in Application.Current.Resources.MergedDictionaries)
            {
                if (d.Source != null && d.Source.ToString().Contains(@"pack://application:,,,/UC_OLED Care;Component/"))
                {
                    _RemoveList.Add(d);
                }
            }

            // Removal happens after the loop, because changing MergedDictionaries while it is
            // being enumerated would throw.
            for (int x = 0; x < _RemoveList.Count; x++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(_RemoveList[x]);
            }
        }

        /// <summary>
        /// Replaces the platform info that matching, DisplayName and the language lookups read, and
        /// restyles the page if it exists.
        /// </summary>
        public void Transfer_StructData(CS_CommonAPI.Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;

            if (DataCenter._oledGuard != null)
                DataCenter._oledGuard.eventUpdateStyle();
        }
        /// <summary>
        /// Dispatches on the first 8 bytes of SourceData, compared with the DataCenter command
        /// headers; the bytes after the header are the payload. Null input does nothing, and the
        /// method returns null in every case.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            byte[] ReBack = new byte[] { };

            if (SourceData != null)
            {
                // A command whose header matches CMD_SendUWP_Version falls through without any
                // action.
                if (CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) != 0)
                {

                    if (CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                    {
                        Helpers.Log("Process command CMD_Change_UIStyle_Language start");
                        // The payload must hold at least 4 bytes. BitConverter reads them in
                        // machine byte order, so on little-endian hardware the bytes 04 04 00 00
                        // give 0x0404.
                        byte[] _data_lcid = new byte[SourceData.Length - 8];
                        Array.Copy(SourceData, 8, _data_lcid, 0, _data_lcid.Length);

                        DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(_data_lcid, 0);
                        // Recomputes the stored display name for the new LCID before the page's
                        // resources are switched.
                        DisplayName();

                        try
                        {
                            // Any localization exception is swallowed, so the finish line is still
                            // logged.
                            NB_Support.Localization.ChangeToSelectedLanguage(DataCenter._oledGuard, DataCenter.PlatformInfo.DisplayLCID);
                        }
                        catch { }
                        Helpers.Log("Process command CMD_Change_UIStyle_Language finished");
                    }
                    else if (CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_USB_CreationEvent, 0, 8) == 0)
                    {
                        // Wait for CS_Driver
                        try
                        {
                            // The payload is decoded as UTF-8 and must equal this fixed hardware
                            // ID exactly. On a match, the 1.5 s wait comes before the page
                            // refresh.
                            if (Encoding.UTF8.GetString(SourceData, 8, SourceData.Length - 8) == @"VID_1462&PID_3FA4")
                            {
                                System.Threading.SpinWait.SpinUntil(() => { return false; }, 1500);
                                if (DataCenter._oledGuard != null)
                                    DataCenter._oledGuard.eventUpdateUI();
                            }
                        }
                        catch { }
                    }
                    else if (CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_USB_DeletionEvent, 0, 8) == 0)
                    {
                        try
                        {
                            // Removal of the same device refreshes the page at once, with no wait.
                            if (Encoding.UTF8.GetString(SourceData, 8, SourceData.Length - 8) == @"VID_1462&PID_3FA4")
                            {
                                if (DataCenter._oledGuard != null)
                                    DataCenter._oledGuard.eventUpdateUI();
                            }
                        }
                        catch { }
                    }
                    else if (CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_USB_DeviceChange, 0, 8) == 0)
                    {
                        try
                        {
                            // Refreshes once for each HID entry whose hardware ID contains the
                            // device ID, so several matching entries cause several refreshes.
                            foreach (Struct_DriverInfo drv in DataCenter.PlatformInfo.HIDInfo)
                            {
                                if (drv.HardwareID.Contains(@"VID_1462&PID_3FA4"))
                                {
                                    Helpers.Log("CMD_USB_DeviceChange HIDInfo is match");

                                    if (DataCenter._oledGuard != null)
                                        DataCenter._oledGuard.eventUpdateUI();
                                }
                            }
                        }
                        catch { }
                    }
                    else if (CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_Show_OLED_Module, 0, 8) == 0)
                    {
                        try
                        {
                            // Unlike the display-change handler, this rereads the data file, so an
                            // updated list takes effect here.
                            supportModels = LoadSupportList();
                            bool IsMatchOLED = false;
                            string str_MonitorHardwareId_log = string.Empty;
                            if (supportModels.oledDatas != null)
                            {
                                int monitorTotal = DataCenter.PlatformInfo.MonitorInfo.Count;
                                for (int i = 0; i < monitorTotal; i++)
                                {
                                    string str_MonitorHardwareId = DataCenter.PlatformInfo.MonitorInfo[i].DeviceID;
                                    if (!string.IsNullOrEmpty(str_MonitorHardwareId))
                                    {
                                        IsMatchOLED = supportModels.oledDatas.Any(x => x.DeviceID.Contains(str_MonitorHardwareId));
                                    }

                                    if (string.IsNullOrEmpty(str_MonitorHardwareId_log))
                                    {
                                        str_MonitorHardwareId_log = str_MonitorHardwareId;
                                    }
                                    else
                                    {
                                        str_MonitorHardwareId_log = str_MonitorHardwareId_log + "," + str_MonitorHardwareId;
                                    }

                                    if (IsMatchOLED)
                                    {
                                        break;
                                    }
                                }
                            }
                            // The page is refreshed before MainUI is told to show it.
                            if (IsMatchOLED)
                            {
                                if (DataCenter._oledGuard != null)
                                    DataCenter._oledGuard.eventUpdateUI();
                                
                                ShowModuleControl(new byte[] { 0x01 });
                            }
                            else
                            {
                                ShowModuleControl(new byte[] { 0x02 });
                                Helpers.Log("CMD_Show_OLED_Module : Module not show , Monitor Device ID = " + str_MonitorHardwareId_log);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Errors in this branch appear in a message box rather than in the
                            // log.
                            MessageBox.Show(ex.ToString());
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Stores the host callback that ShowModuleControl and Release send through. It must be set
        /// before MainEntry runs.
        /// </summary>
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToUI = FeedBackHandler;
            // The page's AnimationControlClass (053's) sends through 053's DataCenter: hand it the same handler.
            new UC_NB_OLED_Care::UC_Dynamic.PluginClass().Transfer_ToUI(FeedBackHandler);
        }

        public void Execute_Command(EventHandler FeedBackHandler)
        {
            // Keeps the host's command callback in DataCenter for other code to use.
            DataCenter.EventHandler_Command = FeedBackHandler;
        }

        /// <summary>
        /// Looks up a resource string in the page control. The built-in tables below are used only
        /// when the page does not exist or the lookup throws.
        /// </summary>
        public string Transfer_MultiLang(string ResourceName)
        {
            // 傳入資源內項目
            var ReBack = "";

            // 透過控制項直接抓取資源內容
            UC_NB_OledGuard UC = DataCenter._oledGuard;
            bool IsUCNULL = (UC == null) ? true : false;

            try
            {
                if (!IsUCNULL && ResourceName.Equals("T_OLED Care_Utility_Title"))
                {
                    // TryFindResource returns null for a missing key. That null is returned as it
                    // is, because the fallback runs only when IsUCNULL is set.
                    ReBack = (string)UC.TryFindResource("T_OLED Care_Utility_Title");
                }
                else if (!IsUCNULL && ResourceName.Equals("T_OLED Care_Utility_Desc"))
                {
                    if (DataCenter.PlatformInfo.DisplayLCID == 0x0404 || DataCenter.PlatformInfo.DisplayLCID == 0x0804)
                    {
                        ReBack = (string)UC.TryFindResource("T_OLED Care_Utility_Desc");
                    }
                    else if (DataCenter.PlatformInfo.DisplayLCID == 0x041F)
                    {
                        // Turkish uses a different resource key for the description.
                        ReBack = (string)UC.TryFindResource("Str_OLED_Guard_Desc_1");
                    }
                    else
                    {
                        ReBack = (string)UC.TryFindResource("T_OLED Care_Utility_Desc");
                    }
                }
                else if (!IsUCNULL)
                {
                    // Other names are looked up as given. With no page they return an empty
                    // string, because the fallback covers only the title and the description.
                    ReBack = (string)UC.TryFindResource(ResourceName);
                }
            }
            catch (Exception)
            {
                // A failed lookup, such as a non-string resource failing the cast, takes the same
                // fallback as a missing page.
                IsUCNULL = true;
            }

            if (IsUCNULL)
            {
                // Both tables default to English for LCIDs they do not list.
                if (ResourceName == "T_OLED Care_Utility_Title")
                {
                    switch (DataCenter.PlatformInfo.DisplayLCID)
                    {
                        case 0x0404: // zh-TW
                            ReBack = "PELRAVEL OLED Care";
                            break;

                        case 0x0804: // zh-CN
                            ReBack = "PELRAVEL OLED 保护";
                            break;

                        case 0x040C: // fr-FR
                            ReBack = "PELRAVEL OLED Care";
                            break;

                        case 0x0407: // de-DE
                            ReBack = "PELRAVEL OLED Care";
                            break;

                        case 0x040A: // es-ES
                            ReBack = "PELRAVEL OLED Care";
                            break;

                        case 0x0410: // it-IT
                            ReBack = "Cura di PELRAVEL OLED";
                            break;

                        case 0x0411: // ja-JP
                            ReBack = "PELRAVEL OLED ケア";
                            break;

                        case 0x0412: // ko-KR
                            ReBack = "PELRAVEL OLED 보호";
                            break;

                        case 0x0413: // nl-NL
                            ReBack = "PELRAVEL OLED Care";
                            break;

                        case 0x0415: // pl-PL
                            ReBack = "PELRAVEL OLED Care";
                            break;

                        case 0x0416: // pt-BR
                            ReBack = "PELRAVEL OLED Care";
                            break;

                        case 0x0419: // ru-RU
                            ReBack = "PELRAVEL OLED Care";
                            break;

                        case 0x041F: // tr-TR
                            ReBack = "PELRAVEL OLED Bakımı";
                            break;

                        case 0x0C0A: // es-ES
                            ReBack = "PELRAVEL OLED Care";
                            break;

                        default:
                            ReBack = "PELRAVEL OLED Care";
                            break;
                    }
                }
                else if (ResourceName == "T_OLED Care_Utility_Desc")
                {
                    // This table lists 0x0816 rather than 0x0416 and has no 0x040A, so those two
                    // LCIDs get the English default description.
                    switch (DataCenter.PlatformInfo.DisplayLCID)
                    {
                        case 0x0404: // zh-TW
                            ReBack = "PELRAVEL OLED Care 包含一系列的優化設定，進而延長OLED面板的使用壽命。";
                            break;

                        case 0x0804: // zh-CN
                            ReBack = "PELRAVEL OLED 保护包含一组优化设置，这些设置可以保护您的 OLED 显示屏并延长显示屏的使用寿命。";
                            break;

                        case 0x040C: // fr-FR
                            ReBack = "PELRAVEL OLED Care comprend un ensemble de paramètres d'optimisation efficaces pour protéger votre écran OLED et prolonger sa durée de vie.";
                            break;

                        case 0x0407: // de-DE
                            ReBack = "PELRAVEL OLED Care enthält eine Reihe von Optimierungseinstellungen, die nachweislich Ihr OLED Display schützen und die Lebensdauer des Displays verlängern.";
                            break;

                        case 0x0410: // it-IT
                            ReBack = "La cura di PELRAVEL OLED comprende una serie di impostazioni che ottimizzano lo schermo OLED, e che ne garantiscono protezione e maggior durata.";
                            break;

                        case 0x0411: // ja-JP
                            ReBack = "PELRAVEL OLEDケアには、OLEDディスプレイを保護し、ディスプレイの寿命を延長できることが実証されている最適化設定のセットが含まれています。";
                            break;

                        case 0x0412: // ko-KR
                            ReBack = "PELRAVEL OLED 보호에는 OLED 디스플레이를 보호하고 디스플레이 수명을 연장하는 일련의 최적화 설정이 포함되어 있습니다.";
                            break;

                        case 0x0413: // nl-NL
                            ReBack = "PELRAVEL OLED Care includes a set of optimization settings that's proven to protect your OLED display and prolong the display lifetime.";
                            break;

                        case 0x0415: // pl-PL
                            ReBack = "PELRAVEL OLED Care zawiera zestaw ustawień optymalizacyjnych, które udowodniły swoją przydatność w ochronie ekranu OLED i wydłużaniu jego żywotności.";
                            break;

                        case 0x0816: // pt-PT
                            ReBack = "PELRAVEL OLED Care inclui um conjunto de definições de otimização que foi comprovado na proteção do seu ecrã OLED e prolonga a vida útil do mesmo.";
                            break;

                        case 0x0419: // ru-RU
                            ReBack = "Режим PELRAVEL OLED Care включает набор оптимальных настроек, гарантирующих эффективную защиту OLED-дисплея и продление срока его службы.";
                            break;

                        case 0x041F: // tr-TR
                            ReBack = "PELRAVEL OLED Bakımı, OLED ekranınızı korumak ve ekran ömrünü uzatmak için kanıtlanmış bir dizi optimizasyon ayarını içerir.";
                            break;

                        case 0x0C0A: // es-ES
                            ReBack = "PELRAVEL OLED Care incluye un set de ajustes de optimización que ha demostrado proteger su pantalla OLED y prolongar su vida útil.";
                            break;

                        default:
                            ReBack = "PELRAVEL OLED Care includes a set of optimization settings that's proven to protect your OLED display and prolong the display lifetime.";
                            break;
                    }
                }
            }

            return ReBack;
        }

        /// <summary>
        /// Reads OLEDCareData.dat from Path_Data. The path is joined by plain concatenation, so
        /// Path_Data must end with a separator. A missing file, or any read or parse error, returns
        /// a new SupportModels whose lists are null.
        /// </summary>
        private SupportModels LoadSupportList()
        {
            SupportModels _ret = new SupportModels();

            try
            {

                if (File.Exists(DataCenter.PlatformInfo.Path_Data + "OLEDCareData.dat"))
                {
                    string db_DatData = C_File.GetFileContent(DataCenter.PlatformInfo.Path_Data + "OLEDCareData.dat");
                    _ret = EX_JSON.JSONDeSerializer<SupportModels>(db_DatData);
                }

            }
            catch
            {

            }

            return _ret;
        }

        /// <summary>
        /// Sends MainUI the CMD_Show_OLED_Module header followed by cmd. The array is resized in
        /// place, so an earlier payload is overwritten while the header bytes that Transfer_Command
        /// compares stay the same.
        /// </summary>
        public void ShowModuleControl(byte[] cmd)
        {
            // 呼叫主程式顯示元件
            byte[] ModuleControl = cmd; //Display = 0x01, Hidden = 0x02, Show Device File Unavailable = 0x03

            Array.Resize<byte>(ref DataCenter.CMD_Show_OLED_Module, 8 + ModuleControl.Length);
            Array.Copy(ModuleControl, 0, DataCenter.CMD_Show_OLED_Module, 8, ModuleControl.Length);
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_OLED_Module);
        }
    }
}
