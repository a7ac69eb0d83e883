/*
 * Talks to a USB HID touch panel identified by one vendor/product ID pair, exchanging fixed
 * 64-byte reports. HMI_SetInfo frames each command into a 63-byte block: two signature bytes, the
 * command code, a zero byte, a 32-bit little-endian length, then the parameters. WriteOutputReport
 * prefixes that block with report ID 1 and sends it. Replies come back through ReadInputReport and
 * are unpacked by HMI_GetInfo, so a query is one SetInfo call followed by one GetInfo call, as
 * GetDeviceID does. All report traffic serializes on Lock_HID and shares the class's report
 * buffers and device handle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Net.Sockets;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Management;
using System.Threading;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using System.Windows.Interop;
using System.Timers;
using System.Windows.Threading;
using System.Windows.Controls;

namespace UC_Dynamic
{
    public class Class_TouchPanel_B922
    {
        #region Define


        internal const UInt16 USB_VID = 5218; // 0x1462
        internal const UInt16 USB_PID = 37420; // 0x922C

        /// <summary>
        /// Vendor and product ID of the attached panel. ConnectedPid_Panel feeds ImagePath, so
        /// while it stays 0 the folder name ends in Images_0000.
        /// </summary>
        internal ushort ConnectedVid_Panel = 0;
        internal ushort ConnectedPid_Panel = 0;

        /// <summary>
        /// Holds one vendor/product pair. The constructor takes the vendor ID first and the product
        /// ID second, while the fields are declared the other way round.
        /// </summary>
        public class VIDPID
        {
            public UInt16 PID = 0;
            public UInt16 VID = 0;

            public VIDPID(UInt16 v, UInt16 p)
            {
                PID = p;
                VID = v;
            }
        }

        /// <summary>
        /// Supported panels keyed by a model tag. IsDeviceConnect probes the entries in turn, so
        /// adding a pair here widens detection.
        /// </summary>
        public static readonly Dictionary<string, VIDPID> Dictionary_SupportVidPid =
            new Dictionary<string, VIDPID>
            {
        {"B922",new VIDPID(USB_VID,USB_PID)},
            };

        /// <summary>
        /// Builds the image folder next to the executing assembly from the connected PID as four
        /// upper-case hex digits. For example, 0x922C gives the assembly directory plus
        /// \Images_922C.
        /// </summary>
        private string ImagePath
        {
            get
            {
                string pidHex = ConnectedPid_Panel.ToString("X4");
                return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images_" + pidHex;
            }
            set { }
        }

        internal enum enum_SupportPID
        {
            /// <summary>
            /// Same value as USB_PID.
            /// </summary>
            PID_B922 = 0x922C,
        }

        /// <summary>
        /// Full HID report size. Byte 0 carries the report ID, which leaves 63 bytes for a framed
        /// command.
        /// </summary>
        private const int HidDataLength = 64;
        private const int HMI_PACKET_SIZE = 1024;

        /// <summary>
        /// Command codes placed at byte 2 of a frame. Members without an explicit value take the
        /// previous value plus one, so each _R reply code here is its request code plus one.
        /// </summary>
        private enum CMD
        {
            GET_DEV_ID = 0x10,
            GET_DEV_ID_R, // 0x11
            GET_DEV_INFO = 0x14,   // 0x14
            GET_DEV_INFO_R,        // 0x15
            SET_DEV_TIME,          // 0x16
            SET_LCM_DIR = 0x1A,    // 0x1A
            SET_LCM_RESET = 0x1C,    // 0x1C
            SEND_HOST_TIME = 0x36, // 0x36
            SET_DISPLAY_MODE = 0x50,  // 0x50
            SEND_FILE_NODE = 0x20,    // 0x20
            SEND_FILE_NODE_R,         // 0x21
            HMI_SEND_FILE_DATA_START, // 0x22
            HMI_SEND_FILE_DATA_END = 0x26, // 0x26
            SAVE_FILE_NODE = 0x28,    // 0x28
            DEL_FILE_NODE = 0x2A,     // 0x2A
            SEND_HOST_CPU_INFO = 0x30, // 0x30
            SEND_HOST_FAN_SPEED = 0x32, // 0x32
            SEND_HOST_FPS = 0x34,     // 0x34
            SEND_HOST_WEATHER = 0x38, // 0x38
            SEND_HOST_MSG = 0x3A,     // 0x3A
            SEND_HOST_GPU_INFO = 0x3C, // 0x3C
            SET_LCM_BACKLIGHT = 0x18, // 0x18
            PLAY_MEDIA_NODE = 0x40,   // 0x40
            STOP_MEDIA_NODE = 0x42,   // 0x42
            PAUSE_MEDIA_NODE = 0x44   // 0x44
        }

        /// <summary>
        /// Values written into the frame's length field for the matching command and compared
        /// against it on replies, as GetDeviceID does for GET_DEV_ID_R.
        /// </summary>
        private enum CMD_LENGTH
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
            PAUSE_MEDIA_NODE_LENGTH = 32
        }

        #endregion





        /// <summary>
        /// HID handle passed to every report call and raw read/write call; it starts as
        /// IntPtr.Zero.
        /// </summary>
        private IntPtr device = IntPtr.Zero;

        // <<EVENT >>
        //Connection Change
        internal event EventHandler Event_OnB922ConnectChanged = delegate { };

        //Control Status Change
        internal event EventHandler Event_OnB922ControllableChanged = delegate { };

        //Flash Update
        internal event EventHandler Event_UpdateFile = delegate { };

        // A button press event 
        internal event EventHandler Event_OnTouchEvent = delegate { };

        internal bool _IsConnected_B922 = false;

        internal bool _Controllable_B922 = false;
        /// <summary>
        /// Starts at 0xFF, which is outside the 0–8 range of enum_Modes.
        /// </summary>
        byte CurrentDisplayMode = 0xFF;
        bool IsB922Busy = false;
        object Lock_UpdateFile = new object();

        private bool SendingFileNodeFlag = false;
        #region Byte Array

        /// <summary>
        /// Shared 64-byte report buffers reused on every call. They are only touched under
        /// Lock_HID, which keeps concurrent calls from overwriting each other's data.
        /// </summary>
        byte[] OutputReportBuffer = new byte[64];
        byte[] InputReportBuffer = new byte[64];
        byte[] InputReportBuffer_TouchPanel = new byte[64];

        #endregion



        #region Function

        /// <summary>
        /// Returns true as soon as HID_Basic reports an index of 1 or more for any supported pair,
        /// pausing 1 ms after each probe. An empty dictionary yields false.
        /// </summary>
        internal static bool IsDeviceConnect()
        {
            int Device_B922_Index = 0;
            foreach (KeyValuePair<String, VIDPID> kvp in Dictionary_SupportVidPid)
            {
                Device_B922_Index = HID_Basic.IsDeviceConnect(kvp.Value.VID, kvp.Value.PID, 0, 0);
                Thread.Sleep(1);
                if (Device_B922_Index >= 1)
                    break;
            }
            return (Device_B922_Index >= 1);
        }


        /// <summary>
        /// Sends GET_DEV_ID with four zero parameter bytes, then reads one reply. It returns false
        /// unless the reply carries code GET_DEV_ID_R with length 4. Otherwise the result is true
        /// only if both the send and the read succeeded.
        /// </summary>
        public bool GetDeviceID(out int id_Device, out int id_FlashVersion)
        {
            bool _Result = false;
            id_Device = 0;
            id_FlashVersion = 0;
            byte[] _Parameter = new byte[4];
            _Result = HMI_SetInfo((byte)CMD.GET_DEV_ID, (uint)CMD_LENGTH.GET_DEV_ID_LENGTH, _Parameter);
            byte _CMD_Code;
            uint _Data_Len;
            byte[] _Parameters;
            _Result &= HMI_GetInfo(out _CMD_Code, out _Data_Len, out _Parameters);
            if (_CMD_Code != (byte)CMD.GET_DEV_ID_R || _Data_Len != (uint)CMD_LENGTH.GET_DEV_ID_R_LENGTH)
                return false;
            byte[] Buffer1 = new byte[4];
            byte[] Buffer2 = new byte[4];
            // id_Device takes only the first two parameter bytes and id_FlashVersion takes all
            // four, both read little-endian on a little-endian host. Bytes 34 12 02 00 give
            // id_Device 0x1234 (4660) and id_FlashVersion 0x00021234.
            Array.Copy(_Parameters, 0, Buffer1, 0, 2);
            Array.Copy(_Parameters, 0, Buffer2, 0, 4);
            id_Device = BitConverter.ToInt32(Buffer1, 0);
            id_FlashVersion = BitConverter.ToInt32(Buffer2, 0);
            return _Result;
        }


        #region Display Status Update 

        #region Protocol Processing Function

        /// <summary>
        /// Frames one command for WriteOutputReport. The 8 header bytes plus the parameters must
        /// fit in 63, so parameters longer than 55 bytes are refused; unused trailing bytes stay
        /// zero.
        /// </summary>
        private bool HMI_SetInfo(byte CMD_CODE, uint DATA_LEN, byte[] parameter)
        {
            lock (Lock_HID)
            {
                bool Result = false;
                byte[] Data = new byte[HidDataLength - 1];
                if (parameter.Length + 8 > 63)
                    return (false);
                Data[0] = (byte)'k';
                Data[1] = (byte)'Z';
                Data[2] = CMD_CODE;
                Data[3] = 0x00;
                // The length goes out little-endian, so DATA_LEN 35 is written as 23 00 00 00.
                Data[4] = (byte)(DATA_LEN & 0xFF);
                Data[5] = (byte)((DATA_LEN >> 8) & 0xFF);
                Data[6] = (byte)((DATA_LEN >> 16) & 0xFF);
                Data[7] = (byte)((DATA_LEN >> 24) & 0xFF);
                Array.Copy(parameter, 0, Data, 8, parameter.Length);
                //Sometimes it would failed, so if failed we will retry from write
                int TryTime = 0;//10 times limit for Try
                // TryTime++ < 10 allows exactly ten write attempts, and the loop stops at the
                // first success.
                while (!Result && (TryTime++ < 10))
                {
                    Result = WriteOutputReport(Data, (uint)Data.Length);
                }
                return (Result);
            }
        }
        

        /// <summary>
        /// Reads one input report in up to ten attempts and checks for the 'k','Z' signature at
        /// bytes 0–1. A mismatch returns false with code 0 and length 0. Otherwise it returns the
        /// command code, the length, and the 56 bytes after the header zero-padded to 64. The
        /// result reflects whether the last read attempt succeeded.
        /// </summary>
        private bool HMI_GetInfo(out byte CMD_CODE, out uint DATA_LEN, out byte[] parameter)
        {
            lock (Lock_HID)
            {
                bool Result = false;
                //Default
                CMD_CODE = 0x00;
                DATA_LEN = 0x00;
                parameter = new byte[HidDataLength];
                //Sometimes it would failed, so if failed we will retry from write
                int TryTime = 0;//10 times limit for Try
                byte[] Data = new byte[HidDataLength];
                while (!Result && (TryTime++ < 10))
                {
                    Result = ReadInputReport(out Data);
                }
                if (Data[0] != (byte)'k' || Data[1] != (byte)'Z')
                    return (false);
                CMD_CODE = Data[2];
                // Reassembles the little-endian length, so bytes 04 00 00 00 give 4.
                DATA_LEN = Data[4];
                DATA_LEN += (uint)(Data[5]) << 8;
                DATA_LEN += (uint)(Data[6]) << 16;
                DATA_LEN += (uint)(Data[7]) << 24;
                Array.Copy(Data, 8, parameter, 0, parameter.Length - 8);
                return (Result);
            }
        }


        /// <summary>
        /// Clears the shared buffer, puts report ID 1 in byte 0 and the frame from byte 1, then
        /// sends all 64 bytes; HID_Basic returning 1 counts as success. length must be at most 63,
        /// or Array.Copy throws.
        /// </summary>
        private bool WriteOutputReport(byte[] Data, uint length)
        {
            lock (Lock_HID)
            {
                bool Result = false;
                //The Max length is 64
                Array.Clear(OutputReportBuffer, 0, HidDataLength);
                OutputReportBuffer[0] = 1;
                Array.Copy(Data, 0, OutputReportBuffer, 1, length);
                Result = HID_Basic.SetOutputReport(device,
                                                  OutputReportBuffer,
                                                  (ulong)HidDataLength) == 1 ? true : false;
                return (Result);
            }
        }


        /// <summary>
        /// Sets report ID 1 in byte 0 before asking HID_Basic for the input report. It then copies
        /// all 64 bytes into a new array, so callers never hold the shared buffer.
        /// </summary>
        private bool ReadInputReport(out byte[] Data)
        {
            lock (Lock_HID)
            {
                bool Result = false;
                Data = new byte[HidDataLength];
                //The Max length is 64
                InputReportBuffer[0] = 1;
                Result = HID_Basic.GetInputReport(device,
                                                  InputReportBuffer,
                                                  (ulong)HidDataLength) == 1 ? true : false;
                Array.Copy(InputReportBuffer, 0, Data, 0, Data.Length);
                return (Result);
            }
        }

        /// <summary>
        /// Raw read and write pass-throughs whose only addition is Lock_HID, so they never
        /// interleave with the framed report calls. HID_Basic's return value is passed on
        /// unchanged.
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
        #endregion

        #endregion

        #endregion



        #region 変数

        /// <summary>
        /// Guards every HID call and the shared buffers. A C# lock is re-entrant on the same
        /// thread, which lets HMI_SetInfo hold it while WriteOutputReport takes it again.
        /// </summary>
        private object Lock_HID = new object();
        internal enum enum_HourFormat
        {
            Hour_12 = 0,
            Hour_24 = 1
        }

        internal enum enum_Modes
        {
            HWmonitor = 0,
            Image = 1,
            Banner = 2,
            FactoryColorTest = 3,
            FactoryLogoTest = 4,
            Clock = 5,
            Weather = 6,
            HWmonitor2 = 7,
            MainMenu = 8
        }

        internal enum enum_Weathers
        {
            Sunny = 0,
            Cloud = 1,
            Rain = 2,
            Snow = 3
        }

        #endregion
    }
}
