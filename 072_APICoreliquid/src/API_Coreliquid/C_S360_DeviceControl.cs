/*
 * Drives a USB HID cooling device that has an LCD: it finds and opens the device, queries and sets
 * its settings, pushes sensor values, time and weather to it, switches display modes, and uploads
 * image and video files into named file nodes. Every command goes through HMI_SetInfo, which
 * builds a 63-byte frame, and WriteOutputReport, which adds report ID 0x01 to make a 64-byte
 * output report. Replies come back through HMI_GetInfo and ReadInputReport. File uploads are
 * sequenced as a node header, then a data-start frame, then 1024-byte data reports, then a
 * data-end frame. All report I/O is serialized on Lock_HID, because two System.Threading timers
 * (reconnect every 5 s, clock sync every 60 s) call into the same handle from pool threads.
 */
using System;
using PelravelHid;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;
using System.Threading;



namespace API_Coreliquid
{
    /// <summary>
    /// Holds one open device handle at a time in device. Init must succeed before any command is
    /// sent, because the report writers return false while the handle is IntPtr.Zero.
    /// </summary>
    internal class C_S360_DeviceControl
    {
        #region Constand

        /// <summary>
        /// Command byte placed at offset 2 of each frame. Where a command returns a reply, the
        /// reply code is the request code plus one, for example 0x10 to 0x11, 0x14 to 0x15, 0x20 to
        /// 0x21 and 0x52 to 0x53.
        /// </summary>
        private enum CMD
        {
            GET_DEV_ID = 0x10,
            GET_DEV_ID_R = 0x11,
            GET_DEV_INFO = 0x14,
            GET_DEV_INFO_R = 0x15,
            GET_DISPLAY_MODE = 0x52,
            GET_DISPLAY_MODE_R = 0x53,

            SET_DEV_TIME = 0x16,
            SET_LCM_DIR = 0x1a,
            SET_LCM_RESET = 0x1c,
            SEND_HOST_TIME = 0x36,

            SET_DISPLAY_MODE = 0x50,

            SEND_FILE_NODE = 0x20,
            SEND_FILE_NODE_R = 0x21,
            HMI_SEND_FILE_DATA_START = 0x22,
            HMI_SEND_FILE_DATA_END = 0x26,
            SAVE_FILE_NODE = 0x28,
            DEL_FILE_NODE = 0x2a,

            SEND_HOST_CPU_INFO = 0x30,
            SEND_HOST_FAN_SPEED = 0x32,
            SEND_HOST_FPS = 0x34,
            SEND_HOST_WEATHER = 0x38,
            SEND_HOST_MSG = 0x3a,
            SEND_HOST_GPU_INFO = 0x3c,
            SET_LCM_BACKLIGHT = 0x18,
            PLAY_MEDIA_NODE = 0x40,
            STOP_MEDIA_NODE = 0x42,
            PAUSE_MEDIA_NODE = 0x44,
        }
        /// <summary>
        /// Payload sizes in bytes for each command. HMI_SetInfo rejects any payload longer than 55
        /// bytes, because the 63-byte frame reserves 8 bytes for its header.
        /// </summary>
        private enum CMD_LENGTH
        {
            GET_DEV_ID_LENGTH = 4,
            GET_DEV_ID_R_LENGTH = 4,
            GET_DEV_INFO_LENGTH = 4,
            GET_DEV_INFO_R_LENGTH = 20,
            GET_DISPLAY_MODE_LENGTH = 1,
            GET_DISPLAY_MODE_R_LENGTH = 19,

            SET_DEV_TIME_LENGTH = 4,
            SET_LCM_DIR_LENGTH = 4,
            SET_LCM_RESET_LENGTH = 4,
            SEND_HOST_TIME_LENGTH = 12,

            SET_DISPLAY_MODE_LENGTH = 19,


            SEND_HOST_CPU_INFO_LENGTH = 32,
            SEND_HOST_FAN_SPEED_LENGTH = 4,
            SEND_HOST_FPS_LENGTH = 4,
            SEND_HOST_WEATHER_LENGTH = 50,
            SEND_HOST_MSG_LENGTH = 55,
            SEND_HOST_GPU_INFO_LENGTH = 12,
            SEND_FILE_NODE_LENGTH = 35,
            SEND_FILE_NODE_R_LENGTH = 4,
            SAVE_FILE_NODE_LENGTH = 32,
            DEL_FILE_NODE_LENGTH = 32,

            SET_LCM_BACKLIGHT_LENGTH = 4,
            PLAY_MEDIA_NODE_LENGTH = 42,
            STOP_MEDIA_NODE_LENGTH = 32,
            PAUSE_MEDIA_NODE_LENGTH = 32,
        }
        /// <summary>
        /// Status values as 16-bit codes. The low byte groups the stage (f0, f1, f2) and the high
        /// byte varies with the state (00, 01, ff).
        /// </summary>
        private enum STATUS_CODE
        {
            FW_Download_IDLE = 0x0000,
            FW_Download_OK = 0x00f0,
            FW_Download_ING = 0x01f0,
            FW_Download_FAIL = 0xfff0,

            FW_Flash_OK = 0x00f1,
            FW_Flash_ING = 0x01f1,
            FW_Flash_FAIL = 0xfff1,

            FW_Reset_OK = 0x00f2,
            FW_Reset_ING = 0x01f2,
            FW_Reset_Fail = 0xfff2,
        }

        /// <summary>
        /// Vendor IDs tried by Init and IsDeviceConnect. Enum.GetValues returns them in ascending
        /// value order.
        /// </summary>
        public enum SupportList_VID
        {
            VID = 0x0DB0,
            VID_7D26 = 0x1462,
        }

        /// <summary>
        /// Product IDs tried against each vendor ID. Init takes the first pair whose handle opens,
        /// searching in ascending value order.
        /// </summary>
        public enum SupportList
        {
            
            MS_6A04 = 0x75B6,
            MS_6A05 = 0x9BA6,
            MS_6A10 = 0xC7B2,
            MS_6A11 = 0x5259,
            MS_6A15 = 0x8DBF,
            MS_6A16 = 0xD085,
        }
        /// <summary>
        /// Numeric value is sent as the display-mode byte. The file node names used by each mode
        /// start with the matching M prefix, for example Image=1 uses M1 nodes, Banner=2 uses M2
        /// nodes and Dynamic=7 uses M7 nodes.
        /// </summary>
        internal enum enum_Modes
        {
            HWmonitor = 0,
            Image,
            Banner,
            FactoryColorTest,
            FactoryLogoTest,
            Clock,
            Weather,
            Dynamic,
        }
        internal enum enum_Screens
        {
            Pump_Fan = 0,
            Cpu_Freq,
            Cpu_Temp,
            Fps,
        }
        internal enum enum_Weathers
        {
            Sunny = 0,
            Cloud,
            Rain,
            Snow,
        }
        internal enum enum_HourFormat
        {
            Hour_12 = 0,
            Hour_24 = 1
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        public struct WeatherInfo
        {
            private byte[] city;		//char city[18];
            private byte[] country;     //char country[2];
            private float temperature;			//float temperature;
            private float minTemperature;		//float minTemperature;
            private float maxTemperature;		//float maxTemperature;
            private Int16 pressure;
            private Int16 humidity;
            private float windSpeed;
            private Int16 cloud;
            private Int16 rain;
            private Int16 snow;
        }
        /// <summary>
        /// Order defines both the index into the screenOnOff array and the 16-bit slot in
        /// SendHostHWMonitorInfo, which is the index times two. end (15) is the entry count.
        /// </summary>
        internal enum enum_HWMonitorInfo
        {
            Cpu_Freq = 0,
            Cpu_Temp,
            Gpu_Freq,
            Gpu_Usage,
            Pump_Fan,
            Raditor_Fan,
            Wator_Block_Fan,
            PSU_Fan,

            Liquid_Temp,
            Fps,
            Psu_Temp,
            Psu_OuputWattage,
            Psu_Efficiency,
            Cpu_Usage,
            Gpu_Temp,

            end,

        }

        /// <summary>
        /// Size of one HID input or output report, including its leading report ID byte.
        /// </summary>
        const int HidDataLength = 64;
        /// <summary>
        /// Size of one file-data report written by HMI_StartSendData: a report ID byte of 0x02
        /// followed by up to 1023 data bytes.
        /// </summary>
        const int HMI_PACKET_SIZE = 1024;
        #endregion


        /// <summary>
        /// Native HID handle shared by every I/O method. IntPtr.Zero means not open.
        /// </summary>
        internal IntPtr device = IntPtr.Zero;

        /// <summary>
        /// Set by Init to the vendor/product pair that opened. Both are reset to 0 at the start of
        /// each Init.
        /// </summary>
        internal ushort VID_Current = 0x0000;
        internal ushort PID_Current = 0x0000;
        /// <summary>
        /// Root folder, on the system drive, of the stock HW-monitor images uploaded by
        /// SwitchMode_HWMonitor.
        /// </summary>
        string ImagePath = Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD";
        /// <summary>
        /// Folder beside the executing assembly that holds black.mp4. The video uploaders use that
        /// file for the opposite-orientation node.
        /// </summary>
        string SwapImagePath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\Images_75B6\\";

        /// <summary>
        /// Last firmware word read by GetDeviceInfo. It is only updated when the reply code
        /// matches.
        /// </summary>
        internal uint FwVersion_Current = 0x00;

        internal string ModelName_Current = "";
        /// <summary>
        /// Set by Init from the model and the firmware low byte. When false, SwitchMode_HWMonitor
        /// forces screen entries 13 and 14 (Cpu_Usage, Gpu_Temp) off.
        /// </summary>
        internal bool IsSupportHwm1314 = false;

        private bool g_bReConnect;

        /// <summary>
        /// Scratch report buffers reused across calls. They are only touched inside Lock_HID,
        /// because timer threads and callers share them.
        /// </summary>
        private byte[] OutputReportBuffer = new byte[HidDataLength];
        private byte[] InputReportBuffer = new byte[HidDataLength];

