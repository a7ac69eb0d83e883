/*
 * Holds the shared static state of the monitor component: platform info, capability flags, the
 * latest sensor snapshots, command byte sequences for the client link, and the two view
 * references. The timer loop writes SM_CC_Engine, VGA_EngineV2 and the CPU temperatures here. It
 * reads the Support flags and controlMode to decide what to fetch and which view to refresh.
 * Initialization reads PlatformInfo to pick language and theme resources. Print appends
 * timestamped lines to a daily log file under the common application data folder, serialised by
 * LogLock. Apart from logging, no access to these fields is locked.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

namespace UC_Monitor
{
    static class DataCenter
    {
        internal static int ComponentID = 0;
        internal static string ComponentName = "Monitor";
        internal static string[] FeatureName = { "Monitor" };
        internal static string[] DisplayName = { "Hardware Monitoring" };
        internal static Struct_PlatformInfo PlatformInfo;
        internal static CommandHandler Transfer_ToUI = null;

        /// <summary>
        /// This path is relative to the common application data folder; Print and Log_FilePath both
        /// prefix it with that folder.
        /// </summary>
        private const string LogMonitor_FilePath = "\\PELRAVEL\\PELRAVEL Center\\Monitor";
        /// <summary>
        /// The limit is 5 MiB (5 * 1024 * 1024 bytes). A log larger than this is deleted before the
        /// next write, so the file restarts empty rather than being trimmed.
        /// </summary>
        private const long MaxLogSize = 5242880;

        /// <summary>
        /// Null or empty text is ignored. The lock keeps lines from different threads whole and
        /// stops two callers racing on the size check and the delete. Any IO failure is swallowed,
        /// so logging never throws to the caller.
        /// </summary>
        internal static void Print(string In_LogContent)
        {
            if (!string.IsNullOrEmpty(In_LogContent))
            {
                try
                {
                    lock (LogLock)
                    {
                        // Creates the log folder on first use, or again if it was removed while
                        // the program runs.
                        if (!Directory.Exists(string.Format(TheCulture, "{0}{1}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), LogMonitor_FilePath)))
                        {
                            Directory.CreateDirectory(string.Format(TheCulture, "{0}{1}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), LogMonitor_FilePath));
                        }
                        FileInfo info = new FileInfo(Log_FilePath);
                        // Checked before appending, so the file can exceed the limit by one line
                        // until the next call deletes it.
                        if (info.Exists && (info.Length > MaxLogSize))
                        {
                            info.Delete();
                        }
                        using (StreamWriter writer = new StreamWriter(Log_FilePath, true, Encoding.UTF8))
                        {
                            // Each line holds the local time to the millisecond, six spaces, then
                            // the text. The invariant culture keeps the layout independent of the
                            // user's locale.
                            writer.WriteLine(string.Format(TheCulture, "{0}      {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", TheCulture), In_LogContent));
                            writer.Flush();
                        }
                    }

                }
                catch
                {
                }
            }
        }


        //Command for client Transfer
        #region CMD_For_Client
        internal static int SupportVer = 1;
        /// <summary>
        /// These are the command sequences passed to C_Client.SendData; the timer sends
        /// CMD_CC_Engine_Data_Cur and CMD_VGA_Engine_GetCurDataV2 on its polls. The arrays are
        /// shared and mutable, so changing an element changes the command for every sender.
        /// </summary>
        internal static byte[] CMD_Change_UIStyle_Language = { 9, 9, 9, 9, 0xff, 0xff, 0xff, 7 };
        internal static byte[] CMD_Change_UIStyle_Dark = { 9, 9, 9, 9, 0xff, 0xff, 0xff, 5 };
        internal static byte[] CMD_Change_UIStyle_Light = { 9, 9, 9, 9, 0xff, 0xff, 0xff, 6 };
        internal static byte[] CMD_Hide_UserScenario_Monitor = { 2, 0, 0, 1, 0xff, 0xff, 0xff, 0xc };
        internal static byte[] CMD_SendUWP_Version = { 5, 3, 1, 8, 7, 0, 0, 6 };
        internal static byte[] CMD_CC_Engine_Data_Cur = { 5, 3, 1, 8, 1, 0, 0, 1 };
        internal static byte[] CMD_CC_Engine_Transfer = { 5, 3, 1, 8, 1, 0, 1, 1 };
        internal static byte[] CMD_DCv2_Hide = { 2, 0, 0, 1, 0xff, 0xff, 0xff, 8 };
        internal static byte[] CMD_DCv2_Show = { 2, 0, 0, 1, 0xff, 0xff, 0xff, 9 };
        internal static byte[] CMD_UPDATE_UI_SHOW = { 5, 3, 1, 8, 7, 1, 0, 1 };
        internal static byte[] CMD_UPDATE_UI_HIDE = { 5, 3, 1, 8, 7, 1, 0, 2 };
        internal static byte[] CMD_Show_PopWindow_Mask = { 7, 1, 1, 1, 1, 0, 0, 1 };
        internal static byte[] CMD_Hide_PopWindow_Mask = { 7, 1, 1, 1, 1, 0, 0, 2 };
        internal static byte[] CMD_VGA_Engine_Transfer = { 5, 3, 1, 8, 2, 0, 1, 1 };
        internal static byte[] CMD_VGA_Engine_GetCurDataV2 = { 5, 3, 1, 8, 2, 0, 0, 4 };
        internal static byte[] CMD_Enabled_combo_Scenario = { 0x01, 6, 0 };
        internal static byte[] CMD_Disabled_combo_Scenario = { 0x01, 6, 1 }; 
        internal static byte[] CMD_Restore_DCv2 = { 2, 0, 0, 1, 0xff, 0xff, 0xff, 10 };
        internal static byte[] CMD_CC_Engine_TransferCMD = { 5, 3, 1, 8, 1, 0, 1, 1 };
        internal static byte[] CMD_Common_Engine_FreeMemory = { 5, 3, 1, 8, 3, 0, 0, 1 };
        internal static byte[] CMD_GetSupportExtVGA = { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x00, 0x02 }; 
        internal static byte[] CMD_HW_Monitor_Start = { 5, 3, 1, 8, 1, 0, 5, 6 };
        internal static byte[] CMD_HW_Monitor_Stop = { 5, 3, 1, 8, 1, 0, 5, 7 };
        internal static byte[] CMD_CheckMB_VGASupport = { 5, 3, 1, 8, 3, 1 };
        internal static byte[] CMD_CommonEngine_GetDiskInfo = { 5, 3, 1, 8, 3, 2, 0, 1 };
        internal static byte[] CMD_CommonEngine_GetAMDNPUInfo = { 5, 3, 1, 8, 3, 3, 0, 1 };
        internal static byte[] CMD_CommonEngine_RefreshDisk = { 5, 3, 1, 8, 3, 4, 0, 1 };
        internal static byte[] CMD_CommonEngine_RefreshDisk_Check = { 5, 3, 1, 8, 3, 5, 0, 1 };
        #endregion

        internal static Define_HW_Monitor _Define_HW_Monitor = new Define_HW_Monitor();
    
        internal static Define_HW_Monitor HW_Monitor_Data = null;
        internal static bool Running = true;
        internal static bool AlwaysTop = true;
        internal static bool IsSupportNewCMD = false; 
        internal static bool DCv2_WindowStatus = false;
        internal static bool DCv2_CheckBox_ExpandSwitch_CheckStatus = false;
        internal static bool bRefresh = false;
        internal static bool bDisplay = false;
        /// <summary>
        /// This is the General skin view. The timer refreshes it only when controlMode.currType is
        /// General and this field is not null.
        /// </summary>
        internal static UC_Monitor_Main Monitor = null;
        /// <summary>
        /// This is the NPU skin view, refreshed by the timer only when controlMode.currType is NPU
        /// and this field is set.
        /// </summary>
        internal static UC_Monitor_NPU Monitor_NPU = null;
        /// <summary>
        /// Guards Print. Static initialisers run before the field is first read, so the lock exists
        /// before the first log call.
        /// </summary>
        internal static object LogLock = new object();
        internal static EnumWaitUIApply WaitUIApply = EnumWaitUIApply.None;
        internal static string CPUName = "";
        /// <summary>
        /// Written by the timer loop from SM_CC_Engine; CPU_TempF is derived from this value rather
        /// than read separately.
        /// </summary>
        internal static int CPU_TempC = 0; //摄氏度温度
        internal static int CPU_TempF = 0; //华氏度温度
        internal static int GPU_TempC = 0; //摄氏度温度
        internal static int GPU_TempF = 0; //华氏度温度
        internal static int CurrentDegree_Temp = 0;
        internal static Thread Thread_Timer = null;
        /// <summary>
        /// The loop condition for CTimerUpdate.FunTimer. Clearing it ends the loop within one pass
        /// plus its 500 ms sleep.
        /// </summary>
        internal static bool IsRunning = false;
        internal static bool IsPELRAVEL_MB = false;
        internal static bool IsPELRAVEL_VGA = false;
        internal static bool Server_Ready = false;
        internal static bool bEnter = false;
        /// <summary>
        /// Together with SupportVGA, this decides whether the timer polls at all and whether views
        /// are refreshed; if both are false, no redraw is queued.
        /// </summary>
        internal static bool SupportMB = false;
        /// <summary>
        /// The timer can clear this when no listed graphics card has a known manufacturer.
        /// </summary>
        internal static bool SupportVGA = false;
        internal static bool SupportLANManager = false;
        internal static bool SupportMysticLight = false;
        internal static bool SupportDevice = false;
        internal static bool SupportNPU = false;
        internal static byte SupportExVGA = 0x00;
        internal static byte SupportExVGA_OC_Silent_Button = 0;
        internal static bool SupportExDevice = false;
        internal static int StartMode = -1;
        internal static int ChipsetFanMode = -1;
        internal static int LastStartMode = 0;
        internal static int ProfileIndex = 0;
        internal static int ActiveIndex = 0;
        internal static int ChipsetFanTable = -1; // chipset fan table
        internal static bool LockCPU = false;
        internal static bool LockFan = false;
        /// <summary>
        /// Must be true alongside SupportMB before the timer requests CPU engine data.
        /// </summary>
        internal static bool SM_CC_Engine_Ready = false;

        /// <summary>
        /// Starts as an empty instance, and the timer replaces it only with a non-null deserialised
        /// reply, so a failed fetch keeps the last good snapshot.
        /// </summary>
        internal static Struct_CC_Engine SM_CC_Engine = new Struct_CC_Engine();
        internal static Struct_CC_Engine SM_CC_Engine_Set = new Struct_CC_Engine();
        internal static List<Struct_VGA_EngineV2> VGA_EngineV2 = new List<Struct_VGA_EngineV2>();
        internal static bool SetGameBoost = false;
        internal static bool IsHasGamingMode = false;
        internal static bool GPU_AISupport = false;
        /// <summary>
        /// dynamic UI variables & Value transmission & Array initialization
        /// </summary>
        #region Setting_BindingData_Array
        internal static CC_Data _CC_Data = null;
        internal static int CC_ArrayCounts = 2;

        internal static List<Fan_IDIndex> List_CC_FanIDIndex_CPU = new List<Fan_IDIndex>();
        internal static List<Fan_IDIndex> List_CC_FanIDIndex_PUMP = new List<Fan_IDIndex>();
        internal static List<Fan_IDIndex> List_CC_FanIDIndex_SYS = new List<Fan_IDIndex>();
        internal static List<Fan_IDIndex> List_CC_FanIDIndex_EXT = new List<Fan_IDIndex>();
        internal static List<Fan_IDIndex> List_CC_FanIDIndex_Chipset = new List<Fan_IDIndex>();
        internal static List<Fan_IDIndex> List_CC_FanIDIndex_MOS = new List<Fan_IDIndex>();

        internal static List<BindingStruct_Commands> List_Monitor_BindingData = new List<BindingStruct_Commands>();
        internal static List<BindingStruct_Commands> List_CC_BindingData = new List<BindingStruct_Commands>();
        /// <summary>
        /// Creating the array allocates three null slots, and each list must be assigned before
        /// use; the same holds for the rows of DArray_CC_BD_GPU_Clock.
        /// </summary>
        internal static List<BindingStruct_Voltage> [] AList_CC_BD_Voltage = new List<BindingStruct_Voltage> [3];
        internal static List<int> List_CC_VolID_MB = new List<int>();
        internal static List<int> List_CC_VolID_DRAM = new List<int>();
        internal static int CC_VolID_IGP = 0;
        internal static int CC_VolID_IGP2 = 0;

        internal static bool CC_HasRatio = false;
        internal static bool CC_HasBaseClock = false;
        internal static bool CC_HasIGPClock = false;
        
        internal static float CC_CurRatio = 0.0f;
        internal static float CC_Ratio_Offset = 0.0f;
        internal static float CC_Ratio_Min = 0.0f;
        internal static float CC_Ratio_Max = 0.0f;
        
        internal static float CC_CurBaseClock = 0.0f;
        internal static float CC_BaseClock_Offset = 0.0f;
        internal static float CC_BaseClock_Min = 0.0f;
        internal static float CC_BaseClock_Max = 0.0f;

        internal static float CC_IGP_Ratio_Cur = 0.0f;
        internal static float CC_IGP_Ratio_Offset = 0.0f;
        internal static float CC_IGP_Ratio_Min = 0.0f;
        internal static float CC_IGP_Ratio_Max = 0.0f;
        internal static int CC_IGP_Ratio_Index = 0;

        internal static float CC_MaxTruboRatio = 0.0f;

        internal static int[] CC_SelectCore = new int[3];
        #endregion
        /// <summary>
        /// Declared above Log_FilePath because static field initialisers run in textual order and
        /// Log_FilePath reads this value.
        /// </summary>
        internal static CultureInfo TheCulture = CultureInfo.InvariantCulture;
        internal static bool ProcessIdleStatus = false;

        /// <summary>
        /// Computed once when the class initialises, so the file name carries the start date. A
        /// process that runs past midnight keeps writing to that same file.
        /// </summary>
        private static string Log_FilePath = string.Format(DataCenter.TheCulture, "{0}{1}\\{2}_{3}.txt", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), LogMonitor_FilePath, "Monitor", DateTime.Now.ToString("yyyy_MM_dd", TheCulture));

        internal static int SSD_TotalCounts = 0;
        internal static int HDD_TotalCounts = 0;
        internal static int GPU_TotalCounts = 0;
        internal static BindingStruct_GPU_Clock[][] DArray_CC_BD_GPU_Clock = new BindingStruct_GPU_Clock[3][];

        internal static System.Threading.CancellationTokenSource cts = new System.Threading.CancellationTokenSource();
        internal static bool LoopCheck = true;

        internal static int iMonitorCount = 0;
        internal static System.Version sUWP_Version = null;
        internal static System.Version sSDK_Version = null;
        internal static bool HaveResizableBar = false;
        internal static bool ResizableBarEnabled = false;
        internal static bool bSupportUI = false;


        internal static bool bDisplayCPUCoreTemp = false;
        internal static bool bDisplayCPUSocketTemp = false;

        /// <summary>
        /// General is the first value, so a new ControlModeValue starts in General mode.
        /// </summary>
        public enum eSkinType { General, NPU };
        /// <summary>
        /// Lets views bind to the skin type. Setting currType raises PropertyChanged only when the
        /// value actually changes.
        /// </summary>
        public class ControlModeValue : INotifyPropertyChanged
        {
            /// <summary>
            /// A public field; assigning it directly changes the mode without raising
            /// PropertyChanged.
            /// </summary>
            public eSkinType _mode;
            public eSkinType currType
            {
                get
                {
                    return _mode;
                }
                set
                {
                    if (_mode != value)
                    {
                        _mode = value;
                        NotifyPropertyChanged("currType");
                    }
                }
            }
            /// <summary>
            /// The name passed must match the property name exactly, or bindings to currType are
            /// not updated.
            /// </summary>
            private void NotifyPropertyChanged(String propertyName)
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
            public event PropertyChangedEventHandler PropertyChanged;
        }

        /// <summary>
        /// A single shared instance, read by the timer to choose which view to refresh.
        /// </summary>
        public static ControlModeValue controlMode = new ControlModeValue();

    }
}
