/*
 * Implements the host's UI plugin interface. The host hands over platform info and callbacks,
 * calls MainEntry to decide whether the feature applies, then calls MapToContent to place the
 * recovery control into a grid. MainEntry derives a return code from the platform type and from a
 * recovery folder under the Windows directory, and sets the WinRE2 flag from the file version of
 * an executable in that folder. Transfer_Command later routes theme and language commands to the
 * control and to its sub-controls, and DisplayName and Transfer_MultiLang pick strings by LCID.
 * All of these read DataCenter.PlatformInfo, which only Transfer_StructData sets here.
 */
using System;
using System.Collections.Generic;

namespace UC_Dynamic
{
    public class PluginClass : CS_CommonAPI.IPlugin_UI
    {
        /// <summary>
        /// Stored in DataCenter so that Warning's buttons can tag their C_Client.SendData calls
        /// with it.
        /// </summary>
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
        /// Rebuilds DataCenter.DisplayName from the current LCID on every call and returns that
        /// shared array. LCIDs without a case fall to the English default; for example, 1042 yields
        /// the Korean title, and 1033, 1036 or any unlisted value yields the English one.
        /// </summary>
        public string[] DisplayName()
        {
            switch ((int)DataCenter.PlatformInfo.DisplayLCID)
            {
                case 1055:
                    DataCenter.DisplayName = new string[]
                    {
                        "PELRAVEL Kurtarma",
                    };
                    break;
                case 2052:
                    DataCenter.DisplayName = new string[]
                    {
                        "原厂系统恢复",
                    };
                    break;

                case 2070:
                    DataCenter.DisplayName = new string[]
                    {
                        "PELRAVEL Recovery",
                    };
                    break;

                case 3082:
                    DataCenter.DisplayName = new string[]
                    {
                        "PELRAVEL Recovery",
                    };
                    break;

                case 1028:
                    DataCenter.DisplayName = new string[]
                    {
                        "PELRAVEL Recovery",
                    };
                    break;

                case 1031:
                    DataCenter.DisplayName = new string[]
                    {
                        "PELRAVEL-Wiederherstellung",
                    };
                    break;

                case 1033:
                    DataCenter.DisplayName = new string[]
                    {
                        "PELRAVEL Recovery",
                    };
                    break;

                case 1036:
                    DataCenter.DisplayName = new string[]
                    {
                        "PELRAVEL Recovery",
                    };
                    break;

                case 1040:
                    DataCenter.DisplayName = new string[]
                    {
                        "PELRAVEL Recovery",
                    };
                    break;

                case 1041:
                    DataCenter.DisplayName = new string[]
                    {
                        "PELRAVEL Recovery",
                    };
                    break;

                case 1042:
                    DataCenter.DisplayName = new string[]
                    {
                        "PELRAVEL 복구",
                    };
                    break;

                case 1043:
                    DataCenter.DisplayName = new string[]
                    {
                        "PELRAVEL Recovery",
                    };
                    break;

                case 1045:
                    DataCenter.DisplayName = new string[]
                    {
                        "PELRAVEL Recovery",
                    };
                    break;

                case 1049:
                    DataCenter.DisplayName = new string[]
                    {
                        "PELRAVEL Recovery",
                    };
                    break;

                default:
                    DataCenter.DisplayName = new string[]
                    {
                        "PELRAVEL Recovery",
                    };
                    break;
            }

            return DataCenter.DisplayName;
        }

        /// <summary>
        /// Returns the code the host uses to decide whether the feature is offered; a positive
        /// value also enables MapToContent.
        /// </summary>
        public int MainEntry()
        {
            try
            {
                // Stale merged dictionaries from this package are dropped first; any failure here
                // is swallowed so the checks below still run.
                RemoveResources();
            }
            catch { }
            
            // The folder's presence is checked only for the four platform types listed below.
            string path = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + "\\RE_DRIVE\\RECOVERYCD_ISO";
            // On a listed platform with no folder, iReturn keeps its previous value, which is 0 on
            // the first call; on any other platform it is forced to 0.
            if ((DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.S12) || (DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.GS66) || (DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.GS76) || (DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.GP66))
            {
                try
                {
                    if (System.IO.Directory.Exists(path))
                    {
                        DataCenter.iReturn = 4005;
                    }
                }
                catch { }
            }
            else
            {
                DataCenter.iReturn = 0;
            }

            #region Check if in WinRE2
            // The WinRE2 flag is decided independently of iReturn, so it can be true even when the
            // feature is not offered.
            string strPath = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + "\\RE_DRIVE\\RECOVERYCD_ISO\\pelravelRecovery.exe";
            if (System.IO.File.Exists(strPath))
            {
                // If FileVersion is null or unparsable, TryParse fails and leaves recoveryVersion
                // null, which the null check below handles.
                Version.TryParse(System.Diagnostics.FileVersionInfo.GetVersionInfo(strPath).FileVersion, out Version recoveryVersion);
                Version targetVersion = new Version(1, 1000, 2105, 701);
                // Version compares its parts in order. For example, 1.1000.2105.700 is below the
                // target and leaves the flag false, while 1.1000.2106.0 sets it.
                if(recoveryVersion != null && recoveryVersion >= targetVersion)
                {
                    DataCenter.bSupportWinRE2 = true;
                }
            }
            #endregion
            return DataCenter.iReturn;
        }

