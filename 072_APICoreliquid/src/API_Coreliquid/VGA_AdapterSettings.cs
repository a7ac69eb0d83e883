/*
 * Holds one adapter's settings as plain public fields: identity strings, a clock, voltage and
 * memory value for each of the OC, Gaming and Silent modes, support flags, fan options and fan
 * curves. Each curve is an array of VGA_FanSetting pairs, each mapping a temperature to a fan
 * speed percentage.
 */
using System.Collections.Generic;

namespace API_Coreliquid
{
    public struct VGA_AdapterSettings
    {
        public string AdapterName;
        public string PNPString;

        public int Clock_OC;
        public int Clock_Gaming;
        public int Clock_Silent;

        public string BIOSNumber;

        /// <summary>
        ///  0: Other, 1: iGPU, 2: dGPU, 3: eGPU
        /// </summary>
        public string AdapterType;

        /// <summary>
        /// The list is a reference, so copies of this struct share it, and a default instance holds
        /// null.
        /// </summary>
        public List<VGA_FanSetting[]> List_Array_VGA_FanSetting;

        public bool Support_OC;
        public bool Support_Gaming;
        public bool Support_Silent;

        public bool bControlFan;
        public bool bControlLED;

        public int bNewClockSetting;

        public bool bNewVoltageGet;

        public bool bZero_Fan;

        public int iControlColorLED;
        public int Voltage_OC;
        public int Voltage_Gaming;
        public int Voltage_Silent;

        public int Memory_OC;
        public int Memory_Gaming;
        public int Memory_Silent;

        public float iPower_Limit;

        public int bSilentTargetZero;

        public int iFanMonitor;
        public int iFanCooler;

        public int IsSupportSyncFAN;

        public int TempC;
    }
        
    public struct VGA_FanSetting
    {
        public int Temperature;
        public int RPM_Percent;
    }
}
