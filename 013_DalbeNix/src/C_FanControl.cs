/*
 * Runs a background monitor that polls the EAC8 fan controller and feeds CPU, GPU, PSU and
 * Coreliquid readings to the 7G15 touch panel, and lets callers read or write the four fan curves.
 * Init must run first. It takes the shared named mutex, initializes both devices, and on EAC8
 * success starts ThreadUpdateMonitor. Every device access, in the loop and in the setter methods,
 * is wrapped in the same mutex wait/release pattern on DataCenter.IntPtr_MCU. SetFanControl,
 * GetFanControl and ShowSHWMonitor clear DataCenter.bIsMonitorRun while they work so the loop
 * skips its device work, then set it back to true. PSU and Coreliquid data arrive through
 * C_Client.SendData, addressed with 820000 + CaseID, where CaseID is read lazily from the
 * registry.
 */
using System;
using System.Linq;
using System.Text;
using System.Web.Script.Serialization;
using Microsoft.Win32;
using IxriNex;
using C_VGA_Engine = API_Case.C_VGA_Engine;
using Define_Dll = CS_CommonAPI.Define_Dll;

namespace DalbeNix
{
    /// <summary>
    /// Holds the EAC8 device object, the cached fan curves and the monitor thread. Most
    /// coordination goes through DataCenter statics, so several instances would share one mutex
    /// handle and one set of run and break flags.
    /// </summary>
    class C_FanControl
    {
        /// <summary>
        /// Set from the EAC8 Init result. The monitor loop does device work only while this and
        /// DataCenter.bIsMonitorRun are both true, and CloseDevice clears it.
        /// </summary>
        public bool init;
        /// <summary>
        /// In this class it is only written, by CloseDevice, which sets it to false.
        /// </summary>
        public bool Faninit;
        /// <summary>
        /// Device object whose FanControl.Fan1..Fan4 properties SetFanControl writes from the
        /// cached curves and GetFanControl reads back into them. The monitor loop and
        /// SendMonitorData read its temperatures, speeds and duties.
        /// </summary>
        internal PELRAVEL_EAC8Led device_EAC8 = new PELRAVEL_EAC8Led();
        /// <summary>
        /// A new thread is created and started on each successful Init pass. The loop inside it
        /// stops only through DataCenter.bIsMonitorBreak or a thread interrupt.
        /// </summary>
        internal System.Threading.Thread Thread_Monitor;

        /// <summary>
        /// Duty points of the fan curves, indexed [fan 0..3][point 0..6]. Fan 0 maps to Fan1, up to
        /// fan 3 mapping to Fan4. SetFanControl sends these only in mode 0x03, and GetFanControl
        /// overwrites them after a successful read.
        /// </summary>
        internal byte[][] Fan_SetDuty = new byte[4][];
        /// <summary>
        /// Temperature points paired index for index with Fan_SetDuty. For example,
        /// Fan_SetTemp[2][4] and Fan_SetDuty[2][4] become Fan3's Configure_Temp_4 and
        /// Configure_Duty_4.
        /// </summary>
        internal byte[][] Fan_SetTemp = new byte[4][];
        /// <summary>
        /// Stays -1 until Init sees the EAC8 connect. It then takes PELRAVEL_EAC8Led.ModelIndex and
        /// is also written to the registry.
        /// </summary>
        internal int ModelIndex = -1;
        public bool HWinit;
        /// <summary>
        /// Makes the first eligible panel pass of the monitor loop skip the
        /// CheckCoreliquid/CheckPSU queries. Every later pass runs them.
        /// </summary>
        public bool FirstInit = true;

        /// <summary>
        /// Creates the cross-process mutex handle if no instance has done so yet, and gives every
        /// curve row seven zeroed entries.
        /// </summary>
        public C_FanControl()
        {
            // A failure here is swallowed, so IntPtr_MCU stays IntPtr.Zero. Every later mutex loop
            // then skips its device work instead of throwing.
            try
            {
                // The handle is a static on DataCenter, so a second instance reuses the first
                // handle rather than opening another one.
                if (DataCenter.IntPtr_MCU == IntPtr.Zero)
                {
                    // The Global\ prefix puts the named mutex in the Windows global namespace. Any
                    // process that opens the same name in any session contends for the same lock.
                    DataCenter.IntPtr_MCU = DataCenter._Mutex.CreateMutex("Global\\Access_USB_Sensors", false);
                }
            }
            catch
            {

            }
            // Rows are preallocated so SetFanControl in mode 0x03 can index [0..3][0..6] even
            // before GetFanControl has filled them. Unread entries send zeros.
            for (int i = 0; i < 4; i++)
            {
                Fan_SetDuty[i] = new byte[7] { 0, 0, 0, 0, 0, 0, 0 };
                Fan_SetTemp[i] = new byte[7] { 0, 0, 0, 0, 0, 0, 0 };
            }
        }

