/*
 * Implements the host's plugin interface for one component. The host hands over the ID, the
 * platform info and a feedback delegate, calls MainEntry to register, then MapToContent to place
 * the component's WPF page in a host grid, and forwards byte commands through Transfer_Command.
 * State lives in static DataCenter members, so the page, the language ResourceDictionary, the
 * display-name array and the reusable status command are shared by these calls and by the registry
 * watcher callback. MainEntry, the show command and the watcher callback each work out one
 * availability byte from GalreLio.GalreLio.device_list and send it back through
 * DataCenter.Transfer_ToUI. Transfer_StructData and the language command replace merged
 * dictionaries on the page so that theme images and strings follow the host.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Linq;
using System.Management;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using NorraNor;

namespace NorraNor
{
    /// <summary>
    /// The class has no instance fields. Its state is the static watcher plus static DataCenter
    /// members, so every instance sees the same page, the same watcher and the same language
    /// dictionary.
    /// </summary>
    public class PluginClass : IPlugin_UI
    {
        #region EventHandle

        /// <summary>
        /// Static, so the process holds one WMI subscription however often MainEntry runs.
        /// MainEntry creates and starts it only while it is null, and Release stops and disposes
        /// it.
        /// </summary>
        private static ManagementEventWatcher EventRegistryDataWatcher;

        #endregion

        #region 介面實作

        /// <summary>
        /// function for setting ComponentID that you got form AE team
        /// </summary>
        /// <param name="int"> input your ID </param>
        /// <returns> null </returns>
        public void ComponentID(int ID)
        {
            // This class only stores the ID and never reads it back.
            DataCenter.ComponentID = ID;
        }

        /// <summary>
        /// Command for returns own ComponentName
        /// </summary>
        /// <param name="void"> null </param>
        /// <returns>
        /// ComponentName
        /// </returns>
        public string ComponentName()
        {
            // ComponentName is also put into every pack URI in this class as the assembly name, so
            // it must match the assembly that holds the Resources/Langs, Resources/Custom and
            // Resources/Image folders.
            return DataCenter.ComponentName;
        }

        /// <summary>
        /// Command for returns FeatureName list
        /// </summary>
        /// <param name="void"> null </param>
        /// <returns>
        /// FeatureName list
        /// </returns>
        public string[] FeatureName()
        {
            return DataCenter.FeatureName;
        }

        /// <summary>
        /// command for returns each FeatureName DisplayName
        /// </summary>
        /// <param name="void"> null </param>
        /// <returns>
        /// FeatureName DisplayName
        /// </returns>
        public string[] DisplayName()
        {
            // Returns the shared array itself, not a copy. MainEntry and the language command may
            // replace it, or overwrite its first element with a localized title.
            return DataCenter.DisplayName;
        }

        /// <summary>
        /// For C# UI object, you can addChild in here.
        /// </summary>
        /// <param name="void"> null </param>
        /// <returns>
        /// return result for addLogicalChild successfully or failed.
        /// 1: "Command success."
        /// 0: "Command fail."
        /// </returns>
        public int MainEntry()
        {
            // The result starts at 0 and becomes 1 only after the registry check passes. Later
            // failures in this method are logged or swallowed and do not set it back to 0.
            int result = 0;
            // When GetKeyValue gives null or an empty string for Version, registration ends with 0
            // before the watcher, the data file or the UI are touched.
            if (string.IsNullOrEmpty(C_Registry.GetKeyValue(@"Component\PELRAVEL Router", "Version")))
            {
                return result;
            }
            result = 1;

            // WQL string literals treat a backslash as an escape, so each backslash in the
            // registry root is doubled. For example, a root of A\B becomes A\\B, which gives
            // KeyPath='A\\B\\Component\\My Device'. The query fires when the device_list value
            // under that HKEY_LOCAL_MACHINE key changes. Path_Reg_Root comes from PlatformInfo, so
            // Transfer_StructData has to run before MainEntry.
            WqlEventQuery query = new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE "
       + "Hive='HKEY_LOCAL_MACHINE' AND " + "KeyPath='" + DataCenter.PlatformInfo.Path_Reg_Root.Replace(@"\", @"\\") + @"\\Component\\My Device' AND ValueName='device_list'");
            // The null guard keeps repeated MainEntry calls from adding a second subscription and
            // a second EventArrived handler.
            if (EventRegistryDataWatcher == null)
            {
                EventRegistryDataWatcher = new ManagementEventWatcher(query);
                // The handler is attached before Start so that events delivered as soon as the
                // subscription begins reach it.
                EventRegistryDataWatcher.EventArrived += EventRegistryDataWatcher_EventArrived;
                EventRegistryDataWatcher.Start();
            }
            try
            {
                // The file is read from the platform data folder given in PlatformInfo. A read or
                // parse failure is only logged with its stack trace, and registration continues.
                string strData = C_File.GetFileContent($"{DataCenter.PlatformInfo.Path_Data}\\PELRAVEL RouterData.dat");
                // An empty file skips UpdateFeatureFlagList, so the feature flag list keeps
                // whatever it held before.
                if (strData != "")
                {
                    GalreLio.GalreLio.UpdateFeatureFlagList(strData);
                }
            }
            catch (Exception ex) { Log.LibLogWriter(ex.StackTrace); }

            // Loads the language dictionary for the current DisplayLCID if none is loaded yet, so
            // the title lookup below has entries to read.
            Title_Content_MultiLang();

            // A fresh one-element array holding the default title. Index 0 is replaced only by a
            // non-empty localized string, so any failed lookup leaves the default in place.
            DataCenter.DisplayName = new string[] { "PELRAVEL Router" };
            try
            {
                string ResourceName = "STR_tb_PELRAVELRouter_MainPage_title";
                string strResult = "PELRAVEL Router";
                if (DataCenter.resPELRAVELRouterLangDictionary.Contains(ResourceName))
                {
                    // The cast assumes the resource is a string. A value of another type throws,
                    // and the catch logs it and keeps the default title.
                    strResult = (string)DataCenter.resPELRAVELRouterLangDictionary[ResourceName];
                    if (strResult != string.Empty && strResult != "")
                    {
                        DataCenter.DisplayName[0] = strResult;
                    }
                }
            }
            catch (Exception ex) { Log.LibLogWriter($"try DataCenter.resPELRAVELRouterLangDictionary.Contains(ResourceName) Fail! error log :{ex.StackTrace}"); }

            try
            {
                // Refreshes device_list first, so the count below reads freshly loaded entries.
                GalreLio.GalreLio.UpdateFromMyDevicePlace();
                // Only whether the count is above zero matters. For example, two available devices
                // out of five give status byte 0x01, and none out of five gives 0x02.
                int availableCnt = 0;
                for (int i = 0; i < GalreLio.GalreLio.device_list.Count; i++)
                {
                    if (GalreLio.GalreLio.device_list.ElementAt(i).Value.available)
                    {
                        availableCnt++;
                    }
                }
                if (availableCnt > 0)
                {
                    byte[] byteshow = new byte[] { 0x01 };
                    // CMD_Show_PELRAVEL_Router is reused as the outgoing message. The first 8 bytes
                    // stay as the command header, and the array is resized to 9 so that index 8
                    // carries the status byte: 0x01 when at least one device is available, 0x02
                    // otherwise.
                    Array.Resize(ref DataCenter.CMD_Show_PELRAVEL_Router, 8 + byteshow.Length);
                    Array.Copy(byteshow, 0, DataCenter.CMD_Show_PELRAVEL_Router, 8, byteshow.Length);
                }
                else
                {
                    byte[] byteable = new byte[] { 0x02 };
                    Array.Resize(ref DataCenter.CMD_Show_PELRAVEL_Router, 8 + byteable.Length);
                    Array.Copy(byteable, 0, DataCenter.CMD_Show_PELRAVEL_Router, 8, byteable.Length);
                }
                // Invoke has no null check here. If the host has not yet registered a handler
                // through Transfer_ToUI, this throws, the catch logs it, and MainEntry still
                // returns 1.
                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PELRAVEL_Router);
            }
            catch (Exception ex) { Log.LibLogWriter($"check SSDP available model Fail! error log :{ex.StackTrace}"); }

            return result;
        }

        /// <summary>
        /// Initial setting and addchild for C# UI
        /// </summary>
        /// <param name="void"> null </param>
        /// <returns>
        /// null
        /// </returns>
        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            // The page is created once and kept in DataCenter, so later calls reuse the same
            // instance and its state.
            if (DataCenter._PELRAVEL_Router == null)
            {
                try
                {
                    // Any exception from the page constructor is swallowed and the field stays
                    // null, so the next MapToContent call tries to construct it again.
                    DataCenter._PELRAVEL_Router = new NorraNor_MainWindow();
                }
                catch (Exception) { }
            }
            else
            {
                // Only calls on an already existing page run MapToConect_AutoLogin. The first call
                // only constructs the page.
                DataCenter._PELRAVEL_Router.MapToConect_AutoLogin();
            }

            // The same page instance is added to whichever grid the host passes in, so it is
            // taken off any earlier parent first.
            Panel aOldParent = DataCenter._PELRAVEL_Router?.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(DataCenter._PELRAVEL_Router);

            Grid_Content.Children.Add(DataCenter._PELRAVEL_Router);
        }

        /// <summary>
        /// for plugin release action
        /// </summary>
        /// <param name="void"> null </param>
        /// <returns>
        /// null
        /// </returns>
        public void Release()
        {
            // The page is released first. The watcher is then stopped, which ends the WMI
            // subscription, and disposed.
            if (DataCenter._PELRAVEL_Router != null)
            {
                DataCenter._PELRAVEL_Router.Release();
            }

            if (EventRegistryDataWatcher != null)
            {
                EventRegistryDataWatcher.Stop();
                EventRegistryDataWatcher.Dispose();
            }
        }
        #endregion

        #region UI And ComponentManager Interaction

        /// <summary>
        /// for UI transfer Platform's Info for UI initial settings
        /// </summary>
        /// <param name="void"> [in] Platform Info </param>
        /// <returns>
        /// null
        /// </returns>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            // Stored before anything else, because MainEntry, Title_Content_MultiLang and the
            // language command all read paths and DisplayLCID from it.
            DataCenter.PlatformInfo = PlatformInfo;

            try
            {
                // Each branch finds the merged dictionary whose Source contains the component's
                // Resources/Image/ path and replaces it at the same index with the file for that
                // UI_Platform value. Values 1, 6 and 21 pick DarkImage.xaml, and 2, 5, 9, 22, 4
                // and 8 pick LightImage.xaml. Replacing in place keeps the dictionary order, which
                // decides which entry wins when keys repeat across WPF merged dictionaries.
                if (DataCenter.PlatformInfo.UI_Platform is 1 or 6 or 21)
                {
                    // Nothing is replaced while no page exists yet. UI_Platform values not listed
                    // in any branch also leave the page unchanged.
                    if (DataCenter._PELRAVEL_Router != null)
                    {
                        int index = -1;
                        // Where(...).First() throws InvalidOperationException when no merged
                        // dictionary's Source contains the image path, and a dictionary with a
                        // null Source throws on ToString. Either way the outer catch absorbs it
                        // and the page keeps its current images.
                        index = DataCenter._PELRAVEL_Router.Resources.MergedDictionaries.IndexOf(DataCenter._PELRAVEL_Router.Resources.MergedDictionaries.Where(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Image/", DataCenter.ComponentName))).First());
                        if (index != -1)
                        {
                            var ResourceDictionaryitem = new ResourceDictionary();
                            ResourceDictionaryitem.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Image/DarkImage.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                            DataCenter._PELRAVEL_Router.Resources.MergedDictionaries[index] = ResourceDictionaryitem;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform is 2 or 5 or 9 or 22)
                {
                    if (DataCenter._PELRAVEL_Router != null)
                    {
                        int index = -1;
                        index = DataCenter._PELRAVEL_Router.Resources.MergedDictionaries.IndexOf(DataCenter._PELRAVEL_Router.Resources.MergedDictionaries.Where(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Image/", DataCenter.ComponentName))).First());
                        if (index != -1)
                        {
                            var ResourceDictionaryitem = new ResourceDictionary();
                            ResourceDictionaryitem.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Image/LightImage.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                            DataCenter._PELRAVEL_Router.Resources.MergedDictionaries[index] = ResourceDictionaryitem;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 3)
                {
                    if (DataCenter._PELRAVEL_Router != null)
                    {
                        int index = -1;
                        if (index != -1)
                        {
                            var ResourceDictionaryitem = new ResourceDictionary();
                            ResourceDictionaryitem.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Image/DarkImage.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                            DataCenter._PELRAVEL_Router.Resources.MergedDictionaries[index] = ResourceDictionaryitem;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    if (DataCenter._PELRAVEL_Router != null)
                    {
                        int index = -1;
                        index = DataCenter._PELRAVEL_Router.Resources.MergedDictionaries.IndexOf(DataCenter._PELRAVEL_Router.Resources.MergedDictionaries.Where(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Image/", DataCenter.ComponentName))).First());
                        if (index != -1)
                        {
                            var ResourceDictionaryitem = new ResourceDictionary();
                            ResourceDictionaryitem.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Image/LightImage.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                            DataCenter._PELRAVEL_Router.Resources.MergedDictionaries[index] = ResourceDictionaryitem;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 8)
                {
                    if (DataCenter._PELRAVEL_Router != null)
                    {
                        int index = -1;
                        index = DataCenter._PELRAVEL_Router.Resources.MergedDictionaries.IndexOf(DataCenter._PELRAVEL_Router.Resources.MergedDictionaries.Where(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Image/", DataCenter.ComponentName))).First());
                        if (index != -1)
                        {
                            var ResourceDictionaryitem = new ResourceDictionary();
                            ResourceDictionaryitem.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Image/LightImage.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                            DataCenter._PELRAVEL_Router.Resources.MergedDictionaries[index] = ResourceDictionaryitem;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 7)
                {
                    // Value 7 selects HighContrast.xaml.
                    if (DataCenter._PELRAVEL_Router != null)
                    {
                        int index = -1;
                        index = DataCenter._PELRAVEL_Router.Resources.MergedDictionaries.IndexOf(DataCenter._PELRAVEL_Router.Resources.MergedDictionaries.Where(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Image/", DataCenter.ComponentName))).First());
                        if (index != -1)
                        {
                            var ResourceDictionaryitem = new ResourceDictionary();
                            ResourceDictionaryitem.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Image/HighContrast.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                            DataCenter._PELRAVEL_Router.Resources.MergedDictionaries[index] = ResourceDictionaryitem;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                {
                    if (DataCenter._PELRAVEL_Router != null)
                    {
                        int index = -1;
                        index = DataCenter._PELRAVEL_Router.Resources.MergedDictionaries.IndexOf(DataCenter._PELRAVEL_Router.Resources.MergedDictionaries.Where(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Image/", DataCenter.ComponentName))).First());
                        if (index != -1)
                        {
                            var ResourceDictionaryitem = new ResourceDictionary();
                            ResourceDictionaryitem.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Image/MHImage.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                            DataCenter._PELRAVEL_Router.Resources.MergedDictionaries[index] = ResourceDictionaryitem;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                {
                    if (DataCenter._PELRAVEL_Router != null)
                    {
                        int index = -1;
                        index = DataCenter._PELRAVEL_Router.Resources.MergedDictionaries.IndexOf(DataCenter._PELRAVEL_Router.Resources.MergedDictionaries.Where(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Image/", DataCenter.ComponentName))).First());
                        if (index != -1)
                        {
                            var ResourceDictionaryitem = new ResourceDictionary();
                            ResourceDictionaryitem.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Image/Stalker2Image.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                            DataCenter._PELRAVEL_Router.Resources.MergedDictionaries[index] = ResourceDictionaryitem;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 12)
                {
                    if (DataCenter._PELRAVEL_Router != null)
                    {
                        int index = -1;
                        index = DataCenter._PELRAVEL_Router.Resources.MergedDictionaries.IndexOf(DataCenter._PELRAVEL_Router.Resources.MergedDictionaries.Where(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Image/", DataCenter.ComponentName))).First());
                        if (index != -1)
                        {
                            var ResourceDictionaryitem = new ResourceDictionary();
                            ResourceDictionaryitem.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Image/ToyStory.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                            DataCenter._PELRAVEL_Router.Resources.MergedDictionaries[index] = ResourceDictionaryitem;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 13)
                {
                    // Uses the same file as value 15. Values 14 and 16 likewise share
                    // MLG_S_Dark.xaml.
                    if (DataCenter._PELRAVEL_Router != null)
                    {
                        int index = -1;
                        index = DataCenter._PELRAVEL_Router.Resources.MergedDictionaries.IndexOf(DataCenter._PELRAVEL_Router.Resources.MergedDictionaries.Where(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Image/", DataCenter.ComponentName))).First());
                        if (index != -1)
                        {
                            var ResourceDictionaryitem = new ResourceDictionary();
                            ResourceDictionaryitem.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Image/MLG_S_Light.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                            DataCenter._PELRAVEL_Router.Resources.MergedDictionaries[index] = ResourceDictionaryitem;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 14)
                {
                    if (DataCenter._PELRAVEL_Router != null)
                    {
                        int index = -1;
                        index = DataCenter._PELRAVEL_Router.Resources.MergedDictionaries.IndexOf(DataCenter._PELRAVEL_Router.Resources.MergedDictionaries.Where(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Image/", DataCenter.ComponentName))).First());
                        if (index != -1)
                        {
                            var ResourceDictionaryitem = new ResourceDictionary();
                            ResourceDictionaryitem.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Image/MLG_S_Dark.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                            DataCenter._PELRAVEL_Router.Resources.MergedDictionaries[index] = ResourceDictionaryitem;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 15)
                {
                    if (DataCenter._PELRAVEL_Router != null)
                    {
                        int index = -1;
                        index = DataCenter._PELRAVEL_Router.Resources.MergedDictionaries.IndexOf(DataCenter._PELRAVEL_Router.Resources.MergedDictionaries.Where(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Image/", DataCenter.ComponentName))).First());
                        if (index != -1)
                        {
                            var ResourceDictionaryitem = new ResourceDictionary();
                            ResourceDictionaryitem.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Image/MLG_S_Light.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                            DataCenter._PELRAVEL_Router.Resources.MergedDictionaries[index] = ResourceDictionaryitem;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 16)
                {
                    if (DataCenter._PELRAVEL_Router != null)
                    {
                        int index = -1;
                        index = DataCenter._PELRAVEL_Router.Resources.MergedDictionaries.IndexOf(DataCenter._PELRAVEL_Router.Resources.MergedDictionaries.Where(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Image/", DataCenter.ComponentName))).First());
                        if (index != -1)
                        {
                            var ResourceDictionaryitem = new ResourceDictionary();
                            ResourceDictionaryitem.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Image/MLG_S_Dark.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                            DataCenter._PELRAVEL_Router.Resources.MergedDictionaries[index] = ResourceDictionaryitem;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// function for UI sent command out
        /// </summary>
        /// <param name="void"> [in] byte[] SourceData </param>
        /// <returns>
        /// null
        /// </returns>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            // A null SourceData, or one whose header matches none of the stored commands, is
            // ignored. Every path returns an empty array.
            if (SourceData != null)
            {
                // Commands are recognized by comparing the range from offset 0 with length 8
                // against the stored command arrays, tested in this order. Whatever follows those
                // eight bytes is payload.
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    // The payload starts after the eight-byte header. BitConverter.ToUInt32 reads
                    // its first four bytes, so a payload shorter than four bytes throws out of
                    // this method, because this part has no try. For example, payload 09 04 00 00
                    // on a little-endian machine gives 1033.
                    byte[] DisplayLCIDByte = new byte[SourceData.Length - 8];
                    Array.Copy(SourceData, 8, DisplayLCIDByte, 0, DisplayLCIDByte.Length);
                    DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(DisplayLCIDByte, 0);
                    DisplayName();
                    // Clearing the field forces Title_Content_MultiLang to load the file for the
                    // new DisplayLCID, since it only loads while the field is null.
                    DataCenter.resPELRAVELRouterLangDictionary = null;
                    Title_Content_MultiLang();
                    if (DataCenter._PELRAVEL_Router != null)
                    {
                        int index = -1;
                        try
                        {
                            // Finds the page's Langs dictionary so it can be replaced at the same
                            // index with Langs/{DisplayLCID}.xaml. The page is then given the new
                            // ID through iSystemDefaultLangID before Transfer_Lang is called.
                            index = DataCenter._PELRAVEL_Router.Resources.MergedDictionaries.IndexOf(DataCenter._PELRAVEL_Router.Resources.MergedDictionaries.Where(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Langs", DataCenter.ComponentName))).First());
                            if (index != -1)
                            {
                                var ResourceDictionaryitem = new ResourceDictionary();
                                // Setting Source loads the XAML at once, so a missing file for
                                // this LCID throws here and control passes to the fallback below.
                                ResourceDictionaryitem.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Langs/{1}.xaml", DataCenter.ComponentName, DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
                                DataCenter._PELRAVEL_Router.Resources.MergedDictionaries[index] = ResourceDictionaryitem;
                                DataCenter._PELRAVEL_Router.iSystemDefaultLangID = DataCenter.PlatformInfo.DisplayLCID;
                                DataCenter._PELRAVEL_Router.Transfer_Lang();

                                string ResourceName = "STR_tb_PELRAVELRouter_MainPage_title";
                                string strResult = "PELRAVEL Router";
                                // If DataCenter.resPELRAVELRouterLangDictionary failed to load,
                                // this throws. The catch then falls back to the 1033 resources and
                                // the default title.
                                if (DataCenter.resPELRAVELRouterLangDictionary.Contains(ResourceName))
                                {
                                    strResult = (string)DataCenter.resPELRAVELRouterLangDictionary[ResourceName];
                                    if (strResult != string.Empty && strResult != "")
                                    {
                                        DataCenter.DisplayName[0] = strResult;
                                    }
                                }
                            }
                        }
                        catch
                        {
                            try
                            {
                                // The index is still -1 only when the lookup itself failed, that
                                // is, when no Langs dictionary exists. The fallback therefore runs
                                // only when there is a slot to fill.
                                if (index != -1)
                                {
                                    var ResourceDictionaryitem = new ResourceDictionary();
                                    ResourceDictionaryitem.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Langs/1033.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                                    DataCenter._PELRAVEL_Router.Resources.MergedDictionaries[index] = ResourceDictionaryitem;
                                    DataCenter._PELRAVEL_Router.iSystemDefaultLangID = 1033;
                                    // The fallback restores the default title together with the
                                    // 1033 strings, so the title and the page text stay in the
                                    // same language.
                                    DataCenter.DisplayName[0] = "PELRAVEL Router";
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        //for Resources/Custom
                        index = -1;
                        try
                        {
                            // The Custom dictionary follows the same steps on its own: its own
                            // index, a file for the LCID and a 1033 fallback. A failure in the
                            // Langs replacement does not stop this one.
                            index = DataCenter._PELRAVEL_Router.Resources.MergedDictionaries.IndexOf(DataCenter._PELRAVEL_Router.Resources.MergedDictionaries.Where(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Custom", DataCenter.ComponentName))).First());
                            if (index != -1)
                            {
                                var ResourceDictionaryitem = new ResourceDictionary();
                                ResourceDictionaryitem.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Custom/{1}.xaml", DataCenter.ComponentName, DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
                                DataCenter._PELRAVEL_Router.Resources.MergedDictionaries[index] = ResourceDictionaryitem;
                            }
                        }
                        catch
                        {
                            try
                            {
                                if (index != -1)
                                {
                                    var ResourceDictionaryitem = new ResourceDictionary();
                                    ResourceDictionaryitem.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Custom/1033.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                                    DataCenter._PELRAVEL_Router.Resources.MergedDictionaries[index] = ResourceDictionaryitem;
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    else
                    {
                        // Without a page, only the display name is rebuilt, from the language
                        // dictionary that Title_Content_MultiLang just loaded. Any lookup failure
                        // is swallowed and leaves the default title.
                        DataCenter.DisplayName = new string[] { "PELRAVEL Router" };
                        try
                        {
                            string ResourceName = "STR_tb_PELRAVELRouter_MainPage_title";
                            string strResult = "PELRAVEL Router";
                            if (DataCenter.resPELRAVELRouterLangDictionary.Contains(ResourceName))
                            {
                                strResult = (string)DataCenter.resPELRAVELRouterLangDictionary[ResourceName];
                                if (strResult != string.Empty && strResult != "")
                                {
                                    DataCenter.DisplayName[0] = strResult;
                                }
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }
                }

                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_DCv2_Hide, 0, 8) == 0)
                {
                    try
                    {
                        if (DataCenter._PELRAVEL_Router != null)
                        {
                            // The hide command stops the page content and the show command starts
                            // it. Both do nothing while no page exists.
                            DataCenter._PELRAVEL_Router.StopContent();
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_DCv2_Show, 0, 8) == 0)
                {
                    try
                    {
                        if (DataCenter._PELRAVEL_Router != null)
                        {
                            DataCenter._PELRAVEL_Router.StartContent();
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Show_PELRAVEL_Router, 0, 8) == 0)
                {
                    // This header is the same array that the status code resizes to nine bytes.
                    // Only the first eight bytes are compared, so a status byte left from an
                    // earlier send does not affect matching.
                    try
                    {
                        bool available = false;
                        // Unlike MainEntry and the watcher callback, this does not call
                        // UpdateFromMyDevicePlace first. It uses device_list as it currently
                        // stands.
                        for (int i = 0; i < GalreLio.GalreLio.device_list.Count; i++)
                        {
                            if (GalreLio.GalreLio.device_list.ElementAt(i).Value.available)
                            {
                                available = true;
                            }
                        }
                        var byteshow = new byte[] { 0x01 };
                        var byteable = new byte[] { 0x02 };
                        if (available)
                        {
                            Array.Resize(ref DataCenter.CMD_Show_PELRAVEL_Router, 8 + byteshow.Length);
                            Array.Copy(byteshow, 0, DataCenter.CMD_Show_PELRAVEL_Router, 8, byteshow.Length);
                        }
                        else
                        {
                            Array.Resize(ref DataCenter.CMD_Show_PELRAVEL_Router, 8 + byteable.Length);
                            Array.Copy(byteable, 0, DataCenter.CMD_Show_PELRAVEL_Router, 8, byteable.Length);
                        }
                        // The null-conditional call skips sending when no host handler has been
                        // registered yet.
                        DataCenter.Transfer_ToUI?.Invoke("MainUI", DataCenter.CMD_Show_PELRAVEL_Router);
                    }
                    catch (Exception)
                    {
                    }
                }
            }



            return new byte[0];
        }

        /// <summary>
        /// function for UI prepared the same melody with it
        /// </summary>
        /// <param name="delegate"> [in] CommandHandler HID </param>
        /// <returns>
        /// null
        /// </returns>
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            // The stored handler is the only way back to the host. MainEntry, the show command and
            // the watcher callback all send the status command through it with the target name
            // "MainUI".
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        /// <summary>
        /// for call LibCommonAPI transfer system LCID to get the same language definition by inputing ResourceName as key
        /// </summary>
        /// <param name="ResourceName"> [in] Resource Name in Resources file </param>
        /// <returns>
        /// resource lang content
        /// </returns>
        public string Transfer_MultiLang(string ResourceName)
        {
            // Makes sure a dictionary is loaded for the current DisplayLCID before the lookup. An
            // already loaded dictionary is not reloaded here.
            Title_Content_MultiLang();

            if (!string.IsNullOrEmpty(ResourceName))
            {
                if (DataCenter.resPELRAVELRouterLangDictionary != null)
                {
                    // The host's utility title key is an alias for the page's own title resource
                    // key.
                    if (ResourceName == "T_PELRAVEL Router_Utility_Title")
                    {
                        ResourceName = "STR_tb_PELRAVELRouter_MainPage_title";
                    }
                    // A key missing from the dictionary, a value that is not a string (the cast
                    // throws), or an empty value all fall through to the default title. For
                    // example, an unknown key returns "PELRAVEL Router".
                    try
                    {
                        string strResult = "PELRAVEL Router";
                        if (DataCenter.resPELRAVELRouterLangDictionary.Contains(ResourceName))
                        {
                            strResult = (string)DataCenter.resPELRAVELRouterLangDictionary[ResourceName];
                            if (!string.IsNullOrEmpty(strResult))
                            {
                                return strResult;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    return "PELRAVEL Router";
                }
                else if (ResourceName == "T_PELRAVEL Router_Utility_Title")
                {
                    return "PELRAVEL Router";
                }
                else if (ResourceName == "T_PELRAVEL Router_Utility_Desc")
                {
                    return "PELRAVEL Router";
                }
                return "PELRAVEL Router";
            }
            return "PELRAVEL Router";
        }

        /// <summary>
        /// Loads the component's Langs/{DisplayLCID}.xaml into the shared dictionary only while the
        /// field is null. Repeated calls therefore do nothing, and a language change must clear the
        /// field first, as Transfer_Command does.
        /// </summary>
        private void Title_Content_MultiLang()
        {
            if (DataCenter.resPELRAVELRouterLangDictionary == null)
            {
                try
                {
                    DataCenter.resPELRAVELRouterLangDictionary = new ResourceDictionary();
                    // Setting Source loads the file at once. When no file exists for the LCID,
                    // this throws and the catch points the same dictionary at Langs/1033.xaml. The
                    // field is already non-null by then, so even if that fails too, nothing is
                    // retried until the field is cleared again.
                    DataCenter.resPELRAVELRouterLangDictionary.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Langs/{1}.xaml", DataCenter.ComponentName, DataCenter.PlatformInfo.DisplayLCID), UriKind.RelativeOrAbsolute);
                }
                catch (Exception)
                {
                    try
                    {
                        DataCenter.resPELRAVELRouterLangDictionary.Source = new Uri(string.Format(@"pack://application:,,,/{0};Component/Resources/Langs/1033.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Returns the value of Registry key name
        /// </summary>
        /// <param name="hKey">Registry hives</param>
        /// <param name="sRegPath">Registry path</param>
        /// <param name="sValueName">Key name</param>
        /// <param name="hKeyView">
        /// Virtual registry view, KEY_WOW64_32KEY / KEY_WOW64_64KEY
        /// hKeyView = Registry32/Registry64
        /// </param>
        /// <returns></returns>
        private static object RegistryReadValue(RegistryHive hKey, string sRegPath,
          string sValueName, RegistryView hKeyView = RegistryView.Registry32)
        {
            // Opens the hive in the requested view, 32-bit unless the caller passes Registry64. On
            // 64-bit Windows a path is therefore read from the 32-bit view by default.
            try
            {
                RegistryKey reg = RegistryKey.OpenBaseKey(hKey, hKeyView);
                // Opened read-only. A missing subkey gives null, and GetValue with a null default
                // also gives null for a missing value name. Any exception returns null as well, so
                // callers cannot tell a missing value from a failure.
                reg = reg.OpenSubKey(sRegPath, false);
                if (reg != null)
                {
                    return reg.GetValue(sValueName, null);
                }
            }
            catch (Exception)
            {

            }
            return null;
        }

        /// <summary>
        /// ManagementEventWatcher raises this on a worker thread, not the UI thread, whenever the
        /// device_list value changes. With a page in place, the page handles the event itself.
        /// Without one, this works out the availability byte the same way MainEntry does and sends
        /// it to the host.
        /// </summary>
        private void EventRegistryDataWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            try
            {
                if (DataCenter._PELRAVEL_Router != null)
                {

                    DataCenter._PELRAVEL_Router.EventRegistryDataWatcher_EventArrived(sender, e);
                }
                else
                {
                    // Refreshes device_list first, so the availability check sees the changed
                    // registry data.
                    GalreLio.GalreLio.UpdateFromMyDevicePlace();
                    bool available = false;
                    for (int i = 0; i < GalreLio.GalreLio.device_list.Count; i++)
                    {
                        if (GalreLio.GalreLio.device_list.ElementAt(i).Value.available)
                        {
                            available = true;
                        }
                    }
                    var byteshow = new byte[] { 0x01 };
                    var byteable = new byte[] { 0x02 };
                    if (available)
                    {
                        Array.Resize(ref DataCenter.CMD_Show_PELRAVEL_Router, 8 + byteshow.Length);
                        Array.Copy(byteshow, 0, DataCenter.CMD_Show_PELRAVEL_Router, 8, byteshow.Length);
                    }
                    else
                    {
                        Array.Resize(ref DataCenter.CMD_Show_PELRAVEL_Router, 8 + byteable.Length);
                        Array.Copy(byteable, 0, DataCenter.CMD_Show_PELRAVEL_Router, 8, byteable.Length);
                    }
                    // Invoke has no null check. If no host handler is registered yet, it throws,
                    // and the catch logs the message and stack trace.
                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PELRAVEL_Router);
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter($"EventRegistryDataWatcher :{ex.Message}{ex.StackTrace}");
            }
        }
    }
}
