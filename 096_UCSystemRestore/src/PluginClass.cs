/*
 * Implements the host plugin contract for the restore-point component, keeping everything the host
 * hands over in DataCenter statics. The name, language and view calls all read
 * DataCenter.PlatformInfo, so Transfer_StructData needs to run before them. Until then DisplayLCID
 * and UI_Platform are 0, which means the default English names and no view from MapToContent.
 * DisplayLCID selects the language of names, descriptions and language dictionaries, and
 * UI_Platform selects one of four styles. MainEntry and Release both strip this component's
 * dictionaries from the application resources.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace UC_System_Restore
{
    public class PluginClass : IPlugin_UI
    {
        /// <summary>
        /// Every C_Client.SendData call in CreateSystemRestore uses this ID as its target, so a
        /// create request sent before this call targets ID 0.
        /// </summary>
        public void ComponentID(int ID)
        {
            DataCenter.ComponentID = ID;
        }

        /// <summary>
        /// Returns the fixed component name, which, unlike DisplayName, is not localized.
        /// </summary>
        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }

        /// <summary>
        /// Returns the shared array itself, so a caller that edits it changes
        /// DataCenter.FeatureName.
        /// </summary>
        public string[] FeatureName()
        {
            return DataCenter.FeatureName;
        }

        /// <summary>
        /// Rebuilds DataCenter.DisplayName from DisplayLCID on each call and returns that array.
        /// IDs 1028, 1031, 1040, 1042, 1045, 1055 and 2052 get a translated name. IDs 1036, 1041,
        /// 1043, 1049, 2070 and 3082 get the English text from their own case. Every other ID,
        /// including 1033 and the 0 held before Transfer_StructData, falls to default.
        /// </summary>
        public string[] DisplayName()
        {
            // Example: DisplayLCID 1045 returns a one-element array holding the Polish name.
            switch (DataCenter.PlatformInfo.DisplayLCID)
            {
                case 1028u:
                    DataCenter.DisplayName = new string[]
                    {
                        "系統還原"
                    };
                    break;
                case 1031u:
                    DataCenter.DisplayName = new string[]
                    {
                        "Systemwiederherstellung"
                    };
                    break;
                case 1036u:
                    DataCenter.DisplayName = new string[]
                    {
                        "System Restore"
                    };
                    break;
                case 1040u:
                    DataCenter.DisplayName = new string[]
                    {
                        "Ripristino sistema"
                    };
                    break;
                case 1041u:
                    DataCenter.DisplayName = new string[]
                    {
                        "System Restore"
                    };
                    break;
                case 1042u:
                    DataCenter.DisplayName = new string[]
                    {
                        "시스템 복원"
                    };
                    break;
                case 1043u:
                    DataCenter.DisplayName = new string[]
                    {
                        "System Restore"
                    };
                    break;
                case 1045u:
                    DataCenter.DisplayName = new string[]
                    {
                        "Przywracanie systemu"
                    };
                    break;
                case 1049u:
                    DataCenter.DisplayName = new string[]
                    {
                        "System Restore"
                    };
                    break;
                case 1055u:
                    DataCenter.DisplayName = new string[]
                    {
                        "Sistem Geri Yükleme"
                    };
                    break;
                case 2052u:
                    DataCenter.DisplayName = new string[]
                    {
                        "系统还原点"
                    };
                    break;
                case 2070u:
                    DataCenter.DisplayName = new string[]
                    {
                        "System Restore"
                    };
                    break;
                case 3082u:
                    DataCenter.DisplayName = new string[]
                    {
                        "System Restore"
                    };
                    break;
                default:
                    DataCenter.DisplayName = new string[]
                    {
                        "System Restore"
                    };
                    break;
            }
            return DataCenter.DisplayName;
        }

        /// <summary>
        /// Only resource clean-up happens here; a failure is ignored, and the constant 4006 is
        /// returned either way.
        /// </summary>
        public int MainEntry()
        {
            try
            {
                this.RemoveResources();
            }
            catch
            {
            }
            return 4006;
        }

        /// <summary>
        /// The view is created only once. Later calls just restyle it. A UI_Platform value outside
        /// 1, 2, 5, 6, 7 and 8 leaves a first-time view null, and then nothing is added.
        /// </summary>
        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            bool flag = DataCenter._systemRestore == null;
            if (flag)
            {
                // UI_Platform 1 or 6 maps to style 0, 2 or 5 to style 1, 8 to style 2 and 7 to
                // style 3. The index is stored in DataCenter.isUIStyle before the view is built,
                // and CreateSystemRestore reads that static in its constructor, so any such child
                // built with the view sees the new value.
                bool flag2 = DataCenter.PlatformInfo.UI_Platform == 1u || DataCenter.PlatformInfo.UI_Platform == 6u;
                if (flag2)
                {
                    DataCenter.isUIStyle = 0;
                    DataCenter._systemRestore = new UC_SystemRestore(0);
                }
                else
                {
                    bool flag3 = DataCenter.PlatformInfo.UI_Platform == 2u || DataCenter.PlatformInfo.UI_Platform == 5u;
                    if (flag3)
                    {
                        DataCenter.isUIStyle = 1;
                        DataCenter._systemRestore = new UC_SystemRestore(1);
                    }
                    else
                    {
                        bool flag4 = DataCenter.PlatformInfo.UI_Platform == 8u;
                        if (flag4)
                        {
                            DataCenter.isUIStyle = 2;
                            DataCenter._systemRestore = new UC_SystemRestore(2);
                        }
                        else
                        {
                            bool flag5 = DataCenter.PlatformInfo.UI_Platform == 7u;
                            if (flag5)
                            {
                                DataCenter.isUIStyle = 3;
                                DataCenter._systemRestore = new UC_SystemRestore(3);
                            }
                        }
                    }
                }
            }
            else
            {
                // Uses the same platform mapping; DataCenter.isUIStyle is not updated on this
                // path, so it keeps the first call's index.
                bool flag6 = DataCenter.PlatformInfo.UI_Platform == 1u || DataCenter.PlatformInfo.UI_Platform == 6u;
                if (flag6)
                {
                    this.DynamicChangeUIStyle(0);
                }
                else
                {
                    bool flag7 = DataCenter.PlatformInfo.UI_Platform == 2u || DataCenter.PlatformInfo.UI_Platform == 5u;
                    if (flag7)
                    {
                        this.DynamicChangeUIStyle(1);
                    }
                    else
                    {
                        bool flag8 = DataCenter.PlatformInfo.UI_Platform == 8u;
                        if (flag8)
                        {
                            this.DynamicChangeUIStyle(2);
                        }
                        else
                        {
                            bool flag9 = DataCenter.PlatformInfo.UI_Platform == 7u;
                            if (flag9)
                            {
                                this.DynamicChangeUIStyle(3);
                            }
                        }
                    }
                }
            }
            // WPF lets an element have only one visual parent, so the view is detached from its
            // previous panel first; adding it while it is still parented would throw. If the old
            // parent is Grid_Content itself, the view is simply removed and added back.
            Panel aOldParent = DataCenter._systemRestore?.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(DataCenter._systemRestore);

            if (DataCenter._systemRestore != null)
            {
                Grid_Content.Children.Add(DataCenter._systemRestore);
            }
        }

        /// <summary>
        /// Pushes one style index to the main view and then its five child views, in that order. An
        /// exception, for example from a null child, is written to the console and stops the
        /// remaining children, which keep their old style.
        /// </summary>
        private void DynamicChangeUIStyle(int iStyle)
        {
            try
            {
                DataCenter._systemRestore.ChangeToSelectedLayout(iStyle);
                DataCenter._systemRestore.uc_CreateSRP.ChangeToSelectedLayout(iStyle);
                DataCenter._systemRestore.uc_Creating.ChangeToSelectedLayout(iStyle);
                DataCenter._systemRestore.uc_SRP_Restore.ChangeToSelectedLayout(iStyle);
                DataCenter._systemRestore.uc_SRP_Delete.ChangeToSelectedLayout(iStyle);
                DataCenter._systemRestore.uc_Success.ChangeToSelectedLayout(iStyle);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same clean-up that MainEntry runs, but here an exception reaches the host.
        /// </summary>
        public void Release()
        {
            this.RemoveResources();
        }

        /// <summary>
        /// Removes from the application-wide resources every merged dictionary whose source lies
        /// under this component's pack URI prefix. Matches are gathered first and removed
        /// afterwards, because changing MergedDictionaries while enumerating it would throw.
        /// Dictionaries with no Source are skipped.
        /// </summary>
        private void RemoveResources()
        {
            List<ResourceDictionary> list = new List<ResourceDictionary>();
            foreach (ResourceDictionary mergedDictionary in Application.Current.Resources.MergedDictionaries)
            {
                if (mergedDictionary.Source != null)
                {
                    // The comparison is ordinal and case-sensitive, so a URI written with a
                    // different case, such as a lowercase component segment, is not removed.
                    bool flag = Convert.ToString(mergedDictionary.Source).Contains("pack://application:,,,/UC_NB_System Restore;Component/");
                    if (flag)
                    {
                        list.Add(mergedDictionary);
                    }
                }
            }
            for (int i = 0; i < list.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(list[i]);
            }
        }

        /// <summary>
        /// Struct assignment copies the values, so later changes on the host side arrive only
        /// through another call here.
        /// </summary>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
        }

        /// <summary>
        /// Returns an empty array in every case, and a null SourceData is ignored. Only the
        /// language-change signature triggers work: the display name is refreshed, and the main
        /// view and four child views reload their language dictionaries for DisplayLCID.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            byte[] result = new byte[0];
            if (SourceData != null)
            {
                // CompareBytes returning 0 over the first 8 bytes counts as a match. The language
                // is read from DataCenter.PlatformInfo, not from the command, so the host must
                // have sent updated platform info first.
                bool flag = C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0;
                if (flag)
                {
                    int displayLCID = (int)DataCenter.PlatformInfo.DisplayLCID;
                    // Called only to refresh DataCenter.DisplayName; the returned array is not
                    // needed here.
                    this.DisplayName();
                    try
                    {
                        bool flag2 = DataCenter._systemRestore != null;
                        if (flag2)
                        {
                            // An exception from one view is written to the console and skips the
                            // views after it.
                            DataCenter._systemRestore.ChangeToSystemLanguage(displayLCID);
                            DataCenter._systemRestore.uc_CreateSRP.ChangeToSystemLanguage(displayLCID);
                            DataCenter._systemRestore.uc_Creating.ChangeToSystemLanguage(displayLCID);
                            DataCenter._systemRestore.uc_SRP_Restore.ChangeToSystemLanguage(displayLCID);
                            DataCenter._systemRestore.uc_SRP_Delete.ChangeToSystemLanguage(displayLCID);
                            return result;
                        }
                        return result;
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message.ToString());
                        return result;
                    }
                }
                C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8);
            }
            return result;
        }

        /// <summary>
        /// Keeps the host's handler in DataCenter.Transfer_ToUI, replacing any earlier one.
        /// </summary>
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        /// <summary>
        /// Same pattern for DataCenter.EventHandler_Command; a later call replaces the handler.
        /// </summary>
        public void Execute_Command(EventHandler FeedBackHandler)
        {
            DataCenter.EventHandler_Command = FeedBackHandler;
        }

        /// <summary>
        /// Answers only the utility title and description keys; any other name, including null,
        /// returns a single space. The text is chosen by DisplayLCID, and unlisted IDs get the
        /// English strings. Example: the description key with DisplayLCID 1040 returns the Italian
        /// description, while the title key with 1041 returns the English title.
        /// </summary>
        public string Transfer_MultiLang(string ResourceName)
        {
            string result = " ";
            bool flag = ResourceName == "T_System Restore_Utility_Title" || ResourceName == "T_System Restore_Utility_Desc";
            if (flag)
            {
                // The 1028 and 1031 cases test the two keys with separate ifs, while the rest use
                // else-if; the outcome is the same, since a name equals at most one key.
                switch ((int)DataCenter.PlatformInfo.DisplayLCID)
                {
                    case 1028:
                        bool flag2 = ResourceName == "T_System Restore_Utility_Title";
                        if (flag2)
                        {
                            result = "系統還原";
                        }
                        bool flag3 = ResourceName == "T_System Restore_Utility_Desc";
                        if (flag3)
                        {
                            result = "幫助您管理系統還原點。";
                        }
                        break;
                    case 1031:
                        bool flag4 = ResourceName == "T_System Restore_Utility_Title";
                        if (flag4)
                        {
                            result = "Systemwiederherstellung";
                        }
                        bool flag5 = ResourceName == "T_System Restore_Utility_Desc";
                        if (flag5)
                        {
                            result = "Hilfe bei der Verwaltung von Systemwiederherstellungspunkten.";
                        }
                        break;
                    // 1033 has its own case with the same strings as default.
                    case 1033:
                        if (ResourceName == "T_System Restore_Utility_Title")
                        {
                            result = "System Restore";
                        }
                        else if (ResourceName == "T_System Restore_Utility_Desc")
                        {
                            result = "Help you manage system restore points.";
                        }
                        break;
                    case 1036:
                        if (ResourceName == "T_System Restore_Utility_Title")
                        {
                            result = "System Restore";
                        }
                        else if (ResourceName == "T_System Restore_Utility_Desc")
                        {
                            result = "Gérez facilement les points de restauration du système";
                        }
                        break;
                    case 1040:
                        if (ResourceName == "T_System Restore_Utility_Title")
                        {
                            result = "Ripristino sistema";
                        }
                        else if (ResourceName == "T_System Restore_Utility_Desc")
                        {
                            result = "Aiuta a gestire i punti di ripristino del sistema";
                        }
                        break;
                    case 1041:
                        if (ResourceName == "T_System Restore_Utility_Title")
                        {
                            result = "System Restore";
                        }
                        else if (ResourceName == "T_System Restore_Utility_Desc")
                        {
                            result = "システムの復元ポイントを管理することができます";
                        }
                        break;
                    case 1042:
                        if (ResourceName == "T_System Restore_Utility_Title")
                        {
                            result = "시스템 복원";
                        }
                        else if (ResourceName == "T_System Restore_Utility_Desc")
                        {
                            result = "시스템 복원 지점을 관리하는 데 도움이 됩니다.";
                        }
                        break;
                    case 1043:
                        if (ResourceName == "T_System Restore_Utility_Title")
                        {
                            result = "System Restore";
                        }
                        else if (ResourceName == "T_System Restore_Utility_Desc")
                        {
                            result = "Helpt u bij het beheren van systeemherstelpunten.";
                        }
                        break;
                    case 1045:
                        if (ResourceName == "T_System Restore_Utility_Title")
                        {
                            result = "Przywracanie systemu";
                        }
                        else if (ResourceName == "T_System Restore_Utility_Desc")
                        {
                            result = "Pomaga w zarządzaniu punktami przywracania systemu.";
                        }
                        break;
                    case 1049:
                        if (ResourceName == "T_System Restore_Utility_Title")
                        {
                            result = "System Restore";
                        }
                        else if (ResourceName == "T_System Restore_Utility_Desc")
                        {
                            result = "Поможет вам управлять точками восстановления системы.";
                        }
                        break;
                    case 1055:
                        if (ResourceName == "T_System Restore_Utility_Title")
                        {
                            result = "Sistem Geri Yükleme";
                        }
                        else if (ResourceName == "T_System Restore_Utility_Desc")
                        {
                            result = "Sistem geri yükleme noktalarını yönetin.";
                        }
                        break;
                    case 2052:
                        if (ResourceName == "T_System Restore_Utility_Title")
                        {
                            result = "系统还原点";
                        }
                        else if (ResourceName == "T_System Restore_Utility_Desc")
                        {
                            result = "帮助您管理系统还原点。";
                        }
                        break;
                    case 2070:
                        if (ResourceName == "T_System Restore_Utility_Title")
                        {
                            result = "System Restore";
                        }
                        else if (ResourceName == "T_System Restore_Utility_Desc")
                        {
                            result = "Ajuda a gerir os pontos de restauração do sistema.";
                        }
                        break;
                    case 3082:
                        if (ResourceName == "T_System Restore_Utility_Title")
                        {
                            result = "System Restore";
                        }
                        else if (ResourceName == "T_System Restore_Utility_Desc")
                        {
                            result = "Ayuda a gestionar los puntos de restauración del sistema.";
                        }
                        break;
                    // Any other ID, including the 0 held before platform info arrives, falls back
                    // to the English pair.
                    default:
                        if (ResourceName == "T_System Restore_Utility_Title")
                        {
                            result = "System Restore";
                        }
                        else if (ResourceName == "T_System Restore_Utility_Desc")
                        {
                            result = "Help you manage system restore points.";
                        }
                        break;
                }
            }
            return result;
        }
    }
}
