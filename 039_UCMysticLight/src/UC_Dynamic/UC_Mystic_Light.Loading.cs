/*
 * Loads the lighting control's startup state. The constructor first merges language and theme
 * resource dictionaries into the application. MainEntry then starts a thread whose only job is to
 * queue ProcessLoading's work onto a dispatcher. That work copies device descriptions from
 * DataCenter.List_Struct_PartItem into MainData.List_PartItem, picks a data file for UI
 * definitions, and chooses one of several setup branches from the bPELRAVEL flag, the first part's
 * ItemType and whether any parts exist. Each branch creates a MainWindow, starts watchers, sends a
 * status string through DataCenter.Transfer_ToUI and mirrors it into the registry.
 */
namespace UC_Dynamic
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.ComponentModel;
    using System.IO;
    using System.Windows.Media.Animation;
    using System.Windows.Ink;
    using System.Diagnostics;
    using System.Reflection;
    using System.Threading;
    using Microsoft.Win32;
    using CS_CommonAPI;
    using CS_CommonAPI.ExtensionMethod;

    /// <summary>
    /// Interaction logic for UC_Mystic_Light.xaml
    /// </summary>
    public partial class UC_Mystic_Light : UserControl
    {
        /// <summary>
        /// Holds 1033, the same language ID whose dictionary SetLanguageDictionary loads when the
        /// platform's own language dictionary cannot be loaded.
        /// </summary>
        private static ushort usSystemDefaultLangID = 1033;

        /// <summary>
        /// Load過魔燈資料後判斷
        /// </summary>
        private Boolean bFirstTimeLoadMLData;

        /// <summary>
        /// Returned by MainEntry. It is reset to 9999 on each call before loading starts, and
        /// nothing in this file changes it later, so callers receive 9999.
        /// </summary>
        private Int32 InitFeatures = 9999;
        /// <summary>
        /// Merges the language and theme dictionaries before InitializeComponent, so resource
        /// lookups made while the XAML loads can resolve against them. Swapping the two calls may
        /// leave those lookups without the keys they need.
        /// </summary>
        public UC_Mystic_Light()
        {
            // Set language dictionary.
            SetLanguageDictionary();

            InitializeComponent();

        }

        /// <summary>
        /// Starts loading and returns at once. It records this control in MainData.main_entry, runs
        /// ProcessLoading on a new thread and returns InitFeatures without waiting, so the returned
        /// value says nothing about how loading went.
        /// </summary>
        public Int32 MainEntry()
        {

            InitFeatures = 9999;
            // Published before the thread starts, so other code can reach this control through
            // MainData while loading is still queued.
            MainData.main_entry = this;
            Thread th = new Thread(() =>
            {
                this.ProcessLoading();
            });
            // The thread is never joined. ProcessLoading only queues work with InvokeAsync, so the
            // thread ends almost as soon as it starts.
            th.Start();
            return InitFeatures;
        }
        /// <summary>
        /// Builds the runtime part list and the visible UI. All the work sits inside one
        /// InvokeAsync callback on the dispatcher of DataCenter._Mystic_Light, because it creates
        /// WPF elements, edits Cv_MainPage and reads resources, which must happen on that
        /// dispatcher's thread. The calling thread only queues the callback.
        /// </summary>
        private void ProcessLoading()
        {
            DataCenter._Mystic_Light.Dispatcher.InvokeAsync(() =>
            {
                // Start and End markers go through the error log writer, so a Start entry with no
                // matching End shows that the callback stopped partway.
                MainData.LogMessage.WriteErrLog("UC_Mystic_Light ProcessLoading Start");
                // A fresh list replaces any earlier one, so a second MainEntry call rebuilds the
                // parts instead of appending to them.
                MainData.List_PartItem = new List<PartItem>();
                // Each struct entry becomes one PartItem in the same order, so index i means the
                // same part in both lists. An empty source gives an empty list, which later
                // selects the branches for no parts.
                for (int i = 0; i < DataCenter.List_Struct_PartItem.Count; i++)
                {
                    PartItem item = new PartItem();
                    item.Index = DataCenter.List_Struct_PartItem[i].Index;
                    // ItemType is copied as is. Later branch choices search it for the substrings
                    // M0 and V0 on part 0 only.
                    item.ItemType = DataCenter.List_Struct_PartItem[i].ItemType;
                    // Integer flags become booleans: only 1 counts as true, and 0, 2 or any other
                    // value gives false. StyleIsEnabled and RGBMode use the same rule.
                    item.LEDEffect = (DataCenter.List_Struct_PartItem[i].LEDEffect == 1) ? true : false;
                    // MainDevice is later compared against fixed device IDs and names, by exact
                    // match or by substring depending on the check.
                    item.MainDevice = DataCenter.List_Struct_PartItem[i].MainDevice;
                    // ToList builds a new list from each source array, so adding or removing
                    // entries on the PartItem lists leaves the struct arrays unchanged.
                    item.Chipest = DataCenter.List_Struct_PartItem[i].Chipest.ToList();
                    item.ShowName = DataCenter.List_Struct_PartItem[i].ShowName;
                    item.DeviceName = DataCenter.List_Struct_PartItem[i].DeviceName.ToList();
                    item.StyleIsEnabled = (DataCenter.List_Struct_PartItem[i].StyleIsEnabled == 1) ? true : false;
                    item.Style = DataCenter.List_Struct_PartItem[i].Style.ToList();
                    item.StyleID = DataCenter.List_Struct_PartItem[i].StyleID.ToList();
                    item.StyleText = DataCenter.List_Struct_PartItem[i].StyleText.ToList();
                    item.StyleSelectIndex = DataCenter.List_Struct_PartItem[i].StyleSelectIndex;
                    // ExtendParameter1 is the only source array checked for null in this loop.
                    // When it is null, the item keeps whatever value PartItem gives it by default.
                    if (DataCenter.List_Struct_PartItem[i].ExtendParameter1 != null)
                    {
                        item.ExtendParameter1 = DataCenter.List_Struct_PartItem[i].ExtendParameter1.ToList();
                    }
                    // Each color gets its own new three-byte array filled from indices 0 to 2. If
                    // the source values are wider than a byte, Convert.ToByte throws
                    // OverflowException for anything outside 0 to 255 rather than truncating it.
                    item.DefaultRGBValue = new byte[3];
                    item.DefaultRGBValue[0] = Convert.ToByte(DataCenter.List_Struct_PartItem[i].DefaultRGBValue[0]);
                    item.DefaultRGBValue[1] = Convert.ToByte(DataCenter.List_Struct_PartItem[i].DefaultRGBValue[1]);
                    item.DefaultRGBValue[2] = Convert.ToByte(DataCenter.List_Struct_PartItem[i].DefaultRGBValue[2]);
                    // RGBValue gets a separate array from DefaultRGBValue, so changing the current
                    // color leaves the default untouched.
                    item.RGBValue = new byte[3];
                    item.RGBValue[0] = Convert.ToByte(DataCenter.List_Struct_PartItem[i].RGBValue[0]);
                    item.RGBValue[1] = Convert.ToByte(DataCenter.List_Struct_PartItem[i].RGBValue[1]);
                    item.RGBValue[2] = Convert.ToByte(DataCenter.List_Struct_PartItem[i].RGBValue[2]);
                    item.RGBMode = (DataCenter.List_Struct_PartItem[i].RGBMode == 1) ? true : false;
                    // Speed and Brightness are copied unchanged, with no range check here.
                    item.Speed = DataCenter.List_Struct_PartItem[i].Speed;
                    item.Brightness = DataCenter.List_Struct_PartItem[i].Brightness;
                    item.Filter_Device = DataCenter.List_Struct_PartItem[i].Filter_Device;
                    item.Filter_Style = DataCenter.List_Struct_PartItem[i].Filter_Style.ToList();
                    // The item is added only after every field is set, so a conversion that throws
                    // partway leaves the list without that item.
                    MainData.List_PartItem.Add(item);
                }

                // Chooses the online data file from two candidates under DataCenter.InstallPath.
                // The plain concatenation means InstallPath must already end with a backslash to
                // form a valid path.
                String sFileWithPath = String.Empty;
                String sFileWithPath_1 = "Data\\Mystic Light Online Data.dat";
                String sFileWithPath_2 = "Mystic Light\\Mystic Light Online Data.dat";
                // When both files exist, the one with the larger GetOnlineDataTime value wins, and
                // a tie keeps the Data-folder copy. For example, times 100 (Data) and 200 (other
                // folder) select the second path, while 200 and 200 select the first. The single &
                // runs both File.Exists checks every time, with the same result that && would
                // give.
                if (System.IO.File.Exists(DataCenter.InstallPath + sFileWithPath_1) & System.IO.File.Exists(DataCenter.InstallPath + sFileWithPath_2))
                {
                    // 2個都存在時，比較誰比較新
                    Int64 iTime_1 = 0;
                    // GetOnlineDataTime is read once per file, and the two results are compared as
                    // Int64 values.
                    iTime_1 = MainData.GetOnlineDataTime(DataCenter.InstallPath + sFileWithPath_1);

                    if (MainData.GetOnlineDataTime(DataCenter.InstallPath + sFileWithPath_2) > iTime_1)
                    {
                        sFileWithPath = DataCenter.InstallPath + sFileWithPath_2;
                    }
                    else
                    {
                        sFileWithPath = DataCenter.InstallPath + sFileWithPath_1;
                    }
                }
                else if (System.IO.File.Exists(DataCenter.InstallPath + sFileWithPath_1))
                {
                    sFileWithPath = DataCenter.InstallPath + sFileWithPath_1;
                }
                else if (System.IO.File.Exists(DataCenter.InstallPath + sFileWithPath_2))
                {
                    sFileWithPath = DataCenter.InstallPath + sFileWithPath_2;
                }
                else
                {
                    // When neither file exists, this assigns the same Data-folder path that was
                    // just found missing. The File.Exists check below then fails, and the UI
                    // definitions come from the fallback file.
                    sFileWithPath = DataCenter.InstallPath + "Data\\Mystic Light Online Data.dat";
                }

                // 2017/4/6_透過dat去抓取UI_Define的資料
                if (System.IO.File.Exists(sFileWithPath))
                {
                    // GetUIDefine and IsSupportMixEffect both read the chosen file.
                    // SupportMixEffect is assigned only on this path and keeps its previous value
                    // when the fallback file is used.
                    MainData.GetUIDefine(sFileWithPath);
                    MainData.SupportMixEffect = MainData.IsSupportMixEffect(sFileWithPath);
                }
                else
                {
                    // Fallback: the result of reading the separate UI Define file is stored
                    // straight into DataCenter.List_FileUI_Define, without going through
                    // MainData.GetUIDefine.
                    DataCenter.List_FileUI_Define = C_File.GetFileContent_List(DataCenter.InstallPath + "Data\\Mystic Light UI Define.dat");
                }

                // True when the manufacturer string contains either of two substrings anywhere,
                // compared case-insensitively, so an all-capitals manufacturer value still
                // matches. This flag decides which of the two top-level setup paths below runs.
                DataCenter.bPELRAVEL = (DataCenter.PlatformInfo.Manufacturer.IndexOf("syvano", StringComparison.OrdinalIgnoreCase) > -1) || (DataCenter.PlatformInfo.Manufacturer.IndexOf("pelravel", StringComparison.OrdinalIgnoreCase) > -1);

                // 2018/7/18_133903300201 如果是NUC126 要特別製造通訊狀況模式
                if (MainData.List_PartItem.Count > 0)
                {
                    // Only part 0's first Chipest entry is checked. Part 0 must have at least one
                    // Chipest value, or this indexing throws.
                    if (MainData.List_PartItem[0].Chipest[0] == EnumChipest.NUC126_7D26)
                    {

                        // Starts a background task that polls forever. Every second it sets
                        // DataCenter.b7D62_4483 to true only when the registry integer
                        // 4483Controllable is 1 and the string 4483Ready is "1", and to false
                        // otherwise. Readers of the flag therefore see a change up to about a
                        // second late.
                        Task.Factory.StartNew(() =>
                        {
                            while (true)
                            {
                                // Both registry reads run on each pass, because & does not
                                // short-circuit. Both conditions must hold: Controllable 1 with
                                // Ready "0" gives false.
                                if ((C_Registry.GetKeyIntValue(@"Component\Mystic Light\LCD", "4483Controllable") == 1) & (C_Registry.GetKeyValue(@"Component\Mystic Light\LCD", "4483Ready") == "1"))
                                {
                                    DataCenter.b7D62_4483 = true;
                                }
                                else
                                {
                                    DataCenter.b7D62_4483 = false;
                                }
                                // The one-second sleep sets the polling rate and keeps the loop
                                // from spinning.
                                Thread.Sleep(1000);
                            }
                        });
                    }
                }
                //2017/12/19_避免Key or 滑鼠占用orB4自定義按鍵被Debugger到，要Hook設備
                if (MainData.List_PartItem.FindIndex(x => (x.MainDevice == "VID_0DB0&PID_0D3B")) > -1
                    || MainData.List_PartItem.FindIndex(x => (x.MainDevice == "VID_0DB0&PID_0D5B")) > -1)
                {
                    // Called when any part's MainDevice exactly equals either of the two IDs
                    // checked above. One match is enough, and with neither present no hook is set.
                    MainData.class_F24.SetHook();
                }

                // In the bPELRAVEL path, parts of type M0 or V0 also get the Ti5_OLEDBTN,
                // TridentX2 and SIO5567D controller blocks. The other path handles only the MEG38
                // controller.
                if (DataCenter.bPELRAVEL == true)
                {
                    // Needs at least one part whose ItemType contains M0 or V0. The Count test
                    // comes first, so an empty list never reaches the index. IndexOf is
                    // case-sensitive, so m0 does not match.
                    if (MainData.List_PartItem.Count > 0 && ((MainData.List_PartItem[0].ItemType.IndexOf("M0") > -1) || (MainData.List_PartItem[0].ItemType.IndexOf("V0") > -1)))
                    {
                        // Every branch creates a new MainWindow, calls Initial on it and makes it
                        // the only child of Cv_MainPage. Initial runs before the window is
                        // attached, and Clear removes whatever an earlier load left there.
                        MainData.main_window = new MainWindow();
                        MainData.main_window.Initial();
                        Cv_MainPage.Children.Clear();
                        Cv_MainPage.Children.Add(MainData.main_window);
                        // With parts present, the main lighting canvas starts visible and the
                        // ambient canvas hidden.
                        MainData.main_window.CanvasMain.Visibility = Visibility.Visible;
                        MainData.main_window.CanvasAmbi.Visibility = Visibility.Hidden;
                        // The power watcher starts in every branch, and only after main_window
                        // exists, because its handler belongs to that window.
                        C_Watcher.StartWatcher(MainData.main_window.PowerEventWatcher_EventArrived);

                        // In this top-level path, iPartItemType is 2 on notebook platforms and 1
                        // otherwise. The other top-level path always sets 2.
                        if (DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.Enum_NB)
                            MainData.iPartItemType = 2;
                        else
                            MainData.iPartItemType = 1;

                        // The game-mode watcher starts only if the platform's GameData registry
                        // key exists: notebooks check the Base Module key, other platforms the
                        // Gaming Mode key. Any exception from the check or the start is swallowed,
                        // so loading continues without that watcher.
                        try
                        {
                            if (DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.Enum_NB)
                            {
                                if (C_Registry.IsKeyExist(@"Component\Base Module\GameData"))
                                {
                                    C_Watcher.StartWatcher(MainData.main_window.GameModeSettingEventWatcher_EventArrived);
                                }
                            }
                            else
                            {
                                if (C_Registry.IsKeyExist(@"Component\Gaming Mode\GameData"))
                                {
                                    C_Watcher.StartWatcher(MainData.main_window.GameModeSettingEventWatcher_EventArrived);
                                }
                            }
                        }
                        catch { }



                        // These two device-change watchers start unconditionally and outside any
                        // try block, unlike the controller watchers that follow.
                        C_Watcher.StartWatcher(MainData.main_window.MAGDeviceChangedEventWatcher_EventArrived);
                        C_Watcher.StartWatcher(MainData.main_window.GRAXE66DeviceChangedEventWatcher_EventArrived);

                        // 223 - ControlPad
                        try
                        {
                            // Each controller block follows the same three steps: write Apply = 2
                            // as a DWORD under its sync key, start its button watcher, then set a
                            // LED registry string to "1". The steps share one try, so if the first
                            // write throws, that controller's watcher and flag are skipped, while
                            // the next block still runs.
                            MainData.SetExternalKeyIntValue(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\KnobController\MysticLightSync\", "Apply", 2, RegistryValueKind.DWord);
                            C_Watcher.StartWatcher(MainData.main_window.Ti5_OLEDBTNEventWatcher_EventArrived);

                            // LedUI Update ControlPad
                            MainData.SetRegKey("LED", "Ti5_UI", "1", RegistryValueKind.String);
                        }
                        catch { }

                        // 223 - TridentX Evo2
                        try
                        {
                            // Same three steps for the TridentX2 watcher, in its own try, so a
                            // failure here does not affect the blocks before or after.
                            MainData.SetExternalKeyIntValue(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\MEG_HMI\MysticLightSync\", "Apply", 2, RegistryValueKind.DWord);
                            C_Watcher.StartWatcher(MainData.main_window.TridentX2EventWatcher_EventArrived);

                            // LedUI Update TridentX Evo2
                            MainData.SetRegKey("LED", "TridentX2_UI", "1", RegistryValueKind.String);
                        }
                        catch { }

                        // 223 - ECM2
                        if (MainData.List_PartItem.FindIndex(x => (x.MainDevice == "VID_1038&PID_1136")) > -1)
                        {
                            // Runs only when some part's MainDevice exactly equals that ID.
                            // Otherwise no MEG38 watcher starts and no MEG38 registry values are
                            // written.
                            try
                            {
                                MainData.SetExternalKeyIntValue(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\MEG381CQR_Knob\MysticLightSync\", "Apply", 2, RegistryValueKind.DWord);
                                C_Watcher.StartWatcher(MainData.main_window.MEG38_OLEDBTNEventWatcher_EventArrived);

                                // LedUI Update ECM2
                                MainData.SetRegKey("LED", "MEG38_UI", "1", RegistryValueKind.String);
                            }
                            catch { }
                        }

                        // 223 - PELRAVELBigKeyboard
                        try
                        {
                            // Same pattern for SIO5567D, unconditional like the Ti5 and TridentX2
                            // blocks.
                            MainData.SetExternalKeyIntValue(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\G Key Controller\MysticLightSync\", "Apply", 2, RegistryValueKind.DWord);
                            C_Watcher.StartWatcher(MainData.main_window.SIO5567D_BTNEventWatcher_EventArrived);

                            // LedUI Update PELRAVELBigKeyboard
                            MainData.SetRegKey("LED", "SIO5567D_UI", "1", RegistryValueKind.String);
                        }
                        catch { }

                        // Builds the status string for the host: ML_ plus 1 or 0 for whether any
                        // part exists, then the localized label, then AB_1 or AB_0 from
                        // CheckAmbientLinkList, joined by semicolons. With parts, an ambient link
                        // list and a label X, the result is ML_1;X;AB_1.
                        DataCenter.str_device = "ML_";
                        DataCenter.str_device += (MainData.List_PartItem.Count > 0) ? "1" : "0";
                        // TryFindResource returns null for a missing key, and concatenating null
                        // adds nothing. The result is then ML_1;;AB_0 instead of an exception.
                        DataCenter.str_device += ";" + TryFindResource("StringLabelMysticLight");
                        DataCenter.str_device += (MainData.CheckAmbientLinkList() == true) ? ";AB_1" : ";AB_0"; // MobileBoard_var_part update AL

                        // DisplayName holds a single entry. The as cast gives null when the
                        // resource is missing or is not a string.
                        DataCenter.DisplayName = new String[1] { TryFindResource("StringLabelMysticLight") as String };
                        // The message is the fixed 8-byte header followed by the UTF-8 bytes of
                        // str_device. Resize keeps the header and grows the array, then Copy
                        // writes the text from offset 8. A 10-byte string gives an 18-byte
                        // message.
                        Byte[] bBuffer = { 0x03, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x01 }; // Mobile Board Start!!
                        Byte[] bBuffer_1 = System.Text.Encoding.UTF8.GetBytes(DataCenter.str_device);
                        Array.Resize(ref bBuffer, 8 + bBuffer_1.Length);
                        Array.Copy(bBuffer_1, 0, bBuffer, 8, bBuffer_1.Length);
                        // Sent to the MainUI target. The same string is then stored under
                        // LED\Show_ML_AB in the registry.
                        DataCenter.Transfer_ToUI("MainUI", bBuffer);
                        MainData.SetRegKey("LED", "Show_ML_AB", DataCenter.str_device, RegistryValueKind.String);

                        // 2018/9/13_133880500416 Apacer DDR4 remove "Corsair" progress.
                        if (MainData.List_PartItem.FindIndex(x => (x.MainDevice.IndexOf("ZADAK511 SHIELD RGB DDR4") > -1)) > -1)
                        {
                            // ApacerPart is read from the registry only when some part's
                            // MainDevice contains that module name as a substring.
                            MainData.ApacerPart = MainData.GetRegKey("LED", "APACER");
                        }

                        //2018/10/18 WT77SLI Z370 GODLIKE SetRegKey MBInitial = start
                        if (MainData.List_PartItem[0].MainDevice == "Z370 GODLIKE GAMING")
                        {
                            // Written only when part 0's MainDevice equals that exact board name.
                            // Indexing part 0 cannot fail here, because this branch already
                            // required Count > 0.
                            MainData.SetRegKey("LED", "MBInitial", "start,MS-7A98", RegistryValueKind.String);
                        }
                    }
                    else
                    {
                        // Still in the bPELRAVEL path, but part 0 has neither M0 nor V0, or there
                        // are no parts. The part count picks between the two setups below.
                        if (MainData.List_PartItem.Count > 0)
                        {
                            // Same steps as the M0/V0 branch, minus the Ti5, TridentX2 and
                            // SIO5567D blocks, the ApacerPart read and the MBInitial write.
                            // iPartItemType still follows the notebook check.
                            MainData.main_window = new MainWindow();
                            MainData.main_window.Initial();
                            Cv_MainPage.Children.Clear();
                            Cv_MainPage.Children.Add(MainData.main_window);
                            MainData.main_window.CanvasMain.Visibility = Visibility.Visible;
                            MainData.main_window.CanvasAmbi.Visibility = Visibility.Hidden;
                            C_Watcher.StartWatcher(MainData.main_window.PowerEventWatcher_EventArrived);

                            if (DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.Enum_NB)
                                MainData.iPartItemType = 2;
                            else
                                MainData.iPartItemType = 1;

                            try
                            {
                                if (DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.Enum_NB)
                                {
                                    if (C_Registry.IsKeyExist(@"Component\Base Module\GameData"))
                                    {
                                        C_Watcher.StartWatcher(MainData.main_window.GameModeSettingEventWatcher_EventArrived);
                                    }
                                }
                                else
                                {
                                    if (C_Registry.IsKeyExist(@"Component\Gaming Mode\GameData"))
                                    {
                                        C_Watcher.StartWatcher(MainData.main_window.GameModeSettingEventWatcher_EventArrived);
                                    }
                                }
                            }
                            catch { }

                            // As in the other branches, these watchers start whether or not the
                            // game-mode watcher above started.
                            C_Watcher.StartWatcher(MainData.main_window.MAGDeviceChangedEventWatcher_EventArrived);
                            C_Watcher.StartWatcher(MainData.main_window.GRAXE66DeviceChangedEventWatcher_EventArrived);

                            // 223 - ECM2
                            if (MainData.List_PartItem.FindIndex(x => (x.MainDevice == "VID_1038&PID_1136")) > -1)
                            {
                                try
                                {
                                    // Same MEG38 three-step block as before, still gated on that
                                    // exact device ID.
                                    MainData.SetExternalKeyIntValue(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\MEG381CQR_Knob\MysticLightSync\", "Apply", 2, RegistryValueKind.DWord);
                                    C_Watcher.StartWatcher(MainData.main_window.MEG38_OLEDBTNEventWatcher_EventArrived);

                                    // LedUI Update ECM2
                                    MainData.SetRegKey("LED", "MEG38_UI", "1", RegistryValueKind.String);
                                }
                                catch { }
                            }

                            // Same status string format as the M0/V0 branch. With Count > 0 here,
                            // the prefix is always ML_1.
                            DataCenter.str_device = "ML_";
                            DataCenter.str_device += (MainData.List_PartItem.Count > 0) ? "1" : "0";
                            DataCenter.str_device += ";" + TryFindResource("StringLabelMysticLight");
                            DataCenter.str_device += (MainData.CheckAmbientLinkList() == true) ? ";AB_1" : ";AB_0"; // MobileBoard_var_part update AL

                            DataCenter.DisplayName = new String[1] { TryFindResource("StringLabelMysticLight") as String };
                            Byte[] bBuffer = { 0x03, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x01 }; // Mobile Board Start!!
                            Byte[] bBuffer_1 = System.Text.Encoding.UTF8.GetBytes(DataCenter.str_device);
                            Array.Resize(ref bBuffer, 8 + bBuffer_1.Length);
                            Array.Copy(bBuffer_1, 0, bBuffer, 8, bBuffer_1.Length);
                            DataCenter.Transfer_ToUI("MainUI", bBuffer);
                            MainData.SetRegKey("LED", "Show_ML_AB", DataCenter.str_device, RegistryValueKind.String);
                        }
                        else
                        {
                            // No parts: both canvases start hidden, and only notebooks switch to
                            // the ambient view below.
                            MainData.main_window = new MainWindow();
                            MainData.main_window.Initial();
                            Cv_MainPage.Children.Clear();
                            Cv_MainPage.Children.Add(MainData.main_window);
                            MainData.main_window.CanvasMain.Visibility = Visibility.Hidden;
                            MainData.main_window.CanvasAmbi.Visibility = Visibility.Hidden;

                            if (DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.Enum_NB)
                            {
                                // On notebooks the ambient canvas is shown, the three profile
                                // buttons are collapsed so they take no layout space, and the
                                // ambient mode button is shown and checked.
                                MainData.main_window.CanvasMain.Visibility = Visibility.Hidden;
                                MainData.main_window.CanvasAmbi.Visibility = Visibility.Visible;
                                MainData.main_window.RadioButton_MainDevicesProfile1.Visibility = Visibility.Collapsed;
                                MainData.main_window.RadioButton_MainDevicesProfile2.Visibility = Visibility.Collapsed;
                                MainData.main_window.RadioButton_MainDevicesProfile3.Visibility = Visibility.Collapsed;
                                MainData.main_window.RadioButton_MainAmbientMode.Visibility = Visibility.Visible;
                                MainData.main_window.RadioButton_MainAmbientMode.IsChecked = true;
                            }
                            // Started after the notebook view switch. Other platforms reach this
                            // point with both canvases still hidden.
                            C_Watcher.StartWatcher(MainData.main_window.PowerEventWatcher_EventArrived);

                            if (DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.Enum_NB)
                                MainData.iPartItemType = 2;
                            else
                                MainData.iPartItemType = 1;

                            try
                            {
                                if (DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.Enum_NB)
                                {
                                    if (C_Registry.IsKeyExist(@"Component\Base Module\GameData"))
                                    {
                                        C_Watcher.StartWatcher(MainData.main_window.GameModeSettingEventWatcher_EventArrived);
                                    }
                                }
                                else
                                {
                                    if (C_Registry.IsKeyExist(@"Component\Gaming Mode\GameData"))
                                    {
                                        C_Watcher.StartWatcher(MainData.main_window.GameModeSettingEventWatcher_EventArrived);
                                    }
                                }
                            }
                            catch { }

                            C_Watcher.StartWatcher(MainData.main_window.MAGDeviceChangedEventWatcher_EventArrived);
                            C_Watcher.StartWatcher(MainData.main_window.GRAXE66DeviceChangedEventWatcher_EventArrived);

                            // Count is 0 in this branch, so the prefix starts as ML_0. The ambient
                            // link result below can replace it.
                            DataCenter.str_device = "ML_";
                            DataCenter.str_device += (MainData.List_PartItem.Count > 0) ? "1" : "0";
                            if (MainData.CheckAmbientLinkList() == true)
                            {
                                // With an ambient link list, the whole string is replaced by ML_1,
                                // the ambient link label and AB_1, and DisplayName switches to
                                // that label. With a label A, the result is ML_1;A;AB_1.
                                DataCenter.str_device = "ML_1;" + TryFindResource("StringLabelAmbientLink"); // Switch A/L
                                DataCenter.DisplayName = new String[1] { TryFindResource("StringLabelAmbientLink") as String };
                                DataCenter.str_device += ";AB_1"; // MobileBoard_var_part update AL
                            }
                            else
                            {
                                // Otherwise the string keeps ML_0, adds the lighting label and
                                // ends with AB_0. With a label X, the result is ML_0;X;AB_0.
                                DataCenter.str_device += ";" + TryFindResource("StringLabelMysticLight"); // Switch A/L
                                DataCenter.DisplayName = new String[1] { TryFindResource("StringLabelMysticLight") as String };
                                DataCenter.str_device += ";AB_0"; // MobileBoard_var_part update AL
                            }

                            // 2018/7/20_133905292801 MCU CheckSum判斷，檢查紀錄, Ambi, 強制切換准備結束!!
                            if (MainData.GetRegKey("LED", "MCU FW Check Error").ToUpperInvariant() == "FAIL")
                            {
                                // When the registry value MCU FW Check Error reads FAIL in any
                                // letter case, the string is forced to ML_1, the lighting label
                                // and AB_1, and CanvasMain becomes visible. This overrides both
                                // ambient outcomes above but leaves DisplayName as they set it.
                                DataCenter.str_device = "ML_1;" + TryFindResource("StringLabelMysticLight"); // Switch A/L
                                DataCenter.str_device += ";AB_1"; // MobileBoard_var_part update AL
                                MainData.main_window.CanvasMain.Visibility = Visibility.Visible;
                            }

                            // Built only after the FAIL override, so the host and the registry
                            // receive the final string.
                            Byte[] bBuffer = { 0x03, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x01 }; // Mobile Board Start!!
                            Byte[] bBuffer_1 = System.Text.Encoding.UTF8.GetBytes(DataCenter.str_device);
                            Array.Resize(ref bBuffer, 8 + bBuffer_1.Length);
                            Array.Copy(bBuffer_1, 0, bBuffer, 8, bBuffer_1.Length);
                            DataCenter.Transfer_ToUI("MainUI", bBuffer);
                            MainData.SetRegKey("LED", "Show_ML_AB", DataCenter.str_device, RegistryValueKind.String);
                        }
                    }
                }
                else
                {

                    // Outside the bPELRAVEL path, a part 0 whose ItemType contains V0 takes this
                    // branch. M0 is not tested here, so an M0 part falls to the next branch, whose
                    // steps are the same.
                    if (MainData.List_PartItem.Count > 0 && (MainData.List_PartItem[0].ItemType.IndexOf("V0") > -1))
                    {
                        MainData.main_window = new MainWindow();
                        MainData.main_window.Initial();
                        Cv_MainPage.Children.Clear();
                        Cv_MainPage.Children.Add(MainData.main_window);
                        MainData.main_window.CanvasMain.Visibility = Visibility.Visible;
                        MainData.main_window.CanvasAmbi.Visibility = Visibility.Hidden;
                        C_Watcher.StartWatcher(MainData.main_window.PowerEventWatcher_EventArrived);

                        // On this top-level path, iPartItemType is 2 whatever the platform type.
                        MainData.iPartItemType = 2;

                        try
                        {
                            if (DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.Enum_NB)
                            {
                                if (C_Registry.IsKeyExist(@"Component\Base Module\GameData"))
                                {
                                    C_Watcher.StartWatcher(MainData.main_window.GameModeSettingEventWatcher_EventArrived);
                                }
                            }
                            else
                            {
                                if (C_Registry.IsKeyExist(@"Component\Gaming Mode\GameData"))
                                {
                                    C_Watcher.StartWatcher(MainData.main_window.GameModeSettingEventWatcher_EventArrived);
                                }
                            }
                        }
                        catch { }

                        // The MAG and GRAXE66 watchers start on every path. The GRAXE66 handler is
                        // also called directly at the end if the registry records a pending
                        // change.
                        C_Watcher.StartWatcher(MainData.main_window.MAGDeviceChangedEventWatcher_EventArrived);
                        C_Watcher.StartWatcher(MainData.main_window.GRAXE66DeviceChangedEventWatcher_EventArrived);

                        // 223 - ECM2
                        if (MainData.List_PartItem.FindIndex(x => (x.MainDevice == "VID_1038&PID_1136")) > -1)
                        {
                            try
                            {
                                MainData.SetExternalKeyIntValue(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\MEG381CQR_Knob\MysticLightSync\", "Apply", 2, RegistryValueKind.DWord);
                                C_Watcher.StartWatcher(MainData.main_window.MEG38_OLEDBTNEventWatcher_EventArrived);

                                // LedUI Update ECM2
                                MainData.SetRegKey("LED", "MEG38_UI", "1", RegistryValueKind.String);
                            }
                            catch { }
                        }

                        // Same status string and header framing as in the bPELRAVEL branches with
                        // parts.
                        DataCenter.str_device = "ML_";
                        DataCenter.str_device += (MainData.List_PartItem.Count > 0) ? "1" : "0";
                        DataCenter.str_device += ";" + TryFindResource("StringLabelMysticLight");
                        DataCenter.str_device += (MainData.CheckAmbientLinkList() == true) ? ";AB_1" : ";AB_0"; // MobileBoard_var_part update AL

                        DataCenter.DisplayName = new String[1] { TryFindResource("StringLabelMysticLight") as String };
                        Byte[] bBuffer = { 0x03, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x01 }; // Mobile Board Start!!
                        Byte[] bBuffer_1 = System.Text.Encoding.UTF8.GetBytes(DataCenter.str_device);
                        Array.Resize(ref bBuffer, 8 + bBuffer_1.Length);
                        Array.Copy(bBuffer_1, 0, bBuffer, 8, bBuffer_1.Length);
                        DataCenter.Transfer_ToUI("MainUI", bBuffer);
                        MainData.SetRegKey("LED", "Show_ML_AB", DataCenter.str_device, RegistryValueKind.String);
                    }
                    else if (MainData.List_PartItem.Count > 0)
                    {
                        // Any other non-empty part list gets exactly the steps of the V0 branch
                        // above.
                        MainData.main_window = new MainWindow();
                        MainData.main_window.Initial();
                        Cv_MainPage.Children.Clear();
                        Cv_MainPage.Children.Add(MainData.main_window);
                        MainData.main_window.CanvasMain.Visibility = Visibility.Visible;
                        MainData.main_window.CanvasAmbi.Visibility = Visibility.Hidden;
                        C_Watcher.StartWatcher(MainData.main_window.PowerEventWatcher_EventArrived);

                        // Fixed at 2 here as well, matching the V0 branch.
                        MainData.iPartItemType = 2;

                        try
                        {
                            if (DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.Enum_NB)
                            {
                                if (C_Registry.IsKeyExist(@"Component\Base Module\GameData"))
                                {
                                    C_Watcher.StartWatcher(MainData.main_window.GameModeSettingEventWatcher_EventArrived);
                                }
                            }
                            else
                            {
                                if (C_Registry.IsKeyExist(@"Component\Gaming Mode\GameData"))
                                {
                                    C_Watcher.StartWatcher(MainData.main_window.GameModeSettingEventWatcher_EventArrived);
                                }
                            }
                        }
                        catch { }

                        // Started after the game-mode attempt, whose exceptions are swallowed, so
                        // these watchers run even if that attempt failed.
                        C_Watcher.StartWatcher(MainData.main_window.MAGDeviceChangedEventWatcher_EventArrived);
                        C_Watcher.StartWatcher(MainData.main_window.GRAXE66DeviceChangedEventWatcher_EventArrived);

                        // 223 - ECM2
                        if (MainData.List_PartItem.FindIndex(x => (x.MainDevice == "VID_1038&PID_1136")) > -1)
                        {
                            try
                            {
                                MainData.SetExternalKeyIntValue(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\MEG381CQR_Knob\MysticLightSync\", "Apply", 2, RegistryValueKind.DWord);
                                C_Watcher.StartWatcher(MainData.main_window.MEG38_OLEDBTNEventWatcher_EventArrived);

                                // LedUI Update ECM2
                                MainData.SetRegKey("LED", "MEG38_UI", "1", RegistryValueKind.String);
                            }
                            catch { }
                        }

                        // With Count > 0 here, the prefix is always ML_1, followed by the lighting
                        // label and the ambient link result.
                        DataCenter.str_device = "ML_";
                        DataCenter.str_device += (MainData.List_PartItem.Count > 0) ? "1" : "0";
                        DataCenter.str_device += ";" + TryFindResource("StringLabelMysticLight");
                        DataCenter.str_device += (MainData.CheckAmbientLinkList() == true) ? ";AB_1" : ";AB_0"; // MobileBoard_var_part update AL

                        DataCenter.DisplayName = new String[1] { TryFindResource("StringLabelMysticLight") as String };
                        Byte[] bBuffer = { 0x03, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x01 }; // Mobile Board Start!!
                        Byte[] bBuffer_1 = System.Text.Encoding.UTF8.GetBytes(DataCenter.str_device);
                        Array.Resize(ref bBuffer, 8 + bBuffer_1.Length);
                        Array.Copy(bBuffer_1, 0, bBuffer, 8, bBuffer_1.Length);
                        DataCenter.Transfer_ToUI("MainUI", bBuffer);
                        MainData.SetRegKey("LED", "Show_ML_AB", DataCenter.str_device, RegistryValueKind.String);
                    }
                    else
                    {
                        // No parts outside the bPELRAVEL path: both canvases stay hidden, there is
                        // no notebook ambient switch and no MEG38 block.
                        MainData.main_window = new MainWindow();
                        MainData.main_window.Initial();
                        Cv_MainPage.Children.Clear();
                        Cv_MainPage.Children.Add(MainData.main_window);
                        MainData.main_window.CanvasMain.Visibility = Visibility.Hidden;
                        MainData.main_window.CanvasAmbi.Visibility = Visibility.Hidden;
                        C_Watcher.StartWatcher(MainData.main_window.PowerEventWatcher_EventArrived);

                        MainData.iPartItemType = 2;

                        try
                        {
                            if (DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.Enum_NB)
                            {
                                if (C_Registry.IsKeyExist(@"Component\Base Module\GameData"))
                                {
                                    C_Watcher.StartWatcher(MainData.main_window.GameModeSettingEventWatcher_EventArrived);
                                }
                            }
                            else
                            {
                                if (C_Registry.IsKeyExist(@"Component\Gaming Mode\GameData"))
                                {
                                    C_Watcher.StartWatcher(MainData.main_window.GameModeSettingEventWatcher_EventArrived);
                                }
                            }
                        }
                        catch { }

                        C_Watcher.StartWatcher(MainData.main_window.MAGDeviceChangedEventWatcher_EventArrived);
                        C_Watcher.StartWatcher(MainData.main_window.GRAXE66DeviceChangedEventWatcher_EventArrived);

                        // AB_0 is appended without calling CheckAmbientLinkList, so the result is
                        // ML_0;X;AB_0 for a label X.
                        DataCenter.str_device = "ML_";
                        DataCenter.str_device += (MainData.List_PartItem.Count > 0) ? "1" : "0";
                        DataCenter.str_device += ";" + TryFindResource("StringLabelMysticLight");
                        DataCenter.DisplayName = new String[1] { TryFindResource("StringLabelMysticLight") as String };
                        DataCenter.str_device += ";AB_0"; // MobileBoard_var_part update AL

                        // Same framing: the 8-byte header plus the UTF-8 text, sent to MainUI and
                        // stored under Show_ML_AB.
                        Byte[] bBuffer = { 0x03, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x01 }; // Mobile Board Start!!
                        Byte[] bBuffer_1 = System.Text.Encoding.UTF8.GetBytes(DataCenter.str_device);
                        Array.Resize(ref bBuffer, 8 + bBuffer_1.Length);
                        Array.Copy(bBuffer_1, 0, bBuffer, 8, bBuffer_1.Length);
                        DataCenter.Transfer_ToUI("MainUI", bBuffer);
                        MainData.SetRegKey("LED", "Show_ML_AB", DataCenter.str_device, RegistryValueKind.String);
                    }
                }

                // Logged before the GRAXE66 check and before the loading canvas is hidden.
                MainData.LogMessage.WriteErrLog("UC_Mystic_Light ProcessLoading End");

                // If the registry records a GRAXE66 device change, the handler is called directly
                // with a null sender and null arguments, so it runs once now instead of waiting
                // for an event. Every branch above sets main_window, so the call has a target.
                if (MainData.GetRegKey("LED", "GRAXE66_DeviceChange") == "True")
                {
                    MainData.main_window.GRAXE66DeviceChangedEventWatcher_EventArrived(null, null);
                }

                // Hidden last, so the loading canvas covers the UI until every step above has run
                // on the dispatcher.
                this.Canvas_Loading.Visibility = Visibility.Collapsed;

            });
        }

        /// <summary>
        /// Replaces this assembly's dictionaries in the application resources. It removes each
        /// merged dictionary whose Source contains this assembly's pack URI prefix, then adds the
        /// Mobile dictionary, the language dictionary named by the display LCID, and a theme chosen
        /// by UI_Platform. Removing first stops repeated construction from stacking copies. Later
        /// merged dictionaries win on duplicate keys, so the theme overrides the language files.
        /// </summary>
        private void SetLanguageDictionary()
        {
            // Matches are collected first and removed in a second loop, because removing items
            // from MergedDictionaries while the foreach enumerates it would throw
            // InvalidOperationException.
            List<ResourceDictionary> aryMergedDictionaries = new List<ResourceDictionary>();

            foreach (ResourceDictionary dictionary in Application.Current.Resources.MergedDictionaries)
            {
                // Dictionaries with no Source, and those from other assemblies, are left in place.
                if (dictionary.Source != null && dictionary.Source.ToString().Contains("pack://application:,,,/UC_Mystic Light;Component/"))
                {
                    aryMergedDictionaries.Add(dictionary);
                }
            }

            for (int i = 0; i < aryMergedDictionaries.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(aryMergedDictionaries[i]);
            }

            ResourceDictionary dictionary_Language = new ResourceDictionary();
            ResourceDictionary dictionary_Language_Mobile = new ResourceDictionary();
            try
            {
                // Setting Source loads the dictionary right away, so a missing file throws here.
                // If the Mobile load throws, the language line is skipped and 1033 is tried. If
                // the language load throws, Mobile is already set and only the language falls back
                // to 1033.
                dictionary_Language_Mobile.Source = new Uri(String.Format("pack://application:,,,/UC_Mystic Light;Component/Langs/Mobile.xaml"), UriKind.RelativeOrAbsolute);
                dictionary_Language.Source = new Uri(String.Format("pack://application:,,,/UC_Mystic Light;Component/Langs/{0}.xaml", DataCenter.PlatformInfo.DisplayLCID), UriKind.RelativeOrAbsolute);
            }
            catch (Exception)
            {
                try
                {
                    // A failure of the 1033 fallback is ignored. The null checks below add only
                    // dictionaries whose Source is set.
                    dictionary_Language.Source = new Uri("pack://application:,,,/UC_Mystic Light;Component/Langs/1033.xaml", UriKind.RelativeOrAbsolute);
                }
                catch (Exception)
                {
                }
            }
            // Mobile is added before the language dictionary, so keys defined in both resolve to
            // the language entry.
            if (dictionary_Language_Mobile.Source != null)
            {
                Application.Current.Resources.MergedDictionaries.Add(dictionary_Language_Mobile);
            }
            if (dictionary_Language.Source != null)
            {
                Application.Current.Resources.MergedDictionaries.Add(dictionary_Language);
            }

            // UI_Platform values 1 to 4 each select one theme. Any other value leaves Source null,
            // yet the dictionary is still added, as an empty one.
            ResourceDictionary dictionary_Theme = new ResourceDictionary();
            try
            {
                if (DataCenter.PlatformInfo.UI_Platform == 1)
                {
                    dictionary_Theme.Source = new Uri("pack://application:,,,/UC_Mystic Light;Component/Resources/Img/Gaming.xaml", UriKind.RelativeOrAbsolute); //Gaming
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 2)
                {
                    dictionary_Theme.Source = new Uri(String.Format("pack://application:,,,/UC_Mystic Light;Component/Resources/Img/CreateCenter.xaml"), UriKind.RelativeOrAbsolute); //CreateCenter
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 3)
                {
                    dictionary_Theme.Source = new Uri(String.Format("pack://application:,,,/UC_Mystic Light;Component/Resources/Img/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute); //EVA_Dark
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    dictionary_Theme.Source = new Uri(String.Format("pack://application:,,,/UC_Mystic Light;Component/Resources/Img/EVA_Light.xaml"), UriKind.RelativeOrAbsolute); //EVA_Light
                }
            }
            catch (Exception)
            {
                // A failed theme load falls back to the Gaming theme. This line is outside any
                // try, so if it also fails, the exception reaches the constructor.
                dictionary_Theme.Source = new Uri("pack://application:,,,/UC_Mystic Light;Component/Resources/Img/Gaming.xaml", UriKind.RelativeOrAbsolute);
            }
            Application.Current.Resources.MergedDictionaries.Add(dictionary_Theme);
        }

        /// <summary>
        /// Empty. The startup work in this file is started by MainEntry, not here.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }



    }
}
