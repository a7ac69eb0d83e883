/*
 * Drives a monitoring panel that shows NPU usage and frequency beside CPU, GPU, fan, temperature,
 * power, disk and voltage readings, all requested from local engines through C_Client.SendData.
 * MainEntry blocks on PreLoading to probe which engines answer. UserControl_Loaded starts
 * Process_Timer on a worker thread, which re-probes, lays out the gauges for the detected mode,
 * builds the binding cache and queues GenerateUIData to fill the scrolling list. ThreadUpdateUI,
 * which Bar_MouseUp also calls, pushes fresh values on alternating calls and queues
 * UpdateMonitorUI when the set of live fan or temperature sensors changes. Worker threads and the
 * WPF dispatcher share state through static DataCenter fields and a few instance flags.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace UC_Monitor
{
    /// <summary>
    /// UC_Monitor_NPU.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Monitor_NPU : UserControl
    {
        #region Initialize Resource

        //Initial Features
        int InitFeatures = 902;

        /// <summary>
        /// Worker running Process_Timer. A new one is created on every load and, if still running,
        /// interrupted and dropped on unload.
        /// </summary>
        Thread Thread_Process;

        /// <summary>
        /// Reply buffer shared by the SendData calls in this class, including those made on the
        /// PreLoading and Process_Timer threads. Each user reads it right after assigning it, so
        /// its content only means something directly after the call that filled it.
        /// </summary>
        byte[] ByteBuffer;

        //Monitor Control
        List<UIElement> List_UIElement = new List<UIElement>();
        /// <summary>
        /// Fifteen-slot presence snapshots, 1 where a fan speed or temperature reading is positive
        /// and 0 otherwise. The Old arrays describe the layout the list was last built for.
        /// ThreadUpdateUI refills the New arrays and compares them with the Old ones to decide
        /// whether the list must be rebuilt.
        /// </summary>
        int[] OldFanMonitorArray = new int[15];
        int[] OldTempMonitorArray = new int[15];
        int[] NewFanMonitorArray = new int[15];
        int[] NewTempMonitorArray = new int[15];
        /// <summary>
        /// Holds the endless loading-ring rotation that MainEntry adds; nothing in this class
        /// begins or stops it.
        /// </summary>
        public Storyboard story = new Storyboard();
        /// <summary>
        /// Scratch slot for the Voltage case of ThreadUpdateUI. It holds the binding's
        /// TargetArrayIndex, which is a position in DataCenter.AList_CC_BD_Voltage[0]; that entry's
        /// own TargetArrayIndex then picks the engine VoltageItem.
        /// </summary>
        private int GetTArrayIndex = -1;
        private int GetTempC = -1;
        /// <summary>
        /// True when, in motherboard-only mode, the CPU fan duty gauge occupies bar_2.
        /// Process_Timer and UpdateMonitorUI set it. GenerateUIData reads it to choose labels, and
        /// ThreadUpdateUI reads it to pick the bars that receive the socket temperature and the
        /// power values.
        /// </summary>
        bool bCPU_FanPercent;
        /// <summary>
        /// True when a temperature entry with CurTempID 2 and a positive value was found. It
        /// decides whether that reading sits in bar_3 (next to the fan gauge) or in bar_2, and
        /// whether power sits in bar_4 or bar_2.
        /// </summary>
        bool bCPU_SocketTemp;
        /// <summary>
        /// Set only when Process_Timer throws out of its main body. Once true, ThreadUpdateUI does
        /// nothing for the rest of this instance's life.
        /// </summary>
        bool bLoadedFail = false;

        /// <summary>
        /// Handshake for the main window's loading view. bUILoading marks that a (re)build was
        /// requested, bSSDLoading turns true once the list has been regenerated, and voltageUpdate
        /// turns true when a refresh pass found the sensor layout unchanged. ThreadUpdateUI hides
        /// the view and clears the first two flags once the flags it needs are all true.
        /// </summary>
        public bool bUILoading, bSSDLoading, voltageUpdate;

        /// <summary>
        /// Binds the gauge grid to DataCenter.controlMode and copies the platform's temperature
        /// unit into DataCenter.CurrentDegree_Temp. When CPUInfo.IsIntel is false, the NPU
        /// background and frequency bar are collapsed and only the usage ring remains;
        /// ThreadUpdateUI then fills that ring from a different engine command.
        /// </summary>
        public UC_Monitor_NPU()
        {
            InitializeComponent();

            this.grid_NPU.DataContext = DataCenter.controlMode;
            // Throughout this class a CurrentDegree_Temp of 1 means °F and any other value means
            // °C. It starts from the platform default on each construction and Bar_MouseUp toggles
            // it.
            DataCenter.CurrentDegree_Temp = DataCenter.PlatformInfo.Degree_Temperature;

            #region Porting another platform
            // On this path ThreadUpdateUI writes only Pie_NPU, never bar_NPU, so the frequency bar
            // and its title would receive no value.
            if (DataCenter.PlatformInfo.CPUInfo.IsIntel == false)
            {
                this.NPU_BG.Visibility = Visibility.Collapsed;
                this.text_Subtitle_NPU_Freq.Visibility = Visibility.Collapsed;
                this.bar_NPU.Visibility = Visibility.Collapsed;
            }
            #endregion
        }

        /// <summary>
        /// Prepares the loading animation, clears the binding cache and blocks the calling thread
        /// until PreLoading has probed the engines, then returns InitFeatures. The wait uses
        /// Thread.Sleep, so on the UI thread the interface stays frozen for the whole probe.
        /// PreLoading bounds that probe to eleven polls 200 ms apart plus one graphics request.
        /// </summary>
        public int MainEntry()
        {
            /*LCD Loading*/
            DoubleAnimation doubleAnimation = new DoubleAnimation(0, 3600, new Duration(TimeSpan.FromSeconds(20)));
            // A fresh RotateTransform is assigned first so that the property path
            // RenderTransform.Angle resolves on LCD_Loading. The animation has no target until
            // these Storyboard attached properties are set.
            RotateTransform rt = new RotateTransform();
            LCD_Loading.RenderTransform = rt;
            Storyboard.SetTarget(doubleAnimation, LCD_Loading);
            Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath("RenderTransform.Angle"));
            doubleAnimation.RepeatBehavior = RepeatBehavior.Forever;
            this.story.Children.Add(doubleAnimation);

            // Starts from an empty cache. Process_Timer only builds bindings into it while its
            // bfirst flag holds, and UserControl_Unloaded resets it the same way.
            DataCenter._CC_Data = new CC_Data();

            DataCenter.Print("MainEntry start");

            // The loop below checks every 100 ms until the thread reports Stopped. MainEntry
            // therefore never returns before PreLoading has settled SupportMB, SupportVGA and
            // SM_CC_Engine.
            Thread t = new Thread(PreLoading);
            t.Start();

            DataCenter.Print("monitor PreLoading start");

            //快速檢查秀畫面
            while (t.ThreadState != ThreadState.Stopped)
            {
                Thread.Sleep(100);
            }
            //若為首次啟動時，提供快速顯示畫面
            if (!DataCenter.SupportMB && !DataCenter.SupportVGA)
            {
                this.InitFeatures = 0x00;
            }
            else if (DataCenter.SupportMB && (DataCenter.SM_CC_Engine.TemperatureCounts + DataCenter.SM_CC_Engine.VoltageItemCounts < 6))
            {
                DataCenter.bDisplay = true;
            }

            DataCenter.Print("MainEntry - 完成");
            return this.InitFeatures;
        }

        /// <summary>
        /// Starts a monitoring session. It marks DataCenter.IsRunning, raises both loading flags,
        /// shows the main window's loading view and asks the server to start hardware monitoring.
        /// It then replaces the shared timer thread if one exists and launches Process_Timer. The
        /// loading view stays up until ThreadUpdateUI sees the handshake complete.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DataCenter.IsRunning = true;

            //init
            DataCenter.Print("Loaded start");

            // Both flags start true. In motherboard mode the first refresh pass hides the loading
            // view once voltageUpdate also turns true; in other modes it hides the view
            // immediately.
            this.bUILoading = true;
            this.bSSDLoading = true;

            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);

            var platform = DataCenter.PlatformInfo.UI_Platform;
            // Platforms 5, 6, 7 and 9 swap the NPU ring background for the pink image; other
            // platforms keep the XAML source.
            if (new uint[] { 5, 6, 7, 9 }.Contains(platform))
                NPU_BG.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Monitor;Component/Images/img_cnd_npu_bg_pink.png", UriKind.RelativeOrAbsolute));

            this.ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_HW_Monitor_Start);

            // Only an existing timer thread is replaced here; when none exists, Process_Timer
            // creates one at the end of its run. A stopped Thread object cannot be started again,
            // so both branches build a new one. A live thread is aborted first so that two
            // FunTimer loops do not run side by side.
            if (DataCenter.Thread_Timer != null)
            {
                DataCenter.Print(DataCenter.Thread_Timer.ThreadState.ToString());
                DataCenter.Print(DataCenter.Thread_Timer.IsAlive.ToString(DataCenter.TheCulture));

                try
                {
                    if (DataCenter.Thread_Timer.ThreadState == ThreadState.Stopped)
                    {
                        DataCenter.Thread_Timer = new Thread(CTimerUpdate.FunTimer);
                        DataCenter.Thread_Timer.Start();

                        DataCenter.Print("user FunTimer start");
                    }
                    else
                    {
                        DataCenter.Thread_Timer.Abort();
                        DataCenter.Thread_Timer = new Thread(CTimerUpdate.FunTimer);
                        DataCenter.Thread_Timer.Start();
                    }
                }
                catch (Exception ex)
                {
                    DataCenter.Print("Timer Catch : " + ex.Message);
                }
            }
            // A fresh Process_Timer thread is started on every load. Until it has finished
            // probing, both support flags are false, which steers ThreadUpdateUI into its
            // graphics-only path.
            Thread_Process = new Thread(Process_Timer);
            Thread_Process.Start();
            DataCenter.Print("Process_Timer start");


            SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);
            DataCenter.Print("Loaded end");
        }

        /// <summary>
        /// Ends the session roughly in reverse order of loading. It clears IsRunning and
        /// voltageUpdate, asks the server to stop hardware monitoring, empties the binding cache
        /// and stops both workers. Interrupt only takes effect when Process_Timer next blocks in
        /// Sleep. Inside the motherboard polling loop that interruption is caught and polling
        /// continues; anywhere else it reaches the outer catch, which sets bLoadedFail.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            DataCenter.IsRunning = false;

            // With voltageUpdate false, a late refresh pass in motherboard mode cannot hide the
            // loading view until a new pass finds the sensor layout unchanged.
            voltageUpdate = false;
            DataCenter.Print(" Monitor Unload");

            this.ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_HW_Monitor_Stop);

            DataCenter._CC_Data = new CC_Data();

            if (Thread_Process != null && Thread_Process.ThreadState != ThreadState.Stopped)
            {
                // Interrupt does not stop a thread that never blocks again. The reference is
                // dropped either way, and the next load creates a new thread.
                Thread_Process.Interrupt();
                Thread_Process = null;
            }

            // The timer thread is shared through DataCenter. Aborting it and nulling the field
            // lets the next Process_Timer run start a fresh one at its end.
            if (DataCenter.Thread_Timer != null && DataCenter.Thread_Timer.ThreadState != ThreadState.Stopped)
            {
                DataCenter.Thread_Timer.Abort();
                DataCenter.Thread_Timer = null;
            }
        }

        /// <summary>
        /// Clicking a gauge bar whose Tag is not "%" flips the temperature unit between 0 (°C) and
        /// 1 (°F) and refreshes at once. For any sender that is not a UC_Monitor_Bar, the as-cast
        /// yields null; the resulting NullReferenceException is caught and logged. ThreadUpdateUI
        /// flips DataCenter.bRefresh on each call, so a click also shifts which of the alternating
        /// refresh passes comes next.
        /// </summary>
        private void Bar_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                if (sender != null)
                {
                    if ((sender as UC_Monitor_Bar).Tag as string != "%")
                    {
                        DataCenter.CurrentDegree_Temp = DataCenter.CurrentDegree_Temp == 0 ? 1 : 0;
                        ThreadUpdateUI();
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Print("Bar_MouseUp : " + ex.Message);
            }
        }

        #endregion

        #region Function

        internal void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Quick probe run by MainEntry. It polls the motherboard engine for current data up to
        /// eleven times, 200 ms apart, and stops early when MBSupport is positive or the engine
        /// process is absent. Without motherboard support it then asks the graphics engine once for
        /// its card list and derives SupportVGA, GPU_AISupport and GPU_TotalCounts from the
        /// platform's card settings. Any exception is logged and leaves the flags wherever they had
        /// got to.
        /// </summary>
        private void PreLoading()
        {
            int times = 0;
            bool bWhile = true;

            try
            {
                while (bWhile)
                {
                    this.ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Cur);
                    if (this.ByteBuffer != null)
                    {
                        DataCenter.Print("ByteBuffer.Length : " + this.ByteBuffer.Length.ToString(DataCenter.TheCulture));
                        // Only replies longer than one byte are parsed as UTF-8 JSON. A one-byte
                        // reply just counts as a failed attempt and the loop retries.
                        if (this.ByteBuffer.Length > 1)
                        {
                            DataCenter.SM_CC_Engine = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(this.ByteBuffer));
                            // A reply that deserializes to null is replaced by a default
                            // Struct_CC_Engine. Later code can then read SM_CC_Engine's fields
                            // without a null check once this path has run.
                            if (DataCenter.SM_CC_Engine == null)
                            {
                                DataCenter.SM_CC_Engine = new Struct_CC_Engine();
                            }
                            DataCenter.Print("MBSupport : " + DataCenter.SM_CC_Engine.MBSupport.ToString(DataCenter.TheCulture));

                            // MBSupport 2 ends polling with the engine marked ready but SupportMB
                            // left false, so the graphics probe below still runs. Any other
                            // positive value turns motherboard mode on and skips that probe.
                            if (DataCenter.SM_CC_Engine.MBSupport == 2)
                            {
                                DataCenter.SupportMB = false;
                                DataCenter.SM_CC_Engine_Ready = true;
                                bWhile = false;
                                break;
                            }
                            else if (DataCenter.SM_CC_Engine.MBSupport > 0)
                            {
                                DataCenter.SupportMB = true;
                                DataCenter.SM_CC_Engine_Ready = true;
                                bWhile = false;
                                break;
                            }
                            else if (System.Diagnostics.Process.GetProcessesByName("CC_Engine_x64").Length == 0)
                            {
                                DataCenter.SupportMB = false;
                                DataCenter.SM_CC_Engine_Ready = true;
                                bWhile = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        DataCenter.Print("Engine ByteBuffer is null");
                    }

                    // times is checked after the increment, so the loop runs at most 11 times
                    // (times 1 to 11) with a 200 ms sleep after each. That is about 2.2 s before
                    // it gives up, leaving SupportMB at whatever value it already had.
                    times++;
                    Thread.Sleep(200);
                    if (times > 10)
                    {
                        bWhile = false;
                        break;
                    }
                }

                // This also runs after a timeout, when SupportMB still holds whatever value it had
                // before this probe.
                if (!DataCenter.SupportMB)
                {
                    this.ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_VGA_Engine_GetCurDataV2);
                    if (ByteBuffer != null && ByteBuffer.Length > 1)
                    {
                        // The graphics engine answers with a JSON list of per-card readings. A
                        // null or empty list turns graphics support off and zeroes
                        // GPU_TotalCounts.
                        DataCenter.VGA_EngineV2 = EX_JSON.JSONDeSerializer<List<Struct_VGA_EngineV2>>(Encoding.UTF8.GetString(this.ByteBuffer));
                        if (DataCenter.VGA_EngineV2 == null)
                        {
                            DataCenter.GPU_TotalCounts = 0;
                            DataCenter.SupportVGA = false;
                            DataCenter.Print("VGA_EngineV2 is null.");
                        }
                        else if (DataCenter.VGA_EngineV2.Count == 0)
                        {
                            DataCenter.GPU_TotalCounts = 0;
                            DataCenter.SupportVGA = false;
                            DataCenter.Print("VGA_EngineV2 count is 0.");
                        }
                        else
                        {
                            #region Non-common
                            // Only a card-settings list with 1 to 99 entries is scanned; otherwise
                            // SupportVGA keeps its earlier value. The scan clears SupportVGA
                            // first, then sets it on the first card whose Manufacturer is not 0.
                            // If that card's HM_TYPE is 1, GPU_AISupport is also turned on. Later
                            // cards are not examined, and nothing in this class sets GPU_AISupport
                            // back to false.
                            if (DataCenter.PlatformInfo.Graphics_CardSettings.Count < 100 && DataCenter.PlatformInfo.Graphics_CardSettings.Count != 0)
                            {
                                DataCenter.SupportVGA = false;
                                for (int i = 0; i < DataCenter.PlatformInfo.Graphics_CardSettings.Count; i++)
                                {
                                    if (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer != (Enum_Manufacturer)0)
                                    {
                                        DataCenter.SupportVGA = true;

                                        if (DataCenter.PlatformInfo.Graphics_CardSettings[i].HM_TYPE == 1)
                                        { DataCenter.GPU_AISupport = true; }

                                        break;
                                    }
                                }
                            }
                            #endregion
                            // GPU_TotalCounts counts every card setting, including those with
                            // Manufacturer 0, so the loops over it elsewhere skip such cards
                            // themselves. For example, with 3 settings and a known manufacturer in
                            // slot 1, SupportVGA is true and GPU_TotalCounts is 3.
                            DataCenter.GPU_TotalCounts = DataCenter.SupportVGA ? DataCenter.PlatformInfo.Graphics_CardSettings.Count : 0;
                            DataCenter.Print("AdapterCounts : " + DataCenter.PlatformInfo.Graphics_CardSettings.Count.ToString(DataCenter.TheCulture));
                        }
                    }
                    else
                    {
                        DataCenter.Print("VGA ByteBuffer is null");
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Print("PreLoading fail : " + ex.Message);
            }
        }

        /// <summary>
        /// Full startup sequence, run on Thread_Process after each load. It sends the launch
        /// command, zeroes the NPU ring, re-probes the graphics and motherboard engines and lays
        /// out the gauges for the detected mode on the UI thread. It then reads the ResizableBar
        /// registry value, builds the binding cache and list on first use, and starts the shared
        /// timer thread if none exists. SupportMB and SupportVGA are reset first, so PreLoading's
        /// findings are recomputed, not reused. Any uncaught exception sets bLoadedFail, which
        /// disables ThreadUpdateUI.
        /// </summary>
        private void Process_Timer()
        {
            try
            {
                DataCenter.Print("Process_Timer enter");

                #region Initial
                // Until the probes below finish, any ThreadUpdateUI call sees neither kind of
                // support. It then refreshes only the NPU ring and, when card settings exist, the
                // graphics gauges.
                DataCenter.SupportMB = false;
                DataCenter.SupportVGA = false;

                int times = 0;
                bool bWhile = true;

                // Builds the transfer command in place. Array.Resize keeps the bytes the shared
                // array already holds, pads with zeros if needed and sets its length to 8 plus the
                // UTF-8 text length; the text is then copied in starting at offset 8. "DC_Launch"
                // is 9 bytes, so the command is 17 bytes long, and the shared array keeps that
                // length afterwards.
                byte[] _ = System.Text.Encoding.UTF8.GetBytes($"DC_Launch");
                System.Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + _.Length);
                Array.Copy(_, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, _.Length);
                ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                Thread.Sleep(100);
                DataCenter.Print("Launch");
                #endregion

                #region Initial UI
                // Controls can only be touched on the dispatcher thread, so the reset is queued.
                // Platform 10 draws the percentage with digit images through MH_NPUUsage instead
                // of the text block.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (DataCenter.PlatformInfo.UI_Platform == 10)
                    {
                        MH_NPUUsage(0);
                    }
                    else
                    {
                        Pie_NPU._text_value.Text = "0";
                    }
                    Pie_NPU._progress.Value = 0;
                }));
                #endregion

                #region VGA
                // Any reply longer than one byte counts as a live graphics engine: InitFeatures
                // grows by 2 and Server_Ready is set, even when the list turns out to be empty.
                // The card scan that follows repeats the one in PreLoading.
                ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_VGA_Engine_GetCurDataV2);
                if (ByteBuffer != null && ByteBuffer.Length > 1)
                {
                    InitFeatures += 2;
                    DataCenter.Server_Ready = true;

                    DataCenter.VGA_EngineV2 = EX_JSON.JSONDeSerializer<List<Struct_VGA_EngineV2>>(Encoding.UTF8.GetString(this.ByteBuffer));
                    if (DataCenter.VGA_EngineV2 == null)
                    {
                        DataCenter.GPU_TotalCounts = 0;
                        DataCenter.SupportVGA = false;
                        DataCenter.Print("VGA_EngineV2 is null.");
                    }
                    else if (DataCenter.VGA_EngineV2.Count == 0)
                    {
                        DataCenter.GPU_TotalCounts = 0;
                        DataCenter.SupportVGA = false;
                        DataCenter.Print("VGA_EngineV2 count is 0.");
                    }
                    else
                    {
                        #region Non-common
                        // Same rule as in PreLoading: a list of 1 to 99 settings is scanned, and
                        // the first card with a known Manufacturer turns SupportVGA on and may
                        // turn GPU_AISupport on. SupportVGA was reset above, so a list outside
                        // that range leaves graphics support off here.
                        if (DataCenter.PlatformInfo.Graphics_CardSettings.Count < 100 && DataCenter.PlatformInfo.Graphics_CardSettings.Count > 0)
                        {
                            DataCenter.SupportVGA = false;
                            for (int i = 0; i < DataCenter.PlatformInfo.Graphics_CardSettings.Count; i++)
                            {
                                if (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer != (Enum_Manufacturer)0)
                                {
                                    DataCenter.SupportVGA = true;

                                    if (DataCenter.PlatformInfo.Graphics_CardSettings[i].HM_TYPE == 1)
                                    {
                                        DataCenter.GPU_AISupport = true;
                                    }

                                    break;
                                }
                            }
                        }
                        #endregion
                        DataCenter.GPU_TotalCounts = DataCenter.SupportVGA ? DataCenter.PlatformInfo.Graphics_CardSettings.Count : 0;
                    }

                    // Requested only when the graphics engine answered. The first two reply bytes
                    // are stored unchanged; a reply shorter than two bytes leaves both DataCenter
                    // values as they were.
                    ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_GetSupportExtVGA);
                    if (ByteBuffer != null && ByteBuffer.Length >= 2)
                    {
                        DataCenter.SupportExVGA = ByteBuffer[0];
                        DataCenter.SupportExVGA_OC_Silent_Button = ByteBuffer[1];
                    }
                }
                DataCenter.Print("VGA ready");
                #endregion

                #region MB
                // Second motherboard probe, with the same limit of 11 polls 200 ms apart but
                // without the process check, so it keeps trying for the full period even when the
                // engine is absent.
                while (bWhile)
                {
                    this.ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Cur);
                    if (ByteBuffer != null && ByteBuffer.Length > 1)
                    {
                        DataCenter.SM_CC_Engine = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(this.ByteBuffer));
                        if (DataCenter.SM_CC_Engine == null)
                        {
                            DataCenter.SM_CC_Engine = new Struct_CC_Engine();
                        }
                        // MBSupport 2 stops polling with Server_Ready and engine readiness set but
                        // SupportMB false. A positive value turns motherboard mode on and sets
                        // InitFeatures to 3, discarding the 2 added for graphics above. Zero or
                        // negative values keep polling.
                        if (DataCenter.SM_CC_Engine.MBSupport == 2)
                        {
                            DataCenter.Server_Ready = true;
                            DataCenter.SM_CC_Engine_Ready = true;
                            bWhile = false;
                            break;
                        }
                        else if (DataCenter.SM_CC_Engine.MBSupport > 0)
                        {
                            InitFeatures = 3;
                            DataCenter.Server_Ready = true;
                            DataCenter.SupportMB = true;
                            DataCenter.SM_CC_Engine_Ready = true;

                            bWhile = false;
                            break;
                        }
                    }
                    // SM_CC_Engine may still hold the object PreLoading parsed, so this log can
                    // show a value from an earlier reply when the current one was null or too
                    // short.
                    if (DataCenter.SM_CC_Engine != null)
                    {
                        DataCenter.Print("MB status : " + DataCenter.SM_CC_Engine.MBSupport.ToString(DataCenter.TheCulture));
                    }

                    // Only the sleep is guarded. An interrupt from UserControl_Unloaded during it
                    // is logged and the loop carries on with the next poll, without the times
                    // check for that round. A ThreadAbortException caught here is raised again by
                    // the runtime at the end of the catch block, so the finally log runs and the
                    // thread still unwinds to the outer catch.
                    try
                    {
                        times++;
                        Thread.Sleep(200);

                        if (times > 10)
                        {
                            bWhile = false;
                            break;
                        }
                    }
                    catch (ThreadInterruptedException)
                    {
                        DataCenter.Print(string.Format(DataCenter.TheCulture, "Thread '{0}' awoken.",
                        Thread.CurrentThread.Name));
                    }
                    catch (ThreadAbortException)
                    {
                        DataCenter.Print(string.Format(DataCenter.TheCulture, "Thread '{0}' aborted.",
                        Thread.CurrentThread.Name));
                    }
                    finally
                    {
                        DataCenter.Print(string.Format(DataCenter.TheCulture, "Thread '{0}' executing finally block.",
                            Thread.CurrentThread.Name));
                    }
                    DataCenter.Print(string.Format(DataCenter.TheCulture, "Thread '{0} finishing normal execution.",
                        Thread.CurrentThread.Name));
                }
                // Reached only when no parsed reply was ever stored, by this probe or by
                // PreLoading. Server_Ready is still set, but the engine is marked not ready.
                if (DataCenter.SM_CC_Engine == null)
                {
                    DataCenter.Server_Ready = true;
                    DataCenter.SM_CC_Engine_Ready = false;
                }
                DataCenter.Print("MB ready");
                #endregion

                #region Monitor Data
                // The gauge layout is decided once, here, from the detected mode and queued to the
                // UI thread. Each mode assigns its own meaning to Pie_1, Pie_2 and bar_1 to bar_4.
                if (DataCenter.SupportMB || DataCenter.SupportVGA)
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        #region Both
                        // Combined mode. Pie_1 shows CPU frequency, Pie_2 the first active GPU
                        // core clock, bar_1 GPU usage and bar_2 CPU temperature. bar_3 shows the
                        // socket temperature and bar_4 the package power, with power taking over
                        // when both are available. bar_4 starts collapsed.
                        if (DataCenter.SupportMB && DataCenter.SupportVGA)
                        {
                            #region CPU Socket Temp
                            text_Subtitle_6.Visibility = Visibility.Collapsed;
                            bar_4.Visibility = Visibility.Collapsed;
                            if (DataCenter.SM_CC_Engine != null)
                            {
                                // The ring angle is CurFreqency / HWCPUClock / MaxTruboRatio ×
                                // 360, so a full circle means the current frequency equals
                                // HWCPUClock times MaxTruboRatio. If any factor is not positive, 0
                                // is sent instead, which also rules out a division by zero.
                                if (DataCenter.SM_CC_Engine.CurFreqency > 0 && DataCenter.SM_CC_Engine.HWCPUClock > 0 && DataCenter.SM_CC_Engine.MaxTruboRatio > 0)
                                {
                                    double cpufrequency = DataCenter.SM_CC_Engine.CurFreqency / DataCenter.SM_CC_Engine.HWCPUClock / DataCenter.SM_CC_Engine.MaxTruboRatio * 360;

                                    // ProcessProgress is run through Task.Factory.StartNew, so it
                                    // executes on a pool thread and not on the dispatcher. It
                                    // receives the angle, the frequency converted by
                                    // Convert.ToInt32 (round to nearest, halves to even), the unit
                                    // and a true flag.
                                    Task.Factory.StartNew(() =>
                                    {
                                        Pie_1.ProcessProgress(Convert.ToInt32(cpufrequency), Convert.ToInt32(DataCenter.SM_CC_Engine.CurFreqency), "MHz", true);
                                    });
                                }
                                else
                                {
                                    Task.Factory.StartNew(() =>
                                    {
                                        Pie_1.ProcessProgress(0, 0, "MHz", true);
                                    });
                                    DataCenter.Print(string.Format("CurFreqency : {0}", DataCenter.SM_CC_Engine.CurFreqency));
                                    DataCenter.Print(string.Format("HWCPUClock : {0}", DataCenter.SM_CC_Engine.HWCPUClock));
                                    DataCenter.Print(string.Format("MaxTruboRatio : {0}", DataCenter.SM_CC_Engine.MaxTruboRatio));
                                }
                            }
                            #endregion

                            #region VGA Core Frequency
                            DataCenter.Print("GPU_TotalCounts : " + DataCenter.GPU_TotalCounts.ToString());
                            if (DataCenter.VGA_EngineV2 != null)
                            {
                                if (DataCenter.VGA_EngineV2.Count > 0)
                                {
                                    // Walks card slots up to GPU_TotalCounts and skips those with
                                    // Manufacturer 0. The first card with a positive Clock_Cur
                                    // fills Pie_2 and ends the walk; each earlier card without a
                                    // clock resets the ring to 0. The angle is Clock_Cur /
                                    // Clock_Max × 360, so 1500 of 2000 MHz gives 270 degrees.
                                    for (int i = 0; i < DataCenter.GPU_TotalCounts; i++)
                                    {
                                        if (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer == (Enum_Manufacturer)0)
                                        {
                                            DataCenter.Print($"Graphics_CardSettings[{i}].Manufacturer : Unknown");
                                            continue;
                                        }

                                        if (DataCenter.VGA_EngineV2[i].Clock_Cur > 0)
                                        {
                                            double gpucoreclock = Convert.ToDouble(DataCenter.VGA_EngineV2[i].Clock_Cur, DataCenter.TheCulture) / Convert.ToDouble(DataCenter.VGA_EngineV2[i].Clock_Max, DataCenter.TheCulture) * 360;

                                            // The loop breaks right after this task is queued, so
                                            // the shared loop variable i that the lambda reads
                                            // still holds the matching card index.
                                            Task.Factory.StartNew(() =>
                                            {
                                                Pie_2.ProcessProgress(Convert.ToInt32(gpucoreclock), Convert.ToInt32(DataCenter.VGA_EngineV2[i].Clock_Cur), "MHz", true);
                                            });
                                            break;
                                        }
                                        else
                                        {
                                            Task.Factory.StartNew(() =>
                                            {
                                                Pie_2.ProcessProgress(0, 0, "MHz", true);
                                            });
                                            DataCenter.Print($"VGA_EngineV2[{i}].Clock_Cur : 0");
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region CPU Temp / CPU Socket Temp
                            // CPU temperature is taken from TemperatureValue[0].
                            // bDisplayCPUCoreTemp makes GenerateUIData leave the duplicate CPU1
                            // temperature row out of the list.
                            if (DataCenter.SM_CC_Engine != null)
                            {
                                DataCenter.bDisplayCPUCoreTemp = true;
                                Task.Factory.StartNew(() =>
                                {
                                    //特別程式改寫
                                    bar_2.ProcessProgress(DataCenter.SM_CC_Engine.TemperatureValue[0], (DataCenter.CurrentDegree_Temp == 1 ? "°F" : "°C"));
                                });

                                // Looks for the first temperature entry with CurTempID 2 and a
                                // positive value. When one is found, bar_3 shows it and
                                // bDisplayCPUSocketTemp suppresses the matching CPU2 row in the
                                // list. If package power is also available (OtherStatus[15] > 0
                                // and CurTotalPower > 0), bar_3 is hidden again and bar_4 shows
                                // power instead. Index errors are swallowed by the empty catch,
                                // and that entry is skipped.
                                bCPU_SocketTemp = false;
                                for (int i = 0; i < DataCenter.SM_CC_Engine.TemperatureCounts; i++)
                                {
                                    try
                                    {
                                        if (DataCenter.SM_CC_Engine.CurTempID[i] == 2 && DataCenter.SM_CC_Engine.TemperatureValue[i] > 0)
                                        {
                                            text_Subtitle_5.Visibility = Visibility.Visible;
                                            bar_3.Visibility = Visibility.Visible;

                                            bCPU_SocketTemp = true;
                                            DataCenter.bDisplayCPUSocketTemp = true;
                                            Task.Factory.StartNew(() =>
                                            {
                                                bar_3.ProcessProgress(DataCenter.SM_CC_Engine.TemperatureValue[i], (DataCenter.CurrentDegree_Temp == 1 ? "°F" : "°C"));
                                            });

                                            if (DataCenter.SM_CC_Engine.OtherStatus[15] > 0 && DataCenter.SM_CC_Engine.CurTotalPower > 0)
                                            {
                                                text_Subtitle_5.Visibility = Visibility.Collapsed;
                                                bar_3.Visibility = Visibility.Collapsed;

                                                text_Subtitle_6.Visibility = Visibility.Visible;
                                                bar_4.Visibility = Visibility.Visible;
                                                text_Subtitle_6.Text = Convert.ToString(TryFindResource("T_HM_Power"));
                                                // Power is rounded with Math.Round, which takes
                                                // halves to the even neighbour (150.5 → 150, 151.5 →
                                                // 152), and is then capped at OtherStatus[15]. For
                                                // example, 188 W with a cap of 150 shows 150.
                                                int ipower = Convert.ToInt32(Math.Round(DataCenter.SM_CC_Engine.CurTotalPower));
                                                Task.Factory.StartNew(() =>
                                                {
                                                    bar_4.ProcessProgress(ipower > DataCenter.SM_CC_Engine.OtherStatus[15] ? DataCenter.SM_CC_Engine.OtherStatus[15] : ipower, "W");
                                                });
                                            }
                                            break;
                                        }
                                    }
                                    catch
                                    {

                                    }

                                }

                                // Without a socket reading, bar_3 and its title stay hidden, and
                                // bar_4 shows power when power data exists.
                                if (!bCPU_SocketTemp)
                                {
                                    text_Subtitle_5.Visibility = Visibility.Collapsed;
                                    bar_3.Visibility = Visibility.Collapsed;
                                    if (DataCenter.SM_CC_Engine.OtherStatus[15] > 0 && DataCenter.SM_CC_Engine.CurTotalPower > 0)
                                    {
                                        text_Subtitle_6.Visibility = Visibility.Visible;
                                        bar_4.Visibility = Visibility.Visible;
                                        text_Subtitle_6.Text = Convert.ToString(TryFindResource("T_HM_Power"));
                                        int ipower = Convert.ToInt32(Math.Round(DataCenter.SM_CC_Engine.CurTotalPower));
                                        Task.Factory.StartNew(() =>
                                        {
                                            bar_4.ProcessProgress(ipower > DataCenter.SM_CC_Engine.OtherStatus[15] ? DataCenter.SM_CC_Engine.OtherStatus[15] : ipower, "W");
                                        });
                                    }
                                }
                            }
                            #endregion

                            #region VGA Usage
                            // bar_1 takes the Usage of the first card with a known manufacturer,
                            // whether or not that card's clock is positive.
                            if (DataCenter.VGA_EngineV2 != null)
                            {
                                if (DataCenter.VGA_EngineV2.Count > 0)
                                {
                                    for (int i = 0; i < DataCenter.GPU_TotalCounts; i++)
                                    {
                                        if (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer != (Enum_Manufacturer)0)
                                        {
                                            Task.Factory.StartNew(() =>
                                            {
                                                bar_1.ProcessProgress(DataCenter.VGA_EngineV2[i].Usage, "%");
                                            });
                                            break;
                                        }
                                    }
                                }
                            }
                            #endregion

                        }
                        #endregion

                        #region MB
                        else if (DataCenter.SupportMB && !DataCenter.SupportVGA)
                        {
                            // Motherboard-only mode. Pie_1 shows CPU usage, Pie_2 CPU frequency
                            // and bar_1 CPU temperature. bar_2 to bar_4 hold the fan duty, the
                            // socket temperature and the package power in whichever slots are
                            // free, as traced below.
                            if (DataCenter.SM_CC_Engine != null)
                            {
                                text_Subtitle_6.Visibility = Visibility.Collapsed;
                                bar_4.Visibility = Visibility.Collapsed;

                                // Usage percent is turned into degrees; for example 25 % becomes
                                // 90.
                                int usage = Convert.ToInt32((DataCenter.SM_CC_Engine.CPUusage[0] * 360) / 100);
                                Task.Factory.StartNew(() =>
                                {
                                    Pie_1.ProcessProgress(usage, usage, "%");
                                });


                                if (DataCenter.SM_CC_Engine.CurFreqency > 0 && DataCenter.SM_CC_Engine.HWCPUClock > 0 && DataCenter.SM_CC_Engine.MaxTruboRatio > 0)
                                {
                                    double cpufrequency = DataCenter.SM_CC_Engine.CurFreqency / DataCenter.SM_CC_Engine.HWCPUClock / DataCenter.SM_CC_Engine.MaxTruboRatio * 360;
                                    Task.Factory.StartNew(() =>
                                    {
                                        Pie_2.ProcessProgress(Convert.ToInt32(cpufrequency), Convert.ToInt32(DataCenter.SM_CC_Engine.CurFreqency), "MHz", true);
                                    });
                                }
                                else
                                {
                                    Task.Factory.StartNew(() =>
                                    {
                                        Pie_2.ProcessProgress(0, 0, "MHz", true);
                                    });
                                    DataCenter.Print(string.Format("CurFreqency : {0}", DataCenter.SM_CC_Engine.CurFreqency));
                                    DataCenter.Print(string.Format("HWCPUClock : {0}", DataCenter.SM_CC_Engine.HWCPUClock));
                                    DataCenter.Print(string.Format("MaxTruboRatio : {0}", DataCenter.SM_CC_Engine.MaxTruboRatio));
                                }

                                DataCenter.bDisplayCPUCoreTemp = true;
                                // As in combined mode, the bar shows TemperatureValue[0], and
                                // bDisplayCPUCoreTemp hides the duplicate CPU1 row — but here the
                                // bar is bar_1.
                                Task.Factory.StartNew(() =>
                                {
                                    //特別程式改寫
                                    bar_1.ProcessProgress(DataCenter.SM_CC_Engine.TemperatureValue[0], (DataCenter.CurrentDegree_Temp == 1 ? "°F" : "°C"));
                                });

                                // The fan gauge goes into bar_2 only when OtherStatus[30] is 0 and
                                // either CPU fan 1 spins or bDisplay is set. Otherwise bar_2 and
                                // bar_3 are hidden for now and may be reclaimed below.
                                if (DataCenter.SM_CC_Engine.OtherStatus[30] == 0)
                                {
                                    if (DataCenter.SM_CC_Engine.CurFanSpeed[0] > 0 || DataCenter.bDisplay)
                                    {
                                        bCPU_FanPercent = true;
                                        text_Subtitle_4.Visibility = Visibility.Visible;
                                        bar_2.Visibility = Visibility.Visible;

                                        text_Subtitle_4.Text = Convert.ToString(TryFindResource("T_CPU_Fan")) + " 1";
                                        Task.Factory.StartNew(() =>
                                        {
                                            bar_2.ProcessProgress(DataCenter.SM_CC_Engine.CurFanDuty[0], "%");
                                        });
                                    }
                                    else
                                    {
                                        bCPU_FanPercent = false;
                                        text_Subtitle_4.Visibility = Visibility.Collapsed;
                                        bar_2.Visibility = Visibility.Collapsed;

                                        text_Subtitle_5.Visibility = Visibility.Collapsed;
                                        bar_3.Visibility = Visibility.Collapsed;
                                    }
                                }
                                else
                                {
                                    bCPU_FanPercent = false;
                                    text_Subtitle_4.Visibility = Visibility.Collapsed;
                                    bar_2.Visibility = Visibility.Collapsed;

                                    text_Subtitle_5.Visibility = Visibility.Collapsed;
                                    bar_3.Visibility = Visibility.Collapsed;
                                }

                                // With the fan gauge shown, a socket reading goes to bar_3;
                                // without it, the reading moves up into bar_2 under its own title.
                                // Only the first matching entry is used.
                                bCPU_SocketTemp = false;
                                for (int i = 0; i < DataCenter.SM_CC_Engine.TemperatureCounts; i++)
                                {
                                    try
                                    {
                                        if (DataCenter.SM_CC_Engine.CurTempID[i] == 2 && DataCenter.SM_CC_Engine.TemperatureValue[i] > 0)
                                        {
                                            bCPU_SocketTemp = true;
                                            DataCenter.bDisplayCPUSocketTemp = true;

                                            if (bCPU_FanPercent)
                                            {
                                                text_Subtitle_5.Visibility = Visibility.Visible;
                                                bar_3.Visibility = Visibility.Visible;
                                                Task.Factory.StartNew(() =>
                                                {
                                                    bar_3.ProcessProgress(DataCenter.SM_CC_Engine.TemperatureValue[i], (DataCenter.CurrentDegree_Temp == 1 ? "°F" : "°C"));
                                                });
                                            }
                                            else
                                            {
                                                text_Subtitle_4.Visibility = Visibility.Visible;
                                                bar_2.Visibility = Visibility.Visible;

                                                text_Subtitle_4.Text = Convert.ToString(TryFindResource("T_BM_CPU2_Temperature"));
                                                Task.Factory.StartNew(() =>
                                                {
                                                    bar_2.ProcessProgress(DataCenter.SM_CC_Engine.TemperatureValue[i], (DataCenter.CurrentDegree_Temp == 1 ? "°F" : "°C"));
                                                });
                                            }

                                            break;
                                        }
                                    }
                                    catch
                                    {

                                    }
                                }

                                // Power takes bar_4 when the fan or socket gauge is already shown,
                                // and hides bar_3. So with fan, socket and power all present,
                                // bar_2 shows the fan, bar_4 shows power and the socket reading is
                                // not shown. When neither gauge is shown, power moves into bar_2.
                                if (DataCenter.SM_CC_Engine.OtherStatus[15] > 0 && DataCenter.SM_CC_Engine.CurTotalPower > 0)
                                {
                                    if (bCPU_FanPercent || bCPU_SocketTemp)
                                    {
                                        text_Subtitle_5.Visibility = Visibility.Collapsed;
                                        bar_3.Visibility = Visibility.Collapsed;
                                        text_Subtitle_6.Visibility = Visibility.Visible;
                                        bar_4.Visibility = Visibility.Visible;
                                        text_Subtitle_6.Text = Convert.ToString(TryFindResource("T_HM_Power"));
                                        int ipower = Convert.ToInt32(Math.Round(DataCenter.SM_CC_Engine.CurTotalPower));
                                        Task.Factory.StartNew(() =>
                                        {
                                            bar_4.ProcessProgress(ipower > DataCenter.SM_CC_Engine.OtherStatus[15] ? DataCenter.SM_CC_Engine.OtherStatus[15] : ipower, "W");
                                        });
                                    }
                                    else
                                    {

                                        text_Subtitle_4.Visibility = Visibility.Visible;
                                        bar_2.Visibility = Visibility.Visible;
                                        text_Subtitle_4.Text = Convert.ToString(TryFindResource("T_HM_Power"));
                                        int ipower = Convert.ToInt32(Math.Round(DataCenter.SM_CC_Engine.CurTotalPower));
                                        Task.Factory.StartNew(() =>
                                        {
                                            bar_2.ProcessProgress(ipower > DataCenter.SM_CC_Engine.OtherStatus[15] ? DataCenter.SM_CC_Engine.OtherStatus[15] : ipower, "W");
                                        });
                                    }
                                }
                            }
                        }
                        #endregion

                        #region VGA
                        else
                        {
                            // Graphics-only mode. bar_3 and bar_4 are hidden, and the first card
                            // with a known manufacturer fills Pie_1 with its core clock, Pie_2
                            // with its memory clock, bar_1 with usage and bar_2 with temperature.
                            // The loop stops after that card whatever its clock values are.
                            text_Subtitle_5.Visibility = Visibility.Collapsed;
                            bar_3.Visibility = Visibility.Collapsed;
                            text_Subtitle_6.Visibility = Visibility.Collapsed;
                            bar_4.Visibility = Visibility.Collapsed;

                            DataCenter.Print("GPU_TotalCounts : " + DataCenter.GPU_TotalCounts.ToString());
                            if (DataCenter.VGA_EngineV2 != null)
                            {
                                if (DataCenter.VGA_EngineV2.Count > 0)
                                {
                                    for (int i = 0; i < DataCenter.GPU_TotalCounts; i++)
                                    {
                                        if (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer == (Enum_Manufacturer)0)
                                        {
                                            DataCenter.Print($"Graphics_CardSettings[{i}].Manufacturer : Unknown");
                                            continue;
                                        }

                                        if (DataCenter.VGA_EngineV2[i].Clock_Cur > 0)
                                        {
                                            double gpucoreclock = Convert.ToDouble(DataCenter.VGA_EngineV2[i].Clock_Cur, DataCenter.TheCulture) / Convert.ToDouble(DataCenter.VGA_EngineV2[i].Clock_Max, DataCenter.TheCulture) * 360;
                                            Task.Factory.StartNew(() =>
                                            {
                                                Pie_1.ProcessProgress(Convert.ToInt32(gpucoreclock), Convert.ToInt32(DataCenter.VGA_EngineV2[i].Clock_Cur), "MHz", true);
                                            });
                                        }
                                        else
                                        {
                                            Task.Factory.StartNew(() =>
                                            {
                                                Pie_1.ProcessProgress(0, 0, "MHz", true);
                                            });
                                            DataCenter.Print($"VGA_EngineV2[{i}].Clock_Cur : 0");
                                        }


                                        if (DataCenter.VGA_EngineV2[i].MemClock_Cur > 0)
                                        {
                                            // The memory clock uses the same ratio as the core
                                            // clock, MemClock_Cur / MemClock_Max × 360; for
                                            // example 7000 of 8000 MHz gives 315 degrees.
                                            double gpucoreclock = (Convert.ToDouble(DataCenter.VGA_EngineV2[i].MemClock_Cur) / Convert.ToDouble(DataCenter.VGA_EngineV2[i].MemClock_Max, DataCenter.TheCulture) * 360);
                                            Task.Factory.StartNew(() =>
                                            {
                                                Pie_2.ProcessProgress(Convert.ToInt32(gpucoreclock), Convert.ToInt32(DataCenter.VGA_EngineV2[i].MemClock_Cur), "MHz", true);
                                            });
                                        }
                                        else
                                        {
                                            Task.Factory.StartNew(() =>
                                            {
                                                Pie_2.ProcessProgress(0, 0, "MHz", true);
                                            });
                                            DataCenter.Print($"VGA_EngineV2[{i}].MemClock_Cur : 0");
                                        }

                                        Task.Factory.StartNew(() =>
                                        {
                                            bar_1.ProcessProgress(DataCenter.VGA_EngineV2[i].Usage, "%");
                                        });

                                        // bar_2 always receives Temp_C here; only the unit label
                                        // follows the current temperature setting.
                                        Task.Factory.StartNew(() =>
                                        {
                                            //特別程式改寫
                                            bar_2.ProcessProgress(DataCenter.VGA_EngineV2[i].Temp_C, (DataCenter.CurrentDegree_Temp == 1 ? "°F" : "°C"));
                                        });
                                        break;
                                    }
                                }
                            }
                        }
                        #endregion
                    }));
                }
                #endregion

                DataCenter.Print("Monitor ready");

                // The ResizableBar registry value under Component\Engine is optional.
                // HaveResizableBar records that it exists, and only a value of 1 counts as
                // enabled. GenerateUIData adds the matching row only when the value exists.
                if (C_Registry.IsKeyNameExist("Component\\Engine", "ResizableBar"))
                {
                    DataCenter.HaveResizableBar = true;
                    DataCenter.ResizableBarEnabled = C_Registry.GetKeyIntValue("Component\\Engine", "ResizableBar") == 1;
                }

                // The binding cache and the list are built only when some support was detected and
                // CC_Data still reports bfirst. Otherwise this step only waits for a rebuild in
                // progress to finish.
                try
                {
                    //建立快取資料庫(DataCenter._CC_Data)
                    if (DataCenter.SupportMB || DataCenter.SupportVGA)
                    {
                        if (DataCenter._CC_Data.bfirst)
                        {
                            // Waits for a disk refresh to complete: up to 20 checks 500 ms apart,
                            // at most about 10 s. The wait ends early as soon as the reply is null
                            // or its first byte is anything other than 1.
                            for (int i = 0; i < 20; i++)
                            {
                                //Wating SSD finish.
                                byte[] bt_Buffer = C_Client.SendData(DataCenter.ComponentID, 9999, DataCenter.CMD_CommonEngine_RefreshDisk_Check);
                                if ((bt_Buffer == null) || (bt_Buffer[0] != 1)) break;
                                Thread.Sleep(500);
                            }

                            // CreateMonitorBinding and CreateData run on this worker thread and
                            // fill the DataCenter lists that GenerateUIData reads, so both finish
                            // before that call is queued.
                            DataCenter._CC_Data.CreateMonitorBinding();
                            DataCenter._CC_Data.CreateData();

                            DataCenter.Print("CreateData end");
                            // bSSDLoading is set before GenerateUIData has actually run, since
                            // that call is only queued; on this path the wait loop below passes at
                            // once.
                            this.bSSDLoading = true;

                            Dispatcher.BeginInvoke(new Action(() =>
                            {
                                GenerateUIData();
                            }), DispatcherPriority.Normal);

                            // Records the sensor layout the new list reflects. The first
                            // ThreadUpdateUI comparison then triggers a rebuild only if fans or
                            // temperatures appear or disappear after this point.
                            if (DataCenter.SupportMB)
                            {
                                this.OldFanMonitorArray = GetFanMonitorArray();
                                this.OldTempMonitorArray = GetTempMonitorArray();
                            }
                        }

                        //等待UI更新完畢
                        while (!bSSDLoading)
                        {
                            // Checks about every 250 ms (250 one-millisecond sleeps) until
                            // bSSDLoading turns true. ThreadUpdateUI clears it when it detects a
                            // sensor change, and the UpdateMonitorUI call it queues sets it back
                            // once finished.
                            for (int i = 0; i < 250; i++)
                            {
                                Thread.Sleep(1);
                            }
                        }

                        DataCenter.Print("CreateBinding End");
                    }
                }
                catch (Exception ex)
                {
                    DataCenter.Print("CC_Data crash");
                    DataCenter.Print(ex.Message);
                }

                // Starts the shared timer thread only when none exists. UserControl_Loaded has
                // already replaced any existing one before this thread began.
                if (DataCenter.Thread_Timer == null)
                {
                    DataCenter.Thread_Timer = new Thread(CTimerUpdate.FunTimer);
                    DataCenter.Thread_Timer.Start();

                    DataCenter.Print("user FunTimer start");
                }

                DataCenter.Print("Process_Timer end");
            }
            catch (Exception ex)
            {
                DataCenter.Print("Process_Timer crash");
                bLoadedFail = true;
                DataCenter.Print(ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Applies the platform-specific layout and labels, then rebuilds the scrolling list from
        /// DataCenter.List_Monitor_BindingData. It must run on the UI thread, after
        /// CreateMonitorBinding and CreateData have filled the binding lists. Process_Timer queues
        /// it after building the cache, and UpdateMonitorUI calls it after rebuilding the bindings.
        /// Labels and bar Tags follow SupportMB, SupportVGA, bCPU_FanPercent and bCPU_SocketTemp as
        /// left by the gauge layout code. Row shading alternates on DataCenter.iMonitorCount, which
        /// is reset to 0 here and advanced once per added row.
        /// </summary>
        public void GenerateUIData()
        {
            this.text_Title.Text = DataCenter.DisplayName[0];

            var platform = DataCenter.PlatformInfo.UI_Platform;

            // The size and offset of the RalleRix image and the title margin differ per
            // UI_Platform. MainBGImg shows only on platforms 3 and 4. Any platform not listed
            // hides both images and puts the title at the left edge.
            if (new uint[] { 3, 4 }.Contains(platform))
            {
                MainBGImg.Visibility = Visibility.Visible;
                RalleRix.Visibility = Visibility.Visible;
                RalleRix.Width = 50;
                RalleRix.Height = 50;
                RalleRix.Margin = new Thickness(0, 8, 0, 0);
                text_Title.Margin = new Thickness(60, -7, 0, 0);
            }
            else if (platform == 9)
            {
                MainBGImg.Visibility = Visibility.Collapsed;
                RalleRix.Visibility = Visibility.Visible;
                RalleRix.Width = 145;
                RalleRix.Height = 145;
                RalleRix.Margin = new Thickness(0, -52, 0, 0);
                text_Title.Margin = new Thickness(155, -7, 0, 0);
            }
            else if (new uint[] { 13, 14 }.Contains(platform))
            {
                MainBGImg.Visibility = Visibility.Collapsed;
                RalleRix.Visibility = Visibility.Visible;
                RalleRix.Width = 200;
                RalleRix.Height = 200;
                RalleRix.Margin = new Thickness(-50, -105, 0, 0);
                text_Title.Margin = new Thickness(160, -7, 0, 0);
            }
            else if (platform == 10)
            {
                MainBGImg.Visibility = Visibility.Collapsed;
                RalleRix.Visibility = Visibility.Visible;
                RalleRix.Width = 200;
                RalleRix.Height = 180;
                RalleRix.Margin = new Thickness(0, -67, 0, 0);
                text_Title.Margin = new Thickness(210, -7, 0, 0);
            }
            else
            {
                MainBGImg.Visibility = Visibility.Collapsed;
                RalleRix.Visibility = Visibility.Collapsed;
                text_Title.Margin = new Thickness(0, -7, 0, 0);
            }

            #region Less Title UI
            // On platform 10, both rings are enlarged to 475 when DataCenter.SupportNPU is false;
            // otherwise they use the 335 size. Platform 12 uses 400 with larger value fonts. Every
            // other platform gets the 335 layout, plus the number style on the NPU ring text.
            if (DataCenter.PlatformInfo.UI_Platform == 10)
            {

                if (DataCenter.SupportNPU)
                {
                    Pie_NPU._progress.SetResourceReference(FrameworkElement.StyleProperty, "MT_LoopProcessBar_NPU");
                    Pie_1.Width = 335;
                    Pie_1.Height = 335;
                    Pie_1.Margin = new Thickness(112, 0, 0, 0);

                    Pie_2.Width = 335;
                    Pie_2.Height = 335;
                    Pie_2.Margin = new Thickness(88, 0, 0, 0);
                }
                else
                {
                    Pie_1.Width = 475;
                    Pie_1.Height = 475;
                    Pie_1.Margin = new Thickness(42, 135, 0, 0);

                    Pie_2.Width = 475;
                    Pie_2.Height = 475;
                    Pie_2.Margin = new Thickness(42, 135, 0, 0);
                }
            }
            #endregion
            #region Less for N NPU+
            else if (DataCenter.PlatformInfo.UI_Platform == 12)
            {
                Pie_NPU._progress.SetResourceReference(FrameworkElement.StyleProperty, "MT_LoopProcessBar_NPU");
                bar_NPU.text_Value.FontSize = 75;
                bar_NPU.text_unit.FontSize = 45;
                Pie_1._text_value.FontSize = 75;
                Pie_2._text_value.FontSize = 75;
                bar_NPU.text_Value.Margin = new Thickness(0, 0, 0, 0);
                Pie_1._text_value.Margin = new Thickness(0, 10, 0, 0);
                Pie_2._text_value.Margin = new Thickness(0, 10, 0, 0);

                Pie_1.Width = 400;
                Pie_1.Height = 400;
                Pie_1.Margin = new Thickness(72, 0, 0, 0);
                Pie_2.Width = 400;
                Pie_2.Height = 400;
                Pie_2.Margin = new Thickness(-23, 0, 0, 0);
                text_Subtitle_2.Margin = new Thickness(-56, 0, 0, 0);
            }
            #endregion
            #region Default UI
            else
            {
                Pie_NPU._progress.SetResourceReference(FrameworkElement.StyleProperty, "MT_LoopProcessBar_NPU");
                Pie_NPU._text_value.SetResourceReference(FrameworkElement.StyleProperty, "Style_MT_Number");

                Pie_1.Width = 335;
                Pie_1.Height = 335;
                Pie_1.Margin = new Thickness(112, 0, 0, 0);

                Pie_2.Width = 335;
                Pie_2.Height = 335;
                Pie_2.Margin = new Thickness(88, 0, 0, 0);
            }
            #endregion      

            // Default labels. The mode branches below override the first subtitle wherever Pie_1
            // shows something other than CPU frequency.
            this.text_Subtitle_1.Text = this.TryFindResource("T_CPU_Frequency") as string;
            this.text_Subtitle_NPU_Usage.Text = this.TryFindResource("T_NPU_Usage") as string;
            this.text_Subtitle_NPU_Freq.Text = this.TryFindResource("T_NPU_Frequency") as string;
            Pie_NPU.Tag = "%";

            // Labels and Tags must match the bars the layout code filled. In combined mode
            // subtitle 5 is relabeled only when a socket reading was found. In motherboard-only
            // mode the fourth subtitle names the fan when it is shown, else the socket
            // temperature, else package power, in the same order the bars were filled.
            if (DataCenter.SupportMB && DataCenter.SupportVGA)
            {
                Pie_1._progress.Tag = "MHz";
                this.text_Subtitle_2.Text = this.TryFindResource("T_BM_GPUCoreClock") as string;
                Pie_2._progress.Tag = "MHz";
                this.text_Subtitle_3.Text = this.TryFindResource("T_BM_GPUUsage") as string;
                this.bar_1.Tag = "%";
                this.text_Subtitle_4.Text = this.TryFindResource("T_BM_CPU_Temperature") as string;
                this.bar_2.Tag = "°C";
                if (bCPU_SocketTemp)
                {
                    this.text_Subtitle_5.Text = this.TryFindResource("HM_m_CPU2_T") as string;
                    this.bar_3.Tag = "°C";
                }
            }
            else if (DataCenter.SupportMB && !DataCenter.SupportVGA)
            {
                this.text_Subtitle_1.Text = this.TryFindResource("T_CPU_Usage") as string;
                Pie_1._progress.Tag = "%";
                this.text_Subtitle_2.Text = this.TryFindResource("T_CPU_Frequency") as string;
                Pie_2._progress.Tag = "MHz";
                this.text_Subtitle_3.Text = this.TryFindResource("T_BM_CPU_Temperature") as string;
                this.bar_1.Tag = "°C";
                if (bCPU_FanPercent && bCPU_SocketTemp)
                {
                    this.text_Subtitle_4.Text = (this.TryFindResource("T_CPU_Fan") as string) + " 1";
                    this.bar_2.Tag = "%";
                    this.text_Subtitle_5.Text = this.TryFindResource("HM_m_CPU2_T") as string;
                    this.bar_3.Tag = "°C";
                }
                else if (bCPU_SocketTemp)
                {
                    this.text_Subtitle_4.Text = this.TryFindResource("HM_m_CPU2_T") as string;
                    this.bar_2.Tag = "°C";
                }
                else if (bCPU_FanPercent)
                {
                    this.text_Subtitle_4.Text = (this.TryFindResource("T_CPU_Fan") as string) + " 1";
                    this.bar_2.Tag = "%";
                }
                else if (DataCenter.SM_CC_Engine.OtherStatus[15] > 0 && DataCenter.SM_CC_Engine.CurTotalPower > 0)
                {
                    this.text_Subtitle_4.Text = Convert.ToString(TryFindResource("T_HM_Power"));
                    this.bar_2.Tag = "W";
                }
            }

            else
            {
                this.text_Subtitle_1.Text = this.TryFindResource("T_BM_GPUCoreClock") as string;
                Pie_1._progress.Tag = "MHz";
                this.text_Subtitle_2.Text = this.TryFindResource("T_HM_GPUMemClock") as string;
                Pie_2._progress.Tag = "MHz";
                this.text_Subtitle_3.Text = this.TryFindResource("T_BM_GPUUsage") as string;
                this.text_Subtitle_4.Text = this.TryFindResource("T_BM_GPUTemperature") as string;
                this.bar_1.Tag = "%";
                this.bar_2.Tag = "°C";
            }

            #region Monitor Card controls
            // The list and the stack panel are cleared before anything is added, so a repeat call
            // replaces the rows instead of appending to them.
            List_UIElement.Clear();
            DataCenter.iMonitorCount = 0;
            UC_ID_Monitor_Card_Item uc_IDMonitorCardItem = null;
            UC_ID_Monitor_Disk_Item uc_IDMonitorDiskItem = null;
            bool voltageAdd = false;
            this.stack_columns.Children.Clear();

            #region LeftPanel/RightPanel
            // Platform 12 shifts SV_NPU 37 units left and offsets uc_freeup to match its wider
            // ring layout.
            if (DataCenter.PlatformInfo.UI_Platform == 12)
            {
                this.SV_NPU.Margin = new Thickness(-37, 0, 0, 0);
                this.uc_freeup.Margin = new Thickness(74, -5, 0, 0);
            }
            #endregion

            // The fixed rows come first, in this order: uc_freeup, grid_Monitor_Bar, then
            // uc_aisensor. None of them advance iMonitorCount, so the first binding row always
            // starts the shading pattern at count 0.
            List_UIElement.Add(uc_freeup);//基本三線

            List_UIElement.Add(grid_Monitor_Bar);

            // The AI sensor panel joins the list, and gets its first update, only when the first
            // card with a known manufacturer had HM_TYPE 1.
            if (DataCenter.GPU_AISupport)
            {
                this.uc_aisensor.Visibility = Visibility.Visible;
                uc_aisensor.UpdateUI();
                List_UIElement.Add(uc_aisensor);
            }

            // Each binding becomes at most one row, except the first Setting_Icon binding, which
            // expands into one row per live voltage. Inside the switch, break only ends the
            // handling of the current binding; the foreach then moves on to the next one.
            foreach (BindingStruct_Commands _D in DataCenter.List_Monitor_BindingData)
            {
                switch (_D.UIType)
                {
                    case EnumUIType.OnlyString:
                        // Titles are matched against localized resource strings, so the kind of
                        // row depends on the current language's text for ResizableBar, HDD and
                        // SSD. A ResizableBar binding produces no row when the registry value was
                        // absent.
                        if (_D.Title != null && _D.Title.Contains(Convert.ToString(Application.Current.TryFindResource("T_HM_ResizableBar"))))
                        {
                            if (DataCenter.HaveResizableBar)
                            {
                                var _uc_IDMonitorBarItem = new UC_ID_ResizableBar();
                                _D.CurValue = DataCenter.ResizableBarEnabled ? Application.Current.TryFindResource("T_HM_Enabled") as string : Application.Current.TryFindResource("T_HM_Disabled") as string;

                                // CurValue becomes the localized Enabled or Disabled text. Shading
                                // alternates on iMonitorCount: platforms 10 and 11 use opacity 0.6
                                // on even counts and 0 on odd counts, the default path 0.1 and 0.
                                // Rows 0, 1 and 2 therefore read shaded, clear, shaded.
                                if (DataCenter.PlatformInfo.UI_Platform == 10)
                                {
                                    _D.bg_Background = new SolidColorBrush(Color.FromRgb(199, 178, 153));
                                    _D.bg_Opacity = DataCenter.iMonitorCount % 2 > 0 ? 0.0 : 0.6;
                                }
                                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                                {
                                    _D.bg_Background = new SolidColorBrush(Color.FromRgb(24, 21, 18));
                                    _D.bg_Opacity = DataCenter.iMonitorCount % 2 > 0 ? 0.0 : 0.6;
                                }
                                else if (DataCenter.PlatformInfo.UI_Platform == 12)
                                {
                                    // Platform 12 uses image backgrounds instead, PNG_HM_bar_bg on
                                    // even counts and PNG_HM_bar_bg2 on odd. This row also gets a
                                    // fixed, left-aligned width of 1277.
                                    var logoImg = new ImageBrush();
                                    if (DataCenter.iMonitorCount % 2 > 0)
                                    {
                                        logoImg.ImageSource = Application.Current.TryFindResource("PNG_HM_bar_bg2") as ImageSource;
                                    }
                                    else
                                    {
                                        logoImg.ImageSource = Application.Current.TryFindResource("PNG_HM_bar_bg") as ImageSource;
                                    }
                                    _uc_IDMonitorBarItem.Background = logoImg;
                                    _uc_IDMonitorBarItem.Width = 1277;
                                    _uc_IDMonitorBarItem.HorizontalAlignment = HorizontalAlignment.Left;
                                    _D.bg_Opacity = 1;
                                }
                                else
                                {
                                    _D.bg_Background = new SolidColorBrush(Color.FromRgb(0x48, 0x5A, 0x87));
                                    _D.bg_Opacity = DataCenter.iMonitorCount % 2 > 0 ? 0.0 : 0.1;
                                }
                                _uc_IDMonitorBarItem.DataContext = _D;
                                _uc_IDMonitorBarItem.Tag = _D.Index;
                                DataCenter.iMonitorCount++;
                                this.List_UIElement.Add(_uc_IDMonitorBarItem);
                            }
                        }
                        else
                        {
                            if (_D.Title != null && (_D.Title.Contains(Convert.ToString(Application.Current.TryFindResource("T_HM_HDD"))) || _D.Title.Contains(Convert.ToString(Application.Current.TryFindResource("T_HM_SSD")))))
                            {
                                uc_IDMonitorDiskItem = new UC_ID_Monitor_Disk_Item();

                                if (DataCenter.PlatformInfo.UI_Platform == 10)
                                {
                                    _D.bg_Background = new SolidColorBrush(Color.FromRgb(199, 178, 153));
                                    _D.bg_Opacity = DataCenter.iMonitorCount % 2 > 0 ? 0.0 : 0.6;
                                }
                                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                                {
                                    _D.bg_Background = new SolidColorBrush(Color.FromRgb(24, 21, 18));
                                    _D.bg_Opacity = DataCenter.iMonitorCount % 2 > 0 ? 0.0 : 0.6;
                                }
                                else if (DataCenter.PlatformInfo.UI_Platform == 12)
                                {
                                    var logoImg = new ImageBrush();
                                    if (DataCenter.iMonitorCount % 2 > 0)
                                    {
                                        logoImg.ImageSource = Application.Current.TryFindResource("PNG_HM_bar_bg2") as ImageSource;
                                    }
                                    else
                                    {
                                        logoImg.ImageSource = Application.Current.TryFindResource("PNG_HM_bar_bg") as ImageSource;
                                    }
                                    _D.bg_Background = logoImg;
                                    _D.bg_Opacity = 1;
                                }
                                else
                                {
                                    _D.bg_Background = new SolidColorBrush(Color.FromRgb(0x48, 0x5A, 0x87));
                                    _D.bg_Opacity = DataCenter.iMonitorCount % 2 > 0 ? 0.0 : 0.1;
                                }
                                uc_IDMonitorDiskItem.DataContext = _D;
                                uc_IDMonitorDiskItem.Tag = _D.Index;
                                uc_IDMonitorDiskItem.text_Title.Text = _D.Title;
                                uc_IDMonitorDiskItem.text_Desc.Text = _D.Desc;
                                uc_IDMonitorDiskItem.br_Background.Background = _D.bg_Background;
                                uc_IDMonitorDiskItem.br_Background.Opacity = _D.bg_Opacity;

                                uc_IDMonitorDiskItem._progress.Value = Convert.ToDouble(_D.CurValue);
                                uc_IDMonitorDiskItem._progress.Tag = "%";
                                uc_IDMonitorDiskItem.text_Value.Text = _D.CurValue;
                                uc_IDMonitorDiskItem.text_Unit.Text = "%";

                                // One small Border per disk is added to sp_Disk, using
                                // HDD_TotalCounts or SSD_TotalCounts; three SSDs give three 30×16
                                // markers, and a count of 0 adds none.
                                StackPanel sp_Disk = uc_IDMonitorDiskItem.FindName("sp_Disk") as StackPanel;
                                int DiskCount = 0;

                                if (_D.Title.Contains(Convert.ToString(Application.Current.TryFindResource("T_HM_HDD"))))
                                    DiskCount = DataCenter.HDD_TotalCounts;
                                else if (_D.Title.Contains(Convert.ToString(Application.Current.TryFindResource("T_HM_SSD"))))
                                    DiskCount = DataCenter.SSD_TotalCounts;

                                // Each platform has one marker color for a CurValue of exactly 100
                                // and another for all other values; platforms 7, 3 and 4, and 12
                                // replace the defaults. Platform 12 also rounds the markers with
                                // radius 8 instead of 3.
                                var setborderColor = (System.Windows.Media.Color)ColorConverter.ConvertFromString("#FF3441E2");
                                if (Convert.ToInt16(_D.CurValue) == 100)
                                    setborderColor = (System.Windows.Media.Color)ColorConverter.ConvertFromString("#FFEB2C43");

                                if (DataCenter.PlatformInfo.UI_Platform == 7)
                                {
                                    if (Convert.ToInt16(_D.CurValue) == 100)
                                    {
                                        setborderColor = (System.Windows.Media.Color)ColorConverter.ConvertFromString("#FFAB1E00");
                                    }
                                    else
                                    {
                                        setborderColor = (System.Windows.Media.Color)ColorConverter.ConvertFromString("#FF000000");
                                    }
                                }
                                else if (DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 4)
                                {
                                    if (Convert.ToInt16(_D.CurValue) == 100)
                                    {
                                        setborderColor = (System.Windows.Media.Color)ColorConverter.ConvertFromString("#FFF6AB00");
                                    }
                                    else
                                    {
                                        setborderColor = (System.Windows.Media.Color)ColorConverter.ConvertFromString("#FF7E57C5");
                                    }
                                }
                                else if (DataCenter.PlatformInfo.UI_Platform == 12)
                                {
                                    if (Convert.ToInt16(_D.CurValue) == 100)
                                    {
                                        setborderColor = (System.Windows.Media.Color)ColorConverter.ConvertFromString("#EB2C43");//極致#EB2C43
                                    }
                                    else
                                    {
                                        setborderColor = (System.Windows.Media.Color)ColorConverter.ConvertFromString("#C35A27");
                                    }
                                }

                                for (int i = 0; i < DiskCount; i++)
                                {
                                    Border border = new Border()
                                    {
                                        VerticalAlignment = VerticalAlignment.Center,
                                        HorizontalAlignment = HorizontalAlignment.Left,
                                        Margin = new Thickness(0, 0, 20, 0),
                                        Width = 30,
                                        Height = 16,
                                        Background = new SolidColorBrush(setborderColor),
                                        Opacity = 1,
                                        CornerRadius = DataCenter.PlatformInfo.UI_Platform == 12 ? new CornerRadius(8) : new CornerRadius(3)
                                    };

                                    sp_Disk.Children.Add(border);
                                }

                                DataCenter.iMonitorCount++;
                                this.List_UIElement.Add(uc_IDMonitorDiskItem);
                            }
                            else
                            {
                                #region Filter
                                // Filter: temperature rows whose TargetData text contains CPU1 or
                                // CPU2 are skipped when that value already sits on a gauge bar, as
                                // flagged by bDisplayCPUCoreTemp and bDisplayCPUSocketTemp. This
                                // class only ever sets those flags to true, so once a value has
                                // been shown on a bar its row stays suppressed.
                                if (_D.CType == EnumCType.Temerature)
                                {
                                    string CurDisplayName = Convert.ToString(_D.TargetData);

                                    if (CurDisplayName.Contains("CPU1"))
                                    {
                                        if (DataCenter.bDisplayCPUCoreTemp)
                                            break;
                                    }
                                    else if (CurDisplayName.Contains("CPU2"))
                                    {
                                        if (DataCenter.bDisplayCPUSocketTemp)
                                            break;
                                    }
                                }
                                #endregion
                                uc_IDMonitorCardItem = new UC_ID_Monitor_Card_Item();
                                // IGP_Ratio rows bind to another entry, the one at this binding's
                                // TargetArrayIndex in List_Monitor_BindingData, instead of to
                                // themselves.
                                if (_D.TargetFeatures == EnumFeatures.IGP_Ratio)
                                {
                                    uc_IDMonitorCardItem.DataContext = DataCenter.List_Monitor_BindingData[_D.TargetArrayIndex];
                                }
                                else
                                {
                                    uc_IDMonitorCardItem.DataContext = _D;
                                }
                                uc_IDMonitorCardItem.Tag = _D.Index;
                                // Off platform 12, rows alternate only the opacity of the XAML
                                // background: 0.1 on even counts, 0 on odd.
                                if (DataCenter.PlatformInfo.UI_Platform == 12)
                                {
                                    var logoImg = new ImageBrush();
                                    if (DataCenter.iMonitorCount % 2 > 0)
                                    {
                                        logoImg.ImageSource = Application.Current.TryFindResource("PNG_HM_bar_bg2") as ImageSource;
                                    }
                                    else
                                    {
                                        logoImg.ImageSource = Application.Current.TryFindResource("PNG_HM_bar_bg") as ImageSource;
                                    }
                                    uc_IDMonitorCardItem.br_Background.Background = logoImg;
                                    uc_IDMonitorCardItem.br_Background.Opacity = 1;
                                }
                                else
                                {
                                    uc_IDMonitorCardItem.br_Background.Opacity = DataCenter.iMonitorCount % 2 > 0 ? 0.0 : 0.1;
                                }

                                DataCenter.iMonitorCount++;
                                this.List_UIElement.Add(uc_IDMonitorCardItem);
                            }
                        }
                        break;
                    case EnumUIType.Setting_String:
                        uc_IDMonitorCardItem = new UC_ID_Monitor_Card_Item();
                        uc_IDMonitorCardItem.DataContext = _D;
                        uc_IDMonitorCardItem.Tag = _D.Index;
                        if (DataCenter.PlatformInfo.UI_Platform == 12)
                        {
                            var logoImg = new ImageBrush();
                            if (DataCenter.iMonitorCount % 2 > 0)
                            {
                                logoImg.ImageSource = Application.Current.TryFindResource("PNG_HM_bar_bg2") as ImageSource;
                            }
                            else
                            {
                                logoImg.ImageSource = Application.Current.TryFindResource("PNG_HM_bar_bg") as ImageSource;
                            }
                            uc_IDMonitorCardItem.br_Background.Background = logoImg;
                            uc_IDMonitorCardItem.br_Background.Opacity = 1;
                        }
                        else
                        {
                            uc_IDMonitorCardItem.br_Background.Opacity = DataCenter.iMonitorCount % 2 > 0 ? 0.0 : 0.1;
                        }

                        DataCenter.iMonitorCount++;
                        this.List_UIElement.Add(uc_IDMonitorCardItem);
                        break;
                    case EnumUIType.Setting_Icon:
                        #region Voltage
                        // Voltages are added once per rebuild, on the first Setting_Icon binding,
                        // and only when engine data exists. A working copy of
                        // AList_CC_BD_Voltage[0] is consumed as rows are made, so two entries with
                        // the same TargetArrayIndex map to two different copy entries instead of
                        // both to the first.
                        if (voltageAdd == false && DataCenter.SM_CC_Engine != null)
                        {
                            #region Voltage
                            List<BindingStruct_Voltage> list_voltage = new List<BindingStruct_Voltage>();
                            list_voltage = DataCenter.AList_CC_BD_Voltage[0].ToList();
                            int count = 0;
                            // Walks every configured voltage by position count. An entry becomes a
                            // row only when the engine's VoltageItem at its TargetArrayIndex
                            // reports CurVol above 0. The loop also ends early if the working copy
                            // runs empty.
                            while (list_voltage.Count > 0 && count < DataCenter.AList_CC_BD_Voltage[0].Count)
                            {
                                uc_IDMonitorCardItem = new UC_ID_Monitor_Card_Item();
                                if (DataCenter.SM_CC_Engine.VoltageItem[DataCenter.AList_CC_BD_Voltage[0][count].TargetArrayIndex].CurVol > 0)
                                {
                                    // FindIndex picks the first remaining copy entry for this
                                    // engine slot. The row gets a fresh BindingStruct_Voltage
                                    // holding that entry's value, name and unit, and the card's
                                    // TargetArrayIndex records the position count, not the engine
                                    // slot.
                                    int _index = list_voltage.FindIndex((BindingStruct_Voltage a) => a.TargetArrayIndex == DataCenter.AList_CC_BD_Voltage[0][count].TargetArrayIndex);

                                    BindingStruct_Voltage _mmVoltage = new BindingStruct_Voltage();
                                    _mmVoltage.CurVoltage = list_voltage[_index].CurVoltage;
                                    _mmVoltage.CurVoltageName = list_voltage[_index].CurVoltageName;
                                    // When slot 30 is live but slot 29 reports no voltage, the row
                                    // takes the m_DRAM_V resource as its name instead of the
                                    // configured one.
                                    if (DataCenter.AList_CC_BD_Voltage[0][count].TargetArrayIndex == 30 && DataCenter.SM_CC_Engine.VoltageItem[29].CurVol <= 0)
                                    {
                                        _mmVoltage.CurVoltageName = this.TryFindResource("m_DRAM_V") as string;
                                    }
                                    _mmVoltage.MonitorUint = list_voltage[_index].MonitorUint;
                                    uc_IDMonitorCardItem.list_voltage = _mmVoltage;
                                    uc_IDMonitorCardItem.TargetArrayIndex = count;
                                    list_voltage.Remove(list_voltage[_index]);
                                    if (DataCenter.PlatformInfo.UI_Platform == 12)
                                    {
                                        var logoImg = new ImageBrush();
                                        if (DataCenter.iMonitorCount % 2 > 0)
                                        {
                                            logoImg.ImageSource = Application.Current.TryFindResource("PNG_HM_bar_bg2") as ImageSource;
                                        }
                                        else
                                        {
                                            logoImg.ImageSource = Application.Current.TryFindResource("PNG_HM_bar_bg") as ImageSource;
                                        }
                                        uc_IDMonitorCardItem.br_Background.Background = logoImg;
                                        uc_IDMonitorCardItem.br_Background.Opacity = 1;
                                    }
                                    else
                                    {
                                        uc_IDMonitorCardItem.br_Background.Opacity = DataCenter.iMonitorCount % 2 > 0 ? 0.0 : 0.1;
                                    }
                                    DataCenter.iMonitorCount++;
                                    // The card's DataContext is the Setting_Icon binding itself;
                                    // the voltage details travel in list_voltage.
                                    uc_IDMonitorCardItem.DataContext = _D;
                                    this.List_UIElement.Add(uc_IDMonitorCardItem);
                                }
                                count++;
                            }
                            voltageAdd = true;
                            #endregion
                        }
                        #endregion
                        break;
                }
            }

            // Rows enter stack_columns in list order, only after all of them are built.
            foreach (UIElement element in List_UIElement)
            {
                stack_columns.Children.Add(element);
            }
            #endregion
        }

        #region Function
        /// <summary>
        /// One refresh tick, skipped entirely after a failed Process_Timer. Updates for the NPU
        /// ring and the mode-specific rings and bars are queued to the dispatcher. Binding values,
        /// card refresh, sensor-change detection and the loading handshake run on the calling
        /// thread, only while DataCenter.bRefresh is true. The final flip of bRefresh makes that
        /// part run on every other call. Queued delegates read bRefresh when they execute; when
        /// this method runs on the UI thread, as via Bar_MouseUp, that is after the flip.
        /// </summary>
        internal void ThreadUpdateUI()
        {
            if (!this.bLoadedFail)
            {
                //Monitor screen Data update

                #region NPU usage
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // Runs only on refresh passes. With CPUInfo.IsIntel the data comes from
                        // SM_CC_Engine.NPU_Info[0]; otherwise a separate engine command returns
                        // the usage as the first byte of its reply.
                        if (DataCenter.bRefresh)
                        {
                            if (DataCenter.PlatformInfo.CPUInfo.IsIntel)
                            {
                                if (DataCenter.SM_CC_Engine != null && DataCenter.SM_CC_Engine.NPU_Info != null && DataCenter.SM_CC_Engine.NPU_Info.Length > 0)
                                {
                                    if (DataCenter.SM_CC_Engine.NPU_Info[0].ArrUtilization.Length > 0)
                                    {
                                        // Usage percent to degrees: 37.5 % gives 135. Platform 10
                                        // shows the percent as digit images through MH_NPUUsage,
                                        // where Convert.ToInt16 rounds 37.5 to 38 (halves to
                                        // even); other platforms format it with no decimals. A
                                        // positive usage that still comes out as 0 degrees is
                                        // raised to 0.5, so the ring never looks empty while the
                                        // NPU is busy.
                                        double usage = DataCenter.SM_CC_Engine.NPU_Info[0].ArrUtilization[0];
                                        var Angle = usage / 100 * 360;

                                        if (DataCenter.PlatformInfo.UI_Platform == 10)
                                        {
                                            MH_NPUUsage(Convert.ToInt16(usage));
                                        }
                                        else
                                        {
                                            Pie_NPU._text_value.Text = $"{usage.ToString("0", DataCenter.TheCulture)}";
                                        }

                                        if (Angle == 0 && usage > 0)
                                            Angle = 0.5;
                                        Pie_NPU._progress.Value = Angle;
                                    }

                                    if (DataCenter.SM_CC_Engine.NPU_Info[0].ArrFrequency.Length > 0)
                                    {
                                        // The first frequency entry is rounded to an int before it
                                        // reaches bar_NPU; for example 1399.6 becomes 1400.
                                        var freq = DataCenter.SM_CC_Engine.NPU_Info[0].ArrFrequency[0];

                                        bar_NPU.ThreadUpdateUI((int)Math.Round(freq));

                                    }
                                }
                            }
                            else
                            {
                                var bufferdata = C_Client.SendData(DataCenter.ComponentID, 9999, DataCenter.CMD_CommonEngine_GetAMDNPUInfo);
                                // Values up to 100 are shown as a percentage with the matching
                                // angle, so 40 gives 144 degrees. Anything above 100 is shown as
                                // 0.
                                if (bufferdata[0] <= 100)
                                {
                                    Pie_NPU._text_value.Text = bufferdata[0].ToString("0", DataCenter.TheCulture);
                                    double Angle = bufferdata[0] / 100d * 360d;
                                    if (Angle == 0 && bufferdata[0] > 0)
                                        Angle = 0.5;
                                    Pie_NPU._progress.Value = Angle;
                                }
                                else
                                {
                                    Pie_NPU._text_value.Text = "0";
                                    Pie_NPU._progress.Value = 0;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        DataCenter.Print("Monitor Thread Update Error - NPU : " + ex.Message);
                    }
                }));
                #endregion

                if (DataCenter.SupportMB && DataCenter.SupportVGA)
                {
                    #region Both
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            // Restores empty pie Tags with the units of this mode; in combined
                            // mode both rings use MHz.
                            if (string.IsNullOrWhiteSpace(Pie_1.Tag?.ToString() ?? ""))
                            {
                                Pie_1.Tag = "MHz";
                            }

                            if (string.IsNullOrWhiteSpace(Pie_2.Tag?.ToString() ?? ""))
                            {
                                Pie_2.Tag = "MHz";
                            }

                            //Process_Frequency
                            if (DataCenter.SM_CC_Engine != null)
                            {
                                // The CPU frequency ring updates on every call, refresh pass or
                                // not, whenever CurCPURatio[0] is positive. If clock data is
                                // missing the angle is 0 and is raised to 0.5, so a running CPU
                                // always shows a sliver; the number is the frequency with no
                                // decimals.
                                if (DataCenter.SM_CC_Engine.CurCPURatio[0] > 0)
                                {
                                    double angle = (DataCenter.SM_CC_Engine.HWCPUClock > 0 && DataCenter.SM_CC_Engine.MaxTruboRatio > 0) ? Convert.ToDouble(DataCenter.SM_CC_Engine.CurFreqency / DataCenter.SM_CC_Engine.HWCPUClock / DataCenter.SM_CC_Engine.MaxTruboRatio, DataCenter.TheCulture) * 360 : 0;
                                    if (angle == 0)
                                    {
                                        angle = 0.5;
                                    }
                                    Pie_1._progress.Value = angle;
                                    Pie_1._text_value.Text = DataCenter.SM_CC_Engine.CurFreqency.ToString("0", DataCenter.TheCulture);
                                }
                            }

                            if (DataCenter.bRefresh)
                            {
                                // The GPU ring follows the first card with a known manufacturer.
                                // If that card reports no clock, the loop stops and the ring keeps
                                // its last value.
                                if (DataCenter.PlatformInfo.Graphics_CardSettings.Count > 0)
                                {
                                    if (DataCenter.VGA_EngineV2 != null && DataCenter.VGA_EngineV2.Count > 0)
                                    {
                                        for (int i = 0; i < DataCenter.GPU_TotalCounts; i++)
                                        {
                                            if (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer != (Enum_Manufacturer)0)
                                            {
                                                if (DataCenter.VGA_EngineV2[i].Clock_Cur <= 0)
                                                    break;

                                                double angle = Convert.ToDouble(DataCenter.VGA_EngineV2[i].Clock_Cur, DataCenter.TheCulture) / Convert.ToDouble(DataCenter.VGA_EngineV2[i].Clock_Max, DataCenter.TheCulture) * 360;
                                                if (angle == 0 && DataCenter.VGA_EngineV2[i].Clock_Cur > 0)
                                                {
                                                    angle = 0.5;
                                                }
                                                Pie_2._progress.Value = angle;
                                                Pie_2._text_value.Text = DataCenter.VGA_EngineV2[i].Clock_Cur.ToString("0", DataCenter.TheCulture);
                                                break;
                                            }
                                        }
                                    }
                                }

                                // bar_2 receives the Celsius reading and, in °F mode, the
                                // converted value C × 9 / 5 + 32 (50 becomes 122). In °C mode, -1
                                // is passed in place of the converted value.
                                if (DataCenter.SM_CC_Engine != null)
                                {
                                    //特別程式改寫為 "°C"
                                    bar_2.ThreadUpdateUI(DataCenter.SM_CC_Engine.TemperatureValue[0], DataCenter.CurrentDegree_Temp == 1 ? DataCenter.SM_CC_Engine.TemperatureValue[0] * 9 / 5 + 32 : -1, (DataCenter.CurrentDegree_Temp == 1 ? "°F" : "°C"), "");

                                    // Power takes precedence over the socket temperature, matching
                                    // the layout in which bar_4 replaced bar_3. The socket reading
                                    // updates bar_3 only when no power data exists, and it uses
                                    // the first CurTempID 2 entry without requiring a positive
                                    // value.
                                    if (DataCenter.SM_CC_Engine.OtherStatus[15] > 0 && DataCenter.SM_CC_Engine.CurTotalPower > 0)
                                    {
                                        int ipower = Convert.ToInt32(Math.Round(DataCenter.SM_CC_Engine.CurTotalPower));
                                        bar_4.ThreadUpdateUI(ipower > DataCenter.SM_CC_Engine.OtherStatus[15] ? DataCenter.SM_CC_Engine.OtherStatus[15] : ipower, -1, "W", "");
                                    }
                                    else if (bCPU_SocketTemp)
                                    {
                                        for (int i = 0; i < DataCenter.SM_CC_Engine.TemperatureCounts; i++)
                                        {
                                            try
                                            {
                                                if (DataCenter.SM_CC_Engine.CurTempID[i] == 2)
                                                {
                                                    //特別程式改寫為 "°C"
                                                    bar_3.ThreadUpdateUI(DataCenter.SM_CC_Engine.TemperatureValue[i], DataCenter.CurrentDegree_Temp == 1 ? DataCenter.SM_CC_Engine.TemperatureValue[i] * 9 / 5 + 32 : -1, (DataCenter.CurrentDegree_Temp == 1 ? "°F" : "°C"), "");
                                                    break;
                                                }
                                            }
                                            catch
                                            {

                                            }

                                        }
                                    }
                                }

                                // GPU usage comes from the first card with a known manufacturer,
                                // the same card the layout code chose for bar_1.
                                if (DataCenter.VGA_EngineV2 != null && DataCenter.VGA_EngineV2.Count > 0)
                                {
                                    for (int i = 0; i < DataCenter.GPU_TotalCounts; i++)
                                    {
                                        if (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer != (Enum_Manufacturer)0)
                                        {
                                            bar_1.ThreadUpdateUI(DataCenter.VGA_EngineV2[i].Usage, -1, "%", "usage");
                                            break;
                                        }
                                    }
                                }

                                if (DataCenter.GPU_AISupport)
                                {
                                    uc_aisensor.ThreadUI_Update();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            DataCenter.Print("Monitor Thread Update Error 1 : " + ex.Message);
                        }
                    }));
                    #endregion
                }
                else if (DataCenter.SupportMB && !DataCenter.SupportVGA)
                {
                    #region MB
                    // Motherboard-only tick. The checks mirror the slots chosen by Process_Timer
                    // and UpdateMonitorUI through bCPU_FanPercent and bCPU_SocketTemp, so each
                    // value lands in the bar that is visible for it.
                    if (DataCenter.SM_CC_Engine != null)
                    {
                        Dispatcher.BeginInvoke(new Action(() =>
                        {
                            try
                            {
                                if (string.IsNullOrWhiteSpace(Pie_1.Tag?.ToString() ?? ""))
                                {
                                    Pie_1.Tag = "%";
                                }

                                if (string.IsNullOrWhiteSpace(Pie_2.Tag?.ToString() ?? ""))
                                {
                                    Pie_2.Tag = "MHz";
                                }

                                if (DataCenter.SM_CC_Engine != null)
                                {
                                    #region MB
                                    if (DataCenter.bRefresh)
                                    {
                                        // CPU usage ring on refresh passes: 50 % gives 180
                                        // degrees, with the same 0.5 floor for positive usage.
                                        // Platform 10 shows the number as digit images.
                                        double angle = Convert.ToDouble(DataCenter.SM_CC_Engine.CPUusage[0] * 360 / 100, DataCenter.TheCulture);
                                        if (angle == 0 && DataCenter.SM_CC_Engine.CPUusage[0] > 0)
                                        {
                                            angle = 0.5;
                                        }
                                        Pie_1._progress.Value = angle;
                                        if (DataCenter.PlatformInfo.UI_Platform == 10)
                                        {
                                            MH_Usage(Convert.ToInt16(DataCenter.SM_CC_Engine.CPUusage[0]));
                                        }
                                        else
                                        {
                                            Pie_1._text_value.Text = DataCenter.SM_CC_Engine.CPUusage[0].ToString("0", DataCenter.TheCulture);
                                        }
                                    }

                                    // The frequency ring updates on every call. Without HWCPUClock
                                    // or MaxTruboRatio the angle is 0, while the number still
                                    // shows CurFreqency.
                                    double angle2 = (DataCenter.SM_CC_Engine.HWCPUClock > 0 && DataCenter.SM_CC_Engine.MaxTruboRatio > 0) ? Convert.ToDouble(DataCenter.SM_CC_Engine.CurFreqency / DataCenter.SM_CC_Engine.HWCPUClock / DataCenter.SM_CC_Engine.MaxTruboRatio, DataCenter.TheCulture) * 360 : 0;
                                    Pie_2._progress.Value = angle2;
                                    Pie_2._text_value.Text = DataCenter.SM_CC_Engine.CurFreqency.ToString("0", DataCenter.TheCulture);

                                    // bar_1 takes DataCenter.CPU_TempC as its Celsius value, while
                                    // its °F value is computed from TemperatureValue[0].
                                    if (DataCenter.bRefresh)
                                    {
                                        //特別程式改寫為 "°C"
                                        bar_1.ThreadUpdateUI(DataCenter.CPU_TempC, DataCenter.CurrentDegree_Temp == 1 ? DataCenter.SM_CC_Engine.TemperatureValue[0] * 9 / 5 + 32 : -1, (DataCenter.CurrentDegree_Temp == 1 ? "°F" : "°C"), "");
                                        // Slot rules: with the fan in bar_2, power goes to bar_4,
                                        // or, when there is no power data, the socket temperature
                                        // goes to bar_3. With only the socket reading, it sits in
                                        // bar_2 and power in bar_4. With neither, power sits in
                                        // bar_2.
                                        if (bCPU_FanPercent)
                                        {
                                            bar_2.ThreadUpdateUI(DataCenter.SM_CC_Engine.CurFanDuty[0]);

                                            if (DataCenter.SM_CC_Engine.OtherStatus[15] > 0 && DataCenter.SM_CC_Engine.CurTotalPower > 0)
                                            {
                                                int ipower = Convert.ToInt32(Math.Round(DataCenter.SM_CC_Engine.CurTotalPower));
                                                bar_4.ThreadUpdateUI(ipower > DataCenter.SM_CC_Engine.OtherStatus[15] ? DataCenter.SM_CC_Engine.OtherStatus[15] : ipower, -1, "W", "");
                                            }
                                            else if (bCPU_SocketTemp)
                                            {
                                                for (int i = 0; i < DataCenter.SM_CC_Engine.TemperatureCounts; i++)
                                                {
                                                    try
                                                    {
                                                        if (DataCenter.SM_CC_Engine.CurTempID[i] == 2)
                                                        {
                                                            //特別程式改寫為 "°C"
                                                            bar_3.ThreadUpdateUI(DataCenter.SM_CC_Engine.TemperatureValue[i], DataCenter.CurrentDegree_Temp == 1 ? DataCenter.SM_CC_Engine.TemperatureValue[i] * 9 / 5 + 32 : -1, (DataCenter.CurrentDegree_Temp == 1 ? "°F" : "°C"), "");

                                                            break;
                                                        }
                                                    }
                                                    catch
                                                    {

                                                    }
                                                }
                                            }
                                        }
                                        else if (bCPU_SocketTemp)
                                        {
                                            if (DataCenter.SM_CC_Engine != null)
                                            {
                                                for (int i = 0; i < DataCenter.SM_CC_Engine.TemperatureCounts; i++)
                                                {
                                                    try
                                                    {
                                                        if (DataCenter.SM_CC_Engine.CurTempID[i] == 2)
                                                        {
                                                            //特別程式改寫為 "°C"
                                                            bar_2.ThreadUpdateUI(DataCenter.SM_CC_Engine.TemperatureValue[i], DataCenter.CurrentDegree_Temp == 1 ? DataCenter.SM_CC_Engine.TemperatureValue[i] * 9 / 5 + 32 : -1, (DataCenter.CurrentDegree_Temp == 1 ? "°F" : "°C"), "");
                                                            break;
                                                        }
                                                    }
                                                    catch
                                                    {

                                                    }
                                                }
                                                if (DataCenter.SM_CC_Engine.OtherStatus[15] > 0 && DataCenter.SM_CC_Engine.CurTotalPower > 0)
                                                {
                                                    int ipower = Convert.ToInt32(Math.Round(DataCenter.SM_CC_Engine.CurTotalPower));
                                                    bar_4.ThreadUpdateUI(ipower > DataCenter.SM_CC_Engine.OtherStatus[15] ? DataCenter.SM_CC_Engine.OtherStatus[15] : ipower, -1, "W", "");
                                                }
                                            }
                                        }
                                        else if (DataCenter.SM_CC_Engine != null && DataCenter.SM_CC_Engine.OtherStatus[15] > 0 && DataCenter.SM_CC_Engine.CurTotalPower > 0)
                                        {
                                            int ipower = Convert.ToInt32(Math.Round(DataCenter.SM_CC_Engine.CurTotalPower));
                                            bar_2.ThreadUpdateUI(ipower > DataCenter.SM_CC_Engine.OtherStatus[15] ? DataCenter.SM_CC_Engine.OtherStatus[15] : ipower, -1, "W", "");
                                        }
                                    }
                                    #endregion
                                }
                            }
                            catch (Exception ex)
                            {
                                DataCenter.Print("Monitor Thread Update Error 2 : " + ex.Message);
                            }
                        }));
                    }
                    #endregion
                }
                else if (DataCenter.PlatformInfo.Graphics_CardSettings.Count > 0)
                {
                    #region VGA
                    // Graphics-only tick. It is also taken when neither support flag is set but
                    // card settings exist, as while Process_Timer is still probing. Everything
                    // waits for a refresh pass. The first card with a known manufacturer drives
                    // the rings and bars, and bar_2's °F value comes straight from Temp_F.
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            if (DataCenter.bRefresh)
                            {
                                if (string.IsNullOrWhiteSpace(Pie_1.Tag?.ToString() ?? ""))
                                {
                                    Pie_1.Tag = "MHz";
                                }
                                if (string.IsNullOrWhiteSpace(Pie_2.Tag?.ToString() ?? ""))
                                {
                                    Pie_2.Tag = "%";
                                }

                                if (DataCenter.VGA_EngineV2 != null && DataCenter.VGA_EngineV2.Count > 0)
                                {
                                    for (int i = 0; i < DataCenter.GPU_TotalCounts; i++)
                                    {
                                        if (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer != (Enum_Manufacturer)0)
                                        {
                                            if (DataCenter.VGA_EngineV2[i].Clock_Cur > 0)
                                            {
                                                // The core clock has no 0.5 floor here, unlike the
                                                // memory clock below, and a card without a core
                                                // clock leaves Pie_1 unchanged.
                                                double angle = Convert.ToDouble(DataCenter.VGA_EngineV2[i].Clock_Cur, DataCenter.TheCulture) / Convert.ToDouble(DataCenter.VGA_EngineV2[i].Clock_Max, DataCenter.TheCulture) * 360;
                                                Pie_1._progress.Value = angle;
                                                Pie_1._text_value.Text = DataCenter.VGA_EngineV2[i].Clock_Cur.ToString("0", DataCenter.TheCulture);
                                            }

                                            if (DataCenter.VGA_EngineV2[i].MemClock_Cur > 0)
                                            {
                                                double angle = Convert.ToDouble(DataCenter.VGA_EngineV2[i].MemClock_Cur) / Convert.ToDouble(DataCenter.VGA_EngineV2[i].MemClock_Max, DataCenter.TheCulture) * 360;
                                                if (angle == 0 && DataCenter.VGA_EngineV2[i].MemClock_Cur > 0)
                                                {
                                                    angle = 0.5;
                                                }
                                                Pie_2._progress.Value = angle;
                                                Pie_2._text_value.Text = DataCenter.VGA_EngineV2[i].MemClock_Cur.ToString("0", DataCenter.TheCulture);
                                            }
                                            bar_1.ThreadUpdateUI(DataCenter.VGA_EngineV2[i].Usage, -1, "%", "usage");
                                            //特別程式改寫為 "°C"
                                            bar_2.ThreadUpdateUI(DataCenter.VGA_EngineV2[i].Temp_C, DataCenter.CurrentDegree_Temp == 1 ? DataCenter.VGA_EngineV2[i].Temp_F : -1, (DataCenter.CurrentDegree_Temp == 1 ? "°F" : "°C"), "");
                                            break;
                                        }
                                    }
                                }
                                if (DataCenter.GPU_AISupport)
                                {
                                    uc_aisensor.ThreadUI_Update();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            DataCenter.Print("Monitor Thread Update Error 3 : " + ex.Message);
                        }
                    }));
                    #endregion
                }

                // Synchronous part of a refresh pass: it converts engine readings into display
                // strings on each binding, then lets every card refresh from its DataContext. Each
                // binding is guarded on its own, so a bad index only skips and logs that binding.
                if (DataCenter.bRefresh)
                {
                    #region Monitor
                    if (DataCenter.List_Monitor_BindingData != null)
                    {
                        for (int i = 0; i < DataCenter.List_Monitor_BindingData.Count; i++)
                        {
                            try
                            {
                                switch (DataCenter.List_Monitor_BindingData[i].TargetFeatures)
                                {
                                    case EnumFeatures.CPU_Usage:
                                        // Written only when SupportVGA is set, rounded to a whole
                                        // percent (42.6 becomes "43").
                                        if (DataCenter.SupportVGA && DataCenter.SM_CC_Engine != null)
                                        {
                                            DataCenter.List_Monitor_BindingData[i].CurValue = $"{(int)Math.Round(DataCenter.SM_CC_Engine.CPUusage[0])}";
                                        }
                                        break;
                                    // GroupVoltage refreshes every configured voltage whose engine
                                    // slot is live, with four decimals (1.2 becomes "1.2000").
                                    // Entries without a voltage keep their last text.
                                    case EnumFeatures.GroupVoltage:
                                        if (DataCenter.SM_CC_Engine != null && DataCenter.AList_CC_BD_Voltage != null)
                                        {
                                            for (int j = 0; j < DataCenter.AList_CC_BD_Voltage[0].Count; j++)
                                            {
                                                if (DataCenter.SM_CC_Engine.VoltageItem[DataCenter.AList_CC_BD_Voltage[0][j].TargetArrayIndex].CurVol > 0)
                                                {
                                                    DataCenter.AList_CC_BD_Voltage[0][j].CurVoltage = DataCenter.SM_CC_Engine.VoltageItem[DataCenter.AList_CC_BD_Voltage[0][j].TargetArrayIndex].CurVol.ToString("0.0000", DataCenter.TheCulture);
                                                }
                                            }
                                        }
                                        break;
                                    case EnumFeatures.Voltage:
                                        // A Voltage binding names one configured voltage by
                                        // position, and that entry's own TargetArrayIndex selects
                                        // the engine slot. For example, binding index 2 leads to
                                        // AList_CC_BD_Voltage[0][2], and from there to VoltageItem
                                        // at that entry's TargetArrayIndex.
                                        this.GetTArrayIndex = DataCenter.List_Monitor_BindingData[i].TargetArrayIndex;
                                        if (DataCenter.SM_CC_Engine != null && DataCenter.AList_CC_BD_Voltage != null && DataCenter.SM_CC_Engine.VoltageItem[DataCenter.AList_CC_BD_Voltage[0][this.GetTArrayIndex].TargetArrayIndex].CurVol > 0)
                                        {
                                            DataCenter.AList_CC_BD_Voltage[0][this.GetTArrayIndex].CurVoltage = DataCenter.SM_CC_Engine.VoltageItem[DataCenter.AList_CC_BD_Voltage[0][this.GetTArrayIndex].TargetArrayIndex].CurVol.ToString("0.0000", DataCenter.TheCulture);
                                        }
                                        break;
                                    case EnumFeatures.CPU_Frequency:
                                        if (DataCenter.SM_CC_Engine != null)
                                        {
                                            DataCenter.List_Monitor_BindingData[i].CurValue = string.Format(DataCenter.TheCulture, "{0:0}", DataCenter.SM_CC_Engine.CurFreqency);
                                        }
                                        break;
                                    case EnumFeatures.CPU_Temperature:
                                        if (DataCenter.SM_CC_Engine != null)
                                        {
                                            DataCenter.List_Monitor_BindingData[i].CurValue = DataCenter.CPU_TempC.ToString(DataCenter.TheCulture);
                                            DataCenter.List_Monitor_BindingData[i].CurValue2 = DataCenter.CPU_TempF.ToString(DataCenter.TheCulture);
                                        }
                                        break;
                                    case EnumFeatures.DRAM_Frequency:
                                        if (DataCenter.SM_CC_Engine != null)
                                        {
                                            DataCenter.List_Monitor_BindingData[i].CurValue = string.Format(DataCenter.TheCulture, "{0:0}", DataCenter.SM_CC_Engine.DRAMFrequency);
                                        }
                                        break;
                                    case EnumFeatures.MB_Temperature:
                                    case EnumFeatures.DRAM_Temperature:
                                        if (DataCenter.SM_CC_Engine != null)
                                        {
                                            // Board and memory temperatures are read from
                                            // TemperatureValue at TargetArrayIndex and converted
                                            // to °F as C × 9 / 5 + 32 when that unit is active.
                                            // The unit text is updated even without engine data.
                                            DataCenter.List_Monitor_BindingData[i].CurValue = string.Format(DataCenter.TheCulture, "{0:0}", (DataCenter.CurrentDegree_Temp == 1 ? DataCenter.SM_CC_Engine.TemperatureValue[DataCenter.List_Monitor_BindingData[i].TargetArrayIndex] * 9 / 5 + 32 : DataCenter.SM_CC_Engine.TemperatureValue[DataCenter.List_Monitor_BindingData[i].TargetArrayIndex]));
                                        }
                                        DataCenter.List_Monitor_BindingData[i].CurUnit = DataCenter.CurrentDegree_Temp == 1 ? " °F" : " °C";
                                        break;
                                    case EnumFeatures.IGP_Frequency:
                                        if (DataCenter.SM_CC_Engine != null)
                                        {
                                            DataCenter.List_Monitor_BindingData[i].CurValue = string.Format(DataCenter.TheCulture, "{0:0}", DataCenter.SM_CC_Engine.IGPFrequency);
                                        }
                                        break;
                                    case EnumFeatures.FAN_CPU:
                                    case EnumFeatures.FAN_PUMP:
                                    case EnumFeatures.FAN_SYS:
                                    case EnumFeatures.FAN_Chipset:
                                    case EnumFeatures.FAN_MOS:
                                    case EnumFeatures.FAN_JAF:
                                        if (DataCenter.SM_CC_Engine != null)
                                        {
                                            // Fan values get a leading space. Water flow keeps one
                                            // decimal (2.46 becomes " 2.5"); the other fans have
                                            // none.
                                            DataCenter.List_Monitor_BindingData[i].CurValue = string.Format(DataCenter.TheCulture, " {0:0}", DataCenter.SM_CC_Engine.CurFanSpeed[DataCenter.List_Monitor_BindingData[i].TargetArrayIndex]);
                                        }
                                        break;
                                    case EnumFeatures.FAN_W_FLOW:
                                        if (DataCenter.SM_CC_Engine != null)
                                        {
                                            float iSpeed = DataCenter.SM_CC_Engine.CurFanSpeed[DataCenter.List_Monitor_BindingData[i].TargetArrayIndex];
                                            DataCenter.List_Monitor_BindingData[i].CurValue = string.Format(DataCenter.TheCulture, " {0:0.0}", iSpeed);
                                        }
                                        break;
                                    case EnumFeatures.VGA_MemoryClock:
                                        // Graphics memory-clock and temperature rows are refreshed
                                        // only in combined mode, with TargetArrayIndex selecting
                                        // the card in VGA_EngineV2.
                                        if (DataCenter.SupportMB && DataCenter.SupportVGA)
                                        {
                                            DataCenter.List_Monitor_BindingData[i].CurValue = DataCenter.VGA_EngineV2[DataCenter.List_Monitor_BindingData[i].TargetArrayIndex].MemClock_Cur.ToString(DataCenter.TheCulture);
                                        }
                                        break;
                                    case EnumFeatures.VGA_Temperature:
                                        if (DataCenter.SupportMB && DataCenter.SupportVGA)
                                        {
                                            if (DataCenter.CurrentDegree_Temp == 1)
                                            {
                                                DataCenter.List_Monitor_BindingData[i].CurValue = DataCenter.VGA_EngineV2[DataCenter.List_Monitor_BindingData[i].TargetArrayIndex].Temp_F.ToString(DataCenter.TheCulture);
                                            }
                                            else
                                            {
                                                DataCenter.List_Monitor_BindingData[i].CurValue = DataCenter.VGA_EngineV2[DataCenter.List_Monitor_BindingData[i].TargetArrayIndex].Temp_C.ToString(DataCenter.TheCulture);
                                            }
                                            DataCenter.List_Monitor_BindingData[i].CurUnit = DataCenter.CurrentDegree_Temp == 1 ? " °F" : " °C";
                                        }
                                        break;
                                    case EnumFeatures.VGA_FAN_RPM:
                                        // TargetArrayIndex packs card and fan as card × 100 + fan,
                                        // so 203 means card 2, fan 3. The value is written only
                                        // when that card's settings show a known manufacturer.
                                        int index1 = DataCenter.List_Monitor_BindingData[i].TargetArrayIndex / 100;
                                        int index2 = DataCenter.List_Monitor_BindingData[i].TargetArrayIndex % 100;
                                        if (DataCenter.VGA_EngineV2 != null && DataCenter.VGA_EngineV2.Count > 0)
                                        {
                                            if (DataCenter.PlatformInfo.Graphics_CardSettings.Count > 0 && DataCenter.PlatformInfo.Graphics_CardSettings[index1].Manufacturer != (Enum_Manufacturer)0)
                                            {
                                                DataCenter.List_Monitor_BindingData[i].CurValue = DataCenter.VGA_EngineV2[index1].FanRPMs[index2].ToString(DataCenter.TheCulture);
                                            }
                                        }
                                        break;
                                }
                            }
                            catch (Exception ex)
                            {
                                DataCenter.Print("Monitor Thread Update Error 4 : " + ex.Message);
                            }
                        }
                    }

                    foreach (UIElement element in List_UIElement)
                    {
                        // Only card rows are asked to refresh here; disk rows and the
                        // resizable-bar row keep the values set when the list was built.
                        if (element is UC_ID_Monitor_Card_Item)
                        {
                            (element as UC_ID_Monitor_Card_Item).ThreadUpdateUI();
                        }
                    }
                    #endregion
                    #region 三線
                    // Sensor-change detection, skipped in bDisplay mode. Presence flags for 15
                    // fans and 15 temperatures are compared with those the list was built for. A
                    // change raises the loading view, clears bSSDLoading and queues
                    // UpdateMonitorUI, which sets bSSDLoading again when done. An unchanged layout
                    // sets voltageUpdate instead, which lets the loading view close.
                    if (DataCenter.SupportMB && !DataCenter.bDisplay)
                    {
                        try
                        {
                            this.NewFanMonitorArray = this.GetFanMonitorArray();
                            this.NewTempMonitorArray = this.GetTempMonitorArray();
                            if (this.NewTempMonitorArray.Length > 0)
                            {
                                // Because || short-circuits, CheckTempMonitor is not called when
                                // the fan check has already failed, so the temperature baseline is
                                // updated on a later pass. A temperature change that came together
                                // with a fan change is then detected on that later pass and
                                // triggers its own rebuild.
                                if (!this.CheckFanMonitor() || !this.CheckTempMonitor())
                                {
                                    this.voltageUpdate = false;
                                    this.bUILoading = true;
                                    this.bSSDLoading = false;

                                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);

                                    Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        try
                                        {
                                            this.UpdateMonitorUI();
                                            this.bSSDLoading = true;
                                        }
                                        catch (Exception ex)
                                        {
                                            DataCenter.Print("Monitor Thread Update Error 6 : " + ex.Message);
                                        }
                                    }));
                                }
                                else
                                {
                                    this.voltageUpdate = true;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            DataCenter.Print("Monitor Thread Update Error 5 : " + ex.Message);
                        }
                    }
                    #endregion
                    #region Loading End
                    // In motherboard mode the loading view closes once bDisplay is set, or once a
                    // rebuild was requested, the list regenerated and a pass found the layout
                    // unchanged. In other modes the two loading flags are enough. Clearing the
                    // flags stops the hide commands from being sent again on later passes.
                    if (DataCenter.SupportMB)
                    {
                        if (DataCenter.bDisplay || (bUILoading && voltageUpdate && bSSDLoading))
                        {
                            this.bUILoading = false;
                            this.bSSDLoading = false;

                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_HIDE);
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                        }
                    }
                    else
                    {
                        if (bUILoading && bSSDLoading)
                        {
                            this.bUILoading = false;
                            this.bSSDLoading = false;

                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_HIDE);
                        }
                    }
                    #endregion

                }
                // Flipped only when the method did work (bLoadedFail false). Every such call
                // counts, including those from Bar_MouseUp.
                DataCenter.bRefresh = !DataCenter.bRefresh;
            }
        }

        /// <summary>
        /// Returns 15 flags, 1 where CurFanSpeed at that index is positive; without engine data all
        /// flags are 0. Speeds of 1200, 0 and 850 in the first three slots give 1, 0, 1.
        /// </summary>
        public int[] GetFanMonitorArray()
        {
            int[] FanMonitorArray = new int[15];
            if (DataCenter.SM_CC_Engine != null)
            {
                for (int i = 0; i < 15; i++)
                {
                    FanMonitorArray[i] = DataCenter.SM_CC_Engine.CurFanSpeed[i] > 0 ? 1 : 0;
                }
            }
            return FanMonitorArray;
        }

        /// <summary>
        /// Works like GetFanMonitorArray, but on TemperatureValue: 1 for each of the first 15
        /// readings above 0.
        /// </summary>
        public int[] GetTempMonitorArray()
        {
            int[] TempMonitorArray = new int[15];
            if (DataCenter.SM_CC_Engine != null)
            {
                for (int i = 0; i < 15; i++)
                {
                    TempMonitorArray[i] = DataCenter.SM_CC_Engine.TemperatureValue[i] > 0 ? 1 : 0;
                }
            }
            return TempMonitorArray;
        }

        /// <summary>
        /// Returns true when the fan presence flags match the stored baseline. On a mismatch the
        /// new flags are copied into OldFanMonitorArray, so each change is reported once and the
        /// next pass compares against the new layout. A null new array returns false without
        /// touching the baseline.
        /// </summary>
        public bool CheckFanMonitor()
        {
            bool result = false;
            try
            {
                if (this.NewFanMonitorArray != null)
                {
                    result = NewFanMonitorArray.SequenceEqual(OldFanMonitorArray);
                    if (!result)
                        Array.Copy(NewFanMonitorArray, OldFanMonitorArray, 15);
                }
            }
            catch (Exception ex)
            {
                DataCenter.Print("CheckFanMonitor : " + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Same contract for temperatures. When NewTempMonitorArray is null, result stays false,
        /// Array.Copy then throws and the catch logs it, so the method still returns false.
        /// </summary>
        public bool CheckTempMonitor()
        {
            bool result = false;
            try
            {
                if (NewTempMonitorArray != null)
                    result = NewTempMonitorArray.SequenceEqual(OldTempMonitorArray);

                if (!result)
                    Array.Copy(NewTempMonitorArray, OldTempMonitorArray, 15);
            }
            catch (Exception ex)
            {
                DataCenter.Print("CheckTempMonitor : " + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Shows Pie_1's value as digit images named PNG_HM_ plus the digit. 100 or more shows
        /// PNG_HM_100, PNG_HM_0 and PNG_HM_0 in the three slots. 0 to 9 shows only the ones image.
        /// 10 to 99 shows tens and ones, so 47 uses PNG_HM_4 and PNG_HM_7. Negative input falls
        /// into the single-digit branch and shows PNG_HM_0.
        /// </summary>
        public void MH_Usage(int ivalue)
        {

            if (ivalue >= 100)//滿100
            {
                this.Pie_1._Image1.Visibility = Visibility.Visible; //百位數要show
                this.Pie_1._Image2.Visibility = Visibility.Visible;//十位數要show
                this.Pie_1._Image3.Visibility = Visibility.Visible; //個位數要show

                this.Pie_1._Image1.SetResourceReference(Image.SourceProperty, "PNG_HM_100");
                this.Pie_1._Image2.SetResourceReference(Image.SourceProperty, "PNG_HM_0");
                this.Pie_1._Image3.SetResourceReference(Image.SourceProperty, "PNG_HM_0");
                return;
            }

            if (ivalue < 10)//個位數
            {
                this.Pie_1._Image1.Visibility = Visibility.Collapsed; //百位數hidden
                this.Pie_1._Image2.Visibility = Visibility.Collapsed;//十位數hidden
                this.Pie_1._Image3.Visibility = Visibility.Visible; //個位數要show
                if (ivalue > 0)
                {
                    string PNGName = string.Format("PNG_HM_{0}", ivalue);
                    this.Pie_1._Image3.SetResourceReference(Image.SourceProperty, PNGName);
                }
                else
                {
                    this.Pie_1._Image3.SetResourceReference(Image.SourceProperty, "PNG_HM_0");
                }
            }
            else //十位數
            {
                this.Pie_1._Image1.Visibility = Visibility.Collapsed; //百位數
                this.Pie_1._Image2.Visibility = Visibility.Visible; //十位數要show
                this.Pie_1._Image3.Visibility = Visibility.Visible; //個位數要show
                int ivalue2 = ivalue / 10;//十位數
                int ivalue3 = ivalue % 10; //個位數
                string PNGName = string.Format("PNG_HM_{0}", ivalue2);
                this.Pie_1._Image2.SetResourceReference(Image.SourceProperty, PNGName);//顯示十位數
                PNGName = string.Format("PNG_HM_{0}", ivalue3);
                this.Pie_1._Image3.SetResourceReference(Image.SourceProperty, PNGName);//顯示個位數
            }
        }
        /// <summary>
        /// Same digit-image logic as MH_Usage, applied to Pie_NPU.
        /// </summary>
        public void MH_NPUUsage(int ivalue)
        {
            if (ivalue >= 100)//滿100
            {
                this.Pie_NPU._Image1.Visibility = Visibility.Visible; //百位數要show
                this.Pie_NPU._Image2.Visibility = Visibility.Visible;//十位數要show
                this.Pie_NPU._Image3.Visibility = Visibility.Visible; //個位數要show

                this.Pie_NPU._Image1.SetResourceReference(Image.SourceProperty, "PNG_HM_100");
                this.Pie_NPU._Image2.SetResourceReference(Image.SourceProperty, "PNG_HM_0");
                this.Pie_NPU._Image3.SetResourceReference(Image.SourceProperty, "PNG_HM_0");
                return;
            }

            if (ivalue < 10)//個位數
            {
                this.Pie_NPU._Image1.Visibility = Visibility.Collapsed; //百位數hidden
                this.Pie_NPU._Image2.Visibility = Visibility.Collapsed;//十位數hidden
                this.Pie_NPU._Image3.Visibility = Visibility.Visible; //個位數要show
                if (ivalue > 0)
                {
                    string PNGName = string.Format("PNG_HM_{0}", ivalue);
                    this.Pie_NPU._Image3.SetResourceReference(Image.SourceProperty, PNGName);
                }
                else
                {
                    this.Pie_NPU._Image3.SetResourceReference(Image.SourceProperty, "PNG_HM_0");
                }
            }
            else //十位數
            {
                this.Pie_NPU._Image1.Visibility = Visibility.Collapsed; //百位數
                this.Pie_NPU._Image2.Visibility = Visibility.Visible; //十位數要show
                this.Pie_NPU._Image3.Visibility = Visibility.Visible; //個位數要show
                int ivalue2 = ivalue / 10;//十位數
                int ivalue3 = ivalue % 10; //個位數
                string PNGName = string.Format("PNG_HM_{0}", ivalue2);
                this.Pie_NPU._Image2.SetResourceReference(Image.SourceProperty, PNGName);//顯示十位數
                PNGName = string.Format("PNG_HM_{0}", ivalue3);
                this.Pie_NPU._Image3.SetResourceReference(Image.SourceProperty, PNGName);//顯示個位數
            }
        }
        /// <summary>
        /// Re-lays out the gauges after ThreadUpdateUI detects a sensor change, then rebuilds the
        /// bindings and the list. Only motherboard-only mode is re-laid out; combined and
        /// graphics-only layouts stay as Process_Timer left them. It touches controls, so it runs
        /// on the dispatcher, where ThreadUpdateUI queues it.
        /// </summary>
        public void UpdateMonitorUI()
        {
            if (!(DataCenter.SupportMB && DataCenter.SupportVGA))
            {
                if (DataCenter.SupportMB && !DataCenter.SupportVGA)
                {
                    if (DataCenter.SM_CC_Engine != null)
                    {
                        text_Subtitle_6.Visibility = Visibility.Collapsed;
                        bar_4.Visibility = Visibility.Collapsed;

                        // Same fan-gauge gate as in Process_Timer: OtherStatus[30] must be 0, and
                        // fan 1 must spin or bDisplay be set.
                        if (DataCenter.SM_CC_Engine.OtherStatus[30] == 0)
                        {
                            if (DataCenter.SM_CC_Engine.CurFanSpeed[0] > 0 || DataCenter.bDisplay)
                            {
                                bCPU_FanPercent = true;
                                text_Subtitle_4.Visibility = Visibility.Visible;
                                bar_2.Visibility = Visibility.Visible;

                                text_Subtitle_4.Text = Convert.ToString(TryFindResource("T_CPU_Fan")) + " 1";
                                Task.Factory.StartNew(() =>
                                {
                                    bar_2.ProcessProgress(DataCenter.SM_CC_Engine.CurFanDuty[0], "%");
                                });
                            }
                            else
                            {
                                bCPU_FanPercent = false;
                                text_Subtitle_4.Visibility = Visibility.Collapsed;
                                bar_2.Visibility = Visibility.Collapsed;
                            }
                        }
                        else
                        {
                            bCPU_FanPercent = false;
                            text_Subtitle_4.Visibility = Visibility.Collapsed;
                            bar_2.Visibility = Visibility.Collapsed;
                        }

                        // With the fan shown, power takes bar_4 and hides bar_3; without power
                        // data, the first live socket reading goes to bar_3. On this path
                        // bCPU_SocketTemp keeps its value from the previous layout.
                        if (bCPU_FanPercent)
                        {
                            if (DataCenter.SM_CC_Engine.OtherStatus[15] > 0 && DataCenter.SM_CC_Engine.CurTotalPower > 0)
                            {
                                text_Subtitle_5.Visibility = Visibility.Collapsed;
                                bar_3.Visibility = Visibility.Collapsed;
                                text_Subtitle_6.Visibility = Visibility.Visible;
                                bar_4.Visibility = Visibility.Visible;
                                text_Subtitle_6.Text = Convert.ToString(TryFindResource("T_HM_Power"));
                                int ipower = Convert.ToInt32(Math.Round(DataCenter.SM_CC_Engine.CurTotalPower));

                                Task.Factory.StartNew(() =>
                                {
                                    bar_4.ProcessProgress(ipower > DataCenter.SM_CC_Engine.OtherStatus[15] ? DataCenter.SM_CC_Engine.OtherStatus[15] : ipower, "W");
                                });
                            }
                            else
                            {
                                for (int i = 0; i < DataCenter.SM_CC_Engine.TemperatureCounts; i++)
                                {
                                    try
                                    {
                                        if (DataCenter.SM_CC_Engine.CurTempID[i] == 2 && DataCenter.SM_CC_Engine.TemperatureValue[i] > 0)
                                        {
                                            text_Subtitle_5.Visibility = Visibility.Visible;
                                            bar_3.Visibility = Visibility.Visible;
                                            Task.Factory.StartNew(() =>
                                            {
                                                bar_3.ProcessProgress(DataCenter.SM_CC_Engine.TemperatureValue[i], (DataCenter.CurrentDegree_Temp == 1 ? "°F" : "°C"));
                                            });
                                            break;
                                        }
                                    }
                                    catch
                                    {

                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without the fan, bar_3 is hidden and the socket reading moves into
                            // bar_2. Power goes to bar_4 when a socket reading exists and to bar_2
                            // otherwise. bCPU_SocketTemp is recomputed here.
                            text_Subtitle_5.Visibility = Visibility.Collapsed;
                            bar_3.Visibility = Visibility.Collapsed;
                            bCPU_SocketTemp = false;
                            for (int i = 0; i < DataCenter.SM_CC_Engine.TemperatureCounts; i++)
                            {
                                try
                                {
                                    if (DataCenter.SM_CC_Engine.CurTempID[i] == 2 && DataCenter.SM_CC_Engine.TemperatureValue[i] > 0)
                                    {
                                        text_Subtitle_4.Visibility = Visibility.Visible;
                                        bar_2.Visibility = Visibility.Visible;

                                        bCPU_SocketTemp = true;
                                        DataCenter.bDisplayCPUSocketTemp = true;
                                        Task.Factory.StartNew(() =>
                                        {
                                            bar_2.ProcessProgress(DataCenter.SM_CC_Engine.TemperatureValue[i], (DataCenter.CurrentDegree_Temp == 1 ? "°F" : "°C"));
                                        });
                                        break;
                                    }
                                }
                                catch
                                {

                                }
                            }

                            if (DataCenter.SM_CC_Engine.OtherStatus[15] > 0 && DataCenter.SM_CC_Engine.CurTotalPower > 0)
                            {
                                if (bCPU_SocketTemp)
                                {

                                    text_Subtitle_6.Visibility = Visibility.Visible;
                                    bar_4.Visibility = Visibility.Visible;
                                    text_Subtitle_6.Text = Convert.ToString(TryFindResource("T_HM_Power"));
                                    int ipower = Convert.ToInt32(Math.Round(DataCenter.SM_CC_Engine.CurTotalPower));
                                    Task.Factory.StartNew(() =>
                                    {
                                        bar_4.ProcessProgress(ipower > DataCenter.SM_CC_Engine.OtherStatus[15] ? DataCenter.SM_CC_Engine.OtherStatus[15] : ipower, "W");
                                    });
                                }
                                else
                                {
                                    text_Subtitle_4.Visibility = Visibility.Visible;
                                    bar_2.Visibility = Visibility.Visible;

                                    text_Subtitle_4.Text = Convert.ToString(TryFindResource("T_HM_Power"));
                                    int ipower = Convert.ToInt32(Math.Round(DataCenter.SM_CC_Engine.CurTotalPower));
                                    Task.Factory.StartNew(() =>
                                    {
                                        bar_2.ProcessProgress(ipower > DataCenter.SM_CC_Engine.OtherStatus[15] ? DataCenter.SM_CC_Engine.OtherStatus[15] : ipower, "W");
                                    });
                                }
                            }
                        }
                    }
                }
            }

            // The bindings are rebuilt before GenerateUIData, so the list reflects the new sensor
            // set and the labels follow the updated bCPU_FanPercent and bCPU_SocketTemp.
            DataCenter._CC_Data.CreateMonitorBinding();
            this.GenerateUIData();
        }

        #endregion


    }
}
