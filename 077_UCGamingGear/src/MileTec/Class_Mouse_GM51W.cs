/*
 * Configures a mouse, reached either directly or through its receiver, by exchanging 65-byte HID
 * reports: each request is built in SetFeatureData with its command in bytes 1 and 2, and replies
 * land in GetFeatureData. Init opens the `device` handle and starts a reader thread running
 * ReadInput, which decodes every reply by those two bytes, stores values in MouseData for the
 * current Profile and raises a matching b flag. Most request methods send through WriteOutput and
 * then call WaitRead, which polls that flag for about two seconds and lowers it. SetDongleConnect,
 * part of GetFWVersion and the power-saving methods instead read replies straight off a handle.
 * All these paths share the two buffers, so two requests running at once would overwrite each
 * other's bytes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Forms;

namespace MileTec
{
    /// <summary>
    /// One instance holds the session: the open handles, both report buffers, the reply flags,
    /// three MouseData profiles and the macro blocks. Its request methods block the calling thread
    /// through their sleeps and waits, which can last about two seconds per request when no reply
    /// comes.
    /// </summary>
    public class Class_Mouse_GM51W
    {
        /// <summary>
        /// 鼠标本体、2.4G接收器連接後的MAC值。
        /// </summary>
        private byte MAC_1 = 0;
        /// <summary>
        /// Together with MAC_1, these take bytes 5 to 8 of the 0x0f/0x20 reply in SetPowerSaving_In
        /// and SetPowerSaving_Out. When all four are zero, those methods skip sending them back in
        /// a 0x0f/0x29 request.
        /// </summary>
        private byte MAC_2 = 0;
        private byte MAC_3 = 0;
        private byte MAC_4 = 0;

        /// <summary>
        /// 设备
        /// </summary>
        public IntPtr device = IntPtr.Zero;
        // Requests go out on a handle of their own, opened anew for each one so that a direct
        // read after it starts from an empty report queue; the one before it is closed then.
        private IntPtr writeDevice = IntPtr.Zero;
        /// <summary>
        /// Init, WriteOutput and CloseDevice use only the GM51W and GM51WD pairs. IsDeviceConnect
        /// alone also checks the two _1 pairs, so a device found under one of those counts as
        /// connected but is never opened by this class.
        /// </summary>
        public ushort VID_GM51W = 0x0DB0;
        public ushort PID_GM51W = 0x0D5B;
        public ushort VID_GM51W_1 = 0x0DB0;
        public ushort PID_GM51W_1 = 0x0F5B;
        public ushort VID_GM51WD = 0x0DB0;
        public ushort PID_GM51WD = 0x0D5C;
        public ushort VID_GM51WD_1 = 0x0DB0;
        public ushort PID_GM51WD_1 = 0x0F5C;

        /// <summary>
        /// 是否是Dongle连接
        /// </summary>
        public bool IsCurrentDongle = false;

        /// <summary>
        /// 韌體版本
        /// </summary>
        public string Version = "";

        /// <summary>
        /// 寫入狀態
        /// </summary>
        public bool WritingCom = false;

        /// <summary>
        /// 要写入鼠标的数据，65个byte
        /// </summary>
        public byte[] SetFeatureData = new byte[65];
        /// <summary>
        /// 要接收的数据，有些指令不需要接收数据，但也要操作GetFeatureData，以防接收数据对鼠标的其他操作的影响
        /// </summary>
        public byte[] GetFeatureData = new byte[65];
        public byte[] GetFeedbackData = new byte[65];
        /// <summary>
        /// 读取线程
        /// </summary>
        public Thread Thread_ReadInput = null;

        /// <summary>
        /// 遥控模式
        /// </summary>
        public bool Remotecontrol = false;

        /// <summary>
        /// 存储当前鼠标数据
        /// </summary>
        public GM51W_Strust[] MouseData = new GM51W_Strust[3];

        /// <summary>
        /// 当前配置文件編號
        /// </summary>
        public byte Profile = 0;

        /// <summary>
        /// 已壓的宏按鍵
        /// </summary>
        public string GM51WMacroKey = "";

        /// <summary>
        /// 宏长度
        /// </summary>
        public byte GM51WMacroLength = 0;

        /// <summary>
        /// 8765键的宏按键宏数据
        /// </summary>
        public string GM51WMacroData = "";

        /// <summary>
        /// 每個配置文件支援的最大宏數量
        /// </summary>
        public byte MaxMacroNumber = 200;

        /// <summary>
        /// 儲存宏按鍵編號
        /// </summary>
        public byte ButtonNumber = 0;

        public byte Temp_ButtonNumber = 0;
        public byte Battery_cur = 0;
        public String MacroName = "";

        public class ButtonDataEventArgs : EventArgs
        { public byte ButtonNum { get; set; } }

        

        /// <summary>
        /// 每次的宏指令（40位）
        /// </summary>
        public List<byte[]> MacroData = new List<byte[]>();
        /// <summary>
        /// MacroDataToList fills MacroData_temp1 to MacroData_temp5 from the same-numbered _tempN
        /// arrays, in the same way it fills MacroData.
        /// </summary>
        public List<byte[]> MacroData_temp1 = new List<byte[]>();
        public List<byte[]> MacroData_temp2 = new List<byte[]>();
        public List<byte[]> MacroData_temp3 = new List<byte[]>();
        public List<byte[]> MacroData_temp4 = new List<byte[]>();
        public List<byte[]> MacroData_temp5 = new List<byte[]>();


        /// <summary>
        /// MacroDataToList adds MacroData_1 to MacroData_30 to MacroData in order, and a
        /// List&lt;byte[]&gt; stores references, so MacroData[0] and MacroData_1 are one and the
        /// same array. Each 40-byte block holds ten 4-byte entries, the unit that GetMacro counts
        /// and SetMacroData sends ten at a time.
        /// </summary>
        public byte[] MacroData_1 = new byte[40];
        public byte[] MacroData_2 = new byte[40];
        public byte[] MacroData_3 = new byte[40];
        public byte[] MacroData_4 = new byte[40];
        public byte[] MacroData_5 = new byte[40];
        public byte[] MacroData_6 = new byte[40];
        public byte[] MacroData_7 = new byte[40];
        public byte[] MacroData_8 = new byte[40];
        public byte[] MacroData_9 = new byte[40];
        public byte[] MacroData_10 = new byte[40];

        public byte[] MacroData_11 = new byte[40];
        public byte[] MacroData_12 = new byte[40];
        public byte[] MacroData_13 = new byte[40];
        public byte[] MacroData_14 = new byte[40];
        public byte[] MacroData_15 = new byte[40];
        public byte[] MacroData_16 = new byte[40];
        public byte[] MacroData_17 = new byte[40];
        public byte[] MacroData_18 = new byte[40];
        public byte[] MacroData_19 = new byte[40];
        public byte[] MacroData_20 = new byte[40];

        public byte[] MacroData_21 = new byte[40];
        public byte[] MacroData_22 = new byte[40];
        public byte[] MacroData_23 = new byte[40];
        public byte[] MacroData_24 = new byte[40];
        public byte[] MacroData_25 = new byte[40];
        public byte[] MacroData_26 = new byte[40];
        public byte[] MacroData_27 = new byte[40];
        public byte[] MacroData_28 = new byte[40];
        public byte[] MacroData_29 = new byte[40];
        public byte[] MacroData_30 = new byte[40];
        /// <summary>
        /// Numbering shifts by one in the lists: MacroData_1_temp1 becomes MacroData_temp1[0], and
        /// MacroData_30_temp1 becomes MacroData_temp1[29]. The temp2 to temp5 sets below follow the
        /// same pattern.
        /// </summary>
        public byte[] MacroData_1_temp1 = new byte[40];
        public byte[] MacroData_2_temp1 = new byte[40];
        public byte[] MacroData_3_temp1 = new byte[40];
        public byte[] MacroData_4_temp1 = new byte[40];
        public byte[] MacroData_5_temp1 = new byte[40];
        public byte[] MacroData_6_temp1 = new byte[40];
        public byte[] MacroData_7_temp1 = new byte[40];
        public byte[] MacroData_8_temp1 = new byte[40];
        public byte[] MacroData_9_temp1 = new byte[40];
        public byte[] MacroData_10_temp1 = new byte[40];

        public byte[] MacroData_11_temp1 = new byte[40];
        public byte[] MacroData_12_temp1 = new byte[40];
        public byte[] MacroData_13_temp1 = new byte[40];
        public byte[] MacroData_14_temp1 = new byte[40];
        public byte[] MacroData_15_temp1 = new byte[40];
        public byte[] MacroData_16_temp1 = new byte[40];
        public byte[] MacroData_17_temp1 = new byte[40];
        public byte[] MacroData_18_temp1 = new byte[40];
        public byte[] MacroData_19_temp1 = new byte[40];
        public byte[] MacroData_20_temp1 = new byte[40];

        public byte[] MacroData_21_temp1 = new byte[40];
        public byte[] MacroData_22_temp1 = new byte[40];
        public byte[] MacroData_23_temp1 = new byte[40];
        public byte[] MacroData_24_temp1 = new byte[40];
        public byte[] MacroData_25_temp1 = new byte[40];
        public byte[] MacroData_26_temp1 = new byte[40];
        public byte[] MacroData_27_temp1 = new byte[40];
        public byte[] MacroData_28_temp1 = new byte[40];
        public byte[] MacroData_29_temp1 = new byte[40];
        public byte[] MacroData_30_temp1 = new byte[40];

        public byte[] MacroData_1_temp2 = new byte[40];
        public byte[] MacroData_2_temp2 = new byte[40];
        public byte[] MacroData_3_temp2 = new byte[40];
        public byte[] MacroData_4_temp2 = new byte[40];
        public byte[] MacroData_5_temp2 = new byte[40];
        public byte[] MacroData_6_temp2 = new byte[40];
        public byte[] MacroData_7_temp2 = new byte[40];
        public byte[] MacroData_8_temp2 = new byte[40];
        public byte[] MacroData_9_temp2 = new byte[40];
        public byte[] MacroData_10_temp2 = new byte[40];

        public byte[] MacroData_11_temp2 = new byte[40];
        public byte[] MacroData_12_temp2 = new byte[40];
        public byte[] MacroData_13_temp2 = new byte[40];
        public byte[] MacroData_14_temp2 = new byte[40];
        public byte[] MacroData_15_temp2 = new byte[40];
        public byte[] MacroData_16_temp2 = new byte[40];
        public byte[] MacroData_17_temp2 = new byte[40];
        public byte[] MacroData_18_temp2 = new byte[40];
        public byte[] MacroData_19_temp2 = new byte[40];
        public byte[] MacroData_20_temp2 = new byte[40];

        public byte[] MacroData_21_temp2 = new byte[40];
        public byte[] MacroData_22_temp2 = new byte[40];
        public byte[] MacroData_23_temp2 = new byte[40];
        public byte[] MacroData_24_temp2 = new byte[40];
        public byte[] MacroData_25_temp2 = new byte[40];
        public byte[] MacroData_26_temp2 = new byte[40];
        public byte[] MacroData_27_temp2 = new byte[40];
        public byte[] MacroData_28_temp2 = new byte[40];
        public byte[] MacroData_29_temp2 = new byte[40];
        public byte[] MacroData_30_temp2 = new byte[40];

        public byte[] MacroData_1_temp3 = new byte[40];
        public byte[] MacroData_2_temp3 = new byte[40];
        public byte[] MacroData_3_temp3 = new byte[40];
        public byte[] MacroData_4_temp3 = new byte[40];
        public byte[] MacroData_5_temp3 = new byte[40];
        public byte[] MacroData_6_temp3 = new byte[40];
        public byte[] MacroData_7_temp3 = new byte[40];
        public byte[] MacroData_8_temp3 = new byte[40];
        public byte[] MacroData_9_temp3 = new byte[40];
        public byte[] MacroData_10_temp3 = new byte[40];

        public byte[] MacroData_11_temp3 = new byte[40];
        public byte[] MacroData_12_temp3 = new byte[40];
        public byte[] MacroData_13_temp3 = new byte[40];
        public byte[] MacroData_14_temp3 = new byte[40];
        public byte[] MacroData_15_temp3 = new byte[40];
        public byte[] MacroData_16_temp3 = new byte[40];
        public byte[] MacroData_17_temp3 = new byte[40];
        public byte[] MacroData_18_temp3 = new byte[40];
        public byte[] MacroData_19_temp3 = new byte[40];
        public byte[] MacroData_20_temp3 = new byte[40];

        public byte[] MacroData_21_temp3 = new byte[40];
        public byte[] MacroData_22_temp3 = new byte[40];
        public byte[] MacroData_23_temp3 = new byte[40];
        public byte[] MacroData_24_temp3 = new byte[40];
        public byte[] MacroData_25_temp3 = new byte[40];
        public byte[] MacroData_26_temp3 = new byte[40];
        public byte[] MacroData_27_temp3 = new byte[40];
        public byte[] MacroData_28_temp3 = new byte[40];
        public byte[] MacroData_29_temp3 = new byte[40];
        public byte[] MacroData_30_temp3 = new byte[40];

        public byte[] MacroData_1_temp4 = new byte[40];
        public byte[] MacroData_2_temp4 = new byte[40];
        public byte[] MacroData_3_temp4 = new byte[40];
        public byte[] MacroData_4_temp4 = new byte[40];
        public byte[] MacroData_5_temp4 = new byte[40];
        public byte[] MacroData_6_temp4 = new byte[40];
        public byte[] MacroData_7_temp4 = new byte[40];
        public byte[] MacroData_8_temp4 = new byte[40];
        public byte[] MacroData_9_temp4 = new byte[40];
        public byte[] MacroData_10_temp4 = new byte[40];

        public byte[] MacroData_11_temp4 = new byte[40];
        public byte[] MacroData_12_temp4 = new byte[40];
        public byte[] MacroData_13_temp4 = new byte[40];
        public byte[] MacroData_14_temp4 = new byte[40];
        public byte[] MacroData_15_temp4 = new byte[40];
        public byte[] MacroData_16_temp4 = new byte[40];
        public byte[] MacroData_17_temp4 = new byte[40];
        public byte[] MacroData_18_temp4 = new byte[40];
        public byte[] MacroData_19_temp4 = new byte[40];
        public byte[] MacroData_20_temp4 = new byte[40];

        public byte[] MacroData_21_temp4 = new byte[40];
        public byte[] MacroData_22_temp4 = new byte[40];
        public byte[] MacroData_23_temp4 = new byte[40];
        public byte[] MacroData_24_temp4 = new byte[40];
        public byte[] MacroData_25_temp4 = new byte[40];
        public byte[] MacroData_26_temp4 = new byte[40];
        public byte[] MacroData_27_temp4 = new byte[40];
        public byte[] MacroData_28_temp4 = new byte[40];
        public byte[] MacroData_29_temp4 = new byte[40];
        public byte[] MacroData_30_temp4 = new byte[40];

        public byte[] MacroData_1_temp5 = new byte[40];
        public byte[] MacroData_2_temp5 = new byte[40];
        public byte[] MacroData_3_temp5 = new byte[40];
        public byte[] MacroData_4_temp5 = new byte[40];
        public byte[] MacroData_5_temp5 = new byte[40];
        public byte[] MacroData_6_temp5 = new byte[40];
        public byte[] MacroData_7_temp5 = new byte[40];
        public byte[] MacroData_8_temp5 = new byte[40];
        public byte[] MacroData_9_temp5 = new byte[40];
        public byte[] MacroData_10_temp5 = new byte[40];

        public byte[] MacroData_11_temp5 = new byte[40];
        public byte[] MacroData_12_temp5 = new byte[40];
        public byte[] MacroData_13_temp5 = new byte[40];
        public byte[] MacroData_14_temp5 = new byte[40];
        public byte[] MacroData_15_temp5 = new byte[40];
        public byte[] MacroData_16_temp5 = new byte[40];
        public byte[] MacroData_17_temp5 = new byte[40];
        public byte[] MacroData_18_temp5 = new byte[40];
        public byte[] MacroData_19_temp5 = new byte[40];
        public byte[] MacroData_20_temp5 = new byte[40];

        public byte[] MacroData_21_temp5 = new byte[40];
        public byte[] MacroData_22_temp5 = new byte[40];
        public byte[] MacroData_23_temp5 = new byte[40];
        public byte[] MacroData_24_temp5 = new byte[40];
        public byte[] MacroData_25_temp5 = new byte[40];
        public byte[] MacroData_26_temp5 = new byte[40];
        public byte[] MacroData_27_temp5 = new byte[40];
        public byte[] MacroData_28_temp5 = new byte[40];
        public byte[] MacroData_29_temp5 = new byte[40];
        public byte[] MacroData_30_temp5 = new byte[40];

        /// <summary>
        /// Codes 0xf0 to 0xf6 lie outside the DPIFunction range, so when one is passed to SetButton
        /// as Target, byte 6 of the request stays 0.
        /// </summary>
        public enum MediaFunction : byte
        {
            PLAY_PAUSE = 0xf0,
            STOP = 0xf1,
            PRE_TRACK = 0xf2,
            NEXT_TRACK = 0xf3,
            MUTE = 0xf4,
            VOL_DEC = 0xf5,
            VOL_INC = 0xf6
        }

        /// <summary>
        /// 访问命令是否成功
        /// </summary>
        public bool bEn = false;
        /// <summary>
        /// Each b flag is set to true on the reader thread by ReadInput when the matching reply
        /// arrives, and set back to false by WaitRead on the requesting thread once it sees the
        /// flag or gives up.
        /// </summary>
        public bool bDis = false;
        public bool bVer = false;
        public bool bConnect = false;
        public bool bDongleConnect_W = false;
        public bool bProfile_R = false, bProfile_W = false;
        public bool bButton_R = false, bButton_W = false;
        public bool bMacroIndex_R = false, bMacroIndex_W = false;
        public bool bMacro_R = false, bMacro_W = false;
        public bool bPollingRate_R = false, bPollingRate_W = false;
        public bool bSensor_R = false, bSensor_W = false;
        public bool bSave = false;
        public bool bReset = false;
        public bool bLEDSleepMode_R = false, bLEDSleepMode_W = false;
        public bool bBattery_R = false;
        public bool bGearMode_R = false, bGearMode_W = false;
        public bool bDPIValue_W = false;
        public bool bDPIValue_R = false;

        /// <summary>
        /// SetButton checks whether Target lies between DPI_INC and DPI_DEC_Cycle, 0xe8 to 0xeb
        /// inclusive, and sets byte 6 of the request to 1 only for those four codes.
        /// </summary>
        public enum DPIFunction : byte
        {
            DPI_INC = 0xe8,
            DPI_DEC = 0xe9,
            DPI_INC_Cycle = 0xea,
            DPI_DEC_Cycle = 0xeb
        }

        /// <summary>
        /// Raised from ReadInput after Battery_cur is updated, so handlers run on the reader
        /// thread. WPF controls they touch have to be reached through the UI dispatcher.
        /// </summary>
        public event EventHandler Handler_Battery;

        /// <summary>
        /// Sends the current SetFeatureData on a handle reopened for the selected mouse type, and
        /// stores that handle in `writeDevice`, closing the one before it. The reader thread keeps
        /// `device`. A report whose bytes 1 and 2 are both zero is never sent.
        /// </summary>
        private void WriteOutput()
        {
            // WritingCom is raised on every call and lowered only once, when ReadInput starts.
            WritingCom = true;
            // Only the first two command bytes are tested. GetProfile sends 0x52 with byte 2 left
            // at 0, and it still goes out because byte 1 is nonzero.
            if (SetFeatureData[1] == 0 && SetFeatureData[2] == 0)
            {
                // 無需操作
            }
            else
            {
                // For any other MouseType value nothing is sent, but the 10 ms pause still runs,
                // and the caller's WaitRead then times out.
                switch (DataCenter._MainWindow.MouseType)
                {
                    case MainWindow.EnumMouseType.GM51W_Mouse:
                        WriteOnNewHandle(VID_GM51W, PID_GM51W);
                        break;

                    case MainWindow.EnumMouseType.GM51W_Dongle:
                        WriteOnNewHandle(VID_GM51WD, PID_GM51WD);
                        break;
                }

                // The 10 ms pause follows every request that is sent, before the caller starts
                // waiting or builds its next report.
                Thread.Sleep(10);
            }
        }

        // Opens a new write handle into writeDevice, closes the one before it off this thread, and
        // sends SetFeatureData on writeDevice if the open worked.
        private void WriteOnNewHandle(UInt16 vid, UInt16 pid)
        {
            // The same open arguments that Init uses for `device` are passed here, so each request
            // gets a second handle to the same device instead of writing on the reader's handle.
            IntPtr handle = HID_Basic.openMyDevice_Read(vid, pid, 1, 0, 1);
            // Interlocked.Exchange swaps in the new handle and returns the previous one in one
            // atomic step, so even if two requests overlap, each old handle is handed to exactly
            // one caller to close.
            IntPtr old = Interlocked.Exchange(ref writeDevice, handle);
            // A direct read still waiting on the old handle would hold up its close, so it is
            // closed off this thread; the reply to this request reaches that read as well.
            if (old != IntPtr.Zero)
                Task.Run(() => HID_Basic.CloseDevice(old));
            // If the open fails, writeDevice is left at zero and the request is not sent, yet the
            // old handle is still closed. The caller's WaitRead then runs out its roughly two
            // seconds.
            if (handle != IntPtr.Zero)
                HID_Basic.WriteDeviceOutput(writeDevice, SetFeatureData, 65);
        }

        /// <summary>
        /// Loops on Thread_ReadInput, reading one report from `device` per pass. It switches on
        /// byte 1 and then byte 2, copies fields into MouseData[Profile], Version or Battery_cur,
        /// and raises the flag a waiting request is polling.
        /// </summary>
        public void ReadInput()
        {
            try
            {
                WritingCom = false;

                // The buffer is cleared once, before the first read. Later reports overwrite it in
                // place.
                Array.Clear(GetFeatureData, 0, 65);
                EventArgs e = EventArgs.Empty;
                // The loop has no exit condition. It ends only when something inside throws, which
                // lands in the catch below.
                while (true)
                {
                    // `device` is read from the field on each pass, so a handle reopened by a
                    // later Init is used by this same thread. GetFeatureData is also the buffer
                    // the direct-read paths fill.
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);

                    switch (GetFeatureData[1])
                    {
                        // Only byte 2 values 0x80 and 0x00 raise a flag. The 0x41/0x03 request
                        // that Reset sends gets a reply that raises neither.
                        case 0x41:
                            if (GetFeatureData[2] == 0x80)
                                bEn = true;
                            else if (GetFeatureData[2] == 0x00)
                                bDis = true;
                            break;

                        case 0x12:
                            if (GetFeatureData[2] == 0x20)
                            {
                                // Bytes 11, 15, 17, 21 and 23 are taken as single characters with
                                // dots inserted. For example, bytes '1', '0', '2', '0', '5' give
                                // "1.02.05".
                                Version = Convert.ToChar(GetFeatureData[11]) + "." +
                                    Convert.ToChar(GetFeatureData[15]) +
                                    Convert.ToChar(GetFeatureData[17]) + "." +
                                    Convert.ToChar(GetFeatureData[21]) +
                                    Convert.ToChar(GetFeatureData[23]);
                                bVer = true;
                            }
                            break;

                        case 0x50:
                            if (GetFeatureData[2] == 0x55)
                            {
                                // The reader sleeps 100 ms before raising bSave, so the waiting
                                // Save is held that long and no new report is read in the
                                // meantime. The reset branch below does the same.
                                Thread.Sleep(100);
                                bSave = true;
                            }
                            else if (GetFeatureData[2] == 0x10)
                            {
                                Thread.Sleep(100);
                                bReset = true;
                            }
                            break;

                        case 0x51:
                            switch (GetFeatureData[2])
                            {
                                // Write acknowledgements under 0x51 are told apart by byte 2
                                // alone. A byte 2 value not listed here raises no flag, so its
                                // waiter runs into the timeout.
                                case 0x00: bProfile_W = true; break;
                                case 0x18: bMacroIndex_W = true; break;
                                case 0x20: bButton_W = true; break;
                                case 0x40: bSensor_W = true; break;
                                case 0xf0: bPollingRate_W = true; break;
                                case 0x90: bLEDSleepMode_W = true; break;

                                case 0x98:
                                    // SetDongleConnect reads its replies directly. The flag is
                                    // raised after it, so the waiting caller sends nothing into
                                    // the shared buffers while it runs.
                                    SetDongleConnect();
                                    bPollingRate_W = true;
                                    break;

                                // Only sub-code 0x01 in byte 3 is acknowledged. Any other 0x94
                                // write reply raises nothing.
                                case 0x94:
                                    switch (GetFeatureData[3])
                                    {
                                        case 0x01: bGearMode_W = true; break;
                                    }
                                    break;
                            }
                            break;
                        case 0x52:
                            switch (GetFeatureData[2])
                            {
                                case 0x00:
                                    // Profile indexes the three-entry MouseData array. A reply
                                    // with byte 5 above 2 makes the next MouseData[Profile] access
                                    // throw, which ends this loop through the catch.
                                    Profile = GetFeatureData[5];
                                    bProfile_R = true;
                                    break;

                                case 0x18:
                                    switch (GetFeatureData[5])
                                    {
                                        // Byte 5 of the reply, 0xb0 to 0xb4, picks button 0 to 4,
                                        // and byte 3 is stored as that button's macro index. For
                                        // example, byte 5 0xb2 with byte 3 7 sets ButtonData[2]
                                        // and ButtonData_CurrentMacro[2] to 7.
                                        case 0xb0: MouseData[Profile].ButtonData[0] = MouseData[Profile].ButtonData_CurrentMacro[0] = GetFeatureData[3]; break;
                                        case 0xb2: MouseData[Profile].ButtonData[2] = MouseData[Profile].ButtonData_CurrentMacro[2] = GetFeatureData[3]; break;
                                        case 0xb1: MouseData[Profile].ButtonData[1] = MouseData[Profile].ButtonData_CurrentMacro[1] = GetFeatureData[3]; break;
                                        case 0xb4: MouseData[Profile].ButtonData[4] = MouseData[Profile].ButtonData_CurrentMacro[4] = GetFeatureData[3]; break;
                                        case 0xb3: MouseData[Profile].ButtonData[3] = MouseData[Profile].ButtonData_CurrentMacro[3] = GetFeatureData[3]; break;
                                    }
                                    // The flag is raised even when byte 5 matches no button, so
                                    // GetButtonData moves on after every index it queries.
                                    bMacroIndex_R = true;
                                    break;

                                case 0x20:
                                    {
                                        // Taking byte 3 modulo 176 maps both plain indexes and
                                        // 0xb0-based button codes to a slot: 0xb1 (177) gives 1,
                                        // and 0x03 gives 3.
                                        int iIndex = GetFeatureData[3] % 176;
                                        switch (GetFeatureData[5])
                                        {
                                            // 0xff restores the button's default code, and a
                                            // stored 0x00 becomes 0xff. This undoes SetButton,
                                            // which sends a Target of 0xff as 0: the UI value 0xff
                                            // goes out as 0 and comes back as 0xff.
                                            case 0xff: MouseData[Profile].ButtonData_Temp[iIndex] = MouseData[Profile].ButtonRealCode[iIndex]; break;
                                            case 0x00: MouseData[Profile].ButtonData_Temp[iIndex] = 0xff; break;
                                            default: MouseData[Profile].ButtonData_Temp[iIndex] = GetFeatureData[5]; break;
                                        }
                                        bButton_R = true;
                                    }
                                    break;

                                case 0x40:
                                    // The reply lays out the sensor block the way SetSensor writes
                                    // it: level in byte 5, five DPI values in bytes 7 to 11, five
                                    // zoom values in bytes 17 to 21, lift plus angle snap in byte
                                    // 23, and motion sync plus gear in byte 24.
                                    MouseData[Profile].DPILevel_cur = GetFeatureData[5];
                                    for (int i = 0; i < 5; i++)
                                    {
                                        MouseData[Profile].DPIData[i] = GetFeatureData[i + 7];
                                        MouseData[Profile].DPIData_Zoom[i] = GetFeatureData[i + 7 + 10];
                                    }

                                    if (GetFeatureData[23] == 0x03 ||
                                        GetFeatureData[23] == 0x05)
                                        MouseData[Profile].AngleSnap = 1;
                                    // Lift is byte 23 minus AngleSnap, the inverse of SetSensor's
                                    // sum. For example, byte 23 of 3 with AngleSnap 1 gives Lift
                                    // 2, matching a Lift_temp of 2 plus an AngleSnap_temp of 1
                                    // sent earlier.
                                    MouseData[Profile].Lift = (byte)(GetFeatureData[23] - MouseData[Profile].AngleSnap);

                                    // SetSensor puts 8 for motion sync plus GearMode in byte 24,
                                    // so any value of 8 or more reads as motion sync on. For
                                    // example, 0x0B gives 1. The gear part is not taken from this
                                    // byte here.
                                    if (GetFeatureData[0x18] >= 0x08)
                                        MouseData[Profile].MotionSync = 1;
                                    else
                                        MouseData[Profile].MotionSync = 0;
                                    bSensor_R = true;
                                    break;

                                case 0xf0:
                                    MouseData[Profile].PollingRate = GetFeatureData[5];
                                    bPollingRate_R = true;
                                    break;

                                case 0x98:
                                    // The polling-rate read through the receiver also relinks it.
                                    // SetDongleConnect runs before the flag is raised, so
                                    // GetPollingRate's wait covers that whole exchange.
                                    MouseData[Profile].PollingRate = GetFeatureData[5];
                                    SetDongleConnect();
                                    bPollingRate_R = true;
                                    break;

                                case 0x90:
                                    MouseData[Profile].LEDSleepMode = GetFeatureData[5];
                                    bLEDSleepMode_R = true;
                                    break;

                                case 0x97:
                                    // On a direct connection the battery level comes from byte 5
                                    // of the 0x52/0x97 reply. The 0x0f/0x20 branch further down
                                    // reads it from another byte.
                                    Battery_cur = GetFeatureData[5];
                                    bBattery_R = true;
                                    Handler_Battery?.Invoke(this, e);
                                    break;

                                // Byte 3 selects the item. 0x01 fills GearMode, and 0x03 puts one
                                // DPI value into slot 0 of both DPIData and DPIData_Zoom. Any
                                // other sub-code raises no flag.
                                case 0x94:
                                    switch (GetFeatureData[3])
                                    {
                                        case 0x01:
                                            MouseData[Profile].GearMode = GetFeatureData[5];
                                            bGearMode_R = true;
                                            break;

                                        case 0x03:
                                            MouseData[Profile].DPIData[0] = GetFeatureData[5];
                                            MouseData[Profile].DPIData_Zoom[0] = GetFeatureData[5];
                                            bDPIValue_R = true;
                                            break;
                                    }
                                    break;
                            }
                            break;

                        case 0x53:
                            // The first macro block (0x10) and the following blocks (0x11) both
                            // raise bMacro_R. Only a reply with byte 2 of 0x00 raises bMacro_W.
                            if (GetFeatureData[2] == 0x10 || GetFeatureData[2] == 0x11) bMacro_R = true;
                            else if (GetFeatureData[2] == 0x00) bMacro_W = true;
                            break;

                        case 0x0f:
                            switch (GetFeatureData[2])
                            {
                                case 0x20:
                                    bBattery_R = true;
                                    // The level sits in byte 15 here, and a set top bit is
                                    // stripped. For example, 0xE4 becomes 0xE4 − 0x80 = 0x64, that
                                    // is 100.
                                    Battery_cur = GetFeatureData[15];
                                    if (Battery_cur >= 0x80)
                                    {
                                        Battery_cur -= 0x80;
                                    }
                                    Handler_Battery?.Invoke(this, e);
                                    break;

                                // This is the reply to the 0x0f/0x29 request that
                                // SetDongleDisConnect waits for.
                                case 0x29: bDongleConnect_W = true; break;
                            }
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                // The log shows bytes 0 and 1 of the last request sent, in decimal, not of the
                // report that was being handled.
                DataCenter._MainWindow.WriteLog("ReadInput : " + SetFeatureData[0] + " / " + SetFeatureData[1] + " : " + e.Message);
            }
        }

        /// <summary>
        /// Polls the flag once per Thread.Sleep(1) for up to 2000 rounds. On Windows a 1 ms sleep
        /// often lasts longer, so the real limit is two seconds or more. Callers get no result
        /// telling a reply from a timeout.
        /// </summary>
        private void WaitRead(ref bool b)
        {
            int t = 0;
            while (!b)
            {
                Thread.Sleep(1);
                t++;
                if (t >= 2000)
                {
                    break;
                }
            }
            // The flag is lowered on both outcomes. A reply that arrives after the timeout raises
            // it again, and the next WaitRead on that flag then returns at once.
            b = false;
        }

        public bool IsDeviceConnect()
        {
            // The four pairs are tried in this order, and the first one reported with 1 ends the
            // check as true.
            if (HID_Basic.IsDeviceConnect(VID_GM51W, PID_GM51W, 0, 0) == 1) return true;
            if (HID_Basic.IsDeviceConnect(VID_GM51W_1, PID_GM51W_1, 0, 0) == 1) return true;
            if (HID_Basic.IsDeviceConnect(VID_GM51WD, PID_GM51WD, 0, 0) == 1) return true;
            if (HID_Basic.IsDeviceConnect(VID_GM51WD_1, PID_GM51WD_1, 0, 0) == 1) return true;
            return false;
        }

        /// <summary>
        /// Appends references to the existing arrays rather than copies. Every call adds another 30
        /// entries per list, so a second call would leave 60, each array listed twice. GetMacro and
        /// SetMacroData index MacroData, so they need this to have run first.
        /// </summary>
        public void MacroDataToList()
        {

            MacroData.Add(MacroData_1);
            MacroData.Add(MacroData_2);
            MacroData.Add(MacroData_3);
            MacroData.Add(MacroData_4);
            MacroData.Add(MacroData_5);

            MacroData.Add(MacroData_6);
            MacroData.Add(MacroData_7);
            MacroData.Add(MacroData_8);
            MacroData.Add(MacroData_9);
            MacroData.Add(MacroData_10);

            MacroData.Add(MacroData_11);
            MacroData.Add(MacroData_12);
            MacroData.Add(MacroData_13);
            MacroData.Add(MacroData_14);
            MacroData.Add(MacroData_15);

            MacroData.Add(MacroData_16);
            MacroData.Add(MacroData_17);
            MacroData.Add(MacroData_18);
            MacroData.Add(MacroData_19);
            MacroData.Add(MacroData_20);


            MacroData.Add(MacroData_21);
            MacroData.Add(MacroData_22);
            MacroData.Add(MacroData_23);
            MacroData.Add(MacroData_24);
            MacroData.Add(MacroData_25);
            MacroData.Add(MacroData_26);
            MacroData.Add(MacroData_27);
            MacroData.Add(MacroData_28);
            MacroData.Add(MacroData_29);
            MacroData.Add(MacroData_30);

            MacroData_temp1.Add(MacroData_1_temp1);
            MacroData_temp1.Add(MacroData_2_temp1);
            MacroData_temp1.Add(MacroData_3_temp1);
            MacroData_temp1.Add(MacroData_4_temp1);
            MacroData_temp1.Add(MacroData_5_temp1);

            MacroData_temp1.Add(MacroData_6_temp1);
            MacroData_temp1.Add(MacroData_7_temp1);
            MacroData_temp1.Add(MacroData_8_temp1);
            MacroData_temp1.Add(MacroData_9_temp1);
            MacroData_temp1.Add(MacroData_10_temp1);

            MacroData_temp1.Add(MacroData_11_temp1);
            MacroData_temp1.Add(MacroData_12_temp1);
            MacroData_temp1.Add(MacroData_13_temp1);
            MacroData_temp1.Add(MacroData_14_temp1);
            MacroData_temp1.Add(MacroData_15_temp1);

            MacroData_temp1.Add(MacroData_16_temp1);
            MacroData_temp1.Add(MacroData_17_temp1);
            MacroData_temp1.Add(MacroData_18_temp1);
            MacroData_temp1.Add(MacroData_19_temp1);
            MacroData_temp1.Add(MacroData_20_temp1);


            MacroData_temp1.Add(MacroData_21_temp1);
            MacroData_temp1.Add(MacroData_22_temp1);
            MacroData_temp1.Add(MacroData_23_temp1);
            MacroData_temp1.Add(MacroData_24_temp1);
            MacroData_temp1.Add(MacroData_25_temp1);
            MacroData_temp1.Add(MacroData_26_temp1);
            MacroData_temp1.Add(MacroData_27_temp1);
            MacroData_temp1.Add(MacroData_28_temp1);
            MacroData_temp1.Add(MacroData_29_temp1);
            MacroData_temp1.Add(MacroData_30_temp1);

            MacroData_temp2.Add(MacroData_1_temp2);
            MacroData_temp2.Add(MacroData_2_temp2);
            MacroData_temp2.Add(MacroData_3_temp2);
            MacroData_temp2.Add(MacroData_4_temp2);
            MacroData_temp2.Add(MacroData_5_temp2);

            MacroData_temp2.Add(MacroData_6_temp2);
            MacroData_temp2.Add(MacroData_7_temp2);
            MacroData_temp2.Add(MacroData_8_temp2);
            MacroData_temp2.Add(MacroData_9_temp2);
            MacroData_temp2.Add(MacroData_10_temp2);

            MacroData_temp2.Add(MacroData_11_temp2);
            MacroData_temp2.Add(MacroData_12_temp2);
            MacroData_temp2.Add(MacroData_13_temp2);
            MacroData_temp2.Add(MacroData_14_temp2);
            MacroData_temp2.Add(MacroData_15_temp2);

            MacroData_temp2.Add(MacroData_16_temp2);
            MacroData_temp2.Add(MacroData_17_temp2);
            MacroData_temp2.Add(MacroData_18_temp2);
            MacroData_temp2.Add(MacroData_19_temp2);
            MacroData_temp2.Add(MacroData_20_temp2);


            MacroData_temp2.Add(MacroData_21_temp2);
            MacroData_temp2.Add(MacroData_22_temp2);
            MacroData_temp2.Add(MacroData_23_temp2);
            MacroData_temp2.Add(MacroData_24_temp2);
            MacroData_temp2.Add(MacroData_25_temp2);
            MacroData_temp2.Add(MacroData_26_temp2);
            MacroData_temp2.Add(MacroData_27_temp2);
            MacroData_temp2.Add(MacroData_28_temp2);
            MacroData_temp2.Add(MacroData_29_temp2);
            MacroData_temp2.Add(MacroData_30_temp2);

            MacroData_temp3.Add(MacroData_1_temp3);
            MacroData_temp3.Add(MacroData_2_temp3);
            MacroData_temp3.Add(MacroData_3_temp3);
            MacroData_temp3.Add(MacroData_4_temp3);
            MacroData_temp3.Add(MacroData_5_temp3);

            MacroData_temp3.Add(MacroData_6_temp3);
            MacroData_temp3.Add(MacroData_7_temp3);
            MacroData_temp3.Add(MacroData_8_temp3);
            MacroData_temp3.Add(MacroData_9_temp3);
            MacroData_temp3.Add(MacroData_10_temp3);

            MacroData_temp3.Add(MacroData_11_temp3);
            MacroData_temp3.Add(MacroData_12_temp3);
            MacroData_temp3.Add(MacroData_13_temp3);
            MacroData_temp3.Add(MacroData_14_temp3);
            MacroData_temp3.Add(MacroData_15_temp3);

            MacroData_temp3.Add(MacroData_16_temp3);
            MacroData_temp3.Add(MacroData_17_temp3);
            MacroData_temp3.Add(MacroData_18_temp3);
            MacroData_temp3.Add(MacroData_19_temp3);
            MacroData_temp3.Add(MacroData_20_temp3);


            MacroData_temp3.Add(MacroData_21_temp3);
            MacroData_temp3.Add(MacroData_22_temp3);
            MacroData_temp3.Add(MacroData_23_temp3);
            MacroData_temp3.Add(MacroData_24_temp3);
            MacroData_temp3.Add(MacroData_25_temp3);
            MacroData_temp3.Add(MacroData_26_temp3);
            MacroData_temp3.Add(MacroData_27_temp3);
            MacroData_temp3.Add(MacroData_28_temp3);
            MacroData_temp3.Add(MacroData_29_temp3);
            MacroData_temp3.Add(MacroData_30_temp3);

            MacroData_temp4.Add(MacroData_1_temp4);
            MacroData_temp4.Add(MacroData_2_temp4);
            MacroData_temp4.Add(MacroData_3_temp4);
            MacroData_temp4.Add(MacroData_4_temp4);
            MacroData_temp4.Add(MacroData_5_temp4);

            MacroData_temp4.Add(MacroData_6_temp4);
            MacroData_temp4.Add(MacroData_7_temp4);
            MacroData_temp4.Add(MacroData_8_temp4);
            MacroData_temp4.Add(MacroData_9_temp4);
            MacroData_temp4.Add(MacroData_10_temp4);

            MacroData_temp4.Add(MacroData_11_temp4);
            MacroData_temp4.Add(MacroData_12_temp4);
            MacroData_temp4.Add(MacroData_13_temp4);
            MacroData_temp4.Add(MacroData_14_temp4);
            MacroData_temp4.Add(MacroData_15_temp4);

            MacroData_temp4.Add(MacroData_16_temp4);
            MacroData_temp4.Add(MacroData_17_temp4);
            MacroData_temp4.Add(MacroData_18_temp4);
            MacroData_temp4.Add(MacroData_19_temp4);
            MacroData_temp4.Add(MacroData_20_temp4);


            MacroData_temp4.Add(MacroData_21_temp4);
            MacroData_temp4.Add(MacroData_22_temp4);
            MacroData_temp4.Add(MacroData_23_temp4);
            MacroData_temp4.Add(MacroData_24_temp4);
            MacroData_temp4.Add(MacroData_25_temp4);
            MacroData_temp4.Add(MacroData_26_temp4);
            MacroData_temp4.Add(MacroData_27_temp4);
            MacroData_temp4.Add(MacroData_28_temp4);
            MacroData_temp4.Add(MacroData_29_temp4);
            MacroData_temp4.Add(MacroData_30_temp4);

            MacroData_temp5.Add(MacroData_1_temp5);
            MacroData_temp5.Add(MacroData_2_temp5);
            MacroData_temp5.Add(MacroData_3_temp5);
            MacroData_temp5.Add(MacroData_4_temp5);
            MacroData_temp5.Add(MacroData_5_temp5);

            MacroData_temp5.Add(MacroData_6_temp5);
            MacroData_temp5.Add(MacroData_7_temp5);
            MacroData_temp5.Add(MacroData_8_temp5);
            MacroData_temp5.Add(MacroData_9_temp5);
            MacroData_temp5.Add(MacroData_10_temp5);

            MacroData_temp5.Add(MacroData_11_temp5);
            MacroData_temp5.Add(MacroData_12_temp5);
            MacroData_temp5.Add(MacroData_13_temp5);
            MacroData_temp5.Add(MacroData_14_temp5);
            MacroData_temp5.Add(MacroData_15_temp5);

            MacroData_temp5.Add(MacroData_16_temp5);
            MacroData_temp5.Add(MacroData_17_temp5);
            MacroData_temp5.Add(MacroData_18_temp5);
            MacroData_temp5.Add(MacroData_19_temp5);
            MacroData_temp5.Add(MacroData_20_temp5);


            MacroData_temp5.Add(MacroData_21_temp5);
            MacroData_temp5.Add(MacroData_22_temp5);
            MacroData_temp5.Add(MacroData_23_temp5);
            MacroData_temp5.Add(MacroData_24_temp5);
            MacroData_temp5.Add(MacroData_25_temp5);
            MacroData_temp5.Add(MacroData_26_temp5);
            MacroData_temp5.Add(MacroData_27_temp5);
            MacroData_temp5.Add(MacroData_28_temp5);
            MacroData_temp5.Add(MacroData_29_temp5);
            MacroData_temp5.Add(MacroData_30_temp5);
        }


        /// <summary>
        /// 初始化设备
        /// </summary>
        /// <returns>装置參數</returns>
        public bool Init()
        {
            // A MouseType other than the two listed leaves `device` as it was, which is zero on a
            // first call, and Init then returns false.
            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM51W_Mouse) device = HID_Basic.openMyDevice_Read(VID_GM51W, PID_GM51W, 1, 0, 1);
            else if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM51W_Dongle) device = HID_Basic.openMyDevice_Read(VID_GM51WD, PID_GM51WD, 1, 0, 1);
            if (device != IntPtr.Zero)
            {
                // MouseData and the macro lists are set up on a pool thread while Init starts the
                // reader and returns. A caller using them straight after Init may run before this
                // task has finished.
                Task.Run(() =>
                {
                    MouseData[0] = new GM51W_Strust();
                    MouseData[1] = new GM51W_Strust();
                    MouseData[2] = new GM51W_Strust();
                    // 用於比對DPILevel
                    for (int i = 0; i < 3; i++)
                    {
                        // These are the same DPIData_temp defaults that Reset assigns.
                        MouseData[i].DPIData_temp[0] = 3;
                        MouseData[i].DPIData_temp[1] = 7;
                        MouseData[i].DPIData_temp[2] = 15;
                        MouseData[i].DPIData_temp[3] = 31;
                        MouseData[i].DPIData_temp[4] = 63;
                    }

                    MacroDataToList();
                });

                // 打开设备后启动读取线程
                if (Thread_ReadInput == null)
                {

                    Thread_ReadInput = new Thread(this.ReadInput);

                    Thread_ReadInput.Start();
                }

                return true;
            }
            else return false;
        }

        /// <summary>
        /// 关闭设备
        /// </summary>
        /// <returns>装置參數</returns>
        public bool CloseDevice()
        {
            // The write handle is closed and zeroed first, whatever the outcome of the check
            // below.
            HID_Basic.CloseDevice(writeDevice);
            writeDevice = IntPtr.Zero;
            UInt16 u16_VendorID = 0;
            UInt16 u16_ProductID = 0;
            UInt16 u16_VersionNumber = 0;
            // `device` is closed only if its attributes still match the GM51W or GM51WD pair.
            // Otherwise false is returned with the handle left open. The field is not reset, and
            // the reader thread is not stopped here.
            int i_reVal = HID_Basic.GetAttributes(device, ref u16_VendorID, ref u16_ProductID, ref u16_VersionNumber);
            if (i_reVal == 1 && ((u16_VendorID == VID_GM51W && u16_ProductID == PID_GM51W) || (u16_VendorID == VID_GM51WD && u16_ProductID == PID_GM51WD)))
            {
                int isuccess = HID_Basic.CloseDevice(device);
                if (isuccess == 1)
                    return true;
                else
                    return false;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 启动遥控模式
        /// </summary>
        public void EnableRemoteControl()
        {
            // GetBattery, SetProfile, Reset, GetSensor, SetSensor and SetGearMode send this
            // request first, so each of them may spend two waits.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x80;
            WriteOutput();
            WaitRead(ref bEn);
        }

        /// <summary>
        /// 关闭遥控模式
        /// </summary>
        public void DisableRemoteControl()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x00;
            WriteOutput();
            WaitRead(ref bDis);
            // After the acknowledgement or the timeout, a further 100 ms passes before returning.
            Thread.Sleep(100);
        }

        /// <summary>
        /// 将当前设置保存
        /// </summary>
        public void Save()
        {
            // While the reader thread runs, Save waits for it to raise bSave. Otherwise it reads
            // replies on the caller's thread and resends 0x50/0x55 until a reply echoes those two
            // bytes, for up to 100 resends.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x50;
            SetFeatureData[2] = 0x55;
            WriteOutput();
            // Together with WriteOutput's own pause, 20 ms pass between sending and starting to
            // wait.
            Thread.Sleep(10);
            if (Thread_ReadInput != null && Thread_ReadInput.IsAlive)
            {
                WaitRead(ref bSave);
                Thread.Sleep(100);
                return;
            }

            // The direct read uses writeDevice, the handle WriteOutput opened just before, not the
            // `device` handle.
            HID_Basic.ReadDeviceInput(writeDevice, GetFeatureData, 65);
            Thread.Sleep(10);
            int i = 0;
            while (GetFeatureData[1] != 0x50 || GetFeatureData[2] != 0x55)
            {
                Array.Clear(SetFeatureData, 0, 65);
                Array.Clear(GetFeatureData, 0, 65);
                SetFeatureData[1] = 0x50;
                SetFeatureData[2] = 0x55;
                WriteOutput();
                Thread.Sleep(10);

                HID_Basic.ReadDeviceInput(writeDevice, GetFeatureData, 65);
                Thread.Sleep(10);
                i++;
                // On giving up after the resends there is no error, since Save returns nothing.
                if (i >= 100)
                    break;
            }
            Thread.Sleep(100);
        }

        /// <summary>
        /// Links the receiver. It asks with 0x0f/0x20 until a reply echoes those bytes, copies
        /// bytes 5 to 8 of that reply into a 0x0f/0x29 request, and sends it. ReadInput calls it on
        /// the reader thread, so it writes and reads `device` itself instead of going through
        /// WriteOutput and WaitRead.
        /// </summary>
        public void SetDongleConnect()
        {
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0f;
            SetFeatureData[2] = 0x20;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            Thread.Sleep(10);

            int i = 0;
            // Each retry sends again and reads the next report. After 100 retries the loop stops,
            // whatever the last reply held.
            while (GetFeatureData[1] != 0x0f || GetFeatureData[2] != 0x20)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0f;
                SetFeatureData[2] = 0x20;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                Thread.Sleep(10);
                i++;
                if (i >= 100)
                    break;
            }

            // These four bytes come from whatever report was read last. If the retries ran out,
            // that is not a 0x0f/0x20 reply.
            byte mac_byte_1 = GetFeatureData[0x05];
            byte mac_byte_2 = GetFeatureData[0x06];
            byte mac_byte_3 = GetFeatureData[0x07];
            byte mac_byte_4 = GetFeatureData[0x08];

            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0f;
            SetFeatureData[2] = 0x29;
            SetFeatureData[0x05] = mac_byte_1;
            SetFeatureData[0x06] = mac_byte_2;
            SetFeatureData[0x07] = mac_byte_3;
            SetFeatureData[0x08] = mac_byte_4;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
            Thread.Sleep(10);
            // Remote-control mode is entered again once the link is set up. Its reply is read here
            // as well, because ReadInput, which would raise bEn, is the thread running this.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x80;
            HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
            // Reading here takes the reply off the queue, so ReadInput, which is running this
            // method, does not handle it afterwards.
            HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
        }

        public void SetDongleDisConnect()
        {
            // Sends 0x0f/0x29 with bytes 5 to 8 left at zero, unlike the request SetDongleConnect
            // builds with copied bytes. GetFWVersion and GetPollingRate send this before reading
            // through the receiver.
            Array.Clear(SetFeatureData, 0, 65);
            Array.Clear(GetFeatureData, 0, 65);
            SetFeatureData[1] = 0x0f;
            SetFeatureData[2] = 0x29;
            WriteOutput();
            WaitRead(ref bDongleConnect_W);
        }

        /// <summary>
        /// 获取固件版本号
        /// </summary>
        /// <returns>固件版本号</returns>
        public String GetFWVersion(bool IsDongle = false)
        {
            // While the reader thread runs, it takes the replies and sets Version. Otherwise replies
            // are read directly; the request is tried up to 102 times in all. The version is then
            // parsed from whatever the last reply holds.
            if (Thread_ReadInput != null && Thread_ReadInput.IsAlive)
            {
                // With the reader running, the receiver case adds only the SetDongleDisConnect
                // step before the same version request. The reader then parses the reply into
                // Version.
                if (IsDongle)
                {
                    SetDongleDisConnect();
                }
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x12;
                SetFeatureData[2] = 0x20;
                WriteOutput();
                WaitRead(ref bVer);
            }
            else if (!IsDongle)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x12;
                SetFeatureData[2] = 0x20;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                Thread.Sleep(10);

                int i = 0;
                while (GetFeatureData[1] != 0x12 || GetFeatureData[2] != 0x20)
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x12;
                    SetFeatureData[2] = 0x20;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                    Thread.Sleep(10);
                    if (i >= 100)
                        break;
                    i++;
                }
                Version = Convert.ToChar(GetFeatureData[11]) + "." +
                    Convert.ToChar(GetFeatureData[15]) +
                    Convert.ToChar(GetFeatureData[17]) + "." +
                    Convert.ToChar(GetFeatureData[21]) +
                    Convert.ToChar(GetFeatureData[23]);
            }
            else
            {
                // The receiver branch sends 0x0f/0x29 first and reads one report, which is then
                // overwritten by the version reply.
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x0f;
                SetFeatureData[2] = 0x29;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                Thread.Sleep(10);

                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x12;
                SetFeatureData[2] = 0x20;
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                Thread.Sleep(10);

                int i = 0;
                while (GetFeatureData[1] != 0x12 || GetFeatureData[2] != 0x20)
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x12;
                    SetFeatureData[2] = 0x20;
                    HID_Basic.WriteDeviceOutput(device, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                    Thread.Sleep(10);
                    if (i >= 100)
                        break;
                    i++;
                }
                Version = Convert.ToChar(GetFeatureData[11]) + "." +
                    Convert.ToChar(GetFeatureData[15]) +
                    Convert.ToChar(GetFeatureData[17]) + "." +
                    Convert.ToChar(GetFeatureData[21]) +
                    Convert.ToChar(GetFeatureData[23]);
            }
            // If the reader path timed out, this returns the previous Version, which is an empty
            // string before any version reply has arrived.
            return Version;
        }

        public void GetBattery(bool IsDongle = false)
        {
            // With bDongle fixed to true, the guarded case matches whenever IsDongle is true, so
            // the two cases cover both values.
            bool bDongle = true;

            EnableRemoteControl();

            switch (IsDongle)
            {
                case false:

                    // On a direct connection the 0x52/0x97 reply carries the level in byte 5. The
                    // receiver request below gets a 0x0f/0x20 reply, which ReadInput reads from
                    // byte 15.
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x52;
                    SetFeatureData[2] = 0x97;
                    WriteOutput();
                    WaitRead(ref bBattery_R);
                    break;
                case true when (IsDongle == bDongle):

                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x0f;
                    SetFeatureData[2] = 0x20;
                    WriteOutput();
                    WaitRead(ref bBattery_R);
                    break;
            }
        }

        /// <summary>
        /// 获取按键数据
        /// </summary>
        public void GetButtonData()
        {
            // Marks all five buttons as having no macro, so that any button the index scan below
            // does not claim stays 0xff.
            for (int i = 0; i < 5; i++) MouseData[Profile].ButtonData[i] = 0xff;
            // Asks about macro indexes 0 to 29 in turn. Each reply whose byte 5 names a button
            // writes that index into ButtonData. With no replies, the 30 waits alone can take
            // about a minute.
            for (byte i = 0; i < 30; i++)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x52;
                SetFeatureData[2] = 0x18;
                SetFeatureData[3] = i;
                WriteOutput();
                WaitRead(ref bMacroIndex_R);
            }
            // Only buttons still at 0xff get the key-mapping query, addressed by their
            // ButtonRealCode. For example, if index 4 came back naming 0xb1, button 1 keeps 4 and
            // skips this query.
            for (byte i = 0; i < 5; i++)
            {
                if (MouseData[Profile].ButtonData[i] == 0xff)
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x52;
                    SetFeatureData[2] = 0x20;
                    SetFeatureData[3] = MouseData[Profile].ButtonRealCode[i];
                    WriteOutput();
                    WaitRead(ref bButton_R);
                }
                else
                    MouseData[Profile].ButtonData_Temp[i] = MouseData[Profile].ButtonData[i];
                // Either way, ButtonData ends equal to ButtonData_Temp for each of the five
                // buttons.
                MouseData[Profile].ButtonData[i] = MouseData[Profile].ButtonData_Temp[i];
            }
        }

        /// <summary>
        /// 设置按键
        /// </summary>
        /// <param name="Source">按键代码</param>
        /// <param name="Target">指定更改为指定值</param>
        public void SetButton(byte Source, byte Target)
        {
            // 0xff is sent as 0, and ReadInput turns a stored 0 back into 0xff when reading.
            if (Target == 0xff) Target = 0;

            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x20;
            SetFeatureData[3] = Source;

            SetFeatureData[5] = Target;
            // Byte 6 marks DPI targets. For example, Target 0xea gives 1, while 0xf0 gives 0.
            SetFeatureData[6] = (byte)((Target >= (byte)DPIFunction.DPI_INC &&
                                        Target <= (byte)DPIFunction.DPI_DEC_Cycle) ?
                                       0x01 : 0x00);
            WriteOutput();
            WaitRead(ref bButton_W);
        }

        /// <summary>
        /// 设置配置文件
        /// </summary>
        /// <param name="profile">3种config</param>
        public void SetProfile(byte profile)
        {
            EnableRemoteControl();
            int t = 0;
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            // The profile goes in byte 5 with byte 2 left at 0, which ReadInput acknowledges
            // through bProfile_W.
            SetFeatureData[5] = profile;
            WriteOutput();
            WaitRead(ref bProfile_W);

            // Re-reads the profile until the reader reports the requested one, for at most 10
            // rounds. When no replies come, each round can wait about two seconds, so this loop
            // alone can take about 20 seconds.
            while (Profile != profile && t < 10)
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x52;
                WriteOutput();
                WaitRead(ref bProfile_R);
                t++;
                Thread.Sleep(10);
            }
        }

        public void GetProfile()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            WriteOutput();
            WaitRead(ref bProfile_R);
        }

        /// <summary>
        /// 恢复默认值
        /// </summary>
        public void Reset(bool IsDongle = false)
        {
            EnableRemoteControl();
            Array.Clear(SetFeatureData, 0, 65);
            // The 0x41/0x03 request is sent without waiting, because ReadInput raises no flag for
            // its reply. Only the 20 ms pause separates it from the next request.
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x03;
            WriteOutput();
            Thread.Sleep(20);

            Array.Clear(SetFeatureData, 0, 65);
            // 0x50/0x10 with byte 5 set to 1 is acknowledged through bReset, after the 100 ms
            // delay in ReadInput.
            SetFeatureData[1] = 0x50;
            SetFeatureData[2] = 0x10;
            SetFeatureData[5] = 0x01;
            WriteOutput();
            WaitRead(ref bReset);
            // All three profiles are replaced with fresh objects carrying local defaults, without
            // reading anything back from the device. The macro blocks are left untouched.
            MouseData[0] = new GM51W_Strust();
            MouseData[1] = new GM51W_Strust();
            MouseData[2] = new GM51W_Strust();
            for (int j = 0; j < 3; j++)
            {
                MouseData[j].Data_Init = true;
                MouseData[j].DPILevel_temp = 2;
                // 用於比對DPILevel
                MouseData[j].DPIData_temp[0] = 3;
                MouseData[j].DPIData_temp[1] = 7;
                MouseData[j].DPIData_temp[2] = 15;
                MouseData[j].DPIData_temp[3] = 31;
                MouseData[j].DPIData_temp[4] = 63;

                MouseData[j].AngleSnap_temp = 0;
                MouseData[j].Lift_temp = 2;
                MouseData[j].MotionSync = 0;
                MouseData[j].GearMode = 0x03;
                MouseData[j].PollingRate = 0x01;
                MouseData[j].LEDSleepMode = 0x01;
            }
            Thread.Sleep(100);
            // Button codes are restored only for the current Profile. The other two keep whatever
            // their new objects hold.
            for (int i = 0; i < 5; i++)
            {
                MouseData[Profile].ButtonData[i] = MouseData[Profile].ButtonRealCode[i];
                MouseData[Profile].ButtonData_Temp[i] = MouseData[Profile].ButtonRealCode[i];
            }
        }

        public void DisableMacro(byte Button)
        {
            // Button % 176 turns a button code into a slot, for example 0xb2 into 2. The index
            // sent is the one ReadInput last stored as that button's current macro.
            byte Index = MouseData[Profile].ButtonData_CurrentMacro[Button % 176];
            //清掉索引指向
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x18;
            SetFeatureData[3] = Index;
            SetFeatureData[5] = 0xff;
            SetFeatureData[6] = 0x3f;
            WriteOutput();
            WaitRead(ref bMacroIndex_W);
        }

        /// <summary>
        /// 设置宏按键的输入数据
        /// </summary>
        public void SetMacroIndex(byte Button)
        {
            // Here the index comes from ButtonData rather than ButtonData_CurrentMacro. Byte 5
            // carries the button code itself, and byte 6 is 0x3c instead of DisableMacro's 0x3f.
            byte Index = MouseData[Profile].ButtonData[Button % 176];
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x18;
            SetFeatureData[3] = Index;
            SetFeatureData[5] = Button;
            SetFeatureData[6] = 0x3c;
            WriteOutput();
            WaitRead(ref bMacroIndex_W);
        }

        /// <summary>
        /// 设置宏按键的输入数据
        /// </summary>
        public void SetMacroData()
        {
            // Sends GM51WMacroLength entries as packets of up to ten, each packet carrying the
            // next 40-byte MacroData block in bytes 5 to 44. No packet is waited on; each gets
            // only the 10 ms pauses.
            int t = GM51WMacroLength;
            int i = 0;
            if (t > 0)
            {
                while (t > 0)
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x53;
                    // The first packet is marked 0x00 and later ones 0x01, and byte 3 holds the
                    // entry count. For example, a length of 23 gives counts 10, 10 and 3 from
                    // MacroData[0] to MacroData[2]. The largest byte length, 255, needs 26
                    // packets, within the 30 blocks.
                    SetFeatureData[2] = (byte)(i == 0 ? 0x00 : 0x01);
                    SetFeatureData[3] = (byte)(t >= 10 ? 10 : t);
                    t -= 10;
                    for (int ii = 5; ii < 45; ii++)
                        SetFeatureData[ii] = MacroData[i][ii - 5];
                    i++;

                    WriteOutput();
                    Thread.Sleep(10);

                }
            }
            else if (t == 0)
            {
                {
                    // A length of zero still sends one packet, with count 0 and the contents of
                    // MacroData[0].
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x53;
                    SetFeatureData[2] = (byte)(i == 0 ? 0x00 : 0x01);
                    SetFeatureData[3] = (byte)(t >= 10 ? 10 : t);
                    t -= 10;
                    for (int ii = 5; ii < 45; ii++)
                        SetFeatureData[ii] = MacroData[i][ii - 5];
                    i++;

                    WriteOutput();
                    Thread.Sleep(10);

                }
            }
            //最後一筆宏指令
            Array.Clear(SetFeatureData, 0, 65);
            // The closing packet is always sent: 0x53/0x01 with count 1 and 0xfc in byte 6.
            SetFeatureData[1] = 0x53;
            SetFeatureData[2] = 0x01;
            SetFeatureData[3] = 0x01;
            SetFeatureData[6] = 0xfc;

            WriteOutput();
            Thread.Sleep(10);
        }

        /// <summary>
        /// 获取宏按键的输入数据
        /// </summary>
        public void GetMacro(byte MacroIndex)
        {
            int i;
            bool noci;

            // Clears all 30 blocks first, which throws if MacroDataToList has not filled MacroData
            // yet.
            for (int j = 0; j < 30; j++)
                Array.Clear(MacroData[j], 0, 40);

            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x18;
            //用来索引在回報模式中
            SetFeatureData[3] = MacroIndex;
            WriteOutput();
            Thread.Sleep(10);
            WaitRead(ref bMacroIndex_R);

            i = 0;
            noci = false;
            Array.Clear(MacroData[0], 0, 40);
            Array.Clear(SetFeatureData, 0, 65);
            // 0x10 asks for the first block of the macro at the index just set, ten entries at a
            // time.
            SetFeatureData[1] = 0x53;
            SetFeatureData[2] = 0x10;
            SetFeatureData[3] = 0x0a;
            WriteOutput();
            Thread.Sleep(10);
            WaitRead(ref bMacro_R);
            for (int ii = 5; ii < 45; ii++)
            {
                MacroData[0][ii - 5] = GetFeatureData[ii];
                // Every fourth byte from byte 5 starts an entry, and an entry counts only if the
                // byte after it (bytes 6, 10 and so on up to 42) is 0x3c or 0x5c. For example,
                // 0x3c at bytes 6, 10 and 14 with 0x00 at 18 gives i = 3, and reading stops.
                if ((ii - 5) % 4 == 0)
                {
                    if (GetFeatureData[ii + 1] != 0x3c && GetFeatureData[ii + 1] != 0x5c)
                    {
                        noci = true;
                        break;
                    }
                    else
                    {
                        i++;
                    }
                }
            }
            if (noci == false)
            {
                int ii = 1;
                // Further blocks are fetched with 0x11 only while every entry so far was valid.
                // This stops at the first invalid entry or after 30 blocks, which is 300 entries.
                for (; ii < 30; ii++)
                {
                    Array.Clear(MacroData[ii], 0, 40);
                    Array.Clear(SetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x53;
                    SetFeatureData[2] = 0x11;
                    SetFeatureData[3] = 0x0a;
                    WriteOutput();
                    Thread.Sleep(10);
                    WaitRead(ref bMacro_R);
                    // The block is taken from GetFeatureData once the reply has arrived.
                    for (int jj = 5; jj < 45; jj++)
                    {
                        MacroData[ii][jj - 5] = GetFeatureData[jj];
                        if ((jj - 5) % 4 == 0)
                        {
                            if (GetFeatureData[jj + 1] != 0x3c && GetFeatureData[jj + 1] != 0x5c)
                            {
                                noci = true;
                                break;
                            }
                            else
                            {
                                i++;
                            }
                        }
                    }
                    if (noci)
                        break;
                }
            }

            // The count is cut to a byte. A full 30 blocks, 300 entries, is stored as 300 − 256 =
            // 44.
            GM51WMacroLength = (byte)i;
        }

        public void send(String str)
        {
            Array.Clear(SetFeatureData, 0, 65);
            // Reads the string as hex pairs into bytes 1 onward. For example, "5220" sets byte 1
            // to 0x52 and byte 2 to 0x20. A trailing odd character is ignored, and more than 128
            // characters runs past the 65-byte buffer.
            for (int i = 0; i < str.Length / 2; i++)
            {
                string t = str[i * 2] + str[i * 2 + 1].ToString();
                SetFeatureData[i + 1] = Convert.ToByte(t, 16);
            }
            WriteOutput();
            // Prints bytes 1 to 64 as eight rows of eight, the request on the left and
            // GetFeatureData on the right. Nothing waits between sending and printing, so the
            // right side shows whatever the buffer held then.
            for (int j = 0; j < 8; j++)
            {
                for (int i = 0; i < 8; i++)
                {
                    // Values below 16 get a leading zero so that every cell is three characters
                    // wide. For example, 0x5 prints as " 05", and 0x52 is right-aligned to " 52".
                    if (SetFeatureData[j * 8 + i + 1] < 16)
                        Console.Write(String.Format(" 0{0:X}", SetFeatureData[j * 8 + i + 1]));
                    else
                        Console.Write(String.Format("{0,3:X}", SetFeatureData[j * 8 + i + 1]));
                }
                Console.Write("   |   ");
                for (int i = 0; i < 8; i++)
                {
                    if (GetFeatureData[j * 8 + i + 1] < 16)
                        Console.Write(String.Format(" 0{0:X}", GetFeatureData[j * 8 + i + 1]));
                    else
                        Console.Write(String.Format("{0,3:X}", GetFeatureData[j * 8 + i + 1]));
                }
                Console.WriteLine();
            }
            Console.WriteLine();
        }

        /// <summary>
        /// 获取传感器内容
        /// </summary>
        public void GetSensor()
        {
            EnableRemoteControl();
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x40;
            WriteOutput();
            WaitRead(ref bSensor_R);
        }

        public void GetSensor_New()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x94;
            // This request is built from the same bytes as GetGearMode's.
            SetFeatureData[3] = 0x01;

            WriteOutput();
            WaitRead(ref bSensor_R);
        }

        /// <summary>
        /// 设置鼠标DPI等感应器参数
        /// </summary>
        public void SetSensor()
        {
            EnableRemoteControl();
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x40;
            // The layout matches what ReadInput parses for 0x52/0x40: level in byte 5,
            // DPIData_temp in bytes 7 to 11 and again in 12 to 16, and zoom values in 17 to 21.
            SetFeatureData[5] = MouseData[Profile].DPILevel_temp;
            SetFeatureData[6] = 0x05;
            SetFeatureData[7] = MouseData[Profile].DPIData_temp[0];
            SetFeatureData[8] = MouseData[Profile].DPIData_temp[1];
            SetFeatureData[9] = MouseData[Profile].DPIData_temp[2];
            SetFeatureData[10] = MouseData[Profile].DPIData_temp[3];
            SetFeatureData[11] = MouseData[Profile].DPIData_temp[4];
            SetFeatureData[12] = MouseData[Profile].DPIData_temp[0];
            SetFeatureData[13] = MouseData[Profile].DPIData_temp[1];
            SetFeatureData[14] = MouseData[Profile].DPIData_temp[2];
            SetFeatureData[15] = MouseData[Profile].DPIData_temp[3];
            SetFeatureData[16] = MouseData[Profile].DPIData_temp[4];
            SetFeatureData[17] = MouseData[Profile].DPIData_Zoom_temp[0];
            SetFeatureData[18] = MouseData[Profile].DPIData_Zoom_temp[1];
            SetFeatureData[19] = MouseData[Profile].DPIData_Zoom_temp[2];
            SetFeatureData[20] = MouseData[Profile].DPIData_Zoom_temp[3];
            SetFeatureData[21] = MouseData[Profile].DPIData_Zoom_temp[4];
            // Byte 23 carries lift and angle snap as a sum. For example, Lift_temp 2 plus
            // AngleSnap_temp 1 gives 3, which ReadInput splits back into the two.
            SetFeatureData[23] = (byte)(MouseData[Profile].Lift_temp + MouseData[Profile].AngleSnap_temp);

            //若是啟動 Motion Sync 傳送值為8
            if (MouseData[Profile].MotionSync_Temp == 1)
            {
                SetFeatureData[24] = 0x08;
            }
            else
                SetFeatureData[24] = 0x00;
            //改成檔位數 : 如果是0 則是第1檔、如果是1 則是第2檔 以此類推
            SetFeatureData[24] += MouseData[Profile].GearMode;
            // With motion sync off, a GearMode of 8 or more would reach ReadInput's threshold and
            // be read back as motion sync on.
            WriteOutput();
            WaitRead(ref bSensor_W);
        }

        public void SetDPI()
        {
            // Builds the same report as SetSensor but does not send EnableRemoteControl's request
            // first.
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x40;
            SetFeatureData[5] = MouseData[Profile].DPILevel_temp;
            SetFeatureData[6] = 0x05;
            SetFeatureData[7] = MouseData[Profile].DPIData_temp[0];
            SetFeatureData[8] = MouseData[Profile].DPIData_temp[1];
            SetFeatureData[9] = MouseData[Profile].DPIData_temp[2];
            SetFeatureData[10] = MouseData[Profile].DPIData_temp[3];
            SetFeatureData[11] = MouseData[Profile].DPIData_temp[4];
            SetFeatureData[12] = MouseData[Profile].DPIData_temp[0];
            SetFeatureData[13] = MouseData[Profile].DPIData_temp[1];
            SetFeatureData[14] = MouseData[Profile].DPIData_temp[2];
            SetFeatureData[15] = MouseData[Profile].DPIData_temp[3];
            SetFeatureData[16] = MouseData[Profile].DPIData_temp[4];
            SetFeatureData[17] = MouseData[Profile].DPIData_Zoom_temp[0];
            SetFeatureData[18] = MouseData[Profile].DPIData_Zoom_temp[1];
            SetFeatureData[19] = MouseData[Profile].DPIData_Zoom_temp[2];
            SetFeatureData[20] = MouseData[Profile].DPIData_Zoom_temp[3];
            SetFeatureData[21] = MouseData[Profile].DPIData_Zoom_temp[4];
            SetFeatureData[23] = (byte)(MouseData[Profile].Lift_temp + MouseData[Profile].AngleSnap_temp);

            //若是啟動 Motion Sync 傳送值為8
            if (MouseData[Profile].MotionSync_Temp == 1)
            {
                SetFeatureData[24] = 0x08;
            }
            else
                SetFeatureData[24] = 0x00;
            //改成檔位數 : 如果是0 則是第1檔、如果是1 則是第2檔 以此類推
            SetFeatureData[24] += MouseData[Profile].GearMode;
            WriteOutput();
            WaitRead(ref bSensor_W);
        }

        public void GetDPI()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x94;
            // The reply fills slot 0 of both DPIData and DPIData_Zoom from byte 5.
            SetFeatureData[3] = 0x03;

            WriteOutput();
            WaitRead(ref bDPIValue_R);
        }

        /// <summary>
        /// 获取鼠标报告率
        /// </summary>
        public void GetPollingRate(bool IsDongle = false)
        {
            if (IsDongle)
            {
                // Through the receiver, the 0x0f/0x29 step goes first. ReadInput's handling of the
                // 0x52/0x98 reply then runs SetDongleConnect before raising the flag.
                SetDongleDisConnect();
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x52;
                SetFeatureData[2] = 0x98;

                WriteOutput();
                WaitRead(ref bPollingRate_R);
            }
            else
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x52;
                SetFeatureData[2] = 0xf0;

                WriteOutput();
                WaitRead(ref bPollingRate_R);
            }
        }

        /// <summary>
        /// 设置鼠标报告率
        /// </summary>
        public void SetPollingRate(byte pollingRate, bool IsDongle = false)
        {
            if (IsDongle)
            {
                // Unlike the receiver read, no 0x0f/0x29 request is sent first. ReadInput still
                // runs SetDongleConnect when the 0x51/0x98 acknowledgement arrives.
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x98;
                SetFeatureData[5] = pollingRate;

                WriteOutput();
                WaitRead(ref bPollingRate_W);
            }
            else
            {
                Array.Clear(SetFeatureData, 0, 65);
                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0xf0;
                SetFeatureData[5] = pollingRate;

                WriteOutput();
                WaitRead(ref bPollingRate_W);
            }
        }

        public void SetLEDSleepMode(byte SleepMode)
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x90;
            // The value sent is whatever MouseData[Profile].LEDSleepMode holds when this runs.
            SetFeatureData[5] = MouseData[Profile].LEDSleepMode;

            WriteOutput();
            WaitRead(ref bLEDSleepMode_W);
        }

        public void GetLEDSleepMode()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x90;

            WriteOutput();
            WaitRead(ref bLEDSleepMode_R);
        }

        public void GetGearMode()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x94;
            SetFeatureData[3] = 0x01;

            WriteOutput();
            WaitRead(ref bGearMode_R);
        }

        public void SetGearMode(byte Gearmode)
        {
            // Gear mode is written with sub-code 0x01 in byte 3. ReadInput acknowledges only that
            // sub-code for 0x94 writes.
            EnableRemoteControl();
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = 0x51;
            SetFeatureData[2] = 0x94;
            SetFeatureData[3] = 0x01;
            SetFeatureData[5] = Gearmode;

            WriteOutput();
            WaitRead(ref bGearMode_W);
        }

        /// <summary>
        /// Works on its own short-lived handle chosen by the type string, writing and reading
        /// directly instead of going through WriteOutput and the reader's flags. A string matching
        /// neither case does nothing.
        /// </summary>
        public void SetPowerSaving_In(string MouseType)
        {
            IntPtr dev_dg;
            switch (MouseType)
            {
                case "GM51W_Mouse":
                    IntPtr dev_gm = HID_Basic.openMyDevice_Read(VID_GM51W, PID_GM51W, 1, 0, 1);
                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x41;
                    SetFeatureData[2] = 0x80;
                    HID_Basic.WriteDeviceOutput(dev_gm, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(dev_gm, GetFeatureData, 65);
                    Thread.Sleep(10);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);

                    SetFeatureData[1] = 0x51;
                    SetFeatureData[2] = 0x98;
                    SetFeatureData[3] = 0x02;
                    SetFeatureData[5] = 0x01;
                    // The 0x51/0x98 request with byte 3 0x02 is sent without reading a reply here,
                    // followed only by a 10 ms pause.
                    HID_Basic.WriteDeviceOutput(dev_gm, SetFeatureData, 65);
                    Thread.Sleep(10);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x41;
                    SetFeatureData[2] = 0x00;
                    HID_Basic.WriteDeviceOutput(dev_gm, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(dev_gm, GetFeatureData, 65);
                    Thread.Sleep(10);

                    // The handle opened at the start of this case is closed once the 0x41/0x00
                    // reply has been read.
                    HID_Basic.CloseDevice(dev_gm);
                    break;
                case "GM51W_Dongle":
                    dev_dg = HID_Basic.openMyDevice_Read(VID_GM51WD, PID_GM51WD, 1, 0, 1);
                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    // The receiver path starts with 0x0f/0x29 and 0x41/0x80, each followed by one
                    // read, before sending the same 0x51/0x98 request as the mouse path.
                    SetFeatureData[1] = 0x0f;
                    SetFeatureData[2] = 0x29;
                    HID_Basic.WriteDeviceOutput(dev_dg, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(dev_dg, GetFeatureData, 65);
                    Thread.Sleep(10);
                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x41;
                    SetFeatureData[2] = 0x80;
                    HID_Basic.WriteDeviceOutput(dev_dg, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(dev_dg, GetFeatureData, 65);
                    Thread.Sleep(10);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);

                    SetFeatureData[1] = 0x51;
                    SetFeatureData[2] = 0x98;
                    SetFeatureData[3] = 0x02;
                    SetFeatureData[5] = 0x01;
                    HID_Basic.WriteDeviceOutput(dev_dg, SetFeatureData, 65);
                    Thread.Sleep(30);
                    int i = 0;

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x0f;
                    SetFeatureData[2] = 0x20;
                    HID_Basic.WriteDeviceOutput(dev_dg, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(dev_dg, GetFeatureData, 65);
                    i = 0;

                    // Resends 0x0f/0x20 for up to 100 retries until a reply echoes those bytes, as
                    // SetDongleConnect does.
                    while (GetFeatureData[1] != 0x0f || GetFeatureData[2] != 0x20)
                    {
                        Array.Clear(SetFeatureData, 0, 65);
                        SetFeatureData[1] = 0x0f;
                        SetFeatureData[2] = 0x20;
                        HID_Basic.WriteDeviceOutput(dev_dg, SetFeatureData, 65);
                        HID_Basic.ReadDeviceInput(dev_dg, GetFeatureData, 65);
                        Thread.Sleep(10);
                        i++;
                        if (i >= 100)
                            break;
                    }

                    MAC_1 = GetFeatureData[0x05];
                    MAC_2 = GetFeatureData[0x06];
                    MAC_3 = GetFeatureData[0x07];
                    MAC_4 = GetFeatureData[0x08];

                    // When bytes 5 to 8 are not all zero, they are sent back in 0x0f/0x29, and the
                    // 0x41/0x80 and 0x51/0x98 requests are repeated after that.
                    if (!(MAC_1 == 0x00 && MAC_2 == 0x00 && MAC_3 == 0x00 && MAC_4 == 0x00))
                    {
                        Array.Clear(SetFeatureData, 0, 65);
                        Array.Clear(GetFeatureData, 0, 65);
                        SetFeatureData[1] = 0x0f;
                        SetFeatureData[2] = 0x29;
                        SetFeatureData[0x05] = MAC_1;
                        SetFeatureData[0x06] = MAC_2;
                        SetFeatureData[0x07] = MAC_3;
                        SetFeatureData[0x08] = MAC_4;
                        HID_Basic.WriteDeviceOutput(dev_dg, SetFeatureData, 65);
                        HID_Basic.ReadDeviceInput(dev_dg, GetFeatureData, 65);
                        Thread.Sleep(10);

                        Array.Clear(SetFeatureData, 0, 65);
                        Array.Clear(GetFeatureData, 0, 65);
                        SetFeatureData[1] = 0x41;
                        SetFeatureData[2] = 0x80;
                        HID_Basic.WriteDeviceOutput(dev_dg, SetFeatureData, 65);
                        HID_Basic.ReadDeviceInput(dev_dg, GetFeatureData, 65);
                        Thread.Sleep(20);


                        Array.Clear(SetFeatureData, 0, 65);
                        Array.Clear(GetFeatureData, 0, 65);

                        SetFeatureData[1] = 0x51;
                        SetFeatureData[2] = 0x98;
                        SetFeatureData[3] = 0x02;
                        SetFeatureData[5] = 0x01;
                        HID_Basic.WriteDeviceOutput(dev_dg, SetFeatureData, 65);
                    }

                    // The closing 0x41/0x00 request runs whether or not the bytes were resent.
                    Thread.Sleep(30);
                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x41;
                    SetFeatureData[2] = 0x00;
                    HID_Basic.WriteDeviceOutput(dev_dg, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(dev_dg, GetFeatureData, 65);
                    Thread.Sleep(10);
                    HID_Basic.CloseDevice(dev_dg);
                    break;
            }
        }

        /// <summary>
        /// Follows SetPowerSaving_In but writes 0x00 in byte 5 of the 0x51/0x98 requests, and reads
        /// one report after each of them.
        /// </summary>
        public void SetPowerSaving_Out(string MouseType)
        {
            IntPtr dev_dg;
            switch (MouseType)
            {
                case "GM51W_Mouse":
                    IntPtr dev_gm = HID_Basic.openMyDevice_Read(VID_GM51W, PID_GM51W, 1, 0, 1);
                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x41;
                    SetFeatureData[2] = 0x80;
                    HID_Basic.WriteDeviceOutput(dev_gm, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(dev_gm, GetFeatureData, 65);
                    Thread.Sleep(10);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);

                    SetFeatureData[1] = 0x51;
                    SetFeatureData[2] = 0x98;
                    SetFeatureData[3] = 0x02;
                    SetFeatureData[5] = 0x00;
                    HID_Basic.WriteDeviceOutput(dev_gm, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(dev_gm, GetFeatureData, 65);
                    Thread.Sleep(10);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x41;
                    SetFeatureData[2] = 0x00;
                    HID_Basic.WriteDeviceOutput(dev_gm, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(dev_gm, GetFeatureData, 65);
                    Thread.Sleep(10);
                    HID_Basic.CloseDevice(dev_gm);
                    break;
                case "GM51W_Dongle":
                    dev_dg = HID_Basic.openMyDevice_Read(VID_GM51WD, PID_GM51WD, 1, 0, 1);
                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x0f;
                    SetFeatureData[2] = 0x29;
                    HID_Basic.WriteDeviceOutput(dev_dg, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(dev_dg, GetFeatureData, 65);
                    Thread.Sleep(10);
                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x41;
                    SetFeatureData[2] = 0x80;
                    HID_Basic.WriteDeviceOutput(dev_dg, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(dev_dg, GetFeatureData, 65);
                    Thread.Sleep(10);

                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);

                    SetFeatureData[1] = 0x51;
                    SetFeatureData[2] = 0x98;
                    SetFeatureData[3] = 0x02;
                    SetFeatureData[5] = 0x00;
                    HID_Basic.WriteDeviceOutput(dev_dg, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(dev_dg, GetFeatureData, 65);
                    Thread.Sleep(10);
                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);

                    SetFeatureData[1] = 0x0f;
                    SetFeatureData[2] = 0x20;
                    HID_Basic.WriteDeviceOutput(dev_dg, SetFeatureData, 65);
                    HID_Basic.ReadDeviceInput(dev_dg, GetFeatureData, 65);
                    Thread.Sleep(10);
                    int i = 0;

                    while (GetFeatureData[1] != 0x0f || GetFeatureData[2] != 0x20)
                    {
                        Array.Clear(SetFeatureData, 0, 65);
                        SetFeatureData[1] = 0x0f;
                        SetFeatureData[2] = 0x20;
                        HID_Basic.WriteDeviceOutput(dev_dg, SetFeatureData, 65);
                        HID_Basic.ReadDeviceInput(dev_dg, GetFeatureData, 65);
                        Thread.Sleep(10);
                        i++;
                        if (i >= 100)
                            break;
                    }

                    MAC_1 = GetFeatureData[0x05];
                    MAC_2 = GetFeatureData[0x06];
                    MAC_3 = GetFeatureData[0x07];
                    MAC_4 = GetFeatureData[0x08];

                    // On this path the resent 0x0f/0x29, 0x41/0x80, 0x51/0x98 and closing
                    // 0x41/0x00 requests all sit inside the check. With four zero bytes, the
                    // receiver handle is closed without any of them.
                    if (!(MAC_1 == 0x00 && MAC_2 == 0x00 && MAC_3 == 0x00 && MAC_4 == 0x00))
                    {
                        Array.Clear(SetFeatureData, 0, 65);
                        Array.Clear(GetFeatureData, 0, 65);
                        SetFeatureData[1] = 0x0f;
                        SetFeatureData[2] = 0x29;
                        SetFeatureData[0x05] = MAC_1;
                        SetFeatureData[0x06] = MAC_2;
                        SetFeatureData[0x07] = MAC_3;
                        SetFeatureData[0x08] = MAC_4;
                        HID_Basic.WriteDeviceOutput(dev_dg, SetFeatureData, 65);
                        HID_Basic.ReadDeviceInput(dev_dg, GetFeatureData, 65);
                        Thread.Sleep(10);

                        Array.Clear(SetFeatureData, 0, 65);
                        Array.Clear(GetFeatureData, 0, 65);
                        SetFeatureData[1] = 0x41;
                        SetFeatureData[2] = 0x80;
                        HID_Basic.WriteDeviceOutput(dev_dg, SetFeatureData, 65);
                        HID_Basic.ReadDeviceInput(dev_dg, GetFeatureData, 65);
                        Thread.Sleep(10);

                        Array.Clear(SetFeatureData, 0, 65);
                        Array.Clear(GetFeatureData, 0, 65);

                        SetFeatureData[1] = 0x51;
                        SetFeatureData[2] = 0x98;
                        SetFeatureData[3] = 0x02;
                        SetFeatureData[5] = 0x00;
                        HID_Basic.WriteDeviceOutput(dev_dg, SetFeatureData, 65);
                        HID_Basic.ReadDeviceInput(dev_dg, GetFeatureData, 65);
                        Thread.Sleep(10);

                        Array.Clear(SetFeatureData, 0, 65);
                        Array.Clear(GetFeatureData, 0, 65);
                        SetFeatureData[1] = 0x41;
                        SetFeatureData[2] = 0x00;
                        HID_Basic.WriteDeviceOutput(dev_dg, SetFeatureData, 65);
                        HID_Basic.ReadDeviceInput(dev_dg, GetFeatureData, 65);
                        Thread.Sleep(10);
                    }
                    // The receiver handle is closed on both outcomes of the check above.
                    HID_Basic.CloseDevice(dev_dg);
                    break;
            }
        }
    }
}
