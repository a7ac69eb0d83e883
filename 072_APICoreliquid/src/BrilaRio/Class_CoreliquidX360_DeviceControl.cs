using LorsaRo;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace BrilaRio
{
    class Class_CoreliquidX360_DeviceControl
    {
        #region [variable]
        /// <summary>
        /// Handle opened by Init and used by every report read and write; it goes back to zero only
        /// after a CloseDevice call that succeeds.
        /// </summary>
        private IntPtr device = IntPtr.Zero;
        /// <summary>
        /// Root folder of the stock images that SwitchMode_HWMonitor uploads; background, number,
        /// title and unit subfolders are appended to it.
        /// </summary>
        private string ImagePath = @"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD";
        /// <summary>
        /// Folder beside the running assembly; UploadVideo takes the black filler clip it writes
        /// into the unused orientation node from here.
        /// </summary>
        private string SwapImagePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\Images_75B6\";

        /// <summary>
        /// Vendor ID of the pair Init opened; Init sets it to zero first, so it stays zero when no
        /// supported pair opens.
        /// </summary>
        internal ushort VID_Current;
        /// <summary>
        /// Product ID of the pair Init opened, zero until a supported pair opens.
        /// </summary>
        internal ushort PID_Current;
        internal string ModelName_Current = "";
        internal uint FwVersion_Current = 0;
        /// <summary>
        /// Set by Init when the low byte of the firmware version reaches the model's threshold;
        /// while false, SwitchMode_HWMonitor zeroes entries 13 and 14 of the screen list.
        /// </summary>
        internal bool IsSupportHwm1314 = false;

        /// <summary>
        /// Reused 64-byte report buffers, touched only inside HidLock, so timer callbacks and other
        /// callers do not mix their bytes.
        /// </summary>
        private Byte[] OutputReportBuffer = new Byte[64];
        private Byte[] InputReportBuffer = new Byte[64];
        /// <summary>
        /// Guards the report buffers and keeps a node announcement together with its data stream. A
        /// C# lock is re-entrant, so nested calls on one thread, such as UpdateFile into
        /// WriteOutputReport, do not deadlock.
        /// </summary>
        private readonly object HidLock = new object();
        /// <summary>
        /// One HID report including its leading report ID byte; command frames fill the 63 bytes
        /// after that ID.
        /// </summary>
        private const int HidDataLength = 64;

        /// <summary>
        /// Latest sensor readings set by the caller; SendHostHWMonitorInfo sends each one as its
        /// low 16 bits, in the order of enum_HWMonitorInfo.
        /// </summary>
        public int iCpu_Freq = 0;
        public int iCpu_Temp = 0;
        public int iGpu_Freq = 0;
        public int iGpu_Usage = 0;
        public int iPump_Fan = 0;
        public int iRaditor_Fan = 0;
        public int iWator_Block_Fan = 0;
        public int iPSU_Fan = 0;
        public int iLiquid_Temp = 0;
        public int iFps = 0;
        public int iPsu_Temp = 0;
        public int iPsu_OutputWattage = 0;
        public int iPsu_Efficiency = 0;
        public int iCpu_Usage = 0;
        public int iGpu_Temp = 0;

        /// <summary>
        /// Checked before each bulk transfer and end command; while it is false, a supported device
        /// must be found by enumeration instead. It is cleared whenever a start or end of a
        /// transfer fails.
        /// </summary>
        private bool g_bReConnect;

        #endregion
        #region [enum | const | struct]
        /// <summary>
        /// Command codes carried in byte 2 of each frame. Where the device replies, the reply code
        /// is the request code plus one, for example GET_DEV_INFO 0x14 is answered by 0x15.
        /// </summary>
        private enum CMD
        {
            //device id
            //--------------------------------------
            GET_DEV_ID = 0x10,
            GET_DEV_ID_R = 0x11,
            //
            GET_DEV_INFO = 0x14,
            GET_DEV_INFO_R = 0x15,

            //set RTC Time
            SET_DEV_TIME = 0x16,

            //set LCM info
            SET_LCM_DIR = 0x1A,     
            SET_LCM_RESET = 0x1C,
             //send_host_time
            SEND_HOST_TIME = 0x36,

            SET_DISPLAY_MODE = 0x50,

            SEND_FILE_NODE = 0x20,          //send LCM FILE NODE
            SEND_FILE_NODE_R = 0x21,
            //--------------------------------
            HMI_SEND_FILE_DATA_START = 0x22,
            HMI_SEND_FILE_DATA_END = 0x26,
            //--------------------------------
            SAVE_FILE_NODE = 0x28,         //save LCM file node
            DEL_FILE_NODE = 0x2A,

            //Send Hostinfo
            SEND_HOST_CPU_INFO = 0x30,
            SEND_HOST_FAN_SPEED = 0x32,
            SEND_HOST_FPS = 0x34,
            SEND_HOST_WEATHER = 0x38,
            SEND_HOST_MSG = 0x3A,
            SEND_HOST_GPU_INFO = 0x3C,  

            SET_LCM_BACKLIGHT = 0x18,    //set backlight brightness

            PLAY_MEDIA_NODE = 0x40,       //play the media we have save in device before
            STOP_MEDIA_NODE = 0x42,      //stop the media has been played
            PAUSE_MEDIA_NODE = 0x44,     //pause the media has been played

        };
        /// <summary>
        /// Payload size in bytes for each command, used both to size the buffer and as the frame's
        /// 32-bit length field. Each size must stay at 55 or below, the room left in a 63-byte
        /// frame after the 8-byte header.
        /// </summary>
        private enum CMD_LENGTH
        {
            //device id
            //--------------------------------------
            GET_DEV_ID_LENGTH = 4,
            GET_DEV_ID_R_LENGTH = 4,
            //
            GET_DEV_INFO_LENGTH = 4,
            GET_DEV_INFO_R_LENGTH = 16,

            SET_DEV_TIME_LENGTH = 4,

            //set LMC Direction
            SET_LCM_DIR_LENGTH = 4,
            //reset LMC
            SET_LCM_RESET_LENGTH = 4,
            //send_host_time
            SEND_HOST_TIME_LENGTH = 12,

            SET_DISPLAY_MODE_LENGTH = 19,

            //Send Host Info
            SEND_HOST_CPU_INFO_LENGTH = 32,
            SEND_HOST_FAN_SPEED_LENGTH = 4,
            SEND_HOST_FPS_LENGTH = 4,
            SEND_HOST_WEATHER_LENGTH = 50,
            SEND_HOST_MSG_LENGTH = 55,
            SEND_HOST_GPU_INFO_LENGTH = 12,

            /// <summary>
            /// Evaluates to 35; HMI_SendFileNode works out its own length from the actual node name
            /// and does not use this value.
            /// </summary>
            SEND_FILE_NODE_LENGTH = (4 + 2 + 32 - 3),
            SEND_FILE_NODE_R_LENGTH = 4,
            SAVE_FILE_NODE_LENGTH = 32,
            DEL_FILE_NODE_LENGTH = 32,

            SET_LCM_BACKLIGHT_LENGTH = 4,

            PLAY_MEDIA_NODE_LENGTH = 42,
            STOP_MEDIA_NODE_LENGTH = 32,
            PAUSE_MEDIA_NODE_LENGTH = 32,
        };

        /// <summary>
        /// Product IDs tried in declaration order against each vendor ID, both by IsDeviceConnect
        /// and by Init.
        /// </summary>
        public enum SupportList : int
        {
            MS_6A10 = 0xC7B2,
            MS_6A11 = 0x5259,
        };
        /// <summary>
        /// Accepted vendor IDs; the reconnect task and IsHandleAvailable compare the open handle's
        /// vendor ID against these two values.
        /// </summary>
        public enum SupportList_VID : int
        {
            VID = 0x0DB0,
            VID_7D26 = 0x1462,
        };

        /// <summary>
        /// One bulk data packet in HMI_StartSendData: a leading byte followed by up to 1023 payload
        /// bytes.
        /// </summary>
        const int HMI_PACKET_SIZE = 1024;
        internal enum enum_Weathers
        {
            Sunny,
            Cloud,
            Rain,
            Snow,
        };

        /// <summary>
        /// The numeric value is sent as the mode byte of SET_DISPLAY_MODE, so Image goes out as 1,
        /// Clock as 5 and Weather as 6; reordering the members changes what the device is told.
        /// </summary>
        internal enum enum_Modes
        {
            HWmonitor,
            Image,
            Banner,
            FactoryColorTest,
            FactoryLogoTest,
            Clock,
            Weather,
        };
        internal enum enum_Screens
        {
            Pump_Fan,
            Cpu_Freq,
            Cpu_Temp,
            Fps,
        }
        /// <summary>
        /// Codes placed in the HWMonitor screen list; Pump_Fan (4) also triggers the pump image
        /// uploads, and end equals 15, the number of list entries.
        /// </summary>
        internal enum enum_HWMonitorInfo
        {
            Cpu_Freq,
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
            end
        }
        /// <summary>
        /// Sent as the first 32-bit word of SEND_HOST_TIME; the clock methods reject values above
        /// Hour_24, which is 1.
        /// </summary>
        internal enum enum_HourFormat
        {
            Hour_12,
            Hour_24
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct WeatherInfo
        {
            byte[] city;              //The city name        
            byte[] country;           //The country code     
            float temperature;           //[0.1 Celsius]        
            float minTemperature;        //[0.1 Celsius]        
            float maxTemperature;        //[0.1 Celsius]        
            Int16 pressure;           //[hpa]                
            Int16 humidity;           //[0-100%]             
            float windSpeed;             //[0.1 m/s]            
            Int16 cloud;              //[0-100%]             
            Int16 rain;               //[mm]                 
            Int16 snow;               //[mm]                 
        };
        #endregion
        #region [get api entry point]
        /// <summary>
        /// Tries all four VID/PID combinations, two vendors by two products, and stops at the first
        /// one that reports at least one enumerated device. It only enumerates and opens no handle,
        /// so it can be called while the device is closed.
        /// </summary>
        internal static bool IsDeviceConnect()
        {
            int iReturnValue = 0;

            foreach (int VID in Enum.GetValues(typeof(SupportList_VID)))
            {
                foreach (int PID in Enum.GetValues(typeof(SupportList)))
                {
                        iReturnValue = HID_Basic.IsDeviceConnect_Number((ushort)VID, (ushort)PID, 0, 0);
                        if (iReturnValue >= 1)
                            break;
                }
                if (iReturnValue >= 1)
                    break;
            }
            return (iReturnValue >= 1) ? true : false;
        }
        /// <summary>
        /// Opens the first supported pair that yields a handle, queries device info to learn the
        /// firmware version, records the pair, sets the model fields and starts both timers.
        /// Returns false with both IDs at zero when no pair opens.
        /// </summary>
        internal bool Init()
        {
            VID_Current = 0;
            PID_Current = 0;
            foreach (int VID in Enum.GetValues(typeof(SupportList_VID)))
            {
                foreach (int PID1 in Enum.GetValues(typeof(SupportList)))
                {
                    device = HID_Basic.openMyDevice_Read((ushort)VID, (ushort)PID1, 0, 0, 1);
                    if (device != IntPtr.Zero)
                    {
                        // Runs before VID_Current is set, and a valid reply also updates
                        // FwVersion_Current. If the query fails, FwVer stays 0 and every threshold
                        // below leaves the support flag false.
                        GetDeviceInfo(out uint FwVer, out uint backLight, out uint LcmDir, out uint StatusCode);
                        VID_Current = (ushort)VID;
                        PID_Current = (ushort)PID1;

                        // The pair as eight upper-case hex digits: VID 0x0DB0 with PID 0x5259
                        // gives "0DB05259". A pair matching none of the branches keeps the
                        // previous model name and support flag.
                        string hwJunsName = VID_Current.ToString("X4") + PID_Current.ToString("X4");

                        if (hwJunsName == "0DB075B6")
                        {
                            ModelName_Current = "S280";
                            // Only the low byte of the firmware word is compared: 0x0000010A has
                            // low byte 10, which meets a threshold of 10.
                            IsSupportHwm1314 = ((FwVer & 0xff) >= 10) ? true : false;
                        }
                        else if (hwJunsName == "0DB09BA6")
                        {
                            ModelName_Current = "S360";
                            IsSupportHwm1314 = ((FwVer & 0xff) >= 10) ? true : false;
                        }
                        else if (hwJunsName == "14629BA6")
                        {
                            ModelName_Current = "S360(MEG)";
                            IsSupportHwm1314 = ((FwVer & 0xff) >= 7) ? true : false;
                        }
                        else if (hwJunsName == "0DB05259")
                        {
                            ModelName_Current = "X360";
                            IsSupportHwm1314 = ((FwVer & 0xff) >= 3) ? true : false;
                        }
                        else if (hwJunsName == "0DB0C7B2")
                        {
                            ModelName_Current = "X240";
                            IsSupportHwm1314 = ((FwVer & 0xff) >= 3) ? true : false;
                        }
                        
                        // Each start method disposes any earlier timer of its kind, so calling
                        // Init again, as the reconnect task does, still leaves one timer of each.
                        Timer_ReConnect_Start();
                        Timer_ClockSync_Start();

                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Stops the reconnect timer first so it cannot reopen the device while it is closing. The
        /// handle is cleared only when the close call reports 1; otherwise the handle is kept and
        /// false is returned.
        /// </summary>
        public bool CloseDevice()
        {
            Timer_ReConnect_Stop();

            if (HID_Basic.CloseDevice(device) == 1)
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
        /// Sends GET_DEV_ID with a zeroed 4-byte payload and reads one reply; the ID is the first
        /// two payload bytes, low byte first.
        /// </summary>
        public bool GetDeviceID(out byte id_Low, out byte id_High)
        {
            bool RetVal = false;
            id_Low = 0;
            id_High = 0;

            Byte[] cmd_buf = new Byte[(int)CMD_LENGTH.GET_DEV_ID_LENGTH];

            RetVal = HMI_SetInfo((byte)CMD.GET_DEV_ID, (int)CMD_LENGTH.GET_DEV_ID_LENGTH, cmd_buf);

            Byte CmdCode;
            uint DataLength;
            Byte[] GetBuffer;
            RetVal &= HMI_GetInfo(out CmdCode, out DataLength, out GetBuffer);
            // A reply with the wrong code or length returns false, even when both I/O calls
            // succeeded, and leaves both outputs at zero.
            if (CmdCode != (byte)CMD.GET_DEV_ID_R || DataLength != (int)CMD_LENGTH.GET_DEV_ID_R_LENGTH)
            {
                cmd_buf = null;
                return false;
            }

            id_Low = GetBuffer[0];
            id_High = GetBuffer[1];

            cmd_buf = null;
            return RetVal;
        }

        /// <summary>
        /// Sends GET_DEV_INFO and decodes the 16-byte reply as little-endian 32-bit words: firmware
        /// at offset 0, backlight at 4 and LCD direction at 8.
        /// </summary>
        public bool GetDeviceInfo(out uint fwVer, out uint backLight, out uint lcmDir, out uint statusCode)
        {
            bool RetVal = false;
            fwVer = 0;
            backLight = 0;
            lcmDir = 0;
            statusCode = 0;

            Byte[] cmd_buf = new Byte[(int)CMD_LENGTH.GET_DEV_INFO_LENGTH];

            RetVal = HMI_SetInfo((byte)CMD.GET_DEV_INFO, (int)CMD_LENGTH.GET_DEV_INFO_LENGTH, cmd_buf);

            Byte CmdCode;
            uint DataLength;
            Byte[] GetBuffer;
            RetVal &= HMI_GetInfo(out CmdCode, out DataLength, out GetBuffer);
            if (CmdCode != (byte)CMD.GET_DEV_INFO_R || DataLength != (int)CMD_LENGTH.GET_DEV_INFO_R_LENGTH)
            {
                cmd_buf = null;
                return false;
            }

            // Little-endian assembly: the bytes 0A 01 00 00 give 0x0000010A.
            fwVer = (uint)(GetBuffer[0] + (GetBuffer[1] << 8) + (GetBuffer[2] << 16) + (GetBuffer[3] << 24));
            backLight = (uint)(GetBuffer[4] + (GetBuffer[5] << 8) + (GetBuffer[6] << 16) + (GetBuffer[7] << 24));
            lcmDir = (uint)(GetBuffer[8] + (GetBuffer[9] << 8) + (GetBuffer[10] << 16) + (GetBuffer[11] << 24));
            FwVersion_Current = fwVer;

            cmd_buf = null;
            return RetVal;
        }

        /// <summary>
        /// Accepts 0 to 100 only and sends the value as a little-endian 32-bit word, so 75 becomes
        /// 4B 00 00 00.
        /// </summary>
        public bool SetBackLight(int brightness)
        {
            //set backlight value
            if (brightness < 0) return false;
            if (brightness > 100) return false;

            Byte[] cmd_buf = new Byte[(int)CMD_LENGTH.SET_LCM_BACKLIGHT_LENGTH];

            cmd_buf[0] = (byte)((brightness & 0x000000ff) >> 0);
            cmd_buf[1] = (byte)((brightness & 0x0000ff00) >> 8);
            cmd_buf[2] = (byte)((brightness & 0x00ff0000) >> 16);
            cmd_buf[3] = (byte)((brightness & 0xff000000) >> 24);

            bool RetVal = HMI_SetInfo((byte)CMD.SET_LCM_BACKLIGHT, (int)CMD_LENGTH.SET_LCM_BACKLIGHT_LENGTH, cmd_buf);

            cmd_buf = null;
            return RetVal;
        }
        /// <summary>
        /// Only the four right angles pass; 270 is sent as 0E 01 00 00.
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

            Byte[] cmd_buf = new Byte[(int)CMD_LENGTH.SET_LCM_DIR_LENGTH];

            cmd_buf[0] = (byte)((direction & 0x000000ff) >> 0);
            cmd_buf[1] = (byte)((direction & 0x0000ff00) >> 8);
            cmd_buf[2] = (byte)((direction & 0x00ff0000) >> 16);
            cmd_buf[3] = (byte)((direction & 0xff000000) >> 24);

            bool RetVal = HMI_SetInfo((byte)CMD.SET_LCM_DIR, (int)CMD_LENGTH.SET_LCM_DIR_LENGTH, cmd_buf);

            cmd_buf = null;
            return RetVal;
        }
        /// <summary>
        /// Writes a fixed text as the content of the settings node, under HidLock so no other
        /// command gets between the announcement and the data. The size given for both steps is 3,
        /// so only the first three bytes of the text are streamed.
        /// </summary>
        public bool SaveSetting()
        {
            lock (HidLock)
            {
                bool RetVal = false;

                Byte[] buffer = Encoding.UTF8.GetBytes("PELRAVEL");

                RetVal = HMI_SendFileNode(3, "HMI_FW_Setting.ini");
                if (RetVal == false)
                {
                    return false;
                }

                RetVal = HMI_StartSendData(buffer, (uint)3);
                buffer = null;
                if (RetVal == false)
                {
                    return false;
                }

                return RetVal;
            }
        }
        /// <summary>
        /// The same two-step write as SaveSetting, aimed at the mode node, with 3 bytes announced
        /// and 3 streamed.
        /// </summary>
        public bool SaveMode()
        {
            lock (HidLock)
            {
                bool RetVal = false;

                Byte[] data = Encoding.UTF8.GetBytes("PELRAVEL");

                RetVal = HMI_SendFileNode(3, "HMI_FW_Mode.ini");
                if (RetVal == false)
                {
                    data = null;
                    return false;
                }

                RetVal = HMI_StartSendData(data, (uint)3);
                data = null;
                if (RetVal == false)
                {
                    return false;
                }

                return RetVal;
            }
        }
        /// <summary>
        /// Sends SET_LCM_RESET with the value 1 as a little-endian 32-bit word, 01 00 00 00.
        /// </summary>
        public bool ResetMCU()
        {
            int data = 0x01;

            Byte[] cmd_buf = new Byte[(int)CMD_LENGTH.SET_LCM_RESET_LENGTH];

            cmd_buf[0] = (byte)((data & 0x000000ff) >> 0);
            cmd_buf[1] = (byte)((data & 0x0000ff00) >> 8);
            cmd_buf[2] = (byte)((data & 0x00ff0000) >> 16);
            cmd_buf[3] = (byte)((data & 0xff000000) >> 24);

            bool RetVal = HMI_SetInfo((byte)CMD.SET_LCM_RESET, (int)CMD_LENGTH.SET_LCM_RESET_LENGTH, cmd_buf);

            cmd_buf = null;
            return RetVal;
        }
        /// <summary>
        /// Packs the fifteen sensor fields as little-endian 16-bit values into a 32-byte
        /// SEND_HOST_CPU_INFO payload: field n goes to bytes 2n and 2n+1, and bytes 30 and 31 stay
        /// zero. Higher bits are dropped, so 70000 arrives as 4464.
        /// </summary>
        public bool SendHostHWMonitorInfo()
        {
            Byte[] cmd_buf = new Byte[(int)CMD_LENGTH.SEND_HOST_CPU_INFO_LENGTH];
            // Example: an iCpu_Freq of 4700 is 0x125C, so bytes 0 and 1 are 5C 12.
            cmd_buf[0] = (byte)((this.iCpu_Freq & 0x000000ff) >> 0);
            cmd_buf[1] = (byte)((this.iCpu_Freq & 0x0000ff00) >> 8);
            cmd_buf[2] = (byte)((this.iCpu_Temp & 0x000000ff) >> 0);
            cmd_buf[3] = (byte)((this.iCpu_Temp & 0x0000ff00) >> 8);
            cmd_buf[4] = (byte)((this.iGpu_Freq & 0x000000ff) >> 0);
            cmd_buf[5] = (byte)((this.iGpu_Freq & 0x0000ff00) >> 8);
            cmd_buf[6] = (byte)((this.iGpu_Usage & 0x000000ff) >> 0);
            cmd_buf[7] = (byte)((this.iGpu_Usage & 0x0000ff00) >> 8);
            cmd_buf[8] = (byte)((this.iPump_Fan & 0x000000ff) >> 0);
            cmd_buf[9] = (byte)((this.iPump_Fan & 0x0000ff00) >> 8);
            cmd_buf[10] = (byte)((this.iRaditor_Fan & 0x000000ff) >> 0);
            cmd_buf[11] = (byte)((this.iRaditor_Fan & 0x0000ff00) >> 8);
            cmd_buf[12] = (byte)((this.iWator_Block_Fan & 0x000000ff) >> 0);
            cmd_buf[13] = (byte)((this.iWator_Block_Fan & 0x0000ff00) >> 8);
            cmd_buf[14] = (byte)((this.iPSU_Fan & 0x000000ff) >> 0);
            cmd_buf[15] = (byte)((this.iPSU_Fan & 0x0000ff00) >> 8);
            cmd_buf[16] = (byte)((this.iLiquid_Temp & 0x000000ff) >> 0);
            cmd_buf[17] = (byte)((this.iLiquid_Temp & 0x0000ff00) >> 8);
            cmd_buf[18] = (byte)((this.iFps & 0x000000ff) >> 0);
            cmd_buf[19] = (byte)((this.iFps & 0x0000ff00) >> 8);
            cmd_buf[20] = (byte)((this.iPsu_Temp & 0x000000ff) >> 0);
            cmd_buf[21] = (byte)((this.iPsu_Temp & 0x0000ff00) >> 8);
            cmd_buf[22] = (byte)((this.iPsu_OutputWattage & 0x000000ff) >> 0);
            cmd_buf[23] = (byte)((this.iPsu_OutputWattage & 0x0000ff00) >> 8);
            cmd_buf[24] = (byte)((this.iPsu_Efficiency & 0x000000ff) >> 0);
            cmd_buf[25] = (byte)((this.iPsu_Efficiency & 0x0000ff00) >> 8);
            cmd_buf[26] = (byte)((this.iCpu_Usage & 0x000000ff) >> 0);
            cmd_buf[27] = (byte)((this.iCpu_Usage & 0x0000ff00) >> 8);
            cmd_buf[28] = (byte)((this.iGpu_Temp & 0x000000ff) >> 0);
            cmd_buf[29] = (byte)((this.iGpu_Temp & 0x0000ff00) >> 8);
            
            bool RetVal = HMI_SetInfo((byte)CMD.SEND_HOST_CPU_INFO, (int)CMD_LENGTH.SEND_HOST_CPU_INFO_LENGTH, cmd_buf);

            cmd_buf = null;
            return RetVal;
        }
        /// <summary>
        /// Uses the same SEND_HOST_CPU_INFO code as SendHostHWMonitorInfo, but lays out three
        /// 32-bit little-endian values at offsets 0, 4 and 8, leaving bytes 12 to 31 of the 32-byte
        /// payload zero.
        /// </summary>
        public bool SendHostCpuInfo(UInt32 usage, UInt32 temperature, UInt32 frequency)
        {
            Byte[] cmd_buf = new Byte[(int)CMD_LENGTH.SEND_HOST_CPU_INFO_LENGTH];

            cmd_buf[0] = (byte)((usage & 0x000000ff) >> 0);
            cmd_buf[1] = (byte)((usage & 0x0000ff00) >> 8);
            cmd_buf[2] = (byte)((usage & 0x00ff0000) >> 16);
            cmd_buf[3] = (byte)((usage & 0xff000000) >> 24);

            cmd_buf[4] = (byte)((temperature & 0x000000ff) >> 0);
            cmd_buf[5] = (byte)((temperature & 0x0000ff00) >> 8);
            cmd_buf[6] = (byte)((temperature & 0x00ff0000) >> 16);
            cmd_buf[7] = (byte)((temperature & 0xff000000) >> 24);

            cmd_buf[8] = (byte)((frequency & 0x000000ff) >> 0);
            cmd_buf[9] = (byte)((frequency & 0x0000ff00) >> 8);
            cmd_buf[10] = (byte)((frequency & 0x00ff0000) >> 16);
            cmd_buf[11] = (byte)((frequency & 0xff000000) >> 24);
            
            bool RetVal = HMI_SetInfo((byte)CMD.SEND_HOST_CPU_INFO, (int)CMD_LENGTH.SEND_HOST_CPU_INFO_LENGTH, cmd_buf);

            cmd_buf = null;
            return RetVal;
        }
        /// <summary>
        /// A single four-byte little-endian value under its own command code.
        /// </summary>
        public bool SendHostFanSpeed(UInt32 speed)
        {
            Byte[] cmd_buf = new Byte[(int)CMD_LENGTH.SEND_HOST_FAN_SPEED_LENGTH];

            cmd_buf[0] = (byte)((speed & 0x000000ff) >> 0);
            cmd_buf[1] = (byte)((speed & 0x0000ff00) >> 8);
            cmd_buf[2] = (byte)((speed & 0x00ff0000) >> 16);
            cmd_buf[3] = (byte)((speed & 0xff000000) >> 24);

            bool RetVal = HMI_SetInfo((byte)CMD.SEND_HOST_FAN_SPEED, (int)CMD_LENGTH.SEND_HOST_FAN_SPEED_LENGTH, cmd_buf);

            cmd_buf = null;
            return RetVal;
        }
        /// <summary>
        /// A single four-byte little-endian frame count under SEND_HOST_FPS.
        /// </summary>
        public bool SendHostFps(UInt32 fps)
        {
            Byte[] cmd_buf = new Byte[(int)CMD_LENGTH.SEND_HOST_FPS_LENGTH];

            cmd_buf[0] = (byte)((fps & 0x000000ff) >> 0);
            cmd_buf[1] = (byte)((fps & 0x0000ff00) >> 8);
            cmd_buf[2] = (byte)((fps & 0x00ff0000) >> 16);
            cmd_buf[3] = (byte)((fps & 0xff000000) >> 24);

            bool RetVal = HMI_SetInfo((byte)CMD.SEND_HOST_FPS, (int)CMD_LENGTH.SEND_HOST_FPS_LENGTH, cmd_buf);

            cmd_buf = null;
            return RetVal;
        }
        /// <summary>
        /// The same three-word layout as SendHostCpuInfo, in a 12-byte SEND_HOST_GPU_INFO payload.
        /// </summary>
        public bool SendHostGpuInfo(UInt32 usage, UInt32 temperature, UInt32 frequency)
        {
            Byte[] cmd_buf = new Byte[(int)CMD_LENGTH.SEND_HOST_GPU_INFO_LENGTH];

            cmd_buf[0] = (byte)((usage & 0x000000ff) >> 0);
            cmd_buf[1] = (byte)((usage & 0x0000ff00) >> 8);
            cmd_buf[2] = (byte)((usage & 0x00ff0000) >> 16);
            cmd_buf[3] = (byte)((usage & 0xff000000) >> 24);

            cmd_buf[4] = (byte)((temperature & 0x000000ff) >> 0);
            cmd_buf[5] = (byte)((temperature & 0x0000ff00) >> 8);
            cmd_buf[6] = (byte)((temperature & 0x00ff0000) >> 16);
            cmd_buf[7] = (byte)((temperature & 0xff000000) >> 24);

            cmd_buf[8] = (byte)((frequency & 0x000000ff) >> 0);
            cmd_buf[9] = (byte)((frequency & 0x0000ff00) >> 8);
            cmd_buf[10] = (byte)((frequency & 0x00ff0000) >> 16);
            cmd_buf[11] = (byte)((frequency & 0xff000000) >> 24);

            bool RetVal = HMI_SetInfo((byte)CMD.SEND_HOST_GPU_INFO, (int)CMD_LENGTH.SEND_HOST_GPU_INFO_LENGTH, cmd_buf);

            cmd_buf = null;
            return RetVal;
        }

        //1
        internal bool SwitchMode_HWMonitor(byte ReflashTime, byte[] screenOnOff)
        {
            bool result = true;
            bool bIsPumpOn = false;
            string pathBackground = ImagePath + @"\HWMonitor\background\";
            string pathNumber = ImagePath + @"\HWMonitor\number\";
            string pathTitle = ImagePath + @"\HWMonitor\title\";
            string pathUnit = ImagePath + @"\HWMonitor\unit\";

            // The list must hold at least 15 codes; a shorter list returns false before anything
            // is sent.
            if (screenOnOff.Length < 15)
            {
                return false;
            }

            // Any of the first 15 entries equal to Pump_Fan's code, 4, means the pump page needs
            // its background and digit images.
            for (int i = 0; i < 15; i++)
            {
                if (screenOnOff[i] == (byte)enum_HWMonitorInfo.Pump_Fan)
                    bIsPumpOn = true;
            }

            // On firmware without support for the last two entries, those entries are zeroed in
            // the caller's own array, and only when that array has exactly 15 entries.
            if (IsSupportHwm1314 == false)
            {
                try
                {
                    if (screenOnOff.Length == 15)
                    {
                        screenOnOff[13] = 0;
                        screenOnOff[14] = 0;
                    }
                }
                catch { }
            }

            // With image slot 2 on screen, the pump assets are uploaded with a one-second pause
            // before each one, so this block alone waits 13 seconds.
            if (bIsPumpOn)
            {
                result &= SwitchMode_Image(2);                                                          //swich to image mode

                Thread.Sleep(1000);
                result &= UpdateFile(pathBackground + "M0-S0-V-R0.png", "M0-S0-V-R0.png");              //update file to device

                Thread.Sleep(1000);
                result &= UpdateFile(pathBackground + "M0-S0-V-R1.png", "M0-S0-V-R1.png");

                Thread.Sleep(1000);
                // Ten digit images, with node names ending R20 to R29, one for each digit from 0
                // to 9.
                for (int i = 0; i < 10; i++)                                                            //RPM number
                {
                    string NodeName = "M0-S0-O-R2" + i + ".png";
                    result &= UpdateFile(pathNumber + NodeName, NodeName);
                    Thread.Sleep(1000);
                }
                
            }

            // Title and unit images are uploaded only for list positions that hold the pump code,
            // each followed by a one-second pause; with the code at positions 0 and 3, that adds
            // four uploads and 4 seconds.
            for (int i = 0; i < 15; i++)
            {
                string NodeName1 = "M0-S" + i + "-O-R12.png";
                string NodeName2 = "M0-S" + i + "-O-R13.png";

                if (screenOnOff[i] == (byte)enum_HWMonitorInfo.Pump_Fan)                                //title OPT
                {
                    result &= UpdateFile(pathTitle + NodeName1, NodeName1);
                    Thread.Sleep(1000);
                    result &= UpdateFile(pathUnit + NodeName2, NodeName2);
                    Thread.Sleep(1000);

                }

            }

            // ReflashTime fills the slideshow byte, and all 15 list entries follow as screen
            // bytes.
            result &= SetDisplayMode((byte)enum_Modes.HWmonitor, ReflashTime, 15, screenOnOff);        //switch mode to HWmonotor screen on/off
            return result;
        }


        //2
        internal bool SwitchMode_Clock(int clockType, int hourFormat)
        {
            // Accepts clock types 0 to 4 and hour formats 0 or 1; a negative clock type is not
            // rejected here and throws when used as an array index. Sets the device time, then the
            // host time, then switches to Clock mode with a 5-byte list that holds 1 at the chosen
            // type.
            bool result = true;

            if (clockType >= 5)
            {
                return false;
            }

            if (hourFormat > (int)enum_HourFormat.Hour_24)
            {
                return false;
            }

            Byte[] screenSwitch = new Byte[5];
            byte count = 0;

            screenSwitch[clockType] = 1;            //1:normal, 2: reverse, 3: Text

            // The time is sent as Unix seconds in UTC, and the zone separately as the whole-hour
            // part of the local offset, so an offset of +05:30 is sent as 5.
            System.DateTimeOffset now = new DateTimeOffset(DateTime.UtcNow);
            long utcTicks = now.ToUnixTimeSeconds();
            int jetLag = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).Hours;

            result &= SetDeviceTime(utcTicks);                      //sync time

            result &= SendHostTime(hourFormat, jetLag, utcTicks);              //sync time

            // count is zero here and fills the slideshow byte; 5 is the number of screen bytes.
            result &= SetDisplayMode((byte)enum_Modes.Clock, count, 5, screenSwitch);  //switch mode to clock

            screenSwitch = null;

            return result;
        }
        /// <summary>
        /// Repeats the two time commands of SwitchMode_Clock without changing the display mode; the
        /// clock-sync timer calls it every minute with the 24-hour format.
        /// </summary>
        internal bool Sync_ClockTime(int hourFormat)
        {
            bool result = true;

            if (hourFormat > (int)enum_HourFormat.Hour_24)
            {
                return false;
            }

            System.DateTimeOffset now = new DateTimeOffset(DateTime.UtcNow);
            long utcTicks = now.ToUnixTimeSeconds();
            int jetLag = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).Hours;

            result &= SetDeviceTime(utcTicks);                      //sync time

            result &= SendHostTime(hourFormat, jetLag, utcTicks);              //sync time

            return result;
        }
        /// <summary>
        /// Sends only the low 32 bits of the Unix time, little-endian.
        /// </summary>
        private bool SetDeviceTime(long unixTime)
        {
            Byte[] cmd_buf = new Byte[(int)CMD_LENGTH.SET_DEV_TIME_LENGTH];

            cmd_buf[0] = (byte)((unixTime & 0x000000ff) >> 0);
            cmd_buf[1] = (byte)((unixTime & 0x0000ff00) >> 8);
            cmd_buf[2] = (byte)((unixTime & 0x00ff0000) >> 16);
            cmd_buf[3] = (byte)((unixTime & 0xff000000) >> 24);

            bool RetVal = HMI_SetInfo((byte)CMD.SET_DEV_TIME, (int)CMD_LENGTH.SET_DEV_TIME_LENGTH, cmd_buf);

            cmd_buf = null;
            return RetVal;
        }

        /// <summary>
        /// Payload: the hour format as a 32-bit word, the zone offset as a 4-byte float from
        /// BitConverter in the machine's byte order, then the low 32 bits of the Unix time. The
        /// callers' int offset is widened to float, so 8 hours becomes 8.0f.
        /// </summary>
        private bool SendHostTime(int hourFormat, float jetLag, long unixTime)
        {
            byte[] jetLagBytes = BitConverter.GetBytes(jetLag);
            
            Byte[] cmd_buf = new Byte[(int)CMD_LENGTH.SEND_HOST_TIME_LENGTH];

            cmd_buf[0] = (byte)((hourFormat & 0x000000ff) >> 0);
            cmd_buf[1] = (byte)((hourFormat & 0x0000ff00) >> 8);
            cmd_buf[2] = (byte)((hourFormat & 0x00ff0000) >> 16);
            cmd_buf[3] = (byte)((hourFormat & 0xff000000) >> 24);

            cmd_buf[4] = jetLagBytes[0];
            cmd_buf[5] = jetLagBytes[1];
            cmd_buf[6] = jetLagBytes[2];
            cmd_buf[7] = jetLagBytes[3];

            cmd_buf[8] = (byte)((unixTime & 0x000000ff) >> 0);
            cmd_buf[9] = (byte)((unixTime & 0x0000ff00) >> 8);
            cmd_buf[10] = (byte)((unixTime & 0x00ff0000) >> 16);
            cmd_buf[11] = (byte)((unixTime & 0xff000000) >> 24);

            bool RetVal = HMI_SetInfo((byte)CMD.SEND_HOST_TIME, (int)CMD_LENGTH.SEND_HOST_TIME_LENGTH, cmd_buf);

            jetLagBytes = null; 
            cmd_buf = null;
            return RetVal;
        }

        //3
        internal bool SwitchMode_Weather()
        {
            // Selects Weather mode with a single screen byte set to 1 and zero in the slideshow
            // byte.
            Byte[] weatherSwtich = new Byte[1];
            byte count = 0;
            weatherSwtich[0] = 1;           //1:normal, 2: reverse, 3: Text

            bool RetVal = SetDisplayMode((byte)enum_Modes.Weather, count, 1, weatherSwtich);  //switch mode to weather                          

            weatherSwtich = null;

            return RetVal;
        }
        /// <summary>
        /// Clamps each value before packing: temperature to -99..999, humidity and precipitation to
        /// 0..999, and the condition code to 0..3, one per enum_Weathers member. Bytes that are not
        /// written, including offsets 0 to 27, stay zero.
        /// </summary>
        public bool SendHostWeather(float temperature, Int16 humidity, float probabilityPrecipitation, Int16 weather)
        {
            if (temperature < -99) temperature = -99;
            if (temperature > 999) temperature = 999;
            if (humidity < 0) humidity = 0;
            if (humidity > 999) humidity = 999;
            if (probabilityPrecipitation < 0) probabilityPrecipitation = 0;
            if (probabilityPrecipitation > 999) probabilityPrecipitation = 999;
            if (weather < 0) weather = 0;
            if (weather > 3) weather = 3;

            Byte[] cmd_buf = new Byte[(int)CMD_LENGTH.SEND_HOST_WEATHER_LENGTH];

            byte[] temperature_Bytes = BitConverter.GetBytes(temperature);
            byte[] humidity_Bytes = BitConverter.GetBytes(humidity);
            byte[] probabilityPrecipitation_Bytes = BitConverter.GetBytes(probabilityPrecipitation);
            byte[] weather_Bytes = BitConverter.GetBytes(weather);

            // Fixed offsets in the 50-byte payload: float temperature at 28, 16-bit humidity at
            // 42, float precipitation at 44 and 16-bit condition at 48, all in BitConverter's
            // machine byte order.
            Array.Copy(temperature_Bytes, 0, cmd_buf, 28, temperature_Bytes.Length);
            Array.Copy(humidity_Bytes, 0, cmd_buf, 42, humidity_Bytes.Length);
            Array.Copy(probabilityPrecipitation_Bytes, 0, cmd_buf, 44, probabilityPrecipitation_Bytes.Length);
            Array.Copy(weather_Bytes, 0, cmd_buf, 48, weather_Bytes.Length);
            
            bool RetVal = HMI_SetInfo((byte)CMD.SEND_HOST_WEATHER, (int)CMD_LENGTH.SEND_HOST_WEATHER_LENGTH, cmd_buf);

            cmd_buf = null;
            temperature_Bytes = null;
            humidity_Bytes = null;
            probabilityPrecipitation_Bytes = null;
            weather_Bytes = null;
            return RetVal;
        }

        //set display Mode
        internal bool SetDisplayMode(byte mode, byte slideShow, byte count, byte[] screen)
        {
            // The payload is mode, slideshow byte, count, then count screen bytes from offset 3.
            // The 19-byte buffer has room for 16 screen bytes, and a larger count makes Array.Copy
            // throw.
            if (screen.Length < count)
            {
                return false;
            }

            Byte[] cmd_buf = new Byte[(int)CMD_LENGTH.SET_DISPLAY_MODE_LENGTH];
            cmd_buf[0] = (byte)mode;
            cmd_buf[1] = (byte)slideShow;
            cmd_buf[2] = (byte)count;
            Array.Copy(screen, 0, cmd_buf, 3, count);

            bool RetVal = HMI_SetInfo((byte)CMD.SET_DISPLAY_MODE, (int)CMD_LENGTH.SET_DISPLAY_MODE_LENGTH, cmd_buf);

            cmd_buf = null;
            return RetVal;
        }


        //4.1
        internal bool SwitchMode_Image(int imageIndex = 7)                      //image mode
        {
            // Selects Image mode with slot imageIndex marked in an 8-entry list (indexes 0 to 7,
            // others throw), then plays every candidate node for that slot.
            bool result = true;
            
            Byte[] screenSwitch = new Byte[8];
            byte count = 0;
            screenSwitch[imageIndex] = 1;            //1:normal, 2: reverse, 3: Text

            result &= SetDisplayMode((byte)enum_Modes.Image, count, 8, screenSwitch);  //switch mode to image

            // The extension and orientation of the uploaded node are not known here, so all eight
            // combinations of four extensions and two orientations are played. The
            // non-short-circuit & still sends all eight after a failure, and the result is true
            // only if every play succeeds.
            result &= (PlayMediaNode("M1-S" + imageIndex + "-O-R0.bmp", 0, 0, 0, 0)
                    & PlayMediaNode("M1-S" + imageIndex + "-O-R0.jpg", 0, 0, 0, 0)
                    & PlayMediaNode("M1-S" + imageIndex + "-O-R0.gif", 0, 0, 0, 0)
                    & PlayMediaNode("M1-S" + imageIndex + "-O-R0.png", 0, 0, 0, 0)

                    & PlayMediaNode("M1-S" + imageIndex + "-O-R1.bmp", 0, 0, 0, 0)
                    & PlayMediaNode("M1-S" + imageIndex + "-O-R1.jpg", 0, 0, 0, 0)
                    & PlayMediaNode("M1-S" + imageIndex + "-O-R1.gif", 0, 0, 0, 0)
                    & PlayMediaNode("M1-S" + imageIndex + "-O-R1.png", 0, 0, 0, 0));

            screenSwitch = null;

            return result;
        }
        internal bool SwitchMode_Video(int imageIndex = 7)                      //video mode
        {
            // Works like SwitchMode_Image, but plays the nodes with x and y of 350 and tries jpg
            // before bmp.
            bool result = true;

            Byte[] screenSwitch = new Byte[8];
            byte count = 0;
            screenSwitch[imageIndex] = 1;            //1:normal, 2: reverse, 3: Text

            result &= SetDisplayMode((byte)enum_Modes.Image, count, 8, screenSwitch);  //switch mode to image

            result &= (PlayMediaNode("M1-S" + imageIndex + "-O-R0.jpg", 350, 350, 0, 0)
                    & PlayMediaNode("M1-S" + imageIndex + "-O-R0.bmp", 350, 350, 0, 0)
                    & PlayMediaNode("M1-S" + imageIndex + "-O-R0.gif", 350, 350, 0, 0)
                    & PlayMediaNode("M1-S" + imageIndex + "-O-R0.png", 350, 350, 0, 0)

                    & PlayMediaNode("M1-S" + imageIndex + "-O-R1.jpg", 350, 350, 0, 0)
                    & PlayMediaNode("M1-S" + imageIndex + "-O-R1.bmp", 350, 350, 0, 0)
                    & PlayMediaNode("M1-S" + imageIndex + "-O-R1.gif", 350, 350, 0, 0)
                    & PlayMediaNode("M1-S" + imageIndex + "-O-R1.png", 350, 350, 0, 0));

            screenSwitch = null;

            return result;
        }
        internal bool UploadImage(string fileName, int direction, int imageIndex = 7)
        {
            // Accepts jpg, png, bmp and gif through a case-sensitive extension check, so ".JPG" is
            // rejected. Directions 0 and 180 choose the R0 node of slot imageIndex and 90 and 270
            // the R1 node; any other direction keeps the default slot-7 V-R0 name.
            bool retVal = true;

            string fileExtension = Path.GetExtension(fileName);
            string nodeName = "M1-S7-V-R0" + fileExtension;

            if (!fileExtension.Contains(".jpg") && !fileExtension.Contains(".png") && !fileExtension.Contains(".bmp") && !fileExtension.Contains(".gif"))
            {
                retVal = false;
                return retVal;
            }

            if (direction == 0 || direction == 180)
            {
                nodeName = "M1-S" + imageIndex + "-O-R0" + fileExtension;
            }
            else if (direction == 90 || direction == 270)
            {
                nodeName = "M1-S" + imageIndex + "-O-R1" + fileExtension;
            }

            retVal &= UpdateFile(fileName, nodeName);                        

            return retVal;
        }
        internal bool UploadVideo(string fileName, int direction, int imageIndex = 7)
        {
            // Only mp4 passes. The chosen file goes to the node for the requested orientation and
            // the black clip to the other orientation's node; any other direction keeps the slot-7
            // default names.
            string fileExtension = Path.GetExtension(fileName);
            string nodeName = "M1-S7-V-R0" + fileExtension;
            string nodeName_Clone = "M1-S7-V-R1" + fileExtension;

            if (!fileExtension.Contains(".mp4"))
            {
                return false;
            }

            if (direction == 0 || direction == 180)
            {
                nodeName = "M1-S" + imageIndex + "-V-R0" + fileExtension;
                nodeName_Clone = "M1-S" + imageIndex + "-V-R1" + fileExtension; 
            }
            else if (direction == 90 || direction == 270)
            {  
                nodeName = "M1-S" + imageIndex + "-V-R1" + fileExtension;
                nodeName_Clone = "M1-S" + imageIndex + "-V-R0" + fileExtension;
            }


            // The filler clip is written first, followed by a 300 ms pause before the chosen file
            // is sent.
            bool retVal = UpdateFile(SwapImagePath + @"\black.mp4", nodeName_Clone);          //Slot C don't have any media
            Thread.Sleep(300);

            // A single & rather than && sends the chosen file even when the filler upload failed.
            return retVal & UpdateFile(@fileName, nodeName);                       
        }

        /// <summary>
        /// Reads the whole file into memory first, so an unreadable file returns false without any
        /// device traffic. The announcement and the data stream then run under one HidLock hold, so
        /// no other command reaches the device between them.
        /// </summary>
        internal bool UpdateFile(string fileName, string NodeName)
        {
            Byte[] fileBuffer;
            int fileLength;
            if (!GetFileBuffer(@fileName, out fileBuffer, out fileLength))
            {
                return false;
            }

            lock (HidLock)
            {
                //HMI_SendFileNode
                bool result = HMI_SendFileNode(fileLength, NodeName);
                Thread.Sleep(1);
                if (!result)
                {
                    return false;
                }


                //HMI_StartSendData
                bool result2 = HMI_StartSendData(fileBuffer, (uint)fileLength);
                Thread.Sleep(1);
                return result2;
            }
        }

        //4.2
        internal bool UploadLoadingImage(string fileName, int direction)
        {
            // Uploads into slot 6, then asks the device to save that node, with 100 ms pauses
            // after each step. Only mp4 files become video (V) nodes and everything else becomes
            // an image (O) node, matching the names UploadVideo and UploadImage build.
            bool result = true;

            string fileExtension = Path.GetExtension(fileName);
            string type = fileExtension == ".mp4" ? "V" : "O";

            //upload file node
            if (fileExtension == ".mp4")
                result &= UploadVideo(fileName, direction, 6);
            else
                result &= UploadImage(fileName, direction, 6);

            Thread.Sleep(100);

            //save file node
            if (direction == 0 || direction == 180)
            {
                result &= SaveFileNode("M1-S6-" + type + "-R0" + fileExtension);
            }
            else if (direction == 90 || direction == 270)
            {
                result &= SaveFileNode("M1-S6-" + type + "-R1" + fileExtension);
            }
            Thread.Sleep(100);

            return result;
        }
        /// <summary>
        /// The node name is sent as UTF-8, at most 32 bytes, zero-padded to the 32-byte payload; a
        /// longer name returns false before anything is sent.
        /// </summary>
        internal bool SaveFileNode(string NodeName)
        {
            Byte[] cmd_buf = new Byte[(int)CMD_LENGTH.SAVE_FILE_NODE_LENGTH];
            Byte[] data = Encoding.UTF8.GetBytes(NodeName);
            if (data.Length > 32)
            {
                return false;
            }
            Array.Copy(data, 0, cmd_buf, 0, data.Length);

            bool RetVal = HMI_SetInfo((byte)CMD.SAVE_FILE_NODE, (int)CMD_LENGTH.SAVE_FILE_NODE_LENGTH, cmd_buf);

            cmd_buf = null;
            data = null;
            return RetVal;
        }

        //5
        internal bool PlayMediaNode(string NodeName, int x, int y, byte scrollDir, byte scrollSpeed)
        {
            // The payload is the 32-byte zero-padded name, x and y as 32-bit values at offsets 32
            // and 36, then scroll direction at 40 and scroll speed at 41, 42 bytes in all.
            Byte[] cmd_buf = new Byte[(int)CMD_LENGTH.PLAY_MEDIA_NODE_LENGTH];
            Byte[] data = Encoding.UTF8.GetBytes(NodeName);
            if (data.Length > 32)
            {
                return false;
            }
            Array.Copy(data, 0, cmd_buf, 0, data.Length);

            Byte[] X_Bytes = BitConverter.GetBytes(x);
            Byte[] Y_Bytes = BitConverter.GetBytes(y);
            Array.Copy(X_Bytes, 0, cmd_buf, 32, X_Bytes.Length);
            Array.Copy(Y_Bytes, 0, cmd_buf, 36, Y_Bytes.Length);

            cmd_buf[40] = scrollDir;
            cmd_buf[41] = scrollSpeed;

            bool RetVal = HMI_SetInfo((byte)CMD.PLAY_MEDIA_NODE, (int)CMD_LENGTH.PLAY_MEDIA_NODE_LENGTH, cmd_buf);

            cmd_buf = null;
            data = null;
            X_Bytes = null;
            Y_Bytes = null;
            return RetVal;
        }
        /// <summary>
        /// The same 32-byte name payload as SaveFileNode, under the stop code.
        /// </summary>
        internal bool StopMediaNode(string NodeName)
        {
            Byte[] cmd_buf = new Byte[(int)CMD_LENGTH.STOP_MEDIA_NODE_LENGTH];
            Byte[] data = Encoding.UTF8.GetBytes(NodeName);
            if (data.Length > 32)
            {
                return false;
            }

            Array.Copy(data, 0, cmd_buf, 0, data.Length);

            bool RetVal = HMI_SetInfo((byte)CMD.STOP_MEDIA_NODE, (int)CMD_LENGTH.STOP_MEDIA_NODE_LENGTH, cmd_buf);

            cmd_buf = null;
            data = null;
            return RetVal;
        }
        /// <summary>
        /// The same 32-byte name payload as SaveFileNode, under the pause code.
        /// </summary>
        internal bool PauseMediaNode(string NodeName)
        {
            Byte[] cmd_buf = new Byte[(int)CMD_LENGTH.PAUSE_MEDIA_NODE_LENGTH];
            Byte[] data = Encoding.UTF8.GetBytes(NodeName);
            if (data.Length > 32)
            {
                return false;
            }

            Array.Copy(data, 0, cmd_buf, 0, data.Length);

            bool RetVal = HMI_SetInfo((byte)CMD.PAUSE_MEDIA_NODE, (int)CMD_LENGTH.PAUSE_MEDIA_NODE_LENGTH, cmd_buf);

            cmd_buf = null;
            data = null;
            return RetVal;
        }
        /// <summary>
        /// The same 32-byte name payload as SaveFileNode, under the delete code; a name over 32
        /// UTF-8 bytes returns false before anything is sent.
        /// </summary>
        internal bool DeleteFileNode(string NodeName)
        {
            Byte[] cmd_buf = new Byte[(int)CMD_LENGTH.DEL_FILE_NODE_LENGTH];
            Byte[] data = Encoding.UTF8.GetBytes(NodeName);
            if (data.Length > 32)
            {
                return false;
            }
            Array.Copy(data, 0, cmd_buf, 0, data.Length);

            bool RetVal = HMI_SetInfo((byte)CMD.DEL_FILE_NODE, (int)CMD_LENGTH.DEL_FILE_NODE_LENGTH, cmd_buf);

            cmd_buf = null;
            data = null;
            return RetVal;
        }

        #endregion
        #region [private api]
        //send file node
        private bool HMI_SendFileNode(int fileLength, string NodeName)
        {
            // The buffer is 55 bytes, the most a frame can carry, but the declared length counts
            // only the 4-byte file size plus the name bytes, so a 14-byte name gives 18. Callers
            // follow this call with HMI_StartSendData for the same byte count.
            Byte[] cmd_buf = new Byte[HidDataLength - 1 - SIZE_OF_CMD_PACKET];

            cmd_buf[0] = (byte)((fileLength & 0x000000ff) >> 0);
            cmd_buf[1] = (byte)((fileLength & 0x0000ff00) >> 8);
            cmd_buf[2] = (byte)((fileLength & 0x00ff0000) >> 16);
            cmd_buf[3] = (byte)((fileLength & 0xff000000) >> 24);

            Byte[] data = Encoding.UTF8.GetBytes(NodeName);
            if (data.Length > 32)
            {
                cmd_buf = null;
                data = null;
                return false;
            }

            Array.Copy(data, 0, cmd_buf, 4, data.Length);

            bool RetVal = HMI_SetInfo((byte)CMD.SEND_FILE_NODE, (uint)(4 + data.Length), cmd_buf);

            cmd_buf = null;
            data = null;
            return RetVal;
        }

        /// <summary>
        /// Sends HMI_SEND_FILE_DATA_START with the total byte count in the length field, streams
        /// the bytes in 1024-byte packets, then sends the end command. When no device is found, the
        /// start is skipped and the failure path runs.
        /// </summary>
        private bool HMI_StartSendData(byte[] lpBuffer, uint nNumberOfBytesToWrite)
        {
            bool RetVal = false;

            // A zero payload for the start frame; only its length field carries information.
            Byte[] GetBuffer = new Byte[HidDataLength - 1 - SIZE_OF_CMD_PACKET];

            #region initialize "ucSendBuffer".
            Byte[] ucSendBuffer = new Byte[HMI_PACKET_SIZE];
            #endregion

            if (g_bReConnect == true || IsDeviceConnect())
            {
                RetVal = HMI_SetInfo((byte)CMD.HMI_SEND_FILE_DATA_START, nNumberOfBytesToWrite, GetBuffer);
                #region write data.

                int i = 0;
                // Each packet carries a leading byte plus up to 1023 data bytes and is zero-padded
                // by the clear, so 2500 bytes go out as 1023, 1023 and 454.
                while (i < nNumberOfBytesToWrite)
                {
                    Array.Clear(ucSendBuffer, 0, ucSendBuffer.Length);

                    int length = (int)(nNumberOfBytesToWrite - i);
                    if (length > (HMI_PACKET_SIZE - 1)) length = (HMI_PACKET_SIZE - 1);

                    // Data packets start with 0x02, whereas the command frames built by
                    // WriteOutputReport start with 1.
                    ucSendBuffer[0] = 0x02;
                    Array.Copy(lpBuffer, i, ucSendBuffer, 1, length);

                    i += length;

                    RetVal &= (ulong)HID_Basic.WriteDeviceOutput(device, ucSendBuffer, (ulong)ucSendBuffer.Length) == 1 ? true : false;

                    // A failed packet returns at once, and no end command is sent on this path.
                    if (!RetVal)     //fail
                    {
                        GetBuffer = null;
                        ucSendBuffer = null;
                        return false;
                    }
                }
                #endregion
            }
            // Both outcomes close the transfer with the end command; on failure the flag is
            // cleared first, so the next transfer checks the device by enumeration again.
            if (!RetVal)     //fail
            {
                g_bReConnect = false;
                HMI_EndSendData();
                GetBuffer = null;
                ucSendBuffer = null;
                return false;
            }
            else
            {
                HMI_EndSendData();
                GetBuffer = null;
                ucSendBuffer = null;
                return true;            //success
            }

        }
        /// <summary>
        /// Sends HMI_SEND_FILE_DATA_END with zero length; HMI_StartSendData ignores this result and
        /// reports only the outcome of the data writes.
        /// </summary>
        private bool HMI_EndSendData()
        {
            bool RetVal = false;

            Byte[] GetBuffer = new Byte[HidDataLength - 1 - SIZE_OF_CMD_PACKET];

            if (g_bReConnect == true || IsDeviceConnect())
            {
                RetVal = HMI_SetInfo((byte)CMD.HMI_SEND_FILE_DATA_END, 0, GetBuffer);
            }
            GetBuffer = null;
            if (RetVal == false)
            {
                g_bReConnect = false;
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// Returns the whole file and its length. Any exception, including a file longer than the
        /// int range allows, gives false with a 1-byte placeholder buffer and a length of 0.
        /// </summary>
        private bool GetFileBuffer(string fileName, out byte[] fileBuffer, out int fileLength)
        {
            bool result = true;

            fileLength = 0;
            fileBuffer = new Byte[1];

            try
            {
                FileStream fs1 = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                BinaryReader br1 = new BinaryReader(fs1);

                fileLength = Convert.ToInt32(fs1.Length);                              //general file stream info
                fileBuffer = br1.ReadBytes(Convert.ToInt32(fs1.Length));               //data

                br1.Close();
                fs1.Close();
            }
            catch
            {
                result = false;
            }

            return result;
        }
        #endregion
        #region Custom'APIS'
        //6.1 SwitchBanner
        internal bool SwitchMode_Banner(int style, int bannerDirection, int fanDirection, int speed, string bannerfileName, string backgroundfileName = "")
        {
            // Sends the style as the single screen byte of Banner mode, waits 100 ms, then uploads
            // and plays the banner text image.
            bool result = true;
            Byte[] screenSwitch = new Byte[1];
            byte count = 0;
            
            screenSwitch[0] = (byte)style;
            result &= SetDisplayMode((byte)enum_Modes.Banner, count, 1, screenSwitch);

            Thread.Sleep(100);
            result &= UploadBannerWords(bannerDirection, fanDirection, speed, bannerfileName);

            screenSwitch = null;
            return result;
        }
        private bool UploadBannerWords(int bannerDirection, int fanDirection, int speed, string fileName)
        {
            // Chooses among four nodes: R0 or R2 for fan direction 0 or 180, R1 or R3 for 90 or
            // 270, taking the second of each pair when bannerDirection is nonzero; any other fan
            // direction keeps R0. Only png files pass.
            string fileExtension = Path.GetExtension(fileName);
            string nodeName = "M2-S0-O-R0" + fileExtension;

            if (fanDirection == 0 || fanDirection == 180)
            {
                if (bannerDirection == 0)
                {
                    nodeName = "M2-S0-O-R0" + fileExtension;
                }
                else
                {
                    nodeName = "M2-S0-O-R2" + fileExtension;
                }
            }
            else if (fanDirection == 90 || fanDirection == 270)
            {
                if (bannerDirection == 0)
                {
                    nodeName = "M2-S0-O-R1" + fileExtension;
                }
                else
                {
                    nodeName = "M2-S0-O-R3" + fileExtension;
                }
            }

            if (!fileExtension.Contains(".png"))
            {
                return false;
            }

            // After a one-second pause the node is played at 200,200, with the banner direction
            // and speed each cut to one byte.
            bool result = UpdateFile(fileName, nodeName);
            Thread.Sleep(1000);
            return result & PlayMediaNode(nodeName, 200, 200, (byte)bannerDirection, (byte)speed);
        }
        internal bool UploadBannerBackground(string fileName, int direction)
        {
            // Accepts exactly ".mp4" or ".png". Directions 0 and 180 write the R6 node and 90 and
            // 270 the R7 node; any other direction sends nothing and still returns true.
            bool retVal = true;

            string fileExtension = Path.GetExtension(fileName);
            if (!(fileExtension == ".mp4" || fileExtension == ".png"))
            {
                return false;
            }

            if (direction == 0 || direction == 180)
            {
                retVal &= UpdateFile(fileName, "M2-S0-V-R6" + fileExtension);
            }
            else if (direction == 90 || direction == 270)
            {
                retVal &= UpdateFile(fileName, "M2-S0-V-R7" + fileExtension);
            }

            return retVal;
        }
        #endregion

        #region bios

        //[ Output Input]
        private const int SIZE_OF_CMD_PACKET = 8;
        /// <summary>
        /// Builds a 63-byte frame: two fixed header bytes, the command code, a zero byte, DATA_LEN
        /// as a little-endian 32-bit value, then the parameter bytes from offset 8. DATA_LEN is
        /// written as given and does not have to equal the size of the parameter buffer.
        /// </summary>
        private bool HMI_SetInfo(byte CMD_CODE, UInt32 DATA_LEN, byte[] parameter)
        {
            bool RetVal = false;
            Byte[] Data = new Byte[HidDataLength - 1];
            // More than 55 parameter bytes cannot fit after the 8-byte header and are rejected
            // before anything is written.
            if (parameter.Length + SIZE_OF_CMD_PACKET > HidDataLength - 1)
            {

                return false;
            }

            Data[0] = 0x6B;
            Data[1] = 0x5A;
            Data[2] = CMD_CODE;
            Data[3] = 0x00;
            Data[4] = (byte)((DATA_LEN & 0x000000ff) >> 0);
            Data[5] = (byte)((DATA_LEN & 0x0000ff00) >> 8);
            Data[6] = (byte)((DATA_LEN & 0x00ff0000) >> 16);
            Data[7] = (byte)((DATA_LEN & 0xff000000) >> 24);
            Array.Copy(parameter, 0, Data, SIZE_OF_CMD_PACKET, parameter.Length);

            RetVal = this.WriteOutputReport(Data, (UInt32)(Data.Length));
            Data = null;

            return RetVal;
        }
        /// <summary>
        /// Reads one input report and checks the same two header bytes; a mismatch returns false
        /// with code and length left at zero. Bytes 8 to 63 of the report land in the first 56
        /// bytes of a 64-byte parameter array.
        /// </summary>
        private bool HMI_GetInfo(out Byte CMD_CODE, out uint DATA_LEN, out Byte[] parameter)
        {
            bool RetVal = false;
            CMD_CODE = 0;
            DATA_LEN = 0;
            parameter = new Byte[HidDataLength];
            Byte[] Data;

            RetVal = this.ReadInputReport(out Data);
            if (Data[0] != 0x6B || Data[1] != 0x5A)
            {
                return false;
            }

            CMD_CODE = Data[2];
            DATA_LEN = (uint)(Data[4] + (Data[5] << 8) + (Data[6] << 16) + (Data[7] << 24));
            Array.Copy(Data, 8, parameter, 0, parameter.Length - 8);

            return RetVal;
        }

        /// <summary>
        /// Places report ID 1 before the 63-byte frame and always writes 64 bytes; the buffer is
        /// cleared first, so a shorter frame leaves zeros behind it.
        /// </summary>
        private bool WriteOutputReport(byte[] Data, uint length)
        {
            bool RetVal = false;

            lock (HidLock)
            {
                Array.Clear(OutputReportBuffer, 0, HidDataLength);
                OutputReportBuffer[0] = 1;
                Array.Copy(Data, 0, OutputReportBuffer, 1, length);
                RetVal = HID_Basic.SetOutputReport(device, OutputReportBuffer, 64) == 1;
            }

            return RetVal;
        }
        /// <summary>
        /// Requests report ID 1 and copies the whole 64-byte buffer out inside the lock, so the
        /// caller gets its own copy.
        /// </summary>
        private bool ReadInputReport(out byte[] Data)
        {
            bool RetVal = false;
            Data = new Byte[HidDataLength];

            lock (HidLock)
            {
                InputReportBuffer[0] = 1;

                RetVal = HID_Basic.GetInputReport(device, InputReportBuffer, 64) == 1 ? true : false;

                Array.Copy(InputReportBuffer, 0, Data, 0, Data.Length);
            }
            return RetVal;
        }

        #endregion

        #region Timer
        /// <summary>
        /// Runs every 5 seconds. If the open handle still reports a supported vendor ID it does
        /// nothing; otherwise, if a supported device is enumerated, Init reopens it, which also
        /// restarts both timers.
        /// </summary>
        public void Timer_ReConnect_Task(object obj)
        {
            bool b;
            ushort Wvid = 0, Wpid = 0, rev = 0;

            //get VID in runtime
            b = (HID_Basic.GetAttributes(device, ref Wvid, ref Wpid, ref rev) == 1);
            if (b)
            {
                if (Wvid == (ushort)SupportList_VID.VID || Wvid == (ushort)SupportList_VID.VID_7D26)
                {
                    return;
                }
            }

            if (IsDeviceConnect())
            {
                Init();
            }
        }
        /// <summary>
        /// Replaces any earlier reconnect timer with one that first fires after 5 s and then every
        /// 5 s.
        /// </summary>
        public void Timer_ReConnect_Start()
        {
            if (Timer_5s != null)
            {
                Timer_5s.Dispose();
            }

            callback = new TimerCallback(Timer_ReConnect_Task);

            //timer_5s, 延時5000ms再call back
            Timer_5s = new System.Threading.Timer(callback, null, 5000, 5000);
        }
        /// <summary>
        /// Halts and disposes the timer but keeps the reference; a later Start disposes it again
        /// before creating a new one.
        /// </summary>
        public void Timer_ReConnect_Stop()
        {
            if (Timer_5s != null)
            {
                Timer_5s.Change(Timeout.Infinite, Timeout.Infinite);
                Timer_5s.Dispose();
            }
        }
        /// <summary>
        /// Returns true when the handle answers with a supported vendor ID; otherwise it falls back
        /// to enumeration, so true can also mean a device is present while the handle is stale.
        /// </summary>
        public bool IsHandleAvailable()
        {
            bool b;
            ushort Wvid = 0, Wpid = 0, rev = 0;

            //get VID in runtime
            b = (HID_Basic.GetAttributes(device, ref Wvid, ref Wpid, ref rev) == 1);
            if (b)
            {
                if (Wvid == (ushort)SupportList_VID.VID || Wvid == (ushort)SupportList_VID.VID_7D26)
                {
                    return true;
                }
            }

            return IsDeviceConnect();
        }
        /// <summary>
        /// Resyncs the clock every minute in 24-hour format while the handle reads back attributes.
        /// Access to the shared report buffers is serialised with other commands.
        /// </summary>
        public void Timer_ClockSync_Task(object obj)
        {
            bool b;
            ushort Wvid = 0, Wpid = 0, rev = 0;

            //get VID in runtime
            b = (HID_Basic.GetAttributes(device, ref Wvid, ref Wpid, ref rev) == 1);
            // Only the success of the attributes read is checked here; unlike the reconnect task,
            // the vendor ID is not compared.
            if (b)
            {
                // The outer lock keeps both time commands together, and the locks inside
                // WriteOutputReport re-enter it on the same thread.
                lock (HidLock)
                {
                    Sync_ClockTime((int)enum_HourFormat.Hour_24);
                }
            }
        }
        /// <summary>
        /// Replaces any earlier sync timer with one that first fires after 60 s and then every 60
        /// s.
        /// </summary>
        public void Timer_ClockSync_Start()
        {
            if (Timer_ClockSync != null)
            {
                Timer_ClockSync.Dispose();
            }

            callback_ClockSync = new TimerCallback(Timer_ClockSync_Task);

            //timer_1min, 延時1min再call back
            Timer_ClockSync = new System.Threading.Timer(callback_ClockSync, null, 60000, 60000);
        }
        /// <summary>
        /// Unlike Timer_ReConnect_Stop, this clears the reference after disposing, so a later Start
        /// skips the dispose step.
        /// </summary>
        public void Timer_ClockSync_Stop()
        {
            if (Timer_ClockSync != null)
            {
                Timer_ClockSync.Change(Timeout.Infinite, Timeout.Infinite);
                Timer_ClockSync.Dispose();
                Timer_ClockSync = null;
                Thread.Sleep(1);
            }
        }
        /// <summary>
        /// The callback delegates are kept in fields next to the timers they drive.
        /// </summary>
        private System.Threading.TimerCallback callback;//ReConnect
        private System.Threading.Timer Timer_5s;

        private System.Threading.TimerCallback callback_ClockSync;//ClockSyncc
        private System.Threading.Timer Timer_ClockSync;
        #endregion

    }
}
