/*
 * Implements the host's plugin interface: the host sets the component id, platform info and a
 * feedback callback, then asks for names, checks availability through MainEntry, and mounts the
 * view with MapToContent. Almost every call reads or writes the shared fields in DataCenter
 * instead of instance state; the one exception is IsInit, which records whether this instance
 * built the main control so that Release only sends the exit command in that case.
 * Transfer_StructData should run before DisplayName, Transfer_MultiLang or MapToContent, because
 * those depend on the LCID and the style dictionary it sets up.
 */
using CS_CommonAPI;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UC_Dynamic
{
    /// <summary>
    /// 實作 CS_CommonAPI.IPlugin_UI  此為所有DLL的基本Function
    /// </summary>
    /// 

    public class PluginClass : IPlugin_UI
    {
        #region MustImplement

        /// <summary>
        /// Init Component ID and save
        /// </summary>
        /// <param name="ID"></param>
        /// 
        bool IsInit;
        /// <summary>
        /// Stored globally so that controls and Release can address commands to this component.
        /// </summary>
        public void ComponentID(int ID)
        {
            DataCenter.ComponentID = ID;
        }

        /// <summary>
        /// return Component Name to Dashboard
        /// </summary>
        /// <returns></returns>
        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }

        /// <summary>
        /// return Features Name to Dashboard
        /// 1.Avoid dupicated name component
        /// 2.Multi-Language transfer Key
        /// </summary>
        /// <returns></returns>
        public string[] FeatureName()
        {

            return DataCenter.FeatureName;
        }
        /// <summary>
        /// return Features Name to Dashboard as MultiLanguage temp var 
        /// </summary>
        /// <returns></returns>
        public string[] DisplayName()
        {
            // LCID 1028 and 2052 select the two Chinese strings, and any other value falls back to
            // English; for example 1033 gives "Performance Analysis".
            switch (DataCenter.PlatformInfo.DisplayLCID)
            {
                case 1028:
                    {
                        DataCenter.DisplayName = new string[] { "效能分析" };
                    }
                    break;
                case 2052:
                    {
                        DataCenter.DisplayName = new string[] { "性能分析" };
                    }
                    break;

                default:
                    {
                        DataCenter.DisplayName = new string[] { "Performance Analysis" };
                    }
                    break;
            }

            return DataCenter.DisplayName;
        }




        /// <summary>
        ///  Init Component's Resource Dictionay and return to Dashboard for Update Multi Language
        /// ResourceName is Component Internal Multi Language Key，ex: Language
        /// Return Specify Language translation depend on MULTI_LANGUAGE
        /// </summary>
        /// <param name="ResourceName"></param>
        /// <returns></returns>
        public string Transfer_MultiLang(string ResourceName)
        {
            // The lookup is repeated after Source is set, and only that second lookup is returned.
            string Return_String = Convert.ToString(DataCenter.mMultiLangDictionary[ResourceName]);
            string LCID = DataCenter.PlatformInfo.DisplayLCID.ToString();
            try
            {
                // Reloads the whole dictionary from the pack file named after the LCID; for
                // example LCID 2052 loads MultiLang/2052.xaml.
                DataCenter.mMultiLangDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Analysis;Component/MultiLang/{0}.xaml", LCID), UriKind.RelativeOrAbsolute);
            }
            catch (Exception)
            {
                // If the LCID-specific file cannot be loaded, the 1033 file is used instead, so a
                // key is still looked up in a valid dictionary.
                DataCenter.mMultiLangDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Analysis;Component/MultiLang/{0}.xaml", "1033"), UriKind.RelativeOrAbsolute);
            }

            Return_String = Convert.ToString(DataCenter.mMultiLangDictionary[ResourceName]);
            return Return_String;
        }

        /// <summary>
        /// Init StartUp Component
        /// Init Component's Resource Dictionay
        /// </summary>
        /// <returns></returns>
        public int MainEntry()
        {
            // Resets this instance's init flag and drops any existing main control, so a later
            // MapToContent starts from a fresh UC_MainEntry.
            IsInit = false;
            DataCenter._UC_MainEntry = null;
            string strView = "";
            // Returns 1 only when the registry value Component\Analysis\Version is non-empty; an
            // empty string gives 0.
            strView = C_Registry.GetKeyValue("Component\\Analysis", "Version");
            if (strView == "")
            {
                return 0;
            }

            return 1;
        }

        /// <summary>
        /// Input UC USerControl Container, and add UC Control into the Container 
        /// </summary>
        /// <param name="FeatureName"></param>
        /// <param name="Grid_Content"></param>
        /// 

        public void MapToContent(string FeatureName, Grid Grid_Content)
        {
            // The main control is created only once between MainEntry calls and is reused for
            // later mounts.
            if (DataCenter._UC_MainEntry == null)
            {
                DataCenter._UC_MainEntry = new UC_MainEntry();
                // Marks that this instance created the control, which is the condition Release
                // checks before it sends the exit command.
                IsInit = true;
            }         
            // Only the first feature name mounts a view; any other name leaves Grid_Content
            // unchanged.
            if (FeatureName == DataCenter.FeatureName[0])
            {     
                // A WPF element can have only one logical parent, so the shared performance
                // control is detached from its previous panel before being added to the new grid.
                Panel aOldParent = DataCenter._UC_MainEntry._UC_Performance.Parent as Panel;
                if (aOldParent != null)
                    aOldParent.Children.Remove(DataCenter._UC_MainEntry._UC_Performance);

                Grid_Content.Children.Add(DataCenter._UC_MainEntry._UC_Performance);
            }    
        }

        public void Release()
        {
            // The exit command goes out only if MapToContent created the control on this instance
            // since the last MainEntry.
            if (IsInit)
                C_Client.SendData(DataCenter.ComponentID, DataCenter.PerfAnal_Exit);
        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            // Stored before the style switch, which reads UI_Platform from the stored copy.
            DataCenter.PlatformInfo = PlatformInfo;

            #region switch Style
            ResourceDictionary resource = new ResourceDictionary();

            try
            {
                if (DataCenter.PlatformInfo.UI_Platform == 1)
                {
                    int index = -1;
                    // First throws when no merged dictionary has a source under UC_Analysis
                    // Resources, so the catch block handles the case where no style of this
                    // component is loaded yet.
                    index = Application.Current.Resources.MergedDictionaries.IndexOf
                        (Application.Current.Resources.MergedDictionaries.First(
                        X => ((X.Source != null) && (Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Analysis;Component/Resources/"))))

                       );

                    // UI_Platform 1 selects the dark style and 2 selects the light one; any other
                    // value leaves the styles unchanged.
                    if (index != -1)
                    {
                        resource.Source = new Uri(string.Format("pack://application:,,,/UC_Analysis;Component/Resources/Style_PerfAnal_Dark.xaml"), UriKind.RelativeOrAbsolute);
                        // Replacing the entry at the same index swaps the style in place instead
                        // of stacking a second dictionary.
                        Application.Current.Resources.MergedDictionaries[index] = resource;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 2)
                {
                    int index = -1;
                    index = Application.Current.Resources.MergedDictionaries.IndexOf
                        (Application.Current.Resources.MergedDictionaries.First(
                        X => ((X.Source != null) && (Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Analysis;Component/Resources/"))))

                       );

                    if (index != -1)
                    {
                        resource.Source = new Uri(string.Format("pack://application:,,,/UC_Analysis;Component/Resources/Style_PerfAnal_Light.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[index] = resource;
                    }
                }
            }
            catch (Exception ex)
            {
                // First-time path: the matching style is appended to the application dictionaries
                // so that later calls find it and replace it.
                if (DataCenter.PlatformInfo.UI_Platform == 1)
                {
                    resource.Source = new Uri(string.Format("pack://application:,,,/UC_Analysis;Component/Resources/Style_PerfAnal_Dark.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 2)
                {
                    resource.Source = new Uri(string.Format("pack://application:,,,/UC_Analysis;Component/Resources/Style_PerfAnal_Light.xaml"), UriKind.RelativeOrAbsolute);
                }

                Application.Current.Resources.MergedDictionaries.Add(resource);
            }

            #endregion
        }

        /// <summary>
        /// UI Incoming Command
        /// Send Command Time ->
        /// 1.From UI Feature like (121 :PELRAVEL Color position
        /// 2.When Component Request CMD
        /// </summary>
        /// <param name="SourceData"></param>
        /// <returns></returns>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            // An empty array is returned in every case, including when SourceData is null.
            byte[] OutputCommand = new byte[0];
            // OutPut Cmd to External /FW              
            if (SourceData != null)
            {
                // Both comparisons cover bytes 0 to 7 against the eight-byte patterns kept in
                // DataCenter.
                C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8);
                C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8);
            }

            return OutputCommand;
        }

        /// <summary>
        /// 全域變數存起來
        /// dicComponent.Add(uCtl.hash, "Entry_Overview");
        /// 傳值到RTC
        /// Entry_ToUI.ReceiveCommand_Event -= new ReceiveCommand_EventHandler(HandleReceiveCommand);
        /// 可透過 Command Class 來做到一個UI 對四個以上的內部構件的處理
        /// </summary>
        /// <param name="FeedBackHandler"></param>
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            // Kept in DataCenter so that any part of the component can send feedback to the UI
            // through the host's handler.
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }
        #endregion

    }
}
