/*
 * Hosts the settings panel for a knob device: it restores saved choices into checkboxes and five
 * shortcut slots, lets the user edit them, and writes them back when the save button is clicked.
 * Every registry read and write goes through SetRegValue or GetRegValue. These build a text
 * request in the shared DataCenter.CMD_KnobController buffer and send it to
 * DataCenter.ComponentID, so the control never opens the registry itself. Shortcut slots also
 * query the module whose Component name contains Gaming Mode, which decides whether each slot
 * shows an add button or a go-to button. Load must run GetDataFromRegedit_KC013 before
 * SendActionDatas. A WMI watcher follows one registry value while the control is loaded, and the
 * constructor parses raw SMBIOS data.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Media;
using System.IO;

using System.Windows.Media.Converters;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using System.ComponentModel;
using System.Security.Principal;
using System.Security.Cryptography;

using CS_CommonAPI;
using CS_CommonAPI.Manager;
using CS_CommonAPI.UIComponent;
using CS_CommonAPI.ExtensionMethod;
using CS_CommonAPI.BaseClass;

using Microsoft.Win32;
using Newtonsoft.Json;
using System.Drawing.Imaging;

using IO = System.IO;
using System.Windows.Ink;

namespace UC_Dynamic
{
    public partial class UC_KC013 : UserControl
    {
        #region -- 常數與變數宣告 --

        /// <summary>
        /// Root registry key path that every other key path here is built on. On a 64-bit OS it
        /// points under Wow6432Node, the view Windows redirects 32-bit programs to, so both cases
        /// name the same stored values. The OS check is made on each read of the property.
        /// </summary>
        public static string PELRAVEL_Project_Path
        {
            get
            {
                if (Environment.Is64BitOperatingSystem)
                {
                    /// 64Bit 連結後要多加這段
                    return @"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center";
                }
                else
                {
                    return @"SOFTWARE\PELRAVEL\PELRAVEL Center";
                }
            }
        }

        /// <summary>
        /// Name of the folder created under the user temp path to stage uploaded animation images;
        /// CopyImagesToTempFolder and the save handler both rebuild the same path from it.
        /// </summary>
        public const string Project_Name = "KnobController";
        private const string DeviceName = "KC013";
        /// <summary>
        /// Parent key holding the ActionData subkey that SendActionDatas reads its click values
        /// from.
        /// </summary>
        public string KnobController_Path = PELRAVEL_Project_Path + @"\Component\Gaming Gear\KnobController";
        /// <summary>
        /// Key under which this control keeps its own values (EnableData, MacroKeyPath1 to 5,
        /// animation flags, game lists, Apply); the OSD watcher query is also built from it.
        /// </summary>
        public string KC013_Path = PELRAVEL_Project_Path + @"\Component\Gaming Gear\KnobController\KC013";

        /// <summary>
        /// One shortcut slot: the name shown on the slot button, the path to launch and an icon
        /// path. Instances live in each Button_SelectFile Tag and are stored as JSON under
        /// MacroKeyPath1 to MacroKeyPath5.
        /// </summary>
        private class MacroKey
        {
            public string DisplayIcon { get; set; }

            public string DisplayName { get; set; }

            public string Execution { get; set; }

            /// <summary>
            /// Starting all three strings empty means a fresh slot serializes with every property
            /// present, including the DisplayIcon key that GetMacroKeyFromRegedit looks for.
            /// </summary>
            public MacroKey()
            {
                DisplayIcon = "";
                DisplayName = "";
                Execution = "";
            }
        }

        /// <summary>
        /// One game entry as stored in the JSON arrays read by GetGameDatasFromRegedit;
        /// NewGameDataRadioButton copies DisplayName, Execution and DisplayIcon_KnobController into
        /// a MacroKey for the picker.
        /// </summary>
        public class GameData_Common
        {
            /// <summary>
            /// 0=x86,1=x64
            /// </summary>
            public int Bit { get; set; }
            public string KeyPath { get; set; }
            public string DisplayIcon { get; set; }
            public string DisplayName { get; set; }
            public string Execution { get; set; }
            public string InstallLocation { get; set; }
            public string Publisher { get; set; }
            public string CompareData { get; set; }
            /// <summary>
            /// 記錄遊戲Icon路徑
            /// </summary>
            public string DisplayIcon_KnobController { get; set; }
        }

        /// <summary>
        /// Snapshot sent to the SDK by SendActionDatas. It uses public fields rather than
        /// properties, and JavaScriptSerializer includes public fields, so every array and
        /// Ani_Setting appears in the JSON. Lengths are fixed: eleven top-level and eleven
        /// hardware-monitor items in the order the checkboxes are read, five shortcut names, two
        /// game-mode and six scenario values.
        /// </summary>
        public class ActionDatas
        {
            /// <summary>
            /// 是否在 ActionData 顯示：0=False,1=True
            /// </summary>
            public int[] MainMenu_Item = new int[11];

            /// <summary>
            /// ActionData用，記錄使用者設定的項目順序
            /// </summary>
            public int[] MainMenu_Clk = new int[11];

            /// <summary>
            /// ActionData用，快捷方式
            /// </summary>
            public string[] Shortcut_Name = new string[5]{
                "", "", "", "", ""};

            /// <summary>
            /// ActionData用
            /// </summary>
            public int[] HWMonitor_Item = new int[11];

            /// <summary>
            /// ActionData用，只有2個
            /// </summary>
            public int[] GameMode_Clk = new int[2];

            /// <summary>
            /// ActionData用
            /// </summary>
            public int[] Scenario_Clk = new int[6];

            /// <summary>
            /// ActionData用
            /// </summary>
            public string Ani_Setting = "Default";
        }

        /// <summary>
        /// Code written into byte 2 of DataCenter.CMD_KnobController, telling the receiving
        /// component whether the request sets or reads a registry value.
        /// </summary>
        private enum Command : int
        {
            SetRegValue = 0,
            GetRegValue = 1,
        }

        /// <summary>
        /// Caret rectangle and on-screen point cached by ChangeCaretPos. GetTextBoxFocus decides
        /// whether the overlay Border_Caret may be revealed, so a selection change in a box without
        /// focus moves the overlay but does not show it.
        /// </summary>
        private System.Windows.Rect Rect_Caret; 
        bool GetTextBoxFocus = false;
        private System.Windows.Point Point_Caret;

        /// <summary>
        /// Same parameter list as EventArrivedEventHandler, so StartWatcher can wrap a caller's
        /// method in that handler type.
        /// </summary>
        public delegate void Delegate_EventWatcher(object sender, EventArrivedEventArgs e);
        /// <summary>
        /// Static, so one watcher is shared by every instance of this control; StartWatcher stops
        /// any existing one before creating another.
        /// </summary>
        private static ManagementEventWatcher RegEvent_OSDControl_Watcher = null;
        /// <summary>
        /// Any selection change, including a plain caret move, repositions the overlay caret.
        /// </summary>
        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);

        }
        /// <summary>
        /// Places Border_Caret over the text box caret. GetRectFromCharacterIndex gives infinite
        /// coordinates when the box has no layout yet; that case is skipped so no margin is set to
        /// infinity. The border is 8 px shorter than the caret rectangle and shifted down 4 px, so
        /// it is inset 4 px at top and bottom. Example: a 24 px rectangle at Y 10 gives a 16 px
        /// border whose top is 14 px below the box origin.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            if (!(Double.IsInfinity(Rect_Caret.X) || Double.IsInfinity(Rect_Caret.Y)))
            {
                if (GetTextBoxFocus)
                    if (Border_Caret.Visibility != Visibility.Visible)
                    {
                        Border_Caret.Visibility = Visibility.Visible;
                    }

                // The box origin is translated into Canvas_PopContent coordinates of
                // DataCenter._B905D because the margin set below is measured from that canvas.
                Point_Caret = TextBoxBuffer.TranslatePoint(new System.Windows.Point(0.0, 0.0), DataCenter._B905D.Canvas_PopContent);
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }



        /// <summary>
        /// Only sets the flag; the overlay appears on the next selection change, not on focus
        /// itself.
        /// </summary>
        internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }

        /// <summary>
        /// Hidden rather than Collapsed keeps the border in layout; ChangeCaretPos shows it again
        /// once focus returns and the selection moves.
        /// </summary>
        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Hidden;
        }


        /// <summary>
        /// Slot button that the game picker and the add-to confirmation act on. Each SelectFile and
        /// AddtoGamingMode click stores its slot here before a popup opens, and the later OK, Other
        /// and Yes handlers read it back.
        /// </summary>
        Button tmpTextBox = new Button();
        /// <summary>
        /// Two-byte request sent to the module whose Component contains Gaming Mode. A reply longer
        /// than one byte is read as UTF-8 JSON into Online_GameDataV2.
        /// </summary>
        byte[] CMD_GetGameAllData = new byte[] {
            0, // reserved
            (byte)0x04 };

        /// <summary>
        /// Two-byte header for the add request. bt_KC013_Message_Yes_Click resizes this array on
        /// each use and places the UTF-8 text after these two bytes, which Array.Resize keeps.
        /// </summary>
        byte[] CMD_SetGameUserData = new byte[] {
            0, // reserved
            (byte)0x03 };

        /// <summary>
        /// Checked top-level checkboxes in the order they were checked, kept at five or fewer by
        /// SortCheckedLevel1; the capacity argument only presizes the list.
        /// </summary>
        List<CheckBox> Queue_CheckBox_Level1 = new List<CheckBox>(5);

        /// <summary>
        /// One-shot timer that re-enables the save button after a save; it is created stopped and
        /// is armed only by StartTimer_3S.
        /// </summary>
        private TimerCallback callback;
        private Timer Timer_3s;

        #endregion

        #region -- Function --

        /// <summary>
        /// Set once user images pass CheckImages and are copied to the temp folder. The next save
        /// turns it into the Animation_UploadAnimationUser registry flag and clears it.
        /// </summary>
        bool NeedToUploadAnimationUser = false;

        /// <summary>
        /// GetModelName parses SMBIOS data once per construction. The timer is created with both
        /// due time and period infinite, so nothing fires until StartTimer_3S arms it.
        /// </summary>
        public UC_KC013()
        {
            InitializeComponent();

            GetModelName();

            //Delay 3s的Timer的Callback
            callback = new TimerCallback(TimerTask);
            Timer_3s = new Timer(callback, null, Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Timer callbacks run on a thread-pool thread, so the button change is posted to the UI
        /// dispatcher instead of touching the control directly.
        /// </summary>
        private void TimerTask(object obj)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                button_EnableData.IsEnabled = true;
            }));
        }

        /// <summary>
        /// 按著「儲存」按鈕後的Delay 3秒
        /// </summary>
        private void StartTimer_3S()
        {
            //計時3s後Enable down key
            Timer_3s.Change(3000, Timeout.Infinite);
        }

        /// <summary>
        /// Tears down the popup. It restores the description grid only if its Tag reads as the
        /// string 1, clears Canvas_Main, hides the popup grid and resets DeviceType to Error. The
        /// Tag must not be null, since ToString is called on it.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MainWindow.Grid_Gear_Description.Tag.ToString().Equals("1"))
            {
                DataCenter._MainWindow.Grid_Gear_Description.Visibility = Visibility.Visible;
            }
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
        }

        /// <summary>
        /// Last game list returned by the module; each of the three lookups (load, file dialog,
        /// picker OK) overwrites it.
        /// </summary>
        internal Online_GameDataV2 GameData;

        /// <summary>
        /// GetDataFromRegedit_KC013 must run first, because SendActionDatas reads the checkbox
        /// states and slot names it restores; reversing them would send the XAML defaults. The
        /// watcher starts only when isSupportOSDControl is exactly the string True.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            GetDataFromRegedit_KC013();
            SendActionDatas();
            
            //開啟檢查OSD 功能
            if (GetRegString(KC013_Path, "isSupportOSDControl") == "True")
                StartWatcher(OSDControl_EventArrived);
        }

        /// <summary>
        /// Stops the shared static watcher so registry changes no longer reach this control once it
        /// is unloaded.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            //關閉檢查OSD 功能
            StopWatcher("OSDControl");
        }

        /// <summary>
        /// Restores the whole panel from the registry in a fixed order: enabled items, the five
        /// shortcut slots, support checks that may disable or uncheck items, animation flags,
        /// installed-module checks with the game-list lookup, trimming checked top-level items to
        /// five, and finally the game picker. Later steps override earlier ones, so a saved check
        /// on an unsupported item is cleared on screen even when EnableData says true.
        /// </summary>
        private void GetDataFromRegedit_KC013()
        {
            var jSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            #region -- Get EnableData --
            string enableDataJson = GetRegString(KC013_Path, "EnableData");
            // No saved EnableData means first run. The listed boxes are checked, User animation is
            // unchecked, and button_EnableData_Click saves these choices at once. That save runs
            // before the support checks below, so the stored defaults can include items those
            // checks then clear on screen. Boxes not listed keep their XAML state.
            if (enableDataJson == "")
            {
                checkBox_MysticLight_Sync_Off.IsChecked = true;
                checkBox_MysticLight_Sync_Rainbow.IsChecked = true;
                checkBox_MysticLight_Sync_ColorShift.IsChecked = true;
                checkBox_MysticLight_Sync_Lapped.IsChecked = true;
                checkBox_MysticLight_Sync_Sequence.IsChecked = true;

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

                button_EnableData_Click(null, null);
            }
            else
            {
                try
                {
                    // Keys are the strings that GetIndexString makes from each checkbox Tag; for
                    // example, Tag 1,0,0,0 gives {"Level1":1,"Level2":0,"Level3":0,"Level4":0}. A
                    // box whose key is missing keeps its current state. A parse error stops the
                    // restore at the point it occurred and is ignored.
                    Dictionary<string, bool> dt_EnableData = jSerializer.Deserialize<Dictionary<string, bool>>(enableDataJson);
                    foreach (CheckBox checkBox in WrapPanel_EnableData_Level1.Children.OfType<CheckBox>())
                    {
                        if (dt_EnableData.ContainsKey(GetIndexString((string)checkBox.Tag)))
                            checkBox.IsChecked = dt_EnableData[GetIndexString((string)checkBox.Tag)];
                    }
                    // These boxes are saved with keys from GetIndexString(3, n, 0, 0), so they are
                    // found here only if their Tags read 3,n,0,0 with n matching the save order.
                    foreach (CheckBox checkBox in StackPanel_EnableData_HWMonitor.Children.OfType<CheckBox>())
                    {
                        if (dt_EnableData.ContainsKey(GetIndexString((string)checkBox.Tag)))
                            checkBox.IsChecked = dt_EnableData[GetIndexString((string)checkBox.Tag)];
                    }
                    foreach (CheckBox checkBox in StackPanel_EnableData_MysticLight_Sync.Children.OfType<CheckBox>())
                    {
                        if (dt_EnableData.ContainsKey(GetIndexString((string)checkBox.Tag)))
                            checkBox.IsChecked = dt_EnableData[GetIndexString((string)checkBox.Tag)];
                    }
                    foreach (CheckBox checkBox in StackPanel_EnableData_MysticLight.Children.OfType<CheckBox>())
                    {
                        if (dt_EnableData.ContainsKey(GetIndexString((string)checkBox.Tag)))
                            checkBox.IsChecked = dt_EnableData[GetIndexString((string)checkBox.Tag)];
                    }
                }
                catch
                { }
            }
            #endregion

            #region -- Get Button_SelectFile1 2 3 --
            // Each read writes an empty slot back to the registry when the stored value is missing
            // or cleared, so all five values exist after the first load.
            MacroKey path1 = GetMacroKeyFromRegedit("MacroKeyPath1");
            MacroKey path2 = GetMacroKeyFromRegedit("MacroKeyPath2");
            MacroKey path3 = GetMacroKeyFromRegedit("MacroKeyPath3");
            MacroKey path4 = GetMacroKeyFromRegedit("MacroKeyPath4");
            MacroKey path5 = GetMacroKeyFromRegedit("MacroKeyPath5");
            // The add-to button is offered only for paths ending in .exe, compared without regard
            // to case; an empty path has no extension and hides the button.
            Button_AddtoGamingModePath1.Visibility = Path.GetExtension(path1.Execution).ToLowerInvariant()==".exe"?Visibility.Visible:Visibility.Collapsed;
            Button_AddtoGamingModePath2.Visibility = Path.GetExtension(path2.Execution).ToLowerInvariant()==".exe"?Visibility.Visible:Visibility.Collapsed;
            Button_AddtoGamingModePath3.Visibility = Path.GetExtension(path3.Execution).ToLowerInvariant()==".exe"?Visibility.Visible:Visibility.Collapsed;
            Button_AddtoGamingModePath4.Visibility = Path.GetExtension(path4.Execution).ToLowerInvariant()==".exe"?Visibility.Visible:Visibility.Collapsed;
            Button_AddtoGamingModePath5.Visibility = Path.GetExtension(path5.Execution).ToLowerInvariant()==".exe"?Visibility.Visible:Visibility.Collapsed;
            Button_SelectFile1.Content = path1.DisplayName;
            Button_SelectFile2.Content = path2.DisplayName;
            Button_SelectFile3.Content = path3.DisplayName;
            Button_SelectFile4.Content = path4.DisplayName;
            Button_SelectFile5.Content = path5.DisplayName;
            // The MacroKey itself is kept in Tag; the save handler serializes the Tag, and the
            // Gaming Mode checks cast it back.
            Button_SelectFile1.Tag = path1;
            Button_SelectFile2.Tag = path2;
            Button_SelectFile3.Tag = path3;
            Button_SelectFile4.Tag = path4;
            Button_SelectFile5.Tag = path5;
            #endregion

            #region -- Check Have VGA Card --
            // Without a detected graphics card, the four GPU readings are disabled and unchecked,
            // so the next save stores them as false.
            bool Support_VGA = (DataCenter.PlatformInfo.VGAInfo.Count > 0);
            if (Support_VGA)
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
            #endregion

            #region -- IS Obnenex --
            // Only the DWORD value 1 shows this item; a missing value reads as 0, which hides and
            // unchecks it.
            var resultObnenex = GetRegInt(PELRAVEL_Project_Path + @"\Component\Obnenex", "Support");
            if (resultObnenex == 1)
            {
                checkBox_Obnenex.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                checkBox_Obnenex.IsChecked = false;
                checkBox_Obnenex.Visibility = System.Windows.Visibility.Collapsed;
            }
            #endregion

            #region -- Check if System Support OSD --
            // Both conditions must hold: a non-empty Monitor_Device value and isSupportOSDControl
            // equal to True. OSDControl_EventArrived applies the same test whenever Monitor_Device
            // changes.
            if (!string.IsNullOrEmpty(GetRegString(KC013_Path, "Monitor_Device")) && GetRegString(KC013_Path, "isSupportOSDControl") == "True")
            {
                checkBox_OSDControl.Visibility = Visibility.Visible;
            }
            else
            {
                checkBox_OSDControl.IsChecked = false;
                checkBox_OSDControl.Visibility = Visibility.Collapsed;
            }
            #endregion

            #region -- Get Animation_Onboard --
            // 0 selects Default, 1 User and 2 neither. A missing value reads as 0, and any other
            // value falls back to Default. Each comparison is a separate registry round trip.
            if (GetRegInt(KC013_Path, "Animation_Onboard") == 0)
            {
                CheckBox_Animation_Default.IsChecked = true;
                CheckBox_Animation_User.IsChecked = false;
            }
            else if (GetRegInt(KC013_Path, "Animation_Onboard") == 1)
            {
                CheckBox_Animation_Default.IsChecked = false;
                CheckBox_Animation_User.IsChecked = true;
            }
            else if (GetRegInt(KC013_Path, "Animation_Onboard") == 2)
            {
                CheckBox_Animation_Default.IsChecked = false;
                CheckBox_Animation_User.IsChecked = false;
            }
            else
            {
                CheckBox_Animation_Default.IsChecked = true;
                CheckBox_Animation_User.IsChecked = false;
            }
            #endregion

            #region -- Get Animation_Disable --
            // The stored sense is inverted: 0 means animation disabled and 1 enabled, as the save
            // handler writes it. A missing DWORD also reads as 0, so a value never saved checks
            // Disable here, which overrides the Animation_Onboard choice above.
            if (GetRegInt(KC013_Path, "Animation_Disable") == 0)
            {
                CheckBox_Animation_Disable.IsChecked = true;
                CheckBox_Animation_Default.IsChecked = false;
                CheckBox_Animation_User.IsChecked = false;
            }
            else
            {
                CheckBox_Animation_Disable.IsChecked = false;
            }
            #endregion

            #region -- Get S3 Action --
            // 1 means checked and 2 unchecked. Any other value, including a missing one read as 0,
            // is replaced by 1 right away, so later loads see an explicit value.
            var S3Animation = GetRegInt(KC013_Path, "S3Animation");
            if (S3Animation == 1)
            {
                CheckBox_S3Animation.IsChecked = true;
            }
            else if (S3Animation == 2)
            {
                CheckBox_S3Animation.IsChecked = false;
            }
            else
            {
                SetRegInt(KC013_Path, "S3Animation", 1);
                CheckBox_S3Animation.IsChecked = true;
            }
            #endregion

            #region -- Must be installed Mystic Light --
            // A module counts as installed when its Version string is non-empty; the version text
            // itself is not checked.
            bool IsMIBInstall = (GetRegString(PELRAVEL_Project_Path + @"\Component\Mystic Light", "Version") != "");
            #endregion

            #region -- Must be installed Gaming Mode --
            bool IsGamingModeInstall = (GetRegString(PELRAVEL_Project_Path + @"\Component\Gaming Mode", "Version") != "");
            #endregion

            #region -- Must be installed User Scenario --
            bool IsUserScenarioInstall = (GetRegString(PELRAVEL_Project_Path + @"\Component\User Scenario", "Version") != "");
            #endregion
            
            // A missing module forces its top-level item off and disabled, with an install hint
            // tooltip. An installed one is re-enabled with no tooltip and keeps the checked state
            // restored above.
            if (!IsMIBInstall)
            {
                checkBox_MysticLight.IsChecked = false;
                checkBox_MysticLight.IsEnabled = false;
                checkBox_MysticLight.ToolTip = this.TryFindResource("T_String_KC013_InstallFeatureItem") as string;
                StackPanel_EnableData_MysticLight_Sync.IsEnabled = false;
                StackPanel_EnableData_MysticLight.IsEnabled = false;
            }
            else
            {
                checkBox_MysticLight.IsEnabled = true;
                checkBox_MysticLight.ToolTip = null;
                StackPanel_EnableData_MysticLight_Sync.IsEnabled = true;
                StackPanel_EnableData_MysticLight.IsEnabled = true;
            }

            if (!IsGamingModeInstall)
            {
                checkBox_GameMode.IsChecked = false;
                checkBox_GameMode.IsEnabled = false;
                checkBox_GameMode.ToolTip = this.TryFindResource("T_String_KC013_InstallFeatureItem") as string;
                Button_AddtoGamingModePath1.IsEnabled = false;
                Button_AddtoGamingModePath2.IsEnabled = false;
                Button_AddtoGamingModePath3.IsEnabled = false;
                Button_AddtoGamingModePath4.IsEnabled = false;
                Button_AddtoGamingModePath5.IsEnabled = false;
                Button_AddtoGamingModePath1.ToolTip = this.TryFindResource("T_String_KC013_GamingModeInstallHint") as string;
                Button_AddtoGamingModePath2.ToolTip = this.TryFindResource("T_String_KC013_GamingModeInstallHint") as string;
                Button_AddtoGamingModePath3.ToolTip = this.TryFindResource("T_String_KC013_GamingModeInstallHint") as string;
                Button_AddtoGamingModePath4.ToolTip = this.TryFindResource("T_String_KC013_GamingModeInstallHint") as string;
                Button_AddtoGamingModePath5.ToolTip = this.TryFindResource("T_String_KC013_GamingModeInstallHint") as string;
            }
            else
            {
                checkBox_GameMode.IsEnabled = true;
                checkBox_GameMode.ToolTip = null;
                Button_AddtoGamingModePath1.IsEnabled = true;
                Button_AddtoGamingModePath2.IsEnabled = true;
                Button_AddtoGamingModePath3.IsEnabled = true;
                Button_AddtoGamingModePath4.IsEnabled = true;
                Button_AddtoGamingModePath5.IsEnabled = true;
                Button_AddtoGamingModePath1.ToolTip = this.TryFindResource("T_String_KC013_AddtoGamingMode") as string;
                Button_AddtoGamingModePath2.ToolTip = this.TryFindResource("T_String_KC013_AddtoGamingMode") as string;
                Button_AddtoGamingModePath3.ToolTip = this.TryFindResource("T_String_KC013_AddtoGamingMode") as string;
                Button_AddtoGamingModePath4.ToolTip = this.TryFindResource("T_String_KC013_AddtoGamingMode") as string;
                Button_AddtoGamingModePath5.ToolTip = this.TryFindResource("T_String_KC013_AddtoGamingMode") as string;
                // All go-to buttons start hidden, so only the lookup below decides which slots
                // switch from add to go-to.
                Button_GotoGamingModePath1.Visibility = Visibility.Collapsed;
                Button_GotoGamingModePath2.Visibility = Visibility.Collapsed;
                Button_GotoGamingModePath3.Visibility = Visibility.Collapsed;
                Button_GotoGamingModePath4.Visibility = Visibility.Collapsed;
                Button_GotoGamingModePath5.Visibility = Visibility.Collapsed;
                #region -- 取得遊戲設定 --
                // When several modules match, the last one wins; with none, the request goes to ID
                // 0.
                int TargetID = 0;
                for (int i = 0; i < DataCenter.PlatformInfo.ModuleInfo.Count; i++)
                {
                    if (DataCenter.PlatformInfo.ModuleInfo[i].Component.Contains(@"Gaming Mode"))
                    {
                        TargetID = DataCenter.PlatformInfo.ModuleInfo[i].ID;
                    }
                }
                var ResultData = CS_CommonAPI.C_Client.SendData(TargetID, CMD_GetGameAllData);
                // A null reply or one of one byte or less is treated as having no game list, so
                // no slot switches to the go-to button.
                if (ResultData != null && ResultData.Length > 1)
                {
                    GameData = EX_JSON.JSONDeSerializer<Online_GameDataV2>(System.Text.Encoding.UTF8.GetString(ResultData));
                    if (GameData is Online_GameDataV2)
                    {
                        if (GameData.List_GameData != null)
                        {
                            // A slot switches to go-to when its path ends in .exe and equals a
                            // game's FullPath exactly, so case and separators matter. Slots that
                            // match no game keep the add button.
                            for (int GameDataIndex = 0; GameDataIndex < GameData.List_GameData.Count; GameDataIndex++)
                            {
                                if ((Path.GetExtension(((MacroKey)Button_SelectFile1.Tag).Execution).ToLowerInvariant()==".exe")&&(((MacroKey)Button_SelectFile1.Tag).Execution == GameData.List_GameData[GameDataIndex].FullPath))
                                {
                                    Button_AddtoGamingModePath1.Visibility = Visibility.Collapsed;
                                    Button_GotoGamingModePath1.Visibility = Visibility.Visible;
                                }
                                if ((Path.GetExtension(((MacroKey)Button_SelectFile2.Tag).Execution).ToLowerInvariant()==".exe")&&(((MacroKey)Button_SelectFile2.Tag).Execution == GameData.List_GameData[GameDataIndex].FullPath))
                                {
                                    Button_AddtoGamingModePath2.Visibility = Visibility.Collapsed;
                                    Button_GotoGamingModePath2.Visibility = Visibility.Visible;
                                }
                                if ((Path.GetExtension(((MacroKey)Button_SelectFile3.Tag).Execution).ToLowerInvariant()==".exe")&&(((MacroKey)Button_SelectFile3.Tag).Execution == GameData.List_GameData[GameDataIndex].FullPath))
                                {
                                    Button_AddtoGamingModePath3.Visibility = Visibility.Collapsed;
                                    Button_GotoGamingModePath3.Visibility = Visibility.Visible;
                                }
                                if ((Path.GetExtension(((MacroKey)Button_SelectFile4.Tag).Execution).ToLowerInvariant()==".exe")&&(((MacroKey)Button_SelectFile4.Tag).Execution == GameData.List_GameData[GameDataIndex].FullPath))
                                {
                                    Button_AddtoGamingModePath4.Visibility = Visibility.Collapsed;
                                    Button_GotoGamingModePath4.Visibility = Visibility.Visible;
                                }
                                if ((Path.GetExtension(((MacroKey)Button_SelectFile5.Tag).Execution).ToLowerInvariant()==".exe")&&(((MacroKey)Button_SelectFile5.Tag).Execution == GameData.List_GameData[GameDataIndex].FullPath))
                                {
                                    Button_AddtoGamingModePath5.Visibility = Visibility.Collapsed;
                                    Button_GotoGamingModePath5.Visibility = Visibility.Visible;
                                }
                            }
                        }
                    }
                }
                #endregion
            }

            if (!IsUserScenarioInstall)
            {
                checkBox_Scenario.IsChecked = false;
                checkBox_Scenario.IsEnabled = false;
                checkBox_Scenario.ToolTip = this.TryFindResource("T_String_KC013_InstallFeatureItem") as string;
            }
            else
            {
                checkBox_Scenario.IsEnabled = true;
                checkBox_Scenario.ToolTip = null;
            }

            #region -- 將勾選項目上移 --
            // Runs in this fixed order, so when more than five top-level items are checked, the
            // earliest checked ones in this list are the ones unchecked. With six checked, the
            // sixth call grows the list to six and unchecks its first entry, such as
            // checkBox_MysticLight if that was checked.
            SortCheckedLevel1(checkBox_MysticLight);
            SortCheckedLevel1(checkBox_Shortcut);
            SortCheckedLevel1(checkBox_HWMonitor);
            SortCheckedLevel1(checkBox_Obnenex);
            SortCheckedLevel1(checkBox_Volume);
            SortCheckedLevel1(checkBox_GameMode);
            SortCheckedLevel1(checkBox_Scenario);
            SortCheckedLevel1(checkBox_MusicSwitch);
            SortCheckedLevel1(checkBox_FreeUpMemory);
            SortCheckedLevel1(checkBox_CountDownTimer);
            SortCheckedLevel1(checkBox_OSDControl);
            #endregion

            #region -- Get Game Datas From Regedit --
            // Built last, after every slot Tag is set, from the game lists currently in the
            // registry.
            GetGameDatasFromRegedit();
            #endregion
        }

        /// <summary>
        /// 從 Regedit 取得 MacroKey
        /// </summary>
        /// <param name="KC013_KeyName">MacroKey 的Regedit名稱</param>
        /// <returns>回傳 MacroKey 型別內含 DisplayIcon、DisPlayName、Execution</returns>
        private MacroKey GetMacroKeyFromRegedit(string KC013_KeyName)
        {
            // A value without the quoted text "DisplayIcon" counts as empty. That covers an unset
            // value and the JSON "" written after a slot is cleared. Such a value is replaced by a
            // serialized empty MacroKey, {"DisplayIcon":"","DisplayName":"","Execution":""}, and
            // that empty key is returned. Otherwise the stored JSON is deserialized as is.
            MacroKey item = new MacroKey();
            var jSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            string MacroKeyRegValue = GetRegString(KC013_Path, KC013_KeyName);
            // MacroKey 在註冊機碼是空的，則存預設值
            if (!MacroKeyRegValue.Contains("\"DisplayIcon\""))
            {
                SetRegString(KC013_Path, KC013_KeyName, jSerializer.Serialize(item));
            }
            else
            {
                item = jSerializer.Deserialize<MacroKey>(MacroKeyRegValue);
            }
            return item;
        }

        private void GetMacroKeyPath(Button textBox, string KeyName)
        {
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

            if (openFileDialog.ShowDialog() == true)
            {
                textBox.Content = openFileDialog.SafeFileName;
                textBox.Tag = openFileDialog.FileName;
            }
        }

        /// <summary>
        /// Lets the user pick any file for the given slot button, stores it as a MacroKey in the
        /// button Tag, then sets the slot's add and go-to buttons. It returns true only when a file
        /// was chosen, and the caller closes the picker only then; a cancelled dialog changes
        /// nothing.
        /// </summary>
        private bool GetMacroKeyPath_FromFileDialog(Button textBox)
        {
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            // With DereferenceLinks off, choosing a .lnk shortcut keeps the shortcut's own path
            // instead of its target, so the slot stores the .lnk file.
            openFileDialog.DereferenceLinks = false;
            if (openFileDialog.ShowDialog() == true)
            {
                MacroKey item = new MacroKey();
                item.DisplayName = openFileDialog.SafeFileName;
                item.Execution = openFileDialog.FileName;
                item.DisplayIcon = "";
                textBox.Content = openFileDialog.SafeFileName;
                textBox.Tag = item;
                bool IsGamingModeSupport = (GetRegString(PELRAVEL_Project_Path + @"\Component\Gaming Mode", "Version") != "");
                if (IsGamingModeSupport)//检查Gaming Mode是否安装
                {
                    if (Path.GetExtension(item.Execution).ToLowerInvariant()==".exe")
                    {
                        // The slot number comes from the button Uid, which must parse as an
                        // integer. Values other than 1 to 5 match no case and leave every add and
                        // go-to button as it was.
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
                        // Add was made visible and go-to hidden just above; the module's game list
                        // is fetched next, and a matching FullPath flips that pair. A new .exe the
                        // module already knows therefore shows go-to directly.
                        int TargetID = 0;
                        for (int i = 0; i < DataCenter.PlatformInfo.ModuleInfo.Count; i++)
                        {
                            if (DataCenter.PlatformInfo.ModuleInfo[i].Component.Contains(@"Gaming Mode"))
                            {
                                TargetID = DataCenter.PlatformInfo.ModuleInfo[i].ID;
                            }
                        }
                        var ResultData = CS_CommonAPI.C_Client.SendData(TargetID, CMD_GetGameAllData);
                        if (ResultData != null && ResultData.Length > 1)
                        {
                            GameData = CS_CommonAPI.EX_JSON.JSONDeSerializer<Online_GameDataV2>(System.Text.Encoding.UTF8.GetString(ResultData));
                            if (GameData is Online_GameDataV2)
                            {
                                if (GameData.List_GameData != null)
                                {
                                    for (int GameDataIndex = 0; GameDataIndex < GameData.List_GameData.Count; GameDataIndex++)
                                    {
                                        if (item.Execution == GameData.List_GameData[GameDataIndex].FullPath)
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
                    else
                    {
                        // A non-.exe choice hides both buttons of the slot.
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
                    // Without the module only the add button is toggled; load disabled it with an
                    // install hint, so showing it only exposes that hint.
                    if (Path.GetExtension(item.Execution).ToLowerInvariant()==".exe")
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

                return true;
            }
            else
            {
                return false;
            }

        }

        #region --Regedit DataPath--
        ///<summary>
        /// 將4個層級索引組合成 Regedit 裡 EnableData 的鍵值字串
        /// </summary>
        private string GetIndexString(int level1, int level2, int level3, int level4)
        {
            // Builds the dictionary key for one EnableData entry by replacing the placeholder
            // letters A to D in the template. The template has no other uppercase A to D, so each
            // replacement hits exactly one spot. For (3, 10, 0, 0) the result is
            // {"Level1":3,"Level2":10,"Level3":0,"Level4":0}. The key is compared only as text,
            // never parsed, so saving and loading must build it the same way.
            string json = "{\"Level1\":A,\"Level2\":B,\"Level3\":C,\"Level4\":D}";

            json = json.Replace("A", level1.ToString());
            json = json.Replace("B", level2.ToString());
            json = json.Replace("C", level3.ToString());
            json = json.Replace("D", level4.ToString());

            return json;
        }
        /// <summary>
        /// 由控件的 Tag ("1,0,0,0" 格式) 組合成 Regedit 裡 EnableData 的鍵值字串
        /// </summary>
        private string GetIndexString(string str)
        {
            // A null Tag gives the empty string as the key, so untagged checkboxes share one key;
            // on save, Dictionary.Add throws when two entries share a key.
            if (str == null) return "";

            string json = "{\"Level1\":A,\"Level2\":B,\"Level3\":C,\"Level4\":D}";

            try
            {
                // Tags are expected as four comma-separated numbers. With fewer parts, the index
                // error is caught and the partly filled template is returned: Tag 1,2 gives
                // {"Level1":1,"Level2":2,"Level3":C,"Level4":D}. Extra parts are ignored.
                string[] s = str.Split(new char[] { ',' });
                json = json.Replace("A", s[0].ToString());
                json = json.Replace("B", s[1].ToString());
                json = json.Replace("C", s[2].ToString());
                json = json.Replace("D", s[3].ToString());
            }
            catch { }

            return json;
        }

        /// <summary>
        /// Enforces the five-item limit on checked top-level items. A newly checked box is appended
        /// and an unchecked one removed; a sixth entry evicts the oldest and unchecks it. Setting
        /// IsChecked in code does not raise Click, so the evicted box's handler does not run and
        /// this method is not reentered. The Contains check keeps a box from being listed twice.
        /// </summary>
        private void SortCheckedLevel1(CheckBox sender)
        {
            try
            {
                if (sender.IsChecked == true && !Queue_CheckBox_Level1.Contains(sender))
                    Queue_CheckBox_Level1.Add(sender);
                else if (sender.IsChecked == false && Queue_CheckBox_Level1.Contains(sender))
                    Queue_CheckBox_Level1.Remove(sender);

                if (Queue_CheckBox_Level1.Count > 5)
                {
                    var sss = Queue_CheckBox_Level1[0];
                    Queue_CheckBox_Level1.RemoveAt(0);
                    sss.IsChecked = false;
                }
            }
            catch
            {

            }

        }
        #endregion

        /// <summary>
        /// Lets the user drag the whole window from this control's top strip; DragMove needs the
        /// left mouse button to be held, which the mouse-down event provides.
        /// </summary>
        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            var existingWindow = Application.Current.Windows
                .OfType<Window>()
                .SingleOrDefault(x => x.IsActive);

            existingWindow.DragMove();


        }

        /// <summary>
        /// The three animation boxes act like radio buttons when one is checked, but unchecking one
        /// can leave all three clear; the save handler then stores Animation_Onboard 2 and
        /// Animation_Disable 1.
        /// </summary>
        private void CheckBox_Animation_Disable_Click(object sender, RoutedEventArgs e)
        {
            if (CheckBox_Animation_Disable.IsChecked == true)
            {
                CheckBox_Animation_User.IsChecked = false;
                CheckBox_Animation_Default.IsChecked = false;
            }
        }

        private void CheckBox_Animation_Default_Click(object sender, RoutedEventArgs e)
        {
            if (CheckBox_Animation_Default.IsChecked == true)
            {
                CheckBox_Animation_User.IsChecked = false;
                CheckBox_Animation_Disable.IsChecked = false;
            }
        }

        private void CheckBox_Animation_User_Click(object sender, RoutedEventArgs e)
        {
            if (CheckBox_Animation_User.IsChecked == true)
            {
                CheckBox_Animation_Default.IsChecked = false;
                CheckBox_Animation_Disable.IsChecked = false;
            }
        }

        /// <summary>
        /// Unlike the other options, this one is written to the registry as soon as it is clicked,
        /// with 1 for checked and 2 for unchecked, without waiting for the save button.
        /// </summary>
        private void CheckBox_S3Animation_Click(object sender, RoutedEventArgs e)
        {
            if (CheckBox_S3Animation.IsChecked == true)
            {
                SetRegInt(KC013_Path, "S3Animation", 1);
            }
            else
            {
                SetRegInt(KC013_Path, "S3Animation", 2);
            }
        }

        /// <summary>
        /// Accepts one or more GIF or JPEG files. Only a set that passes CheckImages switches the
        /// choice to User and stages the images. A failed check shows a message and leaves the
        /// previous selection and staged files untouched.
        /// </summary>
        private void button_Animation_User_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.Multiselect = true;
            openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            openFileDialog.Filter = "gif files (*.gif)|*.gif|jpeg files (*.jpg)|*.jpg";

            if (openFileDialog.ShowDialog() == true)
            {
                if (CheckImages(openFileDialog.FileNames))
                {
                    CheckBox_Animation_Default.IsChecked = false;
                    CheckBox_Animation_User.IsChecked = true;
                    NeedToUploadAnimationUser = true;
                    CopyImagesToTempFolder(openFileDialog.FileNames);
                    return;
                }
                else
                {
                    MessageBox.Show("File Format Not Match.");
                    return;
                }
            }

        }

        /// <summary>
        /// Stages the chosen images in the temp folder named by Project_Name. The folder is deleted
        /// first, so files from an earlier choice never mix in. Files are then copied as 000, 001,
        /// 002 and so on, keeping their extensions, in the order the dialog returned them: an
        /// eighth file that is a GIF becomes 007.gif. Past 999 the D3 format simply widens to four
        /// digits.
        /// </summary>
        private void CopyImagesToTempFolder(string[] ImagesFileNames)
        {
            string Path_TmpFolder = System.IO.Path.GetTempPath() + Project_Name;
            if (System.IO.Directory.Exists(Path_TmpFolder))
                System.IO.Directory.Delete(Path_TmpFolder, true);
            if (!System.IO.Directory.Exists(Path_TmpFolder))
                System.IO.Directory.CreateDirectory(Path_TmpFolder);

            int Index = 0;
            foreach (var FullPath in ImagesFileNames)
            {
                System.IO.File.Copy(FullPath, Path_TmpFolder + "\\" + Index.ToString("D3") + System.IO.Path.GetExtension(FullPath));
                Index++;
            }
        }

        /// <summary>
        /// Checks a whole selection. Every file must open as an image and be either a GIF of any
        /// size or a JPEG whose width and height are each within 10 px of 240. An unreadable file
        /// returns false at once, and an empty selection fails up front. The summed length is
        /// counted in bytes despite the variable name and must be above zero and no more than 3 *
        /// 1024 * 1024 = 3,145,728 bytes.
        /// </summary>
        private bool CheckImages(string[] ImagesFileNames)
        {
            bool CheckResult = true;
            long TotalFileBits = 0;
            if (ImagesFileNames.Length == 0)
                return false;

            foreach (var FullPath in ImagesFileNames)
            {
                bool IsMatch = false;
                try
                {
                    System.Drawing.Image img = System.Drawing.Image.FromFile(FullPath);
                    if (img.RawFormat.Equals(ImageFormat.Gif))
                    {
                        IsMatch = true;
                        TotalFileBits += new System.IO.FileInfo(FullPath).Length;
                    }
                    if (img.RawFormat.Equals(ImageFormat.Jpeg))
                    {
                        // Math.Abs(x - 240) < 10 accepts 231 through 249, so a 250 x 240 JPEG
                        // fails the match and is not added to the total.
                        if (((Math.Abs(img.Width - 240) < 10)) && ((Math.Abs(img.Height - 240) < 10)))
                        {
                            IsMatch = true;
                            TotalFileBits += new System.IO.FileInfo(FullPath).Length;
                        }
                    }
                    CheckResult = CheckResult && IsMatch;

                }
                catch
                {
                    return false;
                }
            }

            // Three 1.1 MB GIFs total about 3.3 million bytes and fail this limit, even though
            // each file on its own would pass.
            if (((TotalFileBits) == 0) || (TotalFileBits > 3*1024*1024))
                return false;

            return CheckResult;
        }

        /// <summary>
        /// Each SelectFile button records itself as the target slot, preselects the picker entry
        /// whose name matches its text, and opens the picker. The picker takes this control's own
        /// Visibility, so it shows while this control is visible.
        /// </summary>
        private void Button_SelectFile1_Click(object sender, RoutedEventArgs e)
        {
            tmpTextBox = Button_SelectFile1;
            SetAddGameRadioButtonIsChecked();
            Canvas_AddGame_Main.Visibility = Visibility;
        }

        private void Button_SelectFile2_Click(object sender, RoutedEventArgs e)
        {
            tmpTextBox = Button_SelectFile2;
            SetAddGameRadioButtonIsChecked();
            Canvas_AddGame_Main.Visibility = Visibility;
        }

        private void Button_SelectFile3_Click(object sender, RoutedEventArgs e)
        {
            tmpTextBox = Button_SelectFile3;
            SetAddGameRadioButtonIsChecked();
            Canvas_AddGame_Main.Visibility = Visibility;
        }

        private void Button_SelectFile4_Click(object sender, RoutedEventArgs e)
        {
            tmpTextBox = Button_SelectFile4;
            SetAddGameRadioButtonIsChecked();
            Canvas_AddGame_Main.Visibility = Visibility;
        }

        private void Button_SelectFile5_Click(object sender, RoutedEventArgs e)
        {
            tmpTextBox = Button_SelectFile5;
            SetAddGameRadioButtonIsChecked();
            Canvas_AddGame_Main.Visibility = Visibility;
        }

        /// <summary>
        /// Clearing sets Tag to an empty string rather than a MacroKey. On save it serializes as
        /// the JSON "", and on the next load GetMacroKeyFromRegedit finds no DisplayIcon text and
        /// resets the slot to an empty MacroKey.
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
        /// Opens the confirm popup and names the slot; nothing is sent until
        /// bt_KC013_Message_Yes_Click. The five handlers differ only in the slot they store.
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
        /// Closes this panel first, through the same path as the close button. It then uses the
        /// WinRT launcher to ask Windows to open the custom-scheme URI, which is handed to
        /// whichever app registered that scheme.
        /// </summary>
        private async void Button_GotoGamingModePath_Click(object sender, RoutedEventArgs e)
        {
             Button_Close_Click(Button_Close, null);
			
             bool IsSuccess = await Windows.System.Launcher.LaunchUriAsync(new Uri("pelravel-mc:gaming-mode"));
        }

        /// <summary>
        /// Runs after the user confirms adding the slot's program. The popup closes first, so an
        /// empty reply returns with nothing else changed; without the module, nothing is sent.
        /// </summary>
        private void bt_KC013_Message_Yes_Click(object sender, RoutedEventArgs e)
        {
            
            grid_pop_window_IfGotoGamingMode.Visibility = Visibility.Collapsed;

            bool IsGamingModeSupport = (GetRegString(PELRAVEL_Project_Path + @"\Component\Gaming Mode", "Version") != "");
            if (IsGamingModeSupport)//检查Gaming Mode是否安装
            {
                // The request is the two header bytes followed by the UTF-8 text Add, plus the
                // path. For C:\a.exe the text is 12 bytes and the array becomes 14. Resizing to
                // the exact length each time keeps a longer earlier path from trailing behind a
                // shorter one.
                string Execution = ((MacroKey)tmpTextBox.Tag).Execution;
                byte[] Cmd = System.Text.Encoding.UTF8.GetBytes(string.Format("Add,{0}",Execution));
                Array.Resize(ref CMD_SetGameUserData, 2 + Cmd.Length);
                Array.Copy(Cmd, 0, CMD_SetGameUserData, 2, Cmd.Length);
                int TargetID=0;
                for(int i = 0; i < DataCenter.PlatformInfo.ModuleInfo.Count; i++)
                {
                    if(DataCenter.PlatformInfo.ModuleInfo[i].Component.Contains(@"Gaming Mode"))
                    {
                        TargetID = DataCenter.PlatformInfo.ModuleInfo[i].ID;
                    }
                }
                var ResultData = CS_CommonAPI.C_Client.SendData(TargetID, CMD_SetGameUserData);
                if (ResultData.Length == 0)
                    return;
                // A first reply byte of 0x01 or 0x80 is taken as added, and the slot switches to
                // go-to; any other byte leaves the add button visible.
                switch (Convert.ToInt32(tmpTextBox.Uid))
                {
                    case 1:
                        if ((ResultData[0] == 0x01 )||(ResultData[0] == 0x80))
                        { 
                            Button_AddtoGamingModePath1.Visibility = Visibility.Collapsed;
                            Button_GotoGamingModePath1.Visibility = Visibility.Visible;
                        }
                        else
                            Button_AddtoGamingModePath1.Visibility = Visibility.Visible;
                        break;
                    case 2:
                        if ((ResultData[0] == 0x01) || (ResultData[0] == 0x80))
                        { 
                            Button_AddtoGamingModePath2.Visibility = Visibility.Collapsed;
                            Button_GotoGamingModePath2.Visibility = Visibility.Visible;
                        }
                        else
                            Button_AddtoGamingModePath2.Visibility = Visibility.Visible;
                        break;
                    case 3:
                        if ((ResultData[0] == 0x01) || (ResultData[0] == 0x80))
                        { 
                            Button_AddtoGamingModePath3.Visibility = Visibility.Collapsed;
                            Button_GotoGamingModePath3.Visibility = Visibility.Visible;
                        }
                        else
                            Button_AddtoGamingModePath3.Visibility = Visibility.Visible;
                        break;
                    case 4:
                        if ((ResultData[0] == 0x01) || (ResultData[0] == 0x80))
                        { 
                            Button_AddtoGamingModePath4.Visibility = Visibility.Collapsed;
                            Button_GotoGamingModePath4.Visibility = Visibility.Visible;
                        }
                        else
                            Button_AddtoGamingModePath4.Visibility = Visibility.Visible;
                        break;
                    case 5:
                        if ((ResultData[0] == 0x01) || (ResultData[0] == 0x80))
                        { 
                            Button_AddtoGamingModePath5.Visibility = Visibility.Collapsed;
                            Button_GotoGamingModePath5.Visibility = Visibility.Visible;
                        }
                        else
                            Button_AddtoGamingModePath5.Visibility = Visibility.Visible;
                        break;
                }  
            }
        }

        private void bt_KC013_Message_No_Click(object sender, RoutedEventArgs e)
        {
            grid_pop_window_IfGotoGamingMode.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Saves everything in one pass. The button is disabled first and re-enabled about 3 s
        /// later by the timer. Writes go in this order: the five slot values, the animation flags,
        /// the upload flag or temp-folder cleanup, EnableData, and finally Apply = 1, so Apply
        /// comes after every other value.
        /// </summary>
        private void button_EnableData_Click(object sender, RoutedEventArgs e)
        {
            button_EnableData.IsEnabled = false;

            #region -- 開始組合指令 --
            var jSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            #region -- 取得層級1開關狀態,記錄為Dictionary --
            // Dictionary.Add throws on a repeated key, so all top-level, light-panel and
            // hardware-monitor keys must differ, and no Tag may produce one of the 3,n,0,0 keys
            // added below. IsChecked.Value also requires every box to hold true or false, not
            // null.
            Dictionary<string, bool> dt_EnableData = new Dictionary<string, bool>();

            dt_EnableData.Add(GetIndexString((string)checkBox_MysticLight.Tag), checkBox_MysticLight.IsChecked.Value);
            dt_EnableData.Add(GetIndexString((string)checkBox_Shortcut.Tag), checkBox_Shortcut.IsChecked.Value);
            dt_EnableData.Add(GetIndexString((string)checkBox_HWMonitor.Tag), checkBox_HWMonitor.IsChecked.Value);
            dt_EnableData.Add(GetIndexString((string)checkBox_Obnenex.Tag), checkBox_Obnenex.IsChecked.Value);
            dt_EnableData.Add(GetIndexString((string)checkBox_Volume.Tag), checkBox_Volume.IsChecked.Value);
            dt_EnableData.Add(GetIndexString((string)checkBox_GameMode.Tag), checkBox_GameMode.IsChecked.Value);
            dt_EnableData.Add(GetIndexString((string)checkBox_Scenario.Tag), checkBox_Scenario.IsChecked.Value);
            dt_EnableData.Add(GetIndexString((string)checkBox_MusicSwitch.Tag), checkBox_MusicSwitch.IsChecked.Value);
            dt_EnableData.Add(GetIndexString((string)checkBox_FreeUpMemory.Tag), checkBox_FreeUpMemory.IsChecked.Value);
            dt_EnableData.Add(GetIndexString((string)checkBox_CountDownTimer.Tag), checkBox_CountDownTimer.IsChecked.Value);
            dt_EnableData.Add(GetIndexString((string)checkBox_OSDControl.Tag), checkBox_OSDControl.IsChecked.Value);

            foreach (CheckBox checkBox in StackPanel_EnableData_MysticLight_Sync.Children.OfType<CheckBox>())
            {
                dt_EnableData.Add(GetIndexString((string)checkBox.Tag), checkBox.IsChecked.Value);
            }

            foreach (CheckBox checkBox in StackPanel_EnableData_MysticLight.Children.OfType<CheckBox>())
            {
                dt_EnableData.Add(GetIndexString((string)checkBox.Tag), checkBox.IsChecked.Value);
            }
            #endregion

            #region -- 取得Button_SelectFile指令(5個指令) --
            // JavaScriptSerializer writes each Tag as it is. A MacroKey becomes an object with its
            // three properties; a cleared slot's empty string becomes "", which the next load
            // resets to an empty slot.
            SetRegString(KC013_Path, "MacroKeyPath1", jSerializer.Serialize(Button_SelectFile1.Tag));
            SetRegString(KC013_Path, "MacroKeyPath2", jSerializer.Serialize(Button_SelectFile2.Tag));
            SetRegString(KC013_Path, "MacroKeyPath3", jSerializer.Serialize(Button_SelectFile3.Tag));
            SetRegString(KC013_Path, "MacroKeyPath4", jSerializer.Serialize(Button_SelectFile4.Tag));
            SetRegString(KC013_Path, "MacroKeyPath5", jSerializer.Serialize(Button_SelectFile5.Tag));
            #endregion

            #region -- 取得硬體監控開關狀態,記錄為Dictionary --
            // Hardware-monitor keys come from explicit indexes, not Tags. n runs from 1 to 11 in
            // the same order as HWMonitor_Item in SendActionDatas: GPU clock is (3, 4, 0, 0) here
            // and index 3 there.
            dt_EnableData.Add(GetIndexString(3, 1, 0, 0), checkBox_HWMonitor_CPUFrequency.IsChecked.Value);
            dt_EnableData.Add(GetIndexString(3, 2, 0, 0), checkBox_HWMonitor_CPUTemperature.IsChecked.Value);
            dt_EnableData.Add(GetIndexString(3, 3, 0, 0), checkBox_HWMonitor_MEMFrequency.IsChecked.Value);
            dt_EnableData.Add(GetIndexString(3, 4, 0, 0), checkBox_HWMonitor_GPUClock.IsChecked.Value);
            dt_EnableData.Add(GetIndexString(3, 5, 0, 0), checkBox_HWMonitor_GPUUsage.IsChecked.Value);
            dt_EnableData.Add(GetIndexString(3, 6, 0, 0), checkBox_HWMonitor_Weather.IsChecked.Value);
            dt_EnableData.Add(GetIndexString(3, 7, 0, 0), checkBox_HWMonitor_GPUTemperature.IsChecked.Value);
            dt_EnableData.Add(GetIndexString(3, 8, 0, 0), checkBox_HWMonitor_CPUUsage.IsChecked.Value);
            dt_EnableData.Add(GetIndexString(3, 9, 0, 0), checkBox_HWMonitor_CPUFan.IsChecked.Value);
            dt_EnableData.Add(GetIndexString(3, 10, 0, 0), checkBox_HWMonitor_PUMPFan.IsChecked.Value);
            dt_EnableData.Add(GetIndexString(3, 11, 0, 0), checkBox_HWMonitor_GPUFan.IsChecked.Value);

            #endregion

            #region Animation_Onboard
            // Stored inverted, as the load code expects: 0 when Disable is checked and 1
            // otherwise. Animation_Onboard is then 0 for Default, 1 for User and 2 for neither.
            if (CheckBox_Animation_Disable.IsChecked == true)
                SetRegInt(KC013_Path, "Animation_Disable", 0);
            else
                SetRegInt(KC013_Path, "Animation_Disable", 1);
            if (CheckBox_Animation_Default.IsChecked == true)
            {
                SetRegInt(KC013_Path, "Animation_Onboard", 0);
            }
            else
            {
                if (CheckBox_Animation_User.IsChecked == true)
                {
                    SetRegInt(KC013_Path, "Animation_Onboard", 1);
                }
                else
                {
                    SetRegInt(KC013_Path, "Animation_Onboard", 2);
                }
            }
            // An upload is requested only when new images were staged and Default is not checked.
            // Otherwise the staged folder is deleted. The pending flag is cleared in both
            // branches.
            if (NeedToUploadAnimationUser && (CheckBox_Animation_Default.IsChecked == false))
            {
                SetRegInt(KC013_Path, "Animation_UploadAnimationUser", 1);
                NeedToUploadAnimationUser = false;

            }
            else
            {
                //Clear Temp Folder
                NeedToUploadAnimationUser = false;
                string Path_TmpFolder = System.IO.Path.GetTempPath() + Project_Name;
                if (System.IO.Directory.Exists(Path_TmpFolder))
                    System.IO.Directory.Delete(Path_TmpFolder, true);
            }

            #endregion

            // The dictionary becomes a JSON object whose keys are the GetIndexString texts with
            // their inner quotes escaped, such as
            // {"{\"Level1\":1,\"Level2\":0,\"Level3\":0,\"Level4\":0}":true}.
            string info = jSerializer.Serialize(dt_EnableData);
            SetRegString(KC013_Path, "EnableData", info);

            SetRegInt(KC013_Path, "Apply", 1);

            
            #endregion

            // Arms the one-shot timer; the save button stays disabled until TimerTask runs about
            // 3000 ms later.
            StartTimer_3S();
        }

        /// <summary>
        /// Each top-level Click handler only passes its box to SortCheckedLevel1, so the five-item
        /// limit is enforced on user clicks; code that sets IsChecked directly does not go through
        /// it.
        /// </summary>
        private void checkBox_MysticLight_Click(object sender, RoutedEventArgs e)
        {
            SortCheckedLevel1((CheckBox)sender);
        }

        private void checkBox_Shortcut_Click(object sender, RoutedEventArgs e)
        {
            SortCheckedLevel1((CheckBox)sender);
        }

        private void checkBox_HWMonitor_Click(object sender, RoutedEventArgs e)
        {
            SortCheckedLevel1((CheckBox)sender);
        }

        private void checkBox_Obnenex_Click(object sender, RoutedEventArgs e)
        {
            SortCheckedLevel1((CheckBox)sender);
        }

        private void checkBox_Volume_Click(object sender, RoutedEventArgs e)
        {
            SortCheckedLevel1((CheckBox)sender);
        }

        private void checkBox_GameMode_Click(object sender, RoutedEventArgs e)
        {
            SortCheckedLevel1((CheckBox)sender);
        }

        private void checkBox_Scenario_Click(object sender, RoutedEventArgs e)
        {
            SortCheckedLevel1((CheckBox)sender);
        }

        private void checkBox_MusicSwitch_Click(object sender, RoutedEventArgs e)
        {
            SortCheckedLevel1((CheckBox)sender);
        }

        private void checkBox_FreeUpMemory_Click(object sender, RoutedEventArgs e)
        {
            SortCheckedLevel1((CheckBox)sender);
        }

        private void checkBox_CountDownTimer_Click(object sender, RoutedEventArgs e)
        {
            SortCheckedLevel1((CheckBox)sender);
        }

        private void checkBox_OSDControl_Click(object sender, RoutedEventArgs e)
        {
            SortCheckedLevel1((CheckBox)sender);
        }
        
        /// <summary>
        /// Scrolls the top-level row by moving the first checkbox with a positive left margin 500
        /// px to the left. A pool task takes 200 steps about 1 ms apart, each posting the new
        /// margin to the UI thread. The step (1 - cos(pi*m/100)) * 500 / 200 sums to exactly 500
        /// over m = 0 to 199, because the cosines cancel over a full period; this gives a
        /// slow-fast-slow motion. The top margin is set to 40 on each step.
        /// </summary>
        private void Button_MainMenu_Right_Click(object sender, RoutedEventArgs e)
        {
            // Hiding the arrow first stops a second click from starting an overlapping animation;
            // the task shows the arrows again at the end.
            Button_MainMenu_Right.Visibility = Visibility.Collapsed;
            int checkBox_Index = 0;
            foreach (CheckBox checkBox in WrapPanel_EnableData_Level1.Children.OfType<CheckBox>())
            {
                checkBox_Index++;
                if (checkBox.Margin.Left > 0)
                {
                    double Temp_checkBox_Margin_Left = checkBox.Margin.Left;

                    //Start Animation
                    Task.Run(() =>
                    {
                        int step = 200;
                        double i = 0;
                        for (int m = 0; m < step; m++)
                        {
                            i = i + ((1 - Math.Cos(Math.PI * (m / ((double)(step / 2))))) * (500) / (step));
                            Dispatcher.InvokeAsync(() =>
                            {
                                checkBox.Margin = new Thickness(Temp_checkBox_Margin_Left - i, 40, 0, 0);
                            });
                            System.Threading.Thread.Sleep(1);
                        }
                        Dispatcher.InvokeAsync(() =>
                        {
                            // The right arrow reappears unless the moved box's 1-based position
                            // among the CheckBoxes equals the panel's child count minus 9; the
                            // left arrow always reappears.
                            if (checkBox_Index != WrapPanel_EnableData_Level1.Children.Count - 9)
                                Button_MainMenu_Right.Visibility = Visibility.Visible;
                            Button_MainMenu_Left.Visibility = Visibility.Visible;
                        });
                    });

                    break;
                }
            }
        }

        /// <summary>
        /// Scrolls back: searching from the end, it finds the last checkbox with a negative left
        /// margin L and animates it. The cosine steps now sum to L + 1000, and the margin is set to
        /// i - 500, so the box starts at -500 and ends at L + 500. For L = -500 it moves from -500
        /// to 0.
        /// </summary>
        private void Button_MainMenu_Left_Click(object sender, RoutedEventArgs e)
        {
            Button_MainMenu_Left.Visibility = Visibility.Collapsed;
            int checkBox_Index = WrapPanel_EnableData_Level1.Children.Count - 1;

            while (checkBox_Index >= 0)
            {
                // The index counts all panel children but is applied to the CheckBox-only
                // sequence, so positions line up only while every child is a CheckBox.
                var checkBox = WrapPanel_EnableData_Level1.Children.OfType<CheckBox>().ElementAt(checkBox_Index);
                if (checkBox.Margin.Left < 0)
                {
                    double Temp_checkBox_Margin_Left = checkBox.Margin.Left;

                    //Start Animation
                    Task.Run(() =>
                    {
                        int step = 200;
                        double i = 0;
                        for (int m = 0; m < step; m++)
                        {
                            i = i + ((1 - Math.Cos(Math.PI * (m / ((double)(step / 2))))) * (Temp_checkBox_Margin_Left + 500 + 500) / (step));
                            Dispatcher.InvokeAsync(() =>
                            {
                                checkBox.Margin = new Thickness(i - 500, 40, 0, 0);
                            });
                            System.Threading.Thread.Sleep(1);
                        }
                        Dispatcher.InvokeAsync(() =>
                        {
                            // The left arrow stays hidden once the box moved back is the first
                            // one, at index 0.
                            if (checkBox_Index != 0)
                                Button_MainMenu_Left.Visibility = Visibility.Visible;
                            Button_MainMenu_Right.Visibility = Visibility.Visible;
                        });
                    });

                    break;
                }
                checkBox_Index--;
            }

        }
        
        /// <summary>
        /// 將註冊碼下傳(字串)
        /// </summary>
        private void SetRegString(string KeyPath, string KeyName, object KeyValue)
        {
            SetRegValue(KeyPath, KeyName, KeyValue, RegistryValueKind.String);
        }

        /// <summary>
        /// 將註冊碼下傳(數字)
        /// </summary>
        private void SetRegInt(string KeyPath, string KeyName, object KeyValue)
        {
            SetRegValue(KeyPath, KeyName, KeyValue, RegistryValueKind.DWord);
        }

        /// <summary>
        /// 取得註冊碼內容(字串)
        /// </summary>
        private string GetRegString(string KeyPath, string KeyName)
        {
            // The reply is decoded as text by GetRegValue, using the same version-dependent
            // encoding as the request.
            object value;
            GetRegValue(KeyPath, KeyName, out value, RegistryValueKind.String);

            return (string)value;
        }

        /// <summary>
        /// 取得註冊碼內容(數字)
        /// </summary>
        private int GetRegInt(string KeyPath, string KeyName)
        {
            // A reply shorter than four bytes, as for a missing value, reads as 0; the load code's
            // fallbacks for missing values all depend on that 0.
            object value;
            GetRegValue(KeyPath, KeyName, out value, RegistryValueKind.DWord);
            return (int)value;
        }

        /// <summary>
        /// 設定註冊碼
        /// </summary>
        /// <param name="KeyPath"></param>
        /// <param name="KeyName"></param>
        /// <param name="KeyValue"></param>
        /// <param name="Kind"></param>
        private void SetRegValue(string KeyPath, string KeyName, object KeyValue, RegistryValueKind Kind)
        {
            // Sends one write request to the component with ID DataCenter.ComponentID. The Version
            // value under the Gaming Gear component key must parse as a version, or the
            // constructor throws before anything is sent.
            Version currentVersion = new Version(CS_CommonAPI.C_Registry.GetKeyValue(@"\Component\Gaming Gear", "Version"));

            // The request text is KeyPath;KeyName;Kind;Value. Kind is the RegistryValueKind number
            // (1 for String, 4 for DWord), and Value is formatted by string concatenation. For
            // example, SetRegInt(KC013_Path, "Apply", 1) sends the key path followed by
            // ;Apply;4;1.
            string cmd = KeyPath + ";" + KeyName + ";" + ((int)Kind).ToString() + ";" + KeyValue;
            byte[] CMD_cmd;
            if (currentVersion <= Version.Parse("2.0.0.24"))
                CMD_cmd = Encoding.Unicode.GetBytes(cmd);
            else
                CMD_cmd = Encoding.UTF8.GetBytes(cmd);

            // The buffer is a shared static in DataCenter, resized to three header bytes plus the
            // text. Array.Resize keeps bytes 0 and 1 as they were; byte 2 gets the command, and
            // the text starts at byte 3, overwriting whatever an earlier request left.
            Array.Resize(ref DataCenter.CMD_KnobController, 3 + CMD_cmd.Length);

            DataCenter.CMD_KnobController[2] = (byte)Command.SetRegValue;
            Array.Copy(CMD_cmd, 0, DataCenter.CMD_KnobController, 3, CMD_cmd.Length);

            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_KnobController);
        }

        /// <summary>
        /// 取得註冊碼
        /// </summary>
        /// <param name="KeyPath"></param>
        /// <param name="KeyName"></param>
        /// <param name="KeyValue"></param>
        /// <param name="Kind"></param>
        /// <returns></returns>
        private void GetRegValue(string KeyPath, string KeyName, out object KeyValue, RegistryValueKind Kind)
        {
            Version currentVersion = new Version(CS_CommonAPI.C_Registry.GetKeyValue(@"\Component\Gaming Gear", "Version"));

            // Same framing as SetRegValue without the value part; a DWORD read of Apply sends the
            // key path followed by ;Apply;4.
            string cmd = KeyPath + ";" + KeyName + ";" + ((int)Kind).ToString();
            byte[] CMD_cmd;
            if (currentVersion <= Version.Parse("2.0.0.24"))
                CMD_cmd = Encoding.Unicode.GetBytes(cmd);
            else
                CMD_cmd = Encoding.UTF8.GetBytes(cmd);
            
            Array.Resize(ref DataCenter.CMD_KnobController, 3 + CMD_cmd.Length);

            DataCenter.CMD_KnobController[2] = (byte)Command.GetRegValue;
            Array.Copy(CMD_cmd, 0, DataCenter.CMD_KnobController, 3, CMD_cmd.Length);

            var data = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_KnobController);

            // For a string, the whole reply is the value, decoded with the version-matched
            // encoding.
            if (Kind == RegistryValueKind.String)
            {
                if (currentVersion <= Version.Parse("2.0.0.24"))
                    KeyValue = Encoding.Unicode.GetString(data, 0, data.Length);
                else
                    KeyValue = Encoding.UTF8.GetString(data, 0, data.Length);
            }
            else if (Kind == RegistryValueKind.DWord)
            {
                // BitConverter reads the first four bytes in machine byte order, which is
                // little-endian on x86 and x64: 01 00 00 00 gives 1. Shorter replies, and any
                // other value kind, give 0.
                if (data.Length >= 4)
                    KeyValue = BitConverter.ToInt32(data, 0);
                else
                    KeyValue = 0;
            }
            else
            {
                KeyValue = 0;
            }
        }

        /// <summary>
        /// 產生一個 RadioButton 放置在 Canvas_AddGame_Main 中
        /// </summary>
        /// <param name="game">一個遊戲的資訊</param>
        private RadioButton NewGameDataRadioButton(GameData_Common game)
        {
            // Builds one picker entry for a game and adds it to WrapPanel_AddGame_AllGames before
            // returning it. Its Tag is a fresh MacroKey with the game's name, launch path and icon
            // path, which button_AddGame_OK_Click copies into the slot.
            RadioButton gameButton = new RadioButton();
            MacroKey MacroKeyTmp = new MacroKey();
            MacroKeyTmp.DisplayName = game.DisplayName;
            MacroKeyTmp.Execution = game.Execution;
            MacroKeyTmp.DisplayIcon = game.DisplayIcon_KnobController;
            gameButton.Content = game.DisplayName;
            gameButton.Tag = MacroKeyTmp;
            gameButton.Width = 543;
            gameButton.Height = 160;
            gameButton.Style = (Style)this.TryFindResource("CheckBox_Style_KC013_RadioButton_AddAppGames");
            
            try
            {
                var tmpImageBrush = new System.Windows.Media.ImageBrush();
                // The icon file becomes the background only when it exists; otherwise a fixed
                // translucent colour with alpha 0x4D out of 255 is used. Any image-load error is
                // swallowed, and the button is still added with its default background.
                if (File.Exists(game.DisplayIcon_KnobController))
                {
                    System.Windows.Controls.Image myImage = new System.Windows.Controls.Image();
                    // The icon path may be absolute or relative; either form is accepted as the
                    // image URI.
                    myImage.Source = new BitmapImage(new Uri(game.DisplayIcon_KnobController, UriKind.RelativeOrAbsolute));
                    tmpImageBrush.ImageSource = myImage.Source;
                    gameButton.Background = tmpImageBrush;
                }
                else
                {
                    gameButton.Background = new SolidColorBrush(Color.FromArgb(0x4d, 0x48, 0x5a, 0x87));
                }
            }
            catch
            { }
            WrapPanel_AddGame_AllGames.Children.Add(gameButton);
            return gameButton;
        }

        /// <summary>
        /// Rebuilds the picker from the three game-list values under KC013_Path. The panel is
        /// cleared, a 583 x 190 empty Grid is added first as the leading item, then one radio
        /// button per game in list order. A null result from the serializer becomes an empty list.
        /// Any other exception stops the rebuild where it occurred and leaves a partly filled
        /// panel.
        /// </summary>
        private void GetGameDatasFromRegedit()
        {
            // 去Regedit取得 SteamData、UPlayData、EpicData
            try
            {
                var jSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                string SteamDataStr = GetRegString(KC013_Path, "SteamData");
                string UPlayDataStr = GetRegString(KC013_Path, "UPlayData");
                string EpicDataStr = GetRegString(KC013_Path, "EpicData");
                List_SteamData = jSerializer.Deserialize<List<GameData_Common>>(SteamDataStr) ?? new List<GameData_Common>();
                List_UPlayData = jSerializer.Deserialize<List<GameData_Common>>(UPlayDataStr) ?? new List<GameData_Common>();
                List_EpicData = jSerializer.Deserialize<List<GameData_Common>>(EpicDataStr) ?? new List<GameData_Common>();

                // 產生 Steam、Uplay、Epic 的 RadioButton
                WrapPanel_AddGame_AllGames.Children.Clear();
                Grid PlaceHoDrGrid = new Grid();
                PlaceHoDrGrid.Width = 583;
                PlaceHoDrGrid.Height = 190;
                WrapPanel_AddGame_AllGames.Children.Add(PlaceHoDrGrid);
                foreach (var game in List_SteamData)
                {
                    NewGameDataRadioButton(game);
                }
                foreach (var game in List_UPlayData)
                {
                    NewGameDataRadioButton(game);
                }
                foreach (var game in List_EpicData)
                {
                    NewGameDataRadioButton(game);
                }
            }
            catch
            {
            }
        }

        #region -- Add Games Func. --

        /// <summary>
        /// Game lists last read by GetGameDatasFromRegedit; each call replaces all three.
        /// </summary>
        private List<GameData_Common> List_SteamData = new List<GameData_Common>();
        private List<GameData_Common> List_UPlayData = new List<GameData_Common>();
        private List<GameData_Common> List_EpicData = new List<GameData_Common>();

        /// <summary>
        /// The picker stays open when the file dialog is cancelled.
        /// </summary>
        private void button_AddGame_Other_Click(object sender, RoutedEventArgs e)
        {
            var IsTrigeredFileDialog = GetMacroKeyPath_FromFileDialog(tmpTextBox);
            if (IsTrigeredFileDialog)
                Canvas_AddGame_Main.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Applies the checked picker entry to the stored slot. Its text and MacroKey Tag are
        /// copied, and the add and go-to buttons are set as after a file choice. With no entry
        /// checked the slot is unchanged. The picker closes in every case except when tmpTextBox is
        /// null.
        /// </summary>
        private void button_AddGame_OK_Click(object sender, RoutedEventArgs e)
        {
            if (tmpTextBox == null)
                return;

            foreach (var child in WrapPanel_AddGame_AllGames.Children)
            {
                if (child.GetType() == typeof(RadioButton))
                {
                    if (((RadioButton)child).IsChecked == true)
                    {
                        tmpTextBox.Content = ((RadioButton)child).Content.ToString();
                        tmpTextBox.Tag = ((RadioButton)child).Tag;
                        // item is a copy with an empty icon; only its Execution is used in the
                        // checks below.
                        MacroKey item = new MacroKey();
                        item.DisplayName = ((MacroKey)tmpTextBox.Tag).DisplayName;
                        item.Execution = ((MacroKey)tmpTextBox.Tag).Execution;
                        item.DisplayIcon = "";
                        bool IsGamingModeSupport = (GetRegString(PELRAVEL_Project_Path + @"\Component\Gaming Mode", "Version") != "");
                        if (IsGamingModeSupport)//检查Gaming Mode是否安装
                        {
                            if (Path.GetExtension(item.Execution).ToLowerInvariant()==".exe")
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
                                int TargetID = 0;
                                for (int i = 0; i < DataCenter.PlatformInfo.ModuleInfo.Count; i++)
                                {
                                    if (DataCenter.PlatformInfo.ModuleInfo[i].Component.Contains(@"Gaming Mode"))
                                    {
                                        TargetID = DataCenter.PlatformInfo.ModuleInfo[i].ID;
                                    }
                                }
                                var ResultData = CS_CommonAPI.C_Client.SendData(TargetID, CMD_GetGameAllData);
                                if (ResultData != null && ResultData.Length > 1)
                                {
                                    GameData = CS_CommonAPI.EX_JSON.JSONDeSerializer<Online_GameDataV2>(System.Text.Encoding.UTF8.GetString(ResultData));
                                    if (GameData is Online_GameDataV2)
                                    {
                                        if (GameData.List_GameData != null)
                                        {
                                            for (int GameDataIndex = 0; GameDataIndex < GameData.List_GameData.Count; GameDataIndex++)
                                            {
                                                if (item.Execution == GameData.List_GameData[GameDataIndex].FullPath)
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
                            if (Path.GetExtension(item.Execution).ToLowerInvariant()==".exe")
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

            Canvas_AddGame_Main.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 設定選擇的狀態
        /// </summary>
        private void SetAddGameRadioButtonIsChecked()
        {
            // Matches entries to the slot by displayed text, not by path, so a game whose name
            // equals the slot's text is preselected; an empty slot matches only an entry with an
            // empty name. Every other radio button is unchecked explicitly.
            foreach (var child in WrapPanel_AddGame_AllGames.Children)
            {
                if (child.GetType() == typeof(RadioButton))
                {
                    if (((RadioButton)child).Content.ToString() == tmpTextBox.Content.ToString())
                        ((RadioButton)child).IsChecked = true;
                    else
                        ((RadioButton)child).IsChecked = false;
                }
            }
        }

        private void button_AddGame_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Canvas_AddGame_Main.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Writes RescanGameData = 1, then polls every 300 ms until the value reads 2. The loop
        /// breaks on the eleventh increment, so the wait lasts at most about 3.3 s plus the round
        /// trips, and the UI thread is blocked throughout. The picker is rebuilt whether or not 2
        /// was seen.
        /// </summary>
        private void button_AddGame_Rescan_Click(object sender, RoutedEventArgs e)
        {
            SetRegInt(KC013_Path, "RescanGameData", 1);
            int delaytime = 0;
            while (GetRegInt(KC013_Path, "RescanGameData") != 2)
            {
                Thread.Sleep(300);
                delaytime++;
                if (delaytime > 10)
                {
                    break;
                }
            }

            GetGameDatasFromRegedit();
        }

        #endregion

        /// <summary>
        /// Hovering hides the dot named _ToolTip_RedPoint in the checkbox template. The template
        /// must hold an Ellipse by that name, because FindName returning null would make this line
        /// throw.
        /// </summary>
        private void checkBox_OSDControl_MouseEnter(object sender, MouseEventArgs e)
        {
            if (((System.Windows.Shapes.Ellipse)checkBox_OSDControl.Template.FindName("_ToolTip_RedPoint", checkBox_OSDControl)).Visibility == Visibility.Visible)
            {
                ((System.Windows.Shapes.Ellipse)checkBox_OSDControl.Template.FindName("_ToolTip_RedPoint", checkBox_OSDControl)).Visibility = Visibility.Collapsed;
            }
        }

        #region -- OSD Control Part --

        #region -- 傳送action file --

        /// <summary>
        /// 傳送Action file給SDK
        /// </summary>
        private void SendActionDatas()
        {
            // Builds an ActionDatas snapshot from the current checkboxes, slot names and
            // ActionData subkey values, stores its JSON under ActionData_Tmp, and sends it to the
            // SDK with the prefix Knob_Data_KC013_.
            var jSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            ActionDatas item = new ActionDatas();
            string ActionDataPath = KnobController_Path + @"\ActionData";
            // Index order 0 to 10 here matches the MainMenu_Clk order below; each value is 1 for
            // checked and 0 otherwise.
            item.MainMenu_Item[0] = (checkBox_MysticLight.IsChecked.Value == true) ? 1 : 0;
            item.MainMenu_Item[1] = (checkBox_Shortcut.IsChecked.Value == true) ? 1 : 0;
            item.MainMenu_Item[2] = (checkBox_HWMonitor.IsChecked.Value == true) ? 1 : 0;
            item.MainMenu_Item[3] = (checkBox_Obnenex.IsChecked.Value == true) ? 1 : 0;
            item.MainMenu_Item[4] = (checkBox_Volume.IsChecked.Value == true) ? 1 : 0;
            item.MainMenu_Item[5] = (checkBox_GameMode.IsChecked.Value == true) ? 1 : 0;
            item.MainMenu_Item[6] = (checkBox_Scenario.IsChecked.Value == true) ? 1 : 0;
            item.MainMenu_Item[7] = (checkBox_MusicSwitch.IsChecked.Value == true) ? 1 : 0;
            item.MainMenu_Item[8] = (checkBox_FreeUpMemory.IsChecked.Value == true) ? 1 : 0;
            item.MainMenu_Item[9] = (checkBox_CountDownTimer.IsChecked.Value == true) ? 1 : 0;
            item.MainMenu_Item[10] = (checkBox_OSDControl.IsChecked.Value == true) ? 1 : 0;
            // Each value is a DWORD read: a missing value comes back as 0, and the loop below
            // clamps negatives to 0, so every entry ends up 0 or more.
            item.MainMenu_Clk[0] = GetRegInt(ActionDataPath, "MainMenu_MysticLight");
            item.MainMenu_Clk[1] = GetRegInt(ActionDataPath, "MainMenu_MacroKey");
            item.MainMenu_Clk[2] = GetRegInt(ActionDataPath, "MainMenu_HWMonitor");
            item.MainMenu_Clk[3] = GetRegInt(ActionDataPath, "MainMenu_Obnenex");
            item.MainMenu_Clk[4] = GetRegInt(ActionDataPath, "MainMenu_Volume");
            item.MainMenu_Clk[5] = GetRegInt(ActionDataPath, "MainMenu_GameMode");
            item.MainMenu_Clk[6] = GetRegInt(ActionDataPath, "MainMenu_Scenario");
            item.MainMenu_Clk[7] = GetRegInt(ActionDataPath, "MainMenu_MusicSwitch");
            item.MainMenu_Clk[8] = GetRegInt(ActionDataPath, "MainMenu_FreeUpMemory");
            item.MainMenu_Clk[9] = GetRegInt(ActionDataPath, "MainMenu_CountDownTimer");
            item.MainMenu_Clk[10] = GetRegInt(ActionDataPath, "MainMenu_OSDControl");
            for (int i = 0; i < item.MainMenu_Clk.Length; i++) if (item.MainMenu_Clk[i] < 0) item.MainMenu_Clk[i] = 0;
            // Slot button text is sent as the shortcut name; a cleared slot sends an empty string.
            item.Shortcut_Name[0] = (string)Button_SelectFile1.Content;
            item.Shortcut_Name[1] = (string)Button_SelectFile2.Content;
            item.Shortcut_Name[2] = (string)Button_SelectFile3.Content;
            item.Shortcut_Name[3] = (string)Button_SelectFile4.Content;
            item.Shortcut_Name[4] = (string)Button_SelectFile5.Content;
            item.HWMonitor_Item[0] = (checkBox_HWMonitor_CPUFrequency.IsChecked.Value == true) ? 1 : 0;
            item.HWMonitor_Item[1] = (checkBox_HWMonitor_CPUTemperature.IsChecked.Value == true) ? 1 : 0;
            item.HWMonitor_Item[2] = (checkBox_HWMonitor_MEMFrequency.IsChecked.Value == true) ? 1 : 0;
            item.HWMonitor_Item[3] = (checkBox_HWMonitor_GPUClock.IsChecked.Value == true) ? 1 : 0;
            item.HWMonitor_Item[4] = (checkBox_HWMonitor_GPUUsage.IsChecked.Value == true) ? 1 : 0;
            item.HWMonitor_Item[5] = (checkBox_HWMonitor_Weather.IsChecked.Value == true) ? 1 : 0;
            item.HWMonitor_Item[6] = (checkBox_HWMonitor_GPUTemperature.IsChecked.Value == true) ? 1 : 0;
            item.HWMonitor_Item[7] = (checkBox_HWMonitor_CPUUsage.IsChecked.Value == true) ? 1 : 0;
            item.HWMonitor_Item[8] = (checkBox_HWMonitor_CPUFan.IsChecked.Value == true) ? 1 : 0;
            item.HWMonitor_Item[9] = (checkBox_HWMonitor_PUMPFan.IsChecked.Value == true) ? 1 : 0;
            item.HWMonitor_Item[10] = (checkBox_HWMonitor_GPUFan.IsChecked.Value == true) ? 1 : 0;
            item.GameMode_Clk[0] = GetRegInt(ActionDataPath, "GameMode_On");
            item.GameMode_Clk[1] = GetRegInt(ActionDataPath, "GameMode_Off");
            for (int i = 0; i < item.GameMode_Clk.Length; i++) if (item.GameMode_Clk[i] < 0) item.GameMode_Clk[i] = 0;
            item.Scenario_Clk[0] = GetRegInt(ActionDataPath, "Scenario_None");
            item.Scenario_Clk[1] = GetRegInt(ActionDataPath, "Scenario_Extreme");
            item.Scenario_Clk[2] = GetRegInt(ActionDataPath, "Scenario_Balanced");
            item.Scenario_Clk[3] = GetRegInt(ActionDataPath, "Scenario_Silent");
            item.Scenario_Clk[4] = GetRegInt(ActionDataPath, "Scenario_CreatorMode");
            item.Scenario_Clk[5] = GetRegInt(ActionDataPath, "Scenario_Customize");
            for (int i = 0; i < item.Scenario_Clk.Length; i++) if (item.Scenario_Clk[i] < 0) item.Scenario_Clk[i] = 0;
            // Later lines win, so Default beats User and User beats Disable when several are
            // checked; with none checked, the field keeps its initial value Default.
            if (CheckBox_Animation_Disable.IsChecked == true) item.Ani_Setting = "Disable";
            if (CheckBox_Animation_User.IsChecked == true) item.Ani_Setting = "User";
            if (CheckBox_Animation_Default.IsChecked == true) item.Ani_Setting = "Default";

            string info = jSerializer.Serialize(item);
            SetRegString(KC013_Path, "ActionData_Tmp", info);
            DataCenter._MainWindow.SendActionToSDK("Knob_Data_KC013_" + info);
        }

        #endregion

        //產生事件監視器
        public void StartWatcher(Delegate_EventWatcher In_CallbackFun)
        {
            // The method's ToString text, such as Void OSDControl_EventArrived(System.Object,
            // System.Management.EventArrivedEventArgs), decides which watcher this is, and only
            // text containing OSDControl creates one. Any existing watcher is stopped first, so at
            // most one runs.
            string MethodName = Convert.ToString(In_CallbackFun.Method);
            StopWatcher(MethodName);
            if (MethodName.IndexOf("OSDControl") > -1)
            {
                // WQL string literals need each backslash doubled, so a key path like
                // SOFTWARE\PELRAVEL becomes SOFTWARE\\PELRAVEL in the query. The event fires only
                // when the Monitor_Device value under the HKEY_LOCAL_MACHINE key changes.
                RegEvent_OSDControl_Watcher = new ManagementEventWatcher(new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = '" + KC013_Path.Replace("\\", "\\\\") + "' AND ValueName = 'Monitor_Device'"));
                // WMI raises EventArrived on a background thread, which is why
                // OSDControl_EventArrived marshals its work to the dispatcher.
                RegEvent_OSDControl_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                RegEvent_OSDControl_Watcher.Start();
            }
        }
        /// <param name="MethodName">方法名稱</param>
        public void StopWatcher(string MethodName)
        {
            // Matches by substring, so both the plain word OSDControl and the full method text
            // stop the same watcher; with no watcher running this does nothing.
            if (MethodName.IndexOf("OSDControl") > -1)
            {
                if (RegEvent_OSDControl_Watcher != null)
                {
                    RegEvent_OSDControl_Watcher.Stop();
                    RegEvent_OSDControl_Watcher.Dispose();
                    RegEvent_OSDControl_Watcher = null;
                }
            }
        }
        /// <summary>
        /// Invoke blocks the WMI thread until the UI work and its registry round trips finish.
        /// Support is tested again on every change. When supported, the saved OSD state is restored
        /// and the item shown; if the key lookup or the parse fails, the exception is swallowed
        /// before Visibility is set, so the item keeps its previous visibility. When unsupported,
        /// the item is unchecked and hidden. The five-item limit is not applied here.
        /// </summary>
        private void OSDControl_EventArrived(object sender, EventArrivedEventArgs e)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                //檢查OSD開關有沒有支援
                if (!string.IsNullOrEmpty(GetRegString(KC013_Path, "Monitor_Device")) && GetRegString(KC013_Path, "isSupportOSDControl") == "True")
                {
                    var jSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                    string enableDataJson = GetRegString(KC013_Path, "EnableData");
                    try
                    {
                        Dictionary<string, bool> dt_EnableData = jSerializer.Deserialize<Dictionary<string, bool>>(enableDataJson);
                        checkBox_OSDControl.IsChecked = dt_EnableData[GetIndexString((string)checkBox_OSDControl.Tag)];
                        checkBox_OSDControl.Visibility = Visibility.Visible;
                    }
                    catch
                    { }
                }
                else
                {
                    checkBox_OSDControl.IsChecked = false;
                    checkBox_OSDControl.Visibility = Visibility.Collapsed;
                }
            }));
        }

        #endregion

        #region -- 取得 Model Name 、讀取 MKT --

        /// <summary>
        /// MKT 字串(SMBIOS Type 1)
        /// </summary>
        private string MKT_T1 = "";

        /// <summary>
        /// MKT 字串(SMBIOS Type 2)
        /// </summary>
        private string MKT_T2 = "";

        /// <summary>
        /// BIOS內容
        /// </summary>
        private static byte[] RAWBIOSData = null;


        /// <summary>
        /// Walks the raw SMBIOS table one structure at a time. Each structure starts with a type
        /// byte and a formatted-area length byte and is followed by a string set ending in two zero
        /// bytes. Type 1 and type 2 strings are extracted with GetMKT. The first type 3 structure
        /// ends the walk with break, after possibly setting PlatformType, so structures after it
        /// are never read.
        /// </summary>
        private void GetModelName()
        {
            #region -- 讀取 BIOS 的內容 --

            // 讀取 BIOS 資訊，由 Type 1、Type 2 取得 MKT 字串
            try
            {
                // If the query fails, RAWBIOSData keeps its previous value, null on first use, and
                // then parsing is skipped.
                RAWBIOSData = CS_CommonAPI.EX_WMI.QueryBIOSData();
            }
            catch { }
            

            if (RAWBIOSData != null)
            {
                // The bound is one less than the length, so reading the byte after
                // NextStructOffset (the length byte or the second terminator byte) stays inside
                // the array.
                int BIOSBufferLen = RAWBIOSData.Length - 1;
                int StructOffset = 0;
                int Length = 0;
                int StructNo = 0;
                int NextStructOffset = 0;
                while (NextStructOffset < BIOSBufferLen)
                {
                    StructOffset = NextStructOffset;
                    StructNo = RAWBIOSData[NextStructOffset];
                    Length = RAWBIOSData[NextStructOffset + 1];
                    NextStructOffset = NextStructOffset + Length;
                    if (StructNo == 3) /*SMBIOS Type 3 Structure (System Enclosure or Chassis)*/
                    {
                        // Offset 5 of a type 3 structure holds the chassis type; only the values
                        // 10 and 31 set PlatformType to Source_Only, and any other value leaves it
                        // unchanged.
                        int ChassisType = RAWBIOSData[StructOffset + 5];
                        switch (ChassisType)
                        {
                            case 10:
                            case 31:
                                //BE-->Source Code Version
                                DataCenter.PlatformInfo.PlatformType = CS_CommonAPI.Enum_Platform.Source_Only;
                                break;
                            default:
                                break;
                        }
                        break;
                    }
                    while (NextStructOffset < BIOSBufferLen)//Jump Structure Table
                    {
                        // Scans byte by byte for the 00 00 pair that closes the string set and
                        // moves just past it; if the end of the data comes first, the outer loop
                        // ends.
                        if ((RAWBIOSData[NextStructOffset] == 0x00) && (RAWBIOSData[NextStructOffset + 1] == 0x00))
                        {
                            NextStructOffset += 2;
                            break;
                        }
                        NextStructOffset++;
                    }
                    switch (StructNo)
                    {
                        case (1)://Type 1 , SMBIOS_TYPE_SYSTEM_INFORMATION
                            {
                                // The byte at offset 4 is a string number. The string set starts
                                // right after the formatted area, at StructOffset + Length, and
                                // GetMKT searches up to NextStructOffset - 1, the second zero of
                                // the terminator.
                                int ModelID = RAWBIOSData[StructOffset + 4];
                                MKT_T1 = GetMKT(Convert.ToInt32(ModelID), StructOffset + Length, NextStructOffset - 1);
                            }
                            break;

                        case (2)://Type 2 , SMBIOS_TYPE_BASEBOARD_INFORMATION
                            {
                                int ModelID = RAWBIOSData[StructOffset + 4];
                                MKT_T2 = GetMKT(Convert.ToInt32(ModelID), StructOffset + Length, NextStructOffset - 1);
                            }
                            break;
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Returns, decoded as ASCII, the string whose position among the zero-terminated strings
        /// in the range from iStart up to but not including iEnd equals iIndex, counting from 0.
        /// For bytes A B 00 C D 00 00 with iEnd on the last zero, index 0 gives AB, 1 gives CD and
        /// 2 gives an empty string. No match, or no BIOS data, returns an empty string.
        /// </summary>
        private static string GetMKT(int iIndex, int iStart, int iEnd)
        {
            if (RAWBIOSData != null)
            {
                int nCount = 0;
                int nStrStart = 0;
                for (int i = iStart; i < iEnd; i++)
                {
                    if (RAWBIOSData[i] == 0x00)
                    {
                        if (iIndex == nCount)
                        {
                            return Encoding.ASCII.GetString(RAWBIOSData, nStrStart, i - nStrStart);
                        }
                        nStrStart = i + 1;
                        nCount++;
                    }
                }
            }
            return "";
        }

        #endregion

        #endregion
    }
}
