/*
 * Holds the process-wide shared state for the case component. This includes the request command
 * codes that C_Feedback.DataResponse matches against, the current C_Case instance, monitoring and
 * USB flags, cached hardware readings, and a daily text log. Every member is static, so all
 * callers read and write the same values. Print is the logging path that C_Feedback uses.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace API_Case
{
    internal static class DataCenter
    {
        internal static String ComponentName = "Case";
        internal static String[] DisplayName = { "Case" };
        internal static CommandHandler Transfer_ToAPI = null;
        /// <summary>
        /// C_Feedback checks this for null before every device command. While it is null, those
        /// commands get the default {0} reply.
        /// </summary>
        internal static C_Case _C_Case = null;
        internal static Monitor monitor = null;
        internal static Boolean bSupportPlatform = false;
        /// <summary>
        /// Two-byte codes are matched whole. The three-byte and eight-byte codes prefix requests
        /// that carry extra data after them.
        /// </summary>
        internal static Byte[] CMD_IsConnected = new Byte[] { 0x00, 0x00 };// IsConnected
        internal static Byte[] CMD_GetModelIndex = new Byte[] { 0x00, 0x01 };// GetModelIndex
        internal static Byte[] CMD_IsSConnected = new Byte[] { 0x00, 0x02 };// IsSConnected
        internal static Byte[] CMD_IsDConnected = new Byte[] { 0x00, 0x04 };// IsDConnected
        internal static Byte[] CMD_GetMonitor = new Byte[] { 0x01, 0x00 };// GetInfo
        internal static Byte[] CMD_SetSmartFanValue = new Byte[] { 0x01, 0x01 };// Smart Mode
        internal static Byte[] CMD_SetAllSync = new byte[] { 0x01, 0x02 };// All Sync
        internal static Byte[] CMD_SetBalance = new byte[] { 0x01, 0x03 };// Balance
        internal static Byte[] CMD_SetSilent = new Byte[] { 0x01, 0x04 };// Silent
        internal static Byte[] CMD_SetGameMode = new Byte[] { 0x01, 0x05 };// Game Mode
        internal static Byte[] CMD_SetSmartMode = new Byte[] { 0x01, 0x06 };// Smart Mode
        internal static Byte[] CMD_SetCustomize = new Byte[] { 0x01, 0x07 };// Customize
        /// <summary>
        /// This code starts with the same 01 01 bytes as CMD_SetSmartFanValue. C_Feedback therefore
        /// has to test it first.
        /// </summary>
        internal static Byte[] CMD_SetTempUint = new Byte[] { 0x01, 0x01, 0x01 };
        internal static Byte[] CMD_SetProfile = new Byte[] { 0x02, 0x01 };
        internal static Byte[] CMD_IsShowVGA = new Byte[] { 0x08, 0x00, 0x00, 0x01 };
        internal static Byte[] CMD_7G15_SetHWMonitor = new Byte[] { 0x01, 0x01, 0x04 };
        internal static Byte[] CMD_7G15_GetFWVersion = new Byte[] { 0x01, 0x01, 0x05 };
        internal static Byte[] CMD_SendUWP_Version = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };
        internal static Byte[] CMD_USB_DeviceChange = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x08 };
        internal static Byte[] CMD_Service_Monitor = { 0x02, 0x06, 0x06, 0x04, 0x01, 0x00, 0x00, 0x01 };       
        internal static Boolean bPSU_Exist = false;
        internal static Boolean bCoreliquid_Exist = false;
        internal static Int32 iSDirection = 0;
        internal static Int32 iCPUTemp = 0;
        internal static Int32 iCPUFreq = 0;
        internal static Int32 iGPUMemFreq = 0;
        internal static Int32 iGPUUsage = 0;
        internal static Boolean bIsMonitorRun = true;
        /// <summary>
        /// A shared object to lock on for monitor-related work. Any code that needs mutual
        /// exclusion must lock this same instance.
        /// </summary>
        internal static Object MonitorLock = new Object();
        internal static Boolean SupportVGA = false;
        internal static Boolean IsSupport = false;
        internal static Boolean bInit = false;
        internal static Struct_CC_Engine SM_Cur = null;
        internal static C_VGA_Engine VGA_Engine = null;
        internal static USBEventType CurrentEventType = USBEventType.Removal;
        internal static Boolean bTOUCHUSBDevice = false;
        internal static Boolean bOFanUSBDevice = false;
        internal static Int32 TimeCount = -1;
        internal static Boolean bRelease = false;
        internal static Boolean bResume = false;
        internal static Boolean bIsMonitorBreak = true;
        internal static Boolean bIsMonitorOut = true;
        internal static IntPtr IntPtr_MCU = IntPtr.Zero;
        internal static UInt32 MutexStatus = 0;
        internal static Boolean bLogON_UNLock = true;
        internal static Boolean isArm64 = false;
        /// <summary>
        /// These match the Win32 INFINITE timeout and the WaitForSingleObject result codes.
        /// </summary>
        internal static UInt32 INFINITE = 0xFFFFFFFF;
        internal static UInt32 WAIT_ABANDONED = 0x00000080;
        internal static UInt32 WAIT_OBJECT_0 = 0x00000000;
        internal static UInt32 WAIT_TIMEOUT = 0x00000102;        
        internal static Int32 ComponentID = 0;
        internal static Struct_PlatformInfo PlatformInfo;        
        /// <summary>
        /// The date is fixed when the class is first used. A process that runs past midnight keeps
        /// writing to the first day's file, e.g. Case_2018_12_10.txt.
        /// </summary>
        private static String Log_FilePath = String.Format("{0}{1}\\{2}_{3}.txt", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "\\PELRAVEL\\PELRAVEL Center\\Log\\Case", "Case", DateTime.Now.ToString("yyyy_MM_dd"));//2018_12_10.txt
        /// <summary>
        /// Appends one timestamped line to the daily Case log under Program Files (x86). Null or
        /// empty text is ignored. The folder is created when it is missing.
        /// </summary>
        internal static void Print(String In_LogContent)
        {
            if (!String.IsNullOrEmpty(In_LogContent))
            {
                try
                {
                    if (!Directory.Exists(String.Format("{0}{1}", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "\\PELRAVEL\\PELRAVEL Center\\Log\\Case")))
                    {
                        Directory.CreateDirectory(String.Format("{0}{1}", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "\\PELRAVEL\\PELRAVEL Center\\Log\\Case"));
                    }
                    FileInfo t = new FileInfo(Log_FilePath);
                    // A file over 5 MB is deleted before the write, so the log restarts from this
                    // line instead of growing further.
                    if (t.Exists && t.Length > (5 * 1024 * 1024))
                    {
                        t.Delete();
                    }
                    using (StreamWriter writer = new StreamWriter(Log_FilePath, true, Encoding.UTF8))
                    {
                        writer.WriteLine(String.Format("{0}      {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), In_LogContent));
                        writer.Flush();
                    }
                }
                catch { }
            }
        }
    }
}
