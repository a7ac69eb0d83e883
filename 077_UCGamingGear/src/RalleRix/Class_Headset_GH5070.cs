/*
 * Wraps a native audio library through P/Invoke for volume, mute, EQ, surround and microphone
 * effects, and uses HID_Basic to detect GH70 and GH50 headsets and read their firmware version.
 * The enums mirror integer codes exchanged with that library: property ordinals for
 * ReadDataFromDriver, device state and jack type codes, and ten EQ band slots. Detection and
 * version reading share the public vendor and product ID fields. Read_FW_Version replaces the
 * cached Version string only when a device opens; otherwise it returns the previous value.
 */
using System;
using System.Runtime.InteropServices;
using System.Management;
using System.IO.Ports;
using System.Windows.Forms;
using System.Threading;

namespace RalleRix
{
    public class Class_Headset_GH5070
    {
        /// <summary>
        /// 0xffff is the Windows broadcast window handle value, which PostMessage accepts to send a
        /// message to every top-level window.
        /// </summary>
        private const int HWND_BROADCAST = 0xffff;
            
        /// <summary>
        /// The relative DLL path is only resolved on the first call, so a missing library surfaces
        /// as a DllNotFoundException at that call, not when the class loads.
        /// </summary>
        [DllImport("Device\\GH70\\XearAudio.dll", EntryPoint = "InitBuffer")]
        public static extern void InitBuffer();

        /// <summary>
        /// Like InitBuffer, this entry has no CallingConvention, so the marshaller uses the
        /// platform default (Winapi) instead of the Cdecl used by most entries below.
        /// </summary>
        [DllImport("Device\\GH70\\XearAudio.dll", EntryPoint = "InitCmediaSDK")]
        public static extern bool InitCmediaSDK();


        [DllImport("Device\\GH70\\XearAudio.dll", EntryPoint = "GetDeviceCount")]
        public static extern int GetDeviceCount();

