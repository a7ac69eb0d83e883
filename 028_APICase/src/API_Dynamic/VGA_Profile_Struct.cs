/*
 * Describes graphics adapter settings as plain value-type records with no logic: targets for core
 * clock, memory clock and voltage under the OC, Gaming and Silent profiles, capability flags, and
 * fan curves built from temperature and speed points.
 */
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Web.Script.Serialization;

namespace API_Dynamic
{
    /// <summary>
    /// Because this is a struct, a copy gets its own scalar fields but shares the fan curve list,
    /// so changing one copy's curves changes the other's.
    /// </summary>
    public struct VGA_AdapterSettings
    {
        public string      AdapterName;                                   //顯卡名稱
        public string      PNPString;
        public int         Clock_OC, Clock_Gaming, Clock_Silent;          //顯卡目標時脈 (MHz)
        public string      BIOSNumber;                                   //顯卡Bios版本號
        public string      AdapterType;
        /// <summary>
        /// Each array in the list is one fan curve; a default instance leaves this null until it is
        /// assigned.
        /// </summary>
        public List<VGA_FanSetting[]> List_Array_VGA_FanSetting;      
        public bool        Support_OC, Support_Gaming, Support_Silent;    //是否支援OC檔 Gaming檔 Silent檔
        public bool        bControlFan;
        public bool        bControlLED;
        public int         bNewClockSetting;                             //是否為支援 AutoSetting process
        public bool        bNewVoltageGet;                                //是否為支援 GPU-V circuit設定
        public bool        bZero_Fan;
        public int         iControlColorLED;
        public int         Voltage_OC, Voltage_Gaming, Voltage_Silent;    //顯卡目標電壓(%)
        public int         Memory_OC, Memory_Gaming, Memory_Silent;       //顯卡Memory目標時脈 (MHz)
        public float       iPower_Limit;
        public int        bSilentTargetZero;
        public int        iFanMonitor;
        public int        iFanCooler;
        public int        IsSupportSyncFAN;
        public int        TempC;                                      

    }

    /// <summary>
    /// One point of a fan curve; a curve is an array of these.
    /// </summary>
    public struct VGA_FanSetting
    {
        public int Temperature;                                   //溫度
        public int RPM_Percent;                                   //風扇轉速百分比
    }

    public struct VoltageSetting
    {
        public int Voltage_OC;
        public int Voltage_Gaming;
        public int Voltage_Silent;
    }
}
