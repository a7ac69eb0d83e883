/*
 * Hosts the WPF control that manages display profiles for an external second-screen program. It
 * sends most requests to a separate component through C_Client.SendData, as a one-byte opcode
 * followed by an optional UTF-8 payload. On load, InitProfile runs on a worker thread: it queries
 * installed titles, current status, attached USB devices and the saved settings XML, then rebuilds
 * the profile cards on the dispatcher. The card buttons, popups, countdown timer, global keyboard
 * hook and system display-change events share state: isOpen, active_pIndex, SelectIndex,
 * ScreenMode, IsFirst and the static Duet_Profile list. Card positions and profile ids stay equal
 * because AddProfile renumbers ids 0..n-1 on every rebuild.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml;
using System.Xml.Serialization;
using UC_Dynamic.Class;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for UC_MainEntry.xaml
    /// </summary>
    public partial class UC_MainEntry : UserControl
    {
        /// <summary>
        /// Single-digit codes. The string literals prefixed to Duet_SendMessage_Mode payloads
        /// further down ("1", "2", "3", "4"+id, "5"+name, "61") use the same digits, but they are
        /// written as literals, so changing a constant here does not change what those calls send.
        /// </summary>
        private const string ACTIVATE_ON = "1";
        private const string ACTIVATE_OFF = "2";
        private const string HOTKEY = "3";
        private const string SELECT_PROFILE = "4";
        private const string CREATE_PROFILE = "5";
        private const string SUPPORT_SENT = "6";
        /// <summary>
        /// Screen-mode codes "0" to "3". SetScreenMode is only called with the literal "2", which
        /// has the same value as EXTEND.
        /// </summary>
        private const string ONLY_DISPLAY1 = "0";
        private const string MIRROR = "1";
        private const string EXTEND = "2";
        private const string ONLY_DISPLAY2 = "3";

        /// <summary>
        /// One-byte opcodes that go in byte 0 of each request to the component. SendData(string,
        /// opcode) resizes its own parameter, and Array.Resize puts a new array in that parameter
        /// only, so these static arrays stay one byte long across calls.
        /// </summary>
        private static byte[] Duet_Read_Xml = { 1 };
        private static byte[] Duet_Read_ini = { 2 };
        private static byte[] Duet_Save_Xml = { 3 };
        private static byte[] Duet_Set_Hotkey = { 4 };
        private static byte[] Duet_SendMessage_Mode = { 5 };
        private static byte[] Duet_display = { 6 };
        private static byte[] Duet_check_exe = { 7 };
        private static byte[] Duet_Read_IpadList = { 8 };
        private static byte[] Set_PlatformInfo = { 9 };
        private static byte[] Duet_Taskkill = { 10 };
        private static byte[] Duet_ReadFile = { 11 };
        private static byte[] Duet_Check_GameInstall = { 12 };
        private static byte[] Duet_SaveFile = { 13 };
        private static byte[] Duet_SetScreenMode = { 14 };
        private static byte[] Duet_SetPrimaryMonitor = { 15 };
        private static byte[] Duet_SetPath = { 16 };
        private static byte[] Duet_Check_Support = { 17 };
        private static byte[] Duet_UserName = { 18 };
        private static byte[] Duet_InitReg = { 19 };
        private static byte[] Duet_MoreInfo = { 20 };
        private static byte[] Duet_Test = { 0x99 };

        /// <summary>
        /// Absolute path of the executable under the 64-bit Program Files folder. CheckExe tests
        /// whether it exists, and it is sent as the payload of Duet_check_exe.
        /// </summary>
        private string path_exe = Environment.ExpandEnvironmentVariables("%ProgramW6432%") + "\\Kairos\\Duet Display\\duet.exe";
        /// <summary>
        /// Profile ids that the active and selected cards will have once a deletion is done.
        /// Btn_DeleteProfile computes them and T_UIupdate reads them after the rebuild.
        /// </summary>
        private string PreSelectId = "";
        private string PreActiveId = "";
        /// <summary>
        /// SelectIndex is the highlighted card and active_pIndex is the card currently applied.
        /// Both are decimal strings indexing Duet_Profile, with "" meaning none; most reads are
        /// guarded by CheckProfileIndex.
        /// </summary>
        private string SelectIndex = "";
        private string active_pIndex = "";
        /// <summary>
        /// Hotkey letter used together with Ctrl. It starts as "d" and is replaced by the
        /// &lt;key&gt; value from the settings XML or by the text entered in the hotkey popup.
        /// </summary>
        private string MKey = "d";
        /// <summary>
        /// Last device id matched by a USB creation or deletion event. USBEventWatcher uses them
        /// with bUsbCreateSame and bUsbDeleteSame to limit repeated text updates for the same
        /// device.
        /// </summary>
        private string UsbCreateIdTemp = "";
        private string UsbDeleteIdTemp = "";
        /// <summary>
        /// Tells Btn_apply_click which popup is open: 1 for the hotkey editor, 2 for a new profile
        /// name, 0 for none.
        /// </summary>
        private int popup_mode;
        /// <summary>
        /// True while a profile is applied. Activation paths set it. It is cleared when the screen
        /// count drops to one, when the hotkey is changed, or when the applied card is toggled off.
        /// </summary>
        private bool isOpen;
        private bool IsSame_open;
        private bool IsSame_close;
        private bool IsIpad;
        /// <summary>
        /// True while setup is pending, that is while the settings XML or the executable does not
        /// exist. While set, the profile UI stays disabled; Watcher_Created clears it and rebuilds
        /// profiles once the file appears.
        /// </summary>
        private bool IsFirst;
        private bool NBsupport;
        private bool MBsupport;
        /// <summary>
        /// Set by SetPrimaryMonitor so the next display-settings event, raised by that
        /// primary-monitor change, is consumed once without rechecking the screens.
        /// </summary>
        private bool IsSwitch;
        private bool bUsbCreateSame;
        private bool bUsbDeleteSame;
        /// <summary>
        /// Flips on each SetPrimaryMonitor call, so it is true after an odd number of
        /// primary-monitor switches. Btn_Active_click switches the primary monitor back when it
        /// deactivates a profile while this is true.
        /// </summary>
        public bool IsChanged;
        /// <summary>
        /// True during startup initialisation. User actions clear it, so CheckStatus shows the
        /// no-extra-screen popup only for checks the user triggered.
        /// </summary>
        private bool IsInit = true;
        /// <summary>
        /// Monitor count read from the per-user registry key. Values above 1 enable profiles and
        /// the hotkey.
        /// </summary>
        private int MonitorCount = 1;
        /// <summary>
        /// Seconds left in the preview popup. Btn_PreviewProfile sets it to 5 and Execute lowers it
        /// by one per tick.
        /// </summary>
        private int timeindex;
        /// <summary>
        /// 1 when an extra screen is present and 0 otherwise. CheckStatus and the display-change
        /// handler set it.
        /// </summary>
        private int ScreenMode;
        internal List<string> List_AppleDeviceID = new List<string>();
        internal List<Duet_InstallGame> List_InstallGames = new List<Duet_InstallGame>();
        /// <summary>
        /// UTF-8 payload that SetDuetNewRecord places after the first 8 bytes of
        /// DataCenter.CMD_ActionData.
        /// </summary>
        private byte[] Bytes_SendDuetAction = Encoding.UTF8.GetBytes("Duet Display_On");
        private Online_DuetData DuetData = new Online_DuetData();
        /// <summary>
        /// Raw replies from the component: ProfileXml holds the user settings XML, ProfileXml2 the
        /// default profile XML and ByteBuffer the device-list text.
        /// </summary>
        private static byte[] ProfileXml = null;
        private static byte[] ProfileXml2 = null;
        private static byte[] ByteBuffer = null;
        /// <summary>
        /// Cards in display order; position i holds the card whose ProfildId is i, because
        /// AddProfile assigns ids in the order it adds cards. It is static, so every instance of
        /// this control shares it.
        /// </summary>
        private static List<UC_Duet_Profile> Duet_Profile = new List<UC_Duet_Profile>();
        /// <summary>
        /// One-shot 1000 ms timer that drives the preview countdown; Execute restarts it for each
        /// step.
        /// </summary>
        System.Timers.Timer t = new System.Timers.Timer(1000);
        public KeyboardHook keyboardHook;
        /// <summary>
        /// Scratch result of Hook_KeyDown, true only when every HotKey press flag is set.
        /// </summary>
        private bool mkey = false;
        private FileSystemWatcher watcher;
        /// <summary>
        /// Allowed market names for this component, copied from its package definition by
        /// SendSupport.
        /// </summary>
        private List<string> AllList = new List<string>();

        /// <summary>
        /// Sends the user name, the registry init request and the platform info first, then sets up
        /// the file watcher, the timer and the default Ctrl+MKey hotkey. SendSupport must run
        /// before the check below because it is what sets NBsupport or MBsupport. Without either
        /// flag no display-change handler or keyboard hook is installed, so the hotkey never fires.
        /// </summary>
        public UC_MainEntry()
        {
            InitializeComponent();
            SetTextBlock_MonitorInfo();
            DataCenter.UserName = Environment.UserName;
            SendData(DataCenter.UserName, Duet_UserName);
            SendData(Duet_InitReg);
            SendData(DataCenter.PlatformInfo.UI_Platform.ToString(), Set_PlatformInfo);

            // Watches all of local app data recursively. Watcher_Created filters the created names
            // itself.
            this.watcher = new FileSystemWatcher(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
            this.watcher.EnableRaisingEvents = true;
            this.watcher.IncludeSubdirectories = true;
            this.watcher.Created += new FileSystemEventHandler(this.Watcher_Created);
            this.t.Elapsed += new ElapsedEventHandler(this.Execute);
            // With AutoReset false each Elapsed is a single tick, and Execute calls Start again
            // for the next one. Enabling and then stopping leaves the handler attached but the
            // timer idle until Btn_PreviewProfile starts it.
            this.t.AutoReset = false;
            this.t.Enabled = true;    //激活事件
            t.Stop();

            // Two-slot hotkey: slot 0 holds the upper-cased letter and slot 1 the modifier name.
            // Hook_KeyDown fires only when both Press flags are true. Example: MKey "d" gives
            // HotKey[0] "D".
            HotkeyCenter.RecStartKeys.HotKey = new string[2];
            HotkeyCenter.RecStartKeys.Press = new bool[2];
            HotkeyCenter.RecStartKeys.HotKey[0] = MKey.ToUpper();
            HotkeyCenter.RecStartKeys.HotKey[1] = "Ctrl";
            HotkeyCenter.RecStartKeys.Press[0] = false;
            HotkeyCenter.RecStartKeys.Press[1] = false;
            SendSupport();
            if (MBsupport || NBsupport)
            {
                SystemEvents.DisplaySettingsChanged += new EventHandler(this.SystemEvents_DuetDisplaySettingsChanged);
                keyboardHook = new KeyboardHook();
                keyboardHook.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Hook_KeyDown);
                keyboardHook.Start();
                // Keeps the hook running only if the program's Version registry value exists;
                // otherwise it is stopped again.
                Duet_EventWatcher();
            }
        }

        #region TextBlock_MonitorInfo
        /// <summary>
        /// Rebuilds the description text with an 80x80 inline button between the second and third
        /// resource strings. The inlines are cleared first, so repeated calls do not duplicate
        /// content. TryFindResource returns null for an unknown key, and null concatenates as empty
        /// text.
        /// </summary>
        internal void SetTextBlock_MonitorInfo()
        {
            Button button = new Button()
            {
                Height = 80,
                Width = 80,
                FocusVisualStyle = null,
                Style = (Style)TryFindResource("Style_Duet_Button_monitor_info_new"),
            };
            button.SetValue(AutomationProperties.NameProperty, "Add Profile");
            button.TabIndex = 11;
            InlineUIContainer inlineUI = new InlineUIContainer(button);

            txt_monitor_info.Inlines.Clear();
            txt_monitor_info.Inlines.Add(TryFindResource("T_Duet_Description") + "\n");
            txt_monitor_info.Inlines.Add(TryFindResource("T_Duet_Description2") + " ");
            txt_monitor_info.Inlines.Add(inlineUI);
            txt_monitor_info.Inlines.Add(" " + TryFindResource("T_Duet_Description3"));
        }
        #endregion

        #region EventWatcher
        /// <summary>
        /// Reads the Version value under the program's WOW6432Node key. A blank value stops the
        /// keyboard hook; any other value stops and restarts it. Registry errors are logged and
        /// leave the hook as it was.
        /// </summary>
        internal void Duet_EventWatcher()
        {
            try
            {
                string temp_Duet_path = CS_CommonAPI.C_Registry.GetKeyValue(@"SOFTWARE\WOW6432Node\Kairos\Duet Display", "Version");
                if (string.IsNullOrWhiteSpace(temp_Duet_path))
                {
                    keyboardHook.Stop();
                }
                else
                {
                    keyboardHook.Stop();
                    keyboardHook.Start();
                }
            }
            catch (Exception e)
            {
                C_Log.Print("Duet_REG: " + e.Message);
            }
        }

        /// <summary>
        /// Runs on a FileSystemWatcher thread for every file created under local app data. It acts
        /// only when the created name contains the program's folder name and the settings XML
        /// exists, and it marshals to the dispatcher because it touches controls. IsFirst works as
        /// a one-time latch: the first such event after setup clears it and reloads profiles on a
        /// worker thread; later events do nothing.
        /// </summary>
        private void Watcher_Created(object sender, FileSystemEventArgs e)
        {
            if (e.Name.Contains("Kairos"))
            {
                string temp_Path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Kairos\Duet Display"; ;
                string Path_display_setting = temp_Path + @"\display_settings.xml";
                if (File.Exists(Path_display_setting))
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (IsFirst)
                        {
                            C_Log.Print("Created: display_settings.xml 建立完成");
                            IsFirst = false;
                            Thread.Sleep(10);
                            Thread T_UpdateProfile = new Thread(AddProfile);
                            T_UpdateProfile.Start();


                            //iPad
                            CheckIpad();
                            //nb
                            if (ScreenMode == 1)
                            {
                                // Profiles are enabled here only if an extra screen was already
                                // detected. Otherwise the display-change handler or CheckStatus
                                // enables them later.
                                grid_duet_profile.IsEnabled = true;
                                new_btn.IsEnabled = true;
                            }
                        }
                    }));
                }
            }
        }
        #endregion

        #region SystemEvent

        /// <summary>
        /// Handles Windows display-setting changes. When IsSwitch is set, the event came from this
        /// control's own primary-monitor switch, so it is consumed and the flag reset. Otherwise
        /// the UI follows the registry monitor count read after CheckDisplay. More than one screen
        /// enables profiles and syncs the active toggle with isOpen. One screen disables them and,
        /// if a profile was applied, restarts the program and clears isOpen.
        /// </summary>
        private void SystemEvents_DuetDisplaySettingsChanged(object sender, EventArgs e)
        {
            if (IsSwitch == false)
            {
                CheckDisplay();

                //判斷l是否有額外螢幕連接
                t.Stop();
                // The preview countdown is stopped just above so it cannot revert against a
                // changed layout. The count comes from the per-user registry key after
                // Duet_display has been sent.
                MonitorCount = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Duet\" + DataCenter.UserName, "MonitorCount");
                if (MonitorCount > 1)
                {
                    ScreenMode = 1;
                    // While setup is pending, profiles stay disabled even when two screens are
                    // present.
                    if (IsFirst)
                    {
                        grid_duet_profile.IsEnabled = false;
                        new_btn.IsEnabled = false;
                    }
                    else
                    {
                        new_btn.IsEnabled = true;
                        grid_duet_profile.IsEnabled = true;

                        if (isOpen)
                        {
                            if (CheckProfileIndex(active_pIndex))
                            {
                                Duet_Profile[int.Parse(active_pIndex)].active_btn.IsChecked = true;
                            }
                        }
                        else
                        {
                            if (CheckProfileIndex(active_pIndex))
                            {
                                Duet_Profile[int.Parse(active_pIndex)].active_btn.IsChecked = false;
                            }
                        }
                    }
                }
                else
                {
                    // Back to one screen with a profile applied: the program is killed, then after
                    // 300 ms the executable path is sent with Duet_check_exe.
                    if (isOpen)
                    {
                        SendData(Duet_Taskkill);
                        Thread.Sleep(300);
                        SendData(path_exe, Duet_check_exe);
                    }
                    ScreenMode = 0;
                    isOpen = false;
                    new_btn.IsEnabled = false;
                    grid_duet_profile.IsEnabled = false;
                    if (CheckProfileIndex(active_pIndex))
                    {
                        // Resets the formerly active card to the default radio style and unchecks
                        // both the active and the selected card.
                        Duet_Profile[int.Parse(active_pIndex)].radiobtn.Style = (Style)FindResource("Style_Duet_RadioButton");
                        Duet_Profile[int.Parse(active_pIndex)].radiobtn.IsChecked = false;
                    }
                    if (CheckProfileIndex(SelectIndex))
                    {
                        Duet_Profile[int.Parse(SelectIndex)].radiobtn.IsChecked = false;
                    }
                }
            }
            else
            {
                // Consumes exactly one event per SetPrimaryMonitor call.
                IsSwitch = false;
            }
            Console.WriteLine("display: " + e.GetType());
        }
        #endregion

        #region DuetInitial

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DuetInitial();
        }

        /// <summary>
        /// Sets up logging under common app data, marks startup with IsInit and runs InitProfile on
        /// a worker thread, so the component round-trips and the WMI query do not block the
        /// dispatcher.
        /// </summary>
        internal void DuetInitial()
        {
            C_Log.Init(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                            "\\\\PELRAVEL\\\\PELRAVEL Center\\\\Duet",
                            "Duet");
            IsInit = true;
            Thread T_UpdateProfile = new Thread(InitProfile);
            T_UpdateProfile.Start();
        }

        /// <summary>
        /// The call order matters. CheckInstall fills List_InstallGames and CheckStatus sets
        /// IsFirst before AddProfile reads both. AddProfile queues card creation at normal
        /// dispatcher priority, and LoadDuetini queues at the lower Background priority, so the
        /// cards exist when LoadDuetini restores the selection. AddProfile sets MKey synchronously,
        /// so the hotkey slots below already use the key from the settings XML.
        /// </summary>
        private void InitProfile()
        {
            DisplayUpdateStatus(true, "", true);
            CheckInstall();
            CheckStatus();
            CheckIpad();
            AddProfile();
            LoadDuetini();
            CheckDuetVersion();
            HotkeyCenter.RecStartKeys.HotKey[0] = MKey.ToUpper();
            HotkeyCenter.RecStartKeys.HotKey[1] = "Ctrl";
            DisplayUpdateStatus(false, "", true);
        }

        /// <summary>
        /// Removes the dots from ModuleVersion and compares the resulting integer with 1950.
        /// "1.2.3" becomes 123 and hides the button; "19.5.1" becomes 1951 and shows it. A parse
        /// failure is logged and leaves visibility unchanged.
        /// </summary>
        internal void CheckDuetVersion()
        {
            try
            {
                if (Convert.ToInt32(CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Duet", "ModuleVersion").Replace(".", "")) > 1950)
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        more_info_btn.Visibility = Visibility.Visible;
                    }));
                }
                else
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        more_info_btn.Visibility = Visibility.Collapsed;
                    }));
                }
            }
            catch (Exception e)
            {
                C_Log.Print("V: " + e);
            }
        }

        /// <summary>
        /// Asks the component for installed-title JSON and flattens it. Each installed entry adds
        /// one Duet_InstallGame per ProfileIndex element, taking the name at the same position in
        /// ProfileName and the entry's shared icon. Example: ProfileIndex [3, 5] with names [A, B]
        /// adds (A, 3) and (B, 5). An empty reply or a null list leaves List_InstallGames empty, so
        /// AddProfile then builds only user profiles.
        /// </summary>
        internal void CheckInstall()
        {
            try
            {
                List_InstallGames.Clear();
                string temp_dataObj = Encoding.UTF8.GetString(SendData(Duet_Check_GameInstall));
                if (!temp_dataObj.Equals(""))
                {
                    DuetData = CS_CommonAPI.EX_JSON.JSONDeSerializer<Online_DuetData>(temp_dataObj);
                    if (DuetData.List_GameData != null)
                    {
                        for (int i = 0; i < DuetData.List_GameData.Count; i++)
                        {
                            if (DuetData.List_GameData[i].Installed)
                            {
                                // ProfileName needs at least as many entries as ProfileIndex.
                                // Otherwise the indexer throws, the catch logs it, and the list
                                // stays partly filled.
                                for (int j = 0; j < DuetData.List_GameData[i].ProfileIndex.Count; j++)
                                {
                                    Duet_InstallGame temp = new Duet_InstallGame();
                                    temp.Name = DuetData.List_GameData[i].ProfileName[j];
                                    temp.Index = DuetData.List_GameData[i].ProfileIndex[j];
                                    temp.Icon = DuetData.List_GameData[i].Icon;
                                    List_InstallGames.Add(temp);
                                }
                            }
                        }
                    }
                    else
                    {
                        C_Log.Print("GameData Null");
                    }
                }
                else
                {
                    C_Log.Print("GameInstall Null");
                }
            }
            catch (Exception ex)
            {
                C_Log.Print("CheckInstall: " + ex.Message);
            }
        }

        /// <summary>
        /// Brings the UI in line with the system and is called from both the worker thread and the
        /// UI thread. If the settings XML does not exist, the program is restarted and IsFirst set.
        /// A reply of "1" to the user-name request clears isOpen. The registry monitor count then
        /// decides ScreenMode and which controls are enabled. These assignments run inside
        /// BeginInvoke, so a UI-thread caller that reads ScreenMode right after this returns still
        /// sees the previous value.
        /// </summary>
        internal void CheckStatus()
        {
            try
            {
                string Path_display_setting = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Kairos\\Duet Display\\display_settings.xml";
                if (!File.Exists(Path_display_setting))
                {
                    SendData(Duet_Taskkill);
                    SendData(path_exe, Duet_check_exe);
                    isOpen = false;
                    IsFirst = true;
                    C_Log.Print("checkstatus: display_settings.xml 建立中");
                }
                else
                {
                    IsFirst = false;
                }

                // Same Duet_UserName request as in the constructor, but here the reply is read. A
                // reply of "1" resets the card stored as SelectId in the registry to the default
                // style.
                string temp_isOpen = Encoding.UTF8.GetString(SendData(DataCenter.UserName, Duet_UserName));
                if (temp_isOpen.Equals("1"))
                {
                    isOpen = false;
                    string index = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Duet\" + DataCenter.UserName, "SelectId");
                    if (CheckProfileIndex(index))
                    {
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            Duet_Profile[int.Parse(index)].radiobtn.Style = (Style)FindResource("Style_Duet_RadioButton");
                        }));
                    }
                }

                //是否有額外螢幕連接

                CheckDisplay();

                // CheckExe sets IsFirst when the executable does not exist, so the branches below
                // see that result.
                CheckExe();
                MonitorCount = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Duet\" + DataCenter.UserName, "MonitorCount");
                if (MonitorCount > 1)
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        grid_pop_window.Visibility = Visibility.Collapsed;
                        _Duet_PopMessage.ShowText("", 0);
                        close_btn.Visibility = Visibility.Collapsed;
                        apply_btn.Visibility = Visibility.Collapsed;

                        ScreenMode = 1;
                        if (IsFirst)
                        {
                            grid_duet_profile.IsEnabled = false;
                            new_btn.IsEnabled = false;
                        }
                        else
                        {
                            new_btn.IsEnabled = true;
                            grid_duet_profile.IsEnabled = true;
                            if (CheckProfileIndex(active_pIndex))
                            {
                                if (isOpen)
                                {
                                    Duet_Profile[int.Parse(active_pIndex)].active_btn.IsChecked = true;
                                }
                                else
                                {
                                    Duet_Profile[int.Parse(active_pIndex)].active_btn.IsChecked = false;
                                }
                            }
                        }
                    }));
                }
                else
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ScreenMode = 0;
                        isOpen = false;
                        new_btn.IsEnabled = false;
                        grid_duet_profile.IsEnabled = false;
                        if (CheckProfileIndex(active_pIndex))
                        {
                            Duet_Profile[int.Parse(active_pIndex)].radiobtn.Style = (Style)FindResource("Style_Duet_RadioButton");
                            Duet_Profile[int.Parse(active_pIndex)].radiobtn.IsChecked = false;
                        }
                        if (CheckProfileIndex(SelectIndex))
                        {
                            Duet_Profile[int.Parse(SelectIndex)].radiobtn.IsChecked = false;
                        }
                        // The no-extra-screen message (template 6) appears only for checks the
                        // user triggered, not during startup.
                        if (!IsInit)
                        {
                            grid_pop_window.Visibility = Visibility.Visible;
                            close_btn.Visibility = Visibility.Visible;
                            _Duet_PopMessage.ShowText("", 6);
                        }
                    }));
                }
            }
            catch (Exception e)
            {
                C_Log.Print("Checkstatus: " + e.Message);
            }
        }

        /// <summary>
        /// If the executable does not exist, IsFirst is set. Otherwise the ini path under roaming
        /// app data is sent with Duet_Read_ini, and the executable path with Duet_check_exe.
        /// </summary>
        internal void CheckExe()
        {
            if (!File.Exists(path_exe))
            {
                C_Log.Print("CheckExe: duet.exe not found");
                IsFirst = true;
            }
            else
            {
                string temp_ini_path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\duet\\duet.ini";
                byte[] buffer1 = SendData(temp_ini_path, Duet_Read_ini);
                string Path_display_exe = Encoding.UTF8.GetString(SendData(path_exe, Duet_check_exe));
            }
        }

        /// <summary>
        /// Sends Duet_display with no payload. Callers then read MonitorCount from the registry.
        /// </summary>
        internal void CheckDisplay()
        {
            SendData(Duet_display);
        }

        /// <summary>
        /// Rebuilds Duet_Profile and the card stack from two XML replies: the user settings and
        /// DuetDefaultProfile.xml under the platform data path. Reads, deserialisation and the MKey
        /// update run on the calling thread; card creation and the save run on the dispatcher.
        /// Nothing is built when IsFirst is set or the user XML is blank, which leaves the list
        /// empty. In both branches ids are renumbered 0..n-1 in card order and written back, so id,
        /// list position and index string stay interchangeable.
        /// </summary>
        internal void AddProfile()
        {
            try
            {
                string Path_display_setting = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Kairos\\Duet Display\\display_settings.xml";
                string path_sample = DataCenter.PlatformInfo.Path_Data + "DuetDefaultProfile.xml";
                ProfileXml = SendData(Path_display_setting, Duet_Read_Xml);
                ProfileXml2 = SendData(path_sample, Duet_Read_Xml);
                XmlSerializer serializer = new XmlSerializer(typeof(Settings));
                Settings settings = new Settings();
                Settings temp = new Settings();
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // The stack clear is only queued, while Duet_Profile is cleared at once. Index
                    // strings therefore match no card until the queued card-building callback has
                    // run.
                    stack_listProfile.Children.Clear();
                }));
                Duet_Profile.Clear();
                ImageSource Image_Icon = null;
                UC_Duet_Profile uc_card = null;
                if (!string.IsNullOrWhiteSpace(Encoding.UTF8.GetString(ProfileXml)) &&
                    !string.IsNullOrWhiteSpace(Encoding.UTF8.GetString(ProfileXml2)) &&
                    IsFirst == false)  //有Reg紀錄&&有XML
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(Encoding.UTF8.GetString(ProfileXml));
                    XmlNodeReader nodereader = new XmlNodeReader(doc.DocumentElement);
                    settings = (Settings)serializer.Deserialize(nodereader);

                    // Only the hotkey is copied over from the settings; temp collects the profiles
                    // in display order for the rewrite.
                    temp.Hotkey = settings.Hotkey;
                    temp.Profile = new List<Profile>();
                    MKey = temp.Hotkey.Key;

                    doc.LoadXml(Encoding.UTF8.GetString(ProfileXml2));
                    nodereader = new XmlNodeReader(doc.DocumentElement);
                    Settings settings2 = (Settings)serializer.Deserialize(nodereader);

                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Installed titles come first. Each takes the default profile at its
                        // Index, gets id i and User "false", and its card hides the delete button.
                        // Example: two titles with Index 7 and 2 become ids "0" and "1".
                        for (int i = 0; i < List_InstallGames.Count; i++)
                        {
                            settings2.Profile[List_InstallGames[i].Index].Id = i.ToString();
                            settings2.Profile[List_InstallGames[i].Index].User = "false";
                            temp.Profile.Add(settings2.Profile[List_InstallGames[i].Index]);
                            Image_Icon = C_Icon.ImageIcon(List_InstallGames[i].Icon);

                            uc_card = new UC_Duet_Profile(settings2.Profile[List_InstallGames[i].Index].Id, settings2.Profile[List_InstallGames[i].Index].Name, Image_Icon);
                            uc_card.deletebtn.Visibility = Visibility.Collapsed;
                            Duet_Profile.Add(uc_card);
                            stack_listProfile.Children.Add(uc_card);
                        }

                        // User profiles follow. Those with User null or "true" are kept, stamped
                        // "true" and numbered from the current count: with two titles and three
                        // user profiles the user ids become 2, 3 and 4. Entries with any other
                        // User value, such as title profiles from an earlier save, are dropped
                        // here and rebuilt from the defaults.
                        Image_Icon = (ImageSource)FindResource("PNG_Duet_Icon_Dc");
                        for (int i = 0; i < settings.Profile.Count; i++)
                        {
                            if (settings.Profile[i].User == null || settings.Profile[i].User.Equals("true"))
                            {
                                // A profile named exactly this literal is renamed to the other
                                // literal before it is saved.
                                if (settings.Profile[i].Name.Equals("Fortnite"))
                                {
                                    settings.Profile[i].Name = "PELRAVEL";
                                }
                                settings.Profile[i].Id = temp.Profile.Count.ToString();
                                settings.Profile[i].User = "true";
                                temp.Profile.Add(settings.Profile[i]);

                                uc_card = new UC_Duet_Profile(settings.Profile[i].Id, settings.Profile[i].Name, Image_Icon);
                                Duet_Profile.Add(uc_card);
                                stack_listProfile.Children.Add(uc_card);
                            }
                        }

                        // Serialises temp to UTF-8 in memory. Duet_SetPath with the target path is
                        // sent before the Duet_Save_Xml payload, the same order DeleteXmlNode and
                        // Set_HotKey use.
                        MemoryStream tempstream = new MemoryStream();
                        StreamWriter tempstreamWriter = new StreamWriter(tempstream, Encoding.UTF8);
                        serializer.Serialize(tempstreamWriter, temp);
                        tempstream.Seek(0, SeekOrigin.Begin);
                        StreamReader temptreamReader = new StreamReader(tempstream, Encoding.UTF8);
                        string Xml_Save = temptreamReader.ReadToEnd();

                        SendData(Path_display_setting, Duet_SetPath);
                        SendData(Xml_Save, Duet_Save_Xml);

                        tempstream.Close();
                        tempstreamWriter.Close();
                        temptreamReader.Close();
                    }));
                }
                else if (!string.IsNullOrWhiteSpace(Encoding.UTF8.GetString(ProfileXml)) &&
                    IsFirst == false)  //有Reg紀錄&&無XML
                {
                    // The default profiles are blank: only user profiles are kept, numbered from
                    // 0.
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(Encoding.UTF8.GetString(ProfileXml));
                    XmlNodeReader nodereader = new XmlNodeReader(doc.DocumentElement);
                    settings = (Settings)serializer.Deserialize(nodereader);

                    temp.Hotkey = settings.Hotkey;
                    temp.Profile = new List<Profile>();
                    MKey = temp.Hotkey.Key;

                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        Image_Icon = (ImageSource)FindResource("PNG_Duet_Icon_Dc");
                        for (int i = 0; i < settings.Profile.Count; i++)
                        {
                            if (settings.Profile[i].User == null || settings.Profile[i].User.Equals("true"))
                            {
                                if (settings.Profile[i].Name.Equals("Fortnite"))
                                {
                                    settings.Profile[i].Name = "PELRAVEL";
                                }
                                settings.Profile[i].Id = temp.Profile.Count.ToString();
                                settings.Profile[i].User = "true";
                                temp.Profile.Add(settings.Profile[i]);

                                // Copies the loop variable because a C# for-loop variable is
                                // shared by all closures; without the copy, each queued callback
                                // would read i after the loop ended. These nested callbacks run
                                // after the save below, so the XML is written before these cards
                                // appear.
                                int index = i;
                                this.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    uc_card = new UC_Duet_Profile(settings.Profile[index].Id, settings.Profile[index].Name, Image_Icon);
                                    Duet_Profile.Add(uc_card);
                                    stack_listProfile.Children.Add(uc_card);
                                }));
                            }
                        }

                        MemoryStream tempstream = new MemoryStream();
                        StreamWriter tempstreamWriter = new StreamWriter(tempstream, Encoding.UTF8);
                        serializer.Serialize(tempstreamWriter, temp);
                        tempstream.Seek(0, SeekOrigin.Begin);
                        StreamReader temptreamReader = new StreamReader(tempstream, Encoding.UTF8);
                        string Xml_Save = temptreamReader.ReadToEnd();

                        SendData(Path_display_setting, Duet_SetPath);
                        SendData(Xml_Save, Duet_Save_Xml);

                        tempstream.Close();
                        tempstreamWriter.Close();
                        temptreamReader.Close();
                    }));
                }
            }
            catch (Exception ex)
            {
                C_Log.Print("AddProfile: " + ex.Message);
            }
        }
        #endregion

        #region DisplayUpdateStatus
        /// <summary>
        /// Shows or hides the busy overlay on its own dispatcher, so worker threads can call it. A
        /// non-empty sDisplayString sets the second template flag, and only its first
        /// comma-separated part is logged.
        /// </summary>
        internal void DisplayUpdateStatus(bool bShow, string sDisplayString = "", bool bUnitShow = true)
        {
            _Duet_UpdateContent.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (bShow == true)
                {
                    grid_pop_window2.Visibility = Visibility.Visible;
                    if (sDisplayString == "")
                    {
                        _Duet_UpdateContent.SetTemplate(true, false);
                    }
                    else
                    {
                        try
                        {
                            _Duet_UpdateContent.SetTemplate(true, true);
                            string[] temp_downloadtype = sDisplayString.Split(',');
                            Console.WriteLine("str_value : " + temp_downloadtype[0].ToString());
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("RefreshUpdateStatus : " + ex.Message);
                        }
                    }
                }
                else
                {
                    grid_pop_window2.Visibility = Visibility.Collapsed;
                    _Duet_UpdateContent.SetTemplate(false, false);
                }
            }));
        }
        #endregion

        #region LoadDuetini
        /// <summary>
        /// Restores the selection after a rebuild, and only when the registry SelectId value is
        /// non-empty. If a profile is applied, the registry index becomes active_pIndex and gets
        /// the active style. Otherwise the in-memory SelectIndex is checked again, falling back to
        /// the first card. The scroll offset is the index times 140, so index 3 scrolls to 420.
        /// </summary>
        private void LoadDuetini()
        {
            string temp = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Duet\" + DataCenter.UserName, "SelectId");
            if (!string.IsNullOrEmpty(temp))
            {
                if (isOpen)
                {
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                    {
                        if (CheckProfileIndex(temp))
                        {
                            active_pIndex = temp;
                            Duet_Profile[int.Parse(active_pIndex)].radiobtn.Style = (Style)FindResource("Style_Duet_RadioButton2");
                            Duet_Profile[int.Parse(active_pIndex)].radiobtn.IsChecked = true;
                            Duet_Profile[int.Parse(active_pIndex)].active_btn.IsChecked = true;
                            _scrollviewer_ListProfile.ScrollToVerticalOffset(double.Parse(active_pIndex) * 140);
                        }
                    }));
                }
                else
                {
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                    {
                        if (CheckProfileIndex(SelectIndex))
                        {
                            Duet_Profile[int.Parse(SelectIndex)].radiobtn.IsChecked = true;
                            _scrollviewer_ListProfile.ScrollToVerticalOffset(double.Parse(SelectIndex) * 140);
                        }
                        else
                        {
                            if (Duet_Profile.Count > 0)
                            {
                                SelectIndex = "0";
                                Duet_Profile[int.Parse(SelectIndex)].radiobtn.IsChecked = true;
                                _scrollviewer_ListProfile.ScrollToTop();
                            }
                        }
                    }));
                }
            }
        }
        #endregion

        #region LoadFromList

        /// <summary>
        /// Asks the component to read the device list from the program's local data folder. Each
        /// non-blank line, split on CRLF, is kept as a device-id fragment.
        /// </summary>
        internal void LoadIpadList()
        {
            try
            {
                //Clear
                List_AppleDeviceID.Clear();

                //path
                string PlatformPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Kairos\\Duet Display";

                //File
                ByteBuffer = SendData(PlatformPath, Duet_Read_IpadList);

                //Get DeviceID
                if (!string.IsNullOrWhiteSpace(Encoding.UTF8.GetString(ByteBuffer)))
                {
                    string[] lines = Encoding.UTF8.GetString(ByteBuffer).Split(new[] { "\r\n" }, StringSplitOptions.None);
                    foreach (string line in lines)
                    {
                        if (!string.IsNullOrWhiteSpace(line))
                        {
                            List_AppleDeviceID.Add(line);
                        }
                    }
                }
            }
            catch (IOException ex)
            {
                C_Log.Print("LoadIpadList: " + ex.Message);
            }
        }
        #endregion

        #region CheckIpad
        /// <summary>
        /// Shows the not-connected text, then queries WMI for PnP entities of class USB or
        /// USBDevice. It switches to the connected text as soon as a PNPDeviceID contains one of
        /// the listed fragments, and the IsIpad check skips the remaining devices after that match.
        /// Dispatcher.Invoke waits until the text is updated and also works when called on the UI
        /// thread, as Watcher_Created does.
        /// </summary>
        internal void CheckIpad()
        {
            //先讀取
            LoadIpadList();

            //UI初始化
            IsIpad = false;
            this.Dispatcher.Invoke(new Action(UpdateText_disable)); //ipad未啟動

            string compstr = "Select * From Win32_PnPEntity WHERE PNPClass = 'USB' OR PNPClass = 'USBDevice'";
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(compstr);
            foreach (ManagementObject mo in searcher.Get())
            {
                if (IsIpad == false)
                {
                    string getdeviceID = (string)mo.GetPropertyValue("PNPDeviceID");
                    for (int i = 0; i < List_AppleDeviceID.Count; i++)
                    {
                        if (getdeviceID.Contains(List_AppleDeviceID[i]))
                        {
                            this.Dispatcher.Invoke(new Action(UpdateText)); //ipad啟動
                            IsIpad = true;
                            break;
                        }
                    }
                }
            }
        }
        #endregion

        #region USBEventWatcher
        /// <summary>
        /// Handles USB creation and deletion events for one device id. Matching is the reverse of
        /// CheckIpad: a listed fragment must contain the event id. A new matching id updates the
        /// text and is remembered; a repeat of the remembered id updates once more, then is ignored
        /// until the opposite event re-arms it. Trace: create X updates and stores X; a second
        /// create X updates and sets bUsbCreateSame; a third does nothing.
        /// </summary>
        internal void USBEventWatcher(string type, string getdeviceID)
        {
            switch (type)
            {
                case "CreationEvent":
                    if (!UsbCreateIdTemp.Equals(getdeviceID))
                    {
                        for (int i = 0; i < List_AppleDeviceID.Count; i++)
                        {
                            if (List_AppleDeviceID[i].Contains(getdeviceID))
                            {
                                this.Dispatcher.Invoke(new Action(UpdateText)); //ipad啟動
                                UsbCreateIdTemp = getdeviceID;
                                bUsbCreateSame = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        if (!bUsbCreateSame)
                        {
                            this.Dispatcher.Invoke(new Action(UpdateText)); //ipad啟動
                            bUsbCreateSame = true;
                            bUsbDeleteSame = false;
                        }
                    }
                    break;
                case "DeletionEvent":
                    if (!UsbDeleteIdTemp.Equals(getdeviceID))
                    {
                        for (int i = 0; i < List_AppleDeviceID.Count; i++)
                        {
                            if (List_AppleDeviceID[i].Contains(getdeviceID))
                            {
                                this.Dispatcher.Invoke(new Action(UpdateText_disable)); //ipad未啟動
                                UsbDeleteIdTemp = getdeviceID;
                                bUsbDeleteSame = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        if (!bUsbDeleteSame)
                        {
                            this.Dispatcher.Invoke(new Action(UpdateText_disable)); //ipad未啟動
                            bUsbDeleteSame = true;
                            bUsbCreateSame = false;
                        }
                    }

                    break;
            }
        }
        /// <summary>
        /// Connected state: changes the QR image, the text style and the text.
        /// </summary>
        private void UpdateText()
        {
            img_qrcode.Source = (ImageSource)FindResource("PNG_Duet_New_Qr");
            Ios_txt.Style = (Style)FindResource("Style_Duet_TextBlock_IOS");
            Ios_txt.Text = (string)FindResource("T_Duet_ExtendedScreen_Info_2");
        }

        /// <summary>
        /// Not-connected state changes only the text; the image and style set by UpdateText remain.
        /// </summary>
        private void UpdateText_disable()
        {
            Ios_txt.Text = (string)FindResource("T_Duet_ExtendedScreen_Info");
        }
        #endregion

        #region Btn_Control

        /// <summary>
        /// Global key handler that acts only with more than one monitor. Ctrl plus the key whose
        /// mapped name equals HotKey[0] sets both press flags, so the all-flags check passes only
        /// for that combination. On a match it clears the flags, closes any open popup after
        /// re-sending the applied profile, and refreshes status. If nothing is applied, it then
        /// activates SelectIndex. It never deactivates a profile.
        /// </summary>
        private void Hook_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (MonitorCount > 1)
            {
                if (e.Control)
                {
                    if (HotkeyCenter.RecStartKeys.HotKey[0].Equals(HotkeyCenter.GetHotKeyString(e.KeyCode.ToString())))
                    {
                        HotkeyCenter.RecStartKeys.Press[0] = true;
                        HotkeyCenter.RecStartKeys.Press[1] = true;
                    }
                }
                mkey = true;
                for (int i = 0; i < HotkeyCenter.RecStartKeys.HotKey.Length; i++)
                {
                    if (!HotkeyCenter.RecStartKeys.Press[i])
                    {
                        mkey = false;
                    }
                }
                if (mkey)
                {
                    HotkeyCenter.RecStartKeys.Press[0] = false;
                    HotkeyCenter.RecStartKeys.Press[1] = false;
                    IsInit = false;
                    if (grid_pop_window.Visibility == Visibility.Visible)
                    {
                        if (Duet_Profile.Count > 0 && isOpen && !active_pIndex.Equals(""))
                        {
                            string str = "4" + Duet_Profile[int.Parse(active_pIndex)].ProfildId;
                            SendData(str, Duet_SendMessage_Mode);
                        }
                        // Restores the default popup geometry (1302 wide at 749, 482), which
                        // info_btn widens.
                        Canvas_PopMain.Width = 1302;
                        Canvas.SetLeft(Canvas_PopMain, 749);
                        Canvas.SetTop(Canvas_PopMain, 482);
                        close_btn.Margin = new Thickness(1950, 550, 0, 0);
                        _Duet_PopMessage.ShowText("", 0);
                        t.Stop();
                    }
                    CheckStatus();
                    if (ScreenMode == 1 && Duet_Profile.Count > 0)
                    {
                        // Activation sends "4" plus the index, makes SelectIndex the
                        // active_pIndex, marks the card active and records an action.
                        if (!isOpen && CheckProfileIndex(SelectIndex))
                        {
                            active_pIndex = SelectIndex;
                            Thread.Sleep(1100);
                            string str = "4" + SelectIndex;
                            SendData(str, Duet_SendMessage_Mode);
                            Duet_Profile[int.Parse(active_pIndex)].radiobtn.Style = (Style)FindResource("Style_Duet_RadioButton2");
                            isOpen = true;
                            Duet_Profile[int.Parse(active_pIndex)].active_btn.IsChecked = true;
                            SetDuetNewRecord();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the request as the opcode byte followed by the UTF-8 message, and returns the
        /// component's reply. Example: "42" with Duet_SendMessage_Mode becomes the bytes 5, 0x34,
        /// 0x32.
        /// </summary>
        internal byte[] SendData(string message, byte[] ArrayByte)
        {
            byte[] data_buffer = Encoding.UTF8.GetBytes(message);
            Array.Resize(ref ArrayByte, 1 + data_buffer.Length);
            Array.Copy(data_buffer, 0, ArrayByte, 1, data_buffer.Length);
            return CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, ArrayByte);
        }

        /// <summary>
        /// Sends the opcode alone. Callers that need the reply decode it as UTF-8 text.
        /// </summary>
        internal byte[] SendData(byte[] ArrayByte)
        {
            return CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, ArrayByte);
        }

        #region Select_profile
        /// <summary>
        /// Called when a card is selected. If the settings XML exists, the choice is only recorded.
        /// Otherwise the program is restarted and the control returns to setup mode with IsFirst
        /// set, so Watcher_Created rebuilds the profiles once the file is created.
        /// </summary>
        public void Select_profile(string id)
        {
            string Path_display_setting = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Kairos\\Duet Display\\display_settings.xml";
            if (File.Exists(Path_display_setting))
            {
                SelectIndex = id;
            }
            else
            {
                SendData(Duet_Taskkill);
                Thread.Sleep(300);
                SendData(path_exe, Duet_check_exe);
                if (CheckProfileIndex(active_pIndex))
                {
                    Duet_Profile[int.Parse(active_pIndex)].active_btn.IsChecked = false;
                }
                grid_duet_profile.IsEnabled = false;
                new_btn.IsEnabled = false;

                isOpen = false;
                IsFirst = true;
            }
        }
        #endregion

        /// <summary>
        /// Does nothing for an empty name. Otherwise it sends the name, and ReLoadProfile then
        /// rebuilds the cards and activates the newest one.
        /// </summary>
        private void CreateNewProfile()
        {
            try
            {
                string str = _Duet_PopMessage.GetText();
                if (!str.Equals(""))
                {
                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_DCv2_SetWindowHide);
                    Thread.Sleep(100);
                    // Prefix "5" tells the companion to create a profile with this name. The main
                    // window is hidden first and shown again by T_UIupdate2, once the reply is in.
                    str = "5" + str;
                    SendData(str, Duet_SendMessage_Mode);
                    _Duet_PopMessage.ShowText("", 0);
                    ReLoadProfile();
                }
            }
            catch (Exception ex)
            {
                C_Log.Print("CreateNewProfile: " + ex.Message);
            }
        }
        #region ReLoadProfile
        /// <summary>
        /// Runs T_UIupdate2 on a new thread, which marshals its work to the dispatcher right away.
        /// </summary>
        public void ReLoadProfile()
        {
            Thread t1 = new Thread(T_UIupdate2);
            t1.Start();
        }

        /// <summary>
        /// Clears the visuals of the active and selected cards, then rebuilds through AddProfile.
        /// At Background priority, after the rebuild's card callbacks, it selects and activates the
        /// last card, which is the newest user profile because user profiles are appended last.
        /// Example: five cards give i = 4 and the payload "44". The main window is shown again even
        /// when no card exists.
        /// </summary>
        private void T_UIupdate2()
        {
            grid_profile.Dispatcher.Invoke(new Action(() =>
            {
                if (isOpen)
                {
                    if (CheckProfileIndex(active_pIndex))
                    {
                        if (CheckProfileIndex(SelectIndex))
                        {
                            Duet_Profile[int.Parse(active_pIndex)].radiobtn.Style = (Style)FindResource("Style_Duet_RadioButton");
                            Duet_Profile[int.Parse(SelectIndex)].radiobtn.IsChecked = false;
                        }
                    }
                }
                else if (CheckProfileIndex(SelectIndex))
                {
                    Duet_Profile[int.Parse(SelectIndex)].radiobtn.IsChecked = false;
                }
                AddProfile();
                grid_profile.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                int i = Duet_Profile.Count - 1;
                if (CheckProfileIndex(Convert.ToString(i)))
                {
                    SelectIndex = i.ToString();
                    active_pIndex = SelectIndex;
                    Duet_Profile[i].radiobtn.Style = (Style)FindResource("Style_Duet_RadioButton2");
                    Duet_Profile[i].radiobtn.IsChecked = true;
                    string str = "4" + i.ToString();
                    SendData(str, Duet_SendMessage_Mode);
                    _scrollviewer_ListProfile.ScrollToBottom();
                    Duet_Profile[i].active_btn.IsChecked = true;
                    isOpen = true;
                }
                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_DCv2_SetWindowShow);
                }));
            }));
        }
        #endregion

        #region DeleteProfile
        /// <summary>
        /// Works out where the active and selected cards will land before the node is removed.
        /// AddProfile renumbers ids without gaps, so ids above the deleted one move down by one.
        /// Example: with active id 4, deleting id 2 gives PreActiveId "3", while deleting id 5
        /// leaves "4". If the deleted profile was the active or selected one, the IsSame flags make
        /// T_UIupdate fall back to the first card.
        /// </summary>
        public void Btn_DeleteProfile(string id)
        {
            if (CheckProfileIndex(active_pIndex))
            {
                if (Duet_Profile[int.Parse(active_pIndex)].ProfildId.Equals(id))
                {
                    IsSame_open = true;
                }
                else
                {
                    if (int.Parse(Duet_Profile[int.Parse(active_pIndex)].ProfildId) > int.Parse(id))
                    {
                        PreActiveId = (int.Parse(Duet_Profile[int.Parse(active_pIndex)].ProfildId) - 1).ToString();
                    }
                    else
                    {
                        PreActiveId = Duet_Profile[int.Parse(active_pIndex)].ProfildId;
                    }
                    IsSame_open = false;
                }
            }
            if (CheckProfileIndex(SelectIndex))
            {
                if (Duet_Profile[int.Parse(SelectIndex)].ProfildId.Equals(id))
                {
                    IsSame_close = true;
                }
                else
                {
                    if (int.Parse(Duet_Profile[int.Parse(SelectIndex)].ProfildId) > int.Parse(id))
                    {
                        PreSelectId = (int.Parse(Duet_Profile[int.Parse(SelectIndex)].ProfildId) - 1).ToString();
                    }
                    else
                    {
                        PreSelectId = Duet_Profile[int.Parse(SelectIndex)].ProfildId;
                    }
                    IsSame_close = false;
                }
            }
            DeleteXmlNode("profile", "id", id);


            Thread t1 = new Thread(T_UIupdate);
            t1.Start();
        }

        /// <summary>
        /// Reads the settings XML and removes the first direct child of &lt;settings&gt; whose
        /// element name equals xpath and whose attribute matches. The document is then written back
        /// with Duet_SetPath followed by Duet_Save_Xml, even when no node matched. A blank reply
        /// skips the save.
        /// </summary>
        private void DeleteXmlNode(string xpath, string xmlAttributeName, string AttributeValue)
        {
            try
            {
                string path_setdisplay = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Kairos\\Duet Display\\display_settings.xml";
                ProfileXml = SendData(path_setdisplay, Duet_Read_Xml);
                if (!string.IsNullOrWhiteSpace(Encoding.UTF8.GetString(ProfileXml)))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(Encoding.UTF8.GetString(ProfileXml));

                    XmlNode rootNode = doc.SelectSingleNode("settings");
                    foreach (XmlNode node in rootNode.ChildNodes)
                    {
                        XmlElement xe = (XmlElement)node;
                        if (xpath.Equals(xe.Name))
                        {
                            if (AttributeValue.Equals(xe.GetAttribute(xmlAttributeName)))
                            {
                                rootNode.RemoveChild(xe);
                                break;
                            }
                        }
                    }

                    SendData(path_setdisplay, Duet_SetPath);
                    SendData(doc.InnerXml.ToString(), Duet_Save_Xml);
                }
            }
            catch (Exception ex)
            {
                C_Log.Print("DeleteXmlNode: " + ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds the cards on the dispatcher, then at Background priority restores the applied
        /// and selected cards from the ids Btn_DeleteProfile computed. With no cards left, it sends
        /// "2" and clears isOpen.
        /// </summary>
        private void T_UIupdate()
        {
            grid_profile.Dispatcher.BeginInvoke(new Action(() =>
           {
               AddProfile();
               grid_profile.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
               {
               if (Duet_Profile.Count > 0)
               {
                   if (isOpen)
                   {
                       // The applied profile was the one deleted: the first card becomes both
                       // selected and applied, and "40" is sent.
                       if (IsSame_open)
                       {
                           SelectIndex = "0";
                           active_pIndex = SelectIndex;
                           Duet_Profile[0].radiobtn.Style = (Style)FindResource("Style_Duet_RadioButton2");
                           Duet_Profile[0].radiobtn.IsChecked = true;
                           Duet_Profile[0].active_btn.IsChecked = true;
                           string str = "4" + SelectIndex;
                           SendData(str, Duet_SendMessage_Mode);
                           _scrollviewer_ListProfile.ScrollToTop();
                       }
                       else
                       {
                           // Searches by id rather than by index; since ids equal positions after
                           // AddProfile, the match is found at position PreActiveId.
                           for (int i = 0; i < Duet_Profile.Count; i++)
                           {
                               if (Duet_Profile[i].ProfildId.Equals(PreActiveId))
                               {
                                   Duet_Profile[i].radiobtn.Style = (Style)FindResource("Style_Duet_RadioButton2");
                                   Duet_Profile[i].radiobtn.IsChecked = true;
                                   Duet_Profile[i].active_btn.IsChecked = true;
                                   active_pIndex = i.ToString();
                                   SelectIndex = i.ToString();
                                   break;
                               }
                           }
                       }
                   }
                   else
                   {
                       if (IsSame_close)
                       {
                           SelectIndex = "0";
                           Duet_Profile[0].radiobtn.IsChecked = true;
                           _scrollviewer_ListProfile.ScrollToTop();
                       }
                       else
                       {
                           for (int i = 0; i < Duet_Profile.Count; i++)
                           {
                               if (Duet_Profile[i].ProfildId.Equals(PreSelectId))
                               {
                                   Duet_Profile[i].radiobtn.IsChecked = true;
                                   SelectIndex = i.ToString();
                                   break;
                               }
                           }
                       }
                   }
               }
               else
               {
                   SendData("2", Duet_SendMessage_Mode);
                   isOpen = false;
               }
               }));
           }));
        }
        #endregion

        /// <summary>
        /// Writes the popup text into the &lt;key&gt; child of &lt;hotkey&gt; in the settings XML
        /// and sends it with Duet_Set_Hotkey rather than Duet_Save_Xml. The press flags are reset
        /// along with the new key. Afterwards isOpen is cleared for screen modes 0 and 1, and mode
        /// 1 also unchecks the active card's toggle.
        /// </summary>
        private void Set_HotKey()
        {
            if (!_Duet_PopMessage.GetText().Equals(""))
            {
                string Path_display_setting = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Kairos\\Duet Display\\display_settings.xml";
                ProfileXml = SendData(Path_display_setting, Duet_Read_Xml);
                string temp = Encoding.UTF8.GetString(ProfileXml);
                if (!string.IsNullOrWhiteSpace(temp))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(temp);

                    XmlNode rootNode = doc.SelectSingleNode("settings");
                    foreach (XmlNode node in rootNode.ChildNodes)
                    {
                        XmlElement xe = (XmlElement)node;
                        if ("hotkey".Equals(xe.Name))
                        {
                            foreach (XmlNode ey in xe.ChildNodes)
                            {
                                if (ey.Name.Equals("key"))
                                {
                                    ey.InnerText = _Duet_PopMessage.GetText();
                                    MKey = _Duet_PopMessage.GetText();
                                    break;
                                }
                            }
                        }
                    }
                    SendData(Path_display_setting, Duet_SetPath);
                    SendData(doc.InnerXml.ToString(), Duet_Set_Hotkey);

                    HotkeyCenter.RecStartKeys.HotKey[0] = MKey.ToUpper();
                    HotkeyCenter.RecStartKeys.HotKey[1] = "Ctrl";
                    HotkeyCenter.RecStartKeys.Press[0] = false;
                    HotkeyCenter.RecStartKeys.Press[1] = false;


                    if (ScreenMode == 0)
                    {
                        isOpen = false;
                    }
                    else if (ScreenMode == 1)
                    {
                        if (CheckProfileIndex(active_pIndex))
                        {
                            Duet_Profile[int.Parse(active_pIndex)].active_btn.IsChecked = false;
                        }
                        isOpen = false;
                    }
                }
            }
        }

        #region Btn_click
        /// <summary>
        /// Routes the popup-opening buttons by their x:Name. Every branch except info_btn clears
        /// IsInit and calls CheckStatus first.
        /// </summary>
        private void Btn_popMessage_click(object sender, RoutedEventArgs e)
        {
            string strclick = ((Button)sender).Name;
            switch (strclick)
            {
                case "hotkey_setting_btn":
                    apply_btn.TabIndex = 15;
                    close_btn.TabIndex = 15;
                    IsInit = false;
                    CheckStatus();
                    // The hotkey editor opens only after setup and with an extra screen;
                    // popup_mode 1 sends Apply to the hotkey branch.
                    if (!IsFirst && ScreenMode == 1)
                    {
                        grid_pop_window.Visibility = Visibility.Visible;
                        close_btn.Visibility = Visibility.Visible;
                        apply_btn.Visibility = Visibility.Visible;
                        _Duet_PopMessage.ShowText(MKey, 1);
                        popup_mode = 1;
                    }
                    break;
                case "new_btn":
                    apply_btn.TabIndex = 16;
                    close_btn.TabIndex = 16;
                    IsInit = false;
                    CheckStatus();
                    if (!IsFirst && ScreenMode == 1)
                    {
                        // With no profile applied, "3" is sent before the name popup opens;
                        // Btn_Close sends "2" if that popup is closed in the same state.
                        if (!isOpen)
                        {
                            SendData("3", Duet_SendMessage_Mode);
                        }
                        grid_pop_window.Visibility = Visibility.Visible;
                        close_btn.Visibility = Visibility.Visible;
                        apply_btn.Visibility = Visibility.Visible;
                        _Duet_PopMessage.ShowText("", 2);
                        popup_mode = 2;
                    }
                    break;
                case "info_btn":
                    close_btn.TabIndex = 8;
                    grid_pop_window.Visibility = Visibility.Visible;
                    // The info popup uses a wider canvas, 2000 wide at left 400. Btn_Close and the
                    // hotkey handler restore 1302 at 749.
                    Canvas_PopMain.Width = 2000;
                    Canvas.SetLeft(Canvas_PopMain, 400);
                    Canvas.SetTop(Canvas_PopMain, 482);
                    close_btn.Margin = new Thickness(2300, 548, 0, 0);
                    close_btn.Visibility = Visibility.Visible;
                    _Duet_PopMessage.ShowText("", 3);
                    popup_mode = 0;
                    break;
                case "refresh_btn":
                    IsInit = false;
                    MonitorCount = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Duet\" + DataCenter.UserName, "MonitorCount");
                    int count = CS_CommonAPI.C_Registry.GetKeyIntValue(@"HWInfo\Monitor", "Counts");
                    // If the per-user count says one screen but the hardware registry value says
                    // two, screen mode "2" is requested before the status refresh.
                    if (MonitorCount == 1 && count == 2)
                    {
                        SetScreenMode("2");
                    }
                    CheckStatus();
                    break;
            }
        }

        /// <summary>
        /// Toggle handler for a card's activation button. ProfildId is compared directly with
        /// active_pIndex because ids and indices are the same. With a profile applied, toggling
        /// another card opens the switch-monitor confirmation (template 4), and toggling the
        /// applied card turns it off. With none applied, a selected card opens the same
        /// confirmation. Without an extra screen, it only requests screen mode "2" when the count
        /// is one.
        /// </summary>
        public void Btn_Active_click(object sender, RoutedEventArgs e, string ProfildId)
        {
            RadioButton radiobtn = (RadioButton)sender;
            IsInit = false;
            CheckStatus();
            if (!IsFirst)
            {
                if (ScreenMode == 1)
                {
                    if (Duet_Profile.Count > 0)
                    {
                        if (isOpen)
                        {
                            if (!active_pIndex.Equals(ProfildId))
                            {
                                grid_pop_window.Visibility = Visibility.Visible;
                                _Duet_PopMessage.ShowText("", 4);
                                KeyboardNavigation.SetTabIndex(_Duet_PopMessage.text_switchmonitor, 17);
                                KeyboardNavigation.SetTabIndex(_Duet_PopMessage.btn_switch_y, 17);
                                KeyboardNavigation.SetTabIndex(_Duet_PopMessage.btn_switch_n, 17);
                                SetDuetNewRecord();
                            }
                            else
                            {
                                // Deactivation runs on a worker thread, so the 1 s wait after
                                // sending "2" happens off the UI thread. The wait cursor is set
                                // and cleared through Dispatcher.Invoke.
                                Thread HWItest = new Thread(() =>
                                {
                                    this.Dispatcher.Invoke(new Action(() =>
                                    {
                                        Mouse.OverrideCursor = Cursors.Wait;
                                    }));
                                    SendData("2", Duet_SendMessage_Mode);
                                    Thread.Sleep(1000);
                                    this.Dispatcher.Invoke(new Action(() =>
                                    {
                                        Mouse.OverrideCursor = null;
                                    }));
                                });
                                HWItest.Start();

                                Duet_Profile[int.Parse(active_pIndex)].radiobtn.Style = (Style)FindResource("Style_Duet_RadioButton");
                                // If another card was selected while this one was applied, that
                                // card is checked again.
                                if (!SelectIndex.Equals(active_pIndex))
                                {
                                    Duet_Profile[int.Parse(SelectIndex)].radiobtn.IsChecked = true;
                                    Duet_Profile[int.Parse(active_pIndex)].radiobtn.IsChecked = false;
                                }
                                active_pIndex = "";
                                isOpen = false;
                                radiobtn.IsChecked = false;
                                // A primary-monitor switch made during activation is undone here;
                                // SetPrimaryMonitor flips IsChanged back.
                                if (IsChanged)
                                {
                                    Thread HWItest2 = new Thread(SetPrimaryScreen_R);
                                    HWItest2.Start();
                                }
                            }
                        }
                        else
                        {
                            if (!SelectIndex.Equals(""))
                            {
                                grid_pop_window.Visibility = Visibility.Visible;
                                _Duet_PopMessage.ShowText("", 4);
                                KeyboardNavigation.SetTabIndex(_Duet_PopMessage.text_switchmonitor, 17);
                                KeyboardNavigation.SetTabIndex(_Duet_PopMessage.btn_switch_y, 17);
                                KeyboardNavigation.SetTabIndex(_Duet_PopMessage.btn_switch_n, 17);
                                SetDuetNewRecord();
                            }
                        }
                    }
                }
                else
                {
                    MonitorCount = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Duet\" + DataCenter.UserName, "MonitorCount");
                    if (MonitorCount == 1)
                    {
                        SetScreenMode("2");
                    }

                }
            }
        }

        /// <summary>
        /// Switches the primary monitor, kills the program, waits 500 ms, relaunches it through
        /// CheckExe and waits 1.5 s. The finally block notifies the main UI of the display change
        /// even after an exception.
        /// </summary>
        private void SetPrimaryScreen_R()
        {
            try
            {
                SetPrimaryMonitor();
                SendData(Duet_Taskkill);
                Thread.Sleep(500);
                CheckExe();
                Thread.Sleep(1500);
            }
            catch (Exception ex)
            {
                C_Log.Print("SetPrimaryScreen: " + ex.Message);
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Change_Display);
                    Mouse.OverrideCursor = null;
                }));
            }
        }

        private void Btn_MoreInfo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Sends the Duet_MoreInfo opcode with no payload; exceptions from the send are
                // logged.
                SendData(Duet_MoreInfo);
            }
            catch (Exception ex)
            {
                C_Log.Print("I: " + ex);
            }
        }

        /// <summary>
        /// Previews a card other than the applied one by sending "4" plus the id and then "1", and
        /// shows a five-second countdown driven by t. Execute reverts the preview when the count
        /// reaches zero, unless Btn_Yes or Btn_No handles it first.
        /// </summary>
        public void Btn_PreviewProfile(string id)
        {
            if (!id.Equals(active_pIndex))
            {
                IsInit = false;
                CheckStatus();
                string str = "4" + id;
                SendData(str, Duet_SendMessage_Mode);
                SendData("1", Duet_SendMessage_Mode);

                grid_pop_window.Visibility = Visibility.Visible;
                timeindex = 5;
                _Duet_PopMessage.ShowText((string)FindResource("M_Duet_String_Activate") + " ( " + timeindex + " )", 5);
                t.Start();
            }
        }

        /// <summary>
        /// Timer tick. System.Timers.Timer raises it on a thread-pool thread, so it is marshalled
        /// to the dispatcher. Each tick lowers timeindex and redraws: starting from 5 the popup
        /// shows 4, 3, 2, 1 and reverts at 0, about five seconds after Start. To revert, the
        /// applied card is re-sent if a profile is applied; otherwise "2" is sent.
        /// </summary>
        public void Execute(object source, ElapsedEventArgs e)
        {
            grid_pop_window.Dispatcher.BeginInvoke(new Action(() =>
            {
                timeindex--;
                _Duet_PopMessage.ShowText((string)FindResource("M_Duet_String_Activate") + " ( " + timeindex + " )", 5);
                if (timeindex == 0)
                {
                    grid_pop_window.Visibility = Visibility.Collapsed;
                    close_btn.Visibility = Visibility.Collapsed;
                    _Duet_PopMessage.ShowText("", 0);
                    t.Stop();
                    if (isOpen)
                    {
                        // Unchecks the previewed card and scrolls back to the applied one at its
                        // index times 140.
                        Duet_Profile[int.Parse(SelectIndex)].radiobtn.IsChecked = false;
                        _scrollviewer_ListProfile.ScrollToVerticalOffset(double.Parse(active_pIndex) * 140);
                        string str = "4" + Duet_Profile[int.Parse(active_pIndex)].ProfildId;
                        SendData(str, Duet_SendMessage_Mode);
                    }
                    else
                    {
                        Mouse.OverrideCursor = Cursors.Wait;
                        SendData("2", Duet_SendMessage_Mode);
                        Mouse.OverrideCursor = null;
                    }
                }
                else
                {
                    // AutoReset is false, so each step has to start the timer again.
                    t.Start();
                }
            }));
        }

        /// <summary>
        /// Closes whichever popup is open. Closing the new-profile popup with nothing applied and
        /// more than one screen sends "2", matching the "3" that new_btn sent. The geometry is
        /// reset in case info_btn widened it.
        /// </summary>
        private void Btn_Close(object sender, RoutedEventArgs e)
        {
            if (!isOpen)
            {
                if (popup_mode == 2)
                {
                    if (MonitorCount > 1)
                    {
                        Mouse.OverrideCursor = Cursors.Wait;
                        SendData("2", Duet_SendMessage_Mode);
                        Mouse.OverrideCursor = null;
                    }
                }
            }
            grid_pop_window.Visibility = Visibility.Collapsed;
            close_btn.Visibility = Visibility.Collapsed;
            apply_btn.Visibility = Visibility.Collapsed;
            Canvas_PopMain.Width = 1302;
            Canvas.SetLeft(Canvas_PopMain, 749);
            Canvas.SetTop(Canvas_PopMain, 482);
            close_btn.Margin = new Thickness(1950, 550, 0, 0);
            _Duet_PopMessage.ShowText("", 0);
        }

        /// <summary>
        /// Apply for the open popup. Mode 1 accepts only one or more ASCII letters or digits: "F"
        /// and "F1" pass, while "" and "F-" just redisplay the current key; an unchanged key simply
        /// closes. Mode 2 keeps the popup open when the name exactly matches (case-sensitive) an
        /// installed title's profile name. Otherwise it records an action, creates the profile and
        /// closes.
        /// </summary>
        private void Btn_apply_click(object sender, RoutedEventArgs e)
        {
            switch (popup_mode)
            {
                case 1:
                    if (!new System.Text.RegularExpressions.Regex("^[A-Za-z0-9]+$").IsMatch(_Duet_PopMessage.GetText()))
                    {
                        //訊息顯示設定錯誤
                        _Duet_PopMessage.ShowText(MKey, 1);
                    }
                    else
                    {
                        if (!_Duet_PopMessage.GetText().Equals(MKey))
                        {
                            Mouse.OverrideCursor = Cursors.Wait;
                            Set_HotKey();
                            Mouse.OverrideCursor = null;
                        }
                        grid_pop_window.Visibility = Visibility.Collapsed;
                        close_btn.Visibility = Visibility.Collapsed;
                        apply_btn.Visibility = Visibility.Collapsed;
                        _Duet_PopMessage.ShowText("", 0);
                        popup_mode = 0;
                    }
                    break;
                case 2:
                    for (int i = 0; i < List_InstallGames.Count; i++)
                    {
                        if (_Duet_PopMessage.GetText().Equals(List_InstallGames[i].Name))
                        {
                            _Duet_PopMessage.ProfileNameIsSame();
                            return;
                        }
                    }
                    SetDuetNewRecord();
                    CreateNewProfile();
                    _Duet_PopMessage.ProfileNameIsNotSame();
                    grid_pop_window.Visibility = Visibility.Collapsed;
                    close_btn.Visibility = Visibility.Collapsed;
                    apply_btn.Visibility = Visibility.Collapsed;
                    popup_mode = 0;
                    break;
            }
        }

        /// <summary>
        /// btn_preview_y keeps the previewed card: the countdown stops, the switch-monitor
        /// confirmation (template 4) replaces the preview, and the selected card becomes the
        /// applied one. btn_switch_y closes the popup and runs SetPrimaryScreen on a worker thread.
        /// </summary>
        public void Btn_Yes(object sender, RoutedEventArgs e)
        {
            string strclick = ((Button)sender).Name;
            switch (strclick)
            {
                case "btn_preview_y":
                    t.Stop();
                    _Duet_PopMessage.ShowText("", 0);
                    _Duet_PopMessage.ShowText("", 4);
                    KeyboardNavigation.SetTabIndex(_Duet_PopMessage.text_switchmonitor, 13);
                    KeyboardNavigation.SetTabIndex(_Duet_PopMessage.btn_switch_y, 13);
                    KeyboardNavigation.SetTabIndex(_Duet_PopMessage.btn_switch_n, 13);
                    if (CheckProfileIndex(active_pIndex) && CheckProfileIndex(SelectIndex))
                    {
                        Duet_Profile[int.Parse(active_pIndex)].radiobtn.Style = (Style)FindResource("Style_Duet_RadioButton");
                        Duet_Profile[int.Parse(active_pIndex)].radiobtn.IsChecked = false;
                        active_pIndex = SelectIndex;

                        Duet_Profile[int.Parse(active_pIndex)].radiobtn.Style = (Style)FindResource("Style_Duet_RadioButton2");
                        Duet_Profile[int.Parse(active_pIndex)].radiobtn.IsChecked = true;
                        Duet_Profile[int.Parse(active_pIndex)].active_btn.IsChecked = true;
                    }
                    SetDuetNewRecord();
                    break;
                case "btn_switch_y":
                    grid_pop_window.Visibility = Visibility.Collapsed;
                    close_btn.Visibility = Visibility.Collapsed;
                    apply_btn.Visibility = Visibility.Collapsed;
                    _Duet_PopMessage.ShowText("", 0);
                    Thread HWItest = new Thread(SetPrimaryScreen);
                    HWItest.Start();
                    break;
            }
        }

        /// <summary>
        /// Does the same primary-monitor switch and restart as SetPrimaryScreen_R. Then, on the
        /// dispatcher, if setup is done and an extra screen and cards exist, it applies
        /// SelectIndex: it sends "4" plus the index and "1", moves the active style to that card
        /// and sets isOpen.
        /// </summary>
        private void SetPrimaryScreen()
        {
            try
            {
                SetPrimaryMonitor();
                SendData(Duet_Taskkill);
                Thread.Sleep(500);
                CheckExe();
                Thread.Sleep(1500);
            }
            catch (Exception ex)
            {
                C_Log.Print("SetPrimaryScreen: " + ex.Message);
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Change_Display);
                    if (!IsFirst && ScreenMode == 1 && Duet_Profile.Count > 0)
                    {
                        if (isOpen)
                        {
                            if (CheckProfileIndex(active_pIndex) && CheckProfileIndex(SelectIndex))
                            {
                                Duet_Profile[int.Parse(active_pIndex)].radiobtn.Style = (Style)FindResource("Style_Duet_RadioButton");
                                Duet_Profile[int.Parse(active_pIndex)].radiobtn.IsChecked = false;
                                Duet_Profile[int.Parse(active_pIndex)].active_btn.IsChecked = false;
                                active_pIndex = SelectIndex;
                                string str = "4" + SelectIndex;
                                SendData(str, Duet_SendMessage_Mode);
                                SendData("1", Duet_SendMessage_Mode);
                                Duet_Profile[int.Parse(active_pIndex)].radiobtn.Style = (Style)FindResource("Style_Duet_RadioButton2");
                                Duet_Profile[int.Parse(active_pIndex)].radiobtn.IsChecked = true;
                                Duet_Profile[int.Parse(active_pIndex)].active_btn.IsChecked = true;
                            }
                        }
                        else
                        {
                            if (CheckProfileIndex(SelectIndex))
                            {
                                active_pIndex = SelectIndex;
                                string str = "4" + SelectIndex;
                                SendData(str, Duet_SendMessage_Mode);
                                SendData("1", Duet_SendMessage_Mode);
                                Duet_Profile[int.Parse(active_pIndex)].radiobtn.Style = (Style)FindResource("Style_Duet_RadioButton2");
                                isOpen = true;
                                Duet_Profile[int.Parse(active_pIndex)].active_btn.IsChecked = true;
                            }
                        }
                    }
                    Mouse.OverrideCursor = null;
                }));
            }
        }

        /// <summary>
        /// btn_preview_n stops the countdown and reverts the preview the same way Execute does at
        /// zero, also resetting SelectIndex to the applied card. btn_switch_n applies the selected
        /// card without changing the primary monitor. If a profile was already applied, only the
        /// "4" selection is sent; otherwise "1" follows it.
        /// </summary>
        public void Btn_No(object sender, RoutedEventArgs e)
        {
            string strclick = ((Button)sender).Name;
            switch (strclick)
            {
                case "btn_preview_n":
                    t.Stop();
                    grid_pop_window.Visibility = Visibility.Collapsed;
                    _Duet_PopMessage.ShowText("", 0);
                    if (isOpen)
                    {
                        Duet_Profile[int.Parse(SelectIndex)].radiobtn.IsChecked = false;
                        SelectIndex = active_pIndex;
                        _scrollviewer_ListProfile.ScrollToVerticalOffset(double.Parse(active_pIndex) * 140);
                        string str = "4" + Duet_Profile[int.Parse(active_pIndex)].ProfildId;
                        SendData(str, Duet_SendMessage_Mode);
                    }
                    else
                    {
                        Mouse.OverrideCursor = Cursors.Wait;
                        SendData("2", Duet_SendMessage_Mode);
                        Mouse.OverrideCursor = null;
                    }
                    break;
                case "btn_switch_n":
                    grid_pop_window.Visibility = Visibility.Collapsed;
                    _Duet_PopMessage.ShowText("", 0);

                    close_btn.Visibility = Visibility.Collapsed;
                    apply_btn.Visibility = Visibility.Collapsed;
                    if (!IsFirst && ScreenMode == 1 && Duet_Profile.Count > 0)
                    {
                        if (isOpen)
                        {
                            if (CheckProfileIndex(SelectIndex) && CheckProfileIndex(active_pIndex))
                            {
                                Duet_Profile[int.Parse(active_pIndex)].radiobtn.Style = (Style)FindResource("Style_Duet_RadioButton");
                                Duet_Profile[int.Parse(active_pIndex)].radiobtn.IsChecked = false;
                                active_pIndex = SelectIndex;
                                string str = "4" + SelectIndex;
                                SendData(str, Duet_SendMessage_Mode);
                                Duet_Profile[int.Parse(active_pIndex)].radiobtn.Style = (Style)FindResource("Style_Duet_RadioButton2");
                                isOpen = true;
                                Duet_Profile[int.Parse(active_pIndex)].radiobtn.IsChecked = true;
                                Duet_Profile[int.Parse(active_pIndex)].active_btn.IsChecked = true;
                            }
                        }
                        else
                        {
                            if (CheckProfileIndex(SelectIndex))
                            {
                                active_pIndex = SelectIndex;
                                string str = "4" + SelectIndex;
                                SendData(str, Duet_SendMessage_Mode);
                                SendData("1", Duet_SendMessage_Mode);
                                Duet_Profile[int.Parse(active_pIndex)].radiobtn.Style = (Style)FindResource("Style_Duet_RadioButton2");
                                isOpen = true;
                                Duet_Profile[int.Parse(active_pIndex)].active_btn.IsChecked = true;
                            }
                        }
                    }
                    break;
            }
        }
        #endregion
        #endregion
        /// <summary>
        /// Sends the mode code as the payload; every caller here passes "2".
        /// </summary>
        public void SetScreenMode(string type)
        {
            SendData(type, Duet_SetScreenMode);
        }

        /// <summary>
        /// Requests the primary-monitor switch and sets IsSwitch so the resulting display event is
        /// skipped once. It also flips IsChanged: false becomes true after the first call and false
        /// again after the second.
        /// </summary>
        public void SetPrimaryMonitor()
        {
            SendData(Duet_SetPrimaryMonitor);
            IsSwitch = true;
            if (IsChanged)
            {
                IsChanged = false;
            }
            else
            {
                IsChanged = true;
            }
        }

        /// <summary>
        /// Decides whether this platform supports the feature. DuetSupport starts at a value other
        /// than 1 and becomes 1 when any Allow entry of this component's package contains the
        /// platform MKT string, ignoring case: entry "abc-x" with MKT "ABC" matches. When
        /// supported, "61" is sent and NBsupport or MBsupport is set by platform type. Exceptions
        /// are logged and leave both flags false.
        /// </summary>
        internal void SendSupport()
        {
            try
            {
                DataCenter.DuetSupport = 22;
                #region check2020package
                int Packageidx = DataCenter.PlatformInfo.PackageData.DefinePackage.FindIndex(x => x.Component.Equals(DataCenter.ComponentName));
                if (Packageidx > -1)
                {
                    //允許
                    AllList.Clear();
                    SupportContent temp = DataCenter.PlatformInfo.PackageData.DefinePackage[Packageidx].Support;
                    if (temp.Allow != null)
                    {
                        AllList.AddRange(temp.Allow);
                    }
                }
                foreach (string Item in AllList)
                {
                    if (Item.ToLowerInvariant().IndexOf(DataCenter.PlatformInfo.MKT.ToLowerInvariant()) >= 0)
                    {
                        DataCenter.DuetSupport = 1;
                    }
                }
                #endregion

                if (DataCenter.DuetSupport == 1)
                {
                    DuetSupport();
                    if (DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.NB)
                    {
                        NBsupport = true;
                    }
                    else if (DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.Mobo || DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.PID)
                    {
                        MBsupport = true;
                    }
                }
            }
            catch (Exception e)
            {
                C_Log.Print("support: " + e.Message);
            }
        }

        /// <summary>
        /// Sends the fixed payload "61" with Duet_SendMessage_Mode.
        /// </summary>
        internal void DuetSupport()
        {
            string str = "61";
            SendData(str, Duet_SendMessage_Mode);
        }

        #region SetDuetNewRecord

        /// <summary>
        /// Sends an action record to id 9999, but only when the SDK Version registry value is at
        /// least the version below. CMD_ActionData is resized through ref, so the shared DataCenter
        /// field itself changes: its leading bytes are kept and the 15-byte Bytes_SendDuetAction is
        /// copied in at offset 8, giving 23 bytes. A one-byte reply of 1 is written to the console.
        /// A version string that cannot be parsed throws and is logged.
        /// </summary>
        internal void SetDuetNewRecord()
        {
            try
            {
                string temp_sdk_version = CS_CommonAPI.C_Registry.GetKeyValue("Component\\SDK", "Version");
                if (!string.IsNullOrWhiteSpace(temp_sdk_version))
                {
                    if (new Version(temp_sdk_version) >= new Version("3.2021.0502.01"))
                    {
                        Array.Resize(ref DataCenter.CMD_ActionData, 8 + Bytes_SendDuetAction.Length);
                        Array.Copy(Bytes_SendDuetAction, 0, DataCenter.CMD_ActionData, 8, Bytes_SendDuetAction.Length);
                        byte[] bBuffer_DuetAction = C_Client.SendData(9999, DataCenter.CMD_ActionData);
                        if (bBuffer_DuetAction.Length == 1 && bBuffer_DuetAction[0] == 1)
                        {
                            Console.WriteLine("Duet Display ActionData send");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                C_Log.Print("DuetRecord:" + e.Message);
            }
        }
        #endregion

        /// <summary>
        /// True only for a non-blank decimal string from 0 to Count-1: with three cards, "2" passes
        /// while "3" and "" fail. Non-numeric text makes int.Parse throw instead of returning
        /// false.
        /// </summary>
        private bool CheckProfileIndex(string profileindex)
        {
            if (!string.IsNullOrWhiteSpace(profileindex) && int.Parse(profileindex) < Duet_Profile.Count && int.Parse(profileindex) >= 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Drags the active window. DragMove requires the left mouse button to be down, so this
        /// belongs in a mouse-down handler.
        /// </summary>
        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            Window window = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            window.DragMove();
        }
    }
}