        [DllImport("Device\\GH70\\XearAudio.dll", EntryPoint = "setDriverInit", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool setDriverInit();

        /// <summary>
        /// The result comes back by value as DEVICEINFO, which holds four ints and so needs no
        /// custom marshalling.
        /// </summary>
        [DllImport("Device\\GH70\\XearAudio.dll", EntryPoint = "GetDevice", CallingConvention = CallingConvention.Cdecl)]
        public static extern DEVICEINFO GetDevice();

        [DllImport("Device\\GH70\\XearAudio.dll", EntryPoint = "DriverPropertyInit", CallingConvention = CallingConvention.Cdecl)]
        public static extern void DriverPropertyInit();
        [DllImport("Device\\GH70\\XearAudio.dll", EntryPoint = "DriverPropertyInit_SampleRate", CallingConvention = CallingConvention.Cdecl)]
        public static extern int DriverPropertyInit_SampleRate(uint get_nRate);
        [DllImport("Device\\GH70\\XearAudio.dll", EntryPoint = "DriverPropertyInit_SampleRate_Mic", CallingConvention = CallingConvention.Cdecl)]
        public static extern int DriverPropertyInit_SampleRate_Mic(uint get_nRate);
        [DllImport("Device\\GH70\\XearAudio.dll", EntryPoint = "DriverPropertyInit_BitDepth", CallingConvention = CallingConvention.Cdecl)]
        public static extern int DriverPropertyInit_BitDepth(uint get_nRate);
        [DllImport("Device\\GH70\\XearAudio.dll", EntryPoint = "DriverPropertyInit_Mode", CallingConvention = CallingConvention.Cdecl)]
        public static extern int DriverPropertyInit_Mode(int nValue);
        [DllImport("Device\\GH70\\XearAudio.dll", EntryPoint = "DriverPropertyInit_RoomSize", CallingConvention = CallingConvention.Cdecl)]
        public static extern int DriverPropertyInit_RoomSize(int nValue);


        /// <summary>
        /// The property argument is a property enum ordinal, e.g. (int)property.VolumeControl is 2
        /// and (int)property.EQ_Slider1 is 8.
        /// </summary>
        [DllImport("Device\\GH70\\XearAudio.dll", EntryPoint = "ReadDataFromDriver", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ReadDataFromDriver(int property, int nChannel);

        /// <summary>
        /// The test method below calls this with nChannel -1 and discards the float result.
        /// </summary>
        [DllImport("Device\\GH70\\XearAudio.dll", EntryPoint = "SLIDER_Volume_ValueChanged", CallingConvention = CallingConvention.Cdecl)]
        public static extern float SLIDER_Volume_ValueChanged(int value, int nChannel);

        [DllImport("Device\\GH70\\XearAudio.dll", EntryPoint = "SLIDER_Volume_ValueChanged_Mic", CallingConvention = CallingConvention.Cdecl)]
        public static extern float SLIDER_Volume_ValueChanged_Mic(int value, int nChannel);
        [DllImport("Device\\GH70\\XearAudio.dll", EntryPoint = "AA_SLIDER_Volume_ValueChanged_Mic", CallingConvention = CallingConvention.Cdecl)]
        public static extern float AA_SLIDER_Volume_ValueChanged_Mic(int value, int nChannel);

        /// <summary>
        /// A C# bool parameter is marshalled by default as a 4-byte Win32 BOOL, so true arrives as
        /// 1.
        /// </summary>
        [DllImport("Device\\GH70\\XearAudio.dll", EntryPoint = "Mute", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Mute(bool m_bMute);
        [DllImport("Device\\GH70\\XearAudio.dll", EntryPoint = "Mute_Mic", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Mute_Mic(bool m_bMicMute);
        [DllImport("Device\\GH70\\XearAudio.dll", EntryPoint = "AA_Mute_Mic", CallingConvention = CallingConvention.Cdecl)]
        public static extern void AA_Mute_Mic(bool m_bAAMute);

        [DllImport("Device\\GH70\\XearAudio.dll", EntryPoint = "CheckEq", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CheckEq(uint bChecked);
        [DllImport("Device\\GH70\\XearAudio.dll", EntryPoint = "CheckAudioBrilliant", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CheckAudioBrilliant(uint bChecked);
        [DllImport("Device\\GH70\\XearAudio.dll", EntryPoint = "CheckDynamicBass", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CheckDynamicBass(uint dwValue);

        [DllImport("Device\\GH70\\XearAudio.dll", EntryPoint = "CheckSmartVolume", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CheckSmartVolume(uint dwValue);

        [DllImport("Device\\GH70\\XearAudio.dll", EntryPoint = "setEQEM", CallingConvention = CallingConvention.Cdecl)]
        public static extern int setEQEM(int ID,int Value);

        [DllImport("Device\\GH70\\XearAudio.dll", EntryPoint = "setBrilliantLevel", CallingConvention = CallingConvention.Cdecl)]
        public static extern void setBrilliantLevel(uint dwValue);
        [DllImport("Device\\GH70\\XearAudio.dll", EntryPoint = "CheckSurround", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CheckSurround(bool bChecked);

        [DllImport("Device\\GH70\\XearAudio.dll", EntryPoint = "setDynamicBass", CallingConvention = CallingConvention.Cdecl)]
        public static extern void setDynamicBass(uint dwValue);

        [DllImport("Device\\GH70\\XearAudio.dll", EntryPoint = "setCutOffFrequency", CallingConvention = CallingConvention.Cdecl)]
        public static extern void setCutOffFrequency(uint dwValue);

        [DllImport("Device\\GH70\\XearAudio.dll", EntryPoint = "setSmartVolume", CallingConvention = CallingConvention.Cdecl)]
        public static extern void setSmartVolume(uint dwValue);
        [DllImport("Device\\GH70\\XearAudio.dll", EntryPoint = "setSmartVolume_Mode", CallingConvention = CallingConvention.Cdecl)]
        public static extern void setSmartVolume_Mode(uint dwValue);

        [DllImport("Device\\GH70\\XearAudio.dll", EntryPoint = "setVoiceClarity", CallingConvention = CallingConvention.Cdecl)]
        public static extern void setVoiceClarity(uint dwValue);

        [DllImport("Device\\GH70\\XearAudio.dll", EntryPoint = "setNoise", CallingConvention = CallingConvention.Cdecl)]
        public static extern void setNoise(uint dwValue);

        [DllImport("Device\\GH70\\XearAudio.dll", EntryPoint = "CheckSurroundMax", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CheckSurroundMax(uint dwValue);

        [DllImport("Device\\GH70\\XearAudio.dll", EntryPoint = "CheckVoiceclarity", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CheckVoiceclarity(uint dwValue);

        [DllImport("Device\\GH70\\XearAudio.dll", EntryPoint = "CheckENC", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CheckENC(uint dwValue);

        [DllImport("Device\\GH70\\XearAudio.dll", EntryPoint = "CheckMicmagicvoice", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CheckMicmagicvoice(uint dwValue);

        [DllImport("Device\\GH70\\XearAudio.dll", EntryPoint = "RadioMagicVoice", CallingConvention = CallingConvention.Cdecl)]
        public static extern void RadioMagicVoice(uint dwValue);

        [DllImport("user32")]
        public static extern bool PostMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);

        [DllImport("user32")]
        public static extern int RegisterWindowMessage(string message);
        /// <summary>
        /// RegisterWindowMessage returns the same ID for the same string across the session, so
        /// this matches Class_Headset_GH61.WM_SHOWAPP. Here it is an instance field, so the call
        /// runs on every construction.
        /// </summary>
        public readonly int WM_SHOWAPP = RegisterWindowMessage("WM_SHOWAPP_CMEDIA");

        /// <summary>
        /// The codes are not contiguous: JDUnplugged is 8, so a raw DeviceState value outside 0 to
        /// 4 may still be valid.
        /// </summary>
        public enum DEVICESTATE
        {
            UnknowState = 0,
            Active = 1,
            Nopresent = 2,
            Disabled = 3,
            Unplugged = 4,
            JDUnplugged = 8
        }
        /// <summary>
        /// JackSPDIFIN jumps to 104 after 12, so a JackType value above 12 is not out of range by
        /// itself.
        /// </summary>
        public enum JACKTYPE
        {
            UnknowJack = 0,
            JackSpeaker = 1,
            JackMicrophone = 2,
            JackLine = 3,
            JackSPDIF = 4,
            JackAux = 5,
            JackCDPlayer = 6,
            JackHeadphone = 7,
            JackStereoMix = 8,
            JackHDMI = 9,
            JackDesktopMicrophone = 10,
            JackSPDIFInRCA = 11,
            JackSpeakerQuarter = 12,
            JackSPDIFIN = 104
        }
        /// <summary>
        /// Sequential layout gives four 4-byte ints, 16 bytes in total. CharSet has no effect
        /// because there are no string fields. Each int must be cast to JACKTYPE or DEVICESTATE by
        /// the caller.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct DEVICEINFO
        {
            public int id;
            public int JackType;
            public int DataFlow;
            public int DeviceState;
        };

        /// <summary>
        /// Members are numbered from 0 in order: GetMaxVol is 0, EQ_Slider10 is 17 and
        /// MagicVoice_Selection_Mic is 41. Inserting or reordering a member shifts every later
        /// value passed to native code.
        /// </summary>
        public enum property
        {
            GetMaxVol,
            GetMinVol,
            VolumeControl,
            MuteControl,
            VolumeScalarControl,
            DevSampleRateControl,
            DevBitDepthControl,
            Enable_EQ_GFX,
            EQ_Slider1,
            EQ_Slider2,
            EQ_Slider3,
            EQ_Slider4,
            EQ_Slider5,
            EQ_Slider6,
            EQ_Slider7,
            EQ_Slider8,
            EQ_Slider9,
            EQ_Slider10,
            Enable_Surround,
            Xear_Mode,
            Xear_RoomSize,
            Enable_AudioBrilliant,
            AudioBrilliant_Level,
            Enable_DynamicBass,
            DynamicBass_Level,
            CutOffFrequency,
            Enable_SmartVolume,
            SmartVolume_Level,
            SmartVolume_Mode,
            Enable_VoiceClarity,
            VoiceClarity_Level,
            Noise,
            Enable_SurroundMax,
            VolumeScalarControl_Mic,
            MuteControl_Mic,
            AA_VolumeControl_Mic,
            AA_MuteControl_Mic,
            AA_VolumeScalarControl_Mic,
            DevSampleRateControl_Mic,
            Enable_ENC_LFX_Mic,
            Enable_MAGICVOICE_Mic,
            MagicVoice_Selection_Mic,
        };
        /// <summary>
        /// The methods of this class neither read nor write this field or the slider flags and
        /// channel values below. They are public state held for callers.
        /// </summary>
        public bool bDriverInstall;
        public bool bSliderMasterMouseDown = false;
        public bool bSliderFrontLeftMouseDown = false;
        public bool bSliderFrontRightMouseDown = false;
        public bool bSliderMicMouseLeftButtonDown = false;
        public int MasterValue = 0;
        public int FrontLeftValue = 0;
        public int FrontRightValue = 0;
        public bool FrontLeftequalMaster = false;
        public bool FrontRightequalMaster = false;
        public bool FrontRightequalFrontLeftequalMaster = false;

        /// <summary>
        /// The ten members, 0 to 9, match the count of EQ_Slider1 to EQ_Slider10 in property.
        /// </summary>
        public enum ScrollID
        {
            _30Hz = 0,
            _60Hz = 1,
            _120Hz = 2,
            _250Hz = 3,
            _500Hz = 4,
            _1KHz = 5,
            _2KHz = 6,
            _4KHz = 7,
            _8KHz = 8,
            _16KHz = 9,
        };

        public enum TabItem_Name
        {
            TabItem_VolumeControl,
            TabItem_SampleRate,
            TabItem_EQ_EM,
            GH70_TabItem_Surround,
        };

        /// <summary>
        /// PID_GH70_1 is tried before PID_GH70_2. The local device is never assigned, so the final
        /// line returns false whenever neither ID reports 1.
        /// </summary>
        public bool IsDeviceConnect_GH70()
        {
            IntPtr device = IntPtr.Zero;

            if (HID_Basic.IsDeviceConnect(VID_GH70, PID_GH70_1, 0, 0) == 1)
            {
                return true;
            }
            else if (HID_Basic.IsDeviceConnect(VID_GH70, PID_GH70_2, 0, 0) == 1)
            {
                return true;
            }
            return device != IntPtr.Zero;
        }
        /// <summary>
        /// This checks the single GH50 ID pair. It falls back to false the same way as the GH70
        /// check, because its local device stays IntPtr.Zero.
        /// </summary>
        public bool IsDeviceConnect_GH50()
        {
            IntPtr device = IntPtr.Zero;

            if (HID_Basic.IsDeviceConnect(VID_GH50, PID_GH50, 0, 0) == 1)
            {
                return true;
            }
            return device != IntPtr.Zero;
        }
        /// <summary>
        /// Each method declares a local with the same name, which shadows this field, so none of
        /// them reads or writes it.
        /// </summary>
        private IntPtr device = System.IntPtr.Zero;
        /// <summary>
        /// These are USB vendor and product IDs in decimal: 3362 is 0x0D22, 10352 is 0x2870 and
        /// 10353 is 0x2871. They are public, so callers can change them before detection runs.
        /// </summary>
        public ushort VID_GH70 = 3362;
        public ushort PID_GH70_1 = 10352;
        public ushort PID_GH70_2 = 10353;

        /// <summary>
        /// 3504 is 0x0DB0 and 1872 is 0x0750. The vendor ID is the same as VID_GH61 in
        /// Class_Headset_GH61.
        /// </summary>
        public ushort VID_GH50 = 3504;
        public ushort PID_GH50 = 1872;
        /// <summary>
        /// The cache starts empty, so Read_FW_Version returns an empty string until some call has
        /// opened a device.
        /// </summary>
        public string Version = "";
        public string Read_FW_Version()
        {          
            IntPtr device = IntPtr.Zero;

            ushort A = 0;
            ushort B = 0;
            ushort C = 0;

            // When none of the headsets is plugged in or opens, the last stored Version is
            // returned without blocking the calling thread.
            // The GH70 IDs are tried before the GH50, so if both kinds are plugged in, the
            // first GH70 match is the one whose version is read.
            if (HID_Basic.IsDeviceConnect(VID_GH70, PID_GH70_1, 0, 0) == 1)
            {
                // The open uses the same fixed arguments for every model, and the result is
                // tested against IntPtr.Zero to decide whether the version can be read.
                device = HID_Basic.openMyDevice(VID_GH70, PID_GH70_1, 3, 0, 1);
            }
            else if (HID_Basic.IsDeviceConnect(VID_GH70, PID_GH70_2, 0, 0) == 1)
            {
                device = HID_Basic.openMyDevice(VID_GH70, PID_GH70_2, 3, 0, 1);
            }
            else if (HID_Basic.IsDeviceConnect(VID_GH50, PID_GH50, 0, 0) == 1)
            {
                device = HID_Basic.openMyDevice(VID_GH50, PID_GH50, 3, 0, 1);
            }
            if (device == IntPtr.Zero)
            {
                return Version;
            }
            // Only C is used. A and B are filled by GetAttributes but then ignored.
            HID_Basic.GetAttributes(device, ref A, ref B, ref C);
            // This is lowercase hex with no padding: a C of 258 gives "102", and a C of 16 gives
            // "10".
            Version = System.Convert.ToString((int)C, 16);

            return Version;
        }

        /// <summary>
        /// This forwards value straight to the native output-volume setter with channel -1 and
        /// drops its float result.
        /// </summary>
        public void test(int  value)
        {
            SLIDER_Volume_ValueChanged(value, -1);
        }
    }
}
