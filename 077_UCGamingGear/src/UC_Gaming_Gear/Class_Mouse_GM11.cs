// The gaming-gear plug-in's device protocol class Class_Mouse_GM11, which no file of the repo holds, written from
// its pages' calls: the members they call. The device is found for real among the HID devices (HID_Basic) by the
// IDs the plug-in's detection list (MainWindow.Detect.cs) gives: the GM11 (PID 0D11, or 8022).
// Its HID protocol is not known, so no command reaches it: each read or write reports failure through
// DeviceStandIn (trace, the plug-in's error log) and leaves the values as they are.
using System;
using System.Collections.Generic;
using System.Threading;
using PelravelHid;

namespace UC_Gaming_Gear
{
    public partial class Class_Mouse_GM11
    {
        /// <summary>The (VID, PID) pairs the detection list gives for this device.</summary>
        internal static readonly ushort[] DeviceIds = { 0x0DB0, 0x0D11, 0x0DB0, 0x8022 };

        public int ButtonNumber;
        public byte[] CurrentButton = new byte[64];
        public byte[] CurrentButton_Temp = new byte[64];
        public byte[] CurrentDPI = new byte[64];
        public byte CurrentDPILevel;
        public byte CurrentPollingRate;
        public void Feedback()
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM11), "Feedback");
        }
        public void GetButton()
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM11), "GetButton");
        }
        public void GetDPI()
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM11), "GetDPI");
        }
        public void GetDPILevel()
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM11), "GetDPILevel");
        }
        public byte[] GetFeatureData16 = new byte[64];
        public void GetFirmwareVersion()
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM11), "GetFirmwareVersion");
        }
        public void GetReportRate()
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM11), "GetReportRate");
        }
        public void Get_DeviceFeedback()
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM11), "Get_DeviceFeedback");
        }
        public void Init()
        {
            // Nothing to set up: the device's protocol is not known.
        }
        public bool IsDeviceConnect()
        {
            return DeviceStandIn.IsPresent(DeviceIds);
        }
        public ushort PID_GM11_1;
        public void ResetDefault()
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM11), "ResetDefault");
        }
        public void SetButton()
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM11), "SetButton");
        }
        public void SetDPI(int p0, byte p1)
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM11), "SetDPI");
        }
        public void SetDPILevel(int p0)
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM11), "SetDPILevel");
        }
        public void SetReportRate(byte p0)
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM11), "SetReportRate");
        }
        public int Temp_ButtonNumber;
        public ushort VID_GM11_1;
        public string Version = "";
    }
}
