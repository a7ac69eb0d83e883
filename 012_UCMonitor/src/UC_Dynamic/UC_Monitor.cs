/*
 * Hosts a WPF panel of CPU, GPU, temperature, fan and voltage readings, fetched from a service
 * through C_Client.SendData and kept in the shared DataCenter state. MainEntry runs PreLoading on
 * a worker thread to learn whether motherboard and graphics data are available, and returns a
 * feature code. The Loaded handler sends the start command, restarts the shared timer thread and
 * blocks while Process_Timer launches the engine, probes both sources and queues the first paint
 * and the row build onto the dispatcher. The layout is chosen by DataCenter.SupportMB and
 * DataCenter.SupportVGA: both, motherboard only, or graphics only, and GenerateUIData and
 * ThreadUpdateUI must agree on which pie or bar holds which reading. ThreadUpdateUI refreshes
 * gauges and bound rows, and rebuilds the rows behind a loading overlay when a fan or temperature
 * sensor appears or vanishes.
 */
namespace UC_Dynamic
{
  using CS_CommonAPI;
  using CS_CommonAPI.EX_JSON;
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Text;
  using System.Threading;
  using System.Threading.Tasks;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Input;
  using System.Windows.Media;
  using System.Windows.Media.Animation;

  public partial class UC_Monitor : UserControl
  {
    /// <summary>
    /// Feature code returned by MainEntry. It starts at 902. Process_Timer adds 2 when the graphics
    /// query answers (902 becomes 904) and overwrites it with 3 when motherboard data arrives.
    /// MainEntry sets it to 0 when neither source is supported.
    /// </summary>
    private int InitFeatures = 902;
    /// <summary>
    /// Rows shown in stack_columns, in display order. GenerateUIData rebuilds it with uc_freeup
    /// first, and ThreadUpdateUI walks it to refresh every UC_ID_Monitor_Card_Item.
    /// </summary>
    private List<UIElement> List_UIElement = new List<UIElement>();
    /// <summary>
    /// Presence flags for the 15 fan and temperature slots, 1 where a reading is above zero. The
    /// Old arrays are the baseline from the last row build, the New arrays hold the latest tick,
    /// and the Check methods compare them and copy New into Old on a difference.
    /// </summary>
    private int[] OldFanMonitorArray = new int[15];
    private int[] OldTempMonitorArray = new int[15];
    private int[] NewFanMonitorArray = new int[15];
    private int[] NewTempMonitorArray = new int[15];
    /// <summary>
    /// Spinner storyboard for LCD_Loading, filled once in MainEntry. Loaded and a sensor-layout
    /// change begin it, and the last queued step of ThreadUpdateUI stops it when it hides
    /// Grid_MonitorWait.
    /// </summary>
    public Storyboard story = new Storyboard();
    /// <summary>
    /// Scratch value for the Voltage case of ThreadUpdateUI: the binding item's TargetArrayIndex,
    /// which selects an entry of AList_CC_BD_Voltage[0].
    /// </summary>
    private int GetTArrayIndex = -1;
    /// <summary>
    /// Celsius value that ThreadUpdateUI writes into VGA_Temperature rows; it starts at -1.
    /// </summary>
    private int GetTempC = -1;
    /// <summary>
    /// Worker running Process_Timer. Loaded waits for it to stop, and Unloaded interrupts it if it
    /// is still running.
    /// </summary>
    private Thread Thread_Process;
    /// <summary>
    /// Last reply from C_Client.SendData, shared by every method here that talks to the service,
    /// including PreLoading and Process_Timer on their worker threads.
    /// </summary>
    private byte[] ByteBuffer;
    /// <summary>
    /// True when the first paint found a temperature entry with ID 2 and a positive value. It puts
    /// that second CPU temperature on bar_2 and moves GPU usage or fan duty to bar_3. The
    /// first-paint action is queued before the row-building action, so GenerateUIData sees the
    /// value already set.
    /// </summary>
    private bool bCPU_SocketTemp;
    /// <summary>
    /// Set when Process_Timer throws; ThreadUpdateUI then does nothing.
    /// </summary>
    private bool bLoadedFail = false;
    /// <summary>
    /// With motherboard data, the loading overlay is hidden only once this is true. Unloaded and a
    /// sensor-layout change clear it.
    /// </summary>
    public bool voltageUpdate = false;

    /// <summary>
    /// Prepares the spinner, replaces DataCenter._CC_Data, then blocks the calling thread, checking
    /// every 100 ms, until PreLoading has finished probing the service. PreLoading does not touch
    /// InitFeatures, so the value returned is whatever it holds at that moment, forced to 0 when
    /// neither motherboard nor graphics data is supported.
    /// </summary>
    public int MainEntry()
    {
      //init：show loading
      DoubleAnimation da = new DoubleAnimation(0.0, 3600.0, new Duration(TimeSpan.FromSeconds(20.0)));
      RotateTransform transform = new RotateTransform();
      // The transform must be in place before the storyboard begins, since the property path
      // RenderTransform.Angle is resolved against it.
      this.LCD_Loading.RenderTransform = transform;
      Storyboard.SetTarget(da, this.LCD_Loading);
      Storyboard.SetTargetProperty(da, new PropertyPath("RenderTransform.Angle", new object[0]));
      // 0 to 3600 degrees in 20 seconds is ten turns at 180 degrees per second; Forever keeps it
      // turning until story.Stop.
      da.RepeatBehavior = RepeatBehavior.Forever;
      this.story.Children.Add(da);


      DataCenter._CC_Data = new CC_Data();
      DataCenter._CC_Data.Print("MainEntry start");

      //check cc_engine status before loaded monitor ui
      Thread thread = new Thread(this.PreLoading);
      // PreLoading's retry limit bounds this wait: at most eleven engine polls 200 ms apart, then
      // one graphics query.
      thread.Start();
      DataCenter._CC_Data.Print("monitor PreLoading start");
      while (thread.ThreadState != ThreadState.Stopped)
        Thread.Sleep(100);

      // Clears any cursor override so the default cursor returns once probing ends.
      Mouse.OverrideCursor = null;

      if (!DataCenter.SupportMB && !DataCenter.SupportVGA)
      {
        InitFeatures = 0;
      }

      DataCenter._CC_Data.Print("MainEntry - 完成");
      return InitFeatures;
    }

    /// <summary>
    /// Builds the visual tree, then starts with the platform's default temperature unit.
    /// CurrentDegree_Temp is 1 for Fahrenheit and 0 for Celsius, as the unit strings chosen
    /// throughout this class show.
    /// </summary>
    public UC_Monitor()
    {
      InitializeComponent();
      DataCenter.CurrentDegree_Temp = DataCenter.PlatformInfo.Degree_Temperature;
    }

    /// <summary>
    /// Runs on the UI thread. Sends the start command, restarts DataCenter.Thread_Timer when one
    /// exists, then blocks the UI thread until Process_Timer finishes. Thread.Sleep does not pump
    /// the dispatcher, so the paint and row-building actions that Process_Timer queues with
    /// BeginInvoke run only after this handler returns, in the order they were queued.
    /// </summary>
    private void UserControl_Loaded(object sender, RoutedEventArgs e)//UserControl_Loaded
    {
      DataCenter.IsRunning = true;

      DataCenter._CC_Data.Print("Loaded start");

      //init :loading
      this.Grid_MonitorWait.Visibility = Visibility.Visible;
      // Shows the overlay and starts the spinner; the last queued step of ThreadUpdateUI hides it
      // again.
      this.story.Begin();

      text_Title.Text = DataCenter.DisplayName[0];
      ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_HW_Monitor_Start);
      //timer
      if (DataCenter.Thread_Timer != null)
      {
        DataCenter._CC_Data.Print(DataCenter.Thread_Timer.ThreadState.ToString());
        DataCenter._CC_Data.Print(DataCenter.Thread_Timer.IsAlive.ToString(DataCenter.TheCulture));
        // When no timer thread exists yet, Process_Timer starts one near its end. When one exists,
        // a stopped thread is replaced by a fresh one, and a running one is aborted before a fresh
        // one starts, so one FunTimer loop runs at a time. Exceptions from the abort or the start
        // are logged and the load continues.
        try
        {
          if (DataCenter.Thread_Timer.ThreadState == ThreadState.Stopped)
          {
            DataCenter.Thread_Timer = new Thread(new ThreadStart(CTimerUpdate.FunTimer));
            DataCenter.Thread_Timer.Start();
            DataCenter._CC_Data.Print("user FunTimer start");
          }
          else
          {
            DataCenter.Thread_Timer.Abort();
            DataCenter.Thread_Timer = new Thread(new ThreadStart(CTimerUpdate.FunTimer));
            DataCenter.Thread_Timer.Start();
          }
        }
        catch (Exception ex)
        {
          DataCenter._CC_Data.Print("Timer Catch : " + ex.Message);
        }
      }


