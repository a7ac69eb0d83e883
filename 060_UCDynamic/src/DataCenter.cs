/*
 * Holds the process-wide state for the plug-in: the host-assigned ID and platform data, the byte
 * command codes that PluginClass.Transfer_Command matches incoming data against, the support flags
 * and versions those commands fill in, and the single UC_Gaming_Mode_New instance. Every member is
 * static, so PluginClass and the control read and write the same values without passing them
 * around. Print appends timestamped lines to a dated log file under the common application data
 * folder.
 */
using CS_CommonAPI;
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using System.Windows.Threading;
using System.Threading;
using System.Management;
using System.Security.Cryptography;

namespace UC_Dynamic
{
    internal static class DataCenter
    {
        #region === Win32 API ===
        /// <summary>
        /// Standard Win32 values: the window-menu command message and, with it, the command a
        /// window receives when the keyboard opens its system menu.
        /// </summary>
        internal const int WM_SYSCOMMAND = 0x112;
        internal const int SC_KEYMENU = 0xF100;
        #endregion

        /// <summary>
        /// UI_Platform values: 1 and 2 are the suite's own dark and light styles (GM_Dark,
        /// GM_Light), 3 and 4 the co-branded ones (EVA_GM_Dark, EVA_GM_Light) that show the title
        /// image.
        /// </summary>
        internal enum Platform_Type : uint
        {
            ALIENWARE = 1,
            PELRAVEL = 2,
            INTEL = 3,
            IDT = 4
        }

        #region === 外部 DLL所需變數 ===
        /// <summary>
        /// Set by PluginClass.ComponentID and passed to C_Client.SendData when a UWP version
        /// command is sent back.
        /// </summary>
        internal static int ComponentID = 0;
        /// <summary>
        /// Stored by PluginClass.Transfer_StructData; MainEntry walks its ModuleInfo, and the
        /// language command overwrites its DisplayLCID.
        /// </summary>
        internal static Struct_PlatformInfo PlatformInfo;
        internal static Struct_VGA_Engine VGA_Engine;
        #endregion

        #region === 組件相關資訊 ===
        /// <summary>
        /// Used to find the module entry in PlatformInfo.ModuleInfo, for the EX_Support check and
        /// in the log file name, so changing it affects all three.
        /// </summary>
        internal static string ComponentName = "Gaming Mode";
        /// <summary>
        /// MapToContent compares against the literal "Gaming Mode", not this array, so renaming the
        /// feature here alone leaves the page unmapped.
        /// </summary>
        internal static string[] FeatureName = new string[] { "Gaming Mode" };
        /// <summary>
        /// One-slot array; PluginClass.DisplayName overwrites slot 0 with the localized title, or
        /// replaces the whole array with the default when the resource is missing.
        /// </summary>
        internal static string[] DisplayName = new string[] { "Gaming Mode" };
        internal static CommandHandler Transfer_ToUI = null;
        #endregion

        #region === 共用變數 ===
        internal static int SupportVer = 1;
        internal static int i_Engineer_Mode = 4444;

