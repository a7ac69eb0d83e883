// Stand-in for the gaming-gear plug-in's device protocol class Class_Mouse_PELRAVELProtocol, which exists nowhere in the
// repo: the members its pages call. The device speaks a HID protocol that is not known, so no
// command reaches it: reads leave the values as they are and commands report failure.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UC_Gaming_Gear
{
    public partial class Class_Mouse_PELRAVELProtocol
    {
        public int Battery_cur;
        public byte ButtonNumber;
        public void CloseDevice()
        {
        }
        public string DeviceMacroData = "";
        public byte DeviceMacroLength;
        public DeviceNameData_Struct DeviceNameData;
        public DeviceNameData_Struct DeviceNameData_Show;
        public void DisableMacro(int p0)
        {
        }
        public void DisableRemoteControl()
        {
        }
        public void EnableRemoteControl()
        {
        }
        public void GetAngleSnap(bool p0)
        {
        }
        public void GetBattery(bool p0)
        {
        }
        public void GetBattery_Outside(bool p0)
        {
        }
        public void GetDPILevel()
        {
        }
        public void GetDPIValue(int p0)
        {
        }
        public void GetGearMode()
        {
        }
        public void GetLEDSleepMode()
        {
        }
        public void GetLift(bool p0)
        {
        }
        public void GetMacro(int p0)
        {
        }
        public void GetMotionsync(bool p0)
        {
        }
        public void GetPELRAVELProtocol_ButtonData()
        {
        }
        public void GetPollingRate(bool p0)
        {
        }
        public void GetProfile()
        {
        }
        public event EventHandler Handler_Battery;
        public event EventHandler Handler_DPIStage;
        public void Init()
        {
        }
        public bool IsCharging;
        public bool IsDonngleConnect;
        public int[][] MacroData = NewJagged<int>(16, 64);
        public void MacroDataToList()
        {
        }
        public int[][] MacroData_temp1 = NewJagged<int>(16, 64);
        public int[][] MacroData_temp10 = NewJagged<int>(16, 64);
        public int[][] MacroData_temp11 = NewJagged<int>(16, 64);
        public int[][] MacroData_temp2 = NewJagged<int>(16, 64);
        public int[][] MacroData_temp3 = NewJagged<int>(16, 64);
        public int[][] MacroData_temp4 = NewJagged<int>(16, 64);
        public int[][] MacroData_temp5 = NewJagged<int>(16, 64);
        public int[][] MacroData_temp6 = NewJagged<int>(16, 64);
        public int[][] MacroData_temp7 = NewJagged<int>(16, 64);
        public int[][] MacroData_temp8 = NewJagged<int>(16, 64);
        public int[][] MacroData_temp9 = NewJagged<int>(16, 64);
        public int MaxMacroNumber;
        public GM51W_Strust[] MouseData = NewArray<GM51W_Strust>(3);
        public ushort PID_VERSAPROW;
        public ushort PID_VERSAPROWD;
        public byte Profile;
        public void Reset(bool p0)
        {
        }
        public void Save()
        {
        }
        public void SetAngleSnap(int p0, bool p1)
        {
        }
        public void SetButton(int p0, int p1)
        {
        }
        public void SetDPILevel()
        {
        }
        public void SetDPIValue(int p0)
        {
        }
        public void SetGearMode(int p0)
        {
        }
        public void SetLEDSleepMode(int p0)
        {
        }
        public void SetLift(int p0, bool p1)
        {
        }
        public void SetMacroData(int p0, int p1)
        {
        }
        public void SetMacroIndex(int p0, int p1)
        {
        }
        public void SetMotionsync(int p0, bool p1)
        {
        }
        public void SetPollingRate(int p0, bool p1)
        {
        }
        public void SetProfile(byte p0)
        {
        }
        public byte Temp_ButtonNumber;
        public Thread Thread_ReadInput;
        public Thread Thread_ReadInput_DPI;
        public ushort VID_VERSAPROW;
        public ushort VID_VERSAPROWD;
        public string Version = "";
        public System.IntPtr device;
        public System.IntPtr device_DPI;
        public void send(string p0)
        {
        }

        private static T[][] NewJagged<T>(int rows, int cols)
        {
            var a = new T[rows][];
            for (int i = 0; i < rows; i++)
                a[i] = new T[cols];
            return a;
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
