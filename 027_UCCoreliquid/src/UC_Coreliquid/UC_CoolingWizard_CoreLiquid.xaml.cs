/*
 * Hosts a cooling panel where the user picks a fan mode, and keeps a separate cooling window
 * refreshed while the panel is shown. On load, MainData.iDevice selects one of two layouts and one
 * of two shared window instances in DataCenter. The load step parses profile data, checks the
 * radio button for MainData.CurrentMode, and starts a background thread that queues that window's
 * ThreadUpdateUI on its dispatcher about once a second. The radio handlers write the chosen mode
 * to MainData.CurrentMode, report the profile's saved state through Transfer_ToModule and forward
 * the mode to the window. Default and Apply act on whichever window instances exist, and unloading
 * resets the page flags and aborts the refresh thread.
 */
using CS_CommonAPI;
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Text;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;


namespace UC_Coreliquid
{
    public partial class UC_CoolingWizard_Corequid : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Carries the component name, canvas size and support flag, and is stored in Tag so code
        /// holding only the control can read it; Tag is reassigned whenever IsSupport changes.
        /// </summary>
        public CoolingWizard_PanelInfo _PanelInfo = new CoolingWizard_PanelInfo();
        /// <summary>
        /// Null means no refresh thread exists; Loaded starts one only when this is null, and
        /// Unloaded sets it back to null after aborting, so the next load starts a new thread.
        /// </summary>
        public Thread Thread_Timer;

