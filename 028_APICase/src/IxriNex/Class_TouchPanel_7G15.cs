/*
 * Controls a USB HID touch-panel display by sending framed command packets and streaming files to
 * it. A one-second timer polls for the device and opens the shared `device` handle, marking the
 * panel connected and syncing its clock; the handle stays IntPtr.Zero until then. Every short
 * command passes through HMI_SetInfo, which builds a 63-byte payload ('k','Z', command code,
 * 32-bit length, parameters) that WriteOutputReport prefixes with report ID 1. Replies come back
 * through HMI_GetInfo. Text commands go through SendHostMsg. File uploads announce a node name and
 * length, then stream 1024-byte raw writes, and UploadVideoAndImage polls the device status code
 * between steps. Lock_HID serialises all report I/O between callers and the timer thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using API_Case;
using PelravelHid;
using System.Threading;
using System.Reflection;

namespace IxriNex
{
    public class Class_TouchPanel_7G15
    {
        /// <summary>
        /// Vendor and product IDs of the panel. IsDeviceConnect checks every SupportList product ID
        /// under this vendor ID. Timer_ReConnect_Task always opens the device by USB_PID.
        /// </summary>
        internal const ushort USB_VID = 0x0DB0;
        internal const ushort USB_PID = 0xA1AB;
        /// <summary>
        /// Backing field for IsConnected_7G15. Writing it directly does not raise the connection
        /// event.
        /// </summary>
        internal bool _IsConnected_7G15 = false;
        internal bool _IsConnected_7D26 = false;
        internal bool _Controllable_7G15 = false;

        /// <summary>
        /// Builds the path on every read as the executing assembly's folder plus "Images_" and the
        /// product ID as four uppercase hex digits. For example, 0xA1AB gives "...\Images_A1AB".
        /// </summary>
        internal string ImagePath { 
            get 
            { 
                return System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images_" + ((ushort)SupportList.MS_7G15).ToString("X4"); 
            } 
            set { }
        }

        /// <summary>
        /// Every assignment raises Event_On7G15ConnectChanged with the boxed bool as sender, even
        /// when the value is unchanged. The reconnect timer assigns false on each tick while the
        /// handle is invalid, so subscribers can see repeated false events.
        /// </summary>
        internal bool IsConnected_7G15
        {
            get { return _IsConnected_7G15; }
            set { _IsConnected_7G15 = value; Event_On7G15ConnectChanged(value, null); }
        }

        /// <summary>
        /// Asks the HID library about each SupportList product ID in turn and stops at the first
        /// one reporting at least one device. SupportList has one member here, so this is a single
        /// check for USB_PID.
        /// </summary>
        internal bool IsDeviceConnect()
        {
            int IsConnect = 0;

            foreach (int _device in Enum.GetValues(typeof(SupportList)))
            {
                IsConnect = HID_Basic.IsDeviceConnect(USB_VID, (ushort)_device, 0, 0);
                if (IsConnect >= 1)
                    break;
            }

            return IsConnect >= 1;
        }

        /// <summary>
        /// Only starts the reconnect timer. The device is found and opened later on the timer
        /// thread, so the returned value does not tell whether a panel is present.
        /// </summary>
        internal bool Init()
        {
            bool bInit = false;

            Timer_ReConnect_Start();

            return bInit;
        }

        /// <summary>
        /// Called by the timer right after a successful open. It pushes the host clock in 24-hour
        /// format so the panel shows the correct time at once.
        /// </summary>
        internal bool OnDeviceConnected()
        {
            bool bOK = true;

            bOK &= Sync_ClockTime((int)enum_HourFormat.Hour_24);
            return bOK;
        }

        /// <summary>
        /// Close_OK starts at 1, so after the &amp;= it equals 1 only when HID_Basic.CloseDevice
        /// returned 1. The timer is stopped and the connected flag cleared whatever the close
        /// result. The handle is reset to IntPtr.Zero only on a successful close.
        /// </summary>
        public bool CloseDevice()
        {
            int Close_OK = 1;
            Close_OK &= HID_Basic.CloseDevice(device) == 1 ? 1 : 0;
            Timer_ReConnect_Stop();

            IsConnected_7G15 = false;

            if (Close_OK != 0)
            {
                device = IntPtr.Zero;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Command codes placed in byte 2 of every packet. Each reply code is its request code plus
        /// one (GET_DEV_ID 0x10 → 0x11, GET_DEV_INFO 0x14 → 0x15), and readers compare the reply's
        /// code against these.
        /// </summary>
        private enum CMD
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
        /// Values written into the packet's 32-bit length field and used to size parameter buffers.
        /// HMI_SetInfo accepts at most 55 parameter bytes, so the 0x37 (55) weather and message
        /// lengths are at that limit.
        /// </summary>
        private enum CMD_LENGTH
        {
            GET_DEV_ID_LENGTH = 0x04,
            GET_DEV_ID_R_LENGTH = 0x04,
            GET_DEV_INFO_LENGTH = 0x04,
            GET_DEV_INFO_R_LENGTH = 0x10,
            SET_DEV_TIME_LENGTH = 0x04,
            SET_LCM_DIR_LENGTH = 0x04,
            SET_LCM_RESET_LENGTH = 0x04,
            SEND_HOST_TIME_LENGTH = 0x0C,
            SET_DISPLAY_MODE_LENGTH = 0x13,
            SEND_HOST_CPU_INFO_LENGTH = 0x20,
            SEND_HOST_FAN_SPEED_LENGTH = 0x04,
            SEND_HOST_FPS_LENGTH = 0x04,
            SEND_HOST_WEATHER_LENGTH = 0x37,
            SEND_HOST_MSG_LENGTH = 0x37,
            SEND_HOST_GPU_INFO_LENGTH = 0x20,
            SEND_FILE_NODE_LENGTH = 0x23,
            SEND_FILE_NODE_R_LENGTH = 0x04,
            SAVE_FILE_NODE_LENGTH = 0x20,
            DEL_FILE_NODE_LENGTH = 0x20,
            SET_LCM_BACKLIGHT_LENGTH = 0x04,
            PLAY_MEDIA_NODE_LENGTH = 0x2A,
            STOP_MEDIA_NODE_LENGTH = 0x20,
            PAUSE_MEDIA_NODE_LENGTH = 0x20,
        }

        /// <summary>
        /// One HID report is 64 bytes: a report ID byte plus a 63-byte payload, of which 8 bytes
        /// are header. File data uses 1024-byte raw writes whose first byte is 0x02, which leaves
        /// 1023 data bytes per chunk.
        /// </summary>
        private const int HidDataLength = 0x40;
        private const int HMI_PACKET_SIZE = 1024;

        /// <summary>
        /// Inputs for SendHostHWMonitorInfo. Each value is sent as its low 16 bits, little-endian,
        /// in declaration order at byte offsets 0 to 25.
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


        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct WeatherInfo
        {
            byte[] city;
            byte[] country;
            float temperature;
            float minTemperature;
            float maxTemperature;
            short pressure;
            short humidity;
            float windSpeed;
            short cloud;
            short rain;
            short snow;
        }

        /// <summary>
        /// Sent as the first 32-bit word of SEND_HOST_TIME. Sync_ClockTime rejects values above
        /// Hour_24.
        /// </summary>
        internal enum enum_HourFormat
        {
            Hour_12 = 0x00,
            Hour_24,
        }

        /// <summary>
        /// First byte of the SET_DISPLAY_MODE parameter block. Values run 1 to 8 in order, then
        /// HWmonitor jumps to 0x0A, so no member has the value 9.
        /// </summary>
        internal enum enum_Modes
        {
            Image = 0x1,
            Banner,
            FactoryColorTest,
            FactoryLogoTest,
            Clock,
            Weather,
            Temperature,
            MainMenu,
            HWmonitor = 0x0A
        }

        /// <summary>
        /// Sets the range SendHostWeather clamps its weather argument to: 0 to 3.
        /// </summary>
        internal enum enum_Weathers
        {
            Sunny = 0x00,
            Cloud,
            Rain,
            Snow,
        }

        /// <summary>
        /// Members are product IDs. IsDeviceConnect enumerates them, and ImagePath formats MS_7G15
        /// in hex.
        /// </summary>
        public enum SupportList
        {
            MS_7G15 = USB_PID,
        }

        /// <summary>
        /// Filled by GetDeviceInfo from the GET_DEV_INFO reply. The nested index enum lists the
        /// byte offset of each field in that reply, matching the positions GetDeviceInfo reads:
        /// four little-endian uints at 0x00 to 0x0F, then single bytes 0x10 to 0x21.
        /// </summary>
        public class DeviceInfo
        {
            public uint fwVer = 0;
            public uint backLight = 0;
            public uint lcmDir = 0;
            public uint statusCode = 0;
            public byte ARGB = 0;
            public byte LED_color = 0;
            public byte FANS_PORT = 0;
            public byte Fan1_speed = 0;
            public byte Fan2_speed = 0;
            public byte Fan3_speed = 0;
            public byte Fan4_speed = 0;
            public byte syncMode = 0;
            public byte Temp_status = 0;
            public byte SCREENSAVER_VIDEO = 0;
            public byte SCREENSAVER_USERUPDATE = 0;
            public byte SCREENSAVER_TURNOFF = 0;
            public byte SCREENSAVER_TIME = 0;
            public byte CLOCK_STYLE = 0;
            public byte CLOCK_SYNC = 0;
            public byte CurrentMode = 0;
            public byte CurrentScreen = 0;
            public byte TouchTestResult = 0;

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
                TouchTestResult = 0x21,
            }
        }

        /// <summary>
        /// Sends GET_DEV_ID with four zero bytes and reads one reply, which must carry code 0x11
        /// and length 4. Both outputs come from reply offset 0. VID takes only the first two bytes,
        /// with its upper half left zero, and FWVER takes all four. Example: reply bytes 34 12 02
        /// 00 give id_Device 0x1234 and id_FlashVersion 0x00021234.
        /// </summary>
        public bool GetDeviceID(out int id_Device, out int id_FlashVersion)
        {
            bool bGetDeviceID = false;
            id_Device = 0;
            id_FlashVersion = 0;
            byte[] nouse = new byte[4];

            bGetDeviceID = HMI_SetInfo((byte)CMD.GET_DEV_ID, (uint)CMD_LENGTH.GET_DEV_ID_LENGTH, nouse);
            bGetDeviceID &= HMI_GetInfo(out byte id, out uint size, out byte[] data);
            if ((id != (byte)CMD.GET_DEV_ID_R) || (size != (byte)CMD_LENGTH.GET_DEV_ID_R_LENGTH))
                return false;

            byte[] VID = new byte[4];
            byte[] FWVER = new byte[4];

            Array.Copy(data, 0, VID, 0, VID.Length / 2);
            Array.Copy(data, 0, FWVER, 0, FWVER.Length);

            id_Device = BitConverter.ToInt32(VID, 0);
            id_FlashVersion = BitConverter.ToInt32(FWVER, 0);

            return bGetDeviceID;
        }

        /// <summary>
        /// Sends a text request and then a GET_DEV_ID exchange, returning GetDeviceID's second
        /// output. Only the GetDeviceID result decides the returned flag; SendHostMsg's result is
        /// not included.
        /// </summary>
        public bool GetFlashVersion(out int flashVer)
        {
            flashVer = 0;
            SendHostMsg("55AAGETNANDFATVERSION5AA5");
            bool isOK = GetDeviceID(out _, out int ver);
            flashVer = ver;
            return isOK;
        }

        /// <summary>
        /// A disconnected panel yields false with an all-zero DeviceInfo and no I/O. Otherwise the
        /// reply must be code 0x15 with length field 0x10, although 34 parameter bytes (indexes 0
        /// to 33) are parsed.
        /// </summary>
        public bool GetDeviceInfo(out DeviceInfo info)
        {
            bool bGetInfo = false;
            info = new DeviceInfo();
            info.fwVer = 0;
            info.backLight = 0;
            info.lcmDir = 0;
            info.statusCode = 0;
            info.syncMode = 0;

            if (IsConnected_7G15 == false)
                return false;

            byte[] nouse = new byte[4];

            bGetInfo = HMI_SetInfo((byte)CMD.GET_DEV_INFO, (uint)CMD_LENGTH.GET_DEV_INFO_LENGTH, nouse);
            bGetInfo &= HMI_GetInfo(out byte id, out uint size, out byte[] data);

            if ((id != (byte)CMD.GET_DEV_INFO_R) || (size != (byte)CMD_LENGTH.GET_DEV_INFO_R_LENGTH))
                return false;

            // Reassembles little-endian 32-bit values. Example: bytes 64 00 00 00 at offset 4 give
            // backLight 100.
            info.fwVer = (uint)data[0] | (uint)(data[1] << 8) | (uint)(data[2] << 16) | (uint)(data[3] << 24);
            info.backLight = (uint)data[4] | (uint)(data[5] << 8) | (uint)(data[6] << 16) | (uint)(data[7] << 24);
            info.lcmDir = (uint)data[8] | (uint)(data[9] << 8) | (uint)(data[10] << 16) | (uint)(data[11] << 24);
            info.statusCode = (uint)data[12] | (uint)(data[13] << 8) | (uint)(data[14] << 16) | (uint)(data[15] << 24);
            info.ARGB = data[16];
            info.LED_color = data[17];
            info.FANS_PORT = data[18];
            info.Fan1_speed = data[19];
            info.Fan2_speed = data[20];
            info.Fan3_speed = data[21];
            info.Fan4_speed = data[22];
            info.syncMode = data[23];
            info.Temp_status = data[24];
            info.SCREENSAVER_VIDEO = data[25];
            info.SCREENSAVER_USERUPDATE = data[26];
            info.SCREENSAVER_TURNOFF = data[27];
            info.SCREENSAVER_TIME = data[28];
            info.CurrentMode = data[31];
            info.CurrentScreen = data[32];
            info.TouchTestResult = data[33];

            // Collapses the raw screen-saver byte into a code from 0 to 3: 0x1E or 0x30 → 1, 0x3C
            // or 0x60 → 2, 0x78 or 0xC0 → 3, and any other value → 0. UploadVideoAndImage later
            // sends this code back as a single digit.
            switch (info.SCREENSAVER_TIME)
            {
                case 0x1E:
                case 0x30:
                    info.SCREENSAVER_TIME = 0x01;
                    break;
                case 0x3C:
                case 0x60:
                    info.SCREENSAVER_TIME = 0x02;
                    break;
                case 0x78:
                case 0xC0:
                    info.SCREENSAVER_TIME = 0x03;
                    break;
                default:
                case 0x00:
                    info.SCREENSAVER_TIME = 0x00;
                    break;
            }

            // The subtraction happens in int, so raw values 0 to 4 are kept and 5 or more drop by
            // 5 (raw 7 → 2). This undoes the +5 that SwitchMode_Clock adds when selecting a clock
            // page.
            info.CLOCK_STYLE = data[29];
            if (info.CLOCK_STYLE - 5 >= 0)        //Add offset for page id
                info.CLOCK_STYLE = (byte)(info.CLOCK_STYLE - 5);
            info.CLOCK_SYNC = data[30];

            return bGetInfo;
        }

        /// <summary>
        /// Accepts 0 to 100 inclusive; anything outside that range returns false without sending.
        /// The value goes out as a 4-byte little-endian word, so 75 becomes 4B 00 00 00.
        /// </summary>
        public bool SetBackLight(int brightness)
        {
            if (brightness < 0)
                return false;

            if (brightness > 100)
                return false;

            byte[] bk = new byte[4];

            bk[0] = (byte)(brightness >> 0 & 0xFF);
            bk[1] = (byte)(brightness >> 8 & 0xFF);
            bk[2] = (byte)(brightness >> 16 & 0xFF);
            bk[3] = (byte)(brightness >> 24 & 0xFF);

            return HMI_SetInfo((byte)CMD.SET_LCM_BACKLIGHT, (uint)CMD_LENGTH.SET_LCM_BACKLIGHT_LENGTH, bk);
        }

        /// <summary>
        /// Only the four right angles are accepted; any other value returns false with no I/O. 270
        /// is encoded little-endian as 0E 01 00 00.
        /// </summary>
        public bool SetLcmDir(int direction)
        {
            switch (direction)
            {
                case 0:
                case 90:
                case 180:
                case 270:
                    byte[] dir = new byte[4];

                    dir[0] = (byte)(direction >> 0 & 0xFF);
                    dir[1] = (byte)(direction >> 8 & 0xFF);
                    dir[2] = (byte)(direction >> 16 & 0xFF);
                    dir[3] = (byte)(direction >> 24 & 0xFF);

                    return HMI_SetInfo((byte)CMD.SET_LCM_DIR, (uint)CMD_LENGTH.SET_LCM_DIR_LENGTH, dir);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Uploads a fixed 3-byte buffer as a file node named "HMI_FW_Setting.ini" through the same
        /// announce-then-stream path as UpdateFile. isOK is overwritten by the streaming call, so
        /// the returned value reflects only HMI_StartSendData.
        /// </summary>
        public bool SaveSetting()
        {
            bool isOK = false;
            byte[] fileBuffer = new byte[3] { 0x4D, 0x53, 0x49 };
            isOK = HMI_SendFileNode(fileBuffer.Length, "HMI_FW_Setting.ini");
            isOK = HMI_StartSendData(fileBuffer, (uint)fileBuffer.Length);

            if (isOK == false)
                return false;

            return isOK;
        }

        /// <summary>
        /// Same sequence as SaveSetting with the node name "qqq". Again, only the streaming result
        /// is returned.
        /// </summary>
        public bool SaveMode()
        {
            bool isOK = false;
            byte[] fileBuffer = new byte[3] { 0x4D, 0x53, 0x49 };
            isOK = HMI_SendFileNode(fileBuffer.Length, "qqq");
            isOK = HMI_StartSendData(fileBuffer, (uint)fileBuffer.Length);

            if (isOK == false)
                return false;

            return isOK;
        }

        /// <summary>
        /// Sends SET_LCM_RESET with the value 1 as a 4-byte little-endian word.
        /// </summary>
        public bool ResetMCU()
        {
            int value = 0x01;

            byte[] reset = new byte[4];

            reset[0] = (byte)(value >> 0 & 0xFF);
            reset[1] = (byte)(value >> 8 & 0xFF);
            reset[2] = (byte)(value >> 16 & 0xFF);
            reset[3] = (byte)(value >> 24 & 0xFF);

            return HMI_SetInfo((byte)CMD.SET_LCM_RESET, (uint)CMD_LENGTH.SET_LCM_RESET_LENGTH, reset);
        }

        /// <summary>
        /// Uses the SEND_HOST_CPU_INFO command code with a 32-byte block. Thirteen 16-bit fields
        /// fill bytes 0 to 25 and bytes 26 to 31 stay zero. Values are truncated: CPU_Frequency
        /// 70000 (0x11170) is sent as 70 11, that is 4464, and -5 becomes FB FF.
        /// </summary>
        public bool SendHostHWMonitorInfo()
        {
            byte[] info = new byte[32];

            info[0] = (byte)(CPU_Frequency >> 0 & 0xFF);
            info[1] = (byte)(CPU_Frequency >> 8 & 0xFF);

            info[2] = (byte)(CPU_Temperature >> 0 & 0xFF);
            info[3] = (byte)(CPU_Temperature >> 8 & 0xFF);

            info[4] = (byte)(GPU_Frequency >> 0 & 0xFF);
            info[5] = (byte)(GPU_Frequency >> 8 & 0xFF);

            info[6] = (byte)(GPU_Usage >> 0 & 0xFF);
            info[7] = (byte)(GPU_Usage >> 8 & 0xFF);

            info[8] = (byte)(LC_PUMPFan >> 0 & 0xFF);
            info[9] = (byte)(LC_PUMPFan >> 8 & 0xFF);

            info[10] = (byte)(LC_RadiotorFan >> 0 & 0xFF);
            info[11] = (byte)(LC_RadiotorFan >> 8 & 0xFF);

            info[12] = (byte)(LC_WaterBlockFan >> 0 & 0xFF);
            info[13] = (byte)(LC_WaterBlockFan >> 8 & 0xFF);

            info[14] = (byte)(LC_Temperature >> 0 & 0xFF);
            info[15] = (byte)(LC_Temperature >> 8 & 0xFF);

            info[16] = (byte)(PSU_Output >> 0 & 0xFF);
            info[17] = (byte)(PSU_Output >> 8 & 0xFF);

            info[18] = (byte)(PSU_12VHPWR >> 0 & 0xFF);
            info[19] = (byte)(PSU_12VHPWR >> 8 & 0xFF);

            info[20] = (byte)(PSU_Efficiency >> 0 & 0xFF);
            info[21] = (byte)(PSU_Efficiency >> 8 & 0xFF);

            info[22] = (byte)(PSU_Temperature >> 0 & 0xFF);
            info[23] = (byte)(PSU_Temperature >> 8 & 0xFF);

            info[24] = (byte)(PSU_Fan >> 0 & 0xFF);
            info[25] = (byte)(PSU_Fan >> 8 & 0xFF);

            return HMI_SetInfo((byte)CMD.SEND_HOST_CPU_INFO, (uint)CMD_LENGTH.SEND_HOST_CPU_INFO_LENGTH, info);
        }

        /// <summary>
        /// Shares the command code and 32-byte length with SendHostHWMonitorInfo but lays the block
        /// out differently: three full 32-bit little-endian values at offsets 0, 4 and 8, with
        /// bytes 12 to 31 zero.
        /// </summary>
        public bool SendHostCpuInfo(uint usage, uint temperature, uint frequency)
        {
            byte[] info = new byte[32];

            info[0] = (byte)(usage >> 0 & 0xFF);
            info[1] = (byte)(usage >> 8 & 0xFF);
            info[2] = (byte)(usage >> 16 & 0xFF);
            info[3] = (byte)(usage >> 24 & 0xFF);

            info[4] = (byte)(temperature >> 0 & 0xFF);
            info[5] = (byte)(temperature >> 8 & 0xFF);
            info[6] = (byte)(temperature >> 16 & 0xFF);
            info[7] = (byte)(temperature >> 24 & 0xFF);

            info[8] = (byte)(frequency >> 0 & 0xFF);
            info[9] = (byte)(frequency >> 8 & 0xFF);
            info[10] = (byte)(frequency >> 16 & 0xFF);
            info[11] = (byte)(frequency >> 24 & 0xFF);

            return HMI_SetInfo((byte)CMD.SEND_HOST_CPU_INFO, (uint)CMD_LENGTH.SEND_HOST_CPU_INFO_LENGTH, info);
        }

        /// <summary>
        /// Sends the speed as one 4-byte little-endian word; no range check is made.
        /// </summary>
        public bool SendHostFanSpeed(uint speed)
        {
            byte[] value = new byte[4];

            value[0] = (byte)(speed >> 0 & 0xFF);
            value[1] = (byte)(speed >> 8 & 0xFF);
            value[2] = (byte)(speed >> 16 & 0xFF);
            value[3] = (byte)(speed >> 24 & 0xFF);

            return HMI_SetInfo((byte)CMD.SEND_HOST_FAN_SPEED, (uint)CMD_LENGTH.SEND_HOST_FAN_SPEED_LENGTH, value);
        }

        /// <summary>
        /// Sends the frame count as one 4-byte little-endian word; no range check is made.
        /// </summary>
        public bool SendHostFps(uint fps)
        {
            byte[] value = new byte[4];

            value[0] = (byte)(fps >> 0 & 0xFF);
            value[1] = (byte)(fps >> 8 & 0xFF);
            value[2] = (byte)(fps >> 16 & 0xFF);
            value[3] = (byte)(fps >> 24 & 0xFF);

            return HMI_SetInfo((byte)CMD.SEND_HOST_FPS, (uint)CMD_LENGTH.SEND_HOST_FPS_LENGTH, value);
        }

        /// <summary>
        /// Same layout as SendHostCpuInfo (usage, temperature, frequency as 32-bit words at 0, 4,
        /// 8) under the SEND_HOST_GPU_INFO code.
        /// </summary>
        public bool SendHostGpuInfo(uint usage, uint temperature, uint frequency)
        {
            byte[] info = new byte[32];

            info[0] = (byte)(usage >> 0 & 0xFF);
            info[1] = (byte)(usage >> 8 & 0xFF);
            info[2] = (byte)(usage >> 16 & 0xFF);
            info[3] = (byte)(usage >> 24 & 0xFF);

            info[4] = (byte)(temperature >> 0 & 0xFF);
            info[5] = (byte)(temperature >> 8 & 0xFF);
            info[6] = (byte)(temperature >> 16 & 0xFF);
            info[7] = (byte)(temperature >> 24 & 0xFF);

            info[8] = (byte)(frequency >> 0 & 0xFF);
            info[9] = (byte)(frequency >> 8 & 0xFF);
            info[10] = (byte)(frequency >> 16 & 0xFF);
            info[11] = (byte)(frequency >> 24 & 0xFF);

            return HMI_SetInfo((byte)CMD.SEND_HOST_GPU_INFO, (uint)CMD_LENGTH.SEND_HOST_GPU_INFO_LENGTH, info);
        }

        /// <summary>
        /// Has 13 members, the same count as the screenOnOff entries that the two HWMonitor methods
        /// require.
        /// </summary>
        internal enum enum_HWMonitorInfo_7G15
        {
            CPU_Frequency,
            CPU_Temperature,
            GPU_Frequency,
            GPU_Usage,
            LC_PUMPFan,
            LC_RadiotorFan,
            LC_WaterBlockFan,
            LC_Temperature,
            PSU_Output,
            PSU_12VHPWR,
            PSU_Efficiency,
            PSU_Temperature,
            PSU_Fan,
        }
        /// <summary>
        /// Turns the first 13 entries into a 16-character digit string that starts as all '0'.
        /// Entries from 1 to 9 replace the digit at their index; 0 or values above 9 leave '0'.
        /// Positions 13 to 15 always stay '0'. Example: {1, 0, 12, 3, ...} starts "1003...". The
        /// finished message is 41 bytes, under SendHostMsg's 46-byte limit.
        /// </summary>
        internal bool SetDisplaySetting_HWMonitor(byte[] screenOnOff)
        {
            bool isOK = true;
            if (screenOnOff.Length < 13)
                return false;

            string cmd = "55AASETDISPLAYM10C13S$$$$$$$$$$$$$$$$5AA5";

            string strInfo = "0000000000000000";
            for (int i = 0; i < 13; i++)
            {
                if (screenOnOff[i] > 0 && screenOnOff[i] <= 0x09)
                {
                    strInfo = strInfo.Remove(i, 1);
                    strInfo = strInfo.Insert(i, screenOnOff[i].ToString("D1"));
                }
            }

            cmd = cmd.Replace("$$$$$$$$$$$$$$$$", strInfo);

            isOK &= SendHostMsg(cmd);

            return isOK;
        }

        /// <summary>
        /// Copies the first 13 entries into a 16-byte array whose last three bytes stay zero. The
        /// mode value 0x0A is passed as both the mode and the slideShow byte, and 3 + 16 fills the
        /// 19-byte display-mode block exactly.
        /// </summary>
        internal bool SwitchMode_HWMonitor(byte[] screenOnOff)
        {
            bool isOK = true;
            byte mode = (byte)enum_Modes.HWmonitor;
            if (screenOnOff.Length < 13)
                return false;

            byte[] data = new byte[16];
            for (int i = 0; i < 16; i++)
            {
                if (i < 13)
                    data[i] = screenOnOff[i];
            }
            isOK &= SetDisplayMode(mode, mode, 16, data);

            return isOK;
        }

        /// <summary>
        /// 0 selects the first flag ({1, 0}), and any other value below 2, including negatives,
        /// selects the second ({0, 1}). After the mode switch, the unit is also sent as a text
        /// command so the panel's unit setting matches the page shown.
        /// </summary>
        internal bool SwitchMode_Temperature(int COrF)
        {
            bool isOK = true;

            if (COrF >= 2)
                return false;

            byte[] data = new byte[2];
            byte mode = (byte)enum_Modes.Temperature;
            if (COrF == 0)
                data[0] = 1;
            else
                data[1] = 1;

            isOK &= SetDisplayMode(mode, 0, 2, data);
            isOK &= SetTemperatureUnit(COrF);

            return isOK;
        }
        /// <summary>
        /// Only 0 sends the "TEMP0" message; every other value sends "TEMP1".
        /// </summary>
        internal bool SetTemperatureUnit(int COrF)
        {
            bool isOK;

            if (COrF == 0)      //C
                isOK = SendHostMsg("55AASETTEMP05AA5");
            else
                isOK = SendHostMsg("55AASETTEMP15AA5");

            return isOK;
        }

        /// <summary>
        /// Values other than 0, 1 and 2 (the first three enum_PCM_Index members) are replaced by 0
        /// before sending. Because of that, one of the three branches always runs and sends a
        /// SETCLOCK digit.
        /// </summary>
        internal bool SetClockMode(int clockType)
        {
            bool isOK = false;

            //0: Digital Clock, 1:  Analog Clock, 2: Swing Clock
            if (clockType != (int)enum_PCM_Index.booting && clockType != (int)enum_PCM_Index.cpu && clockType != (int)enum_PCM_Index.ddr)
                clockType = (int)enum_PCM_Index.booting;


            if (clockType == (int)enum_PCM_Index.booting)
                isOK = SendHostMsg("55AASETCLOCK05AA5");

            else if (clockType == (int)enum_PCM_Index.cpu)
                isOK = SendHostMsg("55AASETCLOCK15AA5");

            else if (clockType == (int)enum_PCM_Index.ddr)
                isOK = SendHostMsg("55AASETCLOCK25AA5");

            return isOK;
        }

        #region Clock

        /// <summary>
        /// The page flag sits at clockType + 5 for types 0 to 2, and any other type falls back to
        /// index 5; types 10 and above are rejected. Example: clockType 2 sets data[7]. The 100 ms
        /// pause separates the page switch from the clock-style text command that follows.
        /// </summary>
        internal bool SwitchMode_Clock(int clockType)
        {
            bool isOK = true;
            int index = (int)enum_PCM_Index.booting + 5;
            if (clockType == (int)enum_PCM_Index.booting)
                index = (int)enum_PCM_Index.booting + 5;

            if (clockType == (int)enum_PCM_Index.cpu)
                index = (int)enum_PCM_Index.cpu + 5;

            if (clockType == (int)enum_PCM_Index.ddr)
                index = (int)enum_PCM_Index.ddr + 5;

            if (clockType >= 10)
                return false;

            byte[] data = new byte[10];
            byte mode = (byte)enum_Modes.Clock;

            data[index] = 1;
            isOK &= SetDisplayMode(mode, 0, 10, data);
            Thread.Sleep(100);
            isOK &= SetClockMode(clockType);

            return isOK;
        }

        /// <summary>
        /// Clearing the cached time-zone data lets a zone change made while the program runs take
        /// effect. Adding the UTC offset shifts the instant so that the Unix seconds read as local
        /// wall-clock time taken as UTC. Example: at 12:00 local in UTC+8, the value equals 12:00
        /// UTC, not 04:00 UTC. The offset field is then sent as 0.
        /// </summary>
        internal bool Sync_ClockTime(int hourFormat)
        {
            bool isOK = true;

            if (hourFormat > (int)enum_HourFormat.Hour_24)
                return false;

            TimeZoneInfo.ClearCachedData();
            DateTimeOffset localTime = new DateTimeOffset(DateTime.Now);
            TimeSpan offset = TimeZoneInfo.Local.GetUtcOffset(localTime);
            localTime = localTime + offset;
            var unixTime = localTime.ToUnixTimeSeconds();

            // Send HOST local time, timezone, e.p. 8.5 (Offset), 0 (LCM Device time show UTC+8)
            float Offset = 0;
            isOK &= SendHostTime(hourFormat, Offset, unixTime);
            return isOK;
        }

        /// <summary>
        /// Only the low 32 bits of unixTime are sent, little-endian.
        /// </summary>
        internal bool SetDeviceTime(long unixTime)
        {
            byte[] time = new byte[4];

            time[0] = (byte)(unixTime >> 0 & 0xFF);
            time[1] = (byte)(unixTime >> 8 & 0xFF);
            time[2] = (byte)(unixTime >> 16 & 0xFF);
            time[3] = (byte)(unixTime >> 24 & 0xFF);

            return HMI_SetInfo((byte)CMD.SET_DEV_TIME, (uint)CMD_LENGTH.SET_DEV_TIME_LENGTH, time);
        }

        /// <summary>
        /// Builds a 12-byte block: hourFormat as a 32-bit little-endian word, the offset float's
        /// bytes as BitConverter gives them, and the low 32 bits of unixTime little-endian.
        /// </summary>
        internal bool SendHostTime(int hourFormat, float jetLag, long unixTime)
        {
            byte[] value = new byte[(byte)CMD_LENGTH.SEND_HOST_TIME_LENGTH];

            byte[] t_jetLag = BitConverter.GetBytes(jetLag);
            value[0] = (byte)(hourFormat >> 0 & 0xFF);
            value[1] = (byte)(hourFormat >> 8 & 0xFF);
            value[2] = (byte)(hourFormat >> 16 & 0xFF);
            value[3] = (byte)(hourFormat >> 24 & 0xFF);

            value[4] = (byte)t_jetLag[0];
            value[5] = (byte)t_jetLag[1];
            value[6] = (byte)t_jetLag[2];
            value[7] = (byte)t_jetLag[3];

            value[8] = (byte)(unixTime >> 0 & 0xFF);
            value[9] = (byte)(unixTime >> 8 & 0xFF);
            value[10] = (byte)(unixTime >> 16 & 0xFF);
            value[11] = (byte)(unixTime >> 24 & 0xFF);

            return HMI_SetInfo((byte)CMD.SEND_HOST_TIME, (uint)CMD_LENGTH.SEND_HOST_TIME_LENGTH, value);
        }

        #endregion
        #region Weather

        /// <summary>
        /// Selects the weather page with a one-entry screen list whose only flag is set.
        /// </summary>
        internal bool SwitchMode_Weather()
        {
            byte mode = (byte)enum_Modes.Weather;
            byte[] data = new byte[1];
            data[0] = 1;
            return SetDisplayMode(mode, 0, 1, data);
        }

        /// <summary>
        /// Each input is clamped before encoding. For example, a temperature of 1200 is sent as
        /// 999, and a weather value of 7 becomes Snow (3).
        /// </summary>
        public bool SendHostWeather(
            float temperature,              //Temperature
            float uv,                       //UV
            short humidity,                 //Humidity
            float probabilityPrecipitation, //Probability of precipitation,rain fall indication
            short weather,                  //0.Sunny, 1.Cloud, 2.Rain, 3.Snow
            short PelravelCenterStatus = 0x02    //2C
        )
        {

            if (temperature < -99.0f)
                temperature = -99.0f;
            if (temperature > 999.0f)
                temperature = 999.0f;

            if (uv < 0.0f)
                uv = 0.0f;
            if (uv > 999.0f)
                uv = 999.0f;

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

            if (weather > (short)enum_Weathers.Snow)
                weather = (short)enum_Weathers.Snow;

            if (PelravelCenterStatus < 0x00)
                PelravelCenterStatus = 0x00;

            if (PelravelCenterStatus > 0x02)
                PelravelCenterStatus = 0x02;

            // All 55 bytes, the largest parameter block HMI_SetInfo accepts, are sent. Only the
            // fields copied below are non-zero: temperature float at 0x1C, UV float at 0x20,
            // humidity short at 0x2A, precipitation float at 0x2C, weather short at 0x30, and the
            // status byte in the last position, 0x36.
            byte[] tx_info = new byte[(byte)CMD_LENGTH.SEND_HOST_WEATHER_LENGTH];


            byte[] bTemperature = BitConverter.GetBytes(temperature);                   //EAC ((DataOffset+retLen) > 59) (DataOffset)+((ret>>2)<<2)
            byte[] bUV = BitConverter.GetBytes(uv);                                     //EAC ((DataOffset+retLen) > 59) (DataOffset)+((ret>>2)<<2)
            byte[] bHumidity = BitConverter.GetBytes(humidity);                         //EAC ((DataOffset+retLen) > 59) (DataOffset)+((ret>>2)<<2)

            byte[] bProbabilityPrecipitation = BitConverter.GetBytes(probabilityPrecipitation);
            byte[] bWeather = BitConverter.GetBytes(weather);

            Array.Copy(bTemperature, 0, tx_info, 0x1C, bTemperature.Length);
            Array.Copy(bUV, 0, tx_info, 0x20, bUV.Length);
            Array.Copy(bHumidity, 0, tx_info, 0x2A, bHumidity.Length);
            Array.Copy(bProbabilityPrecipitation, 0, tx_info, 0x2C, bProbabilityPrecipitation.Length);
            Array.Copy(bWeather, 0, tx_info, 0x30, bWeather.Length);
            tx_info[0x36] = (byte)PelravelCenterStatus;

            return HMI_SetInfo((byte)CMD.SEND_HOST_WEATHER, (uint)CMD_LENGTH.SEND_HOST_WEATHER_LENGTH, tx_info);
        }

        #endregion
        #region FactoryTest
        /// <summary>
        /// Switches to the colour test page with a single set flag.
        /// </summary>
        internal bool SwitchMode_FactoryColorTest()
        {
            byte mode = (byte)enum_Modes.FactoryColorTest;
            byte[] data = new byte[1];
            data[0] = 1;
            return SetDisplayMode(mode, 0, 1, data);
        }
        /// <summary>
        /// Switches to the logo test page with a single set flag.
        /// </summary>
        internal bool SwitchMode_FactoryLogoTest()
        {
            byte mode = (byte)enum_Modes.FactoryLogoTest;
            byte[] data = new byte[1];
            data[0] = 1;
            return SetDisplayMode(mode, 0, 1, data);
        }

        #endregion

        /// <summary>
        /// Switches to the main menu page with a single set flag.
        /// </summary>
        internal bool SwitchMode_MainMenu()
        {
            byte mode = (byte)enum_Modes.MainMenu;
            byte[] data = new byte[1];
            data[0] = 1;
            return SetDisplayMode(mode, 0, 1, data);
        }
        /// <summary>
        /// Starts at 0xFF and is overwritten by every SetDisplayMode call, even when the send
        /// fails.
        /// </summary>
        private byte CurrentDisplayMode = 0xFF;
        /// <summary>
        /// Packs [mode, slideShow, count, screen[0..count-1]] into 19 bytes, the rest zero. A count
        /// larger than the screen array returns false without sending. Only 16 slots follow the
        /// 3-byte header, so a count above 16 makes Array.Copy throw.
        /// </summary>
        internal bool SetDisplayMode(byte mode, byte slideShow, byte count, byte[] screen)
        {
            if (screen.Length < count)
                return false;

            byte[] data = new byte[19];

            data[0] = mode;
            data[1] = slideShow;
            data[2] = count;
            Array.Copy(screen, 0, data, 3, count);

            bool isOK = HMI_SetInfo((byte)CMD.SET_DISPLAY_MODE, (uint)CMD_LENGTH.SET_DISPLAY_MODE_LENGTH, data);
            CurrentDisplayMode = mode;

            return isOK;
        }

        /// <summary>
        /// Uses the Image mode with eight flags and sets only the chosen one. An imageIndex outside
        /// 0 to 7 throws IndexOutOfRangeException.
        /// </summary>
        internal bool SwitchMode_Image(int imageIndex = 7)
        {
            byte mode = (byte)enum_Modes.Image;
            byte[] data = new byte[8];
            Array.Clear(data, 0, data.Length);
            data[imageIndex] = 1;

            return SetDisplayMode(mode, 0, (byte)data.Length, data);
        }
        /// <summary>
        /// Same as SwitchMode_Image with a different default slot. UploadVideoAndImage uses slot 6
        /// and SetScreenSaver uses slot 1.
        /// </summary>
        internal bool SwitchMode_Video(int imageIndex = 2)
        {
            byte mode = (byte)enum_Modes.Image;
            byte[] data = new byte[8];
            Array.Clear(data, 0, data.Length);
            data[imageIndex] = 1;

            return SetDisplayMode(mode, 0, (byte)data.Length, data);
        }

        /// <summary>
        /// The device node name is a fixed prefix plus the file's own extension. The lowercase
        /// check accepts ".JPG" as well as ".jpg" but rejects ".jpeg". Example: "photo.JPG" is sent
        /// as node "M1-S0-O-R3.JPG".
        /// </summary>
        internal bool UploadImage(string fileName)
        {
            bool isOK = true;
            string extension = Path.GetExtension(fileName);
            string strNodeName = "M1-S0-O-R3" + extension;

            if (extension.ToLower().Contains(".jpg") == false)
            {
                isOK = false;
                return isOK;
            }

            isOK &= UpdateFile(fileName, strNodeName);

            return isOK;
        }
        /// <summary>
        /// Unlike UploadImage, this extension check is case-sensitive, so "clip.MP4" returns false
        /// without sending.
        /// </summary>
        internal bool UploadVideo(string fileName)
        {
            string extension = Path.GetExtension(fileName);
            string strNodeName = "M1-S4-V-R0" + extension;

            if (extension.Contains(".mp4") == false)
            {
                return false;
            }

            return UpdateFile(fileName, strNodeName);
        }
        /// <summary>
        /// Runs the full upload: switch to video slot 6, turn off the screen saver without saving,
        /// then upload and save the image, then the video. It waits on the device status between
        /// steps and restores the screen-saver settings read at the start. statusCode holds the
        /// last polled code, so a caller can tell which wait failed.
        /// </summary>
        internal bool UploadVideoAndImage(string VideoFileName, string ImageFileName, out int statusCode)
        {
            bool isOK = true;
            statusCode = 0;

            if (System.IO.File.Exists(VideoFileName) == false || System.IO.File.Exists(ImageFileName) == false)
                return false;

            if (IsConnected_7G15 == false)
                return false;


            // The result is folded into isOK but does not stop the sequence. deviceInfo keeps the
            // mapped 0 to 3 screen-saver time that is restored at the end.
            isOK &= GetDeviceInfo(out DeviceInfo deviceInfo);

            isOK &= SwitchMode_Video(imageIndex: 6);
            Thread.Sleep(100);
            isOK &= SetScreenSaver(0, 0, 0, 0, false, 0);
            Thread.Sleep(100);

            isOK &= UploadImage(ImageFileName);
            Thread.Sleep(100);

            // Each upload must reach FW_Download_OK within 30 seconds before it is saved. A
            // mismatch returns at once with the last code seen.
            statusCode = Whileloop_CheckStatusCode((int)enum_StatusCode.FW_Download_OK, 30000);
            if (statusCode != (int)enum_StatusCode.FW_Download_OK)
                return false;

            Thread.Sleep(1000);

            isOK &= SaveFileNode("M1-S0-O-R3.jpg");
            Thread.Sleep(100);
            statusCode = Whileloop_CheckStatusCode((int)enum_StatusCode.FW_Flash_OK, 30000);
            if (statusCode != (int)enum_StatusCode.FW_Flash_OK)
                return false;

            Thread.Sleep(1000);

            isOK &= UploadVideo(VideoFileName);
            Thread.Sleep(100);
            statusCode = Whileloop_CheckStatusCode((int)enum_StatusCode.FW_Download_OK, 30000);
            if (statusCode != (int)enum_StatusCode.FW_Download_OK)
                return false;
            Thread.Sleep(1000);

            isOK &= SaveFileNode("M1-S4-V-R0.mp4");
            Thread.Sleep(100);
            // The video flash wait is 3,000,000 ms, which is 50 minutes, compared with 30 seconds
            // for the other waits.
            statusCode = Whileloop_CheckStatusCode((int)enum_StatusCode.FW_Flash_OK, 3000000);
            if (statusCode != (int)enum_StatusCode.FW_Flash_OK)
                return false;

            Thread.Sleep(1000);

            // Puts the original screen-saver values back with switchMode true, so the panel also
            // moves to video slot 1. This result is not included in the returned flag.
            SetScreenSaver(deviceInfo.SCREENSAVER_VIDEO, deviceInfo.SCREENSAVER_USERUPDATE, deviceInfo.SCREENSAVER_TIME, deviceInfo.SCREENSAVER_TURNOFF, true, 0);
            Thread.Sleep(100);

            return isOK;
        }

        /// <summary>
        /// Polls GetDeviceInfo about once a second until its status code equals the wanted value or
        /// the deadline passes. It returns the last code read. A disconnected panel reads as 0, and
        /// a timeout of zero or less skips the loop and returns 0. Example: 30000 allows roughly 30
        /// polls.
        /// </summary>
        internal int Whileloop_CheckStatusCode(int statusCode, int timeOutLimit)
        {
            uint info_StatusCode = 0;
            bool isOK = true;
            DateTimeOffset timeoutDate = DateTimeOffset.UtcNow.Add(TimeSpan.FromMilliseconds(timeOutLimit));
            while (DateTimeOffset.UtcNow < timeoutDate)
            {
                isOK &= GetDeviceInfo(out DeviceInfo deviceInfo);
                info_StatusCode = deviceInfo.statusCode;
                if (info_StatusCode == statusCode)
                    break;

                Thread.Sleep(1000);
            }

            return (int)info_StatusCode;

        }


        /// <summary>
        /// Fills each single-character placeholder with its argument. "D1" only sets a minimum
        /// width, so 12 inserts "12" and -1 inserts "-1". The base message is 27 bytes, well under
        /// SendHostMsg's 46-byte limit.
        /// </summary>
        internal bool SetScreenSaver(int currentVideo, int updateFlag, int ScreenSaverTime, int BlackScreenOnOff, bool switchMode = true, int saveToFlash = 1)
        {
            bool isOK = true;
            string cmd = "55AASETSCREENSAVER@#$%^5AA5";

            cmd = cmd.Replace("@", currentVideo.ToString("D1"));
            cmd = cmd.Replace("#", updateFlag.ToString("D1"));
            cmd = cmd.Replace("$", ScreenSaverTime.ToString("D1"));
            cmd = cmd.Replace("%", BlackScreenOnOff.ToString("D1"));
            cmd = cmd.Replace("^", saveToFlash.ToString("D1"));

            isOK &= SendHostMsg(cmd);

            if (switchMode)
                isOK &= SwitchMode_Video(imageIndex: 1);

            return isOK;
        }

        /// <summary>
        /// Replaces the one placeholder and sends the message; multi-digit values are inserted in
        /// full.
        /// </summary>
        internal bool SetLoadingFlag(int loadingFlag)
        {
            bool isOK = true;
            string cmd = "55AASETLOADING@5AA5";

            cmd = cmd.Replace("@", loadingFlag.ToString("D1"));

            isOK &= SendHostMsg(cmd);

            return isOK;
        }

        /// <summary>
        /// Keeps whole file transfers from interleaving when several threads upload, because each
        /// transfer is a multi-packet sequence.
        /// </summary>
        private object Lock_UpdateFile = new object();
        /// <summary>
        /// Returns false when the panel is disconnected or the file cannot be read. The file is
        /// read fully into memory, announced with its length and node name, then streamed. The
        /// announce result is overwritten, so only the streaming result is returned.
        /// </summary>
        internal bool UpdateFile(string fileName, string NodeName)
        {
            if (IsConnected_7G15 == false)
                return false;
            lock (Lock_UpdateFile)
            {
                Is7G15Busy = true;
                bool bSendFileNode = false;

                if (System.IO.File.Exists(fileName))
                {
                    bSendFileNode = GetFileBuffer(fileName, out byte[] fileBuffer, out int fileLength);
                    if (bSendFileNode)
                    {
                        bSendFileNode = HMI_SendFileNode(fileLength, NodeName);

                        bSendFileNode = HMI_StartSendData(fileBuffer, (uint)fileLength);
                    }
                }

                Is7G15Busy = false;


                return bSendFileNode;
            }
        }
        /// <summary>
        /// The UTF-8 node name is copied into a zero-padded 32-byte block; longer names return
        /// false. A name of exactly 32 bytes fills the block with no zero after it.
        /// </summary>
        internal bool SaveFileNode(string NodeName)
        {
            byte[] strNodeName = new byte[(byte)CMD_LENGTH.SAVE_FILE_NODE_LENGTH];
            byte[] bNodeName = Encoding.UTF8.GetBytes(NodeName);

            if (bNodeName.Length > (byte)CMD_LENGTH.SAVE_FILE_NODE_LENGTH)
                return false;

            Array.Copy(bNodeName, 0, strNodeName, 0, bNodeName.Length);

            return HMI_SetInfo((byte)CMD.SAVE_FILE_NODE, (uint)CMD_LENGTH.SAVE_FILE_NODE_LENGTH, strNodeName);
        }
        /// <summary>
        /// Builds a 42-byte block: the name in bytes 0 to 31, x at 32 and y at 36 as BitConverter
        /// int bytes, the scroll direction at 40 and the scroll speed at 41. Names over 32 UTF-8
        /// bytes return false.
        /// </summary>
        internal bool PlayMediaNode(string NodeName, int x, int y, byte scrollDir, byte scrollSpeed)
        {
            byte[] value = new byte[(byte)CMD_LENGTH.PLAY_MEDIA_NODE_LENGTH];
            byte[] bNodeName = Encoding.UTF8.GetBytes(NodeName);

            if (bNodeName.Length > 32)
                return false;

            Array.Copy(bNodeName, 0, value, 0, bNodeName.Length);

            byte[] px = BitConverter.GetBytes(x);
            byte[] py = BitConverter.GetBytes(y);

            Array.Copy(px, 0, value, 32, px.Length);
            Array.Copy(py, 0, value, 36, py.Length);
            value[40] = scrollDir;
            value[41] = scrollSpeed;

            return HMI_SetInfo((byte)CMD.PLAY_MEDIA_NODE, (byte)CMD_LENGTH.PLAY_MEDIA_NODE_LENGTH, value);
        }
        /// <summary>
        /// Same zero-padded 32-byte name layout as SaveFileNode, under the STOP_MEDIA_NODE code.
        /// </summary>
        internal bool StopMediaNode(string NodeName)
        {
            byte[] value = new byte[(byte)CMD_LENGTH.STOP_MEDIA_NODE_LENGTH];
            byte[] bNodeName = Encoding.UTF8.GetBytes(NodeName);

            if (bNodeName.Length > (byte)CMD_LENGTH.STOP_MEDIA_NODE_LENGTH)
                return false;

            Array.Copy(bNodeName, 0, value, 0, bNodeName.Length);

            return HMI_SetInfo((byte)CMD.STOP_MEDIA_NODE, (uint)CMD_LENGTH.STOP_MEDIA_NODE_LENGTH, value);
        }
        /// <summary>
        /// Same zero-padded 32-byte name layout as SaveFileNode, under the PAUSE_MEDIA_NODE code.
        /// </summary>
        internal bool PauseMediaNode(string NodeName)
        {
            byte[] value = new byte[(byte)CMD_LENGTH.PAUSE_MEDIA_NODE_LENGTH];
            byte[] bNodeName = Encoding.UTF8.GetBytes(NodeName);

            if (bNodeName.Length > (byte)CMD_LENGTH.PAUSE_MEDIA_NODE_LENGTH)
                return false;

            Array.Copy(bNodeName, 0, value, 0, bNodeName.Length);

            return HMI_SetInfo((byte)CMD.PAUSE_MEDIA_NODE, (uint)CMD_LENGTH.PAUSE_MEDIA_NODE_LENGTH, value);
        }
        /// <summary>
        /// Same zero-padded 32-byte name layout as SaveFileNode, under the DEL_FILE_NODE code.
        /// </summary>
        internal bool DeleteFileNode(string NodeName)
        {
            byte[] strNodeName = new byte[(byte)CMD_LENGTH.DEL_FILE_NODE_LENGTH];
            byte[] bNodeName = Encoding.UTF8.GetBytes(NodeName);

            if (bNodeName.Length > (byte)CMD_LENGTH.DEL_FILE_NODE_LENGTH)
                return false;

            Array.Copy(bNodeName, 0, strNodeName, 0, bNodeName.Length);

            return HMI_SetInfo((byte)CMD.DEL_FILE_NODE, (uint)CMD_LENGTH.DEL_FILE_NODE_LENGTH, strNodeName);
        }
        /// <summary>
        /// The message may use at most 46 UTF-8 bytes (55 − 9); longer messages return false
        /// without any I/O. The full 55-byte zero-padded block is always sent, and non-ASCII
        /// characters count as several bytes.
        /// </summary>
        internal bool SendHostMsg(string message)
        {
            byte[] strMessage = new byte[(byte)CMD_LENGTH.SEND_HOST_MSG_LENGTH];
            byte[] bMessage = Encoding.UTF8.GetBytes(message);

            if (bMessage.Length > (byte)CMD_LENGTH.SEND_HOST_MSG_LENGTH - 9)
                return false;

            Array.Copy(bMessage, 0, strMessage, 0, bMessage.Length);

            return HMI_SetInfo((byte)CMD.SEND_HOST_MSG, (uint)CMD_LENGTH.SEND_HOST_MSG_LENGTH, strMessage);
        }
        /// <summary>
        /// Sends the file length as 32-bit little-endian at bytes 0 to 3 and the UTF-8 name from
        /// byte 4. The length field carries the real name size, for example 4 + 14 = 18 for
        /// "M1-S4-V-R0.mp4", while the whole 55-byte buffer still travels in the report.
        /// </summary>
        private bool HMI_SendFileNode(int fileLength, string NodeName)
        {
            SendingFileNodeFlag = true;

            byte[] fileinfo = new byte[55];


            fileinfo[0] = (byte)(fileLength >> 0 & 0xFF);
            fileinfo[1] = (byte)(fileLength >> 8 & 0xFF);
            fileinfo[2] = (byte)(fileLength >> 16 & 0xFF);
            fileinfo[3] = (byte)(fileLength >> 24 & 0xFF);

            byte[] bNodeName = Encoding.UTF8.GetBytes(NodeName);
            if (bNodeName.Length > 32)
                return false;

            Array.Copy(bNodeName, 0, fileinfo, 4, bNodeName.Length);

            return HMI_SetInfo((byte)CMD.SEND_FILE_NODE, (uint)(4 + bNodeName.Length), fileinfo);
        }

        /// <summary>
        /// Sends the START command with the total byte count in the length field, then streams the
        /// data. Each chunk of up to 1023 bytes is prefixed with 0x02 in a zero-padded 1024-byte
        /// buffer and written through the raw output path, not the report path. A failed write
        /// returns false before the END command. An empty buffer skips the loop and sends END at
        /// once.
        /// </summary>
        private bool HMI_StartSendData(byte[] lpBuffer, uint nNumberOfBytesToWrite)
        {
            bool isOK = false;
            byte[] nouse = new byte[55];
            byte[] dataBuffer = new byte[HMI_PACKET_SIZE];

            isOK = HMI_SetInfo((byte)CMD.HMI_SEND_FILE_DATA_START, nNumberOfBytesToWrite, nouse);

            SendingFileNodeFlag = false;

            int i = 0;

            while (i < nNumberOfBytesToWrite)
            {
                Array.Clear(dataBuffer, 0, dataBuffer.Length);

                int transferLength = (int)nNumberOfBytesToWrite - i;
                if (transferLength > HMI_PACKET_SIZE - 1)
                    transferLength = HMI_PACKET_SIZE - 1;

                dataBuffer[0] = 0x02;
                Array.Copy(lpBuffer, i, dataBuffer, 1, transferLength);
                i += transferLength;

                isOK &= WriteDeviceOutput(device, dataBuffer, (ulong)dataBuffer.Length) == 1;

                if (isOK == false)
                {
                    return false;
                }

                // The long cast keeps i * 100 from overflowing on files above about 21 MB.
                // Example: 2500 bytes report 40, 81, then 100 after chunks of 1023, 1023 and 454
                // bytes. The percentage is passed as the event sender.
                int percentage = Convert.ToInt32((long)i * 100 / nNumberOfBytesToWrite);
                Event_UpdateFile(percentage, null);

            }

            // Marks the end of the stream. Its result is not combined into the returned value.
            HMI_EndSendData();
            return isOK;
        }

        /// <summary>
        /// The END packet carries a zero length field and 55 zero parameter bytes.
        /// </summary>
        private bool HMI_EndSendData()
        {
            byte[] nouse = new byte[55];
            return HMI_SetInfo((byte)CMD.HMI_SEND_FILE_DATA_END, 0, nouse);
        }

        /// <summary>
        /// On any exception, such as a missing file, a denied read or a file of 2 GiB or more
        /// making Convert.ToInt32 throw, it returns false with a 1-byte buffer and length 0.
        /// </summary>
        private bool GetFileBuffer(string fileName, out byte[] fileBuffer, out int fileLength)
        {
            bool isOK = true;
            fileLength = 0;
            fileBuffer = new byte[1];

            try
            {
                System.IO.FileStream fileStream = System.IO.File.Open(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                System.IO.BinaryReader reader = new System.IO.BinaryReader(fileStream);

                fileLength = Convert.ToInt32(fileStream.Length);
                fileBuffer = reader.ReadBytes(Convert.ToInt32(fileStream.Length));

                reader.Close();
                fileStream.Close();
            }
            catch
            {
                isOK = false;
            }
            return isOK;
        }

        /// <summary>
        /// Builds the 63-byte payload: 'k', 'Z', the command code, 0, DATA_LEN as 32-bit
        /// little-endian, then the parameters from byte 8. DATA_LEN is independent of
        /// parameter.Length, so START can announce a file size. Parameters over 55 bytes return
        /// false. The write is tried up to 10 times until one succeeds. Lock_HID is re-entrant, so
        /// the nested locks in WriteOutputReport do not block.
        /// </summary>
        private bool HMI_SetInfo(byte CMD_CODE, uint DATA_LEN, byte[] parameter)
        {
            lock (Lock_HID)
            {
                bool isOK = false;

                byte[] buffer = new byte[HidDataLength - 1];
                if (parameter.Length + 8 > HidDataLength - 1)
                    return false;

                //Send Packet
                buffer[0] = (byte)'k'; 
                buffer[1] = (byte)'Z';
                buffer[2] = CMD_CODE;
                buffer[3] = 0x00;
                buffer[4] = (byte)(DATA_LEN >> 0 & 0xFF);
                buffer[5] = (byte)(DATA_LEN >> 8 & 0xFF);
                buffer[6] = (byte)(DATA_LEN >> 16 & 0xFF);
                buffer[7] = (byte)(DATA_LEN >> 24 & 0xFF);
                Array.Copy(parameter, 0, buffer, 8, parameter.Length);

                int count = 0;
                while (isOK == false && count++ < 10)
                {
                    isOK = WriteOutputReport(buffer, (uint)buffer.Length); 
                }

                return isOK;
            }
        }

        /// <summary>
        /// Tries up to 10 reads until one succeeds, then requires 'k','Z' in the first two bytes of
        /// the returned buffer. Bytes 8 to 63 go into a 64-byte parameter array whose last 8 bytes
        /// stay zero. If every read fails, the header check runs on the last buffer returned.
        /// </summary>
        private bool HMI_GetInfo(out byte CMD_CODE, out uint DATA_LEN, out byte[] parameter)
        {
            lock (Lock_HID)
            {
                bool isOK = false;
                CMD_CODE = 0;
                DATA_LEN = 0;
                parameter = new byte[HidDataLength];

                int count = 0;
                byte[] returnPacket = new byte[HidDataLength];
                while (isOK == false && count++ < 10)
                {
                    isOK = ReadInputReport(out returnPacket);
                }

                if (returnPacket[0] != (byte)'k' || returnPacket[1] != (byte)'Z')
                    return false;

                CMD_CODE = returnPacket[2];
                DATA_LEN = (uint)returnPacket[4] | (uint)(returnPacket[5] << 8) | (uint)(returnPacket[6] << 16) | (uint)(returnPacket[7] << 24);
                Array.Copy(returnPacket, 8, parameter, 0, parameter.Length - 8);

                return isOK;
            }
        }
        /// <summary>
        /// Shared report buffers reused by every call. They are only touched inside Lock_HID.
        /// </summary>
        private byte[] OutputReportBuffer = new byte[HidDataLength];
        private byte[] InputReportBuffer = new byte[HidDataLength];

        /// <summary>
        /// Clears the shared buffer, puts report ID 1 at byte 0 and the payload from byte 1. The
        /// full 64 bytes are always sent, and only a library return of 1 counts as success.
        /// </summary>
        private bool WriteOutputReport(byte[] Data, uint length)
        {
            lock (Lock_HID)
            {
                Array.Clear(OutputReportBuffer, 0, HidDataLength);
                OutputReportBuffer[0] = (byte)ReportID.ID_01;
                Array.Copy(Data, 0, OutputReportBuffer, 1, length);

                return HID_Basic.SetOutputReport(device, OutputReportBuffer, HidDataLength) == 1;
            }
        }
        /// <summary>
        /// Sets the report ID before the read and copies the 64-byte result into a new array. The
        /// caller's data therefore does not change when the shared buffer is reused.
        /// </summary>
        private bool ReadInputReport(out byte[] Data)
        {
            lock (Lock_HID)
            {
                Data = new byte[HidDataLength];

                InputReportBuffer[0] = (byte)ReportID.ID_01;

                bool IsOK = HID_Basic.GetInputReport(device, InputReportBuffer, HidDataLength) == 1;
                Array.Copy(InputReportBuffer, 0, Data, 0, Data.Length);

                return IsOK;
            }
        }
        /// <summary>
        /// Wraps the raw library read under Lock_HID.
        /// </summary>
        private int ReadDeviceInput(IntPtr DevHandle, byte[] Data, UInt64 length)
        {
            lock (Lock_HID)
            {
                return HID_Basic.ReadDeviceInput(DevHandle, Data, length);
            }
        }
        /// <summary>
        /// Wraps the raw library write under Lock_HID so file chunks cannot interleave with report
        /// traffic.
        /// </summary>
        private int WriteDeviceOutput(IntPtr DevHandle, byte[] Data, UInt64 length)
        {
            lock (Lock_HID)
            {
                return HID_Basic.WriteDeviceOutput(DevHandle, Data, length);
            }
        }

        /// <summary>
        /// Decodes all 64 bytes with Encoding.Default, so unused trailing zero bytes remain as '\0'
        /// characters in the string. The library's status code is returned unchanged.
        /// </summary>
        public int GetSerialNumberString(out string serialNumberString)
        {
            serialNumberString = "";
            lock (Lock_HID)
            {
                byte[] readDATA = new byte[64];

                int test = HID_Basic.GetSerialNumberString(device_NUC126, readDATA, 64);

                serialNumberString = Encoding.Default.GetString(readDATA);

                return test;
            }
        }

        /// <summary>
        /// Runs on the thread pool once a second. While the open handle reports the expected vendor
        /// ID, it does nothing. Otherwise it marks the panel disconnected, stops if no supported
        /// product is present, and else opens USB_PID. On success it marks the panel connected and
        /// syncs the clock.
        /// </summary>
        public void Timer_ReConnect_Task(Object obj)
        {
            ushort VID = 0;
            ushort PID = 0;
            ushort VN = 0;
            if ((HID_Basic.GetAttributes(device, ref VID, ref PID, ref VN) != 1) || VID != USB_VID)
            {
                IsConnected_7G15 = false;

                if (IsDeviceConnect() == false)
                {
                    DataCenter.Print("--- IsDeviceConnect failed ---.!");
                    return;
                }

                device = HID_Basic.openMyDevice_Read(USB_VID, USB_PID, 0, 0, 1);
                if (device != IntPtr.Zero)
                {
                    DataCenter.Print("--- device Open success.! ---");
                    IsConnected_7G15 = true;
                    OnDeviceConnected();
                }
            }
        }

        /// <summary>
        /// Handle shared by every I/O method and replaced by the timer. IntPtr.Zero means no open
        /// device.
        /// </summary>
        internal IntPtr device = IntPtr.Zero;
        internal IntPtr device_NUC126 = IntPtr.Zero;

        /// <summary>
        /// Keeps the callback delegate and timer referenced by this object. Both the first tick and
        /// the period are 1000 ms.
        /// </summary>
        System.Threading.TimerCallback callback;
        Timer Timer_5s;

        /// <summary>
        /// Disposes any existing timer first, so a second start does not leave two timers polling.
        /// </summary>
        public void Timer_ReConnect_Start()
        {
            if (Timer_5s != null)
                Timer_5s.Dispose();

            callback = new TimerCallback(Timer_ReConnect_Task);
            Timer_5s = new Timer(callback, null, 1000, 1000);
        }
        /// <summary>
        /// Change(-1, -1) (Timeout.Infinite) stops further ticks before Dispose. Dispose without a
        /// wait handle does not wait for a tick that is already running.
        /// </summary>
        public void Timer_ReConnect_Stop()
        {
            if (Timer_5s != null)
            {
                Timer_5s.Change(-1, -1);
                Timer_5s.Dispose();
                Timer_5s = null;
                System.Threading.Thread.Sleep(1);
            }
        }
        public void Timer_Controllable_Task(Object obj)
        {
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, this reads as (attributes read OK and vendor
        /// ID matches) or IsDeviceConnect(). It can therefore be true while no handle is open, as
        /// long as a supported product is attached.
        /// </summary>
        public bool IsHandleAvailable()
        {
            int IsConnect = 1;
            ushort VID = 0;
            ushort PID = 0;
            ushort VN = 0;
            return ((IsConnect & HID_Basic.GetAttributes(device, ref VID, ref PID, ref VN)) == 1) && (VID == USB_VID) || IsDeviceConnect();
        }

        /// <summary>
        /// Set when a file node is announced and cleared once HMI_StartSendData has sent its START
        /// packet.
        /// </summary>
        private bool SendingFileNodeFlag = false;
        /// <summary>
        /// Raised for the duration of each UpdateFile transfer.
        /// </summary>
        private bool Is7G15Busy = false;
        /// <summary>
        /// Guards all HID traffic. Monitor locks are re-entrant, so HMI_SetInfo and HMI_GetInfo can
        /// call the report methods, which lock again.
        /// </summary>
        private object Lock_HID = new object();

        /// <summary>
        /// Both events start with an empty delegate, so raising them needs no null check. The
        /// connection event's sender is the new bool value, and the upload event's sender is the
        /// percentage int.
        /// </summary>
        internal event EventHandler Event_On7G15ConnectChanged = delegate { };
        internal event EventHandler Event_UpdateFile = delegate { };



        /// <summary>
        /// Only the first three members (0, 1, 2) are used here, by SetClockMode and
        /// SwitchMode_Clock, to select the clock style.
        /// </summary>
        internal enum enum_PCM_Index
        {
            booting,
            cpu,
            ddr,
            vga,
            booting_fail,
            cpu_overheat,
            stop,
        }

        /// <summary>
        /// Compared against DeviceInfo.statusCode. UploadVideoAndImage waits for FW_Download_OK
        /// after each upload and FW_Flash_OK after each save.
        /// </summary>
        internal enum enum_StatusCode
        {
            FW_Download_IDLE = 0x0,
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
    }
}
