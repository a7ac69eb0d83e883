/*
 * Shared static state for the engine plugin. PluginClass writes these fields: the host callbacks
 * store the component ID, the feedback handler and the platform info, and MainEntry creates the
 * engine objects and background threads in a fixed order and derives flags from the registry.
 * Power and session events then read and change the same flags. Because resume and unlock handlers
 * can run on different threads, flags such as RereadDRAM and IsSetSmartFan are the only
 * coordination between them.
 */
using CS_CommonAPI;
using System;
using System.Threading;

using Microsoft.Win32;
using System.Runtime.Serialization.Formatters.Binary;

namespace API_Engine
{
    static class DataCenter
    {
        #region Common
        internal static int ComponentID;
        internal static String ComponentName = "Engine";
        internal static String[] DisplayName = { "Engine" };
        internal static CommandHandler Transfer_ToAPI = null;
        /// <summary>
        /// Starts true; Release sets it to false before it interrupts the timer thread.
        /// </summary>
        internal static bool IsRunning = true;
        internal static bool IsPELRAVEL_MB = false;
        /// <summary>
        /// SupportMB and SupportVGA decide in MainEntry whether SmartFAN is created and whether the
        /// common update thread starts.
        /// </summary>
        internal static bool SupportMB = false, SupportVGA = false, SupportNPU = false;
        internal static Struct_PlatformInfo PlatformInfo;

        /// <summary>
        /// Holds 1–5 after MainEntry maps the RealMode registry value; it stays 0 until then.
        /// </summary>
        internal static int SyncMode = 0x00;
        #endregion

        #region Engine Class
        internal static C_Common_Engine _Common_Engine = null;
        internal static C_CC_Engine CC_Engine = null;
        internal static C_VGA_Engine VGA_Engine = null;
        internal static C_SmartFAN SmartFAN = null;

        internal static EX_NPU_Engine NPU_Engine = null;
        internal static EX_Disk_Engine Disk_Engine = null;
        #endregion

        /// <summary>
        /// Created only when the CPU is not Intel, so it stays null on Intel platforms.
        /// </summary>
        internal static C_GPUinfo GPUInfo = null;

        #region Thread
        internal static Thread Thread_Timer = null;
        internal static Thread Thread_Timer_GPU = null;
        #endregion

        internal static bool IsVGA_SupportCreatorMode = false;

        internal static Mutex Mutex_CC_Engine = null;

        internal static EX_Support _Support = null;
        
        internal static Thread Thread_TuningTimeout = null;

        internal static bool IsExistFANModule = false;

        /// <summary>
        /// PELRAVEL UI 紀錄VGA資訊中, 需排除內顯
        /// </summary>
        internal static bool IsUIMonitorVGA = false;

        internal static bool DelayCheck = false;
        internal static bool DelaySetZeroFrozr = false;

        /// <summary>
        /// Set on an S3 resume on ADL_Sku_H platforms and consumed by the next session unlock,
        /// which then relaunches the CC engine.
        /// </summary>
        internal static bool RereadDRAM = false;

        internal static string PwrPlanDefaultGUID = "";

        internal static string PwrPlanBeforeGUID = "";

        internal static bool IsCreatorON = false;

        internal static bool IsGamingON = false;

        internal static bool IsSpeedUpInstaqll = false;

        internal static bool IsAICoolingEnabled = false;

        internal static bool IsDeviceEnabled = false;

        internal static bool IsMonitorEnabled = false;

        /// <summary>
        /// True when the launch-state check in MainEntry decides that registry values should be
        /// cleared; ClearMode is then written as 1.
        /// </summary>
        internal static bool IsClearRegValue = false;

        internal static bool bCoolingWizard = false;

        /// <summary>
        /// When bCoolingWizard is set and this is 2, MainEntry skips the startup SmartFAN sync.
        /// </summary>
        internal static int iCoolingWizard_CurrentMode = 2;

        /// <summary>
        /// Empty until the first resume handling copies CurUserSID into it. Transfer_StructData
        /// treats empty as the first-setting case.
        /// </summary>
        internal static string currentusersid = String.Empty;
        #region temp
        /// <summary>
        /// -1 means no matching graphics card. Otherwise it is the index from FindIndex into
        /// PlatformInfo.VGAInfo.
        /// </summary>
        internal static int For_SPB_85_Power = -1;

        //Add For NVIDIA GPU Road Map - temp
        internal static bool bNV_Setting = false;

        //Add For SmartFan - temp
        internal static bool IsSetSmartFan = false;
        #endregion

        internal static System.Globalization.CultureInfo TheCulture = System.Globalization.CultureInfo.InvariantCulture;

        /// <summary>
        /// PELRAVELRobot init status flag / PELRAVELRobot為admin執行，PELRAVELCenter要Skip才能呼叫API
        /// </summary>
        internal static bool IsExistPELRAVELRobot = false;

        /// <summary>
        /// 如果MSIRobot_CoolorBoost有啟動, 就不再啟動MSIRobot_CoolorBoost
        /// </summary>
        internal static bool IsPELRAVELRobot_CoolorBoost = false;
        /// <summary>
        /// Started on session unlock after an S3 resume to run the CC engine relaunch off the event
        /// thread.
        /// </summary>
        internal static Thread Thread_ReLunch_CC_Engine = null;
    }
}
