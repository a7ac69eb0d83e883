/*
 * Detects a single GH61 headset through HID_Basic by one vendor and product ID pair, and reads its
 * firmware version, caching the result in Version. Its enums and DEVICEINFO layout repeat the
 * codes used by the GH70 and GH50 class, so both classes must keep them in step with the native
 * side. Unlike that class, it declares no audio-library imports, and it registers WM_SHOWAPP once
 * as a static field instead of once per instance.
 */
using System;
using System.Runtime.InteropServices;
using System.Management;
using System.IO.Ports;
using System.Windows.Forms;
using System.Threading;

namespace RalleRix
{
    public class Class_Headset_GH61
    {
        private const int HWND_BROADCAST = 0xffff;
        [DllImport("user32")]
        public static extern bool PostMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);

        [DllImport("user32")]
        public static extern int RegisterWindowMessage(string message);
        /// <summary>
        /// Being static, this is registered once, when the type is first initialized. The string
        /// matches the GH70 and GH50 class, so both classes get the same message ID.
        /// </summary>
        public static readonly int WM_SHOWAPP = RegisterWindowMessage("WM_SHOWAPP_CMEDIA");

        public enum DEVICESTATE
        {
            UnknowState = 0,
            Active = 1,
            Nopresent = 2,
            Disabled = 3,
            Unplugged = 4,
            JDUnplugged = 8
        }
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
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct DEVICEINFO
        {
            public int id;
            public int JackType;
            public int DataFlow;
            public int DeviceState;

        };

        /// <summary>
        /// The ordinals must stay identical to the property enum of Class_Headset_GH5070, e.g.
        /// EQ_Slider1 is 8 in both.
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
        /// The local device is never assigned, so this returns true only when HID_Basic reports 1
        /// for the GH61 pair, and false otherwise.
        /// </summary>
        public bool IsDeviceConnect_GH61()
        {
            IntPtr device = IntPtr.Zero;
            if (HID_Basic.IsDeviceConnect(VID_GH61, PID_GH61, 0, 0) == 1)
            {
                
                return true;
            }

            return device != IntPtr.Zero;
        }
        /// <summary>
        /// The locals named device in both methods shadow this field, so it always stays
        /// IntPtr.Zero here.
        /// </summary>
        private IntPtr device = System.IntPtr.Zero;
        /// <summary>
        /// 3504 is 0x0DB0 and 1889 is 0x0761. The vendor ID is the one used for GH50, and only the
        /// product ID tells the two apart.
        /// </summary>
        public ushort VID_GH61 = 3504;
        public ushort PID_GH61 = 1889;
        public string Version = "";
        public string Read_FW_Version()
        {
            IntPtr device = IntPtr.Zero;

            ushort A = 0;
            ushort B = 0;
            ushort C = 0;

            // If the GH61 is unplugged or cannot be opened, the last stored Version is returned
            // without blocking the calling thread.
            if (HID_Basic.IsDeviceConnect(VID_GH61, PID_GH61, 0, 0) == 1)
            {
                device = HID_Basic.openMyDevice(VID_GH61, PID_GH61, 3, 0, 1);
            }
            if (device == IntPtr.Zero)
            {
                return Version;
            }
            // GetAttributes fills the three values, and only C becomes the version.
            HID_Basic.GetAttributes(device, ref A, ref B, ref C);
            // This gives unpadded lowercase hex, e.g. a C of 4096 gives "1000".
            Version = System.Convert.ToString((int)C, 16);

            return Version;
        }
        
    }
}
