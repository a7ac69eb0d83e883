/*
 * Drives a WPF hardware-monitor page that asks an engine service, through C_Client, for
 * motherboard (CC engine) and graphics (VGA engine) readings. From the replies it decides whether
 * the page shows motherboard data, graphics data or both, and arranges two pie gauges, up to four
 * bars and a column of rows to match. MainEntry blocks while PreLoading probes support.
 * UserControl_Loaded starts Process_Timer, which launches the engine, probes again, builds
 * bindings and queues GenerateUIData. ThreadUpdateUI then pushes fresh readings on each call and
 * rebuilds the page when the set of live fan or temperature sensors changes. State is shared
 * through static DataCenter fields and the flags below.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using Microsoft.Win32;
using CS_CommonAPI;
using System.Text;
using System.Windows.Controls.Primitives;
using System.Linq;
using System.Diagnostics;

namespace UC_Monitor
{
    /// <summary>
    /// UC_Monitor_Main.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Monitor_Main : UserControl
    {
        /// <summary>
        /// Worker thread running Process_Timer. UserControl_Loaded creates and starts it.
        /// UserControl_Unloaded interrupts it and drops the reference if it has not yet reached the
        /// Stopped state.
        /// </summary>
        private Thread Thread_Process;
        /// <summary>
        /// Shared reply buffer for the C_Client.SendData calls in this control. PreLoading,
        /// Process_Timer and the load and unload handlers each overwrite it, so its content only
        /// means something right after the call that filled it.
        /// </summary>
        private byte[] ByteBuffer;
        /// <summary>
        /// Rows for the scrolling column, in display order. GenerateUIData clears and refills it,
        /// then copies it into stack_columns. ThreadUpdateUI walks it to let each
        /// UC_ID_Monitor_Card_Item refresh itself.
        /// </summary>
        private List<UIElement> List_UIElement = new List<UIElement>();
        /// <summary>
        /// Baseline presence masks for 15 fan slots and 15 temperature slots. A slot holds 1 when
        /// its reading is above zero and 0 otherwise. Process_Timer captures them after the first
        /// binding build. CheckFanMonitor and CheckTempMonitor overwrite them whenever a newer mask
        /// differs.
        /// </summary>
        private int[] OldFanMonitorArray = new int[15];
        private int[] OldTempMonitorArray = new int[15];
        /// <summary>
        /// Latest presence masks from GetFanMonitorArray and GetTempMonitorArray. ThreadUpdateUI
        /// compares them against the Old arrays on refresh passes to detect sensors that appeared
        /// or vanished.
        /// </summary>
        private int[] NewFanMonitorArray = new int[15];
        private int[] NewTempMonitorArray = new int[15];
        /// <summary>
        /// True when a temperature sensor with CurTempID 2 reports a value above zero. bar_2 then
        /// shows that temperature, and the readings that would otherwise use bar_2 (GPU usage, fan
        /// duty, power) move down to bar_3 or bar_4. The layout code in Process_Timer and
        /// UpdateMonitorUI recomputes it, and GenerateUIData and ThreadUpdateUI read it.
        /// </summary>
        private bool bCPU_SocketTemp;
        /// <summary>
        /// Set only when an exception escapes Process_Timer's outer try. Once true, ThreadUpdateUI
        /// does nothing at all, including the bRefresh toggle at its end.
        /// </summary>
        private bool bLoadedFail;

        /// <summary>
        /// Loading-overlay handshake. bUILoading goes true when the overlay is shown, on load or
        /// after a sensor-set change. bSSDLoading goes true once bindings and rows are rebuilt.
        /// voltageUpdate goes true when a refresh finds the sensor masks unchanged. ThreadUpdateUI
        /// hides the overlay once the flags it needs are all true, then clears bUILoading and
        /// bSSDLoading.
        /// </summary>
        public bool bUILoading;
        public bool bSSDLoading;
        public bool voltageUpdate;
        /// <summary>
        /// Value returned by MainEntry. It starts at 902 and MainEntry sets it to 0 when neither
        /// motherboard nor graphics is supported. Process_Timer also adds 2 when the VGA query
        /// answers and sets it to 3 when the motherboard is supported; that only affects
        /// MainEntry's result if MainEntry reads it afterwards.
        /// </summary>
        int InitFeatures = 902;

        /// <summary>
        /// Holds the endless spin animation that MainEntry attaches to LCD_Loading. MainEntry only
        /// adds the animation to it; nothing in this class begins the storyboard.
        /// </summary>
        public Storyboard story = new Storyboard();

        public UC_Monitor_Main()
        {
            InitializeComponent();
            // The main grid binds to the shared control-mode object, so its XAML bindings read
            // DataCenter.controlMode rather than this control.
            grid_Main.DataContext = DataCenter.controlMode;
            // The temperature unit starts from the platform default. Everywhere in this class a
            // value of 1 selects °F and every other value °C, and Bar_MouseUp flips it at run
            // time.
            DataCenter.CurrentDegree_Temp = DataCenter.PlatformInfo.Degree_Temperature;
        }

        /// <summary>
        /// Prepares the loading animation, resets _CC_Data and runs PreLoading on its own thread,
        /// waiting until that thread stops. The result is 0 when PreLoading found neither
        /// motherboard nor graphics support; otherwise it is the current InitFeatures. With
        /// motherboard support and fewer than 6 temperature plus voltage items, DataCenter.bDisplay
        /// is set. That flag later lets fan rows show without a spinning fan and lets the overlay
        /// hide without the sensor-set check.
        /// </summary>
        public int MainEntry()
        {
            // 0 to 3600 degrees over 20 seconds is ten full turns, 180 degrees per second,
            // repeated forever. A new RotateTransform is assigned as LCD_Loading's RenderTransform
            // first, because the property path RenderTransform.Angle animates that transform's
            // Angle.
            DoubleAnimation fistdoubleanimation = new DoubleAnimation(0, 3600, new Duration(TimeSpan.FromSeconds(20)));
            RotateTransform rotate1 = new RotateTransform();
            LCD_Loading.RenderTransform = rotate1;
            Storyboard.SetTarget(fistdoubleanimation, LCD_Loading);
            Storyboard.SetTargetProperty(fistdoubleanimation, new PropertyPath("RenderTransform.Angle"));
            fistdoubleanimation.RepeatBehavior = RepeatBehavior.Forever;
            story.Children.Add(fistdoubleanimation);


            // A fresh CC_Data is created before probing. Process_Timer later checks its bfirst
            // flag to decide whether to build bindings and rows.
            DataCenter._CC_Data = new CC_Data();
            DataCenter.Print("MainEntry start");
            // PreLoading runs on another thread, but the loop below polls it every 100 ms until it
            // is Stopped. The caller therefore still waits for the whole probe: up to eleven
            // engine requests with 200 ms pauses, plus the VGA query.
            Thread thread0 = new Thread(PreLoading);
            thread0.Start();

            DataCenter.Print("monitor PreLoading start");
            // Only the exact Stopped state ends the wait. A probe that never finishes keeps this
            // method waiting.
            while (thread0.ThreadState != System.Threading.ThreadState.Stopped)
            {
                Thread.Sleep(100);
            }
            // The return value comes from what PreLoading stored. No support at all yields 0. With
            // motherboard support, TemperatureCounts 3 and VoltageItemCounts 2 sum to 5, which is
            // below 6, so bDisplay becomes true. Graphics-only support leaves both InitFeatures
            // and bDisplay unchanged.
            if (!DataCenter.SupportMB && !DataCenter.SupportVGA)
            {
                InitFeatures = 0;
            }
            else if (DataCenter.SupportMB)
            {
                if (DataCenter.SM_CC_Engine.TemperatureCounts + DataCenter.SM_CC_Engine.VoltageItemCounts < 6)
                {
                    DataCenter.bDisplay = true;
                }
            }
            DataCenter.Print("MainEntry - 完成");
            return InitFeatures;

        }
        /// <summary>
        /// Marks the monitor running, asks MainUI to show the loading overlay and tells the service
        /// to start hardware monitoring. An existing timer thread is replaced: a stopped one is
        /// simply recreated, and any other one is aborted first; either way CTimerUpdate.FunTimer
        /// runs on the new thread. When no timer thread exists yet, Process_Timer creates one at
        /// its end. Process_Timer is then started, and display-setting changes are subscribed to
        /// the empty handler below.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DataCenter.IsRunning = true;
            DataCenter.Print("Loaded start");
            // Starts the overlay handshake. ThreadUpdateUI completes it by sending
            // CMD_UPDATE_UI_HIDE once the other flags agree.
            bUILoading = true;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
            ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_HW_Monitor_Start);
            if (DataCenter.Thread_Timer != null)
            {
                DataCenter.Print(DataCenter.Thread_Timer.ThreadState.ToString());
                DataCenter.Print(DataCenter.Thread_Timer.IsAlive.ToString(DataCenter.TheCulture));
                try
                {
                    // Any state other than exactly Stopped takes the abort-and-recreate path. An
                    // exception from either path is logged, and Process_Timer still starts below.
                    if (DataCenter.Thread_Timer.ThreadState == System.Threading.ThreadState.Stopped)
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
            Thread_Process = new Thread(Process_Timer);
            // Process_Timer runs in the background, so this handler returns before probing,
            // binding creation and row building are done; the overlay covers that time.
            Thread_Process.Start();

            DataCenter.Print("Process_Timer start");
            SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);

            DataCenter.Print("Loaded end");
        }

        /// <summary>
        /// Undoes what Loaded started. It clears IsRunning and voltageUpdate, tells the service to
        /// stop monitoring and replaces _CC_Data with a new instance. It then interrupts
        /// Process_Timer's thread and aborts the timer thread if either has not reached Stopped,
        /// dropping both references. Interrupt only takes effect when the worker blocks, for
        /// example in the Thread.Sleep of Process_Timer's retry loop, where it is caught.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            DataCenter.IsRunning = false;
            voltageUpdate = false;
            DataCenter.Print(" Monitor Unload");

            ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_HW_Monitor_Stop);

            DataCenter._CC_Data = new CC_Data();
            if ((Thread_Process != null) && (Thread_Process.ThreadState != System.Threading.ThreadState.Stopped))
            {
                Thread_Process.Interrupt();
                Thread_Process = null;
            }
            if ((DataCenter.Thread_Timer != null) && (DataCenter.Thread_Timer.ThreadState != System.Threading.ThreadState.Stopped))
            {
                DataCenter.Thread_Timer.Abort();
                DataCenter.Thread_Timer = null;
            }
        }

        /// <summary>
        /// Clicking a bar whose Tag is not "%" flips the temperature unit: 0 becomes 1 and any
        /// other value becomes 0. ThreadUpdateUI then redraws with the new unit. Bars tagged "%" do
        /// nothing. Bars tagged with a temperature unit or "W" do flip the unit. Exceptions are
        /// only logged.
        /// </summary>
        private void Bar_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                if ((sender != null) && ((sender as UC_Monitor_Bar).Tag as string != "%"))
                {
                    if (DataCenter.CurrentDegree_Temp == 0)
                    {
                        DataCenter.CurrentDegree_Temp = 1;
                    }
                    else
                    {
                        DataCenter.CurrentDegree_Temp = 0;
                    }
                    // ThreadUpdateUI applies the new unit to the bars and binding rows only on
                    // calls where DataCenter.bRefresh is set, and it flips that flag itself.
                    ThreadUpdateUI();
                }
            }
            catch (Exception ex)
            {
                DataCenter.Print("Bar_MouseUp : " + ex.Message);
            }
        }

        // The System.SystemEvents.DisplaySettingsChanged event is raised to all Window forms when theres a change in display setting
        // Also raised to controls.
        internal void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Probes the engine service before the control is shown and records the supported hardware
        /// in DataCenter. It asks for current CC engine data up to 11 times, 200 ms apart. It stops
        /// early once MBSupport is 2 (motherboard unsupported but data ready), above 0 (supported),
        /// or not positive while no CC_Engine_x64 process runs. With motherboard support it returns
        /// at once; otherwise it queries the VGA engine and sets SupportVGA, GPU_AISupport and
        /// GPU_TotalCounts. Any exception is logged and leaves the flags set so far.
        /// </summary>
        private void PreLoading()
        {
            int iTryCount = 0;
            bool bTryLoop = true;

            try
            {
                while (bTryLoop)
                {
                    // The reply is UTF-8 JSON for Struct_CC_Engine.
                    this.ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Cur);
                    if (this.ByteBuffer != null)
                    {
                        DataCenter.Print("ByteBuffer.Length : " + this.ByteBuffer.Length.ToString(DataCenter.TheCulture));
                        // A reply of one byte or less counts as "no data yet" and uses up an
                        // attempt, like a null reply.
                        if (this.ByteBuffer.Length > 1)
                        {
                            // If deserialization returns null, a default Struct_CC_Engine takes
                            // its place so the MBSupport checks below can still run. That
                            // default's MBSupport then decides whether the loop goes on.
                            DataCenter.SM_CC_Engine = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(this.ByteBuffer));
                            if (DataCenter.SM_CC_Engine == null)
                            {
                                DataCenter.SM_CC_Engine = new Struct_CC_Engine();
                            }
                            DataCenter.Print("MBSupport : " + DataCenter.SM_CC_Engine.MBSupport.ToString(DataCenter.TheCulture));
                            // MBSupport 2 is handled before the general positive case. It ends the
                            // probe with SupportMB false but SM_CC_Engine_Ready true, so
                            // PreLoading goes on to the graphics probe.
                            if (DataCenter.SM_CC_Engine.MBSupport == 2)
                            {
                                DataCenter.SupportMB = false;
                                DataCenter.SM_CC_Engine_Ready = true;
                                bTryLoop = false;
                                break;
                            }
                            else if (DataCenter.SM_CC_Engine.MBSupport > 0)
                            {
                                DataCenter.SupportMB = true;
                                DataCenter.SM_CC_Engine_Ready = true;
                                bTryLoop = false;
                                break;
                            }
                            else if (Process.GetProcessesByName("CC_Engine_x64").Length == 0)
                            {
                                DataCenter.SupportMB = false;
                                DataCenter.SM_CC_Engine_Ready = true;
                                bTryLoop = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        DataCenter.Print("Engine ByteBuffer is null");
                    }
                    // The counter runs 1 to 11, so the loop ends after the eleventh unanswered or
                    // undecided attempt, after about 2.2 s of sleeps. SupportMB and
                    // SM_CC_Engine_Ready then keep their earlier values.
                    iTryCount++;
                    Thread.Sleep(200);
                    if (iTryCount > 10)
                    {
                        bTryLoop = false;
                        break;
                    }
                }
           
                // Graphics are probed only when the motherboard is not supported. With motherboard
                // support, SupportVGA keeps its earlier value, and Process_Timer probes graphics
                // again later.
                if (DataCenter.SupportMB)
                {
                    return;
                }
            
                /* VGA */
                this.ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_VGA_Engine_GetCurDataV2);
                // The VGA reply is a JSON list with one entry per adapter. A null or empty list
                // turns graphics support off and sets GPU_TotalCounts to 0.
                if ((this.ByteBuffer != null) && (this.ByteBuffer.Length > 1))
                {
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
                        // Beyond needing a non-empty VGA list, support is decided from
                        // PlatformInfo.Graphics_CardSettings. With 1 to 99 cards, the first card
                        // whose Manufacturer is not Unknow turns SupportVGA on, and that same
                        // card's HM_TYPE of 1 turns GPU_AISupport on. With 0 or 100 and more
                        // cards, SupportVGA keeps whatever value it had before this call.
                        if ((DataCenter.PlatformInfo.Graphics_CardSettings.Count < 100) && (DataCenter.PlatformInfo.Graphics_CardSettings.Count != 0))
                        {
                            DataCenter.SupportVGA = false;
                            for (int i = 0; i < DataCenter.PlatformInfo.Graphics_CardSettings.Count; i++)
                            {
                                if (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer != Enum_Manufacturer.Unknow)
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
                        // GPU_TotalCounts is the number of card settings, not the number of
                        // supported cards. For example, 2 settings where only the second card is
                        // known still gives 2. Later loops index both Graphics_CardSettings and
                        // VGA_EngineV2 from 0 to GPU_TotalCounts - 1.
                        DataCenter.GPU_TotalCounts = DataCenter.SupportVGA ? DataCenter.PlatformInfo.Graphics_CardSettings.Count : 0;


                        DataCenter.Print("AdapterCounts : " + DataCenter.PlatformInfo.Graphics_CardSettings.Count.ToString(DataCenter.TheCulture));
                    }
                }
                else
                {
                    DataCenter.Print("VGA ByteBuffer is null");
                }
            }
            catch (Exception ex)
            {
                DataCenter.Print("PreLoading fail : " + ex.Message);
            }
        }
        /// <summary>
        /// Main start-up worker, started from UserControl_Loaded. In order, it clears the support
        /// flags, sends the DC_Launch engine command, queries graphics data and extended-VGA
        /// support, and polls motherboard data up to 11 times. It then queues the initial gauge
        /// layout, reads the ResizableBar registry value and, on first use, waits for the disk
        /// refresh before building bindings and rows. Finally it waits for bSSDLoading and starts
        /// the timer thread if none exists. Any exception escaping the outer try sets bLoadedFail.
        /// </summary>
        private void Process_Timer()
        {
            try
            {
                DataCenter.Print("Process_Timer enter");
                // The support flags are reset before probing again. Until the probes below set
                // them, ThreadUpdateUI either takes its graphics-only branch, when card settings
                // exist, or touches no gauge.
                DataCenter.SupportMB = false;
                DataCenter.SupportVGA = false;

                int iTryCount = 0;
                bool bTryLoop = true;

                // Builds the transfer command in the shared DataCenter array. Array.Resize keeps
                // the existing first 8 bytes as a header, and the UTF-8 payload is copied in after
                // them. For example, the 9-byte "DC_Launch" gives a 17-byte command. The array is
                // sized to exactly header plus payload.
                byte[] iCMD_Engine = System.Text.Encoding.UTF8.GetBytes("DC_Launch");
                Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + iCMD_Engine.Length);
                Array.Copy(iCMD_Engine, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, iCMD_Engine.Length);
                ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                Thread.Sleep(100);

                DataCenter.Print("Launch");
                // The VGA data request is made right after the launch command and a 100 ms pause.
                ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_VGA_Engine_GetCurDataV2);
                // Any VGA reply longer than one byte counts as the server being up. It adds 2 to
                // InitFeatures and sets Server_Ready, even if the list then turns out null or
                // empty.
                if ((ByteBuffer != null) && (ByteBuffer.Length > 1))
                {
                    InitFeatures += 2;
                    DataCenter.Server_Ready = true;
                    DataCenter.VGA_EngineV2 = EX_JSON.JSONDeSerializer<List<Struct_VGA_EngineV2>>(Encoding.UTF8.GetString(ByteBuffer));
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
                        // Same card-settings rule as PreLoading. Because SupportVGA was reset to
                        // false above, 0 or 100 and more cards leaves graphics unsupported here.
                        if ((DataCenter.PlatformInfo.Graphics_CardSettings.Count < 100) && DataCenter.PlatformInfo.Graphics_CardSettings.Count > 0)
                        {
                            DataCenter.SupportVGA = false;
                            for (int i = 0; i < DataCenter.PlatformInfo.Graphics_CardSettings.Count; i++)
                            {
                                if (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer != Enum_Manufacturer.Unknow)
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
                        DataCenter.GPU_TotalCounts = DataCenter.SupportVGA ? DataCenter.PlatformInfo.Graphics_CardSettings.Count : 0;
                    }
                    // Asked only when the VGA query answered. The reply is read as two bytes: the
                    // first goes to SupportExVGA and the second to SupportExVGA_OC_Silent_Button.
                    // A shorter reply leaves both unchanged.
                    ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_GetSupportExtVGA);
                    if ((ByteBuffer != null) && (ByteBuffer.Length >= 2))
                    {
                        DataCenter.SupportExVGA = ByteBuffer[0];
                        DataCenter.SupportExVGA_OC_Silent_Button = ByteBuffer[1];
                    }
                }

                DataCenter.Print("VGA ready");
                // Motherboard poll with the same 11-attempt, 200 ms pattern as PreLoading, but
                // with no engine-process check, so an undecided MBSupport always uses every
                // attempt. MBSupport 2 marks the data ready and leaves SupportMB false. Any other
                // positive value also sets SupportMB and sets InitFeatures to 3.
                while (bTryLoop)
                {
                    ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Cur);
                    if ((ByteBuffer != null) && (ByteBuffer.Length > 1))
                    {
                        DataCenter.SM_CC_Engine = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(ByteBuffer));
                        if (DataCenter.SM_CC_Engine == null)
                        {
                            DataCenter.SM_CC_Engine = new Struct_CC_Engine();
                        }
                        if (DataCenter.SM_CC_Engine.MBSupport == 2)
                        {
                            DataCenter.Server_Ready = true;
                            DataCenter.SM_CC_Engine_Ready = true;
                            bTryLoop = false;
                            break;
                        }
                        else if (DataCenter.SM_CC_Engine.MBSupport > 0)
                        {
                            InitFeatures = 3;
                            DataCenter.Server_Ready = true;
                            DataCenter.SupportMB = true;
                            DataCenter.SM_CC_Engine_Ready = true;
                            bTryLoop = false;
                            break;
                        }
                    }
                    // Only logs progress. When this attempt got no reply, SM_CC_Engine may still
                    // hold the object from PreLoading.
                    if (DataCenter.SM_CC_Engine != null)
                    {
                        DataCenter.Print("MB status : " + DataCenter.SM_CC_Engine.MBSupport.ToString(DataCenter.TheCulture));
                    }
                    // An Interrupt from UserControl_Unloaded lands in this Sleep. The
                    // ThreadInterruptedException is caught and logged. Because iTryCount was
                    // already increased, the loop goes on to its next attempt.
                    try
                    {
                        iTryCount++;
                        Thread.Sleep(200);
                        if (iTryCount > 10)
                        {
                            bTryLoop = false;
                            break;
                        }
                    }
                    catch (ThreadInterruptedException)
                    {
                        DataCenter.Print(string.Format(DataCenter.TheCulture, "Thread '{0}' awoken.", Thread.CurrentThread.Name));
                    }
                    catch (ThreadAbortException)
                    {
                        DataCenter.Print(string.Format(DataCenter.TheCulture,"Thread '{0}' aborted.", Thread.CurrentThread.Name));
                    }
                    finally
                    {
                        DataCenter.Print(string.Format(DataCenter.TheCulture, "Thread '{0}' executing finally block.", Thread.CurrentThread.Name));
                    }
                    DataCenter.Print(string.Format(DataCenter.TheCulture, "Thread '{0} finishing normal execution.", Thread.CurrentThread.Name));
                }
                // SM_CC_Engine stays null only if no reply was ever deserialized here or in
                // PreLoading. The server is then treated as ready and the engine data as not
                // ready.
                if (DataCenter.SM_CC_Engine == null)
                {
                    DataCenter.Server_Ready = true;
                    DataCenter.SM_CC_Engine_Ready = false;
                }
  
                DataCenter.Print("MB ready");
                // Initial gauge layout. It is queued on the dispatcher because WPF controls may
                // only be changed on their own thread. BeginInvoke returns at once, so the
                // registry and binding work below runs alongside it. Nothing is queued when
                // neither motherboard nor graphics is supported.
                if (DataCenter.SupportMB || DataCenter.SupportVGA)
                {
                    
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {

                        // Both supported: Pie_1 shows CPU frequency, Pie_2 GPU core clock and
                        // bar_1 CPU temperature. bar_2 and bar_3 show either socket temperature
                        // and GPU usage, or GPU usage and power. bar_4 appears, for power, only
                        // when socket temperature is present.
                        if (DataCenter.SupportMB && DataCenter.SupportVGA)
                        {
                            text_Subtitle_6.Visibility = Visibility.Hidden;
                            bar_4.Visibility = Visibility.Hidden;
                            if (DataCenter.SM_CC_Engine != null)
                            {
                                // The CPU arc is CurFreqency measured against HWCPUClock ×
                                // MaxTruboRatio, scaled to 360. For example, 4500 / 100 / 50 × 360
                                // = 324 degrees. If any of the three is zero or below, an empty
                                // arc is drawn and the inputs are logged.
                                if ((DataCenter.SM_CC_Engine.CurFreqency > 0.0) && (DataCenter.SM_CC_Engine.HWCPUClock > 0.0) && (DataCenter.SM_CC_Engine.MaxTruboRatio > 0.0))
                                {
                                    double cpufrequency = (DataCenter.SM_CC_Engine.CurFreqency / DataCenter.SM_CC_Engine.HWCPUClock / DataCenter.SM_CC_Engine.MaxTruboRatio) * 360;
                                    // ProcessProgress runs on a thread-pool task rather than
                                    // inside this dispatcher callback; the degree value is
                                    // computed before the task starts.
                                    Task.Factory.StartNew(() =>
                                    {
                                        this.Pie_1.ProcessProgress(Convert.ToInt32(cpufrequency), Convert.ToInt32(DataCenter.SM_CC_Engine.CurFreqency), "MHz", true);
                                    });
                                }
                                else
                                {
                                    Task.Factory.StartNew(() =>
                                    {
                                        this.Pie_1.ProcessProgress(0, 0, "MHz", true);
                                    });
                                    DataCenter.Print(string.Format("CurFreqency : {0}", DataCenter.SM_CC_Engine.CurFreqency));
                                    DataCenter.Print(string.Format("HWCPUClock : {0}", DataCenter.SM_CC_Engine.HWCPUClock));
                                    DataCenter.Print(string.Format("MaxTruboRatio : {0}", DataCenter.SM_CC_Engine.MaxTruboRatio));
                                }
                            }
                            DataCenter.Print("GPU_TotalCounts : " + DataCenter.GPU_TotalCounts.ToString());
                            // Searches for the first card with a known manufacturer and draws its
                            // core clock as a share of Clock_Max. For example, 1500 of 2000 MHz
                            // gives 270 degrees. After a successful draw the loop breaks, so the
                            // captured loop variable i still holds that card's index when the task
                            // runs. A card with Clock_Cur 0 draws an empty pie, and the search
                            // moves on to the next card.
                            for (int i = 0; i < DataCenter.GPU_TotalCounts; i++)
                            {
                                if (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer != Enum_Manufacturer.Unknow)
                                {
                                    if ((DataCenter.VGA_EngineV2 != null) && (DataCenter.VGA_EngineV2.Count > 0))
                                    {
                                        if (DataCenter.VGA_EngineV2[i].Clock_Cur > 0)
                                        {
                                            double gpucoreclock = (Convert.ToDouble(DataCenter.VGA_EngineV2[i].Clock_Cur, DataCenter.TheCulture) / Convert.ToDouble(DataCenter.VGA_EngineV2[i].Clock_Max, DataCenter.TheCulture)) * 360;
                                            Task.Factory.StartNew(() =>
                                            {
                                                this.Pie_2.ProcessProgress(Convert.ToInt32(gpucoreclock), Convert.ToInt32(DataCenter.VGA_EngineV2[i].Clock_Cur), "MHz", true);
                                            });
                                            break;
                                        }
                                        else
                                        {
                                            Task.Factory.StartNew(() =>
                                            {
                                                this.Pie_2.ProcessProgress(0, 0, "MHz", true);
                                            });
                                            DataCenter.Print(string.Format("VGA_EngineV2[{0}].Clock_Cur : 0", i));
                                        }
                                    }
                                }
                                else
                                {
                                    DataCenter.Print(string.Format("Graphics_CardSettings[{0}].Manufacturer : Unknown", i));
                                }
                            }
                            if (DataCenter.SM_CC_Engine != null)
                            {
                                // Socket temperature search. The first sensor with CurTempID 2 and
                                // a reading above zero makes bar_2 and bar_3 and their subtitles
                                // visible and shows the reading on bar_2. An exception for one
                                // index is swallowed, and the search moves on to the next index.
                                bCPU_SocketTemp = false;
                                for (int i = 0; i < DataCenter.SM_CC_Engine.TemperatureCounts; i++)
                                {
                                    try
                                    {
                                        if (((DataCenter.SM_CC_Engine.CurTempID[i] == 2) && (DataCenter.SM_CC_Engine.TemperatureValue[i] > 0)))
                                        {
                                            text_Subtitle_4.Visibility = Visibility.Visible;
                                            text_Subtitle_5.Visibility = Visibility.Visible;
                                            bar_2.Visibility = Visibility.Visible;
                                            bar_3.Visibility = Visibility.Visible;
                                            bCPU_SocketTemp = true;
                                            DataCenter.bDisplayCPUSocketTemp = true;
                                            Task.Factory.StartNew(() =>
                                            {
                                                this.bar_2.ProcessProgress(DataCenter.SM_CC_Engine.TemperatureValue[i], (DataCenter.CurrentDegree_Temp == 1) ? "°F" : "°C");
                                            });

                                            // OtherStatus[15] also serves as the power ceiling.
                                            // When it and CurTotalPower are both above zero, the
                                            // power row becomes visible as subtitle 6 and bar_4,
                                            // but this path draws no power value on bar_4.
                                            if ((DataCenter.SM_CC_Engine.OtherStatus[15] > 0) && (DataCenter.SM_CC_Engine.CurTotalPower > 0))
                                            {
                                                text_Subtitle_6.Visibility = Visibility.Visible;
                                                bar_4.Visibility = Visibility.Visible;
                                                text_Subtitle_6.Text = Convert.ToString(TryFindResource("T_HM_Power"));
                                            }
                                            break;
                                        }
                                    }
                                    catch
                                    {
                                    }

                                }
                                // Without a socket sensor, power takes bar_3 when available,
                                // capped at OtherStatus[15]. For example, 87.6 W rounds to 88, and
                                // a ceiling of 65 shows 65. bar_1 and bar_2 get the same margins
                                // either way.
                                if (!bCPU_SocketTemp)
                                {
                                    if ((DataCenter.SM_CC_Engine.OtherStatus[15] > 0) && (DataCenter.SM_CC_Engine.CurTotalPower > 0))
                                    {
                                        text_Subtitle_5.Visibility = Visibility.Visible;
                                        bar_3.Visibility = Visibility.Visible;
                                        bar_1.Margin = new Thickness(55, 129, 0, 0);
                                        bar_2.Margin = new Thickness(59, 129, 0, 0);

                                        text_Subtitle_5.Text = Convert.ToString(TryFindResource("T_HM_Power"));
                                        int ipower = Convert.ToInt32(Math.Round(DataCenter.SM_CC_Engine.CurTotalPower));
                                        Task.Factory.StartNew(() =>
                                        {
                                            this.bar_3.ProcessProgress((ipower > DataCenter.SM_CC_Engine.OtherStatus[15]) ? DataCenter.SM_CC_Engine.OtherStatus[15] : ipower, "W");
                                        });
                                    }
                                    else
                                    {
                                        text_Subtitle_5.Visibility = Visibility.Hidden;
                                        bar_3.Visibility = Visibility.Hidden;
                                        bar_1.Margin = new Thickness(55, 129, 0, 0);
                                        bar_2.Margin = new Thickness(59, 129, 0, 0);
                                    }
                                }
                                // Marks CPU core temperature as shown on bar_1. GenerateUIData
                                // then drops the matching CPU1 temperature row.
                                DataCenter.bDisplayCPUCoreTemp = true;
                                Task.Factory.StartNew(() =>
                                {
                                    this.bar_1.ProcessProgress(DataCenter.SM_CC_Engine.TemperatureValue[0], (DataCenter.CurrentDegree_Temp == 1) ? "°F" : "°C");
                                });
                            }
                            // GPU usage goes to bar_3 when bar_2 holds the socket temperature and
                            // to bar_2 otherwise. Only the first card with a known manufacturer is
                            // used.
                            if ((DataCenter.VGA_EngineV2 != null) && (DataCenter.VGA_EngineV2.Count > 0))
                            {
                                for (int i = 0; i < DataCenter.GPU_TotalCounts; i++)
                                {
                                    if (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer != Enum_Manufacturer.Unknow)
                                    {
                                        if (bCPU_SocketTemp)
                                        {
                                            Task.Factory.StartNew(() =>
                                            {
                                                this.bar_3.ProcessProgress(DataCenter.VGA_EngineV2[i].Usage, "%");
                                            });
                                        }
                                        else
                                        {
                                            Task.Factory.StartNew(() =>
                                            {
                                                this.bar_2.ProcessProgress(DataCenter.VGA_EngineV2[i].Usage, "%");
                                            });
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                        //只有CPU
                        else if (DataCenter.SupportMB && !DataCenter.SupportVGA)
                        {
                            // Motherboard only: Pie_1 shows CPU usage, Pie_2 CPU frequency and
                            // bar_1 CPU temperature. bar_2 to bar_4 are shared among socket
                            // temperature, CPU fan 1 duty and power, depending on which readings
                            // exist.
                            if (DataCenter.SM_CC_Engine != null)
                            {
                                text_Subtitle_6.Visibility = Visibility.Hidden;
                                bar_4.Visibility = Visibility.Hidden;

                                // The usage percentage is turned into degrees for the pie. For
                                // example, 25 % gives 25 × 360 / 100 = 90.
                                int usage = Convert.ToInt32(DataCenter.SM_CC_Engine.CPUusage[0] * 360 / 100);
                                Task.Factory.StartNew(() =>
                                {
                                    this.Pie_1.ProcessProgress(usage, usage, "%");
                                });

                                // Same frequency formula as in the combined mode, drawn on Pie_2
                                // here because Pie_1 holds usage.
                                if ((DataCenter.SM_CC_Engine.CurFreqency > 0.0) && (DataCenter.SM_CC_Engine.HWCPUClock > 0.0) && (DataCenter.SM_CC_Engine.MaxTruboRatio > 0.0))
                                {
                                    double cpufrequency = (DataCenter.SM_CC_Engine.CurFreqency / DataCenter.SM_CC_Engine.HWCPUClock / DataCenter.SM_CC_Engine.MaxTruboRatio) * 360;
                                    Task.Factory.StartNew(() =>
                                    {
                                        this.Pie_2.ProcessProgress(Convert.ToInt32(cpufrequency), Convert.ToInt32(DataCenter.SM_CC_Engine.CurFreqency), "MHz", true);
                                    });
                                }
                                else
                                {
                                    Task.Factory.StartNew(() =>
                                    {
                                        this.Pie_2.ProcessProgress(0, 0, "MHz", true);
                                    });
                                    DataCenter.Print(string.Format("CurFreqency : {0}", DataCenter.SM_CC_Engine.CurFreqency));
                                    DataCenter.Print(string.Format("HWCPUClock : {0}", DataCenter.SM_CC_Engine.HWCPUClock));
                                    DataCenter.Print(string.Format("MaxTruboRatio : {0}", DataCenter.SM_CC_Engine.MaxTruboRatio));
                                }

                                bCPU_SocketTemp = false;
                                // Same socket-temperature search as in the combined mode, but it
                                // does not reveal the power row.
                                for (int i = 0; i < DataCenter.SM_CC_Engine.TemperatureCounts; i++)
                                {
                                    try
                                    {
                                        if (((DataCenter.SM_CC_Engine.CurTempID[i] == 2) && (DataCenter.SM_CC_Engine.TemperatureValue[i] > 0)))
                                        {
                                            text_Subtitle_4.Visibility = Visibility.Visible;
                                            text_Subtitle_5.Visibility = Visibility.Visible;
                                            bar_2.Visibility = Visibility.Visible;
                                            bar_3.Visibility = Visibility.Visible;
                                            bCPU_SocketTemp = true;
                                            DataCenter.bDisplayCPUSocketTemp = true;
                                            Task.Factory.StartNew(() =>
                                            {
                                                this.bar_2.ProcessProgress(DataCenter.SM_CC_Engine.TemperatureValue[i], (DataCenter.CurrentDegree_Temp == 1) ? "°F" : "°C");
                                            });
                                            break;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                // With socket temperature on bar_2, bar_3 shows fan 1 duty when
                                // OtherStatus[30] is 0 and fan 1 spins or bDisplay is set; bar_4
                                // then takes power. When fan 1 is not shown, power moves up to
                                // bar_3. With neither reading, bar_3 stays hidden.
                                if (bCPU_SocketTemp)
                                {
                                    if ((DataCenter.SM_CC_Engine.OtherStatus[30] == 0) && ((DataCenter.SM_CC_Engine.CurFanSpeed[0] > 0.0f) || (DataCenter.bDisplay)))
                                    {
                                        text_Subtitle_5.Visibility = Visibility.Visible;
                                        bar_3.Visibility = Visibility.Visible;
                                        Task.Factory.StartNew(() =>
                                        {
                                            this.bar_3.ProcessProgress(DataCenter.SM_CC_Engine.CurFanDuty[0], "%");
                                        });

                                        if ((DataCenter.SM_CC_Engine.OtherStatus[15] > 0) && (DataCenter.SM_CC_Engine.CurTotalPower > 0))
                                        {
                                            text_Subtitle_6.Visibility = Visibility.Visible;
                                            bar_4.Visibility = Visibility.Visible;
                                            text_Subtitle_6.Text = Convert.ToString(TryFindResource("T_HM_Power"));
                                            int ipower = Convert.ToInt32(Math.Round(DataCenter.SM_CC_Engine.CurTotalPower));
                                            Task.Factory.StartNew(() =>
                                            {
                                                this.bar_4.ProcessProgress((ipower > DataCenter.SM_CC_Engine.OtherStatus[15]) ? DataCenter.SM_CC_Engine.OtherStatus[15] : ipower, "W");
                                            });
                                        }
                                    }
                                    else if ((DataCenter.SM_CC_Engine.OtherStatus[15] > 0) && (DataCenter.SM_CC_Engine.CurTotalPower > 0))
                                    {
                                        text_Subtitle_5.Visibility = Visibility.Visible;
                                        bar_3.Visibility = Visibility.Visible;
                                        text_Subtitle_5.Text = Convert.ToString(TryFindResource("T_HM_Power"));
                                        int ipower = Convert.ToInt32(Math.Round(DataCenter.SM_CC_Engine.CurTotalPower));
                                        Task.Factory.StartNew(() =>
                                        {
                                            this.bar_3.ProcessProgress((ipower > DataCenter.SM_CC_Engine.OtherStatus[15]) ? DataCenter.SM_CC_Engine.OtherStatus[15] : ipower, "W");
                                        });
                                    }
                                    else
                                    {
                                        text_Subtitle_5.Visibility = Visibility.Hidden;
                                        bar_3.Visibility = Visibility.Hidden;
                                    }
                                }
                                else
                                {
                                    // Without socket temperature, bar_2 shows fan 1 duty when the
                                    // same fan condition holds. Power then goes to bar_3 when the
                                    // fan is shown, or takes over bar_2 and its subtitle when it
                                    // is not.
                                    bar_1.Margin = new Thickness(55, 129, 0, 0);
                                    bar_2.Margin = new Thickness(59, 129, 0, 0);
                                    if (DataCenter.SM_CC_Engine.OtherStatus[30] == 0)
                                    {
                                        if ((DataCenter.SM_CC_Engine.CurFanSpeed[0] > 0.0f) || (DataCenter.bDisplay))
                                        {
                                            text_Subtitle_4.Visibility = Visibility.Visible;
                                            bar_2.Visibility = Visibility.Visible;
                                            Task.Factory.StartNew(() =>
                                            {
                                                this.bar_2.ProcessProgress(DataCenter.SM_CC_Engine.CurFanDuty[0], "%");
                                            });
                                        }
                                    }

                                    if ((DataCenter.SM_CC_Engine.OtherStatus[15] > 0) && (DataCenter.SM_CC_Engine.CurTotalPower > 0))
                                    {
                                        if ((DataCenter.SM_CC_Engine.OtherStatus[30] == 0) && ((DataCenter.SM_CC_Engine.CurFanSpeed[0] > 0.0f) || (DataCenter.bDisplay)))
                                        {
                                            text_Subtitle_5.Visibility = Visibility.Visible;
                                            bar_3.Visibility = Visibility.Visible;
                                            text_Subtitle_5.Text = Convert.ToString(TryFindResource("T_HM_Power"));
                                            int ipower = Convert.ToInt32(Math.Round(DataCenter.SM_CC_Engine.CurTotalPower));
                                            Task.Factory.StartNew(() =>
                                            {
                                                this.bar_3.ProcessProgress((ipower > DataCenter.SM_CC_Engine.OtherStatus[15]) ? DataCenter.SM_CC_Engine.OtherStatus[15] : ipower, "W");
                                            });
                                        }
                                        else
                                        {
                                            text_Subtitle_5.Visibility = Visibility.Hidden;
                                            bar_3.Visibility = Visibility.Hidden;

                                            text_Subtitle_4.Text = Convert.ToString(TryFindResource("T_HM_Power"));
                                            int ipower = Convert.ToInt32(Math.Round(DataCenter.SM_CC_Engine.CurTotalPower));
                                            Task.Factory.StartNew(() =>
                                            {
                                                this.bar_2.ProcessProgress((ipower > DataCenter.SM_CC_Engine.OtherStatus[15]) ? DataCenter.SM_CC_Engine.OtherStatus[15] : ipower, "W");
                                            });
                                        }
                                    }
                                    else
                                    {
                                        text_Subtitle_5.Visibility = Visibility.Hidden;
                                        bar_3.Visibility = Visibility.Hidden;
                                    }
                                }

                                // CPU core temperature always goes on bar_1 in this mode and reads
                                // TemperatureValue[0].
                                DataCenter.bDisplayCPUCoreTemp = true;
                                Task.Factory.StartNew(() =>
                                {
                                    this.bar_1.ProcessProgress(DataCenter.SM_CC_Engine.TemperatureValue[0], (DataCenter.CurrentDegree_Temp == 1) ? "°F" : "°C");
                                });
                            }
                        }
                        //UI for VGA only
                        else
                        {
                            // Graphics only: bar_3, bar_4 and their subtitles are hidden. Pie_1
                            // shows core clock, Pie_2 memory clock, bar_1 usage and bar_2
                            // temperature, all for the first card with a known manufacturer.
                            text_Subtitle_5.Visibility = Visibility.Hidden;
                            bar_3.Visibility = Visibility.Hidden;
                            text_Subtitle_6.Visibility = Visibility.Hidden;
                            bar_4.Visibility = Visibility.Hidden;
                            bar_1.Margin = new Thickness(55, 129, 0, 0);
                            bar_2.Margin = new Thickness(59, 129, 0, 0);
                            DataCenter.Print("GPU_TotalCounts : " + DataCenter.GPU_TotalCounts.ToString());
                            if ((DataCenter.VGA_EngineV2 != null) && (DataCenter.VGA_EngineV2.Count > 0))
                            {
                                for (int i = 0; i < DataCenter.GPU_TotalCounts; i++)
                                {
                                    if (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer != Enum_Manufacturer.Unknow)
                                    {
                                        if (DataCenter.VGA_EngineV2[i].Clock_Cur > 0)
                                        {
                                            double gpucoreclock = (Convert.ToDouble(DataCenter.VGA_EngineV2[i].Clock_Cur, DataCenter.TheCulture) / Convert.ToDouble(DataCenter.VGA_EngineV2[i].Clock_Max, DataCenter.TheCulture)) * 360;
                                            Task.Factory.StartNew(() =>
                                            {
                                                this.Pie_1.ProcessProgress(Convert.ToInt32(gpucoreclock), Convert.ToInt32(DataCenter.VGA_EngineV2[i].Clock_Cur), "MHz", true);
                                            });
                                        }
                                        else
                                        {
                                            Task.Factory.StartNew(() =>
                                            {
                                                this.Pie_1.ProcessProgress(0, 0, "MHz", true);
                                            });
                                            DataCenter.Print(string.Format("VGA_EngineV2[{0}].Clock_Cur : 0", i));
                                        }

                                        // The memory clock arc uses the same share-of-maximum rule
                                        // as the core clock. For example, 7000 of 7500 MHz gives
                                        // 336 degrees.
                                        if (DataCenter.VGA_EngineV2[i].MemClock_Cur > 0)
                                        {
                                            double gpucoreclock = (Convert.ToDouble(DataCenter.VGA_EngineV2[i].MemClock_Cur) / Convert.ToDouble(DataCenter.VGA_EngineV2[i].MemClock_Max)) * 360;
                                            Task.Factory.StartNew(() =>
                                            {
                                                this.Pie_2.ProcessProgress(Convert.ToInt32(gpucoreclock), Convert.ToInt32(DataCenter.VGA_EngineV2[i].MemClock_Cur), "MHz", true);
                                            });
                                        }
                                        else
                                        {
                                            Task.Factory.StartNew(() =>
                                            {
                                                this.Pie_2.ProcessProgress(0, 0, "MHz", true);
                                            });
                                            DataCenter.Print(string.Format("VGA_EngineV2[{0}].MemClock_Cur : 0", i));
                                        }

                                        Task.Factory.StartNew(() =>
                                        {
                                            this.bar_1.ProcessProgress(DataCenter.VGA_EngineV2[i].Usage, "%");
                                        });
                                        Task.Factory.StartNew(() =>
                                        {
                                            this.bar_2.ProcessProgress(DataCenter.VGA_EngineV2[i].Temp_C, (DataCenter.CurrentDegree_Temp == 1) ? "°F" : "°C");
                                        });
                                        // Only one card feeds the gauges. Cards with an Unknow
                                        // manufacturer are skipped with a log line.
                                        break;
                                    }
                                    else
                                    {
                                        DataCenter.Print(string.Format("Graphics_CardSettings[{0}].Manufacturer : Unknown", i));
                                    }
                                }
                            }
                        }
                    }));
                }
                DataCenter.Print("Monitor ready");

                // ResizableBar is only offered when the value exists under Component\Engine. A
                // value of 1 means enabled and anything else disabled. GenerateUIData reads both
                // flags when it builds the ResizableBar row.
                if (C_Registry.IsKeyNameExist("Component\\Engine", "ResizableBar"))
                {
                    DataCenter.HaveResizableBar = true;
                    DataCenter.ResizableBarEnabled = (C_Registry.GetKeyIntValue("Component\\Engine", "ResizableBar") == 1);
                }

                try
                {
                    if ((DataCenter.SupportMB) || (DataCenter.SupportVGA))
                    {
                        // Bindings and rows are built here only when _CC_Data.bfirst is set.
                        // Before that, the disk state is polled up to 20 times, 500 ms apart, at
                        // most about 10 s, as long as the first byte of the reply is 1. A null
                        // reply or any other first byte ends the wait early.
                        if (DataCenter._CC_Data.bfirst)
                        {
                            for (int i = 0; i < 20; i++)
                            {
                                byte[] diskState = C_Client.SendData(DataCenter.ComponentID, 9999, DataCenter.CMD_CommonEngine_RefreshDisk_Check);
                                if ((diskState == null) || (diskState[0] != 1))
                                {
                                    break;
                                }
                                else
                                {
                                    Thread.Sleep(500);
                                }
                            }

                            // CreateMonitorBinding and CreateData run before GenerateUIData is
                            // queued, the same order UpdateMonitorUI uses.
                            DataCenter._CC_Data.CreateMonitorBinding();
                            DataCenter._CC_Data.CreateData();
                            DataCenter.Print("CreateData end");
                            // bSSDLoading is set before GenerateUIData has actually run, because
                            // BeginInvoke only queues it. The overlay can therefore be hidden
                            // while the rows are still being built.
                            bSSDLoading = true;

                            this.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                GenerateUIData();
                            }));

                            if (DataCenter.SupportMB)
                            {

                                // Baseline sensor masks are taken right after the build. Later
                                // ThreadUpdateUI passes then rebuild the page only when a fan or
                                // temperature slot switches between zero and non-zero.
                                OldFanMonitorArray = GetFanMonitorArray();
                                OldTempMonitorArray = GetTempMonitorArray();
                            }
                        }
                        // Waits until bSSDLoading is true, checking after each batch of 250
                        // one-millisecond sleeps. On the first-use path it is already true.
                        // Otherwise the wait lasts until ThreadUpdateUI's rebuild sets it.
                        while (!bSSDLoading)
                        {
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
                // The timer thread is started here only if UserControl_Loaded found none to
                // replace.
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
                // Setting bLoadedFail turns ThreadUpdateUI off for the rest of this instance's
                // life, so no gauge or row is refreshed after a crash here.
                DataCenter.Print("Process_Timer crash");
                bLoadedFail = true;
                DataCenter.Print(ex.Message);
            }
        }
        /// <summary>
        /// Lays out the page on the UI thread. It sets the title and logo placement per
        /// UI_Platform, the pie sizes, and the subtitle texts and unit tags for the current support
        /// mode, then builds the scrolling rows. Rows are rebuilt from scratch: List_UIElement and
        /// stack_columns are cleared and DataCenter.iMonitorCount restarts at 0. Every added row
        /// increments the count, and its parity alternates the row backgrounds. Called from
        /// Process_Timer on first use and from UpdateMonitorUI after a sensor-set change.
        /// </summary>
        public void GenerateUIData()
        {
            // Title
            text_Title.Text = DataCenter.DisplayName[0];

            // UI_Platform chooses logo size and title offset. Values 3 and 4, 9, 13 and 14, MCCC,
            // and all others each get their own placement, and only 3 and 4 show the background
            // image.
            if ((DataCenter.PlatformInfo.UI_Platform == 3) || (DataCenter.PlatformInfo.UI_Platform == 4))
            {
                this.MainBGImg.Visibility = Visibility.Visible;
                this.MainTitleImg.Visibility = Visibility.Visible;
                this.MainTitleImg.Width = 50;
                this.MainTitleImg.Height = 50;
                this.MainTitleImg.Margin = new Thickness(0, 8, 0, 0);
                this.text_Title.Margin = new Thickness(60, -7, 0, 0);
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 9)
            {
                this.MainBGImg.Visibility = Visibility.Hidden;
                this.MainTitleImg.Visibility = Visibility.Visible;
                this.MainTitleImg.Width = 145;
                this.MainTitleImg.Height = 145;
                this.MainTitleImg.Margin = new Thickness(0, -52, 0, 0);
                this.text_Title.Margin = new Thickness(155, -7, 0, 0);
            }
            else if ((DataCenter.PlatformInfo.UI_Platform == 13) || (DataCenter.PlatformInfo.UI_Platform == 14))
            {
                this.MainBGImg.Visibility = Visibility.Hidden;
                this.MainTitleImg.Visibility = Visibility.Visible;
                this.MainTitleImg.Width = 200;
                this.MainTitleImg.Height = 200;
                this.MainTitleImg.Margin = new Thickness(-50, -105, 0, 0);
                this.text_Title.Margin = new Thickness(160, -7, 0, 0);
            }
            else if (DataCenter.PlatformInfo.UI_Platform == (int)Enum_Platform.MCCC)
            {
                this.MainBGImg.Visibility = Visibility.Hidden;
                this.MainTitleImg.Visibility = Visibility.Visible;
                this.MainTitleImg.Width = 200;
                this.MainTitleImg.Height = 180;
                this.MainTitleImg.Margin = new Thickness(0, -67, 0, 0);
                this.text_Title.Margin = new Thickness(210, -7, 0, 0);
            }
            else
            {
                this.MainBGImg.Visibility = Visibility.Hidden;
                this.MainTitleImg.Visibility = Visibility.Hidden;
                this.text_Title.Margin = new Thickness(0, -7, 0, 0);
            }

            // On each platform both pies share one size and position, except on T300_New, where
            // Pie_2 sits 24 units further right than Pie_1.
            if (DataCenter.PlatformInfo.UI_Platform == (int)Enum_Platform.MCCC)
            {
                this.Pie_1.Width = 475;
                this.Pie_1.Height = 475;
                this.Pie_1.Margin = new Thickness(42, 135, 0, 0);
                this.Pie_2.Width = 475;
                this.Pie_2.Height = 475;
                this.Pie_2.Margin = new Thickness(42, 135, 0, 0);
            }
            else if (DataCenter.PlatformInfo.UI_Platform == (int)Enum_Platform.T300_New)
            {
                this.Pie_1.Width = 500;
                this.Pie_1.Height = 500;
                this.Pie_1.Margin = new Thickness(17, 117, 0, 0);
                this.Pie_2.Width = 500;
                this.Pie_2.Height = 500;
                this.Pie_2.Margin = new Thickness(41, 117, 0, 0);
            }
            else
            {
                this.Pie_1.Width = 425;
                this.Pie_1.Height = 425;
                this.Pie_1.Margin = new Thickness(60, 160, 0, 0);
                this.Pie_2.Width = 425;
                this.Pie_2.Height = 425;
                this.Pie_2.Margin = new Thickness(60, 160, 0, 0);
            }

            // The unit tags here match the layout chosen in Process_Timer or UpdateMonitorUI.
            // bCPU_SocketTemp must already be set by that code, or the socket-temperature labels
            // are not used.
            if (DataCenter.SupportMB && DataCenter.SupportVGA)
            {
                text_Subtitle_1.Text = TryFindResource("T_CPU_Frequency") as string;
                Pie_1._progress.Tag = "MHz";
                text_Subtitle_2.Text = TryFindResource("T_BM_GPUCoreClock") as string;
                Pie_2._progress.Tag = "MHz";
                text_Subtitle_3.Text = TryFindResource("T_BM_CPU_Temperature") as string;
                bar_1.Tag = "°C";

                if (bCPU_SocketTemp)
                {
                    text_Subtitle_4.Text = TryFindResource("HM_m_CPU2_T") as string;
                    bar_2.Tag = "°C";
                    text_Subtitle_5.Text = TryFindResource("T_BM_GPUUsage") as string;
                    bar_3.Tag = "%";
                }
                else
                {
                    text_Subtitle_4.Text = TryFindResource("T_BM_GPUUsage") as string;
                    bar_2.Tag = "%";
                }
            }
            else if (DataCenter.SupportMB && !DataCenter.SupportVGA)
            {
                text_Subtitle_1.Text = TryFindResource("T_CPU_Usage") as string;
                Pie_1._progress.Tag = "%";
                text_Subtitle_2.Text = TryFindResource("T_CPU_Frequency") as string;
                Pie_2._progress.Tag = "MHz";
                text_Subtitle_3.Text = TryFindResource("T_BM_CPU_Temperature") as string;
                bar_1.Tag = "°C";

                if (bCPU_SocketTemp)
                {
                    text_Subtitle_4.Text = TryFindResource("HM_m_CPU2_T") as string;
                    bar_2.Tag = "°C";
                    text_Subtitle_5.Text = TryFindResource("T_CPU_Fan") + " 1";
                    bar_3.Tag = "%";
                }
                else
                {
                    // Motherboard only, no socket temperature: subtitle 4 names fan 1 when
                    // OtherStatus[30] is 0 and fan 1 spins or bDisplay is set, and names power
                    // otherwise if power is available. With OtherStatus[30] nonzero, only power is
                    // considered. When neither applies, subtitle 4 keeps its earlier text.
                    if (DataCenter.SM_CC_Engine.OtherStatus[30] == 0)
                    {
                        if ((DataCenter.SM_CC_Engine.CurFanSpeed[0] > 0.0f) || (DataCenter.bDisplay))
                        {
                            text_Subtitle_4.Text = TryFindResource("T_CPU_Fan") + " 1";
                            bar_2.Tag = "%";
                        }
                        else if ((DataCenter.SM_CC_Engine.OtherStatus[15] > 0) && (DataCenter.SM_CC_Engine.CurTotalPower > 0))
                        {
                            text_Subtitle_4.Text = Convert.ToString(TryFindResource("T_HM_Power"));
                            bar_2.Tag = "W";
                        }
                    }
                    else if ((DataCenter.SM_CC_Engine.OtherStatus[15] > 0) && (DataCenter.SM_CC_Engine.CurTotalPower > 0))
                    {
                        text_Subtitle_4.Text = Convert.ToString(TryFindResource("T_HM_Power"));
                        bar_2.Tag = "W";
                    }
                }
            }
            else
            {
                text_Subtitle_1.Text = TryFindResource("T_BM_GPUCoreClock") as string;
                Pie_1._progress.Tag = "MHz";
                text_Subtitle_2.Text = TryFindResource("T_HM_GPUMemClock") as string;
                Pie_2._progress.Tag = "MHz";
                text_Subtitle_3.Text = TryFindResource("T_BM_GPUUsage") as string;
                text_Subtitle_4.Text = TryFindResource("T_BM_GPUTemperature") as string;
                bar_1.Tag = "%";
                bar_2.Tag = "°C";
            }

            // Resetting the row list and counter here keeps the background alternation starting at
            // the same parity on every rebuild.
            List_UIElement.Clear();
            DataCenter.iMonitorCount = 0;

            UC_ID_Monitor_Card_Item card_item = null;
            UC_ID_Monitor_Disk_Item ucDisk = null;
            // Guards the Setting_Icon case so the voltage cards are created only once, however
            // many Setting_Icon entries the binding list holds.
            bool bFansCreated = false;

            this.stack_columns.Children.Clear();

            // 排序 FreeUp + ResizableBAr + System Sensor + Hard disk + Monitor

            if (DataCenter.PlatformInfo.UI_Platform == (int)Enum_Platform.T300_New)
            {
                // T300_New shifts the whole scroll view left and pushes uc_freeup back right by
                // twice that amount.
                this.SV_Main.Margin = new Thickness(-37, 0, 0, 0);
                this.uc_freeup.Margin = new Thickness(74, -5, 0, 0);
            }
            else
            {
                this.uc_freeup.Margin = new Thickness(0, -5, 0, 0);
            }
            // uc_freeup is always the first row, followed by uc_aisensor when GPU_AISupport is
            // set; every other row follows the order of DataCenter.List_Monitor_BindingData. These
            // two rows do not advance iMonitorCount.
            this.List_UIElement.Add(this.uc_freeup);
            
            if (DataCenter.GPU_AISupport)
            {
                this.uc_aisensor.Visibility = Visibility.Visible;
                this.uc_aisensor.UpdateUI();
                this.List_UIElement.Add(this.uc_aisensor);
            }

            foreach (BindingStruct_Commands iBD in DataCenter.List_Monitor_BindingData)
            {
                switch (iBD.UIType)
                {
                    case EnumUIType.OnlyString:
                        {
                            // Rows are recognised by their title containing a localized resource
                            // string, so the matching depends on the loaded language resources. A
                            // title containing the ResizableBar text adds no row at all unless
                            // HaveResizableBar is set.
                            if ((iBD.Title != null) && (iBD.Title.Contains(Convert.ToString(Application.Current.TryFindResource("T_HM_ResizableBar")))))
                            {
                                if (DataCenter.HaveResizableBar)
                                {
                                    UC_ID_ResizableBar ucResizableBar = new UC_ID_ResizableBar();                                    
                                    // The row's value text is set to the localized Enabled or
                                    // Disabled string from the registry flag read in
                                    // Process_Timer.
                                    iBD.CurValue = DataCenter.ResizableBarEnabled ? Application.Current.TryFindResource("T_HM_Enabled") as string : Application.Current.TryFindResource("T_HM_Disabled") as string;
                                    if (DataCenter.PlatformInfo.UI_Platform == (int)Enum_Platform.MCCC)
                                    {
                                        iBD.bg_Background = new SolidColorBrush(Color.FromRgb(199, 178, 153));
                                        // Alternating stripes: an even iMonitorCount gets opacity
                                        // 0.6 (0.1 on the default platform), an odd one gets 0.
                                        // For example, the first counted row, count 0, is shaded
                                        // and the next one is clear.
                                        iBD.bg_Opacity = DataCenter.iMonitorCount % 2 > 0 ? 0 : 0.6;
                                    }
                                    else if (DataCenter.PlatformInfo.UI_Platform == (int)Enum_Platform.T300)
                                    {
                                        iBD.bg_Background = new SolidColorBrush(Color.FromRgb(24, 21, 18));
                                        iBD.bg_Opacity = DataCenter.iMonitorCount % 2 > 0 ? 0 : 0.6;
                                    }
                                    else if (DataCenter.PlatformInfo.UI_Platform == (int)Enum_Platform.T300_New)
                                    {
                                        // On T300_New the stripes are images: PNG_HM_bar_bg for
                                        // even counts and PNG_HM_bar_bg2 for odd counts, at full
                                        // opacity. For this row the brush is set on the control
                                        // itself and not stored in iBD.
                                        ImageBrush iBrush = new ImageBrush();
                                        if (DataCenter.iMonitorCount % 2 > 0)
                                        {
                                            iBrush.ImageSource = (ImageSource)Application.Current.TryFindResource("PNG_HM_bar_bg2");
                                        }
                                        else
                                        {
                                            iBrush.ImageSource = (ImageSource)Application.Current.TryFindResource("PNG_HM_bar_bg");
                                        }
                                        ucResizableBar.Background = iBrush;
                                        ucResizableBar.Width = 1277;
                                        ucResizableBar.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                        iBD.bg_Opacity = 1;
                                    }
                                    else
                                    {
                                        iBD.bg_Background = new SolidColorBrush(Color.FromRgb(72, 90, 135));
                                        iBD.bg_Opacity = DataCenter.iMonitorCount % 2 > 0 ? 0 : 0.1;
                                    }
                                    ucResizableBar.DataContext = iBD;
                                    ucResizableBar.Tag = iBD.Index;
                                    DataCenter.iMonitorCount++;
                                    this.List_UIElement.Add(ucResizableBar);
                                }
                            }
                            else
                            {
                                if (iBD.Title != null)
                                {
                                    if ((iBD.Title.Contains(Convert.ToString(Application.Current.TryFindResource("T_HM_HDD")))) || (iBD.Title.Contains(Convert.ToString(Application.Current.TryFindResource("T_HM_SSD")))))
                                    {
                                        ucDisk = new UC_ID_Monitor_Disk_Item();
                                        if (DataCenter.PlatformInfo.UI_Platform == (int)Enum_Platform.MCCC)
                                        {
                                            iBD.bg_Background = new SolidColorBrush(Color.FromRgb(199, 178, 153));
                                            iBD.bg_Opacity = DataCenter.iMonitorCount % 2 > 0 ? 0 : 0.6;
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == (int)Enum_Platform.T300)
                                        {
                                            iBD.bg_Background = new SolidColorBrush(Color.FromRgb(24, 21, 18));
                                            iBD.bg_Opacity = DataCenter.iMonitorCount % 2 > 0 ? 0 : 0.6;
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == (int)Enum_Platform.T300_New)
                                        {
                                            ImageBrush iBrush = new ImageBrush();
                                            if (DataCenter.iMonitorCount % 2 > 0)
                                            {
                                                iBrush.ImageSource = (ImageSource)Application.Current.TryFindResource("PNG_HM_bar_bg2");
                                            }
                                            else
                                            {
                                                iBrush.ImageSource = (ImageSource)Application.Current.TryFindResource("PNG_HM_bar_bg");
                                            }
                                            iBD.bg_Background = iBrush;
                                            iBD.bg_Opacity = 1;
                                        }
                                        else
                                        {
                                            iBD.bg_Background = new SolidColorBrush(Color.FromRgb(72, 90, 135));
                                            iBD.bg_Opacity = DataCenter.iMonitorCount % 2 > 0 ? 0 : 0.1;
                                        }

                                        ucDisk.DataContext = iBD;
                                        ucDisk.Tag = iBD.Index;
                                        ucDisk.text_Title.Text = iBD.Title;
                                        ucDisk.text_Desc.Text = iBD.Desc;
                                        ucDisk.br_Background.Background = iBD.bg_Background;
                                        ucDisk.br_Background.Opacity = iBD.bg_Opacity;
                                        ucDisk._progress.Value = Convert.ToDouble(iBD.CurValue);
                                        ucDisk._progress.Tag = "%";
                                        ucDisk.text_Value.Text = iBD.CurValue;
                                        ucDisk.text_Unit.Text = "%";

                                        // sp_Disk is located by name inside the disk control,
                                        // where it holds the per-drive markers added below.
                                        StackPanel sp_Disk = ucDisk.FindName("sp_Disk") as StackPanel;
                                        int iCounts = 0;
                                        if (iBD.Title.Contains(Convert.ToString(Application.Current.TryFindResource("T_HM_HDD"))))
                                        {
                                            iCounts = DataCenter.HDD_TotalCounts;
                                        }
                                        else if (iBD.Title.Contains(Convert.ToString(Application.Current.TryFindResource("T_HM_SSD"))))
                                        {
                                            iCounts = DataCenter.SSD_TotalCounts;
                                        }
                                        // The marker colour defaults to a blue and is overridden
                                        // for T300, AMD, MCCC and T300_New.
                                        Color iDiskColor = (Color)ColorConverter.ConvertFromString("#FF3441E2");
                                        switch (DataCenter.PlatformInfo.UI_Platform)
                                        {
                                            default:
                                                {
                                                    break;
                                                }
                                            case (int)Enum_Platform.T300:
                                                {
                                                    iDiskColor = (Color)ColorConverter.ConvertFromString("#FFA79D7D");
                                                    break;
                                                }
                                            case (int)Enum_Platform.AMD:
                                                {
                                                    iDiskColor = (Color)ColorConverter.ConvertFromString("#FF000000");
                                                    break;
                                                }
                                            case (int)Enum_Platform.MCCC:
                                                {
                                                    iDiskColor = (Color)ColorConverter.ConvertFromString("#FF381F15");
                                                    break;
                                                }
                                            case (int)Enum_Platform.T300_New:
                                                {
                                                    iDiskColor = (Color)ColorConverter.ConvertFromString("#C35A27");
                                                    break;
                                                }
                                        }
                                        // Adds one small pill per drive from HDD_TotalCounts or
                                        // SSD_TotalCounts. For example, 3 SSDs give three 30×16
                                        // pills with 20 units between them. On T300_New the pills
                                        // are rounder, with a corner radius of 8 instead of 3.
                                        for (int i = 0; i < iCounts; i++)
                                        {
                                            Border ibr = new Border
                                            {
                                                VerticalAlignment = VerticalAlignment.Center,
                                                HorizontalAlignment = HorizontalAlignment.Left,
                                                Margin = new Thickness(0, 0, 20, 0),
                                                Width = 30,
                                                Height = 16,
                                                Background = new SolidColorBrush(iDiskColor),
                                                Opacity = 1,
                                                CornerRadius = DataCenter.PlatformInfo.UI_Platform == (int)Enum_Platform.T300_New ? new CornerRadius(8) : new CornerRadius(3),
                                            };
                                            sp_Disk.Children.Add(ibr);
                                        }
                                        DataCenter.iMonitorCount++;
                                        this.List_UIElement.Add(ucDisk);
                                        // This break leaves the switch, so disk rows never reach
                                        // the generic card below.
                                        break;
                                    }
                                }
                                // A temperature row for CPU1 or CPU2 is dropped when that reading
                                // already has a bar, as flagged by bDisplayCPUCoreTemp or
                                // bDisplayCPUSocketTemp. The break exits the switch without adding
                                // a card.
                                if (iBD.CType == EnumCType.Temerature)
                                {
                                    string iTempName = Convert.ToString(iBD.TargetData);
                                    if (iTempName.Contains("CPU1"))
                                    {
                                        if (DataCenter.bDisplayCPUCoreTemp)
                                        {
                                            break;
                                        }
                                    }
                                    else if (iTempName.Contains("CPU2"))
                                    {
                                        if (DataCenter.bDisplayCPUSocketTemp)
                                        {
                                            break;
                                        }
                                    }
                                }
                                card_item = new UC_ID_Monitor_Card_Item();
                                if (iBD.TargetFeatures == EnumFeatures.IGP_Ratio)
                                {
                                    // An IGP_Ratio row displays a different binding entry, the one
                                    // at its TargetArrayIndex in List_Monitor_BindingData. The
                                    // card still keeps this row's Index as its Tag.
                                    card_item.DataContext = DataCenter.List_Monitor_BindingData[iBD.TargetArrayIndex];
                                }
                                else
                                {
                                    card_item.DataContext = iBD;
                                }
                                card_item.Tag = iBD.Index;
                                if (DataCenter.PlatformInfo.UI_Platform == (int)Enum_Platform.T300_New)
                                {
                                    ImageBrush iBrush = new ImageBrush();
                                    if (DataCenter.iMonitorCount % 2 > 0)
                                    {
                                        iBrush.ImageSource = (ImageSource)Application.Current.TryFindResource("PNG_HM_bar_bg2");
                                    }
                                    else
                                    {
                                        iBrush.ImageSource = (ImageSource)Application.Current.TryFindResource("PNG_HM_bar_bg");
                                    }
                                    card_item.br_Background.Background = iBrush;
                                    card_item.br_Background.Opacity = 1;
                                }
                                else
                                {
                                    card_item.br_Background.Opacity = DataCenter.iMonitorCount % 2 > 0 ? 0 : 0.1;
                                }
                                // Counted rows advance iMonitorCount, so the next row takes the
                                // opposite stripe.
                                DataCenter.iMonitorCount++;
                                this.List_UIElement.Add(card_item);
                                break;
                            }

                            break;
                        }
                    case EnumUIType.Setting_String:
                        {
                            // Setting_String rows always get a plain card bound to their own
                            // entry, with the same stripe rule as the generic rows.
                            card_item = new UC_ID_Monitor_Card_Item();
                            card_item.DataContext = iBD;
                            card_item.Tag = iBD.Index;
                            if (DataCenter.PlatformInfo.UI_Platform == (int)Enum_Platform.T300_New)
                            {
                                ImageBrush iBrush = new ImageBrush();
                                if (DataCenter.iMonitorCount % 2 > 0)
                                {
                                    iBrush.ImageSource = (ImageSource)Application.Current.TryFindResource("PNG_HM_bar_bg2");
                                }
                                else
                                {
                                    iBrush.ImageSource = (ImageSource)Application.Current.TryFindResource("PNG_HM_bar_bg");
                                }
                                card_item.br_Background.Background = iBrush;
                                card_item.br_Background.Opacity = 1;
                            }
                            else
                            {
                                card_item.br_Background.Opacity = DataCenter.iMonitorCount % 2 > 0 ? 0 : 0.1;
                            }
                            DataCenter.iMonitorCount++;
                            this.List_UIElement.Add(card_item);
                            break;
                        }
                    case EnumUIType.Setting_Icon:
                        {
                            // Builds one card for each entry of AList_CC_BD_Voltage[0] whose live
                            // VoltageItem reading is above zero. Voltages is a working copy from
                            // which each matched entry is removed, while count walks the original
                            // list. Each card gets a new BindingStruct_Voltage with the name,
                            // value and unit, its position in the original list as
                            // TargetArrayIndex, and iBD as its DataContext.
                            if (!bFansCreated)
                            {
                                if (DataCenter.SM_CC_Engine != null)
                                {
                                    List<BindingStruct_Voltage> Voltages = new List<BindingStruct_Voltage>();
                                    Voltages = DataCenter.AList_CC_BD_Voltage[0].Select(x => x as BindingStruct_Voltage).ToList();
                                    int count = 0;
                                    while ((Voltages.Count > 0) && (count < DataCenter.AList_CC_BD_Voltage[0].Count))
                                    {
                                        // A card is created on every pass but added only when the
                                        // reading is positive, so entries with no reading add
                                        // nothing and do not advance the stripe.
                                        card_item = new UC_ID_Monitor_Card_Item();
                                        if (DataCenter.SM_CC_Engine.VoltageItem[DataCenter.AList_CC_BD_Voltage[0][count].TargetArrayIndex].CurVol > 0)
                                        {
                                            // The working copy is searched by TargetArrayIndex.
                                            // Two list entries with the same slot would both match
                                            // the first remaining copy.
                                            int targetvoltageindex = Voltages.FindIndex(a => a.TargetArrayIndex == DataCenter.AList_CC_BD_Voltage[0][count].TargetArrayIndex);

                                            BindingStruct_Voltage ibd = new BindingStruct_Voltage();
                                            ibd.CurVoltage = Voltages[targetvoltageindex].CurVoltage;
                                            ibd.CurVoltageName = Voltages[targetvoltageindex].CurVoltageName;
                                            // The entry mapped to VoltageItem slot 30 is renamed
                                            // to the m_DRAM_V resource text when slot 29 reads
                                            // zero or below.
                                            if ((DataCenter.AList_CC_BD_Voltage[0][count].TargetArrayIndex == 30) && (DataCenter.SM_CC_Engine.VoltageItem[29].CurVol <= 0))
                                            {
                                                ibd.CurVoltageName = TryFindResource("m_DRAM_V") as string;
                                            }
                                            ibd.MonitorUint = Voltages[targetvoltageindex].MonitorUint;
                                            
                                            card_item.list_voltage = ibd;
                                            card_item.TargetArrayIndex = count;
                                            Voltages.Remove(Voltages[targetvoltageindex]);
                                            if (DataCenter.PlatformInfo.UI_Platform == (int)Enum_Platform.T300_New)
                                            {
                                                ImageBrush iBrush = new ImageBrush();
                                                if (DataCenter.iMonitorCount % 2 > 0)
                                                {
                                                    iBrush.ImageSource = (ImageSource)Application.Current.TryFindResource("PNG_HM_bar_bg2");
                                                }
                                                else
                                                {
                                                    iBrush.ImageSource = (ImageSource)Application.Current.TryFindResource("PNG_HM_bar_bg");
                                                }
                                                card_item.br_Background.Background = iBrush;
                                                card_item.br_Background.Opacity = 1;
                                            }
                                            else
                                            {
                                                card_item.br_Background.Opacity = DataCenter.iMonitorCount % 2 > 0 ? 0 : 0.1;
                                            }
                                            DataCenter.iMonitorCount++;
                                            card_item.DataContext = iBD;
                                            this.List_UIElement.Add(card_item);
                                        }
                                        count++;
                                    }
                                    bFansCreated = true;
                                }
                            }
                            break;
                        }
                }
            }
        
            // Rows go into the panel only after the list is complete, in list order.
            foreach (UIElement iUI in List_UIElement)
            {
                this.stack_columns.Children.Add(iUI);
            }
        }

       
        /// <summary>
        /// Refreshes the gauges and rows from the latest DataCenter readings and does nothing once
        /// Process_Timer has failed. Gauge work is queued on the dispatcher per support mode.
        /// Binding updates, card refreshes, the sensor-set check and overlay hiding run on the
        /// calling thread, and only when DataCenter.bRefresh is set. The flag is flipped at the
        /// end, so that work happens on every other call. The queued callbacks read bRefresh when
        /// they run, which can be after the flip.
        /// </summary>
        internal void ThreadUpdateUI()
        {
            if (!bLoadedFail)
            {
                // The mode comes from the current SupportMB and SupportVGA. Graphics-only refresh
                // also needs at least one card setting. With neither flag and no cards, no gauge
                // is touched.
                if (DataCenter.SupportMB && DataCenter.SupportVGA)
                {
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        try
                        {
                            // An empty or missing Tag on the pie control falls back to this mode's
                            // unit; a Tag that is already set is kept.
                            if (string.IsNullOrWhiteSpace(this.Pie_1.Tag?.ToString() ?? ""))
                            {
                                Pie_1.Tag = "MHz";
                            }
                            if (string.IsNullOrWhiteSpace(this.Pie_2.Tag?.ToString() ?? ""))
                            {
                                Pie_2.Tag = "MHz";
                            }
                            // In combined mode the CPU frequency pie updates on every callback
                            // while ratio entry 0 is positive, using the same formula as the
                            // initial layout. A computed 0 is raised to 0.5, so the progress value
                            // is never exactly 0 on this path.
                            if ((DataCenter.SM_CC_Engine != null) && (DataCenter.SM_CC_Engine.CurCPURatio[0] > 0.0f))
                            {
                                double div = (DataCenter.SM_CC_Engine.HWCPUClock > 0 && DataCenter.SM_CC_Engine.MaxTruboRatio > 0) ? Convert.ToDouble((DataCenter.SM_CC_Engine.CurFreqency / DataCenter.SM_CC_Engine.HWCPUClock / DataCenter.SM_CC_Engine.MaxTruboRatio), DataCenter.TheCulture) : 0;
                                double value = (div * 360);
                                if (value == 0)
                                {
                                    value = 0.5;
                                }
                                Pie_1._progress.Value = value;
                                Pie_1._text_value.Text = DataCenter.SM_CC_Engine.CurFreqency.ToString("0", DataCenter.TheCulture);
                            }
                            if (DataCenter.bRefresh)
                            {
                                // The GPU core clock pie updates only on refresh passes, using the
                                // first card with a known manufacturer. If that card's Clock_Cur
                                // is 0, the pie keeps its last value.
                                if ((DataCenter.PlatformInfo.Graphics_CardSettings.Count > 0) && (DataCenter.VGA_EngineV2 != null) && (DataCenter.VGA_EngineV2.Count > 0))
                                {
                                    for (int i = 0; i < DataCenter.GPU_TotalCounts; i++)
                                    {
                                        if (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer != Enum_Manufacturer.Unknow)
                                        {
                                            if (DataCenter.VGA_EngineV2[i].Clock_Cur > 0)
                                            {
                                                double div = Convert.ToDouble(DataCenter.VGA_EngineV2[i].Clock_Cur, DataCenter.TheCulture) / Convert.ToDouble(DataCenter.VGA_EngineV2[i].Clock_Max, DataCenter.TheCulture);
                                                double value = div * 360;
                                                if ((value == 0) && (DataCenter.VGA_EngineV2[i].Clock_Cur > 0))
                                                {
                                                    value = 0.5;
                                                }
                                                Pie_2._progress.Value = value;
                                                Pie_2._text_value.Text = DataCenter.VGA_EngineV2[i].Clock_Cur.ToString("0", DataCenter.TheCulture);
                                            }
                                            break;
                                        }
                                    }
                                }
                                if (DataCenter.SM_CC_Engine != null)
                                {
                                    // bar_1 gets the Celsius value, plus a Fahrenheit value when
                                    // the unit is 1; otherwise it gets -1. For example, 50 °C
                                    // gives (50 × 9) / 5 + 32 = 122.
                                    bar_1.ThreadUpdateUI(DataCenter.SM_CC_Engine.TemperatureValue[0], (DataCenter.CurrentDegree_Temp == 1) ? ((DataCenter.SM_CC_Engine.TemperatureValue[0] * 9) / 5) + 32 : -1, (DataCenter.CurrentDegree_Temp == 1) ? "°F" : "°C", "");
                                }

                                if (bCPU_SocketTemp)
                                {
                                    if (DataCenter.SM_CC_Engine != null)
                                    {
                                        for (int i = 0; i < DataCenter.SM_CC_Engine.TemperatureCounts; i++)
                                        {
                                            try
                                            {
                                                // Unlike the layout code, this lookup does not need
                                                // the reading to be above zero: the first CurTempID
                                                // 2 sensor is used.
                                                if ((DataCenter.SM_CC_Engine.CurTempID[i] == 2))
                                                {
                                                    bar_2.ThreadUpdateUI(DataCenter.SM_CC_Engine.TemperatureValue[i], (DataCenter.CurrentDegree_Temp == 1) ? ((DataCenter.SM_CC_Engine.TemperatureValue[i] * 9) / 5) + 32 : -1, (DataCenter.CurrentDegree_Temp == 1) ? "°F" : "°C", "");
                                                    break;
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                    }
                                    // With socket temperature on bar_2, GPU usage refreshes bar_3.
                                    // Otherwise it refreshes bar_2, matching the layout chosen
                                    // earlier.
                                    if ((DataCenter.VGA_EngineV2 != null) && (DataCenter.VGA_EngineV2.Count > 0))
                                    {
                                        for (int i = 0; i < DataCenter.GPU_TotalCounts; i++)
                                        {
                                            if (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer != Enum_Manufacturer.Unknow)
                                            {
                                                bar_3.ThreadUpdateUI(DataCenter.VGA_EngineV2[i].Usage, -1, "%", "usage");
                                                break;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if ((DataCenter.VGA_EngineV2 != null) && (DataCenter.VGA_EngineV2.Count > 0))
                                    {
                                        for (int i = 0; i < DataCenter.GPU_TotalCounts; i++)
                                        {
                                            if (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer != Enum_Manufacturer.Unknow)
                                            {
                                                bar_2.ThreadUpdateUI(DataCenter.VGA_EngineV2[i].Usage, -1, "%", "usage");
                                                break;
                                            }
                                        }
                                    }
                                }
                                // The AI sensor row refreshes only when GPU_AISupport put it on
                                // the page.
                                if (DataCenter.GPU_AISupport)
                                {
                                    this.uc_aisensor.ThreadUI_Update();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            DataCenter.Print("Monitor Thread Update Error 1 : " + ex.Message);
                        }
                    }));
                }
                else if (DataCenter.SupportMB && !DataCenter.SupportVGA)
                {
                    // In motherboard-only mode nothing is queued until engine data exists.
                    if (DataCenter.SM_CC_Engine != null)
                    {
                        
                        this.Dispatcher.BeginInvoke((Action)(() =>
                        {

                            try
                            {

                                if (string.IsNullOrWhiteSpace(this.Pie_1.Tag?.ToString() ?? ""))
                                {
                                    Pie_1.Tag = "%";
                                }
                                if (string.IsNullOrWhiteSpace(this.Pie_2.Tag?.ToString() ?? ""))
                                {
                                    Pie_2.Tag = "MHz";
                                }

                                if (DataCenter.bRefresh)
                                {
                                    // CPU usage arc: 40 % gives 144 degrees. On MCCC the number is
                                    // drawn as digit images by MH_Usage instead of as text.
                                    double value = DataCenter.SM_CC_Engine.CPUusage[0] * 360 / 100;
                                    if ((value == 0) && (DataCenter.SM_CC_Engine.CPUusage[0] > 0))
                                    {
                                        value = 0.5;
                                    }
                                    this.Pie_1._progress.Value = value;
                                    if (DataCenter.PlatformInfo.UI_Platform == (int)Enum_Platform.MCCC)
                                    {
                                        MH_Usage(Convert.ToInt16(DataCenter.SM_CC_Engine.CPUusage[0]));
                                    }
                                    else
                                    {
                                        this.Pie_1._text_value.Text = DataCenter.SM_CC_Engine.CPUusage[0].ToString("0", DataCenter.TheCulture);
                                    }
                                }

                                // This runs on every call, not just refresh passes. A zero
                                // HWCPUClock or MaxTruboRatio gives 0 here.
                                double div = (DataCenter.SM_CC_Engine.HWCPUClock > 0 && DataCenter.SM_CC_Engine.MaxTruboRatio > 0) ? (DataCenter.SM_CC_Engine.CurFreqency / DataCenter.SM_CC_Engine.HWCPUClock / DataCenter.SM_CC_Engine.MaxTruboRatio) : 0;
                                double value1 = (div * 360);
                                if (value1 == 0)
                                {
                                    value1 = 0.5;
                                }
                                Pie_2._progress.Value = value1;
                                Pie_2._text_value.Text = DataCenter.SM_CC_Engine.CurFreqency.ToString("0", DataCenter.TheCulture);

                                if (DataCenter.bRefresh)
                                {
                                    bar_1.ThreadUpdateUI(DataCenter.CPU_TempC, (DataCenter.CurrentDegree_Temp == 1) ? ((DataCenter.SM_CC_Engine.TemperatureValue[0] * 9) / 5) + 32 : -1,
                                         (DataCenter.CurrentDegree_Temp == 1) ? "°F" : "°C", "");
                                    // Mirrors the motherboard-only layout on each refresh. The
                                    // same fan, socket-temperature and power conditions decide
                                    // what is visible and what each bar shows. A fan that stops,
                                    // or power that appears, therefore moves readings between
                                    // bar_2, bar_3 and bar_4 without a full rebuild.
                                    if (DataCenter.SM_CC_Engine.OtherStatus[30] == 0)
                                    {
                                        if ((DataCenter.SM_CC_Engine.CurFanSpeed[0] > 0.0f) || (DataCenter.bDisplay))
                                        {
                                            if (bCPU_SocketTemp)
                                            {
                                                text_Subtitle_5.Visibility = Visibility.Visible;
                                                bar_3.Visibility = Visibility.Visible;

                                                for (int i = 0; i < DataCenter.SM_CC_Engine.TemperatureCounts; i++)
                                                {
                                                    try
                                                    {
                                                        if ((DataCenter.SM_CC_Engine.CurTempID[i] == 2))
                                                        {
                                                            bar_2.ThreadUpdateUI(DataCenter.SM_CC_Engine.TemperatureValue[i], (DataCenter.CurrentDegree_Temp == 1) ? ((DataCenter.SM_CC_Engine.TemperatureValue[i] * 9) / 5) + 32 : -1, (DataCenter.CurrentDegree_Temp == 1) ? "°F" : "°C", "");
                                                            break;
                                                        }
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        DataCenter.Print("Monitor Thread Update Error 2-1 : " + ex.Message);
                                                    }
                                                }
                                                bar_3.ThreadUpdateUI(DataCenter.SM_CC_Engine.CurFanDuty[0], -1, "", "");
                                                if ((DataCenter.SM_CC_Engine.OtherStatus[15] > 0) && (DataCenter.SM_CC_Engine.CurTotalPower > 0))
                                                {
                                                    text_Subtitle_6.Visibility = Visibility.Visible;
                                                    bar_4.Visibility = Visibility.Visible;
                                                    text_Subtitle_6.Text = Convert.ToString(TryFindResource("T_HM_Power"));
                                                    int ipower = Convert.ToInt32(Math.Round(DataCenter.SM_CC_Engine.CurTotalPower));
                                                    // Power is capped at OtherStatus[15] as in the
                                                    // layout code. For example, 120 W against a ceiling
                                                    // of 95 shows 95.
                                                    bar_4.ThreadUpdateUI((ipower > DataCenter.SM_CC_Engine.OtherStatus[15]) ? DataCenter.SM_CC_Engine.OtherStatus[15] : ipower, -1, "W", "");
                                                }
                                                else
                                                {
                                                    text_Subtitle_6.Visibility = Visibility.Hidden;
                                                    bar_4.Visibility = Visibility.Hidden;
                                                }
                                            }
                                            else
                                            {
                                                text_Subtitle_4.Visibility = Visibility.Visible;
                                                bar_2.Visibility = Visibility.Visible;
                                                bar_2.ThreadUpdateUI(DataCenter.SM_CC_Engine.CurFanDuty[0], -1, "%", "");
                                                if ((DataCenter.SM_CC_Engine.OtherStatus[15] > 0) && (DataCenter.SM_CC_Engine.CurTotalPower > 0))
                                                {
                                                    text_Subtitle_5.Visibility = Visibility.Visible;
                                                    bar_3.Visibility = Visibility.Visible;
                                                    text_Subtitle_5.Text = Convert.ToString(TryFindResource("T_HM_Power"));
                                                    int ipower = Convert.ToInt32(Math.Round(DataCenter.SM_CC_Engine.CurTotalPower));
                                                    bar_3.ThreadUpdateUI((ipower > DataCenter.SM_CC_Engine.OtherStatus[15]) ? DataCenter.SM_CC_Engine.OtherStatus[15] : ipower, -1, "W", "");
                                                }
                                                else
                                                {
                                                    text_Subtitle_5.Visibility = Visibility.Hidden;
                                                    bar_3.Visibility = Visibility.Hidden;
                                                }
                                            }
                                        }
                                        else if (bCPU_SocketTemp)
                                        {
                                            text_Subtitle_6.Visibility = Visibility.Hidden;
                                            bar_4.Visibility = Visibility.Hidden;
                                            for (int i = 0; i < DataCenter.SM_CC_Engine.TemperatureCounts; i++)
                                            {
                                                try
                                                {
                                                    if ((DataCenter.SM_CC_Engine.CurTempID[i] == 2))
                                                    {
                                                        bar_2.ThreadUpdateUI(DataCenter.SM_CC_Engine.TemperatureValue[i], (DataCenter.CurrentDegree_Temp == 1) ? ((DataCenter.SM_CC_Engine.TemperatureValue[i] * 9) / 5) + 32 : -1, (DataCenter.CurrentDegree_Temp == 1) ? "°F" : "°C", "");
                                                        break;
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    DataCenter.Print("Monitor Thread Update Error 2-1 : " + ex.Message);
                                                }
                                            }

                                            if ((DataCenter.SM_CC_Engine.OtherStatus[15] > 0) && (DataCenter.SM_CC_Engine.CurTotalPower > 0))
                                            {
                                                text_Subtitle_5.Visibility = Visibility.Visible;
                                                bar_3.Visibility = Visibility.Visible;
                                                text_Subtitle_5.Text = Convert.ToString(TryFindResource("T_HM_Power"));
                                                int ipower = Convert.ToInt32(Math.Round(DataCenter.SM_CC_Engine.CurTotalPower));
                                                bar_3.ThreadUpdateUI((ipower > DataCenter.SM_CC_Engine.OtherStatus[15]) ? DataCenter.SM_CC_Engine.OtherStatus[15] : ipower, -1, "W", "");
                                            }
                                            else
                                            {
                                                text_Subtitle_5.Visibility = Visibility.Hidden;
                                                bar_3.Visibility = Visibility.Hidden;
                                            }
                                        }
                                        else
                                        {
                                            // With no fan and no socket sensor, bar_3 is hidden
                                            // and power, if available, takes bar_2; otherwise
                                            // bar_2 is hidden too.
                                            text_Subtitle_5.Visibility = Visibility.Hidden;
                                            bar_3.Visibility = Visibility.Hidden;

                                            if ((DataCenter.SM_CC_Engine.OtherStatus[15] > 0) && (DataCenter.SM_CC_Engine.CurTotalPower > 0))
                                            {
                                                text_Subtitle_4.Visibility = Visibility.Visible;
                                                bar_2.Visibility = Visibility.Visible;
                                                text_Subtitle_4.Text = Convert.ToString(TryFindResource("T_HM_Power"));
                                                int ipower = Convert.ToInt32(Math.Round(DataCenter.SM_CC_Engine.CurTotalPower));
                                                bar_2.ThreadUpdateUI((ipower > DataCenter.SM_CC_Engine.OtherStatus[15]) ? DataCenter.SM_CC_Engine.OtherStatus[15] : ipower, -1, "W", "");
                                            }
                                            else
                                            {
                                                text_Subtitle_4.Visibility = Visibility.Hidden;
                                                bar_2.Visibility = Visibility.Hidden;
                                            }
                                        }
                                    }
                                    else if (bCPU_SocketTemp)
                                    {
                                        text_Subtitle_6.Visibility = Visibility.Hidden;
                                        bar_4.Visibility = Visibility.Hidden;

                                        for (int i = 0; i < DataCenter.SM_CC_Engine.TemperatureCounts; i++)
                                        {
                                            try
                                            {
                                                if ((DataCenter.SM_CC_Engine.CurTempID[i] == 2))
                                                {
                                                    bar_2.ThreadUpdateUI(DataCenter.SM_CC_Engine.TemperatureValue[i], (DataCenter.CurrentDegree_Temp == 1) ? ((DataCenter.SM_CC_Engine.TemperatureValue[i] * 9) / 5) + 32 : -1, (DataCenter.CurrentDegree_Temp == 1) ? "°F" : "°C", "");
                                                    break;
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                DataCenter.Print("Monitor Thread Update Error 2-1 : " + ex.Message);
                                            }
                                        }
                                        if ((DataCenter.SM_CC_Engine.OtherStatus[15] > 0) && (DataCenter.SM_CC_Engine.CurTotalPower > 0))
                                        {
                                            text_Subtitle_5.Visibility = Visibility.Visible;
                                            bar_3.Visibility = Visibility.Visible;
                                            text_Subtitle_5.Text = Convert.ToString(TryFindResource("T_HM_Power"));
                                            int ipower = Convert.ToInt32(Math.Round(DataCenter.SM_CC_Engine.CurTotalPower));
                                            bar_3.ThreadUpdateUI((ipower > DataCenter.SM_CC_Engine.OtherStatus[15]) ? DataCenter.SM_CC_Engine.OtherStatus[15] : ipower, -1, "W", "");
                                        }
                                        else
                                        {
                                            text_Subtitle_5.Visibility = Visibility.Hidden;
                                            bar_3.Visibility = Visibility.Hidden;
                                        }
                                    }
                                    else
                                    {

                                        text_Subtitle_5.Visibility = Visibility.Hidden;
                                        bar_3.Visibility = Visibility.Hidden;

                                        if ((DataCenter.SM_CC_Engine.OtherStatus[15] > 0) && (DataCenter.SM_CC_Engine.CurTotalPower > 0))
                                        {
                                            text_Subtitle_4.Visibility = Visibility.Visible;
                                            bar_2.Visibility = Visibility.Visible;
                                            text_Subtitle_4.Text = Convert.ToString(TryFindResource("T_HM_Power"));
                                            int ipower = Convert.ToInt32(Math.Round(DataCenter.SM_CC_Engine.CurTotalPower));
                                            bar_2.ThreadUpdateUI((ipower > DataCenter.SM_CC_Engine.OtherStatus[15]) ? DataCenter.SM_CC_Engine.OtherStatus[15] : ipower, -1, "W", "");
                                        }
                                        else
                                        {
                                            text_Subtitle_4.Visibility = Visibility.Hidden;
                                            bar_2.Visibility = Visibility.Hidden;
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                DataCenter.Print("Monitor Thread Update Error 2 : " + ex.Message);
                            }
                        }));
                    }
                }
                else if (DataCenter.PlatformInfo.Graphics_CardSettings.Count > 0)
                {
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        try
                        {
                            // In graphics-only mode the pies also wait for a refresh pass, whereas
                            // the other modes redraw one frequency pie on every call.
                            if (DataCenter.bRefresh)
                            {
                                if (string.IsNullOrWhiteSpace(this.Pie_1.Tag?.ToString() ?? ""))
                                {
                                    Pie_1.Tag = "MHz";
                                }
                                if (string.IsNullOrWhiteSpace(this.Pie_2.Tag?.ToString() ?? ""))
                                {
                                    Pie_2.Tag = "%";
                                }
                                if ((DataCenter.VGA_EngineV2 != null) && (DataCenter.VGA_EngineV2.Count > 0))
                                {
                                    for (int i = 0; i < DataCenter.GPU_TotalCounts; i++)
                                    {
                                        // Only the first card with a known manufacturer feeds the
                                        // pies and bars. A clock of 0 leaves that pie's previous
                                        // value in place.
                                        if (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer != Enum_Manufacturer.Unknow)
                                        {
                                            if (DataCenter.VGA_EngineV2[i].Clock_Cur > 0)
                                            {
                                                double div = Convert.ToDouble(DataCenter.VGA_EngineV2[i].Clock_Cur, DataCenter.TheCulture) / Convert.ToDouble(DataCenter.VGA_EngineV2[i].Clock_Max, DataCenter.TheCulture);
                                                double value = div * 360;
                                                if (value == 0)
                                                {
                                                    value = 0.5;
                                                }
                                                Pie_1._progress.Value = value;
                                                Pie_1._text_value.Text = DataCenter.VGA_EngineV2[i].Clock_Cur.ToString("0", DataCenter.TheCulture);
                                            }
                                            if (DataCenter.VGA_EngineV2[i].MemClock_Cur > 0)
                                            {
                                                double div = Convert.ToDouble(DataCenter.VGA_EngineV2[i].MemClock_Cur) / Convert.ToDouble(DataCenter.VGA_EngineV2[i].MemClock_Max, DataCenter.TheCulture);
                                                double value = div * 360;
                                                if ((value == 0) && (DataCenter.VGA_EngineV2[i].MemClock_Cur > 0))
                                                {
                                                    value = 0.5;
                                                }
                                                Pie_2._progress.Value = value;
                                                Pie_2._text_value.Text = DataCenter.VGA_EngineV2[i].MemClock_Cur.ToString("0", DataCenter.TheCulture);
                                            }
                                            bar_1.ThreadUpdateUI(DataCenter.VGA_EngineV2[i].Usage, -1, "%", "usage");
                                            // The Fahrenheit value is taken straight from the VGA
                                            // data's Temp_F instead of being converted here.
                                            bar_2.ThreadUpdateUI(DataCenter.VGA_EngineV2[i].Temp_C, (DataCenter.CurrentDegree_Temp == 1) ? DataCenter.VGA_EngineV2[i].Temp_F : -1, (DataCenter.CurrentDegree_Temp == 1) ? "°F" : "°C", "");
                                            break;
                                        }
                                    }
                                }
                                if (DataCenter.GPU_AISupport)
                                {
                                    this.uc_aisensor.ThreadUI_Update();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            DataCenter.Print("Monitor Thread Update Error 3 : " + ex.Message);
                        }
                    }));
                }

                if (DataCenter.bRefresh)
                {
                    // Updates each binding row's text from the engine data according to its
                    // TargetFeatures. Rows whose feature is not listed below keep their values.
                    if (DataCenter.List_Monitor_BindingData != null)
                    {
                        for (int i = 0; i < DataCenter.List_Monitor_BindingData.Count; i++)
                        {
                            try
                            {
                                // Each row sits in its own try, so a bad index in one row is
                                // logged and the remaining rows still update.
                                switch (DataCenter.List_Monitor_BindingData[i].TargetFeatures)
                                {
                                    case EnumFeatures.CPU_Usage:
                                        {
                                            if (DataCenter.SupportVGA && (DataCenter.SM_CC_Engine != null))
                                            {
                                                // The CPU usage row is refreshed only when
                                                // SupportVGA is set, and shows the rounded whole
                                                // percentage.
                                                DataCenter.List_Monitor_BindingData[i].CurValue = Convert.ToString((int)Math.Round(DataCenter.SM_CC_Engine.CPUusage[0]));
                                            }
                                            break;
                                        }
                                    case EnumFeatures.GroupVoltage:
                                        {
                                            // Writes each positive voltage reading into its
                                            // AList_CC_BD_Voltage entry with four decimals, for
                                            // example 1.2 becomes "1.2000". Zero or negative
                                            // readings keep the old text.
                                            if ((DataCenter.SM_CC_Engine != null) && (DataCenter.AList_CC_BD_Voltage != null))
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
                                        }
                                    case EnumFeatures.Voltage:
                                        {
                                            // Two levels of lookup: GetTArrayIndex is this row's
                                            // TargetArrayIndex, used as a position in
                                            // AList_CC_BD_Voltage[0], and that entry's own
                                            // TargetArrayIndex then selects the VoltageItem slot.
                                            GetTArrayIndex = DataCenter.List_Monitor_BindingData[i].TargetArrayIndex;
                                            if ((DataCenter.SM_CC_Engine != null) && (DataCenter.AList_CC_BD_Voltage != null))
                                            {
                                                if (DataCenter.SM_CC_Engine.VoltageItem[DataCenter.AList_CC_BD_Voltage[0][GetTArrayIndex].TargetArrayIndex].CurVol > 0)
                                                {
                                                    DataCenter.AList_CC_BD_Voltage[0][GetTArrayIndex].CurVoltage = DataCenter.SM_CC_Engine.VoltageItem[DataCenter.AList_CC_BD_Voltage[0][GetTArrayIndex].TargetArrayIndex].CurVol.ToString("0.0000", DataCenter.TheCulture);
                                                }
                                            }
                                            break;
                                        }
                                    case EnumFeatures.CPU_Frequency:
                                        {
                                            if (DataCenter.SM_CC_Engine != null)
                                            {
                                                // Frequencies are shown as whole numbers in
                                                // DataCenter.TheCulture, for example 4523.7 becomes
                                                // "4524".
                                                DataCenter.List_Monitor_BindingData[i].CurValue = String.Format(DataCenter.TheCulture, "{0:0}", DataCenter.SM_CC_Engine.CurFreqency);
                                            }
                                            break;
                                        }
                                    case EnumFeatures.CPU_Temperature:
                                        {
                                            if (DataCenter.SM_CC_Engine != null)
                                            {
                                                // The CPU temperature row stores both units at once,
                                                // CPU_TempC and CPU_TempF, so a unit switch needs no
                                                // conversion here.
                                                DataCenter.List_Monitor_BindingData[i].CurValue = DataCenter.CPU_TempC.ToString(DataCenter.TheCulture);
                                                DataCenter.List_Monitor_BindingData[i].CurValue2 = DataCenter.CPU_TempF.ToString(DataCenter.TheCulture);
                                            }
                                            break;
                                        }
                                    case EnumFeatures.DRAM_Frequency:
                                        {
                                            if (DataCenter.SM_CC_Engine != null)
                                            {
                                                DataCenter.List_Monitor_BindingData[i].CurValue = String.Format(DataCenter.TheCulture, "{0:0}", DataCenter.SM_CC_Engine.DRAMFrequency);
                                            }
                                            break;
                                        }
                                    case EnumFeatures.MB_Temperature:
                                    case EnumFeatures.DRAM_Temperature:
                                        {
                                            if (DataCenter.SM_CC_Engine != null)
                                            {
                                                // MB and DRAM temperatures read TemperatureValue at
                                                // the row's TargetArrayIndex and are converted when
                                                // the unit is °F; for example, 40 gives 104. The
                                                // unit suffix is updated even without engine data.
                                                DataCenter.List_Monitor_BindingData[i].CurValue = String.Format(DataCenter.TheCulture, "{0:0}", (DataCenter.CurrentDegree_Temp == 1) ? (DataCenter.SM_CC_Engine.TemperatureValue[DataCenter.List_Monitor_BindingData[i].TargetArrayIndex] * 9) / 5 + 32 : DataCenter.SM_CC_Engine.TemperatureValue[DataCenter.List_Monitor_BindingData[i].TargetArrayIndex]);
                                            }
                                            DataCenter.List_Monitor_BindingData[i].CurUnit = (DataCenter.CurrentDegree_Temp == 1) ? " °F" : " °C";
                                            break;
                                        }
                                    case EnumFeatures.IGP_Frequency:
                                        {
                                            if (DataCenter.SM_CC_Engine != null)
                                            {
                                                DataCenter.List_Monitor_BindingData[i].CurValue = String.Format(DataCenter.TheCulture, "{0:0}", DataCenter.SM_CC_Engine.IGPFrequency);
                                            }
                                            break;
                                        }
                                    case EnumFeatures.FAN_CPU:
                                    case EnumFeatures.FAN_PUMP:
                                    case EnumFeatures.FAN_SYS:
                                    case EnumFeatures.FAN_Chipset:
                                    case EnumFeatures.FAN_MOS:
                                    case EnumFeatures.FAN_JAF:
                                        {
                                            if (DataCenter.SM_CC_Engine != null)
                                            {
                                                // Fan rows show CurFanSpeed at the row's
                                                // TargetArrayIndex with no decimals and a leading
                                                // space. FAN_W_FLOW keeps one decimal, so 2.46 shows
                                                // as " 2.5".
                                                DataCenter.List_Monitor_BindingData[i].CurValue = String.Format(DataCenter.TheCulture, " {0:0}", DataCenter.SM_CC_Engine.CurFanSpeed[DataCenter.List_Monitor_BindingData[i].TargetArrayIndex]);
                                            }
                                            break;
                                        }
                                    case EnumFeatures.FAN_W_FLOW:
                                        {
                                            if (DataCenter.SM_CC_Engine != null)
                                            {
                                                float value = DataCenter.SM_CC_Engine.CurFanSpeed[DataCenter.List_Monitor_BindingData[i].TargetArrayIndex];
                                                DataCenter.List_Monitor_BindingData[i].CurValue = String.Format(DataCenter.TheCulture, " {0:0.0}", value);
                                            }
                                            break;
                                        }
                                    case EnumFeatures.VGA_MemoryClock:
                                        {
                                            if (DataCenter.SupportMB && (DataCenter.SupportVGA))
                                            {
                                                // VGA rows are refreshed only in combined mode, and
                                                // TargetArrayIndex indexes VGA_EngineV2 directly.
                                                DataCenter.List_Monitor_BindingData[i].CurValue = DataCenter.VGA_EngineV2[DataCenter.List_Monitor_BindingData[i].TargetArrayIndex].MemClock_Cur.ToString(DataCenter.TheCulture);
                                            }
                                            break;
                                        }
                                    case EnumFeatures.VGA_Temperature:
                                        {
                                            if (DataCenter.SupportMB && (DataCenter.SupportVGA))
                                            {
                                                if (DataCenter.CurrentDegree_Temp == 1)
                                                {
                                                    DataCenter.List_Monitor_BindingData[i].CurValue = DataCenter.VGA_EngineV2[DataCenter.List_Monitor_BindingData[i].TargetArrayIndex].Temp_F.ToString(DataCenter.TheCulture);
                                                }
                                                else
                                                {
                                                    DataCenter.List_Monitor_BindingData[i].CurValue = DataCenter.VGA_EngineV2[DataCenter.List_Monitor_BindingData[i].TargetArrayIndex].Temp_C.ToString(DataCenter.TheCulture);
                                                }
                                                DataCenter.List_Monitor_BindingData[i].CurUnit = (DataCenter.CurrentDegree_Temp == 1) ? " °F" : " °C";
                                            }
                                            break;
                                        }
                                    case EnumFeatures.VGA_FAN_RPM:
                                        {
                                            // TargetArrayIndex packs two numbers: the hundreds
                                            // select the GPU and the remainder selects the fan.
                                            // For example, 102 is GPU 1, fan 2.
                                            int iGPUIndex = DataCenter.List_Monitor_BindingData[i].TargetArrayIndex / 100;
                                            int iFanIndex = DataCenter.List_Monitor_BindingData[i].TargetArrayIndex % 100;
                                            // Needs both VGA data and card settings. An index past
                                            // either list throws, and the per-row catch logs it.
                                            if ((DataCenter.VGA_EngineV2 != null) && (DataCenter.VGA_EngineV2.Count > 0) && (DataCenter.PlatformInfo.Graphics_CardSettings.Count > 0))
                                            {
                                                if (DataCenter.PlatformInfo.Graphics_CardSettings[iGPUIndex].Manufacturer != Enum_Manufacturer.Unknow)
                                                {
                                                    DataCenter.List_Monitor_BindingData[i].CurValue = DataCenter.VGA_EngineV2[iGPUIndex].FanRPMs[iFanIndex].ToString(DataCenter.TheCulture);
                                                }
                                            }
                                            break;
                                        }
                                }
                            }
                            catch (Exception ex)
                            {
                                DataCenter.Print("Monitor Thread Update Error 4 : " + ex.Message);
                            }
                        }
                    }
                    // Each card item refreshes itself from its bound data after the row values
                    // above have been written.
                    foreach (UIElement iUI in List_UIElement)
                    {
                        if (iUI is UC_ID_Monitor_Card_Item)
                        {
                            (iUI as UC_ID_Monitor_Card_Item).ThreadUpdateUI();
                        }
                    }
                
                    // Sensor-set check, skipped when bDisplay is set. The current fan and
                    // temperature masks are compared with the baselines. Any change shows the
                    // loading overlay, clears voltageUpdate and bSSDLoading, and queues
                    // UpdateMonitorUI, which sets bSSDLoading again when the rebuild finishes. An
                    // unchanged set sets voltageUpdate.
                    if (DataCenter.SupportMB && (!DataCenter.bDisplay))
                    {
                        try
                        {
                            NewFanMonitorArray = GetFanMonitorArray();
                            NewTempMonitorArray = GetTempMonitorArray();


                            if (NewTempMonitorArray.Length > 0)
                            {
                                // Because || short-circuits, CheckTempMonitor is not called on a
                                // pass where the fan mask changed. The temperature baseline is
                                // then compared on a later pass.
                                if ((!CheckFanMonitor())
                                    || (!CheckTempMonitor()))
                                {
                                    voltageUpdate = false;
                                    this.bUILoading = true;
                                    this.bSSDLoading = false;
                                    // CMD_UPDATE_UI_SHOW puts the loading overlay back while the
                                    // page is rebuilt.
                                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
                                    this.Dispatcher.BeginInvoke((Action)(() =>
                                    {
                                        try
                                        {
                                            UpdateMonitorUI();
                                            bSSDLoading = true;
                                        }
                                        catch (Exception ex)
                                        {
                                            DataCenter.Print("Monitor Thread Update Error 6 : " + ex.Message);
                                        }
                                    }));
                                }
                                else
                                {
                                    voltageUpdate = true;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            DataCenter.Print("Monitor Thread Update Error 5 : " + ex.Message);
                        }
                    }
                    // Overlay hiding. With motherboard support it needs bDisplay, or bUILoading,
                    // voltageUpdate and bSSDLoading all true. After a rebuild, the overlay
                    // therefore stays up until a later pass finds the masks unchanged. Without
                    // motherboard support only bUILoading and bSSDLoading are needed. Hiding
                    // clears both of those flags.
                    if (DataCenter.SupportMB)
                    {
                        if ((DataCenter.bDisplay) || (bUILoading && voltageUpdate && bSSDLoading))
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

                }

                // Flipping the flag here makes the bRefresh-gated work above run on every other
                // call.
                DataCenter.bRefresh = !DataCenter.bRefresh;
            }
        }



        /// <summary>
        /// Scratch index for the Voltage case of ThreadUpdateUI. It keeps the TargetArrayIndex of
        /// the last Voltage row processed between calls.
        /// </summary>
        int GetTArrayIndex = -1;
        /// <summary>
        /// Returns a 15-slot mask with 1 for each fan whose CurFanSpeed is above zero. For example,
        /// speeds 1200, 0, 800 give 1, 0, 1 followed by zeros. Without engine data the mask is all
        /// zeros.
        /// </summary>
        public int[] GetFanMonitorArray()
        {
            int[] iMonitorArray = new int[15];

            if (DataCenter.SM_CC_Engine != null)
            {
                for (int i = 0; i < 15; i++)
                {
                    iMonitorArray[i] = (DataCenter.SM_CC_Engine.CurFanSpeed[i] > 0) ? 1 : 0;
                }
            }
            
            return iMonitorArray;
        }


        /// <summary>
        /// Same 15-slot mask for TemperatureValue: 1 where the reading is above zero. Without
        /// engine data it is all zeros.
        /// </summary>
        public int[] GetTempMonitorArray()
        {
            int[] iMonitorArray = new int[15];

            if (DataCenter.SM_CC_Engine != null)
            {
                for (int i = 0; i < 15; i++)
                {
                    iMonitorArray[i] = (DataCenter.SM_CC_Engine.TemperatureValue[i] > 0) ? 1 : 0;
                }
            }

            return iMonitorArray;
        }

        /// <summary>
        /// Returns true when the new fan mask equals the baseline. When they differ, the new mask
        /// is copied over the baseline so the same change is reported only once. A null new mask,
        /// or an exception, which is logged, returns false.
        /// </summary>
        public bool CheckFanMonitor()
        {
            Boolean bsame = false;
            try
            {
                if (NewFanMonitorArray != null)
                {
                    bsame = NewFanMonitorArray.SequenceEqual(OldFanMonitorArray);

                    if (!bsame)
                    {
                        Array.Copy(NewFanMonitorArray, OldFanMonitorArray, 15);
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Print("CheckFanMonitor : " + ex.Message);
            }

            return bsame;
        }

        /// <summary>
        /// Returns true when the new temperature mask equals the baseline. The copy to the baseline
        /// runs whenever the result is false, so a difference is reported once. A copy that throws
        /// is logged, and false is returned.
        /// </summary>
        public bool CheckTempMonitor()
        {
            Boolean bsame = false;
            try
            {
                if (NewTempMonitorArray != null)
                {
                    bsame = NewTempMonitorArray.SequenceEqual(OldTempMonitorArray);
                }
                if (!bsame)
                {
                    Array.Copy(NewTempMonitorArray, OldTempMonitorArray, 15);
                }
            }
            catch (Exception ex)
            {
                DataCenter.Print("CheckTempMonitor : " + ex.Message);
            }

            return bsame;
        }

        /// <summary>
        /// Draws a whole-number usage as up to three digit images named PNG_HM_&lt;digit&gt; on
        /// Pie_1, used for the MCCC layout. 100 or more shows 1, 0, 0. 10 to 99 shows tens and
        /// units; for example, 57 gives PNG_HM_5 and PNG_HM_7. 0 to 9 shows only the units image,
        /// and 0 or negative shows PNG_HM_0.
        /// </summary>
        public void MH_Usage(int ivalue)
        {
            if (ivalue >= 100)
            {
                Pie_1._Image1.Visibility = Visibility.Visible;
                this.Pie_1._Image2.Visibility = Visibility.Visible;
                this.Pie_1._Image3.Visibility = Visibility.Visible;
                Pie_1._Image1.SetResourceReference(Image.SourceProperty, "PNG_HM_100");
                this.Pie_1._Image2.SetResourceReference(Image.SourceProperty, "PNG_HM_0");
                this.Pie_1._Image3.SetResourceReference(Image.SourceProperty, "PNG_HM_0");
            }
            else if (ivalue >= 10)
            {
                Pie_1._Image1.Visibility = Visibility.Hidden;
                this.Pie_1._Image2.Visibility = Visibility.Visible;
                this.Pie_1._Image3.Visibility = Visibility.Visible;
                // Integer division and remainder split the value into its two digits, for example
                // 57 / 10 = 5 and 57 % 10 = 7.
                int idiv = ivalue / 10;
                int imod = ivalue % 10;

                string resourceID = String.Format("PNG_HM_{0}", idiv);
                this.Pie_1._Image2.SetResourceReference(Image.SourceProperty, resourceID);
                resourceID = String.Format("PNG_HM_{0}", imod);
                this.Pie_1._Image3.SetResourceReference(Image.SourceProperty, resourceID);
            }
            else
            {
                Pie_1._Image1.Visibility = Visibility.Hidden;
                this.Pie_1._Image2.Visibility = Visibility.Hidden;
                this.Pie_1._Image3.Visibility = Visibility.Visible;
                if (ivalue > 0)
                {
                    string resourceID = String.Format("PNG_HM_{0}", ivalue);
                    this.Pie_1._Image3.SetResourceReference(Image.SourceProperty, resourceID);
                }
                else
                {
                    this.Pie_1._Image3.SetResourceReference(Image.SourceProperty, "PNG_HM_0");
                }
            }
        }

        /// <summary>
        /// Rebuilds the page after the sensor set changed; ThreadUpdateUI queues it on the
        /// dispatcher. It recomputes bCPU_SocketTemp and the bar layout for the combined and
        /// motherboard-only modes, then recreates the bindings and all rows. It follows the same
        /// rules as the initial layout in Process_Timer, except that showing fan 1 here needs a
        /// spinning fan and bDisplay plays no part. In neither motherboard mode, it only rebuilds
        /// bindings and rows.
        /// </summary>
        public void UpdateMonitorUI()
        {
            if (DataCenter.SupportMB && DataCenter.SupportVGA)
            {
                text_Subtitle_6.Visibility = Visibility.Hidden;
                bar_4.Visibility = Visibility.Hidden;

                if (DataCenter.SM_CC_Engine != null)
                {
                    // Reset before the search, so a socket sensor that has vanished switches the
                    // layout back to the no-socket arrangement.
                    bCPU_SocketTemp = false;
                    for (int i = 0; i < DataCenter.SM_CC_Engine.TemperatureCounts; i++)
                    {
                        try
                        {
                            if (((DataCenter.SM_CC_Engine.CurTempID[i] == 2) && (DataCenter.SM_CC_Engine.TemperatureValue[i] > 0)))
                            {
                                text_Subtitle_4.Visibility = Visibility.Visible;
                                text_Subtitle_5.Visibility = Visibility.Visible;
                                bar_2.Visibility = Visibility.Visible;
                                bar_3.Visibility = Visibility.Visible;
                                bCPU_SocketTemp = true;
                                DataCenter.bDisplayCPUSocketTemp = true;
                                Task.Factory.StartNew(() =>
                                {
                                    this.bar_2.ProcessProgress(DataCenter.SM_CC_Engine.TemperatureValue[i], (DataCenter.CurrentDegree_Temp == 1) ? "°F" : "°C");
                                });
                                if ((DataCenter.SM_CC_Engine.OtherStatus[15] > 0) && (DataCenter.SM_CC_Engine.CurTotalPower > 0))
                                {
                                    text_Subtitle_6.Visibility = Visibility.Visible;
                                    bar_4.Visibility = Visibility.Visible;
                                    text_Subtitle_6.Text = Convert.ToString(TryFindResource("T_HM_Power"));
                                }
                                break;
                            }
                        }
                        catch
                        {
                        }

                    }
                    // Without a socket sensor, power takes bar_3 when available, capped at
                    // OtherStatus[15], or bar_3 is hidden.
                    if (!bCPU_SocketTemp)
                    {
                        if ((DataCenter.SM_CC_Engine.OtherStatus[15] > 0) && (DataCenter.SM_CC_Engine.CurTotalPower > 0))
                        {
                            text_Subtitle_5.Visibility = Visibility.Visible;
                            bar_3.Visibility = Visibility.Visible;
                            bar_1.Margin = new Thickness(55, 129, 0, 0);
                            bar_2.Margin = new Thickness(59, 129, 0, 0);

                            text_Subtitle_5.Text = Convert.ToString(TryFindResource("T_HM_Power"));
                            int ipower = Convert.ToInt32(Math.Round(DataCenter.SM_CC_Engine.CurTotalPower));
                            Task.Factory.StartNew(() =>
                            {
                                this.bar_3.ProcessProgress((ipower > DataCenter.SM_CC_Engine.OtherStatus[15]) ? DataCenter.SM_CC_Engine.OtherStatus[15] : ipower, "W");
                            });
                        }
                        else
                        {
                            text_Subtitle_5.Visibility = Visibility.Hidden;
                            bar_3.Visibility = Visibility.Hidden;
                            bar_1.Margin = new Thickness(55, 129, 0, 0);
                            bar_2.Margin = new Thickness(59, 129, 0, 0);
                        }
                    }
                    // Marks CPU core temperature as shown on bar_1, so GenerateUIData drops the
                    // CPU1 temperature row again.
                    DataCenter.bDisplayCPUCoreTemp = true;
                    Task.Factory.StartNew(() =>
                    {
                        this.bar_1.ProcessProgress(DataCenter.SM_CC_Engine.TemperatureValue[0], (DataCenter.CurrentDegree_Temp == 1) ? "°F" : "°C");
                    });
                }
                if ((DataCenter.VGA_EngineV2 != null) && (DataCenter.VGA_EngineV2.Count > 0))
                {
                    // GPU usage takes bar_3 or bar_2 depending on the newly computed
                    // bCPU_SocketTemp, and only the first card with a known manufacturer is used.
                    for (int i = 0; i < DataCenter.GPU_TotalCounts; i++)
                    {
                        if (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer != Enum_Manufacturer.Unknow)
                        {
                            if (bCPU_SocketTemp)
                            {
                                Task.Factory.StartNew(() =>
                                {
                                    this.bar_3.ProcessProgress(DataCenter.VGA_EngineV2[i].Usage, "%");
                                });
                            }
                            else
                            {
                                Task.Factory.StartNew(() =>
                                {
                                    this.bar_2.ProcessProgress(DataCenter.VGA_EngineV2[i].Usage, "%");
                                });
                            }
                            break;
                        }
                    }
                }
            }
            else if (DataCenter.SupportMB && !DataCenter.SupportVGA)
            {
                if (DataCenter.SM_CC_Engine != null)
                {
                    text_Subtitle_6.Visibility = Visibility.Hidden;
                    bar_4.Visibility = Visibility.Hidden;
                    bCPU_SocketTemp = false;

                    for (int i = 0; i < DataCenter.SM_CC_Engine.TemperatureCounts; i++)
                    {
                        try
                        {
                            if (((DataCenter.SM_CC_Engine.CurTempID[i] == 2) && (DataCenter.SM_CC_Engine.TemperatureValue[i] > 0)))
                            {
                                text_Subtitle_4.Visibility = Visibility.Visible;
                                text_Subtitle_5.Visibility = Visibility.Visible;
                                bar_2.Visibility = Visibility.Visible;
                                bar_3.Visibility = Visibility.Visible;
                                bCPU_SocketTemp = true;
                                DataCenter.bDisplayCPUSocketTemp = true;
                                Task.Factory.StartNew(() =>
                                {
                                    this.bar_2.ProcessProgress(DataCenter.SM_CC_Engine.TemperatureValue[i], (DataCenter.CurrentDegree_Temp == 1) ? "°F" : "°C");
                                });
                                break;
                            }
                        }
                        catch
                        {
                        }
                    }

                    if (bCPU_SocketTemp)
                    {
                        // The fan 1 condition here needs CurFanSpeed[0] above zero. bDisplay is
                        // not checked because ThreadUpdateUI only queues this rebuild when
                        // bDisplay is false.
                        if ((DataCenter.SM_CC_Engine.OtherStatus[30] == 0) && (DataCenter.SM_CC_Engine.CurFanSpeed[0] > 0.0f))
                        {
                            text_Subtitle_5.Visibility = Visibility.Visible;
                            bar_3.Visibility = Visibility.Visible;
                            Task.Factory.StartNew(() =>
                            {
                                this.bar_3.ProcessProgress(DataCenter.SM_CC_Engine.CurFanDuty[0], "%");
                            });
                            if ((DataCenter.SM_CC_Engine.OtherStatus[15] > 0) && (DataCenter.SM_CC_Engine.CurTotalPower > 0))
                            {
                                text_Subtitle_6.Visibility = Visibility.Visible;
                                bar_4.Visibility = Visibility.Visible;
                                text_Subtitle_6.Text = Convert.ToString(TryFindResource("T_HM_Power"));
                                int ipower = Convert.ToInt32(Math.Round(DataCenter.SM_CC_Engine.CurTotalPower));
                                Task.Factory.StartNew(() =>
                                {
                                    this.bar_4.ProcessProgress((ipower > DataCenter.SM_CC_Engine.OtherStatus[15]) ? DataCenter.SM_CC_Engine.OtherStatus[15] : ipower, "W");
                                });
                            }
                        }
                        else if ((DataCenter.SM_CC_Engine.OtherStatus[15] > 0) && (DataCenter.SM_CC_Engine.CurTotalPower > 0))
                        {
                            text_Subtitle_5.Visibility = Visibility.Visible;
                            bar_3.Visibility = Visibility.Visible;
                            text_Subtitle_5.Text = Convert.ToString(TryFindResource("T_HM_Power"));
                            int ipower = Convert.ToInt32(Math.Round(DataCenter.SM_CC_Engine.CurTotalPower));
                            Task.Factory.StartNew(() =>
                            {
                                this.bar_3.ProcessProgress((ipower > DataCenter.SM_CC_Engine.OtherStatus[15]) ? DataCenter.SM_CC_Engine.OtherStatus[15] : ipower, "W");
                            });
                        }
                        else
                        {
                            text_Subtitle_5.Visibility = Visibility.Hidden;
                            bar_3.Visibility = Visibility.Hidden;
                        }
                    }
                    else
                    {
                        // Without socket temperature, bar_2 shows fan 1 duty when fan 1 spins.
                        // Power then goes to bar_3 beside it, or takes over bar_2 when the fan is
                        // not shown.
                        bar_1.Margin = new Thickness(55, 129, 0, 0);
                        bar_2.Margin = new Thickness(59, 129, 0, 0);
                        if (DataCenter.SM_CC_Engine.OtherStatus[30] == 0)
                        {
                            if ((DataCenter.SM_CC_Engine.CurFanSpeed[0] > 0.0f))
                            {
                                text_Subtitle_4.Visibility = Visibility.Visible;
                                bar_2.Visibility = Visibility.Visible;
                                Task.Factory.StartNew(() =>
                                {
                                    this.bar_2.ProcessProgress(DataCenter.SM_CC_Engine.CurFanDuty[0], "%");
                                });
                            }
                        }

                        if ((DataCenter.SM_CC_Engine.OtherStatus[15] > 0) && (DataCenter.SM_CC_Engine.CurTotalPower > 0))
                        {
                            if ((DataCenter.SM_CC_Engine.OtherStatus[30] == 0) && ((DataCenter.SM_CC_Engine.CurFanSpeed[0] > 0.0f)))
                            {
                                text_Subtitle_5.Visibility = Visibility.Visible;
                                bar_3.Visibility = Visibility.Visible;
                                text_Subtitle_5.Text = Convert.ToString(TryFindResource("T_HM_Power"));
                                int ipower = Convert.ToInt32(Math.Round(DataCenter.SM_CC_Engine.CurTotalPower));
                                Task.Factory.StartNew(() =>
                                {
                                    this.bar_3.ProcessProgress((ipower > DataCenter.SM_CC_Engine.OtherStatus[15]) ? DataCenter.SM_CC_Engine.OtherStatus[15] : ipower, "W");
                                });
                            }
                            else
                            {
                                text_Subtitle_5.Visibility = Visibility.Hidden;
                                bar_3.Visibility = Visibility.Hidden;

                                text_Subtitle_4.Text = Convert.ToString(TryFindResource("T_HM_Power"));
                                int ipower = Convert.ToInt32(Math.Round(DataCenter.SM_CC_Engine.CurTotalPower));
                                Task.Factory.StartNew(() =>
                                {
                                    this.bar_2.ProcessProgress((ipower > DataCenter.SM_CC_Engine.OtherStatus[15]) ? DataCenter.SM_CC_Engine.OtherStatus[15] : ipower, "W");
                                });
                            }
                        }
                        else
                        {
                            text_Subtitle_5.Visibility = Visibility.Hidden;
                            bar_3.Visibility = Visibility.Hidden;
                        }
                    }
                    DataCenter.bDisplayCPUCoreTemp = true;
                    Task.Factory.StartNew(() =>
                    {
                        this.bar_1.ProcessProgress(DataCenter.SM_CC_Engine.TemperatureValue[0], (DataCenter.CurrentDegree_Temp == 1) ? "°F" : "°C");
                    });
                }
            }
            // Bindings are recreated first and rows second, the same order as the first build in
            // Process_Timer. GenerateUIData reads the bCPU_SocketTemp computed above for its
            // labels.
            DataCenter._CC_Data.CreateMonitorBinding();
            GenerateUIData();
        }
    }
}
