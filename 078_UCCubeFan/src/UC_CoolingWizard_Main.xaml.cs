/*
 * Hosts the Cube Fan page inside the Cooling Wizard and mirrors its fan mode into the shared
 * DataCenter state and the separate CW_MainWindow. The constructor builds the panel info from the
 * registry, and MainEntry asks the device whether it is connected; the first byte of the reply
 * decides whether the window is created or the panel is marked unsupported. Loading starts a
 * background loop that asks the window to refresh once a second, and unloading aborts it. Mode
 * changes travel between the four radio buttons, DataCenter.CurrentMode (0 Balance, 1 Silent, 2
 * GameMode, 3 Customize) and the window, and support changes are reported to the "Cooling Wizard"
 * module through Transfer_ToModule.
 */
using CS_CommonAPI;
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace UC_Cube_Fan
{
    /// <summary>
    /// UC_CoolingWizard_Main.xaml 的互動邏輯
    /// </summary>
    public partial class UC_CoolingWizard_Main : UserControl
    {
       
        /// <summary>
        /// Filled by InitPanelInfo and published through Tag; ChangeSupportUI later rewrites
        /// IsSupport and publishes it again.
        /// </summary>
        public CoolingWizard_PanelInfo _PanelInfo;

        /// <summary>
        /// The Cooling Wizard's fan mode; DataCenter.iCW_FanMode starts at AutoMode.
        /// </summary>
        public enum enumFanMode
        {
            AutoMode
        }

        //### 功能叫用函數 ###
        #region
        public Thread Thread_Timer;

        public UC_CoolingWizard_Main()
        {
            InitializeComponent();
            InitPanelInfo();
        }

        public void InitPanelInfo()
        {
            // The registry value counts as connected only in 1..98: 5 gives true, while 0, 99 or a
            // negative value give false.
            int iConnect = C_Registry.GetKeyIntValue(@"Component\Cube Fan", "IsConnected");
            bool bSupport = (iConnect > 0) && (iConnect < 99);

            _PanelInfo.Component = DataCenter.ComponentName;
            _PanelInfo.dblWidth = Canvas_Main.Width;
            _PanelInfo.dblHeight = Canvas_Main.Height;
            // Support needs both the Cooling Wizard flag and a connected value, so either one
            // alone leaves the panel unsupported.
            _PanelInfo.IsSupport = DataCenter.bCoolingWizard && bSupport;
            this.Tag = _PanelInfo;
        }        

        /// <summary>
        /// Must run before the control loads for the refresh thread to start, because
        /// UserControl_Loaded only starts it when iDevice is 1.
        /// </summary>
        public void MainEntry()
        {
            //取資料互動代號
            byte[] _result = C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_IsConnected);

            //處理回來耗材數據
            if (_result[0] == 1)
            {
                DataCenter.iDevice = 1;
                DataCenter.IsRunning = true;

                DataCenter.Print(@"EZ120 Initialized");
                _result[0] = 0;

                // The window is created once and reused on later connected replies.
                if (DataCenter._CW_MainWindow == null)
                    DataCenter._CW_MainWindow = new CW_MainWindow();
            }
            else
            {
                DataCenter.iDevice = 0;
                DataCenter.IsRunning = false;
                // A reply whose first byte is anything but 1 hides the panel through
                // ChangeSupportUI.
                ChangeSupportUI(false);
            }
        }
        /// <summary>
        /// UI重繪
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The Cooling Wizard counts as present whenever its registry Version value is
            // non-blank.
            DataCenter.bCoolingWizard = !(string.IsNullOrWhiteSpace(C_Registry.GetKeyValue(@"Component\Cooling Wizard", "Version")));
            // Flag 0 tells the module that nothing is waiting to be saved when the page opens.
            DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", DataCenter.ComponentName + ";0");
            DataCenter.Print("Cooling Wiazrd Loaded");
            DataCenter.IsRunning = true;

            // The null check keeps repeated Loaded events from starting a second refresh loop.
            if (DataCenter.iDevice == 1 && Thread_Timer == null)
            {
                Thread_Timer = new Thread(CW_ThreadUpdateUI);
                Thread_Timer.IsBackground = true;
                Thread_Timer.Start();
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            DataCenter.Print("Cooling Wiazrd UnLoaded");
            DataCenter.IsRunning = false;
            DataCenter.CW_Running = false;
            // The thread is aborted only if it is still running; with no device the loop was never
            // started.
            if ((DataCenter.iDevice > 0) && (Thread_Timer != null))
            {
                if (Thread_Timer.ThreadState != System.Threading.ThreadState.Stopped)
                {
                    Thread_Timer.Abort();
                    Thread_Timer = null;
                }
            }
        }
        #endregion

        /// <summary>
        /// 風扇模式切換事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadioButton_FanMode_Checked(object sender, RoutedEventArgs e)
        {
            // Acts only while bChangeMainMode is set; the radio buttons can also be checked in
            // code, as in UpdateUI, Default and Thread_TimeOut.
            if (DataCenter.bChangeMainMode)
            {
                // Each button is tested in turn, so if several read as checked the last match
                // wins, with Customize ahead of the others.
                if (RadioButton_Balance.IsChecked.Value) { DataCenter.CurrentMode = 0; } //Balance
                if (RadioButton_Silent.IsChecked.Value) { DataCenter.CurrentMode = 1; } //Silent
                if (RadioButton_GameMode.IsChecked.Value) { DataCenter.CurrentMode = 2; } //GameMode
                if (RadioButton_Customize.IsChecked.Value) { DataCenter.CurrentMode = 3; } //Customize

                if (DataCenter.Transfer_ToModule != null)
                {
                    // The unsaved-changes flag is 1 when C_Json.CheckProfile(true) reports true
                    // and 0 otherwise.
                    int iFlag = C_Json.CheckProfile(true) ? 1 : 0;
                    DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", String.Format("{0};{1}", DataCenter.ComponentName, iFlag));
                }

                // False is passed here, while Apply passes true for the same mode.
                if (DataCenter._CW_MainWindow != null)
                    DataCenter._CW_MainWindow.ApplyFanMode(DataCenter.CurrentMode, false);
            }
        }

        #region Thread Event
        /// <summary>
        /// Thread - 背景執行，定時UI更新
        /// </summary>
        public void CW_ThreadUpdateUI()
        {
            DataCenter.Print("CW_ThreadUpdateUI Start");
            //### 週期更新MODULE
            while (true)
            {
                if (DataCenter._CW_MainWindow != null)
                {
                    // The refresh is queued on the window's own dispatcher, because its controls
                    // can only be touched from that thread.
                    DataCenter._CW_MainWindow.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        DataCenter._CW_MainWindow.ThreadUpdateUI(false);
                    }));
                }
                // Join on the current thread simply sleeps for 1 s. The loop never exits on its
                // own and ends through Abort in UserControl_Unloaded, or with the process.
                Thread.CurrentThread.Join(1000);
            }
        }
        #endregion

        #region UI Update Area
        /// <summary>
        /// UI數據更新
        /// </summary>
        public void UpdateUI()
        {
            bool bModeChange = false;

            // Any mode outside 1..3 falls to Balance: a CurrentMode of 0 or 7 both check the
            // Balance buttons.
            switch (DataCenter.CurrentMode)
            {
                case 1: //Silent
                    if (DataCenter._CW_MainWindow != null)
                    {
                        // bModeChange records whether the mode name stored in sFanMode differs
                        // from the one being applied, before sFanMode is overwritten.
                        bModeChange = (DataCenter.sFanMode != "Silent");
                        DataCenter._CW_MainWindow.rdbSilent.IsChecked = true;
                        DataCenter.sFanMode = "Silent";
                    }
                    RadioButton_Silent.IsChecked = true;
                    break;
                case 2: //GameMode
                    if (DataCenter._CW_MainWindow != null)
                    {
                        bModeChange = (DataCenter.sFanMode != "GameMode");
                        DataCenter._CW_MainWindow.rdbGameMode.IsChecked = true;
                        DataCenter.sFanMode = "GameMode";
                    }
                    RadioButton_GameMode.IsChecked = true;
                    break;
                case 3: //Customize
                    if (DataCenter._CW_MainWindow != null)
                    {
                        bModeChange = (DataCenter.sFanMode != "Customize");
                        DataCenter._CW_MainWindow.rdbCustomize.IsChecked = true;
                        DataCenter.sFanMode = "Customize";
                    }
                    RadioButton_Customize.IsChecked = true;
                    break;
                default: //Balance
                    if (DataCenter._CW_MainWindow != null)
                    {
                        bModeChange = (DataCenter.sFanMode != "Balance");
                        DataCenter._CW_MainWindow.rdbBalance.IsChecked = true;
                        DataCenter.sFanMode = "Balance";
                    }
                    RadioButton_Balance.IsChecked = true;
                    break;
            }

            uc_cw_advanced.CheckBox_Switch.IsChecked = DataCenter.bMBControl;
            // When the mode is unchanged, the window's button was already checked, so WPF raises
            // no new Checked event; calling rdbMode_Checked directly still runs its handling.
            if (!bModeChange && (DataCenter._CW_MainWindow != null))
                DataCenter._CW_MainWindow.rdbMode_Checked(null, null);
        }
        #endregion

        //-----------------------------------------------------------------

        #region 按鈕控制: Default、Reset、Save、Apply
        public void Default()
        {
            // Does nothing until the window exists; otherwise it raises bResetDefault, clears the
            // switch and returns the page to Balance.
            if (DataCenter._CW_MainWindow != null)
            { 
                DataCenter.bResetDefault = true;
                uc_cw_advanced.CheckBox_Switch.IsChecked = false;
                // If Balance was not already checked, this raises the Checked event, which updates
                // CurrentMode when bChangeMainMode is set.
                RadioButton_Balance.IsChecked = true;
            }
        }

        public void Save()
        {
            // iCurIndex has to be a valid index into the profile list; MBControl is stored as 1 or
            // 0.
            C_Json.List_Profile_SycFAN[DataCenter.iCurIndex]._Mode = DataCenter.CurrentMode;
            C_Json.List_Profile_SycFAN[DataCenter.iCurIndex]._MBControl = DataCenter.bMBControl ? 1 : 0;

            // The profile entry is updated either way, but only written to storage when the window
            // exists.
            if (DataCenter._CW_MainWindow != null)
                C_Json.Save_SycFANData(true);
        }

        public void Apply()
        {
            if (DataCenter._CW_MainWindow != null)
            {
                DataCenter._CW_MainWindow.cb_AllSync.IsChecked = DataCenter.bAllSync;
                DataCenter._CW_MainWindow.ApplyFanMode(DataCenter.CurrentMode, true);

                // Only Customize (3) needs FanApply after the mode is applied.
                if (DataCenter.CurrentMode == 3)
                    DataCenter._CW_MainWindow.FanApply();
            }
        }
        #endregion

        private void Canvas_ChildContent_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        public void ChangeSupportUI(bool bsupport)
        {
            // Runs on the control's dispatcher, so it can be called from the timeout thread or
            // from MainEntry.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Acts only on a change; because IsSupport is combined with bCoolingWizard, a call
                // with true while bCoolingWizard is false leaves IsSupport false, so the next true
                // call passes this check again.
                if (_PanelInfo.IsSupport != bsupport)
                { 
                    _PanelInfo.IsSupport = DataCenter.bCoolingWizard && bsupport;
                    this.Tag = _PanelInfo;
                    DataCenter.Print(String.Format("Support : {0}", bsupport));

                    // An open fan-control settings view is closed through the window's close
                    // handler before the support state is reported.
                    if (DataCenter._CoolingWizard_Main.Grid_CW_FanControl_Setting.Visibility == Visibility.Visible)
                        DataCenter._CW_MainWindow.Button_Close_Click(null, null);

                    if (DataCenter.Transfer_ToModule != null)
                    {
                        DataCenter.Transfer_ToModule("Cooling Wizard", "ContentRefresh", DataCenter.ComponentName);
                        DataCenter.Transfer_ToModule("Cooling Wizard", "SupportStatus", _PanelInfo);
                    }

                    //偵測不到時顯示Loading動畫，逾時後關閉動畫
                    if (bsupport && DataCenter.iDevice == 0)
                    {
                        if (DataCenter.Transfer_ToModule != null)
                            DataCenter.Transfer_ToModule("Cooling Wizard", "Mask_Loading_Show", DataCenter.ComponentName);

                        DataCenter.Print("顯示 Loading 動畫");
                        DataCenter.Thread_TimeOut = new Thread(Thread_TimeOut);
                        DataCenter.Thread_TimeOut.Start();
                    }
                }
            }));
        }

        public void Thread_TimeOut()
        {
            // Ten 1-second waits give the device about 10 s to appear.
            for (int i = 0; i < 10; i++)
                Thread.CurrentThread.Join(1000);
            
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                DataCenter.Transfer_ToModule("Cooling Wizard", "Mask_Loading_Dismiss", DataCenter.ComponentName);
                DataCenter.Print("Time Out 關閉 Loading 動畫");

                //先取登錄檔狀態
                int iConnect = C_Registry.GetKeyIntValue(@"Component\Cube Fan", "IsConnected");
                // A negative value is treated as no device and sends the panel to unsupported,
                // like 0 and 99 and above.
                if(iConnect > -1)
                {
                    DataCenter.Print(">> IsConnected value: " + iConnect);
                    DataCenter.bConnected = iConnect < 99 && iConnect > 0;
                    if (DataCenter.bConnected)
                    {
                        DataCenter.Print("Display Cube Fan");
                        // The registry number itself becomes iDevice, so a value of 3 gives
                        // iDevice 3 instead of the 1 that MainEntry sets.
                        DataCenter.iDevice = iConnect;
                        DataCenter.IsRunning = true;

                        // The profile is parsed in a second dispatcher pass, and the radio button
                        // matching the mode it loaded is checked, with Balance for any value
                        // outside 1..3.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            C_Json.Parse_SycFANData(false);
                            switch (DataCenter.CurrentMode)
                            {
                                case 1:
                                    DataCenter._CoolingWizard_Main.RadioButton_Silent.IsChecked = true;
                                    break;
                                case 2:
                                    DataCenter._CoolingWizard_Main.RadioButton_GameMode.IsChecked = true;
                                    break;
                                case 3:
                                    DataCenter._CoolingWizard_Main.RadioButton_Customize.IsChecked = true;
                                    break;
                                default:
                                    DataCenter._CoolingWizard_Main.RadioButton_Balance.IsChecked = true;
                                    break;
                            }
                        }));
                    }
                    else
                        ChangeSupportUI(false);
                }
                else
                    ChangeSupportUI(false);
            }));

            // Cleared as soon as the work is queued, before the dispatcher runs it.
            DataCenter.Thread_TimeOut = null;
        }
    }
}