        /// <summary>
        /// Sensor values packed by SendHostHWMonitorInfo. Only the low 16 bits of each one are
        /// sent.
        /// </summary>
        public Int32 iCpu_Freq = 0;
        public Int32 iCpu_Temp = 0;
        public Int32 iGpu_Freq = 0;
        public Int32 iGpu_Usage = 0;
        public Int32 iPump_Fan = 0;
        public Int32 iRaditor_Fan = 0;
        public Int32 iWator_Block_Fan = 0;
        public Int32 iPSU_Fan = 0;
        public Int32 iLiquid_Temp = 0;
        public Int32 iFps = 0;
        public Int32 iPsu_Temp = 0;
        public Int32 iPsu_OutputWattage = 0;
        public Int32 iPsu_Efficiency = 0;
        public Int32 iCpu_Usage = 0;
        public Int32 iGpu_Temp = 0;

        #region Event
        private bool _IsConnected = false;
        public event EventHandler OnConnectChange;
        /// <summary>
        /// Setter raises OnConnectChange only when the value actually changes. The sender argument
        /// is the new boolean value, not this object.
        /// </summary>
        public bool IsConnected
        {
            get { return _IsConnected; }
            set
            {
                if (_IsConnected == value) return;
                _IsConnected = value;
                OnConnectChange?.Invoke(value, EventArgs.Empty);
            }
        }
        #endregion

        #region delegate show image
        /// <summary>
        /// Returns true as soon as any supported vendor/product pair is reported present. For each
        /// pair it first queries with a third argument of 0 and, if that returns 0, retries with 1.
        /// It does not open a handle.
        /// </summary>
        internal static Boolean IsDeviceConnect()
        { 
            int ret = 0;

            foreach (int VID_Q in Enum.GetValues(typeof(SupportList_VID)))
            {
                foreach (int PID_Q in Enum.GetValues(typeof(SupportList)))
                {
                    ret = HID_Basic.IsDeviceConnect((ushort)VID_Q, (ushort)PID_Q, 0, 0);
                    if (ret == 0)
                        ret = HID_Basic.IsDeviceConnect((ushort)VID_Q, (ushort)PID_Q, 1, 0);
                    // A count of one or more means at least one matching device was found, so the
                    // search stops here.
                    if (ret >= 1)
                    {
                        return true;
                    }

                }
            }

            // Reached only after every pair returned less than 1, so this evaluates to false.
            return ret >= 1 ? true : false;
        }

