using System;
using System.Collections.Generic;
using System.Threading;

namespace RalleRix
{
    public partial class Mouse_Struct
    {
        public int AngleSnap;
        public int AngleSnap_temp;
        public int Battery_cur;
        public byte[] ButtonData = new byte[64];
        public byte[] ButtonData_CurrentMacro = new byte[64];
        public byte[] ButtonData_Temp = new byte[64];
        public byte[] ButtonRealCode = new byte[64];
        public int[] DPIData = new int[64];
        public int[] DPIData_temp = new int[64];
        public int DPILevel;
        public byte DPILevel_cur;
        public int DPILevel_temp;
        public bool Data_Init;
        public int DebouncingTime;
        public int Lift;
        public int Lift_temp;
        public int PollingRate;
        public bool bBattery_R;
        public bool bButton_R;
        public bool bButton_W;
        public bool bDebouncingTime_R;
        public bool bDebouncingTime_W;
        public bool bDis;
        public bool bDongleConnect_W;
        public bool bEn;
        public int bLEDSleepMode;
        public bool bLEDSleepMode_R;
        public bool bLEDSleepMode_W;
        public bool bMacroIndex_R;
        public bool bMacroIndex_W;
        public bool bMacro_R;
        public bool bMacro_W;
        public bool bPollingRate_R;
        public bool bPollingRate_W;
        public bool bProfile_R;
        public bool bProfile_W;
        public bool bReset;
        public bool bSave;
        public bool bSensor_R;
        public bool bSensor_W;
        public bool bVer;
    }
}
