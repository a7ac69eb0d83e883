/*
 * Drives liquid-cooler hardware of several series from one object: K, S and D units through
 * device_7ZW0 and device_S360, and P units through a separate helper process that this code
 * downloads, verifies, installs and relaunches. The Init methods read LCD and fan settings from
 * the registry, push them to the device and set the init flags. LaunchThreadMonitor then starts
 * either the P watchdog loop or the polling loop, which feeds Refresh_Engine_CurData values to the
 * device. Most setter methods pause that loop by clearing DataCenter.bIsMonitorRun, take the
 * shared MCU mutex for one exchange, then restore the flag.
 */
using CS_CommonAPI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Management;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Timers;

namespace API_Coreliquid
{
    /// <summary>
    /// State in this class is touched by several threads: the caller, the monitor or watchdog
    /// thread, the weather timer and the registry watcher callback. Coordination relies on
    /// DataCenter flags and the DataCenter.IntPtr_MCU mutex, not on locks. LaunchThreadMonitor and
    /// ReleaseThreadMonitor read Pinit through DataCenter._Coreliquid, and GetMonitor reads fan
    /// data the same way, so those members assume this object is the instance stored there.
    /// </summary>
    internal class C_Coreliquid
    {
        /// <summary>
        /// Used for fan control and cooler status on every series, because the monitor loop and the
        /// fan setters call its FanControl regardless of which init flag is set. It also drives the
        /// OLED screen of the K series, where it is the only device object involved.
        /// </summary>
        internal PELRAVEL_7ZW0Led device_7ZW0 = new PELRAVEL_7ZW0Led();
        /// <summary>
        /// LCD driver for the S and D series. Most calls into it are guarded by Sinit or Dinit, but
        /// CheckLEDControl calls SetSyncMode and GetDeviceInfo on it without that guard, and InitS,
        /// InitD and LCDInit_D call Init on it to set those flags in the first place.
        /// </summary>
        internal C_S360_DeviceControl device_S360 = new C_S360_DeviceControl();

        /// <summary>
        /// Used only by InitP to probe HID devices by index. Each probe is closed again right after
        /// its name is read, so no handle from this object stays open once InitP returns.
        /// </summary>
        internal Class_P13_Coreliquid device_P13 = new Class_P13_Coreliquid();

        /// <summary>
        /// Request passed unchanged to DataCenter.Transfer_ToAPI("Engine", ...) in
        /// Refresh_Engine_CurData. The reply is expected to be JSON text that deserialises into
        /// Struct_CC_Engine; the bytes themselves are not interpreted here.
        /// </summary>
        internal byte[] CMD_CC_Engine_GetCurData = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x00, 0x01 };

