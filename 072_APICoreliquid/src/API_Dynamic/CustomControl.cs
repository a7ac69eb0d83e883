/*
 * Implements a hardware-control plugin that a host loads through the IPlugin_SDK interface,
 * keeping all shared state in the static DataCenter class. The host calls MainEntry first to
 * create the controller, then sends string commands, USB, power and session events, and calls
 * Release on shutdown. ResumeCoreliquid is where those paths meet: it stops any running monitor
 * thread, decides whether the hardware is supported, restarts the thread and records the
 * connection result in the registry. The flags bRelease, bInit and bResume, plus a five-second
 * timestamp check, keep repeated events from re-initialising the hardware over and over.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

namespace API_Dynamic
{
    /// <summary>
    /// Holds static state shared by the plugin, the controller and its monitor thread, plus file
    /// logging. Every member is static, so a second plugin instance in the same process would share
    /// and overwrite these values.
    /// </summary>
    static class DataCenter
    {
        /// <summary>
        /// Set by the host through PluginClass.ComponentID; stays 0 until then.
        /// </summary>
        internal static int ComponentID = 0;
        internal static string ComponentName = "Coreliquid";
        internal static string[] DisplayName = new string[] { "Coreliquid" };
        /// <summary>
        /// Callback the host supplies through PluginClass.Transfer_ToAPI; null until the host
        /// registers one.
        /// </summary>
        internal static CS_CommonAPI.CommandHandler Transfer_ToAPI = null;
        internal static CS_CommonAPI.Struct_PlatformInfo PlatformInfo;
        internal static C_Coreliquid _Coreliquid = null;
        internal static Monitor monitor = null;
        /// <summary>
        /// Fixed two-byte command codes. Each is a mutable static array, so changing one element
        /// changes it for every user.
        /// </summary>
        internal static byte[] CMD_IsConnected = new byte[] { 0x00, 0x00 };
        internal static byte[] CMD_GetModelIndex = new byte[] { 0x00, 0x01 };
        internal static byte[] CMD_IsSConnected = new byte[] { 0x00, 0x02 };
        internal static byte[] CMD_IsXConnected = new byte[] { 0x00, 0x03 };
        internal static byte[] CMD_GetMonitor = new byte[] { 0x01, 0x00 };
        internal static byte[] CMD_SetSmartFanValue = new byte[] { 0x01, 0x01 };
        internal static byte[] CMD_SetAllSync = new byte[] { 0x01, 0x02 };
        internal static byte[] CMD_SetBalance = new byte[] { 0x01, 0x03 };
        internal static byte[] CMD_SetSilent = new byte[] { 0x01, 0x04 };
        internal static byte[] CMD_SetGameMode = new byte[] { 0x01, 0x05 };
        internal static byte[] CMD_SetSmartMode = new byte[] { 0x01, 0x06 };
        internal static byte[] CMD_SetCustomize = new byte[] { 0x01, 0x07 };
        internal static byte[] CMD_GetModelSeries = new byte[] { 0x01, 0x08 };
        internal static byte[] CMD_SetShowHWMonitor = new byte[] { 0x02, 0x00 };
        internal static byte[] CMD_SetOLEDClock = new byte[] { 0x02, 0x01 };
        internal static byte[] CMD_SetOLEDBrightnessDirection = new byte[] { 0x02, 0x04 };
        internal static byte[] CMD_SetShowDefImg = new byte[] { 0x02, 0x05 };
        internal static byte[] CMD_SetShowDefBan = new byte[] { 0x02, 0x06 };
        internal static byte[] CMD_UploadImg = new byte[] { 0x02, 0x07 };
        internal static byte[] CMD_SetBannerText = new byte[] { 0x02, 0x08 };
        internal static byte[] CMD_SetClockStyle = new byte[] { 0x02, 0x09 };
        internal static byte[] CMD_SetShowProfile = new byte[] { 0x02, 0x0A };
        internal static byte[] CMD_SetShowSHWMonitor = new byte[] { 0x03, 0x00 };
        internal static byte[] CMD_SetOLEDSBrightness = new byte[] { 0x03, 0x03 };
        internal static byte[] CMD_SetOLEDSDirection = new byte[] { 0x03, 0x04 };
        internal static byte[] CMD_SetShowSDefImg = new byte[] { 0x03, 0x05 };
        internal static byte[] CMD_SUploadImg = new byte[] { 0x03, 0x07 };
        internal static byte[] CMD_SUploadBanner = new byte[] { 0x03, 0x08 };
        internal static byte[] CMD_SetSClockStyle = new byte[] { 0x03, 0x09 };
        internal static byte[] CMD_SetSWeather = new byte[] { 0x03, 0x0B };
        internal static byte[] CMD_GetSWeather = new byte[] { 0x03, 0x0A };
        internal static byte[] CMD_KillFPS = new byte[] { 0x09, 0x09 };
        /// <summary>
        /// Longer eight-byte command codes. Like the two-byte ones, each is a single shared array
        /// instance.
        /// </summary>
        internal static byte[] CMD_REG_SetKeyIntValue = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x11 };
        internal static byte[] CMD_REG_SetKeyBinaryValue = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x12 };
        internal static byte[] CMD_REG_SetKeyValue = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x13 };
        internal static byte[] CMD_REG_SetExternKeyIntValue = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x21 };
        internal static byte[] CMD_REG_SetExternKeyValue = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x22 };
        internal static byte[] CMD_REG_DeleteKey = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x31 };
        internal static byte[] CMD_REG_DeleteSubKeyTree = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x32 };
        internal static byte[] CMD_SendUWP_Version = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };
        /// <summary>
        /// Latest hardware readings. They start at 0, so they read as 0 until something stores a
        /// value.
        /// </summary>
        internal static int iCPUTemp = 0;
        internal static int iCPUFreq = 0;
        internal static int iCPUUsage = 0;
        internal static int iGPUMemFreq = 0;
        internal static int iGPUUsage = 0;
        internal static int iGPUTemp = 0;
        internal static int iSDirection = 0;
        /// <summary>
        /// Run flag. Release clears it and then waits, so it must be cleared before that wait
        /// starts.
        /// </summary>
        internal static bool bIsMonitorRun = true;
        internal static object MonitorLock = new object();
        internal static CS_CommonAPI.Struct_CC_Engine SM_Cur = null;
        internal static C_VGA_Engine VGA_Engine = null;
        internal static bool SupportVGA = false;
        /// <summary>
        /// The path is fixed once, when DataCenter is first used, so its date part is the day of
        /// first use and does not change for the life of the process.
        /// </summary>
        private static string Log_FilePath = string.Format("{0}{1}\\{2}_{3}.txt", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "\\PELRAVEL\\PELRAVEL Center\\Log\\Coreliquid", "Coreliquid", DateTime.Now.ToString("yyyy_MM_dd"));
        internal static bool IsSupport = false;
        internal static bool bInit = false;
        /// <summary>
        /// Starts as the enum's default value. The USB handler compares each event with it to
        /// decide whether to re-initialise.
        /// </summary>
        internal static CS_CommonAPI.USBEventType CurrentEventType = default(CS_CommonAPI.USBEventType);
        /// <summary>
        /// These two flags stay set across separate USB arrival calls until both are true or a
        /// PID_B130 device arrives. Then the handler clears them together.
        /// </summary>
        internal static bool bOLEDUSBDevice = false;
        internal static bool bOFanUSBDevice = false;
        internal static int TimeCount = -1;
        /// <summary>
        /// True only after Release has finished. While it is set, the USB, power and session
        /// handlers skip their initialisation work.
        /// </summary>
        internal static bool bRelease = false;
        /// <summary>
        /// Set while a resume is being handled, so duplicate resume events are skipped. Suspend,
        /// session unlock or a successful resume clears it again.
        /// </summary>
        internal static bool bResume = false;
        /// <summary>
        /// Handle that the shown code passes to CloseHandle and ReleaseMutex. IntPtr.Zero means no
        /// handle is held.
        /// </summary>
        internal static IntPtr IntPtr_MCU = IntPtr.Zero;
        /// <summary>
        /// Handshake with the monitor thread: ResumeCoreliquid sets bIsMonitorBreak and then polls
        /// bIsMonitorOut before it aborts the thread.
        /// </summary>
        internal static bool bIsMonitorBreak = false;
        internal static bool bIsMonitorOut = false;
        /// <summary>
        /// Numeric values of the standard Win32 wait results, including the infinite timeout, for
        /// use with the handle in IntPtr_MCU.
        /// </summary>
        internal static uint INFINITE = 0xFFFFFFFF;
        internal static uint WAIT_ABANDONED = 0x00000080;
        internal static uint WAIT_OBJECT_0 = 0x00000000;
        internal static uint WAIT_TIMEOUT = 0x00000102;
        /// <summary>
        /// Appends one timestamped line to the daily log file. Null or empty content writes
        /// nothing, and every file error is swallowed, so logging can never throw into a caller.
        /// </summary>
        internal static void Print(string In_LogContent)
        {
            if (!String.IsNullOrEmpty(In_LogContent))
            {
                try
                {
                    // Creates the log directory on demand, so the first write on a new machine
                    // still succeeds.
                    if (!Directory.Exists(string.Format("{0}{1}", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "\\PELRAVEL\\PELRAVEL Center\\Log\\Coreliquid")))
                    {
                        Directory.CreateDirectory(string.Format("{0}{1}", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "\\PELRAVEL\\PELRAVEL Center\\Log\\Coreliquid"));
                    }
                    FileInfo info = new FileInfo(Log_FilePath);
                    // Opening the writer in append mode with UTF-8 keeps earlier lines. The using
                    // block closes the file after each line so other writers can reach it.
                    using (StreamWriter write = new StreamWriter(Log_FilePath, true, System.Text.Encoding.UTF8))
                    {
                        write.WriteLine(string.Format("{0}      {1}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss.fff"), In_LogContent));
                        write.Flush();
                    }
                }
                catch { }
            }
        }
    }
    /// <summary>
    /// Entry object called by the host. It forwards lifecycle, command and system events into
    /// DataCenter and the controller.
    /// </summary>
    public class PluginClass : CS_CommonAPI.IPlugin_SDK
    {
        public PluginClass()
        {
        }
        /// <summary>
        /// Set when a resume re-initialises the device. The next session logon then repeats
        /// ResumeCoreliquid once and clears it.
        /// </summary>
        private bool bInitFormSuspend;
        /// <summary>
        /// Time of the last accepted resume or logon initialisation. It starts at a fixed past
        /// moment, so the first event is never treated as a duplicate within five seconds.
        /// </summary>
        private DateTime timeRecord = new DateTime(2022, 01, 01, 00, 00, 01);
        public void ComponentID(int ID)
        {
            DataCenter.ComponentID = ID;
        }
        public String ComponentName()
        {
            return DataCenter.ComponentName;
        }
        public String[] DisplayName()
        {
            return DataCenter.DisplayName;
        }
        /// <summary>
        /// Always returns 1. It clears bRelease and replaces the controller, so MainEntry must run
        /// before any other call that uses DataCenter._Coreliquid.
        /// </summary>
        public int MainEntry()
        {
            int iInit = 1;
            DataCenter.bRelease = false;
            DataCenter._Coreliquid = new C_Coreliquid();           
            return iInit;
        }
        /// <summary>
        /// Stops background work and frees device resources, then sets bRelease. That flag makes
        /// the event handlers ignore later events until Resume or MainEntry clears it.
        /// </summary>
        public void Release()
        {
            DataCenter.bIsMonitorRun = false;
            DataCenter.Print("Debug >> PluginClass > Release ==" + DataCenter.bIsMonitorRun.ToString());
            // Joining the current thread with a timeout simply blocks for 500 ms. This gives other
            // threads time to react to the cleared run flag before the references are dropped.
            System.Threading.Thread.CurrentThread.Join(500);
            DataCenter.VGA_Engine = null;
            DataCenter.monitor = null;
            // Uses the controller without a null check, so Release throws if it runs before
            // MainEntry has ever created one.
            DataCenter._Coreliquid.device_7ZW0.CloseDevice();
            if (DetectFPS.CheckDetectFPS())
            {
                DetectFPS.Pass();
            }
            try
            {
                // Zeroing the handle after closing it means a second Release does not close the
                // same handle again.
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.CloseHandle(DataCenter.IntPtr_MCU);
                    DataCenter.IntPtr_MCU = IntPtr.Zero;
                }
            }
            catch
            {

            }
            // Set last, so a caller that checks bRelease knows every step before it has completed.
            DataCenter.bRelease = true;
        }

        public void Transfer_StructData(CS_CommonAPI.Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
        }

        /// <summary>
        /// Parses the payload as comma-separated UTF-8 text and handles three keywords itself.
        /// Update and Resume still fall through to C_Feedback.DataResponse afterwards, while
        /// CheckFWver returns its own answer.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            // Split always returns at least one element, so an empty payload yields a single empty
            // string, which matches none of the keywords and reaches DataResponse.
            string[] parsedata = Encoding.UTF8.GetString(SourceData).Split(',');
            if (parsedata.Length > 0)
            {
                // Example: the payload "Update,1" gives parsedata[0] as "Update"; only the first
                // field is compared, and the compare is exact and case-sensitive.
                if (parsedata[0].Equals("Update"))
                {
                    // Release sets bRelease at its end, so the 0x02 reply below is returned only
                    // if bRelease is false after that call.
                    Release();
                    if (!DataCenter.bRelease)
                    {
                        return new byte[] { 0x02 };
                    }
                    if (parsedata.Length > 0)
                    {
                        DataCenter.Print("Return Transfer_Command : " + parsedata[0]);
                    }
                }
                else if (parsedata[0].Equals("Resume"))
                {
                    // Undoes a release: clears bRelease so events are handled again, builds a
                    // fresh controller and marks the plugin initialised before re-running
                    // initialisation.
                    DataCenter.bRelease = false;
                    DataCenter._Coreliquid = new C_Coreliquid();
                    DataCenter.bInit = true;
                    ResumeCoreliquid();
                    if (parsedata.Length > 0)
                    {
                        DataCenter.Print("Return Transfer_Command : " + parsedata[0]);
                    }
                }
                else if (parsedata[0].Equals("CheckFWver"))
                {
                    if (parsedata.Length > 0)
                    {
                        DataCenter.Print("Return Transfer_Command : " + parsedata[0]);
                    }
                    // Answers with the ASCII text "1" or "0" and returns early, so CheckFWver
                    // never reaches DataResponse.
                    if (DataCenter._Coreliquid.Support1314)
                    {
                        return System.Text.Encoding.ASCII.GetBytes("1");
                    }
                    else
                    {
                        return System.Text.Encoding.ASCII.GetBytes("0");
                    }

                }
            }

            // Every payload other than CheckFWver ends here, including Update and Resume after
            // their own work.
            return C_Feedback.DataResponse(SourceData);
        }

        public void Transfer_ToAPI(CS_CommonAPI.CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToAPI = FeedBackHandler;
        }

        /// <summary>
        /// Re-initialises on USB arrival of either a single PID_B130 device, or of both device
        /// groups seen across calls. Any exception, such as a null DeviceID, is swallowed.
        /// </summary>
        public void USB_Event_Arrived(CS_CommonAPI.USBEventType EventType, string DeviceID)
        {
            if (!DataCenter.bRelease)
            {
                try
                {
                    // Any one of these four IDs sets the first group flag; the flag persists until
                    // both groups have been seen.
                    if (DeviceID.Contains("PID_75B6")
                        || DeviceID.Contains("PID_9BA6")
                        || DeviceID.Contains("PID_5259")
                        || DeviceID.Contains("PID_C7B2"))
                    {
                        DataCenter.bOLEDUSBDevice = true;
                    }

                    if (DeviceID.Contains("PID_6A04")
                        || DeviceID.Contains("PID_6A05")
                        || DeviceID.Contains("PID_6A10")
                        || DeviceID.Contains("PID_6A11")
                        )
                    {
                        DataCenter.bOFanUSBDevice = true;
                    }

                    // Example: an event with PID_75B6 sets only the first flag and does nothing
                    // more; a later event with PID_6A04 sets the second, so both are true and
                    // initialisation runs.
                    if (DeviceID.Contains("PID_B130")
                        || (DataCenter.bOLEDUSBDevice && DataCenter.bOFanUSBDevice))
                    {
                        DataCenter.Print(EventType.ToString());
                        // A change of event type forces re-initialisation even if one has already
                        // been done.
                        if (DataCenter.CurrentEventType != EventType)
                        {
                            DataCenter.bInit = false;
                        }
                        if (!DataCenter.bInit)
                        {
                            DataCenter.CurrentEventType = EventType;
                            DataCenter.bInit = true;
                            ResumeCoreliquid();
                        }
                        // Both flags are cleared only inside this branch, so a lone first-group
                        // flag can wait for a second-group device from a later event.
                        DataCenter.bOLEDUSBDevice = false;
                        DataCenter.bOFanUSBDevice = false;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Forwards resume and suspend notices through Define_Dll.SendCommand even after release.
        /// While not released, it also re-initialises on resume, at most once per five seconds.
        /// </summary>
        public void Power_Event_Arrived(CS_CommonAPI.PowerEventType EventType)
        {
            DataCenter.Print("************************************************");

            if (EventType == CS_CommonAPI.PowerEventType.PBT_APMRESUMEAUTOMATIC || EventType == CS_CommonAPI.PowerEventType.PBT_APMRESUMESUSPEND)
            {
                DataCenter.Print("Send ResumeFromSuspend");
                Define_Dll.SendCommand("ResumeFromSuspend");
            }
            else if (EventType == CS_CommonAPI.PowerEventType.PBT_APMSUSPEND)
            {
                DataCenter.Print("Send PBT_APMSUSPEND");
                Define_Dll.SendCommand("PBT_APMSUSPEND");
                DataCenter.bResume = false;
            }
                

            DataCenter.Print("************************************************");
            // Everything below, unlike the forwarding above, is skipped once Release has run.
            if (!DataCenter.bRelease)
            {
                DataCenter.Print(EventType.ToString());
                if (EventType == CS_CommonAPI.PowerEventType.PBT_APMRESUMEAUTOMATIC || EventType == CS_CommonAPI.PowerEventType.PBT_APMRESUMESUSPEND)
                {
                    // The check is shared with session logon through timeRecord. Example: an
                    // accepted resume followed three seconds later by a logon skips the logon. A
                    // negative interval, from the clock moving back, has Ticks below zero and is
                    // not treated as a duplicate.
                    TimeSpan intrval = DateTime.Now - timeRecord;
                    TimeSpan CheckPoint = new TimeSpan(0, 0, 5);
                    if (intrval < CheckPoint && intrval.Ticks > 0)
                    {
                        DataCenter.Print("Already initialized at" + timeRecord.ToString());
                        return;
                    }
                    else
                    {
                        timeRecord = DateTime.Now;
                        DataCenter.Print("Start to Init. Update time record");
                    }
                    // If none of the three connection checks is positive, bResume stays true and
                    // bInit false. Later resumes are then skipped until suspend or session unlock
                    // clears bResume.
                    if (!DataCenter.bResume)
                    {
                        DataCenter.bResume = true;

                        DataCenter.bInit = false;
                        DataCenter.Print("Resume");
                        if (LorsaRo.PELRAVEL_7ZW0Led.Is7ZW0Connected_K() > 0 || LorsaRo.PELRAVEL_7ZW0Led.Is7ZW0Connected_S() > 0 || LorsaRo.PELRAVEL_7ZW0Led.Is7ZW0Connected_X() > 0)
                        {
                            DataCenter.Print("bInit");
                            DataCenter.bInit = true;
                            ResumeCoreliquid();
                            DataCenter.bResume = false;
                            // Lets the next session logon call ResumeCoreliquid once more.
                            bInitFormSuspend = true;
                            return;
                        }
                    }
                }
                else if (EventType == CS_CommonAPI.PowerEventType.PBT_APMSUSPEND)
                {
                    // Clearing bResume here means the next resume is handled again.
                    DataCenter.bResume = false;
                }
            }
        }
        public void ProcessChange(string Type, string Process_Name, int Process_ID)
        {
        }

        /// <summary>
        /// On logon, re-initialises only when the last resume had done so, using the same
        /// five-second check as resume. On unlock, it clears bResume.
        /// </summary>
        public void SESSIONCHANGE(CS_CommonAPI.WTSSESSION_CHANGE WTSSESSION)
        {
            if (!DataCenter.bRelease)
            {
                switch (WTSSESSION)
                {
                    case CS_CommonAPI.WTSSESSION_CHANGE.WTS_SESSION_LOGON:
                        DataCenter.Print(WTSSESSION.ToString());
                        TimeSpan intrval = DateTime.Now - timeRecord;
                        TimeSpan CheckPoint = new TimeSpan(0, 0, 5);
                        if (intrval < CheckPoint && intrval.Ticks > 0)
                        {
                            DataCenter.Print("Already initialized at" + timeRecord.ToString());
                            return;
                        }
                        else
                        {
                            timeRecord = DateTime.Now;
                            DataCenter.Print("Start to Init. Update time record");
                        }
                        // bInit is set true here even when ResumeCoreliquid is not called, so
                        // later logons pass this check only while IsSupport is false.
                        if (!DataCenter.bInit || !DataCenter.IsSupport)
                        {
                            DataCenter.bInit = true;
                            if (bInitFormSuspend)
                            {
                                ResumeCoreliquid();
                            }
                            bInitFormSuspend = false;
                        }
                        break;
                    case CS_CommonAPI.WTSSESSION_CHANGE.WTS_SESSION_UNLOCK:
                        // Re-enables resume handling if a previous resume left bResume set.
                        DataCenter.bResume = false;
                        break;
                    default:
                        break;
                }
            }
        }
        public void DisplaySettingsChanged(List<CS_CommonAPI.Struct_MonitorInfo> List_MonitorInfo)
        {
        }
        /// <summary>
        /// Stops any existing monitor thread, decides support from the SDK version or the
        /// controller's own probe, then restarts monitoring and writes the connection state to the
        /// registry. Callers set bInit before calling; this method never changes it.
        /// </summary>
        public void ResumeCoreliquid()
        {
            if (DataCenter._Coreliquid.Thread_Monitor != null)
            {
                // Asks the monitor thread to stop, then polls bIsMonitorOut up to five times at
                // 500 ms, about 2.5 s at most, before aborting.
                DataCenter.bIsMonitorBreak = true;
                int i = 0;
                bool bAbort = false;
                while (i < 5)
                {
                    if (DataCenter.bIsMonitorOut)
                    {
                        bAbort = true;
                        DataCenter.Print("bIsMonitorOut true");
                        try
                        {
                            DataCenter.Print("Abort Thread");
                            // If the abort throws, the mutex handle is released instead, so that
                            // handle is not left held.
                            DataCenter._Coreliquid.Thread_Monitor.Abort();
                            DataCenter.Print("Abort Thread - end");
                        }
                        catch
                        {
                            try
                            {
                                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                {
                                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                }
                            }
                            catch
                            {

                            }
                        }

                        break;
                    }
                    else
                    {
                        DataCenter.Print("bIsMonitorOut false");
                    }

                    i++;
                    System.Threading.Thread.Sleep(500);
                }
                // The thread is aborted even if it never reported out, followed by a one-second
                // pause before initialisation continues.
                if (!bAbort)
                {
                    try
                    {
                        DataCenter.Print("Abort Thread");
                        DataCenter._Coreliquid.Thread_Monitor.Abort();
                        DataCenter.Print("Abort Thread - end");
                    }
                    catch
                    {
                        try
                        {
                            if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                            {
                                Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            }
                        }
                        catch
                        {

                        }
                    }
                    System.Threading.Thread.Sleep(1000);
                }
            }

            // True only when the version check chose the support list path. Initialization then
            // still has to run later, because that path skips it.
            bool isNewSDK = false;

            try
            {
                // Any exception in this block, such as fewer than three dot-separated parts or a
                // number outside the Int16 range, sends control to the catch block's direct probe.
                string sdkV = CS_CommonAPI.C_Registry.GetKeyValue("Component\\SDK", "Version");
                string[] sdkList = sdkV.Split('.');

                // Compares the second and third version parts. Example: x.2021.127 or x.2022.0
                // counts as new, while x.2021.126 counts as old.
                if ( (Convert.ToInt16(sdkList[1]) > 2021) || (Convert.ToInt16(sdkList[1]) == 2021 && Convert.ToInt16(sdkList[2]) >= 127))
                {
                    isNewSDK = true;
                    // Support comes from the host's platform data parsed for this component name,
                    // not from probing the hardware.
                    CS_CommonAPI.EX_Support ReadXml = new CS_CommonAPI.EX_Support(DataCenter.PlatformInfo);
                    ReadXml.RefreshData(DataCenter.PlatformInfo);
                    DataCenter.IsSupport = ReadXml.ParseIsSupport(DataCenter.ComponentName);
                }
                else
                {
                    // Probes the hardware directly. Support is init or, failing that, Sinit; Xinit
                    // is not consulted here.
                    DataCenter._Coreliquid.Initialization();
                    DataCenter.IsSupport = DataCenter._Coreliquid.init;
                    if (!DataCenter.IsSupport)
                    {
                        DataCenter.IsSupport = DataCenter._Coreliquid.Sinit;
                    }
                }
            }
            catch
            {
                // Releases the mutex handle before probing, then falls back to the same direct
                // probe as the old-SDK path.
                try
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                    }
                }
                catch
                {

                }
                DataCenter._Coreliquid.Initialization();
                DataCenter.IsSupport = DataCenter._Coreliquid.init;
                if (!DataCenter.IsSupport)
                {
                    DataCenter.IsSupport = DataCenter._Coreliquid.Sinit;
                }
            }
            // When supported, the monitor thread is restarted only if it is missing, stopped or
            // aborted, so a live thread is not duplicated.
            if (DataCenter.IsSupport)
            {
                // On the old-SDK and fallback paths Initialization has already run, so it runs
                // here only for the new-SDK path.
                if (isNewSDK)
                {
                    DataCenter._Coreliquid.Initialization();
                    DataCenter.Print("Initialization end");
                }
                if (DataCenter._Coreliquid.Thread_Monitor == null  || DataCenter._Coreliquid.Thread_Monitor.ThreadState == ThreadState.Stopped || DataCenter._Coreliquid.Thread_Monitor.ThreadState == ThreadState.Aborted)
                {
                    DataCenter.Print("Renew Thread");
                    // DetectFPS is resumed before the new monitor thread starts.
                    if (DetectFPS.CheckDetectFPS())
                    {
                        DetectFPS.Resume();
                    }
                    DataCenter._Coreliquid.Thread_Monitor = new Thread(DataCenter._Coreliquid.ThreadUpdateMonitor);
                    DataCenter._Coreliquid.Thread_Monitor.Start();
                    DataCenter.Print("Renew Thread - end");
                }
                // Records the first successful probe in priority order: init gives 1, Sinit 2,
                // Xinit 3, otherwise 99. Example: init false and Sinit true stores 2.
                CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid", "IsConnected", DataCenter._Coreliquid.init ? 1 : DataCenter._Coreliquid.Sinit ? 2 : DataCenter._Coreliquid.Xinit ? 3 : 99, Microsoft.Win32.RegistryValueKind.DWord);
            }
            else
            {
                // 99 is the same value used when no probe succeeds in the supported branch.
                CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid", "IsConnected", 99, Microsoft.Win32.RegistryValueKind.DWord);
                // Only a thread in the Running state is aborted and cleared; a thread in another
                // state keeps its reference.
                if (DataCenter._Coreliquid.Thread_Monitor != null && DataCenter._Coreliquid.Thread_Monitor.ThreadState == ThreadState.Running)
                {
                    try
                    {
                        DataCenter.Print("Abort Thread");
                        DataCenter._Coreliquid.Thread_Monitor.Abort();
                        DataCenter.Print("Abort Thread - end");
                    }
                    catch
                    {
                        try
                        {
                            if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                            {
                                Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            }
                        }
                        catch
                        {

                        }
                    }
                    DataCenter._Coreliquid.Thread_Monitor = null;
                }
                // As in Release, DetectFPS is passed when the check reports true.
                if (DetectFPS.CheckDetectFPS())
                {
                    DetectFPS.Pass();
                }
            }
        }
    }
}
