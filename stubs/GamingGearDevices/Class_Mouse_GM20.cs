// Stand-in for the gaming-gear plug-in's device protocol class Class_Mouse_GM20, which exists nowhere in the
// repo: the members its pages call. The device speaks a HID protocol that is not known, so no
// command reaches it: reads leave the values as they are and commands report failure.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UC_Gaming_Gear
{
    public partial class Class_Mouse_GM20
    {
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
        }
        public void Get_DPI_Data()
        {
        }
        public void Get_DeviceFeedback()
        {
        }
        public void Get_OneMacroData()
        {
        }
        public void Get_Profile_Data()
        {
        }
        public string[,] IndependentDPI = new string[64,64];
        public void Init()
        {
        }
        public bool IsDeviceConnect()
        {
            return false;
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
        }
        public void Set_Button_Data()
        {
        }
        public void Set_DPI_Data(int p0)
        {
        }
        public void Set_DPI_XY_Data()
        {
        }
        public void Set_MacroData()
        {
        }
        public void Set_MouseState(bool p0)
        {
        }
        public void Set_Profile(int p0)
        {
        }
        public void Set_Profile_Data()
        {
        }
        public void Set_reset()
        {
        }
        public int Temp_ButtonNumber;
        public int Version;
        public bool bRename;
    }
}
