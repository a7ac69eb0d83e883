// The gaming-gear plug-in's device protocol class Class_GamePad_ForceProWireless, which no file of the repo holds, written from
// its pages' calls: the members they call. The device is found for real among the HID devices (HID_Basic) by the
// IDs the plug-in's detection list (MainWindow.Detect.cs) gives: the Force Pro Wireless pad (PID DDD1 or E0F8).
// Its HID protocol is not known, so no command reaches it: each read or write reports failure through
// DeviceStandIn (trace, the plug-in's error log) and leaves the values as they are.
using System;
using System.Collections.Generic;
using System.Threading;
using PelravelHid;

namespace UC_Gaming_Gear
{
    public partial class Class_GamePad_ForceProWireless
    {
        /// <summary>The (VID, PID) pairs the detection list gives for this device.</summary>
        internal static readonly ushort[] DeviceIds = { 0x0DB0, 0xDDD1, 0x0DB0, 0xE0F8 };

        public void AutoCalibration(bool p0)
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_ForceProWireless), "AutoCalibration");
        }
        public int AutoCalibration_Status;
        public int Battery;
        public int BatteryStatus;
        public void Calibration(bool p0)
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_ForceProWireless), "Calibration");
        }
        public int Calibration_Status;
        /// <summary>The trigger range held in the active profile: side "Left"/"Right", which "Start"/"End".</summary>
        public byte CurrentTriggerValue(string side, string which)
        {
            GamePad_Struct p = GamePad_Profile[Profile];
            GamePad_Trigger_Struct t = side == "Right" ? p.RightTrigger : p.LeftTrigger;
            return which == "End" ? t.EndValue : t.StartValue;
        }
        public DeviceNameData_Struct DeviceNameData;
        public DeviceNameData_Struct DeviceNameData_Show;
        public byte DeviceVersion;
        public int FWVersion;
        public GamePad_Struct[] GamePad_Profile = NewArray<GamePad_Struct>(64);
        public void GatAutoCalibration()
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_ForceProWireless), "GatAutoCalibration");
        }
        public void GatDeviceID()
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_ForceProWireless), "GatDeviceID");
        }
        public void GetBatteryValue()
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_ForceProWireless), "GetBatteryValue");
        }
        public void GetButtonsValue()
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_ForceProWireless), "GetButtonsValue");
        }
        public void GetCalibration_STATUS()
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_ForceProWireless), "GetCalibration_STATUS");
        }
        public void GetFWVersionValue()
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_ForceProWireless), "GetFWVersionValue");
        }
        public void GetProfile()
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_ForceProWireless), "GetProfile");
        }
        public bool GetReturn;
        public void GetStickValue(int p0)
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_ForceProWireless), "GetStickValue");
        }
        public void GetStickmode(int p0)
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_ForceProWireless), "GetStickmode");
        }
        public void GetTriggerValue()
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_ForceProWireless), "GetTriggerValue");
        }
        public void GetTrigger_status_Value()
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_ForceProWireless), "GetTrigger_status_Value");
        }
        public void GetVibrationValue()
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_ForceProWireless), "GetVibrationValue");
        }
        public event EventHandler Handler_AutoCalibration;
        public event EventHandler Handler_Battery;
        public event EventHandler Handler_Calibration;
        public event EventHandler Handler_DeviceVersion;
        public event EventHandler Handler_FwVer;
        public event EventHandler Handler_Mapping;
        public event EventHandler Handler_Profile;
        public event EventHandler Handler_Stick;
        public event EventHandler Handler_Stickmode;
        public event EventHandler Handler_Trigger;
        public event EventHandler Handler_Trigger_Status;
        public event EventHandler Handler_Vibration;
        public int Profile;
        /// <summary>The pad's input-report loop; its reports cannot be read (protocol not known), so it ends at once.</summary>
        public void ReadData()
        {
            DeviceStandIn.Unsupported(GetType().Name, "ReadData");
        }
        public void ReadDeviceVersion()
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_ForceProWireless), "ReadDeviceVersion");
        }
        public Thread ReadInput_Thread;
        public string ReadREV()
        {
            return default;
        }
        public void Save()
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_ForceProWireless), "Save");
        }
        public void SetButtonsValue(int Button)
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_ForceProWireless), "SetButtonsValue");
        }

        public void SetButtonsValue(int Button, int Value1, int Value2, int Value3)
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_ForceProWireless), "SetButtonsValue");
        }
        public void SetProfile(byte p0)
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_ForceProWireless), "SetProfile");
        }
        public void SetStickValue(int p0)
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_ForceProWireless), "SetStickValue");
        }
        public void SetStickValue_Default(int p0, int p1)
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_ForceProWireless), "SetStickValue_Default");
        }
        public void SetStickmode(int p0)
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_ForceProWireless), "SetStickmode");
        }
        public void SetStickmode_98_Single(int p0)
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_ForceProWireless), "SetStickmode_98_Single");
        }
        public void SetTriggerValue(int p0, int p1, int p2, int p3)
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_ForceProWireless), "SetTriggerValue");
        }
        public void SetVibrationValue(int Value)
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_ForceProWireless), "SetVibrationValue");
        }

        public void SetVibrationValue(int LeftMotor, int RightMotor, int LeftTrigger, int RightTrigger)
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_ForceProWireless), "SetVibrationValue");
        }

        private static T[] NewArray<T>(int count) where T : new()
        {
            var a = new T[count];
            for (int i = 0; i < count; i++)
                a[i] = new T();
            return a;
        }
    }
}
