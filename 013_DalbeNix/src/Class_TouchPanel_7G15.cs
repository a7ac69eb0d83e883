using PelravelHid;
using System;
using System.Text;
using System.Threading;
using System.IO;
using System.Runtime.InteropServices;
using Define_Dll = CS_CommonAPI.Define_Dll;

namespace DalbeNix
{
    class Class_TouchPanel_7G15
    {
        /// <summary>
        /// Vendor and product IDs used to open the panel; USB_PID equals the single SupportList
        /// entry that IsDeviceConnect iterates.
        /// </summary>
        internal const ushort USB_VID = 0x0DB0;
        internal const ushort USB_PID = 0xA1AB;
        /// <summary>
        /// Backing field for IsConnected_7G15; writing it directly changes the state without
        /// raising Event_On7G15ConnectChanged.
        /// </summary>
        internal bool _IsConnected_7G15 = false;
        internal bool _IsConnected_7D26 = false;
        /// <summary>
        /// Every assignment raises Event_On7G15ConnectChanged with the new value boxed as the
        /// sender, even when the value does not change, so each failing reconnect tick publishes
        /// false again.
        /// </summary>
        internal bool IsConnected_7G15
        {
            get { return _IsConnected_7G15; }
            set
            {
                _IsConnected_7G15 = value;
                Event_On7G15ConnectChanged(value, null);
            }
        }
        internal bool _Controllable_7G15 = false;

        internal static uint INFINITE = 0xFFFFFFFF;
        /// <summary>
        /// Snapshot filled by GetDeviceInfo from a GET_DEV_INFO reply; the first four fields are
        /// 32-bit little-endian values and the rest are single bytes.
        /// </summary>
        public class DeviceInfo
        {
            /// <summary>
            /// Byte offsets of each field within the reply payload, matching the indices
            /// GetDeviceInfo reads: statusCode at 0x0C spans bytes 12 to 15 and CurrentScreen sits
            /// at 0x20 (32); TouchTestResult at 0x21 is not read by GetDeviceInfo.
            /// </summary>
            public enum index
            {
                fwVer = 0x00,
                backLight = 0x04,
                lcmDir = 0x08,
                statusCode = 0x0C,
                ARGB = 0x10,
                LED_color = 0x11,
                FANS_PORT = 0x12,
                Fan1_speed = 0x13,
                Fan2_speed = 0x14,
                Fan3_speed = 0x15,
                Fan4_speed = 0x16,
                syncMode = 0x17,
                Temp_status = 0x18,
                SCREENSAVER_VIDEO = 0x19,
                SCREENSAVER_USERUPDATE = 0x1A,
                SCREENSAVER_TURNOFF = 0x1B,
                SCREENSAVER_TIME = 0x1C,
                CLOCK_STYLE = 0x1D,
                CLOCK_SYNC = 0x1E,
                CurrentMode = 0x1F,
                CurrentScreen = 0x20,
                TouchTestResult = 0x21
            };
            public uint fwVer;
            public uint backLight;
            public uint lcmDir;
            public uint statusCode;
            public byte ARGB;
            public byte LED_color;
            public byte FANS_PORT;
            public byte Fan1_speed;
            public byte Fan2_speed;
            public byte Fan3_speed;
            public byte Fan4_speed;
            public byte syncMode;
            public byte Temp_status;
            public byte SCREENSAVER_VIDEO;
            public byte SCREENSAVER_USERUPDATE;
            public byte SCREENSAVER_TURNOFF;
            public byte SCREENSAVER_TIME;
            public byte CLOCK_STYLE;
            public byte CLOCK_SYNC;
            public byte CurrentMode;
            public byte CurrentScreen;
            public byte TouchTestResult;
        }

        /// <summary>
        /// Command codes written at frame byte 2; each reply code is its request code plus one
        /// (GET_DEV_ID 0x10 answered by 0x11, GET_DEV_INFO 0x14 by 0x15, SEND_FILE_NODE 0x20 by
        /// 0x21), which GetDeviceID and GetDeviceInfo check.
        /// </summary>
        enum CMD
        {
            GET_DEV_ID = 0x10,
            GET_DEV_ID_R = 0x11,
            GET_DEV_INFO = 0x14,
            GET_DEV_INFO_R = 0x15,
            SET_DEV_TIME = 0x16,
            SET_LCM_DIR = 0x1A,
            SET_LCM_RESET = 0x1C,
            SEND_HOST_TIME = 0x36,
            SET_DISPLAY_MODE = 0x50,
            SEND_FILE_NODE = 0x20,
            SEND_FILE_NODE_R = 0x21,
            HMI_SEND_FILE_DATA_START = 0x22,
            HMI_SEND_FILE_DATA_END = 0x26,
            SAVE_FILE_NODE = 0x28,
            DEL_FILE_NODE = 0x2A,
            SEND_HOST_CPU_INFO = 0x30,
            SEND_HOST_FAN_SPEED = 0x32,
            SEND_HOST_FPS = 0x34,
            SEND_HOST_WEATHER = 0x38,
            SEND_HOST_MSG = 0x3A,
            SEND_HOST_GPU_INFO = 0x3C,
            SET_LCM_BACKLIGHT = 0x18,
            PLAY_MEDIA_NODE = 0x40,
            STOP_MEDIA_NODE = 0x42,
            PAUSE_MEDIA_NODE = 0x44,
        }
        /// <summary>
        /// Values written into the frame's DATA_LEN field, which need not equal the size of the
        /// payload array sent alongside; HMI_SendFileNode does not use SEND_FILE_NODE_LENGTH and
        /// computes 4 plus the node name length instead.
        /// </summary>
        enum CMD_LENGTH
        {
            GET_DEV_ID_LENGTH = 4,
            GET_DEV_ID_R_LENGTH = 4,
            GET_DEV_INFO_LENGTH = 4,
            GET_DEV_INFO_R_LENGTH = 16,
            SET_DEV_TIME_LENGTH = 4,
            SET_LCM_DIR_LENGTH = 4,
            SET_LCM_RESET_LENGTH = 4,
            SEND_HOST_TIME_LENGTH = 12,
            SET_DISPLAY_MODE_LENGTH = 19,
            SEND_HOST_CPU_INFO_LENGTH = 32,
            SEND_HOST_FAN_SPEED_LENGTH = 4,
            SEND_HOST_FPS_LENGTH = 4,
            SEND_HOST_WEATHER_LENGTH = 55,
            SEND_HOST_MSG_LENGTH = 55,
            SEND_HOST_GPU_INFO_LENGTH = 32,
            SEND_FILE_NODE_LENGTH = 35,
            SEND_FILE_NODE_R_LENGTH = 4,
            SAVE_FILE_NODE_LENGTH = 32,
            DEL_FILE_NODE_LENGTH = 32,
            SET_LCM_BACKLIGHT_LENGTH = 4,
            PLAY_MEDIA_NODE_LENGTH = 42,
            STOP_MEDIA_NODE_LENGTH = 32,
            PAUSE_MEDIA_NODE_LENGTH = 32,
        }

        internal enum enum_Weathers
        {
            Sunny = 0,
            Cloud = 1,
            Rain = 2,
            Snow = 3
        }

        internal enum enum_HourFormat
        {
            Hour_12 = 0,
            Hour_24 = 1
        }

        /// <summary>
        /// These values go into byte 0 of the SET_DISPLAY_MODE payload; SetDisplayMode records the
        /// last one sent in CurrentDisplayMode.
        /// </summary>
        internal enum enum_Modes
        {
            HWmonitor = 0,
            Image = 1,
            Banner = 2,
            FactoryColorTest = 3,
            FactoryLogoTest = 4,
            Clock = 5,
            Weather = 6,
            Temperature = 7,
            MainMenu = 8
        }

        /// <summary>
        /// Codes polled from DeviceInfo.statusCode during uploads; each stage has an OK, an
        /// in-progress and a fail value sharing a low byte of 0xF0 for download, 0xF1 for flash and
        /// 0xF2 for reset, with 0x1 or 0xFF above it for in-progress and fail.
        /// </summary>
        internal enum enum_StatusCode
        {
            FW_Download_IDLE = 0,
            FW_Download_OK = 0xF0,
            FW_Download_ING = 0x1F0,
            FW_Download_FAIL = 0xFFF0,
            FW_Flash_OK = 0xF1,
            FW_Flash_ING = 0x1F1,
            FW_Flash_FAIL = 0xFFF1,
            FW_Reset_OK = 0xF2,
            FW_Reset_ING = 0x1F2,
            FW_Reset_Fail = 0xFFF2,
        }

        /// <summary>
        /// Host readings that SendHostHWMonitorInfo packs as 16-bit values; callers set these
        /// fields before calling it.
        /// </summary>
        public int CPU_Frequency = 0;
        public int CPU_Temperature = 0;
        public int GPU_Frequency = 0;
        public int GPU_Usage = 0;
        public int LC_PUMPFan = 0;
        public int LC_RadiotorFan = 0;
        public int LC_WaterBlockFan = 0;
        public int LC_Temperature = 0;
        public int PSU_Output = 0;
        public int PSU_12VHPWR = 0;
        public int PSU_Efficiency = 0;
        public int PSU_Temperature = 0;
        public int PSU_Fan = 0;

        internal enum enum_PCM_Index
        {
            booting = 0,
            cpu = 1,
            ddr = 2,
            vga = 3,
            booting_fail = 4,
            cpu_overheat = 5,
            stop = 6
        }

        /// <summary>
        /// One HID report including its leading report ID byte; HMI frames use the remaining 63
        /// bytes.
        /// </summary>
        const int HidDataLength = 64;
        /// <summary>
        /// Panel handle opened by Init or the reconnect task; IntPtr.Zero means it is not open.
        /// </summary>
        IntPtr device = IntPtr.Zero;
        /// <summary>
        /// Separate handle written to and read from by Set_HeartBeat_NUC126 and the two port-switch
        /// methods.
        /// </summary>
        IntPtr device_NUC126 = IntPtr.Zero;
        /// <summary>
        /// Both events start with an empty handler, so raising them needs no null check.
        /// </summary>
        internal event EventHandler Event_On7G15ConnectChanged = (e, s) => { };
        internal event EventHandler Event_UpdateFile = (e, s) => { };
        /// <summary>
        /// Size of each file data packet written by HMI_StartSendData: one leading byte plus up to
        /// 1023 file bytes.
        /// </summary>
        const int HMI_PACKET_SIZE = 1024;
        /// <summary>
        /// Shared report buffers reused on every transfer; they are touched only inside
        /// DataCenter.Lock_HID.
        /// </summary>
        Byte[] OutputReportBuffer = new Byte[HidDataLength];
        Byte[] InputReportBuffer = new Byte[HidDataLength];
        /// <summary>
        /// Holds 0xFF until SetDisplayMode first records a mode.
        /// </summary>
        byte CurrentDisplayMode = 0xFF;

