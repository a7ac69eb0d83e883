/*
 * Hosts the fan-mode panel for a cooling wizard. Three radio buttons pick the fan mode: one
 * follows a central controller, one hands control to the BIOS, and one (Customize) shows per-fan
 * controls. Each choice is sent to an engine as a text command, and Customize also pushes every
 * fan's curve or fixed duty. GenerateUIData builds one control panel and one speed panel per fan,
 * four to a row, eight to a page, and two pages slide sideways. Registry-change watchers re-check
 * the radio buttons, which runs the same apply path that a user click runs. bLockApply and the
 * loading mask keep that path to one run at a time.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.IO.MemoryMappedFiles;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Net.Sockets;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;
using static CS_CommonAPI.EnumCollection;
using Image = System.Windows.Controls.Image;
using MessageBox = System.Windows.MessageBox;
using Point = System.Windows.Point;
using Timer = System.Windows.Threading.DispatcherTimer;
using UserControl = System.Windows.Controls.UserControl;
using System.Diagnostics;
using System.Threading.Tasks;
using System.IO.Pipes;


namespace UC_User_Scenario
{
    /// <summary>
    /// UC_CoolingWizard_CC_FanControl.xaml 的互動邏輯
    /// </summary>
    public partial class UC_CoolingWizard_CC_FanControl : UserControl
    {
        /// <summary>
        /// Per-fan panels actually live in canvas1 to canvas4, which GenerateUIData fills; all
        /// lookups below read those canvases' Children.
        /// </summary>
        List<UC_CW_FanControl> uC_CW_FanControls = new List<UC_CW_FanControl>();
        List<UC_CW_FanSpeed> uC_CW_FanSpeeds = new List<UC_CW_FanSpeed>();
        public CoolingWizard_PanelInfo _PanelInfo;
        private byte[] JSON_Bytes;
        private byte[] ByteBuffer;
        private Thread Thread_Apply;
        /// <summary>
        /// Current sliding page, 1 or 2. It must be set before SlideTransition runs, because the
        /// animation reads it to choose its direction.
        /// </summary>
        int iPage = 1;
        /// <summary>
        /// Set only when the selected mode ends up as Customize; CheckModeApply then pushes per-fan
        /// settings to the engine.
        /// </summary>
        bool bApply = false;
        /// <summary>
        /// Re-entrancy guard for RadioButton_FanMode_Checked. Radio buttons checked in code while
        /// it is true, for example by UpdateUI, send no second command.
        /// </summary>
        bool bLockApply = false;
        /// <summary>
        /// Serialises calls to Apply through ApplyWithTimeout, so two pushes of fan settings never
        /// overlap.
        /// </summary>
        private readonly object _applyLock = new object();

        // The fan-speed view replaces the control view. The page buttons move up to sit beside it
        // (306 here, against 395 for the control view). With four fans or fewer only one row of
        // speed panels exists: 456 - 137 = 319, matching GenerateUIData.
        private void ShowFanSpeedView()
        {
            canvas_fancontrol.Visibility = Visibility.Collapsed;
            canvas_fanspeed.Visibility = Visibility.Visible;
            Canvas.SetTop(btn_left, 306);
            Canvas.SetTop(btn_right, 306);
            Grid_Main.Height = 456;
            Canvas_Main.Height = 456;
            if (DataCenter.SM_CC_Engine.FanCounts <= 4)
            {
                Grid_Main.Height -= 137;
                Canvas_Main.Height -= 137;
            }
        }
        /// <summary>
        /// Panel info is filled before the watchers start, because the host reads Tag to decide
        /// whether to show this control.
        /// </summary>
        public UC_CoolingWizard_CC_FanControl()
        {
            InitializeComponent();
            DataCenter.Print("CoolingWizard : InitPanelInfo ");
            InitPanelInfo();
            // Both handlers receive System.Management events on a non-UI thread and marshal their
            // work onto the dispatcher.
            C_WatcherHandler.StartWatcher_CoolingWizard(CoolingWizardEventWatcher);
            C_WatcherHandler.StartWatcher_NV(NV_EventWatcher);
        }
        /// <summary>
        /// Reads support and host-mode flags from the registry and publishes size and support
        /// through Tag for the hosting module.
        /// </summary>
        public void InitPanelInfo()
        {
            // Support means the Cooling Wizard component has a non-blank Version value; an absent
            // or empty value marks the panel as unsupported.
            DataCenter.bCoolingWizard = !string.IsNullOrWhiteSpace(C_Registry.GetKeyValue(@"Component\Cooling Wizard", "Version"));
            // Only a stored value of exactly 1 enables module mode; this flag later decides
            // whether the follow-center mode is offered and whether NV refresh events matter.
            DataCenter.bByModule = C_Registry.GetKeyIntValue(@"Component\User Scenario", "ByModule") == 1;
            _PanelInfo.Component = DataCenter.ComponentName;
            _PanelInfo.dblWidth = Grid_Main.Width;
            _PanelInfo.dblHeight = Grid_Main.Height;
            _PanelInfo.IsSupport = DataCenter.bCoolingWizard;
            // Tag is set again after any later change to _PanelInfo (see CheckModeApply), so the
            // host always reads the latest copy.
            Tag = _PanelInfo;
            DataCenter.Print("CoolingWizard : IsSupport " + string.Format("{0}", DataCenter.bCoolingWizard));
        }
        /// <summary>
        /// Runs on every load: it sets flags, builds the fan panels, starts the engine session and
        /// timer thread, then checks the radio button for the stored mode, which runs the apply
        /// path.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DataCenter.Print("Cooling Wiazrd Loaded");
            // GPU sync fan control turns on only when the Control value exists and equals 1 and AI
            // Cooling reports Initialized above 0; any other combination leaves it false.
            int iKeyIntValue = C_Registry.GetKeyIntValue(@"Component\AI Cooling", "Initialized");
            if (C_Registry.IsKeyNameExist(@"Setting\GPU Sync Fan", "Control"))
            {
                if (iKeyIntValue > 0 && C_Registry.GetKeyIntValue(@"Setting\GPU Sync Fan", "Control") == 1)
                {
                    DataCenter.ControlGPUSyncFan = true;
                }
                else
                {
                    DataCenter.ControlGPUSyncFan = false;
                }
            }
            else
            {
                DataCenter.ControlGPUSyncFan = false;
            }
            // Reports this component as having no unsaved changes (flag 0) right after loading.
            DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", DataCenter.ComponentName + ";0");

            RadioButton_FanMode1.Content = "Follow PELRAVEL Center Mode";
            RadioButton_FanMode2.Content = "BIOS MODE";
            RadioButton_FanMode3.Content = Convert.ToString(TryFindResource("T_BM_Customize"));
            // The notify tooltip appears on the BIOS button only while another mode is selected.
            // RadioButton_FanMode_Checked clears it when BIOS mode itself is chosen.
            if(RadioButton_FanMode1.IsChecked.Value || RadioButton_FanMode3.IsChecked.Value)
            {
                RadioButton_FanMode2.ToolTip = Convert.ToString(TryFindResource("T_US_CoolingWizard_Notify"));
            }
            // Without module mode the follow-center option is hidden, and the remaining two
            // buttons shift left to fill the gap.
            if (!DataCenter.bByModule)
            {
                RadioButton_FanMode1.Visibility = Visibility.Collapsed;
                Canvas.SetLeft(RadioButton_FanMode2, 40);
                Canvas.SetLeft(RadioButton_FanMode3, 530);
            }
            // On this platform type Customize is not offered; UpdateUI then falls back to BIOS
            // mode whenever the stored mode is Customize.
            if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.MEG)
            {
                RadioButton_FanMode3.Visibility = Visibility.Collapsed;
            }
            // Panels are built before the engine launch and before the mode button is checked,
            // because the Checked handler's UpdateUI walks canvas1 and canvas2.
            GenerateUIData();

            // DC_Launch opens the engine session that DC_Close in UserControl_Unloaded ends;
            // IsRunning flags the session for other code.
            byte[] arrayBytes = System.Text.Encoding.UTF8.GetBytes("DC_Launch");
            DataCenter.SendEngineCommand(arrayBytes);
            DataCenter.IsRunning = true;
            try
            {
                if (DataCenter.Thread_Timer != null)
                {
                    Console.WriteLine(DataCenter.Thread_Timer.ThreadState);
                    Console.WriteLine(DataCenter.Thread_Timer.IsAlive);
                    // The timer thread is started fresh on every load. A live one, running or
                    // sleeping, is aborted first, so only one timer loop runs.
                    if (!DataCenter.Thread_Timer.IsAlive)
                    {
                        DataCenter.Thread_Timer = new Thread(new ThreadStart(CTimerUpdate.FunTimer));
                        DataCenter.Thread_Timer.Start();
                    }
                    else
                    {
                        DataCenter.Thread_Timer.Abort();
                        DataCenter.Thread_Timer = new Thread(new ThreadStart(CTimerUpdate.FunTimer));
                        DataCenter.Thread_Timer.Start();
                    }
                }
                else
                {
                    DataCenter.Thread_Timer = new Thread(new ThreadStart(CTimerUpdate.FunTimer));
                    DataCenter.Thread_Timer.Start();
                }
            }
            catch(Exception ex)
            {
                DataCenter.Print("Thread_Timer : " + ex.Message);
            }

            // Checking the button here fires RadioButton_FanMode_Checked, so loading re-sends the
            // stored mode to the engine. A value that matches none of the three modes leaves every
            // button as it was.
            if(DataCenter.iCW_FanMode == (int)EnumCoolingWizardMode.Follow_PELRAVELCenter)
            {
                RadioButton_FanMode1.IsChecked = true;
            }
            else if(DataCenter.iCW_FanMode == (int)EnumCoolingWizardMode.BIOS_Mode)
            {
                RadioButton_FanMode2.IsChecked = true;
            }
            else if(DataCenter.iCW_FanMode == (int)EnumCoolingWizardMode.Customize)
            {
                RadioButton_FanMode3.IsChecked = true;
            }
        }
        /// <summary>
        /// Mirrors UserControl_Loaded: it clears IsRunning, closes the engine session and stops the
        /// timer thread unless it has already stopped.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            DataCenter.Print("Cooling Wiazrd UnLoaded");
            DataCenter.IsRunning = false;
            byte[] arrayBytes = System.Text.Encoding.UTF8.GetBytes("DC_Close");
            ByteBuffer = DataCenter.SendEngineCommand(arrayBytes);
            if (DataCenter.Thread_Timer != null && DataCenter.Thread_Timer.ThreadState != System.Threading.ThreadState.Stopped)
            {
                DataCenter.Thread_Timer.Abort();
                DataCenter.Thread_Timer = null;
            }
        }
        /// <summary>
        /// Shared Checked handler for all three mode buttons. It locks out re-entry, stops the mode
        /// watcher and shows the loading mask, then queues the real work onto the dispatcher so the
        /// radio-button state has settled first. CheckModeApply later releases the lock and
        /// restarts the watcher.
        /// </summary>
        private void RadioButton_FanMode_Checked(object sender, RoutedEventArgs e)
        {
            if (bLockApply == false)
            {
                // The watcher is stopped so that the registry change caused by this apply does not
                // echo back and re-check a button mid-apply.
                C_WatcherHandler.StopWatcher_CoolingWizard("CoolingWizardEventWatcher");
                bLockApply = true;
                if(DataCenter.Transfer_ToModule != null)
                {
                    DataCenter.Transfer_ToModule("Cooling Wizard", "Mask_Loading_Show", DataCenter.ComponentName);
                }
                // This stopwatch is replaced inside the dispatcher callback, so the 250 ms minimum
                // in CheckModeApply is timed from when the queued work starts.
                Stopwatch sw = Stopwatch.StartNew();
                bApply = false;
                Task.Factory.StartNew(() => { 
                Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                    sw = Stopwatch.StartNew();
                    if (RadioButton_FanMode1.IsChecked.Value || RadioButton_FanMode2.IsChecked.Value)
                    {
                        // A stored mode value of 3 means the fan-control view was showing, so
                        // leaving it needs the layout swap below.
                        bool bRefresh = DataCenter.iCW_FanMode == 3 ? true : false;
                        if (RadioButton_FanMode1.IsChecked.Value)
                        {
                            DataCenter.iCW_FanMode = (int)EnumCoolingWizardMode.Follow_PELRAVELCenter;
                            RadioButton_FanMode2.ToolTip = Convert.ToString(TryFindResource("T_US_CoolingWizard_Notify"));
                            
                        }
                        else
                        {
                            DataCenter.iCW_FanMode = (int)EnumCoolingWizardMode.BIOS_Mode;
                            RadioButton_FanMode2.ToolTip = null;
                        }
                        // The layout is also swapped after a profile import, because the view may
                        // not match the imported mode.
                        if (bRefresh || DataCenter.bChange_ImportProfile)
                        {
                            // When page 2 of the control view is showing, both wrap panels slide
                            // back so that page 1 is in view before the speed view appears.
                            if (iPage == 2 && canvas_fanspeed.Visibility == Visibility.Collapsed)
                            {
                                iPage = 1;
                                if (wrappanel_fancontrol.Margin.Left != 0)
                                {
                                    SlideTransition(wrappanel_fancontrol);
                                }
                                if (wrappanel_fanspeed.Margin.Left != 0)
                                {
                                    SlideTransition(wrappanel_fanspeed);
                                }
                            }
                            ShowFanSpeedView();
                            btn_left.IsEnabled = false;
                            btn_right.IsEnabled = true;
                        }
                        // Engine command format is "SetFanModebyCoolingWizard;<mode>;", for
                        // example "SetFanModebyCoolingWizard;2;" when the mode value is 2.
                        JSON_Bytes = System.Text.Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetFanModebyCoolingWizard;{0};", DataCenter.iCW_FanMode));
                        ByteBuffer = DataCenter.SendEngineCommand(JSON_Bytes);
                        // The import flag is consumed here, so the next mode change does the
                        // layout swap only if the previous mode value was 3.
                        DataCenter.bChange_ImportProfile = false;
                    }
                    else
                    {
                        // Customize branch: it shows the control view, resizes and rewinds to page
                        // 1, then lets UpdateUI resync the buttons and fan panels.
                        DataCenter.iCW_FanMode = (int)EnumCoolingWizardMode.Customize;
                        RadioButton_FanMode2.ToolTip = Convert.ToString(TryFindResource("T_US_CoolingWizard_Notify"));
                        canvas_fancontrol.Visibility = Visibility.Visible;
                        canvas_fanspeed.Visibility = Visibility.Collapsed;
                        Canvas.SetTop(btn_left, 395);
                        Canvas.SetTop(btn_right, 395);
                        // Control view heights: 631 for two rows of fans, and 631 - 226 = 405 when
                        // there are four fans or fewer, where 226 is one row's vertical step in
                        // GenerateUIData.
                        Grid_Main.Height = 631;
                        Canvas_Main.Height = 631;
                        if (DataCenter.SM_CC_Engine.FanCounts <= 4)
                        {
                            Grid_Main.Height -= 226;
                            Canvas_Main.Height -= 226;
                        }
                        if (iPage == 2)
                        {
                            iPage = 1;
                            if (wrappanel_fancontrol.Margin.Left != 0)
                            {
                                SlideTransition(wrappanel_fancontrol);
                            }
                            if (wrappanel_fanspeed.Margin.Left != 0)
                            {
                                SlideTransition(wrappanel_fanspeed);
                            }
                        }
                        btn_left.IsEnabled = false;
                        btn_right.IsEnabled = true;
                        // UpdateUI can change iCW_FanMode to 2 when the Customize button is
                        // hidden, and the check below depends on that.
                        UpdateUI();
                        JSON_Bytes = System.Text.Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetFanModebyCoolingWizard;{0};", DataCenter.iCW_FanMode));
                        ByteBuffer = DataCenter.SendEngineCommand(JSON_Bytes);
                        // If UpdateUI fell back from Customize, the speed view is shown instead
                        // and the BIOS tooltip is cleared. The engine has already been sent the
                        // fallback mode value by then.
                        if (DataCenter.iCW_FanMode != (int)EnumCoolingWizardMode.Customize)
                        {
                            RadioButton_FanMode2.ToolTip = null;
                            ShowFanSpeedView();
                        }
                        // Per-fan settings are pushed only when Customize survived UpdateUI; the
                        // other modes need only the mode command.
                        bApply = DataCenter.iCW_FanMode == (int)EnumCoolingWizardMode.Customize;
                    }
                    // CheckModeApply holds the lock and the mask until its work finishes, so it
                    // must be the last step of this callback.
                    CheckModeApply(sw);
                }));
                });
            }

        }
        /// <summary>
        /// Runs on the thread pool. When bApply is set it pushes fan settings under a 5 second
        /// limit, waits so the mask stays up at least 250 ms, then on the dispatcher reports save
        /// status, updates height, dismisses the mask and releases the lock.
        /// </summary>
        public void CheckModeApply(Stopwatch sw)
        {
            System.Threading.Tasks.Task.Run(async () =>
            {
                bool success = false;
                // With bApply false, as for the follow-center and BIOS modes, no settings are
                // pushed; only the delay and the UI wrap-up run.
                if (bApply)
                    try
                    {
                        bApply = true;
                        var applyTask = System.Threading.Tasks.Task.Run(() => {
                            ApplyWithTimeout();
                        });
                        // This 5 s budget sits alongside the 5 s TryEnter inside ApplyWithTimeout.
                        // After a timeout applyTask is not awaited here.
                        var timeoutTask = System.Threading.Tasks.Task.Delay(5000); 

                        // WhenAny returns whichever task finishes first. Awaiting applyTask then
                        // surfaces any exception it threw, so success stays false and the catch
                        // logs it.
                        if (await System.Threading.Tasks.Task.WhenAny(applyTask, timeoutTask) == applyTask)
                        {
                            await applyTask;
                            success = true;
                        }
                        else
                        {
                            DataCenter.Print("⚠️ Apply timeout！");
                        }
                    }
                    catch (Exception ex)
                    {
                        DataCenter.Print("Apply 發生錯誤: " + ex.Message);
                    }

                // Example: when the dispatcher work took 80 ms, remaining = 170 and the task waits
                // 170 ms; at 300 ms remaining is negative and no wait happens.
                sw.Stop();

                // 最少執行 250ms
                int remaining = 250 - (int)sw.ElapsedMilliseconds;
                if (remaining > 0)
                {
                    await System.Threading.Tasks.Task.Delay(remaining);
                }
                if (bApply)
                {
                    DataCenter.Print(string.Format("Apply success : {0}", success));
                }

                // UI 更新，永遠會執行
                Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                    // The unsaved flag is 1 when C_Json.CheckProfile(true) is true, otherwise 0.
                    if (DataCenter.Transfer_ToModule != null)
                    {
                        DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", $"{DataCenter.ComponentName};{(C_Json.CheckProfile(true) ? 1 : 0)}");
                    }
                    // Panel height may have changed with the view swap, so Tag is refreshed before
                    // ContentRefresh asks the host to re-lay out.
                    _PanelInfo.dblHeight = Canvas_Main.Height;
                    this.Tag = _PanelInfo;
                    if (DataCenter.Transfer_ToModule != null)
                    {
                        DataCenter.Transfer_ToModule("Cooling Wizard", "ContentRefresh", DataCenter.ComponentName);
                        DataCenter.Transfer_ToModule("Cooling Wizard", "Mask_Loading_Dismiss", DataCenter.ComponentName);
                    }
                    // Unlocking and restarting the watcher come last, so a registry event cannot
                    // start a second apply while this one's UI work is pending.
                    bLockApply = false;
                    C_WatcherHandler.StartWatcher_CoolingWizard(CoolingWizardEventWatcher);
                }));
            });
        }
    /// <summary>
    /// Lays out one UC_CW_FanControl and one UC_CW_FanSpeed per fan binding item that has a
    /// Setting_Icon UI type. Fans fill rows of four: the first eight go to canvas1 and canvas3, and
    /// the rest go to canvas2 and canvas4, which form page 2. Then the panel is sized for the fan
    /// count.
    /// </summary>
    public void GenerateUIData()
        {
            // left is the next panel's x; top and top1 are the row offsets for the control view
            // and the speed view, whose panels differ in height.
            double left = 0.0;
            double top = 0.0;
            double top1 = 0.0;
            // Selects the page: 1 fills canvas1 and canvas3, 2 fills canvas2 and canvas4.
            int iCanvas = 1;

            int DataCenter_iCount = 0;
            int DataCenter_iTotalCount = 0;
            UC_CW_FanControl uC_CW_FanControl = null;
            UC_CW_FanSpeed uC_CW_FanSpeed = null;
            canvas1.Children.Clear();
            canvas2.Children.Clear();
            canvas3.Children.Clear();
            canvas4.Children.Clear();
            // Non-fan items are skipped; fan items without a Setting_Icon get no panel, and they
            // only recompute left from the unchanged count.
            foreach (BindingStruct_Commands item in DataCenter.List_CC_BindingData)
            {
                if(item.CType == EnumCType.Fan)
                {
                    // Tag holds item.Index so that SetCurrentMode can find a fan's panel later.
                    if (item.UIType == EnumUIType.Setting_Icon)
                    {
                        uC_CW_FanControl = new UC_CW_FanControl(item.Index);
                        uC_CW_FanControl.Margin = new Thickness(left, top, 0, 0);
                        uC_CW_FanControl.DataContext = item;
                        uC_CW_FanControl.Tag = item.Index;
                        if (iCanvas == 1)
                        {
                            canvas1.Children.Add(uC_CW_FanControl);
                        }
                        else
                        {
                            canvas2.Children.Add(uC_CW_FanControl);
                        }

                        uC_CW_FanSpeed = new UC_CW_FanSpeed(item.Index);
                        uC_CW_FanSpeed.Margin = new Thickness(left, top1, 0, 0);
                        uC_CW_FanSpeed.DataContext = item;
                        uC_CW_FanSpeed.Tag = item.Index;
                        if (iCanvas == 1)
                        {
                            canvas3.Children.Add(uC_CW_FanSpeed);
                        }
                        else
                        {
                            canvas4.Children.Add(uC_CW_FanSpeed);
                        }
                        DataCenter_iCount++;
                        DataCenter_iTotalCount++;
                        // Example: the 8th fan raises the count to 4 and the total to 8, so the
                        // count and both tops reset and iCanvas becomes 2. The 9th fan then sits
                        // at (0,0) on page 2.
                        if (DataCenter_iTotalCount >= 8)
                        {
                            if(DataCenter_iTotalCount == 8)
                            {
                                DataCenter_iCount = 0;
                                top = 0;
                                top1 = 0;
                            }
                            iCanvas = 2;
                        }
                    }
                    // After the 4th panel in a row the row wraps: x returns to 0, and y steps 226
                    // in the control view and 137 in the speed view.
                    if (DataCenter_iCount > 3)
                    {
                        DataCenter_iCount = 0;
                        top += 226;
                        top1 += 137;
                        left = 0;
                    }
                    else
                    {
                        // Columns are 625 apart (a 585-wide panel plus a 40 gap): count 1 gives
                        // 625, 2 gives 1250, 3 gives 1875. Four columns span 4×585 + 3×40 = 2460,
                        // the slide distance.
                        left = DataCenter_iCount * 585 + (DataCenter_iCount * 40);
                    }
                }
            }
            // With one row the panel shrinks. Each canvas is 20 less than a row step (226 - 20 =
            // 206, 137 - 20 = 117), and the total height is 319, the speed view's one-row height.
            if(DataCenter_iTotalCount <= 4)
            {
                canvas_fancontrol.Height = 206;
                wrappanel_fancontrol.Height = 206;
                canvas_fanspeed.Height = 117;
                wrappanel_fanspeed.Height = 117;

                Grid_Main.Height = 319;
                Canvas_Main.Height = 319;
            }
            else if(DataCenter_iTotalCount > 8)
            {
                // Only more than eight fans need page 2, so the width doubles to 2 × 2460 = 4920
                // and the page buttons appear. With five to eight fans, two rows fit on one page.
                canvas_fancontrol.Width = 4920;
                wrappanel_fancontrol.Width = 4920;
                canvas_fanspeed.Width = 4920;
                wrappanel_fanspeed.Width = 4920;
                btn_left.Visibility = Visibility.Visible;
                btn_right.Visibility = Visibility.Visible;
            }

            // Marks the main feature screen as current once the panels exist.
            DataCenter._CC_CurFeatures = EnumFeatures.Main;
        }
        /// <summary>
        /// Routes a mode change to the fan control whose Tag equals index, searching page 1 and
        /// then page 2. An index with no panel changes nothing.
        /// </summary>
        public void SetCurrentMode(int index,int imode)
        {
            bool bfind = false;
            foreach (UC_CW_FanControl uC_CW_FanControl in canvas1.Children)
            {
                if((int)uC_CW_FanControl.Tag == index)
                {
                    bfind = true;
                    uC_CW_FanControl.SetCurrentMode(imode);
                    break;
                }
            }
            if (!bfind)
            {
                foreach (UC_CW_FanControl uC_CW_FanControl in canvas2.Children)
                {
                    if ((int)uC_CW_FanControl.Tag == index)
                    {
                        bfind = true;
                        uC_CW_FanControl.SetCurrentMode(imode);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// The slide target depends on which view is visible: the speed view for follow-center and
        /// BIOS modes, the control view for Customize.
        /// </summary>
        private void NavigateToNextPage()
        {
            iPage = 2;
            if (RadioButton_FanMode1.IsChecked.Value || RadioButton_FanMode2.IsChecked.Value)
            {
                SlideTransition(wrappanel_fanspeed);
            }
            else
            {
                SlideTransition(wrappanel_fancontrol);
            }
        }

        private void NavigateToPreviousPage()
        {
            iPage = 1;
            if (RadioButton_FanMode1.IsChecked.Value || RadioButton_FanMode2.IsChecked.Value)
            {
                SlideTransition(wrappanel_fanspeed);
            }
            else
            {
                SlideTransition(wrappanel_fancontrol);
            }

        }

        /// <summary>
        /// Animates the wrap panel's left margin over 0.5 s. For page 2 it slides from 0 to -2460,
        /// one page of four columns, and for page 1 back from -2460 to 0.
        /// </summary>
        private void SlideTransition(WrapPanel wrapPanel)
        {
            ThicknessAnimation slideAnimation = new ThicknessAnimation
            {
                Duration = TimeSpan.FromSeconds(0.5),
                From = new Thickness(iPage == 1 ? -2460 : 0, 0, 0, 0),
                To = new Thickness(iPage == 1 ? 0 : -2460, 0, 0, 0)
            };
            Storyboard storyboard = new Storyboard();
            Storyboard.SetTarget(slideAnimation, wrapPanel);
            Storyboard.SetTargetProperty(slideAnimation, new PropertyPath(MarginProperty));
            storyboard.Children.Add(slideAnimation);
            // Button enabling waits for the slide to finish, so a click cannot start a second
            // slide halfway through.
            storyboard.Completed += StoryBoard_Completed;
            storyboard.Begin();
        }
        /// <summary>
        /// Page 1 allows only the right button and page 2 only the left, matching the two-page
        /// limit.
        /// </summary>
        private void StoryBoard_Completed(object sender, EventArgs e)
        {
            switch (iPage)
            {
                case 1:
                    btn_left.IsEnabled = false;
                    btn_right.IsEnabled = true;
                    break;
                case 2:
                    btn_left.IsEnabled = true;
                    btn_right.IsEnabled = false;
                    break;
            }
        }

        private void btn_left_Click(object sender, RoutedEventArgs e)
        {
            NavigateToPreviousPage();
        }

        private void btn_right_Click(object sender, RoutedEventArgs e)
        {
            NavigateToNextPage();
        }

        private void Canvas_ChildContent_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }
        /// <summary>
        /// Brings the radio buttons in line with iCW_FanMode, then refreshes each fan control when
        /// the control view is showing. Checking a button here runs the Checked handler unless
        /// bLockApply is already set.
        /// </summary>
        public void UpdateUI()
        {
            // When the selected mode's button is hidden, the mode falls back to value 2, BIOS is
            // checked, and the current profile's _US_Mode is updated so the saved profile matches.
            if (DataCenter.iCW_FanMode == (int)EnumCoolingWizardMode.Follow_PELRAVELCenter)
            {
                if (RadioButton_FanMode1.Visibility == Visibility.Visible)
                {
                    RadioButton_FanMode1.IsChecked = true;
                }
                else
                {
                    DataCenter.iCW_FanMode = 2;
                    RadioButton_FanMode2.IsChecked = true;
                    C_Json.List_Profile_SycFAN[DataCenter.iCurIndex]._US_Mode = DataCenter.iCW_FanMode;
                }
            }
            else if (DataCenter.iCW_FanMode == (int)EnumCoolingWizardMode.BIOS_Mode)
            {
                RadioButton_FanMode2.IsChecked = true;
            }
            else if (DataCenter.iCW_FanMode == (int)EnumCoolingWizardMode.Customize)
            {
                if (RadioButton_FanMode3.Visibility == Visibility.Visible)
                {
                    RadioButton_FanMode3.IsChecked = true;
                }
                else
                {
                    DataCenter.iCW_FanMode = 2;
                    RadioButton_FanMode2.IsChecked = true;
                    C_Json.List_Profile_SycFAN[DataCenter.iCurIndex]._US_Mode = DataCenter.iCW_FanMode;
                }
            }
            // Fan controls refresh only in Customize layout; the speed view needs no refresh here.
            if (canvas_fancontrol.Visibility == Visibility.Visible)
            {
                foreach (UC_CW_FanControl uC_CW_FanControl in canvas1.Children)
                {
                    uC_CW_FanControl.UpdateUI(false);
                }
                if(canvas2.Children.Count > 0)
                {
                    foreach (UC_CW_FanControl uC_CW_FanControl in canvas2.Children)
                    {
                        uC_CW_FanControl.UpdateUI(false);
                    }
                }
            }
        }
        /// <summary>
        /// Resets every fan control on both pages, then selects the default mode: the follow-center
        /// button on the platform type checked below, BIOS on all others. Checking it runs the
        /// Checked handler.
        /// </summary>
        public void Default()
        {
            foreach (UC_CW_FanControl uC_CW_FanControl in canvas1.Children)
            {
                uC_CW_FanControl.Default();
            }
            if (canvas2.Children.Count > 0)
            {
                foreach (UC_CW_FanControl uC_CW_FanControl in canvas2.Children)
                {
                    uC_CW_FanControl.Default();
                }
            }
            if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.MEG)
            {
                RadioButton_FanMode1.IsChecked = true;
            }
            else
            {
                RadioButton_FanMode2.IsChecked = true;
            }

        }
        /// <summary>
        /// Copies the live fan settings into the current profile slot and writes the profile file.
        /// With bfantune set, the mode fields and temperature-sensor IDs are left as they were and
        /// only the curve and duty data is copied.
        /// </summary>
        public void Save(bool bfantune = false)
        {
            try
            {
                // The profile copy runs only when the current index exists in the profile list;
                // the file is written either way.
                if (C_Json.List_Profile_SycFAN.Count > DataCenter.iCurIndex)
                {
                    if (!bfantune)
                    {
                        C_Json.List_Profile_SycFAN[DataCenter.iCurIndex]._US_Mode = DataCenter.iCW_FanMode;
                        C_Json.List_Profile_SycFAN[DataCenter.iCurIndex]._ChipsetFan_Mode_Mode = DataCenter.ChipsetFanMode;
                    }
                    if (DataCenter.SM_CC_Engine_Set != null)
                    {
                        // Profile arrays are allocated to 15 entries when missing, matching the 15
                        // fan slots that Apply loops over, so the fixed-length copies below have
                        // room.
                        if (C_Json.List_Profile_SycFAN[DataCenter.iCurIndex].CurMode == null)
                        {
                            C_Json.List_Profile_SycFAN[DataCenter.iCurIndex].CurMode = new int[15];
                        }
                        if (C_Json.List_Profile_SycFAN[DataCenter.iCurIndex].CurManualDuty == null)
                        {
                            C_Json.List_Profile_SycFAN[DataCenter.iCurIndex].CurManualDuty = new int[15];
                        }
                        if (C_Json.List_Profile_SycFAN[DataCenter.iCurIndex].SmartFAN_Info == null)
                        {
                            C_Json.List_Profile_SycFAN[DataCenter.iCurIndex].SmartFAN_Info = new Struct_Info_SmartFAN[15];
                        }
                        // Array.Copy of 15 elements needs at least 15 entries in the engine-side
                        // arrays; a shorter array throws, and the catch below logs it.
                        Array.Copy(DataCenter.SM_CC_Engine_Set.CurMode, C_Json.List_Profile_SycFAN[DataCenter.iCurIndex].CurMode, 15);
                        Array.Copy(DataCenter.SM_CC_Engine_Set.CurManualDuty, C_Json.List_Profile_SycFAN[DataCenter.iCurIndex].CurManualDuty, 15);
                        Array.Copy(DataCenter.SM_CC_Engine_Set.SmartFAN_Info, C_Json.List_Profile_SycFAN[DataCenter.iCurIndex].SmartFAN_Info, 15);
                        if (!bfantune)
                        {
                            if (C_Json.List_Profile_SycFAN[DataCenter.iCurIndex].CurFan_TempID == null)
                            {
                                C_Json.List_Profile_SycFAN[DataCenter.iCurIndex].CurFan_TempID = new int[15];
                            }
                            // Each current fan's temperature source is saved from the engine's
                            // default IDs (DefFan_TempID), not from a user selection.
                            for (int i = 0; i < 15; i++)
                            {
                                C_Json.List_Profile_SycFAN[DataCenter.iCurIndex].CurFan_TempID[i] = (int)DataCenter.SM_CC_Engine_Set.DefFan_TempID[i];
                            }
                        }
                    }
                }
                // After writing, the unsaved flag is recomputed so the host's not-saved alert
                // matches the file.
                C_Json.Save_SycFANData(true);
                if (DataCenter.Transfer_ToModule != null)
                {
                    DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", $"{DataCenter.ComponentName};{(C_Json.CheckProfile(true) ? 1 : 0)}");
                }
            }
            catch(Exception ex)
            {
                DataCenter.Print("Save : " + ex.Message);
            }
        }
        /// <summary>
        /// Waits up to 5 s for _applyLock; if another Apply still holds it, this push is skipped
        /// and logged rather than queued. The lock is released only if it was taken.
        /// </summary>
        private void ApplyWithTimeout()
        {
            bool lockTaken = false;

            try
            {
                lockTaken = Monitor.TryEnter(_applyLock, 5000);
                if (lockTaken)
                {
                    Apply();
                }
                else
                {
                    DataCenter.Print("⚠️ Apply 執行被略過（因鎖未釋放）");
                }
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(_applyLock);
            }
        }
        /// <summary>
        /// Sends each of the 15 fan slots' settings to the engine by its mode: a Smart curve or a
        /// fixed duty. Other modes send nothing. An exception stops the remaining slots and is
        /// logged.
        /// </summary>
        internal void Apply()
        {
            try
            {
                for (int i = 0; i < 15; i++)
                {
                    byte[] arrayBytes;
                    // Slot i is the position in the engine's arrays; index is the fan ID used in
                    // the command, taken from CurFanID.
                    int index = DataCenter.SM_CC_Engine.CurFanID[i];
                    int iMode = DataCenter.SM_CC_Engine_Set.CurMode[i];
                    switch (iMode)
                    {
                        case (int)EnumFanControlMode.Smart:
                            string SmartFAN_Info = "";
                            // With no curve levels the slot is skipped entirely, since an empty
                            // curve command would be meaningless.
                            if (DataCenter.SM_CC_Engine.SmartFAN_Level_Count > 0)
                            {
                                for (int j = 0; j < DataCenter.SM_CC_Engine.SmartFAN_Level_Count; j++)
                                {

                                    // Each level adds "temp;duty;". For example, levels (40,30)
                                    // and (60,50) build "40;30;60;50;".
                                    SmartFAN_Info = SmartFAN_Info + DataCenter.SM_CC_Engine_Set.SmartFAN_Info[i].Level_T[j].ToString() + ";" + DataCenter.SM_CC_Engine_Set.SmartFAN_Info[i].Level_D[j].ToString() + ";";
                                }
                            }
                            else
                            {
                                continue;
                            }
                            // Fan IDs 13 and 14 also carry ChipsetFanMode after the curve, for
                            // example "SetSmartFAN;13;40;30;60;50;<ChipsetFanMode>".
                            if (index == 13 || index == 14)
                            {
                                arrayBytes = System.Text.Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetSmartFAN;{0};{1}{2}", index, SmartFAN_Info, DataCenter.ChipsetFanMode));
                            }
                            else
                            {
                                arrayBytes = System.Text.Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetSmartFAN;{0};{1}", index, SmartFAN_Info));
                            }
                            Console.WriteLine(String.Format(DataCenter.TheCulture, "SetSmartFAN;"));
                            DataCenter.SendEngineCommand(arrayBytes);
                            Console.WriteLine(String.Format(DataCenter.TheCulture, "SetSmartFAN;End"));
                            break;
                        // Fixed mode sends "SetManualFAN;<id>;<duty>;"; for example, ID 2 at duty
                        // 60 gives "SetManualFAN;2;60;".
                        case (int)EnumFanControlMode.FixedRPMPercentage:
                            arrayBytes = System.Text.Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetManualFAN;{0};{1};", index, DataCenter.SM_CC_Engine_Set.CurManualDuty[i]));
                            Console.WriteLine(String.Format(DataCenter.TheCulture, "SetManualFAN;{0};{1};", index, DataCenter.SM_CC_Engine_Set.CurManualDuty[i]));
                            DataCenter.SendEngineCommand(arrayBytes);
                            Console.WriteLine(String.Format(DataCenter.TheCulture, "SetManualFAN;End"));
                            break;
                    }
                }

            }
            catch (Exception ex)
            {
                DataCenter.Print("Cooling Wizard Apply : " + ex.Message);
            }
        }
        /// <summary>
        /// Handles changes to the engine's CoolingWizardMode registry value by checking the
        /// matching radio button, which runs the normal apply path. Nothing is checked when the
        /// stored mode already matches.
        /// </summary>
        internal void CoolingWizardEventWatcher(object sender, EventArrivedEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    int CoolingWizardMode = C_Registry.GetKeyIntValue(@"Component\Engine", "CoolingWizardMode");
                    DataCenter.Print("CoolingWizardMode : " + string.Format("{0}", CoolingWizardMode));
                    DataCenter.Print("iCW_FanMode : " + string.Format("{0}", DataCenter.iCW_FanMode));
                    switch (CoolingWizardMode)
                    {
                        case (int)EnumCoolingWizardMode.Follow_PELRAVELCenter:
                            // The follow-center mode is only adopted in module mode with its
                            // button visible; otherwise the external change is ignored.
                            if (CoolingWizardMode != DataCenter.iCW_FanMode && DataCenter.bByModule && RadioButton_FanMode1.Visibility == Visibility.Visible)
                            {
                                RadioButton_FanMode1.IsChecked = true;
                            }
                            break;
                        case (int)EnumCoolingWizardMode.BIOS_Mode:
                            if (CoolingWizardMode != DataCenter.iCW_FanMode)
                            {
                                RadioButton_FanMode2.IsChecked = true;
                            }
                            break;
                        case (int)EnumCoolingWizardMode.Customize:
                            if (CoolingWizardMode != DataCenter.iCW_FanMode)
                            {
                                RadioButton_FanMode3.IsChecked = true;
                            }
                            break;
                    }
                }
                catch (Exception exc)
                {
                    Console.WriteLine(exc.Message.ToString(DataCenter.TheCulture));
                }
            }));
        }
        /// <summary>
        /// In module mode, when the engine sets NV_Refresh to 1 and the control view is showing,
        /// all fan controls on both pages refresh with UpdateUI(true).
        /// </summary>
        internal void NV_EventWatcher(object sender, EventArrivedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (DataCenter.bByModule)
                    {
                        if (C_Registry.GetKeyIntValue(@"Component\Engine", "NV_Refresh") == 1 && canvas_fancontrol.Visibility == Visibility.Visible)
                        {
                            foreach (UC_CW_FanControl uC_CW_FanControl in canvas1.Children)
                            {
                                uC_CW_FanControl.UpdateUI(true);
                            }
                            if (canvas2.Children.Count > 0)
                            {
                                foreach (UC_CW_FanControl uC_CW_FanControl in canvas2.Children)
                                {
                                    uC_CW_FanControl.UpdateUI(true);
                                }
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    Console.WriteLine(exc.Message.ToString(DataCenter.TheCulture));
                }
            }));
        }
    }
}
