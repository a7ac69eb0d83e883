/*
 * Implements the host's IPlugin_SDK interface for the case component and routes host calls into
 * the shared DataCenter state. The host passes in the component ID, the platform info and a
 * feedback handler. MainEntry then creates the C_Case object and marks the service as running in
 * the registry. Transfer_Command handles a few text commands itself, by restarting the device or
 * by storing the text in the service's registry Input value, and passes everything else to
 * C_Feedback.DataResponse. USB, power and session notifications decide when ResumeCoreliquid stops
 * the monitor thread, re-initialises the controller and starts a new thread, with a five-second
 * window that drops repeated triggers.
 */
using System;
using System.Threading;
using CS_CommonAPI;

namespace API_Dynamic
{
    public class PluginClass : IPlugin_SDK
    {
        /// <summary>
        /// Time of the last started re-initialisation, shared by the power and session handlers. It
        /// starts at a fixed moment in the past, so the first event normally passes the five-second
        /// check.
        /// </summary>
        private DateTime timeRecord =new DateTime(2022,1,1,0,0,1);
        /// <summary>
        /// Set when a resume from suspend re-initialised the device. The next session unlock reads
        /// it to run ResumeCoreliquid once more, then clears it.
        /// </summary>
        private bool bInitFormSuspend;
        #region Startup & Release DLL    
        //C# Initial ...............[C-0]
        public PluginClass()
        {

        }
        //Component ID ...................[1]
        public void ComponentID(int ID)
        {
            DataCenter.ComponentID = ID;
        }

        //Component Name .................[2]
        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }

        //Display Name ...................[3]
        public string[] DisplayName()
        {
            // Returns the DataCenter array itself, not a copy, so a caller's changes to it show up
            // in later calls.
            return DataCenter.DisplayName;
        }

        //1.Main Entry Point .............[4]
        public int MainEntry()
        {
            int Result = 1;

            // bRelease is cleared first so that the notification handlers start acting again.
            DataCenter.bRelease = false;
            DataCenter._C_Case = new C_Case();

            // Needs DataCenter.PlatformInfo from Transfer_StructData, because the key path is
            // built from its Path_Reg_Root. RegistryWriteValue swallows any failure, so the result
            // stays 1.
            RegistryWriteValue(Microsoft.Win32.RegistryHive.LocalMachine, DataCenter.PlatformInfo.Path_Reg_Root+"\\Component\\Case\\Service", "IsRunning", 1, Microsoft.Win32.RegistryValueKind.DWord);
            return Result;
        }

        //2.API Release ..................[5]
        public void Release()
        {
            //經過一段時間後，釋放所有監控執行續。
            DataCenter.bIsMonitorRun = false;
            // Joining the current thread can't finish early, so this blocks the caller for the
            // full 500 ms. That gives other threads time to react to bIsMonitorRun being false
            // before the device is closed.
            Thread.CurrentThread.Join(500);
            DataCenter._C_Case.device_EAC8.CloseDevice();
            try
            {
                if(DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.CloseHandle(DataCenter.IntPtr_MCU);
                    DataCenter.IntPtr_MCU = IntPtr.Zero;
                }
            }
            catch
            {
                
            }
            // Set last, after every step above. From here every notification handler ignores
            // events until MainEntry or a Resume command clears it.
            DataCenter.bRelease= true;
        }

