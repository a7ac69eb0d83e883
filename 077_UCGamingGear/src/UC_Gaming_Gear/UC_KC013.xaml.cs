/*
 * Drives a device settings panel whose state lives in registry values under KC013_Path. On load it
 * restores an enabled-feature map, five shortcut slots and the animation choices, limits the
 * options to the components that report a Version, sends a summary through SendActionToSDK and
 * starts a registry watcher. Reads go straight through Common_API, but every write goes through
 * SetRegValue, which packs key, value name, kind and value into the shared
 * DataCenter.CMD_KnobController bytes and hands them to C_Client.SendData. Each shortcut slot
 * keeps a MacroKey in its selector button's Tag, and tmpTextBox names the slot that the add-game
 * picker or the confirm pop-up is working on. The Add and Goto buttons beside a slot depend on
 * whether its path is found in the game list of the AI Engine or Gaming Mode component. Apply
 * writes every checkbox into EnableData, raises the Apply value last and polls until it no longer
 * reads 1.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.IO;
using System.Windows.Input;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Win32;
using System.Linq;
using CS_CommonAPI;
using System.Web.Script.Serialization;
using System.Management;
using System.Drawing;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using Newtonsoft.Json.Linq;
using System.Text;
using Newtonsoft.Json;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_KC013.xaml 的互動邏輯
    /// </summary>
    public partial class UC_KC013 : UserControl
    {
        /// <summary>
        /// Name of the folder under the user's temp path where chosen animation images are staged.
        /// CopyImagesToTempFolder empties and fills it, and Button_Apply_Click deletes it whenever
        /// no upload is pending.
        /// </summary>
        public const string Project_Name = "KnobController";
        private const string DeviceName = "KC013";
        /// <summary>
        /// Root key that every component path in this file is built on. On a 64-bit OS the
        /// Wow6432Node branch is returned, which is where Windows redirects the keys of 32-bit
        /// programs; otherwise the plain SOFTWARE branch is used. StartWatcher's WQL query treats
        /// the resulting path as lying under HKEY_LOCAL_MACHINE.
        /// </summary>
        public static string PELRAVEL_Project_Path
        {
            get
            {
                if (Environment.Is64BitOperatingSystem)
                {
                    return @"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center";
                }
                else
                {
                    return @"SOFTWARE\PELRAVEL\PELRAVEL Center";
                }
            }
        }
        /// <summary>
        /// KnobController_Path is used here only as the parent of the ActionData key read by
        /// SendActionDatas. KC013_Path is the key this panel reads and writes for almost
        /// everything: EnableData, MacroKeyPath1 to 5, the animation values, Apply, Monitor_Device,
        /// RescanGameData and the three game lists.
        /// </summary>
        public string KnobController_Path = PELRAVEL_Project_Path + "\\Component\\Gaming Gear\\KnobController";
        public string KC013_Path = PELRAVEL_Project_Path + "\\Component\\Gaming Gear\\KnobController\\KC013";
        public string Path_Reg_AIEngine = PELRAVEL_Project_Path + "\\Component\\AI Engine";
        /// <summary>
        /// Holds one of the five shortcut selector buttons, never a text box. The click handlers
        /// set it before the picker canvas or the confirm pop-up opens, and the later handlers read
        /// its Tag as that slot's MacroKey and parse its Uid with Convert.ToInt32. Uid values 1 to
        /// 5 select an Add/Goto pair, and any other number updates no pair.
        /// </summary>
        Button tmpTextBox = new Button();
        /// <summary>
        /// Checked main-menu checkboxes in the order they became checked. The capacity of 5 is only
        /// an initial size; the limit of five is enforced by
        /// Sort_List_CheckBox_MainFunction_Checked.
        /// </summary>
        List<CheckBox> List_CheckBox_MainFunction_Checked = new List<CheckBox>(5);
        /// <summary>
        /// Last replies fetched from the Gaming Mode and AI Engine components. Every fetch
        /// overwrites them, and bt_KC013_Message_Yes_Click edits AI_ProfileData in place and sends
        /// it back, so a confirm works on whatever the latest fetch returned.
        /// </summary>
        internal Online_GameDataV2 GameData;
        internal AI_ProfileData_V1 AI_ProfileData;
        /// <summary>
        /// Command prefixes for C_Client.SendData. The two Set arrays get a payload appended after
        /// their 2-byte and 4-byte prefixes before each send. Array.Resize keeps those prefix
        /// bytes, so only the tail and the length change between sends.
        /// </summary>
        byte[] CMD_GetGameAllData = new byte[] { 0, 4 };
        byte[] CMD_SetGameUserData = new byte[] { 0, 3 };
        byte[] CMD_GetAIData = new byte[] { 1, 0, 1, 1 };
        byte[] CMD_SetAIData = new byte[] { 1, 0, 1, 2 };
        public UC_KC013()
        {
            InitializeComponent();
        }

        #region Button_Click + Load + Unload

        /// <summary>
        /// Closes the panel by clearing the main window's canvas, hiding its pop-up grid and
        /// setting DeviceType to Error. Button_GotoGamingModePath_Click calls it directly with null
        /// event args, which this method never reads. A failure is written to the log and not
        /// rethrown.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DataCenter._MainWindow.Canvas_Main.Children.Clear();
                DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
                DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
            }
            catch (Exception ex)
            {
                // The log prefix is the source file name of the current stack frame followed by
                // the method name. StackTrace(true) yields a file name only when symbol files are
                // present; otherwise Path.GetFileName gets null and the prefix is empty.
                DataCenter._MainWindow.WriteLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// The order matters here. GetDataFromRegedit_KC013 must set every checkbox first, because
        /// SendActionDatas reads those checkboxes to build its summary, and only then is the
        /// Monitor_Device watcher started. An exception in any step is logged, and the steps after
        /// it are skipped.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                GetDataFromRegedit_KC013();
                SendActionDatas();
                // The method group becomes a Delegate_EventWatcher. StartWatcher identifies it by
                // the text of its Method, which contains OSDControl.
                StartWatcher(OSDControl_EventArrived);
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.WriteLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Restores the panel from the device key and then adjusts it to what this machine offers.
        /// Stored values are applied first, so the availability checks that follow override them: a
        /// stored true for a GPU item or an absent component becomes false. The AI Engine or Gaming
        /// Mode branch also fetches that component's game list to decide, slot by slot, whether Add
        /// or Goto is shown. The method ends by seeding the list of checked main items, running
        /// Apply on first run and rebuilding the game picker.
        /// </summary>
        private void GetDataFromRegedit_KC013()
        {
            try
            {
                JavaScriptSerializer ser = new JavaScriptSerializer();
                string JsonDatasStr = Common_API.GetRegKey_String(KC013_Path, "EnableData");
                // An empty EnableData means first run. The defaults below are checked, and Apply
                // runs at the end of the load.
                if (JsonDatasStr == "")
                {
                    // Five main items are checked here, which equals the limit applied by the
                    // seeding loop at the end. Checkboxes not listed in this block, such as the
                    // shortcut, free-memory, countdown, AI Engine, game-mode and OSD items, keep
                    // whatever the markup gives them.
                    checkBox_MysticLight_Sync_Off.IsChecked = true;
                    checkBox_MysticLight_Sync_Wave.IsChecked = true;
                    checkBox_MysticLight_Sync_ColorCycle.IsChecked = true;

                    checkBox_MysticLight_Off.IsChecked = true;
                    checkBox_MysticLight_Default.IsChecked = true;
                    checkBox_MysticLight_Steady.IsChecked = true;
                    checkBox_MysticLight_Breathing.IsChecked = true;
                    checkBox_MysticLight_Flashing.IsChecked = true;

                    checkBox_MysticLight.IsChecked = true;
                    checkBox_HWMonitor.IsChecked = true;
                    checkBox_Volume.IsChecked = true;
                    checkBox_Scenario.IsChecked = true;
                    checkBox_MusicSwitch.IsChecked = true;
                    checkBox_HWMonitor_CPUFrequency.IsChecked = true;
                    checkBox_HWMonitor_CPUTemperature.IsChecked = true;
                    checkBox_HWMonitor_MEMFrequency.IsChecked = true;
                    checkBox_HWMonitor_GPUClock.IsChecked = true;
                    checkBox_HWMonitor_GPUUsage.IsChecked = true;
                    checkBox_HWMonitor_Weather.IsChecked = true;
                    checkBox_HWMonitor_GPUTemperature.IsChecked = true;
                    checkBox_HWMonitor_CPUUsage.IsChecked = true;
                    checkBox_HWMonitor_CPUFan.IsChecked = true;
                    checkBox_HWMonitor_PUMPFan.IsChecked = true;
                    checkBox_HWMonitor_GPUFan.IsChecked = true;

                    CheckBox_Animation_Default.IsChecked = true;
                    CheckBox_Animation_User.IsChecked = false;
                }
                else
                {
                    try
                    {
                        // Each checkbox's Tag is turned into the same key text that Apply writes,
                        // so a Tag of "3,1,0,0" looks up the key
                        // {"Level1":3,"Level2":1,"Level3":0,"Level4":0}. A key that is absent
                        // leaves that checkbox as it is. Malformed JSON throws inside this inner
                        // try and is ignored, so all boxes keep their markup state.
                        Dictionary<string, bool> Dictionary_Datas = ser.Deserialize<Dictionary<string, bool>>(JsonDatasStr);
                        // Children.OfType only finds checkboxes that are direct children of each
                        // panel, so a checkbox nested inside another container would not be
                        // restored here.
                        foreach (var Child in WrapPanel_EnableData_Level1.Children.OfType<CheckBox>())
                        {
                            if (Dictionary_Datas.ContainsKey(GetIndexString((string)Child.Tag)))
                            {
                                Child.IsChecked = Dictionary_Datas[GetIndexString((string)Child.Tag)];
                            }
                        }
                        foreach (var Child in StackPanel_EnableData_HWMonitor.Children.OfType<CheckBox>())
                        {
                            if (Dictionary_Datas.ContainsKey(GetIndexString((string)Child.Tag)))
                            {
                                Child.IsChecked = Dictionary_Datas[GetIndexString((string)Child.Tag)];
                            }
                        }
                        foreach (var Child in StackPanel_EnableData_MysticLight_Sync.Children.OfType<CheckBox>())
                        {
                            if (Dictionary_Datas.ContainsKey(GetIndexString((string)Child.Tag)))
                            {
                                Child.IsChecked = Dictionary_Datas[GetIndexString((string)Child.Tag)];
                            }
                        }
                        foreach (var Child in StackPanel_EnableData_MysticLight.Children.OfType<CheckBox>())
                        {
                            if (Dictionary_Datas.ContainsKey(GetIndexString((string)Child.Tag)))
                            {
                                Child.IsChecked = Dictionary_Datas[GetIndexString((string)Child.Tag)];
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                // Each call also rewrites a slot to an empty MacroKey in the registry when its
                // stored text lacks a DisplayIcon field, so the first load creates MacroKeyPath1
                // to 5.
                MacroKey tmpDisplayName1 = GetMacroKeyFromRegedit("MacroKeyPath1");
                MacroKey tmpDisplayName2 = GetMacroKeyFromRegedit("MacroKeyPath2");
                MacroKey tmpDisplayName3 = GetMacroKeyFromRegedit("MacroKeyPath3");
                MacroKey tmpDisplayName4 = GetMacroKeyFromRegedit("MacroKeyPath4");
                MacroKey tmpDisplayName5 = GetMacroKeyFromRegedit("MacroKeyPath5");
                // The Add button is shown only for a path ending in .exe, in any letter case.
                // Path.GetExtension returns an empty string for an empty Execution, so an empty
                // slot hides its Add button.
                Button_AddtoGamingModePath1.Visibility = Path.GetExtension(tmpDisplayName1.Execution).ToLowerInvariant() == ".exe" ? Visibility.Visible : Visibility.Collapsed;
                Button_AddtoGamingModePath2.Visibility = Path.GetExtension(tmpDisplayName2.Execution).ToLowerInvariant() == ".exe" ? Visibility.Visible : Visibility.Collapsed;
                Button_AddtoGamingModePath3.Visibility = Path.GetExtension(tmpDisplayName3.Execution).ToLowerInvariant() == ".exe" ? Visibility.Visible : Visibility.Collapsed;
                Button_AddtoGamingModePath4.Visibility = Path.GetExtension(tmpDisplayName4.Execution).ToLowerInvariant() == ".exe" ? Visibility.Visible : Visibility.Collapsed;
                Button_AddtoGamingModePath5.Visibility = Path.GetExtension(tmpDisplayName5.Execution).ToLowerInvariant() == ".exe" ? Visibility.Visible : Visibility.Collapsed;

                // The Tag keeps the whole MacroKey. Apply serialises the Tag back into
                // MacroKeyPath1 to 5, and the slot-matching code below casts it back to MacroKey.
                Button_SelectFile1.Content = tmpDisplayName1.DisplayName;
                Button_SelectFile2.Content = tmpDisplayName2.DisplayName;
                Button_SelectFile3.Content = tmpDisplayName3.DisplayName;
                Button_SelectFile4.Content = tmpDisplayName4.DisplayName;
                Button_SelectFile5.Content = tmpDisplayName5.DisplayName;
                Button_SelectFile1.Tag = tmpDisplayName1;
                Button_SelectFile2.Tag = tmpDisplayName2;
                Button_SelectFile3.Tag = tmpDisplayName3;
                Button_SelectFile4.Tag = tmpDisplayName4;
                Button_SelectFile5.Tag = tmpDisplayName5;

                // When no graphics adapter is reported, the four GPU monitor items are disabled
                // and forced off, which overrides any stored true.
                if (DataCenter.PlatformInfo.VGAInfo.Count > 0)
                {
                    checkBox_HWMonitor_GPUClock.IsEnabled = true;
                    checkBox_HWMonitor_GPUUsage.IsEnabled = true;
                    checkBox_HWMonitor_GPUTemperature.IsEnabled = true;
                    checkBox_HWMonitor_GPUFan.IsEnabled = true;
                }
                else
                {
                    checkBox_HWMonitor_GPUClock.IsEnabled = false;
                    checkBox_HWMonitor_GPUUsage.IsEnabled = false;
                    checkBox_HWMonitor_GPUTemperature.IsEnabled = false;
                    checkBox_HWMonitor_GPUFan.IsEnabled = false;
                    checkBox_HWMonitor_GPUClock.IsChecked = false;
                    checkBox_HWMonitor_GPUUsage.IsChecked = false;
                    checkBox_HWMonitor_GPUTemperature.IsChecked = false;
                    checkBox_HWMonitor_GPUFan.IsChecked = false;
                }

                // Obnenex is offered only when its Support value is exactly 1. Any other value,
                // including a missing one, hides it and unchecks it.
                if (Common_API.GetRegKey_Int(PELRAVEL_Project_Path + "\\Component\\Obnenex", "Support") != 1)
                {
                    checkBox_Obnenex.IsChecked = false;
                    checkBox_Obnenex.Visibility = Visibility.Collapsed;
                }
                else
                {
                    checkBox_Obnenex.Visibility = Visibility.Visible;
                }

                // The OSD option is offered only while Monitor_Device holds text. The visible case
                // is queued on the dispatcher instead of being set now, so it takes effect after
                // this load returns. OSDControl_EventArrived applies the same rule whenever the
                // value changes later.
                if (!string.IsNullOrEmpty(Common_API.GetRegKey_String(KC013_Path, "Monitor_Device")))
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            checkBox_OSDControl.Visibility = Visibility.Visible;
                        }
                        catch (Exception ex)
                        {
                            checkBox_OSDControl.IsChecked = false;
                            checkBox_OSDControl.Visibility = Visibility.Collapsed;
                        }
                    }));
                }
                else
                {
                    checkBox_OSDControl.IsChecked = false;
                    checkBox_OSDControl.Visibility = Visibility.Collapsed;
                }

                // Animation_Onboard 0 selects the default animation, 1 the user animation and 2
                // neither; any other value falls back to default. The registry is read again for
                // each comparison.
                if (Common_API.GetRegKey_Int(KC013_Path, "Animation_Onboard") == 0)
                {
                    CheckBox_Animation_Default.IsChecked = true;
                    CheckBox_Animation_User.IsChecked = false;
                }
                else if (Common_API.GetRegKey_Int(KC013_Path, "Animation_Onboard") == 1)
                {
                    CheckBox_Animation_Default.IsChecked = false;
                    CheckBox_Animation_User.IsChecked = true;
                }
                else if (Common_API.GetRegKey_Int(KC013_Path, "Animation_Onboard") == 2)
                {
                    CheckBox_Animation_Default.IsChecked = false;
                    CheckBox_Animation_User.IsChecked = false;
                }
                else
                {
                    CheckBox_Animation_Default.IsChecked = true;
                    CheckBox_Animation_User.IsChecked = false;
                }

                // Animation_Disable is stored in inverted form: 0 means disabled. That case clears
                // both other choices and overrides the Onboard result above. Apply writes 0 for
                // checked and 1 for unchecked to match.
                if (Common_API.GetRegKey_Int(KC013_Path, "Animation_Disable") == 0)
                {
                    CheckBox_Animation_Disable.IsChecked = true;
                    CheckBox_Animation_Default.IsChecked = false;
                    CheckBox_Animation_User.IsChecked = false;
                }
                else
                {
                    CheckBox_Animation_Disable.IsChecked = false;
                }

                // S3Animation 1 means checked and 2 means unchecked. Any other value is treated as
                // unset: 1 is written back and the box is checked. CheckBox_S3Animation_Click
                // writes the same codes immediately, without waiting for Apply.
                if (Common_API.GetRegKey_Int(KC013_Path, "S3Animation") == 1)
                {
                    CheckBox_S3Animation.IsChecked = true;
                }
                else if (Common_API.GetRegKey_Int(KC013_Path, "S3Animation") == 2)
                {
                    CheckBox_S3Animation.IsChecked = false;
                }
                else
                {
                    SetRegInt(KC013_Path, "S3Animation", 1);
                    CheckBox_S3Animation.IsChecked = true;
                }

                // When this component key has an empty Version, checkBox_MysticLight is unchecked
                // and disabled with an install hint, and both of its sub-panels are disabled. The
                // children of those panels keep their checked state, and Apply still saves them.
                if (Common_API.GetRegKey_String(PELRAVEL_Project_Path + "\\Component\\Mystic Light", "Version") != "")
                {
                    checkBox_MysticLight.IsEnabled = true;
                    checkBox_MysticLight.ToolTip = null;
                    StackPanel_EnableData_MysticLight_Sync.IsEnabled = true;
                    StackPanel_EnableData_MysticLight.IsEnabled = true;
                }
                else
                {
                    checkBox_MysticLight.IsChecked = false;
                    checkBox_MysticLight.IsEnabled = false;
                    checkBox_MysticLight.ToolTip = TryFindResource("T_String_KC013_InstallFeatureItem") as string;
                    StackPanel_EnableData_MysticLight_Sync.IsEnabled = false;
                    StackPanel_EnableData_MysticLight.IsEnabled = false;
                }

                // AI Engine takes precedence. If both components report a Version, only the AI
                // Engine branch runs and the game-mode checkbox stays hidden. With neither
                // installed, both checkboxes are disabled with hints, and the five Add buttons are
                // disabled but still shown or hidden by extension.
                bool is_Op_Aieng = (Common_API.GetRegKey_String(PELRAVEL_Project_Path + "\\Component\\AI Engine", "Version") != "");
                bool is_Op_Genmd = (Common_API.GetRegKey_String(PELRAVEL_Project_Path + "\\Component\\Gaming Mode", "Version") != "");
                checkBox_AIEngine.Visibility = Visibility.Visible;
                checkBox_GameMode.Visibility = Visibility.Collapsed;
                if (is_Op_Aieng)
                {
                    try
                    {
                        checkBox_AIEngine.IsEnabled = true;
                        checkBox_AIEngine.ToolTip = null;
                        Button_AddtoGamingModePath1.IsEnabled = true;
                        Button_AddtoGamingModePath2.IsEnabled = true;
                        Button_AddtoGamingModePath3.IsEnabled = true;
                        Button_AddtoGamingModePath4.IsEnabled = true;
                        Button_AddtoGamingModePath5.IsEnabled = true;
                        Button_AddtoGamingModePath1.ToolTip = TryFindResource("T_String_MEG_HMI_AddtoAIEngine") as string;
                        Button_AddtoGamingModePath2.ToolTip = TryFindResource("T_String_MEG_HMI_AddtoAIEngine") as string;
                        Button_AddtoGamingModePath3.ToolTip = TryFindResource("T_String_MEG_HMI_AddtoAIEngine") as string;
                        Button_AddtoGamingModePath4.ToolTip = TryFindResource("T_String_MEG_HMI_AddtoAIEngine") as string;
                        Button_AddtoGamingModePath5.ToolTip = TryFindResource("T_String_MEG_HMI_AddtoAIEngine") as string;
                        Button_GotoGamingModePath1.Visibility = Visibility.Collapsed;
                        Button_GotoGamingModePath2.Visibility = Visibility.Collapsed;
                        Button_GotoGamingModePath3.Visibility = Visibility.Collapsed;
                        Button_GotoGamingModePath4.Visibility = Visibility.Collapsed;
                        Button_GotoGamingModePath5.Visibility = Visibility.Collapsed;

                        // Takes the first module whose Component contains "AI Engine", and uses
                        // 1030 when none matches.
                        int ID = 0;
                        for (int i = 0; i < DataCenter.PlatformInfo.ModuleInfo.Count; i++)
                        {
                            if (DataCenter.PlatformInfo.ModuleInfo[i].Component.Contains("AI Engine"))
                            {
                                ID = DataCenter.PlatformInfo.ModuleInfo[i].ID;
                                break;
                            }
                        }
                        if (ID == 0)
                        { ID = 1030; }
                        // A reply longer than one byte is decoded as UTF-8 JSON into
                        // AI_ProfileData, and a shorter reply leaves the previous profile in
                        // place. Any failure in this block, including a parse error, is swallowed
                        // by the inner catch, so the buttons keep the states set above.
                        byte[] RetDatas = C_Client.SendData(ID, CMD_GetAIData);
                        if (RetDatas.Length > 1)
                        {
                            AI_ProfileData = EX_JSON.JSONDeSerializer<AI_ProfileData_V1>(Encoding.UTF8.GetString(RetDatas));
                            if (AI_ProfileData != null && AI_ProfileData.ArrCategoryData != null)
                            {
                                for (int i = 0; i < AI_ProfileData.ArrCategoryData.Count; i++)
                                {
                                    if (AI_ProfileData.ArrCategoryData[i] != null)
                                    {
                                        // Only the first category named Gaming or with TargetIndex
                                        // 1 is examined: the break after its app loop ends the
                                        // search, and a null app list in that category also ends
                                        // it. Each app entry is matched as a case-sensitive
                                        // substring of each slot's path, so the entry "mygame"
                                        // moves a slot holding C:\Games\mygame.exe from Add to
                                        // Goto.
                                        if (AI_ProfileData.ArrCategoryData[i].Name == "Gaming" || AI_ProfileData.ArrCategoryData[i].TargetIndex == 1)
                                        {
                                            if (AI_ProfileData.ArrCategoryData[i].ArrApp == null)
                                            { break; }
                                            for (int j = 0; j < AI_ProfileData.ArrCategoryData[i].ArrApp.Count; j++)
                                            {
                                                if (AI_ProfileData.ArrCategoryData[i].ArrApp[j] != null)
                                                {
                                                    if (Path.GetExtension(((MacroKey)Button_SelectFile1.Tag).Execution).ToLowerInvariant() == ".exe" && ((MacroKey)Button_SelectFile1.Tag).Execution.Contains(AI_ProfileData.ArrCategoryData[i].ArrApp[j]))
                                                    {
                                                        Button_AddtoGamingModePath1.Visibility = Visibility.Collapsed;
                                                        Button_GotoGamingModePath1.Visibility = Visibility.Visible;
                                                    }
                                                    if (Path.GetExtension(((MacroKey)Button_SelectFile2.Tag).Execution).ToLowerInvariant() == ".exe" && ((MacroKey)Button_SelectFile2.Tag).Execution.Contains(AI_ProfileData.ArrCategoryData[i].ArrApp[j]))
                                                    {
                                                        Button_AddtoGamingModePath2.Visibility = Visibility.Collapsed;
                                                        Button_GotoGamingModePath2.Visibility = Visibility.Visible;
                                                    }
                                                    if (Path.GetExtension(((MacroKey)Button_SelectFile3.Tag).Execution).ToLowerInvariant() == ".exe" && ((MacroKey)Button_SelectFile3.Tag).Execution.Contains(AI_ProfileData.ArrCategoryData[i].ArrApp[j]))
                                                    {
                                                        Button_AddtoGamingModePath3.Visibility = Visibility.Collapsed;
                                                        Button_GotoGamingModePath3.Visibility = Visibility.Visible;
                                                    }
                                                    if (Path.GetExtension(((MacroKey)Button_SelectFile4.Tag).Execution).ToLowerInvariant() == ".exe" && ((MacroKey)Button_SelectFile4.Tag).Execution.Contains(AI_ProfileData.ArrCategoryData[i].ArrApp[j]))
                                                    {
                                                        Button_AddtoGamingModePath4.Visibility = Visibility.Collapsed;
                                                        Button_GotoGamingModePath4.Visibility = Visibility.Visible;
                                                    }
                                                    if (Path.GetExtension(((MacroKey)Button_SelectFile5.Tag).Execution).ToLowerInvariant() == ".exe" && ((MacroKey)Button_SelectFile5.Tag).Execution.Contains(AI_ProfileData.ArrCategoryData[i].ArrApp[j]))
                                                    {
                                                        Button_AddtoGamingModePath5.Visibility = Visibility.Collapsed;
                                                        Button_GotoGamingModePath5.Visibility = Visibility.Visible;
                                                    }
                                                }
                                            }
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ;
                    }
                }
                else if (is_Op_Genmd)
                {
                    checkBox_AIEngine.Visibility = Visibility.Collapsed;
                    checkBox_GameMode.Visibility = Visibility.Visible;
                    // In this branch the hint text and the Add tooltips switch to the game-mode
                    // wording.
                    TextBlock_IfAddtoAIEngine.Text = TryFindResource("T_String_KC013_AddtoGamingMode") as string;
                    Button_AddtoGamingModePath1.IsEnabled = true;
                    Button_AddtoGamingModePath2.IsEnabled = true;
                    Button_AddtoGamingModePath3.IsEnabled = true;
                    Button_AddtoGamingModePath4.IsEnabled = true;
                    Button_AddtoGamingModePath5.IsEnabled = true;
                    Button_AddtoGamingModePath1.ToolTip = TryFindResource("T_String_KC013_AddtoGamingMode") as string;
                    Button_AddtoGamingModePath2.ToolTip = TryFindResource("T_String_KC013_AddtoGamingMode") as string;
                    Button_AddtoGamingModePath3.ToolTip = TryFindResource("T_String_KC013_AddtoGamingMode") as string;
                    Button_AddtoGamingModePath4.ToolTip = TryFindResource("T_String_KC013_AddtoGamingMode") as string;
                    Button_AddtoGamingModePath5.ToolTip = TryFindResource("T_String_KC013_AddtoGamingMode") as string;
                    Button_GotoGamingModePath1.Visibility = Visibility.Collapsed;
                    Button_GotoGamingModePath2.Visibility = Visibility.Collapsed;
                    Button_GotoGamingModePath3.Visibility = Visibility.Collapsed;
                    Button_GotoGamingModePath4.Visibility = Visibility.Collapsed;
                    Button_GotoGamingModePath5.Visibility = Visibility.Collapsed;

                    // This lookup has no break, so the last matching module wins; with no match
                    // the ID stays 0, with no fallback value. A slot matches a game only when its
                    // path equals FullPath exactly, unlike the substring rule of the AI Engine
                    // branch.
                    int ID = 0;
                    for (int i = 0; i < DataCenter.PlatformInfo.ModuleInfo.Count; i++)
                    {
                        if (DataCenter.PlatformInfo.ModuleInfo[i].Component.Contains("Gaming Mode"))
                        {
                            ID = DataCenter.PlatformInfo.ModuleInfo[i].ID;
                        }
                    }
                    byte[] RetDatas = C_Client.SendData(ID, CMD_GetGameAllData);
                    if (RetDatas != null && RetDatas.Length > 1)
                    {
                        GameData = EX_JSON.JSONDeSerializer<Online_GameDataV2>(Encoding.UTF8.GetString(RetDatas));
                        if (GameData != null && GameData.List_GameData != null)
                        {
                            for (int i = 0; i < GameData.List_GameData.Count; i++)
                            {
                                if (Path.GetExtension(((MacroKey)Button_SelectFile1.Tag).Execution).ToLowerInvariant() == ".exe" && ((MacroKey)Button_SelectFile1.Tag).Execution == GameData.List_GameData[i].FullPath)
                                {
                                    Button_AddtoGamingModePath1.Visibility = Visibility.Collapsed;
                                    Button_GotoGamingModePath1.Visibility = Visibility.Visible;
                                }
                                if (Path.GetExtension(((MacroKey)Button_SelectFile2.Tag).Execution).ToLowerInvariant() == ".exe" && ((MacroKey)Button_SelectFile2.Tag).Execution == GameData.List_GameData[i].FullPath)
                                {
                                    Button_AddtoGamingModePath2.Visibility = Visibility.Collapsed;
                                    Button_GotoGamingModePath2.Visibility = Visibility.Visible;
                                }
                                if (Path.GetExtension(((MacroKey)Button_SelectFile3.Tag).Execution).ToLowerInvariant() == ".exe" && ((MacroKey)Button_SelectFile3.Tag).Execution == GameData.List_GameData[i].FullPath)
                                {
                                    Button_AddtoGamingModePath3.Visibility = Visibility.Collapsed;
                                    Button_GotoGamingModePath3.Visibility = Visibility.Visible;
                                }
                                if (Path.GetExtension(((MacroKey)Button_SelectFile4.Tag).Execution).ToLowerInvariant() == ".exe" && ((MacroKey)Button_SelectFile4.Tag).Execution == GameData.List_GameData[i].FullPath)
                                {
                                    Button_AddtoGamingModePath4.Visibility = Visibility.Collapsed;
                                    Button_GotoGamingModePath4.Visibility = Visibility.Visible;
                                }
                                if (Path.GetExtension(((MacroKey)Button_SelectFile5.Tag).Execution).ToLowerInvariant() == ".exe" && ((MacroKey)Button_SelectFile5.Tag).Execution == GameData.List_GameData[i].FullPath)
                                {
                                    Button_AddtoGamingModePath5.Visibility = Visibility.Collapsed;
                                    Button_GotoGamingModePath5.Visibility = Visibility.Visible;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With neither component installed, both feature checkboxes are disabled, and
                    // the Add buttons stay disabled with an install hint. The Goto buttons keep
                    // their markup visibility.
                    checkBox_AIEngine.IsChecked = false;
                    checkBox_AIEngine.IsEnabled = false;
                    checkBox_AIEngine.ToolTip = TryFindResource("T_String_MEG_HMI_AIEngineInstallHint") as string;
                    checkBox_GameMode.IsChecked = false;
                    checkBox_GameMode.IsEnabled = false;
                    checkBox_GameMode.ToolTip = TryFindResource("T_String_KC013_InstallFeatureItem") as string;
                    Button_AddtoGamingModePath1.IsEnabled = false;
                    Button_AddtoGamingModePath2.IsEnabled = false;
                    Button_AddtoGamingModePath3.IsEnabled = false;
                    Button_AddtoGamingModePath4.IsEnabled = false;
                    Button_AddtoGamingModePath5.IsEnabled = false;
                    Button_AddtoGamingModePath1.ToolTip = TryFindResource("T_String_MEG_HMI_AIEngineInstallHint") as string;
                    Button_AddtoGamingModePath2.ToolTip = TryFindResource("T_String_MEG_HMI_AIEngineInstallHint") as string;
                    Button_AddtoGamingModePath3.ToolTip = TryFindResource("T_String_MEG_HMI_AIEngineInstallHint") as string;
                    Button_AddtoGamingModePath4.ToolTip = TryFindResource("T_String_MEG_HMI_AIEngineInstallHint") as string;
                    Button_AddtoGamingModePath5.ToolTip = TryFindResource("T_String_MEG_HMI_AIEngineInstallHint") as string;
                }

                // The scenario item is offered only while its component key reports a Version.
                // Otherwise it is unchecked and disabled with the install hint.
                if (Common_API.GetRegKey_String(PELRAVEL_Project_Path + "\\Component\\User Scenario", "Version") != "")
                {
                    checkBox_Scenario.IsEnabled = true;
                    checkBox_Scenario.ToolTip = null;
                }
                else
                {
                    checkBox_Scenario.IsChecked = false;
                    checkBox_Scenario.IsEnabled = false;
                    checkBox_Scenario.ToolTip = TryFindResource("T_String_KC013_InstallFeatureItem") as string;
                }

                // Runs after all the availability rules, so items already forced off are not
                // counted. Each call can drop at most one item, so with seven checked in panel
                // order the first two end up unchecked and the last five stay.
                foreach (var item in WrapPanel_EnableData_Level1.Children.OfType<CheckBox>())
                {
                    Sort_List_CheckBox_MainFunction_Checked(item);
                }
                // On first run Apply is called here, after the availability rules, so the registry
                // and the service start from the same state as the screen. The null sender and
                // args are never read by Button_Apply_Click.
                if (JsonDatasStr == "")
                    Button_Apply_Click(null, null);
                // Rebuilds the game picker after the slots are set, so a later
                // SetAddGameRadioButtonIsChecked can match slot labels against the entries.
                GetGameDatasFromRegedit();
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.WriteLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// The text "OSDControl" matches the test in StopWatcher, so the shared watcher is stopped,
        /// disposed and cleared when the control unloads.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            StopWatcher("OSDControl");
        }
        #endregion

        #region 取值+連動+限制
        /// <summary>
        /// Reads one slot's JSON from the device key. Any stored text that does not contain the
        /// quoted DisplayIcon field, including empty text, is replaced in the registry by an empty
        /// MacroKey, and that empty object is returned. Otherwise the JSON is deserialised, and
        /// malformed text throws to the caller's catch.
        /// </summary>
        private MacroKey GetMacroKeyFromRegedit(string KC013_KeyName)
        {
            MacroKey macroKey = new MacroKey();

            JavaScriptSerializer ser = new JavaScriptSerializer();
            string JsonDatasStr = Common_API.GetRegKey_String(KC013_Path, KC013_KeyName);
            if (!JsonDatasStr.Contains("\"DisplayIcon\""))
            {
                SetRegString(KC013_Path, KC013_KeyName, ser.Serialize(macroKey));
            }
            else
            {
                macroKey = ser.Deserialize<MacroKey>(JsonDatasStr);
            }
            return macroKey;
        }

        private void GetMacroKeyPath(Button textBox, string KeyName)
        {
            OpenFileDialog op = new OpenFileDialog();
            op.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            if (op.ShowDialog() == true)
            {
                textBox.Content = op.SafeFileName;
                textBox.Tag = op.FileName;
            }
        }

        /// <summary>
        /// Lets the user pick any file for the slot behind textBox and stores a new MacroKey in its
        /// Tag: the file name as label, the full path as Execution and an empty icon. That slot's
        /// Add and Goto buttons are then recomputed with the load rules, for the one slot selected
        /// by the button's Uid. Returns whether the dialog was confirmed; any exception, such as a
        /// non-numeric Uid, returns false even after the Tag was set.
        /// </summary>
        private bool GetMacroKeyPath_FromFileDialog(Button textBox)
        {
            try
            {
                OpenFileDialog op = new OpenFileDialog();
                op.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                // With DereferenceLinks off, picking a shortcut file keeps the .lnk path itself as
                // Execution instead of its target, so that slot fails the .exe test and gets no
                // Add button.
                op.DereferenceLinks = false;
                bool? b = op.ShowDialog();
                if (b.GetValueOrDefault())
                {
                    MacroKey MacroKeyBuff = new MacroKey();
                    MacroKeyBuff.DisplayName = op.SafeFileName;
                    MacroKeyBuff.Execution = op.FileName;
                    MacroKeyBuff.DisplayIcon = "";
                    textBox.Content = op.SafeFileName;
                    textBox.Tag = MacroKeyBuff;

                    bool is_Op_Aieng = (Common_API.GetRegKey_String(PELRAVEL_Project_Path + "\\Component\\AI Engine", "Version") != "");
                    bool is_Op_Genmd = (Common_API.GetRegKey_String(PELRAVEL_Project_Path + "\\Component\\Gaming Mode", "Version") != "");
                    if (is_Op_Aieng)
                    {
                        // For an .exe, Add is shown and Goto hidden first, then the profile is
                        // fetched again and Goto replaces Add when an app entry is a substring of
                        // the path. Unlike the load path, every category named Gaming or with
                        // TargetIndex 1 is searched, since the category loop here has no break.
                        if (Path.GetExtension(MacroKeyBuff.Execution).ToLowerInvariant() == ".exe")
                        {
                            switch (Convert.ToInt32(textBox.Uid))
                            {
                                case 1:
                                    Button_AddtoGamingModePath1.Visibility = Visibility.Visible;
                                    Button_GotoGamingModePath1.Visibility = Visibility.Collapsed;
                                    break;
                                case 2:
                                    Button_AddtoGamingModePath2.Visibility = Visibility.Visible;
                                    Button_GotoGamingModePath2.Visibility = Visibility.Collapsed;
                                    break;
                                case 3:
                                    Button_AddtoGamingModePath3.Visibility = Visibility.Visible;
                                    Button_GotoGamingModePath3.Visibility = Visibility.Collapsed;
                                    break;
                                case 4:
                                    Button_AddtoGamingModePath4.Visibility = Visibility.Visible;
                                    Button_GotoGamingModePath4.Visibility = Visibility.Collapsed;
                                    break;
                                case 5:
                                    Button_AddtoGamingModePath5.Visibility = Visibility.Visible;
                                    Button_GotoGamingModePath5.Visibility = Visibility.Collapsed;
                                    break;
                            }

                            int ID = 0;
                            for (int i = 0; i < DataCenter.PlatformInfo.ModuleInfo.Count; i++)
                            {
                                if (DataCenter.PlatformInfo.ModuleInfo[i].Component.Contains("AI Engine"))
                                {
                                    ID = DataCenter.PlatformInfo.ModuleInfo[i].ID;
                                    break;
                                }
                            }
                            if (ID == 0)
                            { ID = 1030; }
                            byte[] RetDatas = C_Client.SendData(ID, CMD_GetAIData);
                            if (RetDatas.Length > 1)
                            {
                                AI_ProfileData = EX_JSON.JSONDeSerializer<AI_ProfileData_V1>(Encoding.UTF8.GetString(RetDatas));
                                if (AI_ProfileData != null && AI_ProfileData.ArrCategoryData != null)
                                {
                                    for (int i = 0; i < AI_ProfileData.ArrCategoryData.Count; i++)
                                    {
                                        if (AI_ProfileData.ArrCategoryData[i] != null)
                                        {
                                            if (AI_ProfileData.ArrCategoryData[i].Name == "Gaming" || AI_ProfileData.ArrCategoryData[i].TargetIndex == 1)
                                            {
                                                if (AI_ProfileData.ArrCategoryData[i].ArrApp != null)
                                                {
                                                    for (int j = 0; j < AI_ProfileData.ArrCategoryData[i].ArrApp.Count; j++)
                                                    {
                                                        if (AI_ProfileData.ArrCategoryData[i].ArrApp[j] != null && MacroKeyBuff.Execution.Contains(AI_ProfileData.ArrCategoryData[i].ArrApp[j]))
                                                        {
                                                            switch (Convert.ToInt32(textBox.Uid))
                                                            {
                                                                case 1:
                                                                    Button_AddtoGamingModePath1.Visibility = Visibility.Collapsed;
                                                                    Button_GotoGamingModePath1.Visibility = Visibility.Visible;
                                                                    break;
                                                                case 2:
                                                                    Button_AddtoGamingModePath2.Visibility = Visibility.Collapsed;
                                                                    Button_GotoGamingModePath2.Visibility = Visibility.Visible;
                                                                    break;
                                                                case 3:
                                                                    Button_AddtoGamingModePath3.Visibility = Visibility.Collapsed;
                                                                    Button_GotoGamingModePath3.Visibility = Visibility.Visible;
                                                                    break;
                                                                case 4:
                                                                    Button_AddtoGamingModePath4.Visibility = Visibility.Collapsed;
                                                                    Button_GotoGamingModePath4.Visibility = Visibility.Visible;
                                                                    break;
                                                                case 5:
                                                                    Button_AddtoGamingModePath5.Visibility = Visibility.Collapsed;
                                                                    Button_GotoGamingModePath5.Visibility = Visibility.Visible;
                                                                    break;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A path without the .exe extension can't be added to a game list, so
                            // both buttons of that slot are hidden.
                            switch (Convert.ToInt32(textBox.Uid))
                            {
                                case 1:
                                    Button_AddtoGamingModePath1.Visibility = Visibility.Collapsed;
                                    Button_GotoGamingModePath1.Visibility = Visibility.Collapsed;
                                    break;
                                case 2:
                                    Button_AddtoGamingModePath2.Visibility = Visibility.Collapsed;
                                    Button_GotoGamingModePath2.Visibility = Visibility.Collapsed;
                                    break;
                                case 3:
                                    Button_AddtoGamingModePath3.Visibility = Visibility.Collapsed;
                                    Button_GotoGamingModePath3.Visibility = Visibility.Collapsed;
                                    break;
                                case 4:
                                    Button_AddtoGamingModePath4.Visibility = Visibility.Collapsed;
                                    Button_GotoGamingModePath4.Visibility = Visibility.Collapsed;
                                    break;
                                case 5:
                                    Button_AddtoGamingModePath5.Visibility = Visibility.Collapsed;
                                    Button_GotoGamingModePath5.Visibility = Visibility.Collapsed;
                                    break;
                            }
                        }
                    }
                    else if (is_Op_Genmd)
                    {
                        // The Gaming Mode rule matches the load path: the last matching module ID
                        // is used, and a slot counts as added only when its path equals a FullPath
                        // exactly.
                        if (Path.GetExtension(MacroKeyBuff.Execution).ToLowerInvariant() == ".exe")
                        {
                            switch (Convert.ToInt32(textBox.Uid))
                            {
                                case 1:
                                    Button_AddtoGamingModePath1.Visibility = Visibility.Visible;
                                    Button_GotoGamingModePath1.Visibility = Visibility.Collapsed;
                                    break;
                                case 2:
                                    Button_AddtoGamingModePath2.Visibility = Visibility.Visible;
                                    Button_GotoGamingModePath2.Visibility = Visibility.Collapsed;
                                    break;
                                case 3:
                                    Button_AddtoGamingModePath3.Visibility = Visibility.Visible;
                                    Button_GotoGamingModePath3.Visibility = Visibility.Collapsed;
                                    break;
                                case 4:
                                    Button_AddtoGamingModePath4.Visibility = Visibility.Visible;
                                    Button_GotoGamingModePath4.Visibility = Visibility.Collapsed;
                                    break;
                                case 5:
                                    Button_AddtoGamingModePath5.Visibility = Visibility.Visible;
                                    Button_GotoGamingModePath5.Visibility = Visibility.Collapsed;
                                    break;
                            }

                            int ID = 0;
                            for (int i = 0; i < DataCenter.PlatformInfo.ModuleInfo.Count; i++)
                            {
                                if (DataCenter.PlatformInfo.ModuleInfo[i].Component.Contains("Gaming Mode"))
                                {
                                    ID = DataCenter.PlatformInfo.ModuleInfo[i].ID;
                                }
                            }
                            byte[] RetDatas = C_Client.SendData(ID, CMD_GetGameAllData);
                            if (RetDatas != null && RetDatas.Length > 1)
                            {
                                GameData = EX_JSON.JSONDeSerializer<Online_GameDataV2>(Encoding.UTF8.GetString(RetDatas));
                                if (GameData != null && GameData.List_GameData != null)
                                {
                                    for (int i = 0; i < GameData.List_GameData.Count; i++)
                                    {
                                        if (MacroKeyBuff.Execution == GameData.List_GameData[i].FullPath)
                                        {
                                            switch (Convert.ToInt32(textBox.Uid))
                                            {
                                                case 1:
                                                    Button_AddtoGamingModePath1.Visibility = Visibility.Collapsed;
                                                    Button_GotoGamingModePath1.Visibility = Visibility.Visible;
                                                    break;
                                                case 2:
                                                    Button_AddtoGamingModePath2.Visibility = Visibility.Collapsed;
                                                    Button_GotoGamingModePath2.Visibility = Visibility.Visible;
                                                    break;
                                                case 3:
                                                    Button_AddtoGamingModePath3.Visibility = Visibility.Collapsed;
                                                    Button_GotoGamingModePath3.Visibility = Visibility.Visible;
                                                    break;
                                                case 4:
                                                    Button_AddtoGamingModePath4.Visibility = Visibility.Collapsed;
                                                    Button_GotoGamingModePath4.Visibility = Visibility.Visible;
                                                    break;
                                                case 5:
                                                    Button_AddtoGamingModePath5.Visibility = Visibility.Collapsed;
                                                    Button_GotoGamingModePath5.Visibility = Visibility.Visible;
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            switch (Convert.ToInt32(textBox.Uid))
                            {
                                case 1:
                                    Button_AddtoGamingModePath1.Visibility = Visibility.Collapsed;
                                    Button_GotoGamingModePath1.Visibility = Visibility.Collapsed;
                                    break;
                                case 2:
                                    Button_AddtoGamingModePath2.Visibility = Visibility.Collapsed;
                                    Button_GotoGamingModePath2.Visibility = Visibility.Collapsed;
                                    break;
                                case 3:
                                    Button_AddtoGamingModePath3.Visibility = Visibility.Collapsed;
                                    Button_GotoGamingModePath3.Visibility = Visibility.Collapsed;
                                    break;
                                case 4:
                                    Button_AddtoGamingModePath4.Visibility = Visibility.Collapsed;
                                    Button_GotoGamingModePath4.Visibility = Visibility.Collapsed;
                                    break;
                                case 5:
                                    Button_AddtoGamingModePath5.Visibility = Visibility.Collapsed;
                                    Button_GotoGamingModePath5.Visibility = Visibility.Collapsed;
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // With neither component installed only the Add button is toggled; it
                        // stays disabled from the load, and Goto is left as it was.
                        if (Path.GetExtension(MacroKeyBuff.Execution).ToLowerInvariant() == ".exe")
                        {
                            switch (Convert.ToInt32(textBox.Uid))
                            {
                                case 1:
                                    Button_AddtoGamingModePath1.Visibility = Visibility.Visible;
                                    break;
                                case 2:
                                    Button_AddtoGamingModePath2.Visibility = Visibility.Visible;
                                    break;
                                case 3:
                                    Button_AddtoGamingModePath3.Visibility = Visibility.Visible;
                                    break;
                                case 4:
                                    Button_AddtoGamingModePath4.Visibility = Visibility.Visible;
                                    break;
                                case 5:
                                    Button_AddtoGamingModePath5.Visibility = Visibility.Visible;
                                    break;
                            }
                        }
                        else
                        {
                            switch (Convert.ToInt32(textBox.Uid))
                            {
                                case 1:
                                    Button_AddtoGamingModePath1.Visibility = Visibility.Collapsed;
                                    break;
                                case 2:
                                    Button_AddtoGamingModePath2.Visibility = Visibility.Collapsed;
                                    break;
                                case 3:
                                    Button_AddtoGamingModePath3.Visibility = Visibility.Collapsed;
                                    break;
                                case 4:
                                    Button_AddtoGamingModePath4.Visibility = Visibility.Collapsed;
                                    break;
                                case 5:
                                    Button_AddtoGamingModePath5.Visibility = Visibility.Collapsed;
                                    break;
                            }
                        }
                    }
                }
                return b.GetValueOrDefault(); ;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Builds an EnableData key by replacing the letters A to D in a template, so (3, 4, 0, 0)
        /// gives {"Level1":3,"Level2":4,"Level3":0,"Level4":0}. The template holds no other capital
        /// A to D, and the digits of an int contain none, so the four replacements can't hit each
        /// other.
        /// </summary>
        private string GetIndexString(int level1, int level2, int level3, int level4)
        {
            return "{\"Level1\":A,\"Level2\":B,\"Level3\":C,\"Level4\":D}".Replace("A", level1.ToString()).Replace("B", level2.ToString()).Replace("C", level3.ToString()).Replace("D", level4.ToString());
        }

        /// <summary>
        /// Tag-based form of the key builder, used with comma-separated Tags such as "3,4,0,0". A
        /// null Tag gives an empty key. With fewer than four parts the index error is swallowed and
        /// the later letters stay in the text, so "3,4" gives
        /// {"Level1":3,"Level2":4,"Level3":C,"Level4":D}. Parts beyond the fourth are ignored, and
        /// spaces inside a part are kept, which makes a different key from the int form.
        /// </summary>
        private string GetIndexString(string str)
        {
            if (str == null)
            {
                return "";
            }
            string Buff = "{\"Level1\":A,\"Level2\":B,\"Level3\":C,\"Level4\":D}";
            try
            {
                string[] IndexArr = str.Split(',');
                Buff = Buff.Replace("A", IndexArr[0].ToString());
                Buff = Buff.Replace("B", IndexArr[1].ToString());
                Buff = Buff.Replace("C", IndexArr[2].ToString());
                Buff = Buff.Replace("D", IndexArr[3].ToString());
            }
            catch
            {


            }
            return Buff;
        }

        /// <summary>
        /// Raised by the user's click on a main item, after IsChecked has already changed, so the
        /// list update sees the new state.
        /// </summary>
        private void CheckBox_MainFunction_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Sort_List_CheckBox_MainFunction_Checked(sender as CheckBox);
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.WriteLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Keeps the checked main items in order of checking and caps them at five. A newly checked
        /// box is appended, and if that makes six, the oldest is unchecked and removed; unchecking
        /// removes a box; a box already listed is not added twice. Setting IsChecked from code
        /// raises no Click, so the box unchecked here does not come back into this method.
        /// </summary>
        private void Sort_List_CheckBox_MainFunction_Checked(CheckBox checkBox)
        {
            try
            {
                if (checkBox.IsChecked == true && (!List_CheckBox_MainFunction_Checked.Contains(checkBox)))
                {
                    List_CheckBox_MainFunction_Checked.Add(checkBox);
                }
                else if (checkBox.IsChecked == false && List_CheckBox_MainFunction_Checked.Contains(checkBox))
                {
                    List_CheckBox_MainFunction_Checked.Remove(checkBox);
                }

                if (List_CheckBox_MainFunction_Checked.Count > 5)
                {
                    List_CheckBox_MainFunction_Checked[0].IsChecked = false;
                    List_CheckBox_MainFunction_Checked.RemoveAt(0);
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.WriteLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }
        #endregion

        #region 背景按鈕動畫 Background_Click

        /// <summary>
        /// Slides the first main checkbox in panel order whose left margin is positive. A worker
        /// task runs 200 steps, each adding (1 − cos(πi/100))·500/200 to x; the cosine terms sum to
        /// zero over the full period, so x ends at 500 and the margin moves from L to L − 500 with
        /// the top fixed at 40. Each posted update reads x when it runs, so it can show a later
        /// value than the step that queued it.
        /// </summary>
        private void Button_MainMenu_Right_Click(object sender, RoutedEventArgs e)
        {
            Button_MainMenu_Right.Visibility = Visibility.Collapsed;
            int checkBox_Index = 0;
            foreach (var checkBox in WrapPanel_EnableData_Level1.Children.OfType<CheckBox>())
            {
                checkBox_Index++;
                if (checkBox.Margin.Left > 0)
                {
                    double Temp_checkBox_Margin_Left = checkBox.Margin.Left;
                    Task.Run(new Action(() =>
                    {
                        int TimeLength = 200;
                        double x = 0;
                        for (int i = 0; i < TimeLength; i++)
                        {
                            x += (1 - Math.Cos(Math.PI * i / (TimeLength / 2))) * (500) / TimeLength;
                            this.Dispatcher.InvokeAsync(new Action(() =>
                            {
                                checkBox.Margin = new Thickness(Temp_checkBox_Margin_Left - x, 40, 0, 0);
                            }));
                            Thread.Sleep(1);
                        }
                    }));

                    // The arrow buttons come back at once, without waiting for the slide. Right
                    // stays hidden when the moved box's 1-based position among the checkboxes
                    // equals Children.Count − 9; with 14 children that is the fifth checkbox. Left
                    // is always shown.
                    Task.Factory.StartNew(() =>
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            if (checkBox_Index != WrapPanel_EnableData_Level1.Children.Count - 9)
                            {
                                Button_MainMenu_Right.Visibility = Visibility.Visible;
                            }
                            Button_MainMenu_Left.Visibility = Visibility.Visible;
                        }));
                    });
                    return;
                }
            }
        }

        /// <summary>
        /// Walks from the last child index down to the last checkbox with a negative left margin
        /// and slides it right. x grows by (1 − cos(πi/100))·(L + 1000)/200 per step, totalling L +
        /// 1000, and the margin is set to x − 500. The box therefore starts near −500 and ends at L
        /// + 500, so a box at −500 returns to 0.
        /// </summary>
        private void Button_MainMenu_Left_Click(object sender, RoutedEventArgs e)
        {
            Button_MainMenu_Left.Visibility = Visibility.Collapsed;
            for (int checkBox_Index = WrapPanel_EnableData_Level1.Children.Count - 1; checkBox_Index >= 0; checkBox_Index--)
            {
                var checkBox = WrapPanel_EnableData_Level1.Children.OfType<CheckBox>().ElementAt(checkBox_Index);
                if (checkBox.Margin.Left < 0)
                {
                    double Temp_checkBox_Margin_Left = checkBox.Margin.Left;
                    Task.Run(new Action(() =>
                    {
                        int TimeLength = 200;
                        double x = 0;
                        for (int i = 0; i < TimeLength; i++)
                        {
                            x += (1 - Math.Cos(Math.PI * i / (TimeLength / 2))) * (Temp_checkBox_Margin_Left + 500 + 500) / TimeLength;
                            this.Dispatcher.InvokeAsync(new Action(() =>
                            {
                                checkBox.Margin = new Thickness(x - 500, 40, 0, 0);
                            }));
                            Task.Delay(1).Wait();
                        }
                        // Here the arrows return only after the slide ends. Left stays hidden once
                        // the moved box is at index 0, and Right is always shown.
                        this.Dispatcher.InvokeAsync(new Action(() =>
                        {
                            if (checkBox_Index != 0)
                            {
                                Button_MainMenu_Left.Visibility = Visibility.Visible;
                            }
                            Button_MainMenu_Right.Visibility = Visibility.Visible;
                        }));
                    }));
                    break;
                }
            }
        }
        #endregion

        #region Animation
        /// <summary>
        /// Checking any of the three animation choices clears the other two, so at most one is
        /// checked. Unchecking leaves all three clear, which Apply saves as Animation_Onboard 2
        /// with Animation_Disable 1.
        /// </summary>
        private void CheckBox_Animation_Disable_Click(object sender, RoutedEventArgs e)
        {
            if (CheckBox_Animation_Disable.IsChecked.GetValueOrDefault())
            {
                CheckBox_Animation_User.IsChecked = false;
                CheckBox_Animation_Default.IsChecked = false;
            }
        }

        private void CheckBox_Animation_Default_Click(object sender, RoutedEventArgs e)
        {
            if (CheckBox_Animation_Default.IsChecked.GetValueOrDefault())
            {
                CheckBox_Animation_User.IsChecked = false;
                CheckBox_Animation_Disable.IsChecked = false;
            }
        }

        private void CheckBox_Animation_User_Click(object sender, RoutedEventArgs e)
        {
            if (CheckBox_Animation_User.IsChecked.GetValueOrDefault())
            {
                CheckBox_Animation_Default.IsChecked = false;
                CheckBox_Animation_Disable.IsChecked = false;
            }
        }

        /// <summary>
        /// Writes S3Animation immediately with the same codes the load reads: 1 for checked, 2 for
        /// unchecked.
        /// </summary>
        private void CheckBox_S3Animation_Click(object sender, RoutedEventArgs e)
        {
            if (CheckBox_S3Animation.IsChecked.GetValueOrDefault())
            {
                SetRegInt(KC013_Path, "S3Animation", 1);
            }
            else
            {
                SetRegInt(KC013_Path, "S3Animation", 2);
            }
        }

        /// <summary>
        /// Set when user images have been staged. Apply turns it into the
        /// Animation_UploadAnimationUser value and clears it in either branch.
        /// </summary>
        bool NeedToUploadAnimationUser = false;
        /// <summary>
        /// Lets the user pick several GIF or JPEG files. Only when CheckImages accepts the whole
        /// set is the user animation selected and the files staged. The dialog filter only narrows
        /// the listing; CheckImages tests the decoded image format, not the extension.
        /// </summary>
        private void button_Animation_User_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog op = new OpenFileDialog();
            op.Multiselect = true;
            op.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            op.Filter = "gif files (*.gif)|*.gif|jpeg files (*.jpg)|*.jpg";
            if (op.ShowDialog() == true)
            {
                if (CheckImages(op.FileNames))
                {
                    CheckBox_Animation_Default.IsChecked = false;
                    CheckBox_Animation_User.IsChecked = true;
                    NeedToUploadAnimationUser = true;
                    CopyImagesToTempFolder(op.FileNames);
                }
                else
                {
                    MessageBox.Show("File Format Not Match.");
                }
            }
        }

        /// <summary>
        /// Recreates the staging folder empty, then copies the files in the order the dialog
        /// returned them, renamed to a three-digit counter plus the original extension, so a.gif
        /// and b.jpg become 000.gif and 001.jpg. Deleting the folder first keeps images from an
        /// earlier pick out of the set. Path.GetTempPath ends with a separator, so the folder name
        /// is appended directly.
        /// </summary>
        private void CopyImagesToTempFolder(string[] ImagesFileNames)
        {
            string TempFolderPath = Path.GetTempPath() + Project_Name;
            if (Directory.Exists(TempFolderPath))
            {
                Directory.Delete(TempFolderPath, true);
            }
            if (!Directory.Exists(TempFolderPath))
            {
                Directory.CreateDirectory(TempFolderPath);
            }
            int Count = 0;
            foreach (string file in ImagesFileNames)
            {
                File.Copy(file, TempFolderPath + "\\" + Count.ToString("D3") + Path.GetExtension(file));
                Count++;
            }
        }

        /// <summary>
        /// Accepts the set only if every file loads as an image and is either a GIF of any size or
        /// a JPEG within 9 pixels of 240 in both width and height (231 to 249). The accepted files
        /// must also total more than zero and at most 3,145,728 bytes. An empty selection or a file
        /// that can't be loaded rejects the set immediately.
        /// </summary>
        private bool CheckImages(string[] ImagesFileNames)
        {
            bool BuffBool = true;
            long FileSize = 0;
            if (ImagesFileNames.Length == 0)
            {
                return false;
            }
            foreach (string file in ImagesFileNames)
            {
                bool IsPass = false;
                try
                {
                    System.Drawing.Image img = System.Drawing.Image.FromFile(file);
                    if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Gif))
                    {
                        IsPass = true;
                        FileSize += new FileInfo(file).Length;
                    }
                    // A file that passes neither test adds nothing to FileSize and turns BuffBool
                    // false, so it fails through the final return rather than through the size
                    // test.
                    if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Jpeg) && Math.Abs(img.Width - 240) < 10 && Math.Abs(img.Height - 240) < 10)
                    {
                        IsPass = true;
                        FileSize += new FileInfo(file).Length;
                    }
                    BuffBool &= IsPass;
                }
                catch
                {
                    return false;
                }
            }
            // For example, GIFs of 2,000,000 and 1,200,000 bytes total 3,200,000, which is over 3
            // × 1024 × 1024 = 3,145,728, so the set is rejected.
            if (FileSize == 0 || FileSize > 1024 * 1024 * 3) // 3MB
            {
                return false;
            }
            return BuffBool;
        }
        #endregion

        #region 各種按鈕
        /// <summary>
        /// Marks slot 1 as the picker's target, pre-selects the picker entry whose label equals
        /// this slot's label, and opens the picker canvas. The right-hand Visibility is this
        /// UserControl's own property, which is Visible while the panel is shown.
        /// </summary>
        private void Button_SelectFile1_Click(object sender, RoutedEventArgs e)
        {
            tmpTextBox = Button_SelectFile1;
            SetAddGameRadioButtonIsChecked();
            Canvas_AddGame_Main.Visibility = Visibility;
        }

        /// <summary>
        /// Same as slot 1, for slot 2.
        /// </summary>
        private void Button_SelectFile2_Click(object sender, RoutedEventArgs e)
        {
            tmpTextBox = Button_SelectFile2;
            SetAddGameRadioButtonIsChecked();
            Canvas_AddGame_Main.Visibility = Visibility;
        }

        /// <summary>
        /// Same as slot 1, for slot 3.
        /// </summary>
        private void Button_SelectFile3_Click(object sender, RoutedEventArgs e)
        {
            tmpTextBox = Button_SelectFile3;
            SetAddGameRadioButtonIsChecked();
            Canvas_AddGame_Main.Visibility = Visibility;
        }

        /// <summary>
        /// Same as slot 1, for slot 4.
        /// </summary>
        private void Button_SelectFile4_Click(object sender, RoutedEventArgs e)
        {
            tmpTextBox = Button_SelectFile4;
            SetAddGameRadioButtonIsChecked();
            Canvas_AddGame_Main.Visibility = Visibility;
        }

        /// <summary>
        /// Same as slot 1, for slot 5.
        /// </summary>
        private void Button_SelectFile5_Click(object sender, RoutedEventArgs e)
        {
            tmpTextBox = Button_SelectFile5;
            SetAddGameRadioButtonIsChecked();
            Canvas_AddGame_Main.Visibility = Visibility;
        }

        /// <summary>
        /// Clearing a slot puts an empty string in its Tag instead of a MacroKey. Apply then
        /// serialises that string into MacroKeyPath1, and on the next load the stored text lacks
        /// DisplayIcon, so GetMacroKeyFromRegedit replaces it with an empty MacroKey.
        /// </summary>
        private void Button_DeletePath1_Click(object sender, RoutedEventArgs e)
        {
            Button_SelectFile1.Content = "";
            Button_SelectFile1.Tag = "";
            Button_AddtoGamingModePath1.Visibility = Visibility.Collapsed;
            Button_GotoGamingModePath1.Visibility = Visibility.Collapsed;
        }

        private void Button_DeletePath2_Click(object sender, RoutedEventArgs e)
        {
            Button_SelectFile2.Content = "";
            Button_SelectFile2.Tag = "";
            Button_AddtoGamingModePath2.Visibility = Visibility.Collapsed;
            Button_GotoGamingModePath2.Visibility = Visibility.Collapsed;
        }

        private void Button_DeletePath3_Click(object sender, RoutedEventArgs e)
        {
            Button_SelectFile3.Content = "";
            Button_SelectFile3.Tag = "";
            Button_AddtoGamingModePath3.Visibility = Visibility.Collapsed;
            Button_GotoGamingModePath3.Visibility = Visibility.Collapsed;
        }

        private void Button_DeletePath4_Click(object sender, RoutedEventArgs e)
        {
            Button_SelectFile4.Content = "";
            Button_SelectFile4.Tag = "";
            Button_AddtoGamingModePath4.Visibility = Visibility.Collapsed;
            Button_GotoGamingModePath4.Visibility = Visibility.Collapsed;
        }

        private void Button_DeletePath5_Click(object sender, RoutedEventArgs e)
        {
            Button_SelectFile5.Content = "";
            Button_SelectFile5.Tag = "";
            Button_AddtoGamingModePath5.Visibility = Visibility.Collapsed;
            Button_GotoGamingModePath5.Visibility = Visibility.Collapsed;
        }


        /// <summary>
        /// Records slot 1 and opens the confirm pop-up. The order of the two assignments doesn't
        /// matter, because bt_KC013_Message_Yes_Click reads tmpTextBox only on a later click.
        /// </summary>
        private void Button_AddtoGamingModePath1_Click(object sender, RoutedEventArgs e)
        {
            grid_pop_window_IfGotoGamingMode.Visibility = Visibility.Visible;
            tmpTextBox = Button_SelectFile1;
        }

        private void Button_AddtoGamingModePath2_Click(object sender, RoutedEventArgs e)
        {
            grid_pop_window_IfGotoGamingMode.Visibility = Visibility.Visible;
            tmpTextBox = Button_SelectFile2;
        }

        private void Button_AddtoGamingModePath3_Click(object sender, RoutedEventArgs e)
        {
            grid_pop_window_IfGotoGamingMode.Visibility = Visibility.Visible;
            tmpTextBox = Button_SelectFile3;
        }

        private void Button_AddtoGamingModePath4_Click(object sender, RoutedEventArgs e)
        {
            tmpTextBox = Button_SelectFile4;
            grid_pop_window_IfGotoGamingMode.Visibility = Visibility.Visible;
        }

        private void Button_AddtoGamingModePath5_Click(object sender, RoutedEventArgs e)
        {
            grid_pop_window_IfGotoGamingMode.Visibility = Visibility.Visible;
            tmpTextBox = Button_SelectFile5;
        }
        /// <summary>
        /// Closes this panel first, then opens the AI Engine page if that component reports a
        /// Version, or else the Gaming Mode page. With neither installed the panel just closes.
        /// </summary>
        private async void Button_GotoGamingModePath_Click(object sender, RoutedEventArgs e)
        {
            Button_Close_Click(Button_Close, null);
            bool is_Op_Aieng = (Common_API.GetRegKey_String(PELRAVEL_Project_Path + "\\Component\\AI Engine", "Version") != "");
            bool is_Op_Genmd = (Common_API.GetRegKey_String(PELRAVEL_Project_Path + "\\Component\\Gaming Mode", "Version") != "");
            if (is_Op_Aieng)
            {
                DataCenter._MainWindow.Open_PELRAVELCenter("AI Engine");
            }
            else if (is_Op_Genmd)
            {
                DataCenter._MainWindow.Open_PELRAVELCenter("Gaming Mode");
            }
        }

        /// <summary>
        /// Adds the selected slot's program to the installed component's game list and switches
        /// that slot to Goto. The AI Engine entry is the label without its extension: "MyGame.EXE"
        /// becomes "MyGame". The test finds ".exe" anywhere in any case, but the cut always drops
        /// the last four characters, so "tool.exe.old" becomes "tool.exe". A label with no ".exe"
        /// returns without change.
        /// </summary>
        private void bt_KC013_Message_Yes_Click(object sender, RoutedEventArgs e)
        {
            grid_pop_window_IfGotoGamingMode.Visibility = Visibility.Collapsed;
            try
            {
                bool is_Op_Aieng = (Common_API.GetRegKey_String(PELRAVEL_Project_Path + "\\Component\\AI Engine", "Version") != "");
                bool is_Op_Genmd = (Common_API.GetRegKey_String(PELRAVEL_Project_Path + "\\Component\\Gaming Mode", "Version") != "");
                if (is_Op_Aieng)
                {
                    string ExeName = ((MacroKey)tmpTextBox.Tag).DisplayName;
                    if (ExeName.IndexOf(".exe", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        ExeName = ExeName.Substring(0, ExeName.Length - ".exe".Length);
                    }
                    else
                    {
                        return;
                    }

                    bool IsGamingExist = false;
                    // The cached profile from the last fetch is edited, not a fresh copy. The name
                    // is appended to the first category named Gaming or with TargetIndex 1 even if
                    // it is already there. With no cached profile, or an empty category list, a
                    // new profile holding only a Gaming category is built.
                    if (AI_ProfileData != null && AI_ProfileData.ArrCategoryData != null && AI_ProfileData.ArrCategoryData.Count > 0)
                    {
                        for (int i = 0; i < AI_ProfileData.ArrCategoryData.Count; i++)
                        {
                            if (AI_ProfileData.ArrCategoryData[i] != null)
                            {
                                if (AI_ProfileData.ArrCategoryData[i].Name == "Gaming" || AI_ProfileData.ArrCategoryData[i].TargetIndex == 1)
                                {
                                    if (AI_ProfileData.ArrCategoryData[i].ArrApp != null)
                                    {
                                        AI_ProfileData.ArrCategoryData[i].ArrApp.Add(ExeName);
                                    }
                                    else
                                    {
                                        AI_ProfileData.ArrCategoryData[i].ArrApp = new List<string>() { ExeName };
                                    }
                                    IsGamingExist = true;
                                    break;
                                }
                            }
                        }
                        // When no category matches Gaming, a new Gaming category with
                        // TargetIndex 1 is appended at the end of the list.
                        if (!IsGamingExist)
                        {
                            AI_ProfileData.ArrCategoryData.Add(new AI_ProfileData_V1.CategoryData() { Name = "Gaming", TargetIndex = 1, ArrApp = new List<string>() { ExeName } });
                        }
                    }
                    else
                    {
                        AI_ProfileData = new AI_ProfileData_V1();
                        AI_ProfileData.ArrCategoryData = new List<AI_ProfileData_V1.CategoryData>();
                        AI_ProfileData_V1.CategoryData data = new AI_ProfileData_V1.CategoryData();
                        data.Name = "Gaming";
                        data.TargetIndex = 1;
                        data.ArrApp = new List<string>() { ExeName };
                        AI_ProfileData.ArrCategoryData.Add(data);
                    }

                    // This lookup has no break, unlike the read path. The last matching module ID
                    // is used, or 1030 when none matches, as in the read path.
                    int ID = 0;
                    for (int i = 0; i < DataCenter.PlatformInfo.ModuleInfo.Count; i++)
                    {
                        if (DataCenter.PlatformInfo.ModuleInfo[i].Component.Contains("AI Engine"))
                        {
                            ID = DataCenter.PlatformInfo.ModuleInfo[i].ID;
                        }
                    }
                    if (ID == 0)
                    { ID = 1030; }
                    // The whole profile is sent as UTF-8 JSON after the four prefix bytes.
                    // Array.Resize keeps those bytes and trims or extends the tail left by an
                    // earlier send, so a 50-byte JSON makes a 54-byte message. The reply is not
                    // read, and the slot switches to Goto regardless.
                    byte[] Datasbuff = Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer(AI_ProfileData));
                    Array.Resize(ref CMD_SetAIData, 4 + Datasbuff.Length);
                    Array.Copy(Datasbuff, 0, CMD_SetAIData, 4, Datasbuff.Length);
                    C_Client.SendData(ID, CMD_SetAIData);

                    switch (Convert.ToInt32(tmpTextBox.Uid))
                    {
                        case 1:
                            Button_AddtoGamingModePath1.Visibility = Visibility.Collapsed;
                            Button_GotoGamingModePath1.Visibility = Visibility.Visible;
                            break;
                        case 2:
                            Button_AddtoGamingModePath2.Visibility = Visibility.Collapsed;
                            Button_GotoGamingModePath2.Visibility = Visibility.Visible;
                            break;
                        case 3:
                            Button_AddtoGamingModePath3.Visibility = Visibility.Collapsed;
                            Button_GotoGamingModePath3.Visibility = Visibility.Visible;
                            break;
                        case 4:
                            Button_AddtoGamingModePath4.Visibility = Visibility.Collapsed;
                            Button_GotoGamingModePath4.Visibility = Visibility.Visible;
                            break;
                        case 5:
                            Button_AddtoGamingModePath5.Visibility = Visibility.Collapsed;
                            Button_GotoGamingModePath5.Visibility = Visibility.Visible;
                            break;
                    }
                }
                else if (is_Op_Genmd)
                {
                    // Sends the text "Add," plus the full path after the two prefix bytes, so
                    // C:\G\x.exe gives the payload "Add,C:\G\x.exe". The last module whose
                    // Component contains Gaming Mode is used. A first reply byte of 1 or 0x80
                    // switches the slot to Goto, and any other value leaves Add visible.
                    string FilePath = ((MacroKey)tmpTextBox.Tag).Execution;
                    byte[] Datasbuff = Encoding.UTF8.GetBytes($"Add,{FilePath}");
                    Array.Resize(ref CMD_SetGameUserData, 2 + Datasbuff.Length);
                    Array.Copy(Datasbuff, 0, CMD_SetGameUserData, 2, Datasbuff.Length);
                    int ID = 0;
                    for (int i = 0; i < DataCenter.PlatformInfo.ModuleInfo.Count; i++)
                    {
                        if (DataCenter.PlatformInfo.ModuleInfo[i].Component.Contains("Gaming Mode"))
                        {
                            ID = DataCenter.PlatformInfo.ModuleInfo[i].ID;
                        }
                    }
                    byte[] RetDatas = C_Client.SendData(ID, CMD_SetGameUserData);
                    switch (Convert.ToInt32(tmpTextBox.Uid))
                    {
                        case 1:
                            if (RetDatas[0] == 1 || RetDatas[0] == 0x80)
                            {
                                Button_AddtoGamingModePath1.Visibility = Visibility.Collapsed;
                                Button_GotoGamingModePath1.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                Button_AddtoGamingModePath1.Visibility = Visibility.Visible;
                            }
                            break;
                        case 2:
                            if (RetDatas[0] == 1 || RetDatas[0] == 0x80)
                            {
                                Button_AddtoGamingModePath2.Visibility = Visibility.Collapsed;
                                Button_GotoGamingModePath2.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                Button_AddtoGamingModePath2.Visibility = Visibility.Visible;
                            }
                            break;
                        case 3:
                            if (RetDatas[0] == 1 || RetDatas[0] == 0x80)
                            {
                                Button_AddtoGamingModePath3.Visibility = Visibility.Collapsed;
                                Button_GotoGamingModePath3.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                Button_AddtoGamingModePath3.Visibility = Visibility.Visible;
                            }
                            break;
                        case 4:
                            if (RetDatas[0] == 1 || RetDatas[0] == 0x80)
                            {
                                Button_AddtoGamingModePath4.Visibility = Visibility.Collapsed;
                                Button_GotoGamingModePath4.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                Button_AddtoGamingModePath4.Visibility = Visibility.Visible;
                            }
                            break;
                        case 5:
                            if (RetDatas[0] == 1 || RetDatas[0] == 0x80)
                            {
                                Button_AddtoGamingModePath5.Visibility = Visibility.Collapsed;
                                Button_GotoGamingModePath5.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                Button_AddtoGamingModePath5.Visibility = Visibility.Visible;
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Declining only hides the pop-up; tmpTextBox keeps pointing at the chosen slot until
        /// another click replaces it.
        /// </summary>
        private void bt_KC013_Message_No_Click(object sender, RoutedEventArgs e)
        {
            grid_pop_window_IfGotoGamingMode.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Saves the whole panel. The main items and both sub-panels go into a map keyed by index
        /// strings, the five slot Tags are serialised to MacroKeyPath1 to 5, and the monitor items
        /// use fixed indices 3,1 to 3,11 instead of their Tags. The animation values follow, then
        /// EnableData, and Apply is raised to 1 last. The button stays disabled and the loading
        /// page shown until a background task sees Apply stop reading 1 or gives up.
        /// </summary>
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            Button_Apply.IsEnabled = false;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_LoadingPage_On);
            JavaScriptSerializer ser = new JavaScriptSerializer();
            Dictionary<string, bool> Dictionary_Datas = new Dictionary<string, bool>();
            // The (bool) cast requires a two-state checkbox, since a null IsChecked throws.
            // Dictionary.Add throws on a repeated key, so every Tag must give a distinct index,
            // and none may equal the fixed 3,n,0,0 keys added below.
            Dictionary_Datas.Add(GetIndexString((string)checkBox_MysticLight.Tag), (bool)checkBox_MysticLight.IsChecked);
            Dictionary_Datas.Add(GetIndexString((string)checkBox_Shortcut.Tag), (bool)checkBox_Shortcut.IsChecked);
            Dictionary_Datas.Add(GetIndexString((string)checkBox_HWMonitor.Tag), (bool)checkBox_HWMonitor.IsChecked);
            Dictionary_Datas.Add(GetIndexString((string)checkBox_Obnenex.Tag), (bool)checkBox_Obnenex.IsChecked);
            Dictionary_Datas.Add(GetIndexString((string)checkBox_Volume.Tag), (bool)checkBox_Volume.IsChecked);
            Dictionary_Datas.Add(GetIndexString((string)checkBox_AIEngine.Tag), (bool)checkBox_AIEngine.IsChecked);
            Dictionary_Datas.Add(GetIndexString((string)checkBox_GameMode.Tag), (bool)checkBox_GameMode.IsChecked);
            Dictionary_Datas.Add(GetIndexString((string)checkBox_Scenario.Tag), (bool)checkBox_Scenario.IsChecked);
            Dictionary_Datas.Add(GetIndexString((string)checkBox_MusicSwitch.Tag), (bool)checkBox_MusicSwitch.IsChecked);
            Dictionary_Datas.Add(GetIndexString((string)checkBox_FreeUpMemory.Tag), (bool)checkBox_FreeUpMemory.IsChecked);
            Dictionary_Datas.Add(GetIndexString((string)checkBox_CountDownTimer.Tag), (bool)checkBox_CountDownTimer.IsChecked);
            Dictionary_Datas.Add(GetIndexString((string)checkBox_OSDControl.Tag), (bool)checkBox_OSDControl.IsChecked);

            foreach (var Child in StackPanel_EnableData_MysticLight_Sync.Children.OfType<CheckBox>())
            {
                Dictionary_Datas.Add(GetIndexString((string)Child.Tag), (bool)Child.IsChecked);
            }
            foreach (var Child in StackPanel_EnableData_MysticLight.Children.OfType<CheckBox>())
            {
                Dictionary_Datas.Add(GetIndexString((string)Child.Tag), (bool)Child.IsChecked);
            }

            // Each Tag is serialised as it stands: a MacroKey becomes an object with DisplayIcon,
            // and a cleared slot becomes a bare empty string.
            SetRegString(KC013_Path, "MacroKeyPath1", ser.Serialize(Button_SelectFile1.Tag));
            SetRegString(KC013_Path, "MacroKeyPath2", ser.Serialize(Button_SelectFile2.Tag));
            SetRegString(KC013_Path, "MacroKeyPath3", ser.Serialize(Button_SelectFile3.Tag));
            SetRegString(KC013_Path, "MacroKeyPath4", ser.Serialize(Button_SelectFile4.Tag));
            SetRegString(KC013_Path, "MacroKeyPath5", ser.Serialize(Button_SelectFile5.Tag));

            // The monitor items are keyed by fixed indices in check order, 3,1 for CPU frequency
            // up to 3,11 for the GPU fan. The load restores them through their Tags, so those Tags
            // must spell the same indices.
            Dictionary_Datas.Add(GetIndexString(3, 1, 0, 0), (bool)checkBox_HWMonitor_CPUFrequency.IsChecked);
            Dictionary_Datas.Add(GetIndexString(3, 2, 0, 0), (bool)checkBox_HWMonitor_CPUTemperature.IsChecked);
            Dictionary_Datas.Add(GetIndexString(3, 3, 0, 0), (bool)checkBox_HWMonitor_MEMFrequency.IsChecked);
            Dictionary_Datas.Add(GetIndexString(3, 4, 0, 0), (bool)checkBox_HWMonitor_GPUClock.IsChecked);
            Dictionary_Datas.Add(GetIndexString(3, 5, 0, 0), (bool)checkBox_HWMonitor_GPUUsage.IsChecked);
            Dictionary_Datas.Add(GetIndexString(3, 6, 0, 0), (bool)checkBox_HWMonitor_Weather.IsChecked);
            Dictionary_Datas.Add(GetIndexString(3, 7, 0, 0), (bool)checkBox_HWMonitor_GPUTemperature.IsChecked);
            Dictionary_Datas.Add(GetIndexString(3, 8, 0, 0), (bool)checkBox_HWMonitor_CPUUsage.IsChecked);
            Dictionary_Datas.Add(GetIndexString(3, 9, 0, 0), (bool)checkBox_HWMonitor_CPUFan.IsChecked);
            Dictionary_Datas.Add(GetIndexString(3, 10, 0, 0), (bool)checkBox_HWMonitor_PUMPFan.IsChecked);
            Dictionary_Datas.Add(GetIndexString(3, 11, 0, 0), (bool)checkBox_HWMonitor_GPUFan.IsChecked);

            // Writes the inverted Disable code the load expects (0 means disabled) and the Onboard
            // code 0, 1 or 2, with Default taking precedence over User.
            if (CheckBox_Animation_Disable.IsChecked.GetValueOrDefault())
            {
                SetRegInt(KC013_Path, "Animation_Disable", 0);
            }
            else
            {
                SetRegInt(KC013_Path, "Animation_Disable", 1);
            }
            if (CheckBox_Animation_Default.IsChecked.GetValueOrDefault())
            {
                SetRegInt(KC013_Path, "Animation_Onboard", 0);
            }
            else if (CheckBox_Animation_User.IsChecked.GetValueOrDefault())
            {
                SetRegInt(KC013_Path, "Animation_Onboard", 1);
            }
            else
            {
                SetRegInt(KC013_Path, "Animation_Onboard", 2);
            }
            // An upload is flagged only when images were staged since the last Apply and Default
            // is not checked. Otherwise the staging folder is deleted. The pending flag is cleared
            // in both branches, so a second Apply without a new pick never raises the upload value
            // again.
            if (NeedToUploadAnimationUser && CheckBox_Animation_Default.IsChecked == false)
            {
                SetRegInt(KC013_Path, "Animation_UploadAnimationUser", 1);
                NeedToUploadAnimationUser = false;
            }
            else
            {
                NeedToUploadAnimationUser = false;
                string TempFolderPath = Path.GetTempPath() + Project_Name;
                if (Directory.Exists(TempFolderPath))
                {
                    Directory.Delete(TempFolderPath, true);
                }
            }
            // EnableData is written after every other value, and Apply follows it, so all the
            // other writes have been sent before the flag is raised.
            string Datas = ser.Serialize(Dictionary_Datas);
            SetRegString(KC013_Path, "EnableData", Datas);
            SetRegInt(KC013_Path, "Apply", 1);
            // Waits 500 ms, then polls every 50 ms, up to 200 times, while Apply still reads 1,
            // which is about 10.5 s at most. Apply is then forced back to 0, even after a timeout,
            // and the loading page and the button are restored on the dispatcher.
            Task.Factory.StartNew(new Action(() =>
            {
                Thread.Sleep(500);
                int waitcount = 0;
                while (Common_API.GetRegKey_Int(KC013_Path, "Apply") == 1 && waitcount < 200)
                {
                    waitcount++;
                    Thread.Sleep(50);
                }
                SetRegInt(KC013_Path, "Apply", 0);
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_LoadingPage_Off);
                    Button_Apply.IsEnabled = true;
                }));
            }));
        }

        /// <summary>
        /// Both wrappers only choose the value kind. The value reaches the message through string
        /// concatenation, so an int becomes its decimal digits.
        /// </summary>
        private void SetRegString(string KeyPath, string KeyName, object KeyValue)
        {
            SetRegValue(KeyPath, KeyName, KeyValue, RegistryValueKind.String);
        }
        private void SetRegInt(string KeyPath, string KeyName, object KeyValue)
        {
            SetRegValue(KeyPath, KeyName, KeyValue, RegistryValueKind.DWord);
        }

        /// <summary>
        /// Cast to a byte, SetRegValue is 0, the value SetRegValue places at index 2 of the knob
        /// command.
        /// </summary>
        enum Command
        {
            SetRegValue,
            GetRegValue,
        };
        private void SetRegValue(string KeyPath, string KeyName, object KeyValue, RegistryValueKind Kind)
        {
            string Path_Value = KeyPath + ";" + KeyName + ";" + ((int)Kind).ToString() + ";" + KeyValue;
            Byte[] DataBytes;
            Version targetVersion = new Version("2.0.0.24");
            Version sourceVersion = new Version(C_Registry.GetKeyValue("\\Component\\Gaming Gear", "Version"));
            if (sourceVersion <= targetVersion)
            {
                // Encoding.Unicode is UTF-16 little-endian, so "A;B;4;1" takes 14 bytes here
                // against 7 in UTF-8.
                DataBytes = Encoding.Unicode.GetBytes(Path_Value);
            }
            else
            {
                DataBytes = Encoding.UTF8.GetBytes(Path_Value);
            }
            // Resizing keeps bytes 0 and 1 as DataCenter set them and trims or zero-extends the
            // rest. Byte 2 becomes the command and the text fills from byte 3, so 20 bytes of text
            // make a 23-byte message. The array is shared through DataCenter, so its length always
            // reflects the last write.
            Array.Resize(ref DataCenter.CMD_KnobController, 3 + DataBytes.Length);
            DataCenter.CMD_KnobController[2] = (byte)Command.SetRegValue;
            Array.Copy(DataBytes, 0, DataCenter.CMD_KnobController, 3, DataBytes.Length);
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_KnobController);
        }

        /// <summary>
        /// One shortcut slot: a label, a path that is tested for .exe and matched against game
        /// lists, and an icon path. All three start as empty strings, so even a fresh slot
        /// serialises with a DisplayIcon field, which is how GetMacroKeyFromRegedit recognises
        /// stored slot data.
        /// </summary>
        private class MacroKey
        {
            public string DisplayIcon { set; get; }
            public string DisplayName { set; get; }
            public string Execution { set; get; }
            public MacroKey()
            {
                this.DisplayIcon = "";
                this.DisplayName = "";
                this.Execution = "";
            }
        }

        /// <summary>
        /// Shape of the entries in the three game-list registry values. This panel reads only
        /// DisplayName, Execution and DisplayIcon_KnobController; the other properties just receive
        /// whatever the JSON carries.
        /// </summary>
        public class GameData_Common
        {
            public int Bit { get; set; }
            public string KeyPath { get; set; }
            public string DisplayIcon { get; set; }
            public string DisplayName { get; set; }
            public string Execution { get; set; }
            public string InstallLocation { get; set; }
            public string Publisher { get; set; }
            public string CompareData { get; set; }
            public string DisplayIcon_KnobController { get; set; }
            public GameData_Common()
            {
            }
        }

        /// <summary>
        /// Builds one picker entry and appends it to WrapPanel_AddGame_AllGames. Its Tag is a new
        /// MacroKey whose icon is DisplayIcon_KnobController, and its Content is the display name.
        /// All entries share that panel as parent, so WPF groups them and at most one stays
        /// checked. If the icon file exists it becomes the background; otherwise a fixed
        /// translucent colour is used, and an image error leaves the default background.
        /// </summary>
        private RadioButton NewGameDataRadioButton(GameData_Common game)
        {
            RadioButton radioButton = new RadioButton();
            MacroKey newItem = new MacroKey();
            newItem.DisplayName = game.DisplayName;
            newItem.Execution = game.Execution;
            newItem.DisplayIcon = game.DisplayIcon_KnobController;
            radioButton.Content = game.DisplayName;
            radioButton.Tag = newItem;
            radioButton.Width = 543;
            radioButton.Height = 160;
            radioButton.Style = (Style)TryFindResource("CheckBox_Style_KC013_RadioButton_AddAppGames");

            try
            {
                System.Windows.Media.ImageBrush ImgIcon = new System.Windows.Media.ImageBrush();
                if (File.Exists(game.DisplayIcon_KnobController))
                {
                    System.Windows.Controls.Image Icon = new System.Windows.Controls.Image();
                    Icon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(game.DisplayIcon_KnobController, UriKind.RelativeOrAbsolute));
                    ImgIcon.ImageSource = Icon.Source;
                    radioButton.Background = ImgIcon;
                }
                else
                {
                    radioButton.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0x4d, 0x48, 0x5a, 0x87));
                }
            }
            catch
            {

            }

            WrapPanel_AddGame_AllGames.Children.Add(radioButton);
            return radioButton;
        }

        /// <summary>
        /// Game lists from the last successful read. GetGameDatasFromRegedit replaces them
        /// together, and only the picker entries built from them are used afterwards.
        /// </summary>
        List<GameData_Common> List_SteamData = new List<GameData_Common>();
        List<GameData_Common> List_UPlayData = new List<GameData_Common>();
        List<GameData_Common> List_EpicData = new List<GameData_Common>();
        /// <summary>
        /// Rebuilds the picker from the three stored lists. The panel is cleared, a blank 583 by
        /// 190 grid is added first, and one radio button follows per entry, in list order. Entries
        /// are not de-duplicated across lists, so a game found in two lists appears twice.
        /// </summary>
        private void GetGameDatasFromRegedit()
        {
            try
            {
                JavaScriptSerializer ser = new JavaScriptSerializer();
                string jsonSteamDataStr = Common_API.GetRegKey_String(KC013_Path, "SteamData");
                string jsonUPlayDataStr = Common_API.GetRegKey_String(KC013_Path, "UPlayData");
                string jsonEpicDataStr = Common_API.GetRegKey_String(KC013_Path, "EpicData");

                // A missing or malformed list throws and the catch leaves the panel as it was. A
                // null result from empty text is treated as an empty list.
                List_SteamData = ser.Deserialize<List<GameData_Common>>(jsonSteamDataStr) ?? new List<GameData_Common>();
                List_UPlayData = ser.Deserialize<List<GameData_Common>>(jsonUPlayDataStr) ?? new List<GameData_Common>();
                List_EpicData = ser.Deserialize<List<GameData_Common>>(jsonEpicDataStr) ?? new List<GameData_Common>();

                WrapPanel_AddGame_AllGames.Children.Clear();

                Grid Emptygrid = new Grid();
                Emptygrid.Width = 583;
                Emptygrid.Height = 190;
                WrapPanel_AddGame_AllGames.Children.Add(Emptygrid);

                foreach (GameData_Common game in List_SteamData)
                {
                    NewGameDataRadioButton(game);
                }
                foreach (GameData_Common game in List_UPlayData)
                {
                    NewGameDataRadioButton(game);
                }
                foreach (GameData_Common game in List_EpicData)
                {
                    NewGameDataRadioButton(game);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Falls back to a file dialog for the current target slot. The canvas closes only when a
        /// file was chosen, so cancelling the dialog keeps the picker open.
        /// </summary>
        private void button_AddGame_Other_Click(object sender, RoutedEventArgs e)
        {
            bool Result = GetMacroKeyPath_FromFileDialog(tmpTextBox);
            if (Result)
            {
                Canvas_AddGame_Main.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Copies the checked picker entry's label and MacroKey into the target slot, then
        /// recomputes that slot's Add and Goto buttons with the same rules as
        /// GetMacroKeyPath_FromFileDialog. The slot's Tag then refers to the same MacroKey object
        /// as the radio button's Tag. With no entry checked the slot is unchanged, and the canvas
        /// closes in every case, even after an exception.
        /// </summary>
        private void button_AddGame_OK_Click(object sender, RoutedEventArgs e)
        {
            if (tmpTextBox == null)
            {
                return;
            }
            try
            {
                foreach (var item in WrapPanel_AddGame_AllGames.Children)
                {
                    if (item.GetType() == typeof(RadioButton))
                    {
                        if (((RadioButton)item).IsChecked.GetValueOrDefault())
                        {
                            tmpTextBox.Content = ((RadioButton)item).Content.ToString();
                            tmpTextBox.Tag = ((RadioButton)item).Tag;
                            MacroKey MacroKeyBuff = new MacroKey();
                            MacroKeyBuff.DisplayName = ((MacroKey)tmpTextBox.Tag).DisplayName;
                            MacroKeyBuff.Execution = ((MacroKey)tmpTextBox.Tag).Execution;
                            MacroKeyBuff.DisplayIcon = "";

                            bool is_Op_Aieng = (Common_API.GetRegKey_String(PELRAVEL_Project_Path + "\\Component\\AI Engine", "Version") != "");
                            bool is_Op_Genmd = (Common_API.GetRegKey_String(PELRAVEL_Project_Path + "\\Component\\Gaming Mode", "Version") != "");
                            if (is_Op_Aieng)
                            {
                                if (Path.GetExtension(MacroKeyBuff.Execution).ToLowerInvariant() == ".exe")
                                {
                                    switch (Convert.ToInt32(tmpTextBox.Uid))
                                    {
                                        case 1:
                                            Button_AddtoGamingModePath1.Visibility = Visibility.Visible;
                                            Button_GotoGamingModePath1.Visibility = Visibility.Collapsed;
                                            break;
                                        case 2:
                                            Button_AddtoGamingModePath2.Visibility = Visibility.Visible;
                                            Button_GotoGamingModePath2.Visibility = Visibility.Collapsed;
                                            break;
                                        case 3:
                                            Button_AddtoGamingModePath3.Visibility = Visibility.Visible;
                                            Button_GotoGamingModePath3.Visibility = Visibility.Collapsed;
                                            break;
                                        case 4:
                                            Button_AddtoGamingModePath4.Visibility = Visibility.Visible;
                                            Button_GotoGamingModePath4.Visibility = Visibility.Collapsed;
                                            break;
                                        case 5:
                                            Button_AddtoGamingModePath5.Visibility = Visibility.Visible;
                                            Button_GotoGamingModePath5.Visibility = Visibility.Collapsed;
                                            break;
                                    }

                                    int ID = 0;
                                    for (int i = 0; i < DataCenter.PlatformInfo.ModuleInfo.Count; i++)
                                    {
                                        if (DataCenter.PlatformInfo.ModuleInfo[i].Component.Contains("AI Engine"))
                                        {
                                            ID = DataCenter.PlatformInfo.ModuleInfo[i].ID;
                                            break;
                                        }
                                    }
                                    if (ID == 0)
                                    { ID = 1030; }
                                    byte[] RetDatas = C_Client.SendData(ID, CMD_GetAIData);
                                    if (RetDatas.Length > 1)
                                    {
                                        AI_ProfileData = EX_JSON.JSONDeSerializer<AI_ProfileData_V1>(Encoding.UTF8.GetString(RetDatas));
                                        if (AI_ProfileData != null && AI_ProfileData.ArrCategoryData != null)
                                        {
                                            for (int i = 0; i < AI_ProfileData.ArrCategoryData.Count; i++)
                                            {
                                                if (AI_ProfileData.ArrCategoryData[i] != null)
                                                {
                                                    if (AI_ProfileData.ArrCategoryData[i].Name == "Gaming" || AI_ProfileData.ArrCategoryData[i].TargetIndex == 1)
                                                    {
                                                        if (AI_ProfileData.ArrCategoryData[i].ArrApp != null)
                                                        {
                                                            for (int j = 0; j < AI_ProfileData.ArrCategoryData[i].ArrApp.Count; j++)
                                                            {
                                                                if (AI_ProfileData.ArrCategoryData[i].ArrApp[j] != null && MacroKeyBuff.Execution.Contains(AI_ProfileData.ArrCategoryData[i].ArrApp[j]))
                                                                {
                                                                    switch (Convert.ToInt32(tmpTextBox.Uid))
                                                                    {
                                                                        case 1:
                                                                            Button_AddtoGamingModePath1.Visibility = Visibility.Collapsed;
                                                                            Button_GotoGamingModePath1.Visibility = Visibility.Visible;
                                                                            break;
                                                                        case 2:
                                                                            Button_AddtoGamingModePath2.Visibility = Visibility.Collapsed;
                                                                            Button_GotoGamingModePath2.Visibility = Visibility.Visible;
                                                                            break;
                                                                        case 3:
                                                                            Button_AddtoGamingModePath3.Visibility = Visibility.Collapsed;
                                                                            Button_GotoGamingModePath3.Visibility = Visibility.Visible;
                                                                            break;
                                                                        case 4:
                                                                            Button_AddtoGamingModePath4.Visibility = Visibility.Collapsed;
                                                                            Button_GotoGamingModePath4.Visibility = Visibility.Visible;
                                                                            break;
                                                                        case 5:
                                                                            Button_AddtoGamingModePath5.Visibility = Visibility.Collapsed;
                                                                            Button_GotoGamingModePath5.Visibility = Visibility.Visible;
                                                                            break;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    switch (Convert.ToInt32(tmpTextBox.Uid))
                                    {
                                        case 1:
                                            Button_AddtoGamingModePath1.Visibility = Visibility.Collapsed;
                                            Button_GotoGamingModePath1.Visibility = Visibility.Collapsed;
                                            break;
                                        case 2:
                                            Button_AddtoGamingModePath2.Visibility = Visibility.Collapsed;
                                            Button_GotoGamingModePath2.Visibility = Visibility.Collapsed;
                                            break;
                                        case 3:
                                            Button_AddtoGamingModePath3.Visibility = Visibility.Collapsed;
                                            Button_GotoGamingModePath3.Visibility = Visibility.Collapsed;
                                            break;
                                        case 4:
                                            Button_AddtoGamingModePath4.Visibility = Visibility.Collapsed;
                                            Button_GotoGamingModePath4.Visibility = Visibility.Collapsed;
                                            break;
                                        case 5:
                                            Button_AddtoGamingModePath5.Visibility = Visibility.Collapsed;
                                            Button_GotoGamingModePath5.Visibility = Visibility.Collapsed;
                                            break;
                                    }
                                }
                            }
                            else if (is_Op_Genmd)
                            {
                                if (Path.GetExtension(MacroKeyBuff.Execution).ToLowerInvariant() == ".exe")
                                {
                                    switch (Convert.ToInt32(tmpTextBox.Uid))
                                    {
                                        case 1:
                                            Button_AddtoGamingModePath1.Visibility = Visibility.Visible;
                                            Button_GotoGamingModePath1.Visibility = Visibility.Collapsed;
                                            break;
                                        case 2:
                                            Button_AddtoGamingModePath2.Visibility = Visibility.Visible;
                                            Button_GotoGamingModePath2.Visibility = Visibility.Collapsed;
                                            break;
                                        case 3:
                                            Button_AddtoGamingModePath3.Visibility = Visibility.Visible;
                                            Button_GotoGamingModePath3.Visibility = Visibility.Collapsed;
                                            break;
                                        case 4:
                                            Button_AddtoGamingModePath4.Visibility = Visibility.Visible;
                                            Button_GotoGamingModePath4.Visibility = Visibility.Collapsed;
                                            break;
                                        case 5:
                                            Button_AddtoGamingModePath5.Visibility = Visibility.Visible;
                                            Button_GotoGamingModePath5.Visibility = Visibility.Collapsed;
                                            break;
                                    }

                                    int ID = 0;
                                    for (int i = 0; i < DataCenter.PlatformInfo.ModuleInfo.Count; i++)
                                    {
                                        if (DataCenter.PlatformInfo.ModuleInfo[i].Component.Contains("Gaming Mode"))
                                        {
                                            ID = DataCenter.PlatformInfo.ModuleInfo[i].ID;
                                        }
                                    }
                                    byte[] RetDatas = C_Client.SendData(ID, CMD_GetGameAllData);
                                    if (RetDatas.Length > 1)
                                    {
                                        GameData = EX_JSON.JSONDeSerializer<Online_GameDataV2>(Encoding.UTF8.GetString(RetDatas));
                                        if (GameData != null && GameData.List_GameData != null)
                                        {
                                            for (int i = 0; i < GameData.List_GameData.Count; i++)
                                            {
                                                if (MacroKeyBuff.Execution == GameData.List_GameData[i].FullPath)
                                                {
                                                    switch (Convert.ToInt32(tmpTextBox.Uid))
                                                    {
                                                        case 1:
                                                            Button_AddtoGamingModePath1.Visibility = Visibility.Collapsed;
                                                            Button_GotoGamingModePath1.Visibility = Visibility.Visible;
                                                            break;
                                                        case 2:
                                                            Button_AddtoGamingModePath2.Visibility = Visibility.Collapsed;
                                                            Button_GotoGamingModePath2.Visibility = Visibility.Visible;
                                                            break;
                                                        case 3:
                                                            Button_AddtoGamingModePath3.Visibility = Visibility.Collapsed;
                                                            Button_GotoGamingModePath3.Visibility = Visibility.Visible;
                                                            break;
                                                        case 4:
                                                            Button_AddtoGamingModePath4.Visibility = Visibility.Collapsed;
                                                            Button_GotoGamingModePath4.Visibility = Visibility.Visible;
                                                            break;
                                                        case 5:
                                                            Button_AddtoGamingModePath5.Visibility = Visibility.Collapsed;
                                                            Button_GotoGamingModePath5.Visibility = Visibility.Visible;
                                                            break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    switch (Convert.ToInt32(tmpTextBox.Uid))
                                    {
                                        case 1:
                                            Button_AddtoGamingModePath1.Visibility = Visibility.Collapsed;
                                            Button_GotoGamingModePath1.Visibility = Visibility.Collapsed;
                                            break;
                                        case 2:
                                            Button_AddtoGamingModePath2.Visibility = Visibility.Collapsed;
                                            Button_GotoGamingModePath2.Visibility = Visibility.Collapsed;
                                            break;
                                        case 3:
                                            Button_AddtoGamingModePath3.Visibility = Visibility.Collapsed;
                                            Button_GotoGamingModePath3.Visibility = Visibility.Collapsed;
                                            break;
                                        case 4:
                                            Button_AddtoGamingModePath4.Visibility = Visibility.Collapsed;
                                            Button_GotoGamingModePath4.Visibility = Visibility.Collapsed;
                                            break;
                                        case 5:
                                            Button_AddtoGamingModePath5.Visibility = Visibility.Collapsed;
                                            Button_GotoGamingModePath5.Visibility = Visibility.Collapsed;
                                            break;
                                    }
                                }
                            }
                            else
                            {
                                if (Path.GetExtension(MacroKeyBuff.Execution).ToLowerInvariant() == ".exe")
                                {
                                    switch (Convert.ToInt32(tmpTextBox.Uid))
                                    {
                                        case 1:
                                            Button_AddtoGamingModePath1.Visibility = Visibility.Visible;
                                            break;
                                        case 2:
                                            Button_AddtoGamingModePath2.Visibility = Visibility.Visible;
                                            break;
                                        case 3:
                                            Button_AddtoGamingModePath3.Visibility = Visibility.Visible;
                                            break;
                                        case 4:
                                            Button_AddtoGamingModePath4.Visibility = Visibility.Visible;
                                            break;
                                        case 5:
                                            Button_AddtoGamingModePath5.Visibility = Visibility.Visible;
                                            break;
                                    }
                                }
                                else
                                {
                                    switch (Convert.ToInt32(tmpTextBox.Uid))
                                    {
                                        case 1:
                                            Button_AddtoGamingModePath1.Visibility = Visibility.Collapsed;
                                            break;
                                        case 2:
                                            Button_AddtoGamingModePath2.Visibility = Visibility.Collapsed;
                                            break;
                                        case 3:
                                            Button_AddtoGamingModePath3.Visibility = Visibility.Collapsed;
                                            break;
                                        case 4:
                                            Button_AddtoGamingModePath4.Visibility = Visibility.Collapsed;
                                            break;
                                        case 5:
                                            Button_AddtoGamingModePath5.Visibility = Visibility.Collapsed;
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            Canvas_AddGame_Main.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Checks the picker entry whose label equals the target slot's label and unchecks the
        /// others, comparing by display text. If two entries share that label, both are set checked
        /// in turn, and the radio grouping leaves only the later one checked.
        /// </summary>
        private void SetAddGameRadioButtonIsChecked()
        {
            foreach (var item in WrapPanel_AddGame_AllGames.Children)
            {
                if (item.GetType() == typeof(RadioButton))
                {
                    if (((RadioButton)item).Content.ToString() == tmpTextBox.Content.ToString())
                    {
                        ((RadioButton)item).IsChecked = true;
                    }
                    else
                    {
                        ((RadioButton)item).IsChecked = false;
                    }
                }
            }
        }

        /// <summary>
        /// Closes the picker and leaves the target slot as it was.
        /// </summary>
        private void button_AddGame_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Canvas_AddGame_Main.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Sets RescanGameData to 1, then polls every 300 ms until it reads 2 or eleven waits have
        /// passed, about 3.3 s. The picker is reloaded whether or not the rescan finished. The wait
        /// runs on the UI thread, so the window does not respond until it ends.
        /// </summary>
        private void button_AddGame_Rescan_Click(object sender, RoutedEventArgs e)
        {
            SetRegInt(KC013_Path, "RescanGameData", 1);
            int j = 0;
            while (Common_API.GetRegKey_Int(KC013_Path, "RescanGameData") != 2)
            {
                Thread.Sleep(300);
                j++;
                if (j > 10)
                {
                    break;
                }
            }
            GetGameDatasFromRegedit();
        }
        #endregion

        #region checkBox_OSDControl
        private void checkBox_OSDControl_MouseEnter(object sender, MouseEventArgs e)
        {
        }
        #endregion

        #region Action Data

        /// <summary>
        /// Summary sent by SendActionDatas. The arrays have fixed lengths: eleven main items,
        /// eleven MainMenu_Clk values, five shortcut names, eleven monitor items, two GameMode_Clk
        /// values and six Scenario_Clk values. Ani_Setting holds Default, User or Disable.
        /// </summary>
        public class ActionDatas
        {
            public int[] MainMenu_Item = new int[11];
            public int[] MainMenu_Clk = new int[11];
            public string[] Shortcut_Name = new string[5] { "", "", "", "", "" };
            public int[] HWMonitor_Item = new int[11];
            public int[] GameMode_Clk = new int[2];
            public int[] Scenario_Clk = new int[6];
            public string Ani_Setting = "Default";
            public ActionDatas()
            {
            }
        }

        /// <summary>
        /// Builds the summary from the checkboxes as GetDataFromRegedit_KC013 left them, so it must
        /// run after that load. Main and monitor items become 1 when checked and 0 otherwise. Index
        /// 5 of MainMenu_Item reflects checkBox_GameMode only, and the AI Engine checkbox has no
        /// entry. The *_Clk values come from the ActionData key under the parent path.
        /// </summary>
        private void SendActionDatas()
        {
            JavaScriptSerializer ser = new JavaScriptSerializer();
            ActionDatas data = new ActionDatas();
            string ActionPath = KnobController_Path + "\\ActionData";

            data.MainMenu_Item[0] = (checkBox_MysticLight.IsChecked == true) ? 1 : 0;
            data.MainMenu_Item[1] = (checkBox_Shortcut.IsChecked == true) ? 1 : 0;
            data.MainMenu_Item[2] = (checkBox_HWMonitor.IsChecked == true) ? 1 : 0;
            data.MainMenu_Item[3] = (checkBox_Obnenex.IsChecked == true) ? 1 : 0;
            data.MainMenu_Item[4] = (checkBox_Volume.IsChecked == true) ? 1 : 0;
            data.MainMenu_Item[5] = (checkBox_GameMode.IsChecked == true) ? 1 : 0;
            data.MainMenu_Item[6] = (checkBox_Scenario.IsChecked == true) ? 1 : 0;
            data.MainMenu_Item[7] = (checkBox_MusicSwitch.IsChecked == true) ? 1 : 0;
            data.MainMenu_Item[8] = (checkBox_FreeUpMemory.IsChecked == true) ? 1 : 0;
            data.MainMenu_Item[9] = (checkBox_CountDownTimer.IsChecked == true) ? 1 : 0;
            data.MainMenu_Item[10] = (checkBox_OSDControl.IsChecked == true) ? 1 : 0;
            data.MainMenu_Clk[0] = Common_API.GetRegKey_Int(ActionPath, "MainMenu_MysticLight");
            data.MainMenu_Clk[1] = Common_API.GetRegKey_Int(ActionPath, "MainMenu_MacroKey");
            data.MainMenu_Clk[2] = Common_API.GetRegKey_Int(ActionPath, "MainMenu_HWMonitor");
            data.MainMenu_Clk[3] = Common_API.GetRegKey_Int(ActionPath, "MainMenu_Obnenex");
            data.MainMenu_Clk[4] = Common_API.GetRegKey_Int(ActionPath, "MainMenu_Volume");
            data.MainMenu_Clk[5] = Common_API.GetRegKey_Int(ActionPath, "MainMenu_GameMode");
            data.MainMenu_Clk[6] = Common_API.GetRegKey_Int(ActionPath, "MainMenu_Scenario");
            data.MainMenu_Clk[7] = Common_API.GetRegKey_Int(ActionPath, "MainMenu_MusicSwitch");
            data.MainMenu_Clk[8] = Common_API.GetRegKey_Int(ActionPath, "MainMenu_FreeUpMemory");
            data.MainMenu_Clk[9] = Common_API.GetRegKey_Int(ActionPath, "MainMenu_CountDownTimer");
            data.MainMenu_Clk[10] = Common_API.GetRegKey_Int(ActionPath, "MainMenu_OSDControl");
            // Negative stored values are clamped, so a stored −1 is sent as 0.
            for (int i = 0; i < data.MainMenu_Clk.Length; i++)
            {
                if (data.MainMenu_Clk[i] < 0)
                {
                    data.MainMenu_Clk[i] = 0;
                }
            }
            // The labels are cast straight from Content, so each must be a string; a null Content
            // becomes a null name in the array.
            data.Shortcut_Name[0] = (string)Button_SelectFile1.Content;
            data.Shortcut_Name[1] = (string)Button_SelectFile2.Content;
            data.Shortcut_Name[2] = (string)Button_SelectFile3.Content;
            data.Shortcut_Name[3] = (string)Button_SelectFile4.Content;
            data.Shortcut_Name[4] = (string)Button_SelectFile5.Content;
            data.HWMonitor_Item[0] = (checkBox_HWMonitor_CPUFrequency.IsChecked == true) ? 1 : 0;
            data.HWMonitor_Item[1] = (checkBox_HWMonitor_CPUTemperature.IsChecked == true) ? 1 : 0;
            data.HWMonitor_Item[2] = (checkBox_HWMonitor_MEMFrequency.IsChecked == true) ? 1 : 0;
            data.HWMonitor_Item[3] = (checkBox_HWMonitor_GPUClock.IsChecked == true) ? 1 : 0;
            data.HWMonitor_Item[4] = (checkBox_HWMonitor_GPUUsage.IsChecked == true) ? 1 : 0;
            data.HWMonitor_Item[5] = (checkBox_HWMonitor_Weather.IsChecked == true) ? 1 : 0;
            data.HWMonitor_Item[6] = (checkBox_HWMonitor_GPUTemperature.IsChecked == true) ? 1 : 0;
            data.HWMonitor_Item[7] = (checkBox_HWMonitor_CPUUsage.IsChecked == true) ? 1 : 0;
            data.HWMonitor_Item[8] = (checkBox_HWMonitor_CPUFan.IsChecked == true) ? 1 : 0;
            data.HWMonitor_Item[9] = (checkBox_HWMonitor_PUMPFan.IsChecked == true) ? 1 : 0;
            data.HWMonitor_Item[10] = (checkBox_HWMonitor_GPUFan.IsChecked == true) ? 1 : 0;
            data.GameMode_Clk[0] = Common_API.GetRegKey_Int(ActionPath, "GameMode_On");
            data.GameMode_Clk[1] = Common_API.GetRegKey_Int(ActionPath, "GameMode_Off");
            for (int i = 0; i < data.GameMode_Clk.Length; i++)
            {
                if (data.GameMode_Clk[i] < 0)
                {
                    data.GameMode_Clk[i] = 0;
                }
            }
            data.Scenario_Clk[0] = Common_API.GetRegKey_Int(ActionPath, "Scenario_None");
            data.Scenario_Clk[1] = Common_API.GetRegKey_Int(ActionPath, "Scenario_Extreme");
            data.Scenario_Clk[2] = Common_API.GetRegKey_Int(ActionPath, "Scenario_Balanced");
            data.Scenario_Clk[3] = Common_API.GetRegKey_Int(ActionPath, "Scenario_Silent");
            data.Scenario_Clk[4] = Common_API.GetRegKey_Int(ActionPath, "Scenario_CreatorMode");
            data.Scenario_Clk[5] = Common_API.GetRegKey_Int(ActionPath, "Scenario_Customize");
            for (int i = 0; i < data.Scenario_Clk.Length; i++)
            {
                if (data.Scenario_Clk[i] < 0)
                {
                    data.Scenario_Clk[i] = 0;
                }
            }
            // Later checks win: Default overrides User, which overrides Disable. With none checked
            // the field keeps its initial Default, although Apply saves that state as
            // Animation_Onboard 2.
            if (CheckBox_Animation_Disable.IsChecked.GetValueOrDefault())
            {
                data.Ani_Setting = "Disable";
            }
            if (CheckBox_Animation_User.IsChecked.GetValueOrDefault())
            {
                data.Ani_Setting = "User";
            }
            if (CheckBox_Animation_Default.IsChecked.GetValueOrDefault())
            {
                data.Ani_Setting = "Default";
            }
            // All checkbox values were read above on the UI thread, so the worker only serialises
            // them. It stores the JSON in ActionData_Tmp through SetRegString and passes it to
            // SendActionToSDK with the prefix "Knob_Data_KC013_".
            Task.Factory.StartNew(new Action(() =>
            {
                string ActionData = ser.Serialize(data);
                SetRegString(KC013_Path, "ActionData_Tmp", ActionData);
                DataCenter._MainWindow.SendActionToSDK("Knob_Data_KC013_" + ActionData);
            }));
        }

        #endregion Action Data

        #region RegistryValueChange Hive

        public delegate void Delegate_EventWatcher(object sender, EventArrivedEventArgs e);
        /// <summary>
        /// Static, so one watcher is shared by every instance of this control. StartWatcher always
        /// stops the current one before creating another.
        /// </summary>
        static ManagementEventWatcher RegEvent_OSDControl_Watcher;
        /// <summary>
        /// The key is the callback's MethodInfo text, e.g. "Void
        /// OSDControl_EventArrived(System.Object, System.Management.EventArrivedEventArgs)". A
        /// callback without OSDControl in that text stops nothing and starts nothing. The WQL query
        /// doubles each backslash of the key path, as WQL string literals require, and watches
        /// HKEY_LOCAL_MACHINE for changes to Monitor_Device only.
        /// </summary>
        public void StartWatcher(Delegate_EventWatcher In_CallbackFun)
        {
            string In_Key = Convert.ToString(In_CallbackFun.Method);
            StopWatcher(In_Key);
            if (In_Key.IndexOf("OSDControl") > -1)
            {
                WqlEventQuery In_WqlQuery = new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = '" + KC013_Path.Replace("\\", "\\\\") + "' AND ValueName = 'Monitor_Device'");
                RegEvent_OSDControl_Watcher = new ManagementEventWatcher(In_WqlQuery);
                RegEvent_OSDControl_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                RegEvent_OSDControl_Watcher.Start();
            }
        }
        /// <summary>
        /// Clears the static field after disposing it, so a second call, or a call before any
        /// start, does nothing.
        /// </summary>
        public void StopWatcher(string MethodName)
        {
            if (MethodName.IndexOf("OSDControl") > -1 && RegEvent_OSDControl_Watcher != null)
            {
                RegEvent_OSDControl_Watcher.Stop();
                RegEvent_OSDControl_Watcher.Dispose();
                RegEvent_OSDControl_Watcher = null;
            }
        }
        /// <summary>
        /// Raised on a background thread, so all UI work is posted to the dispatcher. With
        /// Monitor_Device set, the checkbox is restored from the saved EnableData and shown. A
        /// missing key, empty EnableData or a parse failure hides and unchecks it instead, as an
        /// empty Monitor_Device does.
        /// </summary>
        private void OSDControl_EventArrived(object sender, EventArrivedEventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (!string.IsNullOrEmpty(Common_API.GetRegKey_String(KC013_Path, "Monitor_Device")))
                {
                    try
                    {
                        JavaScriptSerializer ser = new JavaScriptSerializer();
                        string JsonDatasStr = Common_API.GetRegKey_String(KC013_Path, "EnableData");
                        Dictionary<string, bool> Dictionary_Datas = ser.Deserialize<Dictionary<string, bool>>(JsonDatasStr);
                        checkBox_OSDControl.IsChecked = Dictionary_Datas[GetIndexString((string)checkBox_OSDControl.Tag)];
                        checkBox_OSDControl.Visibility = Visibility.Visible;
                    }
                    catch (Exception ex)
                    {
                        checkBox_OSDControl.IsChecked = false;
                        checkBox_OSDControl.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    checkBox_OSDControl.IsChecked = false;
                    checkBox_OSDControl.Visibility = Visibility.Collapsed;
                }
            }));
        }

        #endregion

        #region 輸入框相關

        /// <summary>
        /// Moves the drawn caret border to follow the caret of the TextBox that raised the event.
        /// </summary>
        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }

        /// <summary>
        /// GetRectFromCharacterIndex gives an infinite rectangle before layout, so positions are
        /// applied only when X and Y are finite. The box's origin is translated into
        /// DataCenter._B905D.Canvas_PopContent, the caret offset is added, and 4 pixels come off
        /// the top and 8 off the height. A rect at (30,0), 24 high, with origin (100,200) gives a
        /// 16-high border at (130,204).
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            if (!double.IsInfinity(Rect_Caret.X) && !double.IsInfinity(Rect_Caret.Y))
            {
                // The border is made visible only while a text box has focus; when unfocused, the
                // position still updates but the border stays hidden.
                if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible)
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }
                Point_Caret = TextBoxBuffer.TranslatePoint(new System.Windows.Point(0, 0), DataCenter._B905D.Canvas_PopContent);
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }
        /// <summary>
        /// Caret rectangle and translated origin from the latest update. GetTextBoxFocus is set by
        /// the focus handlers and decides whether ChangeCaretPos may show the border.
        /// </summary>
        Rect Rect_Caret = new Rect();
        System.Windows.Point Point_Caret = new System.Windows.Point();
        bool GetTextBoxFocus = false;
        internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }

        /// <summary>
        /// Hidden keeps the border's layout slot, unlike Collapsed; the next focus and selection
        /// change shows it again at the new position.
        /// </summary>
        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Hidden;
        }
        #endregion

        /// <summary>
        /// Drags whichever window is active. The null-conditional skips DragMove when no window is
        /// active, and WPF's DragMove only works while the left mouse button is held down.
        /// </summary>
        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive)?.DragMove();
        }
    }
}
