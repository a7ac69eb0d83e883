/*
 * Implements the host's plugin interface for the component, wiring startup, content, language and
 * theme handling to shared static state in DataCenter. PlatformInfo must be stored through
 * Transfer_StructData before MainEntry runs, because MainEntry builds the resource dictionaries
 * from it. MainEntry then checks the module list and support table, sets DataCenter.bSupportUI,
 * queues a reload of profile data on the UI thread and reads the installed version from the
 * registry. Later Transfer_StructData calls swap the theme dictionary in place only when
 * bSupportUI is set, Transfer_Command swaps the language dictionary in place, MapToContent hosts
 * the one shared main view, and Release removes the component's dictionaries.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using PriveNo;
using Microsoft.Win32;

namespace PriveNo
{
    /// <summary>
    /// Holds no instance state; every member reads or writes DataCenter statics, so several
    /// instances would share all of it.
    /// </summary>
    public class PluginClass : IPlugin_UI
    {
        #region Interface

        public void ComponentID(Int32 ID)
        {
            // The stored ID is later passed as the sender ID when MainEntry requests profile data
            // from the client.
            DataCenter.ComponentID = ID;
        }
        /// <summary>
        /// MainEntry also matches this name against the platform's module list, so the two must
        /// agree.
        /// </summary>
        public string ComponentName() //The component and the feature will display the same name in the GUI
        {
            return DataCenter.ComponentName; //Notice : This component name must be same as define in "EX_Support.xml"
        }
        public string[] FeatureName() //The list of features support in the component
        {
            return DataCenter.FeatureName; //Notice : The features name must be same as define in "EX_Support.xml"
        }
        /// <summary>
        /// Refreshes DataCenter.DisplayName from the current language resources. When the title
        /// resource exists only element 0 is overwritten, so the existing array must already hold
        /// at least one element; when it is missing, the whole array is replaced by a fixed
        /// one-entry fallback.
        /// </summary>
        public string[] DisplayName() //The list of features support in the component
        {
            if (Application.Current.TryFindResource("T_AI Engine_Utility_Title") != null)
                DataCenter.DisplayName[0] = Convert.ToString(Application.Current.TryFindResource("T_AI Engine_Utility_Title")); //Notice : The features name must be same as define in "EX_Support.xml"
            else
                DataCenter.DisplayName = new[] { "PELRAVEL AI Engine" }; //Notice : The features name must be same as define in "EX_Support.xml"
            return DataCenter.DisplayName;
        }
        public string Transfer_MultiLang(string ResourceName)
        {
            string myResourceName = "";
            // Any name containing "Title" returns the cached DisplayName[0] rather than doing a
            // lookup, so it reflects the language as of the last DisplayName call; other names
            // return the resource converted to text, or an empty string when no resource has that
            // key.
            if (ResourceName.Contains("Title"))
            {
                myResourceName = DataCenter.DisplayName[0];
            }
            else
            {
                if (Application.Current.TryFindResource(ResourceName) != null)
                    myResourceName = Convert.ToString(Application.Current.TryFindResource(ResourceName));
            }
            return myResourceName;
        }
        /// <summary>
        /// This interface is called on every feature component loaded during startup.
        /// It performs the necessary initialization for the procedure to be called later on the fly
        /// </summary>
        /// <returns>Return Support Platform ID if component initialize success. Otherwise, return 0 if failed.</returns>
        public Int32 MainEntry()
        {
            // Zero means unsupported; it stays zero unless the install check below passes.
            int iResult = 0;
            // The dictionaries are rebuilt before any check, so the component's resources are in
            // place even when it turns out to be unsupported.
            Initialization.CreateMultiLang();

            // Check PELRAVEL AI Engine is installed
            Boolean bHasInstall = false;
            // The first module whose Component equals the component name decides: an ID above zero
            // counts as installed, and the loop stops at that entry even when its ID is zero or
            // below.
            foreach (var vModule in DataCenter.PlatformInfo.ModuleInfo)
            {
                if (vModule.Component.Equals(DataCenter.ComponentName))
                {
                    DataCenter.Print("Install API AI Engine");
                    bHasInstall = vModule.ID > 0;
                    break;
                }
            }

            if (bHasInstall)
            {
                // Check support this board
                try
                {
                    EX_Support oSupport = new EX_Support(DataCenter.PlatformInfo);
                    // A positive support result yields the ID 1201 and a negative one yields 0; if
                    // the support check throws, the catch still returns 1201, treating the board
                    // as supported.
                    iResult = oSupport.ParseIsSupport(DataCenter.ComponentName) ? 1201 : 0; //Assigned support platform ID
                }
                catch
                {
                    iResult = 1201;
                }
                
                // The profile reload only runs once MapToContent has created the main view and
                // SID_UC.AI_uc is set, so a MainEntry call before that loads nothing here.
                if (DataCenter.MainEntry != null && DataCenter.SID_UC != null && DataCenter.SID_UC.AI_uc != null)
                {
                    // bUserControl works as a one-shot skip: when set, this pass clears it and
                    // leaves the list untouched, so the next MainEntry call reloads.
                    if (!DataCenter.SID_UC.AI_uc.bUserControl)
                    {
                        // BeginInvoke queues the reload on the UI thread and returns at once, so
                        // MainEntry can return before the list is refilled and while _ProfileData
                        // still holds its previous value.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            DataCenter.SID_UC.AI_uc.ClearAIItem();
                            var bResult = C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GetAIData);
                            // A reply of zero or one byte counts as no data, and the profile is
                            // reset to an empty category list so the loops elsewhere can run
                            // without a null check. Otherwise the UTF-8 JSON is parsed and each
                            // app of each category is added with that category's TargetIndex, in
                            // category-then-app order.
                            if (bResult.Length > 1)
                            {
                                DataCenter._ProfileData = EX_JSON.JSONDeSerializer<AI_ProfileData_V1>(Encoding.UTF8.GetString(bResult));
                                for (int i = 0; i < DataCenter._ProfileData.ArrCategoryData.Count; i++)
                                {
                                    for (int j = 0; j < DataCenter._ProfileData.ArrCategoryData[i].ArrApp.Count; j++)
                                    {
                                        DataCenter.SID_UC.AI_uc.AddItemToContent(DataCenter._ProfileData.ArrCategoryData[i].ArrApp[j], DataCenter._ProfileData.ArrCategoryData[i].TargetIndex);
                                    }
                                }
                            }
                            else
                            {
                                DataCenter._ProfileData = new AI_ProfileData_V1();
                                DataCenter._ProfileData.ArrCategoryData = new List<AI_ProfileData_V1.CategoryData>();
                            }   
                        }));
                    }
                    else
                    {
                        DataCenter.SID_UC.AI_uc.bUserControl = false;
                    }
                }
                try
                {
                    // Registry and parse errors are logged and ignored, so a missing or malformed
                    // version never changes the support result.
                    if (C_Registry.IsKeyExist(@"Component\AI Engine"))
                    {
                        var AI_Engine_Version = C_Registry.GetKeyValue(@"Component\AI Engine", "Version");
                        if (!string.IsNullOrWhiteSpace(AI_Engine_Version))
                        {
                            DataCenter.sAPI_Version = new Version(AI_Engine_Version);
                            // The string is parsed as a Version, and a malformed one throws into
                            // the catch below. bNewAPI is set when Minor exceeds 2024, or equals
                            // 2024 with Build 415 or higher: 1.2024.415 and 1.2025.0 both set it,
                            // while 1.2024.414 does not. This method never clears it.
                            if (DataCenter.sAPI_Version.Minor > 2024 || (DataCenter.sAPI_Version.Minor == 2024 && DataCenter.sAPI_Version.Build >= 415))
                            {
                                DataCenter.Print("New API Version : " + AI_Engine_Version);
                                DataCenter.bNewAPI = true;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    DataCenter.Print("Get API Version error : " +  e.Message);
                }
            }
            // bSupportUI gates the theme swaps in Transfer_StructData, so later platform updates
            // change the theme only after a successful MainEntry.
            DataCenter.bSupportUI = iResult > 0;
            return iResult;
        }
        /// <summary>
        /// Call MapToContent to initialize content map
        /// </summary>
        /// <param name="FeatureName"></param>
        /// <param name="Grid_Content"></param>
        public void MapToContent(string FeatureName, Grid Grid_Content)
        {
            // The main view is created only once and then reused; SpinUntil with a condition that
            // never becomes true blocks the calling thread for the full 600 ms.
            if (DataCenter.MainEntry == null)
            {
                DataCenter.MainEntry = new RENNEZO_Main();
                SpinWait.SpinUntil(() => false, 600);
            }
            // Only the feature named "AI Engine" gets the view; any other feature name leaves the
            // grid unchanged.
            if (FeatureName == "AI Engine")
            {
                // Note: You shouldn't use parent property here, or the backward/forward will be broken. 
                Grid_Content.Children.Add(DataCenter.MainEntry);
            }
        }
        /// <summary>
        /// This interface is called on every feature component loaded during exit appliaction.
        /// Usually this is for clearing out resource and termination procedures
        /// </summary>
        public void Release()
        {
            DataCenter.Print("AI Engine Release");
            // Uses the same filter as CreateMultiLang, so both the language and theme dictionaries
            // are removed, including those swapped in later by index. Matches are gathered first
            // because removing inside the foreach would change the collection under its
            // enumerator.
            List<ResourceDictionary> _localResource = new List<ResourceDictionary>();
            foreach (var c in Application.Current.Resources.MergedDictionaries)
            {
                if (c.Source != null)
                {
                    if (c.Source.ToString().Contains($"pack://application:,,,/RENNEZO Engine;Component/"))
                    {
                        _localResource.Add(c);
                    }
                }
            }
            for (int i = 0; i < _localResource.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(_localResource[i]);
            }
            DataCenter.Print("AI Engine Release end");
        }
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            // PlatformInfo is stored on every call, even when the UI is unsupported, because
            // CreateMultiLang reads it during MainEntry.
            DataCenter.PlatformInfo = PlatformInfo;
            if (DataCenter.bSupportUI)
            {
                try
                {
                    // Each branch finds the first merged dictionary whose source lies in the Img
                    // folder and replaces it at the same index, which keeps its position and so
                    // its precedence over the language dictionary. Codes 1, 6 and 21 map to Dark,
                    // and 2, 5, 9 and 22 map to Light. A code with no branch, such as 8, leaves
                    // the current theme as it is.
                    if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 21)
                    {
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform.ToString());
                        Int32 index = -1;
                        // First throws when no dictionary matches, so a missing theme dictionary
                        // sends control to the catch below rather than reaching the index check.
                        index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null ? X.Source.ToString().Contains("pack://application:,,,/RENNEZO Engine;Component/Resources/Img/") : false));

                        if (index != -1)
                        {
                            ResourceDictionary MsgResource = new ResourceDictionary();
                            MsgResource.Source = new Uri($"pack://application:,,,/RENNEZO Engine;Component/Resources/Img/Dark.xaml", UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[index] = MsgResource;
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 9 || DataCenter.PlatformInfo.UI_Platform == 22)
                    {
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform.ToString());
                        Int32 index = -1;
                        index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null ? X.Source.ToString().Contains("pack://application:,,,/RENNEZO Engine;Component/Resources/Img/") : false));

                        if (index != -1)
                        {
                            ResourceDictionary MsgResource = new ResourceDictionary();
                            MsgResource.Source = new Uri($"pack://application:,,,/RENNEZO Engine;Component/Resources/Img/Light.xaml", UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[index] = MsgResource;
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 3)
                    {
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform.ToString());
                        Int32 index = -1;
                        index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null ? X.Source.ToString().Contains("pack://application:,,,/RENNEZO Engine;Component/Resources/Img/") : false));

                        if (index != -1)
                        {
                            ResourceDictionary MsgResource = new ResourceDictionary();
                            MsgResource.Source = new Uri($"pack://application:,,,/RENNEZO Engine;Component/Resources/Img/EVA_Dark.xaml", UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[index] = MsgResource;
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 4)
                    {
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform.ToString());
                        Int32 index = -1;
                        index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null ? X.Source.ToString().Contains("pack://application:,,,/RENNEZO Engine;Component/Resources/Img/") : false));

                        if (index != -1)
                        {
                            ResourceDictionary MsgResource = new ResourceDictionary();
                            MsgResource.Source = new Uri($"pack://application:,,,/RENNEZO Engine;Component/Resources/Img/EVA_Light.xaml", UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[index] = MsgResource;
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 7)
                    {
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform.ToString());
                        Int32 index = -1;
                        index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null ? X.Source.ToString().Contains("pack://application:,,,/RENNEZO Engine;Component/Resources/Img/") : false));

                        if (index != -1)
                        {
                            ResourceDictionary MsgResource = new ResourceDictionary();
                            MsgResource.Source = new Uri($"pack://application:,,,/RENNEZO Engine;Component/Resources/Img/HighContrast.xaml", UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[index] = MsgResource;
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 10)
                    {
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform.ToString());
                        Int32 index = -1;
                        index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null ? X.Source.ToString().Contains("pack://application:,,,/RENNEZO Engine;Component/Resources/Img/") : false));

                        if (index != -1)
                        {
                            ResourceDictionary MsgResource = new ResourceDictionary();
                            MsgResource.Source = new Uri($"pack://application:,,,/RENNEZO Engine;Component/Resources/Img/MonsterHunter.xaml", UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[index] = MsgResource;
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 11)
                    {
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform.ToString());
                        Int32 index = -1;
                        index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null ? X.Source.ToString().Contains("pack://application:,,,/RENNEZO Engine;Component/Resources/Img/") : false));

                        if (index != -1)
                        {
                            ResourceDictionary MsgResource = new ResourceDictionary();
                            MsgResource.Source = new Uri($"pack://application:,,,/RENNEZO Engine;Component/Resources/Img/STALKER2.xaml", UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[index] = MsgResource;
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 12)
                    {
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform.ToString());
                        Int32 index = -1;
                        index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null ? X.Source.ToString().Contains("pack://application:,,,/RENNEZO Engine;Component/Resources/Img/") : false));

                        if (index != -1)
                        {
                            ResourceDictionary MsgResource = new ResourceDictionary();
                            MsgResource.Source = new Uri($"pack://application:,,,/RENNEZO Engine;Component/Resources/Img/Disney.xaml", UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[index] = MsgResource;
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 13)
                    {
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform.ToString());
                        Int32 index = -1;
                        index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null ? X.Source.ToString().Contains("pack://application:,,,/RENNEZO Engine;Component/Resources/Img/") : false));

                        if (index != -1)
                        {
                            ResourceDictionary MsgResource = new ResourceDictionary();
                            MsgResource.Source = new Uri($"pack://application:,,,/RENNEZO Engine;Component/Resources/Img/MLG_Light.xaml", UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[index] = MsgResource;
                        }
                    }
                    // Code 14 is tested on its own, and since every earlier test checks a
                    // different value, each code reaches at most one replacement.
                    if (DataCenter.PlatformInfo.UI_Platform == 14)
                    {
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform.ToString());
                        Int32 index = -1;
                        index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null ? X.Source.ToString().Contains("pack://application:,,,/RENNEZO Engine;Component/Resources/Img/") : false));

                        if (index != -1)
                        {
                            ResourceDictionary MsgResource = new ResourceDictionary();
                            MsgResource.Source = new Uri($"pack://application:,,,/RENNEZO Engine;Component/Resources/Img/MLG_Dark.xaml", UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[index] = MsgResource;
                        }
                    }
                }
                catch (Exception e)
                {
                    // After a failure, such as no theme dictionary being found, the same
                    // code-to-theme mapping is used with Light as the default. The result is
                    // appended to the end rather than replacing by index, so it takes precedence
                    // over any theme loaded earlier.
                    DataCenter.Print("Transfer_StructData : " + e.Message);
                    ResourceDictionary MsgResource = new ResourceDictionary();
                    switch (DataCenter.PlatformInfo.UI_Platform)
                    {
                        case 1:
                        case 6:
                        case 21:
                            MsgResource.Source = new Uri($"pack://application:,,,/RENNEZO Engine;Component/Resources/Img/Dark.xaml", UriKind.RelativeOrAbsolute);
                            break;
                        case 2:
                        case 5:
                        case 9:
                        case 22:
                            MsgResource.Source = new Uri($"pack://application:,,,/RENNEZO Engine;Component/Resources/Img/Light.xaml", UriKind.RelativeOrAbsolute);
                            break;
                        case 3:
                            MsgResource.Source = new Uri($"pack://application:,,,/RENNEZO Engine;Component/Resources/Img/EVA_Dark.xaml", UriKind.RelativeOrAbsolute);
                            break;
                        case 4:
                            MsgResource.Source = new Uri($"pack://application:,,,/RENNEZO Engine;Component/Resources/Img/EVA_Light.xaml", UriKind.RelativeOrAbsolute);
                            break;
                        case 7:
                            MsgResource.Source = new Uri($"pack://application:,,,/RENNEZO Engine;Component/Resources/Img/HighContrast.xaml", UriKind.RelativeOrAbsolute);
                            break;
                        case 10:
                            MsgResource.Source = new Uri($"pack://application:,,,/RENNEZO Engine;Component/Resources/Img/MonsterHunter.xaml", UriKind.RelativeOrAbsolute);
                            break;
                        case 11:
                            MsgResource.Source = new Uri($"pack://application:,,,/RENNEZO Engine;Component/Resources/Img/STALKER2.xaml", UriKind.RelativeOrAbsolute);
                            break;
                        case 12:
                            MsgResource.Source = new Uri($"pack://application:,,,/RENNEZO Engine;Component/Resources/Img/Disney.xaml", UriKind.RelativeOrAbsolute);
                            break;
                        case 13:
                            MsgResource.Source = new Uri($"pack://application:,,,/RENNEZO Engine;Component/Resources/Img/MLG_Light.xaml", UriKind.RelativeOrAbsolute);
                            break;
                        case 14:
                            MsgResource.Source = new Uri($"pack://application:,,,/RENNEZO Engine;Component/Resources/Img/MLG_Dark.xaml", UriKind.RelativeOrAbsolute);
                            break;
                        default:
                            MsgResource.Source = new Uri($"pack://application:,,,/RENNEZO Engine;Component/Resources/Img/Light.xaml", UriKind.RelativeOrAbsolute);
                            break;
                    }
                    Application.Current.Resources.MergedDictionaries.Add(MsgResource);
                }
            }
        }

        /// <summary>
        /// Handles host commands identified by their leading eight bytes and always returns an
        /// empty array. Show and Hide are only logged; the language command carries the new LCID in
        /// the bytes after that header.
        /// </summary>
        public Byte[] Transfer_Command(Byte[] SourceData)
        {
            Byte[] result = new Byte[0];
            try
            {
                if (SourceData != null)
                {
                    // CompareBytes is called with offset 0 and length 8, and a result of 0 is
                    // treated as a match. A null SourceData skips every branch and returns the
                    // empty array.
                    if (C_API.CompareBytes(SourceData, DataCenter.CMD_DCv2_Show, 0, 8) == 0)
                    {
                        DataCenter.Print("AI Engine Get Command : Show");
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_DCv2_Hide, 0, 8) == 0)
                    {
                        DataCenter.Print("AI Engine Get Command : Hide");
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                    {
                        DataCenter.Print("AI Engine Get Command : Language");
                        // The LCID is read from the first four bytes after the header with
                        // BitConverter, which uses the machine's byte order. For a 12-byte command
                        // tmp_LCID holds bytes 8 to 11. A payload shorter than four bytes makes
                        // ToUInt32 throw; the outer catch then logs it, and DisplayLCID, the
                        // dictionary and DisplayName all stay as they were.
                        Byte[] tmp_LCID = new Byte[SourceData.Length - 8];
                        Array.Copy(SourceData, 8, tmp_LCID, 0, tmp_LCID.Length);
                        DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(tmp_LCID, 0);
                        try
                        {
                            Int32 index = -1;
                            // The language dictionary is replaced at its own index, so it keeps
                            // its place ahead of the theme. If no language dictionary is merged,
                            // First throws; if no file exists for the new LCID, setting Source
                            // throws. Either way the message is logged and DisplayName still runs
                            // below.
                            index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null ? X.Source.ToString().Contains("pack://application:,,,/RENNEZO Engine;Component/MultiLang/") : false));

                            if (index != -1)
                            {
                                ResourceDictionary MsgResource = new ResourceDictionary();
                                MsgResource.Source = new Uri($"pack://application:,,,/RENNEZO Engine;Component/MultiLang/" + DataCenter.PlatformInfo.DisplayLCID.ToString() + ".xaml", UriKind.RelativeOrAbsolute);
                                Application.Current.Resources.MergedDictionaries[index] = MsgResource;
                            }
                        }
                        catch (Exception e)
                        {
                            DataCenter.Print(e.Message.ToString());
                        }
                        // DisplayName runs after the dictionary swap, so it reads the title from
                        // the new language dictionary.
                        DisplayName();
                    }
                }
            }
            catch (Exception e)
            {
                DataCenter.Print(e.Message);
            }
            return result;
        }

        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            // Stores the host's feedback handler in DataCenter.Transfer_ToUI; this method itself
            // calls nothing on it.
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        #endregion
    }
}