        /// <summary>
        /// True while UpdateFile holds Lock_UpdateFile.
        /// </summary>
        private bool Is7G15Busy = false;

        /// <summary>
        /// Set by HMI_SendFileNode and cleared once HMI_StartSendData has sent its start command;
        /// while it is true, HeartBeat_Task skips its GetDeviceInfo request and reply.
        /// </summary>
        private bool SendingFileNodeFlag = false;

        private TimerCallback callback = null;
        private System.Threading.Timer Timer_5s = null;

        private TimerCallback callback_Controllable = null;

        private Thread Thread_HeartBeat = null;
        private bool HeartBeat_IsWorking = false;

        private TimerCallback callback_ClockSync = null;
        private System.Threading.Timer Timer_ClockSync = null;

        /// <summary>
        /// Product IDs that IsDeviceConnect tries in turn, each passed as the PID to
        /// HID_Basic.IsDeviceConnect.
        /// </summary>
        public enum SupportList
        {
            MS_7G15 = 0xA1AB
        }

        /// <summary>
        /// Lets only one file transfer run at a time through UpdateFile.
        /// </summary>
        private object Lock_UpdateFile = new object();

        /// <summary>
        /// Reports whether the panel is enumerated, querying HID_Basic under the named mutex;
        /// returns false when the mutex handle is zero, when the mutex could not be obtained in
        /// three attempts, or when no supported PID reports a device type of 1 or more.
        /// </summary>
        internal static bool IsDeviceConnect()
        {
            int deviceType = 0;
            try
            {
                // Takes the cross-process mutex in up to three attempts. Each attempt tries for 5
                // ms; on a timeout it waits a further 2995 ms, about 3 s in all, and on an
                // abandoned result it releases and waits up to 3000 ms again. Only WAIT_OBJECT_0
                // or WAIT_ABANDONED after that lets the HID call run, followed by a release and
                // break. Otherwise the loop tries again, and after three misses the call is
                // skipped and the default result stands.
                for (int i = 0; i < 3; i++)
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                        if (DataCenter.MutexStatus == DataCenter.WAIT_ABANDONED)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                        }
                        else if (DataCenter.MutexStatus == DataCenter.WAIT_TIMEOUT)
                        {
                            DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);
                        }
                        if ((DataCenter.MutexStatus == DataCenter.WAIT_OBJECT_0) || (DataCenter.MutexStatus == DataCenter.WAIT_ABANDONED))
                        {
                            // Stops at the first PID for which HID_Basic reports a device type of
                            // 1 or more.
                            foreach (int i_device in Enum.GetValues(typeof(SupportList)))
                            {
                                deviceType = HID_Basic.IsDeviceConnect(USB_VID, (UInt16)i_device, 0, 0);
                                if (deviceType >= 1)
                                    break;
                            }

                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            break;
                        }
                    }
                }
            }
            catch
            {
                // On an exception, the mutex is released if a handle exists, and the method falls
                // through to report whatever deviceType held.
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                }
            }

            return deviceType >= 1;
        }

        /// <summary>
        /// Creates the shared mutex if needed, opens the panel under it, starts the clock resync
        /// timer and publishes the enumeration result as the connection state.
        /// </summary>
        internal bool Init()
        {
            bool isSuccess = false;

            try
            {
                // Creates the global named mutex once per process and keeps its handle in shared
                // DataCenter state, where every HID access in this class reuses it; an exception
                // here is swallowed and leaves the handle zero, in which case the open below is
                // skipped.
                if (DataCenter.IntPtr_MCU == IntPtr.Zero)
                    DataCenter.IntPtr_MCU = DataCenter._Mutex.CreateMutex("Global\\Access_USB_Sensors", false);
            }
            catch
            {
            }

            for (int i = 0; i < 3; i++)
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                    if (DataCenter.MutexStatus == DataCenter.WAIT_ABANDONED)
                    {
                        Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                        DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                    }
                    else if (DataCenter.MutexStatus == DataCenter.WAIT_TIMEOUT)
                    {
                        DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);
                    }
                    if ((DataCenter.MutexStatus == DataCenter.WAIT_OBJECT_0) || (DataCenter.MutexStatus == DataCenter.WAIT_ABANDONED))
                    {
                        // Opens the panel only while the mutex is held; if the open fails, device
                        // stays IntPtr.Zero.
                        device = HID_Basic.openMyDevice_Read((ushort)USB_VID, USB_PID, 0, 0, 1);

                        Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                        break;
                    }
                }
            }

            // Starts the one-minute clock resync before the connection state is published.
            Timer_ClockSync_Start();

            // Raises Event_On7G15ConnectChanged with the enumeration result, which is decided
            // independently of whether the open above produced a handle.
            IsConnected_7G15 = IsDeviceConnect();
            return isSuccess;
        }
        /// <summary>
        /// Pushes the default state after a connect or reconnect: an all-zero weather payload with
        /// status 1, then the current clock in 24-hour format; returns true only when both sends
        /// succeed.
        /// </summary>
        internal bool OnDeviceConnected()
        {
            bool isSuccess = true;
            isSuccess &= SendHostWeather(0, 0, 0, 0, 0, 1);
            isSuccess &= Sync_ClockTime((int)enum_HourFormat.Hour_24);
            return isSuccess;
        }
        /// <summary>
        /// Sends the all-zero weather payload, then closes the handle under the named mutex; the
        /// result reflects the close, or true when no handle was open.
        /// </summary>
        public bool CloseDevice()
        {
            bool isSuccess = true;
            isSuccess &= SendHostWeather(0, 0, 0, 0, 0, 1);

            try
            {
                for (int i = 0; i < 3; i++)
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                        if (DataCenter.MutexStatus == DataCenter.WAIT_ABANDONED)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                        }
                        else if (DataCenter.MutexStatus == DataCenter.WAIT_TIMEOUT)
                        {
                            DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);
                        }
                        if ((DataCenter.MutexStatus == DataCenter.WAIT_OBJECT_0) || (DataCenter.MutexStatus == DataCenter.WAIT_ABANDONED))
                        {
                            // A handle that was never opened counts as closed.
                            if (device == IntPtr.Zero)
                            {
                                isSuccess = true;
                            }
                            else
                            {
                                isSuccess = (HID_Basic.CloseDevice(device) == 1);
                            }
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            break;
                        }
                    }
                }
            }
            catch
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                }
            }

            // The disconnected state is published even when closing failed; the handle is cleared
            // only on success, so a later call can try the close again.
            IsConnected_7G15 = false;

            if (isSuccess)
            {
                device = IntPtr.Zero;
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Sends GET_DEV_ID with a zero 4-byte payload and reads the reply; a reply without code
        /// GET_DEV_ID_R and DATA_LEN 4 returns false with both outputs left at 0.
        /// </summary>
        public bool GetDeviceID(out int id_Device, out int id_FlashVersion)
        {
            bool isSuccess = false;

            id_Device = 0;
            id_FlashVersion = 0;

            byte[] Data = new byte[4];
            isSuccess = HMI_SetInfo((byte)CMD.GET_DEV_ID, (UInt32)CMD_LENGTH.GET_DEV_ID_LENGTH, Data);

            byte CMD_CODE;
            UInt32 DATA_LEN;
            byte[] getData;
            isSuccess &= HMI_GetInfo(out CMD_CODE, out DATA_LEN, out getData);

            if ((CMD_CODE != (Byte)CMD.GET_DEV_ID_R) || (DATA_LEN != (UInt32)CMD_LENGTH.GET_DEV_ID_R_LENGTH))
            {
                return false;
            }

            Byte[] id_DeviceData = new Byte[4];
            Byte[] id_FlashVersionData = new Byte[4];

            Array.Copy(getData, 0, id_DeviceData, 0, 2);
            Array.Copy(getData, 0, id_FlashVersionData, 0, 4);

            id_Device = BitConverter.ToInt32(id_DeviceData, 0);
            id_FlashVersion = BitConverter.ToInt32(id_FlashVersionData, 0);
            return isSuccess;
        }
        /// <summary>
        /// Sends a text command through SendHostMsg and ignores its result, then takes the flash
        /// version from a GetDeviceID exchange, which alone decides the return value.
        /// </summary>
        public bool GetFlashVersion(out int flashVer)
        {
            flashVer = 0;

            SendHostMsg("55AAGETNANDFATVERSION5AA5");

            int id_Device, id_FlashVersion;
            bool isSuccess = GetDeviceID(out id_Device, out id_FlashVersion);

            flashVer = id_FlashVersion;

            return isSuccess;
        }
        /// <summary>
        /// Requests device info and decodes the reply into info; returns false when disconnected or
        /// when the reply code or length (16) does not match.
        /// </summary>
        public bool GetDeviceInfo(ref DeviceInfo info)
        {
            bool isSuccess = false;
            // Only these five fields are reset up front; on a disconnected or rejected call the
            // other fields of a reused instance keep their earlier values.
            info.fwVer = 0;
            info.backLight = 0;
            info.lcmDir = 0;
            info.statusCode = 0;
            info.syncMode = 0;

            // No HID traffic happens while disconnected.
            if (!IsConnected_7G15)
            {
                return false;
            }

            byte[] Data = new byte[4];
            isSuccess = HMI_SetInfo((byte)CMD.GET_DEV_INFO, (UInt32)CMD_LENGTH.GET_DEV_INFO_LENGTH, Data);

            byte CMD_CODE;
            UInt32 DATA_LEN;
            byte[] getData;
            isSuccess &= HMI_GetInfo(out CMD_CODE, out DATA_LEN, out getData);

            if ((CMD_CODE != (Byte)CMD.GET_DEV_INFO_R) || (DATA_LEN != (UInt32)CMD_LENGTH.GET_DEV_INFO_R_LENGTH))
            {
                return false;
            }

            // 32-bit little-endian fields: reply bytes 10 02 00 00 give fwVer 0x0210 = 528.
            info.fwVer = (UInt32)(getData[0] + (getData[1] << 8) + (getData[2] << 16) + (getData[3] << 24));
            info.backLight = (UInt32)(getData[4] + (getData[5] << 8) + (getData[6] << 16) + (getData[7] << 24));
            info.lcmDir = (UInt32)(getData[8] + (getData[9] << 8) + (getData[10] << 16) + (getData[11] << 24));
            info.statusCode = (UInt32)(getData[12] + (getData[13] << 8) + (getData[14] << 16) + (getData[15] << 24));
            // The single-byte fields sit at the offsets listed in DeviceInfo.index.
            info.ARGB = getData[16];
            info.LED_color = getData[17];
            info.FANS_PORT = getData[18];
            info.Fan1_speed = getData[19];
            info.Fan2_speed = getData[20];
            info.Fan3_speed = getData[21];
            info.Fan4_speed = getData[22];
            info.syncMode = getData[23];
            info.Temp_status = getData[24];
            info.SCREENSAVER_VIDEO = getData[25];
            info.SCREENSAVER_USERUPDATE = getData[26];
            info.SCREENSAVER_TURNOFF = getData[27];
            info.SCREENSAVER_TIME = getData[28];

            info.CurrentMode = getData[31];
            info.CurrentScreen = getData[32];

            // Folds the raw screensaver time into a 0 to 3 selector: 30 or 48 become 1, 60 or 96
            // become 2, 120 or 192 become 3, and anything else becomes 0. UploadVideoAndImage
            // later passes this selector back to SetScreenSaver.
            switch (info.SCREENSAVER_TIME)
            {
                case 30:
                case 48:
                    info.SCREENSAVER_TIME = 1;
                    break;

                case 60:
                case 96:
                    info.SCREENSAVER_TIME = 2;
                    break;
                case 120:
                case 192:
                    info.SCREENSAVER_TIME = 3;
                    break;
                default:
                    info.SCREENSAVER_TIME = 0;
                    break;
            }
            info.CLOCK_STYLE = getData[29];
            // The byte is promoted to int, so the test holds for stored values 5 and above, which
            // are shifted down by 5 (7 becomes 2); values 0 to 4 are kept.
            if ((info.CLOCK_STYLE - 5) >= 0)
                info.CLOCK_STYLE = (byte)(info.CLOCK_STYLE - 5);

            info.CLOCK_SYNC = getData[30];

            return isSuccess;
        }
        /// <summary>
        /// Accepts 0 to 100 inclusive; the value travels as a 4-byte little-endian payload, so 80
        /// becomes 50 00 00 00.
        /// </summary>
        public bool SetBackLight(int brightness)
        {
            if (brightness < 0)
            {
                return false;
            }
            if (brightness > 100)
            {
                return false;
            }

            Byte[] Data = new Byte[4];
            Data[0] = (Byte)(((UInt32)brightness >> 0) & 0xFF);
            Data[1] = (Byte)(((UInt32)brightness >> 8) & 0xFF);
            Data[2] = (Byte)(((UInt32)brightness >> 16) & 0xFF);
            Data[3] = (Byte)(((UInt32)brightness >> 24) & 0xFF);

            return HMI_SetInfo((byte)CMD.SET_LCM_BACKLIGHT, (UInt32)CMD_LENGTH.SET_LCM_BACKLIGHT_LENGTH, Data);
        }
        /// <summary>
        /// Only the four right angles are accepted; 270 (0x10E) is sent as 0E 01 00 00.
        /// </summary>
        public bool SetLcmDir(int direction)
        {
            switch (direction)
            {
                case 0:
                case 90:
                case 180:
                case 270:
                    break;
                default:
                    return false;
            }

            Byte[] Data = new Byte[4];
            Data[0] = (Byte)(((UInt32)direction >> 0) & 0xFF);
            Data[1] = (Byte)(((UInt32)direction >> 8) & 0xFF);
            Data[2] = (Byte)(((UInt32)direction >> 16) & 0xFF);
            Data[3] = (Byte)(((UInt32)direction >> 24) & 0xFF);

            return HMI_SetInfo((byte)CMD.SET_LCM_DIR, (UInt32)CMD_LENGTH.SET_LCM_DIR_LENGTH, Data);
        }
        /// <summary>
        /// Announces a file node of length 3 under a fixed settings name, then streams the fixed
        /// 3-byte buffer; only the data transfer's result is returned.
        /// </summary>
        public bool SaveSetting()
        {
            bool isSuccess = false;

            Byte[] fileName = new Byte[3] { 77, 83, 73 };
            isSuccess = HMI_SendFileNode(3, "HMI_FW_Setting.ini");
            isSuccess = HMI_StartSendData(fileName, 3);
            if (!isSuccess)
            {
                return false;
            }
            return isSuccess;
        }
        /// <summary>
        /// Same sequence as SaveSetting, with a different node name.
        /// </summary>
        public bool SaveMode()
        {
            bool isSuccess = false;

            Byte[] fileName = new Byte[3] { 77, 83, 73 };
            isSuccess = HMI_SendFileNode(3, "qqq");
            isSuccess = HMI_StartSendData(fileName, 3);
            if (!isSuccess)
            {
                return false;
            }
            return isSuccess;
        }
        /// <summary>
        /// Sends the value 1 with the reset command as a 4-byte little-endian payload.
        /// </summary>
        public bool ResetMCU()
        {
            int reset = 1;

            Byte[] Data = new Byte[4];
            Data[0] = (Byte)(((UInt32)reset >> 0) & 0xFF);
            Data[1] = (Byte)(((UInt32)reset >> 8) & 0xFF);
            Data[2] = (Byte)(((UInt32)reset >> 16) & 0xFF);
            Data[3] = (Byte)(((UInt32)reset >> 24) & 0xFF);

            return HMI_SetInfo((byte)CMD.SET_LCM_RESET, (UInt32)CMD_LENGTH.SET_LCM_RESET_LENGTH, Data);
        }
        /// <summary>
        /// Packs the thirteen public readings as 16-bit little-endian pairs in bytes 0 to 25 of a
        /// 32-byte payload, leaving bytes 26 to 31 zero. The upper 16 bits of each int are dropped,
        /// so CPU_Frequency 4700 (0x125C) becomes 5C 12 and a temperature of -5 becomes FB FF. The
        /// command code is the same one SendHostCpuInfo uses.
        /// </summary>
        public bool SendHostHWMonitorInfo()
        {
            byte[] Data = new Byte[32];

            Data[0] = (Byte)(((CPU_Frequency >> 0) & 0xFF));
            Data[1] = (Byte)(((CPU_Frequency >> 8) & 0xFF));
            Data[2] = (Byte)(((CPU_Temperature >> 0) & 0xFF));
            Data[3] = (Byte)(((CPU_Temperature >> 8) & 0xFF));
            Data[4] = (Byte)(((GPU_Frequency >> 0) & 0xFF));
            Data[5] = (Byte)(((GPU_Frequency >> 8) & 0xFF));
            Data[6] = (Byte)(((GPU_Usage >> 0) & 0xFF));
            Data[7] = (Byte)(((GPU_Usage >> 8) & 0xFF));
            Data[8] = (Byte)(((LC_PUMPFan >> 0) & 0xFF));
            Data[9] = (Byte)(((LC_PUMPFan >> 8) & 0xFF));
            Data[10] = (Byte)(((LC_RadiotorFan >> 0) & 0xFF));
            Data[11] = (Byte)(((LC_RadiotorFan >> 8) & 0xFF));
            Data[12] = (Byte)(((LC_WaterBlockFan >> 0) & 0xFF));
            Data[13] = (Byte)(((LC_WaterBlockFan >> 8) & 0xFF));
            Data[14] = (Byte)(((LC_Temperature >> 0) & 0xFF));
            Data[15] = (Byte)(((LC_Temperature >> 8) & 0xFF));
            Data[16] = (Byte)(((PSU_Output >> 0) & 0xFF));
            Data[17] = (Byte)(((PSU_Output >> 8) & 0xFF));
            Data[18] = (Byte)(((PSU_12VHPWR >> 0) & 0xFF));
            Data[19] = (Byte)(((PSU_12VHPWR >> 8) & 0xFF));
            Data[20] = (Byte)(((PSU_Efficiency >> 0) & 0xFF));
            Data[21] = (Byte)(((PSU_Efficiency >> 8) & 0xFF));
            Data[22] = (Byte)(((PSU_Temperature >> 0) & 0xFF));
            Data[23] = (Byte)(((PSU_Temperature >> 8) & 0xFF));
            Data[24] = (Byte)(((PSU_Fan >> 0) & 0xFF));
            Data[25] = (Byte)(((PSU_Fan >> 8) & 0xFF));

            return HMI_SetInfo((byte)CMD.SEND_HOST_CPU_INFO, (UInt32)CMD_LENGTH.SEND_HOST_CPU_INFO_LENGTH, Data);
        }
        /// <summary>
        /// Places three full 32-bit little-endian values in bytes 0 to 11 of a 32-byte payload;
        /// bytes 12 to 31 stay zero.
        /// </summary>
        public bool SendHostCpuInfo(UInt32 usage, UInt32 temperature, UInt32 frequency)
        {
            byte[] Data = new Byte[32];

            Data[0] = (Byte)(((usage >> 0) & 0xFF));
            Data[1] = (Byte)(((usage >> 8) & 0xFF));
            Data[2] = (Byte)(((usage >> 16) & 0xFF));
            Data[3] = (Byte)(((usage >> 24) & 0xFF));
            Data[4] = (Byte)(((temperature >> 0) & 0xFF));
            Data[5] = (Byte)(((temperature >> 8) & 0xFF));
            Data[6] = (Byte)(((temperature >> 16) & 0xFF));
            Data[7] = (Byte)(((temperature >> 24) & 0xFF));
            Data[8] = (Byte)(((frequency >> 0) & 0xFF));
            Data[9] = (Byte)(((frequency >> 8) & 0xFF));
            Data[10] = (Byte)(((frequency >> 16) & 0xFF));
            Data[11] = (Byte)(((frequency >> 24) & 0xFF));

            return HMI_SetInfo((byte)CMD.SEND_HOST_CPU_INFO, (UInt32)CMD_LENGTH.SEND_HOST_CPU_INFO_LENGTH, Data);
        }
        /// <summary>
        /// Sends one 32-bit little-endian value as a 4-byte payload; SendHostFps below uses the
        /// same layout.
        /// </summary>
        public bool SendHostFanSpeed(UInt32 speed)
        {
            byte[] Data = new Byte[4];
            Data[0] = (Byte)(((speed >> 0) & 0xFF));
            Data[1] = (Byte)(((speed >> 8) & 0xFF));
            Data[2] = (Byte)(((speed >> 16) & 0xFF));
            Data[3] = (Byte)(((speed >> 24) & 0xFF));
            return HMI_SetInfo((byte)CMD.SEND_HOST_FAN_SPEED, (UInt32)CMD_LENGTH.SEND_HOST_FAN_SPEED_LENGTH, Data);
        }
        public bool SendHostFps(UInt32 fps)
        {
            byte[] Data = new Byte[4];
            Data[0] = (Byte)(((fps >> 0) & 0xFF));
            Data[1] = (Byte)(((fps >> 8) & 0xFF));
            Data[2] = (Byte)(((fps >> 16) & 0xFF));
            Data[3] = (Byte)(((fps >> 24) & 0xFF));
            return HMI_SetInfo((byte)CMD.SEND_HOST_FPS, (UInt32)CMD_LENGTH.SEND_HOST_FPS_LENGTH, Data);
        }
        /// <summary>
        /// Same layout as SendHostCpuInfo, under the GPU command code.
        /// </summary>
        public bool SendHostGpuInfo(UInt32 usage, UInt32 temperature, UInt32 frequency)
        {
            byte[] Data = new Byte[32];

            Data[0] = (Byte)(((usage >> 0) & 0xFF));
            Data[1] = (Byte)(((usage >> 8) & 0xFF));
            Data[2] = (Byte)(((usage >> 16) & 0xFF));
            Data[3] = (Byte)(((usage >> 24) & 0xFF));
            Data[4] = (Byte)(((temperature >> 0) & 0xFF));
            Data[5] = (Byte)(((temperature >> 8) & 0xFF));
            Data[6] = (Byte)(((temperature >> 16) & 0xFF));
            Data[7] = (Byte)(((temperature >> 24) & 0xFF));
            Data[8] = (Byte)(((frequency >> 0) & 0xFF));
            Data[9] = (Byte)(((frequency >> 8) & 0xFF));
            Data[10] = (Byte)(((frequency >> 16) & 0xFF));
            Data[11] = (Byte)(((frequency >> 24) & 0xFF));

            return HMI_SetInfo((byte)CMD.SEND_HOST_GPU_INFO, (UInt32)CMD_LENGTH.SEND_HOST_GPU_INFO_LENGTH, Data);
        }

        /// <summary>
        /// Sends the on/off state of up to 13 monitor slots as a text command built from a
        /// 16-character digit string; arrays shorter than 13 are rejected.
        /// </summary>
        internal bool SetDisplaySetting_HWMonitor(Byte[] screenOnOff)
        {
            bool isSuccess = true;
            if (screenOnOff.Length < 13)
            {
                return false;
            }

            string cmd = "55AASETDISPLAYM10C13S$$$$$$$$$$$$$$$$5AA5";

            // Sixteen '0' characters, one per slot; slots 13 to 15 always remain '0'.
            string onOff_HWmonitor = "0000000000000000";

            for (int i = 0; i < 13; i++)
            {
                // Only values 1 to 9 replace a slot with their single digit; 0 and anything above
                // 9 leave '0'. With screenOnOff starting {1, 0, 3, 12}, the string begins "1030".
                if ((screenOnOff[i] > 0) && (screenOnOff[i] <= 9))
                {
                    onOff_HWmonitor = onOff_HWmonitor.Remove(i, 1);
                    onOff_HWmonitor = onOff_HWmonitor.Insert(i, screenOnOff[i].ToString("D1"));
                }
            }

            // The digit string replaces the run of '$' placeholders before the text goes out
            // through SendHostMsg, which rejects anything over 46 bytes.
            cmd = cmd.Replace("$$$$$$$$$$$$$$$$", onOff_HWmonitor);
            isSuccess &= SendHostMsg(cmd);
            return isSuccess;
        }

        /// <summary>
        /// Sends the same 13 slot values as a binary SET_DISPLAY_MODE payload: bytes 0 to 12
        /// copied, 13 to 15 zero, count 16, and 10 in the slideshow byte.
        /// </summary>
        internal bool SwitchMode_HWMonitor(Byte[] screenOnOff)
        {
            bool isSuccess = true;

            const UInt32 hWMonitor = 10;
            if (screenOnOff.Length < 13)
            {
                return false;
            }

            byte[] OnOff_ColorHex = new byte[16];
            for (int i = 0; i < 16; i++)
            {
                if (i < 13)
                {
                    OnOff_ColorHex[i] = screenOnOff[i];
                }
            }

            isSuccess &= SetDisplayMode((byte)enum_Modes.HWmonitor, (byte)hWMonitor, 16, OnOff_ColorHex);
            return isSuccess;
        }

        /// <summary>
        /// Values 2 and above are rejected; 0 marks screen 0 of a two-slot array, and any other
        /// value, negatives included, marks screen 1. Mode 7 equals enum_Modes.Temperature, and the
        /// unit text command follows the mode switch.
        /// </summary>
        internal bool SwitchMode_Temperature(int COrF)
        {
            bool isSuccess = true;
            if (COrF >= 2)
            {
                return false;
            }

            const byte Slideshow = 0;
            const byte count = 2;

            byte[] screen = new byte[count];
            if (COrF == 0)
            {
                screen[0] = 1;
            }
            else
            {
                screen[1] = 1;
            }
            isSuccess &= SetDisplayMode(7, Slideshow, count, screen);


            isSuccess &= SetTemperatureUnit(COrF);
            return isSuccess;
        }

        /// <summary>
        /// 0 sends one fixed command; every other value sends the second.
        /// </summary>
        internal bool SetTemperatureUnit(int COrF)
        {
            bool isSuccess;
            if (COrF == 0)
            {
                isSuccess = SendHostMsg("55AASETTEMP05AA5");
            }
            else
            {
                isSuccess = SendHostMsg("55AASETTEMP15AA5");
            }
            return isSuccess;
        }

        /// <summary>
        /// Unknown types fall back to 0, so each call sends exactly one of three fixed commands.
        /// </summary>
        internal bool SetClockMode(int clockType)
        {
            bool isSuccess = false;
            if ((clockType != 0) && (clockType != 1) && (clockType != 2))
            {
                clockType = 0;
            }

            if (clockType == 0)
            {
                isSuccess = SendHostMsg("55AASETCLOCK05AA5");
            }
            else if (clockType == 1)
            {
                isSuccess = SendHostMsg("55AASETCLOCK15AA5");
            }
            else if (clockType == 2)
            {
                isSuccess = SendHostMsg("55AASETCLOCK25AA5");
            }

            return isSuccess;
        }

        /// <summary>
        /// Selects the clock screen through SET_DISPLAY_MODE, then sends the matching clock-type
        /// text command.
        /// </summary>
        internal bool SwitchMode_Clock(int clockType)
        {

            bool isSuccess = true;
            const UInt32 horizontal = 0;
            const UInt32 vertical = 1;
            const UInt32 vertical_classic = 2;

            // The slot defaults to 5; types 1 and 2 move it to 6 and 7, and any other type below
            // 10, negatives included, keeps slot 5.
            int Index_Clock = (byte)(5);

            if (clockType == horizontal)
            {
                Index_Clock = (byte)(5);
            }

            if (clockType == vertical)
            {
                Index_Clock = (byte)(6);
            }

            if (clockType == vertical_classic)
            {
                Index_Clock = (byte)(7);
            }

            // Types 10 and above are rejected before anything is sent.
            if (clockType >= 10)
            {
                return false;
            }

            const byte Mode = 5;
            const byte Slideshow = 0;
            const byte count = 10;
            byte[] screen = new byte[count];
            // Setting one of the ten slots to 1 picks the clock layout within mode 5.
            screen[Index_Clock] = 1;
            isSuccess &= SetDisplayMode(Mode, Slideshow, count, screen);
            // Leaves 100 ms between the mode switch and the clock-type command; SetClockMode maps
            // types other than 0 to 2 to 0.
            Thread.Sleep(100);

            //default clock type
            isSuccess &= SetClockMode(clockType);
            return isSuccess;
        }

        /// <summary>
        /// Sends the host's local wall-clock time with a zero offset field; rejects hour formats
        /// above 1, but since the int is compared with 1, negative values pass.
        /// </summary>
        internal bool Sync_ClockTime(int hourFormat)
        {
            bool isSuccess = true;

            if (hourFormat > (byte)1)
            {
                return false;
            }

            float jetLag = 0;
            // Drops cached time zone data so that a time zone or daylight-saving change on the
            // host is picked up.
            TimeZoneInfo.ClearCachedData();
            // Adding the UTC offset to a DateTimeOffset that already carries it moves the instant,
            // so the Unix seconds encode local wall-clock time as if it were UTC: 12:00 at UTC+8
            // yields the seconds for 12:00Z rather than 04:00Z.
            DateTimeOffset now = new DateTimeOffset(DateTime.Now);
            TimeSpan offset = TimeZoneInfo.Local.GetUtcOffset(now);
            now = now + offset;
            long unixTime = now.ToUnixTimeSeconds();

            isSuccess &= SendHostTime(hourFormat, jetLag, unixTime);
            return isSuccess;
        }

        /// <summary>
        /// Only the low 32 bits of unixTime are sent, little-endian.
        /// </summary>
        internal bool SetDeviceTime(Int64 unixTime)
        {
            Byte[] Data = new Byte[4];
            Data[0] = (Byte)(((UInt64)unixTime >> 0) & 0xFF);
            Data[1] = (Byte)(((UInt64)unixTime >> 8) & 0xFF);
            Data[2] = (Byte)(((UInt64)unixTime >> 16) & 0xFF);
            Data[3] = (Byte)(((UInt64)unixTime >> 24) & 0xFF);

            return HMI_SetInfo((byte)CMD.SET_DEV_TIME, (UInt32)CMD_LENGTH.SET_DEV_TIME_LENGTH, Data);
        }

        /// <summary>
        /// Builds a 12-byte payload: hourFormat as 32-bit little-endian at 0 to 3, the float
        /// jetLag's bytes at 4 to 7, and the low 32 bits of unixTime at 8 to 11.
        /// </summary>
        internal bool SendHostTime(int hourFormat, float jetLag, Int64 unixTime)
        {
            Byte[] jetLagData = BitConverter.GetBytes(jetLag);
            Byte[] Data = new Byte[12];

            Data[0] = (Byte)(((uint)hourFormat >> 0) & 0xFF);
            Data[1] = (Byte)(((uint)hourFormat >> 8) & 0xFF);
            Data[2] = (Byte)(((uint)hourFormat >> 16) & 0xFF);
            Data[3] = (Byte)(((uint)hourFormat >> 24) & 0xFF);
            Data[4] = jetLagData[0];
            Data[5] = jetLagData[1];
            Data[6] = jetLagData[2];
            Data[7] = jetLagData[3];
            Data[8] = (Byte)(((UInt64)unixTime >> 0) & 0xFF);
            Data[9] = (Byte)(((UInt64)unixTime >> 8) & 0xFF);
            Data[10] = (Byte)(((UInt64)unixTime >> 16) & 0xFF);
            Data[11] = (Byte)(((UInt64)unixTime >> 24) & 0xFF);

            return HMI_SetInfo((byte)CMD.SEND_HOST_TIME, (UInt32)CMD_LENGTH.SEND_HOST_TIME_LENGTH, Data);
        }

        /// <summary>
        /// Sends enum_Modes.Weather with a single-slot screen array holding 1.
        /// </summary>
        internal bool SwitchMode_Weather()
        {
            const byte Weather = 1;
            const byte Slideshow = 0;
            const UInt32 count = 1;
            byte[] screen = new byte[count];
            screen[0] = Weather;

            return SetDisplayMode((byte)enum_Modes.Weather, Slideshow, (byte)count, screen);
        }

        /// <summary>
        /// Clamps every input before packing: temperature to -99..999; uv, humidity and
        /// precipitation to 0..999; weather to Sunny..Snow (0..3); and the status to 0..2.
        /// </summary>
        public bool SendHostWeather(float temperature, float uv, Int16 humidity, float probabilityPrecipitation, Int16 weather, Int16 PelravelCenterStatus)
        {

            if (temperature < -99)
            {
                temperature = -99;
            }

            if (temperature > 999)
            {
                temperature = 999;
            }

            if (uv < 0)
            {
                uv = 0;
            }

            if (uv > 999)
            {
                uv = 999;
            }

            if (humidity < 0)
            {
                humidity = 0;
            }

            if (humidity > 999)
            {
                humidity = 999;
            }

            if (probabilityPrecipitation < 0)
            {
                probabilityPrecipitation = 0;
            }

            if (probabilityPrecipitation > 999)
            {
                probabilityPrecipitation = 999;
            }

            if (weather < (Int16)enum_Weathers.Sunny)
            {
                weather = (Int16)enum_Weathers.Sunny;
            }

            if (weather > (Int16)enum_Weathers.Snow)
            {
                weather = (Int16)enum_Weathers.Snow;
            }

            if (PelravelCenterStatus < 0)
            {
                PelravelCenterStatus = 0;
            }

            if (PelravelCenterStatus > 2)
            {
                PelravelCenterStatus = 2;
            }



            // The 55-byte payload is zero except for the packed fields, which BitConverter writes
            // in host byte order (little-endian on the usual Windows host). Offsets are:
            // temperature float 28 to 31, uv float 32 to 35, humidity Int16 42 to 43,
            // precipitation float 44 to 47, weather Int16 48 to 49, status byte 54.
            Byte[] Data = new Byte[55];

            Byte[] temperatureData = BitConverter.GetBytes(temperature);
            Byte[] uvData = BitConverter.GetBytes(uv);
            Byte[] humidityData = BitConverter.GetBytes(humidity);
            Byte[] probabilityPrecipitationData = BitConverter.GetBytes(probabilityPrecipitation);
            Byte[] weather_Data = BitConverter.GetBytes(weather);

            Array.Copy(temperatureData, 0, Data, 28, temperatureData.Length);
            Array.Copy(uvData, 0, Data, 32, uvData.Length);
            Array.Copy(humidityData, 0, Data, 42, humidityData.Length);
            Array.Copy(probabilityPrecipitationData, 0, Data, 44, probabilityPrecipitationData.Length);
            Array.Copy(weather_Data, 0, Data, 48, weather_Data.Length);
            Data[54] = (byte)PelravelCenterStatus;

            return HMI_SetInfo((byte)CMD.SEND_HOST_WEATHER, (UInt32)CMD_LENGTH.SEND_HOST_WEATHER_LENGTH, Data);
        }

        /// <summary>
        /// Sends enum_Modes.MainMenu with a single-slot screen array holding 1.
        /// </summary>
        internal bool SwitchMode_MainMenu()
        {
            const byte MainMenu = 1;
            const byte Slideshow = 0;
            const UInt32 count = 1;
            byte[] screen = new byte[count];
            screen[0] = MainMenu;

            return SetDisplayMode((byte)enum_Modes.MainMenu, Slideshow, (byte)count, screen);
        }

        /// <summary>
        /// Builds a 19-byte payload of mode, slideshow byte, count, then count screen bytes.
        /// </summary>
        internal bool SetDisplayMode(byte mode, byte slideShow, byte count, byte[] screen)
        {

            // count must not exceed the screen array's length, and at most 16 bytes fit after the
            // 3-byte header; a larger count makes Array.Copy throw.
            if (screen.Length < count)
            {
                return false;
            }

            Byte[] Data = new Byte[19];
            Data[0] = mode;
            Data[1] = slideShow;
            Data[2] = count;
            Array.Copy(screen, 0, Data, 3, (int)count);

            bool isSuccess = HMI_SetInfo((byte)CMD.SET_DISPLAY_MODE, (UInt32)CMD_LENGTH.SET_DISPLAY_MODE_LENGTH, Data);
            // The mode is recorded even when the send failed.
            CurrentDisplayMode = mode;
            return isSuccess;
        }
        /// <summary>
        /// Marks one of eight image slots, slot 7 by default; an index outside 0 to 7 throws
        /// IndexOutOfRangeException.
        /// </summary>
        internal bool SwitchMode_Image(int imageIndex = 7)
        {
            Byte[] screen = new Byte[8];
            const Byte Slideshow = 0;
            screen[imageIndex] = 1;

            return SetDisplayMode((byte)enum_Modes.Image, Slideshow, 8, screen);
        }
        /// <summary>
        /// Uses the same Image mode code as SwitchMode_Image and differs only in its default slot,
        /// 2.
        /// </summary>
        internal bool SwitchMode_Video(int imageIndex = 2)
        {
            Byte[] screen = new Byte[8];
            const Byte Slideshow = 0;
            screen[imageIndex] = 1;

            return SetDisplayMode((byte)enum_Modes.Image, Slideshow, 8, screen);
        }
        /// <summary>
        /// The device node name is a fixed stem plus the source file's own extension, so
        /// "photo.JPG" becomes "M1-S0-O-R3.JPG". The extension is lowercased before the test, so
        /// any case of .jpg passes, while a file with no extension is rejected.
        /// </summary>
        internal bool UploadImage(string fileName)
        {
            bool isSuccess = true;

            string fileExtension = Path.GetExtension(fileName);

            string nodeName = "M1-S0-O-R3" + fileExtension;

            if (!fileExtension.ToLower().Contains(".jpg"))
            {
                isSuccess = false;
                return isSuccess;
            }

            isSuccess &= UpdateFile(fileName, nodeName);

            return isSuccess;
        }

        /// <summary>
        /// Unlike UploadImage, this extension test is case-sensitive, so ".MP4" is rejected.
        /// </summary>
        internal bool UploadVideo(string fileName)
        {
            string fileExtension = Path.GetExtension(fileName);

            string nodeName = "M1-S4-V-R0" + fileExtension;

            if (!fileExtension.Contains(".mp4"))
            {
                return false;
            }
            return UpdateFile(fileName, nodeName);
        }

        /// <summary>
        /// Replaces the stored image and video in four device-confirmed stages (upload image, save
        /// it, upload video, save it), then restores the screensaver settings. On failure,
        /// statusCode holds the last status the device reported.
        /// </summary>
        internal bool UploadVideoAndImage(string VideoFileName, string ImageFileName, out int statusCode)
        {
            bool isSuccess = true;

            statusCode = 0;

            if (!File.Exists(VideoFileName) || !File.Exists(ImageFileName))
            {
                return false;
            }
            //check connection
            if (!IsConnected_7G15)
            {
                return false;
            }

            // The snapshot is taken before anything changes, so the screensaver settings can be
            // restored at the end.
            DeviceInfo info = new DeviceInfo();

            isSuccess &= GetDeviceInfo(ref info);

            //Switch
            isSuccess &= SwitchMode_Video(6);   //sample image file
            Thread.Sleep(100);

            //SetScreenSaver
            isSuccess &= SetScreenSaver(0, 0, 0, 0, false, 0);

            Thread.Sleep(100);
            //SEND_FILE_NODE.
            isSuccess &= UploadImage(ImageFileName);    //set image

            Thread.Sleep(100);
            //check transferring image
            statusCode = Whileloop_CheckStatusCode((Int32)enum_StatusCode.FW_Download_OK, 30 * 1000);
            if (statusCode != (Int32)enum_StatusCode.FW_Download_OK)
            {
                return false;
            }


            Thread.Sleep(1000);

            //SAVE_FILE_NODE.
            isSuccess &= SaveFileNode("M1-S0-O-R3.jpg");

            Thread.Sleep(100);
            //check save image to flash
            statusCode = Whileloop_CheckStatusCode((Int32)enum_StatusCode.FW_Flash_OK, 30 * 1000);
            if (statusCode != (Int32)enum_StatusCode.FW_Flash_OK)
            {
                return false;
            }

            Thread.Sleep(1000);

            //SEND_FILE_NODE.
            isSuccess &= UploadVideo(VideoFileName);    //set video

            Thread.Sleep(100);
            //check transferring
            statusCode = Whileloop_CheckStatusCode((Int32)enum_StatusCode.FW_Download_OK, 30 * 1000);
            if (statusCode != (Int32)enum_StatusCode.FW_Download_OK)
            {
                return false;
            }


            Thread.Sleep(1000);

            //SAVE_FILE_NODE.
            isSuccess &= SaveFileNode("M1-S4-V-R0.mp4");

            Thread.Sleep(100);
            //check save video to flash
            statusCode = Whileloop_CheckStatusCode((Int32)enum_StatusCode.FW_Flash_OK, 3000 * 1000);
            if (statusCode != (Int32)enum_StatusCode.FW_Flash_OK)
            {
                return false;
            }

            Thread.Sleep(1000);

            //SetScreenSaver
            SetScreenSaver(info.SCREENSAVER_VIDEO, info.SCREENSAVER_USERUPDATE, info.SCREENSAVER_TIME, info.SCREENSAVER_TURNOFF, true, 0);

            Thread.Sleep(100);

            return isSuccess;
        }

        /// <summary>
        /// Polls GetDeviceInfo about once a second until statusCode equals the target or
        /// timeOutLimit milliseconds pass, then returns the last status read. A failed read leaves
        /// statusCode at 0 because GetDeviceInfo clears it first, so the result is 0 when no read
        /// succeeded. A 30000 ms limit allows at most about 30 polls.
        /// </summary>
        internal Int32 Whileloop_CheckStatusCode(Int32 statusCode, int timeOutLimit)
        {
            UInt32 statusCode_Int = 0;
            bool isSuccess = true;
            DateTimeOffset timeOut = DateTimeOffset.UtcNow.Add(TimeSpan.FromMilliseconds(timeOutLimit));

            DeviceInfo info = new DeviceInfo();
            while (DateTimeOffset.UtcNow < timeOut)
            {
                if (info != null)
                {
                    isSuccess &= GetDeviceInfo(ref info);
                    statusCode_Int = info.statusCode;
                    if (statusCode_Int == statusCode)
                    {
                        break;
                    }
                }
                Thread.Sleep(1000);
            }
            return (int)statusCode_Int;
        }

        /// <summary>
        /// Replaces each of the five placeholder characters with its number, formatted with at
        /// least one digit: arguments (1, 0, 2, 0, false, 1) give "55AASETSCREENSAVER102015AA5".
        /// Values of 10 or more add digits, and negatives add '-'. With switchMode true, the call
        /// also selects video slot 1.
        /// </summary>
        internal bool SetScreenSaver(int currentVideo, int updateFlag, int ScreenSaverTime, int BlackScreenOnOff, bool switchMode = true, int saveToFlash = 1)
        {
            bool isSuccess = true;

            string cmd = "55AASETSCREENSAVER@#$%^5AA5";

            string _currentVideo = currentVideo.ToString("D1");
            string _updateFlag = updateFlag.ToString("D1");
            string _ScreenSaverTime = ScreenSaverTime.ToString("D1");
            string _BlackScreenOnOff = BlackScreenOnOff.ToString("D1");
            string _saveToFlash = saveToFlash.ToString("D1");

            cmd = cmd.Replace("@", _currentVideo);
            cmd = cmd.Replace("#", _updateFlag);
            cmd = cmd.Replace("$", _ScreenSaverTime);
            cmd = cmd.Replace("%", _BlackScreenOnOff);
            cmd = cmd.Replace("^", _saveToFlash);

            isSuccess &= SendHostMsg(cmd);

            if (switchMode)
            {
                isSuccess &= SwitchMode_Video(1);
            }

            return isSuccess;
        }

        /// <summary>
        /// Substitutes the flag's digits for '@', so 1 gives "55AASETLOADING15AA5".
        /// </summary>
        internal bool SetLoadingFlag(int loadingFlag)
        {
            bool isSuccess = true;

            string cmd = "55AASETLOADING@5AA5";

            string _loadingFlag = loadingFlag.ToString("D1");

            cmd = cmd.Replace("@", _loadingFlag);

            isSuccess &= SendHostMsg(cmd);

            return isSuccess;
        }

        /// <summary>
        /// Streams a whole file to the named device node; returns false when disconnected or when
        /// the file does not exist or cannot be read.
        /// </summary>
        internal bool UpdateFile(string fileName, string NodeName)
        {
            //check connection
            if (!IsConnected_7G15)
            {
                return false;
            }

            // Placeholder buffer that GetFileBuffer replaces with the whole file.
            Byte[] fileBuffer = new Byte[1];

            // Only one upload runs at a time, and Is7G15Busy is true for its duration.
            lock (Lock_UpdateFile)
            {
                Is7G15Busy = true;

                bool isSuccess = false;

                //get file buffer.
                if (File.Exists(fileName))
                {
                    int fileLength;
                    isSuccess = GetFileBuffer(fileName, ref fileBuffer, out fileLength);

                    // Announces the node with the file length, then streams the bytes; the
                    // streaming result is what gets returned.
                    if (isSuccess)
                    {
                        //SEND_FILE_NODE.
                        isSuccess = HMI_SendFileNode(fileLength, NodeName);

                        //Send file to device.
                        isSuccess = HMI_StartSendData(fileBuffer, (uint)fileLength);
                    }
                }
                Is7G15Busy = false;
                return isSuccess;
            }
        }

        /// <summary>
        /// Node names are ASCII, at most 32 bytes, zero-padded to a fixed 32-byte payload;
        /// Encoding.ASCII turns non-ASCII characters into '?'. StopMediaNode, PauseMediaNode and
        /// DeleteFileNode build the same payload under their own command codes.
        /// </summary>
        internal bool SaveFileNode(string NodeName)
        {
            Byte[] fileName = new Byte[32];
            Byte[] nodeName = Encoding.ASCII.GetBytes(NodeName);

            if (nodeName.Length > 32)
            {
                return false;
            }

            Array.Copy(nodeName, 0, fileName, 0, nodeName.Length);
            return HMI_SetInfo((byte)CMD.SAVE_FILE_NODE, (UInt32)CMD_LENGTH.SAVE_FILE_NODE_LENGTH, fileName);
        }

        /// <summary>
        /// Builds a 42-byte payload: name in bytes 0 to 31, x at 32 to 35 and y at 36 to 39 in host
        /// byte order, scroll direction at 40 and speed at 41.
        /// </summary>
        internal bool PlayMediaNode(string NodeName, int x, int y, Byte scrollDir, Byte scrollSpeed)
        {
            Byte[] Data = new Byte[32 + 4 + 4 + 1 + 1];
            Byte[] nodeName = Encoding.ASCII.GetBytes(NodeName);

            if (nodeName.Length > 32)
            {
                return false;
            }

            Array.Copy(nodeName, 0, Data, 0, nodeName.Length);

            Byte[] xData = BitConverter.GetBytes(x);
            Byte[] yData = BitConverter.GetBytes(y);

            Array.Copy(xData, 0, Data, 32, xData.Length);
            Array.Copy(yData, 0, Data, 32 + 4, yData.Length);
            Data[32 + 8] = scrollDir;
            Data[32 + 9] = scrollSpeed;
            return HMI_SetInfo((byte)CMD.PLAY_MEDIA_NODE, (UInt32)CMD_LENGTH.PLAY_MEDIA_NODE_LENGTH, Data);
        }

        internal bool StopMediaNode(string NodeName)
        {
            Byte[] fileName = new Byte[32];
            Byte[] nodeName = Encoding.ASCII.GetBytes(NodeName);

            if (nodeName.Length > 32)
            {
                return false;
            }

            Array.Copy(nodeName, 0, fileName, 0, nodeName.Length);
            return HMI_SetInfo((byte)CMD.STOP_MEDIA_NODE, (UInt32)CMD_LENGTH.STOP_MEDIA_NODE_LENGTH, fileName);
        }

        internal bool PauseMediaNode(string NodeName)
        {
            Byte[] fileName = new Byte[32];
            Byte[] nodeName = Encoding.ASCII.GetBytes(NodeName);

            if (nodeName.Length > 32)
            {
                return false;
            }

            Array.Copy(nodeName, 0, fileName, 0, nodeName.Length);
            return HMI_SetInfo((byte)CMD.PAUSE_MEDIA_NODE, (UInt32)CMD_LENGTH.PAUSE_MEDIA_NODE_LENGTH, fileName);
        }

        internal bool DeleteFileNode(string NodeName)
        {
            Byte[] fileName = new Byte[32];
            Byte[] nodeName = Encoding.ASCII.GetBytes(NodeName);

            if (nodeName.Length > 32)
            {
                return false;
            }

            Array.Copy(nodeName, 0, fileName, 0, nodeName.Length);
            return HMI_SetInfo((byte)CMD.DEL_FILE_NODE, (UInt32)CMD_LENGTH.DEL_FILE_NODE_LENGTH, fileName);
        }
        /// <summary>
        /// Text commands are ASCII, rejected above 46 bytes, and copied into a zero-padded 55-byte
        /// payload whose DATA_LEN is always 55; 55 is also the largest payload HMI_SetInfo accepts
        /// (55 + 8 = 63).
        /// </summary>
        internal bool SendHostMsg(string message)
        {
            Byte[] Data = new Byte[55];
            Byte[] messageBytes = System.Text.Encoding.ASCII.GetBytes(message);

            if (messageBytes.Length > 46)
            {
                return false;
            }

            Array.Copy(messageBytes, 0, Data, 0, messageBytes.Length);

            return HMI_SetInfo((byte)CMD.SEND_HOST_MSG, (UInt32)CMD_LENGTH.SEND_HOST_MSG_LENGTH, Data);
        }
        /// <summary>
        /// The payload holds the file length as 32-bit little-endian in bytes 0 to 3, then the
        /// ASCII node name; DATA_LEN is 4 plus the name length, e.g. 18 for "M1-S0-O-R3.jpg".
        /// Setting SendingFileNodeFlag first pauses the heartbeat's device-info polling until
        /// HMI_StartSendData clears it.
        /// </summary>
        private bool HMI_SendFileNode(int fileLength, string NodeName)
        {
            SendingFileNodeFlag = true;
            Byte[] Data = new Byte[55];
            Data[0] = (Byte)(((uint)fileLength >> 0) & 0xFF);
            Data[1] = (Byte)(((uint)fileLength >> 8) & 0xFF);
            Data[2] = (Byte)(((uint)fileLength >> 16) & 0xFF);
            Data[3] = (Byte)(((uint)fileLength >> 24) & 0xFF);
            Byte[] nodeName = System.Text.Encoding.ASCII.GetBytes(NodeName);

            if (nodeName.Length > 32)
            {
                return false;
            }

            Array.Copy(nodeName, 0, Data, 4, nodeName.Length);

            return HMI_SetInfo((byte)CMD.SEND_FILE_NODE, (UInt32)4 + (uint)nodeName.Length, Data);
        }

        private bool HMI_StartSendData(Byte[] lpBuffer, UInt32 nNumberOfBytesToWrite)
        {
            bool isSuccess = false;
            Byte[] Data = new Byte[55];
            Byte[] transData = new Byte[HMI_PACKET_SIZE];

            // The start command's DATA_LEN carries the total byte count, and its 55-byte payload
            // is all zeros.
            isSuccess = HMI_SetInfo((byte)CMD.HMI_SEND_FILE_DATA_START, nNumberOfBytesToWrite, Data);
            SendingFileNodeFlag = false;
            Int64 dataZise = 0;

            while (dataZise < nNumberOfBytesToWrite)
            {
                // Clearing first zero-pads the last, shorter packet.
                Array.Clear(transData, 0, transData.Length);
                int length2 = (int)(nNumberOfBytesToWrite - dataZise);

                // At most 1023 file bytes fit per packet because byte 0 holds the constant 2; a
                // 2500-byte file goes out as 1023, 1023 and 454 bytes.
                if (length2 > (1023))
                {
                    length2 = 1023;
                }

                transData[0] = 2;
                Array.Copy(lpBuffer, (int)dataZise, transData, 1, length2);
                dataZise = (dataZise + length2);
                // Each packet is a raw write of the full 1024 bytes, not an HMI_SetInfo frame; the
                // first failed write ends the transfer with false and no end command.
                isSuccess &= WriteDeviceOutput(device, transData, (ulong)transData.Length) == 1;

                if(!isSuccess)
                {
                    return false;
                }
                // Progress in whole percent, raised with the int boxed as the sender: 40, 81, then
                // 100 for the 2500-byte example.
                int processStatus = Convert.ToInt32(((dataZise * 100) / nNumberOfBytesToWrite));
                Event_UpdateFile(processStatus, null);
            }
            // The end command follows the last packet; its result does not affect the return
            // value.
            HMI_EndSendData();
            return isSuccess;
        }
        private bool HMI_EndSendData()
        {
            byte[] Data = new Byte[55];
            return HMI_SetInfo((byte)CMD.HMI_SEND_FILE_DATA_END, 0, Data);
        }
        /// <summary>
        /// Reads the entire file into memory. Any exception, including a length beyond
        /// Int32.MaxValue rejected by Convert.ToInt32, yields false with fileLength 0.
        /// </summary>
        private bool GetFileBuffer(string fileName, ref Byte[] fileBuffer, out int fileLength)
        {
            bool isSuccess = true;
            fileLength = 0;
            try
            {
                FileStream fileStream = System.IO.File.Open(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                System.IO.BinaryReader Br = new System.IO.BinaryReader(fileStream);
                fileLength = Convert.ToInt32(fileStream.Length);
                fileBuffer = Br.ReadBytes(Convert.ToInt32(fileStream.Length));
                Br.Close();
                fileStream.Close();
            }
            catch
            {
                isSuccess = false;
            }
            return isSuccess;
        }
        /// <summary>
        /// Frames a command and writes it as an output report, retrying on failure.
        /// </summary>
        private bool HMI_SetInfo(byte CMD_CODE, UInt32 DATA_LEN, byte[] parameter)
        {
            lock (DataCenter.Lock_HID)
            {
                bool isSuccess = false;
                Byte[] Data = new byte[HidDataLength - 1];

                // The payload plus the 8-byte header must fit the 63-byte frame, so at most 55
                // payload bytes are accepted.
                if (parameter.Length + 8 > (HidDataLength - 1))
                {
                    return false;
                }

                // SetBackLight(80) produces the frame 6B 5A 18 00 04 00 00 00 50 00 00 00 followed
                // by zeros.
                Data[0] = 0x6B;
                Data[1] = 0x5A;
                Data[2] = CMD_CODE;
                Data[3] = 0;
                Data[4] = (Byte)((DATA_LEN >> 0) & 0xFF);
                Data[5] = (Byte)((DATA_LEN >> 8) & 0xFF);
                Data[6] = (Byte)((DATA_LEN >> 16) & 0xFF);
                Data[7] = (Byte)((DATA_LEN >> 24) & 0xFF);

                Array.Copy(parameter, 0, Data, 8, parameter.Length);
                int retrySend = 0;
                // Up to ten write attempts: the post-increment compares the old count, so attempts
                // run for counts 0 through 9.
                while ((!isSuccess) && ((retrySend++) < 10))
                {
                    isSuccess = WriteOutputReport(Data, (UInt32)Data.Length);
                }

                return isSuccess;
            }
        }
        /// <summary>
        /// Reads a reply frame and splits it into command code, DATA_LEN and payload.
        /// </summary>
        private bool HMI_GetInfo(out byte CMD_CODE, out UInt32 DATA_LEN, out byte[] parameter)
        {
            lock (DataCenter.Lock_HID)
            {
                bool isSuccess = false;
                CMD_CODE = 0;
                DATA_LEN = 0;
                parameter = new Byte[HidDataLength];

                int retrySend = 0;
                Byte[] Data = new byte[HidDataLength];
                // Up to ten read attempts, as in HMI_SetInfo's write loop.
                while ((!isSuccess) && ((retrySend++) < 10))
                {
                    isSuccess = ReadInputReport(ref Data);
                }

                // The reply must begin with the same two header bytes HMI_SetInfo writes;
                // otherwise the method returns false with zero outputs.
                if (Data[0] != 0x6B || Data[1] != 0x5A)
                {
                    return false;
                }
                CMD_CODE = Data[2];

                // DATA_LEN is little-endian, so bytes 10 00 00 00 give 16.
                DATA_LEN = (UInt32)(Data[4] + (Data[5] << 8) + (Data[6] << 16) + (Data[7] << 24));

                // Copies the 56 bytes after the header into the start of a 64-byte array, so
                // parameter[56] to parameter[63] stay zero.
                Array.Copy(Data, 8, parameter, 0, parameter.Length - 8);

                return isSuccess;
            }
        }
        /// <summary>
        /// Prefixes report ID 0x01 to the 63-byte frame to make a full 64-byte report, then sends
        /// it under the named mutex. C# lock is reentrant, so taking DataCenter.Lock_HID again
        /// inside HMI_SetInfo's lock does not block.
        /// </summary>
        private bool WriteOutputReport(byte[] Data, UInt32 length)
        {
            lock (DataCenter.Lock_HID)
            {
                bool isSuccess = false;
                // Clears the shared buffer so bytes from an earlier report do not carry into this
                // one.
                Array.Clear(OutputReportBuffer, 0, HidDataLength);
                OutputReportBuffer[0] = 0x01;
                Array.Copy(Data, 0, OutputReportBuffer, 1, length);
                try
                {
                    for (int i = 0; i < 3; i++)
                    {
                        if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                        {
                            DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                            if (DataCenter.MutexStatus == DataCenter.WAIT_ABANDONED)
                            {
                                Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                            }
                            else if (DataCenter.MutexStatus == DataCenter.WAIT_TIMEOUT)
                            {
                                DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);
                            }
                            if ((DataCenter.MutexStatus == DataCenter.WAIT_OBJECT_0) || (DataCenter.MutexStatus == DataCenter.WAIT_ABANDONED))
                            {
                                isSuccess = (HID_Basic.SetOutputReport(device, OutputReportBuffer, HidDataLength) == 1);
                                Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                break;
                            }
                        }
                    }
                }
                catch
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                    }
                }
                return isSuccess;
            }
        }

        /// <summary>
        /// Fetches one 64-byte input report into the shared buffer under the named mutex and copies
        /// it to Data; when the read fails, Data receives whatever the buffer already held.
        /// </summary>
        private bool ReadInputReport(ref Byte[] Data)
        {
            lock (DataCenter.Lock_HID)
            {
                bool isSuccess = false;
                // Byte 0 is set to report ID 0x01 before the read.
                InputReportBuffer[0] = 0x01;
                try
                {
                    for (int i = 0; i < 3; i++)
                    {
                        if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                        {
                            DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                            if (DataCenter.MutexStatus == DataCenter.WAIT_ABANDONED)
                            {
                                Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                            }
                            else if (DataCenter.MutexStatus == DataCenter.WAIT_TIMEOUT)
                            {
                                DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);
                            }
                            if ((DataCenter.MutexStatus == DataCenter.WAIT_OBJECT_0) || (DataCenter.MutexStatus == DataCenter.WAIT_ABANDONED))
                            {
                                isSuccess = (HID_Basic.GetInputReport(device, InputReportBuffer, HidDataLength) == 1);
                                Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                break;
                            }
                        }
                    }
                }
                catch
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                    }
                }

                Array.Copy(InputReportBuffer, 0, Data, 0, Data.Length);
                return isSuccess;
            }
        }
        /// <summary>
        /// Raw read wrapped in the same mutex acquisition; returns 0 when the mutex was not
        /// obtained or an exception occurred.
        /// </summary>
        private Int32 ReadDeviceInput(IntPtr DevHandle, Byte[] Data, ulong length)
        {
            int hidResult = 0;
            lock (DataCenter.Lock_HID)
            {
                try
                {
                    for (int i = 0; i < 3; i++)
                    {
                        if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                        {
                            DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                            if (DataCenter.MutexStatus == DataCenter.WAIT_ABANDONED)
                            {
                                Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                            }
                            else if (DataCenter.MutexStatus == DataCenter.WAIT_TIMEOUT)
                            {
                                DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);
                            }
                            if ((DataCenter.MutexStatus == DataCenter.WAIT_OBJECT_0) || (DataCenter.MutexStatus == DataCenter.WAIT_ABANDONED))
                            {
                                hidResult = HID_Basic.ReadDeviceInput(DevHandle, Data, length);
                                Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                break;
                            }
                        }
                    }
                }
                catch
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                    }
                }
            }
            return hidResult;
        }
        /// <summary>
        /// Raw write used for file data packets. It returns HID_Basic's result, or 0 when the mutex
        /// was not obtained, and writes a log entry when it finds the mutex abandoned.
        /// </summary>
        private Int32 WriteDeviceOutput(IntPtr DevHandle, Byte[] Data, ulong length)
        {
            int hidResult = 0;
            lock (DataCenter.Lock_HID)
            {
                try
                {
                    for (int i = 0; i < 3; i++)
                    {
                        if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                        {
                            DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                            if (DataCenter.MutexStatus == DataCenter.WAIT_ABANDONED)
                            {
                                Log.LibLogWriter("WriteDeviceOutput", false);
                                Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                            }
                            else if (DataCenter.MutexStatus == DataCenter.WAIT_TIMEOUT)
                            {
                                DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);
                            }
                            if ((DataCenter.MutexStatus == DataCenter.WAIT_OBJECT_0) || (DataCenter.MutexStatus == DataCenter.WAIT_ABANDONED))
                            {
                                hidResult = HID_Basic.WriteDeviceOutput(DevHandle, Data, length);
                                Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                break;
                            }
                        }
                    }
                }
                catch
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                    }
                }
            }
            return hidResult;
        }

        /// <summary>
        /// Timer callback: checks that the open handle still answers with the panel's vendor ID
        /// and, when it does not, marks the panel disconnected and tries to reopen it.
        /// </summary>
        public void Timer_ReConnect_Task(object obj)
        {
            bool isSuccess = true;
            UInt16 vendorID = 0;
            UInt16 productID = 0;
            UInt16 versionNumber = 0;
            try
            {
                for (int i = 0; i < 3; i++)
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                        if (DataCenter.MutexStatus == DataCenter.WAIT_ABANDONED)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                        }
                        else if (DataCenter.MutexStatus == DataCenter.WAIT_TIMEOUT)
                        {
                            DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);
                        }
                        if ((DataCenter.MutexStatus == DataCenter.WAIT_OBJECT_0) || (DataCenter.MutexStatus == DataCenter.WAIT_ABANDONED))
                        {
                            // A readable handle with the panel's vendor ID means it is still
                            // connected, and the task does nothing more.
                            isSuccess = (HID_Basic.GetAttributes(device, ref vendorID, ref productID, ref versionNumber) == 1);
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            break;
                        }
                    }
                }
            }
            catch
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                }
            }

            if (!isSuccess || vendorID != USB_VID)
            {
                // Publishes the loss, raising the event on every such tick, and returns if
                // enumeration no longer finds the device.
                IsConnected_7G15 = false;

                if (!IsDeviceConnect())
                {
                    return;
                }
                try
                {
                    for (int i = 0; i < 3; i++)
                    {
                        if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                        {
                            DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                            if (DataCenter.MutexStatus == DataCenter.WAIT_ABANDONED)
                            {
                                Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                            }
                            else if (DataCenter.MutexStatus == DataCenter.WAIT_TIMEOUT)
                            {
                                DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);
                            }
                            if ((DataCenter.MutexStatus == DataCenter.WAIT_OBJECT_0) || (DataCenter.MutexStatus == DataCenter.WAIT_ABANDONED))
                            {
                                // Reopens the device and stores the new handle in device.
                                device = HID_Basic.openMyDevice_Read((ushort)USB_VID, USB_PID, 0, 0, 1);
                                Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                break;
                            }
                        }
                    }
                }
                catch
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                    }
                }

                // On success, the panel is marked connected and the default weather and clock are
                // pushed again.
                if (device != IntPtr.Zero)
                {
                    IsConnected_7G15 = true;
                    isSuccess = OnDeviceConnected();
                }
            }
        }
        /// <summary>
        /// Replaces any earlier timer; the check first runs after 1 s and then every second, with
        /// callbacks on thread-pool threads, so a slow check can overlap the next one.
        /// </summary>
        public void Timer_ReConnect_Start()
        {
            if (Timer_5s != null)
            {
                Timer_5s.Dispose();
            }
            callback = new TimerCallback(Timer_ReConnect_Task);
            Timer_5s = new System.Threading.Timer(callback, null, 1000, 1000);
        }


        /// <summary>
        /// Change(-1, -1) stops further callbacks before disposal; a callback already running is
        /// not waited for.
        /// </summary>
        public void Timer_ReConnect_Stop()
        {
            if (Timer_5s != null)
            {
                Timer_5s.Change(-1, -1);
                Timer_5s.Dispose();
                Timer_5s = null;
                Thread.Sleep(1);
            }
        }

        public void Timer_Controllable_Task(object obj)
        {
        }

        /// <summary>
        /// Runs the same handle check as the reconnect task without reopening. It takes only the
        /// in-process Lock_HID, not the named mutex, and requires both 1 &amp; result to be 1 and
        /// the vendor ID to match.
        /// </summary>
        public bool IsHandleAvailable()
        {
            int isSuccess = 1;
            UInt16 vendorID = 0;
            UInt16 productID = 0;
            UInt16 versionNumber = 0;
            lock (DataCenter.Lock_HID)
            {
                isSuccess &= HID_Basic.GetAttributes(device, ref vendorID, ref productID, ref versionNumber);
            }
            if (isSuccess != 1 || vendorID != USB_VID)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stops any running heartbeat and starts a fresh thread; HeartBeat_Stop leaves
        /// Thread_HeartBeat null, so a new Thread is created every time.
        /// </summary>
        public void HeartBeat_Start()
        {
            HeartBeat_Stop();

            HeartBeat_IsWorking = true;
            if (Thread_HeartBeat == null)
            {
                Thread_HeartBeat = new Thread(HeartBeat_Task);
            }
            Thread_HeartBeat.Start();
        }

        /// <summary>
        /// Clears the loop flag and aborts the thread rather than waiting for the loop to notice
        /// the flag.
        /// </summary>
        public void HeartBeat_Stop()
        {
            HeartBeat_IsWorking = false;
            if (Thread_HeartBeat != null)
            {
                Thread_HeartBeat.Abort();
                Thread_HeartBeat = null;
            }
            Thread.Sleep(1);
        }

        /// <summary>
        /// Once a second, sends the heartbeat report and, unless a file node is being sent, polls
        /// device info; a failed poll switches both ports off.
        /// </summary>
        private void HeartBeat_Task()
        {
            bool isDisconnect = false;
            int disconnectCount = 0;
            DeviceInfo info = new DeviceInfo();
            while (HeartBeat_IsWorking)
            {
                Set_HeartBeat_NUC126();
                if (!SendingFileNodeFlag)
                {
                    // On the first failed poll, both port switches are set to false once; further
                    // failures do nothing while isDisconnect is true.
                    if (!GetDeviceInfo(ref info))
                    {
                        if (!isDisconnect)
                        {
                            isDisconnect = true;
                            disconnectCount = 0;
                            Set_USBPortSwitch(false);
                            Set_BTBPortSwitch(false);
                        }
                    }
                    // The counter advances on every pass without a file transfer, whether the poll
                    // failed or not, and the post-increment tests the old value. So isDisconnect
                    // clears on the eleventh such pass (about 11 s) counting the failing one,
                    // after which another failure switches the ports again.
                    if ((disconnectCount++) >= 10)
                    {
                        disconnectCount = 0;
                        isDisconnect = false;
                    }
                }
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Builds a 64-byte report filled with 0xCC, with 0x01 at byte 0 and 0xFF at byte 1, then
        /// writes it and reads a reply on device_NUC126 under the named mutex. isSuccess starts at
        /// 1 and is bitwise-ANDed with each return, so 1 &amp; 1 stays 1 while a 0 from either call
        /// drops it to 0; the reply bytes are never inspected.
        /// </summary>
        public bool Set_HeartBeat_NUC126()
        {
            int isSuccess = 1;
            byte[] Data = new byte[64];
            byte[] getData = new byte[64];
            for (int i = 0; i < Data.Length; i++)
            {
                Data[i] = 0xCC;
            }

            Data[0] = 0x01;
            Data[1] = 0xFF;


            try
            {
                for (int i = 0; i < 3; i++)
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                        if (DataCenter.MutexStatus == DataCenter.WAIT_ABANDONED)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                        }
                        else if (DataCenter.MutexStatus == DataCenter.WAIT_TIMEOUT)
                        {
                            DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);
                        }
                        if ((DataCenter.MutexStatus == DataCenter.WAIT_OBJECT_0) || (DataCenter.MutexStatus == DataCenter.WAIT_ABANDONED))
                        {
                            isSuccess &= HID_Basic.WriteDeviceOutput_Overlapped(device_NUC126, Data, (ulong)Data.Length);
                            isSuccess &= HID_Basic.ReadDeviceInput_Overlapped(device_NUC126, getData, (ulong)getData.Length);
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            break;
                        }
                    }
                }
            }
            catch
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                }
            }

            return isSuccess == 1;
        }

        /// <summary>
        /// Uses the heartbeat's frame with 0xE3 at byte 1 and byte 6 set to 1 when isUart is true,
        /// else 0; 10 ms pass between the write and the read.
        /// </summary>
        public bool Set_USBPortSwitch(bool isUart)
        {
            int isSuccess = 1;
            byte[] Data = new byte[64];
            byte[] getData = new byte[64];
            for (int i = 0; i < Data.Length; i++)
            {
                Data[i] = 0xCC;
            }

            Data[0] = 0x01;
            Data[1] = 0xE3;
            Data[6] = (byte)(isUart ? 0x01 : 0);
            try
            {
                for (int i = 0; i < 3; i++)
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                        if (DataCenter.MutexStatus == DataCenter.WAIT_ABANDONED)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                        }
                        else if (DataCenter.MutexStatus == DataCenter.WAIT_TIMEOUT)
                        {
                            DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);
                        }
                        if ((DataCenter.MutexStatus == DataCenter.WAIT_OBJECT_0) || (DataCenter.MutexStatus == DataCenter.WAIT_ABANDONED))
                        {
                            isSuccess &= HID_Basic.WriteDeviceOutput_Overlapped(device_NUC126, Data, (ulong)Data.Length);
                            Thread.Sleep(10);
                            isSuccess &= HID_Basic.ReadDeviceInput_Overlapped(device_NUC126, getData, (ulong)getData.Length);
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            break;
                        }
                    }
                }
            }
            catch
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                }
            }

            return isSuccess == 1;
        }

        /// <summary>
        /// Identical to Set_USBPortSwitch except that byte 1 is 0xE5.
        /// </summary>
        public bool Set_BTBPortSwitch(bool isUart)
        {
            int isSuccess = 1;
            byte[] Data = new byte[64];
            byte[] getData = new byte[64];
            for (int i = 0; i < Data.Length; i++)
            {
                Data[i] = 0xCC;
            }

            Data[0] = 0x01;
            Data[1] = 0xE5;
            Data[6] = (byte)(isUart ? 0x01 : 0);
            try
            {
                for (int i = 0; i < 3; i++)
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                        if (DataCenter.MutexStatus == DataCenter.WAIT_ABANDONED)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                        }
                        else if (DataCenter.MutexStatus == DataCenter.WAIT_TIMEOUT)
                        {
                            DataCenter.MutexStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);
                        }
                        if ((DataCenter.MutexStatus == DataCenter.WAIT_OBJECT_0) || (DataCenter.MutexStatus == DataCenter.WAIT_ABANDONED))
                        {
                            isSuccess &= HID_Basic.WriteDeviceOutput_Overlapped(device_NUC126, Data, (ulong)Data.Length);
                            Thread.Sleep(10);
                            isSuccess &= HID_Basic.ReadDeviceInput_Overlapped(device_NUC126, getData, (ulong)getData.Length);
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            break;
                        }
                    }
                }
            }
            catch
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                }
            }

            return isSuccess == 1;
        }


        /// <summary>
        /// Resends the host clock in 24-hour format, but only while the panel is marked connected.
        /// </summary>
        public void Timer_ClockSync_Task(object obj)
        {
            if (IsConnected_7G15)
            {
                Sync_ClockTime((int)enum_HourFormat.Hour_24);
            }
        }
        /// <summary>
        /// Replaces any earlier timer; the first run is after 60 s and then every 60 s. Init calls
        /// this method.
        /// </summary>
        public void Timer_ClockSync_Start()
        {
            if (Timer_ClockSync != null)
            {
                Timer_ClockSync.Dispose();
            }
            callback_ClockSync = new TimerCallback(Timer_ClockSync_Task);
            Timer_ClockSync = new System.Threading.Timer(callback_ClockSync, null, 60 * 1000, 60 * 1000);
        }


        /// <summary>
        /// Change(-1, -1) stops further callbacks before disposal, and the field is cleared so a
        /// later start creates a new timer.
        /// </summary>
        public void Timer_ClockSync_Stop()
        {
            if (Timer_ClockSync != null)
            {
                Timer_ClockSync.Change(-1, -1);
                Timer_ClockSync.Dispose();
                Timer_ClockSync = null;
                Thread.Sleep(1);
            }
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct WeatherInfo
        {
            private byte[] city;
            private byte[] country;
            private float temperature;
            private float minTemperature;
            private float maxTemperature;
            private Int16 pressure;
            private Int16 humidity;
            private float windSpeed;
            private Int16 cloud;
            private Int16 rain;
            private Int16 snow;
        }
    }
}
