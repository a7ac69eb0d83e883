// The gaming-gear plug-in's device protocol class Class_Mouse_GM41W, which no file of the repo holds, written from
// its pages' calls: the members they call. The device is found for real among the HID devices (HID_Basic) by the
// IDs the plug-in's detection list (MainWindow.Detect.cs) gives: the GM41 Wireless (PID 0D4B wired, 0D4C through its dongle).
// Its HID protocol is not known, so no command reaches it: each read or write reports failure through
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
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM41W), "GetMacro");
        }
        public void GetProfile_Button()
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM41W), "GetProfile_Button");
        }
        public void GetProfile_LED()
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM41W), "GetProfile_LED");
        }
        public void GetProfile_Sensor()
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM41W), "GetProfile_Sensor");
        }
        public void GetVersion()
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM41W), "GetVersion");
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
            // Opens the device when it is present; nothing is read from it.
            if (device == IntPtr.Zero)
                device = DeviceStandIn.OpenFirst(DeviceIds);
        }
        public bool IsDeviceConnect()
        {
            return DeviceStandIn.IsPresent(DeviceIds);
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
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM41W), "Reset");
        }
        public int SelectedButton;
        public void SetAngleSnap()
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM41W), "SetAngleSnap");
        }
        public void SetButton()
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM41W), "SetButton");
        }
        public void SetDpi()
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM41W), "SetDpi");
        }
        public void SetLEDSleepMode()
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM41W), "SetLEDSleepMode");
        }
        public void SetLOD()
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM41W), "SetLOD");
        }
        public void SetMacro()
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM41W), "SetMacro");
        }
        public void SetMotionSync()
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM41W), "SetMotionSync");
        }
        public void SetPollingRate()
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM41W), "SetPollingRate");
        }
        public void SetProfile()
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM41W), "SetProfile");
        }
        public Thread Thread_ReadInput;
        public string Version = "";
        public bool bCharging;
        public int bLEDSleepMode;
        public int bMotionSync;
        public System.IntPtr device;
        public void send(string p0)
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM41W), "send");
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
