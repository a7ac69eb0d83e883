/*
 * Drives a USB HID touch-panel display. It builds command packets, sends them as HID output
 * reports, parses HID input replies, and uses these to switch display modes, push clock, weather
 * and text messages, and upload files. Almost every command goes through HMI_SetInfo, which frames
 * a code, a length field and up to 55 payload bytes; GetDeviceInfo pairs it with HMI_GetInfo to
 * read status back. A file upload announces a node with its length, streams 1024-byte data writes
 * and ends with an end command, and UploadVideoAndImage polls the reported status code between
 * these steps. A one-second timer reopens the device when its handle stops answering, and a
 * heartbeat thread pings a second handle and switches its ports when status reads fail; Lock_HID
 * serialises report traffic and Lock_UpdateFile serialises uploads.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using PelravelHid;
using System.Runtime.InteropServices;
using System.IO;
using System.Security.AccessControl;
using System.Drawing;
using Windows.Management.Deployment;
using System.Windows;
using System.Windows.Shapes;

namespace UC_Mystic_Light
{
    /// <summary>
    /// Panel commands go through the handle in device, which is opened by the reconnect timer that
    /// Init starts, while the heartbeat and port-switch methods use the separate device_NUC126
    /// handle.
    /// </summary>
    public class Class_TouchPanel_7G15
    {
        /// <summary>
        /// Command codes written into byte 2 of each packet; each reply code this class checks is
        /// its request code plus one, e.g. GET_DEV_INFO 0x14 is answered by 0x15.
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
        /// Values placed in the packet length field; HMI_SetInfo accepts at most 55 payload bytes,
        /// so the two 55-byte entries are the largest that fit.
        /// </summary>
        private enum CMD_LENGTH
        {
            GET_DEV_ID_LENGTH = 4,
            GET_DEV_ID_R_LENGTH = 4,
            GET_DEV_INFO_LENGTH = 4,
            GET_DEV_INFO_R_LENGTH = 0x10,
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
        /// <summary>
        /// Product IDs that IsDeviceConnect tries in turn; the single entry equals USB_PID.
        /// </summary>
        public enum SupportList
        {
            MS_7G15 = 0xA1AB,
        }
        /// <summary>
        /// Mode numbers sent as the first payload byte of SET_DISPLAY_MODE; each SwitchMode_ method
        /// pairs one of these with a screen flag array.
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
        /// Values for hourFormat; Sync_ClockTime rejects anything above 1 before sending.
        /// </summary>
        internal enum enum_HourFormat
        {
            Hour_12 = 0,
            Hour_24 = 1
        }
        /// <summary>
        /// Matches the 0–3 range SendHostWeather clamps its weather argument to.
        /// </summary>
        internal enum enum_Weathers
        {
            Sunny = 0,
            Cloud = 1,
            Rain = 2,//雨
            Snow = 3,//雪
        }
        internal enum enum_PCM_Index
        {
            booting = 0,
            cpu = 1,
            ddr = 2,
            vga = 3,
            booting_fail = 4,
            cpu_overheat = 5,
            stop = 6,
        }
        /// <summary>
        /// Values the device reports in DeviceInfo.statusCode; UploadVideoAndImage waits for 0xF0
        /// (FW_Download_OK) after each transfer and 0xF1 (FW_Flash_OK) after each save.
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
        #region Struct
        /// <summary>
        /// Decoded form of the GET_DEV_INFO reply, filled in by GetDeviceInfo.
        /// </summary>
        public class DeviceInfo
        {
            /// <summary>
            /// Byte offset of each field within the reply payload: four-byte fields at 0, 4, 8 and
            /// 12, then one byte per field from 16 up to 32.
            /// </summary>
            public enum index
            {
                fwVer = 0,
                backLight = 4,
                lcmDir = 8,
                statusCode = 12,
                ARGB = 16,
                LED_color = 17,
                FANS_PORT = 18,
                Fan1_speed = 19,
                Fan2_speed = 20,
                Fan3_speed = 21,
                Fan4_speed = 22,
                syncMode = 23,
                Temp_status = 24,
                SCREENSAVER_VIDEO = 25,
                SCREENSAVER_USERUPDATE = 26,
                SCREENSAVER_TURNOFF = 27,
                SCREENSAVER_TIME = 28,
                CLOCK_STYLE = 29,
                CLOCK_SYNC = 30,
                CurrentMode = 31,
                CurrentScreen = 32,
            };
            public UInt32 fwVer;
            public UInt32 backLight;
            public UInt32 lcmDir;
            public UInt32 statusCode;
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
        }
        /// <summary>
        /// Pack = 1 places the fields back to back with no padding: 32 and 4 bytes of text, three
        /// floats, two shorts, a float and three shorts, 62 bytes in all.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct WeatherInfo
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 0x20)]
            byte[] city;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 0x4)]
            byte[] country;
            float temperature;
            float minTemperature;
            float maxTemperature;
            Int16 pressure;
            Int16 humidity;
            float windSpeed;
            Int16 cloud;
            Int16 rain;
            Int16 snow;
        }
        #endregion

        /// <summary>
        /// Vendor and product IDs; the reconnect task checks and opens the device using the same
        /// values written as literals.
        /// </summary>
        internal const UInt16 USB_VID = 0x0DB0;
        internal const UInt16 USB_PID = 0xA1AB;

        /// <summary>
        /// Backing field for IsConnected_7G15; writing it directly skips the connect event.
        /// </summary>
        internal bool _IsConnected_7G15 = false;
        internal bool _IsConnected_7D26 = false;
        internal bool _Controllable_7G15 = false;
        /// <summary>
        /// The setter raises Event_On7G15ConnectChanged on every assignment, even when the value is
        /// unchanged, passing the new bool as the sender; the reconnect task assigns false on each
        /// tick while the handle is dead, so handlers can fire repeatedly.
        /// </summary>
        internal bool IsConnected_7G15
        {
            get { return _IsConnected_7G15; }
            set { _IsConnected_7G15 = value; Event_On7G15ConnectChanged(value, null); }
        }
        /// <summary>
        /// Both events start with an empty delegate so they can be raised without a null check;
        /// Event_UpdateFile passes the upload percentage as its sender.
        /// </summary>
        internal event EventHandler Event_On7G15ConnectChanged = delegate { };
        internal event EventHandler Event_UpdateFile = delegate { };
        /// <summary>
        /// Handle for all panel traffic; IntPtr.Zero until the reconnect task opens the device, and
        /// set back to zero by a successful CloseDevice.
        /// </summary>
        IntPtr device = IntPtr.Zero;
        /// <summary>
        /// Second handle, used only by the heartbeat and port-switch methods.
        /// </summary>
        IntPtr device_NUC126 = IntPtr.Zero;
        /// <summary>
        /// Size of one HID report, including its leading report ID byte.
        /// </summary>
        const int HidDataLength = 64;
        /// <summary>
        /// Size of one file-data write; the first byte holds 0x2, so each write carries at most
        /// 1023 file bytes.
        /// </summary>
        const int HMI_PACKET_SIZE = 0x400;
        /// <summary>
        /// True while UpdateFile is inside its upload.
        /// </summary>
        private bool Is7G15Busy;
        /// <summary>
        /// Set when a file node is announced and cleared once the data-start command has been sent;
        /// the heartbeat thread skips its status poll while it is set.
        /// </summary>
        private bool SendingFileNodeFlag;

        /// <summary>
        /// Tries each product ID in SupportList with USB_VID and stops at the first one HID_Basic
        /// reports present (a return of 1 or more).
        /// </summary>
        internal static bool IsDeviceConnect()
        {
            int HIDReturn = 0;
            foreach (int pid in Enum.GetValues(typeof(Class_TouchPanel_7G15.SupportList)))
            {
                HIDReturn = HID_Basic.IsDeviceConnect(USB_VID, (UInt16)pid, 0, 0);
                if (HIDReturn >= 1)
                    break;
            }
            return HIDReturn >= 1 ? true : false;
        }
        /// <summary>
        /// Only starts the reconnect timer; the device is opened later on the timer thread, so the
        /// returned value does not show whether a panel is present.
        /// </summary>
        internal bool Init()
        {
            bool bReturn = false;
            Timer_ReConnect_Start();
            return bReturn;
        }
        /// <summary>
        /// Runs right after the handle opens: sends an all-zero weather packet with status 1 and
        /// pushes the host clock with hourFormat 1 (Hour_24). The results are ANDed, so true needs
        /// both sends to succeed.
        /// </summary>
        internal bool OnDeviceConnected()
        {
            bool bReturn = true;
            bReturn &= SendHostWeather(0, 0, 0, 0, 0, 1);
            bReturn &= Sync_ClockTime(1);
            return bReturn;
        }
        /// <summary>
        /// Sends the same zeroed weather packet as on connect, closes the handle, stops the
        /// reconnect timer and marks the panel disconnected. The handle is cleared only when both
        /// the weather send and the close succeed; otherwise false is returned and device keeps its
        /// old value.
        /// </summary>
        public bool CloseDevice()
        {
            bool bReturn = true;
            bReturn &= SendHostWeather(0, 0, 0, 0, 0, 1);
            bReturn &= (HID_Basic.CloseDevice(device) == 1);
            Timer_ReConnect_Stop();
            IsConnected_7G15 = false;
            if (bReturn)
            {
                device = IntPtr.Zero;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shared report buffers; they are only touched inside Lock_HID.
        /// </summary>
        private byte[] OutputReportBuffer = new byte[HidDataLength];
        private byte[] InputReportBuffer = new byte[HidDataLength];
        /// <summary>
        /// Last mode passed to SetDisplayMode; 0xFF until the first call.
        /// </summary>
        private byte CurrentDisplayMode = 0xFF;

        /// <summary>
        /// Sends GET_DEV_ID with a four-byte zero payload and reads one reply; a reply code other
        /// than 0x11 or a length field other than 4 returns false with both outputs 0. id_Device is
        /// built from the first two payload bytes and id_FlashVersion from the first four, in host
        /// byte order: bytes 34 12 01 00 give 0x1234 and 0x00011234 on a little-endian host.
        /// </summary>
        public bool GetDeviceID(out int id_Device, out int id_FlashVersion)
        {
            bool isOK = false;
            id_Device = 0;
            id_FlashVersion = 0;
            byte[] Data = new byte[4];
            isOK = HMI_SetInfo((byte)CMD.GET_DEV_ID, (UInt32)CMD_LENGTH.GET_DEV_ID_LENGTH, Data);
            byte CMD_CODE;
            UInt32 DATA_LEN;
            byte[] parameter;
            isOK &= (HMI_GetInfo(out CMD_CODE, out DATA_LEN, out parameter));
            if (CMD_CODE != (byte)CMD.GET_DEV_ID_R || DATA_LEN != (UInt32)CMD_LENGTH.GET_DEV_ID_R_LENGTH)
            {
                return false;
            }
            byte[] temp_Device = new byte[4];
            byte[] temp_FlashVersion = new byte[4];
            Array.Copy((Array)parameter, 0, (Array)temp_Device, 0, 2);
            Array.Copy((Array)parameter, 0, (Array)temp_FlashVersion, 0, 4);
            id_Device = BitConverter.ToInt32(temp_Device, 0);
            id_FlashVersion = BitConverter.ToInt32(temp_FlashVersion, 0);
            return isOK;
        }
        /// <summary>
        /// Sends a fixed host message, then reads id_FlashVersion through GetDeviceID into
        /// flashVer, which stays 0 if that read yields nothing; the returned bool is the initial
        /// false.
        /// </summary>
        public bool GetFlashVersion(out int flashVer)
        {
            bool isOK = false;
            flashVer = 0;
            SendHostMsg("55AAGETNANDFATVERSION5AA5");
            int id_Device;
            int id_FlashVersion;
            GetDeviceID(out id_Device, out id_FlashVersion);
            flashVer = id_FlashVersion;
            return isOK;
        }
        /// <summary>
        /// Returns false at once while the panel is marked disconnected, leaving info zeroed.
        /// Otherwise it sends GET_DEV_INFO, requires a reply with code 0x15 and length field 0x10,
        /// and decodes the payload at the offsets listed in DeviceInfo.index.
        /// </summary>
        public bool GetDeviceInfo(out DeviceInfo info)
        {
            bool isOK = false;
            info = new DeviceInfo();
            info.fwVer = 0;
            info.backLight = 0;
            info.lcmDir = 0;
            info.statusCode = 0;
            info.syncMode = 0;
            if (!IsConnected_7G15)
            {
                return false;
            }
            byte[] Data = new byte[4];
            isOK = HMI_SetInfo((byte)CMD.GET_DEV_INFO, (UInt32)CMD_LENGTH.GET_DEV_INFO_LENGTH, Data);
            byte CMD_CODE;
            UInt32 DATA_LEN;
            byte[] parameter;
            isOK &= (HMI_GetInfo(out CMD_CODE, out DATA_LEN, out parameter));
            if (CMD_CODE != (byte)CMD.GET_DEV_INFO_R || DATA_LEN != (UInt32)CMD_LENGTH.GET_DEV_INFO_R_LENGTH)
            {
                return false;
            }
            // The four-byte fields are little-endian: bytes 64 00 00 00 at offsets 4–7 give a
            // backLight of 100.
            info.fwVer = (UInt32)(parameter[0] + (parameter[1] << 8) + (parameter[2] << 16) + (parameter[3] << 24));
            info.backLight = (UInt32)(parameter[4] + (parameter[5] << 8) + (parameter[6] << 16) + (parameter[7] << 24));
            info.lcmDir = (UInt32)(parameter[8] + (parameter[9] << 8) + (parameter[10] << 16) + (parameter[11] << 24));
            info.statusCode = (UInt32)(parameter[12] + (parameter[13] << 8) + (parameter[14] << 16) + (parameter[15] << 24));
            info.ARGB = (byte)(parameter[16]);
            info.LED_color = (byte)(parameter[17]);
            info.FANS_PORT = (byte)(parameter[18]);
            info.Fan1_speed = (byte)(parameter[19]);
            info.Fan2_speed = (byte)(parameter[20]);
            info.Fan3_speed = (byte)(parameter[21]);
            info.Fan4_speed = (byte)(parameter[22]);
            info.syncMode = (byte)(parameter[23]);
            info.Temp_status = (byte)(parameter[24]);
            info.SCREENSAVER_VIDEO = (byte)(parameter[25]);
            info.SCREENSAVER_USERUPDATE = (byte)(parameter[26]);
            info.SCREENSAVER_TURNOFF = (byte)(parameter[27]);
            // The raw screensaver time byte is turned into a level: 30 or 48 becomes 1, 60 or 96
            // becomes 2, 120 or 192 becomes 3, and 0 or any other value becomes 0.
            byte temp = (byte)(parameter[28]);
            switch (temp)
            {
                case 30:
                case 48:
                    temp = 1;
                    break;
                case 60:
                case 96:
                    temp = 2;
                    break;
                case 120:
                case 192:
                    temp = 3;
                    break;
                default:
                case 0:
                    temp = 0;
                    break;
            }
            info.SCREENSAVER_TIME = temp;
            // The subtraction is done in int, so a byte of 5 or more is lowered by 5 (7 becomes
            // 2), while 0–4 are kept as read.
            byte CLOCK_STYLE = (byte)(parameter[29]);
            if ((CLOCK_STYLE - 5) >= 0)
            {
                CLOCK_STYLE = (byte)(CLOCK_STYLE - 5);
            }
            info.CLOCK_STYLE = CLOCK_STYLE;
            info.CLOCK_SYNC = (byte)(parameter[30]);
            info.CurrentMode = (byte)(parameter[31]);
            info.CurrentScreen = (byte)(parameter[32]);


            return isOK;
        }

        /// <summary>
        /// Accepts 0–100 and sends it as four little-endian bytes, so 75 goes out as 4B 00 00 00; a
        /// value outside that range returns false and nothing is sent.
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
            byte[] parameter = new byte[4];
            parameter[0] = (byte)((brightness & 0x000000FF));
            parameter[1] = (byte)((brightness & 0x0000FF00) >> 8);
            parameter[2] = (byte)((brightness & 0x00FF0000) >> 16);
            parameter[3] = (byte)((brightness & (~0x00FFFFFF)) >> 24);
            return HMI_SetInfo((byte)CMD.SET_LCM_BACKLIGHT, (UInt32)CMD_LENGTH.SET_LCM_BACKLIGHT_LENGTH, parameter);
        }
        /// <summary>
        /// Only the four right angles are accepted; 270 goes out as 0E 01 00 00. Any other angle
        /// returns false with nothing sent.
        /// </summary>
        public bool SetLcmDir(int direction)
        {
            switch (direction)
            {
                case 0:
                case 90:
                case 180:
                case 270:
                    byte[] parameter = new byte[4];
                    parameter[0] = (byte)((direction & 0x000000FF));
                    parameter[1] = (byte)((direction & 0x0000FF00) >> 8);
                    parameter[2] = (byte)((direction & 0x00FF0000) >> 16);
                    parameter[3] = (byte)((direction & (~0x00FFFFFF)) >> 24);
                    return HMI_SetInfo((byte)CMD.SET_LCM_DIR, (UInt32)CMD_LENGTH.SET_LCM_DIR_LENGTH, parameter);
                default:
                    break;
            }
            return false;
        }
        /// <summary>
        /// Announces a three-byte file node under a fixed name and streams the three flag bytes as
        /// its data; the returned value is the result of the data transfer.
        /// </summary>
        public bool SaveSetting()
        {
            bool isOK = false;
            byte[] FirmwareFlag = { (byte)'M', (byte)'S', (byte)'I' };
            isOK = HMI_SendFileNode(FirmwareFlag.Length, "HMI_FW_Setting.ini");
            isOK = HMI_StartSendData(FirmwareFlag, (uint)FirmwareFlag.Length);
            if (!isOK)
            {
                return false;
            }
            return isOK;
        }
        /// <summary>
        /// Same three-byte transfer as SaveSetting, under a different node name.
        /// </summary>
        public bool SaveMode()
        {
            bool isOK = false;
            byte[] FirmwareFlag = { (byte)'M', (byte)'S', (byte)'I' };
            isOK = HMI_SendFileNode(FirmwareFlag.Length, "qqq");
            isOK = HMI_StartSendData(FirmwareFlag, (uint)FirmwareFlag.Length);
            if (!isOK)
            {
                return false;
            }
            return isOK;
        }
        /// <summary>
        /// Sends SET_LCM_RESET with reset type 1 as four little-endian bytes, 01 00 00 00.
        /// </summary>
        public bool ResetMCU()
        {
            int resetType = 1;
            byte[] parameter = new byte[4];
            parameter[0] = (byte)((resetType & 0x000000FF));
            parameter[1] = (byte)((resetType & 0x0000FF00) >> 8);
            parameter[2] = (byte)((resetType & 0x00FF0000) >> 16);
            parameter[3] = (byte)((resetType & (~0x00FFFFFF)) >> 24);
            return HMI_SetInfo((byte)CMD.SET_LCM_RESET, (UInt32)CMD_LENGTH.SET_LCM_RESET_LENGTH, parameter);
        }
        /// <summary>
        /// Shows the temperature screen, then sets the unit. COrF 0 sets screen flag 0; any other
        /// value below 2, negatives included, sets flag 1 and selects the second unit message.
        /// Values of 2 and above return false before anything is sent.
        /// </summary>
        internal bool SwitchMode_Temperature(int COrF)
        {
            bool bReturn = true;
            if(COrF >= 2)
            {
                return false;
            }
            byte[] screen;
            byte slideShow;
            screen = new byte[2];
            slideShow = 0;
            if (COrF == 0)
            {
                screen[0] = 1;
            }
            else
            {
                screen[1] = 1;
            }
            bReturn &= SetDisplayMode((byte)enum_Modes.Temperature, slideShow, 2, screen);
            bReturn &= SetTemperatureUnit(COrF);
            return bReturn;
        }
        /// <summary>
        /// The two messages differ only in one digit: 0 for COrF 0, 1 for every other value.
        /// </summary>
        internal bool SetTemperatureUnit(int COrF)
        {
            bool bReturn;
            if (COrF == 0)
            {
                bReturn = SendHostMsg("55AASETTEMP05AA5");
            }
            else
            {
                bReturn = SendHostMsg("55AASETTEMP15AA5");
            }

            return bReturn;
        }
        /// <summary>
        /// Clock types outside 0–2 fall back to 0, so exactly one of three messages is always sent;
        /// they differ only in their digit.
        /// </summary>
        internal bool SetClockMode(int clockType)
        {
            bool bReturn = false;
            if (clockType != 0 && clockType != 1 && clockType != 2)
            {
                clockType = 0;
            }
            if (clockType == 0)
            {
                bReturn = SendHostMsg("55AASETCLOCK05AA5");
            }
            else if (clockType == 1)
            {
                bReturn = SendHostMsg("55AASETCLOCK15AA5");
            }
            else if (clockType == 2)
            {
                bReturn = SendHostMsg("55AASETCLOCK25AA5");
            }
            return bReturn;
        }
        /// <summary>
        /// Clock types 0, 1 and 2 select screen flags 5, 6 and 7 of ten; types 3–9 and negatives
        /// keep flag 5, and 10 or more return false before sending. After the mode switch it waits
        /// 100 ms before sending the clock-style message, which turns any type other than 0–2 into
        /// 0.
        /// </summary>
        internal bool SwitchMode_Clock(int clockType)
        {
            bool bReturn = true;
            int index = 5;//Clock_1
            if (clockType == 0)
            {
                index = 5;//Clock_1
            }
            if (clockType == 1)
            {
                index = 6;//Clock_2
            }
            if (clockType == 2)
            {
                index = 7;//Clock_3
            }
            if (clockType >= 10)
            {
                return false;
            }
            byte[] screen;
            byte slideShow;
            screen = new byte[10];
            slideShow = 0;
            screen[index] = 1;
            bReturn &= SetDisplayMode((byte)enum_Modes.Clock, slideShow, 10, screen);
            Thread.Sleep(100);
            bReturn &= SetClockMode(clockType);
            return bReturn;
        }
        /// <summary>
        /// Only formats 0 and 1 pass; negatives are not rejected here. jetLag is the whole-hour
        /// part of the local UTC offset, so +5:30 gives 5 and −3:30 gives −3. The same Unix time
        /// goes out first as device time and then with the hour format and offset.
        /// </summary>
        internal bool Sync_ClockTime(int hourFormat)
        {
            bool bReturn = true;
            if (hourFormat > 1)
            {
                return false;
            }
            DateTimeOffset UTC = new DateTimeOffset(DateTime.UtcNow);
            long unixTime = UTC.ToUnixTimeSeconds();
            int jetLag = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).Hours;
            bReturn &= SetDeviceTime(unixTime);
            bReturn &= SendHostTime(hourFormat, jetLag, unixTime);
            return bReturn;
        }
        /// <summary>
        /// Sends the low 32 bits of the Unix time little-endian; higher bits are dropped.
        /// </summary>
        internal bool SetDeviceTime(long unixTime)
        {
            byte[] parameter = new byte[4];
            parameter[0] = (byte)((unixTime & 0x000000FF));
            parameter[1] = (byte)((unixTime & 0x0000FF00) >> 8);
            parameter[2] = (byte)((unixTime & 0x00FF0000) >> 16);
            parameter[3] = (byte)((unixTime & (~0x00FFFFFF)) >> 24);
            return HMI_SetInfo((byte)CMD.SET_DEV_TIME, (UInt32)CMD_LENGTH.SET_DEV_TIME_LENGTH, parameter);
        }
        /// <summary>
        /// Builds a 12-byte payload: hourFormat as four little-endian bytes, jetLag as the four
        /// float bytes from BitConverter in host byte order, then the low 32 bits of unixTime
        /// little-endian.
        /// </summary>
        internal bool SendHostTime(int hourFormat, float jetLag, long unixTime)
        {
            byte[] temp_jetLag = BitConverter.GetBytes(jetLag);
            byte[] parameter = new byte[12];
            parameter[0] = (byte)((hourFormat & 0x000000FF));
            parameter[1] = (byte)((hourFormat & 0x0000FF00) >> 8);
            parameter[2] = (byte)((hourFormat & 0x00FF0000) >> 16);
            parameter[3] = (byte)((hourFormat & (~0x00FFFFFF)) >> 24);
            parameter[4] = temp_jetLag[0];
            parameter[5] = temp_jetLag[1];
            parameter[6] = temp_jetLag[2];
            parameter[7] = temp_jetLag[3];
            parameter[8] = (byte)((unixTime & 0x00000000000000FF));
            parameter[9] = (byte)((unixTime & 0x000000000000FF00) >> 8);
            parameter[10] = (byte)((unixTime & 0x0000000000FF0000) >> 16);
            parameter[11] = (byte)((unixTime & 0x00000000FF000000) >> 24);
            return HMI_SetInfo((byte)CMD.SEND_HOST_TIME, (UInt32)CMD_LENGTH.SEND_HOST_TIME_LENGTH, parameter);
        }
        /// <summary>
        /// Selects weather mode with its single screen flag set.
        /// </summary>
        internal bool SwitchMode_Weather()
        {
            byte[] screen;
            byte slideShow;
            screen = new byte[1];
            slideShow = 0;
            screen[0] = 1;
            return SetDisplayMode((byte)enum_Modes.Weather, slideShow, 1, screen);
        }
        /// <summary>
        /// Each value is clamped before packing: temperature to −99..999, uv, humidity and
        /// precipitation to 0..999, weather to 0..3 and MsiCenterStatus to 0..2, so weather 7 goes
        /// out as 3. The 55-byte payload is zero except for temperature (float) at 28, uv (float)
        /// at 32, humidity (short) at 42, precipitation (float) at 44, weather (short) at 48 and
        /// the status byte at 54.
        /// </summary>
        public bool SendHostWeather(float temperature, float uv, short humidity, float probabilityPrecipitation, short weather, short MsiCenterStatus = 2)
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
            if (weather < 0)
            {
                weather = 0;
            }
            if (weather > 3)
            {
                weather = 3;
            }
            if (MsiCenterStatus < 0)
            {
                MsiCenterStatus = 0;
            }
            if (MsiCenterStatus > 2)
            {
                MsiCenterStatus = 2;
            }
            byte[] parameter = new byte[(UInt32)CMD_LENGTH.SEND_HOST_WEATHER_LENGTH];
            byte[] arr_Temperature = BitConverter.GetBytes(temperature);
            byte[] arr_uv = BitConverter.GetBytes(uv);
            byte[] arr_humidity = BitConverter.GetBytes(humidity);
            byte[] arr_probabilityPrecipitation = BitConverter.GetBytes(probabilityPrecipitation);
            byte[] arr_weather = BitConverter.GetBytes(weather);
            Array.Copy(arr_Temperature, 0, parameter, 28, arr_Temperature.Length);
            Array.Copy(arr_uv, 0, parameter, 32, arr_uv.Length);
            Array.Copy(arr_humidity, 0, parameter, 42, arr_humidity.Length);
            Array.Copy(arr_probabilityPrecipitation, 0, parameter, 44, arr_probabilityPrecipitation.Length);
            Array.Copy(arr_weather, 0, parameter, 48, arr_weather.Length);
            parameter[54] = (byte)MsiCenterStatus;
            return HMI_SetInfo((byte)CMD.SEND_HOST_WEATHER, (UInt32)CMD_LENGTH.SEND_HOST_WEATHER_LENGTH, parameter);
        }
        /// <summary>
        /// Selects main-menu mode with its single screen flag set.
        /// </summary>
        internal bool SwitchMode_MainMenu()
        {
            byte[] screen;
            byte slideShow;
            screen = new byte[1];
            slideShow = 0;
            screen[0] = 1;
            return SetDisplayMode((byte)enum_Modes.MainMenu, slideShow, 1, screen);
        }
        /// <summary>
        /// Builds the 19-byte payload from mode, slideShow and count followed by the first count
        /// bytes of screen. screen must hold at least count bytes or false is returned, and count
        /// must be at most 16, the room left after the three header bytes. CurrentDisplayMode is
        /// updated whether or not the send succeeds.
        /// </summary>
        internal bool SetDisplayMode(byte mode, byte slideShow, byte count, byte[] screen)
        {
            if (screen.Length < count)
            {
                return false;
            }
            byte[] parameter = new byte[(UInt32)CMD_LENGTH.SET_DISPLAY_MODE_LENGTH];
            parameter[0] = mode;
            parameter[1] = slideShow;
            parameter[2] = count;
            Array.Copy(screen, 0, parameter, 3, count);
            bool isOK = HMI_SetInfo((byte)CMD.SET_DISPLAY_MODE, (UInt32)CMD_LENGTH.SET_DISPLAY_MODE_LENGTH, parameter);
            CurrentDisplayMode = mode;
            return isOK;
        }
        /// <summary>
        /// Sets one of eight screen flags in image mode; imageIndex must be 0–7, because any other
        /// value indexes outside the eight-byte array and throws.
        /// </summary>
        internal bool SwitchMode_Image(int imageIndex = 7)
        {
            byte[] screen;
            byte slideShow;
            screen = new byte[8];
            slideShow = 0;
            screen[imageIndex] = 1;
            return SetDisplayMode((byte)enum_Modes.Image, slideShow, 8, screen);
        }
        /// <summary>
        /// Uses the same image mode and eight-flag layout as SwitchMode_Image with a different
        /// default flag; UploadVideoAndImage passes 6 and SetScreenSaver passes 1.
        /// </summary>
        internal bool SwitchMode_Video(int imageIndex = 2)
        {
            byte[] screen;
            byte slideShow;
            screen = new byte[8];
            slideShow = 0;
            screen[imageIndex] = 1;
            return SetDisplayMode((byte)enum_Modes.Image, slideShow, 8, screen);
        }
        /// <summary>
        /// Accepts only extensions containing .jpg in any letter case and uploads under a fixed
        /// node name plus the extension as written, so photo.JPG becomes M1-S0-O-R3.JPG.
        /// </summary>
        internal bool UploadImage(string fileName)
        {
            bool bReturn = true;
            string fileType = System.IO.Path.GetExtension(fileName);
            string nodeName = "M1-S0-O-R3" + fileType;
            if (!fileType.ToLower().Contains(".jpg"))
            {
                bReturn = false;
                return bReturn;
            }
            bReturn &= UpdateFile(fileName, nodeName);
            return bReturn;
        }
        /// <summary>
        /// This extension check is case-sensitive, so clip.MP4 is rejected; accepted files go to
        /// the fixed node M1-S4-V-R0 plus the extension.
        /// </summary>
        internal bool UploadVideo(string fileName)
        {
            string fileType = System.IO.Path.GetExtension(fileName);
            string nodeName = "M1-S4-V-R0" + fileType;
            if (!fileType.Contains(".mp4"))
            {
                return false;
            }
            return UpdateFile(fileName, nodeName);
        }
        /// <summary>
        /// Checks both files and the connection, snapshots the device settings, switches to video
        /// flag 6 and sends zero for every screensaver field without saving or switching mode.
        /// Then, for the image and then the video, it uploads, waits for status 0xF0, saves the
        /// node and waits for 0xF1; short pauses separate the steps. A wait that ends on another
        /// code returns false with statusCode holding that code. The saved node names must match
        /// the ones UploadImage and UploadVideo build.
        /// </summary>
        internal bool UploadVideoAndImage(string VideoFileName, string ImageFileName, out int statusCode)
        {
            bool bReturn = true;
            statusCode = 0;
            if (!File.Exists(VideoFileName) || !File.Exists(ImageFileName))
            {
                return false;
            }
            if (!this.IsConnected_7G15)
            {
                return false;
            }
            DeviceInfo info;
            bReturn &= this.GetDeviceInfo(out info);
            bReturn &= SwitchMode_Video(6);
            Thread.Sleep(100);
            bReturn &= this.SetScreenSaver(0, 0, 0, 0, false, 0);
            Thread.Sleep(100);
            bReturn &= this.UploadImage(ImageFileName);
            Thread.Sleep(100);
            statusCode = Whileloop_CheckStatusCode(0xF0, 30000);
            if (statusCode != 0xF0)
            {
                return false;
            }
            Thread.Sleep(1000);
            bReturn &= this.SaveFileNode("M1-S0-O-R3.jpg");
            Thread.Sleep(100);
            statusCode = Whileloop_CheckStatusCode(0xF1, 30000);
            if (statusCode != 0xF1)
            {
                return false;
            }
            Thread.Sleep(1000);
            bReturn &= this.UploadVideo(VideoFileName);
            Thread.Sleep(100);
            statusCode = Whileloop_CheckStatusCode(0xF0, 30000);
            if (statusCode != 0xF0)
            {
                return false;
            }
            Thread.Sleep(1000);
            bReturn &= this.SaveFileNode("M1-S4-V-R0.mp4");
            Thread.Sleep(100);
            // The final flash wait allows 3,000,000 ms (50 minutes), against 30 s for each of the
            // others.
            statusCode = Whileloop_CheckStatusCode(0xF1, 3000000);
            if (statusCode != 0xF1)
            {
                return false;
            }
            Thread.Sleep(1000);
            // Restores the screensaver fields from the snapshot, without saving, and switches to
            // video flag 1; this call's result does not affect the returned value.
            this.SetScreenSaver(info.SCREENSAVER_VIDEO, info.SCREENSAVER_USERUPDATE, info.SCREENSAVER_TIME, info.SCREENSAVER_TURNOFF, true, 0);
            Thread.Sleep(100);
            return bReturn;
        }
        /// <summary>
        /// Polls GetDeviceInfo about once a second until statusCode equals the wanted value or the
        /// deadline passes, then returns the last code read. A failed read yields 0, and a limit of
        /// zero or less returns 0 without polling; if the panel still reports 0x1F0 at the
        /// deadline, 0x1F0 (496) is returned.
        /// </summary>
        internal int Whileloop_CheckStatusCode(int statusCode, int timeOutLimit)
        {
            UInt32 returnCode = 0;
            bool isOK = true;
            DateTimeOffset timeOutMoment = DateTimeOffset.UtcNow.Add(TimeSpan.FromMilliseconds(timeOutLimit));
            while (DateTimeOffset.UtcNow < timeOutMoment)
            {
                DeviceInfo info;
                isOK &= GetDeviceInfo(out info);
                returnCode = info.statusCode;
                if (returnCode == statusCode)
                {
                    break;
                }
                Thread.Sleep(1000);
            }
            return (int)returnCode;
        }
        /// <summary>
        /// Fills each placeholder of the template with its value formatted as at least one digit,
        /// so 10 would insert two characters; the finished message must stay within the 46-byte
        /// limit of SendHostMsg. With switchMode set it then selects video flag 1.
        /// </summary>
        internal bool SetScreenSaver(int currentVideo, int updateFlag, int ScreenSaverTime, int BlackScreenOnOff, bool switchMode = true, int saveToFlash = 1)
        {
            bool isOK = true;
            string message = "55AASETSCREENSAVER@#$%^5AA5";//@ : CurrentVideo ; # : UpdateFlag ; $ : ScreenSaver ; % : BlackScreen On/Off ; ^ : SaveToFlash
            message = message.Replace("@", currentVideo.ToString("D1"));
            message = message.Replace("#", updateFlag.ToString("D1"));
            message = message.Replace("$", ScreenSaverTime.ToString("D1"));
            message = message.Replace("%", BlackScreenOnOff.ToString("D1"));
            message = message.Replace("^", saveToFlash.ToString("D1"));
            isOK &= SendHostMsg(message);
            if (switchMode)
            {
                isOK &= SwitchMode_Video(1);
            }
            return isOK;
        }
        /// <summary>
        /// Same template scheme as SetScreenSaver, with one placeholder.
        /// </summary>
        internal bool SetLoadingFlag(int loadingFlag)
        {
            bool isOK = true;
            string message = "55AASETLOADING@5AA5";//@ : loadingFlag
            message = message.Replace("@", loadingFlag.ToString("D1"));
            isOK &= SendHostMsg(message);
            return isOK;
        }
        /// <summary>
        /// Returns false when disconnected or when the file is missing or unreadable. Holding
        /// Lock_UpdateFile, so only one upload runs at a time, it announces a node carrying the
        /// file length and name, then streams the bytes; the returned value comes from the data
        /// transfer.
        /// </summary>
        internal bool UpdateFile(string fileName, string NodeName)
        {



            if (!this.IsConnected_7G15)
            {
                return false;
            }
            lock (Lock_UpdateFile)
            {
                Is7G15Busy = true;
                bool isOK = false;
                if (File.Exists(fileName))
                {
                    byte[] fileBuffer;
                    int fileLength;
                    isOK = this.GetFileBuffer(fileName, out fileBuffer, out fileLength);
                    if (isOK)
                    {
                        isOK = this.HMI_SendFileNode(fileLength, NodeName);
                        isOK = this.HMI_StartSendData(fileBuffer, (uint)fileLength);
                    }
                }
                Is7G15Busy = false;
                return isOK;
            }
        }
        /// <summary>
        /// Node names are ASCII, at most 32 bytes, zero-padded into a fixed 32-byte payload, and
        /// longer names return false without sending; the play, stop, pause and delete commands
        /// below follow the same rule.
        /// </summary>
        internal bool SaveFileNode(string NodeName)
        {
            byte[] parameter = new byte[(UInt32)CMD_LENGTH.SAVE_FILE_NODE_LENGTH];
            byte[] Name = System.Text.Encoding.ASCII.GetBytes(NodeName);
            if (Name.Length > 32)//If name over 32 bytes
            {
                return false;
            }
            Array.Copy(Name, 0, parameter, 0, Name.Length);
            return HMI_SetInfo((byte)CMD.SAVE_FILE_NODE, (UInt32)CMD_LENGTH.SAVE_FILE_NODE_LENGTH, parameter);
        }
        /// <summary>
        /// Builds a 42-byte payload: the zero-padded name in bytes 0–31, x and y as four-byte
        /// integers in host byte order at 32 and 36, then scrollDir at 40 and scrollSpeed at 41.
        /// </summary>
        internal bool PlayMediaNode(string NodeName, int x, int y, byte scrollDir, byte scrollSpeed)
        {
            byte[] parameter = new byte[(UInt32)CMD_LENGTH.PLAY_MEDIA_NODE_LENGTH];
            byte[] Name = System.Text.Encoding.ASCII.GetBytes(NodeName);
            if (Name.Length > 32)//If name over 32 bytes
            {
                return false;
            }
            Array.Copy(Name, 0, parameter, 0, Name.Length);
            byte[] arr_x = BitConverter.GetBytes(x);
            byte[] arr_y = BitConverter.GetBytes(y);
            Array.Copy(arr_x, 0, parameter, 32, arr_x.Length);
            Array.Copy(arr_y, 0, parameter, 36, arr_y.Length);
            parameter[40] = scrollDir;
            parameter[41] = scrollSpeed;
            return HMI_SetInfo((byte)CMD.PLAY_MEDIA_NODE, (UInt32)CMD_LENGTH.PLAY_MEDIA_NODE_LENGTH, parameter);
        }
        internal bool StopMediaNode(string NodeName)
        {
            byte[] parameter = new byte[(UInt32)CMD_LENGTH.STOP_MEDIA_NODE_LENGTH];
            byte[] Name = System.Text.Encoding.ASCII.GetBytes(NodeName);
            if (Name.Length > 32)//If name over 32 bytes
            {
                return false;
            }
            Array.Copy(Name, 0, parameter, 0, Name.Length);
            return HMI_SetInfo((byte)CMD.STOP_MEDIA_NODE, (UInt32)CMD_LENGTH.STOP_MEDIA_NODE_LENGTH, parameter);
        }
        internal bool PauseMediaNode(string NodeName)
        {
            byte[] parameter = new byte[(UInt32)CMD_LENGTH.PAUSE_MEDIA_NODE_LENGTH];
            byte[] Name = System.Text.Encoding.ASCII.GetBytes(NodeName);
            if (Name.Length > 32)//If name over 32 bytes
            {
                return false;
            }
            Array.Copy(Name, 0, parameter, 0, Name.Length);
            return HMI_SetInfo((byte)CMD.PAUSE_MEDIA_NODE, (UInt32)CMD_LENGTH.PAUSE_MEDIA_NODE_LENGTH, parameter);
        }
        internal bool DeleteFileNode(string NodeName)
        {
            byte[] parameter = new byte[(UInt32)CMD_LENGTH.DEL_FILE_NODE_LENGTH];
            byte[] Name = System.Text.Encoding.ASCII.GetBytes(NodeName);
            if (Name.Length > 32)//If name over 32 bytes
            {
                return false;
            }
            Array.Copy(Name, 0, parameter, 0, Name.Length);
            return HMI_SetInfo((byte)CMD.DEL_FILE_NODE, (UInt32)CMD_LENGTH.DEL_FILE_NODE_LENGTH, parameter);
        }
        /// <summary>
        /// The message is encoded as ASCII, so characters outside it become '?', and may be at most
        /// 46 bytes, zero-padded into a 55-byte payload; a 47-byte message returns false with
        /// nothing sent.
        /// </summary>
        internal bool SendHostMsg(string message)
        {
            byte[] parameter = new byte[(UInt32)CMD_LENGTH.SEND_HOST_MSG_LENGTH];
            byte[] arr_msg = Encoding.ASCII.GetBytes(message);
            if (arr_msg.Length > 46)
            {
                return false;
            }
            Array.Copy(arr_msg, 0, parameter, 0, arr_msg.Length);
            return HMI_SetInfo((byte)CMD.SEND_HOST_MSG, (UInt32)CMD_LENGTH.SEND_HOST_MSG_LENGTH, parameter);

        }
        /// <summary>
        /// Sets SendingFileNodeFlag first so the heartbeat thread stops polling during the
        /// transfer; HMI_StartSendData must follow, since it clears the flag. The payload is the
        /// file length as four little-endian bytes followed by the ASCII name, and the length field
        /// counts only those bytes: a 14-byte name gives 18.
        /// </summary>
        private bool HMI_SendFileNode(int fileLength, string NodeName)
        {
            SendingFileNodeFlag = true;
            byte[] parameter = new byte[(UInt32)CMD_LENGTH.SEND_HOST_MSG_LENGTH];
            parameter[0] = (byte)((fileLength & 0x000000FF));
            parameter[1] = (byte)((fileLength & 0x0000FF00) >> 8);
            parameter[2] = (byte)((fileLength & 0x00FF0000) >> 16);
            parameter[3] = (byte)((fileLength & (~0x00FFFFFF)) >> 24);
            byte[] Name = System.Text.Encoding.ASCII.GetBytes(NodeName);
            if (Name.Length > 32)//If name over 32 bytes
            {
                return false;
            }
            Array.Copy(Name, 0, parameter, 4, Name.Length);
            return HMI_SetInfo((byte)CMD.SEND_FILE_NODE, (UInt32)(4 + Name.Length), parameter);
        }
        /// <summary>
        /// Sends the data-start command with the total byte count in its length field, then writes
        /// 1024-byte blocks of 0x2 plus up to 1023 data bytes, zero-padding the last block, and
        /// raises Event_UpdateFile with the whole percentage after each one: 2500 bytes go out as
        /// 1023, 1023 and 454, reporting 40, 81 and 100. A failed write returns false at once;
        /// otherwise the end command follows and its result is not counted. A zero count skips the
        /// loop.
        /// </summary>
        private bool HMI_StartSendData(byte[] lpBuffer, uint nNumberOfBytesToWrite)
        {
            bool isOK = false;
            byte[] parameter = new byte[(UInt32)CMD_LENGTH.SEND_HOST_MSG_LENGTH];
            byte[] Data = new byte[HMI_PACKET_SIZE];
            isOK = HMI_SetInfo((byte)CMD.HMI_SEND_FILE_DATA_START, nNumberOfBytesToWrite, parameter);
            SendingFileNodeFlag = false;
            uint dataSentBytes = 0;
            while (dataSentBytes < nNumberOfBytesToWrite)
            {
                Array.Clear(Data, 0, Data.Length);
                int dataToSent = (int)(nNumberOfBytesToWrite - dataSentBytes);
                if (dataToSent > HMI_PACKET_SIZE - 1)
                {
                    dataToSent = HMI_PACKET_SIZE - 1;
                }
                Data[0] = 0x2;
                Array.Copy(lpBuffer, dataSentBytes, Data, 1, dataToSent);
                dataSentBytes += (uint)dataToSent;
                isOK &= (WriteDeviceOutput(this.device, Data, (UInt32)Data.Length) == 1);
                if (!isOK)
                {
                    return false;
                }
                // The product is formed in ulong so it cannot overflow before the division.
                int percentage = Convert.ToInt32(((ulong)dataSentBytes * 100) / nNumberOfBytesToWrite);
                Event_UpdateFile(percentage, null);
            }
            HMI_EndSendData();
            return isOK;
        }
        /// <summary>
        /// Closes the transfer with length field 0 and an all-zero payload.
        /// </summary>
        private bool HMI_EndSendData()
        {
            byte[] parameter = new byte[(UInt32)CMD_LENGTH.SEND_HOST_MSG_LENGTH];
            return HMI_SetInfo((byte)CMD.HMI_SEND_FILE_DATA_END, 0, parameter);
        }
        /// <summary>
        /// Reads the whole file into memory. On any exception it returns false with a one-byte
        /// placeholder buffer and length 0; Convert.ToInt32 throws for files over int.MaxValue
        /// bytes, which lands in the same catch.
        /// </summary>
        private bool GetFileBuffer(string fileName, out byte[] fileBuffer, out int fileLength)
        {
            bool isOK = true;
            fileLength = 0;
            fileBuffer = new byte[1];
            try
            {
                FileStream fs = File.Open(fileName, FileMode.Open,FileAccess.Read, FileShare.Read);
                using (BinaryReader br = new BinaryReader(fs))
                {
                    fileLength = Convert.ToInt32(fs.Length);
                    fileBuffer = br.ReadBytes(Convert.ToInt32(fs.Length));
                    br.Close();
                }
                fs.Close();
            }
            catch
            {
                isOK = false;
            }
            return isOK;
        }

        //Low-layer
        private bool HMI_SetInfo(byte CMD_CODE, UInt32 DATA_LEN, byte[] parameter)
        {
            // Frames a 63-byte packet: 'k' and 0x5A as header, then the command code, a zero byte,
            // DATA_LEN little-endian in bytes 4–7 and the payload from byte 8. A payload over 55
            // bytes returns false. DATA_LEN is sent as given and need not equal the payload size.
            // The write is tried up to ten times until one succeeds.
            lock (Lock_HID)
            {
                bool isOK = false;
                byte[] Data = new byte[HidDataLength - 1];
                if (parameter.Length + 8 > HidDataLength - 1)
                {
                    return false;
                }
                Data[0] = (byte)'k'; //0x6B;
                Data[1] = 0x5A;
                Data[2] = CMD_CODE;
                Data[3] = 0x00;
                Data[4] = (byte)(DATA_LEN & 0x000000FF);
                Data[5] = (byte)((DATA_LEN & 0x0000FF00) >> 8);
                Data[6] = (byte)((DATA_LEN & 0x00FF0000) >> 16);
                Data[7] = (byte)((DATA_LEN & (~0x00FFFFFF)) >> 24);
                Array.Copy(parameter, 0, Data, 8, parameter.Length);
                int timeout_count = 0;
                while (isOK == false && timeout_count++ < 10)
                {
                    isOK = WriteOutputReport(Data, (UInt32)Data.Length);
                }
                return isOK;
            }
        }
        /// <summary>
        /// Reads input reports, retrying up to ten times until one succeeds, and requires 'k' and
        /// 0x5A in the first two bytes. It returns the code from byte 2, the little-endian length
        /// from bytes 4–7, and the 56 bytes from offset 8 in a 64-byte parameter array whose last
        /// eight bytes stay zero. If all ten reads fail, false is returned.
        /// </summary>
        private bool HMI_GetInfo(out byte CMD_CODE, out UInt32 DATA_LEN, out byte[] parameter)
        {
            lock (Lock_HID)
            {
                bool isOK = false;
                CMD_CODE = 0;
                DATA_LEN = 0;
                parameter = new byte[HidDataLength];
                int timeout_count = 0;
                byte[] Data = new byte[HidDataLength];
                while (isOK == false && timeout_count++ < 10)
                {
                    isOK = ReadInputReport(out Data);
                }
                if (Data[0] != (byte)'k' || Data[1] != 0x5A)//0x6B
                {
                    return false;
                }
                CMD_CODE = Data[2];
                DATA_LEN = (UInt32)(Data[4] + (Data[5] << 8) + (Data[6] << 16) + (Data[7] << 24));
                Array.Copy(Data, 8, parameter, 0, parameter.Length - 8);
                return isOK;
            }
        }

        /// <summary>
        /// Lock_HID is taken again inside the report helpers; C# lock is re-entrant on the same
        /// thread, so the nested locks under HMI_SetInfo and HMI_GetInfo do not block.
        /// </summary>
        private object Lock_UpdateFile = new object();
        private object Lock_HID = new object();
        /// <summary>
        /// Builds a 64-byte output report with report ID 0x1 in byte 0 and the packet after it, so
        /// length must be at most 63.
        /// </summary>
        private bool WriteOutputReport(byte[] Data, UInt32 length)
        {
            lock (Lock_HID)
            {
                Array.Clear(OutputReportBuffer, 0, HidDataLength);
                OutputReportBuffer[0] = 0x1;
                Array.Copy(Data, 0, OutputReportBuffer, 0x1, length);
                return HID_Basic.SetOutputReport(device, OutputReportBuffer, HidDataLength) == 1;
            }

        }
        /// <summary>
        /// Puts report ID 0x1 in the buffer before the read, then copies all 64 bytes out,
        /// returning true only when HID_Basic returns 1.
        /// </summary>
        private bool ReadInputReport(out byte[] Data)
        {
            lock (Lock_HID)
            {
                Data = new byte[HidDataLength];
                InputReportBuffer[0] = 0x1;
                bool rtBool = HID_Basic.GetInputReport(device, InputReportBuffer, HidDataLength) == 1;
                Array.Copy(InputReportBuffer, 0, Data, 0, Data.Length);
                return rtBool;
            }

        }

        /// <summary>
        /// Wrappers that hold Lock_HID around the raw HID read and write; HMI_StartSendData uses
        /// the write for its 1024-byte data blocks.
        /// </summary>
        int ReadDeviceInput(IntPtr DevHandle, byte[] Data, ulong length)
        {
            lock (Lock_HID)
            {
                return HID_Basic.ReadDeviceInput(DevHandle, Data, length);
            }

        }
        int WriteDeviceOutput(IntPtr DevHandle, byte[] Data, ulong length)
        {
            lock (Lock_HID)
            {
                return HID_Basic.WriteDeviceOutput(DevHandle, Data, length);
            }
        }

        #region Timer_TryConnect
        /// <summary>
        /// Timer callback, run on a thread-pool thread. When the handle no longer returns
        /// attributes, or returns a vendor ID other than 0x0DB0, the panel is marked disconnected;
        /// if a supported device is present it is reopened and, on a non-zero handle, marked
        /// connected and sent the start-up weather and clock data. A live handle with the right
        /// vendor ID is left alone.
        /// </summary>
        public void Timer_ReConnect_Task(Object obj)
        {
            ushort PID = 0;
            ushort VID = 0;
            ushort Version = 0;
            if (HID_Basic.GetAttributes(device, ref VID, ref PID, ref Version) != 1 || VID != 0x0DB0)
            {
                IsConnected_7G15 = false;
                if (!IsDeviceConnect())
                {
                    return;
                }
                device = HID_Basic.openMyDevice_Read(0xA1AB, 0x0DB0, 0x00, 0x00, 1);
                if (device != IntPtr.Zero)
                {
                    IsConnected_7G15 = true;
                    OnDeviceConnected();
                }
            }
        }
        /// <summary>
        /// Timer_5s fires every 1000 ms after a first 1000 ms delay.
        /// </summary>
        TimerCallback callback;
        System.Threading.Timer Timer_5s;
        /// <summary>
        /// Disposes any existing timer first, so repeated calls leave only one timer running.
        /// </summary>
        public void Timer_ReConnect_Start()
        {
            if (Timer_5s != null)
            {
                Timer_5s.Dispose();
            }
            this.callback = new TimerCallback(Timer_ReConnect_Task);
            Timer_5s = new System.Threading.Timer(callback, null, 1000, 1000);
        }
        /// <summary>
        /// Change(-1, -1) stops further ticks before disposal; a callback already running may still
        /// finish after this returns.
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
        #endregion
        #region Timer_IsControllable
        TimerCallback callback_Controllable;
        public void Timer_Controllable_Task(Object obj)
        {
        }
        #endregion

        #region Thread_HeartBeat
        Thread Thread_HeartBeat;
        bool HeartBeat_IsWorking;
        /// <summary>
        /// Stops any running heartbeat thread before starting a new one, so only one loop runs.
        /// </summary>
        public void HeartBeat_Start()
        {
            HeartBeat_Stop();
            HeartBeat_IsWorking = true;
            this.Thread_HeartBeat = new Thread(HeartBeat_Task);
            this.Thread_HeartBeat.Start();
        }
        /// <summary>
        /// Clears the loop flag, which ends the loop after its current pass, and also aborts the
        /// thread.
        /// </summary>
        public void HeartBeat_Stop()
        {
            HeartBeat_IsWorking = false;
            if (Thread_HeartBeat != null)
            {
                Thread_HeartBeat.Abort();
            }
            Thread.Sleep(1);
        }
        /// <summary>
        /// Once a second it pings device_NUC126 and, unless a file node is being sent, polls device
        /// info. A failed poll with isUart clear switches both ports with false and sets isUart;
        /// UartCount rises on each non-transfer pass and clears isUart at 10. A failure on pass 1
        /// switches, failures on passes 2–11 do not, pass 11 clears the state at its end, and a
        /// failure on pass 12 switches again.
        /// </summary>
        private void HeartBeat_Task()
        {
            bool isUart = false;
            int UartCount = 0;
            while (HeartBeat_IsWorking == true)
            {
                Set_HeartBeat_NUC126();
                if (!SendingFileNodeFlag)
                {
                    Class_TouchPanel_7G15.DeviceInfo _Info;
                    if (!GetDeviceInfo(out _Info))
                    {
                        if (!isUart)
                        {
                            isUart = true;
                            UartCount = 0;
                            Set_USBPortSwitch(false);
                            Set_BTBPortSwitch(false);
                        }
                    }
                    if (UartCount++ >= 10)
                    {
                        UartCount = 0;
                        isUart = false;
                    }
                }
                Thread.Sleep(1000);
            }
        }
        #endregion
        #region TouchPanel_NUC126
        /// <summary>
        /// Sends a 64-byte report filled with 0xCC, with 0x01 in byte 0 and 0xff in byte 1, then
        /// reads a reply into a buffer that is discarded. HIDReturn starts at 1 and is ANDed with
        /// both results, so it stays 1 only if each returns a value with bit 0 set, such as 1.
        /// </summary>
        public bool Set_HeartBeat_NUC126()
        {
            int HIDReturn = 1;
            byte[] underHostPageData = new byte[HidDataLength];
            byte[] getInformationPageData = new byte[HidDataLength];
            for (int index = 0; index < underHostPageData.Length; index++)
            {
                underHostPageData[index] = 0xCC;
            }
            underHostPageData[0] = 0x01;
            underHostPageData[1] = 0xff;
            HIDReturn &= HID_Basic.WriteDeviceOutput_Overlapped(device_NUC126, underHostPageData, (UInt32)underHostPageData.Length);
            HIDReturn &= HID_Basic.ReadDeviceInput_Overlapped(device_NUC126, getInformationPageData, (UInt32)getInformationPageData.Length);
            return HIDReturn == 1;
        }
        /// <summary>
        /// Uses the same 0xCC-filled report as the heartbeat, with command byte 0xe3 and the isUart
        /// flag (1 or 0) in byte 6, and waits 10 ms between the write and the read.
        /// </summary>
        public bool Set_USBPortSwitch(bool isUart)
        {
            int HIDReturn = 1;
            byte[] underHostPageData = new byte[HidDataLength];
            byte[] getInformationPageData = new byte[HidDataLength];
            for (int index = 0; index < underHostPageData.Length; index++)
            {
                underHostPageData[index] = 0xCC;
            }
            underHostPageData[0] = 0x01;
            underHostPageData[1] = 0xe3;
            underHostPageData[6] = (byte)(isUart ? 1 : 0);
            HIDReturn &= HID_Basic.WriteDeviceOutput_Overlapped(device_NUC126, underHostPageData, (UInt32)underHostPageData.Length);
            Thread.Sleep(10);
            HIDReturn &= HID_Basic.ReadDeviceInput_Overlapped(device_NUC126, getInformationPageData, (UInt32)getInformationPageData.Length);
            return HIDReturn == 1;
        }
        /// <summary>
        /// Identical to Set_USBPortSwitch except for command byte 0xe5.
        /// </summary>
        public bool Set_BTBPortSwitch(bool isUart)
        {
            int HIDReturn = 1;
            byte[] underHostPageData = new byte[HidDataLength];
            byte[] getInformationPageData = new byte[HidDataLength];
            for (int index = 0; index < underHostPageData.Length; index++)
            {
                underHostPageData[index] = 0xCC;
            }
            underHostPageData[0] = 0x01;
            underHostPageData[1] = 0xe5;
            underHostPageData[6] = (byte)(isUart ? 1 : 0);
            HIDReturn &= HID_Basic.WriteDeviceOutput_Overlapped(device_NUC126, underHostPageData, (UInt32)underHostPageData.Length);
            Thread.Sleep(10);
            HIDReturn &= HID_Basic.ReadDeviceInput_Overlapped(device_NUC126, getInformationPageData, (UInt32)getInformationPageData.Length);
            return HIDReturn == 1;
        }
        #endregion
    }
}