        public UC_CoolingWizard_Corequid()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because InitPanelInfo reads the size of
            // Canvas_Main.
            InitPanelInfo();
        }
        public void InitPanelInfo()
        {
            _PanelInfo.Component = DataCenter.ComponentName;
            _PanelInfo.dblWidth = this.Canvas_Main.Width;
            _PanelInfo.dblHeight = this.Canvas_Main.Height;

            // Needs both the feature flag and a positive device code; for example, iDevice 0 gives
            // false even when bCoolingWizard is true.
            _PanelInfo.IsSupport = MainData.bCoolingWizard &&  MainData.iDevice > 0;

            this.Tag = _PanelInfo;
            // IsSupport already equals the argument here, so when the queued check runs it finds
            // no difference and does nothing, unless IsSupport changed before the dispatcher
            // reached it.
            ChangeSupportUI(_PanelInfo.IsSupport);
        }

        internal void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DataCenter.Print("Cooling Wiazrd Loaded");
            MainData.bUploading = false;
            MainData.bOnCoolingWizardPage = true;

            Coreliquid_Title.Text = DataCenter._MainUI.sTitleSeries;
            // Codes 1, 2 and 4 are handled; any other value, including 0 and 3, changes no layout,
            // creates no window and starts no thread.
            switch (MainData.iDevice)
            {
                case 1://K
                    Grid_K_Series.Visibility = Visibility.Visible;
                    Grid_S_Series.Visibility = Visibility.Hidden;
                    // A window is created only when the feature is on, CurrentMode is 0 or less,
                    // and no instance exists yet; otherwise the existing instance is reused, or
                    // none exists and UpdateUI and the refresh loop skip it.
                    if (MainData.bCoolingWizard && MainData.CurrentMode <= 0 && DataCenter.cw_main_window == null)
                    {
                        DataCenter.cw_main_window = new CW_MainWindow();
                    }
                    // Profile data is parsed before UpdateUI reads MainData.CurrentMode.
                    EX_ProfileData.Parse(false);
                    // Passes false as bset to ApplyFanMode, whereas Apply passes true.
                    UpdateUI(false);
                    if (this.Thread_Timer == null)
                    {
                        Thread_Timer = new Thread(CW_ThreadUpdateUI);
                        Thread_Timer.IsBackground = true;
                        Thread_Timer.Start();
                    }
                    break;

                case 2://S
                case 4://D80
                    // Set for both code 2 and code 4; nothing in this class clears it.
                    DataCenter.bSseries = true;
                    Grid_K_Series.Visibility = Visibility.Hidden;
                    Grid_S_Series.Visibility = Visibility.Visible;
                    if (MainData.bCoolingWizard && MainData.CurrentMode <= 0 && DataCenter.cw_main_window_s == null)
                    {
                        DataCenter.cw_main_window_s = new CW_MainWindow_S();
                    }
                    EX_ProfileData.Parse(false);
                    UpdateUI(false);
                    if (this.Thread_Timer == null)
                    {
                        Thread_Timer = new Thread(CW_ThreadUpdateUI_S);
                        Thread_Timer.IsBackground = true;
                        Thread_Timer.Start();
                    }
                    break;
            }
        }

        internal void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            DataCenter.Print("Cooling Wiazrd UnLoaded");
            MainData.bUploading = true;
            MainData.bOnCoolingWizardPage = false;
            // The refresh loop has no exit of its own, so it ends here or when the process exits.
            // The thread is a background thread, so it does not keep the process running.
            if (0 < MainData.iDevice && this.Thread_Timer != null && this.Thread_Timer.ThreadState != System.Threading.ThreadState.Stopped)
            {
                // Clearing the field after the abort lets a later load pass the null check and
                // start a new thread.
                this.Thread_Timer.Abort();
                this.Thread_Timer = null;
            }


       
        }

        private void RadioButton_FanMode_Checked(object sender, RoutedEventArgs e)
        {
            // While the lock is set, checking a button leaves the mode unchanged and sends
            // nothing.
            if (!MainData.bLockFanModeButton)
            {
                // These are separate ifs, so the last checked button wins; in one radio group only
                // one is checked, e.g. Silent gives 1, and if none is checked CurrentMode stays as
                // it was.
                if (RadioButton_Balance.IsChecked.Value) MainData.CurrentMode = 0;
                if (RadioButton_Silent.IsChecked.Value) MainData.CurrentMode = 1;
                if (RadioButton_GameMode.IsChecked.Value) MainData.CurrentMode = 2;
                if (RadioButton_GIMode.IsChecked.Value) MainData.CurrentMode = 3;
                if (RadioButton_Customize.IsChecked.Value) MainData.CurrentMode = 4;

                // The payload is the component name, a semicolon, then 1 or 0 from
                // CheckProfile(true), for example "Name;1".
                if (DataCenter.Transfer_ToModule != null)
                    DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus",
                        string.Format("{0};{1}", DataCenter.ComponentName, EX_ProfileData.CheckProfile(true) ? 1 : 0));

                // Only the K window gets the new mode from this handler; the S handler forwards to
                // the S window.
                if (DataCenter.cw_main_window != null) DataCenter.cw_main_window.ApplyFanMode(MainData.CurrentMode);
            }
        }

        private void RadioButton_FanMode_Checked_S(object sender, RoutedEventArgs e)
        {
            if (!MainData.bLockFanModeButton)
            {
                if (RadioButton_Balance_S.IsChecked.Value) MainData.CurrentMode = 0;
                if (RadioButton_Silent_S.IsChecked.Value) MainData.CurrentMode = 1;
                if (RadioButton_GameMode_S.IsChecked.Value) MainData.CurrentMode = 2;
                // The S layout has no GI button, so this handler never sets mode 3.
                if (RadioButton_Customize_S.IsChecked.Value) MainData.CurrentMode = 4;

                if (DataCenter.Transfer_ToModule != null)
                    DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus",
                        string.Format("{0};{1}", DataCenter.ComponentName, EX_ProfileData.CheckProfile(true) ? 1 : 0));

                if (DataCenter.cw_main_window_s != null) DataCenter.cw_main_window_s.ApplyFanMode(MainData.CurrentMode);
            }
        }

        public void CW_ThreadUpdateUI()
        {
            DataCenter.Print("CW_ThreadUpdateUI K Start");
            // Joining the current thread never completes, so Join(1000) acts as a one-second wait
            // between refreshes.
            while (true)
            {
                if (DataCenter.cw_main_window != null)
                {
                    // BeginInvoke queues the refresh on the window's own UI thread without
                    // waiting; the lambda reads DataCenter.cw_main_window again when it runs.
                    DataCenter.cw_main_window.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        DataCenter.cw_main_window.ThreadUpdateUI();

                    }));
                }

                Thread.CurrentThread.Join(1000);
            }
        }

        public void CW_ThreadUpdateUI_S()
        {
            DataCenter.Print("CW_ThreadUpdateUI S/D Start");
            while (true)
            {
                if (DataCenter.cw_main_window_s != null)
                {
                    DataCenter.cw_main_window_s.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        DataCenter.cw_main_window_s.ThreadUpdateUI();

                    }));
                }

                Thread.CurrentThread.Join(1000);
            }
        }

        /// <summary>
        /// The K window is checked first, so if both instances exist only the K one is updated.
        /// Mode 3 affects only the K window, and modes outside 0 to 4 do nothing.
        /// </summary>
        public void UpdateUI(bool bset = true)
        {
            switch (MainData.CurrentMode)
            {
                case 0:
                    if (DataCenter.cw_main_window != null)
                    {
                        RadioButton_Balance.IsChecked = true;
                        DataCenter.cw_main_window.ApplyFanMode(0, bset);
                    }
                    else if (DataCenter.cw_main_window_s != null)
                    {
                        RadioButton_Balance_S.IsChecked = true;
                        DataCenter.cw_main_window_s.ApplyFanMode(0, bset);
                    }
                    break;

                case 1:
                    if (DataCenter.cw_main_window != null)
                    {
                        RadioButton_Silent.IsChecked = true;
                        DataCenter.cw_main_window.ApplyFanMode(1, bset);
                    }
                    else if (DataCenter.cw_main_window_s != null)
                    {
                        RadioButton_Silent_S.IsChecked = true;
                        DataCenter.cw_main_window_s.ApplyFanMode(1, bset);
                    }
                    break;

                case 2:
                    if (DataCenter.cw_main_window != null)
                    {
                        RadioButton_GameMode.IsChecked = true;
                        DataCenter.cw_main_window.ApplyFanMode(2, bset);
                    }
                    else if (DataCenter.cw_main_window_s != null)
                    {
                        RadioButton_GameMode_S.IsChecked = true;
                        DataCenter.cw_main_window_s.ApplyFanMode(2, bset);
                    }
                    break;

                case 3: //GI
                    if (DataCenter.cw_main_window != null)
                    {
                        RadioButton_GIMode.IsChecked = true;
                        DataCenter.cw_main_window.ApplyFanMode(3, bset);
                    }
                    break;

                case 4:
                    if (DataCenter.cw_main_window != null)
                    {
                        RadioButton_Customize.IsChecked = true;
                        DataCenter.cw_main_window.ApplyFanMode(4, bset);
                    }
                    else if (DataCenter.cw_main_window_s != null)
                    {
                        RadioButton_Customize_S.IsChecked = true;
                        DataCenter.cw_main_window_s.ApplyFanMode(4, bset);
                    }
                    break;

               
            }
        }

        public void Default()
        {
            if (DataCenter.cw_main_window != null) DataCenter.cw_main_window.Button_FanDefault_Click(null, null);
            if (DataCenter.cw_main_window_s != null) DataCenter.cw_main_window_s.Button_FanDefault_Click(null, null);
            // Both windows are reset before the mode returns to 0, and UpdateUI(false) then checks
            // Balance on whichever layout has a window.
            MainData.CurrentMode = 0;

            UpdateUI(false);
        }

        public void Apply()
        {
            if (DataCenter.cw_main_window != null)
            {
                // Passes bset true, unlike the UpdateUI(false) calls made on load and reset.
                DataCenter.cw_main_window.ApplyFanMode(MainData.CurrentMode, true);

                // Only the K path notifies main_window; the S path below has no equivalent step.
                if (MainData.bByModule)
                {
                    if (DataCenter.main_window != null) DataCenter.main_window.UpdateFanMode();
                }

                // Mode 4, the customize mode, also needs FanApply, which the other modes skip.
                if (MainData.CurrentMode == 4) DataCenter.cw_main_window.FanApply();
            }
            if (DataCenter.cw_main_window_s != null)
            {
                DataCenter.cw_main_window_s.ApplyFanMode(MainData.CurrentMode, true);

                if (MainData.CurrentMode == 4) DataCenter.cw_main_window_s.FanApply();
            }
            
        }

        private void Canvas_ChildContent_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        public void ChangeSupportUI(bool bsupport)
        {
            // The whole body runs later on this control's dispatcher, so callers on any thread can
            // use it, and Tag does not change before the callback runs.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (_PanelInfo.IsSupport != bsupport)
                {
                    // The stored value also requires bCoolingWizard, so passing true while the
                    // feature is off stores false.
                    _PanelInfo.IsSupport = MainData.bCoolingWizard && bsupport;
                    this.Tag = _PanelInfo;

                    // Reads visibility from the shared instance in DataCenter, which may be
                    // another control than this one, and closes the settings through both windows
                    // when it is visible.
                    if (DataCenter._CoolingWizard_Corequid.Grid_CW_FanControl_Setting.Visibility == Visibility.Visible)
                    {
                        if (DataCenter.cw_main_window != null) DataCenter.cw_main_window.Button_Close_Click(null, null);
                        if (DataCenter.cw_main_window_s != null) DataCenter.cw_main_window_s.Button_Close_Click(null, null);
                    }

                    // Modules are told to refresh first and then receive the updated panel info.
                    if (DataCenter.Transfer_ToModule != null)
                    {
                        DataCenter.Transfer_ToModule("Cooling Wizard", "ContentRefresh", DataCenter.ComponentName);
                        DataCenter.Transfer_ToModule("Cooling Wizard", "SupportStatus", _PanelInfo);
                    }
                }
            }));
        }


        private void btn_OK(object sender, RoutedEventArgs e)
        {
            Grid_PopNotifyMessage.Visibility = Visibility.Hidden;
            // The message is these eight fixed bytes followed by the UTF-8 bytes of "Utility", 15
            // bytes in all.
            byte[] qrymsg = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x05 };
            var tmpcomp = System.Text.Encoding.UTF8.GetBytes("Utility");
            // Growing the array to 8 plus the text length makes room for the text, which is copied
            // in from index 8.
            Array.Resize(ref qrymsg, 8 + tmpcomp.Length);
            Array.Copy(tmpcomp, 0, qrymsg, 8, tmpcomp.Length);
            DataCenter.Transfer_ToUI("MainUI", qrymsg);
        }


    }
}
