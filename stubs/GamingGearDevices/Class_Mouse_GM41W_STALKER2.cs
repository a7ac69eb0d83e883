// Stand-in for the gaming-gear plug-in's device protocol class Class_Mouse_GM41W_STALKER2, which exists nowhere in the
// repo: the members its pages call. The device speaks a HID protocol that is not known, so no
// command reaches it: reads leave the values as they are and commands report failure.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UC_Gaming_Gear
{
    public partial class Class_Mouse_GM41W_STALKER2
    {
        public int AngleSnap;
        public int AngleSnap_temp;
        public int Battrey;
        public byte[,] ButtonData = new byte[64,64];
        public void CloseDevice()
        {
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
        }
        public void GetProfile_Button()
        {
        }
        public void GetProfile_LED()
        {
        }
        public void GetProfile_Sensor()
        {
        }
        public void GetVersion()
        {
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
        }
        public bool IsDeviceConnect()
        {
            return false;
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
        }
        public int SelectedButton;
        public void SetAngleSnap()
        {
        }
        public void SetButton()
        {
        }
        public void SetDpi()
        {
        }
        public void SetLEDSleepMode()
        {
        }
        public void SetLOD()
        {
        }
        public void SetMacro()
        {
        }
        public void SetMotionSync()
        {
        }
        public void SetPollingRate()
        {
        }
        public void SetProfile()
        {
        }
        public Thread Thread_ReadInput;
        public string Version = "";
        public bool bCharging;
        public int bLEDSleepMode;
        public int bMotionSync;
        public System.IntPtr device;
        public void send(string p0)
        {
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
