/*
 * Finds which cooler devices defined in DataCenter are present and brings the first one up.
 * ParseDevice matches each hardware definition against the platform's HID list by hardware-ID
 * suffix and fills DataCenter.ArrDeviceStatus, keeping ArrTargetIndex in step. Init then closes
 * what an earlier pass opened, reparses, takes the shared MCU mutex and runs the type-specific
 * init on entry 0. It prunes entries that did not reach 9999, applies the saved fan mode through
 * UpdateUserFanControl, tells the UI and calls itself again while iRetryInit is below 5. Release
 * undoes this by closing devices, stopping the monitor thread, closing the mutex handle and
 * clearing the shared lists.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using PelravelHid;
using System;
using System.Threading;

namespace API_Coreliquid
{
    /// <summary>
    /// Keeps no fields; all state lives in DataCenter, so ParseDevice, Init and Release see each
    /// other's changes only through it.
    /// </summary>
    internal class EX_DeviceEngine
    {
        /// <summary>
        /// Parses VID and PID as hex text and asks HID_Basic whether such a device is present,
        /// first with 0 as third argument and, only if that returns 0, again with 1. For example
        /// "1A2B" becomes 6699, while text that is not hex or is above FFFF makes Convert throw.
        /// Any result of 1 or more counts as connected.
        /// </summary>
        internal bool DeviceConnect(string StrVID, string StrPID)
        {
            int ret = HID_Basic.IsDeviceConnect(Convert.ToUInt16(StrVID, 16), Convert.ToUInt16(StrPID, 16), 0, 0);

            if (ret == 0)
                ret = HID_Basic.IsDeviceConnect(Convert.ToUInt16(StrVID, 16), Convert.ToUInt16(StrPID, 16), 1, 0);

            return (ret >= 1);
        }

        internal bool ParseDevice()
        {
            // The clearing and refilling happen under one lock on ArrDeviceStatus, so code that
            // also locks on this list never sees it or ArrTargetIndex half built.
            lock (DataCenter.ArrDeviceStatus)
            {
                DataCenter.ArrDeviceStatus.Clear();
                DataCenter.ArrTargetIndex.Clear();
                // Deleting the stored ConnectStatus first means a pass that matches nothing leaves
                // no old value behind.
                C_Registry.DeleteKey(@"Component\Coreliquid\Fan", "ConnectStatus");

                // With no definitions loaded the method returns false from inside the lock and
                // skips the log line below; the lists and registry value have already been
                // cleared.
                if (DataCenter.ArrHWDevice_Definition != null)
                {
                    DataCenter.bPSU_Exist = false;

                    // Definitions are tested in order, so ArrDeviceStatus keeps definition order,
                    // and entry 0, the one Init works on, is the first definition that matched.
                    for (int i = 0; i < DataCenter.ArrHWDevice_Definition.Count; i++)
                    {
                        int idxOperation = -1;
                        int idxLED = -1;
                        StructData_DeviceStatus data = new StructData_DeviceStatus();
                        data.HWID = DataCenter.ArrHWDevice_Definition[i].HWID;
                        data.HWType = DataCenter.ArrHWDevice_Definition[i].HWType;

                        if (!string.IsNullOrWhiteSpace(DataCenter.ArrHWDevice_Definition[i].HWID) && !string.IsNullOrWhiteSpace(DataCenter.ArrHWDevice_Definition[i].HWID_LED))
                        {
                            // Matching is by suffix: a definition HWID of "PID_1234" matches any
                            // HID whose HardwareID ends in that text, whatever comes before it. A
                            // definition with an LED ID counts only when both its operation ID and
                            // its LED ID are found.
                            idxOperation = DataCenter.PlatformInfo.HIDInfo.FindIndex(x => x.HardwareID.EndsWith(DataCenter.ArrHWDevice_Definition[i].HWID));
                            idxLED = DataCenter.PlatformInfo.HIDInfo.FindIndex(x => x.HardwareID.EndsWith(DataCenter.ArrHWDevice_Definition[i].HWID_LED));

                            if (idxOperation > -1 && idxLED > -1)
                            {
                                data.DeviceDisplay = DataCenter.ArrHWDevice_Definition[i].ArrMKT[0];
                                data.HWID_LED = DataCenter.ArrHWDevice_Definition[i].HWID_LED;
                                data.ConnectStatus = 1;
                                // ArrTargetIndex gets i exactly when ConnectStatus becomes 1,
                                // which is also the test for adding data below, so
                                // ArrTargetIndex[k] is the definition index of ArrDeviceStatus[k].
                                // Init relies on this through ArrTargetIndex[0].
                                DataCenter.ArrTargetIndex.Add(i);
                            }
                        }
                        else if (!string.IsNullOrWhiteSpace(DataCenter.ArrHWDevice_Definition[i].HWID) && string.IsNullOrWhiteSpace(DataCenter.ArrHWDevice_Definition[i].HWID_LED))
                        {
                            idxOperation = DataCenter.PlatformInfo.HIDInfo.FindIndex(x => x.HardwareID.EndsWith(DataCenter.ArrHWDevice_Definition[i].HWID));

                            if (idxOperation > -1)
                            {
                                data.ConnectStatus = 1;
                                DataCenter.ArrTargetIndex.Add(i);

                                // Only a definition with a single ID and type 11 marks a PSU;
                                // bPSU_Exist was reset before the loop, so it reflects this pass
                                // only.
                                if (DataCenter.ArrHWDevice_Definition[i].HWType == 11)
                                    DataCenter.bPSU_Exist = true;
                            }
                        }

                        // Definitions with a blank HWID, or whose IDs were not all found, never
                        // get ConnectStatus set to 1 here and are left out.
                        if (data.ConnectStatus > 0)
                        {
                            DataCenter.ArrDeviceStatus.Add(data);
                            // The value is written from entry 0, not from data, so each later
                            // match rewrites it with the first device's status.
                            C_Registry.SetKeyValue(@"Component\Coreliquid\Fan", "ConnectStatus", DataCenter.ArrDeviceStatus[0].ConnectStatus, RegistryValueKind.DWord);
                        }
                    }
                }
                else return false;
            }
            EX_Log.Print(string.Format("ParseDevice : {0}.", DataCenter.ArrDeviceStatus.Count));
            return (DataCenter.ArrDeviceStatus.Count > 0);
        }

        /// <summary>
        /// Runs only when iDelayInit is 1 and may call itself at the end, so one call can carry out
        /// several passes in a row on the same thread, each separated by a one-second sleep.
        /// </summary>
        internal void Init()
        {
            // iDelayInit acts as a gate: 1 means an init was requested, 2 means this pass has
            // claimed it. A device init failure below sets bRetry, which the retry step at the
            // end checks beside a new request (1) made meanwhile.
            if (DataCenter.iDelayInit == 1) //有要求再做初始化
            {
                DataCenter.iDelayInit = 2; //讓Init可以做一次
                EX_Log.Print("Init : " + DataCenter.sInitString + ".");
                bool bHWType4 = false;
                bool bRetry = false;

                try
                {
                    // On a power event the devices are not closed and the monitor thread keeps
                    // running; for any other trigger, the types recorded in ArrLastHWType are
                    // closed first.
                    if (DataCenter.sInitString != "Power_Event_Arrived")
                    {
                        DataCenter._Coreliquid.ReleaseThreadMonitor();

                        for (int i = 0; i < DataCenter.ArrLastHWType.Count; i++)
                        {
                            switch (DataCenter.ArrLastHWType[i])
                            {
                                case 1:
                                    DataCenter._Coreliquid.device_7ZW0.CloseDevice();
                                    break;
                                case 2:
                                case 3:
                                    DataCenter._Coreliquid.device_7ZW0.CloseDevice();
                                    DataCenter._Coreliquid.device_S360.CloseDevice();
                                    break;
                                case 4:
                                    // Type 4 is not closed here; the flag only lets the no-device
                                    // branch below end P13 when a type 4 device has gone away.
                                    bHWType4 = true;
                                    break;
                            }
                        }
                    }

                    if (!ParseDevice())
                    {
                        if (bHWType4)
                        {
                            DataCenter._Coreliquid.Kill_Coreliquid_P13(0);
                        }
                        EX_Log.Print("初始化裝置: Not Found");
                    }
                    // ArrLastHWType is emptied here and refilled only by a successful init in the
                    // loop below, so a failed pass leaves nothing for the next pass to close.
                    DataCenter.ArrLastHWType.Clear();
                    DataCenter.bCoolingWizard = !string.IsNullOrEmpty(C_Registry.GetKeyValue(@"Component\Cooling Wizard", "Version"));
                    DataCenter._Coreliquid.Refresh_Engine_CurData();

                    // The VGA engine is created and started only on the pass that finds it null;
                    // later passes reuse it.
                    if (DataCenter.VGA_Engine == null)
                    {
                        DataCenter.VGA_Engine = new C_VGA_Engine();
                        DataCenter.VGA_Engine.Process_Main();
                    }

                    try
                    {
                        DateTime dtStart = DateTime.Now;
                        TimeSpan span = TimeSpan.FromSeconds(15);

                        // Tries for up to 15 seconds with one-second sleeps. When IntPtr_MCU is
                        // zero nothing inside runs, so the loop only sleeps about 15 times and no
                        // init is attempted.
                        while (DateTime.Now - dtStart < span)
                        {
                            if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                            {
                                // A 5 ms try comes first; on timeout a second wait of 2995 ms
                                // makes about 3 s in all. An abandoned mutex is released and
                                // waited for again for up to 3000 ms, and an abandoned result
                                // still counts as owning it below.
                                DataCenter._Coreliquid.WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);

                                if (DataCenter._Coreliquid.WaitStatus == DataCenter.WAIT_ABANDONED)
                                {
                                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                    DataCenter._Coreliquid.WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 3000);
                                }
                                else if (DataCenter._Coreliquid.WaitStatus == DataCenter.WAIT_TIMEOUT)
                                {
                                    DataCenter._Coreliquid.WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 2995);
                                }

                                if (DataCenter._Coreliquid.WaitStatus == DataCenter.WAIT_OBJECT_0 || DataCenter._Coreliquid.WaitStatus == DataCenter.WAIT_ABANDONED)
                                {
                                    DataCenter.bInitTimeOut = false;
                                    bool bFound = true;

                                    // Only entry 0 is initialised. If ParseDevice found nothing,
                                    // reading ArrDeviceStatus[0] throws, and the catch after the
                                    // loop releases the mutex, which ends the loop.
                                    switch (DataCenter.ArrDeviceStatus[0].HWType)
                                    {
                                        case 1:
                                            if (DataCenter._Coreliquid.InitK())
                                            {
                                                DataCenter.iRetryInit = 0;
                                                bRetry = false;

                                                // The model index read by InitK picks the name at
                                                // the same position in ArrMKT of the definition
                                                // behind entry 0. For example ArrModelIndex {3, 7}
                                                // with ModelIndex 7 selects ArrMKT[1]; with no match
                                                // DeviceDisplay keeps whatever ParseDevice left.
                                                for (int i = 0; i < DataCenter.ArrHWDevice_Definition[DataCenter.ArrTargetIndex[0]].ArrModelIndex.Count; i++)
                                                {
                                                    if (DataCenter.ArrHWDevice_Definition[DataCenter.ArrTargetIndex[0]].ArrModelIndex[i] == DataCenter._Coreliquid.ModelIndex)
                                                    {
                                                        DataCenter.ArrDeviceStatus[0].DeviceDisplay = DataCenter.ArrHWDevice_Definition[DataCenter.ArrTargetIndex[0]].ArrMKT[i];
                                                        break;
                                                    }
                                                }
                                                // 9999 marks a device whose init succeeded; all code
                                                // after the loop keys on this value, and entries
                                                // without it are removed.
                                                DataCenter.ArrDeviceStatus[0].ConnectStatus = 9999;
                                                DataCenter.ArrLastHWType.Add(DataCenter.ArrDeviceStatus[0].HWType);
                                            }
                                            else bRetry = true;

                                            // P13 is killed after types 1 to 3 whether their init
                                            // succeeded or not.
                                            DataCenter._Coreliquid.Kill_Coreliquid_P13(0);
                                            break;
                                        case 2:
                                            if (DataCenter._Coreliquid.InitS())
                                            {
                                                DataCenter.iRetryInit = 0;
                                                bRetry = false;
                                                DataCenter.ArrDeviceStatus[0].ConnectStatus = 9999;
                                                DataCenter.ArrLastHWType.Add(DataCenter.ArrDeviceStatus[0].HWType);
                                            }
                                            else bRetry = true;

                                            DataCenter._Coreliquid.Kill_Coreliquid_P13(0);
                                            break;
                                        case 3:
                                            if (DataCenter._Coreliquid.InitD())
                                            {
                                                DataCenter.iRetryInit = 0;
                                                bRetry = false;
                                                DataCenter.ArrDeviceStatus[0].ConnectStatus = 9999;
                                                DataCenter.ArrLastHWType.Add(DataCenter.ArrDeviceStatus[0].HWType);
                                            }
                                            else bRetry = true;

                                            DataCenter._Coreliquid.Kill_Coreliquid_P13(0);
                                            break;
                                        case 4:
                                            // Type 4 does not reset iRetryInit and does not set
                                            // bRetry on failure, so a failed type 4 init is
                                            // not retried through bRetry.
                                            if (DataCenter._Coreliquid.InitP())
                                            {
                                                DataCenter.ArrDeviceStatus[0].DeviceDisplay = DataCenter.ArrHWDevice_Definition[DataCenter.ArrTargetIndex[0]].ArrMKT[0];
                                                DataCenter.ArrDeviceStatus[0].ConnectStatus = 9999;
                                                DataCenter.ArrLastHWType.Add(DataCenter.ArrDeviceStatus[0].HWType);

                                                // P13 starts only when its file check passes and the
                                                // display is ready; otherwise the device stays
                                                // initialised without it.
                                                if (DataCenter._Coreliquid.CheckP13_File() && MonitorDisply.CheckDisplayReady())
                                                {
                                                    DataCenter._Coreliquid.Launch_Coreliquid_P13();
                                                }
                                            }
                                            else
                                            {
                                                DataCenter._Coreliquid.Kill_Coreliquid_P13(0);
                                            }
                                            break;
                                        default:
                                            // An unknown type skips init, leaves ConnectStatus
                                            // short of 9999 and ends the loop through the check
                                            // below.
                                            bFound = false;
                                            break;
                                    }
                                    // The model the init read, for the UI's page choices (027's MainData.ModelIndex).
                                    DataCenter.ArrDeviceStatus[0].ModelIndex = DataCenter._Coreliquid.ModelIndex;
                                    // The mutex is released before deciding whether to loop, so
                                    // each new try waits for it again.
                                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);

                                    // Loops again only for a known type 1 to 3 whose init failed;
                                    // it stops on success, on an unknown type, and after type 4
                                    // whatever its result.
                                    if (!(bFound && DataCenter.ArrDeviceStatus[0].ConnectStatus != 9999) || DataCenter.ArrDeviceStatus[0].HWType == 4)
                                    {
                                        break;
                                    }
                                }
                                else if (DataCenter._Coreliquid.WaitStatus == DataCenter.WAIT_TIMEOUT)
                                {
                                    // A full wait timeout ends the loop at once; bInitTimeOut is
                                    // then one of the reasons the retry step at the end runs Init
                                    // again.
                                    DataCenter.bInitTimeOut = true;
                                    EX_Log.Print("USB Mutex TimeOut...");
                                    break;
                                }
                            }
                            Thread.Sleep(1000);
                        }
                    }
                    catch
                    {
                        // Any exception in the loop ends it; the mutex is released here whenever a
                        // handle exists.
                        if (DataCenter.IntPtr_MCU != IntPtr.Zero) Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                    }

                    // Entries that did not finish init are dropped, so from here ArrDeviceStatus
                    // holds only devices at 9999 and DeviceCounts counts only those.
                    DataCenter.ArrDeviceStatus.RemoveAll(x => x.ConnectStatus != 9999);
                    UpdateUserFanControl();
                    C_Registry.SetKeyValue(@"Component\Coreliquid\Fan", "DeviceCounts", DataCenter.ArrDeviceStatus.Count, RegistryValueKind.DWord);
                }
                catch (Exception ex) { EX_Log.Print("Init Error : " + ex.Message); }

                // The UI is told after every pass, failed passes and retries included, with an
                // empty payload.
                EX_SyncClient.SendToUI(DataCenter.ComponentID, DataCenter.ComponentID, C_Feedback.CMD_DeviceUpdated, new byte[0]);
                EX_Log.Print("DeviceUpdated send to UI...");

                if (DataCenter.ArrDeviceStatus.Count > 0 && DataCenter.ArrDeviceStatus[0].ConnectStatus == 9999)
                {
                    // The monitor thread starts only when entry 0 finished init.
                    DataCenter._Coreliquid.LaunchThreadMonitor();
                }
                else
                {
                    if (DataCenter.ArrDeviceStatus.Count == 0) EX_Log.Print("初始化裝置: Not Found"); //沒device
                    else if (DataCenter.ArrDeviceStatus[0].ConnectStatus != 9999) EX_Log.Print("初始化裝置: Fail"); //有device但init fail

                    // Without a working device, P13 is killed in every case.
                    DataCenter._Coreliquid.Kill_Coreliquid_P13(0);
                }

                if (DataCenter.ArrDeviceStatus.Count > 0) C_Registry.SetKeyValue(@"Component\Coreliquid\Fan", "ConnectStatus", DataCenter.ArrDeviceStatus[0].ConnectStatus, RegistryValueKind.DWord);
                if (DataCenter.ArrDeviceStatus.Count > 0 && DataCenter.ArrDeviceStatus[0].ConnectStatus == 9999) EX_Log.Print("初始化裝置: Found"); //成功

                // Retries when an init failed, when a new request arrived during this pass, or
                // when the mutex wait timed out, as long as iRetryInit is below 5. iRetryInit is
                // reset only by a successful type 1 to 3 init, so from 0 a run of failures gets
                // five retries and then stops.
                if ((bRetry || DataCenter.iDelayInit == 1 || DataCenter.bInitTimeOut) && DataCenter.iRetryInit < 5)
                {
                    DataCenter.iRetryInit++;
                    EX_Log.Print(string.Format("有抓到裝置, 但Init fail, Retry {0}...", DataCenter.iRetryInit));

                    Thread.Sleep(1000);

                    // Setting iDelayInit back to 1 reopens the gate so the recursive call runs a
                    // full pass.
                    DataCenter.iDelayInit = 1;
                    Init();
                }
            }
        }

        /// <summary>
        /// Applies the fan mode saved in the registry to entry 0, but only when Init found the
        /// Cooling Wizard version key and _Coreliquid exists. Type 4 and any other type are left
        /// untouched.
        /// </summary>
        public void UpdateUserFanControl()
        {
            if (DataCenter.ArrDeviceStatus.Count > 0)
            {
                if (DataCenter.bCoolingWizard && DataCenter._Coreliquid != null)
                {
                    DataCenter.currentusersid = DataCenter.PlatformInfo.CurUserSID;
                    EX_Log.Print("CurrentUserSID : " + DataCenter.currentusersid.ToString());

                    bool ret = false;
                    // Types 1, 2 and 3 pass 1, 2 and 4 to UpdateCoolingWizardData; ret stays false
                    // for any other type.
                    switch (DataCenter.ArrDeviceStatus[0].HWType)
                    {
                        case 1:
                            ret = DataCenter._Coreliquid.UpdateCoolingWizardData(1);
                            break;
                        case 2:
                            ret = DataCenter._Coreliquid.UpdateCoolingWizardData(2);
                            break;
                        case 3:
                            ret = DataCenter._Coreliquid.UpdateCoolingWizardData(4);
                            break;
                    }

                    switch (DataCenter.ArrDeviceStatus[0].HWType)
                    {
                        case 1:
                        case 2:
                        case 3:
                            string strMode = C_Registry.GetKeyValue(@"Component\Coreliquid\Fan", "Mode");

                            EX_Log.Print(strMode);
                            EX_Log.Print("Set Fan");

                            // Mode is matched exactly. Customize uses the custom setting only when
                            // the data update above succeeded and falls back to Manual otherwise;
                            // a missing value or any unknown text also gives Manual.
                            switch (strMode)
                            {
                                case "Customize":
                                    if (ret)
                                    {
                                        DataCenter._Coreliquid.SetFanControl(FANMODE.Customize);
                                    }
                                    else
                                    {
                                        DataCenter._Coreliquid.SetFanControl(FANMODE.Manual);
                                    }
                                    break;
                                case "GameMode":
                                    DataCenter._Coreliquid.SetFanControl(FANMODE.Turbo);
                                    break;
                                case "Silent":
                                    DataCenter._Coreliquid.SetFanControl(FANMODE.Silent);
                                    break;
                                case "SmartMode":
                                    DataCenter._Coreliquid.SetFanControl(FANMODE.Auto);
                                    break;
                                default:
                                    DataCenter._Coreliquid.SetFanControl(FANMODE.Manual);
                                    break;
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Tears down what Init set up and always returns true. The type of entry 0 alone decides
        /// which devices are closed; ArrLastHWType is not consulted.
        /// </summary>
        internal bool Release()
        {
            if (DataCenter.ArrDeviceStatus.Count > 0)
            {
                switch (DataCenter.ArrDeviceStatus[0].HWType)
                {
                    case 1:
                        DataCenter._Coreliquid.device_7ZW0.CloseDevice();
                        break;
                    case 2:
                    case 3:
                        DataCenter._Coreliquid.device_7ZW0.CloseDevice();
                        DataCenter._Coreliquid.device_S360.CloseDevice();
                        break;
                    case 4:
                        DataCenter._Coreliquid.Kill_Coreliquid_P13(0);
                        break;
                }
            }

            if (DetectFPS.CheckDetectFPS()) DetectFPS.Pass();
            DataCenter._Coreliquid.ReleaseThreadMonitor();

            try
            {
                // Zeroing the handle after closing it stops a second Release from closing it again
                // and makes Init's wait loop skip the mutex until a new handle is set.
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.CloseHandle(DataCenter.IntPtr_MCU);
                    DataCenter.IntPtr_MCU = IntPtr.Zero;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            // Clearing ArrLastHWType means the next Init has nothing left to close;
            // iTargetIndex_PSU goes back to -1.
            DataCenter.ArrDeviceStatus.Clear();
            DataCenter.ArrLastHWType.Clear();
            DataCenter.iTargetIndex_PSU = -1;
            return true;
        }
    }
}
