/*
 * Holds the component's shared static state: a size-capped log writer, the command byte codes,
 * runtime flags and counters, and the single engine instances that the plugin entry points create.
 * PluginClass fills most of it. MainEntry loads the device definitions, opens the mutex handle and
 * creates the device engine. Each init trigger then writes iDelayInit, iRetryInit and sInitString
 * and may start _InitTask. Every member is a plain static that host callbacks and thread-pool
 * tasks read and write directly; only Print serializes itself, through LogLog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Win32;
using System.Management;
using System.Threading;

namespace API_Coreliquid
{
    static class DataCenter
    {
        /// <summary>
        /// Serializes Print so concurrent callers cannot interleave lines or race between the size
        /// check, the delete and the append.
        /// </summary>
        static object LogLog = new object();
        /// <summary>
        /// Evaluated once, when the class is first used, so the date in the file name is the
        /// startup date and a process running past midnight keeps appending to the same file. Its
        /// directory part must match the directory Print creates.
        /// </summary>
        static string Log_FilePath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Log\\Coreliquid" + "\\" + "Coreliquid" + "_" + DateTime.Now.ToString("yyyy_MM_dd") + ".txt";

        /// <summary>
        /// Assigned by the host through PluginClass.ComponentID; stays 0 until then.
        /// </summary>
        internal static int ComponentID;
        /// <summary>
        /// Set by PluginClass.Transfer_StructData. MainEntry reads Path_Log and Path_Data from it,
        /// so it must be set before MainEntry runs.
        /// </summary>
        internal static CS_CommonAPI.Struct_PlatformInfo PlatformInfo;
        internal static string ComponentName = "Coreliquid";
        /// <summary>
        /// The device engine's Init running on the thread pool. Every trigger starts a new Init
        /// only when this is null, completed, faulted or canceled, so a trigger arriving while an
        /// earlier Init is still running starts no second one and only overwrites iDelayInit and
        /// sInitString.
        /// </summary>
        internal static Task _InitTask;

        /// <summary>
        /// Appends one timestamped line to Log_FilePath, creating the log directory on demand. A
        /// file over 10485760 bytes (10 MiB) is deleted first, so the log restarts empty rather
        /// than rotating. Null or empty content writes nothing, and every IO error is swallowed, so
        /// logging never throws into a caller.
        /// </summary>
        internal static void Print(string In_LogContent)
        {
            lock (LogLog)
            {
                if (!String.IsNullOrEmpty(In_LogContent))
                {
                    try
                    {
                        if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Log\\Coreliquid"))
                        {
                            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Log\\Coreliquid");
                        }
                        FileInfo _info = new FileInfo(Log_FilePath);
                        if (_info.Exists && _info.Length > 10485760) _info.Delete();
                        using (StreamWriter FS = new StreamWriter(Log_FilePath, true, Encoding.UTF8))
                        {
                            // Line format is the millisecond timestamp, six spaces, then the text,
                            // e.g. "yyyy-MM-dd HH:mm:ss.fff      Transfer_StructData : Update
                            // Cooling Wizard".
                            FS.WriteLine(String.Format("{0}      {1}",
                                                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                                                        In_LogContent
                                        ));
                            FS.Flush();
                        }
                    }
                    catch { }
                }
            }
        }

        #region PELRAVEL Center　指令定義
        /// <summary>
        /// Static initializers run in textual order, so ComponentName must stay declared above this
        /// line; if it were moved below, this array would hold a null entry.
        /// </summary>
        static internal string[] DisplayName = new string[] { ComponentName };
        /// <summary>
        /// Host feedback callback, stored by PluginClass.Transfer_ToAPI; null until the host
        /// registers one.
        /// </summary>
        static internal CS_CommonAPI.CommandHandler Transfer_ToAPI = null;
        //=======================================響應式開啟閉Initial=======================================
        static internal byte[] CMD_IsConnected = new byte[] { 0x00, 0x00 };                      //確認連結Mcu
        static internal byte[] CMD_GetModelIndex = new byte[] { 0x00, 0x01 };                    //取得MSI搭載不同Cooling kit 種類
        static internal byte[] CMD_IsSConnected = new byte[] { 0x00, 0x02 };                     //IsSConnected
        static internal byte[] CMD_IsDConnected = new byte[] { 0x00, 0x04 };                     //IsDConnected
        //====================================Monitor配置Monitor===========================================
        static internal byte[] CMD_GetMonitor = new byte[] { 0x01, 0x00 };                       //取得HW monitor資訊(溫度/Fan)
        static internal byte[] CMD_SetBalance = new byte[] { 0x01, 0x03 };                       //設置為平衡模式
        static internal byte[] CMD_SetSilent = new byte[] { 0x01, 0x04 };                        //設置為安靜模式        
        static internal byte[] CMD_SetGameMode = new byte[] { 0x01, 0x05 };                      //設置為Game模式
        static internal byte[] CMD_SetSmartMode = new byte[] { 0x01, 0x06 };                     //設置為SmartMode模式
        static internal byte[] CMD_SetCustomize = new byte[] { 0x01, 0x07 };                     //設置為自訂模式
        static internal byte[] CMD_GetModelSeries = new byte[] { 0x01, 0x08 };                   //回報Model series

        //=======================================顯卡檢查======================================
        static internal byte[] CMD_IsShowVGA = new byte[] { 0x08, 0x00, 0x00, 0x01 };

        //=======================================OLED顯示相關=======================================
        static internal byte[] CMD_SetShowHWMonitor = new byte[] { 0x02, 0x00 };                 //設置顯示(Clock/HW Monitor/CPU%/FAN/ON/Off  = 6)
        static internal byte[] CMD_SetOLEDClock = new byte[] { 0x02, 0x01 };                     //OLED時間差
        static internal byte[] CMD_SetOLEDBrightnessDirection = new byte[] { 0x02, 0x04 };       //設置亮度
        static internal byte[] CMD_SetShowDefImg = new byte[] { 0x02, 0x05 };                    //設置顯示內建圖片
        static internal byte[] CMD_SetShowDefBan = new byte[] { 0x02, 0x06 };                    //設置顯示內建banner
        static internal byte[] CMD_UploadImg = new byte[] { 0x02, 0x07 };                        //更新圖片
        static internal byte[] CMD_SetBannerText = new byte[] { 0x02, 0x08 };                    //寫入Banner用Text
        static internal byte[] CMD_SetClockStyle = new byte[] { 0x02, 0x09 };                    //OLED Clock Style
        static internal byte[] CMD_SetShowProfile = new byte[] { 0x02, 0x0A };                   //313

        //=========================================SManager ============================================
        static internal byte[] CMD_SetShowSHWMonitor = new byte[] { 0x03, 0x00 };                //設置顯示(Clock/HW Monitor/ON/Off = 4)
        static internal byte[] CMD_SetOLEDSBrightness = new byte[] { 0x03, 0x03 };               //設置亮度
        static internal byte[] CMD_SetOLEDSDirection = new byte[] { 0x03, 0x04 };                //設置螢幕方向
        static internal byte[] CMD_SetShowSDefImg = new byte[] { 0x03, 0x05 };                   //設置顯示內建圖片
        static internal byte[] CMD_SUploadImg = new byte[] { 0x03, 0x07 };                       //更新圖片
        static internal byte[] CMD_SUploadBanner = new byte[] { 0x03, 0x08 };                    //Banner
        static internal byte[] CMD_SetSClockStyle = new byte[] { 0x03, 0x09 };                   //OLED Clock Style
        static internal byte[] CMD_SetSWeather = new byte[] { 0x03, 0x0b };                      //內建banner
        static internal byte[] CMD_GetSWeather = new byte[] { 0x03, 0x0a };                      //取得天氣資訊
        static internal byte[] CMD_SetTempUnit = new byte[] { 0x03, 0x0c };                      //溫度單位
        static internal byte[] CMD_GetFWVer = new byte[] { 0x03, 0x0d };                         //回報FW版本

        //=======================================FPS相關=======================================
        static internal byte[] CMD_KillFPS = new byte[] { 0x09, 0x09 };                          //關閉FPS功能

        //=======================================無法移除的KeyValue設置=======================================
        static internal byte[] CMD_P_SetWMonitor = new byte[] { 0x04, 0x00 };                    //寫入HW Monitor資訊
        static internal byte[] CMD_P_SetClock = new byte[] { 0x04, 0x01 };                       //設置Module顯示Clock
        static internal byte[] CMD_P_SetToReg_String = new byte[] { 0x04, 0x02 };                //寫入Registry(Type string)
        static internal byte[] CMD_P_SetToReg_Int = new byte[] { 0x04, 0x03 };                   //寫入Registry(Type Int)
        static internal byte[] CMD_P_SupportFan = new byte[] { 0x04, 0x04 };                     //取得機種支援的Fan型態
        static internal byte[] CMD_P_SetToReg_FWInformation = new byte[] { 0x04, 0x05 };         //寫入Registry(Type Int)
        static internal byte[] CMD_P_RunEXE = new byte[] { 0x04, 0x06 };                         //啟動EXE(特別留給插旗程式使用)

        //=======================================USB狀態切換========================================
        static internal byte[] CMD_SendUWP_Version = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };       //傳送UWP Version
        /// <summary>
        /// Transfer_Command compares the entire incoming buffer against this array, so a command
        /// equal to these eight bytes restarts device initialization.
        /// </summary>
        static internal byte[] CMD_USB_DeviceChange = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x08 };      //UsB狀態改變
        #endregion

        #region 執行時變數
        /// <summary>
        /// Latest sensor readings; all start at 0 before any update.
        /// </summary>
        static internal int iCPUTemp = 0;
        static internal int iCPUFreq = 0;
        static internal int iCPUUsage = 0;
        static internal int iGPUMemFreq = 0;
        static internal int iGPUFreq = 0;
        static internal int iGPUUsage = 0;
        static internal int iGPUTemp = 0;
        static internal int iSDirection = 0;
        static internal bool bIsMonitorRun = true;
        static internal object MonitorLock = new object();
        static internal object ResumeLock = new object();
        static internal CS_CommonAPI.Struct_CC_Engine SM_Cur = null;

        static internal C_VGA_Engine VGA_Engine = null;
        static internal bool SupportVGA = false;
        static internal CS_CommonAPI.USBEventType CurrentEventType = CS_CommonAPI.USBEventType.Error_Unknow;
        static internal bool bPSU_Exist = false;
        static internal int TimeCount = -1;
        /// <summary>
        /// Handle returned by CreateMutex for "Global\\Access_USB_Sensors" in MainEntry. It stays
        /// IntPtr.Zero if that call throws on the first entry.
        /// </summary>
        static internal IntPtr IntPtr_MCU = IntPtr.Zero;

        static internal bool bIsMonitorBreak = true;
        static internal bool bIsMonitorOut = true;
        /// <summary>
        /// Transfer_StructData runs its desktop-entry branch only while this is empty and the
        /// platform info carries a user SID.
        /// </summary>
        static internal string currentusersid = string.Empty;
        static internal bool bcurrentinit = false;
        static internal int iMonitorFailCount = 0;
        /// <summary>
        /// Set true on session logon or unlock and false on lock or suspend; starts true.
        /// </summary>
        static internal bool bLogON_UNLock = true;

        /// <summary>
        /// Mirror the Win32 wait constants: the INFINITE timeout and the WAIT_ABANDONED,
        /// WAIT_OBJECT_0 and WAIT_TIMEOUT (0x102) results of the wait functions.
        /// </summary>
        static internal uint INFINITE = 0xFFFFFFFF;
        static internal uint WAIT_ABANDONED = 0x00000080;
        static internal uint WAIT_OBJECT_0 = 0x00000000;
        static internal uint WAIT_TIMEOUT = 258;

        /// <summary>
        /// Loaded from HWDevice.dat and filtered by MainEntry; null until then, or when the file
        /// does not deserialize.
        /// </summary>
        static internal List<CS_CommonAPI.HWDevice_Definition_V1> ArrHWDevice_Definition = null;
        static internal List<int> ArrTargetIndex = new List<int>();
        /// <summary>
        /// Read on suspend. An entry of 1 closes device_7ZW0, 2 or 3 closes both device_7ZW0 and
        /// device_S360, and any other value closes nothing.
        /// </summary>
        static internal List<int> ArrLastHWType = new List<int>();
        static internal List<StructData_DeviceStatus> ArrDeviceStatus = new List<StructData_DeviceStatus>();
        static internal int iTargetIndex_PSU = -1;
        static internal string DeviceName_PSU = "";
        static internal int iHWType_PSU = -1;

        /// <summary>
        /// Each init trigger sets iDelayInit to 1 and records its own name in sInitString
        /// ("MainEntry", "Resume", "CMD_USB_DeviceChange", "Power_Event_Arrived", "SESSIONCHANGE",
        /// "WTS_SESSION_UNLOCK"). It zeroes iRetryInit only when it actually starts a new Init
        /// task.
        /// </summary>
        static internal int iDelayInit = 0;
        static internal int iRetryInit = 0;
        static internal string sInitString = string.Empty;
        /// <summary>
        /// Checked on session unlock: while true, unlocking restarts Init.
        /// </summary>
        static internal bool bInitTimeOut = false;

        /// <summary>
        /// Set only while the USB device-change command queues Init. Power resume and session logon
        /// skip their own Init while it is set. It is cleared as soon as Task.Run returns, not when
        /// Init finishes.
        /// </summary>
        static internal bool IsEventByUSB = false;
        #endregion

        #region 全域類別定義
        /// <summary>
        /// Created in MainEntry after the device list and the mutex. Release and every Init trigger
        /// dereference it, so they need MainEntry to have got that far.
        /// </summary>
        static internal EX_DeviceEngine _DeviceEngine = null;
        static internal CS_CommonAPI.EX_Mutex _Mutex = null;
        static internal C_Coreliquid _Coreliquid = null;
        static internal CSmartRGB smartRGB = null;
        #endregion

        #region Registry Item
        /// <summary>
        /// When true, Transfer_StructData asks the device engine to reapply user fan control on
        /// desktop entry.
        /// </summary>
        static internal bool bCoolingWizard = false;
        static internal string sSupportFan = string.Empty;
        #endregion
    }
}
