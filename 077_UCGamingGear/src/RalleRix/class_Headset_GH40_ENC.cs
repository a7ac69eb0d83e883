/*
 * Checks whether the GH40 ENC headset, identified by a fixed vendor and product ID pair, is
 * attached, and reads its firmware version through the HID_Basic helpers. The version is cached in
 * Version, so a later read that cannot reach the device returns the last known value instead of
 * failing. The nested enums and struct give names to audio control items, equalizer bands, jack
 * types, device states and tabs.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace RalleRix
{
    public class Class_Headset_GH40_ENC
    {
        #region DLL Imports
        /// <summary>
        /// user32 imports for posting a registered window message; WM_SHOWAPP is obtained when the
        /// class's static fields initialize. RegisterWindowMessage returns the same ID for the same
        /// string in every process of the session.
        /// </summary>
        [DllImport("user32", EntryPoint = "PostMessage")]
        public static extern bool PostMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);
        #region PostMessage
        /// <summary>
        /// The standard Win32 broadcast handle value, which addresses all top-level windows.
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
        /// Vendor and product IDs matched by every HID_Basic call in this class; the hex forms are
        /// in the trailing comments.
        /// </summary>
        public ushort VID_GH40ENC = 3504; // 0x0DB0;
        public ushort PID_GH40ENC = 1856; // 0x740;
        /// <summary>
        /// Last firmware version read, as lowercase hex without a prefix; empty until a read
        /// succeeds.
        /// </summary>
        public string Version = "";
        #endregion
        /// <summary>
        /// True only when HID_Basic.IsDeviceConnect returns exactly 1 for this VID/PID; any other
        /// result counts as not connected.
        /// </summary>
        public bool IsDeviceConnect_GH61()
        {
            IntPtr device = IntPtr.Zero;
            if (HID_Basic.IsDeviceConnect(VID_GH40ENC, PID_GH40ENC, 0, 0) == 1)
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
            // Returns the last known version when the device is not connected or cannot be
            // opened.
            if (HID_Basic.IsDeviceConnect(VID_GH40ENC, PID_GH40ENC, 0, 0) != 1)
                return Version;
            // Opened only after the connection check passes; a zero handle means the open failed.
            device = HID_Basic.openMyDevice(VID_GH40ENC, PID_GH40ENC, 0x03, 0, 1);
            if (device == IntPtr.Zero)
                return Version;
            HID_Basic.GetAttributes(device, ref Attributes_VID, ref Attributes_PID, ref Version_A);
            // Converts the version word to lowercase hex, e.g. 0x0123 (291) becomes "123" and
            // 0x0A05 becomes "a05".
            Version = Convert.ToString((int)Version_A, 16);
            return Version;
        }
        #region enum
        /// <summary>
        /// Headset Control Item
        /// </summary>
        public enum property
        {
            /// <summary>
            /// Control items take implicit values from 0 upward in declaration order, so inserting
            /// or reordering members changes the number of every later item.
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
            /// Ten equalizer bands numbered 0 through 9, lowest frequency first.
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
        /// Four 32-bit fields kept in declaration order by the struct's default sequential layout.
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
            /// Explicit 0x68, outside the 0..12 run of the other jack types.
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
