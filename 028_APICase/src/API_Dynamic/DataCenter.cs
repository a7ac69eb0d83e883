/*
 * Process-wide state for the case plugin. It holds the identity values given to the host, the
 * command prefixes that C_Feedback matches, and fixed headers for messages sent through C_Client.
 * It also holds the flags that PluginClass's event handlers and ResumeCoreliquid use to coordinate
 * re-initialisation and the monitor thread, plus the handle used with Define_Dll. Two separate
 * file loggers follow: Print writes under Program Files (x86), and Log.LibLogWriter writes under
 * the application base directory.
 */
using CS_CommonAPI;
using System;
using System.IO;
using System.Text;
using System.Threading;

namespace API_Dynamic
{
    static class DataCenter
    {
        #region PlugIn.dll Variable
        //Component ID
        internal static int ComponentID;

        //Component Name
        internal static string ComponentName = "Case";

        //Please add a display name for each device
        internal static string[] DisplayName = new string[] { "Case" };

        //Platform information structure
        internal static Struct_PlatformInfo PlatformInfo;

        //Command Handler to API with String
        internal static CommandHandler Transfer_ToAPI = null;
        #endregion
        #region Module Variable

        /// <summary>
        /// Set by MainEntry and replaced by a Resume command. Release and ResumeCoreliquid use it
        /// without a null check, so MainEntry must run first.
        /// </summary>
        internal static C_Case _C_Case = null;
        internal static Monitor monitor = null;
        //For case
        //< General >
        internal static byte[] CMD_IsConnected = new byte[2];
        internal static byte[] CMD_GetModelIndex = new byte[] { 0,1 };
        internal static byte[] CMD_GetMonitor = new byte[] { 1, 0 };
        //< Fan >
        internal static byte[] CMD_SetSmartFanValue = new byte[] { 1, 1 };
        internal static byte[] CMD_SetAllSync = new byte[] { 1, 2 };
        internal static byte[] CMD_SetBalance = new byte[] { 1, 3 };
        internal static byte[] CMD_SetSilent = new byte[] { 1, 4 };
        internal static byte[] CMD_SetGameMode = new byte[] { 1, 5 };
        internal static byte[] CMD_SetSmartMode = new byte[] { 1, 6 };
        internal static byte[] CMD_SetCustomize = new byte[] { 1, 7 };
        //7G15 controller
        //< HW Monitor >
        internal static byte[] CMD_7G15_SetHWMonitor = new byte[] { 1, 1 ,4};   //+13 Data Byte
        internal static byte[] CMD_7G15_GetFWVersion = new byte[] { 1, 1, 5 };   //+0 Data Byte
        internal static byte[] CMD_Coreliquid_IsConnected = new byte[2];   
        internal static byte[] CMD_Coreliquid_IsSConnected = new byte[] { 0, 2 };  
        internal static byte[] CMD_Coreliquid_IsXConnected = new byte[] { 0, 3 };  
        internal static byte[] CMD_Coreliquid_GetHWMonitor = new byte[] { 2, 1 ,1};


