/*
 * Holds the module's shared state as static fields: command byte codes sent to the local service,
 * feature flags, latest readings and UI references. The polling loop in CTimerUpdate reads the
 * flags and command codes, and writes engine snapshots and CPU temperatures back here.
 * Initialization reads PlatformInfo and TheCulture to choose resource files. The fields are plain
 * statics that the polling thread and the UI thread both reach directly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace UC_Dynamic
{
    #region DataCenter
    internal static class DataCenter
    {
        internal static int ComponentID;
        internal static string ComponentName = "Monitor";
        /// <summary>
        /// FeatureName and DisplayName are parallel one-element arrays, so index 0 of each
        /// describes the same feature.
        /// </summary>
        internal static string[] FeatureName = new string[] { "Monitor" };
        internal static string[] DisplayName = new string[] { "Hardware Monitoring" };
        /// <summary>
        /// Starts null, and nothing in this class assigns a handler.
        /// </summary>
        internal static CS_CommonAPI.CommandHandler Transfer_ToUI = null;
        
        /// <summary>
        /// Initialization reads DisplayLCID from it to choose the language file and UI_Platform to
        /// choose the style file, so it must be filled before CreateMultiLang runs.
        /// </summary>
        internal static CS_CommonAPI.Struct_PlatformInfo PlatformInfo;

        internal static int SupportVer = 1;

        /// <summary>
        /// Each CMD_ array is a fixed command code passed as-is to the service. The arrays are
        /// mutable and shared, so changing an element changes every later request that uses that
        /// array.
        /// </summary>
        internal static byte[] CMD_Change_UIStyle_Language = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x07 };
        internal static byte[] CMD_Change_UIStyle_Dark = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x05 };
        internal static byte[] CMD_Change_UIStyle_Light = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x06 };
        internal static byte[] CMD_Hide_UserScenario_Monitor = new byte[] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x0C };

        internal static byte[] CMD_SendUWP_Version = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };
        /// <summary>
        /// Sent by CTimerUpdate on each pass to fetch the current CPU engine data, which comes back
        /// as UTF-8 JSON.
        /// </summary>
        internal static byte[] CMD_CC_Engine_Data_Cur = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x00, 0x01 };
        internal static byte[] CMD_CC_Engine_Transfer = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x01, 0x01 };
        internal static byte[] CMD_DCv2_Hide = new byte[] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x08 };
        internal static byte[] CMD_DCv2_Show = new byte[] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x09 };

        /// <summary>
        /// Sent by CTimerUpdate on each pass while SupportVGA is set; the reply is converted from
        /// bytes to Struct_VGA_Engine.
        /// </summary>
        internal static byte[] CMD_VGA_Engine_Data = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x00, 0x01 };
        internal static byte[] CMD_VGA_Engine_Transfer = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x01, 0x01 };
        /// <summary>
        /// Overwritten by the polling loop with every reply longer than one byte.
        /// </summary>
        internal static CS_CommonAPI.Struct_VGA_Engine VGA_Engine;

        /// <summary>
        /// Unlike the eight-byte codes around them, these two are three bytes long and differ only
        /// in their last byte.
        /// </summary>
        internal static byte[] CMD_Enabled_combo_Scenario = new byte[] { 0x01, 0x06, 0x00 };
        internal static byte[] CMD_Disabled_combo_Scenario = new byte[] { 0x01, 0x06, 0x01 };

        internal static byte[] CMD_Restore_DCv2 = new byte[] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x0A };

        internal static byte[] CMD_CC_Engine_TransferCMD = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x01, 0x01 };//Length = 8


        internal static byte[] CMD_Common_Engine_FreeMemory = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x03, 0x00, 0x00, 0x01 };



        //T_VGA
        internal static byte[] CMD_GetSupportExtVGA = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x00, 0x02 };




        //HW_Monitor
        internal static byte[] CMD_HW_Monitor_InitData = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x05, 0x01 };
        internal static byte[] CMD_HW_Monitor_GetData = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x05, 0x02 };
        internal static byte[] CMD_HW_Monitor_SetData = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x05, 0x03 };
        internal static byte[] CMD_HW_Monitor_TopData = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x05, 0x04 };
        
        internal static byte[] CMD_HW_Monitor_Start = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x05, 0x06 };
        internal static byte[] CMD_HW_Monitor_Stop = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x05, 0x07 };
        /// <summary>
        /// Created up front, while HW_Monitor_Data starts null.
        /// </summary>
        internal static CS_CommonAPI.Define_HW_Monitor _Define_HW_Monitor = new CS_CommonAPI.Define_HW_Monitor();
        internal static CS_CommonAPI.Define_HW_Monitor HW_Monitor_Data = null;




        internal static byte[] CMD_REG_SetKeyIntValue = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x11 };
        internal static byte[] CMD_REG_SetKeyBinaryValue = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x12 };
        internal static byte[] CMD_REG_SetKeyValue = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x13 };


        internal static byte[] CMD_REG_SetExternKeyIntValue = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x21 };
        internal static byte[] CMD_REG_SetExternKeyValue = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x22 };
        internal static byte[] CMD_REG_DeleteKey = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x31 };
        internal static byte[] CMD_REG_DeleteSubKeyTree = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x32 };

        
        /// <summary>
        /// Separate from IsRunning; the polling loop checks only IsRunning.
        /// </summary>
        internal static bool Running = true;
        internal static bool AlwaysTop = true;
        internal static bool DCv2_WindowStatus = false;
        internal static bool DCv2_CheckBox_ExpandSwitch_CheckStatus = false;
        /// <summary>
        /// The control whose dispatcher the polling loop posts ThreadUpdateUI to; while this is
        /// null, no UI refresh is queued.
        /// </summary>
        internal static UC_Monitor Monitor = null;
        /// <summary>
        /// A plain object instance, the usual form of a token for lock statements.
        /// </summary>
        internal static object LogLock = new object();
        internal static EnumWaitUIApply WaitUIApply = EnumWaitUIApply.None;

        internal static string CPUName = "";
        /// <summary>
        /// Written by the polling loop from the first element of SM_CC_Engine.TemperatureValue;
        /// CPU_TempF is derived from it in the same pass.
        /// </summary>
        internal static int CPU_TempC = 0;
        internal static int CPU_TempF = 0;

        internal static int GPU_TempC = 0;
        internal static int GPU_TempF = 0;
        internal static int CurrentDegree_Temp = 0;

        /// <summary>
        /// Starts null, and nothing in this class creates the thread.
        /// </summary>
        internal static Thread Thread_Timer = null;

        /// <summary>
        /// Starts false, and the polling loop exits as soon as it sees false. It must be set true
        /// before the loop starts and cleared to stop it.
        /// </summary>
        internal static bool IsRunning = false;


        internal static bool IsPELRAVEL_MB = false;
        internal static bool IsPELRAVEL_VGA = false;

        internal static bool Server_Ready = false;


        /// <summary>
        /// Both default to false, so no data is polled until one of them is turned on.
        /// </summary>
        internal static bool SupportMB = false;
        internal static bool SupportVGA = false;


        internal static bool SupportLANManager = false;
        internal static bool SupportMysticLight = false;
        internal static bool SupportDevice = false;

        internal static byte SupportExVGA = 0;
        /// <summary>
        /// The values combine as bit flags, with 3 being 1 | 2.
        /// </summary>
        internal static byte SupportExVGA_OC_Silent_Button = 0;//0:Unsupport 1:Support OC 2:Support Silent 3:Support OC&SilentButton

        internal static bool SupportExDevice = false;


        /// <summary>
        /// These three start at -1, while LastStartMode, ProfileIndex and ActiveIndex start at 0.
        /// </summary>
        internal static int StartMode = -1;
        internal static int ChipsetFanMode = -1;

        internal static int LastStartMode = 0;
        internal static int ProfileIndex = 0;
        internal static int ActiveIndex = 0;

        internal static int ChipsetFanTable = -1;

        internal static bool LockCPU = false;
        internal static bool LockFan = false;



        /// <summary>
        /// Must be true, along with SupportMB, before the polling loop requests CPU engine data.
        /// </summary>
        internal static bool SM_CC_Engine_Ready = false;
        /// <summary>
        /// Starts as an empty instance rather than null, so the polling loop's null check passes
        /// before any reply arrives. Each successful, non-null parse replaces it.
        /// </summary>
        internal static CS_CommonAPI.Struct_CC_Engine SM_CC_Engine = new CS_CommonAPI.Struct_CC_Engine();
        /// <summary>
        /// A separate instance from SM_CC_Engine, so changes made here do not touch the polled
        /// snapshot.
        /// </summary>
        internal static CS_CommonAPI.Struct_CC_Engine SM_CC_Engine_Set = new CS_CommonAPI.Struct_CC_Engine();
        internal static bool SetGameBoost = false;
        internal static bool IsHasGamingMode = false;

        /// <summary>
        /// The polling loop prints its error messages through this; it starts null.
        /// </summary>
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
        /// Creating the array gives three null slots, and each list must be created before it is
        /// used.
        /// </summary>
        internal static List<BindingStruct_Voltage>[] AList_CC_BD_Voltage = new List<BindingStruct_Voltage>[3];
        



        internal static List<int> List_CC_VolID_MB = new List<int>();
        internal static List<int> List_CC_VolID_DRAM = new List<int>();
        internal static int CC_VolID_IGP = 0;


        internal static bool CC_HasRatio = false;
        internal static bool CC_HasBaseClock = false;
        internal static bool CC_HasIGPClock = false;


        internal static float CC_CurRatio = 0f;
        internal static float CC_Ratio_Offset = 0f;
        internal static float CC_Ratio_Min = 0f;
        internal static float CC_Ratio_Max = 0f;


        internal static float CC_CurBaseClock = 0f;
        internal static float CC_BaseClock_Offset = 0f;
        internal static float CC_BaseClock_Min = 0f;
        internal static float CC_BaseClock_Max = 0f;

        internal static float CC_IGP_Ratio_Cur = 0f;
        internal static float CC_IGP_Ratio_Offset = 0f;
        internal static float CC_IGP_Ratio_Min = 0f;
        internal static float CC_IGP_Ratio_Max = 0f;
        internal static int CC_IGP_Ratio_Index = 0;




        internal static float CC_MaxTruboRatio = 0f;


        /// <summary>
        /// Three entries, all zero at start.
        /// </summary>
        internal static int[] CC_SelectCore = new int[3] { 0, 0, 0 };
        /// <summary>
        /// The invariant culture keeps number formatting, such as the LCID in resource paths, the
        /// same under every system locale.
        /// </summary>
        internal static CultureInfo TheCulture = CultureInfo.InvariantCulture;

        internal static bool ProcessIdleStatus = false;



        //GPU Core
        internal static int GPU_TotalCounts = 0;
        /// <summary>
        /// A jagged array whose three rows start null and must be assigned before anything indexes
        /// into them.
        /// </summary>
        internal static BindingStruct_GPU_Clock[][] DArray_CC_BD_GPU_Clock = new BindingStruct_GPU_Clock[3][];



        internal static CancellationTokenSource cts = new CancellationTokenSource();
        internal static bool LoopCheck = true;



        internal static int iMonitorCount = 0;


        /// <summary>
        /// Both stay null until a version is stored.
        /// </summary>
        internal static Version sUWP_Version = null;
        internal static Version sSDK_Version = null;

        internal static bool HaveResizableBar = false;
        internal static bool ResizableBarEnabled = false;

        internal static bool bSupportUI = false;

    }
    #endregion
}
