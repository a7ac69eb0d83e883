/*
 * Controls an HID-attached LCD device. It finds and opens the first supported vendor/product pair
 * and reads firmware info, then switches display modes, uploads image and video files into named
 * slots on the device, and pushes host readings, time and weather. Every command is framed by
 * HMI_SetInfo as a 63-byte block ('k','Z', command, 32-bit declared length, parameters) and sent
 * by WriteOutputReport as a 64-byte report; replies come back through ReadInputReport and
 * HMI_GetInfo. Uploads follow a fixed order: HMI_SendFileNode announces name and size,
 * HMI_StartSendData streams 1024-byte packets, and HMI_EndSendData closes the transfer.
 * m_DeviceLock guards the shared buffers and keeps an upload together, while timers started by
 * Init re-run Init every 5 s if the handle stops answering and resync the clock every 60 s.
 */
using System;
using System.IO;
using LorsaRo;
using System.Reflection;

namespace ZalvoLia
{
    class Class_CoreliquidS360_DeviceControl
    {
        #region Definition
        /// <summary>
        /// Native handle from HID_Basic.openMyDevice_Read; IntPtr.Zero means nothing is open. Init
        /// overwrites it, and CloseDevice resets it only when the close call reports 1. Every
        /// report read or write uses it as it stands.
        /// </summary>
        private IntPtr device = IntPtr.Zero;
        /// <summary>
        /// Set by Init to the pair that opened. Both IDs are zeroed at the start of Init, so they
        /// stay 0 after a failed search.
        /// </summary>
        internal ushort VID_Current = 0;
        internal ushort PID_Current = 0;
        /// <summary>
        /// Last firmware word parsed by GetDeviceInfo; only a reply with the expected code and
        /// length updates it.
        /// </summary>
        internal UInt32 FwVersion_Current = 0;
        /// <summary>
        /// Set by Init from the combined ID; an ID matching no known branch leaves the previous
        /// name.
        /// </summary>
        internal String ModelName_Current = "";
        /// <summary>
        /// Gates hardware-monitor entries 13 and 14. Init sets it by comparing the low byte of the
        /// firmware word with a per-model threshold, and SwitchMode_HWMonitor zeroes those entries
        /// when it is false.
        /// </summary>
        internal bool IsSupportHwm1314 = false;
        /// <summary>
        /// Size of one HID report. Command frames are one byte shorter because WriteOutputReport
        /// puts a 0x01 prefix in front.
        /// </summary>
        private const int HidDataLength = 64;
        private String ImagePath = "C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD";
        /// <summary>
        /// Folder next to the running assembly; UploadVideo reads black.mp4 from here.
        /// </summary>
        private String SwapImagePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images_75B6\\";
        /// <summary>
        /// Buffers shared by all callers; WriteOutputReport and ReadInputReport touch them only
        /// inside m_DeviceLock.
        /// </summary>
        private Byte[] OutputReportBuffer = new Byte[HidDataLength];
        private Byte[] InputReportBuffer = new Byte[HidDataLength];
        /// <summary>
        /// C# lock is reentrant for the same thread. UpdateFile, SaveSetting and SaveMode can
        /// therefore hold it across a whole upload while the nested WriteOutputReport calls take it
        /// again. This keeps the clock-sync timer from slipping its frames between a node
        /// announcement and the data packets.
        /// </summary>
        private readonly object m_DeviceLock = new object();

        /// <summary>
        /// Latest host readings sent by SendHostHWMonitorInfo. Only the low 16 bits of each reach
        /// the device, so -1 goes out as 0xFFFF and 70000 as 4464.
        /// </summary>
        public int iCpu_Freq;
        public int iCpu_Temp;
        public int iGpu_Freq;
        public int iGpu_Usage;
        public int iPump_Fan;
        public int iRaditor_Fan;
        public int iWator_Block_Fan;
        public int iPSU_Fan;
        public int iLiquid_Temp;
        public int iFps;
        public int iPsu_Temp;
        public int iPsu_OutputWattage;
        public int iPsu_Efficiency;
        public int iCpu_Usage;
        public int iGpu_Temp;

        /// <summary>
        /// Command codes placed in byte 2 of each frame. Each reply code is its request code plus
        /// one; for example, GET_DEV_INFO 0x14 is answered by 0x15.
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
        };

        /// <summary>
        /// Declared lengths written into bytes 4–7 of the frame header. The _R entries are the
        /// lengths that GetDeviceID and GetDeviceInfo require in a reply before they use its data.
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
        /// HMI_StartSendData sets byte 0 of each packet to 2, which leaves 1023 bytes of file data
        /// per packet.
        /// </summary>
        private const int HMI_PACKET_SIZE = 1024; //packet_size for transmitting a file to device
        #endregion

        /// <summary>
        /// Tries every SupportList_VID value with every SupportList value (two by two, four pairs)
        /// and stops at the first pair HID_Basic counts as present. True means a supported device
        /// enumerates, not that this instance holds an open handle.
        /// </summary>
        internal static bool IsDeviceConnect()
        {
            int connectCount = 0;
            foreach (int vid in Enum.GetValues(typeof(SupportList_VID)))
            {
                foreach (int pid in Enum.GetValues(typeof(SupportList)))
                {
                    connectCount = HID_Basic.IsDeviceConnect_Number((ushort)vid, (ushort)pid, 0, 0);
                    if (connectCount >= 1)
                        break;
                }
                if (connectCount >= 1)
                {
                    break;
                }
            }
            return (connectCount >= 1);
        }

        #region Common API

