/*
 * Drives a USB HID touch-screen panel. A 1 s timer polls for the supported VID/PID and opens the
 * panel. It then reads the flash version to set a rescue flag, pushes feature statuses to the
 * panel and starts a 50 ms touch-scan thread. Each command is a 'k','Z' framed block (code, 32-bit
 * length, payload) written by HMI_SetInfo under Lock_HID with up to ten attempts, and replies are
 * parsed by HMI_GetInfo. Files travel as a node announce, a start command, 1023-byte chunks in
 * 1024-byte output blocks and an end command, with whole uploads serialized by Lock_UpdateFile.
 * Touch reports that change the mode index are mapped to local actions, and connection,
 * controllable and rescue flags are mirrored into the registry and exposed as events.
 */
using C_API;
using CS_CommonAPI;
using C_Registry = C_API.C_Registry;
using C_Log = C_API.C_Log;
using KeyboardEvent = KnobController.AudioControl;
using FreeUpMemory = KnobController.FreeUpMemory;
using Online_GameDataV2 = UC_Dynamic.Online_GameDataV2;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
namespace LanneRia
{
    /// <summary>
    /// Instance state covers one panel handle. The supported-ID table, IsDeviceConnect and
    /// Interlock_OSDControl are static and shared by all instances.
    /// </summary>
    class Class_TouchPanel_B922
    {
        /// <summary>
        /// Creates an idle object; nothing opens until Init starts the reconnect timer.
        /// </summary>
        public Class_TouchPanel_B922()
        {

        }
        LogWriter logWriter = new LogWriter("log.txt");
        /// <summary>
        /// Native HID handle from HID_Basic; IntPtr.Zero means no panel is open. Every report read
        /// and write in the class uses this field. CloseDevice resets it only when the native close
        /// reports 1.
        /// </summary>
        private IntPtr device = IntPtr.Zero;
        /// <summary>
        /// VID and PID of the panel the reconnect task last opened. Each tick compares a fresh
        /// GetAttributes reading against this pair to decide whether the handle is still good. Both
        /// return to 0 in CloseDevice, which also makes ImagePath end in Images_0000.
        /// </summary>
        internal ushort ConnectedVid_Panel = 0;
        internal ushort ConnectedPid_Panel = 0;
        /// <summary>
        /// 5218 is 0x1462 and 37420 is 0x922C, the same pair stored under "B922" in
        /// Dictionary_SupportVidPid and, for the PID, in enum_SupportPID.
        /// </summary>
        internal const ushort USB_VID = 5218;
        internal const ushort USB_PID = 37420;

        /// <summary>
        /// One vendor/product pair. The constructor takes the vendor ID first and the product ID
        /// second, the reverse of the field order.
        /// </summary>
        public class VIDPID
        {
            public ushort PID;
            public ushort VID;
            public VIDPID(ushort v, ushort p)
            {
                PID = p;
                VID = v;
            }
        }

        /// <summary>
        /// IsDeviceConnect and the reconnect task try the entries in order, and the first pair that
        /// opens is used. The string key is only a label; the shown code reads only the values.
        /// </summary>
        public static readonly Dictionary<string, VIDPID> Dictionary_SupportVidPid = new Dictionary<string, VIDPID>
        {
            { "B922", new VIDPID(0x1462, 0x922C) },
        };

        /// <summary>
        /// Names eleven monitor items numbered 0 to 10, the same count of slots that
        /// SetDisplaySetting_HWMonitor and SwitchMode_HWMonitor read from their screenOnOff arrays.
        /// </summary>
        public enum enum_HWMonitorInfo_B922
        {
            CPU_Frequency=0,
            CPU_Usage,
            CPU_Temperature,
            CPU_Fan,
            PUMP_Fan,
            GPU_Clock,
            GPU_Usage,
            GPU_Temperature,
            GPU_Fan,
            SystemMemoryFrequency,
            FrameRate,
        }

        /// <summary>
        /// SwitchMode_Clock rejects any hourFormat above Hour_24 (1) and sends the value to the
        /// panel as a 32-bit integer.
        /// </summary>
        internal enum enum_HourFormat
        {
            Hour_12=0,
            Hour_24
        }

        internal enum enum_SupportPID
        {
            PID_B922 = 37420
        }

        /// <summary>
        /// Backing fields for the three state properties below. Writing them directly skips the
        /// events, the timer cancel and the registry mirror that the setters perform, and
        /// CloseDevice goes through the setters to get those effects.
        /// </summary>
        internal bool _IsConnected_B922 = false;
        internal bool _Controllable_B922 = false;
        internal bool _IsRescueMode_B922 = false;

        bool IsB922Busy = false;
        bool SendingFileNodeFlag = false;

        /// <summary>
        /// Launch targets for the five user shortcut buttons. SetUserApp and SetUserApp_B922 fill
        /// them by slot number, and TouchEventHandler passes them to Process.Start when the panel
        /// reports Shortcut_user1 to Shortcut_user5.
        /// </summary>
        public string AppName_User1 = "";
        public string AppName_User2 = "";
        public string AppName_User3 = "";
        public string AppName_User4 = "";
        public string AppName_User5 = "";

        /// <summary>
        /// Resolved on every read from the running assembly's folder plus "Images_" and the
        /// connected PID as four hex digits, so PID 0x922C gives a folder ending in Images_922C.
        /// The empty setter discards assignments.
        /// </summary>
        internal string ImagePath
        {
            get
            {
                string pidText = ConnectedPid_Panel.ToString("X4");
                string executingAssemblyPathName
                    = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string res = executingAssemblyPathName + @"\Images_" + pidText;
                return res;
            }
            set { }
        }

        /// <summary>
        /// Takes the first three characters of WINDIR, the drive root such as C:\, and appends a
        /// fixed folder. The HWMonitor artwork and the per-slot icon folders read by
        /// SetUserApp_B922 live under it.
        /// </summary>
        internal string LocalImagePath = Environment.GetEnvironmentVariable("WINDIR").Substring(0, 3) + @"PELRAVEL\PELRAVEL Center\Gaming Gear\LCD";
        /// <summary>
        /// The event fires only when the value actually changes, but every false write cancels
        /// Timer_Controllable. A panel lost within ten seconds of connecting therefore never
        /// becomes controllable. The registry copy is rewritten as a DWORD 1 or 0 on every
        /// assignment, changed or not.
        /// </summary>
        internal bool IsConnected_B922
        {
            get
            {
                return _IsConnected_B922;
            }
            set
            {
                if (_IsConnected_B922 != value)
                {
                    _IsConnected_B922 = value;
                    Event_OnB922ConnectChanged(value, null);
                }

                if(Timer_Controllable != null)
                {
                    if(!value)
                    {
                        Timer_Controllable.Change(-1, -1);
                    }
                }
                SetKeyValue(C_Registry.B922_Path, "B922Connected", value ? 1 : 0, RegistryValueKind.DWord);
            }
        }
        /// <summary>
        /// Unlike IsConnected_B922, this setter raises its event and rewrites the registry on every
        /// assignment. While the attribute check keeps failing, the reconnect task writes false
        /// each second and raises Event_OnB922ControllableChanged each time.
        /// </summary>
        internal bool IsControllable_B922
        {
            get
            {
                return _Controllable_B922;
            }
            set
            {
                _Controllable_B922 = value;
                Event_OnB922ControllableChanged(value, null);
                SetKeyValue(C_Registry.B922_Path, "B922Controllable", value ? 1 : 0, RegistryValueKind.DWord);

            }
        }