      Thread_Process = new Thread(new ThreadStart(this.Process_Timer));
      Thread_Process.Start();
      DataCenter._CC_Data.Print("Process_Timer start");
      // Sleeps on the UI thread until Process_Timer ends; that covers its 100 ms launch delay, its
      // service queries and up to eleven 200 ms engine polls.
      while (Thread_Process.ThreadState != ThreadState.Stopped)
        Thread.Sleep(100);


      DataCenter._CC_Data.Print("Process_Timer end");

      Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(this.SystemEvents_DisplaySettingsChanged);

      // Win10 and Win7 hide the background and title images and set the title margin to 0. The
      // SystemInformation platforms show both images and indent the title 60 pixels. Any other
      // platform value leaves the XAML settings.
      switch (DataCenter.PlatformInfo.UI_Platform)
      {
        case (UInt32)EnumPlatform.Win10:
        case (UInt32)EnumPlatform.Win7:
          this.MainBGImg.Visibility = Visibility.Hidden;
          this.MainTitleImg.Visibility = Visibility.Hidden;
          this.text_Title.Margin = new Thickness(0, -5, 0, 0);
          break;
        case (UInt32)EnumPlatform.SystemInformation_Win7:
        case (UInt32)EnumPlatform.SystemInformation_Win10:
          this.MainBGImg.Visibility = Visibility.Visible;
          this.MainTitleImg.Visibility = Visibility.Visible;
          this.text_Title.Margin = new Thickness(60, -5, 0, 0);
          break;
      }

      DataCenter._CC_Data.Print("Loaded end");
    }
    /// <summary>
    /// Reverses Loaded: clears both running flags, sends the stop command and replaces
    /// DataCenter._CC_Data. Interrupt wakes Process_Timer if it is asleep in Thread.Sleep, where
    /// its loop catches ThreadInterruptedException, and the shared timer thread is aborted.
    /// Thread_Timer is set to null, so on the next load Loaded skips the restart and Process_Timer
    /// starts a fresh timer thread.
    /// </summary>
    private void UserControl_Unloaded(object sender, RoutedEventArgs e)//UserControl_Unloaded
    {
      DataCenter.IsRunning = false;
      voltageUpdate = false;
      DataCenter._CC_Data.Print(" Monitor Unload");
      ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_HW_Monitor_Stop);
      DataCenter._CC_Data = new CC_Data();