        /// <summary>
        /// These headers differ only in their last byte. C_Feedback resizes CMD_REG_SetKeyIntValue
        /// in place and writes its payload from offset 8, so these first eight bytes must stay
        /// intact.
        /// </summary>
        internal static byte[] CMD_REG_SetKeyIntValue = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x11 };
        internal static byte[] CMD_REG_SetKeyBinaryValue = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x12 };
        internal static byte[] CMD_REG_SetKeyValue = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x13 };
        internal static byte[] CMD_REG_SetExternKeyIntValue = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x21 };
        internal static byte[] CMD_REG_SetExternKeyValue = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x22 };
        internal static byte[] CMD_REG_DeleteKey = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x31 };
        internal static byte[] CMD_REG_DeleteSubKeyTree = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x32 };

        internal static byte[] CMD_SendUWP_Version = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };

        internal static int iSDirection = 0;
        internal static int iCPUTemp = 0;
        internal static int iCPUFreq = 0;
        internal static int iGPUMemFreq = 0;
        internal static int iGPUUsage = 0;
        internal static bool bIsMonitorRun = true;
        internal static object MonitorLock = new object();

        internal static bool SupportVGA = false;
        internal static bool IsSupport = false;
        /// <summary>
        /// bInit marks that a re-initialisation has started. The USB, power and session handlers
        /// clear it so that the next event runs ResumeCoreliquid.
        /// </summary>
        internal static bool bInit = false;
        internal static Struct_CC_Engine SM_Cur = null;
        internal static C_VGA_Engine VGA_Engine = null;

        internal static USBEventType CurrentEventType;
        /// <summary>
        /// Each flag stays set across separate USB events until both are true; then
        /// USB_Event_Arrived clears both.
        /// </summary>
        internal static bool bTOUCHUSBDevice = false;
        internal static bool bOFanUSBDevice = false;
        internal static int TimeCount = -1;
        /// <summary>
        /// While bRelease is set, every notification handler does nothing. bResume blocks a second
        /// resume pass until a suspend or a logoff clears it.
        /// </summary>
        internal static bool bRelease = false;
        internal static bool bResume = false;
        /// <summary>
        /// ResumeCoreliquid sets bIsMonitorBreak, then polls bIsMonitorOut for up to five 500 ms
        /// rounds before aborting the monitor thread anyway.
        /// </summary>
        internal static bool bIsMonitorBreak = false;
        internal static bool bIsMonitorOut = false;
        #region MCU Protector
        /// <summary>
        /// Released with Define_Dll.ReleaseMutex after failures and closed in Release; IntPtr.Zero
        /// means no handle is held. The constants below match the Win32 wait values.
        /// </summary>
        internal static IntPtr IntPtr_MCU = IntPtr.Zero;
        internal static UInt32 INFINITE = 0xFFFFFFFF;
        internal static UInt32 WAIT_ABANDONED = 0x00000080;
        internal static UInt32 WAIT_OBJECT_0 = 0x00000000;
        internal static UInt32 WAIT_TIMEOUT = 0x00000102;
        #endregion
        #endregion
        #region Log
        /// <summary>
        /// Fixed when the class is first used, so the date in the file name stays the same for the
        /// whole process. Static initialisers run in text order, so ComponentName, declared above,
        /// already holds "Case" here. Moving this field above it would leave that part of the name
        /// empty.
        /// </summary>
        private static string Log_FilePath = string.Format("{0}{1}\\{2}_{3}.txt", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "\\PELRAVEL\\PELRAVEL Center\\Log\\Case", ComponentName, DateTime.Now.ToString("yyyy_MM_dd"));

        //Write log to file
        internal static void Print(string In_LogContent)
        {
            if (!String.IsNullOrEmpty(In_LogContent))
            {
                // Any I/O or permission error is swallowed by the empty catch, so Print never
                // throws to its callers.
                try
                {
                    //Create folder
                    if (!Directory.Exists(String.Format("{0}{1}", Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86), "\\PELRAVEL\\PELRAVEL Center\\Log\\Case")))
                    {
                        Directory.CreateDirectory(String.Format("{0}{1}", Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86), "\\PELRAVEL\\PELRAVEL Center\\Log\\Case"));
                    }

                    //Remove outdated file
                    FileInfo fileInfo = new FileInfo(Log_FilePath);
                    // A file larger than 5242880 bytes is deleted, and the write below starts a
                    // new one; in every other case the line is appended.
                    if (fileInfo.Exists && fileInfo.Length > 5242880)
                    {
                        fileInfo.Delete();
                    }

                    //Write to file
                    using (StreamWriter w = new StreamWriter(Log_FilePath, true, Encoding.UTF8))
                    {
                        // hh gives 12-hour clock hours with no AM/PM marker, unlike the HH used by
                        // Log.LibLogWriter.
                        w.WriteLine(string.Format("{0}      {1}",DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss.fff"),In_LogContent));
                        w.Flush();
                    }
                }
                catch
                {
                }
            }
        }
        #endregion
    }
    class Log
    {
        private static object Liblocker = new Object();
        private static string sLibLogPath = string.Format("{0}\\Log\\Case\\Library_{1}.log", System.AppDomain.CurrentDomain.BaseDirectory, System.DateTime.Now.ToString("MM_dd_yyyy"));
        private static int Log_MaxSize = 5242880;
        public static void LibLogWriter(string sMessage, bool bFailed = false)
        {
            // Creates the folder and file on first use, and recreates the file empty once it
            // passes Log_MaxSize. Only the write below is inside the lock.
            try
            {
                //Write log to file
                if (!System.IO.File.Exists(sLibLogPath))
                {
                    System.IO.Directory.CreateDirectory(string.Format("{0}\\Log\\Case\\", System.AppDomain.CurrentDomain.BaseDirectory));
                    using (System.IO.File.Create(sLibLogPath)) { }
                }
                else
                {
                    System.IO.FileInfo fileInfo = new System.IO.FileInfo(sLibLogPath);
                    if (fileInfo.Exists && fileInfo.Length > Log_MaxSize)
                    {
                        fileInfo.Delete();
                        using (System.IO.File.Create(sLibLogPath)) { }
                    }
                }
                lock (Liblocker)
                {
                    // A new append writer is opened for each message and disposed at the end, so
                    // no handle stays open between calls. bFailed adds an [ERROR] tag after the
                    // timestamp.
                    var sw = System.IO.TextWriter.Synchronized(System.IO.File.AppendText(sLibLogPath));
                    if (bFailed)
                    {
                        sw.WriteLine(string.Format("{0} | [ERROR] {1}", System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                    }
                    else
                    {
                        sw.WriteLine(string.Format("{0} | {1}", System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                    }
                    sw.Flush();
                    sw.Dispose();
                    sw.Close();
                }
            }
            catch { }

        }
    }
}
