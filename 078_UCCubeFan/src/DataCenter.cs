/*
 * Holds the component's shared static state: its id and platform info, callbacks to the UI and the
 * wizard module, the current device, slot, mode and flags, the cached profile JSON, command byte
 * arrays and references to the open wizard and fan windows. C_Json and the UI classes read and
 * write these fields directly, so a change made in one place is seen everywhere. Print appends
 * timestamped lines to a per-day log file.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Management;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;

namespace UC_Cube_Fan
{
    internal static class DataCenter
    {
        /// <summary>
        /// Serializable pair of integer arrays, named CurFanDuty and CurFanSpeed in JSON.
        /// </summary>
        [DataContractAttribute(Name = "StructData_Fan")]
        public class StructData_Fan
        {
            [DataMemberAttribute(Name = "CurFanDuty")]
            public int[] CurFanDuty;
            [DataMemberAttribute(Name = "CurFanSpeed")]
            public int[] CurFanSpeed;
        }
        internal static int ComponentID;
        internal static Struct_PlatformInfo PlatformInfo;

        internal static string ComponentName = "Cube Fan";
        internal static string[] FeatureName = new string[] { "Cube Fan" };
        internal static string[] DisplayName = new string[] { "Cube Fan" };

        internal static CommandHandler Transfer_ToUI = null;
        internal static CoolingWizardHandler Transfer_ToModule = null;
        internal static bool Running = false;
        internal static string ProfileData = "";
        /// <summary>
        /// -1 means no slot selected yet; Parse_SycFANData replaces it with the stored selection or
        /// 0, and checks in C_Json treat a negative value as no profile.
        /// </summary>
        internal static int iCurIndex = -1;
        internal static bool CW_Running = false;
        /// <summary>
        /// Built once when the class is initialized, so the date in the file name is fixed for the
        /// life of the process.
        /// </summary>
        private static string Log_FilePath = string.Format(TheCulture, "{0}{1}\\{2}_{3}.txt", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "\\PELRAVEL\\PELRAVEL Center\\Cube Fan", ComponentName, DateTime.Now.ToString("yyyy_MM_dd"));
        internal static byte[] CMD_DCv2_Hide = new byte[] { 2, 0, 0, 1, 255, 255, 255, 8 };
        internal static byte[] CMD_DCv2_Show = new byte[] { 2, 0, 0, 1, 255, 255, 255, 9 };
        internal static byte[] CMD_WndProc_S3S4 = new byte[] { 2, 0, 0, 1, 255, 255, 255, 11 };
        internal static byte[] CMD_Change_UIStyle_Language = new byte[] { 9, 9, 9, 9, 255, 255, 255, 7 };
        /// <summary>
        /// Two-byte headers such as CMD_SaveProfile and CMD_MBControl are grown with Array.Resize
        /// and get a UTF-8 payload from offset 2, so their length changes at run time while the
        /// first two bytes stay.
        /// </summary>
        internal static byte[] CMD_IsConnected = new byte[] { 0, 1 };
        internal static byte[] CMD_GetMonitor = new byte[] { 1, 1 };
        internal static byte[] CMD_SetMode = new byte[] { 1, 2 };
        internal static byte[] CMD_SetSmartFanValue = new byte[] { 1, 3 };
        internal static byte[] CMD_SaveProfile = new byte[] { 1, 4 };
        internal static byte[] CMD_AllSync = new byte[] { 1, 5 };
        internal static byte[] CMD_MBControl = new byte[] { 1, 6 };
        internal static byte[] CMD_FanNumber = new byte[] { 1, 7 };
        internal static byte[] CMD_ReleaseAllModule = new byte[] { 5, 3, 1, 8, 7, 0, 0, 7, };
        internal static byte[] CMD_USB_DeviceChange = new byte[] { 5, 3, 1, 8, 7, 0, 0, 8, };
        internal static bool bCoolingWizard = false;
        internal static int iCW_FanMode = (int)UC_CoolingWizard_Main.enumFanMode.AutoMode;
        internal static bool bByModule = false;
        internal static UC_CoolingWizard_Main _CoolingWizard_Main = null;
        internal static CW_MainWindow _CW_MainWindow = null;
        internal static int CurrentDegree_Temp = 0;
        internal static bool ShowUC = false;
        internal static bool IsRunning = false;
        internal static bool SM_CC_Engine_Ready = false;
        internal static Struct_CC_Engine SM_CC_Engine = new Struct_CC_Engine();
        internal static CultureInfo TheCulture = CultureInfo.InvariantCulture;
        internal static bool bSendActionData_Mode = false;
        internal static bool bConnected = false;
        /// <summary>
        /// 0 or below means no device; the profile methods in C_Json do nothing or report no change
        /// in that case.
        /// </summary>
        internal static int iDevice = 0;
        /// <summary>
        /// -1 until a profile is loaded or the mode is reset to 0.
        /// </summary>
        internal static int CurrentMode = -1;
        internal static int iDeviceIndex = 0;    //Always 0
        internal static string sFanMode = string.Empty;
        internal static bool bAllSync = false;
        internal static bool bMBControl = false;
        internal static bool bChangeMainMode = true;
        internal static bool bLockEven = false;
        internal static int iFanCount = 0;
        internal static bool bResetDefault = false;

        internal static Thread Thread_TimeOut;
        internal static ManagementEventWatcher ConnectedWatcher = null;
        internal static List<string> list_CurrentDevice = null;
        /// <summary>
        /// Appends one line with a millisecond timestamp, creating the log folder if needed; once
        /// the file passes 5 * 1024 * 1024 = 5,242,880 bytes it is deleted and started again. Any
        /// I/O exception is swallowed, so logging failures never reach callers.
        /// </summary>
        internal static void Print(string In_LogContent)
        {
            if (!string.IsNullOrEmpty(In_LogContent))
            {
                try
                {
                    if (!Directory.Exists(string.Format(TheCulture, "{0}{1}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "\\PELRAVEL\\PELRAVEL Center\\Cube Fan")))
                        Directory.CreateDirectory(string.Format(TheCulture, "{0}{1}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "\\PELRAVEL\\PELRAVEL Center\\Cube Fan"));
                    FileInfo TheFile = new FileInfo(Log_FilePath);
                    if (TheFile.Exists && TheFile.Length > 5 * 1024 * 1024)
                        TheFile.Delete();
                    using (StreamWriter writer = new StreamWriter(Log_FilePath, true, Encoding.UTF8))
                    {
                        writer.WriteLine(string.Format(TheCulture, "{0}      {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", TheCulture), In_LogContent));
                        writer.Flush();
                    }
                }
                catch
                {

                }
            }
        }

    }
}
