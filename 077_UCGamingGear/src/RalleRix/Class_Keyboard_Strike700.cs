/*
 * Drives a keyboard through HID feature reports. Each command method fills the shared 65-byte
 * SetFeatureData buffer: report ID at byte 0, opcode at byte 1, arguments in bytes 2–7, the
 * CheckSum result at byte 8 and payload from byte 9. Most methods then send it through
 * SetFeature_, or through SetAndGetFeature or SetFeature_ plus GetFeature_ when a reply is needed,
 * and copy bytes of the shared GetFeatureData reply into public state fields. The transfer methods
 * branch on _is_dongle: the wired path does a plain set or get, while the dongle path first polls
 * 0xF7 status packets until a ready byte appears and fetches replies with an 0xFC request.
 * _usbLock keeps these multi-step exchanges from interleaving with the background task started by
 * Start24GBackgroundMonitor, which polls link state every two seconds and raises
 * OnConnectionStateChanged when it changes. Both buffers are shared fields, so any later command
 * may clear or overwrite data that an earlier call returned.
 */
using HidSharp;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Threading;
using RalleRix;
using System.Management;
using System.ComponentModel.Design;

namespace RalleRix
{
    /// <summary>
    /// One instance per keyboard. Its public byte fields cache the results of the last Get* calls
    /// and change only when a reply is parsed, so a failed dongle read can leave some fields
    /// untouched and set others from a zeroed buffer.
    /// </summary>
    public class Class_Keyboard_Strike700
    {
        /// <summary>
        /// These two identifiers are passed to HID_Basic.openMyDevice in OpenDevice and to
        /// openMyDevice_Read in GetTestInfo, so they must be assigned before either call.
        /// </summary>
        public ushort VID_STRIKE700_1;
        public ushort PID_STRIKE700_1;
        /// <summary>
        /// Handle used for every feature transfer; IntPtr.Zero means no device is open. OpenDevice
        /// replaces it, while CloseDevice and ResetDeviceHandle set it back to zero.
        /// </summary>
        private nint device = IntPtr.Zero;
        /// <summary>
        /// Separate handle for input reports, opened lazily by GetTestInfo and released by
        /// CloseTestInfo; opening or closing it never touches device.
        /// </summary>
        private nint readDeviceHandle = IntPtr.Zero;
        
        /// <summary>
        /// Outgoing packet shared by every command builder. Each builder clears it first, so
        /// payload bytes from a previous command are never resent by accident. SetFeature_ and
        /// SetAndGetFeature have a parameter with this same name that hides the field inside those
        /// methods.
        /// </summary>
        private byte[] SetFeatureData = new byte[65];
        /// <summary>
        /// Reply buffer filled in place by GetFeature_, SetAndGetFeature, GetPollingCalibration and
        /// GetTestInfo. Those methods return this same array, and the out parameters of the GetAll*
        /// methods point to it, so callers see it change on the next command.
        /// </summary>
        public byte[] GetFeatureData = new byte[65];
        /// <summary>
        /// 讀取指令手動清空的Buffer
        /// </summary>
        private byte[] GetFeedbackData = new byte[65];
        private byte[] GroupData = new byte[65];
        /// <summary>
        /// Held for the whole handshake in SetFeature_, GetFeature_ and SetAndGetFeature and around
        /// each status poll of the monitor task. Without it, a 0xF7 poll from the task could land
        /// between a command and its readiness checks.
        /// </summary>
        private readonly object _usbLock = new object();
        /// <summary>
        /// 掉電模式的按鍵掃描時間(L)
        /// </summary>
        public byte looptime_L = 1;
        public string GM31MacroKey = "";
        public string GM31MacroData = "";
        /// <summary>
        /// 可用的巨集數量最大值
        /// </summary>
        public byte MaxMacroNumber = 32;
        public string MacroName = "";
        /// <summary>
        /// 光耦跕感測器里数
        /// </summary>
        public byte Lift = 2;
        public byte Lift_temp = 2;
        /// <summary>
        /// 動態回報率
        /// </summary>
        public byte MotionSync = 1;
        public byte MotionSync_temp = 1;
        public int[] DPIData = new int[5];
        public int[] DPIData_temp = new int[5];
        public byte[] ComboKey_Func = new byte[4];
        public byte[] ComboKey = new byte[4];
        public byte[] ComboKey_DKS1 = new byte[4];
        public byte[] ComboKey_DKS2 = new byte[4];
        public byte[] ComboKey_DKS3 = new byte[4];
        public byte[] ComboKey_DKS4 = new byte[4];
        public byte[] ComboKey_MT1 = new byte[4];
        public byte[] ComboKey_MT2 = new byte[4];
        public byte[] ComboKey_TGL = new byte[4];
        public byte[] Func = new byte[4];
        public byte[] bar = new byte[4];
        public byte[] MacroData = new byte[64];
        /// <summary>
        /// 按鍵對應的真實鍵碼陣列 [USB0-4, 無線5-7]
        /// </summary>
        public byte[] ButtonRealCode = new byte[] { 0xD0, 0xD1, 0xD2, 0xD3, 0xD4, 0x00, 0x00, 0x00 };
        /// <summary>
        /// 無線按鍵對應的真實鍵碼陣列 [USB0-4 , 無線5-7]
        /// </summary>
        public byte[] ButtonRealCode_2 = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0xE7, 0xE8, 0xE9 };
        public byte[] ButtonData = new byte[] { 0xB0, 0xB1, 0xB2, 0xB3, 0xB4, 0xE7, 0xE8, 0xE9 };
        public byte[] ButtonData_Temp = new byte[] { 0xB0, 0xB1, 0xB2, 0xB3, 0xB4, 0xE7, 0xE8, 0xE9 };

