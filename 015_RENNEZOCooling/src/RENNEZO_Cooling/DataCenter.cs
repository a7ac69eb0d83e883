/*
 * Holds the shared static state for the cooling component: fixed command byte arrays, feature and
 * support flags, sensor readings, engine data, fan and voltage lists, and the per-user folder and
 * log paths. It also has small helpers for temperature conversion, reading the current user's SID,
 * appending to a daily log file and measuring text width. Static field initializers run in textual
 * order, so the SID field must come before the folder paths built from it, and ComponentName must
 * come before Log_FilePath. Nothing here controls who may change these fields. Any thread that
 * writes one changes it for every reader, and only Print takes a lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media;
using Microsoft.Win32;
using System.Management;
using CS_CommonAPI;
using System.Drawing;



namespace RENNEZO_Cooling
{
    internal static class DataCenter
    {
        /// <summary>
        /// Used as the file-name prefix of Log_FilePath, so changing it also changes the log file's
        /// name.
        /// </summary>
        internal static string ComponentName = "AI Cooling";

        /// <summary>
        /// FeatureName and DisplayName each hold one entry and are matched by index.
        /// </summary>
        internal static string[] FeatureName = new string[] { "AI Cooling" };
        internal static string[] DisplayName = new string[] { "FROZR AI Cooling" };


        internal static int ComponentID; //我的 UI 頁籤的ID

        /// <summary>
        /// Starts null and nothing in this class assigns it.
        /// </summary>
        internal static CommandHandler Transfer_ToUI = null;

        internal static Struct_PlatformInfo PlatformInfo;

        #region Command




        /// <summary>
        /// Command arrays are plain static byte arrays, not readonly copies, so writing into one
        /// changes it for every later user of that command.
        /// </summary>
        internal static byte[] CMD_Change_UIStyle_Language = new byte[8]
        {
            9,
            9,
            9,
            9,
            byte.MaxValue,
            byte.MaxValue,
            byte.MaxValue,
            7
        };

        /// <summary>
        /// 更新Driver為Dark Mode
        /// </summary>
        internal static byte[] CMD_Change_UIStyle_Dark = new byte[8]
        {
            9,
            9,
            9,
            9,
            byte.MaxValue,
            byte.MaxValue,
            byte.MaxValue,
            5
        };

        /// <summary>
        /// 更新Driver為Light Mode
        /// </summary>
        internal static byte[] CMD_Change_UIStyle_Light = new byte[8]
        {
            9,
            9,
            9,
            9,
            byte.MaxValue,
            byte.MaxValue,
            byte.MaxValue,
            6
        };

        /// <summary>
        /// The On and Off commands share their first seven bytes and differ only in the last byte,
        /// 1 versus 2.
        /// </summary>
        internal static byte[] CMD_Control_AI_Cooling_On = new byte[8]
{
            7,
            0,
            0,
            7,
            127,
            127,
            0,
            1
};
        internal static byte[] CMD_Control_AI_Cooling_Off = new byte[8]
        {
            7,
            0,
            0,
            7,
            127,
            127,
            0,
            2
        };

        /// <summary>
        /// Many of the commands below share the four-byte prefix 5, 3, 1, 8 and differ only in
        /// their last four bytes.
        /// </summary>
        internal static byte[] CMD_SendUWP_Version = new byte[8]
        {
            5,
            3,
            1,
            8,
            7,
            0,
            0,
            6
        };

        /// <summary>
        /// Same bytes as CMD_CC_Engine_Transfer except the seventh byte, 0 here and 1 there.
        /// </summary>
        internal static byte[] CMD_CC_Engine_Data_Cur = new byte[8]
        {
            5,
            3,
            1,
            8,
            1,
            0,
            0,
            1
        };

        internal static byte[] CMD_CC_Engine_Transfer = new byte[8]
        {
            5,
            3,
            1,
            8,
            1,
            0,
            1,
            1
        };

        /// <summary>
        /// Hide, Show, S3S4 and Restore share the prefix 2, 0, 0, 1, 255, 255, 255 and differ only
        /// in the final byte: 8, 9, 11 and 10.
        /// </summary>
        internal static byte[] CMD_DCv2_Hide = new byte[8]
        {
            2,
            0,
            0,
            1,
            byte.MaxValue,
            byte.MaxValue,
            byte.MaxValue,
            8
        };

        internal static byte[] CMD_DCv2_Show = new byte[8]
        {
            2,
            0,
            0,
            1,
            byte.MaxValue,
            byte.MaxValue,
            byte.MaxValue,
            9
        };

        internal static byte[] CMD_WndProc_S3S4 = new byte[8]
        {
            2,
            0,
            0,
            1,
            byte.MaxValue,
            byte.MaxValue,
            byte.MaxValue,
            11
        };

        internal static byte[] CMD_ReleaseAllModule = new byte[8]
        {
            5,
            3,
            1,
            8,
            7,
            0,
            0,
            7
        };

        /// <summary>
        /// Matches CMD_CC_Engine_Transfer except the fifth byte, 2 instead of 1.
        /// </summary>
        internal static byte[] CMD_VGA_Engine_Transfer = new byte[8]
        {
            5,
            3,
            1,
            8,
            2,
            0,
            1,
            1
        };

        internal static byte[] CMD_VGA_Engine_GetCurDataV2 = new byte[8]
        {
            5,
            3,
            1,
            8,
            2,
            0,
            0,
            4
        };

        /// <summary>
        /// Three bytes long, unlike most commands here. Enabled and Disabled differ only in the
        /// last byte, 0 versus 1.
        /// </summary>
        internal static byte[] CMD_Enabled_combo_Scenario = new byte[3]
        {
            1,
            6,
            0
        };

        internal static byte[] CMD_Disabled_combo_Scenario = new byte[3]
        {
            1,
            6,
            1
        };

        internal static byte[] CMD_Restore_DCv2 = new byte[8]
        {
            2,
            0,
            0,
            1,
            byte.MaxValue,
            byte.MaxValue,
            byte.MaxValue,
            10
        };

        internal static byte[] CMD_CC_Engine_TransferCMD = new byte[8]
        {
            5,
            3,
            1,
            8,
            1,
            0,
            1,
            1
        };

        internal static byte[] CMD_Common_Engine_FreeMemory = new byte[8]
        {
            5,
            3,
            1,
            8,
            3,
            0,
            0,
            1
        };

        internal static byte[] CMD_GetSupportExtVGA = new byte[8]
        {
            5,
            3,
            1,
            8,
            2,
            0,
            0,
            2
        };

        /// <summary>
        /// Created when the class loads, while HW_Monitor_Data below starts null and has to be
        /// assigned before use.
        /// </summary>
        internal static Define_HW_Monitor _Define_HW_Monitor = new Define_HW_Monitor();

        internal static Define_HW_Monitor HW_Monitor_Data = null;

        /// <summary>
        /// InitData, GetData, SetData and TopData share the first seven bytes and are numbered 1 to
        /// 4 in the last byte.
        /// </summary>
        internal static byte[] CMD_HW_Monitor_InitData = new byte[8]
        {
            5,
            3,
            1,
            8,
            1,
            0,
            5,
            1
        };

        internal static byte[] CMD_HW_Monitor_GetData = new byte[8]
        {
            5,
            3,
            1,
            8,
            1,
            0,
            5,
            2
        };

        internal static byte[] CMD_HW_Monitor_SetData = new byte[8]
        {
            5,
            3,
            1,
            8,
            1,
            0,
            5,
            3
        };

        internal static byte[] CMD_HW_Monitor_TopData = new byte[8]
        {
            5,
            3,
            1,
            8,
            1,
            0,
            5,
            4
        };

        /// <summary>
        /// The registry commands all have 9 as their seventh byte and are told apart only by the
        /// last byte: 17, 18, 19, 33, 34, 49 and 50.
        /// </summary>
        internal static byte[] CMD_REG_SetKeyIntValue = new byte[8]
        {
            5,
            3,
            1,
            8,
            0,
            0,
            9,
            17
        };

        internal static byte[] CMD_REG_SetKeyBinaryValue = new byte[8]
        {
            5,
            3,
            1,
            8,
            0,
            0,
            9,
            18
        };

        internal static byte[] CMD_REG_SetKeyValue = new byte[8]
        {
            5,
            3,
            1,
            8,
            0,
            0,
            9,
            19
        };

        internal static byte[] CMD_REG_SetExternKeyIntValue = new byte[8]
        {
            5,
            3,
            1,
            8,
            0,
            0,
            9,
            33
        };

        internal static byte[] CMD_REG_SetExternKeyValue = new byte[8]
        {
            5,
            3,
            1,
            8,
            0,
            0,
            9,
            34
        };

        internal static byte[] CMD_REG_DeleteKey = new byte[8]
        {
            5,
            3,
            1,
            8,
            0,
            0,
            9,
            49
        };

        internal static byte[] CMD_REG_DeleteSubKeyTree = new byte[8]
        {
            5,
            3,
            1,
            8,
            0,
            0,
            9,
            50
        };

        /// <summary>
        /// The AI Cooling registry commands are six bytes long, share the prefix 5, 3, 2, 0, 0 and
        /// run from 0 to 8 in the last byte.
        /// </summary>
        internal static byte[] CMD_Delete_AI_Cooling_Reg = new byte[6]
        {
            5,
            3,
            2,
            0,
            0,
            0
        };
        internal static byte[] CMD_Setkey_AI_Cooling_Reg = new byte[6]
        {
            5,
            3,
            2,
            0,
            0,
            1
        };
        internal static byte[] CMD_Setkey_AI_Cooling_Block_Reg = new byte[6]
        {
            5,
            3,
            2,
            0,
            0,
            2
        };
        internal static byte[] CMD_SetIntkey_AI_Cooling_Block_CPU_Reg = new byte[6]
        {
            5,
            3,
            2,
            0,
            0,
            3
        };
        internal static byte[] CMD_SetIntkey_AI_Cooling_Block_GPU_Reg = new byte[6]
        {
            5,
            3,
            2,
            0,
            0,
            4
        };
        internal static byte[] CMD_SetIntkey_AI_Cooling_Reg = new byte[6]
        {
            5,
            3,
            2,
            0,
            0,
            5
        };
        internal static byte[] CMD_Setkey_AI_Cooling_Setting = new byte[6]
        {
            5,
            3,
            2,
            0,
            0,
            6
        };
        internal static byte[] CMD_Setkey_AI_Cooling_Apply = new byte[6]
        {
            5,
            3,
            2,
            0,
            0,
            7
        };
        internal static byte[] CMD_Setkey_AI_Cooling_UpdateProfile = new byte[6]
        {
            5,
            3,
            2,
            0,
            0,
            8
        };

        /// <summary>
        /// Its length comes from the initializer, eight bytes.
        /// </summary>
        internal static byte[] CMD_ActionData = new byte[]
        {
            5,
            3,
            1,
            8,
            0,
            0,
            8,
            1
        };

        /// <summary>
        /// Only six bytes, shorter than the other 5, 3, 1, 8 commands.
        /// </summary>
        internal static byte[] CMD_CheckMB_VGASupport = new byte[]
        {
            5,
            3,
            1,
            8,
            3,
            1
        };

        /// <summary>
        /// Enabled and Disabled differ only in the last byte, 1 versus 2.
        /// </summary>
        internal static byte[] CMD_AICooling_Enabled = new byte[]
        {
            5,
            3,
            1,
            8,
            1,
            0,
            6,
            1
        };

        internal static byte[] CMD_AICooling_Disabled = new byte[]
        {
            5,
            3,
            1,
            8,
            1,
            0,
            6,
            2
        };

        #endregion
        /// <summary>
        /// Starts at 1, not 0.
        /// </summary>
        internal static int CurrentMode = 1;
        internal static int iInstllCount = 0;
        internal static bool Running = true;
        //AlwaysTop
        internal static bool AlwaysTop = true;
        internal static bool IsSupportNewCMD = false;
        internal static bool bEnter = false;

        internal static bool bCoolingWizard = false;

        internal static bool bByModule = false;
        internal static int isysfanindex = 0;

        internal static bool DCv2_WindowStatus = false;
        internal static bool DCv2_CheckBox_ExpandSwitch_CheckStatus = false;

        /// <summary>
        /// Both versions stay null until assigned, so readers must handle null before comparing
        /// them.
        /// </summary>
        internal static Version sUWP_Version = null;
        internal static Version sSDK_Version = null;

        internal static RENNEZO_Cooling_Main AI_Cooling = null;
        internal static UC_CoolingWizard_AI_Cooling _CoolingWizard_AI_Cooling = null;
        internal static UC_FanGroup uC_FanGroup = null;
        internal static UC_CW_Customize _CW_Customize = null;

        /// <summary>
        /// Print locks on this object so that log writes from different threads do not interleave
        /// or race the size check and delete.
        /// </summary>
        internal static object LogLock = new object();

        internal static EnumWaitUIApply WaitUIApply = EnumWaitUIApply.None;


        //MB   (8) *******************************************
        internal static string CPUName = "";
        /// <summary>
        /// Celsius and Fahrenheit are kept as separate fields. CToF and FToC below convert between
        /// them, and nothing here keeps the two in step automatically.
        /// </summary>
        internal static int CPU_TempC = 0;
        internal static int CPU_TempF = 0;

        //VGA  (8) *******************************************
        internal static int GPU_TempC = 0;
        internal static int GPU_TempF = 0;

        //COMMON (14) *******************************************
        internal static int CurrentDegree_Temp = 0;

        /// <summary>
        /// Stays null until a timer thread is created. IsRunning and Running are separate flags and
        /// start true.
        /// </summary>
        internal static Thread Thread_Timer = null;
        internal static bool IsRunning = true;

        //AI COOLING
        internal static bool IsPELRAVEL_MB = false;
        internal static bool IsPELRAVEL_VGA = false;

        internal static bool Server_Ready = false;
        internal static bool SupportMB = false;
        internal static bool SupportVGA = false;
        internal static bool SupportLANManager = false;
        internal static bool SupportMysticLight = false;
        internal static bool SupportDevice = false;

        /// <summary>
        /// Byte-sized support values start at 0, unlike the bool support flags above.
        /// </summary>
        internal static byte SupportExVGA = 0;
        internal static byte SupportExVGA_OC_Silent_Button = 0;

        internal static bool SupportExDevice = false;

        internal static bool SupportGPUSyncFan = true;
        internal static bool ControlGPUSyncFan = false;

        /// <summary>
        /// StartMode starts at -1 while LastStartMode starts at 0, so the two differ until one is
        /// assigned.
        /// </summary>
        internal static int StartMode = -1;
        internal static int LastStartMode = 0;

        internal static int ProfileIndex = 0;
        internal static int ActiveIndex = 0;
        /// <summary>
        /// ChipsetFanTable and iCurIndex below start at -1, unlike ProfileIndex and ActiveIndex,
        /// which start at 0.
        /// </summary>
        internal static int ChipsetFanTable = -1;

        internal static bool LockCPU = false;
        internal static bool LockFan = false;
        internal static bool bLockEven = false;

        internal static CoolingWizardHandler Transfer_ToModule = null;
        internal static string ProfileData = "";

        internal static int iCurIndex = -1;


        #region //2_New Module  2021/07/15*******************************
        internal static bool SM_CC_Engine_Ready = false;

        internal static CC_Data _CC_Data = null;

        /// <summary>
        /// Two separately created instances, so writing the fields of one does not change the
        /// other.
        /// </summary>
        internal static Struct_CC_Engine SM_CC_Engine = new Struct_CC_Engine();
        internal static Struct_CC_Engine SM_CC_Engine_Set = new Struct_CC_Engine();

        //VGA
        internal static List<Struct_VGA_EngineV2> VGA_EngineV2 = new List<Struct_VGA_EngineV2>();

        internal static bool SetGameBoost = false;
        internal static bool IsHasGamingMode = false; //是不是有遊戲模式

        #region Custom Cooling 擷取BIOS上所需資訊


        internal static int CC_ArrayCounts = 2; //CPU,VGA,CC Count: 2:0=CPU,1=VGA , 3 :0=CPU,1=VGA,2=CC
        internal static List<Fan_IDIndex> List_CC_FanIDIndex_CPU = new List<Fan_IDIndex>();
        internal static List<Fan_IDIndex> List_CC_FanIDIndex_PUMP = new List<Fan_IDIndex>();
        internal static List<Fan_IDIndex> List_CC_FanIDIndex_SYS = new List<Fan_IDIndex>();
        internal static List<Fan_IDIndex> List_CC_FanIDIndex_EXT = new List<Fan_IDIndex>();
        internal static List<Fan_IDIndex> List_CC_FanIDIndex_Chipset = new List<Fan_IDIndex>();
        internal static List<Fan_IDIndex> List_CC_FanIDIndex_MOS = new List<Fan_IDIndex>();

        internal static List<BindingStruct_Commands> List_Monitor_BindingData = new List<BindingStruct_Commands>();
        internal static List<BindingStruct_Commands> List_CC_BindingData = new List<BindingStruct_Commands>();
        /// <summary>
        /// The array has three slots, but each slot is null until a list is assigned to it.
        /// </summary>
        internal static List<BindingStruct_Voltage>[] AList_CC_BD_Voltage = new List<BindingStruct_Voltage>[3];
        internal static List<int> List_CC_VolID_MB = new List<int>();
        internal static List<int> List_CC_VolID_DRAM = new List<int>();

        internal static int CC_VolID_IGP = 0;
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

        /// <summary>
        /// One entry per slot, three in all, each starting at 0.
        /// </summary>
        internal static int[] CC_SelectCore = new int[3] { 0, 0, 0 };

        internal static bool ProcessIdleStatus = false;
        internal static int GPU_TotalCounts = 0;
        /// <summary>
        /// The outer array has three slots, and each inner array is null until assigned.
        /// </summary>
        internal static BindingStruct_GPU_Clock[][] DArray_CC_BD_GPU_Clock = new BindingStruct_GPU_Clock[3][];
        #endregion
        #endregion

        /// <summary>
        /// One token source is created when the class loads. Once it is cancelled it stays
        /// cancelled, so later work would need a new instance.
        /// </summary>
        internal static CancellationTokenSource cts = new CancellationTokenSource();
        internal static bool LoopCheck = true;
        internal static int iMonitorCount = 0;


        #region AI Cooling Profile


        internal static bool bAuto = false;
        internal static int iGroup = 0;
        internal static bool bSupportUI = false;
        #endregion


        #region 串外部程式的Command cmdstring
        /// <summary>
        /// Runs during static initialization. An exception thrown here surfaces as a
        /// TypeInitializationException on first use of DataCenter.
        /// </summary>
        internal static string s_Current_User_SID = get_current_User_SID();

        /// <summary>
        /// A per-user folder under the common application data path, made unique by the SID
        /// segment. The flag file below sits inside it.
        /// </summary>
        internal static String _CoolingWizard_Notify_Folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData).ToString() + "\\PELRAVEL\\PELRAVEL Center\\AI Cooling\\" + s_Current_User_SID;
        internal static String _CoolingWizard_Notify_Flag = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData).ToString() + "\\PELRAVEL\\PELRAVEL Center\\AI Cooling\\" + s_Current_User_SID + "\\CW_Notify.dat";
        /// <summary>
        /// The date is fixed when the class loads, so a process that runs past midnight keeps
        /// writing to the first day's file. The path comes out as the shared AI Cooling folder plus
        /// "AI Cooling_yyyy_MM_dd.txt".
        /// </summary>
        internal static string Log_FilePath = string.Format("{0}{1}\\{2}_{3}.txt", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "\\PELRAVEL\\PELRAVEL Center\\AI Cooling", DataCenter.ComponentName, DateTime.Now.ToString("yyyy_MM_dd"));
        #endregion
        #region 小工具
        /// <summary>
        /// Uses F = C × 9 / 5 + 32 in double and then rounds. For example, 37 gives 66.6 + 32 =
        /// 98.6, which rounds to 99, and 0 gives 32.
        /// </summary>
        internal static int CToF(int celsius)
        {
            return (int)Math.Round(((double)celsius * 9.0 / 5.0) + 32.0, MidpointRounding.AwayFromZero);
        }
        /// <summary>
        /// Uses C = (F − 32) × 5 / 9. For example, 100 gives 68 × 5 / 9 ≈ 37.78, which rounds to
        /// 38, and −40 stays −40.
        /// </summary>
        internal static int FToC(int fahrenheit)
        {
            return (int)Math.Round(((double)(fahrenheit - 32) * 5.0 / 9.0), MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Returns the current Windows user's SID in its string form, which begins with "S-1-".
        /// </summary>
        public static string get_current_User_SID()
        {
            WindowsIdentity current = WindowsIdentity.GetCurrent();
            return current.User.Value;
        }
        /// <summary>
        /// Appends a timestamped line to the daily log. Null or empty text is ignored, and every
        /// exception is swallowed, so logging never throws into the caller.
        /// </summary>
        internal static void Print(string In_LogContent)
        {
            if (!string.IsNullOrEmpty(In_LogContent))
            {
                try
                {
                    lock (LogLock)
                    {
                        // Creates the shared log folder on first use, because the StreamWriter
                        // below does not create missing directories.
                        if (!Directory.Exists(string.Format("{0}{1}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "\\PELRAVEL\\PELRAVEL Center\\AI Cooling")))
                        {
                            System.IO.Directory.CreateDirectory(string.Format("{0}{1}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "\\PELRAVEL\\PELRAVEL Center\\AI Cooling"));
                        }

                        System.IO.FileInfo DLL = new System.IO.FileInfo(Log_FilePath);

                        // When the file grows past 5 × 1024 × 1024 = 5,242,880 bytes it is
                        // deleted, so the append below starts a new file rather than letting it
                        // grow further.
                        if (DLL.Exists && DLL.Length > 5 * 1024 * 1024)
                        {
                            DLL.Delete();
                        }

                        // Opens in append mode with UTF-8, so each call adds one line, stamped to
                        // the millisecond.
                        using (System.IO.StreamWriter mStreamWriter = new System.IO.StreamWriter(Log_FilePath, true, System.Text.Encoding.UTF8))
                        {
                            //寫入CommandLog
                            mStreamWriter.WriteLine(string.Format("{0}      {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), In_LogContent));
                            mStreamWriter.Flush();
                        }
                    }
                }
                catch
                {
                }
            }
        }
        //偵測OSD顯示文說的文字寬度
        internal static double GetSizeF(string sText)
        {
            try
            {
                // The 510 × 48 bitmap only supplies a Graphics surface to measure on, and nothing
                // is drawn.
                using (var cashebitmap = new System.Drawing.Bitmap(510, 48))
                {
                    using (var g = Graphics.FromImage(cashebitmap))
                    {
                        // With the page unit set to millimetres, the returned width is in
                        // millimetres, not pixels.
                        g.PageUnit = System.Drawing.GraphicsUnit.Millimeter;
                        g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
                        //Font使用的字不能設定為 Font[] fonts = { new Font(new FontFamily(UI_DefineValue.CS_String.FontFamily), UI_DefineValue.CS_String.Font1, FontStyle.Bold), new Font(new FontFamily(UI_DefineValue.CS_String.FontFamily), UI_DefineValue.CS_String.Font2) };，會在載入語系後有中斷的狀況出現
                        var font = new Font("Segoe UI", (Single)32, System.Drawing.FontStyle.Bold);
                        // Measures with Segoe UI 32 bold, a layout width of 510 and
                        // GenericTypographic, which leaves out the extra padding of the default
                        // format.
                        var textSize = g.MeasureString(sText, font, 510, StringFormat.GenericTypographic);


                        // Every measurement is logged together with its text.
                        Print(sText + " : SizeWidth = " + Convert.ToString(textSize.Width));
                        return textSize.Width;
                    }
                }
            }
            catch (Exception ex)
            {
                // On any failure the exception is logged and 0 is returned.
                Print("偵測文字寬度錯誤\r\n" + ex.ToString());
                return 0;
            }
        }
        #endregion
    }
}
