// Stand-in for the gaming-gear plug-in's device protocol class Class_GamePad_ForceProWireless, which exists nowhere in the
// repo: the members its pages call. The device speaks a HID protocol that is not known, so no
// command reaches it: reads leave the values as they are and commands report failure.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UC_Gaming_Gear
{
    public partial class Class_GamePad_ForceProWireless
    {
        public void AutoCalibration(bool p0)
        {
        }
        public int AutoCalibration_Status;
        public int Battery;
        public int BatteryStatus;
        public void Calibration(bool p0)
        {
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
        }
        public void GatDeviceID()
        {
        }
        public void GetBatteryValue()
        {
        }
        public void GetButtonsValue()
        {
        }
        public void GetCalibration_STATUS()
        {
        }
        public void GetFWVersionValue()
        {
        }
        public void GetProfile()
        {
        }
        public bool GetReturn;
        public void GetStickValue(int p0)
        {
        }
        public void GetStickmode(int p0)
        {
        }
        public void GetTriggerValue()
        {
        }
        public void GetTrigger_status_Value()
        {
        }
        public void GetVibrationValue()
        {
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
        public System.Threading.ThreadStart ReadData;
        public void ReadDeviceVersion()
        {
        }
        public Thread ReadInput_Thread;
        public string ReadREV()
        {
            return default;
        }
        public void Save()
        {
        }
        public void SetButtonsValue(int Button)
        {
        }

        public void SetButtonsValue(int Button, int Value1, int Value2, int Value3)
        {
        }
        public void SetProfile(byte p0)
        {
        }
        public void SetStickValue(int p0)
        {
        }
        public void SetStickValue_Default(int p0, int p1)
        {
        }
        public void SetStickmode(int p0)
        {
        }
        public void SetStickmode_98_Single(int p0)
        {
        }
        public void SetTriggerValue(int p0, int p1, int p2, int p3)
        {
        }
        public void SetVibrationValue(int Value)
        {
        }

        public void SetVibrationValue(int LeftMotor, int RightMotor, int LeftTrigger, int RightTrigger)
        {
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
