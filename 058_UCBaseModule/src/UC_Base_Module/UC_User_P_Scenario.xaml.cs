/*
 * Shows and edits the per-scenario settings of the base module: which of four mode buttons is
 * checked, screen and keyboard brightness sliders, fan level and performance choice. MainEntry
 * asks the component service for the scenario record as ASCII JSON, fills the controls, and only
 * then subscribes the change handlers. While the control is loaded, a background thread rereads
 * the current scenario's KB and PB registry values every 1.5 seconds and pushes them into the
 * sliders. A slider change by the user pauses that refresh and restarts a 1.5-second debounce
 * timer whose tick sends the whole record back. A scenario switch restarts a 2-second timer that
 * sends the record with the scenario-mode command, and each send puts the serialized record after
 * a two-byte command code.
 */
using CS_CommonAPI;
using NamedPipeClientLib;
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Timer = System.Windows.Forms.Timer;

namespace UC_Base_Module
{
    /// <summary>
    /// UC_User_P_Scenario.xaml 的互動邏輯
    /// </summary>
    public partial class UC_User_P_Scenario : UserControl, INotifyPropertyChanged
    {
        private Online_GameData GameData;
        /// <summary>
        /// Record shared by the UI thread, the refresh thread and the save methods; its Index picks
        /// which N_Scenario registry key the KB and PB values are read from.
        /// </summary>
        public Scenario_Index Scenario_Info;
        /// <summary>
        /// Worker started by each shift-timer tick so the scenario-mode send runs off the UI
        /// thread.
        /// </summary>
        internal Thread Thread_Set;
        /// <summary>
        /// Refresh thread; Brightness loops only while this field still points at it, so clearing
        /// or replacing the field ends the old loop.
        /// </summary>
        private Thread Thread_Timer;
        /// <summary>
        /// Keyboard and screen brightness as loaded by MainEntry.
        /// </summary>
        private int KB_br_Value;
        private int PB_br_Value;
        /// <summary>
        /// Two-second timer that folds rapid scenario switches into a single scenario-mode send.
        /// </summary>
        private Timer shiftTimer;
        /// <summary>
        /// 1.5-second debounce for slider changes; each change restarts it, so only the values
        /// present 1.5 seconds after the last change are saved.
        /// </summary>
        private Timer KB_Timer;
        /// <summary>
        /// Filled from the service's HDR reply in MainEntry; picks the screen default in
        /// ReSetBtn_Click when DataCenter.General_Setting_P is null.
        /// </summary>
        private bool IsSupported_HDR;
        /// <summary>
        /// True from ScenarioIndex until the shift timer fires; while set, both slider handlers
        /// ignore changes, so values loaded for the new scenario are not taken as user edits.
        /// </summary>
        private bool isScenarioChange;
        /// <summary>
        /// Set only inside ScenarioIndex; KB_Timer_Tick skips its save while it is true.
        /// </summary>
        private bool isChangeUserScenario;
        /// <summary>
        /// Set when the user moves a slider; pauses the registry refresh in Brightness until
        /// KB_Timer_Tick or Unloaded clears it.
        /// </summary>
        private bool userChangeKB;
        private int _performance;
        private int _KB;
        private int _PB;
        private int _fan;
        protected virtual void OnPropertyChanged(string prop)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
        /// <summary>
        /// Starts with an empty delegate, so OnPropertyChanged can raise the event without a null
        /// check even when nothing is bound.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };
        /// <summary>
        /// Two-byte command header. GetCurrentStatus and GetSupportedFlag resize this static array
        /// and write their request text after the header, so it is shared by every instance and
        /// keeps the last request's payload.
        /// </summary>
        private static byte[] CMD_GeneralSettings = new byte[] { 0, 19 };
        private byte[] CMD_GetGameData = new byte[] { 0, 1 };
        private byte[] CMD_SetGameData = new byte[] { 0, 2 };
        private static byte[] CMD_GetScenarioData = new byte[] { 0, 5 };
        /// <summary>
        /// Resized in place by SaveScenario_InfoFile: Array.Resize keeps the first two command
        /// bytes and the JSON payload is copied in after them.
        /// </summary>
        private static byte[] CMD_SetScenarioData = new byte[] { 0, 6 };
        private static byte[] CMD_SetScenarioMode = new byte[] { 0, 18 };
        internal static byte[] CMD_SetExtremeMode = new byte[] { 1, 1 };
        internal static byte[] CMD_SetBalancedMode = new byte[] { 1, 2 };
        internal static byte[] CMD_SetSlientMode = new byte[] { 1, 3 };
        internal static byte[] CMD_SetUserMode = new byte[] { 1, 4 };
        internal static byte[] CMD_SetBatteryMode = new byte[] { 1, 5 };
        private static byte[] CMD_GetKB = new byte[] { 0, 22 };
        private static byte[] CMD_GetPB = new byte[] { 0, 23 };
        private static byte[] CMD_SetOSD_Reg = new byte[] { 0, 20 };
        public UC_User_P_Scenario()
        {
            InitializeComponent();
            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
            Loaded += UC_User_P_Scenario_Loaded;
            Unloaded += UC_User_P_Scenario_Unloaded;
            // Both timers are Windows Forms timers, so their Tick handlers run on the thread that
            // created the control. Start followed by Stop leaves each timer idle until a later
            // event restarts it.
            shiftTimer = new Timer();
            shiftTimer.Interval = 2000;
            shiftTimer.Tick += new EventHandler(ShiftTimer_Tick);
            shiftTimer.Start();
            shiftTimer.Stop();
            KB_Timer = new Timer();
            KB_Timer.Interval = 1500;
            KB_Timer.Tick += new EventHandler(KB_Timer_Tick);
            KB_Timer.Start();
            KB_Timer.Stop();
        }
        private void Current_KB_Timer_Tick(object sender, EventArgs e)
        {
        }
        private void KB_Timer_Tick(object sender, EventArgs e)
        {
            // Stopped first so the tick fires once per burst of slider changes.
            KB_Timer.Stop();
            // While ScenarioIndex is mid-switch the save is skipped, but userChangeKB is still
            // cleared below.
            if (isChangeUserScenario == false)
            {
                // Copies the current slider positions into the record and sends it with the
                // set-scenario-data command.
                Scenario_Info.KB = (int)uxSliderKeyboard.Value;
                Scenario_Info.PB = (int)uxSlider.Value;
                SaveScenario_InfoFile();
            }
            // Lets Brightness resume its periodic registry refresh.
            userChangeKB = false;
        }
        private void ShiftTimer_Tick(object sender, EventArgs e)
        {
            shiftTimer.Stop();
            // Runs SaveScenario_IndexMode on a new thread; clearing isScenarioChange afterwards
            // lets the slider handlers react again.
            Thread_Set = new Thread(SaveScenario_IndexMode);
            Thread_Set.Start();
            isScenarioChange = false;
        }
        public void ScenarioIndexWMI(int index)
        {
            // Maps a mode number to the matching DataCenter command for the main UI: 1 extreme, 2
            // balanced, 3 silent, 4 battery; any other number sends nothing. The work is queued on
            // the dispatcher, so callers on other threads can use it.
            Dispatcher.BeginInvoke(new Action(() =>
            {

                switch (index)
                {
                    case 1:
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_SetExtremeMode);
                        break;
                    case 2:
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_SetBalancedMode);
                        break;
                    case 3:
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_SetSlientMode);
                        break;
                    case 4:
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_SetBatteryMode);
                        break;
                    default:
                        break;
                }
            }));
        }
        public void ScenarioIndex(int index)
        {
            // isScenarioChange makes the slider handlers ignore the updates this switch causes,
            // and isChangeUserScenario stops KB_Timer_Tick from saving meanwhile.
            isScenarioChange = true;
            isChangeUserScenario = true;
            // Stop then Start restarts the two-second countdown, so calls within two seconds of
            // each other give one scenario-mode send carrying the last index.
            shiftTimer.Stop();
            shiftTimer.Start();
            // Checks the matching mode button and stores the index; other values change neither,
            // and the registry values for the existing index are reloaded.
            switch (index)
            {
                case 1:
                    Performance_Mode_Copy.IsChecked = true;
                    Scenario_Info.Index = 1;
                    break;
                case 2:
                    Balanced_Mode_Copy.IsChecked = true;
                    Scenario_Info.Index = 2;
                    break;
                case 3:
                    Silent_Mode_Copy.IsChecked = true;
                    Scenario_Info.Index = 3;
                    break;
                case 4:
                    Battery_Mode.IsChecked = true;
                    Scenario_Info.Index = 4; 
                    break;
                default:
                    break;
            }
            // Reads KB and PB for the new index from the registry into the record.
            getDetail();
            // The queued slider update runs after this method returns; isScenarioChange is still
            // set then, so the ValueChanged handlers return early.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                uxSliderKeyboard.Value = Scenario_Info.KB;
                uxSlider.Value = Scenario_Info.PB;
            }));
            isChangeUserScenario = false;
        }
        public int MainEntry()
        {
            // Requests the scenario record. An empty reply leaves the record and every control
            // untouched, and the method returns 9999 either way.
            byte[] recvData = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, CMD_GetScenarioData);
            if (recvData.Length > 0)
            {
                // The reply is ASCII JSON, deserialized into a new record that replaces the
                // current one.
                Scenario_Info = CS_CommonAPI.EX_JSON.JSONDeSerializer<Scenario_Index>(Encoding.ASCII.GetString(recvData));
                Fan = Scenario_Info.Fan;
                uxPerformance.SelectedIndex = Scenario_Info.Performance;
                Performance = Scenario_Info.Performance;
                uxSliderKeyboard.Value = Scenario_Info.KB;
                uxSlider.Value = Scenario_Info.PB;
                KB = Scenario_Info.KB;
                PB = Scenario_Info.PB;
                KB_br_Value = KB;
                PB_br_Value = PB;
                // Only checks the button for the stored index; an index of 0 or 5 checks none.
                switch (Scenario_Info.Index)
                {
                    case 1:
                        Performance_Mode_Copy.IsChecked = true;
                        break;
                    case 2:
                        Balanced_Mode_Copy.IsChecked = true;
                        break;
                    case 3:
                        Silent_Mode_Copy.IsChecked = true;
                        break;
                    case 4:
                        Battery_Mode.IsChecked = true;
                        break;
                    default:
                        break;
                }
                // Handlers are attached after the initial values are set, so filling the controls
                // here does not start the debounce timer.
                uxSliderKeyboard.ValueChanged += new RoutedPropertyChangedEventHandler<double>(uxSliderKeyboard_ValueChanged);
                // The fan choice is shown only when the High_Fan value is present; otherwise its
                // row is collapsed and no fan handler is attached.
                if (!string.IsNullOrWhiteSpace(CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Base Module\Scenario\", "High_Fan")))
                {
                    uxFan.SelectedIndex = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\1_Scenario\", "Fan");
                    uxFan.SelectionChanged += UxFan_SelectionChanged1;
                }
                else
                {
                    uxFanItem.Visibility = Visibility.Collapsed;
                }
                uxSlider.ValueChanged += UxSlider_ValueChanged;
                // GetSupportedFlag reports true unless the service explicitly answers
                // NotSupported.
                IsSupported_HDR = GetSupportedFlag("HDR");
            }
            return 9999;
        }
        private void UxSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

            // Updates caused by a scenario switch are ignored.
            if (isScenarioChange == true)
            {
                return;
            }
            // Compares with the stored PB for the current scenario, so updates that only echo the
            // registry, such as those queued by Brightness, do not count as user changes. Example:
            // registry PB 40 and slider set to 40 does nothing; dragging to 55 pauses the refresh
            // and restarts the debounce.
            if (getPB_Value() != (int)uxSlider.Value)
            {
                userChangeKB = true;
                KB_Timer.Stop();
                KB_Timer.Start();
            }
        }
        private void UC_User_P_Scenario_Unloaded(object sender, RoutedEventArgs e)
        {
            if (Thread_Timer != null)
            {
                // Interrupt wakes Brightness from its sleep, and clearing the field makes its
                // while test fail.
                Thread_Timer.Interrupt();
                Thread_Timer = null;
            }
            // A pending slider save is dropped when the control unloads.
            KB_Timer.Stop();
            userChangeKB = false;
            Scenario_Info.IsLoad = false;
        }
        private void UC_User_P_Scenario_Loaded(object sender, RoutedEventArgs e)
        {
            // A fresh refresh thread starts on every load; any older loop still running stops
            // because it no longer matches Thread_Timer.
            Thread_Timer = new Thread(Brightness);
            Thread_Timer.Start();
            Scenario_Info.IsLoad = true;
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
        }
        #region 切換模式
        /// <summary>
        /// Mode buttons only send the matching command to the main UI; they do not change
        /// Scenario_Info themselves.
        /// </summary>
        private void Performance_Mode_Copy_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_SetExtremeMode);
        }
        private void Balanced_Mode_Copy_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_SetBalancedMode);
        }
        private void Silent_Mode_Copy_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_SetSlientMode);
        }
        private void Battery_Mode_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_SetBatteryMode);
        }
        #endregion
        #region 記錄用戶指令
        private void uxSliderKeyboard_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (isScenarioChange == true)
            {
                return;
            }

            // Same registry comparison as the screen slider, using the stored KB for the current
            // scenario.
            if (getKB_Value() != (int)uxSliderKeyboard.Value)
            {
                userChangeKB = true;
                KB_Timer.Stop();
                KB_Timer.Start();
            }
        }
        /// <summary>
        /// Bindable copies of record fields, each raising PropertyChanged under its own name; set
        /// from MainEntry and, for Performance, also from ReSetBtn_Click.
        /// </summary>
        public int Performance
        {
            get => _performance;
            set
            {
                _performance = value;
                OnPropertyChanged("Performance");
            }
        }

        public int KB
        {
            get => _KB;
            set
            {
                _KB = value;
                OnPropertyChanged("KB");
            }
        }

        public int PB
        {
            get => _PB;
            set
            {
                _PB = value;
                OnPropertyChanged("PB");
            }
        }

        public int Fan
        {
            get => _fan;
            set
            {
                _fan = value;
                OnPropertyChanged("Fan");
            }
        }
        private void UxFan_SelectionChanged1(object sender, SelectionChangedEventArgs e)
        {
            NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            // SelectedIndex -1 means no item is selected; only a real selection is counted and
            // written to the Fan value of the 1_Scenario key.
            if (uxFan.SelectedIndex != -1)
            {
                setRecord("4a");
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKLM, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\1_Scenario", "Fan", uxFan.SelectedIndex.ToString());
            }
            // The record is sent even when nothing is selected.
            SaveScenario_InfoFile();
        }
        private static void setRecord(string key)
        {
            NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            string keyPath = @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\Record";
            // Usage counter for the given key: a read of -1 starts the count at 1, any other value
            // is written back one higher, so 4 becomes 5.
            int keyValue = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\Record", key);
            if (keyValue.ToString() == "-1")
            {
                keyValue = 1;
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKLM, keyPath, key, keyValue.ToString());
            }
            else
            {
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKLM, keyPath, key, (Convert.ToInt32(keyValue) + 1).ToString());
            }
        }
        #endregion

        #region GetCurrentStatus
        private int GetCurrentStatus(string name)
        {
            // Request text is Get;name in UTF-8, written after the two-byte header of the shared
            // general-settings buffer.
            byte[] valueData = Encoding.UTF8.GetBytes(String.Join(";", new String[2] { "Get", name }));
            Array.Resize(ref CMD_GeneralSettings, 2 + valueData.Length);
            Array.Copy(valueData, 0, CMD_GeneralSettings, 2, valueData.Length);
            byte[] replyData = null;
            replyData = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, CMD_GeneralSettings);
            if (replyData.Length > 0)
            {
                string[] replyText = Encoding.UTF8.GetString(replyData).Split(';');
                // Only a reply of the form Get;name;value with a positive integer is accepted:
                // Get;HDR;3 gives 3, while a zero, negative, non-numeric, mismatched or empty
                // reply gives 0.
                if (replyText != null && replyText.Length > 2 && replyText[0].Equals("Get") && replyText[1].Equals(name) && Int32.TryParse(replyText[2], out Int32 value) && value > 0)
                {
                    return value;
                }
            }
            return 0;
        }
        #endregion  
        private void Brightness()
        {
            while (Thread_Timer == Thread.CurrentThread)
            {
                // Skipped while the user is adjusting a slider, so polling does not pull the
                // slider back to the stored value before the debounce save.
                if (userChangeKB == false)
                {
                    // Indices 0 through 5 each read their own N_Scenario key; any other index
                    // leaves KB and PB as they are.
                    switch (Scenario_Info.Index)
                    {
                        case 0:
                            Scenario_Info.KB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\0_Scenario\", "KB");
                            Scenario_Info.PB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\0_Scenario\", "PB");
                            break;
                        case 1:
                            Scenario_Info.KB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\1_Scenario\", "KB");
                            Scenario_Info.PB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\1_Scenario\", "PB");
                            break;
                        case 2:
                            Scenario_Info.KB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\2_Scenario\", "KB");
                            Scenario_Info.PB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\2_Scenario\", "PB");
                            break;
                        case 3:
                            Scenario_Info.KB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\3_Scenario\", "KB");
                            Scenario_Info.PB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\3_Scenario\", "PB");
                            break;
                        case 4:
                            Scenario_Info.KB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\4_Scenario\", "KB");
                            Scenario_Info.PB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\4_Scenario\", "PB");
                            break;
                        case 5:
                            Scenario_Info.KB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\5_Scenario\", "KB");
                            Scenario_Info.PB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\5_Scenario\", "PB");
                            break;
                        default:
                            break;
                    }
                    // Slider updates go through the dispatcher because this loop runs on a
                    // background thread.
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        uxSliderKeyboard.Value = Scenario_Info.KB;
                        uxSlider.Value = Scenario_Info.PB;
                    }));
                    // Checked again because the user may have moved a slider while the registry
                    // was being read; the reply to the KB request is discarded.
                    if (userChangeKB == false)
                    {
                        CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, CMD_GetKB);
                    }
                }
                // Unloaded interrupts the sleep. The loop then continues and exits at the while
                // test, because Unloaded cleared Thread_Timer or a newer refresh thread replaced this one.
                try
                {
                    Thread.Sleep(1500);
                }
                catch (ThreadInterruptedException) { continue; }
                catch (ThreadAbortException) { continue; }
                finally { Console.WriteLine("Thread '{0}' executing finally block.", Thread.CurrentThread.Name); }
            }
        }
        private int getPB_Value()
        {
            // Reads PB from the N_Scenario key for indices 0 to 5; any other index gives 0, so a
            // slider at 0 then counts as unchanged.
            int value = 0;
            switch (Scenario_Info.Index)
            {
                case 0:
                    value = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\0_Scenario\", "PB");
                    break;
                case 1:
                    value = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\1_Scenario\", "PB");
                    break;
                case 2:
                    value = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\2_Scenario\", "PB");
                    break;
                case 3:
                    value = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\3_Scenario\", "PB");
                    break;
                case 4:
                    value = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\4_Scenario\", "PB");
                    break;
                case 5:
                    value = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\5_Scenario\", "PB");
                    break;
                default:
                    break;
            }
            return value;
        }
        private int getKB_Value()
        {
            // Same lookup as getPB_Value, for the KB value.
            int value = 0;
            switch (Scenario_Info.Index)
            {
                case 0:
                    value = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\0_Scenario\", "KB");
                    break;
                case 1:
                    value = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\1_Scenario\", "KB");
                    break;
                case 2:
                    value = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\2_Scenario\", "KB");
                    break;
                case 3:
                    value = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\3_Scenario\", "KB");
                    break;
                case 4:
                    value = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\4_Scenario\", "KB");
                    break;
                case 5:
                    value = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\5_Scenario\", "KB");
                    break;
                default:
                    break;
            }
            return value;
        }
        private void getDetail()
        {
            // Same registry reads as one Brightness pass, but synchronous and without touching the
            // sliders; an unknown index leaves the record unchanged.
            switch (Scenario_Info.Index)
            {
                case 0:
                    Scenario_Info.KB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\0_Scenario\", "KB");
                    Scenario_Info.PB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\0_Scenario\", "PB");
                    break;
                case 1:
                    Scenario_Info.KB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\1_Scenario\", "KB");
                    Scenario_Info.PB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\1_Scenario\", "PB");
                    break;
                case 2:
                    Scenario_Info.KB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\2_Scenario\", "KB");
                    Scenario_Info.PB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\2_Scenario\", "PB");
                    break;
                case 3:
                    Scenario_Info.KB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\3_Scenario\", "KB");
                    Scenario_Info.PB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\3_Scenario\", "PB");
                    break;
                case 4:
                    Scenario_Info.KB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\4_Scenario\", "KB");
                    Scenario_Info.PB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\4_Scenario\", "PB");
                    break;
                case 5:
                    Scenario_Info.KB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\5_Scenario\", "KB");
                    Scenario_Info.PB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\5_Scenario\", "PB");
                    break;
                default:
                    break;
            }
        }
        private void SaveScenario_IndexMode()
        {
            // Serializes the whole record to ASCII JSON and appends it after the two-byte
            // scenario-mode command; runs on Thread_Set.
            byte[] valueData = Encoding.ASCII.GetBytes(EX_JSON.JSONSerializer<Scenario_Index>(Scenario_Info));
            Array.Resize(ref CMD_SetScenarioMode, 2 + valueData.Length);
            Array.Copy(valueData, 0, CMD_SetScenarioMode, 2, valueData.Length);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, CMD_SetScenarioMode);
        }
        private void SaveScenario_InfoFile()
        {
            // Same framing with the set-scenario-data command; used by the debounce tick and the
            // fan handler.
            byte[] valueData = Encoding.ASCII.GetBytes(EX_JSON.JSONSerializer<Scenario_Index>(Scenario_Info));
            Array.Resize(ref CMD_SetScenarioData, 2 + valueData.Length);
            Array.Copy(valueData, 0, CMD_SetScenarioData, 2, valueData.Length);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, CMD_SetScenarioData);
        }
        public void SaveOSD_Mode()
        {
            // Same framing, sent with the OSD registry command.
            byte[] valueData = Encoding.ASCII.GetBytes(EX_JSON.JSONSerializer<Scenario_Index>(Scenario_Info));
            Array.Resize(ref CMD_SetOSD_Reg, 2 + valueData.Length);
            Array.Copy(valueData, 0, CMD_SetOSD_Reg, 2, valueData.Length);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, CMD_SetOSD_Reg);
        }

        #region 螢幕亮度微調
        //********************************************************************** 
        //**  增加螢幕亮度                                                    **
        //********************************************************************** 
        private void UxRightBtn_Click(object sender, RoutedEventArgs e)
        {
            if (uxSlider.Value >= uxSlider.MaxWidth)
            {
                return;
            }
            // Each click moves the screen slider by one, which goes through ValueChanged and the
            // usual debounce.
            uxSlider.Value++;
        }
        //********************************************************************** 
        //**  減少螢幕亮度                                                    **
        //********************************************************************** 
        private void UxLeftBtn_Click(object sender, RoutedEventArgs e)
        {

            if (uxSlider.Value >= uxSlider.MaxWidth)
            {
                return;
            }
            uxSlider.Value--;
        }
        #endregion
        #region 鍵盤亮度微調

        //**********************************************************************   
        //**  增加鍵盤亮度                                                    **
        //**********************************************************************  
        private void UxRightBtnKB_Click(object sender, RoutedEventArgs e)
        {

            if (uxSliderKeyboard.Value >= uxSliderKeyboard.MaxWidth)
            {
                return;
            }
            // Each click moves the keyboard slider by one; its ValueChanged handler takes care of
            // saving.
            uxSliderKeyboard.Value++;
        }
        //********************************************************************** 
        //**  減少鍵盤亮度                                                    **
        //********************************************************************** 
        private void UxLeftBtnKB_Click(object sender, RoutedEventArgs e)
        {
            if (uxSliderKeyboard.Value >= uxSliderKeyboard.MaxWidth)
            {
                return;
            }
            uxSliderKeyboard.Value--;
        }
        #endregion
        #region GetSupportedFlag
        private bool GetSupportedFlag(string name)
        {
            byte[] valueData = Encoding.UTF8.GetBytes(String.Join(";", new String[2] { "IsSupport", name }));
            Array.Resize(ref CMD_GeneralSettings, 2 + valueData.Length);
            Array.Copy(valueData, 0, CMD_GeneralSettings, 2, valueData.Length);
            // Defaults to supported: an empty reply, a malformed one, or any third field other
            // than NotSupported keeps true, and only IsSupport;name;NotSupported returns false.
            bool supported = true;
            byte[] replyData = null;
            replyData = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, CMD_GeneralSettings);
            if (replyData.Length > 0)
            {
                string[] replyText = Encoding.UTF8.GetString(replyData).Split(';');
                if (replyText != null && replyText.Length > 2 && replyText[0].Equals("IsSupport") && replyText[1].Equals(name) && replyText[2].Equals("NotSupported"))
                {
                    supported = false;
                }
            }
            return supported;
        }
        #endregion

        private void ReSetBtn_Click(object sender, RoutedEventArgs e)
        {
            // Restores defaults for the current scenario. For indices 0 to 3 the screen default is
            // 69 when HDR is supported and 40 otherwise, with the HDR flag taken from
            // DataCenter.General_Setting_P when that exists and from this control's own flag
            // otherwise.
            switch (Scenario_Info.Index)
            {
                case 0:
                    if (DataCenter.General_Setting_P != null)
                    {
                        if (DataCenter.General_Setting_P.IsSupported_HDR)
                        {
                            uxSlider.Value = 69;
                        }
                        else
                        {
                            uxSlider.Value = 40;
                        }
                    }
                    else
                    {
                        if (IsSupported_HDR)
                        {
                            uxSlider.Value = 69;
                        }
                        else
                        {
                            uxSlider.Value = 40;
                        }
                    }
                    // Keyboard default is 0 for index 0 and 3 for indices 1 to 3.
                    uxSliderKeyboard.Value = 0;
                    break;
                case 1:
                    if (DataCenter.General_Setting_P != null)
                    {
                        if (DataCenter.General_Setting_P.IsSupported_HDR)
                        {
                            uxSlider.Value = 69;
                        }
                        else
                        {
                            uxSlider.Value = 40;
                        }
                    }
                    else
                    {
                        if (IsSupported_HDR)
                        {
                            uxSlider.Value = 69;
                        }
                        else
                        {
                            uxSlider.Value = 40;
                        }
                    }
                    uxSliderKeyboard.Value = 3;
                    // Index 1 also resets the fan choice; when the fan handler is attached, this
                    // sends the record through it.
                    uxFan.SelectedIndex = 0;
                    break;
                case 2:
                    if (DataCenter.General_Setting_P != null)
                    {
                        if (DataCenter.General_Setting_P.IsSupported_HDR)
                        {
                            uxSlider.Value = 69;
                        }
                        else
                        {
                            uxSlider.Value = 40;
                        }
                    }
                    else
                    {
                        if (IsSupported_HDR)
                        {
                            uxSlider.Value = 69;
                        }
                        else
                        {
                            uxSlider.Value = 40;
                        }
                    }

                    uxSliderKeyboard.Value = 3;
                    break;
                case 3:
                    if (DataCenter.General_Setting_P != null)
                    {
                        if (DataCenter.General_Setting_P.IsSupported_HDR)
                        {
                            uxSlider.Value = 69;
                        }
                        else
                        {
                            uxSlider.Value = 40;
                        }
                    }
                    else
                    {
                        if (IsSupported_HDR)
                        {
                            uxSlider.Value = 69;
                        }
                        else
                        {
                            uxSlider.Value = 40;
                        }
                    }
                    // Index 3 also resets performance to 2, in both the record and the bound
                    // property.
                    Scenario_Info.Performance = 2;
                    uxSliderKeyboard.Value = 3;
                    Performance = Scenario_Info.Performance;
                    break;
                case 4:
                    // Indices 4 and 5 use fixed values with the keyboard at 0: screen 10 for index
                    // 4 and 40 for index 5.
                    uxSliderKeyboard.Value = 0;
                    uxSlider.Value = 10;
                    break;
                case 5:
                    uxSliderKeyboard.Value = 0;
                    uxSlider.Value = 40;
                    break;
                default:
                    break;
            }
            // The record takes the reset slider values directly; the sliders' ValueChanged
            // handlers may also start the debounce save when these values differ from the
            // registry.
            Scenario_Info.KB = (int)uxSliderKeyboard.Value;
            Scenario_Info.PB = (int)uxSlider.Value;
        }
        private void UxFan1_Click(object sender, RoutedEventArgs e)
        {
            UC_P_AdvanceFan_Window window = new UC_P_AdvanceFan_Window();
            // The active window owns the dialog and also supplies its position below.
            window.Owner = Application.Current.Windows.OfType<Window>().Where(x => x.IsActive).SingleOrDefault();
            // Size 3264 by 1836 is passed through C_ScreenView.TransferWindowSize; ShowDialog
            // blocks until the dialog closes.
            C_ScreenView.TransferWindowSize(window, 3264, 1836);
            C_ScreenView.TransferWindowPostion(window, Application.Current.Windows.OfType<Window>().Where(x => x.IsActive).SingleOrDefault().Left, Application.Current.Windows.OfType<Window>().Where(x => x.IsActive).SingleOrDefault().Top);
            window.ShowDialog();
        }
        private void Grid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        private void TextBlock_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            TextBlock textBlock = sender as TextBlock;
            // A null Tag marks a text block not yet scaled; setting it to false makes the scaling
            // run once per block.
            if (textBlock.Tag == null)
            {
                textBlock.Tag = false;
                // Font 36 and margin 50 are scaled by the main window height over 1836, so a
                // 918-pixel-high window gives font 18 and margin 25.
                textBlock.FontSize = Application.Current.MainWindow.ActualHeight / 1836 * 36;
                double margin = Double.Parse("50") * Application.Current.MainWindow.ActualHeight / 1836;
                textBlock.Margin = new Thickness(margin, margin, margin, margin);
            }
        }
    }
}
