/*
 * Detects the Maestro300 headset by its fixed vendor and product ID and reads its firmware version
 * through HID_Basic, caching the result in Version. The version read does not return early when
 * the device is absent: it polls every 50 ms until a handle opens, and only then queries the
 * attributes. The user32 imports and nested enums mirror those of the other headset classes and
 * give names to audio controls, equalizer bands, jack states and tabs.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace RalleRix
{
    public class Class_Headset_Maestro300
    {
        #region DLL Imports
        /// <summary>
        /// Window-message imports; WM_SHOWAPP is registered during static initialization and has
        /// the same ID in every process that registers the same string.
        /// </summary>
        [DllImport("user32", EntryPoint = "PostMessage")]
        public static extern bool PostMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);
        #region PostMessage
        /// <summary>
        /// Win32 broadcast target handle, addressing all top-level windows.
        /// </summary>
        private const int HWND_BROADCAST = 0xffff;
        public static readonly int WM_SHOWAPP = RegisterWindowMessage("WM_SHOWAPP_CMEDIA");
        [DllImport("user32", EntryPoint = "RegisterWindowMessage")]
        public static extern int RegisterWindowMessage(string message);
        #endregion PostMessage
        #endregion DLL Imports

        #region Variable
        IntPtr device = IntPtr.Zero;
        /// <summary>
        /// IDs matched by both methods below; the hex forms are in the trailing comments.
        /// </summary>
        public ushort VID_Maestro300 = 3504; // 0x0DB0;
        public ushort PID_Maestro300 = 58064; // 0xE2D0;
        /// <summary>
        /// Last version read, as lowercase hex; empty before the first read.
        /// </summary>
        public string Version = "";
        #endregion

        #region Function
        /// <summary>
        /// True only when IsDeviceConnect returns exactly 1 for this ID pair.
        /// </summary>
        public bool IsDeviceConnect_Maestro300()
        {
            IntPtr device = IntPtr.Zero;
            if (HID_Basic.IsDeviceConnect(VID_Maestro300, PID_Maestro300, 0, 0) == 1)
                return true;
            else
                return false;
        }
        public string Read_FW_Version()
        {
            IntPtr device = IntPtr.Zero;
            ushort Attributes_VID = 0;
            ushort Attributes_PID = 0;
            ushort Version_A = 0;
            // Loops with no time limit, so a caller blocks while the headset is absent; the open
            // is attempted only after the connection check passes.
            while (device == IntPtr.Zero)
            {   
                if (HID_Basic.IsDeviceConnect(VID_Maestro300, PID_Maestro300, 0, 0) == 1)
                    device = HID_Basic.openMyDevice(VID_Maestro300, PID_Maestro300, 0x03, 0, 1);
                Thread.Sleep(50);
            }
            HID_Basic.GetAttributes(device, ref Attributes_VID, ref Attributes_PID, ref Version_A);
            // Turns the version word into lowercase hex, e.g. 0x0210 (528) becomes "210".
            Version = Convert.ToString((int)Version_A, 16);
            return Version;
        }
        #endregion

        #region enum
        /// <summary>
        /// Headset Control Item
        /// </summary>
        public enum property
        {
            /// <summary>
            /// Control items numbered from 0 in declaration order; inserting a member shifts every
            /// later value.
            /// </summary>
            GetMaxVol, GetMinVol, VolumeControl, MuteControl, VolumeScalarControl, DevSampleRateControl, DevBitDepthControl,
            Enable_EQ_GFX, EQ_Slider1, EQ_Slider2, EQ_Slider3, EQ_Slider4, EQ_Slider5, EQ_Slider6, EQ_Slider7, EQ_Slider8, EQ_Slider9, EQ_Slider10,
            Enable_Surround, Xear_Mode, Xear_RoomSize, Enable_AudioBrilliant, AudioBrilliant_Level, Enable_DynamicBass, DynamicBass_Level,
            CutOffFrequency,
            Enable_SmartVolume, SmartVolume_Level, SmartVolume_Mode, Enable_VoiceClarity, VoiceClarity_Level, Noise,
            Enable_SurroundMax,
            VolumeScalarControl_Mic, MuteControl_Mic, AA_VolumeControl_Mic, AA_MuteControl_Mic, AA_VolumeScalarControl_Mic, DevSampleRateControl_Mic,
            Enable_ENC_LFX_Mic, Enable_MAGICVOICE_Mic, MagicVoice_Selection_Mic,
        }
        /// <summary>
        /// Filter ID
        /// </summary>
        public enum ScrollID
        {
            /// <summary>
            /// Ten equalizer bands from 30 Hz to 16 kHz, numbered 0 to 9.
            /// </summary>
            _30Hz,
            _60Hz,
            _120Hz,
            _250Hz,
            _500Hz,
            _1KHz,
            _2KHz,
            _4KHz,
            _8KHz,
            _16KHz,
        }
        /// <summary>
        /// Four Int32 fields in declaration order.
        /// </summary>
        public struct DEVICEINFO
        {
            public Int32 id;
            public Int32 JackType;
            public Int32 DataFlow;
            public Int32 DeviceState;
        }
        public enum DEVICESTATE
        {
            /// <summary>
            /// States run 0..4, then JDUnplugged jumps to 8.
            /// </summary>
            UnknowState = 0,
            Active = 1,
            Nopresent = 2,
            Disabled = 3,
            Unplugged = 4,
            JDUnplugged = 8
        };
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
            /// <summary>
            /// Explicit 0x68, set apart from the 0..12 run of the other jack types.
            /// </summary>
            JackSPDIFIN = 0x68
        }
        /// <summary>
        /// TabItem名稱
        /// </summary>
        public enum TabItem_Name
        {
            /// <summary>
            /// Tab names numbered 0..3 by position.
            /// </summary>
            TabItem_VolumeControl,
            TabItem_SampleRate,
            TabItem_EQ_EM,
            GH70_TabItem_Surround,
        }
        #endregion enum

    }
}//namespace RalleRix
