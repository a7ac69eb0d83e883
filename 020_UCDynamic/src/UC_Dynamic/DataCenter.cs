using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic
{
    /// <summary>
    /// Defines the <see cref="DataCenter" />
    /// </summary>
    internal static class DataCenter
    {
        #region ===== My SDK 基本屬性宣告資料區 =====

        /// <summary>
        /// Defines the ComponentName
        /// </summary>
        internal static string ComponentName = "Creator Mode";

        /// <summary>
        /// 沒有外掛時，顯示基本名稱
        /// </summary>
        internal static string[] FeatureName = new string[] { "Creator Mode" };

        /// <summary>
        /// 回傳Mode名稱，會依語系回傳
        /// </summary>
        internal static string[] DisplayName = { "Smart Priority" };

        /// <summary>
        /// Gets or sets the ComponentID
        /// </summary>
        internal static int ComponentID;

        /// <summary>
        /// Gets or sets the PlatformInfo
        /// </summary>
        internal static Struct_PlatformInfo PlatformInfo;

        /// <summary>
        /// Gets or sets the VGA_Engine
        /// </summary>
        internal static Struct_VGA_Engine VGA_Engine;

        /// <summary>
        /// Gets or sets the Transfer_ToUI
        /// </summary>
        internal static CommandHandler Transfer_ToUI = null;

        #endregion
        #region ===== 外掛模組的宣告參數 =====

        internal static bool bSupport_MysticLight = false;
        internal static bool bSupport_GameHighlight = false;
        internal static bool bSupport_VoiceCommand = false;
        internal static bool bSupport_Obnenex = false;

        internal static int Get_CMode = 0;

        /// <summary>
        /// Defines the i_Engineer_Mode
        /// </summary>
        internal static int i_Engineer_Mode = 4444;

        /// <summary>
        /// Defines the CMD_Change_UIStyle_Language
        /// </summary>
        internal static byte[] CMD_Change_UIStyle_Language = new byte[8] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x07 };

        /// <summary>
        /// Defines the CMD_Change_UIStyle_Dark
        /// </summary>
        internal static byte[] CMD_Change_UIStyle_Dark = new byte[8] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x05 };

        /// <summary>
        /// Defines the CMD_Change_UIStyle_Light
        /// </summary>
        internal static byte[] CMD_Change_UIStyle_Light = new byte[8] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x06 };

        /// <summary>
        /// Defines the CMD_Get_Mystic_Highlight_Voice
        /// </summary>
        internal static byte[] CMD_Get_Mystic_Highlight_Voice = new byte[8] { 0x03, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x02 };

        /// <summary>
        /// Defines the CMD_Hide_UserScenario_Monitor
        /// </summary>
        internal static byte[] CMD_Hide_UserScenario_Monitor = new byte[8] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x0C };

        /// <summary>
        /// Defines the CMD_SendUWP_Version
        /// </summary>
        internal static byte[] CMD_SendUWP_Version = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };

        /// <summary>
        /// Defines the CMD_CC_Engine_Data_Cur
        /// </summary>
        internal static byte[] CMD_CC_Engine_Data_Cur = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x00, 0x01 };

        /// <summary>
        /// Defines the CMD_CC_Engine_Data_Set
        /// </summary>
        internal static byte[] CMD_CC_Engine_Data_Set = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x00, 0x02 };

        /// <summary>
        /// Defines the CMD_CC_Engine_Transfer
        /// </summary>
        internal static byte[] CMD_CC_Engine_Transfer = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x01, 0x01 };

        /// <summary>
        /// Defines the CMD_VGA_Engine_Data
        /// </summary>
        internal static byte[] CMD_VGA_Engine_Data = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x00, 0x01 };

        /// <summary>
        /// Defines the CMD_VGA_Engine_Transfer
        /// </summary>
        internal static byte[] CMD_VGA_Engine_Transfer = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x01, 0x01 };

        /// <summary>
        /// Defines the CMD_SetCancelMode
        /// </summary>
        internal static byte[] CMD_SetCancelMode = new byte[2] { 0x01, 0x00 };

        /// <summary>
        /// Defines the CMD_SetExtremeMode
        /// </summary>
        internal static byte[] CMD_SetExtremeMode = new byte[2] { 0x01, 0x01 };

        /// <summary>
        /// Defines the CMD_SetBalancedMode
        /// </summary>
        internal static byte[] CMD_SetBalancedMode = new byte[2] { 0x01, 0x02 };

        /// <summary>
        /// Defines the CMD_SetSlientMode
        /// </summary>
        internal static byte[] CMD_SetSlientMode = new byte[2] { 0x01, 0x03 };

        /// <summary>
        /// Defines the CMD_SetUserMode
        /// </summary>
        internal static byte[] CMD_SetUserMode = new byte[2] { 0x01, 0x04 };

        /// <summary>
        /// Defines the CMD_SetCreatorMode
        /// </summary>
        internal static byte[] CMD_SetCreatorMode = new byte[2] { 0x01, 0x05 };

        /// <summary>
        /// Defines the CMD_Enabled_combo_Scenario
        /// </summary>
        internal static byte[] CMD_Enabled_combo_Scenario = new byte[3] { 0x01, 0x06, 0x00 };

        /// <summary>
        /// Defines the CMD_Disabled_combo_Scenario
        /// </summary>
        internal static byte[] CMD_Disabled_combo_Scenario = new byte[3] { 0x01, 0x06, 0x01 };

        /// <summary>
        /// Defines the CMD_Restore_DCv2
        /// </summary>
        internal static byte[] CMD_Restore_DCv2 = new byte[8] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x0A };

        /// <summary>
        /// Defines the CMD_CC_Engine_TransferCMD
        /// </summary>
        internal static byte[] CMD_CC_Engine_TransferCMD = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x01, 0x01 };

        /// <summary>
        /// Defines the CMD_Common_Engine_FreeMemory
        /// </summary>
        internal static byte[] CMD_Common_Engine_FreeMemory = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x03, 0x00, 0x00, 0x01 };

        /// <summary>
        /// Defines the CMD_Get_Scenario
        /// </summary>
        internal static byte[] CMD_Get_Scenario = new byte[8] { 0x04, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x01 };

        /// <summary>
        /// Defines the CMD_Reboot
        /// </summary>
        internal static byte[] CMD_Reboot = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0xFF, 0x00, 0x00, 0x01 };

        /// <summary>
        /// Defines the CMD_GetSupportExtVGA
        /// </summary>
        internal static byte[] CMD_GetSupportExtVGA = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x00, 0x02 };

        /// <summary>
        /// Defines the CMD_Set_Gaming_ModeOn
        /// </summary>
        internal static byte[] CMD_Set_Gaming_ModeOn = new byte[] { 0x05, 0x05, 0x05, 0x05, 0x05, 0x55, 0x44, 0x09 };

        /// <summary>
        /// Defines the CMD_Set_Performance_On
        /// </summary>
        internal static byte[] CMD_Set_Performance_On = new byte[] { 0x05, 0x05, 0x05, 0x05, 0x05, 0x55, 0x44, 0x0A };

        /// <summary>
        /// Defines the CMD_Set_Silent_On
        /// </summary>
        internal static byte[] CMD_Set_Silent_On = new byte[] { 0x05, 0x05, 0x05, 0x05, 0x05, 0x55, 0x44, 0x0B };

        /// <summary>
        /// Defines the CMD_Set_LockCPU_OnOff
        /// </summary>
        internal static byte[] CMD_Set_LockCPU_OnOff = new byte[] { 0x05, 0x05, 0x05, 0x05, 0x05, 0x55, 0x44, 0x0C };

        /// <summary>
        /// Defines the CMD_Set_LockFan_OnOff
        /// </summary>
        internal static byte[] CMD_Set_LockFan_OnOff = new byte[] { 0x05, 0x05, 0x05, 0x05, 0x05, 0x55, 0x44, 0x0D };

        /// <summary>
        /// Defines the CMD_CloseSafeMessage
        /// </summary>
        internal static byte[] CMD_CloseSafeMessage = new byte[] { 0x05, 0x05, 0x05, 0x05, 0x05, 0x55, 0x44, 0x0E };

        /// <summary>
        /// Defines the CMD_Set_Scenario
        /// </summary>
        internal static byte[] CMD_Set_Scenario = new byte[] { 0x99 };

        /// <summary>
        /// Defines the SC_KEYMENU
        /// </summary>
        internal const int SC_KEYMENU = 0xF100;

        /// <summary>
        /// Defines the WM_SYSCOMMAND
        /// </summary>
        internal const int WM_SYSCOMMAND = 0x0112;

        /// <summary>
        /// Defines the CMD_LockUI_SHOW
        /// </summary>
        internal static byte[] CMD_LockUI_SHOW = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x03 };

        /// <summary>
        /// Defines the CMD_GotoFROZR_AI_Cooling
        /// </summary>
        internal static byte[] CMD_GotoFROZR_AI_Cooling = new byte[8] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x15 };

        /// <summary>
        /// Defines the CMD_DCv2_Hide
        /// </summary>
        internal static byte[] CMD_DCv2_Hide = new byte[8] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x08 };

        /// <summary>
        /// Defines the CMD_DCv2_Show
        /// </summary>
        internal static byte[] CMD_DCv2_Show = new byte[8] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x09 };

        /// <summary>
        /// Defines the CMD_HW_Monitor_InitData
        /// </summary>
        internal static byte[] CMD_HW_Monitor_InitData = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x05, 0x01 };

        /// <summary>
        /// Defines the CMD_HW_Monitor_GetData
        /// </summary>
        internal static byte[] CMD_HW_Monitor_GetData = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x05, 0x02 };

        /// <summary>
        /// Defines the CMD_HW_Monitor_SetData
        /// </summary>
        internal static byte[] CMD_HW_Monitor_SetData = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x05, 0x03 };

        /// <summary>
        /// Defines the CMD_HW_Monitor_TopData
        /// </summary>
        internal static byte[] CMD_HW_Monitor_TopData = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x05, 0x04 };

        /// <summary>
        /// Defines the CMD_REG_SetKeyIntValue 設定機碼整數值
        /// </summary>
        internal static byte[] CMD_REG_SetKeyIntValue = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x11 };

        /// <summary>
        /// Defines the CMD_REG_SetKeyBinaryValue 設定機碼二進位值
        /// </summary>
        internal static byte[] CMD_REG_SetKeyBinaryValue = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x12 };

        /// <summary>
        /// Defines the CMD_REG_SetKeyValue
        /// </summary>
        internal static byte[] CMD_REG_SetKeyValue = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x13 };

        /// <summary>
        /// Defines the CMD_REG_SetExternKeyIntValue
        /// </summary>
        internal static byte[] CMD_REG_SetExternKeyIntValue = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x21 };

        /// <summary>
        /// Defines the CMD_REG_SetExternKeyValue
        /// </summary>
        internal static byte[] CMD_REG_SetExternKeyValue = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x22 };

        /// <summary>
        /// Defines the CMD_REG_DeleteKey 刪除機碼
        /// </summary>
        internal static byte[] CMD_REG_DeleteKey = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x31 };

        /// <summary>
        /// Defines the CMD_REG_DeleteSubKeyTree 刪除子機碼(不包含本身機碼)
        /// </summary>
        internal static byte[] CMD_REG_DeleteSubKeyTree = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x32 };

        /// <summary>
        /// Defines the CMD_ActionData
        /// </summary>
        internal static byte[] CMD_ActionData = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x08, 0x01 };

        /// <summary>
        /// Gets or sets the _Define_HW_Monitor
        /// </summary>
        internal static Define_HW_Monitor _Define_HW_Monitor = new Define_HW_Monitor();

        /// <summary>
        /// Gets or sets the HW_Monitor_Data
        /// </summary>
        internal static Define_HW_Monitor HW_Monitor_Data = null;

        /// <summary>
        /// Gets or sets a value indicating whether Running
        /// </summary>
        internal static bool Running = true;

        /// <summary>
        /// Gets or sets a value indicating whether AlwaysTop
        /// </summary>
        internal static bool AlwaysTop = true;

        /// <summary>
        /// Gets or sets a value indicating whether DCv2_WindowStatus
        /// </summary>
        internal static bool DCv2_WindowStatus = false;

        /// <summary>
        /// Gets or sets the sUWP_Version
        /// </summary>
        internal static Version sUWP_Version = null;

        /// <summary>
        /// Gets or sets the sSDK_Version
        /// </summary>
        internal static Version sSDK_Version = null;

        /// <summary>
        /// Gets or sets the Creator_Mode
        /// </summary>
        internal static UC_Creator_Mode_New Creator_Mode_V2 = null;

        /// <summary>
        /// Defines the LogLock
        /// </summary>
        internal static Object LogLock = new Object();

        /// <summary>
        /// Defines the bFahrenheit
        /// </summary>
        internal static bool bFahrenheit = false; //false is Celsius

        /// <summary>
        /// Gets or sets the Thread_Timer
        /// </summary>
        internal static System.Threading.Thread Thread_Timer = null;

        /// <summary>
        /// Gets or sets a value indicating whether IsRunning
        /// </summary>
        internal static bool IsRunning = true;

        /// <summary>
        /// Gets or sets a value indicating whether IsPELRAVEL_MB
        /// </summary>
        internal static bool IsPELRAVEL_MB = false;

        /// <summary>
        /// Gets or sets a value indicating whether IsPELRAVEL_VGA
        /// </summary>
        internal static bool IsPELRAVEL_VGA = false;

        /// <summary>
        /// Gets or sets a value indicating whether Server_Ready
        /// </summary>
        internal static bool Server_Ready = false;

        /// <summary>
        /// Gets or sets a value indicating whether SupportMB
        /// </summary>
        internal static bool SupportMB = false;

        /// <summary>
        /// Gets or sets a value indicating whether SupportVGA
        /// </summary>
        internal static bool SupportVGA = false;

        /// <summary>
        /// Gets or sets a value indicating whether SupportLANManager
        /// </summary>
        internal static bool SupportLANManager = false;

        /// <summary>
        /// Gets or sets a value indicating whether SupportMysticLight
        /// </summary>
        internal static bool SupportMysticLight = false;

        /// <summary>
        /// Gets or sets a value indicating whether SupportDevice
        /// </summary>
        internal static bool SupportDevice = false;

        /// <summary>
        /// Gets or sets the SupportExVGA
        /// </summary>
        internal static byte SupportExVGA = 0;

        /// <summary>
        /// Gets or sets the SupportExVGA_OC_Silent_Button
        /// </summary>
        internal static byte SupportExVGA_OC_Silent_Button = 0;

        /// <summary>
        /// Gets or sets a value indicating whether SupportExDevice
        /// </summary>
        internal static bool SupportExDevice = false;

        /// <summary>
        /// Gets or sets the StartMode
        /// </summary>
        internal static int StartMode = -1;

        /// <summary>
        /// Gets or sets the ChipsetFanMode
        /// </summary>
        internal static int ChipsetFanMode = -1;

        /// <summary>
        /// Gets or sets the LastStartMode
        /// </summary>
        internal static int LastStartMode = 0;

        /// <summary>
        /// Gets or sets the ProfileIndex
        /// </summary>
        internal static int ProfileIndex = 0;

        /// <summary>
        /// Gets or sets the ActiveIndex
        /// </summary>
        internal static int ActiveIndex = 0;

        /// <summary>
        /// Gets or sets the ChipsetFanTable
        /// </summary>
        internal static int ChipsetFanTable = -1;

        /// <summary>
        /// Gets or sets a value indicating whether LockCPU
        /// </summary>
        internal static bool LockCPU = false;

        /// <summary>
        /// Gets or sets a value indicating whether LockFan
        /// </summary>
        internal static bool LockFan = false;

        /// <summary>
        /// Gets or sets a value indicating whether SM_CC_Engine_Ready
        /// </summary>
        internal static bool SM_CC_Engine_Ready = false;

        /// <summary>
        /// Gets or sets the SM_CC_Engine
        /// </summary>
        internal static Struct_CC_Engine SM_CC_Engine = new Struct_CC_Engine();

        /// <summary>
        /// Gets or sets the SM_CC_Engine_Set
        /// </summary>
        internal static Struct_CC_Engine SM_CC_Engine_Set = new Struct_CC_Engine();

        /// <summary>
        /// Gets or sets a value indicating whether SetGameBoost
        /// </summary>
        internal static bool SetGameBoost = false;

        /// <summary>
        /// Gets or sets a value indicating whether IsHasGamingMode
        /// </summary>
        internal static bool IsHasGamingMode = false;

        /// <summary>
        /// Gets or sets a value indicating whether SW_Mode
        /// </summary>
        internal static bool SW_Mode = false;

        /// <summary>
        /// Gets or sets the FirstSelectSection
        /// </summary>
        internal static int FirstSelectSection = 0;

        /// <summary>
        /// Gets or sets the OCSection
        /// </summary>
        internal static int OCSection = 0;

        /// <summary>
        /// Gets or sets a value indicating whether OCStatus
        /// </summary>
        internal static bool OCStatus = false;

        /// <summary>
        /// Gets or sets a value indicating whether OC_ChangeMode
        /// </summary>
        internal static bool OC_ChangeMode = false;

        /// <summary>
        /// Gets or sets the CC_ArrayCounts
        /// </summary>
        internal static int CC_ArrayCounts = 2;

        /// <summary>
        /// Gets or sets a value indicating whether CC_HasRatio
        /// </summary>
        internal static bool CC_HasRatio = false;

        /// <summary>
        /// Gets or sets a value indicating whether CC_HasBaseClock
        /// </summary>
        internal static bool CC_HasBaseClock = false;

        /// <summary>
        /// Gets or sets a value indicating whether CC_HasIGPClock
        /// </summary>
        internal static bool CC_HasIGPClock = false;

        /// <summary>
        /// Gets or sets the CC_CurRatio
        /// </summary>
        internal static float CC_CurRatio = 0.0f;

        /// <summary>
        /// Gets or sets the CC_Ratio_Offset
        /// </summary>
        internal static float CC_Ratio_Offset = 0.0f;

        /// <summary>
        /// Gets or sets the CC_Ratio_Min
        /// </summary>
        internal static float CC_Ratio_Min = 0.0f;

        /// <summary>
        /// Gets or sets the CC_Ratio_Max
        /// </summary>
        internal static float CC_Ratio_Max = 0.0f;

        /// <summary>
        /// Gets or sets the CC_CurBaseClock
        /// </summary>
        internal static float CC_CurBaseClock = 0.0f;

        /// <summary>
        /// Gets or sets the CC_BaseClock_Offset
        /// </summary>
        internal static float CC_BaseClock_Offset = 0.0f;

        /// <summary>
        /// Gets or sets the CC_BaseClock_Min
        /// </summary>
        internal static float CC_BaseClock_Min = 0.0f;

        /// <summary>
        /// Gets or sets the CC_BaseClock_Max
        /// </summary>
        internal static float CC_BaseClock_Max = 0.0f;

        /// <summary>
        /// Gets or sets the CC_IGP_Ratio_Cur
        /// </summary>
        internal static float CC_IGP_Ratio_Cur = 0.0f;

        /// <summary>
        /// Gets or sets the CC_IGP_Ratio_Offset
        /// </summary>
        internal static float CC_IGP_Ratio_Offset = 0.0f;

        /// <summary>
        /// Gets or sets the CC_IGP_Ratio_Min
        /// </summary>
        internal static float CC_IGP_Ratio_Min = 0.0f;

        /// <summary>
        /// Gets or sets the CC_IGP_Ratio_Max
        /// </summary>
        internal static float CC_IGP_Ratio_Max = 0.0f;

        /// <summary>
        /// Gets or sets the CC_IGP_Ratio_Index
        /// </summary>
        internal static int CC_IGP_Ratio_Index = 0;

        /// <summary>
        /// Gets or sets the CC_MaxTruboRatio
        /// </summary>
        internal static float CC_MaxTruboRatio = 0.0f;

        /// <summary>
        /// Gets or sets the CC_SelectCore
        /// </summary>
        internal static int[] CC_SelectCore = new int[3];

        /// <summary>
        /// Gets or sets the List_CC_VolID_MB
        /// </summary>
        internal static List<int> List_CC_VolID_MB = new List<int>();

        /// <summary>
        /// Gets or sets the List_CC_VolID_DRAM
        /// </summary>
        internal static List<int> List_CC_VolID_DRAM = new List<int>();

        /// <summary>
        /// Gets or sets the CC_VolID_IGP
        /// </summary>
        internal static int CC_VolID_IGP = 0;

        /// <summary>
        /// Gets or sets the CC_FastBoot_Index
        /// </summary>
        internal static int CC_FastBoot_Index = -1;

        /// <summary>
        /// Gets or sets a value indicating whether CC_FastBoot_Support
        /// </summary>
        internal static bool CC_FastBoot_Support = false;

        /// <summary>
        /// Gets or sets a value indicating whether CC_FastBoot_Status
        /// </summary>
        internal static bool CC_FastBoot_Status = false;

        /// <summary>
        /// Gets or sets the CC_WarningCounts
        /// </summary>
        internal static int CC_WarningCounts = 0;

        /// <summary>
        /// Gets or sets the CC_Warning_IsSelectAll
        /// </summary>
        internal static bool[] CC_Warning_IsSelectAll = new bool[3];

        /// <summary>
        /// Gets or sets the CC_Warning_IsAlertSound
        /// </summary>
        internal static bool[] CC_Warning_IsAlertSound = new bool[3];

        /// <summary>
        /// Gets or sets a value indicating whether ProcessIdleStatus
        /// </summary>
        internal static bool ProcessIdleStatus = false;

        /// <summary>
        /// Gets or sets the GPU_TotalCounts
        /// </summary>
        internal static int GPU_TotalCounts = 0;

        /// <summary>
        /// Gets or sets the cts
        /// </summary>
        internal static CancellationTokenSource cts = new CancellationTokenSource();

        /// <summary>
        /// Gets or sets a value indicating whether LoopCheck
        /// </summary>
        internal static bool LoopCheck = true;

        /// <summary>
        /// Gets or sets the str_Performance
        /// </summary>
        internal static string str_Performance = "";

        /// <summary>
        /// Gets or sets the str_Balanced
        /// </summary>
        internal static string str_Balanced = "";

        /// <summary>
        /// Gets or sets the str_Silent
        /// </summary>
        internal static string str_Silent = "";

        /// <summary>
        /// Gets or sets the str_CreatorMode
        /// </summary>
        internal static string str_CreatorMode = "";

        /// <summary>
        /// Gets or sets the str_Customize
        /// </summary>
        internal static string str_Customize = "";

        #endregion
        #region ===== CreatorMode 基本UI屬性宣告資料區 =====

        /// <summary>
        /// Gets or sets a value indicating whether bSupportUI
        /// </summary>
        internal static bool bSupportUI = false;

        /// <summary>
        /// Defines the _Log_FilePath
        /// </summary>
        static String _Log_FilePath = String.Format("{0}{1}\\{2}_{3}.txt", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "\\PELRAVEL\\PELRAVEL Center\\Creator Mode", "Creator Mode", DateTime.Now.ToString("yyyy_MM_dd"));

        /// <summary>
        /// Print api debug log
        /// </summary>
        /// <param name="In_LogContent">The in_LogContent<see cref="string"/></param>
        internal static void Print(String In_LogContent)
        {
            // Null or empty messages are dropped before any file work happens.
            if (!String.IsNullOrEmpty(In_LogContent))
            {
                // All logging failures are swallowed, so a locked file or a missing permission
                // never reaches the caller.
                try
                {
                    // Serializes writers from different threads so lines from concurrent calls do
                    // not interleave or collide on the file handle.
                    lock (LogLock)
                    {
                        // Creates the log folder under CommonApplicationData on demand. The
                        // per-day file name is built once, when the class is first used, so a
                        // process that runs past midnight keeps writing to the first day's file.
                        if (!System.IO.Directory.Exists(String.Format("{0}{1}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "\\PELRAVEL\\PELRAVEL Center\\Creator Mode")))
                        {
                            System.IO.Directory.CreateDirectory(String.Format("{0}{1}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "\\PELRAVEL\\PELRAVEL Center\\Creator Mode"));
                        }
                        System.IO.FileInfo fi = new System.IO.FileInfo(_Log_FilePath);
                        // Size cap of 5 * 1024 * 1024 = 5,242,880 bytes. Once the file passes it,
                        // the file is deleted and logging restarts from empty, rather than being
                        // trimmed.
                        if (fi.Exists && fi.Length > 5 * 1024 * 1024)
                        {
                            fi.Delete();
                        }
                        // Opens in append mode with UTF-8. The using block closes the file after
                        // each line, so no handle stays open between calls.
                        using (System.IO.StreamWriter sw = new System.IO.StreamWriter(_Log_FilePath, true, System.Text.Encoding.UTF8))
                        {
                            // Each line is a millisecond timestamp followed by six spaces and the
                            // message.
                            sw.WriteLine(String.Format("{0}      {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), In_LogContent));
                            sw.Flush();
                        }
                    }
                }
                catch { }
            }
        }
        #endregion
    }
}