        /// <summary>
        /// Builds the control lazily and then moves it into the supplied grid, so repeated calls
        /// reuse the same instance and keep its state.
        /// </summary>
        public void MapToContent(string DisplayName, System.Windows.Controls.Grid Grid_Content)
        {
            if (DataCenter.iReturn > 0)
            {
                /* Init UC */
                if (DataCenter._burnRecovery == null)
                {
                    // UI_Platform 0x01 means dark and 0x02 means light. Any other value creates
                    // nothing, so the grid stays empty and later commands are ignored.
                    if (DataCenter.PlatformInfo.UI_Platform == 0x01)
                    {
                        DataCenter._isUIDark = true;
                        DataCenter._burnRecovery = new UC_BurnRecovery(true, DataCenter.bSupportWinRE2, DataCenter.iReturn);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 0x02)
                    {
                        DataCenter._isUIDark = false;
                        DataCenter._burnRecovery = new UC_BurnRecovery(false, DataCenter.bSupportWinRE2, DataCenter.iReturn);
                    }
                }
            }

            if (DataCenter._burnRecovery != null)
            {
                // A WPF element can have only one logical parent, so it is detached from its
                // previous panel before being added to the new grid.
                System.Windows.Controls.Panel aOldParent = DataCenter._burnRecovery.Parent as System.Windows.Controls.Panel;
                if (aOldParent != null)
                    aOldParent.Children.Remove(DataCenter._burnRecovery);

                Grid_Content.Children.Add(DataCenter._burnRecovery);
            }
        }

        /// <summary>
        /// Also unloads this package's merged dictionaries from the application; errors are
        /// ignored.
        /// </summary>
        public void Release()
        {
            try
            {
                RemoveResources();
            }
            catch { }
        }

        /// <summary>
        /// Matches are collected first and removed afterwards, because removing entries while
        /// enumerating MergedDictionaries would invalidate the enumerator.
        /// </summary>
        void RemoveResources()
        {
            List<System.Windows.ResourceDictionary> removePages = new List<System.Windows.ResourceDictionary>();
            //移除已解除安装插件的插件包Page
            foreach (System.Windows.ResourceDictionary resourceDictionary in System.Windows.Application.Current.Resources.MergedDictionaries)
            {
                // Matching is by substring of the pack URI, so every dictionary under this
                // assembly's Component path is removed.
                if ((resourceDictionary.Source != null) && Convert.ToString(resourceDictionary.Source).Contains(@"pack://application:,,,/UC_NB_Burn Recovery;Component/"))
                {
                    removePages.Add(resourceDictionary);
                }
            }
            for (int i = 0; i < removePages.Count; i++)
            {
                System.Windows.Application.Current.Resources.MergedDictionaries.Remove(removePages[i]);
            }
        }

        /// <summary>
        /// Stores the struct that every LCID and platform check in this class reads.
        /// </summary>
        public void Transfer_StructData(CS_CommonAPI.Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
        }
        
