/*
 * Implements the host's plugin interface by keeping all state in the static DataCenter and
 * building one shared UC_NB_OledGuard control on demand. The platform record passed to
 * Transfer_StructData is what MapToContent, DisplayName and Transfer_MultiLang later read for
 * UI_Platform and DisplayLCID. MapToContent creates the control once and re-parents it into each
 * grid it is given. Transfer_Command then retunes that same control's theme or language from byte
 * commands. Transfer_MultiLang reads strings from the control's resources and falls back to
 * built-in tables when that lookup throws, while MainEntry and Release both strip matching merged
 * resource dictionaries from the application.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Resources;
using CS_CommonAPI;

namespace UC_Dynamic
{
    /// <summary>
    /// Every member reads or writes static members of DataCenter, so separate instances of this
    /// class share one control, one platform record and one set of handlers.
    /// </summary>
    public class PluginClass : IPlugin_UI
    {
        /// <summary>
        /// Assign ComponentID for this plugin UI
        /// </summary>
        public void ComponentID(int ID)
        {
            // Only records the ID in DataCenter; nothing in this class reads it back.
            DataCenter.ComponentID = ID;
        }
        /// <summary>
        /// Return Component's name
        /// </summary>
        public string ComponentName()
        {
            // Returns whatever DataCenter holds; this class never assigns the name.
            return DataCenter.ComponentName;
        }
        /// <summary>
        /// Return FeatureName begin with current focus item
        /// </summary>
        public string[] FeatureName()
        {
            // Returns the array held in DataCenter; this class never assigns it.
            return DataCenter.FeatureName;
        }
        /// <summary>
        /// Return display name begin with current focus item
        /// </summary>
        public string[] DisplayName()
        {
            // Rebuilds DataCenter.DisplayName from the current DisplayLCID on every call, so the
            // title follows the latest language; Transfer_Command calls this after a language
            // switch for that reason.
            Helpers.Log(string.Format("DisplayName() start. DataCenter.DisplayName = {0} ; DisplayLCID = {1}", DataCenter.DisplayName, DataCenter.PlatformInfo.DisplayLCID));
            // LCIDs without a case get the default title, and so do several listed ones. For
            // example, LCID 1055 yields "PELRAVEL OLED Bakımı". The fallback table in
            // Transfer_MultiLang repeats these strings, so both must be edited together.
            string displayStr = ""; switch (DataCenter.PlatformInfo.DisplayLCID)
            {
                case 1028: displayStr = "PELRAVEL OLED Care"; break;
                case 1031: displayStr = "PELRAVEL OLED Care"; break;
                case 1036: displayStr = "PELRAVEL OLED Care"; break;
                case 1040: displayStr = "Cura di PELRAVEL OLED"; break;
                case 1041: displayStr = "PELRAVEL OLED ケア"; break;
                case 1042: displayStr = "PELRAVEL OLED 보호"; break;
                case 1043: displayStr = "PELRAVEL OLED Care"; break;
                case 1045: displayStr = "PELRAVEL OLED Care"; break;
                case 1049: displayStr = "PELRAVEL OLED Care"; break;
                case 2070: displayStr = "PELRAVEL OLED Care"; break;
                case 1055: displayStr = "PELRAVEL OLED Bakımı"; break;
                case 2052: displayStr = "PELRAVEL OLED 保护"; break;
                case 3082: displayStr = "PELRAVEL OLED Care"; break;
                default: displayStr = "PELRAVEL OLED Care"; break;
            }
            // The array is replaced rather than edited, so a caller still holding the previous
            // array keeps the old title.
            DataCenter.DisplayName = new string[] { displayStr };
            Helpers.Log(string.Format("DisplayName() finished. DataCenter.DisplayName = {0}", DataCenter.DisplayName));
            return DataCenter.DisplayName;
        }
        /// <summary>
        /// Plugin exit code
        /// </summary>
        public int MainEntry()
        {
            Helpers.Log("MainEntry() start");
            RemoveResources();
            Helpers.Log("MainEntry() finished");
            // The fixed value 3011 is returned after the dictionaries are removed; nothing here
            // computes it.
            return 3011;
        }
        /// <summary>
        /// Map contents to platform one by one
        /// </summary>
        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            // The control is built only on the first call; later calls reuse it with its existing
            // theme, even if UI_Platform has changed since.
            if (DataCenter._oledGuard == null)
            {
                // UI_Platform 1 selects the dark layout and 2 the light one, with IsLightTheme set
                // to match; for any other value no control is created and _oledGuard stays null.
                if (DataCenter.PlatformInfo.UI_Platform == 1) { DataCenter.IsLightTheme = false; DataCenter._oledGuard = new UC_NB_OledGuard(false); }
                else if (DataCenter.PlatformInfo.UI_Platform == 2) { DataCenter.IsLightTheme = true; DataCenter._oledGuard = new UC_NB_OledGuard(true); }
            }

            // A WPF element can have only one parent, so the control is detached from its current
            // panel before being added here; adding it while still attached would throw
            // InvalidOperationException. The null-conditional keeps this line from throwing while
            // _oledGuard is null.
            Panel aOldParent = DataCenter._oledGuard?.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(DataCenter._oledGuard);

            Grid_Content.Children.Add(DataCenter._oledGuard);
        }
        /// <summary>
        /// Clear resources
        /// </summary>
        public void Release()
        {
            // Performs the same cleanup as MainEntry; whichever runs second finds no matching
            // dictionaries left.
            RemoveResources();
        }
        private static void RemoveResources()
        {
            Helpers.Log("RemoveResources() start");
            // Matches are gathered first and removed afterwards, because removing from
            // MergedDictionaries while enumerating it would invalidate the enumerator and throw.
            List<ResourceDictionary> removedResources = new List<ResourceDictionary>();
            foreach (var dict in Application.Current.Resources.MergedDictionaries)
            {
                // Dictionaries without a Source, such as ones built in code, are skipped; only
                // those whose URI contains the pack prefix in this condition are removed, and all
                // others stay merged.
                if (dict.Source != null && dict.Source.ToString().Contains("pack://application:,,,/UC_NB_OLED Care;Component/"))
                {
                    removedResources.Add(dict);
                }
            }
            for (int i = 0; i < removedResources.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(removedResources[i]);
            }
            Helpers.Log("RemoveResources() end");
        }
        /// <summary>
        /// Transfer structure data to plugin UI
        /// </summary>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            // The language command later overwrites DisplayLCID inside this stored record.
            DataCenter.PlatformInfo = PlatformInfo;
        }
        /// <summary>
        /// Transfer custom command to plugin UI or other
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            Helpers.Log("Transfer_Command() start");
            // A null command does nothing, and the method returns null for every input, so no
            // command sends data back through the return value.
            if (SourceData != null)
            {
                // This check stands apart from the else-if chain below, so a command matching it
                // is still compared against the style commands afterwards.
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                {
                    Helpers.Log("Process command CMD_SendUWP_Version start");

                    Helpers.Log("Process command CMD_SendUWP_Version Finished");
                }

                // Theme commands restyle the control when one exists and record the choice in
                // IsLightTheme either way.
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Dark) == 0)
                {
                    Helpers.Log("Process command CMD_Change_UIStyle_Dark start");
                    if (DataCenter._oledGuard != null) NB_Support.Layout.ChangeToSelectedLayout(DataCenter._oledGuard, false);
                    DataCenter.IsLightTheme = false;
                    Helpers.Log("Process command CMD_Change_UIStyle_Dark finished");
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Light) == 0)
                {
                    Helpers.Log("Process command CMD_Change_UIStyle_Light start");
                    if (DataCenter._oledGuard != null) NB_Support.Layout.ChangeToSelectedLayout(DataCenter._oledGuard, true);
                    DataCenter.IsLightTheme = true;
                    Helpers.Log("Process command CMD_Change_UIStyle_Light finished");
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    Helpers.Log("Process command CMD_Change_UIStyle_Language start");
                    // The first eight bytes identify the command and the rest carry the LCID.
                    // BitConverter reads a UInt32 from the first four of those bytes in the
                    // machine's byte order and throws if fewer than four follow; for example,
                    // bytes 04 08 00 00 after the header give 2052 on a little-endian machine.
                    byte[] languageLCID = new byte[SourceData.Length - 8];
                    Array.Copy(SourceData, 8, languageLCID, 0, languageLCID.Length);
                    DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(languageLCID, 0);
                    // Called for its side effect of rebuilding DataCenter.DisplayName under the
                    // new LCID; the returned array is dropped.
                    DisplayName();
                    // Any exception while relocalizing is discarded, so the new LCID and title
                    // stay in place and the command still completes.
                    try
                    {
                        NB_Support.Localization.ChangeToSelectedLanguage(DataCenter._oledGuard, DataCenter.PlatformInfo.DisplayLCID);
                    }
                    catch { }

                    Helpers.Log("Process command CMD_Change_UIStyle_Language finished");
                }
            }
            Helpers.Log("Transfer_Command() finished");
            return null;
        }
        /// <summary>
        /// Transfer command handler to powerAgentUI
        /// </summary>
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            // Only stored; nothing in this class invokes it.
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }
        /// <summary>
        /// Exacute operate fucntion
        /// </summary>
        public void Execute_Command(EventHandler FeedBackHandler)
        {
            // Only stored; nothing in this class invokes it.
            DataCenter.EventHandler_Command = FeedBackHandler;
        }
        /// <summary>
        /// Looks the name up in the control's resources; TryFindResource yields null for an unknown
        /// key, so the result can be null rather than empty. The catch tables run only when the
        /// lookup throws, for example while _oledGuard is null or when the resource is not a
        /// string, and they cover just the title and description names; any other name, or a null
        /// ResourceName, then returns the empty string.
        /// </summary>
        public string Transfer_MultiLang(string ResourceName)
        {
            string MultiLang = "";
            try
            {
                if (ResourceName.Equals("T_OLED Care_Utility_Title"))
                {
                    MultiLang = (string)DataCenter._oledGuard.TryFindResource("T_OLED Care_Utility_Title");
                }
                else if (ResourceName.Equals("T_OLED Care_Utility_Desc"))
                {
                    // The description has one exception: for LCID 1055 the text comes from
                    // Str_OLED_Guard_Desc_1, while 2052 and every other LCID use the description
                    // key itself.
                    if (DataCenter.PlatformInfo.DisplayLCID == 2052)
                        MultiLang = (string)DataCenter._oledGuard.TryFindResource("T_OLED Care_Utility_Desc");
                    else if (DataCenter.PlatformInfo.DisplayLCID == 1055)
                        MultiLang = (string)DataCenter._oledGuard.TryFindResource("Str_OLED_Guard_Desc_1");
                    else
                        MultiLang = (string)DataCenter._oledGuard.TryFindResource("T_OLED Care_Utility_Desc");
                }
                else
                {
                    MultiLang = (string)DataCenter._oledGuard.TryFindResource(ResourceName);
                }
            }
            catch (Exception)
            {
                if (ResourceName == "T_OLED Care_Utility_Title")
                {
                    switch (DataCenter.PlatformInfo.DisplayLCID)
                    {
                        case 1028: MultiLang = "PELRAVEL OLED Care"; break;
                        case 1031: MultiLang = "PELRAVEL OLED Care"; break;
                        case 1036: MultiLang = "PELRAVEL OLED Care"; break;
                        case 1040: MultiLang = "Cura di PELRAVEL OLED"; break;
                        case 1041: MultiLang = "PELRAVEL OLED ケア"; break;
                        case 1042: MultiLang = "PELRAVEL OLED 보호"; break;
                        case 1043: MultiLang = "PELRAVEL OLED Care"; break;
                        case 1045: MultiLang = "PELRAVEL OLED Care"; break;
                        case 1049: MultiLang = "PELRAVEL OLED Care"; break;
                        case 2070: MultiLang = "PELRAVEL OLED Care"; break;
                        case 1055: MultiLang = "PELRAVEL OLED Bakımı"; break;
                        case 2052: MultiLang = "PELRAVEL OLED 保护"; break;
                        case 3082: MultiLang = "PELRAVEL OLED Care"; break;
                        default: MultiLang = "PELRAVEL OLED Care"; break;
                    }
                }
                else if (ResourceName == "T_OLED Care_Utility_Desc")
                {
                    // Each listed LCID has its own fallback sentence, except 1043, which shares
                    // the English text used by the default case.
                    switch (DataCenter.PlatformInfo.DisplayLCID)
                    {
                        case 1028: MultiLang = "PELRAVEL OLED Care 包含一系列的優化設定，進而延長OLED面板的使用壽命。"; break;
                        case 1031: MultiLang = "PELRAVEL OLED Care enthält eine Reihe von Optimierungseinstellungen, die nachweislich Ihr OLED Display schützen und die Lebensdauer des Displays verlängern."; break;
                        case 1036: MultiLang = "PELRAVEL OLED Care comprend un ensemble de paramètres d'optimisation efficaces pour protéger votre écran OLED et prolonger sa durée de vie."; break;
                        case 1040: MultiLang = "La cura di PELRAVEL OLED comprende una serie di impostazioni che ottimizzano lo schermo OLED, e che ne garantiscono protezione e maggior durata."; break;
                        case 1041: MultiLang = "PELRAVEL OLEDケアには、OLEDディスプレイを保護し、ディスプレイの寿命を延長できることが実証されている最適化設定のセットが含まれています。"; break;
                        case 1042: MultiLang = "PELRAVEL OLED 보호에는 OLED 디스플레이를 보호하고 디스플레이 수명을 연장하는 일련의 최적화 설정이 포함되어 있습니다."; break;
                        case 1043: MultiLang = "PELRAVEL OLED Care includes a set of optimization settings that's proven to protect your OLED display and prolong the display lifetime."; break;
                        case 1045: MultiLang = "PELRAVEL OLED Care zawiera zestaw ustawień optymalizacyjnych, które udowodniły swoją przydatność w ochronie ekranu OLED i wydłużaniu jego żywotności."; break;
                        case 1049: MultiLang = "Режим PELRAVEL OLED Care включает набор оптимальных настроек, гарантирующих эффективную защиту OLED-дисплея и продление срока его службы."; break;
                        case 2070: MultiLang = "PELRAVEL OLED Care inclui um conjunto de definições de otimização que foi comprovado na proteção do seu ecrã OLED e prolonga a vida útil do mesmo."; break;
                        case 1055: MultiLang = "PELRAVEL OLED Bakımı, OLED ekranınızı korumak ve ekran ömrünü uzatmak için kanıtlanmış bir dizi optimizasyon ayarını içerir."; break;
                        case 2052: MultiLang = "PELRAVEL OLED 保护包含一组优化设置，这些设置可以保护您的 OLED 显示屏并延长显示屏的使用寿命。"; break;
                        case 3082: MultiLang = "PELRAVEL OLED Care incluye un set de ajustes de optimización que ha demostrado proteger su pantalla OLED y prolongar su vida útil."; break;
                        default: MultiLang = "PELRAVEL OLED Care includes a set of optimization settings that's proven to protect your OLED display and prolong the display lifetime."; break;
                    }
                }
            }
            return MultiLang;
        }
    }
}
