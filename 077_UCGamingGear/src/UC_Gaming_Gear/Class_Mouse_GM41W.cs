// The gaming-gear plug-in's device protocol class Class_Mouse_GM41W, which no file of the repo holds, written from
// its pages' calls: the members they call. The device is found for real among the HID devices (HID_Basic) by the
// IDs the plug-in's detection list (MainWindow.Detect.cs) gives: the GM41 Wireless (PID 0D4B wired, 0D4C through its dongle).
// The firmware-version read and the profile read and write are sent as 039's first-commit class of the same
// protocol (UC_Mystic_Light.Class_GM41W, not referenced: 039 references this part) sends them, and its replies
// are read on Thread_ReadInput. The other commands' bytes are not known, so each of those reports failure through
// DeviceStandIn (trace, the plug-in's error log) and leaves the values as they are.
using System;
using System.Collections.Generic;
using System.Threading;
using PelravelHid;

namespace UC_Gaming_Gear
{
    public partial class Class_Mouse_GM41W
    {
        /// <summary>The (VID, PID) pairs the detection list gives for this device.</summary>
        internal static readonly ushort[] DeviceIds = { 0x0DB0, 0x0D4B, 0x0DB0, 0x0D4C };

        /// <summary>The IDs this instance looks for (the special edition has its own).</summary>
        protected virtual ushort[] Ids => DeviceIds;

        // The commands 039's Class_GM41W gives: byte 1 is the firmware query, or 0x0D for a lighting
        // command whose code is byte 2.
        private const byte FwVer_R = 0xF5;
        private const byte Led = 0x0D;
        private const byte Profile_W = 0x05;
        private const byte Profile_R = 0x85;
        private readonly byte[] SetFeatureData = new byte[65];
        private readonly byte[] GetFeatureData = new byte[65];
        // As 039's class, the commands go out on a handle of their own, while ReadInput waits on device.
        private IntPtr commandDevice = IntPtr.Zero;