        internal byte[] CMD_VGA_Engine_GetCurDataV2 = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x00, 0x04 };

        /// <summary>
        /// Both thread fields are null while no thread of that kind exists. LaunchThreadMonitor
        /// creates a thread only when its field is null, and ReleaseThreadMonitor joins it and sets
        /// the field back to null, so a later launch starts a fresh thread instead of reusing a
        /// finished one.
        /// </summary>
        internal Thread Thread_Monitor = null;

        internal Thread Thread_CheckP13 = null;

        /// <summary>
        /// Holds the result of the most recent WaitForSingleObject call on the MCU mutex. Every
        /// acquisition in this class writes it and reads it immediately afterwards, on whichever
        /// thread happens to be running that method at the time.
        /// </summary>
        internal uint WaitStatus = 0x00;

        /// <summary>
        /// Fan curve table. The first index is a fan slot (0–4), the second a curve point (0–6),
        /// and the last index is 0 for temperature and 1 for duty. SetFanControl and GetFanControl
        /// map slots 0, 1 and 2 to Fan1–Fan3, slot 3 to Fan5 and slot 4 to Fan4, so Fan_SetData[3,
        /// 2, 1] is the duty of Fan5's third point. UpdateCoolingWizardData fills all 70 bytes at
        /// once with Buffer.BlockCopy in row-major order.
        /// </summary>
        internal byte[,,] Fan_SetData = new byte[5, 7, 2];
        /// <summary>
        /// Model code copied from PELRAVEL_7ZW0Led.ModelIndex after a successful fan init and
        /// mirrored to the registry; it stays -1 until then. Only InitK turns it into a ModelSeries
        /// value, mapping 0x31, 0x30 and 0x32 to 1, 2 and 3 and leaving any other code unmapped.
        /// </summary>
        internal int ModelIndex = -1;

        public enum Enum_OLED_HWMonitorOffset
        {
            CPU_Freq,
            CPU_Temp,
            GPU_MemoryFrequency,
            GPU_Usage,
            FAN_PUMP,
            FAN_RADIATOR,
            FAN_CPUMOS,
            Enum_Maximum
        }

        /// <summary>
        /// K360_螢幕及風扇控制初始化
        /// </summary>
        public bool init = false;

        /// <summary>
        /// S360系列初始化
        /// </summary>
        public bool Sinit = false;

        /// <summary>
        /// D360系列初始化
        /// </summary>
        public bool Dinit = false;

        /// <summary>
        /// M5系列初始化
        /// </summary>
        public bool Pinit = false;

        /// <summary>
        /// 風扇初始化
        /// </summary>
        public bool Faninit = false;

        /// <summary>
        /// 標記首次監控數據
        /// </summary>
        public bool FirstInit = true;

        /// <summary>
        /// 支援HWM13_14
        /// </summary>
        public bool Support1314 = false;

        /// <summary>
        /// 護者系列
        /// 1為K360開頭
        /// 2為S360開頭
        /// 3為Orientation
        /// 4為S280
        /// 5為S360
        /// 6為S360(MEG)
        /// 7為D240
        /// 8為D360
        /// </summary>
        public int ModelSeries = -1;

        /// <summary>
        /// 監控AIDA是否控制LED
        /// </summary>
        public bool bAIDAControl = false;

        /// <summary>
        /// xml LCD control mode
        /// 0 = Not show EZConn
        /// 1 = default (Only PELRAVEL Center)
        /// 2 = Sync mode (PELRAVEL Center、Mystic Light)
        /// 3 = Manual mode
        /// </summary>
        public uint syncMode = 0x01;

        /// <summary>
        /// Created once in the constructor. Its EventArrived handler runs CheckLEDControl whenever
        /// the watched registry value changes, on the watcher's callback thread rather than on the
        /// thread that built this object.
        /// </summary>
        private ManagementEventWatcher LEDControlWatcher = null;

        /// <summary>
        /// 設定模式是否成功
        /// </summary>
        public bool bResult = false;

        /// <summary>
        /// 記錄重試次數
        /// </summary>
        public int iRetryConnect = 0;

        /// <summary>
        /// 倒數3小時更新天氣資訊
        /// </summary>
        private System.Timers.Timer _timerWeather = null;

        /// <summary>
        /// PSU數量
        /// </summary>
        public int PSU_Count = 0;

        /// <summary>
        /// retry check
        /// </summary>
        private int retryCount = 0;
        /// <summary>
        /// Retry budget for the device loops in InitK. retryCount is a field and is reset only when
        /// a loop gives up, so attempts used by one loop before it finally succeeds are subtracted
        /// from the attempts left for the next loop in the same call and in later calls.
        /// </summary>
        private int retryCountTarget = 50;

        /// <summary>
        /// engine CurrentTick check
        /// </summary>
        private ulong checkTick = 0;
        /// <summary>
        /// errorCount and checkTick together detect a stalled engine in Refresh_Engine_CurData:
        /// checkTick keeps the last CurrentTick seen, and errorCount counts consecutive replies
        /// whose tick did not move since that value was stored.
        /// </summary>
        private int errorCount = 0;

        /// <summary>
        /// Prepares the registry plumbing used by later init calls: it makes sure the LCD control
        /// value exists, subscribes to changes of that value and writes IsRunning as 0. No device
        /// is opened here, so the flags init, Sinit, Dinit and Pinit all keep their false defaults
        /// until an Init method runs.
        /// </summary>
        internal C_Coreliquid()
        {
            // The DC_Launch budget in Refresh_Engine_CurData stops resending once this counter
            // reaches 10; zeroing it here gives each newly constructed instance the full budget
            // again.
            DataCenter.iMonitorFailCount = 0;

            // The WQL query names an absolute HKLM key built from DataCenter.ComponentName, while
            // the C_Registry calls use the relative path Component\Coreliquid\LCD; change events
            // only arrive if both resolve to the same key. Backslashes appear doubled inside the
            // query text because WQL string literals escape them, which is why the C# source shows
            // four per separator.
            if (LEDControlWatcher == null)
            {
                //如果沒有找到MSI Control註冊表則建立一個
                if (!CS_CommonAPI.C_Registry.IsKeyNameExist("Component\\Coreliquid\\LCD", "PELRAVELControl"))
                {
                    // A fresh install gets "1", the value CheckLEDControl treats as clearing
                    // bAIDAControl, so by default InitD goes on to perform the full LCD setup in
                    // LCDInit_D.
                    CS_CommonAPI.C_Registry.SetKeyValue("Component\\Coreliquid\\LCD", "PELRAVELControl", "1", Microsoft.Win32.RegistryValueKind.String);
                    EX_Log.Print("Creat PELRAVELControl Reg key. (1)");
                }
                else
                    EX_Log.Print("Found PELRAVELControl Reg Key. (" + CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "PELRAVELControl)"));

                //實例化WqlEventQuery類別執行查詢
                WqlEventQuery eventQuery = new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='SOFTWARE\\\\WOW6432Node\\\\PELRAVEL\\\\PELRAVEL Center\\\\Component\\\\" + DataCenter.ComponentName + "\\\\LCD' AND ValueName='PELRAVELControl'");

                //實例化ManagementEventWatcher類別申請事件訂閱
                LEDControlWatcher = new ManagementEventWatcher(eventQuery);

                //新增事件座標到ManagementEventWatcher類別的目前區段裡
                LEDControlWatcher.EventArrived += new EventArrivedEventHandler(ControlWatcherIsRunningWatcher_EventArrived);

                //啟動設定的事件監視
                LEDControlWatcher.Start();

                EX_Log.Print("Start watch PELRAVELControl key");
            }

            //註冊表紀錄M5是否啟動
            CS_CommonAPI.C_Registry.SetKeyValue("Component\\Coreliquid\\LCD", "IsRunning", 0, Microsoft.Win32.RegistryValueKind.DWord);
        }

        #region Start & End Thread

        /// <summary>
        /// 啟動中介監控 Thread
        /// </summary>
        internal void LaunchThreadMonitor()
        {
            //是否為P系列
            if (DataCenter._Coreliquid.Pinit)
            {
                // P series units get the watchdog loop in ThreadCheckP13, which manages the helper
                // process and publishes values through the registry; every other series gets the
                // device polling loop. The null check makes a repeated call a no-op while a thread
                // of that kind already exists.
                if (Thread_CheckP13 == null)
                {
                    EX_Log.Print("new Thread_CheckP13 - start");
                    Thread_CheckP13 = new Thread(new ThreadStart(this.ThreadCheckP13));
                    Thread_CheckP13.Start();
                    EX_Log.Print("new Thread_CheckP13 - end");
                }
            }
            else
            {
                if (Thread_Monitor == null)
                {
                    EX_Log.Print("new ThreadUpdateMonitor - start");
                    Thread_Monitor = new Thread(new ThreadStart(this.ThreadUpdateMonitor));
                    Thread_Monitor.Start();
                    EX_Log.Print("new ThreadUpdateMonitor - end");
                }
            }
        }

        /// <summary>
        /// 釋放中介監控 Thread
        /// </summary>
        internal void ReleaseThreadMonitor()
        {
            // These three flags stop the running loop from different points: bIsMonitorOut ends
            // the outer while, bIsMonitorRun false makes ThreadUpdateMonitor skip the device work
            // of a pass, and bIsMonitorBreak makes it leave between steps. Setting all three
            // before Interrupt lets the thread exit at whichever check it reaches first.
            DataCenter.bIsMonitorOut = true;
            DataCenter.bIsMonitorRun = false;
            DataCenter.bIsMonitorBreak = true;

            //是否為P系列
            if (DataCenter._Coreliquid.Pinit)
            {
                if (Thread_CheckP13 != null)
                {
                    try
                    {
                        EX_Log.Print("Abort Thread - start");
                        // Interrupt wakes a thread blocked in Thread.Sleep with
                        // ThreadInterruptedException, which both loops catch and treat as a stop
                        // request; if the thread is not blocked at that moment, the interrupt is
                        // delivered at its next blocking call. Join then waits until the loop
                        // method has returned.
                        Thread_CheckP13.Interrupt();
                        Thread_CheckP13.Join();
                        EX_Log.Print("Abort Thread - end");
                    }
                    catch { }
                }
                // Cleared even when Interrupt or Join threw, so that LaunchThreadMonitor can start
                // a new thread afterwards instead of seeing a stale reference.
                Thread_CheckP13 = null;
            }
            else
            {
                if (Thread_Monitor != null)
                {
                    try
                    {
                        EX_Log.Print("Abort Thread - start");
                        Thread_Monitor.Interrupt();
                        Thread_Monitor.Join();
                        EX_Log.Print("Abort Thread - end");
                    }
                    catch { }
                }
                Thread_Monitor = null;
            }
        }
        #endregion

        #region 更新 engine
        /// <summary>
        /// Pulls the current sensor snapshot from the engine into DataCenter.SM_Cur and the iCPU
        /// fields, then refreshes the iGPU fields from DataCenter.VGA_Engine. Along the way it
        /// sends DC_Launch when the snapshot shows missing board data or a stalled tick, limited by
        /// DataCenter.iMonitorFailCount. ThreadUpdateMonitor calls it once at the start of every
        /// productive pass.
        /// </summary>
        internal void Refresh_Engine_CurData()
        {

            // A null reply, or one of length 0 or 1, skips parsing entirely; SM_Cur then keeps the
            // previous snapshot and only the GPU block at the end of the method runs.
            byte[] ByteBuffer = DataCenter.Transfer_ToAPI("Engine", CMD_CC_Engine_GetCurData);


            if ((ByteBuffer != null) && (ByteBuffer.Length > 1))
                try
                {
                    // The reply bytes are decoded with the system default code page before JSON
                    // parsing. An exception during parsing is swallowed by the catch below, so the
                    // iCPU values keep whatever the last good reply set.
                    string szTempA = Encoding.Default.GetString(ByteBuffer);
                    DataCenter.SM_Cur = EX_JSON.JSONDeSerializer<CS_CommonAPI.Struct_CC_Engine>(szTempA);
                    // Only a snapshot with MBSupport above 0 updates the CPU values and runs the
                    // relaunch and stall checks; a null snapshot or a non-positive MBSupport goes
                    // to the else branch, which at most logs and resends DC_Launch.
                    if ((DataCenter.SM_Cur != null) && (DataCenter.SM_Cur.MBSupport > 0))
                    {
                        EX_Log.DebugPrint("MBSupport : " + DataCenter.SM_Cur.MBSupport.ToString());
                        //有提供，但沒有內容時，再啟動170
                        if (DataCenter.SM_Cur.MBSupport == 2)
                        {
                            // With MBSupport 2 the board data is reported as present, yet
                            // DC_Launch is still resent when the CPU clock reads 0 or when
                            // OtherStatus exists and its entry 2 is not 1.
                            if ((DataCenter.SM_Cur.HWCPUClock == 0) || ((DataCenter.SM_Cur.OtherStatus != null) && (DataCenter.SM_Cur.OtherStatus[2] != 1)))
                            {
                                // Each resend in this method except the stall resend adds one to
                                // DataCenter.iMonitorFailCount and is skipped once the count
                                // reaches 10. Counts 0 through 9 therefore each allow one send and
                                // 10 stops them, giving at most ten charged DC_Launch commands
                                // until the counter is reset.
                                if (DataCenter.iMonitorFailCount < 10)
                                {
                                    Define_Dll.SendCommand("DC_Launch");
                                    DataCenter.iMonitorFailCount++;
                                }
                            }
                        }
                        //完全沒有提供(一開始就沒有啟動MB Support or 停用MB Support,再啟動170)
                        else if ((DataCenter.SM_Cur.MBSupport == 1) || ((DataCenter.SM_Cur.OtherStatus != null) && (DataCenter.SM_Cur.OtherStatus[2] != 1)))
                        {
                            // Reached when MBSupport is 1, or when it is another positive value
                            // other than 2 and OtherStatus exists with entry 2 not equal to 1.
                            if (DataCenter.iMonitorFailCount < 10)
                            {
                                Define_Dll.SendCommand("DC_Launch");
                                DataCenter.iMonitorFailCount++;
                            }
                        }

                        if ((DataCenter.SM_Cur.TemperatureValue != null) && (DataCenter.SM_Cur.TemperatureValue.Length > 0))
                        {
                            // Only the first entry of TemperatureValue is used as the CPU
                            // temperature; the int cast truncates, so 47.9 becomes 47.
                            DataCenter.iCPUTemp = (int)DataCenter.SM_Cur.TemperatureValue[0];
                            EX_Log.DebugPrint(string.Format("SM_Cur.TemperatureValue : {0}", DataCenter.SM_Cur.TemperatureValue[0]));
                        }

                        // Math.Round without a mode rounds halves to the even neighbour, so a
                        // frequency of 3600.5 becomes 3600 while 3601.5 becomes 3602.
                        DataCenter.iCPUFreq = (int)Math.Round(DataCenter.SM_Cur.CurFreqency);
                        EX_Log.DebugPrint(string.Format("SM_Cur.TemperatureValue : {0}", DataCenter.SM_Cur.CurFreqency));
                        if ((DataCenter.SM_Cur.CPUusage != null) && (DataCenter.SM_Cur.CPUusage.Length > 0))
                        {
                            // Only the first CPUusage entry is used, rounded the same way;
                            // iCPUUsage is left unchanged when the array is null or empty.
                            DataCenter.iCPUUsage = (int)Math.Round(DataCenter.SM_Cur.CPUusage[0]);
                            EX_Log.DebugPrint(string.Format("SM_Cur.CPUusage : {0}", DataCenter.SM_Cur.CPUusage[0]));
                        }

                        //異常機制，戴機判定，持續twice條Notify的CurrentTick沒跳動，就再送一次啟動
                        //利用全域變數iMonitorFailCount來控制送啟動的次數，不會一直啟動
                        if (DataCenter.iMonitorFailCount < 10)
                        {
                            // Stall check, active only while the shared budget is below 10. The
                            // first reading stores the tick and sends DC_Launch, charged to the
                            // budget. Afterwards each reply with an unchanged tick increments
                            // errorCount; once it is already above 6, DC_Launch is sent uncharged
                            // and the count restarts. Traced from 0: the 8th consecutive unchanged
                            // tick after the baseline triggers the send. A CurrentTick that stays
                            // 0 keeps checkTick at 0, so every reply takes the first branch and
                            // the budget runs out after ten calls.
                            if (checkTick == 0)
                            {
                                checkTick = DataCenter.SM_Cur.CurrentTick;
                                Define_Dll.SendCommand("DC_Launch");
                                DataCenter.iMonitorFailCount++;
                            }
                            else
                            {
                                if (checkTick == DataCenter.SM_Cur.CurrentTick)
                                {
                                    if (errorCount > 6)
                                    {
                                        Define_Dll.SendCommand("DC_Launch");
                                        errorCount = 0;
                                    }
                                    else
                                        errorCount++;
                                }
                                else
                                    errorCount = 0;

                                checkTick = DataCenter.SM_Cur.CurrentTick;
                            }
                        }
                    }
                    else
                    {
                        // A null snapshot is only logged. MBSupport 0 sends DC_Launch within the
                        // shared budget, while a negative MBSupport value does nothing at all.
                        if (DataCenter.SM_Cur == null)
                            EX_Log.Print("SM_Cur : null");
                        //完全沒有提供(一開始就沒有啟動MB Support or 停用MB Support,再啟動170)
                        else if (DataCenter.SM_Cur.MBSupport == 0)
                        {
                            EX_Log.DebugPrint("MBSupport : " + DataCenter.SM_Cur.MBSupport.ToString());
                            if (DataCenter.iMonitorFailCount < 10)
                            {
                                Define_Dll.SendCommand("DC_Launch");
                                DataCenter.iMonitorFailCount++;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            else
            {
                // Diagnostics only: the log distinguishes a null reply from one that was too short
                // to parse.
                if (ByteBuffer == null)
                    EX_Log.DebugPrint("ByteBuffer : null");
                else
                    EX_Log.DebugPrint("ByteBuffer Length : " + ByteBuffer.Length);
            }

            //VGA
            if ((DataCenter.VGA_Engine != null) && ((DataCenter.VGA_Engine.Init_VGA_AMD_Status) || (DataCenter.VGA_Engine.Init_VGA_NVIDIA_Status)))
            {
                // Runs whether or not the engine reply was usable. Monitor() is called first so
                // the getters read fresh values; only GPU 0 is read, and both the stored clock and
                // the stored temperature are the VRAM readings rather than core ones.
                DataCenter.VGA_Engine.Monitor();
                DataCenter.iGPUMemFreq = DataCenter.VGA_Engine.GetCurrentVRAMClock(0);
                DataCenter.iGPUUsage = DataCenter.VGA_Engine.Get_GPU_Usage(0);
                DataCenter.iGPUTemp = DataCenter.VGA_Engine.GetCurrentVRAMTemperature(0);
            }
        }
        #endregion


        /// <summary>
        /// Brings up an S series cooler: fan controller first, then the LCD through device_S360,
        /// then it replays brightness, rotation, temperature unit and the saved LCD page from the
        /// registry. Returns true only if both the fan controller and the LCD initialised; the LCD
        /// steps run only when the fan controller came up.
        /// </summary>
        internal bool InitS()
        {
            EX_Log.Print("init S start...");
            int ii_Retry = 0;
            // Backlight retry budget: the loop below breaks once the counter exceeds 50, that is
            // after 51 failed attempts and roughly 5.1 s of 100 ms sleeps.
            int ii_Retry_Target = 50;

            // Faninit gates the rest of the method. When it is false, Sinit keeps whatever value
            // it had before and the method returns false without touching the LCD.
            Faninit = device_7ZW0.Init_S(PELRAVEL_7ZW0Led.Is7ZW0Connected_S(), true);
            if (Faninit)
            {
                EX_Log.Print("Fan init");
                // ModelIndex is written to the registry here, but only InitK maps it to
                // ModelSeries; the S series number is taken from the LCD model name near the end
                // of this method instead.
                ModelIndex = PELRAVEL_7ZW0Led.ModelIndex;
                CS_CommonAPI.C_Registry.SetKeyValue("Component\\Coreliquid", "ModelIndex", ModelIndex, Microsoft.Win32.RegistryValueKind.DWord);

                byte FwMajorVer = 0x00, FwMinorVer = 0x00;
                // The firmware version is read only for the log; a failed read changes nothing and
                // init continues.
                if (device_7ZW0.Get_FwVersion_APROM(ref FwMajorVer, ref FwMinorVer))
                {
                    EX_Log.Print("Fan FW ver : 0x" + FwMajorVer.ToString("X2") + " 0x" + FwMinorVer.ToString("X2"));
                }

                //啟動170
                if ((DataCenter.SM_Cur != null) && (DataCenter.SM_Cur.MBSupport > 0))
                {
                    // DC_Launch is sent only if Refresh_Engine_CurData already fetched a snapshot
                    // with MBSupport above 0. At a cold start SM_Cur can still be null, in which
                    // case nothing is sent here and the monitor loop takes over that job.
                    Define_Dll.SendCommand("DC_Launch");
                }

                #region Series
                EX_Log.Print("S series connected");
                // Sinit decides whether the LCD replay below runs, and later whether the monitor
                // loop and the setter methods talk to device_S360 at all.
                Sinit = device_S360.Init();
                EX_Log.Print("S series init");
                EX_Log.Print("Series model: " + device_S360.ModelName_Current);

                if (Sinit)
                {
                    EX_Log.Print("Series VID: " + device_S360.VID_Current.ToString("X4"));
                    // The VID is stored as four upper-case hex digits, so a VID of 0x1A2B is
                    // written as "1A2B".
                    CS_CommonAPI.C_Registry.SetKeyValue("Component\\Coreliquid\\LCD", "S360 VID", device_S360.VID_Current.ToString("X4"), Microsoft.Win32.RegistryValueKind.String);

                    // Sets Support1314 from the firmware capability before any page is chosen, so
                    // code reading that flag sees it as soon as the LCD is up.
                    CheckFWver();

                    //軟體開啟時強迫完成螢幕亮燈和控制面板
                    Byte iInfo_Brightness = 10;
                    string szTemp = "";
                    // Brightness is stored as a level string from 0 to 10, and the device receives
                    // ten times that, so "7" becomes 70. A missing value writes "10" and keeps the
                    // default of 10; an unparsable value keeps 10 without writing anything back.
                    szTemp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "Brightness");
                    try
                    {
                        if (!string.IsNullOrEmpty(szTemp))
                            iInfo_Brightness = Convert.ToByte(szTemp);
                        else
                            CS_CommonAPI.C_Registry.SetKeyValue("Component\\Coreliquid\\LCD", "Brightness", "10", Microsoft.Win32.RegistryValueKind.String);
                    }
                    catch (Exception ex)
                    {

                    }

                    // Only the exact string "False" turns the backlight off by forcing brightness
                    // 0; "false" or any other text keeps the stored level.
                    szTemp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "LCD_Switch");
                    if (!string.IsNullOrEmpty(szTemp))
                    {
                        if (szTemp == "False")
                            iInfo_Brightness = 0x00;
                    }

                    // The product here is an int, so no byte wrap-around applies on this series.
                    // The loop ends on the first success or when the retry budget is used up, and
                    // init continues in both cases.
                    while (!device_S360.SetBackLight(iInfo_Brightness * 10))
                    {
                        Thread.Sleep(100);
                        ii_Retry++;
                        if (ii_Retry > ii_Retry_Target)
                        {
                            ii_Retry = 0;
                            break;
                        }
                    }

                    // Each LCD command in this sequence is followed by a 100 ms pause before the
                    // next one is sent.
                    Thread.Sleep(100);

                    // Direction codes 1, 2 and 3 become 90, 180 and 270 degrees and every other
                    // number becomes 0. A missing value writes "0" but leaves
                    // DataCenter.iSDirection as it was, and an unparsable one is swallowed with
                    // the same effect.
                    szTemp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "Direction");
                    try
                    {
                        if (!string.IsNullOrEmpty(szTemp))
                        {
                            try
                            {
                                switch (Convert.ToByte(szTemp))
                                {
                                    case 0x01:
                                        DataCenter.iSDirection = 90;
                                        break;
                                    case 0x02:
                                        DataCenter.iSDirection = 180;
                                        break;
                                    case 0x03:
                                        DataCenter.iSDirection = 270;
                                        break;
                                    default:
                                        DataCenter.iSDirection = 0;
                                        break;
                                }
                            }
                            catch { }
                        }
                        else
                            CS_CommonAPI.C_Registry.SetKeyValue("Component\\Coreliquid\\LCD", "Direction", "0", Microsoft.Win32.RegistryValueKind.String);
                    }
                    catch (Exception ex)
                    {

                    }

                    // The degree value is sent to the panel and kept in DataCenter.iSDirection,
                    // which later chooses between horizontal folders (90, 270) and vertical ones
                    // and is passed to every image, video and banner upload.
                    device_S360.SetLcmDir(DataCenter.iSDirection);

                    Thread.Sleep(100);

                    bool bResult = false;

                    // The temperature unit is applied only when the registry holds a value. On
                    // failure the LCD is closed and the whole of InitS is re-entered, fan init
                    // included, at most three times as counted by the iRetryConnect field, which
                    // returns to 0 only after a success. When the nested call returns, this call
                    // carries on with its remaining steps, and its return value reflects the flags
                    // the nested call left behind.
                    szTemp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "TemperatureUnit");
                    if (!string.IsNullOrEmpty(szTemp))
                    {
                        try
                        {
                            bResult = Set_TempUnit(Convert.ToByte(szTemp));

                            if (bResult)
                            {
                                EX_Log.Print("Set_TempUnit : ok");
                                iRetryConnect = 0;
                            }
                            else
                            {
                                EX_Log.Print("Set_TempUnit : fail");

                                //先移除 Device 資訊
                                device_S360.CloseDevice();

                                if (iRetryConnect < 3)
                                {
                                    EX_Log.Print($"Retry Connect {iRetryConnect}...");
                                    iRetryConnect++;
                                    InitS();
                                }
                                else
                                {
                                    EX_Log.Print("This Device is connect time out...");
                                }
                            }
                        }
                        catch (Exception ex)
                        {

                        }
                    }

                    Thread.Sleep(100);

                    #region iCUE set default page
                    // Replays the saved page: "GifImg", "Banner", "Clock" and "Weather" select
                    // those modes, and any other value, including a missing one, shows the
                    // hardware monitor page.
                    szTemp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentLCDPage");
                    switch (szTemp)
                    {
                        case "GifImg":

                            EX_Log.Print("Series GifImg");

                            szTemp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentGifIndex");
                            if (!string.IsNullOrEmpty(szTemp))
                            {
                                try
                                {
                                    // Gallery index: 0 shows nothing new, 1–6 select built-in
                                    // images through a fixed remap (1→1, 2→0, 3→5, 4→4, 5→2, 6→3),
                                    // and 7 or more picks the user file at position index − 7 of
                                    // the gallery folder matching the rotation.
                                    Int32 iTempA = Convert.ToInt32(szTemp);
                                    string GifPath = "Image";

                                    switch (iTempA)
                                    {
                                        //Null
                                        case 0:
                                            break;
                                        //Default-1
                                        case 01:
                                            Set_OLED_ShowSDefImg(1);
                                            break;
                                        //Default-2
                                        case 02:
                                            Set_OLED_ShowSDefImg(0);
                                            break;
                                        //Default-3
                                        case 03:
                                            Set_OLED_ShowSDefImg(5);
                                            break;
                                        //Default-4
                                        case 04:
                                            Set_OLED_ShowSDefImg(4);
                                            break;
                                        //Default-5
                                        case 05:
                                            Set_OLED_ShowSDefImg(2);
                                            break;
                                        //Default-6
                                        case 06:
                                            Set_OLED_ShowSDefImg(3);
                                            break;
                                        default:
                                            string GifFile = "";
                                            // The vertical folder is listed first even when a 90
                                            // or 270 rotation replaces it with the horizontal one,
                                            // so a missing vertical folder throws and the catch
                                            // below skips the page. Directory.GetFiles does not
                                            // promise any ordering, so the index − 7 mapping
                                            // depends on the order it returns.
                                            string[] strs = Directory.GetFiles(Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\ImageV\\");
                                            switch (DataCenter.iSDirection)
                                            {
                                                case 90:
                                                case 270:
                                                    strs = Directory.GetFiles(Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\ImageH\\");
                                                    break;
                                            }

                                            // Range check for user files: index 9 selects strs[2],
                                            // while an index past the end of the list leaves
                                            // GifFile empty and nothing is uploaded.
                                            if (((iTempA - 7) > -1) && ((iTempA - 7) < strs.Length))
                                                GifFile = strs[iTempA - 7];

                                            if (GifFile != "")
                                            {
                                                GifPath = "Image";
                                                // The last four characters choose the upload route:
                                                // ".mp4" goes as video, ".gif" goes as video after
                                                // looking for a matching mp4, and anything else,
                                                // such as ".png", goes as an image.
                                                string end = GifFile.Substring(GifFile.Length - 4);
                                                if (end == ".mp4")
                                                    GifPath = "Video";
                                                //Support PELRAVEL Center and Mystic Light
                                                else if (end == ".gif")
                                                {
                                                    GifPath = "Video";
                                                    // Candidate mp4 path: Temp1 drops the last 18
                                                    // characters and Temp2 keeps the next 15, leaving
                                                    // out the final "gif". If the path ends in
                                                    // "abc\0123456789.gif", Temp2 is "abc\0123456789."
                                                    // and the candidate becomes Temp1 +
                                                    // "Video\abc\0123456789.mp4". Paths shorter than 18
                                                    // characters throw and the page is skipped by the
                                                    // catch.
                                                    string Temp1 = GifFile.Substring(0, GifFile.Length - 18);
                                                    string Temp2 = GifFile.Substring(GifFile.Length - 18, 15);
                                                    if (File.Exists(Temp1 + "Video\\" + Temp2 + "mp4"))
                                                        GifFile = Temp1 + "Video\\" + Temp2 + "mp4";
                                                }
                                                // When no mp4 sibling exists, the gif file itself is
                                                // sent by the video route, because GifPath was
                                                // already set to "Video" above.
                                                Set_SOLED_UploadGIF(GifFile, GifPath);
                                            }
                                            break;
                                    }
                                }
                                catch { }
                            }
                            break;
                        case "Banner":

                            EX_Log.Print("Series Banner");

                            szTemp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentBannerIndex");
                            if (!string.IsNullOrEmpty(szTemp))
                            {
                                try
                                {
                                    // Banner index: 0 passes style 0, 1–6 map to device styles 4,
                                    // 5, 6, 1, 2 and 3, and 7 or more selects a background file at
                                    // position index − 7 and turns into style 7.
                                    int iModel = Convert.ToInt32(szTemp);
                                    // Defaults used when the font registry values are absent or
                                    // unparsable: one text line and speed 7.
                                    int iLines = 1;
                                    int iSpeed = 7;
                                    string bg_path = "";
                                    //字型行數
                                    szTemp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentBannerFontLines");
                                    try
                                    {
                                        if (!string.IsNullOrEmpty(szTemp))
                                            iLines = Convert.ToInt32(szTemp);
                                    }
                                    catch { }

                                    //字型顯示速度
                                    szTemp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentBannerFontSpeed");
                                    try
                                    {
                                        if (!string.IsNullOrEmpty(szTemp))
                                        {
                                            // Speed setting "1" becomes 4, "2" becomes 7 and any
                                            // other non-empty text becomes 1; a missing value
                                            // keeps the default of 7.
                                            switch (szTemp)
                                            {
                                                case "1":
                                                    iSpeed = 4;
                                                    break;
                                                case "2":
                                                    iSpeed = 7;
                                                    break;
                                                default:
                                                    iSpeed = 1;
                                                    break;
                                            }
                                        }
                                    }
                                    catch { }

                                    switch (iModel)
                                    {
                                        //Null
                                        case 0:
                                            break;
                                        //Model 1
                                        case 1:
                                            iModel = 4;
                                            break;
                                        //Model 2
                                        case 2:
                                            iModel = 5;
                                            break;
                                        //Model 3
                                        case 3:
                                            iModel = 6;
                                            break;
                                        //Model 4
                                        case 4:
                                            iModel = 1;
                                            break;
                                        //Model 5
                                        case 5:
                                            iModel = 2;
                                            break;
                                        //Model 6
                                        case 6:
                                            iModel = 3;
                                            break;
                                        default:
                                            // Same folder rule as the gallery: the vertical list
                                            // is read first and replaced by the horizontal list
                                            // for 90 and 270 degrees.
                                            string[] strs = Directory.GetFiles(Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\BannerV\\");
                                            switch (DataCenter.iSDirection)
                                            {
                                                case 90:
                                                case 270:
                                                    strs = Directory.GetFiles(Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\BannerH\\");
                                                    break;
                                            }

                                            // When the index is out of range, bg_path stays empty
                                            // but the style still becomes 7, so
                                            // Set_SOLED_UploadBanner is asked to upload an empty
                                            // background path.
                                            if (((iModel - 7) > -1) && ((iModel - 7) < strs.Length))
                                                bg_path = strs[iModel - 7];

                                            if (bg_path != "")
                                            {
                                                //Support PELRAVEL Center and Mystic Light
                                                string Temp1 = bg_path.Substring(0, bg_path.Length - 18);
                                                // Same 18/15-character mp4 lookup as the gallery,
                                                // but without an extension check first, so any file
                                                // name has its last three characters replaced
                                                // whenever a matching file exists under Video.
                                                string Temp2 = bg_path.Substring(bg_path.Length - 18, 15);
                                                if (File.Exists(Temp1 + "Video\\" + Temp2 + "mp4"))
                                                    bg_path = Temp1 + "Video\\" + Temp2 + "mp4";
                                            }

                                            iModel = 7;
                                            break;
                                    }

                                    // The banner call pauses the monitor loop and takes the MCU
                                    // mutex itself; the 100 ms sleep afterwards spaces it from the
                                    // model-name step that follows.
                                    Set_SOLED_UploadBanner(iModel, iLines, iSpeed, bg_path);

                                    System.Threading.Thread.Sleep(100);
                                }
                                catch { }
                            }

                            break;
                        case "Clock":

                            EX_Log.Print("Series Clock");

                            szTemp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "ClockType");
                            if (!string.IsNullOrEmpty(szTemp))
                            {
                                try
                                {
                                    // ClockType is stored counting from 1; subtracting 1 gives the
                                    // device index, and "0" wraps to 255 in the default unchecked
                                    // context. Set_OLED_ShowSClock then swaps 3 and 4, so "4"
                                    // reaches the device as 4 and "5" as 3, while "1" to "3"
                                    // arrive as 0 to 2.
                                    Set_OLED_ShowSClock((Byte)(Convert.ToByte(szTemp) - 1));
                                }
                                catch { }
                            }
                            break;
                        case "Weather":

                            EX_Log.Print("Series Weather");

                            szTemp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "WeatherSwitch");
                            // Comparison is case-insensitive, so "True", "true" and "TRUE" all
                            // enable live weather; anything else shows the disabled picture.
                            bool bWeatherSwitch = false;
                            if (!string.IsNullOrEmpty(szTemp))
                                bWeatherSwitch = (szTemp.ToLowerInvariant() == "true");

                            if (bWeatherSwitch)
                            {
                                // Set_OLED_ShowSWeather stops and disposes any previous
                                // _timerWeather, and the new timer is created only after it
                                // returns, so only the newest timer keeps firing.
                                Set_OLED_ShowSWeather();

                                //倒數3小時再更新資料
                                _timerWeather = new System.Timers.Timer(10800000);
                                // System.Timers.Timer raises Elapsed on a thread-pool thread; with
                                // AutoReset set, OnTimedEvent fires every 10,800,000 ms, that is
                                // every three hours, until the timer is disposed.
                                _timerWeather.Elapsed += OnTimedEvent;
                                _timerWeather.AutoReset = true;
                                _timerWeather.Enabled = true;
                            }
                            else
                            {
                                // With live weather off, a fixed disabled picture matching the
                                // rotation is uploaded as an image; nothing happens if that file
                                // is absent.
                                string picname = "";
                                switch (DataCenter.iSDirection)
                                {
                                    case 90:
                                    case 270:
                                        picname = Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Weather\\S_live weather_disable_h.png";
                                        break;

                                    default:
                                        picname = Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Weather\\S_live weather_disable_v.png";
                                        break;
                                }

                                if (File.Exists(picname))
                                    Set_SOLED_UploadGIF(picname, "Image");
                            }

                            break;
                        default:

                            EX_Log.Print("Series default");

                            // HM_list_S is a semicolon list of "0"/"1" flags, one per item
                            // position. At least 15 fields are needed, otherwise indexing throws
                            // and the catch below skips the page. Without VGA support, positions
                            // 2, 3 and 14 are forced off before anything is counted.
                            szTemp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "HM_list_S");
                            try
                            {
                                bool[] List = new bool[15];
                                for (int i = 0; i < 15; i++)
                                    List[i] = false;

                                if (!string.IsNullOrEmpty(szTemp))
                                {
                                    string[] values = szTemp.Split(';');

                                    //檢查是否有支援顯示卡
                                    if (!DataCenter.SupportVGA)
                                    {
                                        EX_Log.Print("Cancel vga item.");
                                        values[2] = "0";// GPU temp
                                        values[3] = "0";// GPU clock
                                        values[14] = "0";// GPU power
                                    }


                                    // Rebuilds the stored string from the first 15 fields while
                                    // counting enabled items. With exactly 15 fields no trailing
                                    // separator is produced, so "0;1;0;0;1;1;0;0;0;0;0;0;0;0;0" is
                                    // written back unchanged when VGA is present.
                                    int iCount = 0;
                                    string szOrder = "";
                                    for (int i = 0; i < 15; i++)
                                    {
                                        List[i] = values[i] == "1";
                                        if (values[i] == "1")
                                        {
                                            //有顯示的項目個數
                                            iCount++;
                                        }
                                        szOrder += values[i];
                                        if (i < values.Length - 1)
                                        {
                                            szOrder += ";";
                                        }
                                    }

                                    //沒有項目要顯示
                                    if (iCount == 0)
                                    {
                                        // With every item off, items 1, 4 and 5 are switched on
                                        // and the same default replaces the stored string.
                                        EX_Log.Print("Set HW Moniter as default");
                                        List[1] = true;
                                        List[4] = true;
                                        List[5] = true;
                                        szOrder = "0;1;0;0;1;1;0;0;0;0;0;0;0;0;0";
                                    }

                                    // The normalised list is written back, so items cleared for
                                    // lack of VGA stay cleared in the registry too.
                                    CS_CommonAPI.C_Registry.SetKeyValue("Component\\Coreliquid\\LCD", "HM_list_S", szOrder, Microsoft.Win32.RegistryValueKind.String);
                                    EX_Log.Print("Edit HM_list_S: " + szOrder);
                                }
                                else
                                {
                                    // No stored list at all: the same three default items are
                                    // shown, but nothing is written to the registry.
                                    List[1] = true;
                                    List[4] = true;
                                    List[5] = true;
                                }


                                // Design index to style byte: "1"→3, "2"→1, "3"→2, "4"→4, and a
                                // missing or other value keeps 3. LCDInit_D passes the index
                                // through unchanged instead.
                                int style = 3;
                                szTemp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentHWDesignIndex");
                                if (!string.IsNullOrEmpty(szTemp))
                                {
                                    try
                                    {
                                        switch (szTemp)
                                        {
                                            //Style 1
                                            case "1":
                                                style = 3;
                                                break;
                                            //Style 2
                                            case "2":
                                                style = 1;
                                                break;
                                            //Style 3
                                            case "3":
                                                style = 2;
                                                break;
                                            //Style 4
                                            case "4":
                                                style = 4;
                                                break;
                                        }
                                    }
                                    catch (Exception ex)
                                    {

                                    }
                                }

                                // Every enabled item receives the chosen style byte and every
                                // disabled item 0; ShowSHWMonitor handles the pause and the mutex
                                // on its own.
                                ShowSHWMonitor(List, style);

                                // Flag 9 decides whether FPS detection runs: when set, detection
                                // is resumed and marked active if Initialization returns 1; when
                                // clear, a running detector is paused and marked inactive.
                                if (List[9])
                                {
                                    if (DetectFPS.Initialization() == 0x01)
                                    {
                                        DetectFPS.Resume();
                                        DetectFPS.bInit = true;
                                    }
                                }
                                else
                                {
                                    //當項目未勾選，試著停止偵測FPS函式
                                    if (DetectFPS.CheckDetectFPS())
                                    {
                                        DetectFPS.Pass();
                                        DetectFPS.bInit = false;
                                    }
                                }

                                EX_Log.Print("S360 Set_OLED_ShowHWMonitor - Setting");
                            }
                            catch (Exception err)
                            {
                            }
                            break;
                    }
                    #endregion

                    if (device_S360.ModelName_Current != "" || device_S360.ModelName_Current != string.Empty)
                    {
                        EX_Log.Print("Read ModelName = " + device_S360.ModelName_Current);

                        // Model names map to ModelSeries: "S280" to 4, "S360" to 5 and "S360(MEG)"
                        // to 6; any other name leaves ModelSeries unchanged.
                        if (device_S360.ModelName_Current == "S280")
                            ModelSeries = 4;
                        else if (device_S360.ModelName_Current == "S360")
                            ModelSeries = 5;
                        else if (device_S360.ModelName_Current == "S360(MEG)")
                            ModelSeries = 6;
                    }
                }

                // The polling loop runs its device steps only while this flag is true; it mirrors
                // Sinit, including false after a failed LCD init.
                DataCenter.bIsMonitorRun = Sinit;
                EX_Log.Print("bIsMonitorRun - " + DataCenter.bIsMonitorRun.ToString());
                #endregion
            }

            EX_Log.Print("init S end...");
            return Faninit && Sinit;
        }

        /// <summary>
        /// Brings up a D series cooler: fan controller first, then the LCD control value decides
        /// whether the full LCD replay in LCDInit_D runs or the LCD is only opened. CheckModel runs
        /// in every case, and the method returns true only when both the fan controller and the LCD
        /// initialised.
        /// </summary>
        internal bool InitD()
        {
            EX_Log.Print("init D start...");

            // As in InitS, everything except CheckModel depends on the fan controller coming up
            // first.
            Faninit = device_7ZW0.Init_D(PELRAVEL_7ZW0Led.Is7ZW0Connected_D(), true);
            if (Faninit) {
                EX_Log.Print("Fan init");
                ModelIndex = PELRAVEL_7ZW0Led.ModelIndex;
                CS_CommonAPI.C_Registry.SetKeyValue("Component\\Coreliquid", "ModelIndex", ModelIndex, Microsoft.Win32.RegistryValueKind.DWord);

                //啟動170
                if ((DataCenter.SM_Cur != null) && (DataCenter.SM_Cur.MBSupport > 0))
                {
                    Define_Dll.SendCommand("DC_Launch");
                }

                #region Series
                // Reads the LCD control value, sends it to the LCD and sets bAIDAControl; this
                // happens before device_S360.Init is called in either of the branches below.
                CheckLEDControl();

                // Value 1 (bAIDAControl false) runs the full LCD replay. Any other value only
                // opens the LCD and checks firmware support, leaving brightness, rotation and page
                // as they are; this branch leaves DataCenter.bIsMonitorRun untouched.
                if (!bAIDAControl)
                {
                    LCDInit_D();
                }
                else //送啟動參數後確認AIDA No LED後修改值
                {
                    EX_Log.Print("Don't need to set LED.");
                    Dinit = device_S360.Init();
                    EX_Log.Print("D series init");
                    EX_Log.Print("Series model: " + device_S360.ModelName_Current);
                    CheckFWver();
                }

                #endregion
            }

            // Runs even when the fan controller failed, mapping the LCD model name "D240" to
            // ModelSeries 7 and "D360" to 8.
            CheckModel();

            EX_Log.Print("init D end...");
            return Faninit && Dinit;
        }

        /// <summary>
        /// init P13 and store data to registry
        /// </summary>
        /// <returns></returns>
        internal bool InitP()
        {
            EX_Log.Print("P Series init");

            #region Check
            //偵測是否有低版本SDK(2025.12.18(含)前)的註冊表存在，若有，顯示錯誤訊息
            string szOldVersion = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\EZ Display", "Version");

            // Any value under Component\EZ Display\Version makes this method return false at once,
            // before any device is probed and with Pinit left unchanged.
            if (!string.IsNullOrEmpty(szOldVersion))
            {
                EX_Log.Print("Incompatible SDK Version");
                return false;
            }
            else
            {
                //再次確認SDK的版本來確保是2025.12.18(含)之後的版本
                szOldVersion = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\SDK", "Version");

                // The null-conditional split leaves spVersion null for a missing value, and
                // IsNullOrEmpty is evaluated first, so nothing is indexed then. Fields 1 and 2 of
                // the dotted version are compared with fixed numeric thresholds; a present value
                // with fewer than three fields throws out of this method. When the comparison
                // holds, the helper executable must exist in the Program Files (x86) folder,
                // otherwise the method returns false.
                string[] spVersion = szOldVersion?.Split('.');

                //偵測是否為低版本SDK(2025.12.18(不含)前)的註冊表存在，若有，顯示錯誤訊息
                if (!string.IsNullOrEmpty(szOldVersion) && (Convert.ToInt16(spVersion[1]) > 2025 ||
                    ((Convert.ToInt16(spVersion[1]) == 2025) && (Convert.ToInt16(spVersion[2]) >= 1218))))
                {
                    EX_Log.Print("Incompatible SDK Version");

                    // 檢查1218_執行檔是否存在
                    string FolderPath = string.Format($"{Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)}{"\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\P13\\"}");
                    string FileName = "PELRAVEL Coreliquid_P.exe";

                    if (!System.IO.File.Exists(FolderPath + FileName))
                    {
                        EX_Log.Print("Can't Find PELRAVEL Coreliquid_P.exe");
                        return false;
                    }
                }
            }
            #endregion

            #region Step1. 實例化API，需注意HID裝置的呼叫順序
            string szTemp = "";
            bool bResult = false;

            int totalDevices = 0;
            // Counts HID entries whose hardware ID contains the fixed VID/PID string; that count
            // is the upper bound for the device indices probed below.
            for (int i = 0; i < DataCenter.PlatformInfo.HIDInfo.Count; i++)
            {
                if (DataCenter.PlatformInfo.HIDInfo[i].HardwareID.Contains(@"USB\VID_33C3&PID_0E02"))
                    totalDevices += 1;
            }

            // Probes device indices 1 through the count, opening each, reading its name and
            // closing it again; the first name containing "P13" or "P11" ends the search. With no
            // matching hardware entries the loop never runs and the method returns false.
            for (ushort idx = 1; idx <= totalDevices; idx++)
            {
                Pinit = device_P13.Init(idx);
                if (Pinit)
                {
                    szTemp = device_P13.GetDeviceName();
                    device_P13.CloseDevice();

                    EX_Log.Print(szTemp);
                    if (szTemp.Contains("P13") || szTemp.Contains("P11"))
                    {
                        bResult = true;
                        break;
                    }
                }
            }

            //為了讓BBS可以在按鈕上顯示[已連線]，須存取Registry
            if (bResult)
            {
                //P系列是HID設備
                Pinit = true;

                // Everything below runs only after a matching device was found. Keys that hold
                // user choices are created only when absent, while SupportVGA, and SupportNPU when
                // a snapshot exists, are rewritten on every successful call.
                CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "SupportVGA", DataCenter.SupportVGA ? 1 : 0, Microsoft.Win32.RegistryValueKind.DWord);

                bool iNPU2VGA = false;
                // NPU support comes from OtherStatus[17] of the last engine snapshot; without a
                // snapshot the NPU flag stays false and SupportNPU is not written.
                if ((DataCenter.SM_Cur != null) && (DataCenter.SM_Cur.OtherStatus != null))
                {
                    //支援NPU值
                    if (DataCenter.SM_Cur.OtherStatus[17] == 1)
                    {
                        iNPU2VGA = true;
                    }

                    CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "SupportNPU", DataCenter.SM_Cur.OtherStatus[17], Microsoft.Win32.RegistryValueKind.DWord);
                }

                //久坐提醒功能 - if not exist, then default Off.
                if (!CS_CommonAPI.C_Registry.IsKeyNameExist(@"Component\Coreliquid\P_System", "SedentaryReminder"))
                    CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "SedentaryReminder", 0, Microsoft.Win32.RegistryValueKind.DWord);

                //第一個頁面第二類型HW Monitor (改為4種可切換)
                if (!CS_CommonAPI.C_Registry.IsKeyNameExist(@"Component\Coreliquid\P_System", "Current_Style"))
                    CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "Current_Style", 1, Microsoft.Win32.RegistryValueKind.DWord);

                #region 處理SupportFan屬性
                // Builds DataCenter.sSupportFan from the snapshot's fan IDs in two passes: CPU
                // (1), pump (2) and connector (15, 16) entries first, then system fans 4–9. Each
                // pass stops at the first ID 0 and is bounded by both FanCounts and the length of
                // CurFanID. IDs 1, 4, 2, 0 give ",CPU_Fan,PUMP_Fan,System_Fan_1". The string is
                // only appended to, building on whatever DataCenter already held.
                if ((DataCenter.SM_Cur != null) && (DataCenter.SM_Cur.CurFanSpeed != null))
                {
                    int iID = 0;
                    for (int i = 0; i < DataCenter.SM_Cur.FanCounts; i++)
                    {
                        if (i < DataCenter.SM_Cur.CurFanID.Length)
                        {
                            iID = DataCenter.SM_Cur.CurFanID[i];
                            if (iID == 0)
                                break;

                            switch (iID)
                            {
                                //CPU
                                case 1:
                                    DataCenter.sSupportFan += ",CPU_Fan";
                                    break;
                                //pump
                                case 2:
                                    DataCenter.sSupportFan += ",PUMP_Fan";
                                    break;
                                //EZ_Conn
                                case 15:
                                case 16:
                                    DataCenter.sSupportFan += ",EZ_Conn";
                                    break;
                            }
                        }
                    }

                    iID = 0;
                    //System
                    for (int i = 0; i < DataCenter.SM_Cur.FanCounts; i++)
                    {
                        if (i < DataCenter.SM_Cur.CurFanID.Length)
                        {
                            iID = DataCenter.SM_Cur.CurFanID[i];
                            if (iID == 0)
                                break;

                            switch (iID)
                            {
                                case 4:
                                    DataCenter.sSupportFan += ",System_Fan_1";
                                    break;
                                case 5:
                                    DataCenter.sSupportFan += ",System_Fan_2";
                                    break;
                                case 6:
                                    DataCenter.sSupportFan += ",System_Fan_3";
                                    break;
                                case 7:
                                    DataCenter.sSupportFan += ",System_Fan_4";
                                    break;
                                case 8:
                                    DataCenter.sSupportFan += ",System_Fan_5";
                                    break;
                                case 9:
                                    DataCenter.sSupportFan += ",System_Fan_6";
                                    break;
                            }
                        }
                    }
                }
                #endregion

                //硬體監控內容 - if not exist, then default ON.
                if (!CS_CommonAPI.C_Registry.IsKeyNameExist(@"Component\Coreliquid\P_System", "ShowHWMnoitor_Item"))
                {
                    // Packs three capability bits with BitArray.CopyTo, bit 0 lowest: board match,
                    // VGA, NPU. A board match with NPU but no VGA gives byte 5.
                    // CheckPELRAVELMotherboard also stores SupportMB as a side effect, so that
                    // value is refreshed only when this item list is first created.
                    BitArray items = new BitArray(8);
                    items[0] = CheckPELRAVELMotherboard();
                    items[1] = DataCenter.SupportVGA;
                    items[2] = iNPU2VGA;

                    Byte[] byteItems = new byte[1];
                    items.CopyTo(byteItems, 0);
                    //0000 -> PELRAVEL:0, VGA:0, NPU:0
                    //0001 -> PELRAVEL:1, VGA:0, NPU:0
                    //0010 -> PELRAVEL:0, VGA:1, NPU:0
                    //0011 -> PELRAVEL:1, VGA:1, NPU:0
                    //0100 -> PELRAVEL:0, VGA:0, NPU:1
                    //0101 -> PELRAVEL:1, VGA:0, NPU:1
                    //0110 -> PELRAVEL:0, VGA:1, NPU:1
                    //0111 -> PELRAVEL:1, VGA:1, NPU:1

                    switch (byteItems[0])
                    {
                        //PELRAVEL:0, VGA:0, NPU:0
                        case 0:
                            // The item list grows by capability: VGA adds the three GPU items
                            // after the CPU ones, NPU adds NPU_Freq before Frame_Rate, and a board
                            // match appends the fan names gathered above.
                            szTemp = @"CPU_Temp,CPU_Freq,CPU_Usage,Memory_Temp,Memory_Freq,Memory_Usage,Frame_Rate";
                            break;
                        //PELRAVEL:1, VGA:0, NPU:0
                        case 1:
                            szTemp = @"CPU_Temp,CPU_Freq,CPU_Usage,Memory_Temp,Memory_Freq,Memory_Usage,Frame_Rate" + DataCenter.sSupportFan;
                            break;
                        //PELRAVEL:0, VGA:1, NPU:0
                        case 2:
                            szTemp = @"CPU_Temp,CPU_Freq,CPU_Usage,GPU_Temp,GPU_Freq,GPU_Usage,Memory_Temp,Memory_Freq,Memory_Usage,Frame_Rate";
                            break;
                        //PELRAVEL:1, VGA:1, NPU:0
                        case 3:
                            szTemp = @"CPU_Temp,CPU_Freq,CPU_Usage,GPU_Temp,GPU_Freq,GPU_Usage,Memory_Temp,Memory_Freq,Memory_Usage,Frame_Rate" + DataCenter.sSupportFan;
                            break;
                        //PELRAVEL:0, VGA:0, NPU:1
                        case 4:
                            szTemp = @"CPU_Temp,CPU_Freq,CPU_Usage,Memory_Temp,Memory_Freq,Memory_Usage,NPU_Freq,Frame_Rate";
                            break;
                        //PELRAVEL:1, VGA:0, NPU:1
                        case 5:
                            szTemp = @"CPU_Temp,CPU_Freq,CPU_Usage,Memory_Temp,Memory_Freq,Memory_Usage,NPU_Freq,Frame_Rate" + DataCenter.sSupportFan;
                            break;
                        //PELRAVEL:0, VGA:1, NPU:1
                        case 6:
                            szTemp = @"CPU_Temp,CPU_Freq,CPU_Usage,GPU_Temp,GPU_Freq,GPU_Usage,Memory_Temp,Memory_Freq,Memory_Usage,NPU_Freq,Frame_Rate";
                            break;
                        //PELRAVEL:1, VGA:1, NPU:1
                        case 7:
                        default:
                            szTemp = @"CPU_Temp,CPU_Freq,CPU_Usage,GPU_Temp,GPU_Freq,GPU_Usage,Memory_Temp,Memory_Freq,Memory_Usage,NPU_Freq,Frame_Rate" + DataCenter.sSupportFan;
                            break;
                    }

                    // Written only when the value did not exist, so later hardware changes do not
                    // alter a list that is already stored.
                    CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "ShowHWMnoitor_Item", szTemp, Microsoft.Win32.RegistryValueKind.String);
                }

                //清空display change，通知P系統已啟動
                CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "DisplayChange", "", Microsoft.Win32.RegistryValueKind.String);
                // Both handoff values are emptied on every successful init, before FPS detection
                // is started.
                CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "Send_Extended", "", Microsoft.Win32.RegistryValueKind.String);

                if (!CS_CommonAPI.C_Registry.IsKeyNameExist(@"Component\Coreliquid\P_System", "LCD_Display"))
                    CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "LCD_Display", 1, Microsoft.Win32.RegistryValueKind.DWord);

                // P series always try to start FPS detection here, unlike S and D, where item 9 of
                // the monitor list decides.
                if (DetectFPS.Initialization() == 0x01)
                {
                    DetectFPS.Resume();
                    DetectFPS.bInit = true;
                }
            }
            else
                Pinit = false;
            #endregion

            return Pinit;
        }

        /// <summary>
        /// async void: callers get no task to await and no result, and an exception from SendAsync
        /// is not returned to them. The data goes to the helper's named pipe.
        /// </summary>
        public async void SendP13PipeData(string sData)
        {
            await C_OnDemandPipeClient.SendAsync("PELRAVEL Coreliquid_P Pipe", sData, 3, 1000);
        }

        /// <summary>
        /// Same fire-and-forget send as SendP13PipeData, but addressed to the helper's WinUI3 pipe
        /// name.
        /// </summary>
        public async void SendP13PipeData_WinUI3(string sData)
        {
            await C_OnDemandPipeClient.SendAsync("PELRAVEL Coreliquid_P WinUI3 Pipe", sData, 3, 1000);
        }

        #region 用於確認設備版本和SyncMode
        /// <summary>
        /// D series counterpart of the LCD half of InitS, called by InitD and by itself after a
        /// temperature-unit failure. It differs in the registry VID value name, in the built-in
        /// image, banner, clock and design-style remaps, and in log text. Its retry recursion
        /// re-enters only this method, so the fan controller is not re-initialised.
        /// </summary>
        public void LCDInit_D()
        {
            int ii_Retry = 0;
            int ii_Retry_Target = 50;

            EX_Log.Print("D series connected");
            Dinit = device_S360.Init();
            EX_Log.Print("D series init");
            EX_Log.Print("Series model: " + device_S360.ModelName_Current);

            if (Dinit)
            {
                EX_Log.Print("Series VID: " + device_S360.VID_Current.ToString("X4"));
                // Stored under "D360 VID", so S and D units keep separate registry entries for
                // their VID.
                CS_CommonAPI.C_Registry.SetKeyValue("Component\\Coreliquid\\LCD", "D360 VID", device_S360.VID_Current.ToString("X4"), Microsoft.Win32.RegistryValueKind.String);

                CheckFWver();

                //軟體開啟時強迫完成螢幕亮燈和控制面板
                Byte iInfo_Brightness = 10;
                string szTemp = "";
                // Same brightness rule as the S series: a level from 0 to 10 times ten, with "10"
                // written when the value is absent.
                szTemp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "Brightness");
                try
                {
                    if (!string.IsNullOrEmpty(szTemp))
                        iInfo_Brightness = Convert.ToByte(szTemp);
                    else
                        CS_CommonAPI.C_Registry.SetKeyValue("Component\\Coreliquid\\LCD", "Brightness", "10", Microsoft.Win32.RegistryValueKind.String);
                }
                catch (Exception ex)
                {

                }

                // As on the S series, only the exact text "False" blanks the backlight.
                szTemp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "LCD_Switch");
                if (!string.IsNullOrEmpty(szTemp))
                {
                    if (szTemp == "False")
                        iInfo_Brightness = 0x00;
                }

                while (!device_S360.SetBackLight(iInfo_Brightness * 10))
                {
                    Thread.Sleep(100);
                    ii_Retry++;
                    if (ii_Retry > ii_Retry_Target)
                    {
                        ii_Retry = 0;
                        break;
                    }
                }

                Thread.Sleep(100);

                // Same code-to-degrees mapping as InitS, stored in DataCenter.iSDirection for the
                // uploads that follow.
                szTemp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "Direction");
                try
                {
                    if (!string.IsNullOrEmpty(szTemp))
                    {
                        try
                        {
                            switch (Convert.ToByte(szTemp))
                            {
                                case 0x01:
                                    DataCenter.iSDirection = 90;
                                    break;
                                case 0x02:
                                    DataCenter.iSDirection = 180;
                                    break;
                                case 0x03:
                                    DataCenter.iSDirection = 270;
                                    break;
                                default:
                                    DataCenter.iSDirection = 0;
                                    break;
                            }
                        }
                        catch { }
                    }
                    else
                        CS_CommonAPI.C_Registry.SetKeyValue("Component\\Coreliquid\\LCD", "Direction", "0", Microsoft.Win32.RegistryValueKind.String);
                }
                catch (Exception ex)
                {

                }

                device_S360.SetLcmDir(DataCenter.iSDirection);

                Thread.Sleep(100);

                bool bResult = false;

                szTemp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "TemperatureUnit");
                if (!string.IsNullOrEmpty(szTemp))
                {
                    try
                    {
                        // On failure the LCD is closed and LCDInit_D re-entered; the budget of
                        // three is the same iRetryConnect field InitS uses, so retries by either
                        // method count against both.
                        bResult = Set_TempUnit(Convert.ToByte(szTemp));

                        if (bResult)
                        {
                            EX_Log.Print("Set_TempUnit : ok");
                            iRetryConnect = 0;
                        }
                        else
                        {
                            EX_Log.Print("Set_TempUnit : fail");

                            //先移除 Device 資訊
                            device_S360.CloseDevice();

                            if (iRetryConnect < 3)
                            {
                                EX_Log.Print($"Retry Connect {iRetryConnect}...");
                                iRetryConnect++;
                                LCDInit_D();
                            }
                            else
                            {
                                EX_Log.Print("This Device is connect time out...");
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }

                Thread.Sleep(100);

                #region iCUE set default page
                szTemp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentLCDPage");
                switch (szTemp)
                {
                    case "GifImg":

                        EX_Log.Print("Series GifImg");

                        szTemp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentGifIndex");
                        if (!string.IsNullOrEmpty(szTemp))
                        {
                            try
                            {
                                // D series built-in image remap: 1→0, 2→1, 3→4, 4→5, 5→2, 6→3;
                                // indexes 7 and above select user files exactly as InitS does.
                                Int32 iTempA = Convert.ToInt32(szTemp);
                                string GifPath = "Image";

                                switch (iTempA)
                                {
                                    //Null
                                    case 0:
                                        break;
                                    //Default-1
                                    case 01:
                                        Set_OLED_ShowSDefImg(0);
                                        break;
                                    //Default-2
                                    case 02:
                                        Set_OLED_ShowSDefImg(1);
                                        break;
                                    //Default-3
                                    case 03:
                                        Set_OLED_ShowSDefImg(4);
                                        break;
                                    //Default-4
                                    case 04:
                                        Set_OLED_ShowSDefImg(5);
                                        break;
                                    //Default-5
                                    case 05:
                                        Set_OLED_ShowSDefImg(2);
                                        break;
                                    //Default-6
                                    case 06:
                                        Set_OLED_ShowSDefImg(3);
                                        break;
                                    default:
                                        string GifFile = "";
                                        string[] strs = Directory.GetFiles(Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\ImageV\\");
                                        switch (DataCenter.iSDirection)
                                        {
                                            case 90:
                                            case 270:
                                                strs = Directory.GetFiles(Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\ImageH\\");
                                                break;
                                        }

                                        if (((iTempA - 7) > -1) && ((iTempA - 7) < strs.Length))
                                            GifFile = strs[iTempA - 7];

                                        if (GifFile != "")
                                        {
                                            GifPath = "Image";
                                            string end = GifFile.Substring(GifFile.Length - 4);
                                            if (end == ".mp4")
                                                GifPath = "Video";
                                            //Support PELRAVEL Center and Mystic Light
                                            else if (end == ".gif")
                                            {
                                                GifPath = "Video";
                                                string Temp1 = GifFile.Substring(0, GifFile.Length - 18);
                                                string Temp2 = GifFile.Substring(GifFile.Length - 18, 15);
                                                if (File.Exists(Temp1 + "Video\\" + Temp2 + "mp4"))
                                                    GifFile = Temp1 + "Video\\" + Temp2 + "mp4";
                                            }
                                            Set_SOLED_UploadGIF(GifFile, GifPath);
                                        }
                                        break;
                                }
                            }
                            catch { }
                        }
                        break;
                    case "Banner":

                        EX_Log.Print("Series Banner");

                        szTemp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentBannerIndex");
                        if (!string.IsNullOrEmpty(szTemp))
                        {
                            try
                            {
                                int iModel = Convert.ToInt32(szTemp);
                                int iLines = 1;
                                int iSpeed = 7;
                                string bg_path = "";
                                //字型行數
                                szTemp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentBannerFontLines");
                                try
                                {
                                    if (!string.IsNullOrEmpty(szTemp))
                                        iLines = Convert.ToInt32(szTemp);
                                }
                                catch { }

                                //字型顯示速度
                                szTemp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentBannerFontSpeed");
                                try
                                {
                                    if (!string.IsNullOrEmpty(szTemp))
                                    {
                                        switch (szTemp)
                                        {
                                            case "1":
                                                iSpeed = 4;
                                                break;
                                            case "2":
                                                iSpeed = 7;
                                                break;
                                            default:
                                                iSpeed = 1;
                                                break;
                                        }
                                    }
                                }
                                catch { }

                                switch (iModel)
                                {
                                    //Null
                                    case 0:
                                        break;
                                    //Model 1
                                    case 1:
                                        // D series banner remap: 1→1, 2→4, 3→5, 4→6, 5→2, 6→3; 7
                                        // and above select a background file and style 7 as in
                                        // InitS.
                                        iModel = 1;
                                        break;
                                    //Model 2
                                    case 2:
                                        iModel = 4;
                                        break;
                                    //Model 3
                                    case 3:
                                        iModel = 5;
                                        break;
                                    //Model 4
                                    case 4:
                                        iModel = 6;
                                        break;
                                    //Model 5
                                    case 5:
                                        iModel = 2;
                                        break;
                                    //Model 6
                                    case 6:
                                        iModel = 3;
                                        break;
                                    default:
                                        string[] strs = Directory.GetFiles(Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\BannerV\\");
                                        switch (DataCenter.iSDirection)
                                        {
                                            case 90:
                                            case 270:
                                                strs = Directory.GetFiles(Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\BannerH\\");
                                                break;
                                        }

                                        if (((iModel - 7) > -1) && ((iModel - 7) < strs.Length))
                                            bg_path = strs[iModel - 7];

                                        if (bg_path != "")
                                        {
                                            //Support PELRAVEL Center and Mystic Light
                                            string Temp1 = bg_path.Substring(0, bg_path.Length - 18);
                                            string Temp2 = bg_path.Substring(bg_path.Length - 18, 15);
                                            if (File.Exists(Temp1 + "Video\\" + Temp2 + "mp4"))
                                                bg_path = Temp1 + "Video\\" + Temp2 + "mp4";
                                        }

                                        iModel = 7;
                                        break;
                                }

                                Set_SOLED_UploadBanner(iModel, iLines, iSpeed, bg_path);

                                System.Threading.Thread.Sleep(100);
                            }
                            catch { }
                        }

                        break;
                    case "Clock":

                        EX_Log.Print("Series Clock");

                        szTemp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "ClockType");
                        if (!string.IsNullOrEmpty(szTemp))
                        {
                            try
                            {
                                //注意！若原始兩種時鐘呼叫到特定樣式，須對應設備樣式
                                if (szTemp == "4")
                                {
                                    // Codes "4" and "5" bypass the minus-one rule. Traced through
                                    // the 3/4 swap in Set_OLED_ShowSClock, "4" reaches the device
                                    // as 3 and "5" as 4, the reverse of InitS; "1" to "3" reach it
                                    // as 0 to 2.
                                    Set_OLED_ShowSClock(Convert.ToByte(4));
                                }
                                else if (szTemp == "5")
                                {
                                    Set_OLED_ShowSClock(Convert.ToByte(3));
                                }
                                else
                                    Set_OLED_ShowSClock((Byte)(Convert.ToByte(szTemp) - 1));
                            }
                            catch { }
                        }
                        break;
                    case "Weather":

                        EX_Log.Print("Series Weather");

                        szTemp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "WeatherSwitch");
                        bool bWeatherSwitch = false;
                        if (!string.IsNullOrEmpty(szTemp))
                            bWeatherSwitch = (szTemp.ToLowerInvariant() == "true");

                        if (bWeatherSwitch)
                        {
                            // As in InitS, the previous weather timer is disposed inside this call
                            // and a new three-hour timer is created right after.
                            Set_OLED_ShowSWeather();

                            //倒數3小時再更新資料
                            _timerWeather = new System.Timers.Timer(10800000);
                            _timerWeather.Elapsed += OnTimedEvent;
                            _timerWeather.AutoReset = true;
                            _timerWeather.Enabled = true;
                        }
                        else
                        {
                            string picname = "";
                            switch (DataCenter.iSDirection)
                            {
                                case 90:
                                case 270:
                                    picname = Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Weather\\S_live weather_disable_h.png";
                                    break;

                                default:
                                    picname = Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Weather\\S_live weather_disable_v.png";
                                    break;
                            }

                            if (File.Exists(picname))
                                Set_SOLED_UploadGIF(picname, "Image");
                        }

                        break;
                    default:

                        EX_Log.Print("Series default");

                        szTemp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "HM_list_S");
                        try
                        {
                            bool[] List = new bool[15];
                            for (int i = 0; i < 15; i++)
                                List[i] = false;

                            if (!string.IsNullOrEmpty(szTemp))
                            {
                                // D units use the same 15-flag list format and VGA clearing rule
                                // as S units; the lists share one registry value.
                                string[] values = szTemp.Split(';');

                                //檢查是否有支援顯示卡
                                if (!DataCenter.SupportVGA)
                                {
                                    EX_Log.Print("Cancel vga item.");
                                    values[2] = "0";// GPU temp
                                    values[3] = "0";// GPU clock
                                    values[14] = "0";// GPU power
                                }


                                int iCount = 0;
                                string szOrder = "";
                                for (int i = 0; i < 15; i++)
                                {
                                    List[i] = values[i] == "1";                                    
                                    if (values[i] == "1")
                                    {
                                        //有顯示的項目個數
                                        iCount++;
                                    }
                                    szOrder += values[i];
                                    if (i < values.Length-1)
                                    {
                                        szOrder += ";";
                                    }
                                }

                                //沒有項目要顯示
                                if (iCount == 0)
                                {
                                    EX_Log.Print("Set HW Moniter as default");
                                    List[1] = true;
                                    List[4] = true;
                                    List[5] = true;
                                    szOrder = "0;1;0;0;1;1;0;0;0;0;0;0;0;0;0";
                                }

                                CS_CommonAPI.C_Registry.SetKeyValue("Component\\Coreliquid\\LCD", "HM_list_S", szOrder, Microsoft.Win32.RegistryValueKind.String);
                                EX_Log.Print("Edit HM_list_S: " + szOrder);
                            }
                            else
                            {
                                List[1] = true;
                                List[4] = true;
                                List[5] = true;
                            }


                            int style = 3;
                            szTemp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentHWDesignIndex");
                            if (!string.IsNullOrEmpty(szTemp))
                            {
                                try
                                {
                                    switch (szTemp)
                                    {
                                        //Style 1
                                        case "1":
                                            // The design index is passed through unchanged here:
                                            // "1" to "4" become styles 1 to 4, and anything else
                                            // keeps 3.
                                            style = 1;
                                            break;
                                        //Style 2
                                        case "2":
                                            style = 2;
                                            break;
                                        //Style 3
                                        case "3":
                                            style = 3;
                                            break;
                                        //Style 4
                                        case "4":
                                            style = 4;
                                            break;
                                    }
                                }
                                catch (Exception ex)
                                {

                                }
                            }

                            ShowSHWMonitor(List, style);

                            if (List[9])
                            {
                                if (DetectFPS.Initialization() == 0x01)
                                {
                                    DetectFPS.Resume();
                                    DetectFPS.bInit = true;
                                }
                            }
                            else
                            {
                                //當項目未勾選，試著停止偵測FPS函式
                                if (DetectFPS.CheckDetectFPS())
                                {
                                    DetectFPS.Pass();
                                    DetectFPS.bInit = false;
                                }
                            }

                            EX_Log.Print("D360 Set_OLED_ShowHWMonitor - Setting");
                        }
                        catch (Exception err)
                        {
                        }
                        break;
                }
                #endregion
            }

            // Set after any nested retry has returned, so the outermost call decides the final
            // value of the flag.
            DataCenter.bIsMonitorRun = Dinit;
            EX_Log.Print("bIsMonitorRun - " + DataCenter.bIsMonitorRun.ToString());
        }
        #endregion

        /// <summary>
        /// Brings up a K series cooler, whose fan controller and OLED are both driven by
        /// device_7ZW0. It maps ModelIndex to ModelSeries, sends brightness and rotation in one
        /// command, replays the saved page and reads the upload pacing value. The init result is
        /// returned and also becomes DataCenter.bIsMonitorRun.
        /// </summary>
        internal bool InitK()
        {
            EX_Log.Print("init K start...");
            init = device_7ZW0.Init_K(PELRAVEL_7ZW0Led.Is7ZW0Connected_K(), true);
            if (init)
            {
                EX_Log.Print("init");
                ModelIndex = PELRAVEL_7ZW0Led.ModelIndex;
                CS_CommonAPI.C_Registry.SetKeyValue("Component\\Coreliquid", "ModelIndex", ModelIndex, Microsoft.Win32.RegistryValueKind.DWord);

                // Only codes 0x31, 0x30 and 0x32 set ModelSeries, to 1, 2 and 3; any other code is
                // logged but leaves it unchanged.
                if (ModelIndex != -1)
                {
                    EX_Log.Print("Read ModelIndex = " + ModelIndex.ToString());

                    if (ModelIndex == 0x31)
                        ModelSeries = 1;
                    else if (ModelIndex == 0x30)
                        ModelSeries = 2;
                    else if (ModelIndex == 0x32)
                        ModelSeries = 3;
                }
                else
                {
                    EX_Log.Print("Read ModelIndex fail, value = " + ModelIndex.ToString());
                }

                //啟動170
                if ((DataCenter.SM_Cur != null) && (DataCenter.SM_Cur.MBSupport > 0))
                {
                    Define_Dll.SendCommand("DC_Launch");
                }

                Byte iInfo_Brightness = 10;
                Byte iInfo_Direction = 0x00;
                string szTemp = "";
                szTemp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "Brightness");
                try
                {
                    if (!string.IsNullOrEmpty(szTemp))
                        iInfo_Brightness = Convert.ToByte(szTemp);
                    else
                        CS_CommonAPI.C_Registry.SetKeyValue("Component\\Coreliquid\\LCD", "Brightness", "10", Microsoft.Win32.RegistryValueKind.String);
                }
                catch (Exception ex)
                {

                }

                // The K series takes the raw direction code rather than degrees, and it is not
                // stored in DataCenter.iSDirection.
                szTemp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "Direction");
                try
                {
                    if (!string.IsNullOrEmpty(szTemp))
                        iInfo_Direction = Convert.ToByte(szTemp);
                    else
                        CS_CommonAPI.C_Registry.SetKeyValue("Component\\Coreliquid\\LCD", "Direction", "0", Microsoft.Win32.RegistryValueKind.String);
                }
                catch (Exception ex)
                {

                }

                szTemp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "LCD_Switch");
                try
                {
                    // The exact text "False" switches the panel off; a null value simply fails the
                    // comparison and keeps the stored level.
                    if (szTemp == "False")
                        iInfo_Brightness = 0x00;
                }
                catch (Exception ex)
                {

                }

                // Level and direction go out in one command. The product is cast to a byte, so
                // levels up to 25 are exact and 26 wraps to 4 (260 − 256).
                while (!device_7ZW0.Set_OLED_BrightnessAndDirection((Byte)(iInfo_Brightness * 10), iInfo_Direction))
                {
                    Thread.Sleep(100);
                    retryCount++;
                    if (retryCount > retryCountTarget)
                    {
                        retryCount = 0;
                        break;
                    }
                }

                Thread.Sleep(100);
                #region iCUE set default page
                szTemp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentLCDPage");
                switch (szTemp)
                {
                    case "GifImg":

                        EX_Log.Print("GifImg");

                        szTemp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentGifIndex");
                        if (!string.IsNullOrEmpty(szTemp))
                        {
                            try
                            {
                                Int32 iTempA = Convert.ToInt32(szTemp);

                                // Gallery codes 0–5 select built-in profile slots of type 0 with
                                // the same number; any other code selects type 1 slot 0, the slot
                                // used for uploaded files.
                                switch (iTempA)
                                {
                                    //Default
                                    case 0:
                                    case 1:
                                    case 2:
                                    case 3:
                                    case 4:
                                    case 5:
                                        while (!device_7ZW0.Set_OLED_ShowProfile(0, Convert.ToByte(szTemp)))
                                        {
                                            Thread.Sleep(100);
                                            retryCount++;
                                            if (retryCount > retryCountTarget)
                                            {
                                                retryCount = 0;
                                                break;
                                            }
                                        }
                                        break;                                    
                                    default:
                                        while (!device_7ZW0.Set_OLED_ShowProfile(1, 0))
                                        {
                                            Thread.Sleep(100);
                                            retryCount++;
                                            if (retryCount > retryCountTarget)
                                            {
                                                retryCount = 0;
                                                break;
                                            }
                                        }
                                        break;
                                }
                            }
                            catch { }
                        }
                        break;
                    case "Banner":

                        EX_Log.Print("Banner");

                        szTemp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentBannerIndex");
                        if (!string.IsNullOrEmpty(szTemp))
                        {
                            try
                            {
                                Int32 iTempA = Convert.ToInt32(szTemp);
                                // Banner codes 0–3 select built-in banners of type 0; any other
                                // code selects type 1 slot 0.
                                switch (iTempA)
                                {
                                    case 0:
                                    case 1:
                                    case 2:
                                    case 3:
                                        while (!device_7ZW0.Set_OLED_ShowBanner(0, Convert.ToByte(szTemp)))
                                        {
                                            Thread.Sleep(100);
                                            retryCount++;
                                            if (retryCount > retryCountTarget)
                                            {
                                                retryCount = 0;
                                                break;
                                            }
                                        }
                                        break;
                                    default:
                                        while (!device_7ZW0.Set_OLED_ShowBanner(1, 0))
                                        {
                                            Thread.Sleep(100);
                                            retryCount++;
                                            if (retryCount > retryCountTarget)
                                            {
                                                retryCount = 0;
                                                break;
                                            }
                                        }
                                        break;
                                }

                                System.Threading.Thread.Sleep(100);
                            }
                            catch { }
                        }

                        // The custom text is sent whenever the Banner page is restored, whatever
                        // the banner index, with a space appended to it.
                        szTemp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "Banner Text");
                        if (!string.IsNullOrEmpty(szTemp))
                        {
                            //顯示自訂訊息
                            while (!device_7ZW0.Set_OLED_USER_Message(szTemp + " "))
                            {
                                Thread.Sleep(100);
                                retryCount++;
                                if (retryCount > retryCountTarget)
                                {
                                    retryCount = 0;
                                    break;
                                }
                            }
                        }
                        break;
                    case "Clock":

                        EX_Log.Print("Clock");

                        szTemp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "ClockType");
                        if (!string.IsNullOrEmpty(szTemp))
                        {
                            try
                            {
                                // ClockType minus one with no remap on this series; "0" wraps to
                                // 255 as on the other series.
                                while (!device_7ZW0.Set_OLED_ShowClock((Byte)(Convert.ToByte(szTemp) - 1)))
                                {
                                    Thread.Sleep(100);
                                    retryCount++;
                                    if (retryCount > retryCountTarget)
                                    {
                                        retryCount = 0;
                                        break;
                                    }
                                }
                            }
                            catch { }
                        }
                        break;
                    default:

                        EX_Log.Print("default");

                        szTemp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "HM_list_K");
                        try
                        {
                            // K series list: seven display slots built from the HM_list_K fields.
                            bool[] List = new bool[7];
                            if (!string.IsNullOrEmpty(szTemp))
                            {
                                EX_Log.Print("HW_list value: " + szTemp);

                                string[] values = szTemp.Split(';');

                                //檢查是否有支援顯示卡
                                if (!DataCenter.SupportVGA)
                                {
                                    EX_Log.Print("Cancel vga item.");
                                    // Without VGA, positions 2 and 3 are forced off; the K list
                                    // has no GPU power entry to clear.
                                    values[2] = "0";
                                    values[3] = "0";
                                }

                                int iCount = 0;
                                string szOrder = "";
                                // Unlike the S list, every field present is counted and rewritten,
                                // with no fixed length.
                                for (int i = 0; i < values.Length; i++)
                                {
                                    if (values[i] == "1")
                                    {
                                        //有顯示的項目個數
                                        iCount++;
                                    }
                                    szOrder += values[i];
                                    if (i < values.Length - 1)
                                    {
                                        szOrder += ";";
                                    }
                                }

                                //沒有項目要顯示
                                if (iCount == 0)
                                {
                                    EX_Log.Print("Set HW Moniter as default");
                                    List[1] = true;
                                    List[4] = true;
                                    List[5] = true;
                                    // The default stored string has eight fields, while the
                                    // display gets slots 1, 4 and 5 switched on.
                                    szOrder = "0;1;0;0;1;1;0;0";
                                }
                                else
                                {
                                    List[0] = values[0] == "1";
                                    List[1] = values[1] == "1";
                                    List[2] = values[2] == "1";
                                    List[3] = values[3] == "1";
                                    List[4] = values[4] == "1";
                                    // Slot 5 is on when either field 5 or field 7 is set, so this
                                    // path needs at least eight fields; fewer throw and the catch
                                    // skips the page.
                                    List[5] = values[5] == "1" || values[7] == "1";
                                    List[6] = values[6] == "1";
                                    
                                }

                                CS_CommonAPI.C_Registry.SetKeyValue("Component\\Coreliquid\\LCD", "HM_list_K", szOrder, Microsoft.Win32.RegistryValueKind.String);
                                EX_Log.Print("Edit HM_list_K: " + szOrder);
                            }
                            else
                            {
                                EX_Log.Print("HW_list = string.Empty");
                                List[1] = true;
                                List[4] = true;
                                List[5] = true;
                            }

                            while (!device_7ZW0.Set_OLED_ShowHWMonitor(List, true))
                            {
                                Thread.Sleep(100);
                                retryCount++;
                                if (retryCount > retryCountTarget)
                                {
                                    retryCount = 0;
                                    break;
                                }
                            }

                            EX_Log.Print("Set_OLED_ShowHWMonitor - Setting");
                        }
                        catch { }
                        break;
                }
                #endregion
                // Upload_Sleep_Time is copied to device_7ZW0 only when present and numeric;
                // otherwise the device object keeps its current value.
                szTemp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "Upload_Sleep_Time");
                try
                {
                    if (!string.IsNullOrEmpty(szTemp))
                        device_7ZW0.Upload_Sleep_Time = Convert.ToInt32(szTemp);
                }
                catch { }
            }

            // The polling loop's device steps follow the K init result from here on.
            DataCenter.bIsMonitorRun = init;
            EX_Log.Print("bIsMonitorRun - " + DataCenter.bIsMonitorRun.ToString());

            EX_Log.Print("init K end...");

            return init;
        }

        /// <summary>
        /// 檢查LCD的Control模式是否為AIDA
        /// 並寫入LCD control value到玩家電腦的Reg信箱中，給驅動插件使用
        /// </summary>
        public void CheckLEDControl()
        {
            string szTemp = "";
            // Value 1 clears bAIDAControl and any other number sets it. A non-numeric value throws
            // inside the try and leaves bAIDAControl unchanged. The parsed value is sent to the
            // LCD before the flag is set.
            szTemp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "PELRAVELControl");
            try
            {
                if (!string.IsNullOrEmpty(szTemp))
                {
                    // bResult here is the class field rather than a local, so the outcome of the
                    // last SetSyncMode stays visible to other members.
                    bResult = device_S360.SetSyncMode(Convert.ToInt32(szTemp));
                    EX_Log.Print("LCD Control value: " + szTemp + " (" + bResult.ToString() + ")");

                    //檢查是否為AIDA模式
                    if (Convert.ToInt32(szTemp) == 1)
                        bAIDAControl = false;
                    else
                    {
                        bAIDAControl = true;
                    }
                }
                else
                {
                    // Absent value: the default 1 is written to the registry and sent to the LCD,
                    // and the next change event will come from that write.
                    bAIDAControl = false;
                    CS_CommonAPI.C_Registry.SetKeyValue("Component\\Coreliquid\\LCD", "PELRAVELControl", "1", Microsoft.Win32.RegistryValueKind.String);
                    device_S360.SetSyncMode(1);
                    EX_Log.Print("Set LCD Control as default(1). (" + bResult.ToString() + ")");
                }
            }
            catch { }

            uint vidT, pidT, fwversionT, hid_len;
            // Reads the mode back from the LCD into syncMode; the other values returned by
            // GetDeviceInfo are discarded. This runs even if the block above threw.
            device_S360.GetDeviceInfo(out vidT, out pidT, out fwversionT, out hid_len, out syncMode);
            EX_Log.Print("***[Debug]*** Read SyncMode value: "+ syncMode.ToString());
        }


        /// <summary>
        /// 確認韌體支援的版本
        /// </summary>
        public void CheckFWver()
        {
            #region 確認韌體與驅動插件的HWM(13)(14)相容性
            // Support1314 mirrors device_S360.IsSupportHwm1314 as it stands after Init and is
            // recomputed on every call.
            if (device_S360.IsSupportHwm1314)
            {
                EX_Log.Print("Support HWM(13)(14), FW ver: 0x" + device_S360.FwVersion_Current.ToString("X2"));
                Support1314 = true;
            }
            else
            {
                EX_Log.Print("Not support HWM(13)(14), FW ver: 0x" + device_S360.FwVersion_Current.ToString("X2"));
                Support1314 = false;
            }
            #endregion
        }

        /// <summary>
        /// 確認螢幕序號
        /// </summary>
        public void CheckModel()
        {
            // Runs for D units; model names other than "D240" and "D360" leave ModelSeries
            // unchanged.
            if (device_S360.ModelName_Current != "" || device_S360.ModelName_Current != string.Empty)
            {
                EX_Log.Print("Read ModelName = " + device_S360.ModelName_Current);

                if (device_S360.ModelName_Current == "D240")
                    ModelSeries = 7;
                else if (device_S360.ModelName_Current == "D360")
                    ModelSeries = 8;
            }
        }

        /// <summary>
        /// Runs on the watcher's callback thread each time the watched value changes, and only
        /// reruns CheckLEDControl: the mode is resent and bAIDAControl and syncMode refreshed, but
        /// LCDInit_D is not repeated, so page content set earlier stays as it was.
        /// </summary>
        private void ControlWatcherIsRunningWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            EX_Log.Print("Control Watcher Is Running");

            //如果change，Event Query會觸發下面的function檢查是否需要修正LCD Control值
            CheckLEDControl();
        }

        /// <summary>
        /// thread function to monitor and update K/S/D series device data.
        /// </summary>
        public void ThreadUpdateMonitor()
        {
            // Polling loop for K, S and D series, one pass about every 300 ms plus device time.
            // Each pass refreshes sensor data, performs each device step under the MCU mutex and
            // increments a heartbeat counter in the registry. Setter methods pause it through
            // DataCenter.bIsMonitorRun, and ReleaseThreadMonitor stops it through the other flags.
            try
            {
                // The break and out flags are reset after the initial one-second wait, so the loop
                // starts from a clean state even when a previous loop left them set.
                Thread.Sleep(1000);
                DataCenter.bIsMonitorBreak = false;
                DataCenter.bIsMonitorOut = false;

                int nCount = 0;
                // CheckCoreliquid is a heartbeat value: reset to 0 here and incremented once per
                // productive pass.
                CS_CommonAPI.C_Registry.SetKeyValue("MB", "CheckCoreliquid", nCount, Microsoft.Win32.RegistryValueKind.DWord);

                int i = 0;

                while (!DataCenter.bIsMonitorOut)
                {
                    try
                    {
                        // With no series initialised, a snapshot showing MBSupport 2 makes every
                        // pass send DC_Close instead of doing device work.
                        if ((init) || (Sinit) || (Dinit))
                        {
                            // A false flag means a setter is using the device; the pass is
                            // skipped, but the 300 ms sleep still runs, so the loop resumes within
                            // one interval after the flag returns to true.
                            if (DataCenter.bIsMonitorRun)
                            {
                                //更新engine Data
                                Refresh_Engine_CurData();

                                #region Step1. 更新 水冷排&水泵 數據 (目前 S360 & D360 沒有運用到檔案IO)
                                // Mutex protocol used by every device step: wait 5 ms; if
                                // abandoned, release and wait up to 3000 ms; if timed out, wait up
                                // to 2995 ms more, about 3 s in total. On WAIT_OBJECT_0 or
                                // WAIT_ABANDONED the step runs, the mutex is released and the
                                // attempt loop exits. After three failed attempts the step is
                                // skipped for this pass.
                                try
                                {
                                    i = 0;
                                    while (i < 3)
                                    {
                                        if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                        {
                                            // The short first wait returns immediately when the
                                            // mutex is free; the longer second waits absorb
                                            // contention with setter methods running on other
                                            // threads.
                                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                                            if (WaitStatus == DataCenter.WAIT_ABANDONED)
                                            {
                                                // WAIT_ABANDONED means the previous owner ended
                                                // without releasing; this code releases and waits
                                                // again, and the check below also accepts a second
                                                // abandoned result.
                                                Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                                WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                                            }
                                            else if (WaitStatus == DataCenter.WAIT_TIMEOUT)
                                                WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);

                                            if (WaitStatus == DataCenter.WAIT_OBJECT_0 || WaitStatus == DataCenter.WAIT_ABANDONED)
                                            {
                                                //偵測是否有降速保護功能(Cooler status)，如果有則降低Monitor讀取.
                                                int iSkip = 0;
                                                // Cooler status read, retried up to five times 150
                                                // ms apart, at most about 750 ms, and abandoned
                                                // early when the device handle is gone.
                                                while ((!device_7ZW0.FanControl.Get_CoolerStatus()) && iSkip < 5)
                                                {
                                                    EX_Log.Print("Get CoolerStatus false");
                                                    if (device_7ZW0.IsHandleAvailable())
                                                    {
                                                        Thread.Sleep(150);
                                                        iSkip++;
                                                    }
                                                    else
                                                        break;
                                                }


                                                // Released inside the attempt loop so the mutex is
                                                // held only for this device exchange, not for the
                                                // rest of the pass.
                                                Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                                break;
                                            }
                                        }
                                        i++;
                                    }
                                }
                                catch
                                {
                                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                        Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                }

                                // Break checks sit between steps so ReleaseThreadMonitor can stop
                                // the loop without waiting for a full pass to finish.
                                if (DataCenter.bIsMonitorBreak)
                                {
                                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                    break;
                                }
                                #endregion

                                #region Step2. 更新CPU燈條資訊
                                try
                                {
                                    i = 0;
                                    while (i < 3)
                                    {
                                        if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                        {
                                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                                            if (WaitStatus == DataCenter.WAIT_ABANDONED)
                                            {
                                                Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                                WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                                            }
                                            else if (WaitStatus == DataCenter.WAIT_TIMEOUT)
                                                WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);

                                            if (WaitStatus == DataCenter.WAIT_OBJECT_0 || WaitStatus == DataCenter.WAIT_ABANDONED)
                                            {
                                                //更新CPU Heatsink資料
                                                int iSkip = 0;
                                                // CPU frequency and temperature go to the 7ZW0
                                                // controller on every series, not only on the K
                                                // series.
                                                while ((!device_7ZW0.Set_OLED_CPUStatus(DataCenter.iCPUFreq, DataCenter.iCPUTemp)) && iSkip < 5)
                                                {
                                                    EX_Log.Print("Set OLED CPU false");
                                                    if (device_7ZW0.IsHandleAvailable())
                                                    {
                                                        Thread.Sleep(150);
                                                        iSkip++;
                                                    }
                                                    else
                                                        break;
                                                }

                                                Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                                break;
                                            }
                                        }
                                        i++;
                                    }
                                }
                                catch
                                {
                                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                        Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                }
                                if (DataCenter.bIsMonitorBreak)
                                {
                                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                    break;
                                }
                                #endregion

                                // The GPU and clock steps run only for the K series; S and D units
                                // receive these values through device_S360 further down.
                                if (init)//已初始化
                                {
                                    // GPU data is sent only while DataCenter.iGPUMemFreq is above
                                    // 0, so a pass without a VRAM clock reading leaves the
                                    // previous GPU display untouched.
                                    if (DataCenter.iGPUMemFreq > 0)//VGA訊號，VGA對應燈條控制
                                    {
                                        #region Step3. 更新GPU燈條數據
                                        try
                                        {
                                            i = 0;
                                            while (i < 3)
                                            {
                                                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                                {
                                                    WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                                                    if (WaitStatus == DataCenter.WAIT_ABANDONED)
                                                    {
                                                        Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                                        WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                                                    }
                                                    else if (WaitStatus == DataCenter.WAIT_TIMEOUT)
                                                        WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);

                                                    if (WaitStatus == DataCenter.WAIT_OBJECT_0 || WaitStatus == DataCenter.WAIT_ABANDONED)
                                                    {
                                                        //更新GPU Radiator資料
                                                        // 編號和taskmanager 誤差1 (編號5-->GPU編號6)
                                                        int iSkip = 0;
                                                        while ((!device_7ZW0.Set_OLED_GPUStatus(DataCenter.iGPUMemFreq, DataCenter.iGPUUsage)) && iSkip < 5)
                                                        {
                                                            EX_Log.Print("Set OLED GPU false");
                                                            if (device_7ZW0.IsHandleAvailable())
                                                            {
                                                                Thread.Sleep(150);
                                                                iSkip++;
                                                            }
                                                            else
                                                                break;
                                                        }


                                                        Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                                        break;
                                                    }
                                                }
                                                i++;
                                            }
                                        }
                                        catch
                                        {
                                            if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                                Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                        }
                                        if (DataCenter.bIsMonitorBreak)
                                        {
                                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                            break;
                                        }
                                        #endregion
                                    }

                                    #region Step4. 更新時鐘資料
                                    try
                                    {
                                        i = 0;
                                        while (i < 3)
                                        {
                                            if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                            {
                                                WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                                                if (WaitStatus == DataCenter.WAIT_ABANDONED)
                                                {
                                                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                                    WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                                                }
                                                else if (WaitStatus == DataCenter.WAIT_TIMEOUT)
                                                    WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);

                                                if (WaitStatus == DataCenter.WAIT_OBJECT_0 || WaitStatus == DataCenter.WAIT_ABANDONED)
                                                {
                                                    //先清除快取, 否則使用 TimeZoneInfo.ConvertTime(時間, TimeZoneInfo.Utc, TimeZoneInfo.Local) timeinfo可能會與轉回utc的時間不同
                                                    int iSkip = 0;

                                                    // ClearCachedData makes DateTime.Now use the current
                                                    // time zone settings, so a zone change made while
                                                    // running shows up on the clock; the time is resent
                                                    // on every K pass.
                                                    TimeZoneInfo.ClearCachedData();
                                                    while ((!device_7ZW0.Set_OLED_Clock(DateTime.Now)) && iSkip < 5)
                                                    {
                                                        EX_Log.Print("Set OLED Clock Data false");
                                                        if (device_7ZW0.IsHandleAvailable())
                                                        {
                                                            Thread.Sleep(150);
                                                            iSkip++;
                                                        }
                                                        else
                                                            break;
                                                    }

                                                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                                    break;
                                                }
                                            }
                                            i++;
                                        }
                                    }
                                    catch
                                    {
                                        if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                    }
                                    if (DataCenter.bIsMonitorBreak)
                                    {
                                        Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                        break;
                                    }

                                    #endregion
                                }

                                // S and D units get the whole monitor snapshot as properties of
                                // device_S360, and one SendHostHWMonitorInfo call in Step5 pushes
                                // it. GPU properties keep their previous values while the VRAM
                                // clock reads 0.
                                if ((Sinit) || (Dinit)) //S系列 & D系列
                                {
                                    //更新 CPU & GPU & LCM Color 發送給 S360
                                    device_S360.iCpu_Freq = DataCenter.iCPUFreq;
                                    device_S360.iCpu_Temp = DataCenter.iCPUTemp;
                                    device_S360.iCpu_Usage = DataCenter.iCPUUsage;

                                    if (DataCenter.iGPUMemFreq > 0)//VGA訊號，VGA對應燈條控制
                                    {
                                        device_S360.iGpu_Freq = DataCenter.iGPUMemFreq;
                                        device_S360.iGpu_Usage = DataCenter.iGPUUsage;
                                        device_S360.iGpu_Temp = DataCenter.iGPUTemp;
                                    }

                                    // Fan channel roles as used here: Fan1 is the radiator, Fan4
                                    // the water block and Fan5 the pump, with the outlet sensor
                                    // reported as liquid temperature.
                                    device_S360.iLiquid_Temp = device_7ZW0.FanControl.Temperature_Outlet;
                                    device_S360.iRaditor_Fan = device_7ZW0.FanControl.Fan1.Speed;
                                    device_S360.iWator_Block_Fan = device_7ZW0.FanControl.Fan4.Speed;
                                    device_S360.iPump_Fan = device_7ZW0.FanControl.Fan5.Speed;

                                    try
                                    {
                                        // PSU data is skipped on the very first pass only;
                                        // FirstInit is also read by Set_OLED_ShowSWeather, where
                                        // it changes only the log line.
                                        if (FirstInit)
                                            FirstInit = false;
                                        else if (DataCenter.bPSU_Exist)
                                            GetPSUInfo();
                                    }
                                    catch (Exception ex)
                                    {
                                        EX_Log.Print(ex.ToString());
                                    }

                                    if (DataCenter.bIsMonitorBreak)
                                    {
                                        try
                                        {
                                            if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                                Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                        }
                                        catch { }
                                        break;
                                    }

                                    // FPS comes from DetectFPS only while it is enabled and still
                                    // initialises. A count too large for int turns negative after
                                    // the cast and is sent as 0.
                                    if (DetectFPS.bInit && DetectFPS.Initialization() == 0x01)
                                    {
                                        uint fps = DetectFPS.GetFPS();
                                        device_S360.iFps = ((int)fps > 0) ? (int)fps : 0;
                                    }
                                    else
                                        device_S360.iFps = 0;

                                    if (DataCenter.bIsMonitorBreak)
                                    {
                                        try
                                        {
                                            if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                                Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                        }
                                        catch { }
                                        break;
                                    }

                                    #region Step5. 更新內容資訊到螢幕上進行顯示
                                    try
                                    {
                                        i = 0;
                                        while (i < 3)
                                        {
                                            if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                            {
                                                WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                                                if (WaitStatus == DataCenter.WAIT_ABANDONED)
                                                {
                                                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                                    WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                                                }
                                                else if (WaitStatus == DataCenter.WAIT_TIMEOUT)
                                                    WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);

                                                if (WaitStatus == DataCenter.WAIT_OBJECT_0 || WaitStatus == DataCenter.WAIT_ABANDONED)
                                                {
                                                    int iSkip = 0;
                                                    // Retried like the other steps, at most five times
                                                    // 150 ms apart, and stopped early when the LCD
                                                    // handle is no longer available.
                                                    while ((!device_S360.SendHostHWMonitorInfo()) && iSkip < 5)
                                                    {
                                                        if (device_S360.IsHandleAvailable())
                                                        {
                                                            Thread.Sleep(150);
                                                            iSkip++;
                                                        }
                                                        else
                                                            break;
                                                    }
                                                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                                    break;
                                                }
                                            }
                                            i++;
                                        }
                                    }
                                    catch
                                    {
                                        if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                    }
                                    if (DataCenter.bIsMonitorBreak)
                                    {
                                        Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                        break;
                                    }
                                    #endregion
                                }

                                #region Step6. 更新 Thread Count
                                // Heartbeat wrap: once the counter exceeds 0xFFFFFF (16,777,215)
                                // it is set to 1 and then incremented, so the value written after
                                // 16,777,216 is 2.
                                if (nCount > 0xffffff)
                                    nCount = 1;
                                nCount++;
                                CS_CommonAPI.C_Registry.SetKeyValue("MB", "CheckCoreliquid", nCount, Microsoft.Win32.RegistryValueKind.DWord);
                                #endregion

                                try
                                {
                                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                        Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                }
                                catch { }
                                if (DataCenter.bIsMonitorBreak)
                                {
                                    break;
                                }
                            }
                        }
                        else
                        {
                            //因Device Init 但170未啟動導致 Device Init fail
                            if ((DataCenter.SM_Cur != null) && (DataCenter.SM_Cur.MBSupport == 2))
                            {
                                Define_Dll.SendCommand("DC_Close");
                            }
                        }

                        if (DataCenter.bIsMonitorBreak)
                        {
                            break;
                        }
                    }
                    catch (ThreadInterruptedException)
                    {
                        // ReleaseThreadMonitor's Interrupt lands either here or in the sleep
                        // below; the mutex is released and the loop ends.
                        EX_Log.Print("Thread was interrupted and is stopping.");
                        try
                        {
                            if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                        }
                        catch { }
                        break;
                    }
                    catch (Exception ex)
                    {
                        // Any other exception ends only the current pass; it is logged and the
                        // loop continues after the sleep.
                        try
                        {
                            if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                        }
                        catch { }
                        EX_Log.Print("Thread Error : " + ex.Message);
                    }

                    try
                    {
                        // Pass interval of 300 ms, added on top of whatever time the device steps
                        // took.
                        Thread.Sleep(300);
                    }
                    catch (ThreadInterruptedException)
                    {
                        EX_Log.Print("Thread was interrupted and is stopping.");
                        try
                        {
                            if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                        }
                        catch { }
                        break;
                    }
                    catch (Exception ex)
                    {
                        EX_Log.Print("Sleep Error : " + ex.Message);
                        try
                        {
                            if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                        }
                        catch { }
                    }
                }

                // Marks the loop as finished for any code that checks bIsMonitorOut.
                DataCenter.bIsMonitorOut = true;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Auto Download P13
        /// </summary>
        /// <returns></returns>
        private bool DownloadP13()
        {
            // Fetches the helper application archive into the Coreliquid folder under Program
            // Files (x86); the result is C_Web.Download's.
            string szURL = "https://liveupdate.example/ExtraData/Coreliquid/P13.zip";
            string szFolderPath = string.Format($"{Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)}{"\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\"}");
            string szFileName = "P13.zip";

            bool bResult = CS_CommonAPI.C_Web.Download(szURL, szFolderPath, szFileName);

            return bResult;
        }

        /// <summary>
        /// Auto Download P13 Driver
        /// </summary>
        /// <returns></returns>
        private bool DownloadP13Driver()
        {
            // Fetches the driver package archive into the same folder; the result is
            // C_Web.Download's.
            string szURL = "https://liveupdate.example/ExtraData/Coreliquid/P13 Driver.zip";
            string szFolderPath = string.Format($"{Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)}{"\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\"}");
            string szFileName = "P13 Driver.zip";

            bool bResult = CS_CommonAPI.C_Web.Download(szURL, szFolderPath, szFileName);

            return bResult;
        }

        /// <summary>
        /// Keeps one helper package current: "P13 Driver.zip" selects the driver and "P13.zip" the
        /// application. It downloads a JSON manifest, compares its version with the registry, and
        /// when a reinstall is needed downloads the archive, checks its SHA-256 against the stored
        /// hash, stops the helper, replaces the folder, extracts and starts the installer or
        /// application. Returns false on a network or install failure; the matching registry error
        /// flag forces a retry next time.
        /// </summary>
        private bool DownloadAndCheckXML(string dataname)
        {
            // bVersion_Error marks a needed reinstall, bDriverUpdate and bP13Update record which
            // registry pair was overwritten so the catch can blank it, and bDownloadFail ends the
            // method with false.
            bool bVersion_Error = false;
            bool bDriverUpdate = false;
            bool bP13Update = false;
            bool bDownloadFail = false;

            try
            {
                EX_Log.Print("DownLoad P13 XML - start");
                string szURL = "https://liveupdate.example/ExtraData/Coreliquid/P13.dat";
                string szFolderPath = string.Format($"{Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)}{"\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\"}");
                string szFileName = "P13.dat";

                // The old manifest is deleted first so a failed download cannot leave stale
                // content behind to be parsed.
                if (System.IO.File.Exists(szFolderPath + szFileName))
                    System.IO.File.Delete(szFolderPath + szFileName);

                bool bResult = CS_CommonAPI.C_Web.Download(szURL, szFolderPath, szFileName);
                if (bResult)
                    DataCenter.Print("Download File Success: " + szFolderPath + szFileName);
                else
                    DataCenter.Print("Download File Fail: " + szFolderPath + szFileName);

                if (bResult)
                {
                    string szJson = CS_CommonAPI.C_File.GetFileContent(szFolderPath + szFileName);
                    // A null or invalid manifest throws into the catch below, which ends the
                    // method with false.
                    List<StructData_P13> lists = EX_JSON.JSONDeSerializer<List<StructData_P13>>(szJson);

                    for (int i = 0; i < lists.Count; i++)
                    {
                        //Check Driver
                        if (dataname.Contains("Driver"))
                        {
                            // Driver entries are matched on DriverName against the archive name
                            // and compared with the DriverVersion registry value; a DriverError of
                            // 1 also forces the update.
                            if (lists[i].DriverName.Equals(dataname))
                            {
                                string szVersion = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\P_System", "DriverVersion");
                                int iError = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Coreliquid\P_System", "DriverError");

                                // 驅動版本更新,或驅動更新有誤
                                if ((!lists[i].DriverVersion.Equals(szVersion)) || (iError == 1))
                                {
                                    // The new version and hash are written before the archive is
                                    // fetched. If a later step fails, the error flag is set to 1,
                                    // which forces a reinstall on the next call even though the
                                    // versions now match.
                                    bVersion_Error = true;
                                    bDriverUpdate = true;
                                    CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "DriverVersion", lists[i].DriverVersion, Microsoft.Win32.RegistryValueKind.String);
                                    CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "DriverCRC", lists[i].DriverCRC, Microsoft.Win32.RegistryValueKind.String);
                                }
                            }
                            break;
                        }

                        // Application entries are matched on DataName and compared with the
                        // Version registry value, with P13Error equal to 1 also forcing the
                        // update.
                        if (lists[i].DataName.Equals(dataname))
                        {
                            string szVersion = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\P_System", "Version");
                            int iError = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Coreliquid\P_System", "P13Error");

                            // P13 Application 版本更新, 或 P13 Application 更新有誤
                            if ((!lists[i].Version.Equals(szVersion)) || (iError == 1))
                            {
                                bVersion_Error = true;
                                bP13Update = true;
                                CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "Version", lists[i].Version, Microsoft.Win32.RegistryValueKind.String);
                                CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "CRC", lists[i].CRC, Microsoft.Win32.RegistryValueKind.String);
                            }
                        }
                        break;
                    }
                }
                EX_Log.Print("DownLoad P13 XML - end");
            }
            catch (System.Exception e)
            {
                bDownloadFail = true;
                DataCenter.Print("DownLoad error : " + e.Message);

                //如果下載失敗，將剛剛存入的註冊表建值全清空，讓程式進入  if(!EX_File.CheckP13_File() || bVersion_Error)  判斷
                if (bDriverUpdate)
                {
                    // Blanks the pair written above so the next call sees a version mismatch and
                    // tries again.
                    CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "DriverVersion", "", Microsoft.Win32.RegistryValueKind.String);
                    CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "DriverCRC", "", Microsoft.Win32.RegistryValueKind.String);
                }
                else if (bP13Update)
                {
                    CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "Version", "", Microsoft.Win32.RegistryValueKind.String);
                    CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "CRC", "", Microsoft.Win32.RegistryValueKind.String);
                }
            }

            if (bDownloadFail)
            {
                DataCenter.Print("Download P13 XML Error, please check your network connection.");
                return false;
            }

            if (dataname.Contains("Driver"))
            {
                // The driver is reinstalled on a version change, on a pending error flag, or when
                // MonitorDisply.CheckDriver reports it missing.
                if (bVersion_Error || (!MonitorDisply.CheckDriver()))
                {
                    try
                    {
                        EX_Log.Print("DownLoad P13 Driver - start");
                        string szFolderPath = string.Format($"{Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)}{"\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\"}");
                        string szFileName = "P13 Driver.zip";

                        if (System.IO.File.Exists(szFolderPath + szFileName))
                            System.IO.File.Delete(szFolderPath + szFileName);

                        if (DownloadP13Driver())
                        {
                            bool bSuccess = false;
                            DataCenter.Print("Download File Success: " + szFolderPath + szFileName);

                            // 重新檢查CRC，若有誤，嘗試重新下載三次
                            for (int i = 0; i < 3; i++)
                            {
                                // Up to three checks of the downloaded archive against the stored
                                // hash, with a re-download after each mismatch. string.Equals is
                                // ordinal and case-sensitive, so the stored hash must use the same
                                // letter case as GetSHA256's output. Three mismatches leave
                                // bSuccess false and set DriverError.
                                string szCRC = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\P_System", "DriverCRC");
                                string szSHA256 = CS_CommonAPI.C_File.GetSHA256(szFolderPath + szFileName);
                                if (szCRC.Equals(szSHA256))
                                {
                                    bSuccess = true;
                                    break;
                                }
                                else
                                {
                                    DataCenter.Print($"CRC 比對失敗, 重新下載第 {i + 1} 次...");
                                    System.Threading.Thread.Sleep(100);

                                    if (DownloadP13Driver())
                                    {
                                        DataCenter.Print("Download File Success: " + szFolderPath + szFileName);
                                        szSHA256 = CS_CommonAPI.C_File.GetSHA256(szFolderPath + szFileName);
                                    }
                                    else
                                    {
                                        DataCenter.Print("Download File Fail: " + szFolderPath + szFileName);
                                        break;
                                    }
                                }
                            }

                            if (bSuccess)
                            {
                                CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "DriverError", 0, Microsoft.Win32.RegistryValueKind.DWord);

                                #region 刪除原資料夾
                                // Up to three tries to stop the helper and delete the old driver
                                // folder: try 0 kills matching processes directly, tries 1 and 2
                                // run taskkill. Killing does not wait for the process to exit, so
                                // a delete can still fail on locked files, and the 100 ms pause
                                // gives the next try time.
                                for (int i = 0; i < 3; i++)
                                {
                                    try
                                    {
                                        Kill_Coreliquid_P13(i);

                                        if (Directory.Exists(szFolderPath + "P13 Driver"))
                                            Directory.Delete(szFolderPath + "P13 Driver", true);

                                        if (!Directory.Exists(szFolderPath + "P13 Driver"))
                                            EX_Log.Print($"Kill_Coreliquid_P13 - 成功刪除資料夾");

                                        break;
                                    }
                                    catch (Exception ex)
                                    {
                                        DataCenter.Print($"Kill_Coreliquid_P13 error: " + ex.Message);
                                        System.Threading.Thread.Sleep(100);
                                        if (i == 2)
                                        {
                                            CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "DriverError", 1, Microsoft.Win32.RegistryValueKind.DWord);
                                            return false;
                                        }
                                    }
                                }
                                #endregion

                                #region 解壓縮
                                try
                                {
                                    // Extraction goes into the parent folder.
                                    // ZipFile.ExtractToDirectory throws when a file it would write
                                    // already exists, which is why the old folder is removed
                                    // first.
                                    System.IO.Compression.ZipFile.ExtractToDirectory(szFolderPath + szFileName, szFolderPath);
                                    EX_Log.Print($"DownLoad P13 Driver - 解壓縮");
                                }
                                catch (Exception ex)
                                {
                                    DataCenter.Print("解壓縮失敗: " + ex.Message);
                                    CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "DriverError", 1, Microsoft.Win32.RegistryValueKind.DWord);
                                    return false;
                                }
                                #endregion

                                #region 執行P13程式 InstallDriver
                                // Waits up to 3 s (30 × 100 ms) for the extracted folder before
                                // running InstallDriver, which blocks until the installer exits.
                                for (int i = 0; i < 30; i++)
                                {
                                    if (CheckP13Driver_File())
                                    {
                                        Launch_Coreliquid_P13Driver();
                                        EX_Log.Print($"DownLoad P13 Driver - 執行程式");
                                        break;
                                    }
                                    else
                                    {
                                        System.Threading.Thread.Sleep(100);
                                    }
                                }

                                // The archive is deleted whether or not the installer was started.
                                System.IO.File.Delete(szFolderPath + szFileName);
                                #endregion
                            }
                            else
                            {
                                CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "DriverError", 1, Microsoft.Win32.RegistryValueKind.DWord);
                            }
                        }
                        else
                            DataCenter.Print("Download File Fail: " + szFolderPath + szFileName);

                        EX_Log.Print("DownLoad P13 Driver - end");
                    }
                    catch (System.Exception e)
                    {
                        DataCenter.Print("DownLoad error : " + e.Message);
                        bDownloadFail = true;
                    }
                }
            }
            else
            {
                // The application is reinstalled when its folder is missing or the version
                // changed; a pending P13Error alone also counts, because it sets bVersion_Error
                // above.
                if ((!CheckP13_File()) || bVersion_Error)
                {
                    try
                    {
                        EX_Log.Print("DownLoad P13 - start");
                        string szFolderPath = string.Format($"{Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)}{"\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\"}");
                        string szFileName = "P13.zip";

                        if (System.IO.File.Exists(szFolderPath + szFileName))
                            System.IO.File.Delete(szFolderPath + szFileName);

                        if (DownloadP13())
                        {
                            bool bSuccess = false;
                            DataCenter.Print("Download File Success: " + szFolderPath + szFileName);

                            // 重新檢查CRC，若有誤，嘗試重新下載三次
                            for (int i = 0; i < 3; i++)
                            {
                                // Same hash check as for the driver, against the CRC value written
                                // from the manifest.
                                string szCRC = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\P_System", "CRC");
                                string szSHA256 = CS_CommonAPI.C_File.GetSHA256(szFolderPath + szFileName);
                                if (szCRC.Equals(szSHA256))
                                {
                                    bSuccess = true;
                                    break;
                                }
                                else
                                {
                                    DataCenter.Print($"CRC 比對失敗, 重新下載第 {i + 1} 次...");
                                    System.Threading.Thread.Sleep(100);

                                    if (DownloadP13())
                                    {
                                        DataCenter.Print("Download File Success: " + szFolderPath + szFileName);
                                        szSHA256 = CS_CommonAPI.C_File.GetSHA256(szFolderPath + szFileName);
                                    }
                                    else
                                    {
                                        DataCenter.Print("Download File Fail: " + szFolderPath + szFileName);
                                        break;
                                    }
                                }
                            }

                            if (bSuccess)
                            {
                                // The error flag is cleared as soon as the hash matches; any later
                                // failure sets it back to 1 before returning false.
                                CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "P13Error", 0, Microsoft.Win32.RegistryValueKind.DWord);

                                #region 刪除原P13資料夾
                                for (int i = 0; i < 3; i++)
                                {
                                    try
                                    {
                                        // Same stop-and-delete sequence as for the driver, applied
                                        // to the P13 folder.
                                        Kill_Coreliquid_P13(i);

                                        if (Directory.Exists(szFolderPath + "P13"))
                                            Directory.Delete(szFolderPath + "P13", true);

                                        if (!Directory.Exists(szFolderPath + "P13"))
                                            EX_Log.Print($"Kill_Coreliquid_P13 - 成功刪除資料夾");

                                        break;
                                    }
                                    catch (Exception ex)
                                    {
                                        DataCenter.Print($"Kill_Coreliquid_P13 error: " + ex.Message);
                                        System.Threading.Thread.Sleep(100);
                                        if (i == 2)
                                        {
                                            CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "P13Error", 1, Microsoft.Win32.RegistryValueKind.DWord);
                                            return false;
                                        }
                                    }
                                }
                                #endregion

                                #region 解壓縮
                                try
                                {
                                    System.IO.Compression.ZipFile.ExtractToDirectory(szFolderPath + szFileName, szFolderPath);
                                    EX_Log.Print($"DownLoad P13 - 解壓縮");
                                }
                                catch (Exception ex)
                                {
                                    DataCenter.Print("解壓縮失敗: " + ex.Message);
                                    CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "P13Error", 1, Microsoft.Win32.RegistryValueKind.DWord);
                                    return false;
                                }
                                #endregion

                                #region 執行P13程式
                                // Waits for the extracted folder, then starts the helper through
                                // Launch_Coreliquid_P13, which does nothing unless the session is
                                // unlocked and no helper is already running.
                                for (int i = 0; i < 30; i++)
                                {
                                    if (CheckP13_File())
                                    {
                                        Launch_Coreliquid_P13();
                                        EX_Log.Print($"DownLoad P13 - 執行程式");
                                        break;
                                    }
                                    else
                                    {
                                        System.Threading.Thread.Sleep(100);
                                    }
                                }

                                System.IO.File.Delete(szFolderPath + szFileName);
                                #endregion
                            }
                            else
                            {
                                CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "P13Error", 1, Microsoft.Win32.RegistryValueKind.DWord);
                            }
                        }
                        else
                            DataCenter.Print("Download File Fail: " + szFolderPath + szFileName);

                        EX_Log.Print("DownLoad P13 - end");
                    }
                    catch (System.Exception e)
                    {
                        DataCenter.Print("DownLoad error : " + e.Message);
                        bDownloadFail = true;
                    }
                }
            }

            // A network or install exception in either branch ends with false, which
            // ThreadCheckP13 treats as a reason to retry.
            if (bDownloadFail)
            {
                DataCenter.Print("Download P13 Error, please check your network connection.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// thread function to check p13 status.
        /// </summary>
        public void ThreadCheckP13()
        {
            // Watchdog for P series units, one pass every 2 s. It keeps the driver and helper
            // packages current, restarts the helper when it is gone while the display is ready and
            // the session unlocked, and otherwise copies FPS and GPU values into the registry. It
            // stops on interrupt, on bIsMonitorOut, or when the helper keeps dying.
            try
            {
                //check Driver and P13 version and re-install
                bool bDriver = !DownloadAndCheckXML("P13 Driver.zip");//using for Device factory reset
                // A false result from DownloadAndCheckXML becomes a true retry flag. Retries then
                // run in bursts: three consecutive passes retry, the next pass only resets the
                // counter, and the passes after that retry again, until a call succeeds.
                bool bP13 = !DownloadAndCheckXML("P13.zip");
                int nCount = 0;
                CS_CommonAPI.C_Registry.SetKeyValue("MB", "CheckCoreliquid", nCount, Microsoft.Win32.RegistryValueKind.DWord);

                string szAppName = "PELRAVEL Coreliquid_P";

                DataCenter.bIsMonitorOut = false;
                int iCnt_Retry = 0;
                int iCnt_Retry1 = 0;

                int iCountMustRun = 0;
                int iCount_Open = 0;

                #region 伺服迴圈
                while (!DataCenter.bIsMonitorOut)
                {
                    try
                    {
                        if (bDriver && (iCnt_Retry < 3))//using for Device factory reset
                        {
                            iCnt_Retry++;
                            bDriver = !DownloadAndCheckXML("P13 Driver.zip");
                        }
                        else
                            iCnt_Retry = 0;

                        //check P13 version and re-install
                        if (bP13 && (iCnt_Retry1 < 3))
                        {
                            iCnt_Retry1++;
                            bP13 = !DownloadAndCheckXML("P13.zip");
                        }
                        else
                            iCnt_Retry1 = 0;

                        //資訊都有搜到，且報告過無異常，同時可以接受API資料
                        if (Pinit && MonitorDisply.CheckDisplayReady() && DataCenter.bLogON_UNLock)
                        {
                            // nCount counts only passes where the display is ready; it serves both
                            // as the heartbeat and as the clock for the restart check.
                            nCount++;

                            //檢查 Coreliquid_P
                            if (System.Diagnostics.Process.GetProcessesByName(szAppName).Length == 0)
                            {
                                // iCountMustRun remembers the pass on which the helper was first
                                // found missing in the current window.
                                if (iCountMustRun == 0)
                                    iCountMustRun = nCount;

                                Launch_Coreliquid_P13();
                                iCount_Open += 1;// 統計互相拉鋸次數

                                // After five relaunches, if fewer than ten ready passes (about 20
                                // s) have gone by since the first sighting, the helper is treated
                                // as crashing and the loop ends for good; otherwise all three
                                // counters reset. Missing at passes 3 to 7 gives the fifth launch
                                // at pass 7, and 7 − 3 = 4 ends the loop.
                                if (iCount_Open >= 5)
                                {
                                    if (nCount - iCountMustRun < 10)//實際互相拉鋸時間
                                    {
                                        EX_Log.Print("The 'PELRAVEL Coreliquid_P.exe' closed abnormally....");
                                        break;
                                    }
                                    else//冷卻時間
                                    {
                                        iCountMustRun = 0;
                                        nCount = 0;
                                        iCount_Open = 0;
                                    }
                                }
                            }
                            else
                            {
                                #region 更新FPS&GPU Freq&GPU Temp to Reg.
                                // FPS is published only while DetectFPS is enabled and
                                // initialises.
                                if (DetectFPS.bInit && DetectFPS.Initialization() == 0x01)
                                {
                                    uint fps = DetectFPS.GetFPS();
                                    CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "FPS", fps, Microsoft.Win32.RegistryValueKind.DWord);
                                }

                                // GPU values are published to P_System using the core clock here,
                                // rather than the VRAM clock that the polling loop uses.
                                if ((DataCenter.VGA_Engine != null) && ((DataCenter.VGA_Engine.Init_VGA_AMD_Status) || (DataCenter.VGA_Engine.Init_VGA_NVIDIA_Status)))
                                {
                                    DataCenter.VGA_Engine.Monitor();

                                    DataCenter.iGPUFreq = DataCenter.VGA_Engine.GetCurrentClock(0);
                                    CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "GPU_Freq", DataCenter.iGPUFreq, Microsoft.Win32.RegistryValueKind.DWord);

                                    DataCenter.iGPUUsage = DataCenter.VGA_Engine.Get_GPU_Usage(0);
                                    CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "GPU_Usage", DataCenter.iGPUUsage, Microsoft.Win32.RegistryValueKind.DWord);

                                    DataCenter.iGPUTemp = DataCenter.VGA_Engine.GetCurrentVRAMTemperature(0);
                                    CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "GPU_Temp", DataCenter.iGPUTemp, Microsoft.Win32.RegistryValueKind.DWord);
                                }
                                #endregion
                            }

                            CS_CommonAPI.C_Registry.SetKeyValue("MB", "CheckCoreliquid", nCount, Microsoft.Win32.RegistryValueKind.DWord);

                            // The heartbeat resets to 0 once it exceeds 0xFFFFFFF (268,435,455),
                            // after that value has already been written.
                            if (nCount > 0xfffffff)
                                nCount = 0;
                        }
                    }
                    catch (ThreadInterruptedException)
                    {
                        EX_Log.Print("Thread was interrupted and is stopping.");
                        break;
                    }
                    catch (System.Exception e)
                    {
                        EX_Log.Print("Thread Error : " + e.Message);
                    }

                    try
                    {
                        // Two-second interval between passes; an interrupt during this sleep ends
                        // the thread.
                        Thread.Sleep(2000);
                    }
                    catch (ThreadInterruptedException)
                    {
                        EX_Log.Print("Thread was interrupted and is stopping.");
                        break;
                    }
                    catch (System.Exception e)
                    {
                        EX_Log.Print("Sleep Error : " + e.Message);
                    }
                }
                #endregion

                DataCenter.bIsMonitorOut = true;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// Reads PSU data from the module whose component name contains "Power Supply Unit", the
        /// last one if several match, through C_Client.SendData, and copies four readings into
        /// device_S360. No matching module, or an ID of 0, means nothing happens.
        /// </summary>
        public void GetPSUInfo()
        {
            int iPSU_ServerID = 0;

            for (int i = 0; i < DataCenter.PlatformInfo.ModuleInfo.Count; i++)
            {
                if (DataCenter.PlatformInfo.ModuleInfo[i].Component.Contains("Power Supply Unit"))
                    iPSU_ServerID = DataCenter.PlatformInfo.ModuleInfo[i].ID;
            }

            if (iPSU_ServerID != 0)
            {
                byte[] data = Encoding.UTF8.GetBytes("GetPSUData");
                // The request and reply are UTF-8 strings. These calls sit outside the try below,
                // so a failing send or a null reply propagates to the caller, whose catch in
                // ThreadUpdateMonitor logs it.
                byte[] outputData = C_Client.SendData(iPSU_ServerID, data);
                string PSUdata = Encoding.UTF8.GetString(outputData);
                // Parse der JSON-Daten
                GetPSUData root = null;

                // Three sentinel replies are ignored: the not-connected text, an empty string and
                // a single NUL character.
                if ((PSUdata != "Not connected device") && (PSUdata != string.Empty) && (PSUdata != "\0"))
                {
                    try
                    {
                        System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                        GetPSUData psuData = serializer.Deserialize<GetPSUData>(PSUdata);

                        if ((psuData._PSU_Data == null) || (psuData._PSU_Data.Length == 0))
                        {
                            if (CS_CommonAPI.C_Registry.GetKeyIntValue("MB", "IsDebug") == 1) EX_Log.Print("Receive PSU data array is empty.");
                        }
                        else
                        {
                            root = psuData;
                            // Readings are taken from indexes 16 to 19, labelled output wattage,
                            // efficiency, temperature and fan in the log; an array shorter than 20
                            // throws and is logged as a format error.
                            if ((Sinit) || (Dinit))
                            {
                                // A zero in wattage, efficiency or temperature is tolerated four
                                // times in a row and only logged; the fifth such reply is applied
                                // anyway and the counter resets. Any reply without zeros is
                                // applied at once and also resets the counter.
                                if ((root._PSU_Data[16] == 0) || (root._PSU_Data[17] == 0) || (root._PSU_Data[18] == 0))
                                {
                                    PSU_Count++;
                                    if (PSU_Count < 5)
                                    {
                                        EX_Log.Print("==============================");
                                        EX_Log.Print("PSU Data is 0.");
                                        EX_Log.Print("OutputWattage: " + root._PSU_Data[16].ToString());
                                        EX_Log.Print("Efficiency: " + root._PSU_Data[17].ToString());
                                        EX_Log.Print("Temperature: " + root._PSU_Data[18].ToString());
                                        EX_Log.Print("Fan: " + root._PSU_Data[19].ToString());
                                    }
                                    else
                                    {
                                        device_S360.iPSU_Fan = Convert.ToInt32(root._PSU_Data[19]);
                                        device_S360.iPsu_Temp = Convert.ToInt32(root._PSU_Data[18]);
                                        device_S360.iPsu_OutputWattage = Convert.ToInt32(root._PSU_Data[16]);
                                        device_S360.iPsu_Efficiency = Convert.ToInt32(root._PSU_Data[17]);

                                        PSU_Count = 0;
                                        EX_Log.Print("Receive 0 over 5 times. Update data of PSU.");
                                    }
                                }
                                else
                                {
                                    device_S360.iPSU_Fan = Convert.ToInt32(root._PSU_Data[19]);
                                    device_S360.iPsu_Temp = Convert.ToInt32(root._PSU_Data[18]);
                                    device_S360.iPsu_OutputWattage = Convert.ToInt32(root._PSU_Data[16]);
                                    device_S360.iPsu_Efficiency = Convert.ToInt32(root._PSU_Data[17]);

                                    PSU_Count = 0;
                                }
                            }
                        }
                    }
                    catch
                    {
                        EX_Log.Print("The JSON format of GetPSUData is incorrect.");
                    }
                }

            }
        }

        /// <summary>
        /// Applies one fan mode to all five channels; mode 3 also loads the curve from Fan_SetData.
        /// UpdateUserFanControl uses 0 for Silent, 1 for Balance, 2 for GameMode, 3 for Customize
        /// and 5 for SmartMode. The configuration is sent under the MCU mutex while the polling
        /// loop is paused, and the return value is the AND of both configure calls.
        /// </summary>
        internal bool SetFanControl(byte iMode)
        {
            EX_Log.Print("iMode : " + iMode.ToString());
            bool bResult = true;

            device_7ZW0.FanControl.Fan1.Mode = iMode;
            device_7ZW0.FanControl.Fan2.Mode = iMode;
            device_7ZW0.FanControl.Fan3.Mode = iMode;
            device_7ZW0.FanControl.Fan4.Mode = iMode;
            device_7ZW0.FanControl.Fan5.Mode = iMode;

            // Only mode 3 copies the curve; slot 3 feeds Fan5 and slot 4 feeds Fan4, matching
            // GetFanControl.
            if (iMode == 0x03)
            {
                device_7ZW0.FanControl.Fan1.Configure_Temp_0 = Fan_SetData[0, 0, 0];
                device_7ZW0.FanControl.Fan1.Configure_Temp_1 = Fan_SetData[0, 1, 0];
                device_7ZW0.FanControl.Fan1.Configure_Temp_2 = Fan_SetData[0, 2, 0];
                device_7ZW0.FanControl.Fan1.Configure_Temp_3 = Fan_SetData[0, 3, 0];
                device_7ZW0.FanControl.Fan1.Configure_Temp_4 = Fan_SetData[0, 4, 0];
                device_7ZW0.FanControl.Fan1.Configure_Temp_5 = Fan_SetData[0, 5, 0];
                device_7ZW0.FanControl.Fan1.Configure_Temp_6 = Fan_SetData[0, 6, 0];
                device_7ZW0.FanControl.Fan1.Configure_Duty_0 = Fan_SetData[0, 0, 1];
                device_7ZW0.FanControl.Fan1.Configure_Duty_1 = Fan_SetData[0, 1, 1];
                device_7ZW0.FanControl.Fan1.Configure_Duty_2 = Fan_SetData[0, 2, 1];
                device_7ZW0.FanControl.Fan1.Configure_Duty_3 = Fan_SetData[0, 3, 1];
                device_7ZW0.FanControl.Fan1.Configure_Duty_4 = Fan_SetData[0, 4, 1];
                device_7ZW0.FanControl.Fan1.Configure_Duty_5 = Fan_SetData[0, 5, 1];
                device_7ZW0.FanControl.Fan1.Configure_Duty_6 = Fan_SetData[0, 6, 1];

                device_7ZW0.FanControl.Fan2.Configure_Temp_0 = Fan_SetData[1, 0, 0];
                device_7ZW0.FanControl.Fan2.Configure_Temp_1 = Fan_SetData[1, 1, 0];
                device_7ZW0.FanControl.Fan2.Configure_Temp_2 = Fan_SetData[1, 2, 0];
                device_7ZW0.FanControl.Fan2.Configure_Temp_3 = Fan_SetData[1, 3, 0];
                device_7ZW0.FanControl.Fan2.Configure_Temp_4 = Fan_SetData[1, 4, 0];
                device_7ZW0.FanControl.Fan2.Configure_Temp_5 = Fan_SetData[1, 5, 0];
                device_7ZW0.FanControl.Fan2.Configure_Temp_6 = Fan_SetData[1, 6, 0];
                device_7ZW0.FanControl.Fan2.Configure_Duty_0 = Fan_SetData[1, 0, 1];
                device_7ZW0.FanControl.Fan2.Configure_Duty_1 = Fan_SetData[1, 1, 1];
                device_7ZW0.FanControl.Fan2.Configure_Duty_2 = Fan_SetData[1, 2, 1];
                device_7ZW0.FanControl.Fan2.Configure_Duty_3 = Fan_SetData[1, 3, 1];
                device_7ZW0.FanControl.Fan2.Configure_Duty_4 = Fan_SetData[1, 4, 1];
                device_7ZW0.FanControl.Fan2.Configure_Duty_5 = Fan_SetData[1, 5, 1];
                device_7ZW0.FanControl.Fan2.Configure_Duty_6 = Fan_SetData[1, 6, 1];

                device_7ZW0.FanControl.Fan3.Configure_Temp_0 = Fan_SetData[2, 0, 0];
                device_7ZW0.FanControl.Fan3.Configure_Temp_1 = Fan_SetData[2, 1, 0];
                device_7ZW0.FanControl.Fan3.Configure_Temp_2 = Fan_SetData[2, 2, 0];
                device_7ZW0.FanControl.Fan3.Configure_Temp_3 = Fan_SetData[2, 3, 0];
                device_7ZW0.FanControl.Fan3.Configure_Temp_4 = Fan_SetData[2, 4, 0];
                device_7ZW0.FanControl.Fan3.Configure_Temp_5 = Fan_SetData[2, 5, 0];
                device_7ZW0.FanControl.Fan3.Configure_Temp_6 = Fan_SetData[2, 6, 0];
                device_7ZW0.FanControl.Fan3.Configure_Duty_0 = Fan_SetData[2, 0, 1];
                device_7ZW0.FanControl.Fan3.Configure_Duty_1 = Fan_SetData[2, 1, 1];
                device_7ZW0.FanControl.Fan3.Configure_Duty_2 = Fan_SetData[2, 2, 1];
                device_7ZW0.FanControl.Fan3.Configure_Duty_3 = Fan_SetData[2, 3, 1];
                device_7ZW0.FanControl.Fan3.Configure_Duty_4 = Fan_SetData[2, 4, 1];
                device_7ZW0.FanControl.Fan3.Configure_Duty_5 = Fan_SetData[2, 5, 1];
                device_7ZW0.FanControl.Fan3.Configure_Duty_6 = Fan_SetData[2, 6, 1];

                device_7ZW0.FanControl.Fan4.Configure_Temp_0 = Fan_SetData[4, 0, 0];
                device_7ZW0.FanControl.Fan4.Configure_Temp_1 = Fan_SetData[4, 1, 0];
                device_7ZW0.FanControl.Fan4.Configure_Temp_2 = Fan_SetData[4, 2, 0];
                device_7ZW0.FanControl.Fan4.Configure_Temp_3 = Fan_SetData[4, 3, 0];
                device_7ZW0.FanControl.Fan4.Configure_Temp_4 = Fan_SetData[4, 4, 0];
                device_7ZW0.FanControl.Fan4.Configure_Temp_5 = Fan_SetData[4, 5, 0];
                device_7ZW0.FanControl.Fan4.Configure_Temp_6 = Fan_SetData[4, 6, 0];
                device_7ZW0.FanControl.Fan4.Configure_Duty_0 = Fan_SetData[4, 0, 1];
                device_7ZW0.FanControl.Fan4.Configure_Duty_1 = Fan_SetData[4, 1, 1];
                device_7ZW0.FanControl.Fan4.Configure_Duty_2 = Fan_SetData[4, 2, 1];
                device_7ZW0.FanControl.Fan4.Configure_Duty_3 = Fan_SetData[4, 3, 1];
                device_7ZW0.FanControl.Fan4.Configure_Duty_4 = Fan_SetData[4, 4, 1];
                device_7ZW0.FanControl.Fan4.Configure_Duty_5 = Fan_SetData[4, 5, 1];
                device_7ZW0.FanControl.Fan4.Configure_Duty_6 = Fan_SetData[4, 6, 1];

                device_7ZW0.FanControl.Fan5.Configure_Temp_0 = Fan_SetData[3, 0, 0];
                device_7ZW0.FanControl.Fan5.Configure_Temp_1 = Fan_SetData[3, 1, 0];
                device_7ZW0.FanControl.Fan5.Configure_Temp_2 = Fan_SetData[3, 2, 0];
                device_7ZW0.FanControl.Fan5.Configure_Temp_3 = Fan_SetData[3, 3, 0];
                device_7ZW0.FanControl.Fan5.Configure_Temp_4 = Fan_SetData[3, 4, 0];
                device_7ZW0.FanControl.Fan5.Configure_Temp_5 = Fan_SetData[3, 5, 0];
                device_7ZW0.FanControl.Fan5.Configure_Temp_6 = Fan_SetData[3, 6, 0];
                device_7ZW0.FanControl.Fan5.Configure_Duty_0 = Fan_SetData[3, 0, 1];
                device_7ZW0.FanControl.Fan5.Configure_Duty_1 = Fan_SetData[3, 1, 1];
                device_7ZW0.FanControl.Fan5.Configure_Duty_2 = Fan_SetData[3, 2, 1];
                device_7ZW0.FanControl.Fan5.Configure_Duty_3 = Fan_SetData[3, 3, 1];
                device_7ZW0.FanControl.Fan5.Configure_Duty_4 = Fan_SetData[3, 4, 1];
                device_7ZW0.FanControl.Fan5.Configure_Duty_5 = Fan_SetData[3, 5, 1];
                device_7ZW0.FanControl.Fan5.Configure_Duty_6 = Fan_SetData[3, 6, 1];
            }

            // The loop is paused before the mutex is taken, so a pass in progress finishes its
            // current step and later passes skip device work until the flag returns.
            DataCenter.bIsMonitorRun = false;
            EX_Log.Print("Debug >> C_Coreliquid > SetFanControl ==" + DataCenter.bIsMonitorRun.ToString());
            // Join on the current thread cannot complete, so it returns only after the 300 ms
            // timeout and acts as a wait.
            System.Threading.Thread.CurrentThread.Join(300);
            try
            {

                int i = 0;
                while (i < 3)
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                        if (WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                        }
                        else if (WaitStatus == DataCenter.WAIT_TIMEOUT)
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);

                        if (WaitStatus == DataCenter.WAIT_OBJECT_0 || WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            bResult &= device_7ZW0.FanControl.Set_FanConfigure();
                            System.Threading.Thread.CurrentThread.Join(50);

                            bResult &= device_7ZW0.FanControl.Set_FanTemperatureConfigure();
                            System.Threading.Thread.CurrentThread.Join(50);

                            //讓風扇表格更新
                            int ii_Tempeture = DataCenter.iCPUTemp;
                            // A CPU status with the temperature shifted by 10 is sent so the
                            // controller recomputes the fan table: 60 is sent as 70, 95 as 85, and
                            // 90 as 100, since only sums above 100 flip the direction.
                            if ((ii_Tempeture + 10) > 100)
                                ii_Tempeture = ii_Tempeture - 10;
                            else
                                ii_Tempeture = ii_Tempeture + 10;

                            device_7ZW0.Set_OLED_CPUStatus(DataCenter.iCPUFreq, ii_Tempeture);
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            break;
                        }
                    }
                    i++;
                }
            }
            catch
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
            }

            // The loop is resumed whatever the outcome of the configure calls.
            DataCenter.bIsMonitorRun = true;
            EX_Log.Print("Debug >> C_Coreliquid > SetFanControl (2) ==" + DataCenter.bIsMonitorRun.ToString());
            return bResult;
        }

        /// <summary>
        /// Reads the fan configuration from the controller under the mutex and, only if both reads
        /// succeed, returns Fan1's mode and copies all five curves into Fan_SetData with the same
        /// slot mapping as SetFanControl. The modes of Fan2 to Fan5 are not returned.
        /// </summary>
        internal bool GetFanControl(ref byte iMode)
        {
            bool bResult = true;

            DataCenter.bIsMonitorRun = false;
            EX_Log.Print("Debug >> C_Coreliquid > GetFanControl ==" + DataCenter.bIsMonitorRun.ToString());
            System.Threading.Thread.CurrentThread.Join(300);
            try
            {
                int i = 0;
                while (i < 3)
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                        if (WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                        }
                        else if (WaitStatus == DataCenter.WAIT_TIMEOUT)
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);

                        if (WaitStatus == DataCenter.WAIT_OBJECT_0 || WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            bResult &= device_7ZW0.FanControl.Get_FanConfigure();
                            System.Threading.Thread.CurrentThread.Join(50);

                            bResult &= device_7ZW0.FanControl.Get_FanTemperatureConfigure();
                            System.Threading.Thread.CurrentThread.Join(50);

                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            break;
                        }
                    }
                    i++;
                }
            }
            catch
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
            }

            DataCenter.bIsMonitorRun = true;
            EX_Log.Print("Debug >> C_Coreliquid > GetFanControl(2) ==" + DataCenter.bIsMonitorRun.ToString());

            if (bResult)
            {
                iMode = device_7ZW0.FanControl.Fan1.Mode;
                Fan_SetData[0, 0, 0] = device_7ZW0.FanControl.Fan1.Configure_Temp_0;
                Fan_SetData[0, 1, 0] = device_7ZW0.FanControl.Fan1.Configure_Temp_1;
                Fan_SetData[0, 2, 0] = device_7ZW0.FanControl.Fan1.Configure_Temp_2;
                Fan_SetData[0, 3, 0] = device_7ZW0.FanControl.Fan1.Configure_Temp_3;
                Fan_SetData[0, 4, 0] = device_7ZW0.FanControl.Fan1.Configure_Temp_4;
                Fan_SetData[0, 5, 0] = device_7ZW0.FanControl.Fan1.Configure_Temp_5;
                Fan_SetData[0, 6, 0] = device_7ZW0.FanControl.Fan1.Configure_Temp_6;
                Fan_SetData[0, 0, 1] = device_7ZW0.FanControl.Fan1.Configure_Duty_0;
                Fan_SetData[0, 1, 1] = device_7ZW0.FanControl.Fan1.Configure_Duty_1;
                Fan_SetData[0, 2, 1] = device_7ZW0.FanControl.Fan1.Configure_Duty_2;
                Fan_SetData[0, 3, 1] = device_7ZW0.FanControl.Fan1.Configure_Duty_3;
                Fan_SetData[0, 4, 1] = device_7ZW0.FanControl.Fan1.Configure_Duty_4;
                Fan_SetData[0, 5, 1] = device_7ZW0.FanControl.Fan1.Configure_Duty_5;
                Fan_SetData[0, 6, 1] = device_7ZW0.FanControl.Fan1.Configure_Duty_6;

                Fan_SetData[1, 0, 0] = device_7ZW0.FanControl.Fan2.Configure_Temp_0;
                Fan_SetData[1, 1, 0] = device_7ZW0.FanControl.Fan2.Configure_Temp_1;
                Fan_SetData[1, 2, 0] = device_7ZW0.FanControl.Fan2.Configure_Temp_2;
                Fan_SetData[1, 3, 0] = device_7ZW0.FanControl.Fan2.Configure_Temp_3;
                Fan_SetData[1, 4, 0] = device_7ZW0.FanControl.Fan2.Configure_Temp_4;
                Fan_SetData[1, 5, 0] = device_7ZW0.FanControl.Fan2.Configure_Temp_5;
                Fan_SetData[1, 6, 0] = device_7ZW0.FanControl.Fan2.Configure_Temp_6;
                Fan_SetData[1, 0, 1] = device_7ZW0.FanControl.Fan2.Configure_Duty_0;
                Fan_SetData[1, 1, 1] = device_7ZW0.FanControl.Fan2.Configure_Duty_1;
                Fan_SetData[1, 2, 1] = device_7ZW0.FanControl.Fan2.Configure_Duty_2;
                Fan_SetData[1, 3, 1] = device_7ZW0.FanControl.Fan2.Configure_Duty_3;
                Fan_SetData[1, 4, 1] = device_7ZW0.FanControl.Fan2.Configure_Duty_4;
                Fan_SetData[1, 5, 1] = device_7ZW0.FanControl.Fan2.Configure_Duty_5;
                Fan_SetData[1, 6, 1] = device_7ZW0.FanControl.Fan2.Configure_Duty_6;

                Fan_SetData[2, 0, 0] = device_7ZW0.FanControl.Fan3.Configure_Temp_0;
                Fan_SetData[2, 1, 0] = device_7ZW0.FanControl.Fan3.Configure_Temp_1;
                Fan_SetData[2, 2, 0] = device_7ZW0.FanControl.Fan3.Configure_Temp_2;
                Fan_SetData[2, 3, 0] = device_7ZW0.FanControl.Fan3.Configure_Temp_3;
                Fan_SetData[2, 4, 0] = device_7ZW0.FanControl.Fan3.Configure_Temp_4;
                Fan_SetData[2, 5, 0] = device_7ZW0.FanControl.Fan3.Configure_Temp_5;
                Fan_SetData[2, 6, 0] = device_7ZW0.FanControl.Fan3.Configure_Temp_6;
                Fan_SetData[2, 0, 1] = device_7ZW0.FanControl.Fan3.Configure_Duty_0;
                Fan_SetData[2, 1, 1] = device_7ZW0.FanControl.Fan3.Configure_Duty_1;
                Fan_SetData[2, 2, 1] = device_7ZW0.FanControl.Fan3.Configure_Duty_2;
                Fan_SetData[2, 3, 1] = device_7ZW0.FanControl.Fan3.Configure_Duty_3;
                Fan_SetData[2, 4, 1] = device_7ZW0.FanControl.Fan3.Configure_Duty_4;
                Fan_SetData[2, 5, 1] = device_7ZW0.FanControl.Fan3.Configure_Duty_5;
                Fan_SetData[2, 6, 1] = device_7ZW0.FanControl.Fan3.Configure_Duty_6;


                Fan_SetData[4, 0, 0] = device_7ZW0.FanControl.Fan4.Configure_Temp_0;
                Fan_SetData[4, 1, 0] = device_7ZW0.FanControl.Fan4.Configure_Temp_1;
                Fan_SetData[4, 2, 0] = device_7ZW0.FanControl.Fan4.Configure_Temp_2;
                Fan_SetData[4, 3, 0] = device_7ZW0.FanControl.Fan4.Configure_Temp_3;
                Fan_SetData[4, 4, 0] = device_7ZW0.FanControl.Fan4.Configure_Temp_4;
                Fan_SetData[4, 5, 0] = device_7ZW0.FanControl.Fan4.Configure_Temp_5;
                Fan_SetData[4, 6, 0] = device_7ZW0.FanControl.Fan4.Configure_Temp_6;
                Fan_SetData[4, 0, 1] = device_7ZW0.FanControl.Fan4.Configure_Duty_0;
                Fan_SetData[4, 1, 1] = device_7ZW0.FanControl.Fan4.Configure_Duty_1;
                Fan_SetData[4, 2, 1] = device_7ZW0.FanControl.Fan4.Configure_Duty_2;
                Fan_SetData[4, 3, 1] = device_7ZW0.FanControl.Fan4.Configure_Duty_3;
                Fan_SetData[4, 4, 1] = device_7ZW0.FanControl.Fan4.Configure_Duty_4;
                Fan_SetData[4, 5, 1] = device_7ZW0.FanControl.Fan4.Configure_Duty_5;
                Fan_SetData[4, 6, 1] = device_7ZW0.FanControl.Fan4.Configure_Duty_6;

                Fan_SetData[3, 0, 0] = device_7ZW0.FanControl.Fan5.Configure_Temp_0;
                Fan_SetData[3, 1, 0] = device_7ZW0.FanControl.Fan5.Configure_Temp_1;
                Fan_SetData[3, 2, 0] = device_7ZW0.FanControl.Fan5.Configure_Temp_2;
                Fan_SetData[3, 3, 0] = device_7ZW0.FanControl.Fan5.Configure_Temp_3;
                Fan_SetData[3, 4, 0] = device_7ZW0.FanControl.Fan5.Configure_Temp_4;
                Fan_SetData[3, 5, 0] = device_7ZW0.FanControl.Fan5.Configure_Temp_5;
                Fan_SetData[3, 6, 0] = device_7ZW0.FanControl.Fan5.Configure_Temp_6;
                Fan_SetData[3, 0, 1] = device_7ZW0.FanControl.Fan5.Configure_Duty_0;
                Fan_SetData[3, 1, 1] = device_7ZW0.FanControl.Fan5.Configure_Duty_1;
                Fan_SetData[3, 2, 1] = device_7ZW0.FanControl.Fan5.Configure_Duty_2;
                Fan_SetData[3, 3, 1] = device_7ZW0.FanControl.Fan5.Configure_Duty_3;
                Fan_SetData[3, 4, 1] = device_7ZW0.FanControl.Fan5.Configure_Duty_4;
                Fan_SetData[3, 5, 1] = device_7ZW0.FanControl.Fan5.Configure_Duty_5;
                Fan_SetData[3, 6, 1] = device_7ZW0.FanControl.Fan5.Configure_Duty_6;
            }

            return bResult;
        }

        /// <summary>
        /// K series hardware-monitor page: sends the flag array under the mutex while the loop is
        /// paused and returns the device result.
        /// </summary>
        internal bool ShowHWMonitor(bool[] isShow)
        {
            bool bResult = true;

            DataCenter.bIsMonitorRun = false;
            EX_Log.Print("Debug >> C_Coreliquid > ShowHWMonitor ==" + DataCenter.bIsMonitorRun.ToString());
            System.Threading.Thread.CurrentThread.Join(300);
            try
            {
                int i = 0;
                while (i < 3)
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                        if (WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                        }
                        else if (WaitStatus == DataCenter.WAIT_TIMEOUT)
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);

                        if (WaitStatus == DataCenter.WAIT_OBJECT_0 || WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            bResult = device_7ZW0.Set_OLED_ShowHWMonitor(isShow, true);
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            break;
                        }
                    }
                    i++;
                }
            }
            catch
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
            }

            DataCenter.bIsMonitorRun = true;
            EX_Log.Print("Debug >> C_Coreliquid > ShowHWMonitor(2) ==" + DataCenter.bIsMonitorRun.ToString());
            return bResult;
        }

        /// <summary>
        /// S and D hardware-monitor page: converts isShow into 15 style bytes, Style for shown
        /// items and 0 for hidden ones, and sends them with a fixed line value of 5. isShow needs
        /// at least 15 entries; a shorter array throws inside the try and nothing is sent.
        /// </summary>
        internal bool ShowSHWMonitor(bool[] isShow, int Style)
        {
            bool bResult = true;

            DataCenter.bIsMonitorRun = false;
            EX_Log.Print("Debug >> C_Coreliquid > ShowSHWMonitor ==" + DataCenter.bIsMonitorRun.ToString());
            System.Threading.Thread.CurrentThread.Join(300);
            try
            {
                int i = 0;
                while (i < 3)
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                        if (WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                        }
                        else if (WaitStatus == DataCenter.WAIT_TIMEOUT)
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);

                        if (WaitStatus == DataCenter.WAIT_OBJECT_0 || WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            byte[] bStyle = new byte[15];
                            byte bLines = 0x05;
                            for (int l = 0; l < 15; l++)
                                bStyle[l] = (isShow[l]) ? (byte)Style : (byte)0x00;

                            if (Sinit || Dinit)
                                bResult = device_S360.SwitchMode_HWMonitor(bLines, bStyle);
                            EX_Log.Print("SwitchMode_HWMonitor : " + ((bResult) ? "true" : "false"));

                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            break;
                        }
                    }
                    i++;
                }
            }
            catch
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
            }
            DataCenter.bIsMonitorRun = true;
            EX_Log.Print("Debug >> C_Coreliquid > ShowSHWMonitor(2) ==" + DataCenter.bIsMonitorRun.ToString());
            return bResult;
        }
        /// <summary>
        /// Sets the K series OLED clock to the given time under the mutex; the polling loop
        /// overwrites it with DateTime.Now on its next K pass.
        /// </summary>
        internal bool SetTimer(DateTime time)
        {
            bool bResult = true;

            DataCenter.bIsMonitorRun = false;
            EX_Log.Print("Debug >> C_Coreliquid > SetTimer ==" + DataCenter.bIsMonitorRun.ToString());
            System.Threading.Thread.CurrentThread.Join(300);
            try
            {
                int i = 0;
                while (i < 3)
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                        if (WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                        }
                        else if (WaitStatus == DataCenter.WAIT_TIMEOUT)
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);

                        if (WaitStatus == DataCenter.WAIT_OBJECT_0 || WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            bResult = device_7ZW0.Set_OLED_Clock(time);
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            break;
                        }
                    }
                    i++;
                }
            }
            catch
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
            }

            DataCenter.bIsMonitorRun = true;
            EX_Log.Print("Debug >> C_Coreliquid > SetTimer(2) ==" + DataCenter.bIsMonitorRun.ToString());
            return bResult;
        }
        #region For 7ZW0

        /// <summary>
        /// Brightness level times ten and the raw direction code, with the same byte conversion as
        /// InitK, so level 26 wraps to 4.
        /// </summary>
        internal bool Set_OLED_BrightnessAndDirection(byte Brightness, byte Direction)
        {
            bool bResult = true;

            DataCenter.bIsMonitorRun = false;
            EX_Log.Print("Debug >> C_Coreliquid > Set_OLED_BrightnessAndDirection ==" + DataCenter.bIsMonitorRun.ToString());
            System.Threading.Thread.CurrentThread.Join(300);
            try
            {
                int i = 0;
                while (i < 3)
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                        if (WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                        }
                        else if (WaitStatus == DataCenter.WAIT_TIMEOUT)
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);

                        if (WaitStatus == DataCenter.WAIT_OBJECT_0 || WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            bResult = device_7ZW0.Set_OLED_BrightnessAndDirection((Byte)(Brightness * 10), Direction);

                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            break;
                        }
                    }
                    i++;
                }
            }
            catch
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
            }
            DataCenter.bIsMonitorRun = true;
            EX_Log.Print("Debug >> C_Coreliquid > Set_OLED_BrightnessAndDirection ==" + DataCenter.bIsMonitorRun.ToString());
            return bResult;
        }
        #endregion

        #region For S360 & D360
        /// <summary>
        /// S and D backlight: level times ten, then SaveSetting on the LCD; the return value is
        /// SetBackLight's.
        /// </summary>
        internal bool Set_OLED_SBrightness(byte Brightness)
        {
            bool bResult = true;

            DataCenter.bIsMonitorRun = false;
            EX_Log.Print("Debug >> C_Coreliquid > Set_OLED_SBrightness ==" + DataCenter.bIsMonitorRun.ToString());
            System.Threading.Thread.CurrentThread.Join(300);
            try
            {
                int i = 0;
                while (i < 3)
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                        if (WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                        }
                        else if (WaitStatus == DataCenter.WAIT_TIMEOUT)
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);

                        if (WaitStatus == DataCenter.WAIT_OBJECT_0 || WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            if (Sinit || Dinit)
                            {
                                bResult = device_S360.SetBackLight(Brightness * 10);
                                device_S360.SaveSetting();
                            }

                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            break;
                        }
                    }
                    i++;
                }
            }
            catch
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
            }
            DataCenter.bIsMonitorRun = true;
            EX_Log.Print("Debug >> C_Coreliquid > Set_OLED_SBrightness(2) ==" + DataCenter.bIsMonitorRun.ToString());
            return bResult;
        }

        /// <summary>
        /// Sends the rotation to the LCD and calls SaveSetting. DataCenter.iSDirection is not
        /// updated here, so uploads keep using the value set at init until the caller changes it.
        /// </summary>
        internal bool Set_OLED_SDirection(int Direction)
        {
            bool bResult = true;

            DataCenter.bIsMonitorRun = false;
            EX_Log.Print("Debug >> C_Coreliquid > Set_OLED_SDirection ==" + DataCenter.bIsMonitorRun.ToString());
            System.Threading.Thread.CurrentThread.Join(300);
            try
            {
                int i = 0;
                while (i < 3)
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                        if (WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                        }
                        else if (WaitStatus == DataCenter.WAIT_TIMEOUT)
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);

                        if (WaitStatus == DataCenter.WAIT_OBJECT_0 || WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            if (Sinit || Dinit)
                            {
                                bResult = device_S360.SetLcmDir(Direction);
                                device_S360.SaveSetting();
                            }

                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            break;
                        }
                    }
                    i++;
                }
            }
            catch
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
            }
            DataCenter.bIsMonitorRun = true;
            EX_Log.Print("Debug >> C_Coreliquid > Set_OLED_SDirection (2) ==" + DataCenter.bIsMonitorRun.ToString());
            return bResult;
        }
        #endregion

        #region For 7ZW0
        /// <summary>
        /// K series profile select, the same call InitK uses: type 0 with a built-in index, or type
        /// 1 slot 0 for the uploaded file.
        /// </summary>
        internal bool Set_OLED_ShowGif(byte type, byte index)
        {
            bool bResult = true;

            DataCenter.bIsMonitorRun = false;
            EX_Log.Print("Debug >> C_Coreliquid > Set_OLED_ShowGif ==" + DataCenter.bIsMonitorRun.ToString());
            System.Threading.Thread.CurrentThread.Join(300);
            try
            {
                int i = 0;
                while (i < 3)
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                        if (WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                        }
                        else if (WaitStatus == DataCenter.WAIT_TIMEOUT)
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);

                        if (WaitStatus == DataCenter.WAIT_OBJECT_0 || WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            bResult = device_7ZW0.Set_OLED_ShowProfile(type, index);
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            break;
                        }
                    }
                    i++;
                }
            }
            catch
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
            }
            DataCenter.bIsMonitorRun = true;
            EX_Log.Print("Debug >> C_Coreliquid > Set_OLED_ShowGif(2) ==" + DataCenter.bIsMonitorRun.ToString());
            return bResult;
        }
        #endregion

        #region For S360 & D360
        /// <summary>
        /// S and D built-in image by device index; the init methods remap the registry index before
        /// calling this.
        /// </summary>
        internal bool Set_OLED_ShowSDefImg(int index)
        {
            bool bResult = true;

            DataCenter.bIsMonitorRun = false;
            EX_Log.Print("Debug >> C_Coreliquid > Set_OLED_ShowSDefImg ==" + DataCenter.bIsMonitorRun.ToString());
            System.Threading.Thread.CurrentThread.Join(300);
            try
            {
                int i = 0;
                while (i < 3)
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                        if (WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                        }
                        else if (WaitStatus == DataCenter.WAIT_TIMEOUT)
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);

                        if (WaitStatus == DataCenter.WAIT_OBJECT_0 || WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            if (Sinit || Dinit)
                                bResult = device_S360.SwitchMode_Image(index);
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            break;
                        }
                    }
                    i++;
                }
            }
            catch
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
            }
            DataCenter.bIsMonitorRun = true;
            EX_Log.Print("Debug >> C_Coreliquid > Set_OLED_ShowSDefImg(2) ==" + DataCenter.bIsMonitorRun.ToString());
            return bResult;
        }
        #endregion

        #region For 7ZW0
        /// <summary>
        /// K series banner select: type 0 for a built-in banner and type 1 for the uploaded one, as
        /// in InitK.
        /// </summary>
        internal bool Set_OLED_ShowBanner(byte type, byte index)
        {
            bool bResult = true;

            DataCenter.bIsMonitorRun = false;
            EX_Log.Print("Debug >> C_Coreliquid > Set_OLED_ShowBanner ==" + DataCenter.bIsMonitorRun.ToString());
            System.Threading.Thread.CurrentThread.Join(300);
            try
            {
                int i = 0;
                while (i < 3)
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                        if (WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                        }
                        else if (WaitStatus == DataCenter.WAIT_TIMEOUT)
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);

                        if (WaitStatus == DataCenter.WAIT_OBJECT_0 || WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            bResult = device_7ZW0.Set_OLED_ShowBanner(type, index);
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            break;
                        }
                    }
                    i++;
                }
            }
            catch
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
            }
            DataCenter.bIsMonitorRun = true;
            EX_Log.Print("Debug >> C_Coreliquid > Set_OLED_ShowBanner(2) ==" + DataCenter.bIsMonitorRun.ToString());
            return bResult;
        }

        /// <summary>
        /// K series custom banner text; InitK appends a space before sending the same text to the
        /// device directly.
        /// </summary>
        internal bool Set_OLED_USER_Message(string text)
        {
            bool bResult = true;

            DataCenter.bIsMonitorRun = false;
            EX_Log.Print("Debug >> C_Coreliquid > Set_OLED_USER_Message ==" + DataCenter.bIsMonitorRun.ToString());
            System.Threading.Thread.CurrentThread.Join(300);
            try
            {
                int i = 0;
                while (i < 3)
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                        if (WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                        }
                        else if (WaitStatus == DataCenter.WAIT_TIMEOUT)
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);

                        if (WaitStatus == DataCenter.WAIT_OBJECT_0 || WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            bResult = device_7ZW0.Set_OLED_USER_Message(text);
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            break;
                        }
                    }
                    i++;
                }
            }
            catch
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
            }
            DataCenter.bIsMonitorRun = true;
            EX_Log.Print("Debug >> C_Coreliquid > Set_OLED_USER_Message(2) ==" + DataCenter.bIsMonitorRun.ToString());
            return bResult;
        }
        #endregion

        #region For S360 & D360
        /// <summary>
        /// K series clock style, passed as given with no 3/4 swap.
        /// </summary>
        internal bool Set_OLED_ShowClock(byte index)
        {
            bool bResult = true;

            DataCenter.bIsMonitorRun = false;
            EX_Log.Print("Debug >> C_Coreliquid > Set_OLED_ShowClock ==" + DataCenter.bIsMonitorRun.ToString());
            System.Threading.Thread.CurrentThread.Join(300);
            try
            {
                int i = 0;
                while (i < 3)
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                        if (WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                        }
                        else if (WaitStatus == DataCenter.WAIT_TIMEOUT)
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);

                        if (WaitStatus == DataCenter.WAIT_OBJECT_0 || WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            bResult = device_7ZW0.Set_OLED_ShowClock(index);
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            break;
                        }
                    }
                    i++;
                }
            }
            catch
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
            }
            DataCenter.bIsMonitorRun = true;
            EX_Log.Print("Debug >> C_Coreliquid > Set_OLED_ShowClock(2) ==" + DataCenter.bIsMonitorRun.ToString());
            return bResult;
        }

        /// <summary>
        /// S and D clock style: indexes 3 and 4 are swapped before SwitchMode_Clock, whose second
        /// argument is fixed at 1. Index 2 passes unchanged, 3 becomes 4 and 4 becomes 3.
        /// </summary>
        internal bool Set_OLED_ShowSClock(byte index)
        {
            bool bResult = true;

            DataCenter.bIsMonitorRun = false;
            EX_Log.Print("Debug >> C_Coreliquid > Set_OLED_ShowSClock ==" + DataCenter.bIsMonitorRun.ToString());
            System.Threading.Thread.CurrentThread.Join(300);
            try
            {
                int i = 0;
                while (i < 3)
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                        if (WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                        }
                        else if (WaitStatus == DataCenter.WAIT_TIMEOUT)
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);

                        if (WaitStatus == DataCenter.WAIT_OBJECT_0 || WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            #region 為了處理設備建的值與設備顯示數字錯誤修改為設備Fw設定
                            if (index == 0x03)
                                index = 0x04;
                            else if (index == 0x04)
                                index = 0x03;
                            #endregion

                            if (Sinit || Dinit)
                                bResult = device_S360.SwitchMode_Clock(index, 0x01);
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            break;
                        }
                    }
                    i++;
                }
            }
            catch
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
            }
            DataCenter.bIsMonitorRun = true;
            EX_Log.Print("Debug >> C_Coreliquid > Set_OLED_ShowSClock(2) ==" + DataCenter.bIsMonitorRun.ToString());
            return bResult;
        }
        #endregion

        #region For S360 & D360
        /// <summary>
        /// 0 selects unit code 0, logged as Celsius, and any other value selects code 1, logged as
        /// Fahrenheit; a failure here makes the init methods reconnect the LCD.
        /// </summary>
        internal bool Set_TempUnit(byte index)
        {
            bool bResult = true;

            DataCenter.bIsMonitorRun = false;
            EX_Log.Print("Debug >> C_Coreliquid > Set_TempUnit == " + DataCenter.bIsMonitorRun.ToString());
            System.Threading.Thread.CurrentThread.Join(300);
            try
            {
                int i = 0;
                while (i < 3)
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                        if (WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                        }
                        else if (WaitStatus == DataCenter.WAIT_TIMEOUT)
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);

                        if (WaitStatus == DataCenter.WAIT_OBJECT_0 || WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            if (index == 0x00)
                            {
                                bResult = device_S360.SetTemperatureUnit(0x00);
                                EX_Log.Print("Debug >> C_Coreliquid > SetTempUnit > 度C");
                            }
                            else
                            {
                                bResult = device_S360.SetTemperatureUnit(0x01);
                                EX_Log.Print("Debug >> C_Coreliquid > SetTempUnit > 度F");
                            }

                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            break;
                        }
                    }
                    i++;
                }
            }
            catch
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
            }
            DataCenter.bIsMonitorRun = true;
            EX_Log.Print("Debug >> C_Coreliquid > Set_TempUnit(2) == " + DataCenter.bIsMonitorRun.ToString());
            return bResult;
        }
        #endregion

        #region For S360 & D360
        /// <summary>
        /// 連接螢幕模式設定為weather
        /// </summary>
        /// <returns></returns>
        internal bool Set_OLED_ShowSWeather()
        {
            // Restarts the weather source and switches the LCD to the weather page under the
            // mutex. The previous timer is stopped and disposed here but not recreated, so only
            // InitS and LCDInit_D set up a new one.
            bool bResult = true;

            DataCenter.bIsMonitorRun = false;
            EX_Log.Print("Debug >> C_Coreliquid > Set_OLED_ShowSWeather ==" + DataCenter.bIsMonitorRun.ToString());
            System.Threading.Thread.CurrentThread.Join(300);
            try
            {
                int i = 0;
                while (i < 3)
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                        if (WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                        }
                        else if (WaitStatus == DataCenter.WAIT_TIMEOUT)
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);

                        if (WaitStatus == DataCenter.WAIT_OBJECT_0 || WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            //為了檢查上次更新的時間點, 處理要不要更新天氣資訊
                            string szTime = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "LastUpdateTime");
                            EX_Log.Print("Determine last update time.");

                            if (_timerWeather != null)
                            {
                                _timerWeather.Stop();
                                _timerWeather.Dispose();
                            }

                            // LastUpdateTime is parsed with DateTime.TryParse, and an unparsable
                            // value becomes DateTime.MinValue, which counts as more than three
                            // hours old. All four branches end in the same Close, 100 ms pause,
                            // Start sequence and differ only in the log line.
                            if ((szTime != null) && (szTime != string.Empty))
                            {
                                //取得上次螢幕更新資料的時間點
                                DateTime pdt;
                                if (!DateTime.TryParse(szTime, out pdt)) pdt = DateTime.MinValue;
                                //取得目前電腦時間
                                DateTime sdt = System.DateTime.Now;

                                // Tick difference in seconds against 10800, which is three hours;
                                // a last update four hours ago gives 14400 and takes the first
                                // branch.
                                long ticks = (sdt.Ticks - pdt.Ticks);
                                TimeSpan ts = new TimeSpan(ticks);

                                //檢查時間差超過3時後，更新資料
                                if (ts.TotalSeconds >= 10800)
                                {
                                    EX_Log.Print("It need to update weather info.");
                                    EX_Log.Print("S360 start weather");
                                    DataCenter.smartRGB.Close();
                                    System.Threading.Thread.Sleep(100);
                                    DataCenter.smartRGB.Start();
                                }
                                else
                                {
                                    //如果首次初始化，應該要更新一次
                                    if (FirstInit)
                                    {
                                        EX_Log.Print("Init weather data.");
                                        DataCenter.smartRGB.Close();
                                        System.Threading.Thread.Sleep(100);
                                        DataCenter.smartRGB.Start();
                                    }
                                    else
                                    {
                                        EX_Log.Print("It doesn't need to update weather info.");
                                        //update weather info
                                        DataCenter.smartRGB.Close();
                                        System.Threading.Thread.Sleep(100);
                                        DataCenter.smartRGB.Start();
                                    }
                                }
                            }
                            //沒取得註冊表內容，設置更新
                            else
                            {
                                EX_Log.Print("Not find last update time in reg.");
                                EX_Log.Print("S360 start weather");
                                DataCenter.smartRGB.Close();
                                System.Threading.Thread.Sleep(100);
                                DataCenter.smartRGB.Start();
                            }

                            // The page switch is sent after the weather source has been restarted,
                            // and only when an S or D LCD is up.
                            if (Sinit || Dinit)
                                bResult = device_S360.SwitchMode_Weather();
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            break;
                        }
                    }
                    i++;
                }
            }
            catch
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
            }

            DataCenter.bIsMonitorRun = true;
            EX_Log.Print("Debug >> C_Coreliquid > Set_OLED_ShowSWeather(2) ==" + DataCenter.bIsMonitorRun.ToString());
            return bResult;
        }

        /// <summary>
        /// 3小時更新一次weather資訊
        /// </summary>
        private void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            // Runs on a thread-pool thread every three hours and restarts the weather source
            // without taking the MCU mutex or changing the page.
            EX_Log.Print("Automatically update weather information.");

            DataCenter.smartRGB.Close();
            System.Threading.Thread.Sleep(100);
            DataCenter.smartRGB.Start();
        }

        /// <summary>
        /// smart_RGB插件讀到weather內容後，將結果丟給軟體，軟體丟給螢幕韌體資訊進行顯示
        /// </summary>
        /// <param name="temp"></param>
        /// <param name="humidity"></param>
        /// <param name="probabilityPrecipitation"></param>
        /// <param name="weather"></param>
        internal void SetWeatherInfo(float temp, short humidity, int probabilityPrecipitation, short weather)
        {
            // Receives data from the weather source and forwards it straight to the LCD without
            // the mutex, only when an S or D LCD is up.
            if (Sinit || Dinit)
                device_S360.SendHostWeather(temp, humidity, probabilityPrecipitation, weather);
        }
        #endregion


        #region For 7ZW0
        /// <summary>
        /// 7ZW0透過Upload的方式傳送gif檔案給螢幕進行顯示
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        internal bool Set_OLED_UploadGIF(string filename)
        {
            // K series file upload: marks LED_DPISync for the duration, uploads into profile slot
            // 0, then selects type 1 slot 0 to show it. bResult is reassigned by the second call,
            // so the return value is the result of showing the file.
            bool bResult = true;

            DataCenter.bIsMonitorRun = false;
            EX_Log.Print("Debug >> C_Coreliquid > Set_OLED_UploadGIF ==" + DataCenter.bIsMonitorRun.ToString());
            System.Threading.Thread.CurrentThread.Join(300);

            //避免手動[Eject]動作觸發影響 Device Vendor與WinUSBDevice的對照清空
            CS_CommonAPI.C_Registry.SetExternKeyValue(@"SOFTWARE\Wow6432Node\Microsoft\PELRAVEL\LED_Sync", "LED_DPISync", "PID_B130", Microsoft.Win32.RegistryValueKind.String);
            try
            {
                int i = 0;
                while (i < 3)
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                        if (WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                        }
                        else if (WaitStatus == DataCenter.WAIT_TIMEOUT)
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);

                        if (WaitStatus == DataCenter.WAIT_OBJECT_0 || WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            DataCenter.bIsMonitorRun = false;
                            EX_Log.Print("Debug >> C_Coreliquid > Set_OLED_UploadGIF(2) ==" + DataCenter.bIsMonitorRun.ToString());
                            // Inside the mutex the loop is paused again and given another 500 ms
                            // before the upload begins.
                            System.Threading.Thread.CurrentThread.Join(500);
                            bResult = device_7ZW0.Set_OLED_UploadGIF(filename, 0x00);
                            System.Threading.Thread.CurrentThread.Join(200);
                            bResult = device_7ZW0.Set_OLED_ShowProfile(0x01, 0x00);
                            System.Threading.Thread.CurrentThread.Join(50);
                            DataCenter.bIsMonitorRun = true;
                            EX_Log.Print("Debug >> C_Coreliquid > Set_OLED_UploadGIF(3) ==" + DataCenter.bIsMonitorRun.ToString());

                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            break;
                        }
                    }
                    i++;
                }
            }
            catch
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
            }

            // Runs after the try/catch, so the marker is cleared even when the upload threw.
            CS_CommonAPI.C_Registry.SetExternKeyValue(@"SOFTWARE\Wow6432Node\Microsoft\PELRAVEL\LED_Sync", "LED_DPISync", "", Microsoft.Win32.RegistryValueKind.String);
            DataCenter.bIsMonitorRun = true;
            EX_Log.Print("Debug >> C_Coreliquid > Set_OLED_UploadGIF(4) ==" + DataCenter.bIsMonitorRun.ToString());
            return bResult;
        }
        #endregion

        #region For S360 & D360
        /// <summary>
        /// 透過選擇的類別給予螢幕不同的檔案上傳，相同的演算法
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        internal bool Set_SOLED_UploadGIF(string filename, string Type)
        {
            // S and D upload into slot 7: Type "Image" switches to image mode and then uploads,
            // "Video" does the same in video mode, and any other Type sends nothing. Rotation
            // comes from DataCenter.iSDirection, and the return value is the upload call's.
            bool bResult = true;

            DataCenter.bIsMonitorRun = false;
            EX_Log.Print("Debug >> C_Coreliquid > Set_SOLED_UploadGIF ==" + DataCenter.bIsMonitorRun.ToString());
            System.Threading.Thread.CurrentThread.Join(300);
            try
            {
                int i = 0;
                while (i < 3)
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                        if (WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                        }
                        else if (WaitStatus == DataCenter.WAIT_TIMEOUT)
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);

                        if (WaitStatus == DataCenter.WAIT_OBJECT_0 || WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            DataCenter.bIsMonitorRun = false;
                            EX_Log.Print("Debug >> C_Coreliquid > Set_SOLED_UploadGIF(2) ==" + DataCenter.bIsMonitorRun.ToString());
                            System.Threading.Thread.CurrentThread.Join(500);
                            switch (Type)
                            {
                                case "Image":
                                    if (Sinit || Dinit)
                                    {
                                        bResult = device_S360.SwitchMode_Image(7);
                                        System.Threading.Thread.CurrentThread.Join(50);
                                        bResult = device_S360.UploadImage(filename, DataCenter.iSDirection, 7);
                                        System.Threading.Thread.CurrentThread.Join(200);
                                    }
                                    break;
                                case "Video":
                                    if (Sinit || Dinit)
                                    {
                                        bResult = device_S360.SwitchMode_Video(7);
                                        System.Threading.Thread.CurrentThread.Join(50);
                                        bResult = device_S360.UploadVideo(filename, DataCenter.iSDirection, 7);
                                        System.Threading.Thread.CurrentThread.Join(200);
                                    }
                                    break;
                            }
                            DataCenter.bIsMonitorRun = true;
                            EX_Log.Print("Debug >> C_Coreliquid > Set_SOLED_UploadGIF(3) ==" + DataCenter.bIsMonitorRun.ToString());

                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            break;
                        }
                    }
                    i++;
                }
            }
            catch
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
            }

            DataCenter.bIsMonitorRun = true;
            EX_Log.Print("Debug >> C_Coreliquid > Set_SOLED_UploadGIF(4) ==" + DataCenter.bIsMonitorRun.ToString());
            return bResult;
        }
        #endregion

        #region For 7ZW0
        /// <summary>
        /// 7ZW0透過Upload的方式傳送bitmap檔案給螢幕進行顯示
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        internal bool Set_OLED_UploadBanner(string filename)
        {
            // K series banner upload with the same marker handling as Set_OLED_UploadGIF; the
            // result of the follow-up show call is ignored.
            bool bResult = true;

            DataCenter.bIsMonitorRun = false;
            EX_Log.Print("Debug >> C_Coreliquid > Set_OLED_UploadBanner ==" + DataCenter.bIsMonitorRun.ToString());
            System.Threading.Thread.CurrentThread.Join(300);
            //避免手動[Eject]動作觸發影響 Device Vendor與WinUSBDevice的對照清空
            CS_CommonAPI.C_Registry.SetExternKeyValue(@"SOFTWARE\Wow6432Node\Microsoft\PELRAVEL\LED_Sync", "LED_DPISync", "PID_B130", Microsoft.Win32.RegistryValueKind.String);
            try
            {
                int i = 0;
                while (i < 3)
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                        if (WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                        }
                        else if (WaitStatus == DataCenter.WAIT_TIMEOUT)
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);

                        if (WaitStatus == DataCenter.WAIT_OBJECT_0 || WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            DataCenter.bIsMonitorRun = false;
                            EX_Log.Print("Debug >> C_Coreliquid > Set_OLED_UploadBanner(2) ==" + DataCenter.bIsMonitorRun.ToString());
                            System.Threading.Thread.CurrentThread.Join(500);
                            bResult = device_7ZW0.Set_OLED_UploadBanner(filename, 0x00);
                            System.Threading.Thread.CurrentThread.Join(200);
                            device_7ZW0.Set_OLED_ShowBanner(0x01, 0x00);
                            System.Threading.Thread.CurrentThread.Join(50);
                            DataCenter.bIsMonitorRun = true;
                            EX_Log.Print("Debug >> C_Coreliquid > Set_OLED_UploadBanner(3) ==" + DataCenter.bIsMonitorRun.ToString());

                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            break;
                        }
                    }
                    i++;
                }
            }
            catch
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
            }
            CS_CommonAPI.C_Registry.SetExternKeyValue(@"SOFTWARE\Wow6432Node\Microsoft\PELRAVEL\LED_Sync", "LED_DPISync", "", Microsoft.Win32.RegistryValueKind.String);
            DataCenter.bIsMonitorRun = true;
            EX_Log.Print("Debug >> C_Coreliquid > Set_OLED_UploadBanner(4) ==" + DataCenter.bIsMonitorRun.ToString());
            return bResult;
        }
        #endregion

        #region For S360 & D360
        /// <summary>
        /// 系列banner相同演算法
        /// </summary>
        /// <param name="style"></param>
        /// <param name="lines"></param>
        /// <param name="speed"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        internal bool Set_SOLED_UploadBanner(int style, int lines, int speed, string filename)
        {
            // A style above 6 is clamped to 7 and the background file uploaded first; then banner
            // mode is set with rotation, speed, line count and a fixed font sample image from the
            // system drive, with empty text. The return value is SwitchMode_Banner's.
            bool bResult = true;

            DataCenter.bIsMonitorRun = false;
            EX_Log.Print("Debug >> C_Coreliquid > Set_SOLED_UploadBanner ==" + DataCenter.bIsMonitorRun.ToString());
            System.Threading.Thread.CurrentThread.Join(300);
            try
            {
                int i = 0;
                while (i < 3)
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                        if (WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                        }
                        else if (WaitStatus == DataCenter.WAIT_TIMEOUT)
                            WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);

                        if (WaitStatus == DataCenter.WAIT_OBJECT_0 || WaitStatus == DataCenter.WAIT_ABANDONED)
                        {
                            DataCenter.bIsMonitorRun = false;
                            EX_Log.Print("Debug >> C_Coreliquid > Set_SOLED_UploadBanner(2) ==" + DataCenter.bIsMonitorRun.ToString());
                            System.Threading.Thread.CurrentThread.Join(500);

                            #region For Banner Custom
                            if (style > 6)
                            {
                                style = 7;
                                if (Sinit || Dinit)
                                    bResult = device_S360.UploadBannerBackground(filename, DataCenter.iSDirection);
                                System.Threading.Thread.CurrentThread.Join(100);
                            }
                            #endregion
                            if (Sinit || Dinit)
                                bResult = device_S360.SwitchMode_Banner(style, lines, DataCenter.iSDirection, speed, Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Font\\Sample.png", "");
                            System.Threading.Thread.CurrentThread.Join(100);

                            DataCenter.bIsMonitorRun = true;
                            EX_Log.Print("Debug >> C_Coreliquid > Set_SOLED_UploadBanner(3) ==" + DataCenter.bIsMonitorRun.ToString());

                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            break;
                        }
                    }
                    i++;
                }
            }
            catch
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
            }
            DataCenter.bIsMonitorRun = true;
            EX_Log.Print("Debug >> C_Coreliquid > Set_SOLED_UploadBanner(4) ==" + DataCenter.bIsMonitorRun.ToString());
            return bResult;
        }
        #endregion

        /// <summary>
        /// 將風扇temp&duty的Mode設定轉成字串，並儲存到reg中
        /// </summary>
        /// <param name="T1"></param>
        /// <returns></returns>
        internal string Fan_SetDataToStr(byte[,,] T1)
        {
            // Serialises Fan_SetData as space-separated temperature/duty pairs, slot by slot and
            // point by point: 35 pairs, 70 numbers, with a trailing space the caller trims. If
            // T1[0,0,0] is 30 and T1[0,0,1] is 40, the string starts "30 40 ". T1 must be at least
            // 5×7×2.
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < 5; i++)
            {
                for (int t = 0; t < 7; t++)
                    sb.AppendFormat("{0} {1} ", T1[i, t, 0], T1[i, t, 1]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// 檢查是否有powerSetting，並將pipe接收的powerSetting設定寫入到Reg中
        /// </summary>
        /// <returns></returns>
        internal bool UpdateCoolingWizardData(int iDevice)
        {
            // Loads the current user's saved cooling profiles from the value named by their SID
            // and, for the entry whose DeviceDisplay matches the first device status, writes its
            // mode name, AllSync flag and fan table. Returns true only when such an entry was
            // applied; otherwise Balance is written. Does nothing and returns false while
            // DataCenter.bCoolingWizard is off.
            bool bResult = false;
            try
            {
                if (DataCenter.bCoolingWizard)
                {
                    //紀錄當前User的SID
                    DataCenter.currentusersid = DataCenter.PlatformInfo.CurUserSID;

                    EX_Log.Print("CurrentUserSID : " + DataCenter.currentusersid.ToString());
                    EX_Log.Print("UpdateCoolingWizardData : " + iDevice.ToString());
                    string szTemp = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\Data", DataCenter.PlatformInfo.CurUserSID);
                    List<Struct_FanData> objects = EX_JSON.JSONDeSerializer<List<Struct_FanData>>(szTemp);
                    if (objects != null)
                    {
                        for (int i = 0; i < objects.Count; i++)
                        {
                            if (DataCenter.ArrDeviceStatus[0].DeviceDisplay.Equals(objects[i].DeviceDisplay))
                            {
                                // Mode codes of the selected profile: 0 Balance, 1 Silent, 2
                                // GameMode, 3 SmartMode, 4 Customize; any other code leaves Mode
                                // untouched.
                                switch (objects[i].ArrMode[objects[i].ProfileIndex])
                                {
                                    case 0:
                                        CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\Fan", "Mode", "Balance", Microsoft.Win32.RegistryValueKind.String);
                                        break;
                                    case 1:
                                        CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\Fan", "Mode", "Silent", Microsoft.Win32.RegistryValueKind.String);
                                        break;
                                    case 2:
                                        CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\Fan", "Mode", "GameMode", Microsoft.Win32.RegistryValueKind.String);
                                        break;
                                    case 3:
                                        CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\Fan", "Mode", "SmartMode", Microsoft.Win32.RegistryValueKind.String);
                                        break;
                                    case 4:
                                        CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\Fan", "Mode", "Customize", Microsoft.Win32.RegistryValueKind.String);
                                        break;
                                }
                                CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\Fan", "AllSync", objects[i].ArrAllsync[objects[i].ProfileIndex], Microsoft.Win32.RegistryValueKind.DWord);
                                // Copies 70 bytes row-major into Fan_SetData, so byte offset
                                // ((slot × 7) + point) × 2 + k lands at [slot, point, k]; offset
                                // 16 is [1, 1, 0]. A shorter source array throws, the catch logs
                                // it and the method returns false, possibly after Mode was already
                                // written.
                                Buffer.BlockCopy(objects[i].ArrFanData[objects[i].ProfileIndex], 0, Fan_SetData, 0, 5 * 7 * 2 * sizeof(byte));
                                CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\Fan", "Fan_SetData", Fan_SetDataToStr(Fan_SetData).Trim(), Microsoft.Win32.RegistryValueKind.String);
                                bResult = true;
                                break;
                            }
                        }

                        if (!bResult)
                        {
                            CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\Fan", "Mode", "Balance", Microsoft.Win32.RegistryValueKind.String);
                            EX_Log.Print("UpdateCoolingWizardData : set Balance mode for no save data (2).");
                        }
                    }
                    else
                    {
                        CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\Fan", "Mode", "Balance", Microsoft.Win32.RegistryValueKind.String);
                        EX_Log.Print("UpdateCoolingWizardData : set Balance mode for no save data (1).");
                    }
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print("MainEntry : " + ex.Message);
            }
            return bResult;
        }

        /// <summary>
        /// 取得冷卻精靈的Mode和fan value後，設定風扇int態的值，更新風扇duty和temp預設值
        /// </summary>
        public void UpdateUserFanControl()
        {
            // Applies the saved cooling mode to the fan controller: pauses the loop for 300 ms,
            // loads the profile for each initialised series (the last call's result wins), then
            // maps the Mode string to a SetFanControl code.
            EX_Log.Print("UpdateUserFanControl : start");
            DataCenter.bIsMonitorRun = false;
            System.Threading.Thread.Sleep(300);
            bool bResult = false;

            if (init) bResult = UpdateCoolingWizardData(1);
            if (Sinit) bResult = UpdateCoolingWizardData(2);
            if (Dinit) bResult = UpdateCoolingWizardData(4);

            if ((init) || (Sinit) || (Dinit))
            {
                EX_Log.Print("Set Fan");
                string szTemp = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid\Fan", "Mode");
                EX_Log.Print(szTemp);
                switch (szTemp)
                {
                    case "Customize":
                        // Customize uses mode 3 only when a profile table was loaded; otherwise
                        // Balance (1) is applied. Unknown or missing modes also use 1.
                        if (bResult)
                            SetFanControl(0x03);
                        else
                            SetFanControl(0x01);
                        break;
                    case "GameMode":
                        SetFanControl(0x02);
                        break;
                    case "Silent":
                        SetFanControl(0x00);
                        break;
                    case "SmartMode":
                        SetFanControl(0x05);
                        break;
                    default:
                        SetFanControl(0x01);
                        break;
                }
            }
            // SetFanControl already resumed the loop; this sets the flag once more after the whole
            // update.
            DataCenter.bIsMonitorRun = true;
            EX_Log.Print("UpdateUserFanControl : end");
        }


        internal string GetCoreliquidData()
        {
            // Order is Fan5, Fan1, Fan2, Fan3 and Fan4 speeds, then the outlet temperature, each
            // followed by ";", for example "1800;1200;1200;0;1500;34;".
            StringBuilder sb = new StringBuilder();
            sb.Append(string.Format("{0};", (device_7ZW0.FanControl.Fan5.Speed)));
            sb.Append(string.Format("{0};", (device_7ZW0.FanControl.Fan1.Speed)));
            sb.Append(string.Format("{0};", (device_7ZW0.FanControl.Fan2.Speed)));
            sb.Append(string.Format("{0};", (device_7ZW0.FanControl.Fan3.Speed)));
            sb.Append(string.Format("{0};", (device_7ZW0.FanControl.Fan4.Speed)));
            sb.Append(string.Format("{0};", (device_7ZW0.FanControl.Temperature_Outlet)));
            return sb.ToString();
        }

        /// <summary>
        /// 給相容HWM(13)(14)驅動
        /// Pump_Temperature : Temperature_Inlet
        /// Radiator_Temperature : Temperature_Outlet
        /// Case_Temperature : Temperature_Sensor_1
        /// Memory_Temperature : Temperature_Sensor_2
        /// Radiator_Fan_RPM : Fan1(index 0) RPM
        /// Radiator_Fan_Duty : Fan1(index 0) duty
        /// CPU_FAN_RPM : Fan3(index 2) RPM
        /// CPU_FAN_Duty : Fan3(index 2) duty
        /// Pump_FAN_RPM : Fan5(index 4) RPM
        /// Pump_FAN_Duty : Fan5(index 4) duty
        /// CPU_Pump_FAN_RPM : Fan2(index 1) RPM
        /// CPU_Pump_FAN_Duty : Fan2(index 1) duty
        /// 
        /// CPU_Temperature: iCPUTemp
        /// </summary>
        /// <returns></returns>
        internal string GetMonitor()
        {
            // Thirteen fields in the order of the summary above, each followed by ";" except the
            // last, the CPU temperature; values are read through DataCenter._Coreliquid rather
            // than through this instance.
            StringBuilder sb = new StringBuilder();
            sb.Append(string.Format("{0};", DataCenter._Coreliquid.device_7ZW0.FanControl.Temperature_Inlet));
            sb.Append(string.Format("{0};", DataCenter._Coreliquid.device_7ZW0.FanControl.Temperature_Outlet));
            sb.Append(string.Format("{0};", DataCenter._Coreliquid.device_7ZW0.FanControl.Temperature_Sensor_1));
            sb.Append(string.Format("{0};", DataCenter._Coreliquid.device_7ZW0.FanControl.Temperature_Sensor_2));

            sb.Append(string.Format("{0};", DataCenter._Coreliquid.device_7ZW0.FanControl.Fan1.Speed));
            sb.Append(string.Format("{0};", DataCenter._Coreliquid.device_7ZW0.FanControl.Fan1.Duty));

            sb.Append(string.Format("{0};", DataCenter._Coreliquid.device_7ZW0.FanControl.Fan2.Speed));
            sb.Append(string.Format("{0};", DataCenter._Coreliquid.device_7ZW0.FanControl.Fan2.Duty));

            sb.Append(string.Format("{0};", DataCenter._Coreliquid.device_7ZW0.FanControl.Fan3.Speed));
            sb.Append(string.Format("{0};", DataCenter._Coreliquid.device_7ZW0.FanControl.Fan3.Duty));

            sb.Append(string.Format("{0};", DataCenter._Coreliquid.device_7ZW0.FanControl.Fan5.Speed));
            sb.Append(string.Format("{0};", DataCenter._Coreliquid.device_7ZW0.FanControl.Fan5.Duty));

            sb.Append(string.Format("{0};", DataCenter._Coreliquid.device_7ZW0.FanControl.Fan4.Speed));
            sb.Append(string.Format("{0};", DataCenter._Coreliquid.device_7ZW0.FanControl.Fan4.Duty));

            sb.Append(string.Format("{0}", DataCenter.iCPUTemp));
            return sb.ToString();
        }

        #region P13 only
        /// <summary>
        /// icount 0 kills every process with the helper's name directly; any other value runs
        /// taskkill /F for the same executable without waiting for it. Errors are swallowed, and a
        /// 100 ms pause always follows.
        /// </summary>
        internal void Kill_Coreliquid_P13(int icount = 0)
        {
            try
            {
                if (icount == 0)
                {
                    System.Diagnostics.Process[] pp = System.Diagnostics.Process.GetProcessesByName("PELRAVEL Coreliquid_P");
                    if (pp.Length != 0)
                    {
                        DataCenter.Print("Kill PELRAVEL Coreliquid_P...");
                        string app_fullpath = pp[0].MainModule.FileName;
                        for (int j = 0; j < pp.Length; j++)
                            pp[j].Kill();
                    }
                }
                else
                {
                    DataCenter.Print($"Kill PELRAVEL Coreliquid_P retry {icount} ...");
                    string szAppName = "PELRAVEL Coreliquid_P.exe";
                    Process p = System.Diagnostics.Process.Start("taskkill", "/F /IM \"" + szAppName + "\"");
                }


            }
            catch { }

            System.Threading.Thread.Sleep(100);
            DataCenter.Print("delay 100 ms...");
        }

        /// <summary>
        /// 如果此時沒有啟動執行，會受到Thread_CheckP13自動啟動MSI Coreliquid_P.exe
        /// </summary>
        internal void Launch_Coreliquid_P13()
        {
            // Starts the helper through EX_Task.ExecuteTask only when the session is unlocked and
            // no helper process exists. The path comes from the WorkDir registry value, and the 1
            // s sleep gives the scheduled task time to create the process.
            try
            {
                EX_Log.Print("Launch P13");
                if (DataCenter.bLogON_UNLock)
                {
                    EX_Log.Print("OS is ready!");
                    if (System.Diagnostics.Process.GetProcessesByName("PELRAVEL Coreliquid_P").Length == 0)
                    {
                        try
                        {
                            //透過ExecuteTask以最高權限啟動
                            int result = EX_Task.ExecuteTask(CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid", "WorkDir") + "\\P13\\PELRAVEL Coreliquid_P.exe", "", "PELRAVEL P13"
                                , DataCenter.PlatformInfo.CurUserFullName, false, 2);

                            //Task無法立即啟動程式，等待啟動
                            EX_Log.Print("ExecuteTask : " + result.ToString());
                            System.Threading.Thread.Sleep(1000);

                        }
                        catch (Exception ex)
                        {
                            EX_Log.Print("ExecuteTask 'PELRAVEL Coreliquid_P.exe' Error : " + ex.Message);
                        }
                    }
                }
                else
                {
                    EX_Log.Print("OS is not ready!");
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print("Launch_Coreliquid_P13 : " + ex.Message);
            }
        }

        /// <summary>
        /// The installer path comes from WorkDir, while DownloadAndCheckXML extracts under Program
        /// Files (x86), so WorkDir must name that same Coreliquid folder. The call blocks until
        /// InstallDriver exits, and its output only goes to the console.
        /// </summary>
        internal void Launch_Coreliquid_P13Driver()
        {
            string WorkDir = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid", "WorkDir");
            string szFullName = WorkDir + "\\P13 Driver\\InstallDriver.exe";

            System.Diagnostics.Process process = new System.Diagnostics.Process();
            process.StartInfo.FileName = szFullName;
            process.StartInfo.Arguments = "";
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.RedirectStandardError = true;
            process.StartInfo.CreateNoWindow = true;  // 通常會設為 true，隱藏命令視窗

            try
            {
                process.Start();
                string output = process.StandardOutput.ReadToEnd();
                string error = process.StandardError.ReadToEnd();

                process.WaitForExit();

                Console.WriteLine("Output: " + output);
                Console.WriteLine("Error: " + error);
                Console.WriteLine("Exit Code: " + process.ExitCode);
            }
            catch (Exception ex)
            {
                EX_Log.Print("Launch InstallDriver : " + ex.Message);
            }
        }

        /// <summary>
        /// Reads the manufacturer of the computer system and of the baseboard through WMI and
        /// returns true if either, upper-cased, contains one of the two fixed names in the
        /// condition. Any exception, such as an empty result list, gives false. The result is also
        /// stored as SupportMB.
        /// </summary>
        private bool CheckPELRAVELMotherboard()
        {
            bool bResult = false;
            try
            {
                List<Struct_WMIData> list1 = EX_WMI.QueryCIMV2("Select Manufacturer FROM Win32_ComputerSystem");
                List<Struct_WMIData> list2 = EX_WMI.QueryCIMV2("Select Manufacturer FROM Win32_BaseBoard");

                string Data1 = Convert.ToString(((Dictionary<string, object>)list1[0].DictData)["Manufacturer"]).ToUpper();
                string Data2 = Convert.ToString(((Dictionary<string, object>)list2[0].DictData)["Manufacturer"]).ToUpper();

                if ((Data1.IndexOf("PELRAVEL") > -1) || (Data1.IndexOf("SYVANO") > -1) || (Data2.IndexOf("PELRAVEL") > -1) || (Data2.IndexOf("SYVANO") > -1))
                    bResult = true;
            }
            catch (Exception ex)
            {
                EX_Log.Print("CheckPELRAVELMotherboard : " + ex.Message);
            }
            CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "SupportMB", bResult ? 1 : 0, Microsoft.Win32.RegistryValueKind.DWord);
            return bResult;
        }

        /// <summary>
        /// Only checks that the P13 folder exists, not what it contains.
        /// </summary>
        public bool CheckP13_File()
        {
            bool bResult = false;
            bResult = System.IO.Directory.Exists(string.Format($"{Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)}{"\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\P13"}"));
            return bResult;
        }

        /// <summary>
        /// Only checks that the P13 Driver folder exists, not what it contains.
        /// </summary>
        public bool CheckP13Driver_File()
        {
            bool bResult = false;
            bResult = System.IO.Directory.Exists(string.Format($"{Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)}{"\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\P13 Driver"}"));
            return bResult;
        }
        #endregion
    }
}