        #endregion
        #region Module Communication   
        //3.Receive StructData of SDK ....[6]
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
        }

        //4.Receive command from APIService . [7]
        public byte[] Transfer_Command(byte[] SourceData)
        {
            // The command is decoded as UTF-8 and split on ','; only the first field is examined.
            // A binary command whose text matches none of the names below reaches C_Feedback with
            // its original bytes.
            string[] strArr = System.Text.Encoding.UTF8.GetString(SourceData).Split(',');
            if (strArr.Length >= 1)
            {
                // Update and Resume must match the whole first field. The other names are found
                // anywhere inside it with IndexOf. After these two branches, control still falls
                // through to C_Feedback.DataResponse, and its reply is returned.
                if (strArr[0].Equals("Update"))
                {
                    DataCenter.Print("Return Transfer_Command : " + strArr[0]);
                    Release();
                    if (!DataCenter.bRelease)
                    {
                        return new byte[] { 2};
                    }
                }
                else if (strArr[0].Equals("Resume"))
                {
                    DataCenter.Print("Return Transfer_Command : " + strArr[0]);
                    DataCenter.bRelease = false;
                    // A new C_Case replaces the old one. bInit is raised before ResumeCoreliquid,
                    // so a USB event of the unchanged type arriving meanwhile doesn't start
                    // another pass.
                    DataCenter._C_Case = new C_Case();
                    DataCenter.bInit = true;
                    ResumeCoreliquid();
                }
                else if (strArr[0].IndexOf("GetLCDInfo") >= 0)
                {
                    DataCenter.Print("Return Transfer_Command : " + strArr[0]);
                    try
                    {
                        Log.LibLogWriter("GetLCDInfo");
                        // The LCD-related commands don't act on the device here. They hand text to
                        // the service by writing it as the string value Input under
                        // Component\Case\Service. The UTF-8 reply "1" is sent either way, because
                        // RegistryWriteValue swallows its own errors.
                        RegistryWriteValue(Microsoft.Win32.RegistryHive.LocalMachine, DataCenter.PlatformInfo.Path_Reg_Root + "\\Component\\Case\\Service", "Input", "GetLCDInfo", Microsoft.Win32.RegistryValueKind.String);
                    }
                    catch (Exception exp)
                    {
                        Log.LibLogWriter(string.Format("Set to service input failed! {0}", exp.ToString()), true);
                    }
                    return System.Text.Encoding.UTF8.GetBytes("1");
                }
                else if (strArr[0].IndexOf("TempUint_")>=0)
                {
                    DataCenter.Print("Return Transfer_Command : " + strArr[0]);
                    try
                    {
                        Log.LibLogWriter("Set Temperature Uint");
                        // Unlike GetLCDInfo, which writes a fixed name, this branch and the ones
                        // below store the whole first field as it arrived.
                        RegistryWriteValue(Microsoft.Win32.RegistryHive.LocalMachine, DataCenter.PlatformInfo.Path_Reg_Root + "\\Component\\Case\\Service", "Input", strArr[0], Microsoft.Win32.RegistryValueKind.String);
                    }
                    catch (Exception exp)
                    {
                        Log.LibLogWriter(string.Format("Set to service input failed! {0}", exp.ToString()), true);
                    }
                    return System.Text.Encoding.UTF8.GetBytes("1");
                }
                else if (strArr[0].IndexOf("ClockType_") >= 0)
                {
                    // The tests run in this order, so a first field containing two of these names
                    // is handled by the earlier branch.
                    DataCenter.Print("Return Transfer_Command : " + strArr[0]);
                    try
                    {
                        Log.LibLogWriter("Set Clock type");
                        RegistryWriteValue(Microsoft.Win32.RegistryHive.LocalMachine, DataCenter.PlatformInfo.Path_Reg_Root + "\\Component\\Case\\Service", "Input", strArr[0], Microsoft.Win32.RegistryValueKind.String);
                    }
                    catch (Exception exp)
                    {
                        Log.LibLogWriter(string.Format("Set to service input failed! {0}", exp.ToString()), true);
                    }
                    return System.Text.Encoding.UTF8.GetBytes("1");
                }
                else if (strArr[0].IndexOf("WeatherData_") >= 0)
                {
                    DataCenter.Print("Return Transfer_Command : " + strArr[0]);
                    try
                    {
                        Log.LibLogWriter("Update the weather info.");
                        RegistryWriteValue(Microsoft.Win32.RegistryHive.LocalMachine, DataCenter.PlatformInfo.Path_Reg_Root + "\\Component\\Case\\Service", "Input", strArr[0], Microsoft.Win32.RegistryValueKind.String);
                    }
                    catch (Exception exp)
                    {
                        Log.LibLogWriter(string.Format("Set to service input failed! {0}", exp.ToString()), true);
                    }
                    return System.Text.Encoding.UTF8.GetBytes("1");
                }
                else if (strArr[0].IndexOf("VideoScreen_") >= 0)
                {
                    DataCenter.Print("Return Transfer_Command : " + strArr[0]);
                    try
                    {
                        Log.LibLogWriter("Set Screen Save.");
                        RegistryWriteValue(Microsoft.Win32.RegistryHive.LocalMachine, DataCenter.PlatformInfo.Path_Reg_Root + "\\Component\\Case\\Service", "Input", strArr[0], Microsoft.Win32.RegistryValueKind.String);
                    }
                    catch (Exception exp)
                    {
                        Log.LibLogWriter(string.Format("Set to service input failed! {0}", exp.ToString()), true);
                    }
                    return System.Text.Encoding.UTF8.GetBytes("1");
                }
            }

            // Everything not returned above gets the binary reply from C_Feedback.DataResponse,
            // and that includes Update and Resume.
            return C_Feedback.DataResponse(SourceData);
        }

        //5.Transfer_ToAPI .........................[8]
        public void Transfer_ToAPI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToAPI = FeedBackHandler;
        }
        #endregion
        #region Notification
        //1.USB Notification .......................[9]
        public void USB_Event_Arrived(USBEventType EventType, string DeviceID)
        {
            if (!DataCenter.bRelease)
            {
                try
                {
                    // The two PIDs may arrive in separate calls, and each one sets its own flag.
                    // Example: an event for PID_EAC8 only sets bOFanUSBDevice; a later event for
                    // PID_A1AB completes the pair and runs the block below.
                    if (DeviceID.Contains("PID_A1AB"))
                    {
                        DataCenter.bTOUCHUSBDevice = true;
                    }

                    if (DeviceID.Contains("PID_EAC8"))
                    {
                        DataCenter.bOFanUSBDevice = true;
                    }

                    if (DataCenter.bTOUCHUSBDevice && DataCenter.bOFanUSBDevice)
                    {
                        DataCenter.Print(EventType.ToString());
                        // A change of event type clears bInit and so forces ResumeCoreliquid. A
                        // repeat of the same type does nothing while bInit is still set.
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

                        // Both flags are cleared, so the next re-initialisation again needs both
                        // devices to report.
                        DataCenter.bTOUCHUSBDevice = false;
                        DataCenter.bOFanUSBDevice = false;
                    }

                    // Runs when this call didn't complete the pair and no initialisation is
                    // marked; the hardware list is then refreshed instead.
                    if (!DataCenter.bInit)
                    {
                        DataCenter._C_Case.UpdateHWList();
                    }

                }
                catch
                {
                    // Any failure, including a null DeviceID, releases the MCU mutex if a handle
                    // is held. Errors from that release are swallowed as well.
                    try
                    {
                        if(DataCenter.IntPtr_MCU != IntPtr.Zero)
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                    }
                    catch
                    {



                    }
                }
            }
        }

        //2.PowerSettingEvent ......................[10]
        public void Power_Event_Arrived(PowerEventType EventType)
        {
            if (!DataCenter.bRelease)
            {
                DataCenter.Print(EventType.ToString());
                if (EventType == PowerEventType.PBT_APMRESUMEAUTOMATIC || //Resume form modern standby will trigger this
                         EventType == PowerEventType.PBT_APMRESUMESUSPEND)//Resume form S3 will trigger this,
                {
                    // This check shares timeRecord with SESSIONCHANGE. A trigger more than 0 and
                    // less than 5 seconds after the last start is dropped. Example: with a start
                    // at t=0 s, a resume at t=3 s returns, and one at t=6 s passes and becomes the
                    // new timeRecord. A zero or negative span passes too.
                    TimeSpan spanValue = DateTime.Now - timeRecord;
                    TimeSpan compareValue = new TimeSpan(0, 0, 5); //timeRecord +5 sec
                    if (spanValue < compareValue &&
                        spanValue.Ticks > 0)
                    {
                        //Has been initialized, wait for next event
                        DataCenter.Print("Already initialized at" + timeRecord);
                        return;
                    }
                    else
                    {
                        timeRecord = DateTime.Now;
                        DataCenter.Print("Start to Init. Update time record");
                    }
                    // bResume is cleared again only when the EAC8 device is found. Otherwise it
                    // stays set with bInit false, and later resumes skip the device check until a
                    // suspend or logoff clears bResume.
                    if (!DataCenter.bResume) 
                    {
                        DataCenter.bResume = true;
                        DataCenter.bInit = false;
                        DataCenter.Print("Resume");
                        // Only a positive result counts as connected.
                        if (IxriNex.PELRAVEL_EAC8Led.IsEAC8Connected() > 0)
                        {
                            DataCenter.Print("bInit");
                            DataCenter.bInit = true;
                            ResumeCoreliquid();
                            DataCenter.bResume = false;
                            bInitFormSuspend = true;
                        }
                    }
                }
                else if (EventType == PowerEventType.PBT_APMSUSPEND)
                {
                    DataCenter.bResume = false;
                }
            }
        }

        //3.ProcessChange .....................[?]
        public void ProcessChange(string Type, string Process_Name, int Process_ID)
        {
        }

        //4.Session Changes .......................[11]
        public void SESSIONCHANGE(WTSSESSION_CHANGE WTSSESSION)
        {
            if (!DataCenter.bRelease)
            {
                switch (WTSSESSION)
                {
                    case WTSSESSION_CHANGE.SessionUnlock:
                        DataCenter.Print(WTSSESSION.ToString());
                        // Because the same timeRecord is used, an unlock within five seconds of a
                        // resume-time start is dropped before bInitFormSuspend is read.
                        TimeSpan spanValue = DateTime.Now - timeRecord;
                        TimeSpan compareValue = new TimeSpan(0, 0, 5); //timeRecord +5 sec
                        if (spanValue < compareValue &&
                            spanValue.Ticks > 0)
                        {
                            //Has been initialized, wait for next event
                            DataCenter.Print("Already initialized at" + timeRecord);
                            break;
                        }
                        else
                        {
                            timeRecord = DateTime.Now;
                            DataCenter.Print("Start to Init. Update time record");
                        }
                        // This runs when no initialisation is marked, or when the last one found
                        // the component unsupported. ResumeCoreliquid is called only if a resume
                        // from suspend initialised the device earlier. Either way bInit is set and
                        // the suspend marker is consumed.
                        if (!DataCenter.bInit || !DataCenter.IsSupport)
                        {
                            DataCenter.bInit = true;
                            if (bInitFormSuspend)
                            {
                                //Display driver or other driver will reload USB after long times
                                ResumeCoreliquid();
                            }
                            bInitFormSuspend = false;
                        }
                        break;
                    case WTSSESSION_CHANGE.SessionLogoff:
                        // Lets the next resume event run its block in Power_Event_Arrived again.
                        DataCenter.bResume = false;
                        break;
                }
            }
        }

        //5.DisplaySettingsChanged ................[11]
        public void DisplaySettingsChanged(System.Collections.Generic.List<Struct_MonitorInfo> List_MonitorInfo)
        {
        }

        /// <summary>
        /// Stops any monitor thread and then re-detects support. The SDK version in the registry
        /// chooses how support is detected. The method then initialises the controller, starts a
        /// fresh monitor thread and publishes IsConnected as 1 or 99.
        /// </summary>
        public void ResumeCoreliquid()
        {
            if (DataCenter._C_Case.Thread_Monitor!= null)
            {
                // Asks the monitor loop to stop, then polls bIsMonitorOut every 500 ms for at most
                // five rounds, about 2.5 s. If the flag is seen, the thread is aborted at once. If
                // not, it is aborted anyway below, followed by a further 1 s pause.
                DataCenter.bIsMonitorBreak = true;
                int SDCountLoop = 0;
                bool SDbOK = false;

                while (SDCountLoop < 5)
                {
                    if (DataCenter.bIsMonitorOut)
                    {
                        SDbOK=true;
                        DataCenter.Print("bIsMonitorOut true");
                        try
                        {
                            DataCenter.Print("Abort Thread");
                            DataCenter._C_Case.Thread_Monitor.Abort();
                            DataCenter.Print("Abort Thread - end");
                        }
                        catch
                        {
                            // A failed Abort releases the MCU mutex if a handle is held; errors
                            // from that release are swallowed.
                            try
                            {
                                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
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
                        SDCountLoop++;
                        Thread.Sleep(500);
                    }
                }

                if (!SDbOK)
                {
                    try
                    {
                        DataCenter.Print("Abort Thread");
                        DataCenter._C_Case.Thread_Monitor.Abort();
                        DataCenter.Print("Abort Thread - end");
                    }
                    catch
                    {
                        try
                        {
                            if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                        }
                        catch
                        {



                        }
                    }
                    Thread.Sleep(1000);
                }
            }

            bool bNeedDelay = false;
            try
            {
                // Fields 1 and 2 of the dot-separated SDK version are compared as Int16. A version
                // whose fields 1 and 2 are 2021 and 127, or whose field 1 is above 2021, takes the
                // EX_Support path; 2021 and 126 initialises at once. A missing value, too few
                // fields or non-numeric text throws and lands in the catch.
                string[] strArrProgramVer = C_Registry.GetKeyValue("Component\\SDK", "Version").Split('.');
                if ((Convert.ToInt16(strArrProgramVer[1]) > 2021) ||
                (Convert.ToInt16(strArrProgramVer[1]) == 2021 && Convert.ToInt16(strArrProgramVer[2]) >= 127))
                {
                    // On this path support comes from EX_Support before any hardware access, and
                    // Initialization waits until support is confirmed below.
                    bNeedDelay = true;
                    EX_Support Ex_Support = new EX_Support(DataCenter.PlatformInfo);
                    Ex_Support.RefreshData(DataCenter.PlatformInfo);
                    DataCenter.IsSupport = Ex_Support.ParseIsSupport(DataCenter.ComponentName);
                }
                else
                {
                    DataCenter._C_Case.Initialization();
                    DataCenter.IsSupport = DataCenter._C_Case.init;
                }
            }
            catch
            {
                // Any failure above releases the MCU mutex and falls back to direct
                // initialisation, taking support from init.
                try
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                        Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                }
                catch
                {

                }
                DataCenter._C_Case.Initialization();
                DataCenter.IsSupport = DataCenter._C_Case.init;
            }

            if (DataCenter.IsSupport)
            {
                if (bNeedDelay)
                {
                    DataCenter._C_Case.Initialization();
                    DataCenter.Print("Initialization end");
                }

                // A new thread starts only when there is none or the old one has stopped or been
                // aborted, so a live thread is kept rather than doubled.
                if (DataCenter._C_Case.Thread_Monitor == null || DataCenter._C_Case.Thread_Monitor.ThreadState == ThreadState.Stopped || DataCenter._C_Case.Thread_Monitor.ThreadState == ThreadState.Aborted)
                {
                    DataCenter.Print("Renew Thread");
                    DataCenter._C_Case.Thread_Monitor = new Thread(DataCenter._C_Case.ThreadUpdateMonitor);
                    DataCenter._C_Case.Thread_Monitor.Start();
                    DataCenter.Print("Renew Thread - end");
                }


                // IsConnected under Component\Case is 1 when the controller reports init and 99
                // otherwise. The unsupported branch below writes 99.
                C_Registry.SetKeyValue("Component\\Case", "IsConnected", (DataCenter._C_Case.init ? 1 : 99), Microsoft.Win32.RegistryValueKind.DWord);
            }
            else
            {
                C_Registry.SetKeyValue("Component\\Case", "IsConnected", 99, Microsoft.Win32.RegistryValueKind.DWord);
                // Only a thread whose state is exactly Running is aborted and dropped. A thread in
                // any other state, such as sleeping, keeps its reference.
                if (DataCenter._C_Case.Thread_Monitor != null && DataCenter._C_Case.Thread_Monitor.ThreadState == ThreadState.Running )
                {
                    try
                    {
                        DataCenter.Print("Abort Thread");
                        DataCenter._C_Case.Thread_Monitor.Abort();
                        DataCenter.Print("Abort Thread - end");
                    }
                    catch
                    {
                        try
                        {
                            if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                        }
                        catch
                        {



                        }
                    }
                    DataCenter._C_Case.Thread_Monitor = null;
                } 

            }
        }
        #endregion


        #region Read / Write
        /// <summary>
        /// Opens the hive in the given view, 32-bit by default, and reads the subkey read-only. It
        /// returns the raw value, or null when the key or value is missing or any exception occurs.
        /// </summary>
        public static object RegistryReadValue(Microsoft.Win32.RegistryHive hKey, string sRegPath, string sValueName, Microsoft.Win32.RegistryView hKeyView = Microsoft.Win32.RegistryView.Registry32)
        {
            try
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.RegistryKey.OpenBaseKey(hKey, hKeyView);
                key = key.OpenSubKey(sRegPath, false);
                if (key != null)
                {
                    return key.GetValue(sValueName, null);
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// CreateSubKey opens the key for writing and creates any missing levels. Any failure, such
        /// as lacking rights to HKLM, is swallowed, so callers never learn whether the value was
        /// written.
        /// </summary>
        public static void RegistryWriteValue(Microsoft.Win32.RegistryHive hKey, string sRegPath, string sValueName, object sResult, Microsoft.Win32.RegistryValueKind valueKind, Microsoft.Win32.RegistryView hKeyView = Microsoft.Win32.RegistryView.Registry32)
        {
            try
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.RegistryKey.OpenBaseKey(hKey, hKeyView);
                key = key.CreateSubKey(sRegPath);
                if (key != null)
                {
                    key.SetValue(sValueName, sResult, valueKind);
                }
            }
            catch
            {

            }
        }
        #endregion
    }
}