        /// <summary>
        /// Compares the incoming bytes against the known commands and treats a zero result from
        /// CompareBytes as a match. A null or unmatched input does nothing, and every path returns
        /// null.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData != null)
            {
                //Change Layout
                if (CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Dark, 0, 8) == 0)
                {
                    try
                    {
                        // A command that arrives before MapToContent has built the control is
                        // ignored.
                        if (DataCenter._burnRecovery != null)
                        {
                            DataCenter._burnRecovery.ChangeToSelectedLayout(true);
                            // The WinRE2 flag decides which sub-controls exist in use, so only
                            // that set receives the theme change.
                            if (DataCenter.bSupportWinRE2)
                            {
                                DataCenter._burnRecovery.fenravikRecoveryWarn.ChangeToSelectedLayout(true);
                            }
                            else
                            {
                                DataCenter._burnRecovery.uc_warning.ChangeToSelectedLayout(true);
                                DataCenter._burnRecovery.uc_success.ChangeToSelectedLayout(true);
                            }
                        }
                    }
                    catch (Exception e) { Console.WriteLine(e.Message.ToString()); }
                }
                else if (CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Light, 0, 8) == 0)
                {
                    try
                    {
                        if (DataCenter._burnRecovery != null)
                        {
                            DataCenter._burnRecovery.ChangeToSelectedLayout(false);
                            if (DataCenter.bSupportWinRE2)
                            {
                                DataCenter._burnRecovery.fenravikRecoveryWarn.ChangeToSelectedLayout(false);
                            }
                            else
                            {
                                DataCenter._burnRecovery.uc_warning.ChangeToSelectedLayout(false);
                                DataCenter._burnRecovery.uc_success.ChangeToSelectedLayout(false);
                            }
                        }
                    }
                    catch (Exception e) { Console.WriteLine(e.Message.ToString()); }
                }
                //Change Language
                else if (CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    // The command carries no LCID of its own; it relies on Transfer_StructData
                    // having already stored the new language in PlatformInfo.
                    int intLCID = (int)DataCenter.PlatformInfo.DisplayLCID;
                    // Called only to refresh DataCenter.DisplayName for the new LCID; its return
                    // value is not needed here.
                    DisplayName();
                    try
                    {
                        if (DataCenter._burnRecovery != null)
                        {
                            DataCenter._burnRecovery.ChangeToSystemLanguage(intLCID);
                            if (DataCenter.bSupportWinRE2)
                            {
                                DataCenter._burnRecovery.fenravikRecoveryWarn.ChangeToSystemLanguage(intLCID);
                            }
                            else
                            {
                                DataCenter._burnRecovery.uc_warning.ChangeToSystemLanguage(intLCID);
                                DataCenter._burnRecovery.uc_success.ChangeToSystemLanguage(intLCID);
                            }
                        }
                    }
                    catch (Exception e) { Console.WriteLine(e.Message.ToString()); }
                }
                //Send UWP Version
                else if (CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                {
                    
                }
            }
            return null;
        }

        /// <summary>
        /// Stores the host callback in DataCenter.
        /// </summary>
        public void Transfer_ToUI(CS_CommonAPI.CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        /// <summary>
        /// Stores the host callback in DataCenter.
        /// </summary>
        public void Execute_Command(EventHandler FeedBackHandler)
        {
            DataCenter.EventHandler_Command = FeedBackHandler;
        }

        /// <summary>
        /// Only the title and description resource names are localized. Any other name returns a
        /// single space.
        /// </summary>
        public string Transfer_MultiLang(string ResourceName)
        {
            string localResource = " ";
            if (ResourceName == "T_Burn Recovery_Utility_Title" || ResourceName == "T_Burn Recovery_Utility_Desc")
            {
                // LCIDs without a case use the English default; for example, 2052 returns the
                // Simplified Chinese title and description.
                switch ((int)DataCenter.PlatformInfo.DisplayLCID)
                {
                    case 1028://繁中
                        if (ResourceName == "T_Burn Recovery_Utility_Title") { localResource = "PELRAVEL Recovery"; }
                        else if (ResourceName == "T_Burn Recovery_Utility_Desc") { localResource = "備份出廠設置或自定義映像，並在需要時進行恢復。"; }
                        break;
                    case 1031://德文
                        if (ResourceName == "T_Burn Recovery_Utility_Title") { localResource = "PELRAVEL-Wiederherstellung"; }
                        else if (ResourceName == "T_Burn Recovery_Utility_Desc") { localResource = "Sichern Sie die Werkseinstellungen oder das benutzerdefinierte Image und stellen Sie sie bei Bedarf wieder her."; }
                        break;
                    case 1033://英文
                        if (ResourceName == "T_Burn Recovery_Utility_Title") { localResource = "PELRAVEL Recovery"; }
                        else if (ResourceName == "T_Burn Recovery_Utility_Desc") { localResource = "Backup factory settings or customized image and recover when needed."; }
                        break;
                    case 1036://法文
                        if (ResourceName == "T_Burn Recovery_Utility_Title") { localResource = "PELRAVEL Recovery"; }
                        else if (ResourceName == "T_Burn Recovery_Utility_Desc") { localResource = "Sauvegarder les paramètres d'usine ou l'image système et les restaurer quand nécessaire."; }
                        break;
                    case 1040://義大利文
                        if (ResourceName == "T_Burn Recovery_Utility_Title") { localResource = "PELRAVEL Recovery"; }
                        else if (ResourceName == "T_Burn Recovery_Utility_Desc") { localResource = "Esegui il backup delle impostazioni di fabbrica o dell'immagine personalizzata e ripristina quando necessario."; }
                        break;
                    case 1041://日文
                        if (ResourceName == "T_Burn Recovery_Utility_Title") { localResource = "PELRAVEL Recovery"; }
                        else if (ResourceName == "T_Burn Recovery_Utility_Desc") { localResource = "工場出荷時の設定またはカスタマイズされたイメージをバックアップの復元します。"; }
                        break;
                    case 1042://韓文
                        if (ResourceName == "T_Burn Recovery_Utility_Title") { localResource = "PELRAVEL 복구"; }
                        else if (ResourceName == "T_Burn Recovery_Utility_Desc") { localResource = "공장 설정 또는 사용자 지정된 이미지를 백업하고 필요할 때 복구합니다."; }
                        break;
                    case 1043://荷蘭文
                        if (ResourceName == "T_Burn Recovery_Utility_Title") { localResource = "PELRAVEL Recovery"; }
                        else if (ResourceName == "T_Burn Recovery_Utility_Desc") { localResource = "Backup fabrieksinstellingen of aangepaste afbeelding en herstellen wanneer nodig."; }
                        break;
                    case 1045://波蘭文
                        if (ResourceName == "T_Burn Recovery_Utility_Title") { localResource = "PELRAVEL Recovery"; }
                        else if (ResourceName == "T_Burn Recovery_Utility_Desc") { localResource = "Wykonaj kopię zapasową ustawień fabrycznych lub niestandardowego obrazu i odzyskaj je w razie potrzeby."; }
                        break;
                    case 1049://俄文
                        if (ResourceName == "T_Burn Recovery_Utility_Title") { localResource = "PELRAVEL Recovery"; }
                        else if (ResourceName == "T_Burn Recovery_Utility_Desc") { localResource = "Сделайте резервную копию заводских настроек или обновите образ для восстановления при необходимости."; }
                        break;
                    case 1055://土耳其文
                        if (ResourceName == "T_Burn Recovery_Utility_Title") { localResource = "PELRAVEL Kurtarma"; }
                        else if (ResourceName == "T_Burn Recovery_Utility_Desc") { localResource = "Fabrika ayarlarını veya özelleştirdiğiniz görüntüyü yedekleyerek gerektiğinde geri yükleyin."; }
                        break;
                    case 2052://簡中
                        if (ResourceName == "T_Burn Recovery_Utility_Title") { localResource = "原厂系统恢复"; }
                        else if (ResourceName == "T_Burn Recovery_Utility_Desc") { localResource = "备份出厂设置或自定义镜像，并在需要时进行恢复。"; }
                        break;
                    case 2070://葡萄牙語
                        if (ResourceName == "T_Burn Recovery_Utility_Title") { localResource = "PELRAVEL Recovery"; }
                        else if (ResourceName == "T_Burn Recovery_Utility_Desc") { localResource = "Fazer uma cópia de segurança das configurações de fábrica ou da imagem personalizada e restaurá-la quando necessário."; }
                        break;
                    case 3082://西班牙語
                        if (ResourceName == "T_Burn Recovery_Utility_Title") { localResource = "PELRAVEL Recovery"; }
                        else if (ResourceName == "T_Burn Recovery_Utility_Desc") { localResource = "Haz una copia de seguridad de los ajustes de fábrica o de la imagen personalizada y recupérala cuando sea necesario"; }
                        break;
                    default:
                        if (ResourceName == "T_Burn Recovery_Utility_Title") { localResource = "PELRAVEL Recovery"; }
                        else if (ResourceName == "T_Burn Recovery_Utility_Desc") { localResource = "Backup factory settings or customized image and recover when needed."; }
                        break;
                }
            }
            
            return localResource;
        }
    }
}
