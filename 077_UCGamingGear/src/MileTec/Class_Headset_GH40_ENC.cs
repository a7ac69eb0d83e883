/*
 * Describes a wired headset that is found by a fixed vendor and product ID pair, and talks to it
 * through HID_Basic. IsDeviceConnect_GH61 only asks whether a matching device is present.
 * Read_FW_Version blocks until it can open a handle, then reads the firmware version from the HID
 * attributes and caches it in Version as well as returning it. The nested enums and the DEVICEINFO
 * struct name jack types, device states, EQ bands, UI tabs and audio properties; the methods shown
 * here use none of them.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using static System.Environment;

namespace MileTec
{
    public class Class_Headset_GH40_ENC
    {
        /// <summary>
        /// Members without an explicit value count up from 0, so UnknowJack is 0 and
        /// JackDesktopMicrophone is 10, while JackSPDIFIN jumps to 104.
        /// </summary>
        public enum JACKTYPE
        {
            UnknowJack,
            JackSpeaker,
            JackMicrophone,
            JackLine,
            JackSPDIF,
            JackAux,
            JackCDPlayer,
            JackHeadphone,
            JackStereoMix,
            JackHDMI,
            JackDesktopMicrophone,
            JackSPDIFInRCA = 11,
            JackSpeakerQuarter = 12,
            JackSPDIFIN = 104,
        }
        public enum DEVICESTATE
        {
            UnknowState,
            Active,
            Nopresent,
            Disabled,
            Unplugged,
            /// <summary>
            /// JDUnplugged is 8, so the values 5 through 7 have no names.
            /// </summary>
            JDUnplugged = 8,
        }
        public struct DEVICEINFO
        {
            public int id;          // unique Jack ID for this device
            public int JackType;     // JACKTYPE
            public int DataFlow;       // 0:Render, 1:Capture
            public int DeviceState;    // DEVICESTATE
        };
        /// <summary>
        /// Ten bands numbered from 0 (_30Hz) to 9 (_16KHz), one for each of the ten EQ_Slider
        /// entries in property.
        /// </summary>
        public enum ScrollID
        {
            _30Hz = 0,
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
        public enum TabItem_Name
        {
            TabItem_VolumeControl = 0,
            TabItem_SampleRate,
            TabItem_EQ_EM,
            GH70_TabItem_Surround,
        }
        private const int HWND_BROADCAST = 0xffff;
        [DllImport("user32")]
        public static extern bool PostMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);

        [DllImport("user32")]
        public static extern int RegisterWindowMessage(string message);

        /// <summary>
        /// RegisterWindowMessage returns the same ID to every process that registers the same
        /// string, so this value can be posted between processes; the type initializer computes it
        /// once per process.
        /// </summary>
        public static readonly int WM_SHOWAPP = RegisterWindowMessage("WM_SHOWAPP_CMEDIA");
        IntPtr device = IntPtr.Zero;

        public ushort VID_GH40ENC = 0x0DB0;
        public ushort PID_GH40ENC = 0x0740;// GH40 Development


        public string Version = "";

        /// <summary>
        /// Positions are plain integers counting from 0 (GetMaxVol), so inserting a member shifts
        /// every later value and breaks anything that stores these numbers.
        /// </summary>
        public enum property
        {
            GetMaxVol = 0,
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
        }

        public bool IsDeviceConnect_GH61()
        {
            IntPtr device = IntPtr.Zero;
            // Only a return of 1 counts as connected; any other value gives false.
            int ret = HID_Basic.IsDeviceConnect(VID_GH40ENC, PID_GH40ENC, 0, 0);
            if (ret == 1) //連線成功
            {
                return true;
            }
            return false;
        }

        public string Read_FW_Version()
        {
            IntPtr device = IntPtr.Zero;
            ushort vid = 0, pid = 0, ver = 0;

            // Polls every 50 ms until a handle opens, so the call does not return while the
            // headset stays absent.
            while (device == IntPtr.Zero)
            {
                if (HID_Basic.IsDeviceConnect(VID_GH40ENC, PID_GH40ENC, 0, 0) == 1) //連線成功
                    device = HID_Basic.openMyDevice(VID_GH40ENC, PID_GH40ENC, 3, 0, 1);

                Thread.Sleep(50);
            }
            HID_Basic.GetAttributes(device, ref vid, ref pid, ref ver);

            // Formats as lowercase hex with no leading zeros, so ver 0x0102 becomes "102".
            Version = Convert.ToString(ver, 16);
            return Version;
        }
    }
}