        public int AngleSnap;
        public int AngleSnap_temp;
        public int Battrey;
        public byte[,] ButtonData = new byte[64,64];
        public byte[,] ButtonData_Temp = new byte[64,64];
        public void CloseDevice()
        {
            if (device != IntPtr.Zero)
                HID_Basic.CloseDevice(device);
            device = IntPtr.Zero;
            if (commandDevice != IntPtr.Zero)
                HID_Basic.CloseDevice(commandDevice);
            commandDevice = IntPtr.Zero;
        }
        public DeviceNameData_Struct DeviceNameData;
        public DeviceNameData_Struct DeviceNameData_Show;
        public byte[] DpiIndex = new byte[64];
        public byte[] DpiIndex_temp = new byte[64];
        public int DpiLevel;
        public byte DpiLevel_temp;
        public string GM41WMacroData = "";
        public byte GM41WMacroLength;
        public void GetMacro()
        {
            DeviceStandIn.Unsupported(GetType().Name, "GetMacro");
        }
        public void GetProfile_Button()
        {
            DeviceStandIn.Unsupported(GetType().Name, "GetProfile_Button");
        }
        public void GetProfile_LED()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = Led;
            SetFeatureData[2] = Profile_R;
            SetFeature();
        }
        public void GetProfile_Sensor()
        {
            DeviceStandIn.Unsupported(GetType().Name, "GetProfile_Sensor");
        }
        public void GetVersion()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = FwVer_R;
            HID_Basic.WriteDeviceOutput(CommandDevice(), SetFeatureData, 65);
            // The answer arrives on ReadInput, which raises Handler_FwVer.
            Thread.Sleep(20);
        }
        public event EventHandler Handler_Battery;
        public event EventHandler<ButtonDataEventArgs> Handler_Button_Function;
        public event EventHandler Handler_Button_Macro;
        public event EventHandler Handler_FwVer;
        public event EventHandler Handler_LED_Sleep_Mode;
        public event EventHandler Handler_Motion_Sync;
        public event EventHandler Handler_Profile;
        public event EventHandler Handler_Sensor_AngleSnap;
        public event EventHandler Handler_Sensor_DpiIndex;
        public event EventHandler Handler_Sensor_DpiLevel;
        public event EventHandler Handler_Sensor_LOD;
        public event EventHandler Handler_Sensor_PollingRate;
        public void Init()
        {
            // Opens the mouse and starts reading its answers once.
            if (Thread_ReadInput != null)
                return;
            IntPtr reader = Open(HID_Basic.openMyDevice_Overlapped);
            if (reader != IntPtr.Zero)
            {
                device = reader;
                Thread_ReadInput = new Thread(ReadInput);
                Thread_ReadInput.IsBackground = true;
                Thread_ReadInput.Start();
            }
        }
        public bool IsDeviceConnect()
        {
            return DeviceStandIn.IsPresent(Ids);
        }
        public int LOD;
        public byte LOD_temp;
        public byte[] MacroData = new byte[64];
        public int MacroIndex_temp;
        public int MaxMacroNumber;
        public int PollingRate;
        public byte PollingRate_temp;
        public byte Profile;
        public void Reset()
        {
            DeviceStandIn.Unsupported(GetType().Name, "Reset");
        }
        public int SelectedButton;
        public void SetAngleSnap()
        {
            DeviceStandIn.Unsupported(GetType().Name, "SetAngleSnap");
        }
        public void SetButton()
        {
            DeviceStandIn.Unsupported(GetType().Name, "SetButton");
        }
        public void SetDpi()
        {
            DeviceStandIn.Unsupported(GetType().Name, "SetDpi");
        }
        public void SetLEDSleepMode()
        {
            DeviceStandIn.Unsupported(GetType().Name, "SetLEDSleepMode");
        }
        public void SetLOD()
        {
            DeviceStandIn.Unsupported(GetType().Name, "SetLOD");
        }
        public void SetMacro()
        {
            DeviceStandIn.Unsupported(GetType().Name, "SetMacro");
        }
        public void SetMotionSync()
        {
            DeviceStandIn.Unsupported(GetType().Name, "SetMotionSync");
        }
        public void SetPollingRate()
        {
            DeviceStandIn.Unsupported(GetType().Name, "SetPollingRate");
        }
        public void SetProfile()
        {
            Array.Clear(SetFeatureData, 0, 65);
            SetFeatureData[1] = Led;
            SetFeatureData[2] = Profile_W;
            SetFeatureData[3] = Profile;
            SetFeature();
        }

        /// <summary>The first of the IDs that opens on interface 1 (IntPtr.Zero: none).</summary>
        private IntPtr Open(Func<ushort, ushort, ushort, ushort, ushort, IntPtr> open)
        {
            IntPtr handle = IntPtr.Zero;
            for (int i = 0; handle == IntPtr.Zero && i + 1 < Ids.Length; i += 2)
                handle = open(Ids[i], Ids[i + 1], 1, 0, 1);
            return handle;
        }

        private IntPtr CommandDevice()
        {
            if (commandDevice == IntPtr.Zero)
                commandDevice = Open(HID_Basic.openMyDevice_Read);
            return commandDevice;
        }

        private void SetFeature()
        {
            HID_Basic.SetFeature(CommandDevice(), SetFeatureData, 65);
            Thread.Sleep(1);
        }

        /// <summary>Reads the mouse's answers: the firmware version and the profile.</summary>
        public void ReadInput()
        {
            while (true)
            {
                HID_Basic.ReadDeviceInput(device, GetFeatureData, 65);
                if (GetFeatureData[1] == FwVer_R)
                {
                    // The little-endian word in bytes 2..3 as four hex digits: 05 01 gives "0105".
                    Version = string.Format("{0:X}", (GetFeatureData[3] << 8) + GetFeatureData[2]).PadLeft(4, '0');
                    Handler_FwVer?.Invoke(this, EventArgs.Empty);
                }
                else if (GetFeatureData[1] == Led && GetFeatureData[2] == Profile_R)
                {
                    Profile = GetFeatureData[3];
                    Handler_Profile?.Invoke(this, EventArgs.Empty);
                }
                Thread.Sleep(10);
            }
        }
        public Thread Thread_ReadInput;
        public string Version = "";
        public bool bCharging;
        public int bLEDSleepMode;
        public int bMotionSync;
        public System.IntPtr device;
        public void send(string p0)
        {
            DeviceStandIn.Unsupported(GetType().Name, "send");
        }

        /// <summary>Raised with the number of the button whose setting the device reported.</summary>
        public class ButtonDataEventArgs : EventArgs
        {
            public ButtonDataEventArgs(int buttonNum)
            {
                ButtonNum = buttonNum;
            }

            public int ButtonNum { get; }
        }
    }
}
