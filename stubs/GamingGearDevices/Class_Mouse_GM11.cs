// Stand-in for the gaming-gear plug-in's device protocol class Class_Mouse_GM11, which exists nowhere in the
// repo: the members its pages call. The device speaks a HID protocol that is not known, so no
// command reaches it: reads leave the values as they are and commands report failure.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UC_Gaming_Gear
{
    public partial class Class_Mouse_GM11
    {
        public int ButtonNumber;
        public byte[] CurrentButton = new byte[64];
        public byte[] CurrentButton_Temp = new byte[64];
        public byte[] CurrentDPI = new byte[64];
        public byte CurrentDPILevel;
        public byte CurrentPollingRate;
        public void Feedback()
        {
        }
        public void GetButton()
        {
        }
        public void GetDPI()
        {
        }
        public void GetDPILevel()
        {
        }
        public byte[] GetFeatureData16 = new byte[64];
        public void GetFirmwareVersion()
        {
        }
        public void GetReportRate()
        {
        }
        public void Get_DeviceFeedback()
        {
        }
        public void Init()
        {
        }
        public bool IsDeviceConnect()
        {
            return false;
        }
        public ushort PID_GM11_1;
        public void ResetDefault()
        {
        }
        public void SetButton()
        {
        }
        public void SetDPI(int p0, byte p1)
        {
        }
        public void SetDPILevel(int p0)
        {
        }
        public void SetReportRate(byte p0)
        {
        }
        public int Temp_ButtonNumber;
        public ushort VID_GM11_1;
        public string Version = "";
    }
}
