// The gaming-gear plug-in's device protocol class Class_Mouse_GM20, which no file of the repo holds, written from
// its pages' calls: the members they call. The device is found for real among the HID devices (HID_Basic) by the
// IDs the plug-in's detection list (MainWindow.Detect.cs) gives: the GM20 (PID 0D20).
// Its HID protocol is not known, so no command reaches it: each read or write reports failure through
// DeviceStandIn (trace, the plug-in's error log) and leaves the values as they are.
using System;
using System.Collections.Generic;
using System.Threading;
using PelravelHid;

namespace UC_Gaming_Gear
{
    public partial class Class_Mouse_GM20
    {
        /// <summary>The (VID, PID) pairs the detection list gives for this device.</summary>
        internal static readonly ushort[] DeviceIds = { 0x0DB0, 0x0D20 };

        public int ButtonNumber;
        public byte[] Button_Data = new byte[64];
        public byte[] Button_Data_Temp = new byte[64];
        public int DPILevel;
        public byte[] DPI_1 = new byte[64];
        public byte[] DPI_2 = new byte[64];
        public byte[] DPI_3 = new byte[64];
        public byte[] DPI_4 = new byte[64];
        public byte[] DPI_5 = new byte[64];
        public int DPI_X;
        public int DPI_Y;
        public byte[] FeedbackData = new byte[64];
        public string GM20MacroData = "";
        public void Get_Button_Data()
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM20), "Get_Button_Data");
        }
        public void Get_DPI_Data()
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM20), "Get_DPI_Data");
        }
        public void Get_DeviceFeedback()
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM20), "Get_DeviceFeedback");
        }
        public void Get_OneMacroData()
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM20), "Get_OneMacroData");
        }
        public void Get_Profile_Data()
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM20), "Get_Profile_Data");
        }
        public string[,] IndependentDPI = new string[64,64];
        public void Init()
        {
            // Nothing to set up: the device's protocol is not known.
        }
        public bool IsDeviceConnect()
        {
            return DeviceStandIn.IsPresent(DeviceIds);
        }
        public byte LiftDistance;
        public byte[] MacroData = new byte[64];
        public byte MacroData_StartIndex_High;
        public byte MacroData_StartIndex_Low;
        public int MaxMacroNumber;
        public byte PollingRate;
        public byte Profile;
        public void Read_FW_Version()
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM20), "Read_FW_Version");
        }
        public void Set_Button_Data()
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM20), "Set_Button_Data");
        }
        public void Set_DPI_Data(int p0)
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM20), "Set_DPI_Data");
        }
        public void Set_DPI_XY_Data()
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM20), "Set_DPI_XY_Data");
        }
        public void Set_MacroData()
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM20), "Set_MacroData");
        }
        public void Set_MouseState(bool p0)
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM20), "Set_MouseState");
        }
        public void Set_Profile(int p0)
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM20), "Set_Profile");
        }
        public void Set_Profile_Data()
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM20), "Set_Profile_Data");
        }
        public void Set_reset()
        {
            DeviceStandIn.Unsupported(nameof(Class_Mouse_GM20), "Set_reset");
        }
        public int Temp_ButtonNumber;
        public int Version;
        public bool bRename;
    }
}
