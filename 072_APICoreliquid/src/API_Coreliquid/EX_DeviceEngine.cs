/*
 * Detects which of the defined cooling devices are present among the platform's HID devices,
 * initializes the first one found while holding the shared MCU mutex, applies the stored fan mode,
 * and later tears it down. Init drives the flow: it closes whatever the previous run opened
 * (recorded in DataCenter.ArrLastHWType), calls ParseDevice to rebuild DataCenter.ArrDeviceStatus
 * and ArrTargetIndex, runs the type-specific init on entry 0 and marks success with ConnectStatus
 * 9999. It then prunes every other entry, calls UpdateUserFanControl and publishes the result to
 * the registry, the UI and the companion. Release undoes this and clears the shared lists, and all
 * state lives in static DataCenter fields. DeviceConnect is a standalone presence check.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using MsiHid;

using System;
using System.Linq;
using System.Management;
using System.Threading;
using System.Threading.Tasks;

namespace API_Coreliquid
{
    internal class EX_DeviceEngine
    {
        /// <summary>
        /// VID and PID are parsed as hexadecimal, so "1A2B" becomes 0x1A2B (6699). Text that is not
        /// hex, or a value above FFFF, makes Convert.ToUInt16 throw.
        /// </summary>
        internal bool DeviceConnect(string StrVID, string StrPID)
        {
            int Ret;

            Ret = HID_Basic.IsDeviceConnect(Convert.ToUInt16(StrVID, 16), Convert.ToUInt16(StrPID, 16), 0, 0);
            // The query is repeated with third argument 1 only when the first one returns 0. A
            // result of 1 or more from either query counts as connected.
            if (Ret == 0)
                Ret = HID_Basic.IsDeviceConnect(Convert.ToUInt16(StrVID, 16), Convert.ToUInt16(StrPID, 16), 1, 0);

            return Ret >= 1;
        }
        /// <summary>
        /// Rebuilds the detected-device list from the hardware definitions and returns true when at
        /// least one definition matched. ArrDeviceStatus and ArrTargetIndex grow together, so
        /// ArrTargetIndex[k] is the definition index of ArrDeviceStatus[k] until Init prunes the
        /// status list.
        /// </summary>
        internal bool ParseDevice()
        {
            StructData_DeviceStatus StructDeviceStatus;
            bool bRet;

            // Clearing and refilling happen under the list's lock, so any code locking the same
            // list never sees a half-built result.
            lock (DataCenter.ArrDeviceStatus)
            {
                DataCenter.ArrDeviceStatus.Clear();
                DataCenter.ArrTargetIndex.Clear();
                // The old registry status is removed first, so nothing stale remains when no
                // device matches.
                C_Registry.DeleteKey(@"Component\Coreliquid\Fan", "ConnectStatus");
                // With no definitions both lists stay empty and bPSU_Exist keeps its previous
                // value.
                if (DataCenter.ArrHWDevice_Definition == null)
                {
                    return (false);
                }
                DataCenter.bPSU_Exist = false;
                for (int i = 0; i < DataCenter.ArrHWDevice_Definition.Count; i++)
                {
                    // -1 is the not-found value FindIndex returns, and the checks below rely on
                    // it.
                    int IZWIndex = -1;
                    int IMIndex = -1;
                    StructDeviceStatus = new StructData_DeviceStatus();
                    StructDeviceStatus.HWID = DataCenter.ArrHWDevice_Definition[i].HWID;
                    StructDeviceStatus.HWType = DataCenter.ArrHWDevice_Definition[i].HWType;
                    // A definition carrying both IDs counts only when both match. A match means
                    // some HardwareID ends with the definition's ID string.
                    if (!string.IsNullOrWhiteSpace(DataCenter.ArrHWDevice_Definition[i].HWID) && !string.IsNullOrWhiteSpace(DataCenter.ArrHWDevice_Definition[i].HWID_LED))
                    {
                        IZWIndex = DataCenter.PlatformInfo.HIDInfo.FindIndex(x => x.HardwareID.EndsWith(DataCenter.ArrHWDevice_Definition[i].HWID));
                        IMIndex = DataCenter.PlatformInfo.HIDInfo.FindIndex(x => x.HardwareID.EndsWith(DataCenter.ArrHWDevice_Definition[i].HWID_LED));
                        if (IZWIndex > -1 && IMIndex > -1)
                        {
                            // The first marketing name is a default; Init may replace it for the
                            // liquid type once the model index is known.
                            StructDeviceStatus.DeviceDisplay = DataCenter.ArrHWDevice_Definition[i].ArrMKT[0];
                            StructDeviceStatus.HWID_LED = DataCenter.ArrHWDevice_Definition[i].HWID_LED;
                            StructDeviceStatus.ConnectStatus = 1;
                            DataCenter.ArrTargetIndex.Add(i);
                        } 
                    }
                    else if (!string.IsNullOrWhiteSpace(DataCenter.ArrHWDevice_Definition[i].HWID) && string.IsNullOrWhiteSpace(DataCenter.ArrHWDevice_Definition[i].HWID_LED))
                    {
                        // Only single-ID definitions can mark the PSU as present.
                        IZWIndex = DataCenter.PlatformInfo.HIDInfo.FindIndex(x => x.HardwareID.EndsWith(DataCenter.ArrHWDevice_Definition[i].HWID));
                        if (IZWIndex > -1)
                        {
                            StructDeviceStatus.ConnectStatus = 1;
                            DataCenter.ArrTargetIndex.Add(i);
                            if (DataCenter.ArrHWDevice_Definition[i].HWType == (int)HWTYPE.HWTYPE_PSU)
                                DataCenter.bPSU_Exist = true;
                        }
                    }
                    // Definitions with a blank HWID, or whose IDs did not match, keep
                    // ConnectStatus 0 and are dropped here.
                    if (StructDeviceStatus.ConnectStatus > 0)
                    {
                        DataCenter.ArrDeviceStatus.Add(StructDeviceStatus);
                        // This writes the status of entry 0 rather than the entry just added. At
                        // this stage the value is always 1.
                        C_Registry.SetKeyValue(@"Component\Coreliquid\Fan", "ConnectStatus", DataCenter.ArrDeviceStatus[0].ConnectStatus, RegistryValueKind.DWord);
                    }
                }
            }
            // The count is logged after the lock is released.
            EX_Log.Print(string.Format("ParseDevice : {0}.", DataCenter.ArrDeviceStatus.Count));
            bRet = (DataCenter.ArrDeviceStatus.Count > 0);
            return (bRet);
        }
        internal void Init()
        {
            // 1 means an init is pending. Setting it to 2 makes any call made meanwhile a no-op.
            // Failed inits set bRetry, and with iRetryInit below 5 that leads to the
            // recursive retry at the end.
            if (DataCenter.iDelayInit == 1)
            {
                DataCenter.iDelayInit = 2;

                EX_Log.Print("Init : " + DataCenter.sInitString + ".");

                bool bLiquid_P13 = false;
                bool bRetry = false;
                try
                {
                    // After a power event the open devices and the monitor thread are left alone;
                    // ArrLastHWType is still cleared below.
                    if (DataCenter.sInitString != "Power_Event_Arrived")
                    {
                        DataCenter._Coreliquid.ReleaseThreadMonitor();
                        // ArrLastHWType holds the types the previous Init brought up. P13 is not
                        // closed here, only flagged, so it can be killed if nothing is found.
                        for (int i = 0; i < DataCenter.ArrLastHWType.Count; i++)
                        {
                            switch (DataCenter.ArrLastHWType[i])
                            {
                                case (int)HWTYPE.HWTYPE_LIQUID:
                                    DataCenter._Coreliquid.device_7ZW0.CloseDevice();
                                    break;
                                case (int)HWTYPE.HWTYPE_LIQUID_360:
                                case (int)HWTYPE.HWTYPE_LIQUID_D5:
                                    DataCenter._Coreliquid.device_7ZW0.CloseDevice();
                                    DataCenter._Coreliquid.device_S360.CloseDevice();
                                    break;
                                case (int)HWTYPE.HWTYPE_LIQUID_P13:
                                    bLiquid_P13 = true;
                                    break;
                            }
                        }
                    }
                    if (!ParseDevice())
                    {
                        if (bLiquid_P13)
                        {
                            DataCenter._Coreliquid.Kill_Coreliquid_P13(0);
                        }
                        EX_Log.Print("初始化裝置: Not Found");
                    }
                    // Cleared so that only this run's successful inits are recorded for the next
                    // run.
                    DataCenter.ArrLastHWType.Clear();

                    // A non-empty Cooling Wizard version value enables the settings that
                    // UpdateUserFanControl writes.
                    DataCenter.bCoolingWizard = !string.IsNullOrEmpty(C_Registry.GetKeyValue(@"Component\Cooling Wizard", "Version"));
                    DataCenter._Coreliquid.Refresh_Engine_CurData();

                    // The VGA engine is created and started only once, on the first Init that
                    // finds it null.
                    if (DataCenter.VGA_Engine == null)
                    {
                        DataCenter.VGA_Engine = new C_VGA_Engine();
                        DataCenter.VGA_Engine.Process_Main();
                    }
                    try
                    {
                        // Initialization is attempted for at most about 15 seconds, with a
                        // 1-second pause between passes. If IntPtr_MCU is zero, each pass only
                        // sleeps.
                        DateTime NowTimeOut = DateTime.Now;
                        TimeSpan CompTimeOut = TimeSpan.FromSeconds(15);
                        while ((DateTime.Now - NowTimeOut) < CompTimeOut)
                        {
                            if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                            {
                                // A 5 ms probe, followed by a 2995 ms wait on timeout, gives a
                                // total wait of about 3000 ms per pass.
                                DataCenter._Coreliquid.WaitStatus = Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, 5);
                                // On an abandoned wait the mutex is released and waited on again
                                // for up to 3000 ms.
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
                                    bool bGo = true;
                                    // Only entry 0 is ever initialized. With an empty list this
                                    // index throws, and control passes to the catch below, which
                                    // ends the wait loop.
                                    switch (DataCenter.ArrDeviceStatus[0].HWType)
                                    {
                                        case (int)HWTYPE.HWTYPE_LIQUID:
                                            if (DataCenter._Coreliquid.InitK())
                                            {
                                                DataCenter.iRetryInit = 0;
                                                bRetry = false;
                                                // The marketing name sits at the same position as
                                                // the matching model index. For example, with
                                                // ArrModelIndex {3, 7} and ModelIndex 7, ArrMKT[1]
                                                // is used; with no match the earlier name stays.
                                                for (int j = 0; j < DataCenter.ArrHWDevice_Definition[DataCenter.ArrTargetIndex[0]].ArrModelIndex.Count; j++)
                                                {
                                                    if (DataCenter.ArrHWDevice_Definition[DataCenter.ArrTargetIndex[0]].ArrModelIndex[j] == DataCenter._Coreliquid.ModelIndex)
                                                    {
                                                        DataCenter.ArrDeviceStatus[0].DeviceDisplay = DataCenter.ArrHWDevice_Definition[DataCenter.ArrTargetIndex[0]].ArrMKT[j];
                                                        break;
                                                    }
                                                }
                                                // 9999 marks a completed init. Entries without it
                                                // are removed after the loop.
                                                DataCenter.ArrDeviceStatus[0].ConnectStatus = 9999;
                                                DataCenter.ArrLastHWType.Add(DataCenter.ArrDeviceStatus[0].HWType);
                                            }
                                            else bRetry = true;
                                            // The P13 process is killed after every non-P13
                                            // attempt, whether it succeeded or failed.
                                            DataCenter._Coreliquid.Kill_Coreliquid_P13(0);
                                            break;
                                        case (int)HWTYPE.HWTYPE_LIQUID_360:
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
                                        case (int)HWTYPE.HWTYPE_LIQUID_D5:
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

                                        case (int)HWTYPE.HWTYPE_LIQUID_P13:
                                            // A failed P13 init sets neither bRetry nor
                                            // iRetryInit, so it is never retried.
                                            if (DataCenter._Coreliquid.InitP())
                                            {
                                                DataCenter.ArrDeviceStatus[0].DeviceDisplay = DataCenter.ArrHWDevice_Definition[DataCenter.ArrTargetIndex[0]].ArrMKT[0];
                                                DataCenter.ArrDeviceStatus[0].ConnectStatus = 9999;
                                                DataCenter.ArrLastHWType.Add(DataCenter.ArrDeviceStatus[0].HWType);
                                                // The P13 program is launched only when both its
                                                // file check and the display check pass.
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
                                            // An unrecognized type clears bGo, so the check below
                                            // leaves the loop.
                                            bGo = false;
                                            break;
                                    }
                                    // The mutex is released after every attempt, before the
                                    // decision to retry.
                                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);

                                    // The loop continues only for a known non-P13 type whose init
                                    // did not reach 9999. Success, an unknown type or any P13
                                    // attempt leaves it.
                                    if (!(bGo && DataCenter.ArrDeviceStatus[0].ConnectStatus != 9999) ||
                                       DataCenter.ArrDeviceStatus[0].HWType == (int)HWTYPE.HWTYPE_LIQUID_P13)
                                    {
                                        break;
                                    }
                                }
                                else if (DataCenter._Coreliquid.WaitStatus == DataCenter.WAIT_TIMEOUT)
                                {
                                    // The flag set here makes the retry check at the end of Init
                                    // run another attempt.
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
                        // Any exception inside the loop releases the mutex when the handle is set,
                        // and then ends the loop.
                        if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                    }
                    // Every entry except 0 still holds status 1, so at most the initialized entry
                    // 0 remains.
                    DataCenter.ArrDeviceStatus.RemoveAll(x => x.ConnectStatus != 9999);
                    // Fan settings are applied after pruning, so they see only the initialized
                    // device.
                    UpdateUserFanControl();
                    // After pruning this count is 0 or 1.
                    C_Registry.SetKeyValue(@"Component\Coreliquid\Fan", "DeviceCounts", DataCenter.ArrDeviceStatus.Count, RegistryValueKind.DWord);
                }
                catch (Exception ex)
                {
                    // An exception here skips the rest of the setup but still lets the UI
                    // notification and the retry check run.
                    EX_Log.Print("Init Error : " + ex.Message);
                }
                // The UI is notified whether or not initialization succeeded.
                EX_SyncClient.SendToUI(DataCenter.ComponentID, DataCenter.ComponentID, C_Feedback.CMD_DeviceUpdated, new byte[0]);
                EX_Log.Print("DeviceUpdated send to UI...");

                if (DataCenter.ArrDeviceStatus.Count > 0 && DataCenter.ArrDeviceStatus[0].ConnectStatus == 9999)
                {
                    // The monitor thread starts only when entry 0 reached 9999.
                    DataCenter._Coreliquid.LaunchThreadMonitor();
                }
                else
                {
                    if (DataCenter.ArrDeviceStatus.Count == 0)
                        EX_Log.Print("初始化裝置: Not Found");
                    else if (!(DataCenter.ArrDeviceStatus[0].ConnectStatus == 9999))
                        EX_Log.Print("初始化裝置: Fail");
                    DataCenter._Coreliquid.Kill_Coreliquid_P13(0);
                }
                // When the list is empty nothing is written, so the registry keeps what
                // ParseDevice left. That is no value if nothing was detected, and 1 if a device
                // was detected but not initialized.
                if (DataCenter.ArrDeviceStatus.Count > 0)
                    C_Registry.SetKeyValue(@"Component\Coreliquid\Fan", "ConnectStatus", DataCenter.ArrDeviceStatus[0].ConnectStatus, RegistryValueKind.DWord);
                // The companion command is not awaited, so Init continues without waiting for it.
                Task.Run(async () =>
                {
                    await EX_Companion.SendCommandAsync("/coreliquid/devicechange");
                });
                if (DataCenter.ArrDeviceStatus.Count > 0 && DataCenter.ArrDeviceStatus[0].ConnectStatus == 9999)
                    EX_Log.Print("初始化裝置: Found");
                // iDelayInit equals 1 here only if a new request came in during this run. Only a
                // successful liquid, 360 or D5 init resets iRetryInit, so after five failed
                // retries in a row no further retry happens. Without a retry, iDelayInit stays 2
                // when Init returns.
                if ((bRetry || DataCenter.iDelayInit == 1 || DataCenter.bInitTimeOut) && DataCenter.iRetryInit < 5)
                {
                    DataCenter.iRetryInit++;
                    EX_Log.Print(string.Format(
                        @"有抓到裝置, 但Init fail, Retry {0}...",
                        DataCenter.iRetryInit));
                    Thread.Sleep(1000);
                    // Set back to 1 so the recursive call passes the pending-init check.
                    DataCenter.iDelayInit = 1;
                    Init();
                }
            }
        }
        /// <summary>
        /// Acts only when a device remains, Cooling Wizard is present and the engine exists. The
        /// device type picks the data code passed to UpdateCoolingWizardData: liquid 1, 360 2, D5
        /// 4.
        /// </summary>
        public void UpdateUserFanControl()
        {
            if (DataCenter.ArrDeviceStatus.Count > 0)
            {
                // write CW related settings
                if (DataCenter.bCoolingWizard && DataCenter._Coreliquid != null)
                {
                    DataCenter.currentusersid = DataCenter.PlatformInfo.CurUserSID;
                    EX_Log.Print("CurrentUserSID : " + DataCenter.currentusersid.ToString());
                    bool bSetCW = false;
                    switch (DataCenter.ArrDeviceStatus[0].HWType)
                    {
                        case (int)HWTYPE.HWTYPE_LIQUID:
                            bSetCW = DataCenter._Coreliquid.UpdateCoolingWizardData(1);
                            break;
                        case (int)HWTYPE.HWTYPE_LIQUID_360:
                            bSetCW = DataCenter._Coreliquid.UpdateCoolingWizardData(2);
                            break;
                        case (int)HWTYPE.HWTYPE_LIQUID_D5:
                            bSetCW = DataCenter._Coreliquid.UpdateCoolingWizardData(4);
                            break;
                        default://P13 stop
                            return;
                    }
                    // write Fan Mode & Speed
                    string CurrentMode = C_Registry.GetKeyValue(@"Component\Coreliquid\Fan", "Mode");
                    // The stored Mode value maps to fan control codes. Customize gives 3 when the
                    // Cooling Wizard data was written and 1 otherwise; GameMode gives 2, Silent 0
                    // and SmartMode 5; a missing or unknown value gives 1.
                    EX_Log.Print(CurrentMode);
                    EX_Log.Print("Set Fan");
                    switch (CurrentMode)
                    {
                        case "Customize": //customize control

                            if (bSetCW)
                                DataCenter._Coreliquid.SetFanControl(3);
                            else
                                DataCenter._Coreliquid.SetFanControl(1);
                            break;
                        case "GameMode": //game mode
                            DataCenter._Coreliquid.SetFanControl(2);
                            break;
                        case "Silent": //silent mode
                            DataCenter._Coreliquid.SetFanControl(0);
                            break;
                        case "SmartMode": //smart mode
                            DataCenter._Coreliquid.SetFanControl(5);
                            break;
                        default:
                            DataCenter._Coreliquid.SetFanControl(1);
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Undoes what Init set up and always returns true.
        /// </summary>
        internal bool Release()
        {
            // The release command is not awaited, so shutdown does not depend on the companion
            // answering.
            Task.Run(async () =>
            {
                await EX_Companion.SendCommandAsync("/coreliquid/release");
            });
            if (DataCenter._Coreliquid.LEDControlWatcher != null)
            {
                DataCenter._Coreliquid.LEDControlWatcher.Stop();
            }
            if (DataCenter._Coreliquid.SetPageWatcher != null)
            {
                DataCenter._Coreliquid.SetPageWatcher.Stop();
            }

            // Devices are closed by the type of entry 0, which after Init is the only entry left.
            if (DataCenter.ArrDeviceStatus.Count > 0)
            {
                switch (DataCenter.ArrDeviceStatus[0].HWType)
                {
                    case (int)HWTYPE.HWTYPE_LIQUID:
                        DataCenter._Coreliquid.device_7ZW0.CloseDevice();
                        break;
                    case (int)HWTYPE.HWTYPE_LIQUID_360:
                    case (int)HWTYPE.HWTYPE_LIQUID_D5:
                        DataCenter._Coreliquid.device_7ZW0.CloseDevice();
                        DataCenter._Coreliquid.device_S360.CloseDevice();
                        break;
                    case (int)HWTYPE.HWTYPE_LIQUID_P13:
                        DataCenter._Coreliquid.Kill_Coreliquid_P13(0);
                        break;
                }
            }

            if (DetectFPS.CheckDetectFPS())
                DetectFPS.Pass();

            // The monitor thread is released before the mutex handle is closed.
            DataCenter._Coreliquid.ReleaseThreadMonitor();
            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    // Zeroing the handle makes later wait loops skip the mutex and keeps a second
                    // Release from closing it again.
                    Define_Dll.CloseHandle(DataCenter.IntPtr_MCU);
                    DataCenter.IntPtr_MCU = IntPtr.Zero;
                }
            }
            catch (Exception ex) { Console.WriteLine(ex.Message); }
            // With both lists empty, the next Init's close loop has nothing to close.
            DataCenter.ArrDeviceStatus.Clear();
            DataCenter.ArrLastHWType.Clear();
            DataCenter.iTargetIndex_PSU = -1;
            bool bRet = true;
            return (bRet);
        }
    }
}
