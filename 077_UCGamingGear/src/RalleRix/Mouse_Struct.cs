namespace RalleRix
{
    /// <summary>
    /// One GM31 / GM31 Wireless profile as its class keeps it: the values read from the mouse
    /// (each with a _temp copy the page edits until Apply), the button and DPI tables, and the
    /// flags the reply handler sets when a read (_R) or write (_W) has been answered.
    /// Written from its callers, after the sibling GM51W_Strust.
    /// </summary>
    public class Mouse_Struct
    {
        public bool Data_Init = false;

        public byte DPILevel = 0;
        public byte DPILevel_temp = 0;
        public byte DPILevel_cur = 0;
        public byte[] DPIData = new byte[10];
        public byte[] DPIData_temp = new byte[10];

        public byte PollingRate = 0;
        public byte AngleSnap = 0;
        public byte AngleSnap_temp = 0;
        public byte Lift = 2;
        public byte Lift_temp = 2;
        public byte DebouncingTime = 3;
        public byte bLEDSleepMode = 0;
        public byte Battery_cur = 0xFF;

        public byte[] ButtonRealCode = { 0xB0, 0xB1, 0xB2, 0xB3, 0xB4, 0xB5 };
        public byte[] ButtonData = { 0xB0, 0xB1, 0xB2, 0xB3, 0xB4, 0xB5 };
        public byte[] ButtonData_Temp = { 0xB0, 0xB1, 0xB2, 0xB3, 0xB4, 0xB5 };
        public byte[] ButtonData_CurrentMacro = { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };

        // Set by the reply handler when the mouse has answered that read or write.
        public bool bVer;
        public bool bBattery_R;
        public bool bProfile_R;
        public bool bProfile_W;
        public bool bButton_R;
        public bool bButton_W;
        public bool bMacro_R;
        public bool bMacro_W;
        public bool bMacroIndex_R;
        public bool bMacroIndex_W;
        public bool bSensor_R;
        public bool bSensor_W;
        public bool bPollingRate_R;
        public bool bPollingRate_W;
        public bool bDebouncingTime_R;
        public bool bDebouncingTime_W;
        public bool bLEDSleepMode_R;
        public bool bLEDSleepMode_W;
        public bool bDongleConnect_W;
        public bool bEn;
        public bool bDis;
        public bool bReset;
        public bool bSave;
    }
}