        /// <summary>
        /// Opens the first supported pair that yields a handle, reads firmware info, records IDs
        /// and model, and starts both timers. It returns false, with VID_Current and PID_Current
        /// left at 0, when no pair opens.
        /// </summary>
        internal Boolean Init()
        {
            VID_Current = 0;
            PID_Current = 0;
            foreach (int vid in Enum.GetValues(typeof(SupportList_VID)))
            {
                foreach (int pid in Enum.GetValues(typeof(SupportList)))
                {
                    device = HID_Basic.openMyDevice_Read((ushort)vid, (ushort)pid, 0, 0, 1);
                    if (device != IntPtr.Zero)
                    {
                        UInt32 FwVer, backLight, lcmDir, statusCode = 0;
                        // The result is not checked: if the reply is rejected, FwVer stays 0,
                        // every threshold below fails and IsSupportHwm1314 ends up false.
                        GetDeviceInfo(out FwVer, out backLight, out lcmDir, out statusCode);

                        VID_Current = (ushort)vid;
                        PID_Current = (ushort)pid;
                        // Eight uppercase hex digits, vendor then product; VID 0x0DB0 with PID
                        // 0x75B6 gives "0DB075B6". An ID matching none of the branches leaves
                        // ModelName_Current and IsSupportHwm1314 as they were.
                        String LID = VID_Current.ToString("X4") + PID_Current.ToString("X4");
                        if (LID == "0DB075B6")
                        {
                            ModelName_Current = "S280";
                            // Only the low byte of the firmware word counts. 0x0000020A has low
                            // byte 0x0A and passes a 0x0A threshold; 0x00000109 does not.
                            IsSupportHwm1314 = ((FwVer & 0xff) >= 0x0A) ? true : false;
                        }
                        else if (LID == "0DB09BA6")
                        {
                            ModelName_Current = "S360";
                            IsSupportHwm1314 = ((FwVer & 0xff) >= 0x0A) ? true : false;
                        }
                        else if (LID == "14629BA6")
                        {
                            ModelName_Current = "S360(MEG)";
                            IsSupportHwm1314 = ((FwVer & 0xff) >= 0x07) ? true : false;
                        }
                        else if (LID == "0DB05259")
                        {
                            ModelName_Current = "X360";
                            IsSupportHwm1314 = ((FwVer & 0xff) >= 0x03) ? true : false;
                        }
                        else if (LID == "0DB0C7B2")
                        {
                            ModelName_Current = "X240";
                            IsSupportHwm1314 = ((FwVer & 0xff) >= 0x03) ? true : false;
                        }

                        // Timer_ReConnect_Start stops any earlier reconnect timer and
                        // Timer_ClockSync_Start disposes any earlier clock timer. Calling Init
                        // again, as the reconnect task does, therefore never stacks timers.
                        Timer_ReConnect_Start();

                        Timer_ClockSync_Start();

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Stops the reconnect timer first so it cannot re-run Init during the close. If
        /// HID_Basic.CloseDevice does not return 1, the old handle stays in device and false is
        /// returned.
        /// </summary>
        public Boolean CloseDevice()
        {
            Timer_ReConnect_Stop();
            if (HID_Basic.CloseDevice(device) == 1)
            {
                device = IntPtr.Zero;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sends GET_DEV_ID with four zero parameter bytes, then reads one input report. A reply
        /// whose code is not GET_DEV_ID_R or whose declared length is not 4 gives false with both
        /// outputs 0. Otherwise the ID is the first two parameter bytes of the reply.
        /// </summary>
        public Boolean GetDeviceID(out Byte id_Low, out Byte id_High)
        {
            Boolean isSuccessful = false;
            id_Low = id_High = 0;

            Byte[] parameter = new Byte[4];

            isSuccessful = HMI_SetInfo((Byte)CMD.GET_DEV_ID, (UInt32)CMD_LENGTH.GET_DEV_ID_LENGTH, parameter);

            Byte CMD_CODE = 0x00;
            UInt32 DATA_LEN = 0x00;
            byte[] Buffer;

            isSuccessful &= HMI_GetInfo(out CMD_CODE, out DATA_LEN, out Buffer);
            // This check runs even when the write or read failed. HMI_GetInfo leaves the code at 0
            // when the frame header does not match, so that case also lands here.
            if ((CMD_CODE != (byte)CMD.GET_DEV_ID_R) || (DATA_LEN != (UInt32)CMD_LENGTH.GET_DEV_ID_R_LENGTH))
            {
                parameter = null;
                return false;
            }
            id_Low = Buffer[0];//id_Low
            id_High = Buffer[1];//id_High
            parameter = null;
            return isSuccessful;
        }

        public Boolean GetDeviceInfo(out UInt32 fwVer, out UInt32 backLight, out UInt32 lcmDir, out UInt32 statusCode)
        {
            Boolean isSuccessful = false;
            fwVer = 0x0; backLight = 0x0; lcmDir = 0x0; statusCode = 0x0;

            Byte[] parameter = new Byte[4];
            isSuccessful = HMI_SetInfo((Byte)CMD.GET_DEV_INFO, (UInt32)CMD_LENGTH.GET_DEV_INFO_LENGTH, parameter);

            Byte CMD_CODE = 0x00;
            UInt32 DATA_LEN = 0x00;
            byte[] Buffer;

            isSuccessful &= HMI_GetInfo(out CMD_CODE, out DATA_LEN, out Buffer);
            if ((CMD_CODE != (byte)CMD.GET_DEV_INFO_R) || (DATA_LEN != (UInt32)CMD_LENGTH.GET_DEV_INFO_R_LENGTH))
            {
                parameter = null;
                return false;
            }
            // Bytes 0–3, 4–7 and 8–11 of the 16-byte reply are little-endian words for firmware,
            // backlight and LCM direction. For example, bytes 0A 00 01 00 give fwVer 0x0001000A.
            fwVer = Buffer[0] + ((UInt32)Buffer[1] << 8) + ((UInt32)Buffer[2] << 16) + ((UInt32)Buffer[3] << 24);
            backLight = Buffer[4] + ((UInt32)Buffer[5] << 8) + ((UInt32)Buffer[6] << 16) + ((UInt32)Buffer[7] << 24);
            lcmDir = Buffer[8] + ((UInt32)Buffer[9] << 8) + ((UInt32)Buffer[10] << 16) + ((UInt32)Buffer[11] << 24);

            FwVersion_Current = fwVer;

            parameter = null;
            return isSuccessful;
        }

        public Boolean SetBackLight(Int32 brightness)
        {
            // Out-of-range values return false without writing. A value of 75 is sent as 4B 00 00
            // 00.
            if (brightness < 0) return false; //Minimum Backlight values is 0. Maximum Backlight values is 100
            if (brightness > 100) return false;

            Byte[] parameter = new Byte[4];
            parameter[0] = (byte)((brightness >> 0) & 0xFF);
            parameter[1] = (byte)((brightness >> 8) & 0xFF);
            parameter[2] = (byte)((brightness >> 16) & 0xFF);
            parameter[3] = (byte)((brightness >> 24) & 0xFF);
            Boolean result = HMI_SetInfo((byte)CMD.SET_LCM_BACKLIGHT, (UInt32)CMD_LENGTH.SET_LCM_BACKLIGHT_LENGTH, parameter);

            parameter = null;
            return result;
        }

        /// <summary>
        /// Sets the LCM direction (0, 90, 180, 270)
        /// </summary>
        /// <param name="direction">Direction in degrees.</param>
        public Boolean SetLcmDir(Int32 direction)
        {
            // Any other angle returns false before anything is sent. 270 = 0x10E is sent as 0E 01
            // 00 00.
            switch (direction)
            {
                case 0:
                case 90:
                case 180:
                case 270:
                    Byte[] parameter = new Byte[4];
                    parameter[0] = (byte)((direction >> 0) & 0xFF);
                    parameter[1] = (byte)((direction >> 8) & 0xFF);
                    parameter[2] = (byte)((direction >> 16) & 0xFF);
                    parameter[3] = (byte)((direction >> 24) & 0xFF);
                    Boolean result = HMI_SetInfo((byte)CMD.SET_LCM_DIR, (UInt32)CMD_LENGTH.SET_LCM_DIR_LENGTH, parameter);
                    parameter = null;
                    return result;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Sava current setting for next power on.
        /// </summary>
        public Boolean SaveSetting()
        {
            // Saving works as a file upload: a node named HMI_FW_Setting.ini is announced with
            // length 3, then the three bytes below are streamed. All of it runs under
            // m_DeviceLock, so no other frame interleaves.
            lock (m_DeviceLock)
            {
                Boolean isSuccessful = false;
                Byte[] pbFindHWMonitor = new Byte[] { 0x4D, 0x53, 0x49 };

                String WFileName = "HMI_FW_Setting.ini";
                // HMI_SendFileNode declares 4 plus the 18 name bytes, 22 in total.
                isSuccessful = HMI_SendFileNode(pbFindHWMonitor.Length, WFileName);

                if (isSuccessful == false)
                    return false;

                isSuccessful = HMI_StartSendData(pbFindHWMonitor, (System.UInt32)pbFindHWMonitor.Length);

                pbFindHWMonitor = null;
                if (isSuccessful == false)
                    return false;

                return isSuccessful;
            }
        }

        /// <summary>
        /// Same upload sequence as SaveSetting with node HMI_FW_Mode.ini. A failed announcement
        /// returns before any data is sent.
        /// </summary>
        public Boolean SaveMode()
        {
            lock (m_DeviceLock)
            {
                Boolean isSuccessful = false;
                Byte[] pbPlayList = new Byte[] { 0x4D, 0x53, 0x49 };

                String WFileName1 = "HMI_FW_Mode.ini";
                isSuccessful = HMI_SendFileNode(pbPlayList.Length, WFileName1);

                if (isSuccessful == false)
                {
                    pbPlayList = null;
                    return false;
                }
                isSuccessful = HMI_StartSendData(pbPlayList, (System.UInt32)pbPlayList.Length);

                pbPlayList = null;
                if (isSuccessful == false)
                    return false;

                return isSuccessful;
            }
        }

        /// <summary>
        /// Reset MCU.
        /// </summary>
        public Boolean ResetMCU()
        {
            // The value 1 is sent as 01 00 00 00 with the SET_LCM_RESET code. Only the write
            // result is returned; no reply is read.
            int iParameter = 1;
            Byte[] parameter = new Byte[4];
            parameter[0] = (byte)((iParameter >> 0) & 0xFF);
            parameter[1] = (byte)((iParameter >> 8) & 0xFF);
            parameter[2] = (byte)((iParameter >> 16) & 0xFF);
            parameter[3] = (byte)((iParameter >> 24) & 0xFF);
            Boolean result = HMI_SetInfo((Byte)CMD.SET_LCM_RESET, (UInt32)CMD_LENGTH.SET_LCM_RESET_LENGTH, parameter);
            parameter = null;
            return result;
        }

        /// <summary>
        /// Packs the fifteen public readings in enum_HWMonitorInfo order as 16-bit little-endian
        /// pairs in bytes 0–29; bytes 30–31 stay 0. For example, iCpu_Freq = 4500 (0x1194) fills
        /// bytes 0–1 with 94 11, and iCpu_Temp = 65 fills bytes 2–3 with 41 00.
        /// </summary>
        public Boolean SendHostHWMonitorInfo()
        {
            Byte[] parameter = new Byte[32];
            int[] values = new int[]
            {
                iCpu_Freq, iCpu_Temp, iGpu_Freq, iGpu_Usage, iPump_Fan,
                iRaditor_Fan, iWator_Block_Fan, iPSU_Fan, iLiquid_Temp, iFps,
                iPsu_Temp, iPsu_OutputWattage, iPsu_Efficiency, iCpu_Usage, iGpu_Temp
            };
            for (int i = 0; i < values.Length; ++i)
            {
                parameter[i * 2] = (byte)(values[i] & 0xFF);
                parameter[i * 2 + 1] = (byte)((values[i] >> 8) & 0xFF);
            }
            Boolean result = HMI_SetInfo((byte)CMD.SEND_HOST_CPU_INFO, (UInt32)CMD_LENGTH.SEND_HOST_CPU_INFO_LENGTH, parameter);

            parameter = null;
            values = null;
            return result;
        }

        /// <summary>
        /// Uses the same command code as SendHostHWMonitorInfo but a different layout: three 32-bit
        /// words in host byte order in bytes 0–11, then zeros up to 32 bytes.
        /// </summary>
        public Boolean SendHostCpuInfo(UInt32 usage, UInt32 temperature, UInt32 frequency)
        {
            Byte[] parameter = new Byte[32];
            Array.Copy(BitConverter.GetBytes(usage), 0, parameter, 0, 4);
            Array.Copy(BitConverter.GetBytes(temperature), 0, parameter, 4, 4);
            Array.Copy(BitConverter.GetBytes(frequency), 0, parameter, 8, 4);
            Boolean result = HMI_SetInfo((byte)CMD.SEND_HOST_CPU_INFO, (UInt32)CMD_LENGTH.SEND_HOST_CPU_INFO_LENGTH, parameter);

            parameter = null;
            return result;
        }

        public Boolean SendHostFanSpeed(UInt32 speed)
        {
            // The four bytes of speed, in host byte order, are the whole parameter.
            Byte[] parameter = BitConverter.GetBytes(speed);
            Boolean result = HMI_SetInfo((byte)CMD.SEND_HOST_FAN_SPEED, (UInt32)CMD_LENGTH.SEND_HOST_FAN_SPEED_LENGTH, parameter);

            parameter = null;
            return result;
        }

        public Boolean SendHostFps(UInt32 fps)
        {
            Byte[] parameter = BitConverter.GetBytes(fps);
            Boolean result = HMI_SetInfo((byte)CMD.SEND_HOST_FPS, (UInt32)CMD_LENGTH.SEND_HOST_FPS_LENGTH, parameter);

            parameter = null;
            return result;
        }

        public Boolean SendHostGpuInfo(UInt32 usage, UInt32 temperature, UInt32 frequency)
        {
            // Twelve bytes: usage, temperature and frequency as 32-bit words in host byte order.
            Byte[] parameter = new Byte[12];
            Array.Copy(BitConverter.GetBytes(usage), 0, parameter, 0, 4);
            Array.Copy(BitConverter.GetBytes(temperature), 0, parameter, 4, 4);
            Array.Copy(BitConverter.GetBytes(frequency), 0, parameter, 8, 4);
            Boolean result = HMI_SetInfo((byte)CMD.SEND_HOST_GPU_INFO, (UInt32)CMD_LENGTH.SEND_HOST_GPU_INFO_LENGTH, parameter);

            parameter = null;
            return result;
        }
        #endregion

        #region HM software
        /// <summary>
        /// Order matches the values array in SendHostHWMonitorInfo and the screen indexes used by
        /// SwitchMode_HWMonitor. end equals 15, the entry count passed to SetDisplayMode.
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
            end,
        }

        /// <summary>
        /// Mode byte that SetDisplayMode writes at parameter[0].
        /// </summary>
        internal enum enum_Modes
        {
            HWmonitor = 0,
            Image,
            Banner,
            FactoryColorTest,
            FactoryLogoTest,
            Clock,
            Weather
        }

        /// <summary>
        /// Hour_24 is 1, the value the clock-sync timer passes to Sync_ClockTime.
        /// </summary>
        internal enum enum_HourFormat
        {
            Hour_12 = 0,
            Hour_24
        }

        internal enum enum_Screens
        {
            Pump_Fan = 0,
            Cpu_Freq,
            Cpu_Temp,
            Fps
        }

        /// <summary>
        /// SendHostWeather clamps its weather argument to this 0–3 range.
        /// </summary>
        internal enum enum_Weathers
        {
            Sunny = 0,
            Cloud,
            Rain,
            Snow,
        }

        /// <summary>
        /// Init and IsDeviceConnect try every value here with every SupportList value. The
        /// reconnect checks accept an open handle by VID alone.
        /// </summary>
        public enum SupportList_VID
        {
            VID = 0xdb0,
            VID_7D26 = 0x145A,
        }

        public enum SupportList
        {
            MS_6A04 = 0X75B6,
            MS_6A05 = 0X9BA6,
        }

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        public struct WeatherInfo
        {
            Byte[] city;
            Byte[] country;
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

        /// <summary>
        /// screenOnOff needs at least 15 entries, and an entry of 4 marks a screen that needs title
        /// and unit images. If any entry is 4, the display first switches to image slot 2 and the
        /// shared backgrounds and ten digit images are uploaded. Failures are ANDed into the result
        /// but never stop later steps.
        /// </summary>
        internal Boolean SwitchMode_HWMonitor(Byte ReflashTime, Byte[] screenOnOff)
        {
            Boolean isSuccessful = true;

            Boolean bNeedImage = false;
            String sBackgroundPath = ImagePath + "\\HWMonitor\\background\\";
            String sNumberPath = ImagePath + "\\HWMonitor\\number\\";
            String sTitlePath = ImagePath + "\\HWMonitor\\title\\";
            String sUnitPath = ImagePath + "\\HWMonitor\\unit\\";

            if (screenOnOff.Length < 15)
                return false;

            for (int i = 0; i < 15; ++i)
            {
                if (screenOnOff[i] == 4)
                {
                    bNeedImage = true;
                    break;
                }
            }

            // On firmware without the flag, the caller's array is changed in place: entries 13 and
            // 14 (Cpu_Usage, Gpu_Temp) become 0, but only when the array has exactly 15 entries.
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
                catch { };
            }

            if (bNeedImage)
            {
                isSuccessful &= SwitchMode_Image(2);

                // Each upload is followed by a 1 s pause. With images needed, this block alone
                // takes about 13 s, plus 2 s for each screen marked 4 in the loop below.
                System.Threading.Thread.Sleep(1000);
                isSuccessful &= UpdateFile(sBackgroundPath + "M0-S0-V-R0.png", "M0-S0-V-R0.png");
                System.Threading.Thread.Sleep(1000);
                isSuccessful &= UpdateFile(sBackgroundPath + "M0-S0-V-R1.png", "M0-S0-V-R1.png");
                System.Threading.Thread.Sleep(1000);

                for (int i = 0; i < 10; ++i)
                {
                    // Digit images are named M0-S0-O-R20.png through M0-S0-O-R29.png.
                    String msg = "M0-S0-O-R2" + i + ".png";
                    isSuccessful &= UpdateFile(sNumberPath + msg, msg);
                    System.Threading.Thread.Sleep(1000);
                }
            }

            for (int i = 0; i < 15; ++i)
            {
                // For example, screen 3 uploads M0-S3-O-R12.png as its title and M0-S3-O-R13.png
                // as its unit.
                String msg1 = "M0-S" + i + "-O-R12.png";
                String msg2 = "M0-S" + i + "-O-R13.png";
                if (screenOnOff[i] == 4)
                {
                    isSuccessful &= UpdateFile(sTitlePath + msg1, msg1);
                    System.Threading.Thread.Sleep(1000);
                    isSuccessful &= UpdateFile(sUnitPath + msg2, msg2);
                    System.Threading.Thread.Sleep(1000);
                }
            }

            // A count of 15 means only the first 15 entries are sent, even when the array is
            // longer.
            isSuccessful &= SetDisplayMode((byte)enum_Modes.HWmonitor, ReflashTime, (byte)enum_HWMonitorInfo.end, screenOnOff);

            return isSuccessful;
        }

        /// <summary>
        /// clockType picks which of five entries is set to 1 and must be below 5; hourFormat is 0
        /// or 1 as in enum_HourFormat. The device gets its time before the display mode changes.
        /// </summary>
        internal Boolean SwitchMode_Clock(int clockType, int hourFormat)
        {
            Boolean isSuccessful = true;
            if (clockType >= 5)
            {
                return false;
            }
            if (hourFormat > 1)
            {
                return false;
            }
            byte[] screenOnOff = new byte[5]; screenOnOff[clockType] = 1;
            byte ReflashTime = 0;

            DateTimeOffset now = DateTimeOffset.UtcNow;
            long unixTime = now.ToUnixTimeSeconds();
            // TimeSpan.Hours keeps only whole hours, so an offset of +5:30 is sent as 5 and -3:30
            // as -3.
            int jetLag = System.TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).Hours;
            isSuccessful &= SetDeviceTime(unixTime);
            isSuccessful &= SendHostTime(hourFormat, jetLag, unixTime);

            isSuccessful &= SetDisplayMode((byte)enum_Modes.Clock, ReflashTime, 5, screenOnOff);

            screenOnOff = null;
            return isSuccessful;
        }

        /// <summary>
        /// Sends the current Unix time and local offset without changing the display mode; the
        /// clock timer calls it every 60 s.
        /// </summary>
        internal Boolean Sync_ClockTime(int hourFormat)
        {
            Boolean isSuccessful = true;

            if (hourFormat > 1)
            {
                return false;
            }

            DateTimeOffset now = DateTimeOffset.UtcNow;
            long unixTime = now.ToUnixTimeSeconds();
            int jetLag = System.TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).Hours;
            isSuccessful &= SetDeviceTime(unixTime);
            isSuccessful &= SendHostTime(hourFormat, jetLag, unixTime);

            return isSuccessful;
        }

        /// <summary>
        /// Only the low 32 bits of the Unix time are sent, little-endian.
        /// </summary>
        private Boolean SetDeviceTime(Int64 unixTime)
        {
            Byte[] parameter = new Byte[4];
            parameter[0] = (byte)((unixTime) & 0xFF);
            parameter[1] = (byte)((unixTime >> 8) & 0xFF);
            parameter[2] = (byte)((unixTime >> 16) & 0xFF);
            parameter[3] = (byte)((unixTime >> 24) & 0xFF);
            Boolean result = HMI_SetInfo((Byte)CMD.SET_DEV_TIME, (UInt32)CMD_LENGTH.SET_DEV_TIME_LENGTH, parameter);
            parameter = null;
            return result;
        }

        /// <summary>
        /// 12-byte layout: hourFormat as a 32-bit little-endian word, jetLag as a 32-bit float in
        /// host byte order, then the low 32 bits of the Unix time. An offset of 8 hours becomes the
        /// float 8.0 (0x41000000).
        /// </summary>
        private Boolean SendHostTime(int hourFormat, float jetLag, Int64 unixTime)
        {
            byte[] bytes = BitConverter.GetBytes(jetLag);
            Byte[] parameter = new Byte[4 + 4 + 4];
            parameter[0] = (byte)(hourFormat >> 0 & 0xFF);
            parameter[1] = (byte)(hourFormat >> 8 & 0xFF);
            parameter[2] = (byte)(hourFormat >> 16 & 0xFF);
            parameter[3] = (byte)(hourFormat >> 24 & 0xFF);
            parameter[4] = bytes[0];
            parameter[5] = bytes[1];
            parameter[6] = bytes[2];
            parameter[7] = bytes[3];
            parameter[8] = (byte)((unixTime) & 0xFF);
            parameter[9] = (byte)((unixTime >> 8) & 0xFF);
            parameter[10] = (byte)((unixTime >> 16) & 0xFF);
            parameter[11] = (byte)((unixTime >> 24) & 0xFF);
            Boolean result = HMI_SetInfo((Byte)CMD.SEND_HOST_TIME, (UInt32)CMD_LENGTH.SEND_HOST_TIME_LENGTH, parameter);
            parameter = null;
            bytes = null;
            return result;
        }

        internal Boolean SwitchMode_Weather()
        {
            // Weather mode uses a single screen entry set to 1 and no slide show.
            Byte[] screenOnOff = new Byte[1];
            screenOnOff[0] = 1;
            Byte slideShow = 0x00;

            Boolean result = SetDisplayMode((byte)enum_Modes.Weather, slideShow, 0x01, screenOnOff);

            screenOnOff = null;
            return result;
        }

        /// <summary>
        /// Each input is clamped before packing: temperature to -99..999, humidity and
        /// precipitation to 0..999, weather to 0..3. A temperature of 1200, for example, is sent as
        /// 999.
        /// </summary>
        public Boolean SendHostWeather(float temperature, Int16 humidity, float probabilityPrecipitation, Int16 weather)
        {
            if (temperature < -99)
                temperature = -99;
            if (temperature > 999)
                temperature = 999;
            if (humidity < 0)
                humidity = 0;
            if (humidity > 999)
                humidity = 999;
            if (probabilityPrecipitation < 0)
                probabilityPrecipitation = 0;
            if (probabilityPrecipitation > 999)
                probabilityPrecipitation = 999;
            if (weather < 0)
                weather = 0;
            if (weather > 3)
                weather = 3;

            // 50 bytes, matching SEND_HOST_WEATHER_LENGTH: temperature float at 28, humidity Int16
            // at 42, precipitation float at 44, weather Int16 at 48. Bytes 0–27 and 32–41 stay
            // zero.
            Byte[] parameter = new Byte[28 + 4 + 4 + 2 + 4 + 2 + 4 + 2];
            Byte[] temperatureBytes = BitConverter.GetBytes(temperature);
            Byte[] humidityBytes = BitConverter.GetBytes(humidity);
            Byte[] probabilityPrecipitationBytes = BitConverter.GetBytes(probabilityPrecipitation);
            Byte[] weatherBytes = BitConverter.GetBytes(weather);

            Array.Copy(temperatureBytes, 0, parameter, 28, temperatureBytes.Length);
            Array.Copy(humidityBytes, 0, parameter, 28 + 4 + 4 + 2 + 4, humidityBytes.Length);
            Array.Copy(probabilityPrecipitationBytes, 0, parameter, 28 + 4 + 4 + 2 + 4 + 2, probabilityPrecipitationBytes.Length);
            Array.Copy(weatherBytes, 0, parameter, 28 + 4 + 4 + 2 + 4 + 2 + 4, weatherBytes.Length);
            Boolean result = HMI_SetInfo((byte)CMD.SEND_HOST_WEATHER, (UInt32)CMD_LENGTH.SEND_HOST_WEATHER_LENGTH, parameter);

            parameter = null;
            temperatureBytes = null;
            humidityBytes = null;
            probabilityPrecipitationBytes = null;
            weatherBytes = null;
            return result;
        }

        /// <summary>
        /// The 19-byte block holds mode, slideShow, count, then count screen bytes, so count must
        /// be at most 16 to fit. A screen array shorter than count returns false without sending.
        /// </summary>
        internal Boolean SetDisplayMode(byte mode, byte slideShow, byte count, byte[] screen)
        {
            if (screen.Length < count)
            {
                return false;
            }

            Byte[] parameter = new Byte[3 + 16];
            parameter[0] = mode;
            parameter[1] = slideShow;
            parameter[2] = count;
            Array.Copy(screen, 0, parameter, 3, count);
            Boolean result = HMI_SetInfo((byte)CMD.SET_DISPLAY_MODE, (UInt32)CMD_LENGTH.SET_DISPLAY_MODE_LENGTH, parameter);

            parameter = null;
            return result;
        }

        /// <summary>
        /// imageIndex must be 0–7 to index the 8-entry array. After switching to image mode, the
        /// device is asked to play all eight candidate names for the slot (R0 and R1, four
        /// extensions each) at position 0,0. The result only shows that each frame was written,
        /// since no reply is read.
        /// </summary>
        internal Boolean SwitchMode_Image(int imageIndex = 7)
        {
            Byte[] screenOnOff = new Byte[8];
            screenOnOff[imageIndex] = 1;
            Byte slideShow = 0x00; //1: slide show, 0 no slide show

            Boolean result = SetDisplayMode((byte)enum_Modes.Image, slideShow, 8, screenOnOff);

            result &= PlayMediaNode("M1-S" + imageIndex + "-O-R0.bmp", 0, 0, 0, 0);
            result &= PlayMediaNode("M1-S" + imageIndex + "-O-R0.jpg", 0, 0, 0, 0);
            result &= PlayMediaNode("M1-S" + imageIndex + "-O-R0.gif", 0, 0, 0, 0);
            result &= PlayMediaNode("M1-S" + imageIndex + "-O-R0.png", 0, 0, 0, 0);

            result &= PlayMediaNode("M1-S" + imageIndex + "-O-R1.bmp", 0, 0, 0, 0);
            result &= PlayMediaNode("M1-S" + imageIndex + "-O-R1.jpg", 0, 0, 0, 0);
            result &= PlayMediaNode("M1-S" + imageIndex + "-O-R1.gif", 0, 0, 0, 0);
            result &= PlayMediaNode("M1-S" + imageIndex + "-O-R1.png", 0, 0, 0, 0);

            screenOnOff = null;
            return result;
        }

        /// <summary>
        /// Same steps as SwitchMode_Image, but the names are played at position 350,350.
        /// </summary>
        internal Boolean SwitchMode_Video(int imageIndex = 7)
        {
            Byte[] screenOnOff = new Byte[8];
            screenOnOff[imageIndex] = 1;
            Byte slideShow = 0x00; //1: slide show, 0 no slide show

            Boolean result = SetDisplayMode((byte)enum_Modes.Image, slideShow, 8, screenOnOff);

            result &= PlayMediaNode("M1-S" + imageIndex + "-O-R0.jpg", 350, 350, 0, 0);
            result &= PlayMediaNode("M1-S" + imageIndex + "-O-R0.bmp", 350, 350, 0, 0);
            result &= PlayMediaNode("M1-S" + imageIndex + "-O-R0.gif", 350, 350, 0, 0);
            result &= PlayMediaNode("M1-S" + imageIndex + "-O-R0.png", 350, 350, 0, 0);

            result &= PlayMediaNode("M1-S" + imageIndex + "-O-R1.jpg", 350, 350, 0, 0);
            result &= PlayMediaNode("M1-S" + imageIndex + "-O-R1.bmp", 350, 350, 0, 0);
            result &= PlayMediaNode("M1-S" + imageIndex + "-O-R1.gif", 350, 350, 0, 0);
            result &= PlayMediaNode("M1-S" + imageIndex + "-O-R1.png", 350, 350, 0, 0);

            screenOnOff = null;
            return result;
        }

        /// <param name="fileName">Image file (.png,.jpg,.bmp,.gif)</param>
        internal Boolean UploadImage(String fileName, int direction, int imageIndex = 7)
        {
            Boolean isSuccessful = true;
            String extent = Path.GetExtension(fileName);
            String WFileName = "M1-S7-V-R0" + extent;
            // The extension test is case-sensitive, so ".PNG" is rejected.
            if (!extent.Contains(".jpg") && !extent.Contains(".png") && !extent.Contains(".bmp") && !extent.Contains(".gif"))
            {
                isSuccessful = false;
                return isSuccessful;
            }

            // 0/180 pick the R0 node and 90/270 the R1 node; "a.png" at direction 90 with
            // imageIndex 6 gives M1-S6-O-R1.png. Any other direction keeps the default M1-S7-V-R0
            // name.
            switch (direction)
            {
                case 0:
                case 180:
                    WFileName = "M1-S" + imageIndex + "-O-R0" + extent;
                    break;
                case 90:
                case 270:
                    WFileName = "M1-S" + imageIndex + "-O-R1" + extent;
                    break;
            }

            isSuccessful &= UpdateFile(fileName, WFileName);

            return isSuccessful;
        }

        /// <param name="fileName">Video file (.mp4)</param>
        internal Boolean UploadVideo(String fileName, int direction, int imageIndex = 7)
        {
            String extent = Path.GetExtension(fileName);

            String WFileName = "M1-S7-V-R0" + extent;
            String WFileName2 = "M1-S7-V-R1" + extent;
            // Only a lowercase ".mp4" extension passes.
            if (!extent.Contains(".mp4"))
                return false;

            // 0/180 upload the file as R0 and black.mp4 as R1, while 90/270 swap them, so the
            // orientation not in use holds the black clip. For example, imageIndex 6 at direction
            // 0 writes M1-S6-V-R0.mp4 and M1-S6-V-R1.mp4.
            switch (direction)
            {
                case 0:
                case 180:
                    WFileName = "M1-S" + imageIndex + "-V-R0" + extent;
                    WFileName2 = "M1-S" + imageIndex + "-V-R1" + extent;
                    break;
                case 90:
                case 270:
                    WFileName = "M1-S" + imageIndex + "-V-R1" + extent;
                    WFileName2 = "M1-S" + imageIndex + "-V-R0" + extent;
                    break;
            }

            // The black clip goes first, then a 300 ms pause before the real file.
            Boolean isSuccessful = UpdateFile(SwapImagePath + "\\black.mp4", WFileName2);
            System.Threading.Thread.Sleep(300);
            isSuccessful &= UpdateFile(fileName, WFileName);

            return isSuccessful;
        }

        /// <summary>
        /// Reads the whole file into memory before taking m_DeviceLock, so a missing or unreadable
        /// file returns false without touching the device. The announcement and data stream then
        /// run under one lock hold.
        /// </summary>
        internal Boolean UpdateFile(String fileName, String NodeName)
        {
            byte[] bufData = null;
            int fileLength = 0;
            ///(1) GetFileBuffer
            if (GetFileBuffer(fileName, out bufData, out fileLength) == false)
            {
                return false;
            }
            lock (m_DeviceLock)
            {
                ///(2) HMI_SendFileNode
                Boolean isSuccessful = HMI_SendFileNode(fileLength, NodeName);
                System.Threading.Thread.Sleep(1);
                if (isSuccessful == false)
                {
                    return false;
                }
                ///(3) HMI_StartSendData
                isSuccessful = HMI_StartSendData(bufData, (UInt32)(fileLength));
                System.Threading.Thread.Sleep(1);
                return isSuccessful;
            }
        }

        /// <param name="fileName">Image (.png,.jpg,.bmp,.gif) or video (.mp4) file</param>
        internal Boolean UploadLoadingImage(String fileName, int direction)
        {
            Boolean isSuccessful = true;
            String extent = Path.GetExtension(fileName);
            // Loading media always uses slot 6. After upload, the node is saved with V for an
            // exact ".mp4" and O otherwise, so "x.mp4" at direction 0 saves M1-S6-V-R0.mp4.
            String whichresolution = extent == ".mp4" ? "V" : "O";

            if (extent == ".mp4")
            {
                isSuccessful &= UploadVideo(fileName, direction, 6);

            }
            else
            {
                isSuccessful &= UploadImage(fileName, direction, 6);
            }
            System.Threading.Thread.Sleep(100);
            // Directions other than 0, 90, 180 and 270 skip the save step.
            switch (direction)
            {
                case 0:
                case 180:
                    isSuccessful &= SaveFileNode("M1-S6-" + whichresolution + "-R0" + extent);
                    break;
                case 90:
                case 270:
                    isSuccessful &= SaveFileNode("M1-S6-" + whichresolution + "-R1" + extent);
                    break;
            }
            System.Threading.Thread.Sleep(100);

            return isSuccessful;
        }

        internal Boolean SaveFileNode(String NodeName)
        {
            // The UTF-8 name must fit in 32 bytes and is zero-padded; M1-S6-O-R0.png uses 14 bytes
            // and leaves 18 zeros.
            Byte[] parameter = new Byte[32];
            Byte[] nameBytes = System.Text.Encoding.UTF8.GetBytes(NodeName);
            if (nameBytes.Length > 32)
                return false;

            Array.Copy(nameBytes, 0, parameter, 0, nameBytes.Length);

            Boolean result = HMI_SetInfo((byte)CMD.SAVE_FILE_NODE, (UInt32)CMD_LENGTH.SAVE_FILE_NODE_LENGTH, parameter);

            parameter = null;
            nameBytes = null;
            return result;
        }

        internal Boolean PlayMediaNode(String NodeName, Int32 x, Int32 y, Byte scrollDir, Byte scrollSpeed)
        {
            // 42-byte layout: name in bytes 0–31, x at 32 and y at 36 as 32-bit values in host
            // order, scroll direction at 40 and scroll speed at 41.
            Byte[] parameter = new Byte[32 + 4 + 4 + 2];

            Byte[] nameBytes = System.Text.Encoding.UTF8.GetBytes(NodeName);
            if (nameBytes.Length > 32)
                return false;

            Array.Copy(nameBytes, 0, parameter, 0, nameBytes.Length);

            Byte[] positionXBytes = BitConverter.GetBytes(x);
            Byte[] positionYBytes = BitConverter.GetBytes(y);
            Array.Copy(positionXBytes, 0, parameter, 32, positionXBytes.Length);
            Array.Copy(positionYBytes, 0, parameter, 32 + 4, positionYBytes.Length);
            parameter[32 + 4 + 4] = scrollDir;
            parameter[32 + 4 + 4 + 1] = scrollSpeed;

            Boolean result = HMI_SetInfo((byte)CMD.PLAY_MEDIA_NODE, (UInt32)CMD_LENGTH.PLAY_MEDIA_NODE_LENGTH, parameter);

            parameter = null;
            nameBytes = null;
            positionXBytes = null;
            positionYBytes = null;

            return result;
        }

        internal Boolean StopMediaNode(String NodeName)
        {

            // Same 32-byte zero-padded name frame as SaveFileNode; only the command code differs.
            Byte[] parameter = new Byte[32];
            Byte[] nameBytes = System.Text.Encoding.UTF8.GetBytes(NodeName);
            if (nameBytes.Length > 32)
                return false;

            Array.Copy(nameBytes, 0, parameter, 0, nameBytes.Length);

            Boolean result = HMI_SetInfo((byte)CMD.STOP_MEDIA_NODE, (UInt32)CMD_LENGTH.STOP_MEDIA_NODE_LENGTH, parameter);

            parameter = null;
            nameBytes = null;

            return result;
        }

        internal Boolean PauseMediaNode(String NodeName)
        {
            // Same name frame as StopMediaNode, with the pause code.
            Byte[] parameter = new Byte[32];
            Byte[] nameBytes = System.Text.Encoding.UTF8.GetBytes(NodeName);
            if (nameBytes.Length > 32)
                return false;

            Array.Copy(nameBytes, 0, parameter, 0, nameBytes.Length);

            Boolean result = HMI_SetInfo((byte)CMD.PAUSE_MEDIA_NODE, (UInt32)CMD_LENGTH.PAUSE_MEDIA_NODE_LENGTH, parameter);

            parameter = null;
            nameBytes = null;

            return result;
        }

        internal Boolean DeleteFileNode(String NodeName)
        {
            // Same name frame as StopMediaNode, with the delete code.
            Byte[] parameter = new Byte[32];
            Byte[] nameBytes = System.Text.Encoding.UTF8.GetBytes(NodeName);
            if (nameBytes.Length > 32)
                return false;

            Array.Copy(nameBytes, 0, parameter, 0, nameBytes.Length);

            Boolean result = HMI_SetInfo((byte)CMD.DEL_FILE_NODE, (UInt32)CMD_LENGTH.DEL_FILE_NODE_LENGTH, parameter);

            parameter = null;
            nameBytes = null;

            return result;
        }

        /// <summary>
        /// Announces an upload: file length little-endian in bytes 0–3, UTF-8 name from byte 4. The
        /// declared length is 4 plus the name's byte count rather than the 55-byte array size, so
        /// HMI_FW_Mode.ini (15 bytes) declares 19. Names over 32 bytes return false.
        /// </summary>
        private Boolean HMI_SendFileNode(int fileLength, String NodeName)
        {
            Byte[] parameter = new Byte[55];
            parameter[0] = (byte)((fileLength >> 0) & 0xFF);
            parameter[1] = (byte)((fileLength >> 8) & 0xFF);
            parameter[2] = (byte)((fileLength >> 16) & 0xFF);
            parameter[3] = (byte)((fileLength >> 24) & 0xFF);
            Byte[] nameBytes = System.Text.Encoding.UTF8.GetBytes(NodeName);
            if (nameBytes.Length > 32)
            {
                parameter = null;
                nameBytes = null;
                return false;
            }
            Array.Copy(nameBytes, 0, parameter, 4, nameBytes.Length);

            Boolean result = HMI_SetInfo((byte)CMD.SEND_FILE_NODE, (UInt32)(4 + nameBytes.Length), parameter);
            parameter = null;
            nameBytes = null;
            return result;
        }

        /// <summary>
        /// Starts the transfer with the total byte count as declared length, then writes 1024-byte
        /// packets: byte 0 is 2 and the other 1023 carry data, zero-padded at the end. A 2500-byte
        /// file goes out as 1023 + 1023 + 454. Packets go straight to WriteDeviceOutput, so callers
        /// hold m_DeviceLock for the whole transfer.
        /// </summary>
        private Boolean HMI_StartSendData(Byte[] lpBuffer, UInt32 nNumberOfBytesToWrite)
        {
            Boolean result = false;
            Byte[] parameter = new Byte[55];
            Byte[] HMI_Buffer = new Byte[HMI_PACKET_SIZE];

            // The transfer starts only when m_bReConnect is set or a supported device enumerates.
            // Otherwise result stays false and the failure path below runs.
            if (m_bReConnect || IsDeviceConnect())
            {
                result = HMI_SetInfo((byte)CMD.HMI_SEND_FILE_DATA_START, (UInt32)nNumberOfBytesToWrite, parameter);
                int buffPointer = 0;
                while (buffPointer < nNumberOfBytesToWrite)
                {
                    Array.Clear(HMI_Buffer, 0, HMI_Buffer.Length);
                    int nNeedSendSize = (int)nNumberOfBytesToWrite - buffPointer;

                    if (nNeedSendSize > (HMI_PACKET_SIZE - 1))
                    {
                        nNeedSendSize = (HMI_PACKET_SIZE - 1);
                    }

                    HMI_Buffer[0] = 2;
                    Array.Copy(lpBuffer, buffPointer, HMI_Buffer, 1, nNeedSendSize);

                    buffPointer += nNeedSendSize;
                    result &= (HID_Basic.WriteDeviceOutput(device, HMI_Buffer, (UInt64)HMI_Buffer.Length) == 1);

                    // A failed packet ends the loop, and the block returns at once without sending
                    // the end command.
                    if (!result) break;
                }

                if (result == false)
                {
                    parameter = null;
                    HMI_Buffer = null;
                    return false;
                }
            }

            // Reached only when the connection check failed: m_bReConnect is cleared and the end
            // command is still attempted.
            if (result == false)
            {
                m_bReConnect = false;
                HMI_EndSendData();
                parameter = null;
                HMI_Buffer = null;
                return false;
            }

            // Each successful transfer closes with HMI_EndSendData; its result does not change the
            // return value.
            HMI_EndSendData();

            parameter = null;
            HMI_Buffer = null;
            return true;
        }

        /// <summary>
        /// Sends the end code with declared length 0 under the same connection condition as the
        /// start; any failure clears m_bReConnect.
        /// </summary>
        private Boolean HMI_EndSendData()
        {
            Boolean result = false;
            Byte[] parameter = new Byte[55];

            if (m_bReConnect || IsDeviceConnect())
            {
                result = HMI_SetInfo((byte)CMD.HMI_SEND_FILE_DATA_END, 0x00, parameter);
            }

            parameter = null;

            if (result == false)
            {
                m_bReConnect = false;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Opens the file for reading with shared read access. Any exception, including
        /// Convert.ToInt32 on a length above Int32.MaxValue, gives false with a 1-byte placeholder
        /// buffer and length 0.
        /// </summary>
        private bool GetFileBuffer(String fileName, out Byte[] fileBuffer, out int fileLength)
        {
            bool result = true;
            fileLength = 0;
            fileBuffer = new Byte[1];
            try
            {
                FileStream pFileStream = System.IO.File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                BinaryReader pBinary = new BinaryReader(pFileStream);
                fileLength = Convert.ToInt32(pFileStream.Length);
                fileBuffer = pBinary.ReadBytes(Convert.ToInt32(pFileStream.Length));
                pBinary.Close();
                pFileStream.Close();
            }
            catch
            {
                result = false;
            }

            return result;
        }
        #endregion

        #region Banner
        /// <summary>
        /// style is sent as the single screen byte of banner mode; the words image is uploaded 100
        /// ms after the mode switch.
        /// </summary>
        internal Boolean SwitchMode_Banner(int style, int bannerDirection, int fanDirection, int speed, string bannerfileName, string backgroundfileName = "")
        {

            Boolean isSuccessful = true;
            Byte[] screenOnOff = new Byte[1]; screenOnOff[0] = (byte)style;

            Byte slideShow = 0x00; //1: slide show, 0 no slide show
            isSuccessful &= SetDisplayMode((byte)enum_Modes.Banner, slideShow, 0x01, screenOnOff);
            System.Threading.Thread.Sleep(100);

            isSuccessful &= UploadBannerWords(bannerDirection, fanDirection, speed, bannerfileName);

            screenOnOff = null;
            return isSuccessful;
        }

        private Boolean UploadBannerWords(int bannerDirection, int fanDirection, int speed, String fileName)
        {
            // Node name: fan direction 0/180 gives R0 for banner direction 0 and R2 otherwise,
            // 90/270 gives R1 or R3, and anything else R0. Only a name containing .png passes.
            String extent = Path.GetExtension(fileName);

            String WFileName = "M2-S0-O-R0" + extent;
            if (fanDirection == 0 || fanDirection == 180)
            {
                if (bannerDirection == 0)
                {
                    WFileName = "M2-S0-O-R0" + extent;
                }
                else
                {
                    WFileName = "M2-S0-O-R2" + extent;
                }
            }
            else if (fanDirection == 90 || fanDirection == 270)
            {
                if (bannerDirection == 0)
                {
                    WFileName = "M2-S0-O-R1" + extent;
                }
                else
                {
                    WFileName = "M2-S0-O-R3" + extent;
                }

            }
            if (!extent.Contains(".png"))
            {
                return false;
            }
            Boolean result = UpdateFile(fileName, WFileName);
            System.Threading.Thread.Sleep(1000);

            // After the 1 s pause, the node plays at 200,200 with bannerDirection and speed each
            // truncated to one byte.
            result &= PlayMediaNode(WFileName, 200, 200, (byte)bannerDirection, (byte)speed);

            return result;
        }

        internal Boolean UploadBannerBackground(String fileName, int direction)
        {
            Boolean result = true;
            String extent = Path.GetExtension(fileName);

            // Exact ".mp4" or ".png" only. 0/180 upload as M2-S0-V-R6 and 90/270 as M2-S0-V-R7;
            // other directions upload nothing and return true.
            if (extent != ".mp4" && extent != ".png")
                return false;

            switch (direction)
            {
                case 0:
                case 180:
                    result &= UpdateFile(fileName, "M2-S0-V-R6" + extent);
                    break;
                case 90:
                case 270:
                    result &= UpdateFile(fileName, "M2-S0-V-R7" + extent);
                    break;
            }

            return result;
        }

        #endregion

        #region Send/Receive buffer API.
        /// <summary>
        /// Builds the 63-byte frame: 'k', 'Z', command code, a zero byte, declared length
        /// little-endian in bytes 4–7, then parameters from byte 8. Parameters longer than 55 bytes
        /// return false, and shorter ones leave the rest zero. Only the write result comes back.
        /// </summary>
        private Boolean HMI_SetInfo(Byte CMD_CODE, UInt32 DATA_LEN, Byte[] parameter)
        {
            Byte[] Data = new Byte[HidDataLength - 1];

            if (parameter.Length + 8 > HidDataLength - 1)
                return false;

            Data[0] = (byte)('k');
            Data[1] = (byte)('Z');
            Data[2] = CMD_CODE;
            Data[3] = 0x00;
            Data[4] = (byte)((DATA_LEN >> 0) & 0xFF);
            Data[5] = (byte)((DATA_LEN >> 8) & 0xFF);
            Data[6] = (byte)((DATA_LEN >> 16) & 0xFF);
            Data[7] = (byte)((DATA_LEN >> 24) & 0xFF);
            Array.Copy(parameter, 0, Data, 8, parameter.Length);


            Boolean result = WriteOutputReport(Data, (UInt32)Data.Length);

            Data = null;

            return result;
        }

        /// <summary>
        /// Reads one input report. A frame not starting with 'k','Z' gives false with code and
        /// length 0; this header check runs even if the read itself failed. Otherwise the code is
        /// byte 2, the declared length is bytes 4–7, and 56 bytes from offset 8 fill a 64-byte
        /// parameter array whose last 8 bytes stay zero.
        /// </summary>
        private Boolean HMI_GetInfo(out Byte CMD_CODE, out UInt32 DATA_LEN, out Byte[] parameter)
        {
            Boolean result = false;
            CMD_CODE = 0x00;
            DATA_LEN = 0x00;
            parameter = new Byte[HidDataLength];

            Byte[] Data;
            result = ReadInputReport(out Data);

            if ((Data[0] != (byte)('k')) || (Data[1] != (byte)('Z')))
            {
                return false;
            }
            CMD_CODE = Data[2];
            DATA_LEN = Data[4] + ((UInt32)Data[5] << 8) + ((UInt32)Data[6] << 16) + ((UInt32)Data[7] << 24);

            Array.Copy(Data, 8, parameter, 0, parameter.Length - 8);

            return result;
        }

        /// <summary>
        /// Clears the shared 64-byte buffer, puts 0x01 in byte 0 and the frame in bytes 1–63.
        /// Success means HID_Basic.SetOutputReport returned 1.
        /// </summary>
        private Boolean WriteOutputReport(Byte[] Data, UInt32 length)
        {
            lock (m_DeviceLock)
            {
                Array.Clear(OutputReportBuffer, 0x00, HidDataLength);
                OutputReportBuffer[0] = 0x01;

                Array.Copy(Data, 0, OutputReportBuffer, 1, length);
                return (HID_Basic.SetOutputReport(device, OutputReportBuffer, (UInt64)64) == 1);
            }
        }

        /// <summary>
        /// Sets byte 0 to 0x01 before the read and copies all 64 bytes out while still holding the
        /// lock, so another thread cannot overwrite the shared buffer mid-copy.
        /// </summary>
        private Boolean ReadInputReport(out Byte[] Data)
        {
            Data = new Byte[HidDataLength];

            lock (m_DeviceLock)
            {
                InputReportBuffer[0] = 0x01;
                Boolean bResult = (HID_Basic.GetInputReport(device, InputReportBuffer, (UInt64)64) == 1);

                Array.Copy(InputReportBuffer, 0, Data, 0, Data.Length);
                return bResult;
            }
        }
        #endregion

        #region reconnect
        /// <summary>
        /// Every 5 s: when the open handle still reports a supported VID, nothing is done.
        /// Otherwise Init is run again if a supported device enumerates, which also replaces the
        /// timers.
        /// </summary>
        public void Timer_ReConnect_Task(object obj)
        {
            int iFind = 1;
            UInt16 vid = 0;
            UInt16 pid = 0;
            UInt16 version = 0;
            if (iFind == HID_Basic.GetAttributes(device, ref vid, ref pid, ref version))
            {
                switch (vid)
                {
                    case (UInt16)SupportList_VID.VID:
                    case (UInt16)SupportList_VID.VID_7D26:
                        return;
                }
            }
            // Init restarts the reconnect timer, disposing the one running this callback and
            // starting a fresh 5 s period.
            if (IsDeviceConnect())
            {
                Init();
            }
        }

        /// <summary>
        /// Checked by HMI_StartSendData and HMI_EndSendData before they fall back to enumeration;
        /// both clear it on failure.
        /// </summary>
        Boolean m_bReConnect = false;
        System.Threading.TimerCallback callback;
        System.Threading.Timer Timer_5s;

        /// <summary>
        /// Stopping first means a repeated start replaces the timer instead of adding one; the
        /// first tick comes after 5 s.
        /// </summary>
        public void Timer_ReConnect_Start()
        {
            Timer_ReConnect_Stop();
            callback = new System.Threading.TimerCallback(Timer_ReConnect_Task);
            Timer_5s = new System.Threading.Timer(callback, null, 5000, 5000);
        }

        public void Timer_ReConnect_Stop()
        {
            if (Timer_5s != null)
            {
                // Change(-1, -1) sets both times to Timeout.Infinite, halting further ticks before
                // disposal.
                Timer_5s.Change(-1, -1);
                Timer_5s.Dispose();
                Timer_5s = null;
            }
        }

        /// <summary>
        /// True when the open handle reports a supported VID; otherwise falls back to enumeration.
        /// A true result can therefore also mean a device is present while the held handle no
        /// longer answers and Init is needed.
        /// </summary>
        public bool IsHandleAvailable()
        {
            int iFind = 1;
            UInt16 vid = 0;
            UInt16 pid = 0;
            UInt16 version = 0;
            if (iFind == HID_Basic.GetAttributes(device, ref vid, ref pid, ref version))
            {
                switch (vid)
                {
                    case (UInt16)SupportList_VID.VID:
                    case (UInt16)SupportList_VID.VID_7D26:
                        return (true);
                }
            }
            return IsDeviceConnect();
        }


        System.Threading.TimerCallback callback_ClockSync;
        System.Threading.Timer Timer_ClockSync;
        /// <summary>
        /// Every 60 s, under m_DeviceLock, resyncs the device clock in 24-hour format if the handle
        /// still answers GetAttributes. Unlike the reconnect task, it does not check the VID.
        /// </summary>
        public void Timer_ClockSync_Task(object obj)
        {
            int iFind = 1;
            UInt16 vid = 0;
            UInt16 pid = 0;
            UInt16 version = 0;
            lock (m_DeviceLock)
            {
                if (iFind == HID_Basic.GetAttributes(device, ref vid, ref pid, ref version))
                {
                    Sync_ClockTime(1);

                }
            }
        }
        /// <summary>
        /// Disposes any previous clock timer before creating a new one whose first tick comes after
        /// 60 s.
        /// </summary>
        public void Timer_ClockSync_Start()
        {
            if (Timer_ClockSync != null) { Timer_ClockSync.Dispose(); };
            callback_ClockSync = new System.Threading.TimerCallback(Timer_ClockSync_Task);
            Timer_ClockSync = new System.Threading.Timer(callback_ClockSync, null, 60000, 60000);
        }

        public void Timer_ClockSync_Stop()
        {
            // Same halt-then-dispose order as Timer_ReConnect_Stop, after which the field is
            // cleared so a later start creates a new timer.
            if (Timer_ClockSync != null)
            {
                Timer_ClockSync.Change(-1, -1);
                Timer_ClockSync.Dispose();
                Timer_ClockSync = null;
                System.Threading.Thread.Sleep(1);
            }
        }
        #endregion
    }
}
