/*
 * Drives a wireless headset over HID. Init opens the device when the main window's selected
 * headset type matches, and starts a single reader thread that runs ReadInput. Request methods
 * such as GetBattery build a report in the shared SetFeatureData buffer; WriteOutput opens a fresh
 * handle, sends the 9 bytes and closes it; WaitRead then holds the caller on bBattery_R for a
 * bounded time. Only the reader thread handles replies: it reopens the device for every read,
 * filters the reports, updates Battery_Cur, Battery_status and Battery_Charging, and raises
 * Handler_Battery or Handler_BatteryStatus. Those handlers therefore run on the reader thread, not
 * on the thread that sent the request.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using static System.Environment;

namespace MileTec
{
    public class Class_Headset_GH50W
    {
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
            JDUnplugged = 8,
        }
        public struct DEVICEINFO
        {
            public int id;          // unique Jack ID for this device
            public int JackType;     // JACKTYPE
            public int DataFlow;       // 0:Render, 1:Capture
            public int DeviceState;    // DEVICESTATE
        };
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

        public static readonly int WM_SHOWAPP = RegisterWindowMessage("WM_SHOWAPP_CMEDIA");
        /// <summary>
        /// Init sets this handle, and WriteOutput overwrites it with every handle it opens for a
        /// write.
        /// </summary>
        public IntPtr device = IntPtr.Zero;

        public ushort VID_GH50W = 0x0DB0;
        public ushort PID_GH50W = 0x075A;// GH50 Development

        public event EventHandler Handler_Battery;
        public event EventHandler Handler_BatteryStatus;
        /// <summary>
        /// Starts at 0; after the first battery report ReadInput keeps it within 1 to 100.
        /// </summary>
        public int Battery_Cur = 0;
        public int Battery_status = 0;
        public bool Battery_Charging = false;
        public bool bBattery_R = false;

        public Thread Thread_ReadInput = null;
        public int IntLoop = 0;
        /// <summary>
        /// Both buffers hold 9 bytes, the length passed to every write and read. Each request
        /// method fills SetFeatureData and then sends it, so one request must finish sending before
        /// the next one fills the buffer.
        /// </summary>
        private byte[] SetFeatureData = new byte[9];
        private byte[] GetFeatureData = new byte[9];

        public string Version = "";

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

        /// <summary>
        /// Opens the device only when DataCenter._MainWindow.HeadsetType is GH50W; otherwise device
        /// keeps whatever value it already had, which may be non-zero from an earlier call.
        /// </summary>
        public bool Init()
        {
            //Init device
            if (DataCenter._MainWindow.HeadsetType == MainWindow.EnumHeadsetType.GH50W)
                device = HID_Basic.openMyDevice(VID_GH50W, PID_GH50W, 3, 0, 1);
            
            if (device != IntPtr.Zero)
            {
                // The null check stops repeated Init calls from starting a second reader; once
                // created, the thread is never replaced.
                if (Thread_ReadInput == null)
                {
                    Thread_ReadInput = new Thread(ReadInput);
                    Thread_ReadInput.Start();
                }
                return true;
            }
            else
                return false;
        }

        public bool IsDeviceConnect_GH50W()
        {
            IntPtr device = IntPtr.Zero;
            int ret = HID_Basic.IsDeviceConnect(VID_GH50W, PID_GH50W, 0, 0);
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

            // Polls every 50 ms until a handle opens, using the same open arguments as WriteOutput
            // and ReadInput; the call does not return while the headset is absent.
            while (device == IntPtr.Zero)
            {
                if (HID_Basic.IsDeviceConnect(VID_GH50W, PID_GH50W, 0, 0) == 1) //連線成功
                    device = HID_Basic.openMyDevice(VID_GH50W, PID_GH50W, 3, 3, 1);

                Thread.Sleep(50);
            }
            HID_Basic.GetAttributes(device, ref vid, ref pid, ref ver);

            // Lowercase hex with no leading zeros, so 0x0102 gives "102".
            Version = Convert.ToString(ver, 16);
            return Version;
        }

        public void GetBattery()
        {
            // Only bytes 0 to 3 are cleared; no shown code writes bytes 4 to 8, so they keep their
            // zeros from allocation.
            Array.Clear(SetFeatureData, 0, 4);
            SetFeatureData[0] = 0xA2; //REPORT_ID
            SetFeatureData[1] = 0x08; //HID_General_Data[0]
            SetFeatureData[2] = 0x01; //HID_General_Data[1]
            SetFeatureData[3] = 0x00; //HID_General_Data[2]
            WriteOutput();

            // Nothing comes back from this method: ReadInput decodes the reply, and WaitRead only
            // holds the caller until bBattery_R turns true or its limit runs out.
            WaitRead(ref bBattery_R);
        }
        public void GetBattery_Status()
        {
            Array.Clear(SetFeatureData, 0, 4);
            SetFeatureData[0] = 0xA2; //REPORT_ID
            // ReadInput decodes command byte 0x07 as charging status; byte 3 stays zero from the
            // clear above.
            SetFeatureData[1] = 0x07; //HID_General_Data[0]
            SetFeatureData[2] = 0x01; //HID_General_Data[1]
            WriteOutput();

            WaitRead(ref bBattery_R);
        }

        public void GetResponse()
        {
            Array.Clear(SetFeatureData, 0, 4);
            SetFeatureData[1] = 0xA2;
            SetFeatureData[2] = 0x01;
            WriteOutput();

            WaitRead(ref bBattery_R);
        }

        private void WriteOutput()
        {
            // A report whose bytes 1 and 2 are both zero is dropped without opening the device.
            if ((SetFeatureData[1] == 0) && (SetFeatureData[2] == 0))
                return;

            // Each write opens and closes its own handle, so no handle is held between requests;
            // if the open fails nothing is sent, but the 10 ms pause still runs.
            if ((device = HID_Basic.openMyDevice(VID_GH50W, PID_GH50W, 3, 3, 1)) != IntPtr.Zero)
            {
                HID_Basic.WriteDeviceOutput(device, SetFeatureData, 9);
                HID_Basic.CloseDevice(device);
            }
            Thread.Sleep(10);
        }
        
        public void ReadInput()
        {
            EventArgs e = EventArgs.Empty;
            // Loops for the life of the thread; nothing inside it breaks out.
            while (true)
            {
                Array.Clear(GetFeatureData, 0, 9);
                IntPtr readDevice = HID_Basic.openMyDevice_Read(VID_GH50W, PID_GH50W, 3, 3, 1); //device-path,vid,pid,usage, usage_page, sel(device order)
                // When no device can be opened, for example while it is unplugged, the thread
                // retries every 50 ms instead of ending.
                if (readDevice == IntPtr.Zero)
                {
                    Thread.Sleep(50);
                    continue;
                }

                // Byte 0 holds the report ID and byte 1 the command, laid out like the requests
                // that GetBattery and GetBattery_Status build, so replies are matched on those
                // same two values.
                HID_Basic.ReadDeviceInput(readDevice, GetFeatureData, 9);//hDevice, buffer, length
                HID_Basic.CloseDevice(readDevice);
                
                // A read whose first two bytes are both zero carries nothing to decode, so it is
                // skipped.
                if ((GetFeatureData[0] == 0) && (GetFeatureData[1] == 0))
                    continue;

                byte buffer_type = GetFeatureData[0];

                if (buffer_type != (byte)0xA2)
                    continue;

                if (GetFeatureData[1] == 0x08) //battery life
                {
                    // The level is clamped to 1..100: a byte 4 of 0 gives 1, 120 gives 100, and 57
                    // stays 57.
                    int batteryLevel = GetFeatureData[4];
                    if (batteryLevel > 100)
                        Battery_Cur = 100;
                    else if (batteryLevel < 1)
                        Battery_Cur = 1;
                    else
                        Battery_Cur = batteryLevel;
                    Handler_Battery?.Invoke(this, e);
                }
                else if (GetFeatureData[1] == 0x07) //charging status
                {
                    // Battery_status keeps the raw byte 4 from every status report.
                    Battery_status = GetFeatureData[4];
                    if (GetFeatureData[4] != 0x02)
                    {
                        // A byte 5 other than 0 or 1 leaves Battery_Charging unchanged, but the
                        // event still fires.
                        if (GetFeatureData[5] == 0x00)
                        {
                            Battery_Charging = false;
                        }
                        else if (GetFeatureData[5] == 0x01)
                        {
                            Battery_Charging = true;
                        }
                        Handler_BatteryStatus?.Invoke(this, e);
                    }
                    else
                    {
                        // Status 0x02 sets charging to true whatever byte 5 holds.
                        Battery_Charging = true;
                        Handler_BatteryStatus?.Invoke(this, e);
                    }
                }
            }
        }
        /// <summary>
        /// Polls b up to 2000 times with 1 ms sleeps, so if b never turns true the wait lasts at
        /// least about 2 s, often more because Sleep(1) can run long. It returns sooner once
        /// another thread sets b, and in every case clears b so the next request starts from false.
        /// </summary>
        private void WaitRead(ref bool b)
        {
            int i = 0;
            while ((b == false) && (i < 2000))
            {
                if (b == true)
                    break;

                Thread.Sleep(1);
                i++;
            }
            b = false;
        }
    }
}
