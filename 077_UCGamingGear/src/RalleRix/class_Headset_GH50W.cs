/*
 * Talks to the GH50W wireless headset over HID to report its battery level and charging state.
 * Init opens the device and starts one background thread running ReadInput, which loops forever:
 * it opens a read handle, reads a 9-byte report, closes the handle, and turns battery reports into
 * field updates and events. Requests go the other way: GetBattery, GetBattery_Status and
 * GetResponse fill the shared SetFeatureData buffer, WriteOutput sends it on its own short-lived
 * handle, and WaitRead then pauses for the reply flag or a timeout. Answers therefore arrive
 * through Handler_Battery and Handler_BatteryStatus on the reader thread, not as return values.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Media.Effects;
using System.Windows.Controls;

namespace RalleRix
{
    public class Class_Headset_GH50W
    {
        #region DLL Imports
        /// <summary>
        /// Same user32 window-message imports as the other headset classes; WM_SHOWAPP is
        /// registered when the static fields initialize.
        /// </summary>
        [DllImport("user32", EntryPoint = "PostMessage")]
        public static extern bool PostMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);
        #region PostMessage
        private const int HWND_BROADCAST = 0xffff;
        public static readonly int WM_SHOWAPP = RegisterWindowMessage("WM_SHOWAPP_CMEDIA");
        [DllImport("user32", EntryPoint = "RegisterWindowMessage")]
        public static extern int RegisterWindowMessage(string message);
        #endregion PostMessage
        #endregion DLL Imports

        #region Global Variables
        /// <summary>
        /// Handle opened by Init and checked and closed by CloseDevice; reads and writes open their
        /// own handles instead.
        /// </summary>
        public IntPtr device = IntPtr.Zero;
        public ushort VID_GH50W = 3504; // 0x0DB0;
        public ushort PID_GH50W = 1882; // 0x075A;
        /// <summary>
        /// The 9-byte command buffer is shared by all Get* calls, so two calls from different
        /// threads can overwrite each other's command.
        /// </summary>
        private Byte[] SetFeatureData = new Byte[9];
        /// <summary>
        /// Receive buffer used by the reader thread; each loop pass clears and refills all 9 bytes.
        /// </summary>
        private Byte[] GetFeatureData = new Byte[9];
        /// <summary>
        /// Last battery level, kept within 1..100 by ReadInput.
        /// </summary>
        public int Battery_Cur = 0;
        /// <summary>
        /// Raw status byte from the last 0x07 report.
        /// </summary>
        public int Battery_status = 0;
        /// <summary>
        /// Charging flag; ReadInput forces it to true when the status byte is 2.
        /// </summary>
        public bool Battery_Charging = false;
        /// <summary>
        /// Polled and then reset to false by WaitRead.
        /// </summary>
        public bool bBattery_R = false; // Wait Info flag
        public string Version = "";
        /// <summary>
        /// Set once by Init, so repeated Init calls never start a second reader.
        /// </summary>
        public Thread Thread_ReadInput = null; // Thread ReadInput
        public int IntLoop;

        #endregion
        public event EventHandler Handler_Battery; //宣告事件Event和代表Evnet的EventHandler
        public event EventHandler Handler_BatteryStatus; //宣告事件Event和代表Evnet的EventHandler
        /// <summary>
        /// Opens the device only when the main window's HeadsetType is GH50W; otherwise device
        /// keeps its earlier value. The result is therefore false on a first call with another
        /// headset type, but true if an earlier call had already opened the device. A reader thread
        /// starts only with a nonzero handle and only once per instance.
        /// </summary>
        public bool Init()
        {
            if (DataCenter._MainWindow.HeadsetType == MainWindow.EnumHeadsetType.GH50W)
                device = HID_Basic.openMyDevice(VID_GH50W, PID_GH50W, 0x03, 0, 1);
            if (device != IntPtr.Zero) // 耳機裝置不空時
            {
                if (Thread_ReadInput == null) // 耳機監聽Thread沒有運行時
                {
                    Thread_ReadInput = new Thread(ReadInput);
                    // Background thread, so the endless read loop does not keep the process alive
                    // once the foreground threads exit.
                    Thread_ReadInput.IsBackground = true;
                    Thread_ReadInput.Start();
                }
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Closes the Init handle only after GetAttributes succeeds on it and reports the GH50W
        /// VID/PID. A failed query, a different device or a failed close all give false.
        /// </summary>
        public bool CloseDevice()
        {
            ushort Attributes_VID = 0;
            ushort Attributes_PID = 0;
            ushort Version = 0;

            if (HID_Basic.GetAttributes(device, ref Attributes_VID, ref Attributes_PID, ref Version) == 1)
            {
                if (Attributes_VID == VID_GH50W && Attributes_PID == PID_GH50W)
                {
                    if (HID_Basic.CloseDevice(device) == 1)
                        return true;
                    else
                        return false;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// True only when IsDeviceConnect returns exactly 1.
        /// </summary>
        public bool IsDeviceConnect_GH50W()
        {
            IntPtr device = IntPtr.Zero;
            if (HID_Basic.IsDeviceConnect(VID_GH50W, PID_GH50W, 0, 0) == 1)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Blocks until the headset is connected and opens, retrying every 50 ms with no time
        /// limit. It then stores the version word as lowercase hex, e.g. 0x0105 becomes "105".
        /// </summary>
        public string Read_FW_Version()
        {
            IntPtr device = IntPtr.Zero;
            ushort Attributes_VID = 0;
            ushort Attributes_PID = 0;
            ushort Version_A = 0;
            while (device == IntPtr.Zero)
            {
                if (HID_Basic.IsDeviceConnect(VID_GH50W, PID_GH50W, 0, 0) == 1)
                    device = HID_Basic.openMyDevice(VID_GH50W, PID_GH50W, 0x03, 0x03, 1);
                Thread.Sleep(50);
            }
            HID_Basic.GetAttributes(device, ref Attributes_VID, ref Attributes_PID, ref Version_A);
            Version = Convert.ToString((int)Version_A, 16);
            return Version;
        }
        /// <summary>
        /// Sends a battery-level request; the answer comes back as a report starting 0xa2, 0x08,
        /// which ReadInput turns into Battery_Cur and Handler_Battery.
        /// </summary>
        public void GetBattery()
        {
            // Only bytes 0..3 are cleared; bytes 4..8 keep whatever they held before.
            Array.Clear(SetFeatureData, 0, 4);
            SetFeatureData[0] = 0xa2;
            SetFeatureData[1] = 0x08;
            SetFeatureData[2] = 0x01;
            SetFeatureData[3] = 0x00;
            WriteOutput();
            WaitRead(ref bBattery_R);
        }
        /// <summary>
        /// Status request; its reply, starting 0xa2, 0x07, sets Battery_status and
        /// Battery_Charging.
        /// </summary>
        public void GetBattery_Status()
        {
            Array.Clear(SetFeatureData, 0, 4);
            SetFeatureData[0] = 0xa2;
            SetFeatureData[1] = 0x07;
            SetFeatureData[2] = 0x01;
            WriteOutput();
            WaitRead(ref bBattery_R);
        }
        public void GetResponse()
        {
            // Here byte 0 stays 0 and 0xA2 goes in byte 1; together with byte 2 this passes the
            // non-zero check in WriteOutput.
            Array.Clear(SetFeatureData, 0, 4);
            SetFeatureData[1] = 0xA2;
            SetFeatureData[2] = 0x01;
            WriteOutput();
            WaitRead(ref bBattery_R);
        }
        /// <summary>
        /// Sends SetFeatureData once. It returns at once, without the 10 ms pause, when bytes 1 and
        /// 2 are both zero, treating that buffer as holding no command.
        /// </summary>
        private void WriteOutput()
        {
            if (SetFeatureData[1] == 0x00 && SetFeatureData[2] == 0x00) return;
            // Opens and closes the device for each write, using a local handle.
            IntPtr writeDevice;
            if ((writeDevice = HID_Basic.openMyDevice(VID_GH50W, PID_GH50W, 0x03, 0x03, 1)) != IntPtr.Zero)
            {
                // Passes a length of 9, matching the buffer size.
                HID_Basic.WriteDeviceOutput(writeDevice, SetFeatureData, 9);
                HID_Basic.CloseDevice(writeDevice);
            }
            // Short pause after every attempted send, even when the open failed, which spaces out
            // back-to-back commands.
            Thread.Sleep(10);
        }
        /// <summary>
        /// Reader loop run on Thread_ReadInput; it never returns. A failed open waits 50 ms and
        /// retries, so the loop keeps running while the headset is unplugged.
        /// </summary>
        public void ReadInput()
        {
            EventArgs e = EventArgs.Empty;
            while (true)
            {
                IntPtr readDevice = HID_Basic.openMyDevice_Read(VID_GH50W, PID_GH50W, 0x03, 0x03, 1);
                if (readDevice == IntPtr.Zero)
                {
                    Thread.Sleep(50);
                    continue;
                }
                // Cleared before each read, so a failed read leaves zeros.
                Array.Clear(GetFeatureData, 0, 9);
                HID_Basic.ReadDeviceInput(readDevice, GetFeatureData, 9);
                HID_Basic.CloseDevice(readDevice);
                // Both leading bytes zero means nothing useful was read, e.g. a failed read left
                // the cleared buffer, so the pass is skipped. Reports whose first byte is not 0xa2
                // are ignored too.
                if (GetFeatureData[0] == 0x00 && GetFeatureData[1] == 0x00) { }
                else if (GetFeatureData[0] == 0xa2)
                {
                    if (GetFeatureData[1] == 0x08) // 電池電量
                    {
                        // The level is byte 4, clamped to 1..100: 0 is reported as 1, 150 as 100,
                        // and 57 stays 57.
                        int batterycheck = GetFeatureData[4];
                        if (batterycheck > 100)
                            Battery_Cur = 100;
                        else if (batterycheck <= 0)
                            Battery_Cur = 1;
                        else
                            Battery_Cur = batterycheck;
                        // Raised on the reader thread, so handlers that touch WPF controls must
                        // marshal to the UI thread.
                        Handler_Battery?.Invoke(this, e);
                    }
                    else if (GetFeatureData[1] == 0x07) // 電池狀態
                    {
                        // Status is byte 4; when it is 2, charging is reported whatever byte 5
                        // holds.
                        Battery_status = GetFeatureData[4];
                        if (GetFeatureData[4] != 2)
                        {
                            // A byte 5 of 0 or 1 sets the charging flag; any other value keeps the
                            // previous flag but still raises the event.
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
                            Battery_Charging = true;
                            Handler_BatteryStatus?.Invoke(this, e);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Waits up to 2000 passes of Thread.Sleep(1), at least two seconds, and returns early once
        /// b is true. b is reset to false either way, so the next request starts unsignalled.
        /// </summary>
        private void WaitRead(ref bool b)
        {
            for (int i = 0; !b && i < 2000; i++)
                Thread.Sleep(1);
            b = false;
        }
        #region enum
        /// <summary>
        /// Headset Control Item
        /// </summary>
        public enum property
        {
            /// <summary>
            /// Same control-item list as the other headset classes; values follow declaration order
            /// from 0.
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
            /// Ten equalizer bands, numbered 0 through 9.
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
