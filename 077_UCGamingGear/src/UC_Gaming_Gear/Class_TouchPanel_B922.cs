/*
 * Drives a USB HID display panel through a request and reply protocol. HMI_SetInfo packs an 8-byte
 * header and the parameters into a 63-byte frame. WriteOutputReport then puts report id 1 in front
 * and sends 64 bytes. A reply comes back through ReadInputReport and HMI_GetInfo, which checks the
 * header and splits out the command code, length and payload. GetDeviceID pairs one request with
 * one reply. All report access shares one device handle and the Lock_HID monitor, which the nested
 * helpers take again on the same thread.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Interop;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Media.TextFormatting;

namespace UC_Gaming_Gear
{
    public class Class_TouchPanel_B922
    {
        #region -- 宣告 --

        internal const ushort USB_VID = 0x1462;

        internal const ushort USB_PID = 0x922C;


        /// <summary>
        /// Vendor and product ids of the connected panel; ImagePath builds its folder name from the
        /// product id.
        /// </summary>
        internal ushort ConnectedVid_Panel;

        internal ushort ConnectedPid_Panel;


        //連線旗標
        internal bool _IsConnected_B922;

        internal bool _Controllable_B922;

        //忙線旗標
        private bool IsB922Busy = false;

        //傳檔旗標
        private bool SendingFileNodeFlag = false;

        /// <summary>
        /// Each event starts with an empty handler, so raising it never meets a null delegate.
        /// </summary>
        internal event EventHandler Event_OnB922ConnectChanged = (a, b) => { };
        internal event EventHandler Event_OnB922ControllableChanged = (a, b) => { };
        internal event EventHandler Event_UpdateFile = (a, b) => { };
        internal event EventHandler Event_OnTouchEvent = (a, b) => { };

        private const int HMI_PACKET_SIZE = 1024;

        byte CurrentDisplayMode = 0xFF;

        object Lock_UpdateFile = new object();

        private const int HidDataLength = 64;

        /// <summary>
        /// Vendor and product id pairs that IsDeviceConnect probes, keyed by model name.
        /// </summary>
        public static readonly Dictionary<string, VIDPID> Dictionary_SupportVidPid = new Dictionary<string, VIDPID>()
        {
            { "B922", new VIDPID(USB_VID, USB_PID) },
        };

        public class VIDPID
        {
            public ushort PID;
            public ushort VID;

            /// <summary>
            /// Takes the vendor id first and the product id second, although the fields are
            /// declared product first.
            /// </summary>
            public VIDPID(ushort v, ushort p)
            {
                PID = p;
                VID = v;
            }
        }
        /// <summary>
        /// Folder beside the running assembly, named after the connected product id in four hex
        /// digits; for example 0x922C gives "Images_922C". Assigning to this property has no
        /// effect.
        /// </summary>
        private string ImagePath
        {
            get
            {
                string Images = ConnectedPid_Panel.ToString("X4");
                return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + $"\\Images_{Images}";
            }
            set { }
        }

        /// <summary>
        /// Command codes. In each request and reply pair, the reply code is the request code plus
        /// one; for example GET_DEV_ID is 0x10 and GET_DEV_ID_R is 0x11.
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
        /// CMD長度表
        /// </summary>
        enum CMD_LENGTH
        {
            /// <summary>
            /// Payload lengths. HMI_SetInfo writes these into the header, and GetDeviceID compares
            /// a reply's length field with the matching _R entry.
            /// </summary>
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
            SEND_HOST_WEATHER_LENGTH = 50,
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
  
        internal enum enum_HourFormat
        {
            Hour_12 = 0,
            Hour_24 = 1
        }

        internal enum enum_Modes
        {
            HWmonitor,
            Image,
            Banner,
            FactoryColorTest,
            FactoryLogoTest,
            Clock,
            Weather,
            HWmonitor2,
            MainMenu,
        }

        internal enum enum_SupportPID
        {
            /// <summary>
            /// Same value as USB_PID.
            /// </summary>
            PID_B922 = 0x922C,
        }

        internal enum enum_Weathers
        {
            Sunny,
            Cloud,
            Rain,
            Snow
        }

        #endregion

        /// <summary>
        /// Sends GET_DEV_ID with four zero parameter bytes and reads one reply. Returns false if
        /// the reply code is not GET_DEV_ID_R or its length field is not 4; otherwise returns true
        /// only if both the send and the read succeeded.
        /// </summary>
        public bool GetDeviceID(out int id_Device, out int id_FlashVersion)
        {
            bool res = false;
            id_Device = 0;
            id_FlashVersion = 0;
            byte[] emptyParameters = new byte[4];
            res = HMI_SetInfo((byte)CMD.GET_DEV_ID, (uint)CMD_LENGTH.GET_DEV_ID_LENGTH, emptyParameters);
            res &= HMI_GetInfo(out byte cmdRes, out uint recvPayloadSize, out byte[] receiveData);
            // Double check output id.
            if (cmdRes != (byte)CMD.GET_DEV_ID_R || recvPayloadSize != (uint)CMD_LENGTH.GET_DEV_ID_R_LENGTH)
            {
                return false;
            }
            byte[] id_DeviceBytes = new byte[4];
            byte[] id_FlashVersionBytes = new byte[4];
            // The device id comes from the first two payload bytes, zero-extended to four, and the
            // flash version from the first four bytes. BitConverter reads both in host byte order,
            // so on a little-endian host the bytes 34 12 give a device id of 0x1234.
            Array.Copy(receiveData, 0, id_DeviceBytes, 0, 2);
            Array.Copy(receiveData, 0, id_FlashVersionBytes, 0, 4);
            id_Device = BitConverter.ToInt32(id_DeviceBytes, 0);
            id_FlashVersion = BitConverter.ToInt32(id_FlashVersionBytes, 0);

            return res;
        }

        /// <summary>
        /// Probes each supported pair through HID_Basic and stops at the first one that reports at
        /// least one device; returns false when none do.
        /// </summary>
        internal static bool IsDeviceConnect()
        {
            int IsDeviceFind = 0 ;
            foreach (VIDPID vidpid in Dictionary_SupportVidPid.Values)
            {
                IsDeviceFind = HID_Basic.IsDeviceConnect(vidpid.VID, vidpid.PID, 0, 0);
                Thread.Sleep(1);
                if (IsDeviceFind >= 1)
                {
                    break;
                }
            }
            return IsDeviceFind >= 1;
        }

        /// <summary>
        /// 發送M3 CM51H HMI protocol 含報文
        /// </summary>
        /// <param name="CMD_CODE"></param>
        /// <param name="DATA_LEN"></param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        private bool HMI_SetInfo(byte CMD_CODE, uint DATA_LEN, byte[] parameter)
        {
            lock (Lock_HID)
            {
                bool result = false;
                byte[] rawBuffer = new byte[63]; 
                // The header takes 8 of the 63 frame bytes, so parameters longer than 55 bytes are
                // rejected before anything is sent.
                if (parameter.Length + 8 > 63)
                {
                    return false;
                }
                rawBuffer[0] = 0x6B;    // 'This is data buffer for M3 CM51H Display protocol.'
                rawBuffer[1] = 0x5A;
                rawBuffer[2] = CMD_CODE;
                rawBuffer[3] = 0; // No extend feature.
                // The length goes little-endian into bytes 4 to 7; for example DATA_LEN 35 becomes
                // 23 00 00 00 in hex.
                rawBuffer[4] = (byte)(DATA_LEN & 0xFF);
                rawBuffer[5] = (byte)((DATA_LEN >> 8) & 0xFF);
                rawBuffer[6] = (byte)((DATA_LEN >> 16) & 0xFF);
                rawBuffer[7] = (byte)((DATA_LEN >> 24) & 0xFF);
                Array.Copy(parameter, 0, rawBuffer, 8, parameter.Length);
                int Try = 0;
                // Tries the write up to 10 times, stopping at the first success.
                while (!result && Try++ < 10)
                {
                    result = WriteOutputReport(rawBuffer, (uint)rawBuffer.Length);
                }
                return result;
            }
        }

        /// <summary>
        /// 取得M3 CM51H HMI protocol 報文
        /// </summary>
        /// <param name="CMD_CODE"></param>
        /// <param name="DATA_LEN"></param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        private bool HMI_GetInfo(out byte CMD_CODE, out uint DATA_LEN, out byte[] parameter)
        {
            lock (Lock_HID)
            {
                bool result = false;
                CMD_CODE = 0;
                DATA_LEN = 0; 
                parameter = new byte[HidDataLength];
                int Try = 0;
                byte[] GetData = new byte[HidDataLength];
                // Makes up to 10 read attempts; the header check below still runs on the last
                // buffer read, so the method can return false through that check as well.
                while (!result && Try++ < 10)
                {
                    result = ReadInputReport(out GetData);
                }
                if (GetData[0] != 0x6B || GetData[1] != 0x5A) {  // 'This is data buffer for M3 CM51H Display protocol.'
                return false;
                }
                CMD_CODE = GetData[2]; 
                // Rebuilds the 32-bit length from bytes 4 to 7, lowest byte first, matching the
                // order HMI_SetInfo writes.
                DATA_LEN = GetData[4] + ((uint)GetData[5] << 8) + ((uint)GetData[6] << 16) + ((uint)GetData[7] << 24);
                // Copies the 56 bytes after the header into the start of the 64-byte parameter
                // array; its last 8 bytes stay zero.
                Array.Copy(GetData, 8, parameter, 0, parameter.Length - 8);

                return result;
            }
        }

        /// <summary>
        /// Native handle passed to every HID_Basic report call in this class.
        /// </summary>
        private IntPtr device = IntPtr.Zero;
        byte[] OutputReportBuffer = new byte[HidDataLength];
        byte[] InputReportBuffer = new byte[HidDataLength];
        byte[] InputReportBuffer_TouchPanel = new byte[HidDataLength];
        /// <summary>
        /// Taken by every report helper. A C# lock can be re-entered by the thread that holds it,
        /// so HMI_SetInfo can call WriteOutputReport while already holding it.
        /// </summary>
        object Lock_HID = new object();

        /// <summary>
        /// Data must fit in the 63 bytes after the report id; the write counts as a success only
        /// when HID_Basic returns 1.
        /// </summary>
        private bool WriteOutputReport(byte[] Data, uint length)
        {
            lock (Lock_HID)
            {
                // Clearing first leaves zeros after a short frame instead of bytes left over from
                // the previous report.
                Array.Clear(OutputReportBuffer, 0, HidDataLength);
                OutputReportBuffer[0] = 1;
                Array.Copy(Data, 0, OutputReportBuffer, 1, length);
                return HID_Basic.SetOutputReport(device, OutputReportBuffer, HidDataLength) == 1;
            }
        }
        private bool ReadInputReport(out byte[] Data)
        {
            lock (Lock_HID)
            {
                Data = new byte[HidDataLength];
                // Sets report id 1 in the shared buffer before the request. All 64 bytes, report
                // id slot included, are copied out even when the call fails.
                InputReportBuffer[0] = 1;
                bool res = HID_Basic.GetInputReport(device, InputReportBuffer, HidDataLength) == 1;
                Array.Copy(InputReportBuffer, 0, Data, 0, Data.Length);
                return res;
            }
        }


        /// <summary>
        /// These pass-throughs hold Lock_HID so raw reads and writes do not interleave with the
        /// report helpers.
        /// </summary>
        private int ReadDeviceInput(IntPtr DevHandle, byte[] Data, ulong length)
        {
            lock (Lock_HID)
            {
                return HID_Basic.ReadDeviceInput(DevHandle, Data, length);
            }
        }
        private int WriteDeviceOutput(IntPtr DevHandle, byte[] Data, ulong length)
        {
            lock (Lock_HID)
            {
                return HID_Basic.WriteDeviceOutput(DevHandle, Data, length);
            }
        }
    }
}