        /// <summary>
        /// Makes up to three attempts to take the shared mutex. On the first success it initializes
        /// the EAC8 and the 7G15, then releases the mutex and stops trying. If the EAC8 reports
        /// ready, it stores the model index, creates the VGA engine and the Monitor once each, and
        /// starts the monitor thread. Each attempt can block about 3000 ms (5 ms plus 2995 ms), so
        /// a mutex held elsewhere the whole time costs about nine seconds before Init gives up.
        /// </summary>
        internal bool Init()
        {
            bool bResult = false;
            try
            {
                // Counts mutex attempts. The loop also ends early through the break after a
                // successful acquire.
                int i = 0;
                while (i < 3)
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        // A short 5 ms probe comes first, so the common uncontended case returns
                        // almost at once.
                        DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5 /*0x05*/);
                        // WAIT_ABANDONED means the previous owner exited without releasing, and
                        // this thread now owns the mutex. It releases and waits again (up to 3000
                        // ms) to take ownership through a normal wait.
                        if (DataCenter.MutexStatus == DataCenter.WAIT_ABANDONED)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                        }
                        else if (DataCenter.MutexStatus == DataCenter.WAIT_TIMEOUT)
                        {
                            // On timeout it waits a further 2995 ms, so the total wait per attempt
                            // is 5 + 2995 = 3000 ms, matching the abandoned path.
                            DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);
                        }
                        // Ownership counts as granted on WAIT_OBJECT_0 or a second WAIT_ABANDONED.
                        // Any other status, such as a second timeout, falls through to the next
                        // attempt without touching the devices.
                        if (DataCenter.MutexStatus == DataCenter.WAIT_OBJECT_0 || DataCenter.MutexStatus == DataCenter.WAIT_ABANDONED)
                        {
                            // 檢查EAC8連線與初始化
                            init = device_EAC8.Init(PELRAVEL_EAC8Led.IsEAC8Connected(), true);
                            // The run flag mirrors the EAC8 result. If the EAC8 fails, the loop's
                            // device section stays disabled even if a thread is running.
                            DataCenter.bIsMonitorRun = init;

                            // 檢查7G15連線與初始化
                            if (DataCenter.device_7G15 == null)
                            {
                                // The 7G15 object is created and initialized once, whether or not
                                // the EAC8 connected. The monitor loop later dereferences
                                // DataCenter.device_7G15 without a null check.
                                DataCenter.device_7G15 = new Class_TouchPanel_7G15();
                                DataCenter.device_7G15.Init();
                            }

                            // 若EAC8連線成功，依照指定功能初始化
                            if (init)
                            {
                                // The index comes from a static on PELRAVEL_EAC8Led, so it
                                // reflects whatever the preceding device_EAC8.Init call left
                                // there.
                                ModelIndex = PELRAVEL_EAC8Led.ModelIndex;
                                // Written as a REG_DWORD under Component\Case, so other readers of
                                // that key see the model after each successful Init.
                                CS_CommonAPI.C_Registry.SetKeyValue("Component\\Case", "ModelIndex", ModelIndex, RegistryValueKind.DWord);
                                // Created and started once per process through the DataCenter
                                // static. Later Init calls reuse the existing engine.
                                if (DataCenter.VGA_Engine == null)
                                {
                                    DataCenter.VGA_Engine = new C_VGA_Engine();
                                    DataCenter.VGA_Engine.Process_Main();
                                    Log.LibLogWriter("Init VGA Engin success.");
                                }
                                // The monitor loop calls GetMonitorInCelsius on this object each
                                // pass, so it must exist before the thread starts.
                                if (DataCenter.monitor == null)
                                {
                                    DataCenter.monitor = new Monitor();
                                }
                                // A thread is started on every Init call that reaches this point,
                                // so calling Init twice with the device present runs two loops
                                // over the same shared flags.
                                Thread_Monitor = new System.Threading.Thread(ThreadUpdateMonitor);
                                Thread_Monitor.Start();
                                Log.LibLogWriter("init new ThreadUpdateMonitor : Monitor ok");
                            }
                            // The mutex is released before leaving, whatever the device results.
                            // The break then ends the retry loop after this single successful
                            // acquire.
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            break;
                        }
                        // The counter advances on every pass, so a zero handle ends the loop
                        // after three passes.
                    }
                    // Reached after a failed acquire, or when the handle is zero.
                    i++;
                }
            }
            catch
            {
                // On any exception the mutex is released only when a handle exists. The release
                // runs even when the exception came before the mutex was taken.
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                }
            }
            return bResult;
        }

        /// <summary>
        /// Monitor loop run on Thread_Monitor. About every 300 ms, while init and bIsMonitorRun are
        /// both true, it refreshes readings and, under the mutex, polls cooler status. Still under
        /// the mutex, it sends the CPU temperature to the EAC8 OLED. It then pushes CPU, GPU, PSU
        /// and Coreliquid values to the 7G15 and posts fan data through SendMonitorData.
        /// bIsMonitorBreak is checked between stages so a stop request takes effect mid-pass. Other
        /// methods pause the loop by clearing bIsMonitorRun.
        /// </summary>
        public void ThreadUpdateMonitor()
        {
            // Both flags are reset on entry. bIsMonitorOut becomes true only after the loop exits,
            // so callers can poll it to tell that the thread has finished.
            DataCenter.bIsMonitorBreak = false;
            DataCenter.bIsMonitorOut = false;
            int loopCount = 0;
            // The counter is published to the registry as 0 at start, then after every pass that
            // did device work.
            CS_CommonAPI.C_Registry.SetKeyValue("MB", "CheckCase", loopCount, RegistryValueKind.DWord);
            // Becomes true when the 7G15 handle is found unavailable during a send. While it is
            // true, the whole panel update block is skipped.
            bool bSHWMonitorIcon = false;
            // Shared by all retry loops in a pass. The panel send loop reuses it without resetting
            // it.
            int retry = 0;
            Log.LibLogWriter("C_FanControl ThreadUpdateMonitor Start");
            while (true)
            {
                try
                {
                    // When paused by SetFanControl, GetFanControl or ShowSHWMonitor, or before a
                    // successful Init, a pass does nothing but check the break flag and wait 300
                    // ms.
                    if (init && DataCenter.bIsMonitorRun)
                    {
                        // Readings are refreshed before the devices are polled. The CPU values
                        // later sent to the EAC8 OLED and the 7G15 are read from DataCenter in
                        // this same pass.
                        DataCenter.monitor.GetMonitorInCelsius();
                        if (DataCenter.bIsMonitorBreak)
                        {
                            break;
                        }

                        try
                        {
                            // Up to three mutex acquisitions are attempted for the cooler status
                            // poll. A successful acquire exits through the inner break without
                            // incrementing retry.
                            retry = 0;
                            while (retry < 3)
                            {
                                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                {
                                    // Same 5 ms probe, then a wait of about 3000 ms, as in Init.
                                    DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5 /*0x05*/);
                                    if (DataCenter.MutexStatus == DataCenter.WAIT_ABANDONED)
                                    {
                                        Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                        DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                                    }
                                    else if (DataCenter.MutexStatus == DataCenter.WAIT_TIMEOUT)
                                    {
                                        DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);
                                    }
                                    if (DataCenter.MutexStatus == DataCenter.WAIT_OBJECT_0 || DataCenter.MutexStatus == DataCenter.WAIT_ABANDONED)
                                    {
                                        // Get_CoolerStatus runs before the j<5 test, so a device
                                        // that keeps failing is called up to six times, with five
                                        // 50 ms sleeps (about 250 ms). The loop stops at once if
                                        // the EAC8 handle is no longer available.
                                        for (int j = 0; !device_EAC8.FanControl.Get_CoolerStatus() && j < 5; j++)
                                        {
                                            Log.LibLogWriter("Get CoolerStatus false");
                                            if (!device_EAC8.IsHandleAvailable())
                                            { break; }
                                            System.Threading.Thread.Sleep(50);
                                        }
                                        // Released here before the break, so the OLED stage below
                                        // acquires the mutex afresh.
                                        Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                        break;
                                    }
                                    // retry advances only when the handle exists but the wait did
                                    // not grant ownership.
                                    retry++;
                                }
                                // A 100 ms pause separates each attempt. It is skipped when the
                                // inner break exits after success.
                                System.Threading.Thread.Sleep(100);
                            }
                        }
                        catch (Exception ex)
                        {
                            // An exception during the poll releases the mutex and logs. The pass
                            // then continues to the OLED stage.
                            if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                            {
                                Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            }
                            Log.LibLogWriter("Set OLED CPU Error : " + ex.Message);
                        }

                        // Checked between stages so a stop request does not wait for the remaining
                        // device calls.
                        if (DataCenter.bIsMonitorBreak)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            break;
                        }

                        try
                        {
                            // Same three-attempt acquisition, this time for sending the CPU
                            // temperature to the EAC8 OLED.
                            retry = 0;
                            while (retry < 3)
                            {
                                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                {
                                    DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5 /*0x05*/);
                                    if (DataCenter.MutexStatus == DataCenter.WAIT_ABANDONED)
                                    {
                                        Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                        DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                                    }
                                    else if (DataCenter.MutexStatus == DataCenter.WAIT_TIMEOUT)
                                    {
                                        DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);
                                    }
                                    if (DataCenter.MutexStatus == DataCenter.WAIT_OBJECT_0 || DataCenter.MutexStatus == DataCenter.WAIT_ABANDONED)
                                    {
                                        // Sends DataCenter.iCPUTemp with first argument 0. As
                                        // above, it retries up to five times with 50 ms gaps, six
                                        // calls at most, and stops early if the handle disappears.
                                        for (int j = 0; !device_EAC8.FanControl.Set_OLED_CPUStatus(0, DataCenter.iCPUTemp) && j < 5; j++)
                                        {
                                            Log.LibLogWriter("Set OLED CPU false");
                                            if (!device_EAC8.IsHandleAvailable())
                                            { break; }
                                            System.Threading.Thread.Sleep(50);
                                        }
                                        // Released before any 7G15 work, so the panel calls below
                                        // run without holding the mutex.
                                        Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                        break;
                                    }
                                    retry++;
                                }
                                System.Threading.Thread.Sleep(100);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Errors from this stage are logged and the pass goes on to the panel
                            // update.
                            if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                            {
                                Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            }
                            Log.LibLogWriter("Set OLED CPU Error : " + ex.Message);
                        }

                        // The last break check before the 7G15 section.
                        if (DataCenter.bIsMonitorBreak)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            break;
                        }

                        // The panel firmware version is fetched only while the stored value is 0
                        // and the panel is connected. Once read, it is cached in DataCenter for
                        // the rest of the process.
                        if (DataCenter.FwVersion_Current == 0 && DataCenter.device_7G15.IsConnected_7G15)
                        {
                            DataCenter.device_7G15.GetFlashVersion(out DataCenter.FwVersion_Current);
                            // Extra logging is enabled by the registry value MB\IsDebug being
                            // exactly 1.
                            if (CS_CommonAPI.C_Registry.GetKeyIntValue("MB", "IsDebug") == 1)
                            {
                                Log.LibLogWriter("ThreadUpdateMonitor: 7G15 FW version: " + DataCenter.FwVersion_Current.ToString());
                            }
                        }

                        // The panel only receives host monitor data when its firmware version is
                        // at least 22112300, it is connected, and no earlier send found its handle
                        // unavailable. ShowSHWMonitor applies the same version threshold.
                        if (!bSHWMonitorIcon && DataCenter.FwVersion_Current >= 22112300 && DataCenter.device_7G15.IsConnected_7G15)
                        {
                            // CPU values are copied on every eligible pass.
                            DataCenter.device_7G15.CPU_Frequency = DataCenter.iCPUFreq;
                            DataCenter.device_7G15.CPU_Temperature = DataCenter.iCPUTemp;

                            // GPU values are copied only when the memory frequency is positive.
                            // Otherwise the panel keeps the GPU frequency and usage from the last
                            // pass that had data.
                            if (DataCenter.iGPUMemFreq > 0)
                            {
                                DataCenter.device_7G15.GPU_Frequency = DataCenter.iGPUMemFreq;
                                DataCenter.device_7G15.GPU_Usage = DataCenter.iGPUUsage;
                            }

                            try
                            {
                                // On the first eligible pass the external queries are skipped and
                                // the panel is sent only CPU and GPU values. From the second pass
                                // on, Coreliquid and PSU data are queried each time.
                                if (FirstInit)
                                {
                                    FirstInit = false;
                                }
                                else
                                {
                                    // Each Get call runs only if its Check call confirmed the
                                    // device through the client service. The Get calls write
                                    // straight into the 7G15 properties that the next send
                                    // transmits.
                                    if (CheckCoreliquid()) GetCoreliquidInfo();
                                    if (CheckPSU()) GetPSUInfo();
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.LibLogWriter("C_FanControl ThreadUpdateMonitor CheckCoreliquid CheckPSU Exception: " + ex.ToString());
                            }


                            // retry is not reset here, so it starts at what the OLED stage left.
                            // That is 0 when the mutex came on the first try, giving up to six
                            // send calls with 50 ms gaps, and 2 when it took three tries, giving
                            // up to four.
                            while (!DataCenter.device_7G15.SendHostHWMonitorInfo() && retry < 5)
                            {
                                if (!DataCenter.device_7G15.IsHandleAvailable())
                                {
                                    // A missing handle marks the panel as gone, so later passes
                                    // skip this block until IsDeviceConnect reports it again.
                                    bSHWMonitorIcon = true;
                                    break;
                                }
                                System.Threading.Thread.Sleep(50);
                                retry++;
                            }
                            // Fan data is posted to the client service after the panel send,
                            // whether or not the send succeeded. It is posted only on passes that
                            // entered this panel block.
                            SendMonitorData();
                        }

                        // Once the panel was marked unavailable, each pass checks for it. The flag
                        // clears, and updates resume, as soon as IsDeviceConnect returns true.
                        if (bSHWMonitorIcon)
                        {
                            bSHWMonitorIcon = !Class_TouchPanel_7G15.IsDeviceConnect();
                        }


                        // This bounds the published counter. Once loopCount reaches 16777216
                        // (0xFFFFFF + 1), the next pass resets it to 1 and increments it to 2, so
                        // after the first wrap the value cycles 2..16777216.
                        if (loopCount > 0xFFFFFF)
                        {
                            loopCount = 1;
                        }
                        loopCount++;

                        // The counter is published only on passes that did device work, so it
                        // stops advancing while the loop is paused or init is false.
                        CS_CommonAPI.C_Registry.SetKeyValue("MB", "CheckCase", loopCount, RegistryValueKind.DWord);
                    }

                    // Also checked on idle passes, so a stop request is seen even while
                    // bIsMonitorRun is false.
                    if (DataCenter.bIsMonitorBreak)
                    {
                        Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                        break;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception in a pass releases the mutex if a handle exists, logs, and
                    // lets the loop continue after the usual wait.
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                    }
                    Log.LibLogWriter("ThreadUpdateMonitor Exception 1 : " + ex.Message);
                }

                // SpinUntil with a predicate that is always false waits the full 300 ms, which
                // sets the pass rate. An interrupt delivered during the wait is caught below and
                // ends the loop.
                try
                {
                    // 將執行緒暫停 300 毫秒
                    System.Threading.SpinWait.SpinUntil(() => false, 300);
                }
                catch (System.Threading.ThreadInterruptedException ex)
                {
                    // An interrupted wait is the second way to stop the thread. It releases the
                    // mutex, ignoring any release error, then leaves the loop so bIsMonitorOut
                    // gets set.
                    Log.LibLogWriter("Thread was interrupted and is stopping.");
                    Log.LibLogWriter("SpinUntil Exception : " + ex.Message);
                    // 中斷操作並且發出訊息告知執行緒被中斷了
                    try
                    {
                        if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                        }
                    }
                    catch
                    {
                    }
                    break;
                }
                catch (Exception ex)
                {
                    // Other errors from the wait are logged only, and the loop keeps running.
                    Log.LibLogWriter("SpinUntil Error : " + ex.Message);
                    try
                    {
                        if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            // Reached only after one of the breaks above. Set last so an observer seeing true
            // knows the loop has fully stopped.
            DataCenter.bIsMonitorOut = true;

        }

        /// <summary>
        /// Target type for the PSU JSON reply. JavaScriptSerializer fills _PSU_Data from a JSON
        /// property of the same name holding a number array, and GetPSUInfo reads indices 8, 9 and
        /// 16..19.
        /// </summary>
        private class GetPSUData
        {
            public double[] _PSU_Data { get; set; }
        }

        /// <summary>
        /// Counts consecutive PSU replies in which output, efficiency or temperature is 0. It
        /// resets to 0 after any update that reaches the panel.
        /// </summary>
        public int PSU_Count = 0;
        /// <summary>
        /// Cached case ID. A value of 0 means not read yet, so each method re-reads the registry
        /// until a nonzero value is found. Messages go to 820000 + CaseID, for example 820007 when
        /// the ID is 7.
        /// </summary>
        private int CaseID;

        /// <summary>
        /// Reports whether the PSU answers through the client service. The registry must show
        /// IsConnected between 1 and 98 and a nonzero ID. A "Connected" request is then sent, and
        /// the reply counts as connected when it is longer than one byte and not the text "Not
        /// connected device", or when it is a single nonzero byte. Exceptions are logged and give
        /// false.
        /// </summary>
        public bool CheckPSU()
        {
            bool result = false;
            try
            {
                int ConnectStatus = CS_CommonAPI.C_Registry.GetKeyIntValue("Component\\Power Supply Unit", "IsConnected");
                // Both bounds are exclusive, so 0, 99 and anything larger skip the query and
                // return false without the debug log.
                if (ConnectStatus > 0 && ConnectStatus < 99)
                {
                    int ID = CS_CommonAPI.C_Registry.GetKeyIntValue("Component\\Power Supply Unit", "ID");
                    if (ID != 0)
                    {
                        // The request body is the UTF-8 text "Connected". The service's answer
                        // alone decides the result.
                        byte[] data = Encoding.UTF8.GetBytes("Connected");
                        if (CaseID == 0)
                        {
                            // Loaded lazily. If the case ID is still 0 or negative, no request is
                            // sent and the result stays false.
                            CaseID = CS_CommonAPI.C_Registry.GetKeyIntValue("Component\\Case", "ID");
                        }

                        if (CaseID > 0)
                        {
                            // Addressed to 820000 + CaseID with the PSU ID as the second argument.
                            // For CaseID 3 and PSU ID 12 that is SendData(820003, 12, ...).
                            byte[] revbuffer = CS_CommonAPI.C_Client.SendData(820000 + CaseID, ID, data);
                            if (revbuffer != null)
                            {
                                // Replies longer than one byte are treated as text. Any text other
                                // than the exact not-connected message counts as connected.
                                if (revbuffer.Length > 1)
                                {
                                    if (Encoding.UTF8.GetString(revbuffer) != "Not connected device")
                                    {
                                        result = true;
                                    }
                                }
                                else if (revbuffer.Length != 0 && revbuffer[0] > 0)
                                {
                                    // A one-byte reply counts as connected when its value is
                                    // nonzero. An empty reply leaves result false.
                                    result = true;
                                }
                            }
                        }
                    }

                    // Logged only when the registry status was in range, and only with MB\IsDebug
                    // set to 1.
                    if (CS_CommonAPI.C_Registry.GetKeyIntValue("MB", "IsDebug") == 1)
                        Log.LibLogWriter("Check PSU connected: " + result.ToString());
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("CheckPSU Exception: " + ex.ToString());
            }

            return result;
        }

        /// <summary>
        /// Requests the PSU readings as JSON and, when the 7G15 is connected, copies output,
        /// 12VHPWR (index 8 × index 9), efficiency, temperature and fan into the panel properties.
        /// Zero output, efficiency or temperature is pushed only after five such replies in a row.
        /// Deserialization errors are logged.
        /// </summary>
        public void GetPSUInfo()
        {
            int ID = CS_CommonAPI.C_Registry.GetKeyIntValue("Component\\Power Supply Unit", "ID");
            // A PSU ID of 0 means none is configured, and nothing is sent.
            if (ID != 0)
            {
                byte[] data = Encoding.UTF8.GetBytes("GetPSUData");
                if (CaseID == 0)
                {
                    CaseID = CS_CommonAPI.C_Registry.GetKeyIntValue("Component\\Case", "ID");
                }

                if (CaseID > 0)
                {
                    byte[] revbuffer = CS_CommonAPI.C_Client.SendData(820000 + CaseID, ID, data);
                    // The reply is decoded as UTF-8 text before any check.
                    string resultJson = Encoding.UTF8.GetString(revbuffer);
                    if (resultJson != null)
                    {
                        GetPSUData resultData = null;
                        // The not-connected message, an empty reply and a lone NUL character are
                        // skipped. The panel then keeps its previous PSU values.
                        if (resultJson != "Not connected device" && resultJson != String.Empty && resultJson != "\0")
                        {
                            try
                            {
                                JavaScriptSerializer serializer = new JavaScriptSerializer();
                                // Deserialization errors, such as a reply that is not JSON, land
                                // in the catch below and are logged with the message only.
                                GetPSUData HWmonitorData = serializer.Deserialize<GetPSUData>(resultJson);
                                // A missing or empty array is ignored. A non-empty array is
                                // indexed up to 19, so a shorter array throws into the catch.
                                if (HWmonitorData._PSU_Data != null && HWmonitorData._PSU_Data.Length != 0)
                                {
                                    resultData = HWmonitorData;
                                    // Nothing is copied while the panel is disconnected. PSU_Count
                                    // is also left unchanged then.
                                    if (DataCenter.device_7G15.IsConnected_7G15)
                                    {
                                        // This gate debounces zeros. Replies 1..4 with a zero in
                                        // index 16, 17 or 18 are only logged. On the fifth
                                        // straight reply PSU_Count is 5, so the zero values are
                                        // pushed and the counter resets.
                                        if (resultData._PSU_Data[16] == 0 || resultData._PSU_Data[17] == 0 || resultData._PSU_Data[18] == 0)
                                        {
                                            PSU_Count++;
                                            if (PSU_Count < 5)
                                            {
                                                Log.LibLogWriter("==============================");
                                                Log.LibLogWriter("PSU Data is 0.");
                                                Log.LibLogWriter("OutputWattage: " + resultData._PSU_Data[16].ToString());
                                                // The logged 12VHPWR figure is the product of
                                                // indices 8 and 9. For example, 12.1 and 10 give
                                                // 121.
                                                Log.LibLogWriter("12VHPWR: " + (resultData._PSU_Data[8] * resultData._PSU_Data[9]).ToString());
                                                Log.LibLogWriter("Efficiency: " + resultData._PSU_Data[17].ToString());
                                                Log.LibLogWriter("Temperature: " + resultData._PSU_Data[18].ToString());
                                                Log.LibLogWriter("Fan: " + resultData._PSU_Data[19].ToString());
                                            }
                                            else
                                            {
                                                // Convert.ToInt32 on a double rounds to the nearest
                                                // integer with ties to even. For example, 126.5
                                                // becomes 126 and 127.5 becomes 128, while 126.4
                                                // becomes 126.
                                                DataCenter.device_7G15.PSU_Output = Convert.ToInt32(resultData._PSU_Data[16]);
                                                DataCenter.device_7G15.PSU_12VHPWR = Convert.ToInt32(resultData._PSU_Data[8] * resultData._PSU_Data[9]);
                                                DataCenter.device_7G15.PSU_Efficiency = Convert.ToInt32(resultData._PSU_Data[17]);
                                                DataCenter.device_7G15.PSU_Temperature = Convert.ToInt32(resultData._PSU_Data[18]);
                                                DataCenter.device_7G15.PSU_Fan = Convert.ToInt32(resultData._PSU_Data[19]);
                                                PSU_Count = 0;
                                                // After this the counter is 0, so a following zero
                                                // reply starts a new run of four logged-only
                                                // replies.
                                                Log.LibLogWriter("Receive 0 over 5 times. Update data of PSU.");
                                            }
                                        }
                                        else
                                        {
                                            // A normal reply is pushed at once and ends any run of
                                            // zero replies.
                                            DataCenter.device_7G15.PSU_Output = Convert.ToInt32(resultData._PSU_Data[16]);
                                            DataCenter.device_7G15.PSU_12VHPWR = Convert.ToInt32(resultData._PSU_Data[8] * resultData._PSU_Data[9]);
                                            DataCenter.device_7G15.PSU_Efficiency = Convert.ToInt32(resultData._PSU_Data[17]);
                                            DataCenter.device_7G15.PSU_Temperature = Convert.ToInt32(resultData._PSU_Data[18]);
                                            DataCenter.device_7G15.PSU_Fan = Convert.ToInt32(resultData._PSU_Data[19]);
                                            PSU_Count = 0;
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.LibLogWriter("GetPSUData error : " + ex.Message);
                            }
                        }
                    }
                    else
                    {
                        Log.LibLogWriter("GetPSUInfo data: null ");
                    }
                }
            }
        }

        /// <summary>
        /// Confirms a Coreliquid unit through the client service. Only when registry ConnectStatus
        /// is 9999 and the ID is positive does it probe the three model commands in turn, stopping
        /// at the first reply whose first byte is 1. It then sends "CheckCoreliquid" and returns
        /// true only if that reply's first byte is 1. Any other registry status leaves the result
        /// false.
        /// </summary>
        public bool CheckCoreliquid()
        {
            bool result = false;
            try
            {
                // Set to 1, 2 or 3 by whichever of the three probes answers first. It stays 0 when
                // none does, which skips the final check.
                int status = 0;
                int ConnectStatus = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Coreliquid\Fan", "ConnectStatus");
                int ID = CS_CommonAPI.C_Registry.GetKeyIntValue("Component\\Coreliquid", "ID");
                // A missing or non-positive ID is only logged here. The probe branch below then
                // does nothing, so the result stays false.
                if (ID <= 0)
                {
                    Log.LibLogWriter("C_FanControl CheckCoreliquid ID: " + ID.ToString());
                }

                // Get connected status of Coreliquid provide by DeviceManagerService.
                if (ConnectStatus == 9999)
                {
                    try
                    {
                        if (ID > 0)
                        {
                            // The case ID is loaded only inside this branch. The final check
                            // relies on status being nonzero, which can only happen after this
                            // load.
                            if (CaseID == 0)
                            {
                                CaseID = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Case", "ID");
                            }

                            // check whether the Coreliquid v3 is connected.
                            byte[] RevData = CS_CommonAPI.C_Client.SendData(820000 + CaseID, ID, DataCenter.CMD_IsConnected);
                            // The first probe, DataCenter.CMD_IsConnected, needs a non-empty reply
                            // starting with 1. A null reply is logged and ends probing. Any other
                            // reply falls through to the next command.
                            if (RevData != null)
                            {
                                if (RevData.Length > 0 && RevData[0] == 1)
                                {
                                    status = 1;
                                }
                                else
                                {
                                    // check whether the Coreliquid S240 is connected.
                                    RevData = CS_CommonAPI.C_Client.SendData(820000 + CaseID, ID, DataCenter.CMD_IsSConnected);
                                    // The second probe, CMD_IsSConnected, follows the same rules
                                    // and gives status 2.
                                    if (RevData != null)
                                    {
                                        if (RevData.Length > 0 && RevData[0] == 1)
                                        {
                                            status = 2;
                                        }
                                        else
                                        {
                                            // check whether the Coreliquid D360 is connected.
                                            RevData = CS_CommonAPI.C_Client.SendData(820000 + CaseID, ID, DataCenter.CMD_IsDConnected);
                                            // The third probe, CMD_IsDConnected, gives status 3. A
                                            // non-null reply that does not start with 1 leaves
                                            // status 0 without a log.
                                            if (RevData != null)
                                            {
                                                if (RevData.Length > 0 && RevData[0] == 1)
                                                {
                                                    status = 3;
                                                }
                                            }
                                            else
                                            {
                                                Log.LibLogWriter("C_FanControl CheckCoreliquid IsDConnected: Null ");
                                            }
                                        }
                                    }
                                    else
                                    {
                                        Log.LibLogWriter("C_FanControl CheckCoreliquid IsSConnected: Null ");
                                    }
                                }
                            }
                            else
                            {
                                Log.LibLogWriter("C_FanControl CheckCoreliquid IsConnected: Null ");
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        // Probe errors are logged with the full exception. status keeps whatever
                        // value it had reached, so an exception thrown after status was set still
                        // lets the final check run.
                        Log.LibLogWriter("C_FanControl CheckCoreliquid Exception: " + ex.ToString());
                    }
                }

                // If there is a Coreliquid connected, use connected Coreliquid as the checking device.
                if (status > 0 && status < 99)
                {
                    // The final check goes to the same Coreliquid ID, whichever probe matched.
                    // Only a first reply byte of 1 counts.
                    byte[] data = Encoding.UTF8.GetBytes("CheckCoreliquid");
                    if (CaseID > 0)
                    {
                        byte[] revbuffer = CS_CommonAPI.C_Client.SendData(820000 + CaseID, ID, data);
                        if (revbuffer != null)
                        {
                            if (revbuffer.Length > 0 && revbuffer[0] == 1)
                            {
                                result = true;
                            }
                        }
                    }

                    // With MB\IsDebug set to 1, the outcome is logged only when a probe matched.
                    if (CS_CommonAPI.C_Registry.GetKeyIntValue("MB", "IsDebug") == 1)
                        Log.LibLogWriter("Check Coreliquid connected: " + result.ToString());
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("Check Coreliquid Exception: " + ex.ToString());
            }

            return result;
        }

        /// <summary>
        /// Requests "GetCoreliquidData" and expects a ';'-separated reply. When the 7G15 is
        /// connected, fields 0, 1, 4 and 5 become pump fan, radiator fan, water block fan and
        /// temperature. For example, "1500;1200;x;y;900;35" sets 1500, 1200, 900 and 35. Conversion
        /// and index errors are caught and logged.
        /// </summary>
        public void GetCoreliquidInfo()
        {
            int ID = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Coreliquid", "ID");
            // An ID of 0 means none is configured, and nothing is requested.
            if (ID != 0)
            {
                byte[] data = Encoding.UTF8.GetBytes("GetCoreliquidData");
                if (CaseID == 0)
                {
                    CaseID = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Case", "ID");
                }

                if (CaseID > 0)
                {
                    try
                    {
                        byte[] revbuffer = CS_CommonAPI.C_Client.SendData(820000 + CaseID, ID, data);
                        string resultStr = Encoding.UTF8.GetString(revbuffer);
                        // An empty reply or a lone NUL leaves the panel values unchanged.
                        if (resultStr != String.Empty && resultStr != "\0")
                        {
                            // Split keeps empty fields. For example, "1;2;;;3;4" still yields six
                            // entries, with fields 4 and 5 being "3" and "4".
                            string[] str_res = resultStr.Split(';');

                            if (str_res.Length > 0 && DataCenter.device_7G15.IsConnected_7G15)
                            {
                                // Convert.ToInt32(string) needs integer text. A field such as
                                // "35.5" throws FormatException, the catch logs it, and
                                // assignments already made on this call stay in place.
                                DataCenter.device_7G15.LC_PUMPFan = Convert.ToInt32(str_res[0]);
                                DataCenter.device_7G15.LC_RadiotorFan = Convert.ToInt32(str_res[1]);
                                DataCenter.device_7G15.LC_WaterBlockFan = Convert.ToInt32(str_res[4]);
                                DataCenter.device_7G15.LC_Temperature = Convert.ToInt32(str_res[5]);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.LibLogWriter("GetCoreliquidData error : " + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Writes a fan mode, and in mode 0x03 the cached curves, to the EAC8. It sets the mode on
        /// all four fans, copies Fan_SetDuty/Fan_SetTemp into Fan1..Fan4 when the mode is 0x03,
        /// then pauses the monitor and takes the mutex. It then sends Set_FanConfigure followed by
        /// Set_FanTemperatureConfigure. The result is true only if both calls succeed on the single
        /// acquire.
        /// </summary>
        internal bool SetFanControl(byte iMode)
        {
            Log.LibLogWriter("iMode : " + iMode.ToString());
            bool result = false;
            result = false;
            // The mode is stored on each fan object before any device call. It stays set even if
            // the mutex is never acquired.
            device_EAC8.FanControl.Fan1.Mode = iMode;
            device_EAC8.FanControl.Fan2.Mode = iMode;
            device_EAC8.FanControl.Fan3.Mode = iMode;
            device_EAC8.FanControl.Fan4.Mode = iMode;

            // Only mode 0x03 copies the cached curves. Other modes send whatever Configure_*
            // values the fan objects already hold.
            if (iMode == 0x03)
            {
                // Row 0 of both caches feeds Fan1, row 1 Fan2, row 2 Fan3 and row 3 Fan4. Point
                // index k goes to Configure_Duty_k and Configure_Temp_k.
                device_EAC8.FanControl.Fan1.Configure_Duty_0 = Fan_SetDuty[0][0];
                device_EAC8.FanControl.Fan1.Configure_Duty_1 = Fan_SetDuty[0][1];
                device_EAC8.FanControl.Fan1.Configure_Duty_2 = Fan_SetDuty[0][2];
                device_EAC8.FanControl.Fan1.Configure_Duty_3 = Fan_SetDuty[0][3];
                device_EAC8.FanControl.Fan1.Configure_Duty_4 = Fan_SetDuty[0][4];
                device_EAC8.FanControl.Fan1.Configure_Duty_5 = Fan_SetDuty[0][5];
                device_EAC8.FanControl.Fan1.Configure_Duty_6 = Fan_SetDuty[0][6];
                device_EAC8.FanControl.Fan1.Configure_Temp_0 = Fan_SetTemp[0][0];
                device_EAC8.FanControl.Fan1.Configure_Temp_1 = Fan_SetTemp[0][1];
                device_EAC8.FanControl.Fan1.Configure_Temp_2 = Fan_SetTemp[0][2];
                device_EAC8.FanControl.Fan1.Configure_Temp_3 = Fan_SetTemp[0][3];
                device_EAC8.FanControl.Fan1.Configure_Temp_4 = Fan_SetTemp[0][4];
                device_EAC8.FanControl.Fan1.Configure_Temp_5 = Fan_SetTemp[0][5];
                device_EAC8.FanControl.Fan1.Configure_Temp_6 = Fan_SetTemp[0][6];

                device_EAC8.FanControl.Fan2.Configure_Duty_0 = Fan_SetDuty[1][0];
                device_EAC8.FanControl.Fan2.Configure_Duty_1 = Fan_SetDuty[1][1];
                device_EAC8.FanControl.Fan2.Configure_Duty_2 = Fan_SetDuty[1][2];
                device_EAC8.FanControl.Fan2.Configure_Duty_3 = Fan_SetDuty[1][3];
                device_EAC8.FanControl.Fan2.Configure_Duty_4 = Fan_SetDuty[1][4];
                device_EAC8.FanControl.Fan2.Configure_Duty_5 = Fan_SetDuty[1][5];
                device_EAC8.FanControl.Fan2.Configure_Duty_6 = Fan_SetDuty[1][6];
                device_EAC8.FanControl.Fan2.Configure_Temp_0 = Fan_SetTemp[1][0];
                device_EAC8.FanControl.Fan2.Configure_Temp_1 = Fan_SetTemp[1][1];
                device_EAC8.FanControl.Fan2.Configure_Temp_2 = Fan_SetTemp[1][2];
                device_EAC8.FanControl.Fan2.Configure_Temp_3 = Fan_SetTemp[1][3];
                device_EAC8.FanControl.Fan2.Configure_Temp_4 = Fan_SetTemp[1][4];
                device_EAC8.FanControl.Fan2.Configure_Temp_5 = Fan_SetTemp[1][5];
                device_EAC8.FanControl.Fan2.Configure_Temp_6 = Fan_SetTemp[1][6];

                device_EAC8.FanControl.Fan3.Configure_Duty_0 = Fan_SetDuty[2][0];
                device_EAC8.FanControl.Fan3.Configure_Duty_1 = Fan_SetDuty[2][1];
                device_EAC8.FanControl.Fan3.Configure_Duty_2 = Fan_SetDuty[2][2];
                device_EAC8.FanControl.Fan3.Configure_Duty_3 = Fan_SetDuty[2][3];
                device_EAC8.FanControl.Fan3.Configure_Duty_4 = Fan_SetDuty[2][4];
                device_EAC8.FanControl.Fan3.Configure_Duty_5 = Fan_SetDuty[2][5];
                device_EAC8.FanControl.Fan3.Configure_Duty_6 = Fan_SetDuty[2][6];
                device_EAC8.FanControl.Fan3.Configure_Temp_0 = Fan_SetTemp[2][0];
                device_EAC8.FanControl.Fan3.Configure_Temp_1 = Fan_SetTemp[2][1];
                device_EAC8.FanControl.Fan3.Configure_Temp_2 = Fan_SetTemp[2][2];
                device_EAC8.FanControl.Fan3.Configure_Temp_3 = Fan_SetTemp[2][3];
                device_EAC8.FanControl.Fan3.Configure_Temp_4 = Fan_SetTemp[2][4];
                device_EAC8.FanControl.Fan3.Configure_Temp_5 = Fan_SetTemp[2][5];
                device_EAC8.FanControl.Fan3.Configure_Temp_6 = Fan_SetTemp[2][6];

                device_EAC8.FanControl.Fan4.Configure_Duty_0 = Fan_SetDuty[3][0];
                device_EAC8.FanControl.Fan4.Configure_Duty_1 = Fan_SetDuty[3][1];
                device_EAC8.FanControl.Fan4.Configure_Duty_2 = Fan_SetDuty[3][2];
                device_EAC8.FanControl.Fan4.Configure_Duty_3 = Fan_SetDuty[3][3];
                device_EAC8.FanControl.Fan4.Configure_Duty_4 = Fan_SetDuty[3][4];
                device_EAC8.FanControl.Fan4.Configure_Duty_5 = Fan_SetDuty[3][5];
                device_EAC8.FanControl.Fan4.Configure_Duty_6 = Fan_SetDuty[3][6];
                device_EAC8.FanControl.Fan4.Configure_Temp_0 = Fan_SetTemp[3][0];
                device_EAC8.FanControl.Fan4.Configure_Temp_1 = Fan_SetTemp[3][1];
                device_EAC8.FanControl.Fan4.Configure_Temp_2 = Fan_SetTemp[3][2];
                device_EAC8.FanControl.Fan4.Configure_Temp_3 = Fan_SetTemp[3][3];
                device_EAC8.FanControl.Fan4.Configure_Temp_4 = Fan_SetTemp[3][4];
                device_EAC8.FanControl.Fan4.Configure_Temp_5 = Fan_SetTemp[3][5];
                device_EAC8.FanControl.Fan4.Configure_Temp_6 = Fan_SetTemp[3][6];
            }
            // Clearing the run flag makes the monitor loop skip device work from its next pass.
            // The mutex still serializes any pass that is already under way.
            DataCenter.bIsMonitorRun = false;
            // Joining the current thread with a timeout cannot succeed, so this simply blocks the
            // caller for 300 ms, about one monitor pass.
            System.Threading.Thread.CurrentThread.Join(300);

            try
            {
                int i = 0;
                while (i < 3)
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5 /*0x05*/);
                        if (DataCenter.MutexStatus == DataCenter.WAIT_ABANDONED)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                        }
                        else if (DataCenter.MutexStatus == DataCenter.WAIT_TIMEOUT)
                        {
                            DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);
                        }
                        if (DataCenter.MutexStatus == DataCenter.WAIT_OBJECT_0 || DataCenter.MutexStatus == DataCenter.WAIT_ABANDONED)
                        {
                            // The fan configuration is sent before the temperature configuration.
                            // result is ANDed, so one failure makes the method return false even
                            // though the other call still ran.
                            result = device_EAC8.FanControl.Set_FanConfigure();
                            // A 50 ms pause follows each device call while the mutex is still
                            // held.
                            System.Threading.Thread.CurrentThread.Join(50);
                            result &= device_EAC8.FanControl.Set_FanTemperatureConfigure();
                            System.Threading.Thread.CurrentThread.Join(50);
                            // Released right after the second call. The break means only one
                            // successful acquire is ever used.
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            break;
                        }
                    }
                    // Up to three acquire attempts of about 3000 ms each. If all fail, result
                    // stays false and the device is never written.
                    i++;
                }
            }
            catch
            {
                // On an exception the mutex is released when a handle exists, and the method goes
                // on to resume the monitor.
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                }
            }
            // Always set back to true, even on failure or when the loop was paused before this
            // call. A caller that had paused the loop for its own reasons finds it running again.
            DataCenter.bIsMonitorRun = true;

            return result;
        }

        /// <summary>
        /// Reads the fan mode and curves back from the EAC8, the reverse of SetFanControl. It
        /// pauses the monitor, takes the mutex, and calls Get_FanConfigure then
        /// Get_FanTemperatureConfigure. Only when both succeed does it copy Fan1's mode into iMode
        /// and all four fans' points into Fan_SetDuty/Fan_SetTemp.
        /// </summary>
        internal bool GetFanControl(ref byte iMode)
        {
            bool result = false;
            result = false;
            // Pauses the loop's device work, then blocks the caller 300 ms, as in SetFanControl.
            DataCenter.bIsMonitorRun = false;
            System.Threading.Thread.CurrentThread.Join(300);

            try
            {
                int i = 0;
                while (i < 3)
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5 /*0x05*/);
                        if (DataCenter.MutexStatus == DataCenter.WAIT_ABANDONED)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                        }
                        else if (DataCenter.MutexStatus == DataCenter.WAIT_TIMEOUT)
                        {
                            DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);
                        }
                        if (DataCenter.MutexStatus == DataCenter.WAIT_OBJECT_0 || DataCenter.MutexStatus == DataCenter.WAIT_ABANDONED)
                        {
                            // Both reads run under one acquire with 50 ms gaps. result is true
                            // only if both succeed.
                            result = device_EAC8.FanControl.Get_FanConfigure();
                            System.Threading.Thread.CurrentThread.Join(50);
                            result &= device_EAC8.FanControl.Get_FanTemperatureConfigure();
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
                {
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                }
            }
            // The monitor is resumed before the cache is updated. The copy below reads only the
            // device object's properties.
            DataCenter.bIsMonitorRun = true;

            // On failure iMode and both caches keep their previous contents, so a failed read
            // never leaves them partly overwritten.
            if (result)
            {
                // Only Fan1's mode is reported. The per-fan modes of Fan2..Fan4 are not read back.
                iMode = device_EAC8.FanControl.Fan1.Mode;
                Fan_SetDuty[0][0] = device_EAC8.FanControl.Fan1.Configure_Duty_0;
                Fan_SetDuty[0][1] = device_EAC8.FanControl.Fan1.Configure_Duty_1;
                Fan_SetDuty[0][2] = device_EAC8.FanControl.Fan1.Configure_Duty_2;
                Fan_SetDuty[0][3] = device_EAC8.FanControl.Fan1.Configure_Duty_3;
                Fan_SetDuty[0][4] = device_EAC8.FanControl.Fan1.Configure_Duty_4;
                Fan_SetDuty[0][5] = device_EAC8.FanControl.Fan1.Configure_Duty_5;
                Fan_SetDuty[0][6] = device_EAC8.FanControl.Fan1.Configure_Duty_6;
                Fan_SetTemp[0][0] = device_EAC8.FanControl.Fan1.Configure_Temp_0;
                Fan_SetTemp[0][1] = device_EAC8.FanControl.Fan1.Configure_Temp_1;
                Fan_SetTemp[0][2] = device_EAC8.FanControl.Fan1.Configure_Temp_2;
                Fan_SetTemp[0][3] = device_EAC8.FanControl.Fan1.Configure_Temp_3;
                Fan_SetTemp[0][4] = device_EAC8.FanControl.Fan1.Configure_Temp_4;
                Fan_SetTemp[0][5] = device_EAC8.FanControl.Fan1.Configure_Temp_5;
                Fan_SetTemp[0][6] = device_EAC8.FanControl.Fan1.Configure_Temp_6;

                Fan_SetDuty[1][0] = device_EAC8.FanControl.Fan2.Configure_Duty_0;
                Fan_SetDuty[1][1] = device_EAC8.FanControl.Fan2.Configure_Duty_1;
                Fan_SetDuty[1][2] = device_EAC8.FanControl.Fan2.Configure_Duty_2;
                Fan_SetDuty[1][3] = device_EAC8.FanControl.Fan2.Configure_Duty_3;
                Fan_SetDuty[1][4] = device_EAC8.FanControl.Fan2.Configure_Duty_4;
                Fan_SetDuty[1][5] = device_EAC8.FanControl.Fan2.Configure_Duty_5;
                Fan_SetDuty[1][6] = device_EAC8.FanControl.Fan2.Configure_Duty_6;
                Fan_SetTemp[1][0] = device_EAC8.FanControl.Fan2.Configure_Temp_0;
                Fan_SetTemp[1][1] = device_EAC8.FanControl.Fan2.Configure_Temp_1;
                Fan_SetTemp[1][2] = device_EAC8.FanControl.Fan2.Configure_Temp_2;
                Fan_SetTemp[1][3] = device_EAC8.FanControl.Fan2.Configure_Temp_3;
                Fan_SetTemp[1][4] = device_EAC8.FanControl.Fan2.Configure_Temp_4;
                Fan_SetTemp[1][5] = device_EAC8.FanControl.Fan2.Configure_Temp_5;
                Fan_SetTemp[1][6] = device_EAC8.FanControl.Fan2.Configure_Temp_6;

                Fan_SetDuty[2][0] = device_EAC8.FanControl.Fan3.Configure_Duty_0;
                Fan_SetDuty[2][1] = device_EAC8.FanControl.Fan3.Configure_Duty_1;
                Fan_SetDuty[2][2] = device_EAC8.FanControl.Fan3.Configure_Duty_2;
                Fan_SetDuty[2][3] = device_EAC8.FanControl.Fan3.Configure_Duty_3;
                Fan_SetDuty[2][4] = device_EAC8.FanControl.Fan3.Configure_Duty_4;
                Fan_SetDuty[2][5] = device_EAC8.FanControl.Fan3.Configure_Duty_5;
                Fan_SetDuty[2][6] = device_EAC8.FanControl.Fan3.Configure_Duty_6;
                Fan_SetTemp[2][0] = device_EAC8.FanControl.Fan3.Configure_Temp_0;
                Fan_SetTemp[2][1] = device_EAC8.FanControl.Fan3.Configure_Temp_1;
                Fan_SetTemp[2][2] = device_EAC8.FanControl.Fan3.Configure_Temp_2;
                Fan_SetTemp[2][3] = device_EAC8.FanControl.Fan3.Configure_Temp_3;
                Fan_SetTemp[2][4] = device_EAC8.FanControl.Fan3.Configure_Temp_4;
                Fan_SetTemp[2][5] = device_EAC8.FanControl.Fan3.Configure_Temp_5;
                Fan_SetTemp[2][6] = device_EAC8.FanControl.Fan3.Configure_Temp_6;

                Fan_SetDuty[3][0] = device_EAC8.FanControl.Fan4.Configure_Duty_0;
                Fan_SetDuty[3][1] = device_EAC8.FanControl.Fan4.Configure_Duty_1;
                Fan_SetDuty[3][2] = device_EAC8.FanControl.Fan4.Configure_Duty_2;
                Fan_SetDuty[3][3] = device_EAC8.FanControl.Fan4.Configure_Duty_3;
                Fan_SetDuty[3][4] = device_EAC8.FanControl.Fan4.Configure_Duty_4;
                Fan_SetDuty[3][5] = device_EAC8.FanControl.Fan4.Configure_Duty_5;
                Fan_SetDuty[3][6] = device_EAC8.FanControl.Fan4.Configure_Duty_6;
                Fan_SetTemp[3][0] = device_EAC8.FanControl.Fan4.Configure_Temp_0;
                Fan_SetTemp[3][1] = device_EAC8.FanControl.Fan4.Configure_Temp_1;
                Fan_SetTemp[3][2] = device_EAC8.FanControl.Fan4.Configure_Temp_2;
                Fan_SetTemp[3][3] = device_EAC8.FanControl.Fan4.Configure_Temp_3;
                Fan_SetTemp[3][4] = device_EAC8.FanControl.Fan4.Configure_Temp_4;
                Fan_SetTemp[3][5] = device_EAC8.FanControl.Fan4.Configure_Temp_5;
                Fan_SetTemp[3][6] = device_EAC8.FanControl.Fan4.Configure_Temp_6;
            }
            return result;
        }

        /// <summary>
        /// Sends 13 on/off display flags to the 7G15 hardware-monitor screen. If the firmware
        /// version is below 22112300 it does nothing and returns true. Otherwise it pauses the
        /// monitor, takes the mutex, sends SetDisplaySetting_HWMonitor then SwitchMode_HWMonitor
        /// with the same buffer, and resumes the monitor. bSwitch is not read.
        /// </summary>
        internal bool ShowSHWMonitor(bool[] isShow, bool bSwitch = true)
        {
            bool bResult = true;
            if (DataCenter.FwVersion_Current >= 22112300)
            {
                // From here the result defaults to false, so a mutex that is never acquired
                // returns false.
                bResult = false;
                DataCenter.bIsMonitorRun = false;
                System.Threading.Thread.CurrentThread.Join(300);
                try
                {
                    int i = 0;
                    while (i < 3)
                    {
                        if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                        {
                            DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5 /*0x05*/);
                            if (DataCenter.MutexStatus == DataCenter.WAIT_ABANDONED)
                            {
                                Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                            }
                            else if (DataCenter.MutexStatus == DataCenter.WAIT_TIMEOUT)
                            {
                                DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);
                            }
                            if (DataCenter.MutexStatus == DataCenter.WAIT_OBJECT_0 || DataCenter.MutexStatus == DataCenter.WAIT_ABANDONED)
                            {
                                // isShow must hold at least 13 entries. A shorter array throws
                                // inside the try, the catch releases the mutex, and the method
                                // returns false.
                                byte[] buffer_setting = new byte[13];
                                for (int j = 0; j < 13; j++)
                                {
                                    // Each flag becomes one byte, 1 for true and 0 for false. For
                                    // example, {true, false, true, ...} becomes 1, 0, 1, ...
                                    buffer_setting[j] = (byte)(isShow[j] ? 1 : 0);
                                }
                                // Both calls receive the same buffer. bResult is reassigned by the
                                // second call, so the return value reflects only
                                // SwitchMode_HWMonitor, while both outcomes are logged.
                                bResult = DataCenter.device_7G15.SetDisplaySetting_HWMonitor(buffer_setting);
                                Log.LibLogWriter("SetDisplaySetting_HWMonitor : " + (bResult ? "true" : "false"));

                                bResult = DataCenter.device_7G15.SwitchMode_HWMonitor(buffer_setting);
                                Log.LibLogWriter("SwitchMode_HWMonitor : " + (bResult ? "true" : "false"));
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
                    {
                        Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                    }
                }
                // The monitor flag is set back to true only inside the version branch. Below the
                // threshold it is never touched.
                DataCenter.bIsMonitorRun = true;
            }
            return bResult;
        }

        /// <summary>
        /// Formats the EAC8 inlet, outlet and two sensor temperatures, then speed and duty for
        /// Fan1..Fan4, as twelve ';'-terminated values. It places them after the first 8 bytes of
        /// DataCenter.CMD_Service_Monitor and sends that buffer to 820000 + CaseID with CaseID as
        /// the second argument. Nothing is sent while the case ID reads as 0 or less.
        /// </summary>
        public void SendMonitorData()
        {
            byte[] revbuffer = null;
            string Temperature = "";
            // Each value is followed by ';', including the last. For example, inlet 30 and outlet
            // 32 start the text "30;32;".
            Temperature += string.Format("{0};", device_EAC8.FanControl.Temperature_Inlet);
            Temperature += string.Format("{0};", device_EAC8.FanControl.Temperature_Outlet);
            Temperature += string.Format("{0};", device_EAC8.FanControl.Temperature_Sensor_1);
            Temperature += string.Format("{0};", device_EAC8.FanControl.Temperature_Sensor_2);
            Temperature += string.Format("{0};", device_EAC8.FanControl.Fan1.Speed);
            Temperature += string.Format("{0};", device_EAC8.FanControl.Fan1.Duty);
            Temperature += string.Format("{0};", device_EAC8.FanControl.Fan2.Speed);
            Temperature += string.Format("{0};", device_EAC8.FanControl.Fan2.Duty);
            Temperature += string.Format("{0};", device_EAC8.FanControl.Fan3.Speed);
            Temperature += string.Format("{0};", device_EAC8.FanControl.Fan3.Duty);
            Temperature += string.Format("{0};", device_EAC8.FanControl.Fan4.Speed);
            Temperature += string.Format("{0};", device_EAC8.FanControl.Fan4.Duty);
            revbuffer = Encoding.UTF8.GetBytes(Temperature);
            // Array.Resize keeps the existing leading bytes, so the 8-byte header survives while
            // the payload area shrinks or grows to fit each call. A 40-byte payload makes the
            // buffer 48 bytes.
            Array.Resize<byte>(ref DataCenter.CMD_Service_Monitor, 8 + revbuffer.Length);
            // The payload is copied from offset 8, after the header bytes, which are never
            // touched.
            Array.Copy(revbuffer, 0, DataCenter.CMD_Service_Monitor, 8, revbuffer.Length);

            if (CaseID == 0)
            {
                CaseID = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Case", "ID");
            }

            if (CaseID > 0)
            {
                // Unlike the PSU and Coreliquid calls, the case ID is passed as both the address
                // offset and the target. The reply is ignored.
                CS_CommonAPI.C_Client.SendData(820000 + CaseID, CaseID, DataCenter.CMD_Service_Monitor);
            }
        }

        /// <summary>
        /// Clearing init makes the monitor loop skip device work from its next pass. The thread
        /// itself keeps waking every 300 ms until bIsMonitorBreak is set or it is interrupted.
        /// </summary>
        public void CloseDevice()
        {
            init = false;
            Faninit = false;
            // The EAC8 is closed after the flags are cleared, so a loop pass that starts
            // afterwards does not reach the device.
            device_EAC8.CloseDevice();
        }

    }
}