        /// <summary>
        /// Set by the reconnect task from the flash version. While it is true, SetDisplayMode
        /// refuses every mode switch. The setter mirrors the flag into the registry without raising
        /// an event.
        /// </summary>
        internal bool IsRescueMode_B922
        {
            get
            {
                return _IsRescueMode_B922;
            }
            set
            {
                _IsRescueMode_B922 = value;
                SetKeyValue(C_Registry.B922_Path, "B922RescueMode", value ? 1 : 0, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Each event starts with an empty delegate so it can be raised without a null check, and
        /// CloseDevice swaps them back to empty ones, dropping every subscriber. The connect and
        /// controllable events pass the new bool as sender, Event_UpdateFile passes a percentage
        /// int and Event_OnTouchEvent passes a string.
        /// </summary>
        internal event EventHandler Event_OnB922ConnectChanged = delegate { };
        internal event EventHandler Event_OnB922ControllableChanged = delegate { };
        internal event EventHandler Event_UpdateFile = delegate { };
        internal event EventHandler Event_OnTouchEvent = delegate { };

        /// <summary>
        /// Mode bytes for SetDisplayMode. Their positions double as the mode numbers in
        /// SetModeStatus: MainMenu is 8, MainMenu2 9, UserScenario 13, MysticLight 17, GmaingMode
        /// 18 and OSDControl 19, the numbers the feature properties send.
        /// </summary>
        internal enum enum_Modes
        {
            HWmonitor=0,
            Image,
            Banner,
            FactoryColorTest,
            FactoryLogoTest,
            Clock,
            Weather,
            HWmonitor2,
            MainMenu,
            MainMenu2,
            Shortcut,
            Obnenex,
            Volume,
            UserScenario,
            Music,
            FreeUpMemory,
            CountdownTimer,
            MysticLight,
            GmaingMode,
            OSDControl,
            S3,
            S4,
            S5,
            Restart,
            Loading,
        }

        /// <summary>
        /// Last mode byte handed to SetDisplayMode, recorded even when the send fails; 0xFF before
        /// any switch.
        /// </summary>
        byte CurrentDisplayMode = 0xFF;
        /// <summary>
        /// Serializes whole file uploads so two UpdateFile calls can't interleave their announce,
        /// chunk and end steps.
        /// </summary>
        object Lock_UpdateFile = new object();
        /// <summary>
        /// Report buffers reused across calls. Both are 64 bytes and only touched under Lock_HID,
        /// with byte 0 set to the report ID before each native call.
        /// </summary>
        byte[] OutputReportBuffer = new byte[HidDataLength];
        byte[] InputReportBuffer = new byte[HidDataLength];

        /// <summary>
        /// Separate 64-byte buffer for the scan thread's touch reads, so touch data never lands in
        /// the request/reply buffers.
        /// </summary>
        byte[] InputReportBuffer_TouchPanel = new byte[64];
        /// <summary>
        /// Guards each native report read and write. Monitor locks are reentrant, so HMI_SetInfo
        /// and HMI_GetInfo can hold it while calling WriteOutputReport and ReadInputReport, which
        /// lock it again. Only single commands are serialized, so another thread's call can fall
        /// between the chunks of a file transfer.
        /// </summary>
        object Lock_HID = new object();

        /// <summary>
        /// Asks HID_Basic about each supported pair with a 1 ms pause between probes and stops at
        /// the first count of 1 or more. The result reflects the last pair probed; with the single
        /// table entry, that is just this panel's presence.
        /// </summary>
        internal static bool IsDeviceConnect()
        {
            int ret = 0;
            foreach (VIDPID vidPid in Dictionary_SupportVidPid.Values)
            {
                ret = PelravelHid.HID_Basic.IsDeviceConnect(vidPid.VID, vidPid.PID, 0, 0);
                Thread.Sleep(1);
                if (ret >= 1)
                    break;
            }
            return ret >= 1;
        }

        /// <summary>
        /// Only arms the reconnect timer; the connection happens later on a timer thread. The
        /// returned value stays false, so callers learn of the panel through
        /// Event_OnB922ConnectChanged.
        /// </summary>
        internal bool Init()
        {
            bool ret = false;
            Timer_ReConnect_Start();
            return ret;
        }

        /// <summary>
        /// Subscribers are dropped first, so the state changes below raise nothing outside. Each
        /// feature status is then sent to the panel as 0 through its setter while the handle is
        /// still open. The reconnect timer and scan thread stop next so neither reopens nor reads
        /// the handle, and only then is the native handle closed.
        /// </summary>
        public bool CloseDevice()
        {
            Event_OnB922ConnectChanged = delegate { };
            Event_OnB922ControllableChanged = delegate { };
            Event_UpdateFile = delegate { };
            Event_OnTouchEvent = delegate { };
            Feature_PelravelCenter = 0;
            Feature_UserScenario = 0;
            Feature_MysticLight = 0;
            Feature_GmaingMode = 0;
            Feature_OsdControl = 0;
            Timer_ReConnect_Stop();
            TouchPanelScan_Stop();
            // These setters mirror 0 into the registry, and the false write also disarms
            // Timer_Controllable, which Timer_ReConnect_Stop leaves alive.
            IsConnected_B922 = false;
            IsControllable_B922 = false;
            int rlt_Close = PelravelHid.HID_Basic.CloseDevice(device);
            ConnectedVid_Panel = 0;
            ConnectedPid_Panel = 0;
            // device is cleared only on a successful close. On failure the old handle value stays
            // and false is returned, though the IDs are already zeroed.
            if (rlt_Close == 1)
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
        /// Sends a GET_DEV_ID block with four zero bytes, then reads one input report. The reply
        /// must carry GET_DEV_ID_R with a length of 4; otherwise both outputs stay 0 and false is
        /// returned.
        /// </summary>
        public bool GetDeviceID(out int id_Device, out int id_FlashVersion)
        {
            bool IsSuccess = false;
            id_Device = 0;
            id_FlashVersion = 0;
            byte[] parameter = new byte[4];
            IsSuccess = HMI_SetInfo((byte)CMD.GET_DEV_ID, (uint)CMD_LENGTH.GET_DEV_ID_LENGTH, parameter);
            byte CMD_CODE;
            uint DATA_LEN;
            byte[] recvinfo;
            IsSuccess &= HMI_GetInfo(out CMD_CODE, out DATA_LEN, out recvinfo);
            if (CMD_CODE != (byte)CMD.GET_DEV_ID_R || DATA_LEN != (uint)CMD_LENGTH.GET_DEV_ID_R_LENGTH)
                return false;

            // id_Device takes the first two reply bytes zero-extended and id_FlashVersion the
            // first four, both little-endian. A reply starting 01 02 03 04 gives 0x0201 = 513 and
            // 0x04030201.
            byte[] idDevice = new byte[4];
            byte[] idFlashVersion = new byte[4];
            Array.Copy(recvinfo, 0, idDevice, 0, 2);
            Array.Copy(recvinfo, 0, idFlashVersion, 0, 4);
            id_Device = BitConverter.ToInt32(idDevice, 0);
            id_FlashVersion = BitConverter.ToInt32(idFlashVersion, 0);
            return IsSuccess;
        }

        /// <summary>
        /// Mode indices carried in byte 2 of the panel's touch report and dispatched by
        /// TouchEventHandler. Each group starts at a multiple of ten and counts up, so the
        /// microphone entries run 27 to 33 after Volume_Speaker_100 at 26, and the lighting entries
        /// run 80 to 100.
        /// </summary>
        enum Enum_TouchModeIndex
        {
            Shortcut_PelravelCenter = 1,
            Shortcut_user1,
            Shortcut_user2,
            Shortcut_user3,
            Shortcut_user4,
            Shortcut_user5,

            Obnenex_Music = 10,
            Obnenex_Gaming,
            Obnenex_Movie,
            Obnenex_Communication,
            Obnenex_SMART,

            Volume_Speaker_Up = 20,
            Volume_Speaker_Down,
            Volume_Speaker_Mute,
            Volume_Speaker_25,
            Volume_Speaker_50,
            Volume_Speaker_75,
            Volume_Speaker_100,

            Volume_Mic_Up,
            Volume_Mic_Down,
            Volume_Mic_Mute,
            Volume_Mic_25,
            Volume_Mic_50,
            Volume_Mic_75,
            Volume_Mic_100,

            UserScenario_Extreme = 40,
            UserScenario_Balanced,
            UserScenario_Silent,
            UserScenario_None,
            UserScenario_Creator,
            UserScenario_Customize,

            Music_VolumeUp = 50,
            Music_VolumeDown,
            Music_Mute,
            Music_NextTrack,
            Music_PreviousTrack,
            Music_PlayPause,

            FreeUpMemory = 60,

            CountdownTimer_Alarm = 70,
            CountdownTimer_Stop,

            MysticLight_Off = 80,
            MysticLight_Default,
            MysticLight_Steady,
            MysticLight_Breathing,
            MysticLight_Flashing,
            MysticLight_DoubleFlashing,
            MysticLight_Visor,
            MysticLight_Stack,
            MysticLight_Marquee,
            MysticLight_CPUTemp,
            MysticLight_Meteor,
            MysticLight_Lighting,
            MysticLight_Rainbow,
            MysticLight_ColorRing,
            MysticLight_ColorShift,
            MysticLight_Random,
            MysticLight_POP,
            MysticLight_RAP,
            MysticLight_JAZZ,
            MysticLight_Play,
            MysticLight_Movie,

            GamingMode_On = 110,
            GamingMode_Off,

            OSDBrightness_Up = 120,
            OSDBrightness_Down,
            OSDBrightness_Off,
            OSDBrightness_25,
            OSDBrightness_50,
            OSDBrightness_75,
            OSDBrightness_100,

            OSDGameMode_PremiumColor = 130,
            OSDGameMode_User,
            OSDGameMode_FPS,
            OSDGameMode_RTS,
            OSDGameMode_RPG,
            OSDGameMode_Racing,

            OSDProMode_AntiBlue = 140,
            OSDProMode_Movie,
            OSDProMode_Office,
            OSDProMode_sRGB,
            OSDProMode_AdobeRGB,
            OSDProMode_DisplayP3,

            OSDInputSource_HDMI1 = 150,
            OSDInputSource_HDMI2,
            OSDInputSource_DP,
            OSDInputSource_TypeC,

            OSDSmartCrosshair_Icon1 = 160,
            OSDSmartCrosshair_Icon2,
            OSDSmartCrosshair_Icon3,
            OSDSmartCrosshair_Icon4,
            OSDSmartCrosshair_Icon5,
            OSDSmartCrosshair_Icon6,
            OSDSmartCrosshair_Auto,
            OSDSmartCrosshair_White,
            OSDSmartCrosshair_Red,
            OSDSmartCrosshair_Off,

            OSDNightVision_Off = 170,
            OSDNightVision_Normal,
            OSDNightVision_Strong,
            OSDNightVision_Strongest,
            OSDNightVision_AI,

            OSDResponseTime_Normal = 180,
            OSDResponseTime_Fast,
            OSDResponseTime_Fastest,

            OSDOptixScope_On=190,
            OSDOptixScope_Off,

            OSDPIPPBP_PIP=200,
            OSDPIPPBP_PBP,
            OSDPIPPBP_Off,
        }

        /// <summary>
        /// Sends the host message first, then runs the GET_DEV_ID exchange and keeps its four-byte
        /// value. If the reply is rejected, flashVer stays 0, which the reconnect task treats as a
        /// rescue-mode version.
        /// </summary>
        public bool GetFlashVersion(out int flashVer)
        {
            bool IsSuccess = true;
            flashVer = 0;
            int id_Device, id_FlashVersion;
            IsSuccess &= SendHostMsg("55AAGETNANDFATVERSION5AA5");
            IsSuccess &= GetDeviceID(out id_Device, out id_FlashVersion);
            flashVer = id_FlashVersion;
            return IsSuccess;
        }

        /// <summary>
        /// Same exchange as GetFlashVersion after a different host message, taking GetDeviceID's
        /// four-byte second output as the locale ID. CultureInfo.GetCultureInfo throws for an ID
        /// the system doesn't know, and then lcid becomes 0. The returned flag still reports only
        /// the transport result.
        /// </summary>
        public bool GetLCID(out int lcid)
        {
            bool IsSuccess = true;
            lcid = 0;
            int nVersion, id_Device;
            IsSuccess &= SendHostMsg("55AAGETLCID5AA5");
            IsSuccess &= GetDeviceID(out nVersion, out id_Device);
            lcid = id_Device;
            try
            {
                var cult = System.Globalization.CultureInfo.GetCultureInfo(lcid);
            }
            catch
            {
                lcid = 0;
            }
            return IsSuccess;
        }

        /// <summary>
        /// Returns false without touching the bus when no panel is connected. The reply must be
        /// GET_DEV_INFO_R with a 16-byte length. Firmware version, backlight and LCM direction are
        /// the first three little-endian 32-bit words, and statusCode is left at 0.
        /// </summary>
        public bool GetDeviceInfo(out uint fwVer, out uint backLight, out uint lcmDir, out uint statusCode)
        {
            bool IsSuccess = false;
            fwVer = 0;
            backLight = 0;
            lcmDir = 0;
            statusCode = 0;
            if (!IsConnected_B922)
                return false;

            byte[] parameter = new byte[4];
            IsSuccess = HMI_SetInfo((byte)CMD.GET_DEV_INFO, (uint)CMD_LENGTH.GET_DEV_INFO_LENGTH, parameter);
            byte CMD_CODE;
            uint DATA_LEN;
            byte[] recvinfo;
            IsSuccess &= HMI_GetInfo(out CMD_CODE, out DATA_LEN, out recvinfo);
            if (CMD_CODE != (byte)CMD.GET_DEV_INFO_R || DATA_LEN != (uint)CMD_LENGTH.GET_DEV_INFO_R_LENGTH)
                return false;

            // The shifts run in int, so a top byte of 0x80 or more makes the sum negative. The
            // uint cast keeps the bit pattern: bytes 00 00 00 80 give 0x80000000.
            fwVer = (uint)(recvinfo[0] + (recvinfo[1] << 8) + (recvinfo[2] << 16) + (recvinfo[3] << 24));
            backLight = (uint)(recvinfo[4] + (recvinfo[5] << 8) + (recvinfo[6] << 16) + (recvinfo[7] << 24));
            lcmDir = (uint)(recvinfo[8] + (recvinfo[9] << 8) + (recvinfo[10] << 16) + (recvinfo[11] << 24));
            return IsSuccess;
        }

        /// <summary>
        /// Accepts 0 to 100 inclusive and sends it as a little-endian 32-bit word, so 75 becomes 4B
        /// 00 00 00. Out-of-range values return false without sending or logging.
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
            parameter[0] = (byte)(brightness & 0xff); ;
            parameter[1] = (byte)((brightness >> 8) & 0xff); ;
            parameter[2] = (byte)((brightness >> 16) & 0xff); ;
            parameter[3] = (byte)((brightness >> 24) & 0xff); ;
            bool isSuccess = HMI_SetInfo((byte)CMD.SET_LCM_BACKLIGHT, (uint)CMD_LENGTH.SET_LCM_BACKLIGHT_LENGTH, parameter);
            C_Log.Print("brightness - " + brightness);
            return isSuccess;
        }

        /// <summary>
        /// Only the four right angles pass; 270 is sent as 0E 01 00 00 (0x010E). Any other value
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
                    parameter[0] = (byte)(direction & 0xff); ;
                    parameter[1] = (byte)((direction >> 8) & 0xff); ;
                    parameter[2] = (byte)((direction >> 16) & 0xff); ;
                    parameter[3] = (byte)((direction >> 24) & 0xff); ;
                    return HMI_SetInfo((byte)CMD.SET_LCM_DIR, (uint)CMD_LENGTH.SET_LCM_DIR_LENGTH, parameter);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Uploads the three bytes 'M','S','I' as node HMI_FW_Setting.ini by calling the announce
        /// and stream steps directly rather than through UpdateFile. The announce result is
        /// overwritten, so the return value reflects only the data stream.
        /// </summary>
        public bool SaveSetting()
        {
            bool IsSuccess = false;
            byte Type_Setting = (byte)'M';
            byte Type_HWMonitor = (byte)'S';
            byte Type_Image = (byte)'I';
            byte[] data = new byte[] { Type_Setting, Type_HWMonitor, Type_Image };
            IsSuccess = HMI_SendFileNode(3, "HMI_FW_Setting.ini");
            IsSuccess = HMI_StartSendData(data, 3);
            if (!IsSuccess)
                return false;
            return IsSuccess;
        }
        /// <summary>
        /// Same as SaveSetting except for the node name HMI_FW_Mode.ini.
        /// </summary>
        public bool SaveMode()
        {
            bool IsSuccess = false;
            byte Type_Setting = (byte)'M';
            byte Type_HWMonitor = (byte)'S';
            byte Type_Image = (byte)'I';
            byte[] data = new byte[] { Type_Setting, Type_HWMonitor, Type_Image };
            IsSuccess = HMI_SendFileNode(3, "HMI_FW_Mode.ini");
            IsSuccess = HMI_StartSendData(data, 3);
            if (!IsSuccess)
                return false;
            return IsSuccess;
        }

        /// <summary>
        /// Sends a fixed host message and returns only whether the HID write went through; no reply
        /// is read.
        /// </summary>
        public bool RescueMode()
        {
            return SendHostMsg("55AAMRESCUE5AA5");
        }

        /// <summary>
        /// default main menu
        /// </summary>
        internal bool SwitchMode_MainMenu()
        {
            bool IsSuccess = false;
            byte[] screen = new byte[1];
            byte slideShow = 0;
            screen[0] = 1;
            IsSuccess = SetDisplayMode((byte)enum_Modes.MainMenu, slideShow, 1, screen);
            return IsSuccess;
        }

        /// <summary>
        /// Builds the MODESTATUS host message with the mode as two digits and the status as one, so
        /// mode 8 with status 1 gives 55AAMODESTATUS08_15AA5. The finished text must stay within
        /// SendHostMsg's 46-byte limit.
        /// </summary>
        public bool SetModeStatus(int mode,int status)
        {
            bool IsSuccess = true;
            string parameter = "55AAMODESTATUS##_@5AA5";
            parameter = parameter.Replace("##", mode.ToString("D2"));
            parameter = parameter.Replace("@", status.ToString("D1"));
            IsSuccess &= SendHostMsg(parameter);
            return IsSuccess;
        }

        /// <summary>
        /// Builds the 19-byte SET_DISPLAY_MODE block: mode, slideshow byte, slot count, then count
        /// selector bytes. count must be 16 or less, since 3 header bytes plus 16 slots fill the
        /// block, and screen must hold at least count bytes. Every mode switch in the class funnels
        /// through here, including the power and loading screens.
        /// </summary>
        internal bool SetDisplayMode(byte mode, byte slideShow, byte count, byte[] screen)
        {
            if (IsRescueMode_B922)
            {
                return false;
            }
            if (screen.Length < count)
                return false;
            byte[] parameter = new byte[19];
            parameter[0] = mode;
            parameter[1] = slideShow;
            parameter[2] = count;
            Array.Copy(screen, 0, parameter, 3, count);
            bool isSuccess = HMI_SetInfo((byte)CMD.SET_DISPLAY_MODE, (uint)CMD_LENGTH.SET_DISPLAY_MODE_LENGTH, parameter);
            // Stored before the result is known, so it names the last requested mode, not the last
            // confirmed one.
            CurrentDisplayMode = mode;
            return isSuccess;
        }

        /// <summary>
        /// Reads the whole file into memory. Any exception returns false with a 1-byte placeholder
        /// buffer and length 0, including a file too long for Convert.ToInt32.
        /// </summary>
        bool GetFileBuffer(string fileName, out byte[] fileBuffer, out int fileLength)
        {
            bool isSuccess = true;
            fileLength = 0;
            fileBuffer = new byte[1];
            try
            {
                FileStream fs = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                BinaryReader rdr = new BinaryReader(fs);
                fileLength = Convert.ToInt32(fs.Length);
                fileBuffer = rdr.ReadBytes(Convert.ToInt32(fs.Length));
                rdr.Close();
                fs.Close();
            }
            catch
            {
                isSuccess = false;
            }
            return isSuccess;
        }

        /// <summary>
        /// Needs a connected panel and an existing local file. Under Lock_UpdateFile it announces
        /// the node with the file length and name, then streams the bytes. A missing or unreadable
        /// file returns false without touching the bus. Only the streaming result is returned,
        /// because the announce result is overwritten.
        /// </summary>
        internal bool UpdateFile(string fileName,string NodeName)
        {
            if (!IsConnected_B922)
            {
                return false;
            }

            lock (Lock_UpdateFile)
            {
                IsB922Busy = true;
                bool isSuccess = false;
                if (File.Exists(fileName))
                {
                    byte[] fileBuffer;
                    int fileLength;
                    isSuccess = GetFileBuffer(fileName, out fileBuffer, out fileLength);
                    if (isSuccess)
                    {                       
                        isSuccess = HMI_SendFileNode(fileLength, NodeName);
                        isSuccess = HMI_StartSendData(fileBuffer, (uint)fileLength);
                    }
                }
                IsB922Busy = false;
                return isSuccess;
            }
        }

        /// <summary>
        /// Node names are ASCII, at most 32 bytes, zero-padded into a fixed 32-byte field.
        /// Encoding.ASCII turns non-ASCII characters into '?', and a longer name returns false
        /// before anything is sent.
        /// </summary>
        internal bool SaveFileNode(string NodeName)
        {
            byte[] parameter = new byte[32];

            byte[] nodeNameArray = Encoding.ASCII.GetBytes(NodeName);
            if (nodeNameArray.Length > 32)
            {
                return false;
            }
            Array.Copy(nodeNameArray, 0, parameter, 0, nodeNameArray.Length);

            bool isSuccess = HMI_SetInfo((byte)CMD.SAVE_FILE_NODE, (uint)CMD_LENGTH.SAVE_FILE_NODE_LENGTH, parameter);

            return isSuccess;
        }

        /// <summary>
        /// Same 32-byte name field as SaveFileNode with the DEL_FILE_NODE code. UploadVideo uses it
        /// to clear a slot's image nodes before sending a video.
        /// </summary>
        internal bool DeleteFileNode(string NodeName)
        {
            byte[] parameter = new byte[32];

            byte[] nodeNameArray = Encoding.ASCII.GetBytes(NodeName);
            if (nodeNameArray.Length > 32)
            {
                return false;
            }
            Array.Copy(nodeNameArray, 0, parameter, 0, nodeNameArray.Length);

            bool isSuccess = HMI_SetInfo((byte)CMD.DEL_FILE_NODE, (uint)CMD_LENGTH.DEL_FILE_NODE_LENGTH, parameter);

            return isSuccess;
        }

        /// <summary>
        /// Host messages travel as ASCII text in the 55-byte SEND_HOST_MSG field. Text longer than
        /// 46 bytes is rejected, the rest of the field stays zero and the declared length is always
        /// the full 55.
        /// </summary>
        internal bool SendHostMsg(string message)
        {
            byte[] parameter = new byte[55];

            byte[] msgArray = Encoding.ASCII.GetBytes(message);
            if (msgArray.Length > 46)
            {
                return false;
            }
            Array.Copy(msgArray, 0, parameter, 0, msgArray.Length);

            bool isSuccess = HMI_SetInfo((byte)CMD.SEND_HOST_MSG, (uint)CMD_LENGTH.SEND_HOST_MSG_LENGTH, parameter);

            return isSuccess;
        }

        /// <summary>
        /// Announces an upcoming file: bytes 0 to 3 hold the length little-endian and the node name
        /// starts at byte 4. The declared length counts only the filled bytes, so a 14-character
        /// name gives 18. The 55-byte buffer keeps the block inside one report.
        /// </summary>
        bool HMI_SendFileNode(int fileLength, string NodeName)
        {            
            SendingFileNodeFlag = true;
            byte[] parameter = new byte[(int)CMD_LENGTH.SEND_HOST_MSG_LENGTH];

            parameter[0] = (byte)(fileLength & 0xff);
            parameter[1] = (byte)((fileLength >> 8) & 0xff);
            parameter[2] = (byte)((fileLength >> 16) & 0xff);
            parameter[3] = (byte)((fileLength >> 24) & 0xff);

            byte[] nodeNameArray = Encoding.ASCII.GetBytes(NodeName);
            if (nodeNameArray.Length > 32)
            {
                return false;
            }
            Array.Copy(nodeNameArray, 0, parameter, 4, nodeNameArray.Length);

            bool isSuccess = HMI_SetInfo((byte)CMD.SEND_FILE_NODE, (uint)(4 + nodeNameArray.Length), parameter);

            return isSuccess;
        }

        /// <summary>
        /// A report is 64 bytes: byte 0 is the report ID, and the remaining 63 are exactly the
        /// 8-byte HMI header plus the largest 55-byte payload. Reads and writes are tried up to
        /// HidDataRepeatCount times.
        /// </summary>
        const int HidDataLength = 64;
        const int HID_HEADER_LENGTH = 8;
        const int HidDataRepeatCount = 10;
        const byte HidReportOutputID = 1;
        const byte HidReportInputID = 1;

        /// <summary>
        /// Size of each file-data write: one leading marker byte and 1023 bytes of file content.
        /// </summary>
        const int HMI_PACKET_SIZE = 1024;

        /// <summary>
        /// The start command's length field carries the total byte count. Each pass clears a
        /// 1024-byte block, writes 0x02 and up to 1023 data bytes, sends the full block with
        /// WriteDeviceOutput and raises Event_UpdateFile with the percentage sent. A failed write
        /// returns false at once. The end command goes out after the loop completes.
        /// </summary>
        bool HMI_StartSendData(byte[] lpBuffer, uint nNumberOfBytesToWrite)
        {
            bool isSuccess = false;
            byte[] parameter;
            parameter = new byte[(int)CMD_LENGTH.SEND_HOST_MSG_LENGTH];
            byte[] writeBuffer = new byte[HMI_PACKET_SIZE];
            isSuccess = HMI_SetInfo((byte)CMD.HMI_SEND_FILE_DATA_START, (uint)nNumberOfBytesToWrite, parameter);
            SendingFileNodeFlag = false;
            int repeatCount = 0;
            while (repeatCount < nNumberOfBytesToWrite)
            {
                Array.Clear(writeBuffer, 0, writeBuffer.Length);
                int dataCount = (int)(nNumberOfBytesToWrite - repeatCount);
                // For 2500 bytes the chunks are 1023, 1023 and 454. The progress values are 40, 81
                // and 100, because the division on ulong is integral.
                if (dataCount > (HMI_PACKET_SIZE - 1))
                {
                    dataCount = HMI_PACKET_SIZE - 1;
                }
                writeBuffer[0] = 0x02;
                Array.Copy(lpBuffer, repeatCount, writeBuffer, 1, dataCount);
                repeatCount = repeatCount + dataCount;
                //改用HID寫入，不用USB
                isSuccess &= (WriteDeviceOutput(device, writeBuffer, (uint)writeBuffer.Length) == 1);
                if (!isSuccess)
                {
                    return false;
                }

                int TotalPercent = Convert.ToInt32((ulong)(repeatCount * 100L) / nNumberOfBytesToWrite);
                Event_UpdateFile(TotalPercent,null);
            }

            HMI_EndSendData();

            return isSuccess;
        }

        /// <summary>
        /// Closes a transfer with a zero-length HMI_SEND_FILE_DATA_END block; HMI_StartSendData
        /// ignores its result.
        /// </summary>
        bool HMI_EndSendData()
        {
            byte[] parameter;
            parameter = new byte[(int)CMD_LENGTH.SEND_HOST_MSG_LENGTH];
            bool isSuccess;
            isSuccess = HMI_SetInfo((byte)CMD.HMI_SEND_FILE_DATA_END, 0, parameter);
            return isSuccess;
        }

        /// <summary>
        /// Frames each command as 'k','Z', the command code, a zero byte, the 32-bit little-endian
        /// declared length, then the parameter bytes, in a 63-byte block. WriteOutputReport
        /// prefixes that block with the report ID. A parameter over 55 bytes is refused. The
        /// declared length can differ from the array size, as for the start command, whose length
        /// is the file size.
        /// </summary>
        bool HMI_SetInfo(byte CMD_CODE, uint DATA_LEN, byte[] parameter)
        {
            lock (Lock_HID)
            {
                bool isSuccess = false;

                byte[] data = new byte[(int)CMD_LENGTH.SEND_HOST_MSG_LENGTH + HID_HEADER_LENGTH];

                if ((parameter.Length + 8) > data.Length)
                    return false;
                data[0] = (byte)('k');
                data[1] = (byte)('Z');

                data[2] = CMD_CODE;
                data[3] = 0x00;
                data[4] = (byte)(DATA_LEN & 0xFF);
                data[5] = (byte)((DATA_LEN >> 8) & 0xFF);
                data[6] = (byte)((DATA_LEN >> 16) & 0xFF);
                data[7] = (byte)((DATA_LEN >> 24) & 0xFF);
                Array.Copy(parameter, 0, data, 8, parameter.Length);
                int countOfRepeat = 0;
                // Retries only after a failure, at most ten writes in total, and stops at the
                // first success.
                while (!isSuccess && countOfRepeat++ < HidDataRepeatCount)
                    isSuccess = WriteOutputReport(data, (uint)data.Length);
                return isSuccess;
            }
        }

        /// <summary>
        /// Reads one input report with up to ten attempts and checks for the same 'k','Z' signature
        /// HMI_SetInfo writes. A bad signature returns false with code and length 0. Otherwise it
        /// returns the code, the declared length and the 56 bytes after the header, zero-padded to
        /// 64, and the result is the read's success.
        /// </summary>
        bool HMI_GetInfo(out byte CMD_CODE, out uint DATA_LEN, out byte[] parameter)
        {
            lock (Lock_HID)
            {
                bool isSuccess = false;

                CMD_CODE = 0;
                DATA_LEN = 0;
                parameter = new byte[HidDataLength];

                int countOfRepeat = 0;

                byte[] recvData = new byte[HidDataLength];
                while (!isSuccess && countOfRepeat++ < HidDataRepeatCount)
                    isSuccess = ReadInputReport(out recvData);

                if (recvData[0] != (byte)('k') || recvData[1] != (byte)'Z')
                {
                    return false;
                }

                CMD_CODE = recvData[2];
                DATA_LEN = (uint)(recvData[4] + (recvData[5] << 8) + (recvData[6] << 16) + (recvData[7] << 24));
                Array.Copy(recvData, HID_HEADER_LENGTH, parameter, 0, parameter.Length - HID_HEADER_LENGTH);

                return isSuccess;
            }
        }
       
        /// <summary>
        /// Report ID 1 goes in byte 0 and the data from byte 1. The whole 64-byte buffer is always
        /// sent, with leftover bytes cleared; HMI_SetInfo's 55-byte payload limit keeps the data
        /// within the 63 free bytes.
        /// </summary>
        bool WriteOutputReport(byte[] Data, uint length)
        {
            lock (Lock_HID)
            {
                Array.Clear(OutputReportBuffer, 0, HidDataLength);
                OutputReportBuffer[0] = HidReportOutputID;
                Array.Copy(Data, 0, OutputReportBuffer, HidReportOutputID, length);

                return PelravelHid.HID_Basic.SetOutputReport(device, OutputReportBuffer, HidDataLength) == 1;
            }
        }

        /// <summary>
        /// Returns a fresh copy of the shared input buffer, so later reads can't change data a
        /// caller holds. The copy is made whether or not the native read succeeded.
        /// </summary>
        bool ReadInputReport(out byte[] Data)
        {
            lock (Lock_HID)
            {
                Data = new byte[HidDataLength];
                InputReportBuffer[0] = HidReportInputID;
                bool isSuccess = PelravelHid.HID_Basic.GetInputReport(device, InputReportBuffer, HidDataLength) == 1;
                Array.Copy(InputReportBuffer, 0, Data, 0, Data.Length);
                return isSuccess;
            }
        }

        /// <summary>
        /// Command codes. Each reply code is its request code plus one, as with GET_DEV_ID 0x10 and
        /// GET_DEV_ID_R 0x11.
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
        };

        /// <summary>
        /// Declared payload sizes for each code. SEND_HOST_MSG_LENGTH (55) doubles as the largest
        /// payload and as the buffer size for several commands.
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

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct WeatherInfo
        {
            byte[] city;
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
        };

        /// <summary>
        /// Thirty-two sensor slots filled by the caller and packed by SendHostHWMonitorInfo; only
        /// indices 0 to 26 are sent.
        /// </summary>
        public int[] HWMonitorInfos = new int[32];

        /// <summary>
        /// Packs slots 0 to 15 as 16-bit little-endian pairs into the 32-byte CPU_INFO payload, and
        /// slots 16 to 26 into the first 22 bytes of the GPU_INFO payload. Only the low 16 bits
        /// survive, so 70000 (0x11170) arrives as 0x1170 = 4464. The CPU send's result is
        /// discarded; the GPU send's result is returned.
        /// </summary>
        public bool SendHostHWMonitorInfo()
        {
            if (HWMonitorInfos.Length < 1)
            {
                return false;
            }
            byte[] data1 = new byte[32];
            byte[] data2 = new byte[32];

            int i = 0;
            int loop = 0;
            while (i < 16)
            {
                data1[loop] = (byte)(HWMonitorInfos[i] & 0xFF);
                data1[loop + 1] = (byte)((HWMonitorInfos[i] >> 8) & 0xFF);
                i++;
                loop += 2;
            }

            int j = 0;
            int loop1 = 0;
            while (j < 11)
            {
                data2[loop1] = (byte)(HWMonitorInfos[j + 16] & 0xFF);
                data2[loop1 + 1] = (byte)((HWMonitorInfos[j + 16] >> 8) & 0xFF);
                j++;
                loop1 += 2;
            }

            HMI_SetInfo((byte)CMD.SEND_HOST_CPU_INFO, (uint)data1.Length, data1);

            return HMI_SetInfo((byte)CMD.SEND_HOST_GPU_INFO, (uint)data2.Length, data2);
        }

        /// <summary>
        /// CPU_INFO with usage, temperature and frequency as three little-endian 32-bit words in
        /// bytes 0 to 11; the other 20 bytes are zero.
        /// </summary>
        public bool SendHostCpuInfo(uint usage, uint temperature, uint frequency)
        {
            byte[] data = new byte[32];

            data[0] = (byte)(usage & 0xFF);
            data[1] = (byte)((usage >> 8) & 0xFF);
            data[2] = (byte)((usage >> 16) & 0xFF);
            data[3] = (byte)((usage >> 24) & 0xFF);

            data[4] = (byte)(temperature & 0xFF);
            data[5] = (byte)((temperature >> 8) & 0xFF);
            data[6] = (byte)((temperature >> 16) & 0xFF);
            data[7] = (byte)((temperature >> 24) & 0xFF);

            data[8] = (byte)(frequency & 0xFF);
            data[9] = (byte)((frequency >> 8) & 0xFF);
            data[10] = (byte)((frequency >> 16) & 0xFF);
            data[11] = (byte)((frequency >> 24) & 0xFF);

            return HMI_SetInfo((byte)CMD.SEND_HOST_CPU_INFO, (uint)data.Length, data);
        }

        /// <summary>
        /// One little-endian 32-bit word in a 4-byte payload; SendHostFps uses the same encoding
        /// with the SEND_HOST_FPS code.
        /// </summary>
        public bool SendHostFanSpeed(uint speed)
        {
            byte[] data = new byte[4];
            data[0] = (byte)(speed & 0xFF);
            data[1] = (byte)((speed >> 8) & 0xFF);
            data[2] = (byte)((speed >> 16) & 0xFF);
            data[3] = (byte)((speed >> 24) & 0xFF);
            return HMI_SetInfo((byte)CMD.SEND_HOST_FAN_SPEED, (uint)data.Length, data);
        }

        public bool SendHostFps(uint fps)
        {
            byte[] data = new byte[4];
            data[0] = (byte)(fps & 0xFF);
            data[1] = (byte)((fps >> 8) & 0xFF);
            data[2] = (byte)((fps >> 16) & 0xFF);
            data[3] = (byte)((fps >> 24) & 0xFF);
            return HMI_SetInfo((byte)CMD.SEND_HOST_FPS, (uint)data.Length, data);
        }

        /// <summary>
        /// Same three-word layout as SendHostCpuInfo, sent with the GPU_INFO code.
        /// </summary>
        public bool SendHostGpuInfo(uint usage, uint temperature, uint frequency)
        {
            byte[] data = new byte[32];

            data[0] = (byte)(usage & 0xFF);
            data[1] = (byte)((usage >> 8) & 0xFF);
            data[2] = (byte)((usage >> 16) & 0xFF);
            data[3] = (byte)((usage >> 24) & 0xFF);

            data[4] = (byte)(temperature & 0xFF);
            data[5] = (byte)((temperature >> 8) & 0xFF);
            data[6] = (byte)((temperature >> 16) & 0xFF);
            data[7] = (byte)((temperature >> 24) & 0xFF);

            data[8] = (byte)(frequency & 0xFF);
            data[9] = (byte)((frequency >> 8) & 0xFF);
            data[10] = (byte)((frequency >> 16) & 0xFF);
            data[11] = (byte)((frequency >> 24) & 0xFF);

            return HMI_SetInfo((byte)CMD.SEND_HOST_GPU_INFO, (uint)data.Length, data);
        }

        /// <summary>
        /// SendHostWeather clamps its weather argument to this 0 to 3 range and sends it as a
        /// 16-bit value.
        /// </summary>
        internal enum enum_Weathers
        {
            Sunny = 0,
            Cloud,
            Rain,
            Snow,
        }

        /// <summary>
        /// Builds a 16-digit state string, one digit per slot, from the first 11 screenOnOff bytes.
        /// Values 1 to 9 become that digit; 0 or anything above 9 stays '0', so {4, 0, 12, 2, ...}
        /// yields "4002...". Slots 11 to 15 stay '0'. The finished message is 41 characters, within
        /// the 46-byte host-message limit.
        /// </summary>
        internal bool SetDisplaySetting_HWMonitor(byte[] screenOnOff)
        {
            bool IsSuccess = true;

            if (screenOnOff.Length < 11)
            {
                return false;
            }
            string message = "55AASETDISPLAYM00C11S$$$$$$$$$$$$$$$$5AA5";
            string screenState = "0000000000000000";
            for (int i = 0; i < 11; i++)
            {
                if (screenOnOff[i] <= 9 && screenOnOff[i] > 0)
                {
                    screenState = screenState.Remove(i, 1);
                    screenState = screenState.Insert(i, screenOnOff[i].ToString("D1"));
                }
            }
            message = message.Replace("$$$$$$$$$$$$$$$$", screenState);
            IsSuccess &= SendHostMsg(message);
            return IsSuccess;
        }

        /// <summary>
        /// If any of the first 11 slots equals 4, it shows the loading screen and re-uploads the
        /// artwork with a 1 s sleep after each step. The uploads are the background, number images
        /// 00 to 10, units 41 to 46 and a title 11 to 21 per slot set to 4. Then it switches to
        /// HWmonitor with ReflashTime in the slideshow byte. With two slots at 4 the sleeps alone
        /// add 21 s.
        /// </summary>
        internal bool SwitchMode_HWMonitor(byte ReflashTime,byte[] screenOnOff,int direction=0)
        {
            bool isSuccess = true;
            bool isNeedUpdateFile = false;

            
            string Path_Hwmonitor_Background = LocalImagePath + @"\HWMonitor\background\";
            string Path_Hwmonitor_Number = LocalImagePath + @"\HWMonitor\number\";
            string Path_Hwmonitor_Title = LocalImagePath + @"\HWMonitor\title\";
            string Path_Hwmonitor_Unit = LocalImagePath + @"\HWMonitor\unit\";

            if (screenOnOff.Length < 11)
            {
                return false;
            }
            // Only direction 0 passes; any other angle returns false before anything is sent.
            switch (direction)
            {
                case 0:
                    break;
                default:
                    return false;
            }

            for (int i = 0; i < 11; i++)
            {
                if (screenOnOff[i] == 4)
                {
                    isNeedUpdateFile = true;
                }
            }

            // Uploads happen only with a panel connected; otherwise only the mode switch below is
            // attempted.
            if (isNeedUpdateFile && IsConnected_B922)
            {
                isSuccess &= OnLoading();
                Thread.Sleep(1000);
                isSuccess &= UpdateFile(Path_Hwmonitor_Background + "M0-S0-V-R6.png", "M0-S0-V-R6.png");
                Thread.Sleep(1000);
                // Node names end in R plus an orientation digit: 0 for 0 degrees, 1 for 180, 2 for
                // 90, 3 for 270.
                string fileBaseName = "M0-S1-O-R";
                if (direction == 180)
                {
                    fileBaseName += "1";
                }
                else if (direction == 90)
                {
                    fileBaseName += "2";
                }
                else if (direction == 270)
                {
                    fileBaseName += "3";
                }
                else
                {
                    fileBaseName += "0";
                }

                // Number images come from number\<i>\ and are named with the two-digit index, e.g.
                // M0-S1-O-R007.png for i = 7.
                for (int i = 0; i <= 10; i++)
                {
                    string destNameStr = fileBaseName;
                    destNameStr += i.ToString("D2") + ".png";
                    isSuccess &= UpdateFile(Path_Hwmonitor_Number + i.ToString() + @"\" + destNameStr, destNameStr);
                    Thread.Sleep(1000);
                }
                {
                    // Unit images take the suffix 4 plus i, and the switch picks the source
                    // folder, so i = 3 reads unit\V\M0-S1-O-R043.png.
                    for (int i = 1; i <= 6; i++)
                    {
                        string destNameStr = fileBaseName;
                        destNameStr += "4" + i.ToString("D1") + ".png";
                        string FileType = "C";
                        switch (i)
                        {
                            case 1:
                                FileType = "C";
                                break;
                            case 2:
                                FileType = "FPS";
                                break;
                            case 3:
                                FileType = "V";
                                break;
                            case 4:
                                FileType = "RPM";
                                break;
                            case 5:
                                FileType = "LM";
                                break;
                            case 6:
                                FileType = "PERCENT";
                                break;
                        }
                        isSuccess &= UpdateFile(Path_Hwmonitor_Unit + FileType + @"\" + destNameStr, destNameStr);
                        Thread.Sleep(1000);
                    }
                }

                // Titles are numbered slot plus 11, so slot 0 maps to ...R011.png and slot 10 to
                // ...R021.png. Only slots set to 4 are uploaded.
                for (int i = 0; i < 11; i++)
                {
                    string destNameStr = fileBaseName;
                    destNameStr += (i + 11).ToString("D2") + ".png";
                    if (screenOnOff[i] == 4)
                    {
                        isSuccess &= UpdateFile(Path_Hwmonitor_Title + i.ToString() + @"\" + destNameStr, destNameStr);
                        Thread.Sleep(1000);
                    }
                }
            }

            
            // The selector block is always 16 bytes; positions beyond screenOnOff's length stay 0.
            byte[] screen = new byte[16];
            for (int i = 0; i < 16 && i < screenOnOff.Length; i++)
            {
                screen[i] = screenOnOff[i];
            }

            isSuccess &= SetDisplayMode((byte)enum_Modes.HWmonitor, ReflashTime, 16, screen);
            return isSuccess;
        }

        /// <summary>
        /// Selects one of eight image slots by setting that byte. imageIndex must be 0 to 7 or the
        /// array write throws. The default 7 matches the default node M1-S7 used by the uploads.
        /// </summary>
        internal bool SwitchMode_Image(int imageIndex = 7)
        {
            bool IsSuccess = false;
            byte[] screen = new byte[8];
            byte slideShow = 0;
            screen[imageIndex] = 1;
            IsSuccess = SetDisplayMode((byte)enum_Modes.Image, slideShow, 8, screen);
            return IsSuccess;
        }

        /// <summary>
        /// Builds the same eight-slot selector and sends the same Image mode byte as
        /// SwitchMode_Image.
        /// </summary>
        internal bool SwitchMode_Video(int imageIndex = 7)
        {
            bool IsSuccess = false;
            byte[] screen = new byte[8];
            byte slideShow = 0;
            screen[imageIndex] = 1;
            IsSuccess = SetDisplayMode((byte)enum_Modes.Image, slideShow, 8, screen);
            return IsSuccess;
        }

        /// <summary>
        /// Accepts only files whose lower-cased extension contains .jpg, .png, .bmp or .gif, and
        /// keeps that extension. The node is M1-S&lt;index&gt;-O-R0 for 0 or 180 degrees and R1 for
        /// 90 or 270; any other direction uses the preset M1-S7-V-R0 name. photo.PNG at 90 degrees
        /// in slot 7 becomes M1-S7-O-R1.png.
        /// </summary>
        internal bool UploadImage(string fileName, int direction, int imageIndex = 7)
        {
            bool isSuccess = true;
            string m_strFileExt = Path.GetExtension(fileName).ToLower();
            string destName = "M1-S7-V-R0" + m_strFileExt;
            if (!m_strFileExt.Contains(".jpg") &&
                !m_strFileExt.Contains(".png") &&
                !m_strFileExt.Contains(".bmp") &&
                !m_strFileExt.Contains(".gif"))
            {
                isSuccess = false;
                return isSuccess;
            }
            if (direction == 0 || direction == 180)
            {
                destName = $"M1-S{imageIndex}-O-R0" + m_strFileExt;
            }
            else if (direction == 90 || direction == 270)
            {
                destName = $"M1-S{imageIndex}-O-R1" + m_strFileExt;
            }            
            isSuccess &= UpdateFile(fileName, destName);
            return isSuccess;
        }

        /// <summary>
        /// Accepts .mp4 and .avi. For either orientation group it first deletes the slot's four
        /// possible image nodes, waiting 1 s after each, then uploads under M1-S&lt;index&gt;-V-R0
        /// or R1. The returned value is the upload's result.
        /// </summary>
        internal bool UploadVideo(string fileName, int direction, int imageIndex = 7)
        {
            bool isSuccess = false;
            string m_strFileExt = Path.GetExtension(fileName).ToLower();
            string destName = "M1-S7-V-R0" + m_strFileExt;
            if (!m_strFileExt.Contains(".mp4") && !m_strFileExt.Contains(".avi"))
            {
                isSuccess = false;
                return isSuccess;
            }
            if (direction == 0 || direction == 180)
            {
                isSuccess &= DeleteFileNode($"M1-S{imageIndex}-O-R0.png");
                Thread.Sleep(1000);
                isSuccess &= DeleteFileNode($"M1-S{imageIndex}-O-R0.jpg");
                Thread.Sleep(1000);
                isSuccess &= DeleteFileNode($"M1-S{imageIndex}-O-R0.bmp");
                Thread.Sleep(1000);
                isSuccess &= DeleteFileNode($"M1-S{imageIndex}-O-R0.gif");
                Thread.Sleep(1000);
            }
            else if (direction == 90 || direction == 270)
            {
                isSuccess &= DeleteFileNode($"M1-S{imageIndex}-O-R1.png");
                Thread.Sleep(1000);
                isSuccess &= DeleteFileNode($"M1-S{imageIndex}-O-R1.jpg");
                Thread.Sleep(1000);
                isSuccess &= DeleteFileNode($"M1-S{imageIndex}-O-R1.bmp");
                Thread.Sleep(1000);
                isSuccess &= DeleteFileNode($"M1-S{imageIndex}-O-R1.gif");
                Thread.Sleep(1000);
            }
            if (direction == 0 || direction == 180)
            {
                destName = $"M1-S{imageIndex}-V-R0" + m_strFileExt;
            }
            else if (direction == 90 || direction == 270)
            {
                destName = $"M1-S{imageIndex}-V-R1" + m_strFileExt;
            }
            isSuccess = UpdateFile(fileName, destName);
            return isSuccess;
        }

        /// <summary>
        /// Uploads into slot 6, then issues SaveFileNode for the same node name. Only .mp4 takes
        /// the video path and the V name. Any other extension, .avi included, goes through
        /// UploadImage and its image-extension check and uses the O name.
        /// </summary>
        internal bool UploadLoadingImage(string fileName, int direction)
        {
            bool isSuccess = true;
            string ext = Path.GetExtension(fileName).ToLower();
            string O_V = ext == ".mp4" ? "V" : "O";
            if (ext == ".mp4")
            {
                isSuccess &= UploadVideo(fileName, direction, 6);
            }
            else
            {
                isSuccess &= UploadImage(fileName, direction, 6);
            }
            Thread.Sleep(100);

            if (direction == 0 || direction == 180)
            {
                isSuccess &= SaveFileNode("M1-S6-" + O_V + "-R0" + ext);
            }
            else if (direction == 90 || direction == 270)
            {
                isSuccess &= SaveFileNode("M1-S6-" + O_V + "-R1" + ext);
            }
            Thread.Sleep(100);
            return isSuccess;
        }

        /// <summary>
        /// 42-byte block: node name in bytes 0 to 31, then x at 32 and y at 36 as 32-bit integers
        /// in machine byte order (little-endian on x86 Windows). The scroll direction and speed
        /// bytes follow at 40 and 41.
        /// </summary>
        internal bool PlayMediaNode(string NodeName, int x, int y, byte scrollDir, byte scrollSpeed)
        {
            byte[] parameter = new byte[42];

            byte[] nodeNameArray = Encoding.ASCII.GetBytes(NodeName);
            if (nodeNameArray.Length > 32)
            {
                return false;
            }
            Array.Copy(nodeNameArray, 0, parameter, 0, nodeNameArray.Length);

            byte[] xArray = BitConverter.GetBytes(x);
            byte[] yArray = BitConverter.GetBytes(y);
            Array.Copy(xArray, 0, parameter, 32, xArray.Length);
            Array.Copy(yArray, 0, parameter, 36, yArray.Length);

            parameter[40] = scrollDir;
            parameter[41] = scrollSpeed;

            bool isSuccess = HMI_SetInfo((byte)CMD.PLAY_MEDIA_NODE, (uint)CMD_LENGTH.PLAY_MEDIA_NODE_LENGTH, parameter);

            return isSuccess;
        }

        /// <summary>
        /// Sends only the 32-byte zero-padded name; PauseMediaNode uses the same layout with its
        /// own code.
        /// </summary>
        internal bool StopMediaNode(string NodeName)
        {
            byte[] parameter = new byte[32];

            byte[] nodeNameArray = Encoding.ASCII.GetBytes(NodeName);
            if (nodeNameArray.Length > 32)
            {
                return false;
            }
            Array.Copy(nodeNameArray, 0, parameter, 0, nodeNameArray.Length);

            bool isSuccess = HMI_SetInfo((byte)CMD.STOP_MEDIA_NODE, (uint)CMD_LENGTH.STOP_MEDIA_NODE_LENGTH, parameter);

            return isSuccess;
        }

        internal bool PauseMediaNode(string NodeName)
        {
            byte[] parameter = new byte[32];

            byte[] nodeNameArray = Encoding.ASCII.GetBytes(NodeName);
            if (nodeNameArray.Length > 32)
            {
                return false;
            }
            Array.Copy(nodeNameArray, 0, parameter, 0, nodeNameArray.Length);

            bool isSuccess = HMI_SetInfo((byte)CMD.PAUSE_MEDIA_NODE, (uint)CMD_LENGTH.PAUSE_MEDIA_NODE_LENGTH, parameter);

            return isSuccess;
        }

        /// <summary>
        /// Held only while the background task is queued, not while it runs.
        /// </summary>
        public object Lock_OSDControl = new object();
        /// <summary>
        /// Static gate shared by every instance: 1 while an OSD task is queued or running, reset to
        /// 0 at the task's end.
        /// </summary>
        public static int Interlock_OSDControl = 0;
        /// <summary>
        /// Runs one OSD action on a thread-pool task and returns at once. If a previous action
        /// hasn't finished, the call is dropped and returns false. Otherwise it returns true as
        /// soon as the task is queued, before any monitor changes.
        /// </summary>
        public bool Set_OSDControl(byte touchModeIndex)
        {
            bool isSuccess = false;
            try
            {
                // CompareExchange sets the gate to 1 only if it was 0 and returns the old value,
                // so exactly one caller wins while a task is pending.
                if (Interlocked.CompareExchange(ref Interlock_OSDControl, 1, 0) == 0)
                {
                    lock (Lock_OSDControl)
                    {
                        Task.Factory.StartNew(() =>
                        {
                            switch (touchModeIndex)
                            {
                                case (byte)Enum_TouchModeIndex.OSDBrightness_Up:
                                    // A monitor is skipped when it is OSD type 0 and reports HDCR
                                    // on, or a current mode of 10 or more with ProMode 2; it is
                                    // also skipped when it supports HDR and has it on. The listed
                                    // models get ECO mode turned off first. The new level is
                                    // current plus 5, capped at 100, so 97 becomes 100; a failed
                                    // brightness read leaves the monitor alone.
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        if (OSDControl.List_MonitorItem[i].OSDModeType == 0)
                                            if (OSDControl.GetCommand(OSDControl.CMD.HDCR, out int HDCR, OSDControl.List_MonitorItem[i].Index) &&
                                                OSDControl.GetCommand(OSDControl.CMD.OSDCurrentMode, out int OSDCurrentMode, OSDControl.List_MonitorItem[i].Index) &&
                                                OSDControl.GetCommand(OSDControl.CMD.ProMode, out int ProMode, OSDControl.List_MonitorItem[i].Index) &&
                                                (HDCR == 1 || ((OSDCurrentMode >= 10) && ProMode == 2)))
                                                continue;
                                        if (OSDControl.List_MonitorItem[i].isHDRSupport)
                                            if (OSDControl.GetCommand(OSDControl.CMD.HDR, out int HDR, OSDControl.List_MonitorItem[i].Index) &&
                                                HDR == 1)
                                                continue;
                                        switch (OSDControl.List_MonitorItem[i].ModelIndex)
                                        {
                                            case (int)ModelIndex.AG274QX1:
                                            case (int)ModelIndex.AG275QX:
                                            case (int)ModelIndex.AG275QXA:
                                            case (int)ModelIndex.AG32CQ:
                                            case (int)ModelIndex.AG324CQ:
                                            case (int)ModelIndex.AGOP2UP2:
                                            case (int)ModelIndex.PS341WU:
                                                if (OSDControl.GetCommand(OSDControl.CMD.ECOMode, out int ECOMode, OSDControl.List_MonitorItem[i].Index) && ECOMode == 1)
                                                    OSDControl.SetCommand(OSDControl.CMD.ECOMode, 0, OSDControl.List_MonitorItem[i].Index);
                                                break;
                                        }
                                        if (OSDControl.GetCommand(OSDControl.CMD.Brightness, out int brightness, OSDControl.List_MonitorItem[i].Index))
                                            OSDControl.SetCommand(OSDControl.CMD.Brightness, brightness + 5 > 100 ? 100 : brightness+5, OSDControl.List_MonitorItem[i].Index);
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDBrightness_Down:
                                    // Same skip rules and ECO handling as the up step; the level
                                    // drops by 5 and floors at 0, so 3 becomes 0.
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        if (OSDControl.List_MonitorItem[i].OSDModeType == 0)
                                            if (OSDControl.GetCommand(OSDControl.CMD.HDCR, out int HDCR, OSDControl.List_MonitorItem[i].Index) &&
                                                OSDControl.GetCommand(OSDControl.CMD.OSDCurrentMode, out int OSDCurrentMode, OSDControl.List_MonitorItem[i].Index) &&
                                                OSDControl.GetCommand(OSDControl.CMD.ProMode, out int ProMode, OSDControl.List_MonitorItem[i].Index) &&
                                                (HDCR == 1 || ((OSDCurrentMode >= 10) && ProMode == 2)))
                                                continue;
                                        if (OSDControl.List_MonitorItem[i].isHDRSupport)
                                            if (OSDControl.GetCommand(OSDControl.CMD.HDR, out int HDR, OSDControl.List_MonitorItem[i].Index) &&
                                                HDR == 1)
                                                continue;
                                        switch (OSDControl.List_MonitorItem[i].ModelIndex)
                                        {
                                            case (int)ModelIndex.AG274QX1:
                                            case (int)ModelIndex.AG275QX:
                                            case (int)ModelIndex.AG275QXA:
                                            case (int)ModelIndex.AG32CQ:
                                            case (int)ModelIndex.AG324CQ:
                                            case (int)ModelIndex.AGOP2UP2:
                                            case (int)ModelIndex.PS341WU:
                                                if (OSDControl.GetCommand(OSDControl.CMD.ECOMode, out int ECOMode, OSDControl.List_MonitorItem[i].Index) && ECOMode == 1)
                                                    OSDControl.SetCommand(OSDControl.CMD.ECOMode, 0, OSDControl.List_MonitorItem[i].Index);
                                                break;
                                        }
                                        if (OSDControl.GetCommand(OSDControl.CMD.Brightness, out int brightness, OSDControl.List_MonitorItem[i].Index))
                                            OSDControl.SetCommand(OSDControl.CMD.Brightness, brightness - 5 < 0 ? 0 : brightness - 5, OSDControl.List_MonitorItem[i].Index);
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDBrightness_Off:
                                    // Sets 0 outright. The read value is unused, but a failed read
                                    // still skips the monitor.
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        if (OSDControl.List_MonitorItem[i].OSDModeType == 0)
                                            if (OSDControl.GetCommand(OSDControl.CMD.HDCR, out int HDCR, OSDControl.List_MonitorItem[i].Index) &&
                                                OSDControl.GetCommand(OSDControl.CMD.OSDCurrentMode, out int OSDCurrentMode, OSDControl.List_MonitorItem[i].Index) &&
                                                OSDControl.GetCommand(OSDControl.CMD.ProMode, out int ProMode, OSDControl.List_MonitorItem[i].Index) &&
                                                (HDCR == 1 || ((OSDCurrentMode >= 10) && ProMode == 2)))
                                                continue;
                                        if (OSDControl.List_MonitorItem[i].isHDRSupport)
                                            if (OSDControl.GetCommand(OSDControl.CMD.HDR, out int HDR, OSDControl.List_MonitorItem[i].Index) &&
                                                HDR == 1)
                                                continue;
                                        switch (OSDControl.List_MonitorItem[i].ModelIndex)
                                        {
                                            case (int)ModelIndex.AG274QX1:
                                            case (int)ModelIndex.AG275QX:
                                            case (int)ModelIndex.AG275QXA:
                                            case (int)ModelIndex.AG32CQ:
                                            case (int)ModelIndex.AG324CQ:
                                            case (int)ModelIndex.AGOP2UP2:
                                            case (int)ModelIndex.PS341WU:
                                                if (OSDControl.GetCommand(OSDControl.CMD.ECOMode, out int ECOMode, OSDControl.List_MonitorItem[i].Index) && ECOMode == 1)
                                                    OSDControl.SetCommand(OSDControl.CMD.ECOMode, 0, OSDControl.List_MonitorItem[i].Index);
                                                break;
                                        }
                                        if (OSDControl.GetCommand(OSDControl.CMD.Brightness, out int brightness, OSDControl.List_MonitorItem[i].Index))
                                            OSDControl.SetCommand(OSDControl.CMD.Brightness, 0, OSDControl.List_MonitorItem[i].Index);
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDBrightness_25:
                                    // The fixed levels 25, 50, 75 and 100 follow the same pattern
                                    // as Off.
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        if (OSDControl.List_MonitorItem[i].OSDModeType == 0)
                                            if (OSDControl.GetCommand(OSDControl.CMD.HDCR, out int HDCR, OSDControl.List_MonitorItem[i].Index) &&
                                                OSDControl.GetCommand(OSDControl.CMD.OSDCurrentMode, out int OSDCurrentMode, OSDControl.List_MonitorItem[i].Index) &&
                                                OSDControl.GetCommand(OSDControl.CMD.ProMode, out int ProMode, OSDControl.List_MonitorItem[i].Index) &&
                                                (HDCR == 1 || ((OSDCurrentMode >= 10) && ProMode == 2)))
                                                continue;
                                        if (OSDControl.List_MonitorItem[i].isHDRSupport)
                                            if (OSDControl.GetCommand(OSDControl.CMD.HDR, out int HDR, OSDControl.List_MonitorItem[i].Index) &&
                                                HDR == 1)
                                                continue;
                                        switch (OSDControl.List_MonitorItem[i].ModelIndex)
                                        {
                                            case (int)ModelIndex.AG274QX1:
                                            case (int)ModelIndex.AG275QX:
                                            case (int)ModelIndex.AG275QXA:
                                            case (int)ModelIndex.AG32CQ:
                                            case (int)ModelIndex.AG324CQ:
                                            case (int)ModelIndex.AGOP2UP2:
                                            case (int)ModelIndex.PS341WU:
                                                if (OSDControl.GetCommand(OSDControl.CMD.ECOMode, out int ECOMode, OSDControl.List_MonitorItem[i].Index) && ECOMode == 1)
                                                    OSDControl.SetCommand(OSDControl.CMD.ECOMode, 0, OSDControl.List_MonitorItem[i].Index);
                                                break;
                                        }
                                        if (OSDControl.GetCommand(OSDControl.CMD.Brightness, out int brightness, OSDControl.List_MonitorItem[i].Index))
                                            OSDControl.SetCommand(OSDControl.CMD.Brightness, 25, OSDControl.List_MonitorItem[i].Index);
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDBrightness_50:
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        if (OSDControl.List_MonitorItem[i].OSDModeType == 0)
                                            if (OSDControl.GetCommand(OSDControl.CMD.HDCR, out int HDCR, OSDControl.List_MonitorItem[i].Index) &&
                                                OSDControl.GetCommand(OSDControl.CMD.OSDCurrentMode, out int OSDCurrentMode, OSDControl.List_MonitorItem[i].Index) &&
                                                OSDControl.GetCommand(OSDControl.CMD.ProMode, out int ProMode, OSDControl.List_MonitorItem[i].Index) &&
                                                (HDCR == 1 || ((OSDCurrentMode >= 10) && ProMode == 2)))
                                                continue;
                                        if (OSDControl.List_MonitorItem[i].isHDRSupport)
                                            if (OSDControl.GetCommand(OSDControl.CMD.HDR, out int HDR, OSDControl.List_MonitorItem[i].Index) &&
                                                HDR == 1)
                                                continue;
                                        switch (OSDControl.List_MonitorItem[i].ModelIndex)
                                        {
                                            case (int)ModelIndex.AG274QX1:
                                            case (int)ModelIndex.AG275QX:
                                            case (int)ModelIndex.AG275QXA:
                                            case (int)ModelIndex.AG32CQ:
                                            case (int)ModelIndex.AG324CQ:
                                            case (int)ModelIndex.AGOP2UP2:
                                            case (int)ModelIndex.PS341WU:
                                                if (OSDControl.GetCommand(OSDControl.CMD.ECOMode, out int ECOMode, OSDControl.List_MonitorItem[i].Index) && ECOMode == 1)
                                                    OSDControl.SetCommand(OSDControl.CMD.ECOMode, 0, OSDControl.List_MonitorItem[i].Index);
                                                break;
                                        }
                                        if (OSDControl.GetCommand(OSDControl.CMD.Brightness, out int brightness, OSDControl.List_MonitorItem[i].Index))
                                            OSDControl.SetCommand(OSDControl.CMD.Brightness, 50, OSDControl.List_MonitorItem[i].Index);
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDBrightness_75:
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        if (OSDControl.List_MonitorItem[i].OSDModeType == 0)
                                            if (OSDControl.GetCommand(OSDControl.CMD.HDCR, out int HDCR, OSDControl.List_MonitorItem[i].Index) &&
                                                OSDControl.GetCommand(OSDControl.CMD.OSDCurrentMode, out int OSDCurrentMode, OSDControl.List_MonitorItem[i].Index) &&
                                                OSDControl.GetCommand(OSDControl.CMD.ProMode, out int ProMode, OSDControl.List_MonitorItem[i].Index) &&
                                                (HDCR == 1 || ((OSDCurrentMode >= 10) && ProMode == 2)))
                                                continue;
                                        if (OSDControl.List_MonitorItem[i].isHDRSupport)
                                            if (OSDControl.GetCommand(OSDControl.CMD.HDR, out int HDR, OSDControl.List_MonitorItem[i].Index) &&
                                                HDR == 1)
                                                continue;
                                        switch (OSDControl.List_MonitorItem[i].ModelIndex)
                                        {
                                            case (int)ModelIndex.AG274QX1:
                                            case (int)ModelIndex.AG275QX:
                                            case (int)ModelIndex.AG275QXA:
                                            case (int)ModelIndex.AG32CQ:
                                            case (int)ModelIndex.AG324CQ:
                                            case (int)ModelIndex.AGOP2UP2:
                                            case (int)ModelIndex.PS341WU:
                                                if (OSDControl.GetCommand(OSDControl.CMD.ECOMode, out int ECOMode, OSDControl.List_MonitorItem[i].Index) && ECOMode == 1)
                                                    OSDControl.SetCommand(OSDControl.CMD.ECOMode, 0, OSDControl.List_MonitorItem[i].Index);
                                                break;
                                        }
                                        if (OSDControl.GetCommand(OSDControl.CMD.Brightness, out int brightness, OSDControl.List_MonitorItem[i].Index))
                                            OSDControl.SetCommand(OSDControl.CMD.Brightness, 75, OSDControl.List_MonitorItem[i].Index);
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDBrightness_100:
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        if (OSDControl.List_MonitorItem[i].OSDModeType == 0)
                                            if (OSDControl.GetCommand(OSDControl.CMD.HDCR, out int HDCR, OSDControl.List_MonitorItem[i].Index) &&
                                                OSDControl.GetCommand(OSDControl.CMD.OSDCurrentMode, out int OSDCurrentMode, OSDControl.List_MonitorItem[i].Index) &&
                                                OSDControl.GetCommand(OSDControl.CMD.ProMode, out int ProMode, OSDControl.List_MonitorItem[i].Index) &&
                                                (HDCR == 1 || ((OSDCurrentMode >= 10) && ProMode == 2)))
                                                continue;
                                        if (OSDControl.List_MonitorItem[i].isHDRSupport)
                                            if (OSDControl.GetCommand(OSDControl.CMD.HDR, out int HDR, OSDControl.List_MonitorItem[i].Index) &&
                                                HDR == 1)
                                                continue;
                                        switch (OSDControl.List_MonitorItem[i].ModelIndex)
                                        {
                                            case (int)ModelIndex.AG274QX1:
                                            case (int)ModelIndex.AG275QX:
                                            case (int)ModelIndex.AG275QXA:
                                            case (int)ModelIndex.AG32CQ:
                                            case (int)ModelIndex.AG324CQ:
                                            case (int)ModelIndex.AGOP2UP2:
                                            case (int)ModelIndex.PS341WU:
                                                if (OSDControl.GetCommand(OSDControl.CMD.ECOMode, out int ECOMode, OSDControl.List_MonitorItem[i].Index) && ECOMode == 1)
                                                    OSDControl.SetCommand(OSDControl.CMD.ECOMode, 0, OSDControl.List_MonitorItem[i].Index);
                                                break;
                                        }
                                        if (OSDControl.GetCommand(OSDControl.CMD.Brightness, out int brightness, OSDControl.List_MonitorItem[i].Index))
                                            OSDControl.SetCommand(OSDControl.CMD.Brightness, 100, OSDControl.List_MonitorItem[i].Index);
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDGameMode_PremiumColor:
                                    // Game modes go to every OSD type 0 monitor whose ModeStyle
                                    // lists the style. The values are User 0, FPS 1, Racing 2, RTS
                                    // 3, RPG 4 and PremiumColor 5.
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                        if (OSDControl.List_MonitorItem[i].OSDModeType == 0)
                                            if (OSDControl.List_MonitorItem[i].ModeStyle.Contains(OSDControl.EnumOSDModeStyle.PremiumColor))
                                                OSDControl.SetCommand(OSDControl.CMD.GameMode, 5, OSDControl.List_MonitorItem[i].Index);
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDGameMode_User:
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                        if (OSDControl.List_MonitorItem[i].OSDModeType == 0)
                                            if (OSDControl.List_MonitorItem[i].ModeStyle.Contains(OSDControl.EnumOSDModeStyle.User))
                                                OSDControl.SetCommand(OSDControl.CMD.GameMode, 0, OSDControl.List_MonitorItem[i].Index);
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDGameMode_FPS:
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                        if (OSDControl.List_MonitorItem[i].OSDModeType == 0)
                                            if (OSDControl.List_MonitorItem[i].ModeStyle.Contains(OSDControl.EnumOSDModeStyle.FPS))
                                                OSDControl.SetCommand(OSDControl.CMD.GameMode, 1, OSDControl.List_MonitorItem[i].Index);
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDGameMode_RTS:
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                        if (OSDControl.List_MonitorItem[i].OSDModeType == 0)
                                            if (OSDControl.List_MonitorItem[i].ModeStyle.Contains(OSDControl.EnumOSDModeStyle.RTS))
                                                OSDControl.SetCommand(OSDControl.CMD.GameMode, 3, OSDControl.List_MonitorItem[i].Index);
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDGameMode_RPG:
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                        if (OSDControl.List_MonitorItem[i].OSDModeType == 0)
                                            if (OSDControl.List_MonitorItem[i].ModeStyle.Contains(OSDControl.EnumOSDModeStyle.RPG))
                                                OSDControl.SetCommand(OSDControl.CMD.GameMode, 4, OSDControl.List_MonitorItem[i].Index);
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDGameMode_Racing:
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                        if (OSDControl.List_MonitorItem[i].OSDModeType == 0)
                                            if (OSDControl.List_MonitorItem[i].ModeStyle.Contains(OSDControl.EnumOSDModeStyle.Racing))
                                                OSDControl.SetCommand(OSDControl.CMD.GameMode, 2, OSDControl.List_MonitorItem[i].Index);
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDProMode_AntiBlue:
                                    // The break inside the match ends the for loop, so only the
                                    // first monitor listing the style changes. Type 0 monitors and
                                    // the M271UPV model get ComfortView, others ProMode. The value
                                    // depends on OSD type: here 1 for type 0, 8 for type 1, and 3
                                    // or 9 by model for type 2; an unknown type sends 0.
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        if (OSDControl.List_MonitorItem[i].ModeStyle.Contains(OSDControl.EnumOSDModeStyle.AntiBlue))
                                        {
                                            OSDControl.CMD command = (OSDControl.List_MonitorItem[i].OSDModeType == 0 || OSDControl.List_MonitorItem[i].ModelIndex == (int)ModelIndex.M271UPV) ? OSDControl.CMD.ComfortView : OSDControl.CMD.ProMode;
                                            int mode = 0;
                                            switch (OSDControl.List_MonitorItem[i].OSDModeType)
                                            {
                                                case 0:
                                                    mode = 1;
                                                    break;
                                                case 1:
                                                    mode = 8;
                                                    break;
                                                case 2:
                                                    mode = (OSDControl.List_MonitorItem[i].ModelIndex == (int)ModelIndex.AG246FD || OSDControl.List_MonitorItem[i].ModelIndex == (int)ModelIndex.AG245FD) ? 3 : 9;
                                                    break;

                                            }
                                            OSDControl.SetCommand(command, mode, OSDControl.List_MonitorItem[i].Index);
                                            break;
                                        }
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDProMode_Movie:
                                    // Same first-match rule; the values are 2, 4, and 4 or 5 by
                                    // model.
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        if (OSDControl.List_MonitorItem[i].ModeStyle.Contains(OSDControl.EnumOSDModeStyle.Movie))
                                        {
                                            OSDControl.CMD command = (OSDControl.List_MonitorItem[i].OSDModeType == 0 || OSDControl.List_MonitorItem[i].ModelIndex == (int)ModelIndex.M271UPV) ? OSDControl.CMD.ComfortView : OSDControl.CMD.ProMode;
                                            int mode = 0;
                                            switch (OSDControl.List_MonitorItem[i].OSDModeType)
                                            {
                                                case 0:
                                                    mode = 2;
                                                    break;
                                                case 1:
                                                    mode = 4;
                                                    break;
                                                case 2:
                                                    mode = (OSDControl.List_MonitorItem[i].ModelIndex == (int)ModelIndex.AG246FD || OSDControl.List_MonitorItem[i].ModelIndex == (int)ModelIndex.AG245FD) ? 4 : 5;
                                                    break;

                                            }
                                            OSDControl.SetCommand(command, mode, OSDControl.List_MonitorItem[i].Index);
                                            break;
                                        }
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDProMode_Office:
                                    // Same first-match rule; the values are 3, 5, and 5 or 6 by
                                    // model.
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        if (OSDControl.List_MonitorItem[i].ModeStyle.Contains(OSDControl.EnumOSDModeStyle.Office))
                                        {
                                            OSDControl.CMD command = (OSDControl.List_MonitorItem[i].OSDModeType == 0 || OSDControl.List_MonitorItem[i].ModelIndex == (int)ModelIndex.M271UPV) ? OSDControl.CMD.ComfortView : OSDControl.CMD.ProMode;
                                            int mode = 0;
                                            switch (OSDControl.List_MonitorItem[i].OSDModeType)
                                            {
                                                case 0:
                                                    mode = 3;
                                                    break;
                                                case 1:
                                                    mode = 5;
                                                    break;
                                                case 2:
                                                    mode = (OSDControl.List_MonitorItem[i].ModelIndex == (int)ModelIndex.AG246FD || OSDControl.List_MonitorItem[i].ModelIndex == (int)ModelIndex.AG245FD) ? 5 : 6;
                                                    break;

                                            }
                                            OSDControl.SetCommand(command, mode, OSDControl.List_MonitorItem[i].Index);
                                            break;
                                        }
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDProMode_sRGB:
                                    // Same first-match rule; the values are 4, 3, and 2 or 3 by
                                    // model.
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        if (OSDControl.List_MonitorItem[i].ModeStyle.Contains(OSDControl.EnumOSDModeStyle.sRGB))
                                        {
                                            OSDControl.CMD command = (OSDControl.List_MonitorItem[i].OSDModeType == 0 || OSDControl.List_MonitorItem[i].ModelIndex == (int)ModelIndex.M271UPV) ? OSDControl.CMD.ComfortView : OSDControl.CMD.ProMode;
                                            int mode = 0;
                                            switch (OSDControl.List_MonitorItem[i].OSDModeType)
                                            {
                                                case 0:
                                                    mode = 4;
                                                    break;
                                                case 1:
                                                    mode = 3;
                                                    break;
                                                case 2:
                                                    mode = (OSDControl.List_MonitorItem[i].ModelIndex == (int)ModelIndex.AG246FD || OSDControl.List_MonitorItem[i].ModelIndex == (int)ModelIndex.AG245FD) ? 2 : 3;
                                                    break;

                                            }
                                            OSDControl.SetCommand(command, mode, OSDControl.List_MonitorItem[i].Index);
                                            break;
                                        }
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDProMode_AdobeRGB:
                                    // Same first-match rule; the values are 5 for type 0 and 1 for
                                    // types 1 and 2.
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        if (OSDControl.List_MonitorItem[i].ModeStyle.Contains(OSDControl.EnumOSDModeStyle.AdobeRGB))
                                        {
                                            OSDControl.CMD command = (OSDControl.List_MonitorItem[i].OSDModeType == 0 || OSDControl.List_MonitorItem[i].ModelIndex == (int)ModelIndex.M271UPV) ? OSDControl.CMD.ComfortView : OSDControl.CMD.ProMode;
                                            int mode = 0;
                                            switch (OSDControl.List_MonitorItem[i].OSDModeType)
                                            {
                                                case 0:
                                                    mode = 5;
                                                    break;
                                                case 1:
                                                    mode = 1;
                                                    break;
                                                case 2:
                                                    mode = 1;
                                                    break;

                                            }
                                            OSDControl.SetCommand(command, mode, OSDControl.List_MonitorItem[i].Index);
                                            break;
                                        }
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDProMode_DisplayP3:
                                    // Same first-match rule; type 0 sends 5 for two listed models
                                    // and 6 otherwise, and types 1 and 2 send 2.
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        if (OSDControl.List_MonitorItem[i].ModeStyle.Contains(OSDControl.EnumOSDModeStyle.DisplayP3))
                                        {
                                            OSDControl.CMD command = (OSDControl.List_MonitorItem[i].OSDModeType == 0 || OSDControl.List_MonitorItem[i].ModelIndex == (int)ModelIndex.M271UPV) ? OSDControl.CMD.ComfortView : OSDControl.CMD.ProMode;
                                            int mode = 0;
                                            switch (OSDControl.List_MonitorItem[i].OSDModeType)
                                            {
                                                case 0:
                                                    if (OSDControl.List_MonitorItem[i].ModelIndex == (int)ModelIndex.AG273QCX || OSDControl.List_MonitorItem[i].ModelIndex == (int)ModelIndex.AGP242UPZ)
                                                        mode = 5;
                                                    else
                                                        mode = 6;
                                                    break;
                                                case 1:
                                                    mode = 2;
                                                    break;
                                                case 2:
                                                    mode = 2;
                                                    break;

                                            }
                                            OSDControl.SetCommand(command, mode, OSDControl.List_MonitorItem[i].Index);
                                            break;
                                        }
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDInputSource_HDMI1:
                                    // Applied to every monitor that lists the input; HDMI1 is 0
                                    // and HDMI2 is 1.
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        if (OSDControl.List_MonitorItem[i].InputSource.Contains(OSDControl.EnumInputSource_CMD.HDMI1))
                                        {
                                            OSDControl.SetCommand(OSDControl.CMD.InputSource, 0, OSDControl.List_MonitorItem[i].Index);
                                        }
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDInputSource_HDMI2:
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        if (OSDControl.List_MonitorItem[i].InputSource.Contains(OSDControl.EnumInputSource_CMD.HDMI2))
                                        {
                                            OSDControl.SetCommand(OSDControl.CMD.InputSource, 1, OSDControl.List_MonitorItem[i].Index);
                                        }
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDInputSource_DP:
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        if (OSDControl.List_MonitorItem[i].InputSource.Contains(OSDControl.EnumInputSource_CMD.DP))
                                        {
                                            // The model is read from OSDControl.DeviceList at the
                                            // same position i, while the target comes from
                                            // List_MonitorItem, so the two lists are expected to
                                            // line up. The two listed models use 1 for DP and
                                            // others 2; TypeC uses 2 or 3 the same way.
                                            int Index = 0;
                                            if (OSDControl.DeviceList[i].ModelIndex == (int)ModelIndex.AG246FD || OSDControl.DeviceList[i].ModelIndex == (int)ModelIndex.AG245FD)
                                                Index = 1;
                                            else
                                                Index = 2;

                                            OSDControl.SetCommand(OSDControl.CMD.InputSource, Index, OSDControl.List_MonitorItem[i].Index);
                                        }
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDInputSource_TypeC:
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        if (OSDControl.List_MonitorItem[i].InputSource.Contains(OSDControl.EnumInputSource_CMD.TypeC))
                                        {
                                            int Index = 0;
                                            if (OSDControl.DeviceList[i].ModelIndex == (int)ModelIndex.AG246FD || OSDControl.DeviceList[i].ModelIndex == (int)ModelIndex.AG245FD)
                                                Index = 2;
                                            else
                                                Index = 3;

                                            OSDControl.SetCommand(OSDControl.CMD.InputSource, Index, OSDControl.List_MonitorItem[i].Index);
                                        }
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDSmartCrosshair_Off:
                                    // Only monitors flagged for crosshair support are touched. Off
                                    // sends 0 and Icon1 to Icon6 send 1 to 6, while Auto, White
                                    // and Red set the separate colour command to 2, 0 and 1.
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        if (OSDControl.List_MonitorItem[i].isSmartCrosshairSupport)
                                        {
                                            OSDControl.SetCommand(OSDControl.CMD.Crosshair, 0, OSDControl.List_MonitorItem[i].Index);
                                        }
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDSmartCrosshair_Icon1:
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        if (OSDControl.List_MonitorItem[i].isSmartCrosshairSupport)
                                        {
                                            OSDControl.SetCommand(OSDControl.CMD.Crosshair, 1, OSDControl.List_MonitorItem[i].Index);
                                        }
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDSmartCrosshair_Icon2:
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        if (OSDControl.List_MonitorItem[i].isSmartCrosshairSupport)
                                        {
                                            OSDControl.SetCommand(OSDControl.CMD.Crosshair, 2, OSDControl.List_MonitorItem[i].Index);
                                        }
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDSmartCrosshair_Icon3:
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        if (OSDControl.List_MonitorItem[i].isSmartCrosshairSupport)
                                        {
                                            OSDControl.SetCommand(OSDControl.CMD.Crosshair, 3, OSDControl.List_MonitorItem[i].Index);
                                        }
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDSmartCrosshair_Icon4:
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        if (OSDControl.List_MonitorItem[i].isSmartCrosshairSupport)
                                        {
                                            OSDControl.SetCommand(OSDControl.CMD.Crosshair, 4, OSDControl.List_MonitorItem[i].Index);
                                        }
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDSmartCrosshair_Icon5:
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        if (OSDControl.List_MonitorItem[i].isSmartCrosshairSupport)
                                        {
                                            OSDControl.SetCommand(OSDControl.CMD.Crosshair, 5, OSDControl.List_MonitorItem[i].Index);
                                        }
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDSmartCrosshair_Icon6:
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        if (OSDControl.List_MonitorItem[i].isSmartCrosshairSupport)
                                        {
                                            OSDControl.SetCommand(OSDControl.CMD.Crosshair, 6, OSDControl.List_MonitorItem[i].Index);
                                        }
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDSmartCrosshair_Auto:
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        if (OSDControl.List_MonitorItem[i].isSmartCrosshairSupport)
                                        {
                                            OSDControl.SetCommand(OSDControl.CMD.Crosshair_Color, 2, OSDControl.List_MonitorItem[i].Index);
                                        }
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDSmartCrosshair_White:
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        if (OSDControl.List_MonitorItem[i].isSmartCrosshairSupport)
                                        {
                                            OSDControl.SetCommand(OSDControl.CMD.Crosshair_Color, 0, OSDControl.List_MonitorItem[i].Index);
                                        }
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDSmartCrosshair_Red:
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        if (OSDControl.List_MonitorItem[i].isSmartCrosshairSupport)
                                        {
                                            OSDControl.SetCommand(OSDControl.CMD.Crosshair_Color, 1, OSDControl.List_MonitorItem[i].Index);
                                        }
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDNightVision_Off:
                                    // Off, Normal, Strong, Strongest and AI map to 0 to 4 on
                                    // monitors flagged isNightVersionSupport.
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        if (OSDControl.List_MonitorItem[i].isNightVersionSupport)
                                        {
                                            OSDControl.SetCommand(OSDControl.CMD.NightVision, 0, OSDControl.List_MonitorItem[i].Index);
                                        }
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDNightVision_Normal:
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        if (OSDControl.List_MonitorItem[i].isNightVersionSupport)
                                        {
                                            OSDControl.SetCommand(OSDControl.CMD.NightVision, 1, OSDControl.List_MonitorItem[i].Index);
                                        }
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDNightVision_Strong:
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        if (OSDControl.List_MonitorItem[i].isNightVersionSupport)
                                        {
                                            OSDControl.SetCommand(OSDControl.CMD.NightVision, 2, OSDControl.List_MonitorItem[i].Index);
                                        }
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDNightVision_Strongest:
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        if (OSDControl.List_MonitorItem[i].isNightVersionSupport)
                                        {
                                            OSDControl.SetCommand(OSDControl.CMD.NightVision, 3, OSDControl.List_MonitorItem[i].Index);
                                        }
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDNightVision_AI:
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        if (OSDControl.List_MonitorItem[i].isNightVersionSupport)
                                        {
                                            OSDControl.SetCommand(OSDControl.CMD.NightVision, 4, OSDControl.List_MonitorItem[i].Index);
                                        }
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDResponseTime_Normal:
                                    // Sent to every listed monitor with no support check: Normal
                                    // 0, Fast 1, Fastest 2.
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        OSDControl.SetCommand(OSDControl.CMD.ResponseTime, 0, OSDControl.List_MonitorItem[i].Index);
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDResponseTime_Fast:
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        OSDControl.SetCommand(OSDControl.CMD.ResponseTime, 1, OSDControl.List_MonitorItem[i].Index);
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDResponseTime_Fastest:
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        OSDControl.SetCommand(OSDControl.CMD.ResponseTime, 2, OSDControl.List_MonitorItem[i].Index);
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDOptixScope_On:
                                    // On 1 and Off 0, only where isOptixScopeSupport is set; the
                                    // PIP/PBP cases below use PIP 1, PBP 2 and Off 0 in the same
                                    // way on supported monitors.
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        if (OSDControl.List_MonitorItem[i].isOptixScopeSupport)
                                        {
                                            OSDControl.SetCommand(OSDControl.CMD.OptixScope, 1, OSDControl.List_MonitorItem[i].Index);
                                        }
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDOptixScope_Off:
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        if (OSDControl.List_MonitorItem[i].isOptixScopeSupport)
                                        {
                                            OSDControl.SetCommand(OSDControl.CMD.OptixScope, 0, OSDControl.List_MonitorItem[i].Index);
                                        }
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDPIPPBP_PIP:
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        if (OSDControl.List_MonitorItem[i].isPIPPBPSupport)
                                        {
                                            OSDControl.SetCommand(OSDControl.CMD.PIPPBP, 1, OSDControl.List_MonitorItem[i].Index);
                                        }
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDPIPPBP_PBP:
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        if (OSDControl.List_MonitorItem[i].isPIPPBPSupport)
                                        {
                                            OSDControl.SetCommand(OSDControl.CMD.PIPPBP, 2, OSDControl.List_MonitorItem[i].Index);
                                        }
                                    }
                                    break;
                                case (byte)Enum_TouchModeIndex.OSDPIPPBP_Off:
                                    for (int i = 0; i < OSDControl.List_MonitorItem.Count; i++)
                                    {
                                        if (OSDControl.List_MonitorItem[i].isPIPPBPSupport)
                                        {
                                            OSDControl.SetCommand(OSDControl.CMD.PIPPBP, 0, OSDControl.List_MonitorItem[i].Index);
                                        }
                                    }
                                    break;
                            }
                            // The gate reopens only after this pause, so touches within 100 ms of
                            // a finished action are still dropped.
                            Thread.Sleep(100);
                            Interlocked.Exchange(ref Interlock_OSDControl, 0);
                        });
                    }
                    isSuccess = true;
                }
            }
            catch (Exception)
            {
            }

            return isSuccess;
        }

        /// <summary>
        /// Two-slot selector: slot 1 when isPlayOnS3 is true, slot 0 otherwise.
        /// </summary>
        internal bool OnGotoS3(bool isPlayOnS3)
        {
            bool IsSuccess = false;
            byte[] screen = new byte[2];
            byte slideShow = 0;
            if (isPlayOnS3)
            {
                screen[1] = 1;
            }
            else
            {
                screen[0] = 1;
            }
            IsSuccess = SetDisplayMode((byte)enum_Modes.S3, slideShow, 2, screen);
            return IsSuccess;
        }

        /// <summary>
        /// OnGotoS4, OnGotoS5, OnRestart and OnLoading each send their mode with one selected slot
        /// and slideshow off.
        /// </summary>
        internal bool OnGotoS4()
        {
            bool IsSuccess = false;
            byte[] screen = new byte[1];
            byte slideShow = 0;
            screen[0] = 1;
            IsSuccess = SetDisplayMode((byte)enum_Modes.S4, slideShow, 1, screen);
            return IsSuccess;
        }

        internal bool OnGotoS5()
        {
            bool IsSuccess = false;
            byte[] screen = new byte[1];
            byte slideShow = 0;
            screen[0] = 1;
            IsSuccess = SetDisplayMode((byte)enum_Modes.S5, slideShow, 1, screen);
            return IsSuccess;
        }

        internal bool OnRestart()
        {
            bool IsSuccess = false;
            byte[] screen = new byte[1];
            byte slideShow = 0;
            screen[0] = 1;
            IsSuccess = SetDisplayMode((byte)enum_Modes.Restart, slideShow, 1, screen);
            return IsSuccess;
        }

        /// <summary>
        /// SwitchMode_HWMonitor shows this screen before its long artwork upload.
        /// </summary>
        internal bool OnLoading()
        {
            bool IsSuccess = false;
            byte[] screen = new byte[1];
            byte slideShow = 0;
            screen[0] = 1;
            IsSuccess = SetDisplayMode((byte)enum_Modes.Loading, slideShow, 1, screen);
            return IsSuccess;
        }

        #region 觸控面板監聽
        /// <summary>
        /// Gate for acting on touches. It is false during the first scan after start and after
        /// TouchPanelScan_Stop; a mode change seen then only updates TouchPanel_CurrentModeIndex.
        /// </summary>
        public bool IsEnable_LaunchAppByTouchScreen = false;
        /// <summary>
        /// Makes one priming read with actions disabled, so the panel's current mode index is
        /// recorded without firing. It then polls every 50 ms until TouchPanelScan_IsWorking turns
        /// false.
        /// </summary>
        void TouchPanelScan_Task()
        {
            IsEnable_LaunchAppByTouchScreen = false;
            GetTouchPanelStatus();
            Thread.Sleep(50);
            IsEnable_LaunchAppByTouchScreen = true;

            while (TouchPanelScan_IsWorking)
            {
                GetTouchPanelStatus();
                Thread.Sleep(50);
            }
        }
        Thread Thread_TouchPanelScan;
        bool TouchPanelScan_IsWorking = false;
        /// <summary>
        /// Stops any previous scan thread first so only one thread polls the handle; the reconnect
        /// task calls this after each successful open.
        /// </summary>
        public void TouchPanelScan_Start()
        {
            TouchPanelScan_Stop();
            Thread_TouchPanelScan = new Thread(TouchPanelScan_Task);
            TouchPanelScan_IsWorking = true;
            Thread_TouchPanelScan.Start();
        }
        /// <summary>
        /// Clears both flags before aborting the thread, so any report parsed after this point
        /// dispatches nothing.
        /// </summary>
        public void TouchPanelScan_Stop()
        {
            IsEnable_LaunchAppByTouchScreen = false;
            TouchPanelScan_IsWorking = false;
            if (Thread_TouchPanelScan != null)
            {
                Thread_TouchPanelScan.Abort();
            }
            Thread.Sleep(1);
        }

        /// <summary>
        /// Last mode index seen in a valid report. An action fires only when a report carries a
        /// different index, so repeated reports of the same index trigger a single action.
        /// </summary>
        byte TouchPanel_CurrentModeIndex = 0;
        /// <summary>
        /// Reads a 64-byte touch report: byte 0 report ID, 1 length, 2 mode index, 3 touch status,
        /// then x and y as little-endian 16-bit values in bytes 4 to 7. A report is dropped if the
        /// read fails, the ID isn't 1, the status is neither 0 nor 1, or a coordinate is 0 or
        /// beyond 480 by 800. Returns false with no panel connected.
        /// </summary>
        public bool GetTouchPanelStatus()
        {
            bool IsSuccess = false;

            if (IsConnected_B922)
            {
                InputReportBuffer[0] = HidReportInputID;
                IsSuccess = ReadDeviceInput(device, InputReportBuffer_TouchPanel, 64) == 1;
                byte ReportID = InputReportBuffer_TouchPanel[0];
                byte ReportLength = InputReportBuffer_TouchPanel[1];
                byte TouchMode = InputReportBuffer_TouchPanel[2];
                byte TouchStatus = InputReportBuffer_TouchPanel[3];
                // Bytes 2C 01 give x = 0x012C = 300.
                int x = (InputReportBuffer_TouchPanel[5] << 8) + InputReportBuffer_TouchPanel[4];
                int y = (InputReportBuffer_TouchPanel[7] << 8) + InputReportBuffer_TouchPanel[6];

                if (!IsSuccess)
                {
                    return false;
                }

                if (ReportID!= HidReportInputID)
                {
                    return false;
                }
                if (TouchStatus!=0 && TouchStatus != 1)
                {
                    return false;
                }

                if (
                    x==0 || x > 480
                    || y==0 || y > 800
                    )
                {
                    return false;
                }

                if (TouchMode != TouchPanel_CurrentModeIndex)
                {
                    TouchPanel_CurrentModeIndex = TouchMode;
                    // The index is updated even while actions are gated off, so the priming read
                    // and reads after a stop still move the baseline.
                    if (IsEnable_LaunchAppByTouchScreen)
                    {
                        TouchEventHandler(TouchPanel_CurrentModeIndex);
                    }
                }
            }
            return IsSuccess;
        }

        /// <summary>
        /// Index 0 does nothing. Otherwise it raises Event_OnTouchEvent with the enum member's
        /// name, which is null for an undefined index, and runs the matching action. Exceptions
        /// from any action are swallowed, and the method returns false in every path.
        /// </summary>
        bool TouchEventHandler(byte touchModeIndex)
        {
            bool isSuccess = false;

            if (touchModeIndex == 0)
            {
                return isSuccess;
            }

            try
            {
                Event_OnTouchEvent(Enum.GetName(typeof(Enum_TouchModeIndex), touchModeIndex), null);
                switch (touchModeIndex)
                {
                    //Shortcut control
                    case (int)Enum_TouchModeIndex.Shortcut_PelravelCenter:
                        // Opens a fixed protocol URI through the shell and flags the touch in the
                        // registry.
                        Process.Start(@"pelravel-mc:gaming-gear");
                        C_Registry.SetKeyValue(C_Registry.B922_Path, "TouchPELRAVELCenter", 1, RegistryValueKind.DWord);
                        break;
                    case (int)Enum_TouchModeIndex.Shortcut_user1:
                        // An empty shortcut path makes Process.Start throw, and the outer catch
                        // swallows it.
                        Process.Start(AppName_User1);
                        break;
                    case (int)Enum_TouchModeIndex.Shortcut_user2:
                        Process.Start(AppName_User2);
                        break;
                    case (int)Enum_TouchModeIndex.Shortcut_user3:
                        Process.Start(AppName_User3);
                        break;
                    case (int)Enum_TouchModeIndex.Shortcut_user4:
                        Process.Start(AppName_User4);
                        break;
                    case (int)Enum_TouchModeIndex.Shortcut_user5:
                        Process.Start(AppName_User5);
                        break;

                    //Obnenex control
                    case (int)Enum_TouchModeIndex.Obnenex_Music:
                        // Writes the chosen profile name into the registry; no other action is
                        // taken here.
                        SetKeyValue(@"\Component\Obnenex", "Profile", "Music", RegistryValueKind.String);
                        break;
                    case (int)Enum_TouchModeIndex.Obnenex_Gaming:
                        SetKeyValue(@"\Component\Obnenex", "Profile", "Gaming", RegistryValueKind.String);
                        break;
                    case (int)Enum_TouchModeIndex.Obnenex_Movie:
                        SetKeyValue(@"\Component\Obnenex", "Profile", "Movie", RegistryValueKind.String);
                        break;
                    case (int)Enum_TouchModeIndex.Obnenex_Communication:
                        SetKeyValue(@"\Component\Obnenex", "Profile", "Communication", RegistryValueKind.String);
                        break;
                    case (int)Enum_TouchModeIndex.Obnenex_SMART:
                        SetKeyValue(@"\Component\Obnenex", "Profile", "Smart", RegistryValueKind.String);
                        break;

                    //Volume control
                    case (int)Enum_TouchModeIndex.Volume_Speaker_Up:
                        KeyboardEvent.Volume_Up(3);
                        break;
                    case (int)Enum_TouchModeIndex.Volume_Speaker_Down:
                        KeyboardEvent.Volume_Down(3);
                        break;
                    case (int)Enum_TouchModeIndex.Volume_Speaker_Mute:
                        KeyboardEvent.Volume_Mute();
                        break;
                    // The fixed speaker levels first send one volume-up key step, then set the
                    // exact level through AudioApi with 255 as the second argument.
                    case (int)Enum_TouchModeIndex.Volume_Speaker_25:
                        KeyboardEvent.Volume_Up(1);
                        AudioApi.SetSpeakerVolume(25, 255);
                        break;
                    case (int)Enum_TouchModeIndex.Volume_Speaker_50:
                        KeyboardEvent.Volume_Up(1);
                        AudioApi.SetSpeakerVolume(50, 255);
                        break;
                    case (int)Enum_TouchModeIndex.Volume_Speaker_75:
                        KeyboardEvent.Volume_Up(1);
                        AudioApi.SetSpeakerVolume(75, 255);
                        break;
                    case (int)Enum_TouchModeIndex.Volume_Speaker_100:
                        KeyboardEvent.Volume_Up(1);
                        AudioApi.SetSpeakerVolume(100, 255);
                        break;

                    // Microphone steps use 6, against 3 key steps for the speaker.
                    case (int)Enum_TouchModeIndex.Volume_Mic_Up:
                        AudioApi.SetMicVolume_Up(6);
                        break;
                    case (int)Enum_TouchModeIndex.Volume_Mic_Down:
                        AudioApi.SetMicVolume_Down(6);
                        break;
                    case (int)Enum_TouchModeIndex.Volume_Mic_Mute:
                        AudioApi.SwitchMicMute(255);
                        break;
                    case (int)Enum_TouchModeIndex.Volume_Mic_25:
                        AudioApi.SetMicVolume(25, 255);
                        break;
                    case (int)Enum_TouchModeIndex.Volume_Mic_50:
                        AudioApi.SetMicVolume(50, 255);
                        break;
                    case (int)Enum_TouchModeIndex.Volume_Mic_75:
                        AudioApi.SetMicVolume(75, 255);
                        break;
                    case (int)Enum_TouchModeIndex.Volume_Mic_100:
                        AudioApi.SetMicVolume(100, 255);
                        break;

                    //User scenario control
                    case (int)Enum_TouchModeIndex.UserScenario_Balanced:
                        // Each scenario is sent only when the component's Version value reads back
                        // non-empty. It goes to client UserScenario_ID as the bytes 01 xx, with xx
                        // = 0 for None, 1 Extreme, 2 Balanced, 3 Silent and 4 Customize.
                        if (GetKeyValue(@"\Component\User Scenario", "Version") != "")
                        {
                            byte[] buffer = new byte[2] { 0x01, 0x02 };
                            C_Client.SendData(UserScenario_ID, buffer);
                        }
                        break;
                    case (int)Enum_TouchModeIndex.UserScenario_Silent:
                        if (GetKeyValue(@"\Component\User Scenario", "Version") != "")
                        {
                            byte[] buffer = new byte[2] { 0x01, 0x03 };
                            C_Client.SendData(UserScenario_ID, buffer);
                        }
                        break;
                    case (int)Enum_TouchModeIndex.UserScenario_Extreme:
                        if (GetKeyValue(@"\Component\User Scenario", "Version") != "")
                        {
                            byte[] buffer = new byte[2] { 0x01, 0x01 };
                            C_Client.SendData(UserScenario_ID, buffer);
                        }
                        break;
                    case (int)Enum_TouchModeIndex.UserScenario_None:
                        if (GetKeyValue(@"\Component\User Scenario", "Version") != "")
                        {
                            byte[] buffer = new byte[2] { 0x01, 0x00 };
                            C_Client.SendData(UserScenario_ID, buffer);
                        }
                        break;
                    case (int)Enum_TouchModeIndex.UserScenario_Customize:
                        if (GetKeyValue(@"\Component\User Scenario", "Version") != "")
                        {
                            byte[] buffer = new byte[2] { 0x01, 0x04 };
                            C_Client.SendData(UserScenario_ID, buffer);
                        }
                        break;

                    //Music control
                    case (int)Enum_TouchModeIndex.Music_VolumeUp:
                        KeyboardEvent.Volume_Up(3);
                        break;
                    case (int)Enum_TouchModeIndex.Music_VolumeDown:
                        KeyboardEvent.Volume_Down(3);
                        break;
                    case (int)Enum_TouchModeIndex.Music_Mute:
                        KeyboardEvent.Volume_Mute();
                        break;
                    case (int)Enum_TouchModeIndex.Music_NextTrack:
                        KeyboardEvent.Media_Next();
                        break;
                    case (int)Enum_TouchModeIndex.Music_PreviousTrack:
                        KeyboardEvent.Media_Prev();
                        break;
                    case (int)Enum_TouchModeIndex.Music_PlayPause:
                        KeyboardEvent.Media_PlayPause();
                        break;

                    //FreeUpMemory control
                    case (int)Enum_TouchModeIndex.FreeUpMemory:
                        // The freed amount goes out as a digit count (5 above 9999, otherwise 4)
                        // and the truncated value padded to five digits, so 1234.7 gives
                        // 55AAMEMORY4_012345AA5. The value is also reported through
                        // Event_OnTouchEvent in MB with no decimals.
                        float mem = FreeUpMemory.FreeMemory();
                        string message = "55AAMEMORY#_@@@@@5AA5";
                        message = message.Replace("#", (mem > 9999 ? 5 : 4).ToString("D1"));
                        message = message.Replace("@@@@@", ((int)mem).ToString("D5"));
                        SendHostMsg(message);
                        Event_OnTouchEvent("Free: " + mem.ToString("F0") + " MB", null);
                        break;

                    //CountdownTimer control
                    case (int)Enum_TouchModeIndex.CountdownTimer_Alarm:
                        // The alarm and stop actions only start and stop a sound locally.
                        SoundPlay.playSimpleSound();
                        break;
                    case (int)Enum_TouchModeIndex.CountdownTimer_Stop:
                        SoundPlay.stopSound();
                        break;

                    //MysticLight
                    case (int)Enum_TouchModeIndex.MysticLight_Off:
                        // Every lighting case writes the style into LedStyle_TridentX2 first and
                        // then sets Apply to 1.
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "LedStyle_TridentX2", (int)MBL_common_TridentX2.LedStyle_TridentX2.Off, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "Apply", 1, RegistryValueKind.DWord);
                        break;
                    case (int)Enum_TouchModeIndex.MysticLight_Default:
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "LedStyle_TridentX2", (int)MBL_common_TridentX2.LedStyle_TridentX2.Default, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "Apply", 1, RegistryValueKind.DWord);
                        break;
                    case (int)Enum_TouchModeIndex.MysticLight_Steady:
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "LedStyle_TridentX2", (int)MBL_common_TridentX2.LedStyle_TridentX2.Steady, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "Apply", 1, RegistryValueKind.DWord);
                        break;
                    case (int)Enum_TouchModeIndex.MysticLight_Breathing:
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "LedStyle_TridentX2", (int)MBL_common_TridentX2.LedStyle_TridentX2.Breathing, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "Apply", 1, RegistryValueKind.DWord);
                        break;
                    case (int)Enum_TouchModeIndex.MysticLight_Flashing:
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "LedStyle_TridentX2", (int)MBL_common_TridentX2.LedStyle_TridentX2.Flash, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "Apply", 1, RegistryValueKind.DWord);
                        break;
                    case (int)Enum_TouchModeIndex.MysticLight_DoubleFlashing:
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "LedStyle_TridentX2", (int)MBL_common_TridentX2.LedStyle_TridentX2.DoubleFlash, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "Apply", 1, RegistryValueKind.DWord);
                        break;
                    case (int)Enum_TouchModeIndex.MysticLight_Visor:
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "LedStyle_TridentX2", (int)MBL_common_TridentX2.LedStyle_TridentX2.Visor, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "Apply", 1, RegistryValueKind.DWord);
                        break;
                    case (int)Enum_TouchModeIndex.MysticLight_Stack:
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "LedStyle_TridentX2", (int)MBL_common_TridentX2.LedStyle_TridentX2.Stack, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "Apply", 1, RegistryValueKind.DWord);
                        break;
                    case (int)Enum_TouchModeIndex.MysticLight_Marquee:
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "LedStyle_TridentX2", (int)MBL_common_TridentX2.LedStyle_TridentX2.Marquee, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "Apply", 1, RegistryValueKind.DWord);
                        break;
                    case (int)Enum_TouchModeIndex.MysticLight_CPUTemp:
                        // Seeds each of the three CPU-temperature values only when it is missing,
                        // leaving existing values alone, before applying the style.
                        if (!C_Registry.IsKeyNameExist(C_Registry.MysticLight, "MultiColorsMB_CPUTemp"))
                        {
                            C_Registry.SetKeyValue(C_Registry.MysticLight, "MultiColorsMB_CPUTemp", "0,255,0,0,0,255,255,0,0", RegistryValueKind.String);

                        }
                        if (!C_Registry.IsKeyNameExist(C_Registry.MysticLight, "MB_CPUTemp1"))
                        {
                            C_Registry.SetKeyValue(C_Registry.MysticLight, "MB_CPUTemp1", "70", RegistryValueKind.String);
                        }
                        if (!C_Registry.IsKeyNameExist(C_Registry.MysticLight, "MB_CPUTemp2"))
                        {
                            C_Registry.SetKeyValue(C_Registry.MysticLight, "MB_CPUTemp2", "90", RegistryValueKind.String);
                        }
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "LedStyle_TridentX2", (int)MBL_common_TridentX2.LedStyle_TridentX2.CPUTemp, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "Apply", 1, RegistryValueKind.DWord);
                        break;
                    case (int)Enum_TouchModeIndex.MysticLight_Meteor:
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "LedStyle_TridentX2", (int)MBL_common_TridentX2.LedStyle_TridentX2.Meteor, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "Apply", 1, RegistryValueKind.DWord);
                        break;
                    case (int)Enum_TouchModeIndex.MysticLight_Lighting:
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "LedStyle_TridentX2", (int)MBL_common_TridentX2.LedStyle_TridentX2.Lighting, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "Apply", 1, RegistryValueKind.DWord);
                        break;
                    case (int)Enum_TouchModeIndex.MysticLight_Rainbow:
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "LedStyle_TridentX2", (int)MBL_common_TridentX2.LedStyle_TridentX2.Rainbow, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "Apply", 1, RegistryValueKind.DWord);
                        break;
                    case (int)Enum_TouchModeIndex.MysticLight_ColorRing:
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "LedStyle_TridentX2", (int)MBL_common_TridentX2.LedStyle_TridentX2.ColorRing, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "Apply", 1, RegistryValueKind.DWord);
                        break;
                    case (int)Enum_TouchModeIndex.MysticLight_ColorShift:
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "LedStyle_TridentX2", (int)MBL_common_TridentX2.LedStyle_TridentX2.ColorPulse, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "Apply", 1, RegistryValueKind.DWord);
                        break;
                    case (int)Enum_TouchModeIndex.MysticLight_Random:
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "LedStyle_TridentX2", (int)MBL_common_TridentX2.LedStyle_TridentX2.Random, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "Apply", 1, RegistryValueKind.DWord);
                        break;
                    case (int)Enum_TouchModeIndex.MysticLight_POP:
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "LedStyle_TridentX2", (int)MBL_common_TridentX2.LedStyle_TridentX2.SpecialEffect_Hub_POP, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "Apply", 1, RegistryValueKind.DWord);
                        break;
                    case (int)Enum_TouchModeIndex.MysticLight_RAP:
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "LedStyle_TridentX2", (int)MBL_common_TridentX2.LedStyle_TridentX2.SpecialEffect_Hub_RAP, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "Apply", 1, RegistryValueKind.DWord);
                        break;
                    case (int)Enum_TouchModeIndex.MysticLight_JAZZ:
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "LedStyle_TridentX2", (int)MBL_common_TridentX2.LedStyle_TridentX2.SpecialEffect_Hub_JAZZ, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "Apply", 1, RegistryValueKind.DWord);
                        break;
                    case (int)Enum_TouchModeIndex.MysticLight_Play:
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "LedStyle_TridentX2", (int)MBL_common_TridentX2.LedStyle_TridentX2.SpecialEffect_Hub_Play, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "Apply", 1, RegistryValueKind.DWord);
                        break;
                    case (int)Enum_TouchModeIndex.MysticLight_Movie:
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "LedStyle_TridentX2", (int)MBL_common_TridentX2.LedStyle_TridentX2.SpecialEffect_Hub_Movie, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(C_Registry.MysticLight_Path, "Apply", 1, RegistryValueKind.DWord);
                        break;

                    //Gaming Mode
                    case (int)Enum_TouchModeIndex.GamingMode_On:
                        if (GetKeyValue(@"\Component\Gaming Mode", "Version") != "")
                        {
                            // When the component has a Version value, sends 00 02 followed by the
                            // UTF-8 JSON of an Online_GameDataV2 with only Enabled set, to client
                            // GamingMode_ID.
                            Online_GameDataV2 data = new Online_GameDataV2();
                            data.Enabled = true;
                            string str = EX_JSON.JSONSerializer<Online_GameDataV2>(data);
                            byte[] jsonBytes = Encoding.UTF8.GetBytes(str);
                            byte[] buffer = new byte[2] { 0x00, 0x02 };
                            Array.Resize(ref buffer, 2 + jsonBytes.Length);
                            Array.Copy(jsonBytes, 0, buffer, 2, jsonBytes.Length);
                            C_Client.SendData(GamingMode_ID, buffer);
                        }
                        break;
                    case (int)Enum_TouchModeIndex.GamingMode_Off:
                        if (GetKeyValue(@"\Component\Gaming Mode", "Version") != "")
                        {
                            Online_GameDataV2 data = new Online_GameDataV2();
                            data.Enabled = false;
                            string str = EX_JSON.JSONSerializer<Online_GameDataV2>(data);
                            byte[] jsonBytes = Encoding.UTF8.GetBytes(str);
                            byte[] buffer = new byte[2] { 0x00, 0x02 };
                            Array.Resize(ref buffer, 2 + jsonBytes.Length);
                            Array.Copy(jsonBytes, 0, buffer, 2, jsonBytes.Length);
                            C_Client.SendData(GamingMode_ID, buffer);
                        }
                        break;

                    //Gaming OSD Brightness
                    case (int)Enum_TouchModeIndex.OSDBrightness_Up:
                    case (int)Enum_TouchModeIndex.OSDBrightness_Down:
                    case (int)Enum_TouchModeIndex.OSDBrightness_Off:
                    case (int)Enum_TouchModeIndex.OSDBrightness_25:
                    case (int)Enum_TouchModeIndex.OSDBrightness_50:
                    case (int)Enum_TouchModeIndex.OSDBrightness_75:
                    case (int)Enum_TouchModeIndex.OSDBrightness_100:
                    //Gaming OSD GameMode
                    case (int)Enum_TouchModeIndex.OSDGameMode_PremiumColor:
                    case (int)Enum_TouchModeIndex.OSDGameMode_User:
                    case (int)Enum_TouchModeIndex.OSDGameMode_FPS:
                    case (int)Enum_TouchModeIndex.OSDGameMode_RTS:
                    case (int)Enum_TouchModeIndex.OSDGameMode_RPG:
                    case (int)Enum_TouchModeIndex.OSDGameMode_Racing:
                    //Gaming OSD ProMode
                    case (int)Enum_TouchModeIndex.OSDProMode_AntiBlue:
                    case (int)Enum_TouchModeIndex.OSDProMode_Movie:
                    case (int)Enum_TouchModeIndex.OSDProMode_Office:
                    case (int)Enum_TouchModeIndex.OSDProMode_sRGB:
                    case (int)Enum_TouchModeIndex.OSDProMode_AdobeRGB:
                    case (int)Enum_TouchModeIndex.OSDProMode_DisplayP3:
                    //Gaming OSD InputSource
                    case (int)Enum_TouchModeIndex.OSDInputSource_HDMI1:
                    case (int)Enum_TouchModeIndex.OSDInputSource_HDMI2:
                    case (int)Enum_TouchModeIndex.OSDInputSource_DP:
                    case (int)Enum_TouchModeIndex.OSDInputSource_TypeC:
                    //Gaming OSD SmartCrosshair
                    case (int)Enum_TouchModeIndex.OSDSmartCrosshair_Off:
                    case (int)Enum_TouchModeIndex.OSDSmartCrosshair_Icon1:
                    case (int)Enum_TouchModeIndex.OSDSmartCrosshair_Icon2:
                    case (int)Enum_TouchModeIndex.OSDSmartCrosshair_Icon3:
                    case (int)Enum_TouchModeIndex.OSDSmartCrosshair_Icon4:
                    case (int)Enum_TouchModeIndex.OSDSmartCrosshair_Icon5:
                    case (int)Enum_TouchModeIndex.OSDSmartCrosshair_Icon6:
                    case (int)Enum_TouchModeIndex.OSDSmartCrosshair_Auto:
                    case (int)Enum_TouchModeIndex.OSDSmartCrosshair_White:
                    case (int)Enum_TouchModeIndex.OSDSmartCrosshair_Red:
                    //Gaming OSD NightVersion
                    case (int)Enum_TouchModeIndex.OSDNightVision_Off:
                    case (int)Enum_TouchModeIndex.OSDNightVision_Normal:
                    case (int)Enum_TouchModeIndex.OSDNightVision_Strong:
                    case (int)Enum_TouchModeIndex.OSDNightVision_Strongest:
                    case (int)Enum_TouchModeIndex.OSDNightVision_AI:
                    //Gaming OSD ResponseTime
                    case (int)Enum_TouchModeIndex.OSDResponseTime_Normal:
                    case (int)Enum_TouchModeIndex.OSDResponseTime_Fast:
                    case (int)Enum_TouchModeIndex.OSDResponseTime_Fastest:
                    case (int)Enum_TouchModeIndex.OSDOptixScope_On:
                    case (int)Enum_TouchModeIndex.OSDOptixScope_Off:
                    case (int)Enum_TouchModeIndex.OSDPIPPBP_PIP:
                    case (int)Enum_TouchModeIndex.OSDPIPPBP_PBP:
                    case (int)Enum_TouchModeIndex.OSDPIPPBP_Off:
                        // All OSD indices share one handler; a touch that arrives while a previous
                        // OSD task runs is dropped by its gate.
                        Set_OSDControl(touchModeIndex);
                        break;

                }
            }
            catch
            {
            }

            return isSuccess;
        }

        /// <summary>
        /// Assigns slot 1 to 5 and uploads its normal and touched button images; only direction 0
        /// passes the first check. The path must end in .exe or .url, case-insensitively, unless it
        /// is empty. An .exe with an extractable icon gets composited buttons, one without gets
        /// stock exe buttons, a .url gets web buttons and an empty path black images.
        /// </summary>
        public bool SetUserApp(int AppNumber, int direction, string appPath)
        {
            switch (direction)
            {
                case 0:
                    break;
                default:
                    return false;
            }
            if (AppNumber < 1 || AppNumber > 5)
            {
                return false;
            }
            Bitmap icon_bitmap = null;
            Icon icon;
            bool isSuccess = true;
            string m_strFileExt = Path.GetExtension(appPath);
            string directoryCodeName = "";

            string destName_N = "M10-S1-O-R0002.jpg";
            string destName_T = "M10-S1-O-R0012.jpg";

            bool isExe = m_strFileExt.ToUpper().Contains(".EXE");
            bool isUrl = m_strFileExt.ToUpper().Contains(".URL");
            if (!isExe && !isUrl && appPath != "")
            {
                return false;
            }

            // directoryCodeName picks the stock-image subfolder under ImagePath\UserApp, and
            // directoryCodeIconStr the orientation digit in node names. Both map 0 to 0, 180 to 1,
            // 90 to 2 and 270 to 3.
            string directoryCodeIconStr = "0";
            switch (direction)
            {
                case 0:
                    directoryCodeName = "0";
                    directoryCodeIconStr = "0";
                    break;
                case 180:
                    directoryCodeName = "1";
                    directoryCodeIconStr = "1";
                    break;
                case 90:
                    directoryCodeName = "2";
                    directoryCodeIconStr = "2";
                    break;
                case 270:
                    directoryCodeName = "3";
                    directoryCodeIconStr = "3";
                    break;
            }
            directoryCodeName = @"\UserApp\" + directoryCodeName;

            // The slot's icon folder is deleted and recreated on every call, so no old normal.jpg
            // or touched.jpg survives a change of app.
            string iconFolder = ImagePath + @"\UserApp\App\App" + AppNumber.ToString();
            if (System.IO.Directory.Exists(iconFolder))
            {
                System.IO.Directory.Delete(iconFolder, true);
            }
            Thread.Sleep(5);
            if (!System.IO.Directory.Exists(iconFolder))
            {
                System.IO.Directory.CreateDirectory(iconFolder);
            }
            Thread.Sleep(5);


            // Slot n uses node numbers 00(n+1) and 01(n+1), so slot 3 gives M10-S1-O-R0004.jpg and
            // M10-S1-O-R0014.jpg.
            switch (AppNumber)
            {
                case 1:
                    AppName_User1 = appPath;
                    destName_N = "M10-S1-O-R" + directoryCodeIconStr + "002.jpg";
                    destName_T = "M10-S1-O-R" + directoryCodeIconStr + "012.jpg";
                    break;
                case 2:
                    AppName_User2 = appPath;
                    destName_N = "M10-S1-O-R" + directoryCodeIconStr + "003.jpg";
                    destName_T = "M10-S1-O-R" + directoryCodeIconStr + "013.jpg";
                    break;
                case 3:
                    AppName_User3 = appPath;
                    destName_N = "M10-S1-O-R" + directoryCodeIconStr + "004.jpg";
                    destName_T = "M10-S1-O-R" + directoryCodeIconStr + "014.jpg";
                    break;
                case 4:
                    AppName_User4 = appPath;
                    destName_N = "M10-S1-O-R" + directoryCodeIconStr + "005.jpg";
                    destName_T = "M10-S1-O-R" + directoryCodeIconStr + "015.jpg";
                    break;
                case 5:
                    AppName_User5 = appPath;
                    destName_N = "M10-S1-O-R" + directoryCodeIconStr + "006.jpg";
                    destName_T = "M10-S1-O-R" + directoryCodeIconStr + "016.jpg";
                    break;
            }

            // Requests a 144 by 144 icon; SaveIconToJpg later scales it to 90 by 90.
            GetAppIcon.GetIcon(appPath, 144, 144, out icon);
            if (isExe)
            {
                if (icon != null)
                {
                    icon_bitmap = icon.ToBitmap();
                    SaveIconToJpg(icon_bitmap, iconFolder);
                    isSuccess &= UpdateFile(iconFolder + @"\normal.jpg", destName_N);
                    Thread.Sleep(1000);
                    isSuccess &= UpdateFile(iconFolder + @"\touched.jpg", destName_T);
                    Thread.Sleep(1000);
                }
                else
                {
                    isSuccess &= UpdateFile(ImagePath + directoryCodeName + @"\main_adv_btn_exe.jpg", destName_N);
                    Thread.Sleep(1000);
                    isSuccess &= UpdateFile(ImagePath + directoryCodeName + @"\main_adv_btn_exe_select.jpg", destName_T);
                    Thread.Sleep(1000);
                }

            }
            else if (isUrl)
            {
                isSuccess &= UpdateFile(ImagePath + directoryCodeName + @"\main_adv_btn_web.jpg", destName_N);
                Thread.Sleep(1000);
                isSuccess &= UpdateFile(ImagePath + directoryCodeName + @"\main_adv_btn_web_select.jpg", destName_T);
                Thread.Sleep(1000);
            }
            else
            {
                isSuccess &= UpdateFile(ImagePath + directoryCodeName + @"\black.jpg", destName_N);
                Thread.Sleep(1000);
                isSuccess &= UpdateFile(ImagePath + directoryCodeName + @"\black.jpg", destName_T);
                Thread.Sleep(1000);
            }

            return isSuccess;
        }

        /// <summary>
        /// Generates no images. It uploads normal.jpg and touched.jpg from the slot folder under
        /// LocalImagePath when both exist and appPath is an existing file, or when appPath contains
        /// one of three launcher substrings (case-sensitive). Otherwise it uploads black images
        /// from ImagePath\UserApp\0. A missing slot folder is created, and any exception returns
        /// false.
        /// </summary>
        public bool SetUserApp_B922(int AppNumber, string appPath)
        {
            if (AppNumber < 1 || AppNumber > 5)
            {
                return false;
            }
            bool isSuccess = true;

            string iconFolder = LocalImagePath + @"\UserApp\App\App" + AppNumber.ToString();
            string destName_N = "M10-S1-O-R0002.jpg";
            string destName_T = "M10-S1-O-R0012.jpg";
            // The orientation digit is fixed at 0, so node names match SetUserApp at direction 0.
            string directoryCodeIconStr = "0";
            bool isFLinkExist = false;
            bool isTLinkExist = false;
            switch (AppNumber)
            {
                case 1:
                    AppName_User1 = appPath;
                    destName_N = "M10-S1-O-R" + directoryCodeIconStr + "002.jpg";
                    destName_T = "M10-S1-O-R" + directoryCodeIconStr + "012.jpg";
                    break;
                case 2:
                    AppName_User2 = appPath;
                    destName_N = "M10-S1-O-R" + directoryCodeIconStr + "003.jpg";
                    destName_T = "M10-S1-O-R" + directoryCodeIconStr + "013.jpg";
                    break;
                case 3:
                    AppName_User3 = appPath;
                    destName_N = "M10-S1-O-R" + directoryCodeIconStr + "004.jpg";
                    destName_T = "M10-S1-O-R" + directoryCodeIconStr + "014.jpg";
                    break;
                case 4:
                    AppName_User4 = appPath;
                    destName_N = "M10-S1-O-R" + directoryCodeIconStr + "005.jpg";
                    destName_T = "M10-S1-O-R" + directoryCodeIconStr + "015.jpg";
                    break;
                case 5:
                    AppName_User5 = appPath;
                    destName_N = "M10-S1-O-R" + directoryCodeIconStr + "006.jpg";
                    destName_T = "M10-S1-O-R" + directoryCodeIconStr + "016.jpg";
                    break;
            }
            try
            {
                if (System.IO.Directory.Exists(iconFolder))
                {
                    isFLinkExist = System.IO.File.Exists(iconFolder + @"\normal.jpg");
                    isTLinkExist = System.IO.File.Exists(iconFolder + @"\touched.jpg");
                }
                else
                {
                    System.IO.Directory.CreateDirectory(iconFolder);
                }

                if (isFLinkExist && isTLinkExist && System.IO.File.Exists(appPath))
                {
                    isSuccess &= UpdateFile(iconFolder + @"\normal.jpg", destName_N);
                    Thread.Sleep(1000);
                    isSuccess &= UpdateFile(iconFolder + @"\touched.jpg", destName_T);
                    Thread.Sleep(1000);
                }
                else if (appPath.Contains("steam") || appPath.Contains("uplay") || appPath.Contains("epic"))
                {
                    isSuccess &= UpdateFile(iconFolder + @"\normal.jpg", destName_N);
                    Thread.Sleep(1000);
                    isSuccess &= UpdateFile(iconFolder + @"\touched.jpg", destName_T);
                    Thread.Sleep(1000);
                }
                else
                {
                    isSuccess &= UpdateFile(ImagePath + @"\UserApp\0" + @"\black.jpg", destName_N);
                    Thread.Sleep(1000);
                    isSuccess &= UpdateFile(ImagePath + @"\UserApp\0" + @"\black.jpg", destName_T);
                    Thread.Sleep(1000);
                }
            }
            catch
            {
                isSuccess = false;
            }

            return isSuccess;
        }

        /// <summary>
        /// Draws the stock button background at 0,0 on a 192 by 160 canvas, then the icon scaled to
        /// 90 by 90 at (47, 35), once for normal.jpg and once for touched.jpg. 35 is (160 - 90) /
        /// 2, so the icon is vertically centred and sits 4 px left of horizontal centre. Saves JPEG
        /// at quality 100 with a 32-bit colour-depth parameter; any exception, such as a missing
        /// background, returns false.
        /// </summary>
        internal bool SaveIconToJpg(Bitmap icon, string folderToSave)
        {
            bool isSuccess = true;
            try
            {
                System.Drawing.Imaging.EncoderParameter myEncoderParameter;
                System.Drawing.Imaging.EncoderParameter myEncoderParameter_bitdepth;
                System.Drawing.Imaging.EncoderParameters myEncoderParameters;
                System.Drawing.Imaging.ImageCodecInfo jgpEncoder;
                // Save the bitmap as a JPEG file with quality level 100.
                myEncoderParameter = new System.Drawing.Imaging.
                    EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 100L);
                myEncoderParameter_bitdepth = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.ColorDepth, 32L);
                myEncoderParameters =  new System.Drawing.Imaging.EncoderParameters(2);
                myEncoderParameters.Param[0] = myEncoderParameter;
                myEncoderParameters.Param[1] = myEncoderParameter_bitdepth;
                jgpEncoder = GetAppIcon.GetEncoderInfo("image/jpeg");

                Bitmap bitmap_normalImage = new Bitmap(192, 160);
                Bitmap bitmap_normalIcon = new Bitmap(ImagePath + @"\UserApp\none\main_btn_app_none.jpg");
                Graphics g = Graphics.FromImage(bitmap_normalImage);
                g.DrawImage(new Bitmap(bitmap_normalIcon), 0, 0);
                g.DrawImage(new Bitmap(icon, 90, 90), 47, 35);
                bitmap_normalImage.Save(folderToSave + @"\normal.jpg", jgpEncoder, myEncoderParameters);

                Bitmap bitmap_touchImage = new Bitmap(192, 160);
                Bitmap bitmap_touchedIcon = new Bitmap(ImagePath + @"\UserApp\none\main_btn_none_app_select.jpg");
                Graphics w = Graphics.FromImage(bitmap_touchImage);
                w.DrawImage(new Bitmap(bitmap_touchedIcon), 0, 0);
                w.DrawImage(new Bitmap(icon, 90, 90), 47, 35);
                bitmap_touchImage.Save(folderToSave + @"\touched.jpg", jgpEncoder, myEncoderParameters);

            }
            catch
            {
                return false;
            }

            return isSuccess;
        }
        #endregion
        #region 天气
        /// <summary>
        /// Client IDs passed to C_Client.SendData for the scenario and gaming-mode messages.
        /// </summary>
        int UserScenario_ID = 1003;
        int GamingMode_ID = 1001;

        /// <summary>
        /// One slot, slideshow off; the weather data itself goes through SendHostWeather.
        /// </summary>
        internal bool SwitchMode_Weather()
        {
            bool IsSuccess = false;
            byte[] screen = new byte[1];
            byte slideShow = 0;
            screen[0] = 1;
            IsSuccess = SetDisplayMode((byte)enum_Modes.Weather, slideShow, 1, screen);
            return IsSuccess;
        }

        /// <summary>
        /// Clamps temperature to -99..999, uv, humidity and precipitation to 0..999, and weather to
        /// 0..3. The values go in machine byte order into a 50-byte block: temperature float at 28,
        /// uv float at 32, humidity short at 42, precipitation float at 44 and weather short at 48.
        /// All other bytes stay 0.
        /// </summary>
        public bool SendHostWeather(float temperature, float uv, short humidity, float probabilityPrecipitation, short weather)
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
            byte[] data = new byte[(int)CMD_LENGTH.SEND_HOST_WEATHER_LENGTH];
            byte[] temperatureArray = BitConverter.GetBytes(temperature);
            byte[] uvArray = BitConverter.GetBytes(uv);
            byte[] humidityArray = BitConverter.GetBytes(humidity);
            byte[] precipitationArray = BitConverter.GetBytes(probabilityPrecipitation);
            byte[] weatherArray = BitConverter.GetBytes(weather);
            Array.Copy(temperatureArray, 0, data, 28, temperatureArray.Length);
            Array.Copy(uvArray, 0, data, 32, uvArray.Length);
            Array.Copy(humidityArray, 0, data, 42, humidityArray.Length);
            Array.Copy(precipitationArray, 0, data, 44, precipitationArray.Length);
            Array.Copy(weatherArray, 0, data, 48, weatherArray.Length);
            return HMI_SetInfo((byte)CMD.SEND_HOST_WEATHER, (uint)data.Length, data);
        }

        /// <summary>
        /// clockType must be 0 to 9 and hourFormat at most Hour_24. It pushes the current UTC Unix
        /// time and the local offset before switching to the Clock mode with the chosen slot
        /// selected. The offset keeps only its Hours part, so UTC+5:30 is sent as 5.
        /// </summary>
        internal bool SwitchMode_Clock(int clockType,int hourFormat)
        {
            bool isSuccess = true;
            if (clockType >= 10)
            {
                return false;
            }
            if (hourFormat > (int)enum_HourFormat.Hour_24)
            {
                return false;
            }
            byte[] screen = new byte[10];
            byte slideShow = 0;
            screen[clockType] = 1;
            DateTimeOffset utc = new DateTimeOffset(DateTime.UtcNow);
            long unixTime = utc.ToUnixTimeSeconds();
            int jetLag = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).Hours;
            isSuccess &= SetDeviceTime(unixTime);
            isSuccess &= SendHostTime(hourFormat, jetLag, unixTime);
            isSuccess &= SetDisplayMode((byte)enum_Modes.Clock, slideShow, 10, screen);
            return isSuccess;
        }

        /// <summary>
        /// Sends the low 32 bits of the Unix time, little-endian.
        /// </summary>
        private bool SetDeviceTime(long unixTime)
        {
            byte[] parameter = new byte[4];
            parameter[0] = (byte)(unixTime & 0xff); ;
            parameter[1] = (byte)((unixTime >> 8) & 0xff); ;
            parameter[2] = (byte)((unixTime >> 16) & 0xff); ;
            parameter[3] = (byte)((unixTime >> 24) & 0xff); ;
            return HMI_SetInfo((byte)CMD.SET_DEV_TIME, (uint)CMD_LENGTH.SET_DEV_TIME_LENGTH, parameter);
        }

        /// <summary>
        /// 12-byte block: the hour format as a 32-bit word, the UTC offset as a float's bytes (8
        /// becomes 8.0f), then the low 32 bits of the Unix time.
        /// </summary>
        private bool SendHostTime(int hourFormat, float jetLag, long unixTime)
        {
            byte[] jetLag_arr = BitConverter.GetBytes(jetLag);
            byte[] data = new byte[12];
            data[0] = (byte)(hourFormat & 0xff);
            data[1] = (byte)((hourFormat >> 8) & 0xff);
            data[2] = (byte)((hourFormat >> 16) & 0xff);
            data[3] = (byte)((hourFormat >> 24) & 0xff);

            data[4] = jetLag_arr[0];
            data[5] = jetLag_arr[1];
            data[6] = jetLag_arr[2];
            data[7] = jetLag_arr[3];

            data[8] = (byte)(unixTime & 0xff);
            data[9] = (byte)((unixTime >> 8) & 0xff);
            data[10] = (byte)((unixTime >> 16) & 0xff);
            data[11] = (byte)((unixTime >> 24) & 0xff);

            return HMI_SetInfo((byte)CMD.SEND_HOST_TIME, (uint)data.Length, data);
        }

        #endregion
        /// <summary>
        /// Each feature property stores its value and sends it to the panel as its mode number's
        /// status; PelravelCenter covers MainMenu 8 and MainMenu2 9 together. The setter sends even
        /// when the value hasn't changed.
        /// </summary>
        private int _Feature_PelravelCenter = 0;
        internal int Feature_PelravelCenter
        {
            get { return _Feature_PelravelCenter; }
            set
            {
                _Feature_PelravelCenter = value;
                SetModeStatus(8, value);
                SetModeStatus(9, value);
            }
        }

        private int _Feature_UserScenario = 0;
        internal int Feature_UserScenario
        {
            get { return _Feature_UserScenario; }
            set
            {
                _Feature_UserScenario = value;
                SetModeStatus(13, value);
            }
        }

        private int _Feature_MysticLight = 0;
        internal int Feature_MysticLight
        {
            get { return _Feature_MysticLight; }
            set
            {
                _Feature_MysticLight = value;
                SetModeStatus(17, value);
            }
        }

        private int _Feature_GmaingMode = 0;
        internal int Feature_GmaingMode
        {
            get { return _Feature_GmaingMode; }
            set
            {
                _Feature_GmaingMode = value;
                SetModeStatus(18, value);
            }
        }

        /// <summary>
        /// Set only by outside callers and CloseDevice; the reconnect task re-sends whatever value
        /// it holds.
        /// </summary>
        private int _Feature_OsdControl = 0;
        internal int Feature_OsdControl
        {
            get { return _Feature_OsdControl; }
            set
            {
                _Feature_OsdControl = value;
                SetModeStatus(19, value);
            }
        }

        /// <summary>
        /// Reconnect timer, created in Timer_ReConnect_Start with a 1000 ms due time and period.
        /// </summary>
        System.Threading.Timer Timer_5s;
        System.Threading.TimerCallback callback;

        /// <summary>
        /// One-shot timer armed for 10 s after each successful open and disarmed by
        /// IsConnected_B922 = false; when it fires, the panel becomes controllable.
        /// </summary>
        System.Threading.Timer Timer_Controllable;
        System.Threading.TimerCallback callback_Controllable;
        /// <summary>
        /// Runs on a thread-pool thread each second. If the open handle still reports the connected
        /// VID/PID, nothing happens; otherwise the panel is marked disconnected and not
        /// controllable. When the probe finds a supported panel, it is opened, queried and flagged
        /// for rescue mode, then marked connected. It then gets its feature statuses and scan
        /// thread, and the controllable timer is armed.
        /// </summary>
        public void Timer_ReConnect_Task(object obj)
        {
            ushort vid = 0;
            ushort pid = 0;
            ushort VersionNumber = 0;
            if (PelravelHid.HID_Basic.GetAttributes(device, ref vid, ref pid, ref VersionNumber) == 1)
            {
                if (vid == ConnectedVid_Panel && pid == ConnectedPid_Panel)
                {
                    return;
                }
            }
            IsConnected_B922 = false;
            IsControllable_B922 = false;
            
            if (!IsDeviceConnect())
                return;

            foreach (VIDPID vidPid in Dictionary_SupportVidPid.Values)
            {
                device = PelravelHid.HID_Basic.openMyDevice_Read(vidPid.VID, vidPid.PID, 0, 0, 1);
                if (device != IntPtr.Zero)
                {
                    // The info values aren't used further.
                    GetDeviceInfo(out uint fwVer, out uint backLight, out uint lcmDir, out uint statusCode);
                    GetFlashVersion(out int nVersion);
                    // CompareTo returns -1, 0 or 1, so < 1 means the version is at most 22010100.
                    // A failed read leaves 0 and so also sets rescue mode.
                    IsRescueMode_B922 = nVersion.CompareTo(22010100) < 1;
                    ConnectedVid_Panel = vidPid.VID;
                    ConnectedPid_Panel = vidPid.PID;
                    // Raises Event_OnB922ConnectChanged(true) here, before any feature status is
                    // sent.
                    IsConnected_B922 = true;
                    SetModeStatus(8, 1);
                    SetModeStatus(9, 1);

                    // A component counts as present when its Version value reads back non-empty.
                    // Each feature setter already sends its status, and the four calls below send
                    // them again, including Feature_OsdControl, which isn't recomputed.
                    if(GetKeyValue(@"\Component\User Scenario", "Version") != "")
                    {
                        Feature_UserScenario = 1;
                    }
                    else
                    {
                        Feature_UserScenario = 0;
                    }

                    if (GetKeyValue(@"\Component\Mystic Light", "Version") != "")
                    {
                        Feature_MysticLight = 1;
                    }
                    else
                    {
                        Feature_MysticLight = 0;
                    }

                    if (GetKeyValue(@"\Component\Gaming Mode", "Version") != "")
                    {
                        Feature_GmaingMode = 1;
                    }
                    else
                    {
                        Feature_GmaingMode = 0;
                    }

                    SetModeStatus(13, Feature_UserScenario);
                    SetModeStatus(17, Feature_MysticLight);
                    SetModeStatus(18, Feature_GmaingMode);
                    SetModeStatus(19, Feature_OsdControl);
                    TouchPanelScan_Start();
                    // Arms the one-shot controllable timer, which Timer_ReConnect_Start must
                    // already have created.
                    Timer_Controllable.Change(10000, -1);
                    return;
                }
                Thread.Sleep(1);
            }
        }
        /// <summary>
        /// Disposes any earlier timers, then starts the reconnect timer with its first tick after 1
        /// s. The controllable timer is created disarmed (-1 due and period) until the reconnect
        /// task arms it after an open.
        /// </summary>
        public void Timer_ReConnect_Start()
        {
            if (Timer_5s != null)
            {
                Timer_5s.Dispose();
            }
            if (Timer_Controllable != null)
            {
                Timer_Controllable.Dispose();
            }
            callback = new System.Threading.TimerCallback(Timer_ReConnect_Task);
            Timer_5s = new System.Threading.Timer(callback, null, 1000, 1000);

            callback_Controllable = new System.Threading.TimerCallback(Timer_Controllable_Task);
            Timer_Controllable = new System.Threading.Timer(callback_Controllable, null, -1, -1);

        }
        /// <summary>
        /// Disarms and disposes only the reconnect timer; Timer_Controllable stays allocated and is
        /// disarmed through IsConnected_B922 = false.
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

        /// <summary>
        /// Fires once, 10 s after an open, unless a disconnect disarmed it first.
        /// </summary>
        public void Timer_Controllable_Task(object obj)
        {
            IsControllable_B922 = true;
        }

        /// <summary>
        /// HeartBeat_Start replaces any running heartbeat thread; the task only sleeps in 1 s steps
        /// until HeartBeat_IsWorking is cleared.
        /// </summary>
        System.Threading.Thread Thread_HeartBeat;
        bool HeartBeat_IsWorking = false;
        public void HeartBeat_Start()
        {
            HeartBeat_Stop();
            HeartBeat_IsWorking = true;
            Thread_HeartBeat = new System.Threading.Thread(HeartBeat_Task);
            Thread_HeartBeat.Start();
        }
        public void HeartBeat_Stop()
        {
            HeartBeat_IsWorking = false;
            if (Thread_HeartBeat != null)
            {
                Thread_HeartBeat.Abort();
            }
            Thread.Sleep(1);
        }

        private void HeartBeat_Task()
        {
            while (HeartBeat_IsWorking)
            {
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Registry write that swallows exceptions and returns false for them, so the state setters
        /// never throw from the registry mirror.
        /// </summary>
        bool SetKeyValue(string KeyPath, string KeyName, object KeyValue, RegistryValueKind Kind)
        {
            bool IsCorrectValue = false;
            try
            {
                IsCorrectValue = C_Registry.SetKeyValue(KeyPath, KeyName, KeyValue, Kind);
            }
            catch
            {

            }
            return IsCorrectValue;
        }

        /// <summary>
        /// Returns the value, or an empty string when the read throws, so an unreadable component
        /// looks the same as one with an empty Version.
        /// </summary>
        string GetKeyValue(string KeyPath, string KeyName)
        {
            string result = "";
            try
            {
                result = C_Registry.GetKeyValue(KeyPath, KeyName);
            }
            catch
            {

            }
            return result;
        }

        /// <summary>
        /// Wraps the native read under Lock_HID. The scan thread calls it every 50 ms, holding the
        /// lock against command traffic only for the call itself.
        /// </summary>
        private int ReadDeviceInput(IntPtr DevHandle, byte[] Data, ulong length)
        {
            lock (Lock_HID)
            {
                return PelravelHid.HID_Basic.ReadDeviceInput(DevHandle, Data, length);
            }
        }

        /// <summary>
        /// Used for the 1024-byte file chunks, which go through a different native call than the
        /// 64-byte command reports.
        /// </summary>
        private int WriteDeviceOutput(IntPtr DevHandle, byte[] Data, ulong length)
        {
            lock (Lock_HID)
            {
                return PelravelHid.HID_Basic.WriteDeviceOutput(DevHandle, Data, length);
            }
        }
    }
}