      if (this.Thread_Process != null && this.Thread_Process.ThreadState != ThreadState.Stopped)
      {
        this.Thread_Process.Interrupt();
        this.Thread_Process = (Thread)null;
      }
      if (DataCenter.Thread_Timer != null && DataCenter.Thread_Timer.ThreadState != ThreadState.Stopped)
      {
        DataCenter.Thread_Timer.Abort();
        DataCenter.Thread_Timer = (Thread)null;
      }
    }
    /// <summary>
    /// Clicking a bar flips CurrentDegree_Temp between 0 and 1 and repaints at once through
    /// ThreadUpdateUI. Bars tagged "%" show usage or duty, so a click on them is ignored. If the
    /// sender is not a UC_Monitor_Bar the cast yields null, and the exception that follows is
    /// logged.
    /// </summary>
    private void Bar_MouseUp(object sender, MouseButtonEventArgs e)
    {
      try
      {
        if (sender != null && (sender as UC_Monitor_Bar).Tag as string != "%")//only ˚C cant't swith
        {
          if (DataCenter.CurrentDegree_Temp == 0)
            DataCenter.CurrentDegree_Temp = 1;
          else
            DataCenter.CurrentDegree_Temp = 0;
          this.ThreadUpdateUI();
        }
      }
      catch (Exception f)
      {
        DataCenter._CC_Data.Print("Bar_MouseUp : " + f.Message);
      }
    }
    internal void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Quick probe run from MainEntry; it returns at once if both support flags are already set.
    /// Otherwise it polls the engine's current-data command until the JSON reply carries a positive
    /// MBSupport or eleven attempts have failed, then sends one graphics query. MBSupport 2 marks
    /// the engine ready but leaves SupportMB false. Any other positive value sets SupportMB. Zero,
    /// a negative value, no reply or a one-byte reply keeps polling. Exceptions are logged, and the
    /// flags keep whatever was set before the throw.
    /// </summary>
    private void PreLoading()
    {
      int i = 0;
      bool check = true;
      try
      {
        if (DataCenter.SupportMB && DataCenter.SupportVGA)
          return;
        while (check)
        {
          ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Cur);
          if (ByteBuffer != null)
          {
            DataCenter._CC_Data.Print("ByteBuffer.Length : " + ByteBuffer.Length.ToString(DataCenter.TheCulture));
            // A single-byte reply is treated like no data and the loop retries.
            if (ByteBuffer.Length > 1)
            {
              // A reply that deserializes to null is replaced with an empty Struct_CC_Engine, so
              // the MBSupport read below does not meet null.
              DataCenter.SM_CC_Engine = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(ByteBuffer));
              if (DataCenter.SM_CC_Engine == null)
                DataCenter.SM_CC_Engine = new Struct_CC_Engine();
              DataCenter._CC_Data.Print("MBSupport : " + DataCenter.SM_CC_Engine.MBSupport.ToString(DataCenter.TheCulture));
              if (DataCenter.SM_CC_Engine.MBSupport == 2)
              {
                DataCenter.SupportMB = false;
                DataCenter.SM_CC_Engine_Ready = true;
                check = false;
                break;
              }
              else if (DataCenter.SM_CC_Engine.MBSupport > 0)
              {
                DataCenter.SupportMB = true;
                DataCenter.SM_CC_Engine_Ready = true;
                check = false;
                break;
              }
            }
          }
          else
            DataCenter._CC_Data.Print("Engine ByteBuffer is null");
          // A success leaves the loop before this counter, so only failed attempts count. The
          // eleventh failure (i becomes 11) ends the loop after about 2.2 seconds of sleeps.
          i++;
          Thread.Sleep(200);
          if (i > 10)
          {
            check = false;
            break;
          }
        }
        // Fixed eight-byte request whose reply is parsed as a Struct_VGA_Engine; Process_Timer
        // sends the same bytes.
        ByteBuffer = C_Client.SendData(9999, new byte[]
        {
					5, 3, 1, 8, 2, 0, 0, 1
        });
        if (ByteBuffer != null)
        {
          if (ByteBuffer.Length > 1)
          {
            DataCenter.VGA_Engine = C_TransferStructData.BytesToStructData<Struct_VGA_Engine>(ByteBuffer);
            // Only an adapter count from 1 to 99 enables graphics monitoring, so 0 or 100 and
            // above leaves SupportVGA unchanged. GPU_TotalCounts takes the raw count either way.
            if (DataCenter.VGA_Engine.AdapterCounts < 100 && DataCenter.VGA_Engine.AdapterCounts != 0)
            {
              DataCenter.SupportVGA = true;
            }
            DataCenter.GPU_TotalCounts = DataCenter.VGA_Engine.AdapterCounts;
            DataCenter._CC_Data.Print("AdapterCounts : " + DataCenter.VGA_Engine.AdapterCounts.ToString(DataCenter.TheCulture));
          }
        }
        else
          DataCenter._CC_Data.Print("VGA ByteBuffer is null");
      }
      catch (Exception ex)
      {
        DataCenter._CC_Data.Print("PreLoading fail : " + ex.Message);
      }
    }

    /// <summary>
    /// Full startup sequence on its own thread, awaited by Loaded. It clears both support flags,
    /// asks the engine to launch, and probes graphics and motherboard data again. It then queues
    /// two UI actions: the first paint of pies and bars, and the binding and row creation gated by
    /// _CC_Data.bfirst. Last, it starts the shared timer thread if none exists. Any exception sets
    /// bLoadedFail, which disables ThreadUpdateUI.
    /// </summary>
    private void Process_Timer()
    {
      try
      {
        DataCenter._CC_Data.Print("Process_Timer enter");
        // Reset so that only the answers received below decide the layout.
        DataCenter.SupportMB = false;
        DataCenter.SupportVGA = false;

        int i = 0;
        bool check = true;

        // Array.Resize keeps the command's first 8 bytes and sets its length to 8 plus the text
        // length. "DC_Launch" is 9 UTF-8 bytes, so the command becomes 17 bytes with the text at
        // offset 8, and each later run resizes it to the same 17.
        byte[] bufArr = Encoding.UTF8.GetBytes("DC_Launch");
        Array.Resize<byte>(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + bufArr.Length);
        Array.Copy(bufArr, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, bufArr.Length);
        ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
        // Gives the engine 100 ms after the launch request before it is queried.
        Thread.Sleep(100);
        DataCenter._CC_Data.Print("Launch");

        ByteBuffer = C_Client.SendData(9999, new byte[] {
          5, 3, 1, 8, 2, 0, 0, 1
        });
        // A reply longer than one byte shows the service is answering. Server_Ready is set and
        // InitFeatures grows by 2 even when the adapter count is out of range.
        if (ByteBuffer != null && ByteBuffer.Length > 1)
        {
          InitFeatures += 2;
          DataCenter.Server_Ready = true;
          DataCenter.VGA_Engine = C_TransferStructData.BytesToStructData<Struct_VGA_Engine>(ByteBuffer);
          if (DataCenter.VGA_Engine.AdapterCounts < 100 && DataCenter.VGA_Engine.AdapterCounts != 0)
          {
            DataCenter.SupportVGA = true;
          }
          DataCenter.GPU_TotalCounts = DataCenter.VGA_Engine.AdapterCounts;

          // A reply of at least two bytes sets SupportExVGA from byte 0 and
          // SupportExVGA_OC_Silent_Button from byte 1; a shorter reply leaves both unchanged.
          ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_GetSupportExtVGA);
          if (ByteBuffer != null && ByteBuffer.Length >= 2)
          {
            DataCenter.SupportExVGA = ByteBuffer[0];
            DataCenter.SupportExVGA_OC_Silent_Button = ByteBuffer[1];
          }
        }
        DataCenter._CC_Data.Print("VGA ready");

        // Same engine poll as PreLoading, but a success only clears check, so the pass still
        // counts and sleeps once more before the loop exits. MBSupport 2 readies the server
        // without motherboard monitoring. Any other positive value sets SupportMB and replaces
        // InitFeatures with 3. At most eleven passes run.
        while (check)
        {
          ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Cur);
          if (ByteBuffer != null && ByteBuffer.Length > 1)
          {
            DataCenter.SM_CC_Engine = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(ByteBuffer));
            if (DataCenter.SM_CC_Engine == null)
              DataCenter.SM_CC_Engine = new Struct_CC_Engine();
            if (DataCenter.SM_CC_Engine.MBSupport == 2)
            {
              DataCenter.Server_Ready = true;
              DataCenter.SM_CC_Engine_Ready = true;
              check = false;
            }
            else if (DataCenter.SM_CC_Engine.MBSupport > 0)
            {
              InitFeatures = 3;
              DataCenter.Server_Ready = true;
              DataCenter.SupportMB = true;
              DataCenter.SM_CC_Engine_Ready = true;
              check = false;
            }
          }
          if (DataCenter.SM_CC_Engine != null)
          {
            DataCenter._CC_Data.Print("MB status : " + DataCenter.SM_CC_Engine.MBSupport.ToString(DataCenter.TheCulture));
          }
          // Unloaded's Interrupt surfaces here in Thread.Sleep. The catch below logs it, and the
          // loop goes on to its next pass without the exit test for that pass.
          try
          {
            i += 1;
            Thread.Sleep(200);
            if (i > 10)
            {
              check = false;
              break;
            }
          }
          catch (System.Threading.ThreadInterruptedException)
          {
            DataCenter._CC_Data.Print(string.Format(DataCenter.TheCulture, "Thread '{0}' awoken.", Thread.CurrentThread.Name));
          }
          catch (System.Threading.ThreadAbortException)
          {
            DataCenter._CC_Data.Print(string.Format(DataCenter.TheCulture, "Thread '{0}' aborted.", Thread.CurrentThread.Name));
          }
          finally
          {
            DataCenter._CC_Data.Print(string.Format(DataCenter.TheCulture, "Thread '{0}' executing finally block.", Thread.CurrentThread.Name));
          }
          DataCenter._CC_Data.Print(string.Format(DataCenter.TheCulture, "Thread '{0} finishing normal execution.", Thread.CurrentThread.Name));
        }
        // With no usable reply at all the engine object stays null. The server is still marked
        // ready, but engine data is marked not ready.
        if (DataCenter.SM_CC_Engine == null)
        {
          DataCenter.Server_Ready = true;
          DataCenter.SM_CC_Engine_Ready = false;
        }
        DataCenter._CC_Data.Print("MB ready");
        // First paint of the pies and bars, queued to the UI thread because these controls belong
        // to it. It is skipped when neither source is supported.
        if (DataCenter.SupportMB == true || DataCenter.SupportVGA == true)
        {
          this.Dispatcher.BeginInvoke(new Action(() =>
          {
            // Both sources: Pie_1 shows CPU frequency, Pie_2 GPU core clock and bar_1 CPU
            // temperature. Then either bar_2 takes the socket temperature and bar_3 GPU usage, or
            // bar_2 takes GPU usage and bar_3 is hidden.
            if (DataCenter.SupportMB == true && DataCenter.SupportVGA == true)
            {
              if (DataCenter.SM_CC_Engine != null)
              {
                // The pie angle is frequency divided by base clock and by maximum turbo ratio,
                // times 360. For example, 4500 MHz with a 100 MHz clock and ratio 45 gives 1, a
                // full 360 degrees, and the label shows 4500.
                double cpufrequency = (DataCenter.SM_CC_Engine.CurFreqency / DataCenter.SM_CC_Engine.HWCPUClock / DataCenter.SM_CC_Engine.MaxTruboRatio) * 360;
                Task.Factory.StartNew(() =>
                {
                  Pie_1.ProcessProgress(Convert.ToInt32(cpufrequency), Convert.ToInt32(DataCenter.SM_CC_Engine.CurFreqency), "MHz", true);
                });
              }

              // A zero current core clock skips this pie. Otherwise the angle is current over
              // maximum clock times 360, so 1500 of 2000 MHz gives 270.
              if (DataCenter.VGA_Engine.VGA_Info[0].Clock_Info[0].Cur != 0)
              {
                double gpucoreclock = Convert.ToDouble(DataCenter.VGA_Engine.VGA_Info[0].Clock_Info[0].Cur, DataCenter.TheCulture) / Convert.ToDouble(DataCenter.VGA_Engine.VGA_Info[0].Clock_Info[0].Max, DataCenter.TheCulture) * 360;
                Task.Factory.StartNew(() =>
                {
                  Pie_2.ProcessProgress(Convert.ToInt32(gpucoreclock), Convert.ToInt32(DataCenter.VGA_Engine.VGA_Info[0].Clock_Info[0].Cur), "MHz", true);
                });
              }

              if (DataCenter.SM_CC_Engine != null)
              {
                bCPU_SocketTemp = false;
                // Looks for the first temperature entry with ID 2 and a positive value. Finding
                // one shows the third bar and its subtitle and puts that reading on bar_2.
                // Exceptions for an entry are caught and ignored, and the search moves on to the
                // next index.
                for (int z = 0; z < DataCenter.SM_CC_Engine.TemperatureCounts; z++)
                {
                  try
                  {
                    if ((int)DataCenter.SM_CC_Engine.CurTempID[z] == 2 && DataCenter.SM_CC_Engine.TemperatureValue[z] > 0)
                    {
                      this.text_Subtitle_5.Visibility = Visibility.Visible;
                      this.bar_3.Visibility = Visibility.Visible;
                      bCPU_SocketTemp = true;
                      Task.Factory.StartNew(() =>
                      {
                        bar_2.ProcessProgress(DataCenter.SM_CC_Engine.TemperatureValue[z], DataCenter.CurrentDegree_Temp == 1 ? "°F" : "°C");
                      });
                      break;
                    }
                  }
                  catch
                  {

                  }
                }

                // Without a socket reading the third bar and its subtitle are hidden, and bar_1
                // and bar_2 move to fixed margins of 55 and 59 pixels left, 129 top.
                if (!bCPU_SocketTemp)
                {
                  this.text_Subtitle_5.Visibility = Visibility.Hidden;
                  this.bar_3.Visibility = Visibility.Hidden;
                  this.bar_1.Margin = new Thickness(55, 129, 0, 0);
                  this.bar_2.Margin = new Thickness(59, 129, 0, 0);
                }

                Task.Factory.StartNew(() =>
                {
                  bar_1.ProcessProgress(DataCenter.SM_CC_Engine.TemperatureValue[0], DataCenter.CurrentDegree_Temp == 1 ? "°F" : "°C");
                });
              }
              if (bCPU_SocketTemp)
              {
                Task.Factory.StartNew(() =>
                {
                  bar_3.ProcessProgress(DataCenter.VGA_Engine.VGA_Info[0].Usage, "%");
                });
              }
              else
              {
                Task.Factory.StartNew(() =>
                {
                  bar_2.ProcessProgress(DataCenter.VGA_Engine.VGA_Info[0].Usage, "%");
                });
              }
            }
            else if (DataCenter.SupportMB == true && DataCenter.SupportVGA == false)
            {
              // Motherboard only: Pie_1 shows CPU usage, Pie_2 CPU frequency and bar_1 CPU
              // temperature. CPU fan duty goes to bar_3 when a socket reading exists, otherwise to
              // bar_2.
              if (DataCenter.SM_CC_Engine != null)
              {
                // Usage percent is mapped onto the circle: 50 percent becomes 180 degrees.
                int usage = Convert.ToInt32((DataCenter.SM_CC_Engine.CPUusage[0] * 360.0) / 100.0);
                Task.Factory.StartNew(() =>
                {
                  Pie_1.ProcessProgress(usage, usage, "%", false);
                });
                double cpufrequency = (DataCenter.SM_CC_Engine.CurFreqency / DataCenter.SM_CC_Engine.HWCPUClock / DataCenter.SM_CC_Engine.MaxTruboRatio) * 360;
                Task.Factory.StartNew(() =>
                {
                  Pie_2.ProcessProgress(Convert.ToInt32(cpufrequency), Convert.ToInt32(DataCenter.SM_CC_Engine.CurFreqency), "MHz", true);
                });

                bCPU_SocketTemp = false;
                for (int z = 0; z < DataCenter.SM_CC_Engine.TemperatureCounts; z++)
                {
                  try
                  {
                    if ((int)DataCenter.SM_CC_Engine.CurTempID[z] == 2 && DataCenter.SM_CC_Engine.TemperatureValue[z] > 0)
                    {
                      this.text_Subtitle_5.Visibility = Visibility.Visible;
                      this.bar_3.Visibility = Visibility.Visible;
                      bCPU_SocketTemp = true;
                      Task.Factory.StartNew(() =>
                      {
                        bar_2.ProcessProgress(DataCenter.SM_CC_Engine.TemperatureValue[z], DataCenter.CurrentDegree_Temp == 1 ? "°F" : "°C");
                      });
                      break;
                    }
                  }
                  catch
                  {

                  }
                }

                if (!bCPU_SocketTemp)
                {
                  this.text_Subtitle_5.Visibility = Visibility.Hidden;
                  this.bar_3.Visibility = Visibility.Hidden;
                  this.bar_1.Margin = new Thickness(55, 129, 0, 0);
                  this.bar_2.Margin = new Thickness(59, 129, 0, 0);
                }

                Task.Factory.StartNew(() =>
                {
                  bar_1.ProcessProgress(DataCenter.SM_CC_Engine.TemperatureValue[0], DataCenter.CurrentDegree_Temp == 1 ? "°F" : "°C");
                });
                if (bCPU_SocketTemp)
                {
                  Task.Factory.StartNew(() =>
                  {
                    bar_3.ProcessProgress(DataCenter.SM_CC_Engine.CurFanDuty[0], "%");
                  });
                }
                else
                {
                  Task.Factory.StartNew(() =>
                  {
                    bar_2.ProcessProgress(DataCenter.SM_CC_Engine.CurFanDuty[0], "%");
                  });
                }
              }
            }
            else
            {
              // Graphics only: the third bar is hidden. Pie_1 shows the core clock from
              // Clock_Info[0], Pie_2 the second clock entry, bar_1 GPU usage and bar_2 GPU
              // temperature.
              this.text_Subtitle_5.Visibility = Visibility.Hidden;
              this.bar_3.Visibility = Visibility.Hidden;
              this.bar_1.Margin = new Thickness(55, 129, 0, 0);
              this.bar_2.Margin = new Thickness(59, 129, 0, 0);
              if (DataCenter.VGA_Engine.VGA_Info[0].Clock_Info[0].Cur != 0)
              {
                double gpucoreclock = Convert.ToDouble(DataCenter.VGA_Engine.VGA_Info[0].Clock_Info[0].Cur, DataCenter.TheCulture) / Convert.ToDouble(DataCenter.VGA_Engine.VGA_Info[0].Clock_Info[0].Max, DataCenter.TheCulture) * 360;
                Task.Factory.StartNew(() =>
                {
                  Pie_1.ProcessProgress(Convert.ToInt32(gpucoreclock), Convert.ToInt32(DataCenter.VGA_Engine.VGA_Info[0].Clock_Info[0].Cur), "MHz", true);
                });
              }

              if (DataCenter.VGA_Engine.VGA_Info[0].Clock_Info[1].Cur != 0)
              {
                double gpucoreclock = Convert.ToDouble(DataCenter.VGA_Engine.VGA_Info[0].Clock_Info[1].Cur) / Convert.ToDouble(DataCenter.VGA_Engine.VGA_Info[0].Clock_Info[1].Max) * 360;
                Task.Factory.StartNew(() =>
                {
                  Pie_2.ProcessProgress(Convert.ToInt32(gpucoreclock), Convert.ToInt32(DataCenter.VGA_Engine.VGA_Info[0].Clock_Info[1].Cur), "MHz", true);
                });
              }
              Task.Factory.StartNew(() =>
              {
                bar_1.ProcessProgress(DataCenter.VGA_Engine.VGA_Info[0].Usage, "%");
              });

              Task.Factory.StartNew(() =>
              {
                bar_2.ProcessProgress(DataCenter.VGA_Engine.VGA_Info[0].Temperature_C, DataCenter.CurrentDegree_Temp == 1 ? "°F" : "°C");
              });

            }
          }), (object[])new object[0]);
        }
        DataCenter._CC_Data.Print("Monitor ready");

        // When the ResizableBar registry value exists, a ResizableBar row may be shown. It reads
        // as enabled only when the value is 1.
        if (CS_CommonAPI.C_Registry.IsKeyNameExist("Component\\Engine", "ResizableBar"))
        {
          DataCenter.HaveResizableBar = true;
          DataCenter.ResizableBarEnabled = C_Registry.GetKeyIntValue("Component\\Engine", "ResizableBar") == 1 ? true : false;
        }

        // Second queued action; it runs after the first paint, so bCPU_SocketTemp is already
        // known. Bindings and rows are built only when _CC_Data.bfirst is true. The fan and
        // temperature presence snapshots taken right after become the baseline that ThreadUpdateUI
        // compares against.
        this.Dispatcher.BeginInvoke(new Action(() =>
        {
          try
          {
            if (DataCenter.SupportMB == true || DataCenter.SupportVGA == true)
            {
              if (DataCenter._CC_Data.bfirst == true)
              {
                DataCenter._CC_Data.CreateMonitorBinding();
                DataCenter._CC_Data.CreateData();

                DataCenter._CC_Data.Print("CreateData end");

                GenerateUIData();
                if (DataCenter.SupportMB)
                {
                  OldFanMonitorArray = GetFanMonitorArray();
                  OldTempMonitorArray = GetTempMonitorArray();
                }
              }
              Mouse.OverrideCursor = null;
              DataCenter._CC_Data.Print("CreateBinding End");
            }
          }
          catch (Exception ex)
          {
            DataCenter._CC_Data.Print("CC_Data crash");
            DataCenter._CC_Data.Print(ex.Message);
          }
        }), (object[])new object[0]);

        // Started here only when Loaded found no timer thread; Loaded's restart path covers the
        // other case.
        if (DataCenter.Thread_Timer == null)
        {
          DataCenter.Thread_Timer = new Thread(new ThreadStart(CTimerUpdate.FunTimer));
          DataCenter.Thread_Timer.Start();
          DataCenter._CC_Data.Print("user FunTimer start");
        }
        DataCenter._CC_Data.Print("Process_Timer end");
      }
      catch (Exception ex)
      {
        DataCenter._CC_Data.Print("Process_Timer crash");
        bLoadedFail = true;
        DataCenter._CC_Data.Print(ex.Message);
      }
    }

    /// <summary>
    /// Sets subtitle text and unit tags for the current layout, then rebuilds every row below the
    /// gauges from DataCenter.List_Monitor_BindingData. It must run on the UI thread, after
    /// bCPU_SocketTemp is known, since that flag decides whether the third bar gets a subtitle.
    /// Temperature bars are tagged °C here whatever unit is chosen; ThreadUpdateUI passes the unit
    /// string on each update.
    /// </summary>
    public void GenerateUIData()
    {
      if (DataCenter.SupportMB == true && DataCenter.SupportVGA == true)
      {
        text_Subtitle_1.Text = (this.TryFindResource("T_CPU_Frequency") as string);
        Pie_1._progress.Tag = "MHz";
        text_Subtitle_2.Text = (this.TryFindResource("T_BM_GPUCoreClock") as string);
        Pie_2._progress.Tag = "MHz";
        text_Subtitle_3.Text = (this.TryFindResource("T_BM_CPU_Temperature") as string);
        bar_1.Tag = "°C";

        if (bCPU_SocketTemp)
        {
          text_Subtitle_4.Text = (this.TryFindResource("T_BM_CPU2_Temperature") as string);
          bar_2.Tag = "°C";
          text_Subtitle_5.Text = (this.TryFindResource("T_BM_GPUUsage") as string);
          bar_3.Tag = "%";
        }
        else
        {
          text_Subtitle_4.Text = (this.TryFindResource("T_BM_GPUUsage") as string);
          bar_2.Tag = "%";
        }
      }
      else if (DataCenter.SupportMB == true && DataCenter.SupportVGA == false)
      {
        text_Subtitle_1.Text = (this.TryFindResource("T_CPU_Usage") as string);
        Pie_1._progress.Tag = "%";
        text_Subtitle_2.Text = (this.TryFindResource("T_CPU_Frequency") as string);
        Pie_2._progress.Tag = "MHz";
        text_Subtitle_3.Text = (this.TryFindResource("T_BM_CPU_Temperature") as string);
        bar_1.Tag = "°C";

        if (bCPU_SocketTemp)
        {
          text_Subtitle_4.Text = (this.TryFindResource("T_BM_CPU2_Temperature") as string);
          bar_2.Tag = "°C";
          text_Subtitle_5.Text = (this.TryFindResource("T_CPU_Fan") as string);
          bar_3.Tag = "%";
        }
        else
        {
          text_Subtitle_4.Text = (this.TryFindResource("T_CPU_Fan") as string);
          bar_2.Tag = "%";
        }
      }
      else
      {
        text_Subtitle_1.Text = (this.TryFindResource("T_BM_GPUCoreClock") as string);
        Pie_1._progress.Tag = "MHz";
        text_Subtitle_2.Text = (this.TryFindResource("T_HM_GPUMemClock") as string);
        Pie_2._progress.Tag = "MHz";
        text_Subtitle_3.Text = (this.TryFindResource("T_BM_GPUUsage") as string);
        text_Subtitle_4.Text = (this.TryFindResource("T_BM_GPUTemperature") as string);
        bar_1.Tag = "%";
        bar_2.Tag = "°C";
      }

      // The list and the panel are both cleared and refilled, so a call after CreateMonitorBinding
      // replaces the rows instead of appending. DataCenter.iMonitorCount is not reset here, so the
      // stripe pattern continues from its current value.
      this.List_UIElement.Clear();
      UC_ID_Monitor_Card_Item card = null;
      bool bVoltage = false;
      stack_columns.Children.Clear();
      uc_freeup.Margin = new Thickness(0, -5, 0, 0);
      List_UIElement.Add(uc_freeup);
      foreach (BindingStruct_Commands item in DataCenter.List_Monitor_BindingData)
      {
        switch (item.UIType)
        {
          case EnumUIType.OnlyString:
            {
              // A plain-text item whose title contains the localized ResizableBar label becomes a
              // UC_ID_ResizableBar row, and only when the registry value was found. Its value is
              // replaced by the localized Enabled or Disabled text. Row backgrounds alternate by
              // the parity of iMonitorCount: an odd count gives opacity 0.1, an even one 0.
              if (item.Title != null && item.Title.Contains(Convert.ToString(Application.Current.TryFindResource("T_HM_ResizableBar"))))
              {
                if (DataCenter.HaveResizableBar)
                {
                  var uc_id_card = new UC_ID_ResizableBar();
                  item.CurValue = DataCenter.ResizableBarEnabled ? (Application.Current.TryFindResource("T_HM_Enabled") as string) : (Application.Current.TryFindResource("T_HM_Disabled") as string);
                  item.bg_Opacity = DataCenter.iMonitorCount % 2 > 0 ? 0.1 : 0;
                  uc_id_card.DataContext = item;
                  uc_id_card.Tag = item.Index;
                  DataCenter.iMonitorCount++;
                  List_UIElement.Add(uc_id_card);
                }
              }
              else
              {
                card = new UC_ID_Monitor_Card_Item();
                // An IGP_Ratio row shows a different binding item: the one at this item's
                // TargetArrayIndex.
                if (item.TargetFeatures == EnumFeatures.IGP_Ratio)
                {
                  card.DataContext = DataCenter.List_Monitor_BindingData[item.TargetArrayIndex];
                }
                else
                {
                  card.DataContext = item;
                }
                card.Tag = item.Index;
                card.br_Background.Opacity = DataCenter.iMonitorCount % 2 > 0 ? 0.1 : 0;
                DataCenter.iMonitorCount++;
                List_UIElement.Add(card);
              }
            }
            break;
          case EnumUIType.Setting_String:
            card = new UC_ID_Monitor_Card_Item();
            card.DataContext = item;
            card.Tag = item.Index;
            card.br_Background.Opacity = DataCenter.iMonitorCount % 2 > 0 ? 0.1 : 0;
            DataCenter.iMonitorCount++;
            List_UIElement.Add(card);
            break;

          // Only the first Setting_Icon item expands into voltage rows; bVoltage stops later ones.
          // Each entry of AList_CC_BD_Voltage[0] whose engine reading is positive becomes one
          // card, and entries without a reading are skipped.
          case EnumUIType.Setting_Icon:
            {
              if (bVoltage == false && DataCenter.SM_CC_Engine != null)
              {
                List<BindingStruct_Voltage> listtemp = new List<BindingStruct_Voltage>();
                listtemp = DataCenter.AList_CC_BD_Voltage[0].ToList();
                int iMonitorCount = 0;
                while (listtemp.Count > 0 && iMonitorCount < DataCenter.AList_CC_BD_Voltage[0].Count)
                {
                  card = new UC_ID_Monitor_Card_Item();
                  if (DataCenter.SM_CC_Engine.VoltageItem[DataCenter.AList_CC_BD_Voltage[0][iMonitorCount].TargetArrayIndex].CurVol > 0)
                  {
                    // listtemp is a working copy. The first remaining entry with the same
                    // TargetArrayIndex is copied into a new BindingStruct_Voltage and then
                    // removed, so two entries that share an index match successive copies, not the
                    // same one.
                    int index = listtemp.FindIndex(a => a.TargetArrayIndex == DataCenter.AList_CC_BD_Voltage[0][iMonitorCount].TargetArrayIndex);
                    BindingStruct_Voltage boltemp = new BindingStruct_Voltage();
                    boltemp.CurVoltage = listtemp[index].CurVoltage;
                    boltemp.CurVoltageName = listtemp[index].CurVoltageName;

                    // Index 30 takes the localized m_DRAM_V name when slot 29 has no positive
                    // reading.
                    if (DataCenter.AList_CC_BD_Voltage[0][iMonitorCount].TargetArrayIndex == 30 && DataCenter.SM_CC_Engine.VoltageItem[29].CurVol <= 0)
                      boltemp.CurVoltageName = this.TryFindResource("m_DRAM_V") as string;

                    boltemp.MonitorUint = listtemp[index].MonitorUint;
                    card.list_voltage = boltemp;
                    // The card's TargetArrayIndex is the position in AList_CC_BD_Voltage[0], not
                    // the engine slot.
                    card.TargetArrayIndex = iMonitorCount;
                    listtemp.Remove(listtemp[index]);
                    card.br_Background.Opacity = DataCenter.iMonitorCount % 2 > 0 ? 0.1 : 0;
                    DataCenter.iMonitorCount++;
                    card.DataContext = item;
                    List_UIElement.Add(card);
                  }
                  iMonitorCount++;
                }
                bVoltage = true;
              }
            }
            break;
        }
      }
      // Rows are added to the panel only after the whole list is built.
      foreach (UIElement item in this.List_UIElement)
      {
        this.stack_columns.Children.Add(item);
      }
    }
    /// <summary>
    /// Refreshes every reading once. Gauge updates are queued to the UI thread per layout. Binding
    /// values are written on the calling thread, then each card refreshes itself and the presence
    /// flags are compared. A final queued step hides the overlay. Nothing runs after Process_Timer
    /// has failed.
    /// </summary>
    internal void ThreadUpdateUI()
    {
      if (!bLoadedFail)
      {
        if (DataCenter.SupportMB == true && DataCenter.SupportVGA == true)
        {
          this.Dispatcher.BeginInvoke(new Action(delegate ()
          {
            try
            {
              // Empty pie tags get the unit this layout shows.
              if (string.IsNullOrWhiteSpace(Pie_1.Tag?.ToString() ?? ""))
              {
                Pie_1.Tag = "MHz";
              }
              if (string.IsNullOrWhiteSpace(Pie_2.Tag?.ToString() ?? ""))
              {
                Pie_2.Tag = "MHz";
              }
              if (DataCenter.SM_CC_Engine != null)
              {
                // A zero current CPU ratio leaves Pie_1 untouched. A zero base clock or turbo
                // ratio sets the angle to 0 instead of dividing.
                if (DataCenter.SM_CC_Engine.CurCPURatio[0] != 0)
                {
                  Pie_1._progress.Value = (DataCenter.SM_CC_Engine.HWCPUClock > 0 && DataCenter.SM_CC_Engine.MaxTruboRatio > 0) ? Math.Round(Convert.ToDouble(DataCenter.SM_CC_Engine.CurFreqency / DataCenter.SM_CC_Engine.HWCPUClock / DataCenter.SM_CC_Engine.MaxTruboRatio, DataCenter.TheCulture) * 360) : 0;
                  Pie_1._text_value.Text = DataCenter.SM_CC_Engine.CurFreqency.ToString("0", DataCenter.TheCulture);
                }
              }

              if (DataCenter.VGA_Engine.VGA_Info != null)
              {
                if (DataCenter.VGA_Engine.VGA_Info[0].Clock_Info != null)
                {
                  if (DataCenter.VGA_Engine.VGA_Info[0].Clock_Info[0].Cur != 0)
                  {
                    Pie_2._progress.Value = Math.Round(Convert.ToDouble(DataCenter.VGA_Engine.VGA_Info[0].Clock_Info[0].Cur, DataCenter.TheCulture) / Convert.ToDouble(DataCenter.VGA_Engine.VGA_Info[0].Clock_Info[0].Max, DataCenter.TheCulture) * 360);
                    Pie_2._text_value.Text = DataCenter.VGA_Engine.VGA_Info[0].Clock_Info[0].Cur.ToString("0", DataCenter.TheCulture);
                  }
                }
              }
              if (DataCenter.SM_CC_Engine != null)
              {
                // Bar updates take a Celsius value, a Fahrenheit value or -1 when Celsius is
                // chosen, a unit and a mode. In integer math 45 °C gives 45*9/5+32 = 113 °F, and
                // 37 °C gives 333/5 = 66, plus 32, so 98 °F.
                bar_1.ThreadUpdateUI((int)DataCenter.SM_CC_Engine.TemperatureValue[0], DataCenter.CurrentDegree_Temp == 1 ? (int)DataCenter.SM_CC_Engine.TemperatureValue[0] * 9 / 5 + 32 : -1, DataCenter.CurrentDegree_Temp == 1 ? "°F" : "°C", "");
              }

              if (bCPU_SocketTemp)
              {
                if (DataCenter.SM_CC_Engine != null)
                {
                  for (int z = 0; z < DataCenter.SM_CC_Engine.TemperatureCounts; z++)
                  {
                    try
                    {
                      // The first ID 2 entry is used even when its value is not positive, unlike
                      // the search in the first paint.
                      if ((int)DataCenter.SM_CC_Engine.CurTempID[z] == 2)
                      {
                        bar_2.ThreadUpdateUI((int)DataCenter.SM_CC_Engine.TemperatureValue[z], DataCenter.CurrentDegree_Temp == 1 ? (int)DataCenter.SM_CC_Engine.TemperatureValue[z] * 9 / 5 + 32 : -1, DataCenter.CurrentDegree_Temp == 1 ? "°F" : "°C", "");
                        break;
                      }
                    }
                    catch
                    {

                    }
                  }
                }

                if (DataCenter.VGA_Engine.VGA_Info != null)
                {
                  // GPU usage goes to bar_3 when a socket temperature occupies bar_2, otherwise to
                  // bar_2, matching the first paint and GenerateUIData.
                  bar_3.ThreadUpdateUI((int)DataCenter.VGA_Engine.VGA_Info[0].Usage, -1, "", "usage");
                }
              }
              else
              {
                if (DataCenter.VGA_Engine.VGA_Info != null)
                {
                  bar_2.ThreadUpdateUI((int)DataCenter.VGA_Engine.VGA_Info[0].Usage, -1, "", "usage");
                }
              }
            }
            catch (Exception ex)
            {
              DataCenter._CC_Data.Print("Monitor Thread Update Error 1 : " + ex.Message);
            }
          }), (object[])new object[0]);
        }
        else if (DataCenter.SupportMB == true && DataCenter.SupportVGA == false)
        {
          // Motherboard-only updates run only once engine data exists.
          if (DataCenter.SM_CC_Engine != null)
          {
            this.Dispatcher.BeginInvoke(new Action(delegate ()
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
                Pie_1._progress.Value = Math.Round((DataCenter.SM_CC_Engine.CPUusage[0] * 360.0) / 100.0);
                Pie_1._text_value.Text = DataCenter.SM_CC_Engine.CPUusage[0].ToString("0", DataCenter.TheCulture);
                double cpufrequency = (DataCenter.SM_CC_Engine.HWCPUClock > 0 && DataCenter.SM_CC_Engine.MaxTruboRatio > 0) ? (DataCenter.SM_CC_Engine.CurFreqency / DataCenter.SM_CC_Engine.HWCPUClock / DataCenter.SM_CC_Engine.MaxTruboRatio) * 360 : 0;
                Pie_2._progress.Value = Math.Round(cpufrequency);
                Pie_2._text_value.Text = DataCenter.SM_CC_Engine.CurFreqency.ToString("0", DataCenter.TheCulture);
                // bar_1 takes its Celsius value from DataCenter.CPU_TempC and its Fahrenheit value
                // from TemperatureValue[0].
                bar_1.ThreadUpdateUI(DataCenter.CPU_TempC, DataCenter.CurrentDegree_Temp == 1 ? (int)DataCenter.SM_CC_Engine.TemperatureValue[0] * 9 / 5 + 32 : -1, DataCenter.CurrentDegree_Temp == 1 ? "°F" : "°C", "");

                if (bCPU_SocketTemp)
                {
                  for (int z = 0; z < DataCenter.SM_CC_Engine.TemperatureCounts; z++)
                  {
                    try
                    {
                      if ((int)DataCenter.SM_CC_Engine.CurTempID[z] == 2)
                      {
                        bar_2.ThreadUpdateUI((int)DataCenter.SM_CC_Engine.TemperatureValue[z], DataCenter.CurrentDegree_Temp == 1 ? (int)DataCenter.SM_CC_Engine.TemperatureValue[z] * 9 / 5 + 32 : -1, DataCenter.CurrentDegree_Temp == 1 ? "°F" : "°C", "");
                        break;
                      }
                    }
                    catch (Exception ex)
                    {
                      DataCenter._CC_Data.Print("Monitor Thread Update Error 2-1 : " + ex.Message);
                    }
                  }
                  // CPU fan duty follows the same slot rule: bar_3 with a socket temperature,
                  // bar_2 without.
                  bar_3.ThreadUpdateUI((int)DataCenter.SM_CC_Engine.CurFanDuty[0], -1, "", "");
                }
                else
                {
                  bar_2.ThreadUpdateUI((int)DataCenter.SM_CC_Engine.CurFanDuty[0], -1, "", "");
                }
              }
              catch (Exception ex)
              {
                DataCenter._CC_Data.Print("Monitor Thread Update Error 2 : " + ex.Message);
              }
            }), (object[])new object[0]);
          }
        }
        else
        {
          // Graphics-only updates need VGA_Info. Pie_1 follows the first clock entry and Pie_2 the
          // second, each skipped while its current value is 0.
          if (DataCenter.VGA_Engine.VGA_Info != null)
          {
            this.Dispatcher.BeginInvoke(new Action(delegate ()
            {
              try
              {
                if (string.IsNullOrWhiteSpace(Pie_1.Tag?.ToString() ?? ""))
                {
                  Pie_1.Tag = "MHz";
                }
                if (string.IsNullOrWhiteSpace(Pie_2.Tag?.ToString() ?? ""))
                {
                  Pie_2.Tag = "%";
                }
                if (DataCenter.VGA_Engine.VGA_Info[0].Clock_Info != null)
                {
                  if (DataCenter.VGA_Engine.VGA_Info[0].Clock_Info[0].Cur != 0)
                  {
                    Pie_1._progress.Value = Math.Round(Convert.ToDouble(DataCenter.VGA_Engine.VGA_Info[0].Clock_Info[0].Cur, DataCenter.TheCulture) / Convert.ToDouble(DataCenter.VGA_Engine.VGA_Info[0].Clock_Info[0].Max, DataCenter.TheCulture) * 360);
                    Pie_1._text_value.Text = DataCenter.VGA_Engine.VGA_Info[0].Clock_Info[0].Cur.ToString("0", DataCenter.TheCulture);
                  }

                  if (DataCenter.VGA_Engine.VGA_Info[0].Clock_Info[1].Cur != 0)
                  {

                    Pie_2._progress.Value = Math.Round(Convert.ToDouble(DataCenter.VGA_Engine.VGA_Info[0].Clock_Info[1].Cur) / Convert.ToDouble(DataCenter.VGA_Engine.VGA_Info[0].Clock_Info[1].Max) * 360);
                    Pie_2._text_value.Text = DataCenter.VGA_Engine.VGA_Info[0].Clock_Info[1].Cur.ToString("0", DataCenter.TheCulture);
                  }
                }
                bar_1.ThreadUpdateUI((int)DataCenter.VGA_Engine.VGA_Info[0].Usage, -1, "", "usage");
                bar_2.ThreadUpdateUI((int)DataCenter.VGA_Engine.VGA_Info[0].Temperature_C, DataCenter.CurrentDegree_Temp == 1 ? (int)DataCenter.VGA_Engine.VGA_Info[0].Temperature_C * 9 / 5 + 32 : -1, DataCenter.CurrentDegree_Temp == 1 ? "°F" : "°C", "");
              }
              catch (Exception ex)
              {
                DataCenter._CC_Data.Print("Monitor Thread Update Error 3 : " + ex.Message);
              }
            }), (object[])new object[0]);
          }
        }
        // Writes fresh values into the shared binding items. Each item is guarded on its own, so
        // an exception on one row is logged and the rest still update.
        if (DataCenter.List_Monitor_BindingData != null)
        {
          for (int j = 0; j < DataCenter.List_Monitor_BindingData.Count; j++)
          {
            try
            {
              switch (DataCenter.List_Monitor_BindingData[j].TargetFeatures)
              {

                // Refreshes every voltage entry whose engine reading is positive, with four
                // decimals, so 1.2 becomes "1.2000". Entries without a reading keep their previous
                // text.
                case EnumFeatures.GroupVoltage:
                  {
                    if (DataCenter.SM_CC_Engine != null && DataCenter.AList_CC_BD_Voltage != null)
                    {
                      for (int i = 0; i < DataCenter.AList_CC_BD_Voltage[0].Count; i++)
                      {
                        if (DataCenter.SM_CC_Engine.VoltageItem[DataCenter.AList_CC_BD_Voltage[0][i].TargetArrayIndex].CurVol > 0)
                          DataCenter.AList_CC_BD_Voltage[0][i].CurVoltage = DataCenter.SM_CC_Engine.VoltageItem[DataCenter.AList_CC_BD_Voltage[0][i].TargetArrayIndex].CurVol.ToString("0.0000", DataCenter.TheCulture);
                      }
                    }
                    break;
                  }
                case EnumFeatures.Voltage:
                  {
                    // Two-step lookup: the item's TargetArrayIndex picks the voltage entry, and
                    // that entry's own TargetArrayIndex picks the engine slot.
                    this.GetTArrayIndex = DataCenter.List_Monitor_BindingData[j].TargetArrayIndex;
                    if (DataCenter.SM_CC_Engine != null && DataCenter.AList_CC_BD_Voltage != null)
                    {
                      if (DataCenter.SM_CC_Engine.VoltageItem[DataCenter.AList_CC_BD_Voltage[0][this.GetTArrayIndex].TargetArrayIndex].CurVol > 0)
                      {
                        DataCenter.AList_CC_BD_Voltage[0][this.GetTArrayIndex].CurVoltage = DataCenter.SM_CC_Engine.VoltageItem[DataCenter.AList_CC_BD_Voltage[0][this.GetTArrayIndex].TargetArrayIndex].CurVol.ToString("0.0000", DataCenter.TheCulture);
                      }
                    }
                    break;
                  }
                case EnumFeatures.CPU_Frequency:
                  {
                    if (DataCenter.SM_CC_Engine != null)
                    {
                      DataCenter.List_Monitor_BindingData[j].CurValue = string.Format(DataCenter.TheCulture, "{0:0}", DataCenter.SM_CC_Engine.CurFreqency);
                    }
                    break;
                  }
                case EnumFeatures.CPU_Temperature:
                  {
                    if (DataCenter.SM_CC_Engine != null)
                    {
                      DataCenter.List_Monitor_BindingData[j].CurValue = DataCenter.CPU_TempC.ToString(DataCenter.TheCulture);
                      DataCenter.List_Monitor_BindingData[j].CurValue2 = DataCenter.CPU_TempF.ToString(DataCenter.TheCulture);
                    }
                  }
                  break;
                case EnumFeatures.DRAM_Frequency:
                  {
                    if (DataCenter.SM_CC_Engine != null)
                    {
                      DataCenter.List_Monitor_BindingData[j].CurValue = string.Format(DataCenter.TheCulture, "{0:0}", DataCenter.SM_CC_Engine.DRAMFrequency);
                    }
                    break;
                  }
                case EnumFeatures.MB_Temperature:
                case EnumFeatures.DRAM_Temperature:
                  {
                    if (DataCenter.SM_CC_Engine != null)
                    {
                      // The chosen unit decides the value: with Fahrenheit, 40 becomes 40*9/5+32 =
                      // 104. "{0:0}" prints it without decimals. CurUnit is updated even when
                      // engine data is missing.
                      DataCenter.List_Monitor_BindingData[j].CurValue = string.Format(DataCenter.TheCulture, "{0:0}", DataCenter.CurrentDegree_Temp == 1 ? DataCenter.SM_CC_Engine.TemperatureValue[DataCenter.List_Monitor_BindingData[j].TargetArrayIndex] * 9 / 5 + 32 : DataCenter.SM_CC_Engine.TemperatureValue[DataCenter.List_Monitor_BindingData[j].TargetArrayIndex]);
                    }
                    DataCenter.List_Monitor_BindingData[j].CurUnit = DataCenter.CurrentDegree_Temp == 1 ? " °F" : " °C";
                  }
                  break;
                case EnumFeatures.IGP_Frequency:
                  {
                    if (DataCenter.SM_CC_Engine != null)
                    {
                      DataCenter.List_Monitor_BindingData[j].CurValue = string.Format(DataCenter.TheCulture, "{0:0}", DataCenter.SM_CC_Engine.IGPFrequency);
                    }
                    break;
                  }
                case EnumFeatures.FAN_CPU:
                case EnumFeatures.FAN_PUMP:
                case EnumFeatures.FAN_SYS:
                case EnumFeatures.FAN_Chipset:
                case EnumFeatures.FAN_MOS:
                  {
                    if (DataCenter.SM_CC_Engine != null)
                    {
                      // Fan speeds are printed without decimals, after a leading space.
                      DataCenter.List_Monitor_BindingData[j].CurValue = string.Format(DataCenter.TheCulture, " {0:0}", DataCenter.SM_CC_Engine.CurFanSpeed[DataCenter.List_Monitor_BindingData[j].TargetArrayIndex]);
                    }
                  }
                  break;
                case EnumFeatures.FAN_W_FLOW:
                  {
                    if (DataCenter.SM_CC_Engine != null)
                    {
                      float fTemp = DataCenter.SM_CC_Engine.CurFanSpeed[DataCenter.List_Monitor_BindingData[j].TargetArrayIndex];
                      // When OtherStatus[10] is 1 the flow value shows two decimals, otherwise
                      // one.
                      if (DataCenter.SM_CC_Engine.OtherStatus[10] == 1)
                      {
                        DataCenter.List_Monitor_BindingData[j].CurValue = string.Format(DataCenter.TheCulture, " {0:0.00}", fTemp == 0.001 ? 0f : fTemp);
                      }
                      else
                      {
                        DataCenter.List_Monitor_BindingData[j].CurValue = string.Format(DataCenter.TheCulture, " {0:0.0}", fTemp);
                      }
                    }
                  }
                  break;
                case EnumFeatures.VGA_Temperature:
                  DataCenter.List_Monitor_BindingData[j].CurValue = this.GetTempC.ToString(DataCenter.TheCulture);
                  // Fahrenheit is the rounded value of GetTempC*9/5.0, plus 32: for 50 that is 90
                  // + 32 = 122.
                  DataCenter.List_Monitor_BindingData[j].CurValue2 = ((Math.Round(GetTempC * 9 / 5.0) + 32.0).ToString(DataCenter.TheCulture));
                  break;
              }

              if (DataCenter.List_Monitor_BindingData[j].TargetFeatures == EnumFeatures.VGA_FAN_RPM)
              {
                // TargetArrayIndex packs adapter and fan: the hundreds pick the adapter and the
                // remainder the fan, so 102 reads fan 2 of adapter 1.
                int iVGAIndex = DataCenter.List_Monitor_BindingData[j].TargetArrayIndex / 100;
                int iFANIndex = DataCenter.List_Monitor_BindingData[j].TargetArrayIndex % 100;
                if (DataCenter.VGA_Engine.VGA_Info != null)
                {
                  DataCenter.List_Monitor_BindingData[j].CurValue = DataCenter.VGA_Engine.VGA_Info[iVGAIndex].FAN_RPM[iFANIndex].ToString(DataCenter.TheCulture);
                }
              }
            }
            catch (Exception ex)
            {
              DataCenter._CC_Data.Print("Monitor Thread Update Error 4 : " + ex.Message);
            }
          }
        }
        // Each card pulls the values just written into its binding item.
        foreach (UIElement item in this.List_UIElement)
        {
          if (item is UC_ID_Monitor_Card_Item)
          {
            (item as UC_ID_Monitor_Card_Item).ThreadUpdateUI();
          }
        }
        // Sensor-layout check for motherboard data. When any of the 15 fan or temperature slots
        // gains or loses a positive reading, the bindings and rows are rebuilt on the UI thread
        // behind the loading overlay. With the short-circuit OR, the temperature flags are
        // compared and copied only on a tick where the fan flags are unchanged.
        if (DataCenter.SupportMB)
        {
          try
          {
            NewFanMonitorArray = GetFanMonitorArray();
            NewTempMonitorArray = GetTempMonitorArray();

            if (NewTempMonitorArray.Length > 0)
            {
              if (CheckFanMonitor() == false || CheckTempMonitor() == false)
              {
                this.Dispatcher.BeginInvoke(new Action(delegate ()
                {
                  try
                  {
                    // Clearing voltageUpdate keeps the overlay up in the final step below until
                    // the flag is set true again.
                    voltageUpdate = false;
                    this.Grid_MonitorWait.Visibility = Visibility.Visible;
                    this.story.Begin();
                    DataCenter._CC_Data.CreateMonitorBinding();
                    GenerateUIData();
                  }
                  catch (Exception ex)
                  {
                    DataCenter._CC_Data.Print("Monitor Thread Update Error 6 : " + ex.Message);
                  }
                }), (object[])new object[0]);
              }
            }
          }
          catch (Exception ex)
          {
            DataCenter._CC_Data.Print("Monitor Thread Update Error 5 : " + ex.Message);
          }
        }
        // Final queued step. Without motherboard data the overlay is hidden on the first update;
        // with it, the overlay stays until voltageUpdate is true.
        this.Dispatcher.BeginInvoke(new Action(delegate ()
        {
          if (DataCenter.SupportMB)
          {
            if (Grid_MonitorWait.Visibility == Visibility.Visible && voltageUpdate)
            {
              Grid_MonitorWait.Visibility = Visibility.Hidden;
              story.Stop();
            }
          }
          else
          {
            if (Grid_MonitorWait.Visibility == Visibility.Visible)
            {
              Grid_MonitorWait.Visibility = Visibility.Hidden;
              story.Stop();
            }
          }
        }), (object[])new object[0]);
      }
    }
    /// <summary>
    /// Returns 1 for each of the first 15 slots whose fan speed is above zero, so speeds {1200, 0,
    /// 850, ...} give {1, 0, 1, ...}. With no engine data all 15 flags are 0.
    /// </summary>
    public int[] GetFanMonitorArray()
    {
      int[] nArray = new int[15];
      if (DataCenter.SM_CC_Engine != null)
      {
        for (int i = 0; i < 15; i++)
        {
          nArray[i] = DataCenter.SM_CC_Engine.CurFanSpeed[i] > 0 ? 1 : 0;
        }
      }
      return nArray;
    }

    /// <summary>
    /// Same presence flags for the first 15 temperature slots; a reading of 0 or below counts as
    /// absent.
    /// </summary>
    public int[] GetTempMonitorArray()
    {
      int[] nArray = new int[15];
      if (DataCenter.SM_CC_Engine != null)
      {
        for (int i = 0; i < 15; i++)
        {
          nArray[i] = DataCenter.SM_CC_Engine.TemperatureValue[i] > 0 ? 1 : 0;
        }
      }
      return nArray;
    }

    /// <summary>
    /// Returns true when the newest fan flags match the baseline. On a difference it copies the new
    /// flags into the baseline and returns false, so one change triggers one rebuild. A null new
    /// array or an exception also gives false.
    /// </summary>
    public bool CheckFanMonitor()
    {
      bool bRet = false;
      try
      {
        if (this.NewFanMonitorArray != null)
        {
          bRet = this.NewFanMonitorArray.SequenceEqual(OldFanMonitorArray);
          if (bRet == false)
          {
            Array.Copy(NewFanMonitorArray, OldFanMonitorArray, 15);
          }
        }
      }
      catch (Exception ex)
      {
        DataCenter._CC_Data.Print("CheckFanMonitor : " + ex.Message);
      }
      return bRet;
    }

    /// <summary>
    /// Same comparison for temperature flags: returns false and updates the baseline on any
    /// difference.
    /// </summary>
    public bool CheckTempMonitor()
    {
      bool bRet = false;
      try
      {
        if (this.NewTempMonitorArray != null)
        {
          bRet = this.NewTempMonitorArray.SequenceEqual(OldTempMonitorArray);
        }
        if (bRet == false)
        {
          Array.Copy(NewTempMonitorArray, OldTempMonitorArray, 15);
        }

      }
      catch (Exception ex)
      {
        DataCenter._CC_Data.Print("CheckTempMonitor : " + ex.Message);
      }

      return bRet;
    }

  }
}
