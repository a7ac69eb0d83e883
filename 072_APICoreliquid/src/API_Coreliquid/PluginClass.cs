/*
 * Implements the host's plugin interface and turns host callbacks into work on the shared
 * DataCenter state. The host must pass the platform info through Transfer_StructData before
 * MainEntry. MainEntry loads and filters the device list, opens the global USB-sensor mutex and
 * starts the device engine's Init. Later triggers follow one pattern: the Resume and USB
 * device-change commands, resume from suspend, session logon and, after an init timeout, session
 * unlock. Each sets iDelayInit and sInitString, then starts a new Init on the thread pool only if
 * no earlier one is still running. Suspend releases the monitor thread and closes the devices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using CS_CommonAPI;

using System.Threading.Tasks;

namespace API_Coreliquid
{
    public class PluginClass : CS_CommonAPI.IPlugin_SDK
    {
        #region CS_CommonAPI
        public void ComponentID(int ID)//IPlugin_SDK
        {
            DataCenter.ComponentID = ID;
        }

        public string ComponentName()//IPlugin_SDK
        {
            return DataCenter.ComponentName;
        }

        public string[] DisplayName()
        {
            return DataCenter.DisplayName;
        }

        /// <summary>
        /// Returns 0 without creating the device engine when the platform is NB, or when the device
        /// list is missing or empty after filtering. Returns 1 once Init has been handled.
        /// PlatformInfo.Path_Log is read on the first line, so PlatformInfo must already be set.
        /// </summary>
        public int MainEntry()
        {
            EX_Log.Init(DataCenter.PlatformInfo.Path_Log, DataCenter.ComponentName, DataCenter.ComponentName);
            EX_Log.Print("===================================================================================================");

            if (DataCenter.PlatformInfo != null && DataCenter.PlatformInfo.PlatformType == Enum_Platform.NB)
            {
                EX_Log.Print("不支援 NB 機種.");
                return 0;
            }

            DataCenter._Mutex = new EX_Mutex();
            DataCenter._Coreliquid = new C_Coreliquid();
            DataCenter.smartRGB = new CSmartRGB();

            // The file name is appended to Path_Data directly, so Path_Data must end with a
            // separator.
            string sDeviceList = C_File.GetFileContent(DataCenter.PlatformInfo.Path_Data + "HWDevice.dat");
            DataCenter.ArrHWDevice_Definition = EX_JSON.JSONDeSerializer<List<HWDevice_Definition_V1>>(sDeviceList);
            if (DataCenter.ArrHWDevice_Definition == null)
            {
                EX_Log.Print("找不到裝置定義的清單資料.");
                return 0;
            }

            // Drops definitions with no ArrMKT, or whose ArrModelIndex is present but differs in
            // length. Three ArrMKT entries with two model indexes are removed; three with a null
            // ArrModelIndex are kept.
            DataCenter.ArrHWDevice_Definition.RemoveAll(x => x.ArrMKT == null || (x.ArrModelIndex != null && x.ArrModelIndex.Count != x.ArrMKT.Count));
            if (DataCenter.ArrHWDevice_Definition.Count == 0)
            {
                EX_Log.Print("裝置定義的清單資料為空.");
                return 0;
            }

            DataCenter.iMonitorFailCount = 0;
            try
            {
                // The Global\ prefix puts the mutex in the namespace shared by all sessions. A
                // throw here is ignored, and IntPtr_MCU keeps its previous value.
                DataCenter.IntPtr_MCU = DataCenter._Mutex.CreateMutex("Global\\Access_USB_Sensors", false);
            }
            catch { }

            DataCenter._DeviceEngine = new EX_DeviceEngine();

            DataCenter.iDelayInit = 1;
            DataCenter.sInitString = "MainEntry";
            // Same guard as every later trigger: Init starts, and iRetryInit resets, only if no
            // earlier Init task is still running.
            if (DataCenter._InitTask == null || DataCenter._InitTask.IsCompleted || DataCenter._InitTask.IsFaulted || DataCenter._InitTask.IsCanceled)
            {
                DataCenter.iRetryInit = 0;
                DataCenter._InitTask = Task.Run(() => DataCenter._DeviceEngine.Init());
            }

            return 1;
        }

        public void Release()//IPlugin_SDK
        {
            // Throws NullReferenceException if MainEntry has not yet created the device engine.
            DataCenter._DeviceEngine.Release();
        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)//IPlugin_SDK
        {
            DataCenter.PlatformInfo = PlatformInfo;

            // Runs only while currentusersid is empty and the new info carries a user SID. It
            // records IsEntryDesktop=1 as a DWORD. If the engine exists and bCoolingWizard is on,
            // it also reapplies user fan control.
            if (String.IsNullOrEmpty(DataCenter.currentusersid) &&
                !String.IsNullOrEmpty(DataCenter.PlatformInfo.CurUserSID))
            {
                C_Registry.SetKeyValue("Component\\Coreliquid", "IsEntryDesktop", 1, Microsoft.Win32.RegistryValueKind.DWord);

                if (DataCenter._DeviceEngine != null && DataCenter.bCoolingWizard)
                {
                    DataCenter.Print("Transfer_StructData : Update Cooling Wizard");
                    DataCenter._DeviceEngine.UpdateUserFanControl();
                }
            }
        }

        public void Transfer_ToAPI(CommandHandler FeedBackHandler)//IPlugin_SDK
        {
            DataCenter.Transfer_ToAPI = FeedBackHandler;
        }
        #endregion CS_CommonAPI

        #region 來自於MSI Center的Command
        public Byte[] Transfer_Command(Byte[] SourceData)//IPlugin_KitInfo
        {
            // The payload is read as UTF-8 text, split on commas and dispatched on the first
            // token. Split always yields at least one element, so an empty payload reaches the
            // checks as an empty token and matches none. Only CheckFWver, CheckCoreliquid and
            // GetCoreliquidData return their own bytes; every other path, including Update, Resume
            // and the USB change, ends in C_Feedback.DataResponse.
            string[] _CMD = System.Text.Encoding.UTF8.GetString(SourceData).Split(new char[] { ',' });
            if (_CMD.Length > 0)
            {
                if (_CMD[0].Equals("Update"))
                {
                    // Only releases the device engine; nothing restarts it until a later trigger
                    // calls Init.
                    Release();
                    if (_CMD.Length > 0) EX_Log.Print("Return Transfer_Command : " + _CMD[0]);
                }
                else if (_CMD[0].Equals("Resume"))
                {
                    DataCenter.iDelayInit = 1;
                    DataCenter.sInitString = "Resume";
                    if (DataCenter._InitTask == null || DataCenter._InitTask.IsCompleted || DataCenter._InitTask.IsFaulted || DataCenter._InitTask.IsCanceled)
                    {
                        DataCenter.iRetryInit = 0;
                        DataCenter._InitTask = Task.Run(() => DataCenter._DeviceEngine.Init());
                    }

                    if (_CMD.Length > 0) EX_Log.Print("Return Transfer_Command : " + _CMD[0]);
                }                
                else if (_CMD[0].Equals("CheckFWver"))
                {
                    if (_CMD.Length > 0) EX_Log.Print("Return Transfer_Command : " + _CMD[0]);

                    // Replies with the UTF-8 text "1" or "0", i.e. the single byte 0x31 or 0x30.
                    if (DataCenter._Coreliquid.Support1314)
                        return Encoding.UTF8.GetBytes("1");// true
                    else
                        return Encoding.UTF8.GetBytes("0");// false
                }
                else if (_CMD[0].Equals("CheckCoreliquid"))
                {
                    // Replies with one byte: 0x01 when any of init, Sinit or Dinit is true,
                    // otherwise 0x02.
                    Byte[] iCheck = new Byte[] { (DataCenter._Coreliquid.init == true || DataCenter._Coreliquid.Sinit == true || DataCenter._Coreliquid.Dinit == true) ? (Byte)0x01 : (Byte)0x02 };
                    return iCheck;
                }
                else if (_CMD[0].Equals("GetCoreliquidData"))
                {
                    Byte[] recData = Encoding.UTF8.GetBytes(DataCenter._Coreliquid.GetCoreliquidData());
                    return recData;
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_USB_DeviceChange) == 0)
                {
                    // Stays set only while the Init task is being queued. Task.Run returns at
                    // once, so the flag is already false again while Init runs.
                    DataCenter.IsEventByUSB = true;

                    DataCenter.iDelayInit = 1;
                    DataCenter.sInitString = "CMD_USB_DeviceChange";
                    if (DataCenter._InitTask == null || DataCenter._InitTask.IsCompleted || DataCenter._InitTask.IsFaulted || DataCenter._InitTask.IsCanceled)
                    {
                        DataCenter.iRetryInit = 0;
                        DataCenter._InitTask = Task.Run(() => DataCenter._DeviceEngine.Init());
                    }

                    DataCenter.IsEventByUSB = false;
                }
            }
            return C_Feedback.DataResponse(SourceData);
        }
        #endregion

        #region 來自於API Platform

        /// <summary>
        /// Left empty; device changes arrive through the CMD_USB_DeviceChange command in
        /// Transfer_Command.
        /// </summary>
        public void USB_Event_Arrived(USBEventType EventType, string DeviceID)
        {
        }

        public void Power_Event_Arrived(PowerEventType EventType)
        {
            switch (EventType)
            {
                case PowerEventType.PBT_APMRESUMEAUTOMATIC:
                    // Resume restarts Init unless a USB-change Init is being queued at that
                    // moment. ResumeFromSuspend is sent to Define_Dll in either case.
                    if (!DataCenter.IsEventByUSB)
                    {
                        DataCenter.iDelayInit = 1;
                        DataCenter.sInitString = "Power_Event_Arrived";
                        if (DataCenter._InitTask == null || DataCenter._InitTask.IsCompleted || DataCenter._InitTask.IsFaulted || DataCenter._InitTask.IsCanceled)
                        {
                            DataCenter.iRetryInit = 0;
                            DataCenter._InitTask = Task.Run(() => DataCenter._DeviceEngine.Init());
                        }
                    }
                    EX_Log.Print("Send ResumeFromSuspend");
                    Define_Dll.SendCommand("ResumeFromSuspend");
                    EX_Log.Print("==================================== Power Event =================================================");
                    break;
                case PowerEventType.PBT_APMSUSPEND:
                    EX_Log.Print("==================================== Power Event =================================================");

                    EX_Log.Print("Send PBT_APMSUSPEND");
                    Define_Dll.SendCommand("PBT_APMSUSPEND");

                    // Reg IsEntryDesktop 改成 0
                    C_Registry.SetKeyValue("Component\\Coreliquid", "IsEntryDesktop", 0, Microsoft.Win32.RegistryValueKind.DWord);
                    DataCenter.bLogON_UNLock = false;
                    // When bAIDAControl is set, the sync mode is switched to 0 before sleep, and
                    // the result is stored in bResult and logged.
                    if (DataCenter._Coreliquid != null && DataCenter._Coreliquid.bAIDAControl)
                    {
                        DataCenter._Coreliquid.bResult = DataCenter._Coreliquid.device_S360.SetSyncMode(0);        //0: software
                        EX_Log.Print("Cancel LED control.(0) (" + DataCenter._Coreliquid.bResult.ToString() + ")");
                    }

                    // A null _Coreliquid or device here throws inside the try, so suspend only
                    // logs the message. Repeated entries in ArrLastHWType close the same device
                    // again.
                    try
                    {
                        DataCenter._Coreliquid.ReleaseThreadMonitor();
                        for (int i = 0; i < DataCenter.ArrLastHWType.Count; i++)
                        {
                            int iHWType = DataCenter.ArrLastHWType[i];
                            switch (iHWType)
                            {
                                case 1:
                                    DataCenter._Coreliquid.device_7ZW0.CloseDevice();
                                    break;

                                case 2:
                                case 3:
                                    DataCenter._Coreliquid.device_7ZW0.CloseDevice();
                                    DataCenter._Coreliquid.device_S360.CloseDevice();
                                    break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        EX_Log.Print(ex.Message);
                    }
                    break;
                default:
                    break;
            }
        }

        public void ProcessChange(string Type, string Process_Name, int Process_ID)//IPlugin_USB_Event
        { }
        #endregion

        #region
        //多使用者的版本
        public void SESSIONCHANGE(WTSSESSION_CHANGE WTSSESSION)
        {
            DataCenter.Print(WTSSESSION.ToString());
            // Only logon, unlock and lock are handled; any other session change is just logged.
            switch (WTSSESSION)
            {
                case WTSSESSION_CHANGE.WTS_SESSION_LOGON:
                    DataCenter.bLogON_UNLock = true;
                    if (!DataCenter.IsEventByUSB)
                    {
                        DataCenter.iDelayInit = 1;
                        DataCenter.sInitString = "SESSIONCHANGE";
                        if (DataCenter._InitTask == null || DataCenter._InitTask.IsCompleted || DataCenter._InitTask.IsFaulted || DataCenter._InitTask.IsCanceled)
                        {
                            DataCenter.iRetryInit = 0;
                            DataCenter._InitTask = Task.Run(() => DataCenter._DeviceEngine.Init());
                        }
                    }
                    break;
                case WTSSESSION_CHANGE.WTS_SESSION_UNLOCK:
                    DataCenter.bLogON_UNLock = true;
                    // Unlock restarts Init only after an earlier init timed out. Logon, by
                    // contrast, restarts it unless a USB-triggered Init is being queued.
                    if (DataCenter.bInitTimeOut)
                    {
                        DataCenter.iDelayInit = 1;
                        DataCenter.sInitString = "WTS_SESSION_UNLOCK";
                        if (DataCenter._InitTask == null || DataCenter._InitTask.IsCompleted || DataCenter._InitTask.IsFaulted || DataCenter._InitTask.IsCanceled)
                        {
                            DataCenter.iRetryInit = 0;
                            DataCenter._InitTask = Task.Run(() => DataCenter._DeviceEngine.Init());
                        }
                    }

                    // Runs on every unlock while Pinit is set, whether or not Init was restarted
                    // above.
                    if (DataCenter._Coreliquid.Pinit) //WTS_SESSION_UNLOCK
                    {
                        DataCenter._Coreliquid.Launch_Coreliquid_P13();
                    }
                    break;
                case WTSSESSION_CHANGE.WTS_SESSION_LOCK:
                    DataCenter.bLogON_UNLock = false;
                    break;
            }
        }
        #endregion

        #region IPlugin_SDK

        public void DisplaySettingsChanged(List<Struct_MonitorInfo> List_MonitorInfo)//IPlugin_SDK
        {
        }

        #endregion
    }
}
