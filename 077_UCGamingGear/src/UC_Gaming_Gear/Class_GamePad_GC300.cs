// The gaming-gear plug-in's device protocol class Class_GamePad_GC300, which no file of the repo holds, written from
// its pages' calls: the members they call. The device is found for real among the HID devices (HID_Basic) by the
// IDs the plug-in's detection list (MainWindow.Detect.cs) gives: the GC300 (PID 0126 wired, C0F0 through its dongle).
// Its HID protocol is not known, so no command reaches it: each read or write reports failure through
// DeviceStandIn (trace, the plug-in's error log) and leaves the values as they are.
using System;
using System.Collections.Generic;
using System.Threading;
using PelravelHid;

namespace UC_Gaming_Gear
{
    public partial class Class_GamePad_GC300
    {
        /// <summary>The (VID, PID) pairs the detection list gives for this device.</summary>
        internal static readonly ushort[] DeviceIds = { 0x0DB0, 0x0126, 0x0DB0, 0xC0F0 };

        public void AutoCalibration(bool p0)
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_GC300), "AutoCalibration");
        }
        public int AutoCalibration_Status;
        public int Battery;
        public int BatteryStatus;
        public void Calibration(bool p0)
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_GC300), "Calibration");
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
        public int DeviceVersion;
        public int FWVersion;
        public GamePad_Struct[] GamePad_Profile = NewArray<GamePad_Struct>(64);
        public void GatAutoCalibration()
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_GC300), "GatAutoCalibration");
        }
        public void GatDeviceID()
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_GC300), "GatDeviceID");
        }
        public void GetBatteryValue()
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_GC300), "GetBatteryValue");
        }
        public void GetButtonsValue()
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_GC300), "GetButtonsValue");
        }
        public void GetCalibration_STATUS()
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_GC300), "GetCalibration_STATUS");
        }
        public void GetFWVersionValue()
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_GC300), "GetFWVersionValue");
        }
        public void GetProfile()
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_GC300), "GetProfile");
        }
        public bool GetReturn;
        public void GetStickValue(int p0)
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_GC300), "GetStickValue");
        }
        public void GetStickmode(int p0)
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_GC300), "GetStickmode");
        }
        public void GetTriggerValue()
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_GC300), "GetTriggerValue");
        }
        public void GetTrigger_status_Value()
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_GC300), "GetTrigger_status_Value");
        }
        public void GetVibrationValue()
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_GC300), "GetVibrationValue");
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
            DeviceStandIn.Unsupported(nameof(Class_GamePad_GC300), "ReadDeviceVersion");
        }
        public Thread ReadInput_Thread;
        public string ReadREV()
        {
            return default;
        }
        public void Save()
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_GC300), "Save");
        }
        public void SetButtonsValue(int Button)
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_GC300), "SetButtonsValue");
        }

        /// <summary>Keeps the four back-button mappings in the active profile; sending them fails (no bytes in the repo).</summary>
        public void SetButtonsValue(byte m1, byte m2, byte m3, byte m4)
        {
            GamePad_Struct p = GamePad_Profile[Profile];
            p.Mapping_M1 = m1; p.Mapping_M2 = m2; p.Mapping_M3 = m3; p.Mapping_M4 = m4;
            DeviceStandIn.Unsupported(nameof(Class_GamePad_GC300), "SetButtonsValue");
        }
        public void SetProfile(byte p0)
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_GC300), "SetProfile");
        }
        public void SetStickValue(int p0)
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_GC300), "SetStickValue");
        }
        public void SetStickmode(int p0)
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_GC300), "SetStickmode");
        }
        public void SetTriggerValue(string p0)
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_GC300), "SetTriggerValue");
        }

        /// <summary>Keeps the trigger ranges in the active profile; sending them fails (no bytes in the repo).</summary>
        public void SetTriggerValue(byte leftStart, byte leftEnd, byte rightStart, byte rightEnd)
        {
            GamePad_Struct p = GamePad_Profile[Profile];
            p.LeftTrigger.StartValue = leftStart; p.LeftTrigger.EndValue = leftEnd;
            p.RightTrigger.StartValue = rightStart; p.RightTrigger.EndValue = rightEnd;
            DeviceStandIn.Unsupported(nameof(Class_GamePad_GC300), "SetTriggerValue");
        }
        public void SetVibrationValue(int Value)
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_GC300), "SetVibrationValue");
        }

        public void SetVibrationValue(int LeftMotor, int RightMotor, int LeftTrigger, int RightTrigger)
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_GC300), "SetVibrationValue");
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
