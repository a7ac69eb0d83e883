/*
 * Hosts a lighting page whose constructor merges language and theme resource dictionaries and
 * builds a spinning loading indicator, while MainEntry stores the instance in MainData.main_entry
 * and starts a thread that queues ProcessLoading's work onto the DataCenter._Mystic_Light
 * dispatcher. That work copies DataCenter.List_Struct_PartItem into MainData.List_PartItem, picks
 * a data file, starts registry and device watchers, and places a new MainWindow in Cv_MainPage in
 * one of six layouts. The layout depends on DataCenter.bPELRAVEL, on the first part item's
 * ItemType and on whether the list is empty. Each layout builds the shared DataCenter.str_device
 * string in the form ML_x;label;AB_y, sends it to the main UI as a byte message and stores it in
 * the registry. CheckDisplayName later reads or rewrites the label field of that same string, and
 * UpdateAIEngineMultiLanguage writes per-scenario style names to the registry and notifies the
 * module whose Component is "AI Engine".
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light
{
    /// <summary>
    /// UC_Mystic_Light.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Mystic_LightClass : UserControl
    {
        private bool bFirstTimeLoadMLData;
        /// <summary>
        /// Replaced by MainEntry just before it is returned, so this initial value never reaches a
        /// caller through MainEntry.
        /// </summary>
        private int InitFeatures = 0x0000270F;
        /// <summary>
        /// Holds the endless rotation of Image_Loading built in the constructor; ProcessLoading
        /// calls Stop on it after the page has been laid out.
        /// </summary>
        public System.Windows.Media.Animation.Storyboard story = new System.Windows.Media.Animation.Storyboard();
        private static ushort usSystemDefaultLangID = 1033;
        /// <summary>
        /// InitializeComponent must run first because Image_Loading and Cv_MainPage are XAML
        /// elements that only exist once it has run.
        /// </summary>
        public UC_Mystic_LightClass()
        {
            this.InitializeComponent();
            #region Loading Animation
            // Animates from 0 to 3600 degrees over 20 seconds, that is ten full turns at 180
            // degrees per second. Because 3600 is a whole multiple of 360, the restart from 0
            // under RepeatBehavior.Forever lands on the same angle and the spinner shows no jump.
            System.Windows.Media.Animation.DoubleAnimation myDoubleAnimation = new System.Windows.Media.Animation.DoubleAnimation(0, 360 * 10, new Duration(TimeSpan.FromSeconds(20)));
            // A fresh RotateTransform gives the property path RenderTransform.Angle something to
            // resolve against; without it the storyboard would have no Angle property to animate
            // on this image.
            Image_Loading.RenderTransform = new RotateTransform();
            Storyboard.SetTarget(myDoubleAnimation, Image_Loading);
            Storyboard.SetTargetProperty(myDoubleAnimation, new PropertyPath("RenderTransform.Angle"));
            myDoubleAnimation.RepeatBehavior = RepeatBehavior.Forever;
            // The animation is only added to the storyboard here; nothing in the constructor
            // begins it.
            this.story.Children.Add(myDoubleAnimation);
            #endregion Loading Animation
            // Runs in the constructor so the string resources looked up by TryFindResource in
            // ProcessLoading and CheckDisplayName are merged before either of them runs.
            SetLanguageDictionary();
        }

        /// <summary>
        /// Returns at once with the value 9999 while the page loads in the background; callers
        /// cannot use the return value to learn that loading has finished.
        /// </summary>
        public int MainEntry()
        {
            this.InitFeatures = 9999;
            // Publishes this control through MainData.main_entry before loading starts, so other
            // code can reach it while ProcessLoading is still queued.
            MainData.main_entry = this;
            // The new thread does nothing but queue ProcessLoading's body onto a dispatcher and
            // then ends, so MainEntry does not wait for any of the layout work.
            Thread thread_loading = new Thread(new ThreadStart(() =>
            {
                ProcessLoading();
            }));
            thread_loading.Start();
            return this.InitFeatures;
        }
        #region Loading

        /// <summary>
        /// Fills MainData.List_PartItem, chooses and reads a data file, picks one of six layouts,
        /// starts watchers, reports the result to the main UI and finally hides the loading
        /// indicator. Every step runs inside one queued dispatcher action, so the steps run in
        /// order, and an exception stops all later steps, including the hiding of the indicator.
        /// </summary>
        private void ProcessLoading()
        {
            // The body creates a MainWindow and changes Cv_MainPage's children, which WPF requires
            // to be done on a dispatcher thread, so the work is queued on the dispatcher of
            // DataCenter._Mystic_Light rather than run on the bare loading thread.
            DataCenter._Mystic_Light.Dispatcher.InvokeAsync(new Action(() =>
            {
                MainData.LogMessage.WriteErrLog("UC_Mystic_LightClass ProcessLoading Start");
                // A new list is assigned on every run, so loading twice replaces the earlier items
                // instead of appending to them.
                MainData.List_PartItem = new List<PartItem>();
                // Copies each source struct into a PartItem field by field; the ToList calls give
                // each PartItem its own List objects rather than the source's collections.
                for (int i = 0; i < DataCenter.List_Struct_PartItem.Count; i++)
                {
                    PartItem item = new PartItem();
                    item.Index = DataCenter.List_Struct_PartItem[i].Index;
                    item.ItemType = DataCenter.List_Struct_PartItem[i].ItemType;
                    // Numeric flags become booleans by an exact test: only the value 1 gives true,
                    // and 0, 2 or any other value gives false. StyleIsEnabled and RGBMode below
                    // follow the same rule.
                    item.LEDEffect = (DataCenter.List_Struct_PartItem[i].LEDEffect == 1 ? true : false);
                    item.MainDevice = DataCenter.List_Struct_PartItem[i].MainDevice;
                    item.Chipest = DataCenter.List_Struct_PartItem[i].Chipest.ToList();
                    item.ShowName = DataCenter.List_Struct_PartItem[i].ShowName;
                    item.DeviceName = DataCenter.List_Struct_PartItem[i].DeviceName.ToList();
                    item.StyleIsEnabled = (DataCenter.List_Struct_PartItem[i].StyleIsEnabled == 1 ? true : false);
                    item.Style = DataCenter.List_Struct_PartItem[i].Style.ToList();
                    item.StyleID = DataCenter.List_Struct_PartItem[i].StyleID.ToList();
                    item.StyleText = DataCenter.List_Struct_PartItem[i].StyleText.ToList();
                    item.StyleSelectIndex = DataCenter.List_Struct_PartItem[i].StyleSelectIndex;
                    // ExtendParameter1 is copied only when the source has one; otherwise the
                    // PartItem's field keeps its initial value.
                    if (DataCenter.List_Struct_PartItem[i].ExtendParameter1 != null)
                    {
                        item.ExtendParameter1 = DataCenter.List_Struct_PartItem[i].ExtendParameter1.ToList();
                    }
                    // Only indices 0, 1 and 2 of the source colour are read, each passed through
                    // Convert.ToByte into a fresh three-byte array, so every PartItem holds
                    // exactly one red, green and blue value.
                    item.DefaultRGBValue = new byte[3];
                    item.DefaultRGBValue[0] = Convert.ToByte(DataCenter.List_Struct_PartItem[i].DefaultRGBValue[0]);
                    item.DefaultRGBValue[1] = Convert.ToByte(DataCenter.List_Struct_PartItem[i].DefaultRGBValue[1]);
                    item.DefaultRGBValue[2] = Convert.ToByte(DataCenter.List_Struct_PartItem[i].DefaultRGBValue[2]);
                    // The current colour gets its own array separate from DefaultRGBValue, so
                    // changing one later does not alter the other.
                    item.RGBValue = new byte[3];
                    item.RGBValue[0] = Convert.ToByte(DataCenter.List_Struct_PartItem[i].RGBValue[0]);
                    item.RGBValue[1] = Convert.ToByte(DataCenter.List_Struct_PartItem[i].RGBValue[1]);
                    item.RGBValue[2] = Convert.ToByte(DataCenter.List_Struct_PartItem[i].RGBValue[2]);
                    item.RGBMode = (DataCenter.List_Struct_PartItem[i].RGBMode == 1 ? true : false);
                    item.Speed = DataCenter.List_Struct_PartItem[i].Speed;
                    item.Brightness = DataCenter.List_Struct_PartItem[i].Brightness;
                    item.Filter_Device = DataCenter.List_Struct_PartItem[i].Filter_Device;
                    item.Filter_Style = DataCenter.List_Struct_PartItem[i].Filter_Style.ToList();

                    MainData.List_PartItem.Add(item);
                }
                #region Check Online Data
                // Two candidate files share the name "Mystic Light Online Data.dat", one under
                // Data and one under a download folder, both relative to DataCenter.InstallPath.
                // When both exist the newer one, by GetOnlineDataTime, is used.
                string strOnlineData_Path = string.Empty;
                string strOnlineDataRuntime_Path = "Data\\Mystic Light Online Data.dat";
                string strOnlineDataDownload_Path = "Mystic Light\\Mystic Light Online Data.dat";
                if (File.Exists(DataCenter.InstallPath + strOnlineDataRuntime_Path) == true && File.Exists(DataCenter.InstallPath + strOnlineDataDownload_Path) == true)
                {
                    long lcontentDataTime = 0;
                    lcontentDataTime = MainData.GetOnlineDataTime(DataCenter.InstallPath + strOnlineDataRuntime_Path);

                    // The test is strictly greater, so a tie keeps the runtime copy. Example:
                    // runtime time 100 and download time 120 selects the download copy; both at
                    // 100 selects the runtime copy.
                    if (MainData.GetOnlineDataTime(DataCenter.InstallPath + strOnlineDataDownload_Path) > lcontentDataTime)
                    {
                        strOnlineData_Path = DataCenter.InstallPath + strOnlineDataDownload_Path;
                    }
                    else
                    {
                        strOnlineData_Path = DataCenter.InstallPath + strOnlineDataRuntime_Path;
                    }
                }
                else if (File.Exists(DataCenter.InstallPath + strOnlineDataRuntime_Path) == true)
                {
                    strOnlineData_Path = DataCenter.InstallPath + strOnlineDataRuntime_Path;
                }
                else if (File.Exists(DataCenter.InstallPath + strOnlineDataDownload_Path) == true)
                {
                    strOnlineData_Path = DataCenter.InstallPath + strOnlineDataDownload_Path;
                }
                else
                {
                    // With neither file present this is the runtime path again, so the File.Exists
                    // test that follows fails and the UI Define file is read instead.
                    strOnlineData_Path = DataCenter.InstallPath + "Data\\Mystic Light Online Data.dat";
                }
                if (File.Exists(strOnlineData_Path) == true)
                {
                    // Both calls read the chosen online data file; SupportMixEffect is only
                    // assigned on this path and keeps its earlier value when the fallback below is
                    // taken.
                    MainData.GetUIDefine(strOnlineData_Path);
                    MainData.SupportMixEffect = MainData.IsSupportMixEffect(strOnlineData_Path);
                }
                else
                {
                    // Without any online data file, DataCenter.List_FileUI_Define is filled
                    // straight from the contents of "Mystic Light UI Define.dat" under the install
                    // path.
                    DataCenter.List_FileUI_Define = C_File.GetFileContent_List(DataCenter.InstallPath + "Data\\Mystic Light UI Define.dat");
                }
                #endregion Check Online Data
                // True when the platform manufacturer string contains either of two substrings,
                // ignoring letter case; the flag selects the first group of three layouts below,
                // while the other three layouts serve every other manufacturer.
                DataCenter.bPELRAVEL = DataCenter.PlatformInfo.Manufacturer.IndexOf("syvano", StringComparison.OrdinalIgnoreCase) > -1 || DataCenter.PlatformInfo.Manufacturer.IndexOf("pelravel", StringComparison.OrdinalIgnoreCase) > -1;


                if (MainData.List_PartItem.Count > 0)
                {
                    // Only the first chipset of the first part item decides whether the background
                    // poll below is started.
                    if (MainData.List_PartItem[0].Chipest[0] == EnumChipest.NUC126_7D26)
                    {
                        // The loop has no exit, so this task keeps refreshing
                        // DataCenter.b7D62_4483 once a second for as long as the process runs,
                        // independently of the dispatcher work that continues below.
                        Task.Factory.StartNew(new Action(() =>
                        {
                            while (true)
                            {

                                int iData = 0;
                                iData = C_Registry.GetKeyIntValue("Component\\Mystic Light\\LCD", "4483Controllable");
                                string sData = "";
                                sData = C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "4483Ready");
                                // Both values must agree: the integer must be 1 and the string
                                // must be exactly "1". Any other pairing, such as 1 with "0",
                                // clears the flag on that pass.
                                if (iData == 1 && sData == "1")
                                {
                                    DataCenter.b7D62_4483 = true;
                                }
                                else
                                {
                                    DataCenter.b7D62_4483 = false;
                                }
                                Thread.Sleep(1000);

                            }
                        }));
                    }
                }

                // Any part item, not only the first, whose MainDevice matches one of the four
                // device IDs turns on the hook, and SetHook is called once no matter how many
                // items match.
                if (MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_0DB0&PID_0D3B") > -1 ||
                    MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_0DB0&PID_0D5B") > -1 ||
                    MainData.List_PartItem.FindIndex(x => x.MainDevice == Class_VERSA300Elite.DeviceID) > -1 ||
                    MainData.List_PartItem.FindIndex(x => x.MainDevice == Class_VERSA_WIRELESS_MLG_EDITION.DeviceID) > -1)
                {
                    MainData.class_F24.SetHook();//V300 add function Hook ctrl+Shift+1/2/3
                }
                #region Main Product UI
                if (DataCenter.bPELRAVEL)                
                {
                    #region V0x/M0x Products
                    // First layout for the flagged manufacturer: the list is non-empty and the
                    // first item's ItemType contains "M0" or "V0". It alone starts the extra
                    // controller watchers and the keeper-command watcher.
                    if (MainData.List_PartItem.Count > 0 &&
                        (MainData.List_PartItem[0].ItemType.IndexOf("M0") > -1 || MainData.List_PartItem[0].ItemType.IndexOf("V0") > -1))
                    {
                        // Each layout repeats this setup: a new MainWindow, initialised before it
                        // is attached, replaces whatever Cv_MainPage held, so there is only ever
                        // one MainWindow child.
                        MainData.main_window = new MainWindow();
                        MainData.main_window.Initial();
                        Cv_MainPage.Children.Clear();
                        Cv_MainPage.Children.Add(MainData.main_window);
                        // Product layouts show the main canvas and keep the ambient canvas hidden;
                        // only the ambient layouts change this.
                        MainData.main_window.CanvasMain.Visibility = Visibility.Visible;
                        MainData.main_window.CanvasAmbi.Visibility = Visibility.Hidden;

                        C_Watcher.StartWatcher(MainData.main_window.PowerEventWatcher_EventArrived);
                        // In the flagged-manufacturer layouts the value is 2 on the Global
                        // platform and 1 elsewhere; the other three layouts always set 2.
                        if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.Global)
                        {
                            MainData.iPartItemType = 2;
                        }
                        else
                        {
                            MainData.iPartItemType = 1;
                        }

                        #region GameMode
                        // The game-mode watcher starts only if its GameData registry key exists,
                        // under "Base Module" on the Global platform and under "Gaming Mode"
                        // elsewhere. Any exception from the check or the watcher is swallowed so
                        // the page still loads.
                        try
                        {
                            if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.Global)
                            {
                                if (C_Registry.IsKeyExist("Component\\Base Module\\GameData"))
                                {
                                    C_Watcher.StartWatcher(MainData.main_window.GameModeSettingEventWatcher_EventArrived);
                                }
                                // Only in this layout and only on the Global platform; unlike the
                                // game-mode watcher it does not depend on the GameData key.
                                C_Watcher.StartWatcher(MainData.main_window.Reg_ML_Keeper_CMD_Apply_EventWatcher_EventArrived);
                            }
                            else
                            {
                                if (C_Registry.IsKeyExist("Component\\Gaming Mode\\GameData"))
                                {
                                    C_Watcher.StartWatcher(MainData.main_window.GameModeSettingEventWatcher_EventArrived);
                                }
                            }
                        }
                        catch
                        {
                        }
                        // Started outside the try in every layout, so an exception here is not
                        // swallowed and ends the queued loading action.
                        C_Watcher.StartWatcher(MainData.main_window.MAGDeviceChangedEventWatcher_EventArrived);
                        #endregion GameMode
                        #region (1026) Ti5 OLED  Button

                        // Each controller block writes an Apply DWORD into that controller's
                        // MysticLightSync key, starts the matching MainWindow watcher and sets a
                        // "1" flag under LED. Each block has its own try, so a throw skips the
                        // rest of that block only and the next block still runs.
                        try
                        {
                            MainData.SetExternalKeyIntValue("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\KnobController\\MysticLightSync\\", "Apply", 2, RegistryValueKind.DWord);
                            C_Watcher.StartWatcher(MainData.main_window.Ti5_OLEDBTNEventWatcher_EventArrived);

                            MainData.SetRegKey("LED", "Ti5_UI", "1", RegistryValueKind.String);
                        }
                        catch
                        {
                        }
                        #endregion (1026) Ti5 OLED  Button
                        #region (1045) TridentX2 OLED  Button
                        try
                        {
                            MainData.SetExternalKeyIntValue("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\MEG_HMI\\MysticLightSync\\", "Apply", 2, RegistryValueKind.DWord);
                            C_Watcher.StartWatcher(MainData.main_window.TridentX2EventWatcher_EventArrived);

                            MainData.SetRegKey("LED", "TridentX2_UI", "1", RegistryValueKind.String);
                        }
                        catch
                        {
                        }
                        #endregion (1045) TridentX2 OLED  Button
                        #region (1046)VisionX OLED  Button
                        try
                        {
                            // This block writes 0 to Apply where the neighbouring controller
                            // blocks write 2.
                            MainData.SetExternalKeyIntValue("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\MEG_VisionX\\MysticLightSync\\", "Apply", 0, RegistryValueKind.DWord);
                            C_Watcher.StartWatcher(MainData.main_window.VisionXEventWatcher_EventArrived);

                            MainData.SetRegKey("LED", "VisionX_UI", "1", RegistryValueKind.String);
                        }
                        catch
                        {
                        }
                        #endregion (1046)VisionX OLED  Button
                        #region 1111 MEG381 Button
                        // Unlike the three controller blocks above, this one runs only when some
                        // part item's MainDevice equals this device ID.
                        if (MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_1038&PID_1136") > -1)
                        {
                            try
                            {
                                MainData.SetExternalKeyIntValue("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\MEG381CQR_Knob\\MysticLightSync\\", "Apply", 2, RegistryValueKind.DWord);
                                C_Watcher.StartWatcher(MainData.main_window.MEG38_OLEDBTNEventWatcher_EventArrived);

                                MainData.SetRegKey("LED", "MEG38_UI", "1", RegistryValueKind.String);
                            }
                            catch
                            {
                            }
                        }
                        #endregion 1111 MEG381 Button
                        #region (1074) SIO5567D  Button
                        try
                        {
                            MainData.SetExternalKeyIntValue("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\G Key Controller\\MysticLightSync\\", "Apply", 2, RegistryValueKind.DWord);
                            C_Watcher.StartWatcher(MainData.main_window.SIO5567D_BTNEventWatcher_EventArrived);

                            MainData.SetRegKey("LED", "SIO5567D_UI", "1", RegistryValueKind.String);
                        }
                        catch
                        {
                        }
                        #endregion (1074) SIO5567D  Button
                        #region ML&AB
                        // DataCenter.str_device holds three semicolon-separated fields,
                        // ML_<0|1>;<label>;AB_<0|1>. CheckDisplayName splits it on ';' and reads
                        // fields 0 and 2, so the field count and order must stay. This layout
                        // requires a non-empty list, so the first field is always ML_1.
                        DataCenter.str_device = "ML_";
                        DataCenter.str_device += MainData.List_PartItem.Count > 0 ? "1" : "0";

                        // TryFindResource returns null for a missing key, and ?.ToString() plus
                        // string concatenation turn that into an empty middle field instead of an
                        // exception.
                        DataCenter.str_device = DataCenter.str_device + ";" + this.TryFindResource("StringLabelMysticLight")?.ToString();
                        // The third field reports CheckAmbientLinkList: AB_1 when it returns true,
                        // AB_0 otherwise.
                        DataCenter.str_device += MainData.CheckAmbientLinkList() ? ";AB_1" : ";AB_0";
                        // DisplayName holds the same label as the middle field, but through an
                        // as-cast, so a missing resource leaves a null entry in the array.
                        DataCenter.DisplayName = new string[] { this.TryFindResource("StringLabelMysticLight") as string };
                        // A fixed eight-byte header that the UTF-8 text of DataCenter.str_device
                        // follows; CheckDisplayName sends its update with the same header so
                        // MainUI receives one format.
                        byte[] cmd_Show_ML = { 0x03, 0x00, 0x00, 0x01, 255, 255, 255, 1 };
                        byte[] cmd_data_ML = System.Text.Encoding.UTF8.GetBytes(DataCenter.str_device);
                        // Array.Resize keeps the header bytes and adds room for the text. Example:
                        // for ML_1;X;AB_0 (11 ASCII bytes) the array grows from 8 to 19 bytes, and
                        // the copy fills indices 8 to 18.
                        Array.Resize(ref cmd_Show_ML, 8 + cmd_data_ML.Length);
                        Array.Copy(cmd_data_ML, 0, cmd_Show_ML, 8, cmd_data_ML.Length);
                        DataCenter.Transfer_ToUI("MainUI", cmd_Show_ML);
                        // The same string is stored under LED as Show_ML_AB, so the registry and
                        // the main UI receive identical text.
                        MainData.SetRegKey("LED", "Show_ML_AB", DataCenter.str_device, RegistryValueKind.String);
                        #endregion ML&AB
                        // Index 0 exists because this layout requires a non-empty list; the
                        // MBInitial value is written only for this exact MainDevice string.
                        if (MainData.List_PartItem[0].MainDevice == "Z370 GODLIKE GAMING")
                        {
                            MainData.SetRegKey("LED", "MBInitial", "start,MS-7A98", RegistryValueKind.String);
                        }
                    }
                    #endregion V0x/M0x Products
                    #region Other Product
                    else if (MainData.List_PartItem.Count > 0)
                    {
                        // Second layout for the flagged manufacturer: a non-empty list whose first
                        // ItemType has neither "M0" nor "V0". It omits the keeper-command watcher
                        // and the three unconditional controller blocks and keeps only the
                        // device-ID-gated block.
                        MainData.main_window = new MainWindow();
                        MainData.main_window.Initial();
                        Cv_MainPage.Children.Clear();
                        Cv_MainPage.Children.Add(MainData.main_window);
                        MainData.main_window.CanvasMain.Visibility = Visibility.Visible;
                        MainData.main_window.CanvasAmbi.Visibility = Visibility.Hidden;

                        C_Watcher.StartWatcher(MainData.main_window.PowerEventWatcher_EventArrived);
                        if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.Global)
                        {
                            MainData.iPartItemType = 2;
                        }
                        else
                        {
                            MainData.iPartItemType = 1;
                        }

                        #region GameMode
                        try
                        {
                            if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.Global)
                            {
                                if (C_Registry.IsKeyExist("Component\\Base Module\\GameData"))
                                {
                                    C_Watcher.StartWatcher(MainData.main_window.GameModeSettingEventWatcher_EventArrived);
                                }
                            }
                            else
                            {
                                if (C_Registry.IsKeyExist("Component\\Gaming Mode\\GameData"))
                                {
                                    C_Watcher.StartWatcher(MainData.main_window.GameModeSettingEventWatcher_EventArrived);
                                }
                            }
                        }
                        catch
                        {
                        }
                        C_Watcher.StartWatcher(MainData.main_window.MAGDeviceChangedEventWatcher_EventArrived);

                        #endregion GameMode
                        #region 1111 MEG38 Button
                        if (MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_1038&PID_1136") > -1)
                        {
                            try
                            {
                                MainData.SetExternalKeyIntValue("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\MEG381CQR_Knob\\MysticLightSync\\", "Apply", 2, RegistryValueKind.DWord);
                                C_Watcher.StartWatcher(MainData.main_window.MEG38_OLEDBTNEventWatcher_EventArrived);

                                MainData.SetRegKey("LED", "MEG38_UI", "1", RegistryValueKind.String);
                            }
                            catch
                            {
                            }
                        }
                        #endregion 1111 MEG38 Button
                        #region ML&AB
                        DataCenter.str_device = "ML_";
                        DataCenter.str_device += MainData.List_PartItem.Count > 0 ? "1" : "0";

                        DataCenter.str_device = DataCenter.str_device + ";" + this.TryFindResource("StringLabelMysticLight")?.ToString();
                        DataCenter.str_device += MainData.CheckAmbientLinkList() ? ";AB_1" : ";AB_0";
                        DataCenter.DisplayName = new string[] { this.TryFindResource("StringLabelMysticLight") as string };
                        byte[] cmd_Show_ML = { 0x03, 0x00, 0x00, 0x01, 255, 255, 255, 1 };
                        byte[] cmd_data_ML = System.Text.Encoding.UTF8.GetBytes(DataCenter.str_device);
                        Array.Resize(ref cmd_Show_ML, 8 + cmd_data_ML.Length);
                        Array.Copy(cmd_data_ML, 0, cmd_Show_ML, 8, cmd_data_ML.Length);
                        DataCenter.Transfer_ToUI("MainUI", cmd_Show_ML);
                        MainData.SetRegKey("LED", "Show_ML_AB", DataCenter.str_device, RegistryValueKind.String);
                        #endregion ML&AB
                    }
                    #endregion Other Product
                    #region Ambient Mode
                    else
                    {
                        #region Ambient MOde any product
                        // Third layout for the flagged manufacturer, reached only when the list is
                        // empty. Both canvases start hidden, and only the Global platform reveals
                        // the ambient canvas.
                        MainData.main_window = new MainWindow();
                        MainData.main_window.Initial();
                        Cv_MainPage.Children.Clear();
                        Cv_MainPage.Children.Add(MainData.main_window);
                        MainData.main_window.CanvasMain.Visibility = Visibility.Hidden;
                        MainData.main_window.CanvasAmbi.Visibility = Visibility.Hidden;

                        if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.Global)
                        {
                            MainData.main_window.CanvasMain.Visibility = Visibility.Hidden;
                            MainData.main_window.CanvasAmbi.Visibility = Visibility.Visible;
                            // On the Global platform the three profile radio buttons are collapsed
                            // and the ambient-mode button is shown and checked, leaving ambient
                            // mode as the only choice.
                            MainData.main_window.RadioButton_MainDevicesProfile1.Visibility = Visibility.Collapsed;
                            MainData.main_window.RadioButton_MainDevicesProfile2.Visibility = Visibility.Collapsed;
                            MainData.main_window.RadioButton_MainDevicesProfile3.Visibility = Visibility.Collapsed;
                            MainData.main_window.RadioButton_MainAmbientMode.Visibility = Visibility.Visible;
                            MainData.main_window.RadioButton_MainAmbientMode.IsChecked = true;
                        }

                        C_Watcher.StartWatcher(MainData.main_window.PowerEventWatcher_EventArrived);
                        if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.Global)
                        {
                            MainData.iPartItemType = 2;
                        }
                        else
                        {
                            MainData.iPartItemType = 1;
                        }

                        #region GameMode
                        try
                        {
                            if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.Global)
                            {
                                if (C_Registry.IsKeyExist("Component\\Base Module\\GameData"))
                                {
                                    C_Watcher.StartWatcher(MainData.main_window.GameModeSettingEventWatcher_EventArrived);
                                }
                            }
                            else
                            {
                                if (C_Registry.IsKeyExist("Component\\Gaming Mode\\GameData"))
                                {
                                    C_Watcher.StartWatcher(MainData.main_window.GameModeSettingEventWatcher_EventArrived);
                                }
                            }
                        }
                        catch
                        {
                        }
                        C_Watcher.StartWatcher(MainData.main_window.MAGDeviceChangedEventWatcher_EventArrived);

                        #endregion GameMode
                        #region ML&AB
                        DataCenter.str_device = "ML_";
                        DataCenter.str_device += MainData.List_PartItem.Count > 0 ? "1" : "0";
                        // With an ambient link list present, the label switches to the
                        // StringLabelAmbientLink resource and the string becomes ML_1;<label>;AB_1
                        // even though no part items exist. Otherwise it is ML_0;<label>;AB_0.
                        if (MainData.CheckAmbientLinkList())
                        {
                            DataCenter.str_device = "ML_1;" + this.TryFindResource("StringLabelAmbientLink")?.ToString();
                            DataCenter.DisplayName = new string[] { this.TryFindResource("StringLabelAmbientLink") as string };
                            DataCenter.str_device += ";AB_1";
                        }
                        else
                        {
                            DataCenter.str_device = DataCenter.str_device + ";" + this.TryFindResource("StringLabelMysticLight")?.ToString();
                            DataCenter.DisplayName = new string[] { this.TryFindResource("StringLabelMysticLight") as string };
                            DataCenter.str_device += ";AB_0";
                        }
                        // Override: if the LED value "MCU FW Check Error" equals FAIL in any
                        // letter case, or the current user is not an administrator, the string
                        // becomes ML_1;<label>;AB_1 with the StringLabelMysticLight label and the
                        // main canvas is shown. DisplayName keeps whatever was set just above.
                        if (MainData.GetRegKey("LED", "MCU FW Check Error").ToUpperInvariant() == "FAIL" ||
                            (DataCenter.PlatformInfo.CurUserIsAdmin.Equals(false)) == true)
                        {
                            DataCenter.str_device = "ML_1;" + this.TryFindResource("StringLabelMysticLight")?.ToString();
                            DataCenter.str_device += ";AB_1";
                            MainData.main_window.CanvasMain.Visibility = Visibility.Visible;
                        }
                        // Same header, resize and copy as in the other layouts; the text sent is
                        // whichever string survived the override check.
                        byte[] cmd_Show_ML = { 0x03, 0x00, 0x00, 0x01, 255, 255, 255, 1 };
                        byte[] cmd_data_ML = System.Text.Encoding.UTF8.GetBytes(DataCenter.str_device);
                        Array.Resize(ref cmd_Show_ML, 8 + cmd_data_ML.Length);
                        Array.Copy(cmd_data_ML, 0, cmd_Show_ML, 8, cmd_data_ML.Length);
                        DataCenter.Transfer_ToUI("MainUI", cmd_Show_ML);
                        MainData.SetRegKey("LED", "Show_ML_AB", DataCenter.str_device, RegistryValueKind.String);
                        #endregion ML&AB
                        #endregion Ambient MOde any product
                    }
                    #endregion Ambient Mode
                }
                else if (MainData.List_PartItem.Count > 0 && MainData.List_PartItem[0].ItemType.IndexOf("V0") > -1)
                {
                    // Flag clear and the first ItemType contains "V0". Apart from that condition,
                    // this layout runs the same steps as the next one, with iPartItemType fixed at
                    // 2 on every platform.
                    MainData.main_window = new MainWindow();
                    MainData.main_window.Initial();
                    Cv_MainPage.Children.Clear();
                    Cv_MainPage.Children.Add(MainData.main_window);
                    MainData.main_window.CanvasMain.Visibility = Visibility.Visible;
                    MainData.main_window.CanvasAmbi.Visibility = Visibility.Hidden;

                    C_Watcher.StartWatcher(MainData.main_window.PowerEventWatcher_EventArrived);
                    MainData.iPartItemType = 2;

                    #region GameMode
                    try
                    {
                        // Same GameData key choice as the flagged layouts, but without the
                        // keeper-command watcher on the Global platform.
                        if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.Global)
                        {
                            if (C_Registry.IsKeyExist("Component\\Base Module\\GameData"))
                            {
                                C_Watcher.StartWatcher(MainData.main_window.GameModeSettingEventWatcher_EventArrived);
                            }
                        }
                        else
                        {
                            if (C_Registry.IsKeyExist("Component\\Gaming Mode\\GameData"))
                            {
                                C_Watcher.StartWatcher(MainData.main_window.GameModeSettingEventWatcher_EventArrived);
                            }
                        }
                    }
                    catch
                    {
                    }
                    C_Watcher.StartWatcher(MainData.main_window.MAGDeviceChangedEventWatcher_EventArrived);

                    #endregion GameMode
                    #region 1111 MEG381 Button
                    // Of the controller blocks, only this device-ID-gated one exists outside the
                    // first flagged layout.
                    if (MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_1038&PID_1136") > -1)
                    {
                        try
                        {
                            MainData.SetExternalKeyIntValue("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\MEG381CQR_Knob\\MysticLightSync\\", "Apply", 2, RegistryValueKind.DWord);
                            C_Watcher.StartWatcher(MainData.main_window.MEG38_OLEDBTNEventWatcher_EventArrived);

                            MainData.SetRegKey("LED", "MEG38_UI", "1", RegistryValueKind.String);
                        }
                        catch
                        {
                        }
                    }
                    #endregion 1111 MEG381 Button
                    #region ML&AB
                    // The list is non-empty here, so the string always starts ML_1, and the AB
                    // field again follows CheckAmbientLinkList.
                    DataCenter.str_device = "ML_";
                    DataCenter.str_device += MainData.List_PartItem.Count > 0 ? "1" : "0";

                    DataCenter.str_device = DataCenter.str_device + ";" + this.TryFindResource("StringLabelMysticLight")?.ToString();
                    DataCenter.str_device += MainData.CheckAmbientLinkList() ? ";AB_1" : ";AB_0";
                    DataCenter.DisplayName = new string[] { this.TryFindResource("StringLabelMysticLight") as string };
                    byte[] cmd_Show_ML = { 0x03, 0x00, 0x00, 0x01, 255, 255, 255, 1 };
                    byte[] cmd_data_ML = System.Text.Encoding.UTF8.GetBytes(DataCenter.str_device);
                    Array.Resize(ref cmd_Show_ML, 8 + cmd_data_ML.Length);
                    Array.Copy(cmd_data_ML, 0, cmd_Show_ML, 8, cmd_data_ML.Length);
                    DataCenter.Transfer_ToUI("MainUI", cmd_Show_ML);
                    MainData.SetRegKey("LED", "Show_ML_AB", DataCenter.str_device, RegistryValueKind.String);
                    #endregion ML&AB
                }
                else if (MainData.List_PartItem.Count > 0)
                {
                    // Flag clear and a non-empty list whose first ItemType lacks "V0"; the steps
                    // match the layout above.
                    MainData.main_window = new MainWindow();
                    MainData.main_window.Initial();
                    Cv_MainPage.Children.Clear();
                    Cv_MainPage.Children.Add(MainData.main_window);
                    MainData.main_window.CanvasMain.Visibility = Visibility.Visible;
                    MainData.main_window.CanvasAmbi.Visibility = Visibility.Hidden;

                    C_Watcher.StartWatcher(MainData.main_window.PowerEventWatcher_EventArrived);
                    MainData.iPartItemType = 2;

                    #region GameMode
                    try
                    {
                        if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.Global)
                        {
                            if (C_Registry.IsKeyExist("Component\\Base Module\\GameData"))
                            {
                                C_Watcher.StartWatcher(MainData.main_window.GameModeSettingEventWatcher_EventArrived);
                            }
                        }
                        else
                        {
                            if (C_Registry.IsKeyExist("Component\\Gaming Mode\\GameData"))
                            {
                                C_Watcher.StartWatcher(MainData.main_window.GameModeSettingEventWatcher_EventArrived);
                            }
                        }
                    }
                    catch
                    {
                    }
                    C_Watcher.StartWatcher(MainData.main_window.MAGDeviceChangedEventWatcher_EventArrived);

                    #endregion GameMode
                    #region 1111 MEG381 Button
                    if (MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_1038&PID_1136") > -1)
                    {
                        try
                        {
                            MainData.SetExternalKeyIntValue("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\MEG381CQR_Knob\\MysticLightSync\\", "Apply", 2, RegistryValueKind.DWord);
                            C_Watcher.StartWatcher(MainData.main_window.MEG38_OLEDBTNEventWatcher_EventArrived);

                            MainData.SetRegKey("LED", "MEG38_UI", "1", RegistryValueKind.String);
                        }
                        catch
                        {
                        }
                    }
                    #endregion 1111 MEG381 Button
                    #region ML&AB
                    DataCenter.str_device = "ML_";
                    DataCenter.str_device += MainData.List_PartItem.Count > 0 ? "1" : "0";

                    DataCenter.str_device = DataCenter.str_device + ";" + this.TryFindResource("StringLabelMysticLight")?.ToString();
                    DataCenter.str_device += MainData.CheckAmbientLinkList() ? ";AB_1" : ";AB_0";
                    DataCenter.DisplayName = new string[] { this.TryFindResource("StringLabelMysticLight") as string };
                    byte[] cmd_Show_ML = { 0x03, 0x00, 0x00, 0x01, 255, 255, 255, 1 };
                    byte[] cmd_data_ML = System.Text.Encoding.UTF8.GetBytes(DataCenter.str_device);
                    Array.Resize(ref cmd_Show_ML, 8 + cmd_data_ML.Length);
                    Array.Copy(cmd_data_ML, 0, cmd_Show_ML, 8, cmd_data_ML.Length);
                    DataCenter.Transfer_ToUI("MainUI", cmd_Show_ML);
                    MainData.SetRegKey("LED", "Show_ML_AB", DataCenter.str_device, RegistryValueKind.String);
                    #endregion ML&AB
                }
                else
                {
                    #region Ambient MOde any product
                    // Flag clear and an empty list. Both canvases stay hidden, and unlike the
                    // flagged empty-list layout nothing here makes the ambient canvas visible or
                    // changes the radio buttons.
                    MainData.main_window = new MainWindow();
                    MainData.main_window.Initial();
                    Cv_MainPage.Children.Clear();
                    Cv_MainPage.Children.Add(MainData.main_window);
                    MainData.main_window.CanvasMain.Visibility = Visibility.Hidden;
                    MainData.main_window.CanvasAmbi.Visibility = Visibility.Hidden;

                    C_Watcher.StartWatcher(MainData.main_window.PowerEventWatcher_EventArrived);
                    MainData.iPartItemType = 2;

                    #region GameMode
                    try
                    {
                        if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.Global)
                        {
                            if (C_Registry.IsKeyExist("Component\\Base Module\\GameData"))
                            {
                                C_Watcher.StartWatcher(MainData.main_window.GameModeSettingEventWatcher_EventArrived);
                            }
                        }
                        else
                        {
                            if (C_Registry.IsKeyExist("Component\\Gaming Mode\\GameData"))
                            {
                                C_Watcher.StartWatcher(MainData.main_window.GameModeSettingEventWatcher_EventArrived);
                            }
                        }
                    }
                    catch
                    {
                    }
                    C_Watcher.StartWatcher(MainData.main_window.MAGDeviceChangedEventWatcher_EventArrived);

                    #endregion GameMode

                    #region ML&AB
                    DataCenter.str_device = "ML_";
                    // The list is empty on this path, so this yields ML_0 unless the override
                    // below replaces the whole string.
                    DataCenter.str_device += MainData.List_PartItem.Count > 0 ? "1" : "0";

                    DataCenter.str_device = DataCenter.str_device + ";" + this.TryFindResource("StringLabelMysticLight")?.ToString();
                    DataCenter.DisplayName = new string[] { this.TryFindResource("StringLabelMysticLight") as string };

                    // CheckAmbientLinkList is not consulted in this layout, so the third field is
                    // AB_0 until the override.
                    DataCenter.str_device += ";AB_0";
                    // Same override as the flagged empty-list layout: a FAIL firmware-check value
                    // or a non-administrator user gives ML_1;<label>;AB_1 and a visible main
                    // canvas.
                    if (MainData.GetRegKey("LED", "MCU FW Check Error").ToUpperInvariant() == "FAIL" ||
                        (DataCenter.PlatformInfo.CurUserIsAdmin.Equals(false)) == true)
                    {
                        DataCenter.str_device = "ML_1;" + this.TryFindResource("StringLabelMysticLight")?.ToString();
                        DataCenter.str_device += ";AB_1";
                        MainData.main_window.CanvasMain.Visibility = Visibility.Visible;
                    }
                    byte[] cmd_Show_ML = { 0x03, 0x00, 0x00, 0x01, 255, 255, 255, 1 };
                    byte[] cmd_data_ML = System.Text.Encoding.UTF8.GetBytes(DataCenter.str_device);
                    Array.Resize(ref cmd_Show_ML, 8 + cmd_data_ML.Length);
                    Array.Copy(cmd_data_ML, 0, cmd_Show_ML, 8, cmd_data_ML.Length);
                    DataCenter.Transfer_ToUI("MainUI", cmd_Show_ML);
                    MainData.SetRegKey("LED", "Show_ML_AB", DataCenter.str_device, RegistryValueKind.String);
                    #endregion ML&AB
                    #endregion Ambient MOde any product
                }
                #endregion Main Product UI

                // Runs after whichever layout was chosen: the end is logged, MainUI is told to
                // hide its pop-up mask, the loading canvas is collapsed and the spinner storyboard
                // is stopped.
                MainData.LogMessage.WriteErrLog("UC_Mystic_LightClass ProcessLoading End");
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                Canvas_Loading.Visibility = Visibility.Collapsed;
                story.Stop();
            }));
        }
        #endregion Loading
        #region Event
        /// <summary>
        /// It will call up when user click the thumb from custom window.
        /// Drags the active window.
        /// </summary>
        /// <param name="sender">From Defult custom control</param>
        /// <param name="e">From Defult custom control</param>

        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            // Drags the window whose IsActive is true; WPF's DragMove only works while the left
            // mouse button is held down, which holds inside a mouse-button handler.
            Window win = System.Windows.Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            win.DragMove();
        }
        #endregion Event
        #region CallBack
        /// <summary>
        /// Replaces this assembly's previously merged resource dictionaries with a fresh set: a
        /// Mobile dictionary, a language dictionary chosen by DisplayLCID with 1033 as fallback,
        /// and a theme dictionary chosen by UI_Platform.
        /// </summary>
        private void SetLanguageDictionary()
        {
            // Matches are collected first and removed in a second loop, because removing from
            // MergedDictionaries while a foreach walks it would invalidate the enumerator.
            List<ResourceDictionary> dictionaryList = new List<ResourceDictionary>();
            foreach (ResourceDictionary mergedDictionary in System.Windows.Application.Current.Resources.MergedDictionaries)
            {
                if (mergedDictionary.Source != null)
                {
                    // Only dictionaries whose Source starts with this assembly's pack prefix are
                    // removed, and other components' dictionaries stay. The theme URI below shares
                    // that prefix, so a repeated call also removes the earlier theme and leaves
                    // one theme merged.
                    if (mergedDictionary.Source.ToString().Contains("pack://application:,,,/UC_Mystic Light;Component/"))
                    {
                        dictionaryList.Add(mergedDictionary);
                    }
                }
            }

            for (int i = 0; i < dictionaryList.Count; i++)
            {
                System.Windows.Application.Current.Resources.MergedDictionaries.Remove(dictionaryList[i]);
            }
            #region LangdictionaryUri
            ResourceDictionary dictionary = new ResourceDictionary();
            ResourceDictionary dictionaryMobiles = new ResourceDictionary();
            // Both Source assignments share one try. If loading Mobile.xaml throws, the language
            // dictionary is never attempted and goes straight to 1033; if only the DisplayLCID
            // file throws, Mobile keeps its Source and is still merged.
            try
            {
                dictionaryMobiles.Source = new Uri(string.Format("pack://application:,,,/UC_Mystic Light;Component/Langs/Mobile.xaml"), UriKind.RelativeOrAbsolute);

                dictionary.Source = new Uri(
                    string.Format(
                        "pack://application:,,,/UC_Mystic Light;Component/Langs/{0}.xaml",
                        DataCenter.PlatformInfo.DisplayLCID),
                        UriKind.RelativeOrAbsolute);
            }
            catch (Exception)
            {
                try
                {
                    // 1033.xaml is the fallback; if it throws too, the language dictionary has no
                    // Source and is skipped by the null check below.
                    dictionary.Source = new Uri(
                    "pack://application:,,,/UC_Mystic Light;Component/Langs/1033.xaml",
                        UriKind.RelativeOrAbsolute);
                }
                catch (Exception)
                {
                }
            }
            // Mobile is merged before the language dictionary; with merged dictionaries the later
            // one wins on a duplicate key, so language strings override Mobile ones.
            if (dictionaryMobiles.Source != null)
            {
                System.Windows.Application.Current.Resources.MergedDictionaries.Add(dictionaryMobiles);
            }
            if (dictionary.Source != null)
            {
                System.Windows.Application.Current.Resources.MergedDictionaries.Add(dictionary);
            }
            #endregion LangdictionaryUri
            #region MergedDictionariesUri
            ResourceDictionary ResDictionary = new ResourceDictionary();
            try
            {
                // Maps DataCenter.PlatformInfo.UI_Platform to a theme file. Several platforms
                // share one file, and any value not listed falls to the default branch, which
                // loads the Gaming theme.
                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case (int)Enum_UIPlatform.GamingUI:
                    case (int)Enum_UIPlatform.AfterburnerUI:
                    case (int)Enum_UIPlatform.AORUSUI:
                    case 21:
                        ResDictionary.Source = new Uri("pack://application:,,,/UC_Mystic Light;Component/Resources/Img/Gaming.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case (int)Enum_UIPlatform.CreatorCenterUI:
                    case (int)Enum_UIPlatform.C12550Level:
                    case (int)Enum_UIPlatform.StealthUI:
                        ResDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Mystic Light;Component/Resources/Img/CreateCenter.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case (int)Enum_UIPlatform.EVADarkUI:
                        ResDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Mystic Light;Component/Resources/Img/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case (int)Enum_UIPlatform.EVALightUI:
                        ResDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Mystic Light;Component/Resources/Img/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case (int)Enum_UIPlatform.HighContrastUI:
                        ResDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Mystic Light;Component/Resources/Img/HighContrast.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case (int)Enum_UIPlatform.MLGUI:
                        ResDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Mystic Light;Component/Resources/Img/MLG.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case (int)Enum_UIPlatform.MonsterHunterUI:
                        ResDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Mystic Light;Component/Resources/Img/MonsterHunter.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case (int)Enum_UIPlatform.StalkerUI:
                        ResDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Mystic Light;Component/Resources/Img/Stalker.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case (int)Enum_UIPlatform.ToyStoryUI:
                        ResDictionary.Source = new Uri("pack://application:,,,/UC_Mystic Light;Component/Resources/Img/ToyStory.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    // Both the S and M light platforms use the same MLG_S_Light file, as the two
                    // dark platforms below use MLG_S_Dark.
                    case (int)Enum_UIPlatform.MLG_S_LIGHT:
                    case (int)Enum_UIPlatform.MLG_M_LIGHT:
                        ResDictionary.Source = new Uri("pack://application:,,,/UC_Mystic Light;Component/Resources/Img/MLG_S_Light.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case (int)Enum_UIPlatform.MLG_S_DARK:
                    case (int)Enum_UIPlatform.MLG_M_DARK:
                        ResDictionary.Source = new Uri("pack://application:,,,/UC_Mystic Light;Component/Resources/Img/MLG_S_Dark.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    default:
                        ResDictionary.Source = new Uri("pack://application:,,,/UC_Mystic Light;Component/Resources/Img/Gaming.xaml", UriKind.RelativeOrAbsolute);
                        break;
                }
            }
            catch (Exception)
            {
                // This retry falls back to the Gaming theme; its pack URI is absolute, so it is
                // built with UriKind.RelativeOrAbsolute like the theme Uris above.
                ResDictionary.Source = new Uri("pack://application:,,,/UC_Mystic Light;Component/Resources/Img/Gaming.xaml", UriKind.RelativeOrAbsolute);
            }
            // Added last and without a null check, so on a key shared with the language or Mobile
            // dictionaries the theme entry wins.
            System.Windows.Application.Current.Resources.MergedDictionaries.Add(ResDictionary);
            #endregion MergedDictionariesUri
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// With action 1 it reports which label the middle field of DataCenter.str_device holds,
        /// and with action 2 it rewrites that label from type and resends the string to MainUI. Any
        /// other action returns type unchanged.
        /// </summary>
        public int CheckDisplayName(int type = 0, int action = 1)
        {
            if (action == 1)
            {
                // The StringLabelMysticLight resource is tested first, so a string containing both
                // labels yields 1. With neither label found, the incoming type is returned as
                // passed.
                if (DataCenter.str_device.IndexOf(this.TryFindResource("StringLabelMysticLight") as string) > -1)
                {
                    type = 1;
                }
                else if (DataCenter.str_device.IndexOf(this.TryFindResource("StringLabelAmbientLink") as string) > -1)
                {
                    type = 2;
                }
            }
            else if (action == 2)
            {
                // Relies on the three-field ML_x;label;AB_y form built in ProcessLoading: fields 0
                // and 2 are kept and only the middle label is replaced. Example: ML_1;A;AB_1 with
                // type 2 becomes ML_1;<StringLabelAmbientLink>;AB_1.
                string[] str_Splits = DataCenter.str_device.Split(';');
                switch (type)
                {
                    case 1:
                        DataCenter.DisplayName = new string[] { this.TryFindResource("StringLabelMysticLight") as string };
                        DataCenter.str_device = str_Splits[0] + ";" + this.TryFindResource("StringLabelMysticLight")?.ToString() + ";" + str_Splits[2];
                        break;
                    case 2:
                        DataCenter.DisplayName = new string[] { this.TryFindResource("StringLabelAmbientLink") as string };
                        DataCenter.str_device = str_Splits[0] + ";" + this.TryFindResource("StringLabelAmbientLink")?.ToString() + ";" + str_Splits[2];
                        break;
                    // For other type values, DataCenter.str_device and DisplayName stay as they
                    // were, but the message below is still sent with the current string.
                    default:
                        break;
                }

                // Same eight-byte header and UTF-8 payload layout as the messages built in
                // ProcessLoading, so MainUI parses the update in the same way as the first report.
                byte[] cmd_UpdataDevice = { 0x03, 0x00, 0x00, 0x01, 255, 255, 255, 0x01 };
                byte[] cmd_data_data = System.Text.Encoding.UTF8.GetBytes(DataCenter.str_device);
                Array.Resize(ref cmd_UpdataDevice, 8 + cmd_data_data.Length);
                Array.Copy(cmd_data_data, 0, cmd_UpdataDevice, 8, cmd_data_data.Length);
                DataCenter.Transfer_ToUI("MainUI", cmd_UpdataDevice);
            }


            return type;
        }

        /// <summary>
        /// Builds a scenario-to-style string from the first part item's styles, stores it and the
        /// StringLabelMysticLight display name in the registry, and asks the module whose Component
        /// is "AI Engine" to reload its language. It acts only when the first ItemType contains
        /// "M01", "M02" or "V01".
        /// </summary>
        public void UpdateAIEngineMultiLanguage()
        {
            try
            {
                if (MainData.List_PartItem != null && MainData.List_PartItem.Count > 0)
                {
                    if (MainData.List_PartItem[0].ItemType.IndexOf("M01") > -1 ||
                        MainData.List_PartItem[0].ItemType.IndexOf("M02") > -1 ||
                        MainData.List_PartItem[0].ItemType.IndexOf("V01") > -1)
                    {
                        string strEngineValue = string.Empty, strDisplayName = string.Empty;
                        int iIndex = -1;
                        string strStyleID = string.Empty, strStyleName = string.Empty;

                        // Style ID 66 is tried first only when the first item is V01 with an ITE10
                        // first chipset; otherwise the gaming search order is 112, 195, 67, 66,
                        // then 1.
                        if (MainData.List_PartItem[0].ItemType.IndexOf("V01") > -1)
                        {
                            if (MainData.List_PartItem[0].Chipest[0].Equals(EnumChipest.ITE10))
                            {
                                iIndex = MainData.List_PartItem[0].StyleID.FindIndex(x => x == 66);
                            }
                        }

                        if (iIndex == -1)
                        {
                            iIndex = MainData.List_PartItem[0].StyleID.FindIndex(x => x == 112);//gaming
                        }
                        if (iIndex == -1)
                        {
                            iIndex = MainData.List_PartItem[0].StyleID.FindIndex(x => x == 195);//gaming2
                        }
                        if (iIndex == -1)
                        {
                            iIndex = MainData.List_PartItem[0].StyleID.FindIndex(x => x == 67);//gaming3
                        }
                        if (iIndex == -1)
                        {
                            iIndex = MainData.List_PartItem[0].StyleID.FindIndex(x => x == 66);//gaming4
                        }
                        if (iIndex == -1)
                        {
                            iIndex = MainData.List_PartItem[0].StyleID.FindIndex(x => x == 1);//gaming5
                        }
                        if (iIndex == -1)
                        {
                            iIndex = MainData.List_PartItem[0].StyleID[1];//gaming6
                        }
                        // StyleID and Style are read as parallel lists: the position found in
                        // StyleID picks the entry of Style whose text, prefixed with StringStyle,
                        // is the resource key for the display name. A missing resource gives a
                        // null name, which concatenates as empty text.
                        strStyleID = MainData.List_PartItem[0].Style[iIndex].ToString();
                        strStyleName = (string)Application.Current.TryFindResource("StringStyle" + strStyleID);
                        // The finished value has the form
                        // Gaming:<name>;Work:<name>;Meeting:<name>;Entertainment:<name>;Default:;
                        // with each name taken from the current resources, so the registry holds
                        // the names in the active language.
                        strEngineValue += "Gaming:";
                        strEngineValue += strStyleName + ";";
                        iIndex = -1;

                        // iIndex was just reset to -1, so the work search always starts fresh
                        // here, trying style ID 208 and then 21.
                        if (iIndex == -1)
                        {
                            iIndex = MainData.List_PartItem[0].StyleID.FindIndex(x => x == 208);//work
                        }
                        if (iIndex == -1)
                        {
                            iIndex = MainData.List_PartItem[0].StyleID.FindIndex(x => x == 21);//work2
                        }
                        if (iIndex == -1)
                        {
                            iIndex = MainData.List_PartItem[0].StyleID[1];
                        }
                        strStyleID = MainData.List_PartItem[0].Style[iIndex].ToString();
                        strStyleName = (string)Application.Current.TryFindResource("StringStyle" + strStyleID);
                        strEngineValue += "Work" + ":";
                        strEngineValue += strStyleName + ";";
                        // Meeting has no search of its own and reuses the name found for Work.
                        strEngineValue += "Meeting" + ":";
                        strEngineValue += strStyleName + ";";

                        iIndex = -1;
                        if (iIndex == -1)
                        {
                            // Entertainment looks only for style ID 19 before the fallback.
                            iIndex = MainData.List_PartItem[0].StyleID.FindIndex(x => x == 19);//entertainment
                        }
                        if (iIndex == -1)
                        {
                            iIndex = MainData.List_PartItem[0].StyleID[1];
                        }
                        strStyleID = MainData.List_PartItem[0].Style[iIndex].ToString();
                        strStyleName = (string)Application.Current.TryFindResource("StringStyle" + strStyleID);
                        strEngineValue += "Entertainment" + ":";
                        strEngineValue += strStyleName + ";";
                        // The Default field is always written with an empty name.
                        strEngineValue += "Default" + ":";
                        strEngineValue += ";";

                        // Written with an empty first argument to SetRegKey, unlike the LED writes
                        // in ProcessLoading, and before the notification so the module can read
                        // the new value.
                        MainData.SetRegKey("", "AI Engine_StrProfile", strEngineValue, RegistryValueKind.String);

                        strDisplayName = (string)Application.Current.TryFindResource("StringLabelMysticLight");
                        MainData.SetRegKey("", "DisplayString", strDisplayName, RegistryValueKind.String);
                        // Pauses 10 ms after the registry writes and before the update command
                        // goes out.
                        System.Threading.Thread.Sleep(10);
                        // Only a module whose Component equals "AI Engine" exactly is notified;
                        // without one, the registry values are still updated and no message is
                        // sent.
                        int iPgs_Num = DataCenter.PlatformInfo.ModuleInfo.FindIndex(x => x.Component.Equals("AI Engine"));
                        if (iPgs_Num != -1)
                        {
                            C_Client.SendData(DataCenter.ComponentID, DataCenter.PlatformInfo.ModuleInfo[iPgs_Num].ID, DataCenter.CMD_UpdateLanguage);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as an out-of-range index during the style searches, is
                // logged with its full text and the method returns without notifying anyone.
                MainData.LogMessage.WriteErrLog("AI Engine Multi Language EX: " + ex.ToString());
            }
        }
        #endregion CallBack
    }
}