        /// <summary>
        /// Scans all 12 vendor/product pairs (2 × 6) and opens the first one that yields a handle.
        /// It then reads the firmware word, records the IDs, picks a model name and the
        /// firmware-gated HW-monitor flag, and starts the 60-second clock sync. It returns false if
        /// no pair opens.
        /// </summary>
        internal bool Init()
        {
            VID_Current = 0;
            PID_Current = 0;
            
            foreach (int VID_Q in Enum.GetValues(typeof(SupportList_VID)))
            {
                foreach (int PID_Q in Enum.GetValues(typeof(SupportList)))
                {
                    // The handle is stored before any command is sent, because GetDeviceInfo
                    // writes through the device field.
                    device = HID_Basic.openMyDevice_Read((ushort)VID_Q, (ushort)PID_Q, 0, 0, 1);
                    if (device != IntPtr.Zero)
                    {
                        // Set before the info query so subscribers hear of the connection even if
                        // the query fails. If that query fails, fwVer stays 0 and the
                        // firmware-gated flags come out false.
                        IsConnected = true;
                        UInt32 fwVer, backLight, lcmDir, statusCode, SyncMode;
                        GetDeviceInfo(out fwVer, out backLight, out lcmDir, out statusCode, out SyncMode);

                        VID_Current = (ushort)VID_Q;
                        PID_Current = (ushort)PID_Q;
                        // Builds an eight-hex-digit key from the two IDs. For example, VID 0x0DB0
                        // and PID 0x9BA6 give "0DB09BA6". A pair that matches no branch keeps the
                        // previous ModelName_Current and IsSupportHwm1314.
                        string GUID_Q = VID_Current.ToString("X4") + PID_Current.ToString("X4");

                        if (GUID_Q == "0DB075B6")
                        {
                            ModelName_Current = "S280";
                            // Only the firmware's low byte is compared. For example, fwVer
                            // 0x0000010B has low byte 0x0B, which is at least 0x0A, so the flag is
                            // true.
                            IsSupportHwm1314 = ((fwVer & 0xff) >= 0x0a) ? true : false;
                        }
                        else if (GUID_Q == "0DB09BA6")
                        {
                            ModelName_Current = "S360";
                            IsSupportHwm1314 = ((fwVer & 0xff) >= 0x0a) ? true : false;
                        }
                        else if (GUID_Q == "14629BA6")
                        {
                            ModelName_Current = "S360(MEG)";
                            IsSupportHwm1314 = ((fwVer & 0xff) >= 0x07) ? true : false;
                        }
                        else if (GUID_Q == "0DB05259")
                        {
                            ModelName_Current = "X360";
                            IsSupportHwm1314 = ((fwVer & 0xff) >= 0x03) ? true : false;
                        }
                        else if (GUID_Q == "0DB0C7B2")
                        {
                            ModelName_Current = "X240";
                            IsSupportHwm1314 = ((fwVer & 0xff) >= 0x03) ? true : false;
                        }
                        else if (GUID_Q == "0DB08DBF")
                        {
                            ModelName_Current = "D360";
                            IsSupportHwm1314 = true;
                        }
                        else if (GUID_Q == "0DB0D085")
                        {
                            ModelName_Current = "D240";
                            IsSupportHwm1314 = true;
                        }

                        // The clock timer is started only once a device has opened. Its first tick
                        // is 60 s later.
                        Timer_ClockSync_Start();
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Stops both timers first, so no callback uses the handle while it is being closed. The
        /// connection state and handle are cleared only when the native close reports 1; otherwise
        /// they are left as they were.
        /// </summary>
        public bool CloseDevice()
        {
            Timer_ReConnect_Stop();
            Timer_ClockSync_Stop();

            int ret = HID_Basic.CloseDevice(device);
            if (ret == 1)
            {
                IsConnected = false;
                device = IntPtr.Zero;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Sends the ID request, then reads one reply report. The two out bytes are the first two
        /// payload bytes of a reply coded 0x11. Any other reply code returns false with both
        /// outputs at 0.
        /// </summary>
        public bool GetDeviceID(out byte id_Low, out byte id_High)
        {
            Boolean ret = true;

            id_Low = 0;
            id_High = 0;

            byte[] inBuf = new byte[(int)CMD_LENGTH.GET_DEV_ID_LENGTH];

            ret = HMI_SetInfo((byte)CMD.GET_DEV_ID, (int)CMD_LENGTH.GET_DEV_ID_LENGTH, inBuf);

            byte CMD_CODE;
            uint DATA_LEN;
            byte[] parameter;
            ret &= HMI_GetInfo(out CMD_CODE, out DATA_LEN, out parameter);


            // Also covers a failed read, because HMI_GetInfo leaves CMD_CODE at 0 when the frame
            // header does not match.
            if ((uint)CMD_CODE != (uint)CMD.GET_DEV_ID_R)
            {
                return false;
            }

            id_Low = (byte)(parameter[0]);
            id_High = (byte)(parameter[1]);

            return ret;
        }

        /// <summary>
        /// Requests device info and decodes five consecutive little-endian 32-bit words from the
        /// 20-byte reply: firmware, backlight, LCD direction, status and sync mode. On a wrong
        /// reply code all outputs stay 0.
        /// </summary>
        public bool GetDeviceInfo(out uint fwVer, out uint backLight, out uint lcmDir, out uint statusCode, out uint SyncMode)
        {
            Boolean ret = false;

            fwVer = 0x00;
            backLight = 0x00;
            lcmDir = 0x00;
            statusCode = 0x00;
            SyncMode = 0x00;

            byte[] inBuf = new byte[(int)CMD_LENGTH.GET_DEV_INFO_LENGTH];

            ret = HMI_SetInfo((byte)CMD.GET_DEV_INFO, (int)CMD_LENGTH.GET_DEV_INFO_LENGTH, inBuf);
            byte CMD_CODE;
            uint DATA_LEN;
            byte[] parameter;
            ret &= HMI_GetInfo(out CMD_CODE, out DATA_LEN, out parameter);

            if ((uint)CMD_CODE != (uint)CMD.GET_DEV_INFO_R)
            {
                return false;
            }

            // Little-endian assembly. For example, bytes 0B 01 00 00 give 0x0000010B.
            fwVer = (uint)(parameter[0] + (parameter[1] << 8) + (parameter[2] << 16) + (parameter[3] << 24));
            backLight = (uint)(parameter[4] + (parameter[5] << 8) + (parameter[6] << 16) + (parameter[7] << 24));
            lcmDir = (uint)(parameter[8] + (parameter[9] << 8) + (parameter[10] << 16) + (parameter[11] << 24));
            statusCode = (uint)(parameter[12] + (parameter[13] << 8) + (parameter[14] << 16) + (parameter[15] << 24));
            SyncMode = (uint)(parameter[16] + (parameter[17] << 8) + (parameter[18] << 16) + (parameter[19] << 24));

            FwVersion_Current = fwVer;

            return ret;
        }

        /// <summary>
        /// Accepts 0 to 100 inclusive and rejects anything outside that range. The value is sent as
        /// a 4-byte little-endian word; 0x18 is the SET_LCM_BACKLIGHT code.
        /// </summary>
        public bool SetBackLight(int brightness)
        {
            Boolean ret = false;

            //check brightness
            if (brightness < 0)
                return false;
            else if (brightness > 100)
                return false;

            byte[] setBuf = new byte[(int)CMD_LENGTH.SET_LCM_BACKLIGHT_LENGTH];

            setBuf[0] = (byte)(brightness & 0xff);
            setBuf[1] = (byte)((brightness >> 8) & 0xff);
            setBuf[2] = (byte)((brightness >> 16) & 0xff);
            setBuf[3] = (byte)((brightness >> 24) & 0xff);

            ret = HMI_SetInfo((byte)0x18, (int)CMD_LENGTH.SET_LCM_BACKLIGHT_LENGTH, setBuf);

            return ret;
        }

        /// <summary>
        /// Only 0, 90, 180 and 270 are accepted. For example, 270 is sent as bytes 0E 01 00 00.
        /// </summary>
        public bool SetLcmDir(int direction)
        {      
            Boolean ret = false;

            //check direction
            if ((direction != 0) && (direction != 90) && (direction != 180) && (direction != 270))
                return false;


            byte[] setBuf = new byte[(int)CMD_LENGTH.SET_LCM_DIR_LENGTH];

            setBuf[0] = (byte)(direction & 0xff);
            setBuf[1] = (byte)((direction >> 8) & 0xff);
            setBuf[2] = (byte)((direction >> 16) & 0xff);
            setBuf[3] = (byte)((direction >> 24) & 0xff);

            ret = HMI_SetInfo((byte)CMD.SET_LCM_DIR, (int)CMD_LENGTH.SET_LCM_DIR_LENGTH, setBuf);

            return ret;
        }



        /// <summary>
        /// Stores a settings file node on the device by sending a node header for the named file
        /// with length 3, followed by the 3-byte body as file data.
        /// </summary>
        public bool SaveSetting()
        {
            Boolean ret = false;

            // The file's content is the three ASCII bytes "PELRAVEL". The node name tells the
            // device which settings file to store.
            byte[] sendBuf = { (byte)'M', (byte)'S', (byte)'I' };

            // The header must precede the data, because the data transfer is written into the node
            // announced here.
            ret = HMI_SendFileNode((int)sendBuf.Length, "HMI_FW_Setting.ini");
            if (!ret)
                return false;

            ret = HMI_StartSendData(sendBuf, (uint)sendBuf.Length);
            if (!ret)
                return false;

            return ret;
        }

        /// <summary>
        /// Same two-step upload as SaveSetting, with the same 3-byte body, but targets the mode
        /// file node.
        /// </summary>
        public bool SaveMode()
        {
            Boolean ret = false;

            byte[] sendBuf = { (byte)'M', (byte)'S', (byte)'I' };

            ret = HMI_SendFileNode((int)sendBuf.Length, "HMI_FW_Mode.ini");
            if (!ret)
                return false;

            ret = HMI_StartSendData(sendBuf, (uint)sendBuf.Length);
            if (!ret)
                return false;

            return ret;
        }



        /// <summary>
        /// Sends the value 1 as a 4-byte little-endian word. The command byte 28 is decimal, which
        /// equals 0x1c (SET_LCM_RESET).
        /// </summary>
        public bool ResetMCU()
        {
            Boolean ret = false;

            int setvalue = 0x01;

            byte[] setBuf = new byte[(int)CMD_LENGTH.SET_LCM_RESET_LENGTH];

            setBuf[0] = (byte)(setvalue & 0xff);
            setBuf[1] = (byte)((setvalue >> 8) & 0xff);
            setBuf[2] = (byte)((setvalue >> 16) & 0xff);
            setBuf[3] = (byte)((setvalue >> 24) & 0xff);

            ret = HMI_SetInfo((byte)28, (int)CMD_LENGTH.SET_LCM_RESET_LENGTH, setBuf);

            return ret;
        }

        /// <summary>
        /// Sends sync mode as a text message through SendHostMsg.
        /// </summary>
        internal bool SetSyncMode(int SyncMode)
        {
            Boolean ret;

            string strCmd = "55AASETSYNCMODE##5AA5";

            // Formats the mode as two digits. For example, 3 gives "55AASETSYNCMODE035AA5", which
            // is 21 bytes and within the 46-byte message limit.
            strCmd = strCmd.Replace("##", SyncMode.ToString("D2"));

            ret = SendHostMsg(strCmd);           

            return ret;
        }
        #endregion

        #region HWMonitor
        /// <summary>
        /// Sized to enum_HWMonitorInfo.end (15 entries).
        /// </summary>
        public int[] HWMonitorInfos = new int[(int)enum_HWMonitorInfo.end];

        /// <summary>
        /// Packs the 15 sensor fields as 16-bit little-endian values at offsets 0 to 29 of a
        /// 32-byte payload, leaving bytes 30 and 31 at zero. It sends them with command 0x30.
        /// </summary>
        public bool SendHostHWMonitorInfo()
        {
            Boolean ret = false;

            if (HWMonitorInfos.Length < 1)
                return false;

            byte[] inBuff = new byte[(int)CMD_LENGTH.SEND_HOST_CPU_INFO_LENGTH];

            // Higher bits are dropped. For example, iCpu_Freq 4500 (0x1194) becomes bytes 94 11,
            // and 70000 would wrap to its low 16 bits.
            inBuff[0] = (byte)(iCpu_Freq & 0xff);
            inBuff[1] = (byte)((iCpu_Freq >> 8) & 0xff);

            inBuff[2] = (byte)(iCpu_Temp & 0xff);
            inBuff[3] = (byte)((iCpu_Temp >> 8) & 0xff);

            inBuff[4] = (byte)(iGpu_Freq & 0xff);
            inBuff[5] = (byte)((iGpu_Freq >> 8) & 0xff);

            inBuff[6] = (byte)(iGpu_Usage & 0xff);
            inBuff[7] = (byte)((iGpu_Usage >> 8) & 0xff);

            inBuff[8] = (byte)(iPump_Fan & 0xff);
            inBuff[9] = (byte)((iPump_Fan >> 8) & 0xff);

            inBuff[10] = (byte)(iRaditor_Fan & 0xff);
            inBuff[11] = (byte)((iRaditor_Fan >> 8) & 0xff);

            inBuff[12] = (byte)(iWator_Block_Fan & 0xff);
            inBuff[13] = (byte)((iWator_Block_Fan >> 8) & 0xff);

            inBuff[14] = (byte)(iPSU_Fan & 0xff);
            inBuff[15] = (byte)((iPSU_Fan >> 8) & 0xff);

            inBuff[16] = (byte)(iLiquid_Temp & 0xff);
            inBuff[17] = (byte)((iLiquid_Temp >> 8) & 0xff);

            inBuff[18] = (byte)(iFps & 0xff);
            inBuff[19] = (byte)((iFps >> 8) & 0xff);

             inBuff[20] = (byte)(iPsu_Temp & 0xff);
            inBuff[21] = (byte)((iPsu_Temp >> 8) & 0xff);

            inBuff[22] = (byte)(iPsu_OutputWattage & 0xff);
            inBuff[23] = (byte)((iPsu_OutputWattage >> 8) & 0xff);

            inBuff[24] = (byte)(iPsu_Efficiency & 0xff);
            inBuff[25] = (byte)((iPsu_Efficiency >> 8) & 0xff);

            inBuff[26] = (byte)(iCpu_Usage & 0xff);
            inBuff[27] = (byte)((iCpu_Usage >> 8) & 0xff);

            inBuff[28] = (byte)(iGpu_Temp & 0xff);
            inBuff[29] = (byte)((iGpu_Temp >> 8) & 0xff);

            ret = HMI_SetInfo((byte)CMD.SEND_HOST_CPU_INFO, (int)CMD_LENGTH.SEND_HOST_CPU_INFO_LENGTH, inBuff);

            return ret;
        }

        /// <summary>
        /// Sends three full 32-bit little-endian values in the first 12 bytes of a 32-byte payload,
        /// with the rest zero. It uses the same command code and length as SendHostHWMonitorInfo.
        /// </summary>
        public bool SendHostCpuInfo(UInt32 usage, UInt32 temperature, UInt32 frequency)
        {
            Boolean ret = false;


            byte[] inBuff = new byte[(int)CMD_LENGTH.SEND_HOST_CPU_INFO_LENGTH];

            inBuff[0] = (byte)(usage & 0x000000ff);
            inBuff[1] = (byte)((usage & 0x0000ff00) >> 8);
            inBuff[2] = (byte)((usage & 0x00ff0000) >> 16);
            inBuff[3] = (byte)((usage & 0xff000000) >> 24);

            inBuff[4] = (byte)(temperature & 0x000000ff);
            inBuff[5] = (byte)((temperature & 0x0000ff00) >> 8);
            inBuff[6] = (byte)((temperature & 0x00ff0000) >> 16);
            inBuff[7] = (byte)((temperature & 0xff000000) >> 24);

            inBuff[8] = (byte)(frequency & 0x000000ff);
            inBuff[9] = (byte)((frequency & 0x0000ff00) >> 8);
            inBuff[10] = (byte)((frequency & 0x00ff0000) >> 16);
            inBuff[11] = (byte)((frequency & 0xff000000) >> 24);

            ret = HMI_SetInfo((byte)CMD.SEND_HOST_CPU_INFO, (int)CMD_LENGTH.SEND_HOST_CPU_INFO_LENGTH, inBuff);

            return ret;
        }

        public bool SendHostFanSpeed(UInt32 speed)
        {
            Boolean ret = false;


            byte[] inBuff = new byte[(int)CMD_LENGTH.SEND_HOST_FAN_SPEED_LENGTH];

            inBuff[0] = (byte)(speed & 0x000000ff);
            inBuff[1] = (byte)((speed & 0x0000ff00) >> 8);
            inBuff[2] = (byte)((speed & 0x00ff0000) >> 16);
            inBuff[3] = (byte)((speed & 0xff000000) >> 24);

            ret = HMI_SetInfo((byte)CMD.SEND_HOST_FAN_SPEED, (int)CMD_LENGTH.SEND_HOST_FAN_SPEED_LENGTH, inBuff);

            return ret;
        }


        /// <summary>
        /// The fan-speed length constant equals the FPS length (both 4), so the payload is one
        /// 32-bit little-endian value.
        /// </summary>
        public bool SendHostFps(UInt32 fps)
        {
            Boolean ret = false;


            byte[] inBuff = new byte[(int)CMD_LENGTH.SEND_HOST_FAN_SPEED_LENGTH];

            inBuff[0] = (byte)(fps & 0x000000ff);
            inBuff[1] = (byte)((fps & 0x0000ff00) >> 8);
            inBuff[2] = (byte)((fps & 0x00ff0000) >> 16);
            inBuff[3] = (byte)((fps & 0xff000000) >> 24);

            ret = HMI_SetInfo((byte)CMD.SEND_HOST_FPS, (int)CMD_LENGTH.SEND_HOST_FAN_SPEED_LENGTH, inBuff);

            return ret;
        }

        /// <summary>
        /// Same layout as SendHostCpuInfo (usage, temperature, frequency as 32-bit little-endian),
        /// but in a 12-byte payload sent with the GPU command.
        /// </summary>
        public bool SendHostGpuInfo(UInt32 usage, UInt32 temperature, UInt32 frequency)
        {
            Boolean ret = false;


            byte[] inBuff = new byte[(int)CMD_LENGTH.SEND_HOST_GPU_INFO_LENGTH];

            inBuff[0] = (byte)(usage & 0x000000ff);
            inBuff[1] = (byte)((usage & 0x0000ff00) >> 8);
            inBuff[2] = (byte)((usage & 0x00ff0000) >> 16);
            inBuff[3] = (byte)((usage & 0xff000000) >> 24);

            inBuff[4] = (byte)(temperature & 0x000000ff);
            inBuff[5] = (byte)((temperature & 0x0000ff00) >> 8);
            inBuff[6] = (byte)((temperature & 0x00ff0000) >> 16);
            inBuff[7] = (byte)((temperature & 0xff000000) >> 24);

            inBuff[8] = (byte)(frequency & 0x000000ff);
            inBuff[9] = (byte)((frequency & 0x0000ff00) >> 8);
            inBuff[10] = (byte)((frequency & 0x00ff0000) >> 16);
            inBuff[11] = (byte)((frequency & 0xff000000) >> 24);

            ret = HMI_SetInfo((byte)CMD.SEND_HOST_GPU_INFO, (int)CMD_LENGTH.SEND_HOST_GPU_INFO_LENGTH, inBuff);

            return ret;
        }

        /// <summary>
        /// Configures HW-monitor mode from a per-entry state array of at least 15 bytes. An entry
        /// of 4 causes that entry's title and unit images to be uploaded first. Any 4 also triggers
        /// a one-time upload of two backgrounds and ten digit images. The array, possibly modified,
        /// is then sent as the screen list.
        /// </summary>
        internal bool SwitchMode_HWMonitor(byte ReflashTime, byte[] screenOnOff)
        {
            Boolean ret = true;
            Boolean IsNeedUpdateImage = false;
            String ImagePath_BackGround = ImagePath + "\\HWMonitor\\background\\";
            String ImagePath_Number = ImagePath + "\\HWMonitor\\number\\";
            String ImagePath_Title = ImagePath + "\\HWMonitor\\title\\";
            String ImagePath_Unit = ImagePath + "\\HWMonitor\\unit\\";

            // Arrays shorter than 15 are rejected before anything is sent.
            if (screenOnOff.Length < (int)enum_HWMonitorInfo.end)
                return false;

            // Writes into the caller's array, so the caller sees these two entries cleared after
            // the call.
            if (!IsSupportHwm1314)
            {
                screenOnOff[(int)enum_HWMonitorInfo.Cpu_Usage] = (byte)0;
                screenOnOff[(int)enum_HWMonitorInfo.Gpu_Temp] = (byte)0;
            }

            //Check need update image
            for (int i = 0; i < (int)enum_HWMonitorInfo.end; i++)
                if (screenOnOff[i] == 4)
                    IsNeedUpdateImage = true;


            // Switches to image slot 2 before uploading shared assets. Each upload is followed by
            // a 1 s pause, so this block alone takes at least 13 s.
            if (IsNeedUpdateImage)
            {
                ret &= SwitchMode_Image(2);
                Thread.Sleep(1000);

                ret &= UpdateFile(ImagePath_BackGround + "M0-S0-V-R0.png", "M0-S0-V-R0.png");
                Thread.Sleep(1000);

                ret &= UpdateFile(ImagePath_BackGround + "M0-S0-V-R1.png", "M0-S0-V-R1.png");
                Thread.Sleep(1000);

                //Frequency Number
                for (int i = 0; i < 10; i++)
                {
                    // Produces names M0-S0-O-R20.png through M0-S0-O-R29.png, one for each digit
                    // index 0 to 9.
                    String fileNodeName = "M0-S0-O-R2" + i + ".png";
                    ret &= UpdateFile(ImagePath_Number + fileNodeName, fileNodeName);
                    Thread.Sleep(1000);
                }
            }


            // Per-entry assets use the entry index in the node name. For example, entry 3 uploads
            // M0-S3-O-R12.png and M0-S3-O-R13.png, adding 2 s for each entry set to 4.
            for (int iScreenID = 0; iScreenID < (int)enum_HWMonitorInfo.end; iScreenID++)
            {
                String filaName_Title = $"M0-S{iScreenID}-O-R12.png";
                String filaName_Unit = $"M0-S{iScreenID}-O-R13.png";


                if (screenOnOff[iScreenID] == 4)
                {
                    ret &= UpdateFile(ImagePath_Title + filaName_Title, filaName_Title);
                    Thread.Sleep(1000);

                    ret &= UpdateFile(ImagePath_Unit + filaName_Unit, filaName_Unit);
                    Thread.Sleep(1000);
                }
                else if ((screenOnOff[iScreenID] == 1) || (screenOnOff[iScreenID] == 2) || (screenOnOff[iScreenID] == 3))
                {
                    //Nothing
				}

            }

            // Results are combined with &=, so a failed upload does not stop later steps; it only
            // makes the final result false. Count 15 fills payload bytes 3 to 17.
            ret &= SetDisplayMode((byte)enum_Modes.HWmonitor, ReflashTime, (byte)(int)enum_HWMonitorInfo.end, screenOnOff);

            return ret;
        }

        /// <summary>
        /// Reconnect timer and its callback delegate, kept in fields so they stay referenced while
        /// the timer runs.
        /// </summary>
        System.Threading.TimerCallback callback;
        System.Threading.Timer Timer_5s;

        /// <summary>
        /// Runs on a pool thread every 5 s. If the handle's attributes cannot be read, or its
        /// vendor ID is neither supported value, it marks the device disconnected. Then, if any
        /// supported device is present, it reruns Init and sets IsConnected from the result.
        /// </summary>
        public void Timer_ReConnect_Task(Object obj)
        {
            int ret = 1;
            Boolean IsSuccess;
            UInt16 VID = 0;
            UInt16 PID = 0;
            UInt16 BCD = 0;

            // Starting from 1 and applying &= means ret stays 1 only when the native call returns
            // exactly 1.
            ret &= HID_Basic.GetAttributes(device, ref VID, ref PID, ref BCD);

            if ((ret != 1) || ((VID != 0x0db0) && (VID != 0x1462)))
            {
                if (IsConnected)
                {
                    IsConnected = false;
                }


                //check device has been connect
                if (!IsDeviceConnect())
                    return;

                // Init opens a fresh handle into device and, on success, also restarts the
                // clock-sync timer.
                IsSuccess = Init();

                if (IsSuccess)
				{
                    IsConnected = true;
				}
                else
				{
                    IsConnected = false;
                }

            }

        }

        /// <summary>
        /// Disposes any previous timer first, so only one reconnect timer is active. The first tick
        /// comes 5 s after start and repeats every 5 s.
        /// </summary>
        public void Timer_ReConnect_Start()
        {
            if (Timer_5s != null)
                Timer_5s.Dispose();

            callback = new System.Threading.TimerCallback(Timer_ReConnect_Task);

            // Stops the timer, then disposes it and drops the reference, so a later Start creates
            // a new one.
            Timer_5s = new System.Threading.Timer(callback, null, 5000, 5000);
        }
        public void Timer_ReConnect_Stop()
        {
            if (Timer_5s != null)
			{
                Timer_5s.Change(-1, -1);//停止计时器
                Timer_5s.Dispose();//释放计时器资源
                Timer_5s = null;
            }
        }

        #endregion

		#region Device Handle

        /// <summary>
        /// Returns true if the current handle still reports a supported vendor ID. Otherwise it
        /// falls back to IsDeviceConnect, so true can also mean the device is present while this
        /// handle is stale.
        /// </summary>
        public bool IsHandleAvailable()
        {

            int ret = 1;
            ushort VID = 0;
            ushort PID = 0;
            ushort BCD = 0;

            // device device is still register
            ret &= HID_Basic.GetAttributes(device, ref VID, ref PID, ref BCD);

            if ((ret != 1) || ((VID != 0x0db0) && (VID != 0x1462)))
            {
                return IsDeviceConnect();
            }

            return true;
        }

        /// <summary>
        /// Clock-sync timer state. iClockHourFormat is written by SwitchMode_Clock and read on each
        /// tick.
        /// </summary>
        System.Threading.TimerCallback callback_ClockSync;
        System.Threading.Timer Timer_ClockSync;
        private int iClockHourFormat = (int)enum_HourFormat.Hour_24;

        /// <summary>
        /// Runs on a pool thread every 60 s and syncs the device clock only while the handle still
        /// answers an attribute query.
        /// </summary>
        public void Timer_ClockSync_Task(Object obj)
        {
            int ret = 1;

            ushort VID = 0;
            ushort PID = 0;
            ushort BCD = 0;

            // device device is still register
            ret &= HID_Basic.GetAttributes(device, ref VID, ref PID, ref BCD);

            if (ret == 1)
            {
                // The periodic sync uses the format SwitchMode_Clock was last given, 24-hour by
                // default.
                Sync_ClockTime(iClockHourFormat);
            }
        }

        /// <summary>
        /// Replaces any existing clock timer. The first sync happens 60 s after start, then every
        /// 60 s.
        /// </summary>
        public void Timer_ClockSync_Start()
        {
            if (Timer_ClockSync != null)
                Timer_ClockSync.Dispose();

            callback_ClockSync = new System.Threading.TimerCallback(Timer_ClockSync_Task);

            Timer_ClockSync = new System.Threading.Timer(callback_ClockSync, null, 60000, 60000);

        }
        /// <summary>
        /// Stops the timer, disposes it and clears the field. The 1 ms sleep yields briefly after
        /// disposal.
        /// </summary>
        public void Timer_ClockSync_Stop()
        {
            if (Timer_ClockSync != null)
            {
                Timer_ClockSync.Change(-1, -1);//暂停计时器

                Timer_ClockSync.Dispose();//释放计时器资源
                Timer_ClockSync = null;

                Thread.Sleep(1);
            }
        }
        #endregion

        #region delegate show image

        /// <summary>
        /// Accepts a clock type below 5 and an hour format of 0 or 1. It marks that one slot in a
        /// 5-entry screen list and remembers the format for the periodic sync. It pushes the
        /// current time, then switches to clock mode. The returned value reflects the display-mode
        /// command.
        /// </summary>
        internal bool SwitchMode_Clock(int clockType, int hourFormat)
        {
            Boolean ret = true;

            // Only the upper bounds are checked. A negative clockType would index outside the
            // array below.
            if (clockType >= 5)
                return false;
            if (hourFormat > 1)
                return false;

            byte[] screen = { 0, 0, 0, 0, 0 };
            byte slideShow = 0;

            // One-hot selection. For example, clockType 2 gives the screen list {0,0,1,0,0}.
            screen[clockType] = 1;

            iClockHourFormat = hourFormat;
            Sync_ClockTime(hourFormat);

            ret &= SetDisplayMode((byte)enum_Modes.Clock, slideShow, 5, screen);

            return ret;
        }

        /// <summary>
        /// Sends the local wall-clock time encoded as Unix seconds. Adding the UTC offset to a
        /// local DateTimeOffset and converting to Unix seconds yields the local time counted as if
        /// it were UTC. For example, 12:00 local at +08:00 is sent as the seconds for 12:00 UTC.
        /// </summary>
        internal bool Sync_ClockTime(int hourFormat)
		{
            Boolean ret = true;

            if (hourFormat > 1) // enum_HourFormat.Hour_24
                return false;

            // Clears cached time-zone data so a change to the system zone or DST rules is picked
            // up on each sync.
            TimeZoneInfo.ClearCachedData();
            var timeUtc = new DateTimeOffset(DateTime.Now);
            TimeSpan TimeZone_Offset = TimeZoneInfo.Local.GetUtcOffset(timeUtc);
            timeUtc += TimeZone_Offset;

            // Only the low 32 bits of this value reach the device in SendHostTime.
            long unixTime = timeUtc.ToUnixTimeSeconds();
            int jetLag = 0;// time zone diff
            ret &= SendHostTime(hourFormat, jetLag, unixTime);

            return ret;
        }

        /// <summary>
        /// Sends the low 32 bits of a Unix time as 4 little-endian bytes.
        /// </summary>
        private bool SetDeviceTime(long unixTime)
        {
            Boolean ret = false;
            byte[] setBuf = new byte[(int)CMD_LENGTH.SET_DEV_TIME_LENGTH];
            setBuf[0] = (byte)(unixTime & 0xff);
            setBuf[1] = (byte)((unixTime >> 8) & 0xff);
            setBuf[2] = (byte)((unixTime >> 16) & 0xff);
            setBuf[3] = (byte)((unixTime >> 24) & 0xff);

            ret = HMI_SetInfo((byte)CMD.SET_DEV_TIME, (int)CMD_LENGTH.SET_DEV_TIME_LENGTH, setBuf);

            return ret;
        }
        /// <summary>
        /// 12-byte payload: hour format as a 32-bit little-endian int, the offset as a 4-byte
        /// float, then the low 32 bits of the Unix time.
        /// </summary>
        private bool SendHostTime(int hourFormat, float jetLag, long unixTime)
        {
            Boolean ret = false;
            // BitConverter uses machine byte order, which is little-endian on x86 and x64.
            byte[] time = BitConverter.GetBytes(jetLag);
            byte[] setBuf = new byte[(int)CMD_LENGTH.SEND_HOST_TIME_LENGTH];
            setBuf[0] = (byte)(hourFormat & 0xff);
            setBuf[1] = (byte)((hourFormat >> 8) & 0xff);
            setBuf[2] = (byte)((hourFormat >> 16) & 0xff);
            setBuf[3] = (byte)((hourFormat >> 24) & 0xff);

            setBuf[4] = time[0];
            setBuf[5] = time[1];
            setBuf[6] = time[2];
            setBuf[7] = time[3];

            setBuf[8] = (byte)(unixTime & 0xff);
            setBuf[9] = (byte)((unixTime >> 8) & 0xff);
            setBuf[10] = (byte)((unixTime >> 16) & 0xff);
            setBuf[11] = (byte)((unixTime >> 24) & 0xff);

            ret = HMI_SetInfo((byte)CMD.SEND_HOST_TIME, (int)CMD_LENGTH.SEND_HOST_TIME_LENGTH, setBuf);

            return ret;
        }
        /// <summary>
        /// Switches to weather mode with one screen entry, set to 1.
        /// </summary>
        internal bool SwitchMode_Weather()
        {
            Boolean ret = false;

            byte[] screen = { 0, 0, 0, 0, 0 };
            byte slideShow = 0;
            screen[0] = 1;


            ret = SetDisplayMode((byte)enum_Modes.Weather, slideShow, 1, screen);

            return ret;
        }

        /// <summary>
        /// 0 selects one unit. Any other value, including negatives, selects the other.
        /// </summary>
        internal bool SetTemperatureUnit(int COrF)
		{
            Boolean ret;
            if(COrF == 0)
                ret = SendHostMsg("55AASETTEMP05AA5");
            else
                ret = SendHostMsg("55AASETTEMP15AA5");

            return ret;
        }
        /// <summary>
        /// Clamps each input to its range, then writes the values into a 50-byte payload with all
        /// other bytes zero: float temperature at offset 28, Int16 humidity at 42, float
        /// precipitation at 44, Int16 weather at 48. For example, a temperature of -120 is sent as
        /// -99.0.
        /// </summary>
        public bool SendHostWeather(float temperature, Int16 humidity, float probabilityPrecipitation, Int16 weather)
        {
            Boolean ret = false;
            //check threasholds
            if (temperature < -99.0f)
                temperature = -99.0f;
            if (temperature > 999.0f)
                temperature = 999.0f;
            if (humidity < 0)
                humidity = 0;
            if (humidity > 999)
                humidity = 999;
            if (probabilityPrecipitation < 0.0f)
                probabilityPrecipitation = 0.0f;
            if (probabilityPrecipitation > 999.0f)
                probabilityPrecipitation = 999.0f;
            if (weather < 0)
                weather = 0;
            if (weather > 3)
                weather = 3;

            // The float and Int16 sizes (4 and 2 bytes) set the copy lengths. The last copy ends
            // exactly at byte 49.
            byte[] inBuff = new byte[(int)CMD_LENGTH.SEND_HOST_WEATHER_LENGTH];
            byte[] temperature_in = BitConverter.GetBytes(temperature);
            byte[] humidity_in = BitConverter.GetBytes(humidity);
            byte[] probabilityPrecipitation_in = BitConverter.GetBytes(probabilityPrecipitation);
            byte[] weather_in = BitConverter.GetBytes(weather);

            Array.Copy(temperature_in, 0, inBuff, 28, temperature_in.Length);
            Array.Copy(humidity_in, 0, inBuff, 42, humidity_in.Length);
            Array.Copy(probabilityPrecipitation_in, 0, inBuff, 44, probabilityPrecipitation_in.Length);
            Array.Copy(weather_in, 0, inBuff, 48, weather_in.Length);

            ret = HMI_SetInfo((byte)CMD.SEND_HOST_WEATHER, (int)CMD_LENGTH.SEND_HOST_WEATHER_LENGTH, inBuff);

            return ret;
        }

        /// <summary>
        /// Builds the 19-byte mode payload: mode, slideshow, screen count, then count screen bytes
        /// starting at offset 3. Only 16 bytes remain after the header, so count must be 16 or
        /// less.
        /// </summary>
        internal bool SetDisplayMode(byte mode, byte slideShow, byte count, byte[] screen)
        {
            // Prevents copying past the end of the caller's array when count exceeds its length.
            if (screen.Length < count)
                return false;

            Boolean ret = false;

            byte[] setBuf = new byte[(int)CMD_LENGTH.SET_DISPLAY_MODE_LENGTH];
            setBuf[0] = mode;  //Display mode
            setBuf[1] = slideShow;  //SlideShow
            setBuf[2] = count;  //Screen On/Off counts
            Array.Copy(screen, 0, setBuf, 3, count);


            ret = HMI_SetInfo((byte)CMD.SET_DISPLAY_MODE, (int)CMD_LENGTH.SET_DISPLAY_MODE_LENGTH, setBuf);

            return ret;
        }

        /// <summary>
        /// Queries the device for a given mode and decodes the 19-byte reply into mode, slideshow,
        /// count and 16 screen bytes. It returns false unless the reply code is 0x53 and the
        /// reported length is exactly 19.
        /// </summary>
        internal bool GetDisplayMode(byte seekMmode, out byte outMode, out byte slideShow, out byte count, out byte[] screen)
        {
            Boolean ret = true;
            outMode = 0;
            slideShow = 0;
            count = 0;
            // Always 16 bytes, regardless of the count the device reports.
            screen = new byte[(int)CMD_LENGTH.GET_DISPLAY_MODE_R_LENGTH - 3];
            byte[] getBuf = new byte[(int)CMD_LENGTH.GET_DISPLAY_MODE_LENGTH];

            getBuf[0] = seekMmode;
            ret &= HMI_SetInfo((byte)CMD.GET_DISPLAY_MODE, (int)CMD_LENGTH.GET_DISPLAY_MODE_LENGTH, getBuf);


            byte CMD_CODE;
            uint DATA_LEN;
            byte[] parameter;
            ret &= HMI_GetInfo(out CMD_CODE, out DATA_LEN, out parameter);

            if (((uint)CMD_CODE != (uint)CMD.GET_DISPLAY_MODE_R) || (DATA_LEN != (int)CMD_LENGTH.GET_DISPLAY_MODE_R_LENGTH))
            {
                return false;
            }

            outMode = parameter[0];
            slideShow = parameter[1];
            count = parameter[2];

            Array.Copy(parameter, 3, screen, 0, (int)CMD_LENGTH.GET_DISPLAY_MODE_R_LENGTH - 3);


            return ret;
        }

        /// <summary>
        /// Selects one of 8 image slots (0 to 7, default 7) in image mode. It then issues play for
        /// every R0/R1 and bmp/jpg/gif/png node name of that slot at position 0,0. The result is
        /// false if any play command fails.
        /// </summary>
        internal bool SwitchMode_Image(int imageIndex = 7)
		{
            Boolean ret = false;

            byte[] screen = { 0, 0, 0, 0, 0, 0, 0, 0 };
            byte slideShow = 0;
            // An index outside 0 to 7 throws IndexOutOfRangeException here.
            screen[imageIndex] = 1;

            ret = SetDisplayMode((byte)enum_Modes.Image, slideShow, 8, screen);

            ret &= PlayMediaNode($"M1-S{imageIndex}-O-R0.bmp", 0, 0, 0, 0);
            ret &= PlayMediaNode($"M1-S{imageIndex}-O-R0.jpg", 0, 0, 0, 0);
            ret &= PlayMediaNode($"M1-S{imageIndex}-O-R0.gif", 0, 0, 0, 0);
            ret &= PlayMediaNode($"M1-S{imageIndex}-O-R0.png", 0, 0, 0, 0);
            ret &= PlayMediaNode($"M1-S{imageIndex}-O-R1.bmp", 0, 0, 0, 0);
            ret &= PlayMediaNode($"M1-S{imageIndex}-O-R1.jpg", 0, 0, 0, 0);
            ret &= PlayMediaNode($"M1-S{imageIndex}-O-R1.gif", 0, 0, 0, 0);
            ret &= PlayMediaNode($"M1-S{imageIndex}-O-R1.png", 0, 0, 0, 0);

            return ret;
        }

        /// <summary>
        /// Same as SwitchMode_Image, but plays each candidate node at position 350,350.
        /// </summary>
        internal bool SwitchMode_Video(int imageIndex = 7)
        {
            Boolean ret = false;

            byte[] screen = { 0, 0, 0, 0, 0, 0, 0, 0 };
            byte slideShow = 0;
            screen[imageIndex] = 1;

            ret = SetDisplayMode((byte)enum_Modes.Image, slideShow, 8, screen);

            ret &= PlayMediaNode($"M1-S{imageIndex}-O-R0.jpg", 350, 350, 0, 0);
            ret &= PlayMediaNode($"M1-S{imageIndex}-O-R0.bmp", 350, 350, 0, 0);
            ret &= PlayMediaNode($"M1-S{imageIndex}-O-R0.gif", 350, 350, 0, 0);
            ret &= PlayMediaNode($"M1-S{imageIndex}-O-R0.png", 350, 350, 0, 0);

			ret &= PlayMediaNode($"M1-S{imageIndex}-O-R1.jpg", 350, 350, 0, 0);
            ret &= PlayMediaNode($"M1-S{imageIndex}-O-R1.bmp", 350, 350, 0, 0);
            ret &= PlayMediaNode($"M1-S{imageIndex}-O-R1.gif", 350, 350, 0, 0);
            ret &= PlayMediaNode($"M1-S{imageIndex}-O-R1.png", 350, 350, 0, 0);

            return ret;
        }
        /// <summary>
        /// Uploads a jpg, png, bmp or gif file to the slot's R0 node for 0/180 or its R1 node for
        /// 90/270. For example, index 6, direction 90 and ".png" upload to M1-S6-O-R1.png.
        /// </summary>
        internal bool UploadImage(string fileName, int direction, int imageIndex = 7)
        {
            bool ret = true;

            string fileExt = System.IO.Path.GetExtension(fileName);

            string ImageName = $"M1-S7-V-R0" + fileExt;


            // Contains is case-sensitive, so ".JPG" is rejected.
            if ((!fileExt.Contains(".jpg")) && (!fileExt.Contains(".png")) && (!fileExt.Contains(".bmp")) && (!fileExt.Contains(".gif")))
            {
                ret = false;
                return ret;
            }

            // For any other direction the name stays at M1-S7-V-R0 plus the extension, regardless
            // of imageIndex.
            if ((direction == 0) || (direction == 180))
                ImageName = $"M1-S{imageIndex}-O-R0" + fileExt;
            else if ((direction == 90) || (direction == 270))
                ImageName = $"M1-S{imageIndex}-O-R1" + fileExt;

            ret &= UpdateFile(fileName, ImageName);
            return ret;
        }
        /// <summary>
        /// Uploads an mp4 in two steps. black.mp4 goes to the opposite-orientation node, then the
        /// user's file goes to the node matching the direction. For example, direction 90 with
        /// index 7 sends black to M1-S7-V-R0.mp4 and the file to M1-S7-V-R1.mp4.
        /// </summary>
        internal bool UploadVideo(string fileName, int direction, int imageIndex = 7)
        {
            bool ret = false;

            string fileExt = System.IO.Path.GetExtension(fileName);

            string VideoPath_Portrait = $"M1-S7-V-R0" + fileExt;
            string VideoPath_Landscape = $"M1-S7-V-R1" + fileExt;

            //only support mp4
            if (!fileExt.Contains(".mp4"))
            {
                ret = false;
                return ret;
            }

            if ((direction == 0) || (direction == 180))
            {
                VideoPath_Portrait = $"M1-S{imageIndex}-V-R0" + fileExt;
                VideoPath_Landscape = $"M1-S{imageIndex}-V-R1" + fileExt;
            }
            else if ((direction == 90) || (direction == 270))
            {
                VideoPath_Portrait = $"M1-S{imageIndex}-V-R1" + fileExt;
                VideoPath_Landscape = $"M1-S{imageIndex}-V-R0" + fileExt;
            }

            // The result of this first upload is kept and combined with the second, so both must
            // succeed for true.
            ret = UpdateFile(SwapImagePath + "\\black.mp4", VideoPath_Landscape);
            Thread.Sleep(300);//must delay 300ms for update media file

            ret &= UpdateFile(fileName, VideoPath_Portrait);
            return ret;
        }
        /// <summary>
        /// Reads the whole local file, announces a node of that byte length and name, then streams
        /// the bytes. It stops with false if the read or the node header fails.
        /// </summary>
        internal bool UpdateFile(string fileName, string NodeName)
        {
            bool ret = true;

            byte[] pBuffer;
            int pnBytesReturned;

            ret &= GetFileBuffer(fileName, out pBuffer, out pnBytesReturned);

            if (!ret)
                return false;

            ret &= HMI_SendFileNode(pnBytesReturned, NodeName);
            Thread.Sleep(1);//must delay 1ms for save file

            if (!ret)
                return false;

            ret &= HMI_StartSendData(pBuffer, (uint)pnBytesReturned);
            Thread.Sleep(1);//must delay 1ms for save file

            return ret;
        }

        /// <summary>
        /// Uploads a video or image into slot 6, then saves the matching node. For example, an
        /// image at direction 90 saves M1-S6-O-R1.png, and an mp4 at direction 0 saves
        /// M1-S6-V-R0.mp4. Directions other than 0, 90, 180 and 270 upload but save nothing.
        /// </summary>
        internal bool UploadLoadingImage(string fileName, int direction)
        {
            bool ret = true;
            string fileExt = System.IO.Path.GetExtension(fileName);

            // "V" marks video nodes and "O" marks image nodes, matching the names UploadVideo and
            // UploadImage use.
            string fileType = fileExt == ".mp4" ? "V" : "O";

            if (fileExt == ".mp4")
                ret &= UploadVideo(fileName, direction, 6);
            else
                ret &= UploadImage(fileName, direction, 6);

            Thread.Sleep(100);

            if ((direction == 0) || (direction == 180))
                ret &= SaveFileNode($"M1-S6-{fileType}-R0" + fileExt);
            else if ((direction == 90) || (direction == 270))
                ret &= SaveFileNode($"M1-S6-{fileType}-R1" + fileExt);
            Thread.Sleep(100);


            return ret;
        }
        /// <summary>
        /// Sends the node name as up to 32 ASCII bytes, zero-padded, in the SAVE_FILE_NODE payload.
        /// Longer names are rejected.
        /// </summary>
        internal bool SaveFileNode(string NodeName)
        {
            Boolean ret = false;

            byte[] inBuff = new byte[(int)CMD_LENGTH.SAVE_FILE_NODE_LENGTH];
            // Encoding.ASCII replaces non-ASCII characters with '?', so the byte count equals the
            // character count.
            byte[] saveNodeName = System.Text.Encoding.ASCII.GetBytes(NodeName);

            if (saveNodeName.Length > (int)CMD_LENGTH.SAVE_FILE_NODE_LENGTH)
            {
                return false;
            }

            Array.Copy(saveNodeName, 0, inBuff, 0, saveNodeName.Length);

            ret = HMI_SetInfo((byte)CMD.SAVE_FILE_NODE, (int)CMD_LENGTH.SAVE_FILE_NODE_LENGTH, inBuff);

            return ret;
        }

        /// <summary>
        /// 42-byte payload: zero-padded name in bytes 0 to 31, x as a 32-bit int at 32, y at 36,
        /// then the scroll direction and speed bytes at 40 and 41.
        /// </summary>
        internal bool PlayMediaNode(string NodeName, int x, int y, byte scrollDir, byte scrollSpeed)
        {
            Boolean ret = false;

            byte[] inBuff = new byte[(int)CMD_LENGTH.PLAY_MEDIA_NODE_LENGTH];
            byte[] saveNodeName = System.Text.Encoding.ASCII.GetBytes(NodeName);

            if (saveNodeName.Length > 32)
            {
                return false;
            }

            Array.Copy(saveNodeName, 0, inBuff, 0, saveNodeName.Length);

            byte[] _x = BitConverter.GetBytes(x);
            byte[] _y = BitConverter.GetBytes(y);

            Array.Copy(_x, 0, inBuff, 32, _x.Length);
            Array.Copy(_y, 0, inBuff, 36, _y.Length);

            inBuff[40] = scrollDir;
            inBuff[41] = scrollSpeed;

            ret = HMI_SetInfo((byte)CMD.PLAY_MEDIA_NODE, (int)CMD_LENGTH.PLAY_MEDIA_NODE_LENGTH, inBuff);

            return ret;
        }
        /// <summary>
        /// Sends only a zero-padded 32-byte node name. Longer names are rejected.
        /// </summary>
        internal bool StopMediaNode(string NodeName)
        {
            Boolean ret = false;

            byte[] inBuff = new byte[(int)CMD_LENGTH.STOP_MEDIA_NODE_LENGTH];
            byte[] saveNodeName = System.Text.Encoding.ASCII.GetBytes(NodeName);

            if (saveNodeName.Length > 32)
            {
                return false;
            }

            Array.Copy(saveNodeName, 0, inBuff, 0, saveNodeName.Length);

            ret = HMI_SetInfo((byte)CMD.STOP_MEDIA_NODE, (int)CMD_LENGTH.STOP_MEDIA_NODE_LENGTH, inBuff);

            return ret;
        }
        /// <summary>
        /// Same 32-byte name payload as StopMediaNode, with the pause command.
        /// </summary>
        internal bool PauseMediaNode(string NodeName)
        {
            Boolean ret = false;

            byte[] inBuff = new byte[(int)CMD_LENGTH.PAUSE_MEDIA_NODE_LENGTH];
            byte[] saveNodeName = System.Text.Encoding.ASCII.GetBytes(NodeName);

            if (saveNodeName.Length > 32)
            {
                return false;
            }

            Array.Copy(saveNodeName, 0, inBuff, 0, saveNodeName.Length);

            ret = HMI_SetInfo((byte)CMD.PAUSE_MEDIA_NODE, (int)CMD_LENGTH.PAUSE_MEDIA_NODE_LENGTH, inBuff);

            return ret;
        }
        /// <summary>
        /// Same 32-byte name payload, with the delete command.
        /// </summary>
        internal bool DeleteFileNode(string NodeName)
        {
            Boolean ret = false;

            byte[] inBuff = new byte[(int)CMD_LENGTH.DEL_FILE_NODE_LENGTH];
            byte[] saveNodeName = System.Text.Encoding.ASCII.GetBytes(NodeName);

            if (saveNodeName.Length > 32)
            {
                return false;
            }

            Array.Copy(saveNodeName, 0, inBuff, 0, saveNodeName.Length);

            ret = HMI_SetInfo((byte)CMD.DEL_FILE_NODE, (int)CMD_LENGTH.DEL_FILE_NODE_LENGTH, inBuff);

            return ret;
        }

        /// <summary>
        /// Copies an ASCII message into a zero-padded 55-byte payload. Messages over 46 bytes are
        /// rejected even though the payload has more room.
        /// </summary>
        internal bool SendHostMsg(string message)
        {
            Boolean ret = false;

            byte[] inBuff = new byte[(int)CMD_LENGTH.SEND_HOST_MSG_LENGTH];
            byte[] messageByte = System.Text.Encoding.ASCII.GetBytes(message);

            if (messageByte.Length > 46)
            {
                return false;
            }

            Array.Copy(messageByte, 0, inBuff, 0, messageByte.Length);

            ret = HMI_SetInfo((byte)CMD.SEND_HOST_MSG, (int)CMD_LENGTH.SEND_HOST_MSG_LENGTH, inBuff);

            return ret;
        }

        /// <summary>
        /// Announces an upload: a 4-byte little-endian length followed by the ASCII node name.
        /// DATA_LEN in the header counts 4 plus the name length. For example, "HMI_FW_Mode.ini" (15
        /// bytes) gives 19, while the full 55-byte buffer is still written.
        /// </summary>
        private bool HMI_SendFileNode(int fileLength, string NodeName)
        {
            Boolean ret = false;

            byte[] inBuff = new byte[55];

            inBuff[0] = (byte)(fileLength & 0xff);
            inBuff[1] = (byte)((fileLength >> 8) & 0xff);
            inBuff[2] = (byte)((fileLength >> 16) & 0xff);
            inBuff[3] = (byte)((fileLength >> 24) & 0xff);

            byte[] sendBuf = System.Text.Encoding.ASCII.GetBytes(NodeName);
            if (sendBuf.Length > 32)
            {
                return false;
            }

            Array.Copy(sendBuf, 0, inBuff, 4, sendBuf.Length);

            ret = HMI_SetInfo((byte)CMD.SEND_FILE_NODE, (UInt32)(4 + sendBuf.Length), inBuff);

            return ret;
        }

        /// <summary>
        /// Streams a buffer as file data. It sends a START frame whose DATA_LEN is the total byte
        /// count, then 1024-byte reports that each start with 0x02 and carry up to 1023 bytes. It
        /// finishes with HMI_EndSendData. A write failure inside the loop returns false at once,
        /// without the END frame.
        /// </summary>
        private bool HMI_StartSendData(byte[] lpBuffer, uint nNumberOfBytesToWrite)
        {
            Boolean ret = false;

            byte[] SetBuf = new byte[(int)CMD_LENGTH.SEND_FILE_NODE_LENGTH];
            byte[] sendBuf = new byte[HMI_PACKET_SIZE];

            // Proceeds only if g_bReConnect is set or a supported device is present; otherwise ret
            // stays false and the end path below runs.
            if ((!g_bReConnect) && (!IsDeviceConnect()))
            {
            }
            else
            {
                ret = HMI_SetInfo((byte)CMD.HMI_SEND_FILE_DATA_START, nNumberOfBytesToWrite, SetBuf);

                int Len = 0;

                while (Len < (nNumberOfBytesToWrite))
                {
                    Array.Clear(sendBuf, 0, sendBuf.Length);

                    // Chunking example: 2500 bytes are sent as 1023 + 1023 + 454, and the last
                    // report is zero-padded to 1024.
                    int iCopyLen = (int)(nNumberOfBytesToWrite - Len);

                    if (iCopyLen >= (int)(HMI_PACKET_SIZE - 1))
                        iCopyLen = (int)(HMI_PACKET_SIZE - 1);

                    sendBuf[0] = 0x02;
                    Array.Copy(lpBuffer, (int)Len, sendBuf, 1, iCopyLen);
                    Len += iCopyLen;

                    ret &= HID_Basic.WriteDeviceOutput(device, sendBuf, (uint)(sendBuf.Length)) == 1;

                    if(!ret)
                    {
                        return false;
                    }
                }
            }
            // Either way the END frame is attempted. Failure also clears g_bReConnect.
            if (!ret)
            {
                if (g_bReConnect)
                {
                }
                g_bReConnect = false;

                HMI_EndSendData();

                return false;
            }
            else
            {
                HMI_EndSendData();
                return true;
            }
        }

        /// <summary>
        /// Sends the END frame with DATA_LEN 0 and a zero payload. It returns false when the device
        /// check fails or the write fails, clearing g_bReConnect in that case.
        /// </summary>
        private bool HMI_EndSendData()
        {
            UInt32 flashCodeBuffer = 0;
            Boolean ret = false;

            byte[] SetBuf = new byte[(int)CMD_LENGTH.SEND_FILE_NODE_LENGTH];

            if ((!g_bReConnect) && (!IsDeviceConnect()))
            {
            }
            else
            {
                ret = HMI_SetInfo((byte)CMD.HMI_SEND_FILE_DATA_END, 0, SetBuf);
                if (ret)
                {
                    flashCodeBuffer = 63;
                }
                else
                    flashCodeBuffer = 0;
            }
            if (!ret)
            {
                if (g_bReConnect)
                {
                }
                g_bReConnect = false;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the whole file into memory. Any exception, including a missing file or a length
        /// over Int32.MaxValue from Convert.ToInt32, returns false with a 1-byte buffer and length
        /// 0.
        /// </summary>
        private bool GetFileBuffer(string fileName, out byte[] fileBuffer, out int fileLength)
        {
            bool bret = true;
            fileLength = 0;
            fileBuffer = new byte[1] { 0x00 };
            try
            {
                FileStream fp1 = System.IO.File.Open(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                System.IO.BinaryReader br = new System.IO.BinaryReader(fp1);
                fileLength = Convert.ToInt32(fp1.Length);
                fileBuffer = br.ReadBytes(Convert.ToInt32(fp1.Length));
                br.Close();
                fp1.Close();
            }
            catch
            {
                bret = false;
            }

            return bret;
        }

        /// <summary>
        /// Switches to banner mode with the style as the single screen byte, waits 100 ms, then
        /// uploads and plays the banner text image.
        /// </summary>
        internal bool SwitchMode_Banner(int style, int bannerDirection, int fanDirection, int speed, String bannerfileName, String backgroundfileName = "")
        {
            Boolean ret = true;

            byte[] screen = { 0 };
            byte slideShow = 0;
            screen[0] = (byte)(style);

            ret &= SetDisplayMode((byte)enum_Modes.Banner, slideShow, 1, screen);
            Thread.Sleep(100);

           // Banner Image
           ret &= UploadBannerWords(bannerDirection, fanDirection, speed, bannerfileName);

            return ret;
        }

        /// <summary>
        /// Picks the node from the fan and banner directions and accepts only png. It uploads the
        /// file, waits 1 s, then plays it at 200,200. The banner direction is used as the scroll
        /// direction and the speed is truncated to a byte.
        /// </summary>
        private bool UploadBannerWords(int bannerDirection, int fanDirection, int speed, string fileName)
        {
            bool ret = false;
            string fileExt = System.IO.Path.GetExtension(fileName);

            string ImageName = $"M2-S0-O-R0" + fileExt;

            // Name mapping: fan 0/180 with banner 0 gives R0, otherwise R2. Fan 90/270 with banner
            // 0 gives R1, otherwise R3. Other fan angles keep R0.
            if ((fanDirection == 0) || (fanDirection == 180))
            {
                if(bannerDirection == 0)
                    ImageName = $"M2-S0-O-R0" + fileExt;
                else
                    ImageName = $"M2-S0-O-R2" + fileExt;
            }
            else if((fanDirection == 90) || (fanDirection == 270))
            {
                if (bannerDirection == 0)
                    ImageName = $"M2-S0-O-R1" + fileExt;
                else
                    ImageName = $"M2-S0-O-R3" + fileExt;
            }

            if (!fileExt.Contains(".png"))
            {
                ret = false;
                return ret;
            }

            ret = UpdateFile(fileName, ImageName);
            Thread.Sleep(1000);
            ret &= PlayMediaNode(ImageName, 200, 200, (byte)bannerDirection, (byte)speed);

            return ret;
        }

        /// <summary>
        /// Accepts exactly ".mp4" or ".png" and uploads to R6 for 0/180 or R7 for 90/270. Other
        /// directions upload nothing and return true.
        /// </summary>
        internal bool UploadBannerBackground(String fileName, int direction)
        {
            bool ret = true;

            string fileExt = System.IO.Path.GetExtension(fileName);

            //only support mp4|png
            if ((fileExt != ".mp4") && (fileExt != ".png"))
                return false;

            if ((direction == 0) || (direction == 180))
            {
                ret &= UpdateFile(fileName, $"M2-S0-V-R6" + fileExt);
            }
            else if ((direction == 90) || (direction == 270))
            {
                ret &= UpdateFile(fileName, $"M2-S0-V-R7" + fileExt);
            }


            return ret;
        }
        #endregion
        #region HID
        /// <summary>
        /// Guards the shared report buffers and handle. Monitor locks are reentrant, so the nested
        /// locks in the I/O chain taken by the same thread do not deadlock.
        /// </summary>
        object Lock_HID = new object();
        //USB comminication
        private bool HMI_SetInfo(byte CMD_CODE, uint DATA_LEN, byte[] parameter)
        {
            // Frames a command as 'k','Z', the command byte, 0, a 32-bit little-endian DATA_LEN,
            // then the payload, padded with zeros to 63 bytes. DATA_LEN is independent of the
            // payload size; file transfers use it for the total file length.
            lock (Lock_HID)
            {
                bool bSucc = false;
                // 63 bytes, leaving room for the report ID that WriteOutputReport prepends.
                byte[] outBuf = new byte[OutputReportBuffer.Length - 1];

                //check parmater legth
                if ((parameter.Length + 8) > (OutputReportBuffer.Length - 1))
                    return false;

                outBuf[0] = (byte)'k';
                outBuf[1] = (byte)'Z';
                outBuf[2] = CMD_CODE;
                outBuf[3] = (byte)0x00;
                outBuf[4] = (byte)((DATA_LEN) & 0xff);
                outBuf[5] = (byte)((DATA_LEN >> 8) & 0xff);
                outBuf[6] = (byte)((DATA_LEN >> 16) & 0xff);
                outBuf[7] = (byte)((DATA_LEN >> 24) & 0xff);

                Array.Copy(parameter, 0, outBuf, 8, parameter.Length);

                // The final length check above allows payloads of up to 55 bytes.
                bSucc = WriteOutputReport(outBuf, (uint)outBuf.Length);

                return bSucc;
            }
        }

        /// <summary>
        /// Reads one input report and accepts it only if it begins with 'k','Z'. It decodes the
        /// command byte and 32-bit little-endian length, and copies the 56 payload bytes after the
        /// header into a 64-byte array.
        /// </summary>
        private bool HMI_GetInfo(out byte CMD_CODE, out uint DATA_LEN, out byte[] parameter)
        {
            lock (Lock_HID)
            {
                bool bSucc = false;
                CMD_CODE = 0;
                DATA_LEN = 0;
                parameter = new byte[HidDataLength];

                byte[] InputReportBuffer;

                // On a closed handle the read returns a zeroed array, so the header check below
                // fails and the method returns false.
                bSucc = ReadInputReport(out InputReportBuffer);

                if ((InputReportBuffer[0] != (byte)'k') || (InputReportBuffer[1] != (byte)'Z'))
                {
                    return false;
                }

                CMD_CODE = InputReportBuffer[2];

                // Little-endian assembly, the same as the outgoing header. For example, bytes 13
                // 00 00 00 give 19.
                DATA_LEN = (uint)(InputReportBuffer[4] + (InputReportBuffer[5] << 8) + (InputReportBuffer[6] << 16) + (InputReportBuffer[7] << 24));

                Array.Copy(InputReportBuffer, 8, parameter, 0, parameter.Length - 8);

                return bSucc;
            }
        }

        /// <summary>
        /// Prepends report ID 0x01 to the data and writes the 64-byte output report. It retries up
        /// to 10 times, 1 ms apart, so there are at most 11 attempts in all.
        /// </summary>
        private Boolean WriteOutputReport(byte[] Data, uint length)
        {
            lock (Lock_HID)
            {
                Boolean ret = false;

                if (device == IntPtr.Zero)
                    return false;

                // Clearing first ensures bytes past the data length are zero rather than left over
                // from a previous command.
                Array.Clear((Array)OutputReportBuffer, 0, HidDataLength);

                OutputReportBuffer[0] = 0x01;

                Array.Copy((Array)Data, 0, (Array)OutputReportBuffer, 1, length);

                ret = HID_Basic.SetOutputReport(device, OutputReportBuffer, (uint)(OutputReportBuffer.Length)) == 1;
                int trySetCount = 0;
                // The post-increment means the retry loop runs while trySetCount was 0 to 9, which
                // is 10 retries.
                while ((ret == false) && trySetCount++ < 10)
                {
                    Thread.Sleep(1);
                    ret = HID_Basic.SetOutputReport(device, OutputReportBuffer, (uint)(OutputReportBuffer.Length)) == 1;
                }

                return ret;
            }

        }

        /// <summary>
        /// Reads one 64-byte input report with report ID 0x01, using the same retry policy as
        /// WriteOutputReport. It copies the result into a fresh array, so callers never hold the
        /// shared buffer.
        /// </summary>
        private Boolean ReadInputReport(out byte[] Data)
        {
            lock (Lock_HID)
            {
                Boolean ret = false;

                Data = new byte[HidDataLength];


                if (device == IntPtr.Zero)
                    return false;


                InputReportBuffer[0] = 0x01;

                ret = HID_Basic.GetInputReport(device, InputReportBuffer, (uint)(InputReportBuffer.Length)) == 1;
                int trySetCount = 0;
                while ((ret == false) && trySetCount++ < 10)
                {
                    Thread.Sleep(1);
                    ret = HID_Basic.GetInputReport(device, InputReportBuffer, (uint)(InputReportBuffer.Length)) == 1;
                }

                // The copy happens even after all retries fail, so the caller receives whatever
                // the shared buffer last held.
                Array.Copy((Array)InputReportBuffer, 0, (Array)Data, 0, Data.Length);

                return ret;
            }

        }

        /// <summary>
        /// Reads the three USB descriptor strings into 256-byte buffers and decodes each as UTF-16.
        /// The full 256 bytes are decoded, so each string carries trailing NUL characters.
        /// </summary>
        public bool GetDescriptor(out string Manufacturer, out string Product, out string SerialNumber)
        {
            lock (Lock_HID)
            {
                bool ret = true;

                int BufferLength = 256;
                byte[] ReadBuffer = new byte[BufferLength];

                Array.Clear((Array)ReadBuffer, 0, BufferLength);
                ret = HID_Basic.GetProductString(device, ReadBuffer, (uint)(BufferLength)) == 1;
                Product = System.Text.Encoding.Unicode.GetString(ReadBuffer);

                Array.Clear((Array)ReadBuffer, 0, BufferLength);
                ret = HID_Basic.GetManufacturerString(device, ReadBuffer, (uint)(BufferLength)) == 1;
                Manufacturer = System.Text.Encoding.Unicode.GetString(ReadBuffer);

                Array.Clear((Array)ReadBuffer, 0, BufferLength);
                ret = HID_Basic.GetSerialNumberString(device, ReadBuffer, (uint)(BufferLength)) == 1;
                SerialNumber = System.Text.Encoding.Unicode.GetString(ReadBuffer);

                // ret is reassigned on each call, so it reports only the serial-number read.
                return ret;

            }
        }
		#endregion

	    #region Dynamic
        /// <summary>
        /// Switches to dynamic mode with a single screen entry set to 1.
        /// </summary>
        internal bool SwitchMode_Dynamic()
        {
            Boolean ret = true;

            byte[] screen = { 0 };
            byte slideShow = 0;
            screen[0] = 1;

            ret &= SetDisplayMode((byte)enum_Modes.Dynamic, slideShow, 1, screen);

            return ret;
        }

        /// <summary>
        /// Accepts png only and uploads to M7-S0-O-R0 for 0/180 or M7-S0-O-R1 for 90/270. Other
        /// directions also use R0.
        /// </summary>
        internal bool UploadImage_Dynamic(string fileName, int direction)
        {
            bool ret = true;

            string fileExt = System.IO.Path.GetExtension(fileName);

            string ImageName = $"M7-S0-O-R0" + fileExt;
            //only support png
            if (!fileExt.Contains(".png"))
            {
                ret = false;
                return ret;
            }

            if ((direction == 0) || (direction == 180))
                ImageName = $"M7-S0-O-R0" + fileExt;
            else if ((direction == 90) || (direction == 270))
                ImageName = $"M7-S0-O-R1" + fileExt;

            ret &= UpdateFile(fileName, ImageName);
            return ret;
        }

        /// <summary>
        /// Same two-step scheme as UploadVideo for the fixed M7-S0 nodes. black.mp4 fills the
        /// opposite orientation first, then the file goes to the node matching the direction, with
        /// a 300 ms pause between them.
        /// </summary>
        internal bool UploadVideo_Dynamic(string fileName, int direction)
        {
            bool ret = false;

            string fileExt = System.IO.Path.GetExtension(fileName);



            string VideoPath_Portrait = $"M7-S0-V-R0" + fileExt;
            string VideoPath_Landscape = $"M7-S0-V-R1" + fileExt;

            //only support mp4
            if (!fileExt.Contains(".mp4"))
            {
                ret = false;
                return ret;
            }

            if ((direction == 0) || (direction == 180))
            {
                VideoPath_Portrait = $"M7-S0-V-R0" + fileExt;
                VideoPath_Landscape = $"M7-S0-V-R1" + fileExt;
            }
            else if ((direction == 90) || (direction == 270))
            {
                VideoPath_Portrait = $"M7-S0-V-R1" + fileExt;
                VideoPath_Landscape = $"M7-S0-V-R0" + fileExt;
            }

            // Both upload results are combined, so either failure makes the result false.
            ret = UpdateFile(SwapImagePath + "\\black.mp4", VideoPath_Landscape);
            Thread.Sleep(300);//must delay 300ms for update media file

            ret &= UpdateFile(fileName, VideoPath_Portrait);
            return ret;
        }
        #endregion
    }
}
