/*
 * Implements the host's plugin interface, with state kept in the static DataCenter. The host is
 * expected to set the component ID and platform info, then call MainEntry. MainEntry decides
 * whether the Creator Mode page is built and records the result in DataCenter.bSupportUI. Later
 * calls depend on that flag or on the created page: MapToContent places the page,
 * Transfer_StructData swaps theme dictionaries, and Transfer_Command reacts to 8-byte command
 * headers sent by the host. Release removes every merged resource dictionary whose source lies in
 * this assembly's pack URI.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic
{
    /// <summary>
    /// Provides UC_Creator Mode plugin implements from CS_CommonAPI.IPlugin_UI
    /// </summary>
    /// <seealso cref="CS_CommonAPI.IPlugin_UI" />
    public class PluginClass : IPlugin_UI
    {
        #region ===== SDK初始化必要實作的項目 =====

        /// <summary>
        /// The ComponentID
        /// </summary>
        /// <param name="ID">The ID<see cref="int"/></param>
        public void ComponentID(int ID)
        {
            // The stored ID becomes the target when Transfer_Command forwards the UWP version
            // command back through C_Client.
            DataCenter.ComponentID = ID;
        }

        /// <summary>
        /// The ComponentName
        /// </summary>
        /// <returns>The <see cref="string"/></returns>
        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }

        /// <summary>
        /// The FeatureName
        /// </summary>
        /// <returns>The <see cref="string[]"/></returns>
        public string[] FeatureName()
        {
            return DataCenter.FeatureName;
        }

        /// <summary>
        /// The DisplayName
        /// </summary>
        /// <returns>The <see cref="string[]"/></returns>
        public string[] DisplayName()
        {
            // When the localized resource exists, only slot 0 of the shared array is overwritten,
            // so every holder of the old array sees the change. When it is missing, the field gets
            // a new default array instead.
            if (Application.Current.TryFindResource("T_CM_CreatorMode") != null)
            {
                DataCenter.DisplayName[0] = Convert.ToString(Application.Current.TryFindResource("T_CM_CreatorMode"));
            }
            else
            {
                DataCenter.DisplayName = new string[] { "Smart Priority" };
            }
            return DataCenter.DisplayName;
        }

        /// <summary>
        /// The Transfer_MultiLang
        /// </summary>
        /// <param name="ResourceName">The ResourceName<see cref="string"/></param>
        /// <returns>The <see cref="string"/></returns>
        public string Transfer_MultiLang(string ResourceName)
        {
            String Temp = "";
            // Any resource name containing "Title" returns the current display name rather than a
            // dictionary lookup. That value reflects the last DisplayName call, or the field's
            // initial default if DisplayName was never called. Other names that are not found
            // yield an empty string.
            if (ResourceName.Contains("Title"))
            {
                Temp = DataCenter.DisplayName[0];
            }
            else
            {
                if (Application.Current.TryFindResource(ResourceName) != null)
                {
                    Temp = Convert.ToString(Application.Current.TryFindResource(ResourceName));
                }
            }
            return Temp;
        }

        /// <summary>
        /// The MainEntry
        /// </summary>
        /// <returns>The <see cref="int"/></returns>
        public int MainEntry()
        {
            int iRet = 0;
            // Multi-language resources are created before anything else, so the later
            // Creator_Mode_V2.MainEntry call and the DisplayName lookups can find them.
            Initialization.CreateMultiLang();

            bool find_module_id = false;
            // Only the first module whose Component matches ComponentName is considered. It counts
            // as found only if its ID is positive; a matching module with ID 0 or less behaves
            // like no match.
            foreach (Struct_ModuleInfo module in DataCenter.PlatformInfo.ModuleInfo)
            {
                if (module.Component.Equals(DataCenter.ComponentName))
                {
                    DataCenter.Print("Install API Gaming Mode");
                    find_module_id = module.ID > 0;
                    break;
                }
            }
            if (find_module_id)
            {
                try
                {
                    // A support check that throws is treated the same as a positive result. Once
                    // the module is found, a failure to parse support data does not disable the
                    // feature.
                    iRet = new EX_Support(DataCenter.PlatformInfo).ParseIsSupport(DataCenter.ComponentName) ? 2001 : 0;
                }
                catch
                {
                    iRet = 2001;
                }
                if (iRet > 0)
                {
                    #region ----- Create UserControl Main Page -----
                    // The page is created once here and kept in DataCenter; MapToContent
                    // re-parents this same instance each time it is called.
                    DataCenter.Creator_Mode_V2 = new UC_Creator_Mode_New();

                    // The SDK version is read only when the registry value is non-blank; otherwise
                    // sSDK_Version stays null.
                    string tempVersion = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\SDK", "Version");
                    if (!string.IsNullOrWhiteSpace(tempVersion))
                    {
                        DataCenter.sSDK_Version = new Version(tempVersion);
                    }
                    DataCenter.Print("Creator Mode.MainEntry start");
                    // The page's own MainEntry result replaces 2001. If it returns 0 or less,
                    // bSupportUI ends up false even though the page object was created.
                    iRet = DataCenter.Creator_Mode_V2.MainEntry();
                    DataCenter.Print("Creator Mode.MainEntry end >> " + DateTime.Now.Ticks);
                    DataCenter.Print("=================================================================================");
                    #endregion
                }
                else
                {
                    if (CS_CommonAPI.C_Registry.IsKeyExist(@"Component\Creator Mode"))
                    {
                        // Builds the delete request as the 8-byte command header followed by the
                        // UTF-8 text ",Component\Creator Mode". The shared command array is
                        // resized in place to 8 plus the text length, and the text is copied in
                        // starting at index 8.
                        var Temp = System.Text.Encoding.UTF8.GetBytes(@",Component\Creator Mode");
                        Array.Resize(ref DataCenter.CMD_REG_DeleteSubKeyTree, 8 + Temp.Length);
                        Array.Copy(Temp, 0, DataCenter.CMD_REG_DeleteSubKeyTree, 8, Temp.Length);
                        // Sent to endpoint 9999 rather than to this component's ID.
                        CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_REG_DeleteSubKeyTree);
                    }
                }
            }

            // Only a positive result enables the UI. A module that is not found or a failed
            // support check leaves iRet at 0, and that also gates the theme swap in
            // Transfer_StructData.
            DataCenter.bSupportUI = iRet > 0 ? true : false;
            return iRet;
        }

        /// <summary>
        /// The MapToContent
        /// </summary>
        /// <param name="FeatureName">The FeatureName<see cref="string"/></param>
        /// <param name="Grid_Content">The Grid_Content<see cref="Grid"/></param>
        public void MapToContent(string FeatureName, Grid Grid_Content)
        {
            if (FeatureName == "Creator Mode" && DataCenter.Creator_Mode_V2 != null)
            {
                // A WPF element can have only one logical parent, and adding it while still
                // attached throws. The page is therefore detached first, but only when its current
                // parent is a Panel.
                Panel aOldParent = DataCenter.Creator_Mode_V2.Parent as Panel;
                if (aOldParent != null)
                    aOldParent.Children.Remove(DataCenter.Creator_Mode_V2);

                Grid_Content.Children.Add(DataCenter.Creator_Mode_V2);
            }
        }

        /// <summary>
        /// The Release
        /// </summary>
        public void Release()
        {
            DataCenter.Print("UC_Creator Mode Release");
            // Matching dictionaries are collected first and removed afterwards, because removing
            // from MergedDictionaries while enumerating it would invalidate the enumerator.
            List<ResourceDictionary> TempList = new List<ResourceDictionary>();
            foreach (var item in Application.Current.Resources.MergedDictionaries)
            {
                // Entries with no Source are skipped, so dictionaries built in code are never
                // removed here.
                if (item.Source != null && item.Source.ToString().Contains(@"pack://application:,,,/UC_Creator Mode;Component/"))
                {
                    TempList.Add(item);
                }
            }

            for (int i = 0; i < TempList.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(TempList[i]);
            }
            DataCenter.Print("UC_Creator Mode Release end");
        }

        /// <summary>
        /// The Transfer_StructData
        /// </summary>
        /// <param name="PlatformInfo">The PlatformInfo<see cref="Struct_PlatformInfo"/></param>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            // The platform info is stored even when the UI is unsupported; only the theme swap
            // below depends on bSupportUI.
            DataCenter.PlatformInfo = PlatformInfo;
            if (DataCenter.bSupportUI)
            {
                try
                {
                    if (DataCenter.PlatformInfo.UI_Platform == 1)
                    {
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform);
                        int Temp = -1;
                        // First throws when no image dictionary from this assembly is merged. That
                        // sends control to the catch block, which appends the themed dictionary
                        // instead of replacing one.
                        Temp = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains(@"pack://application:,,,/UC_Creator Mode;Component/Resources/Img/")));
                        if (Temp != -1)
                        {
                            ResourceDictionary ResourceDictionary = new ResourceDictionary() { Source = new Uri($"pack://application:,,,/UC_Creator Mode;Component/Resources/Img/CM_Dark.xaml", UriKind.RelativeOrAbsolute) };
                            // Replacing at the same index keeps the dictionary's place in merge
                            // order, so later dictionaries still override it as before.
                            Application.Current.Resources.MergedDictionaries[Temp] = ResourceDictionary;
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 2)
                    {
                        // Value 2 selects the light image set; values outside 1 to 4 change
                        // nothing in this try block.
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform);
                        int Temp = -1;
                        Temp = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains(@"pack://application:,,,/UC_Creator Mode;Component/Resources/Img/")));
                        if (Temp != -1)
                        {
                            ResourceDictionary ResourceDictionary = new ResourceDictionary() { Source = new Uri($"pack://application:,,,/UC_Creator Mode;Component/Resources/Img/CM_Light.xaml", UriKind.RelativeOrAbsolute) };
                            Application.Current.Resources.MergedDictionaries[Temp] = ResourceDictionary;
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 3)
                    {
                        // Values 3 and 4 select the EVA-prefixed dark and light image sets.
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform);
                        int Temp = -1;
                        Temp = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains(@"pack://application:,,,/UC_Creator Mode;Component/Resources/Img/")));
                        if (Temp != -1)
                        {
                            ResourceDictionary ResourceDictionary = new ResourceDictionary() { Source = new Uri($"pack://application:,,,/UC_Creator Mode;Component/Resources/Img/EVA_CM_Dark.xaml", UriKind.RelativeOrAbsolute) };
                            Application.Current.Resources.MergedDictionaries[Temp] = ResourceDictionary;
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 4)
                    {
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform);
                        int Temp = -1;
                        Temp = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains(@"pack://application:,,,/UC_Creator Mode;Component/Resources/Img/")));
                        if (Temp != -1)
                        {
                            ResourceDictionary ResourceDictionary = new ResourceDictionary() { Source = new Uri($"pack://application:,,,/UC_Creator Mode;Component/Resources/Img/EVA_CM_Light.xaml", UriKind.RelativeOrAbsolute) };
                            Application.Current.Resources.MergedDictionaries[Temp] = ResourceDictionary;
                        }
                    }
                }
                catch (Exception ex)
                {
                    DataCenter.Print("Transfer_StructData : " + ex.Message);
                    // In this fallback, a UI_Platform value outside 1 to 4 matches no case, so a
                    // dictionary without a Source is added.
                    ResourceDictionary ResourceDictionary = new ResourceDictionary();
                    switch (DataCenter.PlatformInfo.UI_Platform)
                    {
                        case 1:
                            ResourceDictionary.Source = new Uri($"pack://application:,,,/UC_Creator Mode;Component/Resources/Img/CM_Dark.xaml", UriKind.RelativeOrAbsolute);
                            break;
                        case 2:
                            ResourceDictionary.Source = new Uri($"pack://application:,,,/UC_Creator Mode;Component/Resources/Img/CM_Light.xaml", UriKind.RelativeOrAbsolute);
                            break;
                        case 3:
                            ResourceDictionary.Source = new Uri($"pack://application:,,,/UC_Creator Mode;Component/Resources/Img/EVA_CM_Dark.xaml", UriKind.RelativeOrAbsolute);
                            break;
                        case 4:
                            ResourceDictionary.Source = new Uri($"pack://application:,,,/UC_Creator Mode;Component/Resources/Img/EVA_CM_Light.xaml", UriKind.RelativeOrAbsolute);
                            break;
                    }
                    Application.Current.Resources.MergedDictionaries.Add(ResourceDictionary);
                }
            }
        }

        /// <summary>
        /// The Transfer_Command
        /// </summary>
        /// <param name="SourceData">The SourceData<see cref="byte[]"/></param>
        /// <returns>The <see cref="byte[]"/></returns>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            try
            {
                // Each branch matches only the first 8 bytes; anything after them is that
                // command's payload. A null input falls through to the empty reply.
                if (SourceData != null)
                {
                    // Show :  0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x09
                    // Hide :  0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x08
                    if (CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_DCv2_Show, 0, 8) == 0)
                    {
                        DataCenter.Print("Creator Mode Get Command : Show");
                        // Show and Hide only toggle DCv2_WindowStatus and log the change; no UI is
                        // touched here.
                        DataCenter.DCv2_WindowStatus = true;
                    }
                    else if (CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_DCv2_Hide, 0, 8) == 0)
                    {
                        DataCenter.Print("Creator Mode Get Command : Hide");
                        DataCenter.DCv2_WindowStatus = false;
                    }
                    else if (CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                    {
                        DataCenter.Print("Creator Mode Get Command : Language");
                        // The payload starts at byte 8. Its first four bytes are read as an
                        // unsigned LCID in the platform's byte order. For example, on a
                        // little-endian machine the payload 09 04 00 00 yields 1033, which selects
                        // MultiLang/1033.xaml. A payload shorter than four bytes throws, and the
                        // outer catch only logs the error.
                        byte[] TempArray = new byte[SourceData.Length - 8];
                        Array.Copy(SourceData, 8, TempArray, 0, TempArray.Length);
                        DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(TempArray, 0);
                        try
                        {
                            int Temp = -1;
                            // As with the theme swap, First throws when no MultiLang dictionary is
                            // merged. That error is only written to the console, and no dictionary
                            // is added.
                            Temp = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains(@"pack://application:,,,/UC_Creator Mode;Component/MultiLang/")));
                            if (Temp != -1)
                            {
                                ResourceDictionary ResourceDictionary = new ResourceDictionary() { Source = new Uri($"pack://application:,,,/UC_Creator Mode;Component/MultiLang/" + DataCenter.PlatformInfo.DisplayLCID + ".xaml", UriKind.RelativeOrAbsolute) };
                                Application.Current.Resources.MergedDictionaries[Temp] = ResourceDictionary;
                            }
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.Message.ToString());
                        }
                        // Refreshes the display name after the language dictionary is swapped, so
                        // the name is looked up in the new language.
                        DisplayName();
                    }
                    else if (CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                    {
                        // The whole command, header included, is forwarded to this component
                        // before parsing. A malformed version string therefore still gets
                        // forwarded, and only the assignment to sUWP_Version is skipped when
                        // Version.Parse throws into the outer catch.
                        C_Client.SendData(DataCenter.ComponentID, SourceData);
                        byte[] TempArray = new byte[SourceData.Length - 8];
                        Array.Copy(SourceData, 8, TempArray, 0, TempArray.Length);
                        // The payload is read as UTF-8 version text; for example, "1.2.3" becomes
                        // Version 1.2.3.
                        DataCenter.sUWP_Version = Version.Parse(Encoding.UTF8.GetString(TempArray));
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Print(ex.Message);
            }
            // Every path, whether matched, unmatched or failed, returns an empty array; replies to
            // the host are sent separately, not through this return value.
            return new byte[0];
        }

        /// <summary>
        /// The Transfer_ToUI
        /// </summary>
        /// <param name="FeedBackHandler">The FeedBackHandler<see cref="CommandHandler"/></param>
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            // Only one handler is kept; a later call replaces the earlier one.
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        /// <summary>
        /// The TaskDelayTest
        /// </summary>
        /// <param name="token">The token<see cref="CancellationToken"/></param>
        public async void TaskDelayTest(CancellationToken token)
        {
            // The outer loop runs at most once, because it always clears LoopCheck and breaks
            // after the inner loop. Once it finishes, later calls return immediately until
            // something sets LoopCheck back to true.
            while (DataCenter.LoopCheck == true)
            {
                for (int i = 0; i < 5; i++)
                {
                    // LoopCheck is checked before each of up to five one-second waits. Clearing it
                    // elsewhere ends the loop at the next check, after at most one more wait.
                    if (DataCenter.LoopCheck == true)
                    {
                        // Cancelling the token ends the wait and leaves this method.
                        try
                        {
                            // Because the method is async void, the caller cannot await it. Any
                            // exception other than cancellation goes to the synchronization
                            // context instead of back to the caller.
                            await Task.Delay(1000, token);
                        }
                        catch (OperationCanceledException)
                        {
                            return;
                        }
                        Console.WriteLine("AA");
                    }
                    else
                    {
                        Console.WriteLine("BB");
                        break;
                    }
                }
                Console.WriteLine("CC");
                DataCenter.LoopCheck = false;
                break;
            }

        }
        #endregion
    }
}