        /// <summary>
        /// 客製化的中途命令宣告 : Begin
        /// </summary>
        /// 
        internal static byte[] CMD_Change_UIStyle_Language = new byte[] { 9, 9, 9, 9, 255, 255, 255, 7 };

/// <summary>
/// Transfer_Command compares codes like this one over exactly their first eight bytes and reads any
/// incoming bytes after index 7 as the payload.
/// </summary>
internal static byte[] CMD_Change_UIStyle_Dark = new byte[] { 9, 9, 9, 9, 255, 255, 255, 5 };

internal static byte[] CMD_Change_UIStyle_Light = new byte[] { 9, 9, 9, 9, 255, 255, 255, 6 };

internal static byte[] CMD_Show_ML_AB = new byte[] { 3, 0, 0, 1, 255, 255, 255, 1 };

internal static byte[] CMD_Get_Mystic_Highlight_Voice = new byte[] { 3, 0, 0, 1, 255, 255, 255, 2 };

internal static byte[] CMD_Show_TrueColor = new byte[] { 2, 0, 0, 1, 255, 255, 255, 20 };

internal static byte[] CMD_Show_UserScenario = new byte[] { 7, 0, 0, 1, 255, 255, 255, 6 };

internal static byte[] CMD_Hide_UserScenario_Monitor = new byte[] { 2, 0, 0, 1, 255, 255, 255, 12 };

internal static byte[] CMD_SendUWP_Version = new byte[] { 5, 3, 1, 8, 7, 0, 0, 6 };

internal static byte[] CMD_CC_Engine_Data_Cur = new byte[] { 5, 3, 1, 8, 1, 0, 0, 1 };

internal static byte[] CMD_VGA_Engine_Data = new byte[] { 5, 3, 1, 8, 2, 0, 0, 1 };

internal static byte[] CMD_VGA_Engine_Transfer = new byte[] { 5, 3, 1, 8, 2, 0, 1, 1 };

internal static byte[] CMD_Enabled_combo_Scenario = new byte[] { 1, 6, 0 };

internal static byte[] CMD_Disabled_combo_Scenario = new byte[] { 1, 6, 1 };

internal static byte[] CMD_Restore_DCv2 = new byte[] { 2, 0, 0, 1, 255, 255, 255, 10 };

internal static byte[] CMD_CC_Engine_TransferCMD = new byte[] { 5, 3, 1, 8, 1, 0, 1, 1 };

internal static byte[] CMD_Common_Engine_FreeMemory = new byte[] { 5, 3, 1, 8, 3, 0, 0, 1 };

internal static byte[] CMD_Get_Scenario = new byte[] { 4, 0, 0, 1, 255, 255, 255, 1 };

internal static byte[] CMD_Reboot = new byte[] { 5, 3, 1, 8, 255, 0, 0, 1 };

internal static byte[] CMD_GetSupportExtVGA = new byte[] { 5, 3, 1, 8, 2, 0, 0, 2 };

internal static byte[] CMD_Set_Gaming_ModeOn = new byte[] { 5, 5, 5, 5, 5, 85, 68, 9 };

internal static byte[] CMD_Set_Scenario = new byte[] { 0x99 };

internal static byte[] CMD_LockUI_SHOW = new byte[] { 5, 3, 1, 8, 7, 1, 0, 3 };

internal static byte[] CMD_DCv2_Hide = new byte[] { 2, 0, 0, 1, 255, 255, 255, 8 };

internal static byte[] CMD_DCv2_Show = new byte[] { 2, 0, 0, 1, 255, 255, 255, 9 };

internal static byte[] CMD_REG_SetKeyIntValue = new byte[] { 5, 3, 1, 8, 0, 0, 9, 0X11 };
internal static byte[] CMD_REG_SetKeyBinaryValue = new byte[] { 5, 3, 1, 8, 0, 0, 9, 0X12 };
internal static byte[] CMD_REG_SetKeyValue = new byte[] { 68, 121, 102, 55, 44, 68, 51, 0X46 };
internal static byte[] CMD_REG_SetExternKeyIntValue = new byte[] { 5, 3, 1, 8, 0, 0, 9, 0X21 };
internal static byte[] CMD_REG_SetExternKeyValue = new byte[] { 59, 60, 106, 98, 5, 3, 113, 0X23 };
internal static byte[] CMD_REG_DeleteKey = new byte[] { 105, 123, 34, 2, 37, 61, 106, 0X20 };
/// <summary>
/// MainEntry grows this array with Array.Resize and writes a registry path after its eight code
/// bytes, so from then on the static field holds the longer array.
/// </summary>
internal static byte[] CMD_REG_DeleteSubKeyTree = new byte[] { 52, 21, 36, 6, 127, 64, 77, 0X3B };

internal static byte[] CMD_ActionData = new byte[] { 5, 3, 1, 8, 0, 0, 8, 1 };

internal static bool Running = true;
internal static bool AlwaysTop = true;
internal static bool bGameMode_IsCheck = false;
internal static bool bApp_Enabled_IsCheck = false;
internal static bool bInitData = false;
internal static bool DCv2_WindowStatus = false;
internal static Version sUWP_Version = null;
internal static Version sSDK_Version = null;
/// <summary>
/// Filled from payload bytes in Transfer_Command; each becomes true only when its byte equals 1.
/// </summary>
internal static bool bSupport_Performance = false;
internal static bool bSupport_TrueColor = false;
internal static bool bSupport_MysticLight = false;
internal static bool bSupport_GameHighlight = false;
internal static bool bSupport_VoiceCommand = false;
internal static bool bSupport_Obnenex = false;
/// <summary>
/// Set to true whenever the true-color command arrives, even when it carried no payload and support
/// was turned off.
/// </summary>
internal static bool bGetShowTrueColor = false;
internal static int Get_CMode = 0;


/// <summary>
/// 客製化的中途命令宣告 : End
/// </summary>

internal static UC_Gaming_Mode_New Gaming_Mode_V2 = null;

/// <summary>
/// Makes the size check, delete and append in Print run as one step for callers in this process.
/// </summary>
internal static object LogLock = new object();
/// <summary>
/// Computed once when the class is first used, so a process still running after midnight keeps
/// writing to the file named with its start date, following the pattern "Gaming
/// Mode_yyyy_MM_dd.txt".
/// </summary>
private static string _Log_FilePath = string.Format(@"{0}{1}\{2}_{3}.txt", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"\MSI\PELRAVEL Center\Gaming Mode", ComponentName, DateTime.Now.ToString("yyyy_MM_dd"));

internal static Thread Thread_Timer = null;

internal static bool IsRunning = true;
internal static bool IsPELRAVEL_MB = false;
internal static bool IsPELRAVEL_VGA = false;
internal static bool Server_Ready = false;
internal static bool SupportMB = false;
internal static bool SupportVGA = false;
internal static bool SupportLANManager = false;
internal static bool SupportMysticLight = false;
internal static bool SupportDevice = false;
internal static byte SupportExVGA = 0;
internal static byte SupportExVGA_OC_Silent_Button = 0;
internal static bool SupportExDevice = false;
internal static int StartMode = -1;
internal static int ChipsetFanMode = -1;
internal static int LastStartMode = 0;
internal static int ProfileIndex = 0;
internal static int ActiveIndex = 0;
internal static bool SM_CC_Engine_Ready = false;
internal static Struct_CC_Engine SM_CC_Engine = new Struct_CC_Engine();
internal static Struct_CC_Engine SM_CC_Engine_Set = new Struct_CC_Engine();
internal static bool SetGameBoost = false;
internal static bool IsHasGamingMode = false;
internal static int CC_ArrayCounts = 2;



//判斷設備是否忙碌
internal static bool ProcessIdleStatus = false;
internal static int GPU_TotalCounts = 0;
internal static CancellationTokenSource cts = new CancellationTokenSource();
internal static bool LoopCheck = true;
        /// <summary>
        /// Set at the end of MainEntry from its result; Transfer_StructData swaps style
        /// dictionaries only when this is already true.
        /// </summary>
        internal static bool bSupportUI = false;
#endregion

#region === 方法 ===
/// <summary>
/// Skips null or empty text, creates the log folder when it is missing, deletes the log once it
/// exceeds 5 MB (5 × 1024 × 1024 = 5,242,880 bytes) so it starts again empty, then appends one
/// UTF-8 line with a millisecond timestamp.
/// </summary>
static internal void Print(string In_LogContent)
{
if (!string.IsNullOrEmpty(In_LogContent))
{
	// Every I/O failure is swallowed, so a logging problem never reaches the caller.
	try
	{
	        lock (LogLock)
	        {
	            if (!Directory.Exists(string.Format(@"{0}{1}",Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"\MSI\PELRAVEL Center\Gaming Mode")))
	            {
	                Directory.CreateDirectory(string.Format(@"{0}{1}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"\MSI\PELRAVEL Center\Gaming Mode"));
	            }

	            //大於5MB時刪除檔案
	            System.IO.FileInfo file = new System.IO.FileInfo(_Log_FilePath);

	            if (file.Exists && file.Length > 5 * 1024 * 1024)
	            {
	                file.Delete();
	            }

	            using (StreamWriter writer = new StreamWriter(_Log_FilePath, true, Encoding.UTF8))
	            {
	                writer.WriteLine(string.Format("{0}      {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), In_LogContent));
	                writer.Flush();
	            }
	        }
	}
	catch
	{
	}
}
}
#endregion
}
}
