// What the gaming-gear plug-in's two gamepad protocol classes (Class_GamePad_GC300 and
// Class_GamePad_ForceProWireless), which no file of the repo holds, share: the members both pads' pages call. Their
// HID protocol is not known, so no command reaches a pad: each read or write reports failure through DeviceStandIn
// (trace, the plug-in's error log) under the pad class's name and leaves the values as they are.
using System;
using System.Threading;

namespace UC_Gaming_Gear
{
    public abstract class Class_GamePad_StandIn
    {
        public void AutoCalibration(bool p0)
        {
            DeviceStandIn.Unsupported(GetType().Name, "AutoCalibration");
        }
        public int AutoCalibration_Status;
        public int Battery;
        public int BatteryStatus;
        public void Calibration(bool p0)
        {
            DeviceStandIn.Unsupported(GetType().Name, "Calibration");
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
        public int FWVersion;
        public GamePad_Struct[] GamePad_Profile = NewArray<GamePad_Struct>(64);
        public void GatAutoCalibration()
        {
            DeviceStandIn.Unsupported(GetType().Name, "GatAutoCalibration");
        }
        public void GatDeviceID()
        {
            DeviceStandIn.Unsupported(GetType().Name, "GatDeviceID");
        }
        public void GetBatteryValue()
        {
            DeviceStandIn.Unsupported(GetType().Name, "GetBatteryValue");
        }
        public void GetButtonsValue()
        {
            DeviceStandIn.Unsupported(GetType().Name, "GetButtonsValue");
        }
        public void GetCalibration_STATUS()
        {
            DeviceStandIn.Unsupported(GetType().Name, "GetCalibration_STATUS");
        }
        public void GetFWVersionValue()
        {
            DeviceStandIn.Unsupported(GetType().Name, "GetFWVersionValue");
        }
        public void GetProfile()
        {
            DeviceStandIn.Unsupported(GetType().Name, "GetProfile");
        }
        public bool GetReturn;
        public void GetStickValue(int p0)
        {
            DeviceStandIn.Unsupported(GetType().Name, "GetStickValue");
        }
        public void GetStickmode(int p0)
        {
            DeviceStandIn.Unsupported(GetType().Name, "GetStickmode");
        }
        public void GetTriggerValue()
        {
            DeviceStandIn.Unsupported(GetType().Name, "GetTriggerValue");
        }
        public void GetTrigger_status_Value()
        {
            DeviceStandIn.Unsupported(GetType().Name, "GetTrigger_status_Value");
        }
        public void GetVibrationValue()
        {
            DeviceStandIn.Unsupported(GetType().Name, "GetVibrationValue");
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
            DeviceStandIn.Unsupported(GetType().Name, "ReadDeviceVersion");
        }
        public Thread ReadInput_Thread;
        public string ReadREV()
        {
            return default;
        }
        public void Save()
        {
            DeviceStandIn.Unsupported(GetType().Name, "Save");
        }
        public void SetButtonsValue(int Button)
        {
            DeviceStandIn.Unsupported(GetType().Name, "SetButtonsValue");
        }
        public void SetProfile(byte p0)
        {
            DeviceStandIn.Unsupported(GetType().Name, "SetProfile");
        }
        public void SetStickValue(int p0)
        {
            DeviceStandIn.Unsupported(GetType().Name, "SetStickValue");
        }
        public void SetStickmode(int p0)
        {
            DeviceStandIn.Unsupported(GetType().Name, "SetStickmode");
        }
        public void SetVibrationValue(int Value)
        {
            DeviceStandIn.Unsupported(GetType().Name, "SetVibrationValue");
        }

        public void SetVibrationValue(int LeftMotor, int RightMotor, int LeftTrigger, int RightTrigger)
        {
            DeviceStandIn.Unsupported(GetType().Name, "SetVibrationValue");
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