        // ---- 記錄按鍵 當前宏
        public byte[] ButtonData_CurrentMacro = new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };

        #region 換動有線黨 讀單最大間隔時間改善
        // ---- 背景執行緒旗標
        private bool _isMonitoring24G = false;
        #endregion

        #region 狀態變數

        /// <summary>
        /// 當前電量
        /// </summary>
        public byte CurrentBattery;
        /// <summary>
        /// 是否充電
        /// </summary>
        public bool _is_Charge;
        /// <summary>
        /// 當前連結模式  0有線,1 無線,2夜狼2
        /// </summary>
        public Byte CurrentConnectMode;
        /// <summary>
        /// 當前休眠狀態
        /// </summary>
        public byte CurrentSleepMode;
        public int CurrentLEDOffTime;
        /// <summary>
        /// GetLEDSleepMode fills these two from reply bytes 11 and 12, the same packet positions
        /// where SetLEDSleepMode writes LEDOffTime_L and LEDOffTime_H.
        /// </summary>
        public byte CurrentLEDOffTime_1;
        public byte CurrentLEDOffTime_2;
        public int CurrentDeepSleepTime;
        public byte CurrentDeepSleepTime_1;
        public byte CurrentDeepSleepTime_2;
        public byte CurrentDelayTime;
        public int CurrentLoopTime;
        public byte MacroMode;
        public byte looptime_H;
        public byte PressDeep_L;
        public byte PressDeep_H;
        public byte PressTime;
        public byte macrodataindex;
        public byte TGL_Mode;
        public Thread Thread_ReadInput;
        /// <summary>
        /// 當前配置
        /// </summary>
        public byte Profile;
        public byte ButtonNumber;
        public byte Temp_ButtonNumber;
        public byte CurrentButtonData;
        public byte GM31MacroLength;
        /// <summary>
        /// GetPollingRate sets this from reply byte 3; SetPollingRate writes its argument to byte 3
        /// of the outgoing packet.
        /// </summary>
        public byte PollingRate;
        /// <summary>
        /// GetAATriggerMode fills this and RTStab from reply bytes 4 and 5, the positions
        /// SetAATriggerMode writes.
        /// </summary>
        public byte AATriggerMode;
        public byte RTStab;
        public byte AngleSnap;
        public byte AngleSnap_temp;
        public byte MacroNumber;
        public byte DPILevel;
        public byte DPILevel_temp;
        public byte DPILevel_cur;
        public byte bLEDSleepMode;
        public byte Battery_cur;
        public byte Gearmode;
        /// <summary>
        /// 防抖模式
        /// </summary>
        public byte DebouncingTime;
        public byte MappingLocation;
        public byte SnapKeyLocation;
        public byte ComboKey_Index;
        /// <summary>
        /// GetTestInfo sets CurrentTestKey and the two depth bytes from input-report bytes 4, 2 and
        /// 3. They keep their old values whenever a read returns no data.
        /// </summary>
        public byte CurrentTestKey;
        public byte CurrentTestDepth_1;
        public byte CurrentTestDepth_2;

        /// <summary>
        /// 無線
        /// </summary>
        public bool _is_dongle;
        /// <summary>
        /// 是否連接成功
        /// </summary>
        public bool _is_connected = true;
        /// <summary>
        /// 是否為UK
        /// </summary>
        public bool _is_UK;
        /// <summary>
        /// 韌體版本
        /// </summary>
        public string Version = "";
        /// <summary>
        /// SetProfile sets this without reading anything back; GetProfile sets it from reply byte
        /// 2.
        /// </summary>
        public byte CurrentProfile;
        /// <summary>
        /// GetFWVersion rebuilds this string from the two raw version bytes stored in Cur_Version_L
        /// and Cur_Version_H.
        /// </summary>
        public string CurrentVersion = "0";
        public byte Cur_Version_L;
        public byte Cur_Version_H;
        #endregion
        #region 訂閱事件
        public event EventHandler Handler_Battery;
        public event EventHandler Handler_FwVer;
        public event EventHandler Handler_Profile;
        public event EventHandler Handler_Sensor_PollingRate;
        public event EventHandler Handler_Sensor_AngleSnap;
        public event EventHandler Handler_Sensor_Mode;
        public event EventHandler Handler_Sensor_LOD;
        public event EventHandler Handler_Sensor_DpiIndex;
        public event EventHandler Handler_Sensor_DpiLevel;
        public event EventHandler Handler_Button_Macro;
        public event EventHandler Handler_Motion_Sync;
        public event EventHandler Handler_LED_Sleep_Mode;

        #endregion
        #region 常用指令
        /// <summary>
        /// Forgets the handle without closing it. A later OpenDevice then sees zero and does not
        /// close the old handle before opening a new one.
        /// </summary>
        public void ResetDeviceHandle()
        {
            device = IntPtr.Zero;
        }
        /// <summary>
        /// Sends opcode 0x01, waits two seconds and then reads one reply. The reply is not
        /// returned, but it stays in GetFeatureData. The checksum is 0xFF − 0x01 = 0xFE. The
        /// caller's thread blocks for at least the two-second sleep, and longer on the dongle path
        /// where both transfers first poll for readiness.
        /// </summary>
        public void Reset(bool IsDongle = false)
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00;
            SetFeatureData[1] = 0x01;
            SetFeatureData[2] = 0x00;
            SetFeatureData[3] = 0x00;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetFeature_(SetFeatureData);
            Thread.Sleep(2000);
            GetFeature_();
        }
        public bool CloseDevice()
        {
            // The handle is zeroed and true returned only when HID_Basic.CloseDevice reports 1.
            // Any other result leaves device unchanged, so a later OpenDevice will try to close it
            // again.
            if (HID_Basic.CloseDevice(device) == 1)
            {
                device = IntPtr.Zero;
                return true;
            }
            return false;
        }
        /// <summary>
        /// 設定配置
        /// </summary>
        public void SetProfile(byte profile)
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00; //HID規定第0Byte是報告ID
            SetFeatureData[1] = 0x04;
            SetFeatureData[2] = profile;
            SetFeatureData[3] = 0x00;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            // SetFeature_ reports nothing back, so the 200 ms pause and the CurrentProfile update
            // happen whether or not the dongle path actually sent the packet.
            SetFeature_(SetFeatureData);
            Thread.Sleep(200);
            CurrentProfile = profile;
        }
        public void OpenDevice()
        {
            // Closes any open handle first so that reopening does not leak the previous one. The
            // return value of this close is ignored.
            if (device != IntPtr.Zero)
            {
                HID_Basic.CloseDevice(device);
            }
            // The device is opened from the two ID fields plus fixed arguments to HID_Basic. A
            // zero result leaves device at IntPtr.Zero, and the transfer methods then pass that
            // zero handle on.
            device = HID_Basic.openMyDevice(VID_STRIKE700_1, PID_STRIKE700_1, 0x02, 0, 0x00000001);
        }
        /// <summary>
        /// Read counterpart of SetProfile: opcode 0x84 is 0x04 with bit 0x80 set, the same pairing
        /// seen in 0x83/0x03, 0x89/0x09, 0x91/0x11, 0x8A/0x0A and 0xE5/0x65. The checksum is 0xFF −
        /// 0x84 = 0x7B.
        /// </summary>
        public void GetProfile()
        {
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00; //HID規定第0Byte是報告ID
            SetFeatureData[1] = 0x84;
            SetFeatureData[2] = 0x00;
            SetFeatureData[3] = 0x00;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetAndGetFeature(SetFeatureData, 3);
            Thread.Sleep(10);
            // Reply byte 2 is the profile. When the dongle path gives up, GetFeatureData is left
            // cleared, so CurrentProfile becomes 0.
            CurrentProfile = GetFeatureData[2];
            Thread.Sleep(10);
        }
        /// <summary>
        /// 夜狼2有2條線 一條資料 一條偵測無線模組用
        /// </summary>
        public void OpenDongle_Keyboard()
        {
            // Raw two-byte packet with no checksum. It goes straight to HID_Basic without taking
            // _usbLock and without the dongle readiness poll. Start24GBackgroundMonitor sends the
            // same bytes under the lock.
            byte[] buf = new byte[65];
            buf[1] = 0xF6;
            buf[2] = 0x0A;
            HID_Basic.SetFeature(device, buf, 65);
        }

        // ---- 換動連線事件 增加快速換讀單間隔
        public event Action<bool> OnConnectionStateChanged;

        /// <summary>
        /// 啟動無線 2.4G 連線狀態背景自動輪詢 (平常用 2 秒一次)
        /// </summary>
        public void Start24GBackgroundMonitor()
        {
            // Starts only on the dongle path. Once _isMonitoring24G is true, later calls return
            // without starting a second loop; the flag is set only after the 100 ms pause.
            if (!_is_dongle || _isMonitoring24G) return;
            Thread.Sleep(100);
            _isMonitoring24G = true;

            // ---- 與滑鼠類別同步 強制關閉模組無限廣播配對 確保狀態正確偵測
            lock (_usbLock)
            {
                // Same F6/0A packet as OpenDongle_Keyboard, sent under _usbLock so it cannot
                // interleave with a command handshake already in progress.
                byte[] buf = new byte[65];
                buf[1] = 0xF6; // 無線指令
                buf[2] = 0x0A; // 掃描指令
                HID_Basic.SetFeature(device, buf, 65);
            }

            // The loop runs on a thread-pool thread. It holds _usbLock only for one status
            // exchange per pass and waits two seconds outside the lock, so commands get the lock
            // between polls.
            Task.Run(async () =>
            {
                // Starts as connected, so a link that is up at startup raises no event. The first
                // event fires only when a poll reports byte 4 as 1.
                bool last_state = true; // true: 已連線, false: 已斷線
                while (_isMonitoring24G)
                {
                    try
                    {
                        lock (_usbLock)
                        {
                            byte[] buf = new byte[65];
                            buf[1] = 0xF7; // 無線連線狀態指令
                            HID_Basic.SetFeature(device, buf, 65);
                            byte[] inBuf = new byte[65];
                            HID_Basic.GetFeature(device, inBuf, 65);
                            // Reply byte 4 equal to 1 means disconnected; any other value,
                            // including zero, counts as connected. SetAndGetFeature writes the
                            // same shared flag from the same byte.
                            _is_connected = (inBuf[4] == 1) ? false : true;
                        }
                        // The event is raised outside the lock and on the pool thread, so handlers
                        // that touch WPF controls must marshal to the UI dispatcher.
                        if (_is_connected != last_state)
                        {
                            last_state = _is_connected;
                            OnConnectionStateChanged?.Invoke(_is_connected);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed transfer is logged and the loop keeps running. The next poll
                        // still happens two seconds later.
                        DataCenter._MainWindow.ProgramLogMessagePrint("2.4G 輪詢發生錯誤: " + ex.Message);
                    }
                    await Task.Delay(2000);
                }
            });
        }

        /// <summary>
        /// 停止無線 2.4G 連線狀態背景輪詢
        /// </summary>
        public void Stop24GBackgroundMonitor()
        {
            // Only clears the flag without waiting. The loop notices after its current two-second
            // delay, so one more poll and even one more event can follow this call.
            _isMonitoring24G = false;
        }
        /// <summary>
        /// 鍵盤的設置函數
        /// </summary>
        public void SetFeature_(byte[] SetFeatureData)
        {
            // The lock is held through the whole readiness wait, which on the dongle path can last
            // several seconds and blocks both the monitor task and other commands.
            lock (_usbLock)
            {
                if (!_is_dongle)
                {
                    // Wired path: a single transfer with no readiness check and no result.
                    HID_Basic.SetFeature(device, SetFeatureData, 65);
                }
                else
                {
                    // The dongle path polls status up to 50 times. Each miss costs about 10 ms
                    // between set and get plus 100 ms of sleep, so the worst case is roughly 50 ×
                    // 110 ms ≈ 5.5 s before giving up.
                    bool setFeatureSuccess = false;

                    // 1. [前置作業] 先確認下方模組目前是否有空 (避免硬塞指令)
                    byte[] statusBuf = new byte[65];
                    // Status packets carry only opcode 0xF7 in byte 1, with no checksum.
                    statusBuf[1] = 0xF7; // 檢查狀態指令
                    byte[] inBuffer = new byte[65];

                    //最多等 5 秒 (因為鍵盤配置很大，傳輸久一點)
                    for (int i = 0; i < 50; i++)
                    {
                        HID_Basic.SetFeature(device, statusBuf, 65); //  問模組：現在可以接收「真正的指令」嗎？
                        Thread.Sleep(10);                              //微小喘息
                        // Reply byte 6 is the ready flag here. GetFeature_ and the second phase of
                        // SetAndGetFeature wait on byte 1 instead.
                        HID_Basic.GetFeature(device, inBuffer, 65);  // 順便把回報滑走讀出來清空

                        // 依照手冊：Byte[6]為 1 表示模組已完成資料接收 (Ready)
                        if (inBuffer[6] == 1)
                        {
                            setFeatureSuccess = true;
                            break; // 回覆 1，說明模組空了，跳出迴圈！
                        }

                        Thread.Sleep(100); // 還很忙，稍微讓出 CPU 再問
                    }
                    // On success the real packet is sent exactly once after a 10 ms pause.
                    if (setFeatureSuccess)
                    {
                        Thread.Sleep(10); //「真正的指令」
                        HID_Basic.SetFeature(device, SetFeatureData, 65);// 執行： 下方模組已空閒，這時候傳送「真正的指令」
                    }
                    else
                    {
                        // On timeout the command is only logged. The method returns normally, so
                        // the caller cannot tell that the packet was never sent.
                        DataCenter._MainWindow.ErrorLogMessagePrint("[SetFeature 發送失敗] Dongle 通道忙碌中");
                    }
                }
            }
        }
        /// <summary>
        /// 鍵盤的讀取函數
        /// </summary>
        public byte[] GetFeature_()
        {
            lock (_usbLock)
            {
                // Cleared before reading, so a dongle timeout returns an all-zero buffer rather
                // than the previous reply.
                Array.Clear(GetFeatureData, 0, 65);
                if (!_is_dongle)
                {
                    // 有線讀取 (此時 GetFeature 會真的廣播到 USB 線上，鍵盤就會醒來)
                    HID_Basic.GetFeature(device, GetFeatureData, 65);
                }
                else
                {
                    // The dongle path makes up to 10 status polls with no pause between set and
                    // get and 100 ms after each miss, so it gives up after about one second.
                    bool Feature = false;

                    // STEP 1: 先問下方模組是否接收完畢
                    byte[] StatusBuffer = new byte[65];
                    StatusBuffer[1] = 0xF7; // 依照規範 (第十九頁) 詢問 2、4 傳送完畢

                    byte[] FeedbackBuffer = new byte[65];

                    // 🌟 迴圈輪詢：最多等它約 1 秒
                    for (int i = 0; i < 10; i++)
                    {
                        HID_Basic.SetFeature(device, StatusBuffer, 65);
                        HID_Basic.GetFeature(device, FeedbackBuffer, 65);

                        // Byte 1 of the status reply, not byte 6 as in SetFeature_, signals that a
                        // reply is waiting.
                        if (FeedbackBuffer[1] == 1) // 1:資料傳輸完畢 (依照規範 參考5 第十九頁)
                        {
                            Feature = true;
                            break;
                        }
                        Thread.Sleep(100);
                    }

                    // 如果成功等到了 1 (代表下面資料端已經空出來了)
                    if (Feature)
                    {
                        Thread.Sleep(10);

                        byte[] GetBuffer = new byte[65];
                        // 0xFC asks the dongle to hand over the reply to the last command.
                        // GetFeatureData is read 50 ms later, so the shared field holds the
                        // answer.
                        GetBuffer[1] = 0xFC; // 依照規範 (第十九頁) 3.請求SET 指令讀取資訊
                        // ---- 再發送 SET 請求指令 (此時因為下方已醒，這行能真正把鍵盤弄醒)
                        HID_Basic.SetFeature(device, GetBuffer, 65);

                        Thread.Sleep(50); // 微小延遲讓鍵盤來得及準備好回報

                        // ---- 把資料真正抓上來
                        HID_Basic.GetFeature(device, GetFeatureData, 65);
                    }
                    else
                    {
                        // 如果輪詢結束還是 0，那才真正印出錯誤
                        DataCenter._MainWindow.ErrorLogMessagePrint("[GetFeature 讀取失敗] 鍵盤未回傳資料");
                    }
                }
                // Returns the field itself, not a copy.
                return GetFeatureData;
            }
        }
        /// <summary>
        /// 鍵盤的讀取函數2
        /// </summary>
        public byte[] SetAndGetFeature(byte[] SetFeatureData, int maxRetries = 3)
        {
            // The whole exchange, including every retry, stays inside one lock, so the monitor
            // task cannot slip a status poll between the command and its reply.
            lock (_usbLock)
            {
                // With maxRetries 0 or less the body never runs. GetFeatureData is then not
                // cleared, and the previous reply comes back after the failure log.
                for (int attempt = 0; attempt < maxRetries; attempt++)
                {
                    Array.Clear(GetFeatureData, 0, 65);

                    // Wired path: a single set, 10 ms pause, then get, returning on the first pass
                    // whatever maxRetries is.
                    if (!_is_dongle)
                    {
                        // 有線模式：沿用原本最佳化的 Get 邏輯
                        HID_Basic.SetFeature(device, SetFeatureData, 65);
                        Thread.Sleep(10);
                        HID_Basic.GetFeature(device, GetFeatureData, 65);
                        return GetFeatureData;
                    }
                    else
                    {
                        // =======================================================
                        // 🔥 無線模式：Set 階段精準化 (防呆 + 輪詢 + 心跳檢測)
                        // =======================================================
                        bool setFeatureSuccess = false;

                        // 1. [前置作業] 先確認下方模組目前是否有空 (避免硬塞指令)
                        byte[] ReadyStatusBuffer = new byte[65];
                        ReadyStatusBuffer[1] = 0xF7; // 依照規範 (第十九頁) 詢問 2、4 傳送完畢

                        // One buffer serves both the pre-send and the post-send status polls, and
                        // each GetFeature refills it.
                        byte[] HeartCheckBuffer = new byte[65];

                        // 🌟 前置輪詢：最多試 5 次 (確保下方排程有空檔)
                        for (int i = 0; i < 5; i++)
                        {
                            // Each pre-send poll checks byte 4 (link state) before byte 6 (ready).
                            // A disconnect therefore ends the wait even if the ready byte is also
                            // set.
                            HID_Basic.SetFeature(device, ReadyStatusBuffer, 65); //  問模組：現在可以接收「真正的指令」嗎？
                            Thread.Sleep(10);
                            HID_Basic.GetFeature(device, HeartCheckBuffer, 65);  // 順便把回報滑走讀出來清空
                            //=================================================================================
                            if (HeartCheckBuffer[4] == 1)//有線偵測指令 (依照手冊TxIC和RxIC連線狀態)
                            {
                                // A disconnect is recorded in the same shared flag the monitor
                                // task uses. The next pass of that task sees the change and raises
                                // OnConnectionStateChanged.
                                _is_connected = false;
                                break; // 🔥 檢查滑鼠功能是否插入, 馬上中斷迴圈讓外部直接使用「1000Hz」  肯定是無線傳輸耗時傳不到最大傳輸速度的資料
                            }
                            else
                                _is_connected = true;//有線偵測指令 (依照手冊TxIC和RxIC連線狀態)
                            //=================================================================================
                            // 依照手冊：Byte[6]為 1 表示模組已完成資料接收 (Ready)
                            if (HeartCheckBuffer[6] == 1)
                            {
                                setFeatureSuccess = true;
                                break; // 回覆 1，說明模組空了，跳出迴圈！
                            }

                            Thread.Sleep(100); // 還很忙，稍微讓出 CPU 再問
                        }

                        // A disconnect abandons every remaining attempt and drops to the final
                        // log. Callers then read the cleared buffer: GetBattery, for example, sees
                        // L = 0, keeps CurrentBattery and sets _is_Charge to false.
                        if (!_is_connected)
                        {
                            break; // 🔥 直接退出 for 迴圈，不再重試，讓外部直接使用「1000Hz」
                        }

                        // 2. [防呆檢查] 如果前置等待超時 (例如背景輪詢一直在狂打 0xF7)
                        if (!setFeatureSuccess)
                        {
                            // A ready wait that times out only logs this message, and the for loop
                            // moves on to the next attempt.
                            DataCenter._MainWindow.ErrorLogMessagePrint($"SetAndGetFeature 發送失敗，進入第 {attempt + 1} 次SET重試");
                        }
                        // 3. [執行操作] 下方模組已空閒，這時候傳送「真正的指令」
                        else
                        {
                            Thread.Sleep(10);
                            // The real command goes out only after the ready byte was seen.
                            // Because each failed attempt reaches this step again, a command whose
                            // reply is slow can be sent more than once.
                            HID_Basic.SetFeature(device, SetFeatureData, 65);

                            // ====================================================
                            // 🌟 進入 Get 階段：採用更寬容的「自動輪詢享用」法
                            // ====================================================
                            // 很多指令（如關機/查詢電量）回傳極慢，第一次詢問可能還在 Non-BUSY 狀態
                            bool isReady = false;

                            // The reply wait makes up to five polls on byte 1, about 110 ms each,
                            // so one full attempt can take around 1.1 s including the pre-send
                            // wait.
                            for (int i = 0; i < 5; i++)//合理數字
                            {
                                HID_Basic.SetFeature(device, ReadyStatusBuffer, 65);   // 先回問其狀態
                                Thread.Sleep(10);
                                HID_Basic.GetFeature(device, HeartCheckBuffer, 65);   // 徹底滑走訊息殘留

                                if (HeartCheckBuffer[1] == 1) // Byte[1] == 1 代表資料傳輸完畢
                                {
                                    isReady = true;
                                    break;
                                }
                                //  🌟 等待 100ms 讓 CPU 執行其他任務
                                Thread.Sleep(100);
                            }

                            // 4. [享用資料] 如果等到了進入 Non-BUSY，發出讀取指令
                            if (isReady)
                            {
                                Thread.Sleep(10); //  給 Dongle 一火一焦 (Tms) 緩慢擦去訊息   

                                byte[] GetBuffer = new byte[65];
                                // Same 0xFC fetch as GetFeature_, but followed by only 10 ms
                                // before the read instead of 50 ms.
                                GetBuffer[1] = 0xFC; // 依照規範 (第十九頁) 3.請求SET 指令讀取資訊
                                HID_Basic.SetFeature(device, GetBuffer, 65);
                                Thread.Sleep(10); //  給 Dongle 一火一焦 (Tms) 處理黑曜鍵盤 (這遊戲反應特別久)      
                                HID_Basic.GetFeature(device, GetFeatureData, 65);
                                return GetFeatureData; // 成功讀取，膛出回傳訊息
                            }
                            else
                            {
                                // A reply that never shows up costs the whole attempt: the next
                                // pass repeats both the ready wait and the command.
                                DataCenter._MainWindow.ErrorLogMessagePrint($"[SetAndGetFeature 讀取失敗 (第 {attempt + 1} 次重試)");
                            }

                        }
                    }
                }
                //連續失敗 到maxRetries次數後跳出
                DataCenter._MainWindow.ErrorLogMessagePrint($"[SetAndGetFeature 重試{maxRetries}次");
                // Reached after every attempt fails or after a disconnect. It returns the buffer
                // as last cleared at the start of an attempt.
                return GetFeatureData;
            }
        }
        #endregion
        #region 鍵盤 按鍵設置
        #region 單鍵綁定函數
        /// <summary>
        /// 設置預設(磁力)
        /// </summary>
        public void SetDefaultMagnetic(byte MappingLocation, bool RTToggle)
        {
            Array.Clear(SetFeatureData, 0, 65);
            // The mode byte carries the RT switch in bit 0x80. The other single-key mode setters
            // follow the same rule: 0x02/0x82, 0x03/0x83, 0x04/0x84, 0x05/0x85 and 0x07/0x87.
            byte RT_State = RTToggle ? (byte)0x80 : (byte)0x00;
            SetFeatureData[0] = 0x00;
            // Opcode 0x65 writes a per-key setting. Byte 2 picks which setting (0x07 here), byte 3
            // = 0x00 addresses one key by byte 4, and the GetAll/SetAll variants put 0x01 in byte
            // 3 and a page in byte 4.
            SetFeatureData[1] = 0x65;
            SetFeatureData[2] = 0x07;
            SetFeatureData[3] = 0x00;
            SetFeatureData[4] = MappingLocation;
            SetFeatureData[5] = 0x01;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            // The checksum covers only bytes 0–7, so filling payload byte 9 afterwards does not
            // change it.
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetFeatureData[9] = RT_State;
            SetFeature_(SetFeatureData);
            Thread.Sleep(10);
        }
        /// <summary>
        /// 設置DKS1
        /// </summary>
        public void SetDKS1(byte MappingLocation, bool RTToggle)
        {
            Array.Clear(SetFeatureData, 0, 65);
            // Same packet layout as SetDefaultMagnetic with mode 0x02/0x82, but byte 5 is 0x00
            // instead of 0x01.
            byte RT_State = RTToggle ? (byte)0x82 : (byte)0x02;
            SetFeatureData[0] = 0x00;
            SetFeatureData[1] = 0x65;
            SetFeatureData[2] = 0x07;
            SetFeatureData[3] = 0x00;
            SetFeatureData[4] = MappingLocation;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetFeatureData[9] = RT_State;
            SetFeature_(SetFeatureData);
            Thread.Sleep(10);
        }
        /// <summary>
        /// 設置DKS2
        /// </summary>
        public void SetDKS2(byte MappingLocation, byte PressDeep_L, byte PressDeep_H)
        {
            // Setting 0x04 takes a two-byte payload. GetAllMagnetic_DKSDeep reads the same setting
            // 0x04 page by page.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00;
            SetFeatureData[1] = 0x65;
            SetFeatureData[2] = 0x04;
            SetFeatureData[3] = 0x00;
            SetFeatureData[4] = MappingLocation;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            // Low byte first, matching the Deep_L/Deep_H order of the trigger setters.
            SetFeatureData[9] = PressDeep_L;
            SetFeatureData[10] = PressDeep_H;
            SetFeature_(SetFeatureData);
        }
        /// <summary>
        /// 設置DKS3
        /// </summary>
        public void SetDKS3(byte MappingLocation, byte[] bar)//設置DKS3:
        {
            // Setting 0x08 copies four bytes, so bar must hold at least four elements or the
            // indexing throws before anything is sent.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00; //HID规定第0Byte是报告ID
            SetFeatureData[1] = 0x65;
            SetFeatureData[2] = 0x08;
            SetFeatureData[3] = 0x00;
            SetFeatureData[4] = MappingLocation;
            SetFeatureData[5] = 0x01;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetFeatureData[9] = bar[0];
            SetFeatureData[10] = bar[1];
            SetFeatureData[11] = bar[2];
            SetFeatureData[12] = bar[3];
            SetFeature_(SetFeatureData);
        }
        /// <summary>
        /// 獲取SnapKey值
        /// </summary>
        public void GetSnapKey(byte MappingLocation, out byte SnapKey_Location)
        {
            // Reads setting 0x09 for one key via SetAndGetFeature. Checksum example for location
            // 0x20: 0xE5 + 0x09 + 0x20 = 0x10E, and (0xFF − 0x10E) & 0xFF = 0xF1, so the low byte
            // of bytes 0–8 sums to 0xFF.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00;
            SetFeatureData[1] = 0xE5;
            SetFeatureData[2] = 0x09;
            SetFeatureData[3] = 0x00;
            SetFeatureData[4] = MappingLocation;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetFeatureData[9] = 0x00;
            SetAndGetFeature(SetFeatureData, 3);
            // The answer is taken from reply byte 1. After a dongle failure this is 0 from the
            // cleared buffer.
            SnapKey_Location = GetFeatureData[1];
        }
        /// <summary>
        /// 設置MT1
        /// </summary>
        public void SetMT1(byte MappingLocation, bool RTToggle)
        {
            // Mode 0x03, or 0x83 with RT, written through setting 0x07 like the other mode
            // setters.
            byte RT_State = RTToggle ? (byte)0x83 : (byte)0x03;
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00;
            SetFeatureData[1] = 0x65;
            SetFeatureData[2] = 0x07;
            SetFeatureData[3] = 0x00;
            SetFeatureData[4] = MappingLocation;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetFeatureData[9] = RT_State;
            SetFeature_(SetFeatureData);
        }
        /// <summary>
        /// 設置MT2
        /// </summary>
        public void SetMT2(byte MappingLocation, byte PressTime)
        {
            // Setting 0x05 with a one-byte payload. GetAllMagnetic_MTPressTime reads setting 0x05
            // back per page.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00;
            SetFeatureData[1] = 0x65;
            SetFeatureData[2] = 0x05;
            SetFeatureData[3] = 0x00;
            SetFeatureData[4] = MappingLocation;
            SetFeatureData[5] = 0x01;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetFeatureData[9] = PressTime;
            SetFeature_(SetFeatureData);
        }
        /// <summary>
        /// 設置TGL_LongPress
        /// </summary>
        public void SetTGL_LongPress(byte MappingLocation, bool RTToggle)
        {
            // Mode 0x04/0x84 through setting 0x07, with byte 5 set to 0x01.
            byte RT_State = RTToggle ? (byte)0x84 : (byte)0x04;
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00;
            SetFeatureData[1] = 0x65;
            SetFeatureData[2] = 0x07;
            SetFeatureData[3] = 0x00;
            SetFeatureData[4] = MappingLocation;
            SetFeatureData[5] = 0x01;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetFeatureData[9] = RT_State;
            SetFeature_(SetFeatureData);
        }
        /// <summary>
        /// 設置TGL_Click
        /// </summary>
        public void SetTGL_Click(byte MappingLocation, bool RTToggle)
        {
            // Mode 0x05/0x85; the packet differs from SetTGL_LongPress only in this mode byte.
            byte RT_State = RTToggle ? (byte)0x85 : (byte)0x05;
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00;
            SetFeatureData[1] = 0x65;
            SetFeatureData[2] = 0x07;
            SetFeatureData[3] = 0x00;
            SetFeatureData[4] = MappingLocation;
            SetFeatureData[5] = 0x01;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetFeatureData[9] = RT_State;
            SetFeature_(SetFeatureData);
        }
        /// <summary>
        /// 設置SnapMode
        /// </summary>

        public void SetSnapMode(byte MappingLocation, bool RTToggle)
        {
            // Mode 0x07/0x87 with byte 5 0x00, followed by a longer 50 ms pause than most
            // single-key setters.
            byte RT_State = RTToggle ? (byte)0x87 : (byte)0x07;
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00;
            SetFeatureData[1] = 0x65;
            SetFeatureData[2] = 0x07;
            SetFeatureData[3] = 0x00;
            SetFeatureData[4] = MappingLocation;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetFeatureData[9] = RT_State;
            SetFeature_(SetFeatureData);
            Thread.Sleep(50);

        }
        /// <summary>
        /// 設置SnapKey
        /// </summary>
        public void SetSnapKey(byte MappingLocation, byte SnapLocation, byte stop)
        {
            // Writes setting 0x09, the one GetSnapKey reads. Byte 5 takes the caller's stop value,
            // and payload byte 9 is the partner key location.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00;
            SetFeatureData[1] = 0x65;
            SetFeatureData[2] = 0x09;
            SetFeatureData[3] = 0x00;
            SetFeatureData[4] = MappingLocation;
            SetFeatureData[5] = stop;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetFeatureData[9] = SnapLocation;
            SetFeature_(SetFeatureData);
            Thread.Sleep(50);

        }
        /// <summary>
        /// 設置ComboKey
        /// </summary>
        public void SetComboKey(byte MappingLocation, byte profile, byte[] ComboKey, byte stop, byte index)
        {
            // Opcode 0x0A writes a key mapping: byte 2 profile, byte 3 location, byte 6 stop, byte
            // 7 index and four payload bytes. SetFunctionKey builds the same packet, and SetMacro
            // uses the same opcode with byte 6 fixed to 0x01.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00; //HID規定第0Byte是報告ID
            SetFeatureData[1] = 0x0A;
            SetFeatureData[2] = profile;
            SetFeatureData[3] = MappingLocation;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = stop;
            SetFeatureData[7] = index;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            // ComboKey must have at least four elements; only the first four are sent.
            SetFeatureData[9] = ComboKey[0];
            SetFeatureData[10] = ComboKey[1];
            SetFeatureData[11] = ComboKey[2];
            SetFeatureData[12] = ComboKey[3];
            SetFeature_(SetFeatureData);
            Thread.Sleep(10);
        }
        /// <summary>
        /// 設置FunctionKey
        /// </summary>

        public void SetFunctionKey(byte MappingLocation, byte profile, byte[] Func, byte stop, byte index)
        {
            // Produces a packet identical to SetComboKey; only the parameter name of the four
            // payload bytes differs.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00; //HID規定第0Byte是報告ID
            SetFeatureData[1] = 0x0A;
            SetFeatureData[2] = profile;
            SetFeatureData[3] = MappingLocation;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = stop;
            SetFeatureData[7] = index;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetFeatureData[9] = Func[0];
            SetFeatureData[10] = Func[1];
            SetFeatureData[11] = Func[2];
            SetFeatureData[12] = Func[3];
            SetFeature_(SetFeatureData);
            Thread.Sleep(10);

        }
        /// <summary>
        /// 獲取ComboKey
        /// </summary>

        public void GetComboKey(byte MappingLocation, byte profile)
        {
            // Read counterpart 0x8A for one key. Set and get run as two separate locked calls,
            // each with its own dongle handshake, and the reply is left in GetFeatureData rather
            // than returned.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00;
            SetFeatureData[1] = 0x8A;
            SetFeatureData[2] = profile;
            SetFeatureData[3] = MappingLocation;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetFeature_(SetFeatureData);
            Thread.Sleep(10);
            GetFeature_();
            Thread.Sleep(10);
        }
        /// <summary>
        /// 獲取按鍵資訊
        /// </summary>
        public void GetAllKeyInfo(byte profile, byte page, byte index, out byte[] info)
        {
            // Byte 3 = 0xFF, the same value SetAllKeyMappingBatch writes in byte 3, with page in
            // byte 4 and index in byte 5.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00;
            SetFeatureData[1] = 0x8A;
            SetFeatureData[2] = profile;
            SetFeatureData[3] = 0xFF;
            SetFeatureData[4] = page;
            SetFeatureData[5] = index;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetFeature_(SetFeatureData);
            Thread.Sleep(20);
            GetFeature_();
            // info aliases GetFeatureData, so the caller must copy it before issuing another
            // command that clears or refills the buffer.
            info = GetFeatureData;

            Thread.Sleep(10);
        }
        /// <summary>
        /// 獲取AllMagnetic_Mode
        /// </summary>
        public void GetAllMagnetic_Mode(byte profile, byte page, out byte[] info)
        {
            // GetAll variant of setting 0x07 (key modes): byte 3 = 0x01 and the page in byte 4.
            // Each GetAllMagnetic_* below differs only in byte 2 and waits 20 ms between the set
            // and the read.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00;
            SetFeatureData[1] = 0xE5;
            SetFeatureData[2] = 0x07;
            SetFeatureData[3] = 0x01;
            SetFeatureData[4] = page;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetFeature_(SetFeatureData);
            Thread.Sleep(20);
            GetFeature_();
            // Like every GetAllMagnetic_* method, it hands out the shared buffer itself, not a
            // copy.
            info = GetFeatureData;
            Thread.Sleep(10);
        }
        /// <summary>
        /// 獲取AllMagnetic_PressTrigger
        /// </summary>
        public void GetAllMagnetic_PressTrigger(byte profile, byte page, out byte[] info)
        {
            // Reads setting 0x00, the one SetOneMagnetic_PressTrigger and
            // SetAllMagnetic_PressTrigger write.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00;
            SetFeatureData[1] = 0xE5;
            SetFeatureData[2] = 0x00;
            SetFeatureData[3] = 0x01;
            SetFeatureData[4] = page;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetFeature_(SetFeatureData);
            Thread.Sleep(20);
            GetFeature_();
            info = GetFeatureData;
            Thread.Sleep(10);
        }
        /// <summary>
        /// 獲取AllMagnetic_ReleaseTrigger
        /// </summary>
        public void GetAllMagnetic_ReleaseTrigger(byte profile, byte page, out byte[] info)
        {
            // Reads setting 0x01, written by the ReleaseTrigger setters.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00;
            SetFeatureData[1] = 0xE5;
            SetFeatureData[2] = 0x01;
            SetFeatureData[3] = 0x01;
            SetFeatureData[4] = page;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetFeature_(SetFeatureData);
            Thread.Sleep(20);
            GetFeature_();
            info = GetFeatureData;
            Thread.Sleep(10);
        }
        /// <summary>
        /// 獲取AllMagnetic_RTPressTrigger
        /// </summary>
        public void GetAllMagnetic_RTPressTrigger(byte profile, byte page, out byte[] info)
        {
            // Reads setting 0x02, written by the RTPressTrigger setters.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00;
            SetFeatureData[1] = 0xE5;
            SetFeatureData[2] = 0x02;
            SetFeatureData[3] = 0x01;
            SetFeatureData[4] = page;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetFeature_(SetFeatureData);
            Thread.Sleep(20);
            GetFeature_();
            info = GetFeatureData;
            Thread.Sleep(10);
        }
        /// <summary>
        /// 獲取AllMagnetic_RTReleaseTrigger
        /// </summary>
        public void GetAllMagnetic_RTReleaseTrigger(byte profile, byte page, out byte[] info)
        {
            // Reads setting 0x03, written by the RTReleaseTrigger setters.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00;
            SetFeatureData[1] = 0xE5;
            SetFeatureData[2] = 0x03;
            SetFeatureData[3] = 0x01;
            SetFeatureData[4] = page;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetFeature_(SetFeatureData);
            Thread.Sleep(20);
            GetFeature_();
            info = GetFeatureData;
            Thread.Sleep(10);
        }
        /// <summary>
        /// 獲取AllMagnetic_ButtonDeadzone
        /// </summary>
        public void GetAllMagnetic_ButtonDeadzone(byte profile, byte page, out byte[] info)
        {
            // Reads setting 0x06, written by the ButtonDeadzone setters.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00;
            SetFeatureData[1] = 0xE5;
            SetFeatureData[2] = 0x06;
            SetFeatureData[3] = 0x01;
            SetFeatureData[4] = page;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetFeature_(SetFeatureData);
            Thread.Sleep(20);
            GetFeature_();
            info = GetFeatureData;
            Thread.Sleep(10);
        }
        /// <summary>
        /// 獲取AllMagnetic_TopDeadzone
        /// </summary>
        public void GetAllMagnetic_TopDeadzone(byte profile, byte page, out byte[] info)
        {
            // Reads setting 0xFB. For page 0 the sum 0xE5 + 0xFB + 0x01 = 0x1E1 exceeds a byte:
            // 0xFF − 0x1E1 = −226, and & 0xFF gives 0x1E, so bytes 0–8 again sum to 0x1FF.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00;
            SetFeatureData[1] = 0xE5;
            SetFeatureData[2] = 0xFB;
            SetFeatureData[3] = 0x01;
            SetFeatureData[4] = page;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetFeature_(SetFeatureData);
            Thread.Sleep(20);
            GetFeature_();
            info = GetFeatureData;
            Thread.Sleep(10);
        }
        /// <summary>
        /// 獲取AllMagnetic_DKSDeep
        /// </summary>
        public void GetAllMagnetic_DKSDeep(byte profile, byte page, out byte[] info)
        {
            // Reads setting 0x04, the one SetDKS2 writes for a single key.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00;
            SetFeatureData[1] = 0xE5;
            SetFeatureData[2] = 0x04;
            SetFeatureData[3] = 0x01;
            SetFeatureData[4] = page;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetFeature_(SetFeatureData);
            Thread.Sleep(20);
            GetFeature_();
            info = GetFeatureData;
            Thread.Sleep(10);
        }
        /// <summary>
        /// 獲取AllMagnetic_MTPressTime
        /// </summary>
        public void GetAllMagnetic_MTPressTime(byte profile, byte page, out byte[] info)
        {
            // Reads setting 0x05, the one SetMT2 writes.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00;
            SetFeatureData[1] = 0xE5;
            SetFeatureData[2] = 0x05;
            SetFeatureData[3] = 0x01;
            SetFeatureData[4] = page;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetFeature_(SetFeatureData);
            Thread.Sleep(20);
            GetFeature_();
            info = GetFeatureData;
            Thread.Sleep(10);
        }
        /// <summary>
        /// 獲取AllMagnetic_SnapKey
        /// </summary>
        public void GetAllMagnetic_SnapKey(byte profile, byte page, out byte[] info)
        {
            // Reads setting 0x09 for a whole page, as GetSnapKey does for one key.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00;
            SetFeatureData[1] = 0xE5;
            SetFeatureData[2] = 0x09;
            SetFeatureData[3] = 0x01;
            SetFeatureData[4] = page;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetFeature_(SetFeatureData);
            Thread.Sleep(20);
            GetFeature_();
            info = GetFeatureData;
            Thread.Sleep(10);
        }
        /// <summary>
        /// 獲取AllMagnetic_DKSSliderValue
        /// </summary>
        public void GetAllMagnetic_DKSSliderValue(byte profile, byte page, out byte[] info)
        {
            // Reads setting 0x0A with the same page layout as the other GetAllMagnetic_* methods.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00;
            SetFeatureData[1] = 0xE5;
            SetFeatureData[2] = 0x0A;
            SetFeatureData[3] = 0x01;
            SetFeatureData[4] = page;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetFeature_(SetFeatureData);
            Thread.Sleep(20);
            GetFeature_();
            info = GetFeatureData;
            Thread.Sleep(10);
        }
        /// <summary>
        /// 設置OneMagnetic_Mode
        /// </summary>
        public void SetOneMagnetic_Mode(byte Location, byte stop, bool RTToggle, byte RTmode)
        {
            // The int sum is cast to byte, so it wraps: RTmode 3 gives 131 (0x83), matching
            // SetMT1, while RTmode 200 would give 328 → 72.
            byte RT_State0 = (byte)(128 + RTmode);
            byte RT_State1 = (byte)RTmode;
            byte RT_State = RTToggle ? RT_State0 : RT_State1;
            Array.Clear(SetFeatureData, 0, 65);
            // GetFeatureData is cleared even though nothing is read, so an array handed out
            // earlier by a GetAll* call becomes all zeros. The other single-key and SetAll setters
            // below do the same.
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00; //HID規定第0Byte是報告ID
            SetFeatureData[1] = 0x65; //一樣是指令包 0x65
            SetFeatureData[2] = 0x07;
            SetFeatureData[3] = 0x00;
            SetFeatureData[4] = Location;
            SetFeatureData[5] = stop;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetFeatureData[9] = RT_State;
            // Written through setting 0x07, like the fixed-mode setters, but byte 5 comes from
            // stop.
            SetFeature_(SetFeatureData);
            Thread.Sleep(30);
        }
        /// <summary>
        /// 設置OneMagnetic_PressTrigger
        /// </summary>
        public void SetOneMagnetic_PressTrigger(byte Location, byte stop, byte Deep_L, byte Deep_H)
        {
            // Setting 0x00 with a two-byte travel value, low byte in 9 and high byte in 10; byte 5
            // takes stop.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00; //HID規定第0Byte是報告ID
            SetFeatureData[1] = 0x65; //一樣是指令包 0x65
            SetFeatureData[2] = 0x00;
            SetFeatureData[3] = 0x00;
            SetFeatureData[4] = Location;
            SetFeatureData[5] = stop;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetFeatureData[9] = Deep_L;
            SetFeatureData[10] = Deep_H;
            SetFeature_(SetFeatureData);
            Thread.Sleep(10);
        }
        /// <summary>
        /// 設置OneMagnetic_ReleaseTrigger
        /// </summary>
        public void SetOneMagnetic_ReleaseTrigger(byte Location, byte stop, byte Deep_L, byte Deep_H)
        {
            // Same layout as SetOneMagnetic_PressTrigger with setting 0x01.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00; //HID規定第0Byte是報告ID
            SetFeatureData[1] = 0x65; //一樣是指令包 0x65
            SetFeatureData[2] = 0x01;
            SetFeatureData[3] = 0x00;
            SetFeatureData[4] = Location;
            SetFeatureData[5] = stop;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetFeatureData[9] = Deep_L;
            SetFeatureData[10] = Deep_H;
            SetFeature_(SetFeatureData);
            Thread.Sleep(10);
        }
        /// <summary>
        /// 設置OneMagnetic_RTPressTrigger
        /// </summary>
        public void SetOneMagnetic_RTPressTrigger(byte Location, byte stop, byte Deep_L, byte Deep_H)
        {
            // Same layout with setting 0x02.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00; //HID規定第0Byte是報告ID
            SetFeatureData[1] = 0x65; //一樣是指令包 0x65
            SetFeatureData[2] = 0x02;
            SetFeatureData[3] = 0x00;
            SetFeatureData[4] = Location;
            SetFeatureData[5] = stop;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetFeatureData[9] = Deep_L;
            SetFeatureData[10] = Deep_H;
            SetFeature_(SetFeatureData);
            Thread.Sleep(10);
        }
        /// <summary>
        /// 設置OneMagnetic_RTReleaseTrigger
        /// </summary>
        public void SetOneMagnetic_RTReleaseTrigger(byte Location, byte stop, byte Deep_L, byte Deep_H)
        {
            // Same layout with setting 0x03.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00; //HID規定第0Byte是報告ID
            SetFeatureData[1] = 0x65; //一樣是指令包 0x65
            SetFeatureData[2] = 0x03;
            SetFeatureData[3] = 0x00;
            SetFeatureData[4] = Location;
            SetFeatureData[5] = stop;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetFeatureData[9] = Deep_L;
            SetFeatureData[10] = Deep_H;
            SetFeature_(SetFeatureData);
            Thread.Sleep(10);
        }
        /// <summary>
        /// 設置OneMagnetic_ButtonDeadzone
        /// </summary>
        public void SetOneMagnetic_ButtonDeadzone(byte Location, byte stop, byte Deep_L, byte Deep_H)
        {
            // Same layout with setting 0x06.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00; //HID規定第0Byte是報告ID
            SetFeatureData[1] = 0x65; //一樣是指令包 0x65
            SetFeatureData[2] = 0x06;
            SetFeatureData[3] = 0x00;
            SetFeatureData[4] = Location;
            SetFeatureData[5] = stop;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetFeatureData[9] = Deep_L;
            SetFeatureData[10] = Deep_H;
            SetFeature_(SetFeatureData);
            Thread.Sleep(10);
        }
        /// <summary>
        /// 設置OneMagnetic_TopDeadzone
        /// </summary>
        public void SetOneMagnetic_TopDeadzone(byte Location, byte stop, byte Deep_L, byte Deep_H)
        {
            // Same layout with setting 0xFB.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00; //HID規定第0Byte是報告ID
            SetFeatureData[1] = 0x65; //一樣是指令包 0x65
            SetFeatureData[2] = 0xFB;
            SetFeatureData[3] = 0x00;
            SetFeatureData[4] = Location;
            SetFeatureData[5] = stop;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetFeatureData[9] = Deep_L;
            SetFeatureData[10] = Deep_H;
            SetFeature_(SetFeatureData);
            Thread.Sleep(10);
        }
        /// <summary>
        /// 每個按鍵都一樣 一起做  SetAllMagnetic_Mode
        /// </summary>
        public void SetAllMagnetic_Mode(byte Location, byte stop, byte[] RTlist)
        {
            // Page-wide write of setting 0x07: byte 3 = 0x01, byte 4 start location, byte 5 stop
            // flag, and 56 payload bytes.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00; //HID規定第0Byte是報告ID
            SetFeatureData[1] = 0x65; //一樣是指令包 0x65
            SetFeatureData[2] = 0x07; //代表設置按鍵的模式
            SetFeatureData[3] = 0x01;
            SetFeatureData[4] = Location; //起始位置
            SetFeatureData[5] = stop; //傳輸結束
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);//校驗和
            // Exactly 56 bytes fill bytes 9–64 of the 65-byte buffer. RTlist shorter than 56 makes
            // Array.Copy throw before anything is sent.
            Array.Copy(RTlist, 0, SetFeatureData, 9, 56);//RT模式
            SetFeature_(SetFeatureData);
            Thread.Sleep(10);
        }
        /// <summary>
        /// 每個按鍵都一樣 一起做  SetAllMagnetic_PressTrigger
        /// </summary>
        public void SetAllMagnetic_PressTrigger(byte Location, byte stop, byte[] Deep_list)
        {
            // Page-wide write of setting 0x00; Deep_list must hold at least 56 bytes.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00; //HID規定第0Byte是報告ID
            SetFeatureData[1] = 0x65; //一樣是指令包 0x65
            SetFeatureData[2] = 0x00; //代表設置按鍵的模式
            SetFeatureData[3] = 0x01;
            SetFeatureData[4] = Location; //起始位置
            SetFeatureData[5] = stop; //傳輸結束
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);//校驗和
            Array.Copy(Deep_list, 0, SetFeatureData, 9, 56);//行程
            SetFeature_(SetFeatureData);
            Thread.Sleep(20);
        }
        /// <summary>
        /// 每個按鍵都一樣 一起做  SetAllMagnetic_ReleaseTrigger
        /// </summary>
        public void SetAllMagnetic_ReleaseTrigger(byte Location, byte stop, byte[] Deep_list)
        {
            // Page-wide write of setting 0x01 with the same 56-byte requirement.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00; //HID規定第0Byte是報告ID
            SetFeatureData[1] = 0x65; //一樣是指令包 0x65
            SetFeatureData[2] = 0x01; //代表設置按鍵的模式
            SetFeatureData[3] = 0x01;
            SetFeatureData[4] = Location; //起始位置
            SetFeatureData[5] = stop; //傳輸結束
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);//校驗和
            Array.Copy(Deep_list, 0, SetFeatureData, 9, 56);//行程
            SetFeature_(SetFeatureData);
            Thread.Sleep(10);
        }
        /// <summary>
        /// 每個按鍵都一樣 一起做  SetAllMagnetic_RTPressTrigger
        /// </summary>
        public void SetAllMagnetic_RTPressTrigger(byte Location, byte stop, byte[] Deep_list)
        {
            // Page-wide write of setting 0x02 with the same 56-byte requirement.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00; //HID規定第0Byte是報告ID
            SetFeatureData[1] = 0x65; //一樣是指令包 0x65
            SetFeatureData[2] = 0x02; //代表設置按鍵的模式
            SetFeatureData[3] = 0x01;
            SetFeatureData[4] = Location; //起始位置
            SetFeatureData[5] = stop; //傳輸結束
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);//校驗和
            Array.Copy(Deep_list, 0, SetFeatureData, 9, 56);//行程
            SetFeature_(SetFeatureData);
            Thread.Sleep(10);
        }
        /// <summary>
        /// 每個按鍵都一樣 一起做  SetAllMagnetic_RTReleaseTrigger
        /// </summary>
        public void SetAllMagnetic_RTReleaseTrigger(byte Location, byte stop, byte[] Deep_list)
        {
            // Page-wide write of setting 0x03 with the same 56-byte requirement.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00; //HID規定第0Byte是報告ID
            SetFeatureData[1] = 0x65; //一樣是指令包 0x65
            SetFeatureData[2] = 0x03; //代表設置按鍵的模式
            SetFeatureData[3] = 0x01;
            SetFeatureData[4] = Location; //起始位置
            SetFeatureData[5] = stop; //傳輸結束
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);//校驗和
            Array.Copy(Deep_list, 0, SetFeatureData, 9, 56);//行程
            SetFeature_(SetFeatureData);
            Thread.Sleep(10);
        }
        /// <summary>
        /// 每個按鍵都一樣 一起做   SetAllMagnetic_ButtonDeadzone
        /// </summary>
        public void SetAllMagnetic_ButtonDeadzone(byte Location, byte stop, byte[] Deep_list)
        {
            // Page-wide write of setting 0x06, followed by a 20 ms pause.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00; //HID規定第0Byte是報告ID
            SetFeatureData[1] = 0x65; //一樣是指令包 0x65
            SetFeatureData[2] = 0x06; //代表設置按鍵的模式
            SetFeatureData[3] = 0x01;
            SetFeatureData[4] = Location; //起始位置
            SetFeatureData[5] = stop; //傳輸結束
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);//校驗和
            Array.Copy(Deep_list, 0, SetFeatureData, 9, 56);//行程
            SetFeature_(SetFeatureData);
            Thread.Sleep(20);
        }
        /// <summary>
        /// 每個按鍵都一樣 一起做  SetAllMagnetic_TopDeadzone
        /// </summary>
        public void SetAllMagnetic_TopDeadzone(byte Location, byte stop, byte[] Deep_list)
        {
            // Page-wide write of setting 0xFB, followed by a 20 ms pause.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00; //HID規定第0Byte是報告ID
            SetFeatureData[1] = 0x65; //一樣是指令包 0x65
            SetFeatureData[2] = 0xFB; //代表設置按鍵的模式
            SetFeatureData[3] = 0x01;
            SetFeatureData[4] = Location; //起始位置
            SetFeatureData[5] = stop; //傳輸結束
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);//校驗和
            Array.Copy(Deep_list, 0, SetFeatureData, 9, 56);//行程
            SetFeature_(SetFeatureData);
            Thread.Sleep(20);
        }
        /// <summary>
        /// 鍵鼠配置備份/還原 設置鍵位函數
        /// </summary>
        public void SetAllKeyMappingBatch(byte profile, byte layer, byte page, byte len, byte last, byte[] data56)
        {
            // Profile, page, len, last and layer all sit in bytes 2–7, so each of them is covered
            // by the checksum.
            Array.Clear(SetFeatureData, 0, 65);

            SetFeatureData[0] = 0x00;    // Report ID
            SetFeatureData[1] = 0x0A;    // ★ SetCommand
            SetFeatureData[2] = profile; // Byte[2] profile 0~3
            SetFeatureData[3] = 0xFF;    // Byte[3] 固定 0xFF =全部類別 [ , 鍵鼠有兩層連續寫八次指令 , 0x00 = 前3個類別 ]
            SetFeatureData[4] = page;    // Byte[4] Page0/1/2
            SetFeatureData[5] = len;     // Byte[5] 本次傳輸長度  ★ 這次包含將56byte
            SetFeatureData[6] = last;    // Byte[6] 是否proilfe全部寫
            SetFeatureData[7] = layer;   // Byte[7] 層數 0~7
            SetFeatureData[8] = CheckSum(SetFeatureData); // 校驗和

            // Byte[9]~Byte[64] = 鍵位 56 Byte  ★ data長度應固定為56
            Array.Copy(data56, 0, SetFeatureData, 9, data56.Length);

            SetFeature_(SetFeatureData);
            Thread.Sleep(20);
        }
        /// <summary>
        /// 鍵鼠配置備份/還原 設置磁力鍵位函數
        /// </summary>
        public void SetAllMagneticBatch(byte paramType, byte page, byte stop, byte[] data56)
        {
            // paramType becomes the setting in byte 2, so one method covers every SetAll-style
            // write when restoring a backup.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00;                     // ★ Report ID
            SetFeatureData[1] = 0x65;                     // ★ Set 指令 64 Byte
            SetFeatureData[2] = paramType;                // ★ YAML 提供的類型
            SetFeatureData[3] = 0x01;                      // 固定
            SetFeatureData[4] = page;                      // Page
            SetFeatureData[5] = stop;                      // 是否停止寫
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);  // 校驗和

            //  56Byte資料錯誤待會會有異常 
            // Byte[9], Byte[10]~Byte[64] = 資料區
            Array.Copy(data56, 0, SetFeatureData, 9, data56.Length);

            SetFeature_(SetFeatureData);
            Thread.Sleep(20);

        }
        /// <summary>
        /// 鍵鼠配置備份和恢復 按鍵測試函數1
        /// </summary>
        public void SetTestModeStart()
        {
            // Opcode 0x1B with byte 2 = 1 switches test reporting on. GetTestInfo then reads the
            // results from a separate input handle.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);

            SetFeatureData[0] = 0x00; //HID規定第0Byte是報告ID
            SetFeatureData[1] = 0x1B; //指令包
            SetFeatureData[2] = 0x01; //開關標籤
            SetFeatureData[3] = 0x00;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);

            // Sent straight through HID_Basic, not through SetFeature_, so there is no _usbLock
            // and no dongle readiness poll. The same holds for SetTestModeStop, the two
            // calibration setters and GetPollingCalibration.
            HID_Basic.SetFeature(device, SetFeatureData, 65);
            Thread.Sleep(10);
            DataCenter._MainWindow.ProgramLogMessagePrint("按鍵測試讀取指令已開啟。");
        }
        /// <summary>
        /// 鍵鼠配置備份/還原 按鍵測試函數2
        /// </summary>
        public void SetTestModeStop()
        {
            // Same 0x1B packet with byte 2 = 0, followed by a 50 ms pause.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00; //HID規定第0Byte是報告ID
            SetFeatureData[1] = 0x1B; //指令包
            SetFeatureData[2] = 0x00; //開關標籤
            SetFeatureData[3] = 0x00;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            HID_Basic.SetFeature(device, SetFeatureData, 65);
            Thread.Sleep(50);
            DataCenter._MainWindow.ProgramLogMessagePrint("按鍵測試讀取指令已關閉。");
        }
        /// <summary>
        /// 鍵鼠配置備份/還原 按鍵測試函數3
        /// </summary>
        public void GetTestInfo()
        {
            // 僅在第一次呼叫或無憑證時開啟，F12 鼠滾輪極速刷新改善
            if (readDeviceHandle == IntPtr.Zero)
            {
                // The read handle is opened only while it is zero, so repeated calls reuse one
                // handle until CloseTestInfo releases it.
                readDeviceHandle = HID_Basic.openMyDevice_Read(VID_STRIKE700_1, PID_STRIKE700_1, 0x01, 5, 0x00000001);
                DataCenter._MainWindow.ProgramLogMessagePrint("讀取通道已安全開啟。");

                // When opening fails the method returns with the test fields unchanged, and the
                // next call tries to open again.
                if (readDeviceHandle == IntPtr.Zero)
                {
                    DataCenter._MainWindow.ProgramLogMessagePrint("讀取通道開啟失敗");
                    return;
                }
            }
            // Input reports land in the shared GetFeatureData, so each call overwrites any feature
            // reply still held there.
            Array.Clear(GetFeatureData, 0, 65);
            int strRead = HID_Basic.ReadDeviceInput(readDeviceHandle, GetFeatureData, 65);
            // Only a positive result from ReadDeviceInput updates the key number and depth bytes.
            if (strRead > 0)
            {
                CurrentTestDepth_1 = GetFeatureData[2];//按鍵深度 L
                CurrentTestDepth_2 = GetFeatureData[3];//按鍵深度 H
                CurrentTestKey = GetFeatureData[4];//按鍵編號
            }
        }
        /// <summary>
        /// F12 鼠滾輪極速刷新改善
        /// </summary>
        public void CloseTestInfo()
        {
            // Zeroing the handle makes the next GetTestInfo open a fresh one.
            if (readDeviceHandle != IntPtr.Zero)
            {
                HID_Basic.CloseDevice(readDeviceHandle);
                readDeviceHandle = IntPtr.Zero;
                DataCenter._MainWindow.ProgramLogMessagePrint("讀取通道已安全關閉。");
            }
        }
        /// <summary>
        /// 鍵鼠配置備份/還原 SetMiniCalibration
        /// </summary>

        public void SetMiniCalibration(byte stop)
        {
            // Opcode 0x1C with the caller's value in byte 2.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00; //HID規定第0Byte是報告ID
            SetFeatureData[1] = 0x1C;
            SetFeatureData[2] = stop;
            SetFeatureData[3] = 0x00;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            HID_Basic.SetFeature(device, SetFeatureData, 65);
            Thread.Sleep(10);
        }
        /// <summary>
        /// 鍵鼠配置備份/還原 SetMaxCalibration
        /// </summary>
        public void SetMaxCalibration(byte stop)
        {
            // Opcode 0x1E with the caller's value in byte 2; otherwise identical to
            // SetMiniCalibration.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00; //HID規定第0Byte是報告ID
            SetFeatureData[1] = 0x1E;
            SetFeatureData[2] = stop;//開關標籤
            SetFeatureData[3] = 0x00;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            HID_Basic.SetFeature(device, SetFeatureData, 65);
            Thread.Sleep(10);
        }
        /// <summary>
        /// 鍵鼠配置備份/還原 GetPollingCalibration
        /// </summary>
        public byte[] GetPollingCalibration(byte index)
        {
            // Reads setting 0xFE in page form (byte 3 = 0x01), with the caller's index in byte 4.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00; //HID規定第0Byte是報告ID
            SetFeatureData[1] = 0xE5;
            SetFeatureData[2] = 0xFE;
            SetFeatureData[3] = 0x01;
            SetFeatureData[4] = index;//組合鍵位置
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);

            // Direct set, 10 ms, direct get, with no lock and no dongle handshake; the shared
            // buffer is returned.
            HID_Basic.SetFeature(device, SetFeatureData, 65);
            Thread.Sleep(10);
            HID_Basic.GetFeature(device, GetFeatureData, 65);
            return GetFeatureData;
        }
        /// <summary>
        /// 鍵鼠配置備份/還原 GetPollingRate
        /// </summary>
        public void GetPollingRate()
        {
            // Opcode 0x83 through SetAndGetFeature. PollingRate is taken from reply byte 3 and
            // becomes 0 when the dongle path fails.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00; //HID規定第0Byte是報告ID
            SetFeatureData[1] = 0x83;
            SetFeatureData[2] = 0x00;
            SetFeatureData[3] = 0x00;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetAndGetFeature(SetFeatureData, 3);
            PollingRate = GetFeatureData[3];
        }
        /// <summary>
        /// 鍵鼠配置備份/還原 SetPollingRate
        /// </summary>
        public void SetPollingRate(byte Input)
        {
            // The rate sits in byte 3, inside the checksummed range. For Input 2 the checksum is
            // 0xFF − (0x03 + 0x02) = 0xFA.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00; //HID規定第0Byte是報告ID
            SetFeatureData[1] = 0x03;
            SetFeatureData[2] = 0x00;
            SetFeatureData[3] = Input;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetFeature_(SetFeatureData);
        }
        /// <summary>
        /// 鍵鼠配置備份/還原 SetLEDSleepMode
        /// </summary>
        public void SetLEDSleepMode(byte LEDOffTime_L, byte LEDOffTime_H, byte DeepSleepTime_L, byte DeepSleepTime_H)
        {
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00; //HID規定第0Byte是報告ID
            SetFeatureData[1] = 0x11;
            SetFeatureData[2] = 0x00;
            SetFeatureData[3] = 0x00;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            // Bytes 9–12 lie outside the checksummed range; bytes 11 and 12 are the ones
            // GetLEDSleepMode reads back.
            SetFeatureData[9] = 0xB4;
            SetFeatureData[10] = 0x00;
            SetFeatureData[11] = LEDOffTime_L;
            SetFeatureData[12] = LEDOffTime_H;
            HID_Basic.SetFeature(device, SetFeatureData, 65);
            SetFeature_(SetFeatureData);

        }
        /// <summary>
        /// 鍵鼠配置備份/還原 GetLEDSleepMode
        /// </summary>
        public void GetLEDSleepMode()
        {
            // Opcode 0x91 through SetAndGetFeature. Reply bytes 11 and 12 are copied out
            // unchanged.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00; //HID規定第0Byte是報告ID
            SetFeatureData[1] = 0x91;
            SetFeatureData[2] = 0x00;
            SetFeatureData[3] = 0x00;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetAndGetFeature(SetFeatureData, 3);
            CurrentLEDOffTime_1 = GetFeatureData[11];
            CurrentLEDOffTime_2 = GetFeatureData[12];
        }
        /// <summary>
        /// 鍵鼠配置備份/還原 GetAATriggerMode
        /// </summary>
        public void GetAATriggerMode()
        {
            // Opcode 0x89 through SetAndGetFeature, filling two fields from reply bytes 4 and 5.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00; //HID規定第0Byte是報告ID
            SetFeatureData[1] = 0x89;
            SetFeatureData[2] = 0x00;
            SetFeatureData[3] = 0x00;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetAndGetFeature(SetFeatureData, 3);
            AATriggerMode = GetFeatureData[4];
            RTStab = GetFeatureData[5];
        }
        /// <summary>
        /// 鍵鼠配置備份/還原 SetAATriggerMode
        /// </summary>
        public void SetAATriggerMode(byte AATriggerMode, byte RTStab)
        {
            // Both values sit in bytes 4 and 5, inside the checksummed range, mirroring where
            // GetAATriggerMode reads them.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00; //HID規定第0Byte是報告ID
            SetFeatureData[1] = 0x09;
            SetFeatureData[2] = 0x00;
            SetFeatureData[3] = 0x00;
            SetFeatureData[4] = AATriggerMode;
            SetFeatureData[5] = RTStab;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetFeature_(SetFeatureData);
            Thread.Sleep(20);
        }
        /// <summary>
        /// 鍵盤檢查校驗和的函數
        /// </summary>
        public byte CheckSum(byte[] data)
        {
            int sum = 0;
            for (int i = 0; i < 8; i++)
            {
                sum += data[i];
            }
            // Makes the low byte of the sum of bytes 0–8 equal 0xFF. For the SetProfile packet
            // with profile 1: sum 0x05, checksum 0xFA, and 0x05 + 0xFA = 0xFF. Sums above 0xFF
            // still work through the & 0xFF on a negative int.
            return (byte)((0xFF - sum) & 0xFF);
        }
        public void GetFWVersion()
        {//查看韌體版本
            // Opcode 0x8F through SetAndGetFeature. Reply bytes 8 and 9 hold the version, and
            // bytes 2 and 3 are compared against two fixed pairs.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00; //HID規定第0Byte是報告ID
            SetFeatureData[1] = 0x8F;
            SetFeatureData[2] = 0x00;
            SetFeatureData[3] = 0x00;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetAndGetFeature(SetFeatureData, 3);
            byte H = GetFeatureData[8];
            byte L = GetFeatureData[9];
            Cur_Version_L = L;
            Cur_Version_H = H;
            // "X1" pads to at least one hex digit and "X2" to two, with L placed first: L = 0x01
            // and H = 0x05 give "105", and L = 0x1A with H = 0x05 gives "1A05".
            CurrentVersion = L.ToString("X1") + H.ToString("X2");
            // _is_UK becomes true for the pair 0x8E/0x0F, false for 0x51/0x0D, and keeps its
            // earlier value for any other pair, including an all-zero failed reply.
            if (GetFeatureData[2] != 0x00 && GetFeatureData[3] != 0x00 && GetFeatureData[2] == 0x8E && GetFeatureData[3] == 0x0F)
            {
                _is_UK = true;
            }
            if (GetFeatureData[2] != 0x00 && GetFeatureData[3] != 0x00 && GetFeatureData[2] == 0x51 && GetFeatureData[3] == 0x0D)
            {
                _is_UK = false;
            }
        }
        public void GetBattery()
        {
            // Opcode 0x82 through SetAndGetFeature. Reply byte 2 is the level and byte 3 the
            // charging flag.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00; //HID規定第0Byte是報告ID
            SetFeatureData[1] = 0x82;
            SetFeatureData[2] = 0x00;
            SetFeatureData[3] = 0x00;
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);
            SetAndGetFeature(SetFeatureData, 3);
            byte L = GetFeatureData[2];
            byte H = GetFeatureData[3];
            // Only 1 to 100 (0x64) is accepted; 0 or anything above 100 leaves CurrentBattery at
            // its previous value.
            if (L > 0 && L <= 0x64)
            {
                CurrentBattery = L;
            }
            // Any non-zero byte 3 counts as charging, so a cleared reply from a failed read sets
            // the flag to false.
            if (H == 0)
            {
                _is_Charge = false;
            }
            else
            {
                _is_Charge = true;
            }
        }
        #endregion
        #endregion
        #region 鍵盤 巨集
        /// <summary>
        /// Whether the keyboard reports that a macro change reached the current profile. The
        /// query's bytes are shown nowhere, so no query is sent and no progress is reported.
        /// </summary>
        public bool GetMacroProgress()
        {
            return false;
        }

        /// <summary>
        /// Binds a key to a macro through the 0x0A mapping opcode. Byte 6 = 0x01, and payload bytes
        /// 9–11 hold 0x09, the loop mode and the macro index that SetMacroData1–3 use in their byte
        /// 2.
        /// </summary>
        public void SetMacro(byte MappingLocation, byte profile, byte loopmode, byte macroindex)
        {
            Array.Clear(SetFeatureData, 0, 65); //先清掉
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00; //HID规定第0Byte是报告ID
            SetFeatureData[1] = 0x0A; //販賣機按鍵可以選擇第二層
            SetFeatureData[2] = (profile);
            SetFeatureData[3] = MappingLocation; //選取鍵位 預設的編號要改成我的編號
            SetFeatureData[4] = 0x00;
            SetFeatureData[5] = 0x00;
            SetFeatureData[6] = 0x01; //換成指定鍵位的宏設置
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);//校驗和
            SetFeatureData[9] = 0x09; //巨集第一字節
            SetFeatureData[10] = loopmode; //看第一組巨集要不要堆疊6組根據循環模式要改
            SetFeatureData[11] = macroindex; //看第幾個macro巨集編號就是1第一級別
            SetFeature_(SetFeatureData);
            Thread.Sleep(20);
        }
        /// <summary>
        /// First of three 0x0B packets that upload one macro. Byte 3 numbers the chunk (0, 1, 2),
        /// and the chunks carry MacroData[0..53], [54..109] and [110..127], 128 bytes in total.
        /// </summary>
        public void SetMacroData1(byte macroindex, byte looptime_L, byte looptime_H, byte[] MacroData, byte end)
        {
            Array.Clear(SetFeatureData, 0, 65); //先清掉
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00; //HID规定第0Byte是报告ID
            SetFeatureData[1] = 0x0B; //宏指令傳輸要拆很多份

            SetFeatureData[2] = macroindex;
            SetFeatureData[3] = 0x00;
            SetFeatureData[4] = 0x38;
            SetFeatureData[5] = end;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);//校驗和
            SetFeatureData[9] = looptime_L;
            SetFeatureData[10] = looptime_H;
            // Bytes 9 and 10 hold the loop time, so only 54 data bytes fit into bytes 11–64.
            // MacroData needs at least 54 elements.
            Array.Copy(MacroData, 0, SetFeatureData, 11, 54);
            SetFeature_(SetFeatureData);
            Thread.Sleep(20);
        }
        /// <summary>
        /// Second chunk; byte 5 takes the end flag from the caller, as in chunk 0.
        /// </summary>
        public void SetMacroData2(byte macroindex, byte[] MacroData, byte end)
        {
            Array.Clear(SetFeatureData, 0, 65); //先清掉
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00; //HID规定第0Byte是报告ID
            SetFeatureData[1] = 0x0B; //宏指令傳輸要拆很多份
            SetFeatureData[2] = macroindex;
            SetFeatureData[3] = 0x01;
            SetFeatureData[4] = 0x38;
            SetFeatureData[5] = end;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);//校驗和
            // Copies MacroData[54..109] into bytes 9–64, so MacroData needs at least 110 elements
            // or Array.Copy throws.
            Array.Copy(MacroData, 54, SetFeatureData, 9, 56);
            SetFeature_(SetFeatureData);
            Thread.Sleep(20);
        }
        /// <summary>
        /// Last chunk: byte 5 is fixed at 0x01, where the first two chunks take it from end.
        /// </summary>
        public void SetMacroData3(byte macroindex, byte[] MacroData)
        {
            Array.Clear(SetFeatureData, 0, 65); //先清掉
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[0] = 0x00; //HID规定第0Byte是报告ID
            SetFeatureData[1] = 0x0B; //宏指令傳輸要拆很多份
            SetFeatureData[2] = macroindex;
            SetFeatureData[3] = 0x02;
            SetFeatureData[4] = 0x38;
            SetFeatureData[5] = 0x01;
            SetFeatureData[6] = 0x00;
            SetFeatureData[7] = 0x00;
            SetFeatureData[8] = CheckSum(SetFeatureData);//校驗和
            // Copies MacroData[110..127] into bytes 9–26 and leaves bytes 27–64 zero, so MacroData
            // needs at least 128 elements.
            Array.Copy(MacroData, 110, SetFeatureData, 9, 18);
            SetFeature_(SetFeatureData);
            Thread.Sleep(20);
        }

        #endregion
    }
}
