/*
 * Watches a connected power supply through the cPSU SDK, keeps its latest readings, alert state,
 * fan settings and an energy log, and serves them to a web UI as JSON or as a packed byte block.
 * The constructor loads the model support list, checks that a unit is present, then creates the
 * timers, runs ScanDev and loads the cooling profile, in that order. ScanDev picks the model,
 * records its index in DataCenter.isConnected and the registry, reads settings, and enables a
 * one-second monitor timer and a one-minute profile timer. Both ticks branch on DevicePID, write
 * shared fields (the monitor copies under _psuLock), and repeated read failures lead back to
 * ScanDev.
 */
namespace API_Power_Supply_Unit
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Timers;
    using System.Collections.Generic;
    using System.Security.Cryptography;
    using System.Runtime.Serialization.Json;
    using System.Web.UI;
    using System.Runtime.InteropServices;

    // External
    using Windows.System;
    using API_PSUMonitor;
    using CS_CommonAPI;

    /// <summary>
    /// Holds all device state for one unit; the Tx_ methods only format fields that the timer ticks
    /// and ScanDev have already filled.
    /// </summary>
    internal class C_PSU
    {
        #region "Device"

        /// <summary>
        /// Vendor ID and the five model product IDs; DevicePID is compared against these to choose
        /// between the three-output model path and the five-output model path.
        /// </summary>
        public const ushort VID = 3504;       // 0x0DB0
        public const ushort PID_1000W = 59209;   // 25H7
        public const ushort PID_1300W = 22228;   // 25H6
        private const ushort PID_1600W = 51691;   // 25H8
        private const ushort PID_1300WTS = 43631;   // 25H7
        private const ushort PID_1600WTS = 32908;   // 25H8

        /// <summary>
        /// Static, so one lock is shared by every instance; it keeps the timer thread from
        /// rewriting PSU_Data and PSU_Current_Data while Tx_PSU_Current_Data is marshalling them.
        /// </summary>
        private static readonly object _psuLock = new object();
        private bool bOutputData_MultiSingle = false;
        private bool bOutputData_FanSpeed_Cus = false;
        private double dOutputData_FanSpeed_Custom = 0.0;
        private double dOutputDate_FanSpeed_Duty_Calc = 0.0;

        public bool bFoundDevice = false;
        public bool bConnected = false;
        public bool bOCP = false;
        public bool bZeroFanMode = false;
        public bool bBuzzer_Switch = false;
        /// <summary>
        /// Fan duty bytes filled by the GET_FAN_DUTY out parameters in ScanDev, the monitor tick
        /// and Tx_SettingZeroFan; SetDuty and ZeroFanEnable come only from the five-output
        /// overload.
        /// </summary>
        public byte ActualDuty = 0x00;
        public byte CalcDuty = 0x00;
        public byte SetDuty = 0x00;
        public bool ZeroFanEnable = false;
        public byte Fan_Mode = 0x00;
        public byte CustomizeDuty = 0x00;
        /// <summary>
        /// TimeValue_Profile and TimeTotalValue_Profile receive the device runtime counters in the
        /// five-output branch of the profile tick, which copies them into Time_Daily and
        /// Time_Total.
        /// </summary>
        public uint TimeValue = 0x00;
        public uint TimeValue_Profile = 0x00;
        public uint TimeTotalValue = 0x00;
        public uint TimeTotalValue_Profile = 0x00;

        //控制資料傳輸率
        public int Interval = 1000;

        //控制防呆
        private int countMoinitorFail = 0;
        /// <summary>
        /// Passphrase for DecryptBase64 in CheckTitleName: the integer formatted as uppercase
        /// hexadecimal digits with no prefix.
        /// </summary>
        private static string CryptoKey = (232345599).ToString("X");

        // === For Alert ===
        public bool NoAlert = false;
        /// <summary>
        /// Filled by GET_ALERTSTATUS on each monitor tick; the five-output branch scans it for
        /// per-pin names to set the port bits below.
        /// </summary>
        public API_PSUMonitor.cPSU.AlertStatus[] status;
        public API_PSUMonitor.cPSU.OCP_State_12V2x6 PCIE5_OCP_State;
        public API_PSUMonitor.cPSU.AlertStatus[] OldStatus;
        public static string PSUAlertProName = string.Format(@"{0}\Power Supply Unit\RenteRix.exe", AppDomain.CurrentDomain.BaseDirectory);

        /// <summary>
        /// Alert latches for the five-output models: bAlert_Running stays true from the first alert
        /// until both 12V-2x6 states read zero, so the popup process starts once per alert episode.
        /// The two Port fields are bitmasks, bit 0 for pin 1 through bit 5 for pin 6, so each pin
        /// is logged only once per episode.
        /// </summary>
        private bool bAlert_Running = false;
        private bool bAlert_Status1_Title_Running = false;
        private bool bAlert_Status2_Title_Running = false;
        private int Alert_Status1_Port = 0x00;
        private int Alert_Status2_Port = 0x00;

        /// <summary>
        /// Set only by CheckDeviceList; 0 when CONNECT_PSU failed there, and then neither branch of
        /// either tick does anything.
        /// </summary>
        private ushort DevicePID = 0;
        /// <summary>
        /// Index-aligned with DataCenter.isConnected: ScanDev stores 1 to 5 for the model it
        /// connected, and device_ID[isConnected] turns that back into the PID; entry 0 pads the
        /// list so index 0 means no device.
        /// </summary>
        public List<ushort> device_ID = new List<ushort>() { 0, PID_1000W, PID_1300W, PID_1600W, PID_1300WTS, PID_1600WTS };
        public Profile _Profile = new Profile();
        /// <summary>
        /// Date of the last profile reload; the monitor tick compares it with today's date to
        /// reload Profile_Data once after midnight.
        /// </summary>
        private DateTime _dateTime = DateTime.Now;
        private INI ini = new INI("Profile.cfg");

        /// <summary>
        /// PSU_DataArray is the last accepted raw reading (element 16 is output power, 17
        /// efficiency), swapped in from Temp_DataArray only when both are nonzero, so a zero read
        /// never replaces good data.
        /// </summary>
        private double[] PSU_DataArray;
        private double[] Temp_DataArray;
        private API_PSUMonitor.cPSU.PSU_All PSU_Data;
        /// <summary>
        /// PSU_SendToUIData is the five-output counterpart of PSU_DataArray and likewise changes
        /// only on nonzero power and efficiency; PSU_Data_Profile is a separate read made by the
        /// profile tick so it does not disturb the monitor's copy.
        /// </summary>
        private API_PSUMonitor.cPSU.PSU_All PSU_SendToUIData;
        private API_PSUMonitor.cPSU.PSU_All PSU_Data_Profile;
        /// <summary>
        /// Struct packed by Tx_PSU_Current_Data; written only inside the _psuLock blocks of the
        /// monitor tick.
        /// </summary>
        private API_PSUMonitor.cPSU.PSU_Current_All PSU_Current_Data;

        //偵測資料更新
        public System.Timers.Timer _timerMonitor = null;

        //更新機制
        public System.Timers.Timer _timerProfile = null;

        //電溫狀態
        public Dictionary<string, float> Profile_Data = null;

        //CW Profile 
        public Profile_CW_Obj _ProfileCWObj = null;

        //初始化
        internal C_PSU()
        {
            Log.LibLogWriter("======================================", false);

            // The support list is read only for SDK versions at or above this one; with an older
            // or unknown SDK, MKT_List stays unset and CheckDeviceList falls back to fixed
            // hardware ID fragments.
            if ((DataCenter.SDKVersion != null) && (DataCenter.SDKVersion >= new Version("3.2024.0619.01")))
            {
                CheckTitleName();//title name check
            }

            // SetTimer must run before ScanDev, because ScanDev enables the existing timer
            // objects; if no unit is found, no timers exist until ScanDev is called later.
            if (CheckDeviceList())
            {
                SetTimer();
                Log.LibLogWriter("Set timer. >> Finish", false);
                ScanDev();
                Log.LibLogWriter("Scan device. >> Finish", false);
                Profile_CW_Load();
                Log.LibLogWriter("Profile Load. >> Finish", false);
            }
            else
            {
                Log.LibLogWriter("Wait PSU plug in.", false);
                bConnected = false;
                // 99 is the value written on every disconnected path (here, ScanDev giving up,
                // StopCleanTimer); 1 to 5 mean a model index.
                CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Power Supply Unit", "IsConnected", 99, Microsoft.Win32.RegistryValueKind.DWord);
                Log.LibLogWriter("Set IsConnected of Reg as default", false);
            }
        }

        /// <summary>
        /// Returns true when any HID hardware ID matches a known model, or when the SDK itself
        /// reports and connects a PID. It also sets DevicePID, which both timer ticks rely on, and
        /// rebuilds DataCenter.list_CurrentDevice.
        /// </summary>
        public bool CheckDeviceList()
        {
            DevicePID = 0;
            ushort pid_SDK = 0;
            // CheckConnectedDevice supplies a candidate PID; it is kept only if CONNECT_PSU
            // accepts it, so DevicePID is either a connectable PID or 0.
            API_PSUMonitor.cPSU.CheckConnectedDevice(out pid_SDK);
            if (API_PSUMonitor.cPSU.CONNECT_PSU(pid_SDK))
            {
                DevicePID = pid_SDK;
            }
            else
            {
                DevicePID = 0;
            }

            // The four manufacturer strings are only logged; a failed read skips its line and does
            // not affect the result.
            string manufacturerInfo = string.Empty;
            if (API_PSUMonitor.cPSU.GET_MFR_ID(DevicePID, out manufacturerInfo))
            {
                Log.LibLogWriter(string.Format("MFR_ID : {0}", manufacturerInfo.ToString()), false);
            }
            if (API_PSUMonitor.cPSU.GET_MFR_MODEL(DevicePID, out manufacturerInfo))
            {
                Log.LibLogWriter(string.Format("MFR_Model : {0}", manufacturerInfo.ToString()), false);
            }
            if (API_PSUMonitor.cPSU.GET_MFR_REVISION(DevicePID, out manufacturerInfo))
            {
                Log.LibLogWriter(string.Format("MFR_Version : {0}", manufacturerInfo.ToString()), false);
            }
            if (API_PSUMonitor.cPSU.GET_MFR_SERIAL(DevicePID, out manufacturerInfo))
            {
                Log.LibLogWriter(string.Format("MFR_Serial : {0}", manufacturerInfo.ToString()), false);
            }

            // Rebuilt on every call, so it lists only the HID devices of the current platform
            // scan.
            DataCenter.list_CurrentDevice = new List<string>();
            foreach (CS_CommonAPI.Struct_DriverInfo driver_info in DataCenter.PlatformInfo.HIDInfo)
            {
                if (driver_info.HardwareID.Contains("HID\\"))
                {
                    DataCenter.list_CurrentDevice.Add(driver_info.HardwareID);
                }

                //check for product id return true
                if (DataCenter.MKT_List != null)
                {
                    foreach (DataCenter.ModelList item in DataCenter.MKT_List.models)
                    {
                        if (driver_info.HardwareID.IndexOf(item.pid) > -1)
                        {
                            DataCenter.sMKT_Name = item.mkt;
                            Log.LibLogWriter("[Debut] sMKT_Name: " + DataCenter.sMKT_Name, false);
                            bFoundDevice = true;
                            Log.LibLogWriter("Found PSU device. HardwareID: " + driver_info.HardwareID, false);
                        }
                    }
                }
                else if ((driver_info.HardwareID.IndexOf("E749") > -1) || (driver_info.HardwareID.IndexOf("56D4") > -1))
                {
                    bFoundDevice = true;
                    Log.LibLogWriter("Found PSU device. HardwareID (MKT_List*): " + driver_info.HardwareID, false);
                }
            }                     

            // The SDK PID is the last resort, so a unit the SDK can reach still counts as found
            // even if no HID ID matched.
            if ((bFoundDevice == false) && (DevicePID != 0))
            {
                Log.LibLogWriter("Found PSU device ID: 0x" + DevicePID.ToString("X"), false);
                bFoundDevice = true;
            }
            return bFoundDevice;
        }

        //SetTimer
        public void SetTimer()
        {
            Log.LibLogWriter("Init timer.", false);
            if (_timerMonitor == null)
            {
                _timerMonitor = new System.Timers.Timer(1000);
                _timerMonitor.Elapsed += new ElapsedEventHandler(this._timerMonitor_Tick);
                _timerMonitor.AutoReset = true;
            }

            if (_timerProfile == null)
            {
                _timerProfile = new System.Timers.Timer(60000); // 1 Minute.
                _timerProfile.Elapsed += new ElapsedEventHandler(this._timerProfile_Tick);
                _timerProfile.AutoReset = true;
            }
        }

        /// <summary>
        /// After five or more failed reads in a row, the monitor timer is stopped so no tick runs
        /// during the rescan, and the device is scanned again; logText is logged first. ScanDev
        /// re-enables the timer if a unit answers.
        /// </summary>
        private void RescanAfterFailures(string logText)
        {
            if (countMoinitorFail >= 5)
            {
                Log.LibLogWriter(logText, false);
                countMoinitorFail = 0;
                if (_timerMonitor != null)
                {
                    _timerMonitor.Stop();
                }
                ScanDev();
            }
        }

        //偵測資料
        public void _timerMonitor_Tick(object sender, System.EventArgs e)
        {
            int count = 0;
            bool REDO_FLAG;

            // Three-output models; they are addressed below through
            // device_ID[DataCenter.isConnected], not DevicePID, so both must agree on the model.
            if (DevicePID == PID_1000W || DevicePID == PID_1300W || DevicePID == PID_1600W)
            {
                try
                {
                    count = 0;
                    REDO_FLAG = false;
                    // The do-while tests count++ < 5 after each attempt, which allows six attempts
                    // (count 0 through 5), and each failure adds one to countMoinitorFail.
                    do
                    {
                        if (!API_PSUMonitor.cPSU.GET_ALL(device_ID[DataCenter.isConnected], out Temp_DataArray))
                        {
                            countMoinitorFail++;
                        }
                        else
                        {
                            REDO_FLAG = true;
                        }
                    } while ((count++ < 5 && (REDO_FLAG == false)));

                    // Six failed attempts in one tick leave countMoinitorFail at 6 or more, so
                    // RescanAfterFailures rescans at once rather than waiting for a later tick.
                    if (REDO_FLAG == false)
                    {
                        Log.LibLogWriter("Read data of PSU GET_ALL fail... (" + countMoinitorFail.ToString() + ")", true);
                        RescanAfterFailures("Rescan the device.");
                        return;
                    }
                    else
                    {
                        // A reading with zero power or efficiency is logged and dropped;
                        // PSU_DataArray keeps the previous accepted array and the failure counter
                        // is not reset.
                        if ((Temp_DataArray[16] != 0) && (Temp_DataArray[17] != 0))
                        {
                            PSU_DataArray = Temp_DataArray;
                            countMoinitorFail = 0;
                        }
                        else
                        {
                            Log.LibLogWriter("Read 0 value", true);
                        }
                    }

                    // Fan duty and alert status use the same six-attempt pattern; if either keeps
                    // failing, the tick returns before PSU_Data is refreshed.
                    count = 0;
                    REDO_FLAG = false;
                    do
                    {
                        if (API_PSUMonitor.cPSU.GET_FAN_DUTY(device_ID[DataCenter.isConnected], out ActualDuty, out CalcDuty))
                        {
                            REDO_FLAG = true;
                        }
                    } while ((count++ < 5) && (REDO_FLAG == false));
                    if (REDO_FLAG == false)
                    {
                        Log.LibLogWriter("Read data of fan duty GET_FAN_DUTY fail.", true);
                        return;
                    }

                    count = 0;
                    REDO_FLAG = false;
                    do
                    {
                        if (API_PSUMonitor.cPSU.GET_ALERTSTATUS(device_ID[DataCenter.isConnected], out NoAlert, out status))
                        {
                            REDO_FLAG = true;
                        }
                    } while ((count++ < 5) && (REDO_FLAG == false));
                    if (REDO_FLAG == false)
                    {
                        Log.LibLogWriter("Read data of PSU alert message GET_ALERTSTATUS fail", true);
                        return;
                    }

                    // Indices 0 through 19 of the raw array map to the five 12 V rails, the
                    // combined 12 V, 5 V and 3.3 V outputs, then power, efficiency, temperature
                    // and fan speed; these models have no 12V-2x6 state, so both status fields are
                    // set to Normal.
                    lock (_psuLock)
                    {
                        PSU_Data.V_Out_12V1 = PSU_DataArray[0];
                        PSU_Data.I_Out_12V1 = PSU_DataArray[1];
                        PSU_Data.V_Out_12V2 = PSU_DataArray[2];
                        PSU_Data.I_Out_12V2 = PSU_DataArray[3];
                        PSU_Data.V_Out_12V3 = PSU_DataArray[4];
                        PSU_Data.I_Out_12V3 = PSU_DataArray[5];
                        PSU_Data.V_Out_12V4 = PSU_DataArray[6];
                        PSU_Data.I_Out_12V4 = PSU_DataArray[7];
                        PSU_Data.V_Out_12V5 = PSU_DataArray[8];
                        PSU_Data.I_Out_12V5 = PSU_DataArray[9];
                        PSU_Data.V_Out_12 = PSU_DataArray[10];
                        PSU_Data.I_Out_12 = PSU_DataArray[11];
                        PSU_Data.V_Out_5 = PSU_DataArray[12];
                        PSU_Data.I_Out_5 = PSU_DataArray[13];
                        PSU_Data.V_Out_3_3 = PSU_DataArray[14];
                        PSU_Data.I_Out_3_3 = PSU_DataArray[15];
                        PSU_Data.P_Out = PSU_DataArray[16];
                        PSU_Data.Eff = PSU_DataArray[17];
                        PSU_Data.Temp = PSU_DataArray[18];
                        PSU_Data.Fan_Speed = PSU_DataArray[19];

                        PSU_Current_Data.PSU_Data = PSU_Data;
                        PSU_Current_Data.Status_1 = cPSU.OCP_12V2x6_Status.Normal;
                        PSU_Current_Data.Status_2 = cPSU.OCP_12V2x6_Status.Normal;
                    }
                    // Clearing the cached time-zone data makes DateTime.Now reflect a zone change
                    // made while the service is running, so the date comparison below uses current
                    // local time.
                    TimeZoneInfo.ClearCachedData();
                    DateTime sysDateTime = DateTime.Now;

                    // On the first tick of a new local day, Profile_Data is reloaded from storage;
                    // _dateTime is updated even when _Profile is null, so the reload is tried once
                    // per day.
                    if (_dateTime.Date != sysDateTime.Date)
                    {
                        if (_Profile != null)
                        {
                            Profile_Data = _Profile.RecordRead();
                        }
                        _dateTime = sysDateTime;
                        Log.LibLogWriter("Date has different. Update profile.", false);
                    }

                    // Reached only after successful reads, so the counter holds failures from
                    // retries that later succeeded; for example, three failed retries on two ticks
                    // that then read zero values give 3 + 3 = 6 and trigger a rescan.
                    RescanAfterFailures("Rescan the device.");
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter("_timerMonitor_Tick Exception: " + ex.ToString(), false);
                    return;
                }
            }
            else if ((DevicePID == PID_1300WTS) || (DevicePID == PID_1600WTS))
            {
                try
                {
                    count = 0;
                    REDO_FLAG = false;
                    do
                    {
                        if (!API_PSUMonitor.cPSU.GET_ALL(DevicePID, out PSU_Data))
                        {
                            countMoinitorFail++;
                        }
                        else
                        {
                            REDO_FLAG = true;
                        }
                    } while ((count++ < 5 && (REDO_FLAG == false)));

                    if (REDO_FLAG == false)
                    {
                        Log.LibLogWriter("PCIE5 : Read data of PSU fail... (" + countMoinitorFail.ToString() + ")", true);
                        RescanAfterFailures("Rescan PCIE5 PSU the device.");
                        return;
                    }
                    else
                    {
                        // Unlike the three-output branch, a zero reading ends the tick here, so
                        // fan, alert and OCP state are not refreshed on that tick.
                        if ((PSU_Data.P_Out != 0) && (PSU_Data.Eff != 0))
                        {
                            PSU_SendToUIData = PSU_Data;                            
                            countMoinitorFail = 0;
                        }
                        else
                        {
                            Log.LibLogWriter("PCIE5: Read 0 value", true);
                            return;
                        }
                    }

                    count = 0;
                    REDO_FLAG = false;
                    do
                    {
                        if (API_PSUMonitor.cPSU.GET_FAN_DUTY(DevicePID, out ActualDuty, out CalcDuty, out SetDuty, out ZeroFanEnable))
                        {
                            REDO_FLAG = true;
                        }
                    } while ((count++ < 5) && (REDO_FLAG == false));
                    if (REDO_FLAG == false)
                    {
                        Log.LibLogWriter("PCIE5 : Read data of fan duty GET_FAN_DUTY fail.", true);
                        return;
                    }

                    count = 0;
                    REDO_FLAG = false;
                    do
                    {
                        // When the unit reports alerts, every pin in status is logged on every
                        // tick while the alert lasts, so the log grows once per second.
                        if (API_PSUMonitor.cPSU.GET_ALERTSTATUS(DevicePID, out NoAlert, out status))
                        {
                            // check NoAlert
                            if (!NoAlert)
                            {
                                for (int i = 0; i < status.Length; i++)
                                {
                                    Log.LibLogWriter("AlertStatus pin : " + status[i].ToString(), false);
                                }
                            }
                            REDO_FLAG = true;

                        }
                    } while ((count++ < 5) && (REDO_FLAG == false));
                    if (REDO_FLAG == false)
                    {
                        Log.LibLogWriter("PCIE5 : Read data of PSU message GET_ALERTSTATUS fail", true);
                        return;
                    }

                    count = 0;
                    REDO_FLAG = false;
                    do
                    {
                        if (API_PSUMonitor.cPSU.GET_OCP12V2x6_STATE(DevicePID, out PCIE5_OCP_State))
                        {
                            REDO_FLAG = true;
                        }
                    } while ((count++ < 5) && (REDO_FLAG == false));
                    if (REDO_FLAG == false)
                    {
                        Log.LibLogWriter("PCIE5 : Read data of PSU alert message OCP12V2x6_STATE fail", true);
                        return;
                    }

                    // Both states at zero close an alert episode: all latches and port masks are
                    // cleared, and the return-to-normal line is logged only if an episode was
                    // open.
                    if ((byte)(PCIE5_OCP_State.Status_1) == 0x00 && (byte)(PCIE5_OCP_State.Status_2) == 0x00)
                    {
                        // 12V-2x6 Alert state reset
                        if (bAlert_Running)
                        {
                            bAlert_Running = false;
                            bAlert_Status1_Title_Running = false;
                            bAlert_Status2_Title_Running = false;
                            Alert_Status1_Port = 0x00;
                            Alert_Status2_Port = 0x00;

                            Log.AlertLogWriter("GPU PCIE5 OCP has returned to normal.", false);
                        }
                            
                    }
                    else if ((PCIE5_OCP_State.Status_1 == API_PSUMonitor.cPSU.OCP_12V2x6_Status.OCP_Point)
                        || (PCIE5_OCP_State.Status_1 == API_PSUMonitor.cPSU.OCP_12V2x6_Status.Current_Diff)
                        || (PCIE5_OCP_State.Status_1 == API_PSUMonitor.cPSU.OCP_12V2x6_Status.OCP_18A)
                        || (PCIE5_OCP_State.Status_2 == API_PSUMonitor.cPSU.OCP_12V2x6_Status.OCP_Point)
                        || (PCIE5_OCP_State.Status_2 == API_PSUMonitor.cPSU.OCP_12V2x6_Status.Current_Diff)
                        || (PCIE5_OCP_State.Status_2 == API_PSUMonitor.cPSU.OCP_12V2x6_Status.OCP_18A))
                    {
                        try
                        {
                            // Just for read single alert status and port
                            if (((byte)PCIE5_OCP_State.Status_1 != 0x00) && ((byte)PCIE5_OCP_State.Status_1 <= 0x03))
                            {
                                // alert title
                                if (!bAlert_Status1_Title_Running)
                                {
                                    Log.AlertLogWriter("GPU PCIE5 OCP alert 12V-2x6 1 status: " + PCIE5_OCP_State.Status_1.ToString(), false);
                                    bAlert_Status1_Title_Running = true;
                                }
                                

                                // Read status 1 port
                                for (int i = 0; i < status.Length; i++)
                                {
                                    switch (status[i].ToString())
                                    {
                                        case "OCP_12V2x6_1_1":
                                            {
                                                if ((Alert_Status1_Port & 0x01) != 0x01)
                                                {
                                                    Log.AlertLogWriter("OCP_12V2x6_1_1 alert !", false);
                                                    Alert_Status1_Port |= 0x01;
                                                }
                                            }
                                            break;
                                        case "OCP_12V2x6_1_2":
                                            {
                                                if ((Alert_Status1_Port & 0x02) != 0x02)
                                                {
                                                    Log.AlertLogWriter("OCP_12V2x6_1_2 alert !", false);
                                                    Alert_Status1_Port |= 0x02;
                                                }
                                            }
                                            break;
                                        case "OCP_12V2x6_1_3":
                                            {
                                                if ((Alert_Status1_Port & 0x04) != 0x04)
                                                {
                                                    Log.AlertLogWriter("OCP_12V2x6_1_3 alert !", false);
                                                    Alert_Status1_Port |= 0x04;
                                                }
                                            }
                                            break;
                                        case "OCP_12V2x6_1_4":
                                            {
                                                if ((Alert_Status1_Port & 0x08) != 0x08)
                                                {
                                                    Log.AlertLogWriter("OCP_12V2x6_1_4 alert !", false);
                                                    Alert_Status1_Port |= 0x08;
                                                }
                                            }
                                            break;
                                        case "OCP_12V2x6_1_5":
                                            {
                                                if ((Alert_Status1_Port & 0x10) != 0x10)
                                                {
                                                    Log.AlertLogWriter("OCP_12V2x6_1_5 alert !", false);
                                                    Alert_Status1_Port |= 0x10;
                                                }
                                            }
                                            break;
                                        case "OCP_12V2x6_1_6":
                                            {
                                                if ((Alert_Status1_Port & 0x20) != 0x20)
                                                {
                                                    Log.AlertLogWriter("OCP_12V2x6_1_6 alert !", false);
                                                    Alert_Status1_Port |= 0x20;
                                                }
                                            }
                                            break;
                                        default:
                                            {
                                                break;
                                            }
                                    }
                                }
                                Log.LibLogWriter("AlertStatus1 port : 0x" + Alert_Status1_Port.ToString("X"), false);
                            }
                            else if (bAlert_Status1_Title_Running && ((byte)PCIE5_OCP_State.Status_1 == 0x00))
                            {
                                Alert_Status1_Port = 0x00;
                                bAlert_Status1_Title_Running = false;
                                Log.AlertLogWriter("GPU PCIE5 OCP alert 12V-2x6 1 status (normal): " + PCIE5_OCP_State.Status_1.ToString(), false);
                            }

                            // Same handling as status 1, using Alert_Status2_Port and the 2_1 to
                            // 2_6 pin names.
                            if (((byte)PCIE5_OCP_State.Status_2 != 0x00) && ((byte)PCIE5_OCP_State.Status_2 <= 0x03))
                            {
                                // alert title
                                if (!bAlert_Status2_Title_Running)
                                {
                                    Log.AlertLogWriter("GPU PCIE5 OCP alert 12V-2x6 2 status: " + PCIE5_OCP_State.Status_2.ToString(), false);
                                    bAlert_Status2_Title_Running = true;
                                }

                                // Read status 2 port
                                for (int i = 0; i < status.Length; i++)
                                {
                                    switch (status[i].ToString())
                                    {
                                        case "OCP_12V2x6_2_1":
                                            {
                                                if ((Alert_Status2_Port & 0x01) != 0x01)
                                                {
                                                    Log.AlertLogWriter("OCP_12V2x6_2_1 alert !", false);
                                                    Alert_Status2_Port |= 0x01;
                                                }
                                            }
                                            break;
                                        case "OCP_12V2x6_2_2":
                                            {
                                                if ((Alert_Status2_Port & 0x02) != 0x02)
                                                {
                                                    Log.AlertLogWriter("OCP_12V2x6_2_2 alert !", false);
                                                    Alert_Status2_Port |= 0x02;
                                                }
                                            }
                                            break;
                                        case "OCP_12V2x6_2_3":
                                            {
                                                if ((Alert_Status2_Port & 0x04) != 0x04)
                                                {
                                                    Log.AlertLogWriter("OCP_12V2x6_2_3 alert !", false);
                                                    Alert_Status2_Port |= 0x04;
                                                }
                                            }
                                            break;
                                        case "OCP_12V2x6_2_4":
                                            {
                                                if ((Alert_Status2_Port & 0x08) != 0x08)
                                                {
                                                    Log.AlertLogWriter("OCP_12V2x6_2_4 alert !", false);
                                                    Alert_Status2_Port |= 0x08;
                                                }
                                            }
                                            break;
                                        case "OCP_12V2x6_2_5":
                                            {
                                                if ((Alert_Status2_Port & 0x10) != 0x10)
                                                {
                                                    Log.AlertLogWriter("OCP_12V2x6_2_5 alert !", false);
                                                    Alert_Status2_Port |= 0x10;
                                                }
                                            }
                                            break;
                                        case "OCP_12V2x6_2_6":
                                            {
                                                if ((Alert_Status2_Port & 0x20) != 0x20)
                                                {
                                                    Log.AlertLogWriter("OCP_12V2x6_2_6 alert !", false);
                                                    Alert_Status2_Port |= 0x20;
                                                }
                                            }
                                            break;
                                        default:
                                            {
                                                break;
                                            }
                                    }
                                }
                                Log.LibLogWriter("AlertStatus2 port : 0x" + Alert_Status2_Port.ToString("X"), false);
                            }
                            else if (bAlert_Status2_Title_Running && ((byte)PCIE5_OCP_State.Status_2 == 0x00))
                            {
                                Alert_Status2_Port = 0x00;
                                bAlert_Status2_Title_Running = false;
                                Log.AlertLogWriter("GPU PCIE5 OCP alert 12V-2x6 2 status (normal): " + PCIE5_OCP_State.Status_2.ToString(), false);
                            }


                            // Run PSU alert popup process
                            if (bAlert_Running == false)
                            {
                                bAlert_Running = true;
                                int ret_EX_Task1 = EX_Task_1.ExecuteTask(CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Power Supply Unit", "WorkDir") + @"\RenteRix.exe", "", "", DataCenter.PlatformInfo.CurUserFullName, true, 2);
                                Log.LibLogWriter("EX_Task_1 retValue = " + ret_EX_Task1.ToString(), false);

                            }
                        }
                        catch (Exception ex)
                        {
                            Log.LibLogWriter("PCIE PSU call alert angent exception : " + ex.ToString(), false);
                        }
                    }

                    // The five-output struct and both OCP states are published together under the
                    // lock, so Tx_PSU_Current_Data never packs a reading with the state from a
                    // different tick.
                    lock (_psuLock)
                    {
                        PSU_Current_Data.PSU_Data = PSU_Data;
                        PSU_Current_Data.Status_1 = PCIE5_OCP_State.Status_1;
                        PSU_Current_Data.Status_2 = PCIE5_OCP_State.Status_2;
                    }
                    TimeZoneInfo.ClearCachedData();
                    DateTime sysDateTime = DateTime.Now;

                    if (_dateTime.Date != sysDateTime.Date)
                    {
                        if (_Profile != null)
                        {
                            Profile_Data = _Profile.RecordRead();
                        }
                        _dateTime = sysDateTime;
                        Log.LibLogWriter("Date has different. Update profile.", false);
                    }

                    RescanAfterFailures("Rescan PCIE5 PSU the device.");
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter("_timerMonitor_Tick Exception: " + ex.ToString(), false);
                    return;
                }

            }
        }

        private async void Goto_PSU_Alert()
        {
            await Launcher.LaunchUriAsync(new Uri("pelravel-mc:power-supply-unit:psualert"));
        }

        /// <summary>
        /// Runs once a minute and adds one sample to the energy profile, then saves it. The
        /// three-output branch reuses the last monitored array and adds 60 s per tick. The
        /// five-output branch reads the unit again and takes the runtimes from its counters. Any
        /// exception is logged, and that minute is skipped.
        /// </summary>
        public void _timerProfile_Tick(object sender, System.EventArgs e)
        {
            if (DevicePID == PID_1000W || DevicePID == PID_1300W || DevicePID == PID_1600W)
            {
                try
                {
                    // Nothing is recorded until the monitor tick has accepted a reading; since
                    // that requires both elements to be nonzero, the division below never divides
                    // by zero.
                    if (PSU_DataArray != null)
                    {
                        Profile_Data = _Profile.RecordRead();
                        // Input wattage is taken as output power divided by efficiency (element 16
                        // over element 17).
                        float wattageInTotal = (float)(PSU_DataArray[16] / PSU_DataArray[17]);

                        // A NaN already stored in the profile means the saved record is unusable:
                        // it is deleted and reset, and this minute's sample is skipped.
                        if (float.IsNaN(Profile_Data["Wattage_in_Total"]))
                        {
                            _Profile.DeleteProfile();
                            _Profile.ProfileReset();
                            Log.LibLogWriter("_timerProfile_Tick : Data Wattage_in_Total == NaN", false);
                            return;
                        }
                        if (float.IsNaN(wattageInTotal))
                        {
                            Log.LibLogWriter("_timerProfile_Tick : wattageInTotal == NaN", false);
                            return;

                        }

                        // Count is the number of one-minute samples, so Wattage_Total / Count is
                        // the average output power; both time totals grow by the 60-second timer
                        // period.
                        Profile_Data["Count"]++;
                        Profile_Data["Wattage_Total"] += (float)(PSU_DataArray[16]);
                        Profile_Data["Efficiency_Total"] += (float)(PSU_DataArray[17]);
                        Profile_Data["Wattage_in_Total"] += wattageInTotal;
                        Profile_Data["Time_Daily"] += 60;
                        Profile_Data["Time_Total"] += 60;

                        //calculate value
                        double timeInSecondInTotal = Convert.ToInt32(Profile_Data["Time_Total"]);
                        float wattageInAverage = Profile_Data["Wattage_Total"] / Profile_Data["Count"];
                        TimeSpan timeTotal = TimeSpan.FromSeconds(timeInSecondInTotal);
                        Profile_Data["kWh_Total"] = (float)(wattageInAverage * Math.Floor(timeTotal.TotalHours) / 1000 + wattageInAverage * timeTotal.Minutes / 60 / 1000);
                        TimeZoneInfo.ClearCachedData();
                        DateTime dateTime = DateTime.Now;
                        // The day entry holds energy since the Pre_Wattage_Total baseline, keyed
                        // by local date as two-digit month, two-digit day and four-digit year with
                        // invariant-culture formatting.
                        wattageInAverage = Profile_Data["kWh_Total"] - Profile_Data["Pre_Wattage_Total"];
                        Profile_Data[dateTime.ToString("MM-dd-yyyy", System.Globalization.CultureInfo.InvariantCulture)] = wattageInAverage;

                        _Profile.RecordWriter(Profile_Data);
                    }

                }
                catch (Exception ex)
                {
                    Log.LibLogWriter("Record profile error: " + ex.ToString(), true);
                    return;
                }
            }
            else if ((DevicePID == PID_1300WTS) || (DevicePID == PID_1600WTS))
            {
                try
                {
                    int count = 0;
                    bool REDO_FLAG = false;
                    do
                    {
                        if (API_PSUMonitor.cPSU.GET_ALL(DevicePID, out PSU_Data_Profile))
                        {
                            if (PSU_Data_Profile.P_Out != 0)
                            {
                                REDO_FLAG = true;
                            }
                        }
                    } while ((count++ < 5) && (REDO_FLAG == false));
                    if ((PSU_Data_Profile.P_Out != 0) && (PSU_Data_Profile.Eff != 0))
                    {
                        Profile_Data = _Profile.RecordRead();
                        // Same ratio as the three-output branch, with an extra division by 10.
                        float wattageInTotal = (float)((PSU_Data_Profile.P_Out / PSU_Data_Profile.Eff) / 10.0);

                        if (float.IsNaN(Profile_Data["Wattage_in_Total"]))
                        {
                            _Profile.DeleteProfile();
                            _Profile.ProfileReset();
                            Log.LibLogWriter("_timerProfile_Tick : Data Wattage_in_Total == NaN", false);
                            return;
                        }
                        if (float.IsNaN(wattageInTotal))
                        {
                            Log.LibLogWriter("_timerProfile_Tick : wattageInTotal == NaN", false);
                            return;

                        }

                        // Wattage_in_Total accumulates here and is cleared every sixtieth sample
                        // below, not carried forward indefinitely.
                        Profile_Data["Count"]++;
                        Profile_Data["Wattage_Total"] += (float)(PSU_Data_Profile.P_Out);
                        Profile_Data["Efficiency_Total"] += (float)(PSU_Data_Profile.Eff);
                        Profile_Data["Wattage_in_Total"] += wattageInTotal;

                        count = 0;
                        REDO_FLAG = false;
                        do
                        {
                            // Runtimes come from the unit's own counters and overwrite the stored
                            // values, not adding 60 as in the three-output branch; if either read
                            // fails six times, nothing is saved for this minute.
                            if (API_PSUMonitor.cPSU.GET_RUNTIME_NOW(DevicePID, out TimeValue_Profile))
                            {
                                Profile_Data["Time_Daily"] = Convert.ToUInt32(TimeValue_Profile);
                                REDO_FLAG = true;
                            }
                        } while ((count++ < 5) && (REDO_FLAG == false));
                        if (REDO_FLAG == false)
                        {
                            Log.LibLogWriter("_timerProfile_Tick : GET_RUNTIME_NOW is failed ", false);
                            return;
                        }

                        count = 0;
                        REDO_FLAG = false;
                        do
                        {
                            if (API_PSUMonitor.cPSU.GET_RUNTIME_TOTAL(DevicePID, out TimeTotalValue_Profile))
                            {
                                Profile_Data["Time_Total"] = Convert.ToUInt32(TimeTotalValue_Profile);
                                REDO_FLAG = true;
                            }
                        } while ((count++ < 5) && (REDO_FLAG == false));
                        if (REDO_FLAG == false)
                        {
                            Log.LibLogWriter("_timerProfile_Tick : GET_RUNTIME_TOTAL is failed ", false);
                            return;
                        }

                        //calculate value
                        double timeInSecondInTotal = Convert.ToInt32(Profile_Data["Time_Total"]);
                        float wattageInAverage = Profile_Data["Wattage_Total"] / Profile_Data["Count"];
                        TimeSpan timeTotal = TimeSpan.FromSeconds(timeInSecondInTotal);
                        Profile_Data["kWh_Total"] = (float)(wattageInAverage * Math.Floor(timeTotal.TotalHours) / 1000 + wattageInAverage * timeTotal.Minutes / 60 / 1000);
                        TimeZoneInfo.ClearCachedData();
                        DateTime dateTime = DateTime.Now;
                        wattageInAverage = Profile_Data["kWh_Total"] - Profile_Data["Pre_Wattage_Total"];

                        // Every sixtieth sample, an hour at one sample per minute, adds the mean
                        // of the accumulated input wattage to today's entry and restarts the
                        // accumulator; for example, at Count 120, Wattage_in_Total / 60 is added.
                        if ((Profile_Data["Count"] > 0) && ((Profile_Data["Count"] % 60) == 0))
                        {
                            wattageInAverage = Profile_Data["Wattage_in_Total"] / 60;
                            Profile_Data[dateTime.ToString("MM-dd-yyyy", System.Globalization.CultureInfo.InvariantCulture)] += wattageInAverage;
                            Profile_Data["Wattage_in_Total"] = 0;
                        }

                        _Profile.RecordWriter(Profile_Data);
                    }

                }
                catch (Exception ex)
                {
                    Log.LibLogWriter("Record profile error: " + ex.ToString(), true);
                    return;
                }
            }
        }


        /// <summary>
        /// Probes the five product IDs in a fixed order and takes the first that connects, storing
        /// its 1 to 5 index. It makes three rounds in all before giving up. On success it syncs the
        /// registry and stored settings, reads OCP and fan state, and enables both timers; on
        /// failure it stops them.
        /// </summary>
        public void ScanDev()
        {
            int count;
            count = 0;
            do
            {
                if (API_PSUMonitor.cPSU.CONNECT_PSU(PID_1000W))
                {
                    bConnected = true;
                    DataCenter.isConnected = 1;
                    CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Power Supply Unit", "IsConnected", DataCenter.isConnected, Microsoft.Win32.RegistryValueKind.DWord);
                }
                else if (API_PSUMonitor.cPSU.CONNECT_PSU(PID_1300W))
                {
                    bConnected = true;
                    DataCenter.isConnected = 2;
                    CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Power Supply Unit", "IsConnected", DataCenter.isConnected, Microsoft.Win32.RegistryValueKind.DWord);
                }
                else if (API_PSUMonitor.cPSU.CONNECT_PSU(PID_1600W))
                {
                    bConnected = true;
                    DataCenter.isConnected = 3;
                    CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Power Supply Unit", "IsConnected", DataCenter.isConnected, Microsoft.Win32.RegistryValueKind.DWord);
                }
                else if (API_PSUMonitor.cPSU.CONNECT_PSU(PID_1300WTS))
                {
                    bConnected = true;
                    DataCenter.isConnected = 4;
                    CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Power Supply Unit", "IsConnected", DataCenter.isConnected, Microsoft.Win32.RegistryValueKind.DWord);
                }
                else if (API_PSUMonitor.cPSU.CONNECT_PSU(PID_1600WTS))
                {
                    bConnected = true;
                    DataCenter.isConnected = 5;
                    CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Power Supply Unit", "IsConnected", DataCenter.isConnected, Microsoft.Win32.RegistryValueKind.DWord);
                }
                else
                {
                    // Trace of a unit that never answers: count 0 and 1 retry, while count 2
                    // writes 99 and logs the stop; count then becomes 3, and the loop ends after
                    // three rounds.
                    DataCenter.isConnected = 0;
                    Log.LibLogWriter("Connect fail. Try to reconnect the device ... (" + count.ToString() + ")", false);
                    if (count >= 2)
                    {
                        bConnected = false;
                        CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Power Supply Unit", "IsConnected", 99, Microsoft.Win32.RegistryValueKind.DWord);
                        Log.LibLogWriter("Stop connect to device. (count >= 2)", true);
                    }
                    count++;
                }
                Log.LibLogWriter("DataCenter.isConncted = " + DataCenter.isConnected.ToString(), false);
            } while (DataCenter.isConnected == 0 && count <= 2);

            if (DataCenter.isConnected != 0)
            {
                Log.LibLogWriter("Connect PSU success : " + DataCenter.isConnected.ToString(), false);
                try
                {
                    // PSUType remembers the model index from the previous connection; a different
                    // positive value means another model is attached, so the shared Profile.cfg
                    // under the common application data folder is deleted before the new index is
                    // stored.
                    int pid_EC = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Power Supply Unit", "PSUType");

                    Log.LibLogWriter("Found iPSUType device ID: 0x" + pid_EC.ToString("X"), false);

                    if ((pid_EC > 0) && (pid_EC != DataCenter.isConnected))
                    {
                        //delete profile
                        string iPath = @"{0}\MSI\PELRAVEL Center\Power Supply Unit\Profile\Profile.cfg";
                        string _iPath = string.Format(iPath, Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
                        if (File.Exists(_iPath))
                        {
                            File.Delete(_iPath);
                        }
                    }
                    CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Power Supply Unit", "PSUType", DataCenter.isConnected, Microsoft.Win32.RegistryValueKind.DWord);
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter("Exception: delete profile : " + ex.ToString(), false);
                }

                // The OCP check branches on DevicePID from CheckDeviceList, while the fan code
                // below branches on isConnected from this method.
                if ((DevicePID == PID_1300WTS) || (DevicePID == PID_1600WTS))
                {
                    // Check PCIE5 OCP Status
                    int loop_Count = 0;
                    bool REDO_FLAG = false;
                    do
                    {
                        API_PSUMonitor.cPSU.OCP_Config_12V2x6 data;
                        if (API_PSUMonitor.cPSU.GET_OCP12V2x6_CONFIG(DevicePID, out data))
                        {
                            REDO_FLAG = true;
                            Log.LibLogWriter(string.Format("12V2x6 OCP IsEnable : {0}", data.IsEnable.ToString()), false);
                        }
                        else
                        {
                            // On failure, data still holds its default from the out parameter, so
                            // the logged IsEnable value does not come from the device.
                            Log.LibLogWriter(string.Format("12V2x6 OCP is failed : {0}", data.IsEnable.ToString()), false);
                        }
                    } while ((loop_Count++ < 5) && (REDO_FLAG == false));
                    if (REDO_FLAG == false)
                    {
                        Log.LibLogWriter(string.Format("ScanDev() => GET_OCP12V2x6_CONFIG : Read failed!"), false);
                    }
                }
                else
                {
                    int count2 = 0;
                    bool REDO_FLAG = false;
                    do
                    {
                        // Multi-rail OCP applies to the three-output models; bOCP keeps its
                        // previous value if all six attempts fail.
                        if (API_PSUMonitor.cPSU.GET_MULTIRAIL_OCP(device_ID[DataCenter.isConnected], out bOCP))
                        {
                            REDO_FLAG = true;
                            Log.LibLogWriter(string.Format("Get PSU OCP IsEnable : {0}", bOCP.ToString()), false);

                        }
                    } while ((count2++ < 5) && (REDO_FLAG == false));
                    if (REDO_FLAG == false)
                    {
                        Log.LibLogWriter(string.Format("ScanDev() => GET_MULTIRAIL_OCP : Read failed!"), false);
                    }
                }
                // A stored fan mode of "3" is pushed to the unit and saved there; any other stored
                // value, or none, means the unit's own fan setting is read back instead.
                if (((Profile_Load("Setting", "FanMode") != string.Empty) && (Profile_Load("Setting", "FanMode") == "3"))) //Profile is Fan mode: customize fan control
                {
                    Log.LibLogWriter("Load profile of Fan setting.", false);
                    Fan_Mode = Convert.ToByte(Profile_Load("Setting", "FanMode"));
                    // With no stored FanModeValue, CustomizeDuty keeps whatever it held before,
                    // which is 0 on the first scan.
                    if (Profile_Load("Setting", "FanModeValue") != string.Empty)
                    {
                        CustomizeDuty = Convert.ToByte(Profile_Load("Setting", "FanModeValue"));
                    }
                    API_PSUMonitor.cPSU.SET_FAN_SETTING(device_ID[DataCenter.isConnected], Fan_Mode, CustomizeDuty);
                    API_PSUMonitor.cPSU.SAVE_SETTING(device_ID[DataCenter.isConnected]);
                }
                else
                {
                    API_PSUMonitor.cPSU.GET_FAN_SETTING(device_ID[DataCenter.isConnected], out Fan_Mode, out CustomizeDuty);
                    Log.LibLogWriter(string.Format("Get device setting >> Fan mode: : {0}", Fan_Mode.ToString()), false);
                }
                // Indices 1 to 3 are the three-output models with the two-value duty read; 4 and 5
                // also return the zero-fan flag, which is mirrored to the registry as the string
                // "1" or "0".
                if (DataCenter.isConnected <= 3)
                {
                    int count2 = 0;
                    bool REDO_FLAG = false;
                    do
                    {
                        if (API_PSUMonitor.cPSU.GET_FAN_DUTY(device_ID[DataCenter.isConnected], out ActualDuty, out CalcDuty))
                        {
                            REDO_FLAG = true;
                        }
                    } while ((count2++ < 5) && (REDO_FLAG == false));
                    if (REDO_FLAG == false)
                    {
                        Log.LibLogWriter(string.Format("ScanDev() => GET_FAN_DUTY : Read failed!"), false);
                    }
                }
                else
                {
                    int count2 = 0;
                    bool REDO_FLAG = false;
                    do
                    {
                        if (API_PSUMonitor.cPSU.GET_FAN_DUTY(device_ID[DataCenter.isConnected], out ActualDuty, out CalcDuty, out SetDuty, out ZeroFanEnable))
                        {
                            REDO_FLAG = true;
                        }
                    } while ((count2++ < 5) && (REDO_FLAG == false));
                    if (REDO_FLAG == true)
                    {
                        if (ZeroFanEnable == true)
                        {
                            CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Power Supply Unit", "ZeroFanMode", "1", Microsoft.Win32.RegistryValueKind.String);
                        }
                        else
                        {
                            CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Power Supply Unit", "ZeroFanMode", "0", Microsoft.Win32.RegistryValueKind.String);
                        }
                    }
                    else
                    {
                        Log.LibLogWriter(string.Format("ScanDev() => PCIE5 GET_FAN_DUTY : Read failed!"), false);
                    }
                }
                bConnected = true;
                Log.LibLogWriter("Start to read PSU info.", false);
                //讀取資料
                if (_timerMonitor != null && !_timerMonitor.Enabled)
                {
                    _timerMonitor.Enabled = true;
                }
                else
                {
                    Log.LibLogWriter("Set timer.", false);
                    SetTimer();
                    _timerMonitor.Enabled = true;
                }
                Log.LibLogWriter("Start to record the profile.", false);
                //讀取紀錄
                Profile_Data = _Profile.RecordRead();
                if (_timerProfile != null && !_timerProfile.Enabled)
                {
                    _timerProfile.Enabled = true;
                }
                else
                {
                    Log.LibLogWriter("Set timer.", false);
                    SetTimer();
                    _timerProfile.Enabled = true;
                }
            }
            else
            {
                StopCleanTimer();
            }

        }


        #endregion

        #region "Property"

        /// <summary>
        /// Marks the unit disconnected and drops both timers, so the next successful ScanDev
        /// creates new ones through SetTimer.
        /// </summary>
        public void StopCleanTimer()
        {
            bConnected = false;
            CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Power Supply Unit", "IsConnected", 99, Microsoft.Win32.RegistryValueKind.DWord);
            if (_timerMonitor != null)
            {
                _timerMonitor.Enabled = false;
                _timerMonitor = null;
                Log.LibLogWriter("Stop Timer Monitor", false);
            }
            if (_timerProfile != null)
            {
                _timerProfile.Enabled = false;
                _timerProfile = null;
                Log.LibLogWriter("Stop Timer Profile", false);
            }
        }

        /// <summary>
        /// Returns the INI value, or an empty string when the profile file is missing or reading
        /// throws; callers treat empty as no stored setting.
        /// </summary>
        public string Profile_Load(string _section, string _key)
        {
            string filepath = string.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Profile\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
            string filename = "Profile.cfg";

            try
            {
                if (!System.IO.File.Exists(filepath + filename))
                {
                    Log.LibLogWriter(@"[Profile] Not found the profile" + filepath + filename, true);
                    Log.LibLogWriter(filepath + filename, true);
                    return string.Empty;
                }

                return ini.IniReadValue(_section, _key);
            }
            catch (Exception _ex)
            {
                Log.LibLogWriter(@"[Profile] LoadProfile fail." + _ex, true);
                return string.Empty;
            }
        }

        #endregion

        #region CoolingWizard
        /// <summary>
        /// Cooling profile store: five slots in sections Profile0 to Profile4 plus a Current
        /// section.
        /// </summary>
        INI iniCW = new INI("Profile_CW.cfg");
        //Cooling wizard funciton.
        public void Profile_CW_Load()
        {
            string filepath = string.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Profile\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
            string filename = "Profile_CW.cfg";
            try
            {
                if (!System.IO.File.Exists(filepath + filename))
                {
                    Log.CWLogWriter("Not found the CW profile " + filepath + filename, true);
                    CWObj_Init();
                    UpdateCWProfile();
                }
                else
                {
                    Log.CWLogWriter("Load CW profile.", false);
                    LoadCWProfile();
                }
            }
            catch (Exception _ex)
            {
                Log.CWLogWriter("Profile_CW_Load fail. " + _ex.Message, true);
            }
        }

        /// <summary>
        /// Builds five slots keyed "0" to "4", each with mode 1 and duty 0x32, and selects slot 0
        /// with the same values.
        /// </summary>
        public void CWObj_Init()
        {
            _ProfileCWObj = new Profile_CW_Obj();
            _ProfileCWObj.dic_profileData = new System.Collections.Generic.Dictionary<string, ProfileData>();
            _ProfileCWObj.currentObj = new CurrentObj();
            for (int i = 0; i < 5; i++)
            {
                ProfileData profileData = new ProfileData();
                profileData.mode = 1;
                profileData.fanDuty = 0x32;
                _ProfileCWObj.dic_profileData.Add(i.ToString(), profileData);
            }
            _ProfileCWObj.currentObj.index = 0;
            _ProfileCWObj.currentObj.mode = 1;
            _ProfileCWObj.currentObj.fanDuty = 0x32;
            Log.CWLogWriter("Set profile obj as default. Mode = 1, Customize duty = 0x32", false);
        }

        /// <summary>
        /// Rebuilds the object from the file. A slot missing either value falls back to mode 1 and
        /// duty 0x32, while a value that does not parse throws to Profile_CW_Load. FanDuty is
        /// stored as hex text, so "1E" parses to 30.
        /// </summary>
        public void LoadCWProfile()
        {
            _ProfileCWObj = new Profile_CW_Obj();
            _ProfileCWObj.dic_profileData = new System.Collections.Generic.Dictionary<string, ProfileData>();
            _ProfileCWObj.currentObj = new CurrentObj();

            string mSection = "";
            string mMode = "";
            string mFanDuty = "";

            //Get the current obj.
            //Profile
            for (int i = 0; i < 5; i++)
            {
                mSection = "Profile" + i.ToString();
                mMode = iniCW.IniReadValue(mSection, "Mode");
                mFanDuty = iniCW.IniReadValue(mSection, "FanDuty");

                if (!string.IsNullOrEmpty(mMode) && !string.IsNullOrEmpty(mFanDuty))
                {
                    ProfileData profileData = new ProfileData();
                    profileData.mode = Convert.ToInt32(mMode);
                    profileData.fanDuty = byte.Parse(mFanDuty, System.Globalization.NumberStyles.HexNumber);

                    _ProfileCWObj.dic_profileData.Add(i.ToString(), profileData);
                }
                else
                {
                    Log.CWLogWriter("The profile(" + i.ToString() + ") format error", true);

                    ProfileData profileData = new ProfileData();
                    profileData.mode = 1;
                    profileData.fanDuty = 0x32;

                    _ProfileCWObj.dic_profileData.Add(i.ToString(), profileData);

                }
            }
            //Current
            if (!string.IsNullOrEmpty(iniCW.IniReadValue("Current", "Index")))
            {
                int _index = Convert.ToInt32(iniCW.IniReadValue("Current", "Index"));
                _ProfileCWObj.currentObj.index = _index;
                _ProfileCWObj.currentObj.mode = _ProfileCWObj.dic_profileData.ElementAt(_index).Value.mode;
                _ProfileCWObj.currentObj.fanDuty = _ProfileCWObj.dic_profileData.ElementAt(_index).Value.fanDuty;
            }
            else
            {
                Log.CWLogWriter("Get index fail.", true);
                _ProfileCWObj.currentObj.index = 0;
                _ProfileCWObj.currentObj.mode = 1;
                _ProfileCWObj.currentObj.fanDuty = 0x32;
                Log.CWLogWriter("Set current profile as deafult. Index = 0, Mode = 1, Customize duty = 0x32", false);

            }
        }

        /// <summary>
        /// Copies the current selection into its slot, then writes all five slots and the Current
        /// section back to the INI file. Assigning through ElementAt(i).Value compiles only because
        /// ProfileData is a class, so the write changes the stored entry.
        /// </summary>
        public void UpdateCWProfile()
        {
            Log.CWLogWriter("Update CW profile", false);
            if (_ProfileCWObj == null || _ProfileCWObj.currentObj == null || _ProfileCWObj.dic_profileData == null)
            {
                Log.CWLogWriter("Profile CW obj is null. Cancel save profile.", true);
                return;
            }

            string mSection = "";
            for (int i = 0; i < 5; i++)
            {
                if (_ProfileCWObj.currentObj.index == i)
                {
                    _ProfileCWObj.dic_profileData.ElementAt(i).Value.mode = _ProfileCWObj.currentObj.mode;
                    _ProfileCWObj.dic_profileData.ElementAt(i).Value.fanDuty = _ProfileCWObj.currentObj.fanDuty;
                }

                mSection = "Profile" + i.ToString();
                //Profile
                iniCW.IniWriteValue(mSection, "Mode", _ProfileCWObj.dic_profileData.ElementAt(i).Value.mode.ToString());
                iniCW.IniWriteValue(mSection, "FanDuty", _ProfileCWObj.dic_profileData.ElementAt(i).Value.fanDuty.ToString("X"));

            }
            iniCW.IniWriteValue("Current", "Index", _ProfileCWObj.currentObj.index.ToString());
            iniCW.IniWriteValue("Current", "Mode", _ProfileCWObj.currentObj.mode.ToString());
            iniCW.IniWriteValue("Current", "FanDuty", _ProfileCWObj.currentObj.fanDuty.ToString("X"));
        }

        #endregion

        //傳送Web UI
        public string Tx_PSU_Setting()
        {
            // Connection, OCP and fan fields as the last scan or tick left them, serialized as one
            // JSON object.
            GetPSUSetting _Setting = new GetPSUSetting()
            {
                _Connected = bConnected,
                _OCP = bOCP,
                _ActualDuty = ActualDuty,
                _CalcDuty = CalcDuty,
                _Fan_Mode = Fan_Mode,
                _CustomizeDuty = CustomizeDuty
            };
            System.Web.Script.Serialization.JavaScriptSerializer _serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            string _text = _serializer.Serialize(_Setting);
            return _text;
        }

        //傳送Web UI
        public string Tx_PSU_Data()
        {
            // _PSU_Data is null until the three-output path has accepted its first nonzero
            // reading.
            GetPSUData _PSU_Data = new GetPSUData()
            {
                _PSU_Data = PSU_DataArray
            };
            System.Web.Script.Serialization.JavaScriptSerializer _serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            string _text = _serializer.Serialize(_PSU_Data);
            return _text;
        }

        public string Tx_PSU_Data_PCIE5()
        {
            System.Web.Script.Serialization.JavaScriptSerializer _serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            // The struct is serialized directly; it holds its default values until the first
            // nonzero five-output reading.
            string _text = _serializer.Serialize(PSU_SendToUIData);
            return _text;
        }

        //傳送Web UI
        public string Tx_PSU_Alert()
        {
            GetPSUAlert _PSU_Alert = new GetPSUAlert()
            {
                _NoAlert = NoAlert,
                _Status = status,
            };
            System.Web.Script.Serialization.JavaScriptSerializer _serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            string _text = _serializer.Serialize(_PSU_Alert);
            return _text;
        }

        public string Tx_PSU_Alert_PCIE5()
        {
            GetPSUAlert_PCIE5 _PSU_Alert = new GetPSUAlert_PCIE5()
            {
                _NoAlert = NoAlert,
                _Status = status,
                _PCIE5_Status = PCIE5_OCP_State,
            };
            System.Web.Script.Serialization.JavaScriptSerializer _serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            string _text = _serializer.Serialize(_PSU_Alert);
            return _text;
        }

        //傳送Web UI
        public string Tx_Profile_Data()
        {
            // The profile JSON is also written to the library log on every call.
            GetProfileData _Profile_Data = new GetProfileData()
            {
                _Profile_Data = Profile_Data
            };
            System.Web.Script.Serialization.JavaScriptSerializer _serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            string _text = _serializer.Serialize(_Profile_Data);
            Log.LibLogWriter("json: " + _text, false);
            return _text;
        }

        //接收Web UI;動作
        public string Tx_SettingFan(string sData)
        {
            // Sets and saves the fan mode, then returns "1" whatever the SDK calls returned;
            // device_ID[isConnected] is index 0 when no unit is connected.
            System.Web.Script.Serialization.JavaScriptSerializer _serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            SettingFan _Setting = _serializer.Deserialize<SettingFan>(sData);
            API_PSUMonitor.cPSU.SET_FAN_SETTING(device_ID[DataCenter.isConnected], _Setting.FanMode, _Setting.FanSpeed);
            API_PSUMonitor.cPSU.SAVE_SETTING(device_ID[DataCenter.isConnected]);
            Log.LibLogWriter("Set fan mode: " + _Setting.FanMode.ToString(), false);
            Log.LibLogWriter("Set fan speed: " + _Setting.FanSpeed.ToString(), false);
            return "1";
        }

        public string Tx_SettingOCP(string sData)
        {
            System.Web.Script.Serialization.JavaScriptSerializer _serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            SettingOCP _Setting = _serializer.Deserialize<SettingOCP>(sData);
            // bOCP changes before the device call, so Tx_PSU_Setting reports the requested value
            // even if the write fails.
            bOCP = _Setting.bOCP;
            Log.LibLogWriter("Set OCP: " + _Setting.bOCP.ToString(), false);
            API_PSUMonitor.cPSU.SET_MULTIRAIL_OCP(device_ID[DataCenter.isConnected], _Setting.bOCP);
            API_PSUMonitor.cPSU.SAVE_SETTING(device_ID[DataCenter.isConnected]);
            return "1";
        }

        public string Tx_SettingZeroFan(string sData)
        {
            System.Web.Script.Serialization.JavaScriptSerializer _serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            SettingZeroFan _Setting = _serializer.Deserialize<SettingZeroFan>(sData);
            bZeroFanMode = _Setting.bZeroFan;
            Log.LibLogWriter("Set ZeroFan On/Off: " + bZeroFanMode.ToString(), false);
            int count = 0;

            // Write, save and read back until the unit reports the requested state; count++ < 3
            // allows four attempts (count 0 through 3). The registry gets the requested value, not
            // the read-back one.
            do
            {
                API_PSUMonitor.cPSU.SET_ZERO_FAN(device_ID[DataCenter.isConnected], _Setting.bZeroFan);
                API_PSUMonitor.cPSU.SAVE_SETTING(device_ID[DataCenter.isConnected]);
                API_PSUMonitor.cPSU.GET_FAN_DUTY(device_ID[DataCenter.isConnected], out ActualDuty, out CalcDuty, out SetDuty, out ZeroFanEnable);
                if (bZeroFanMode == ZeroFanEnable)
                    break;
            } while (count++ < 3);

            if (bZeroFanMode == true)
            {
                CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Power Supply Unit", "ZeroFanMode", "1", Microsoft.Win32.RegistryValueKind.String);
            }
            else
            {
                CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Power Supply Unit", "ZeroFanMode", "0", Microsoft.Win32.RegistryValueKind.String);
            }
            return "1";
        }

        public string Tx_SettingBUZZER_Switch(string sData)
        {
            Log.LibLogWriter("Set BUZZER_Switch mute.", false);
            // sData is not used; the call goes to DevicePID, not device_ID[isConnected].
            API_PSUMonitor.cPSU.SET_BUZZER_Switch(DevicePID);
            return "1";
        }

        /// <summary>Converts a structure to a byte array.</summary>
        /// <param name="obj">The object.</param>
        /// <returns>A byte array.</returns>
        private static byte[] StructureToByteArray(object obj)
        {
            // Marshal.SizeOf gives the unmanaged size including layout padding, so the array
            // matches the native layout, not the managed one; FreeHGlobal in finally releases the
            // buffer even if copying throws.
            int len = Marshal.SizeOf(obj);

            byte[] arr = new byte[len];

            IntPtr ptr = Marshal.AllocHGlobal(len);

            try
            {
                Marshal.StructureToPtr(obj, ptr, true);

                Marshal.Copy(ptr, arr, 0, len);
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }

            return arr;
        }

        // === APIs for 12V-2x6 Alert Monitoring ===

        /// <summary>
        /// Get PSU current data for Utility API
        /// </summary>
        /// <returns></returns>
        public byte[] Tx_PSU_Current_Data()
        {
            // Holding the lock while the header is filled and the struct is marshalled keeps the
            // monitor tick from changing it in between.
            lock (_psuLock)
            {
                // Assign the total length of the struct to the first field of genericData.
                PSU_Current_Data.StructSize = (uint)Marshal.SizeOf(PSU_Current_Data);

                // Assign the Magic Number to the seconds field of genericData.
                PSU_Current_Data.MagicNumber = 0x5053;
                // Version, model index (0 to 5) and a 1/0 connection flag complete the header
                // before the bytes are copied.
                PSU_Current_Data.Version = 0x01;
                PSU_Current_Data.PSUType = (byte)DataCenter.isConnected;
                PSU_Current_Data.ConnectionStatus = (byte)(bConnected ? 1 : 0);
                // Marshal to byte array manually.
                byte[] arr = StructureToByteArray(PSU_Current_Data);

                return arr;
            }
        }

        // === APIs for lookup product info ===

        //修改20230411
        public void CheckTitleName()
        {
            Log.LibLogWriter("Check Title Name.", false);
            
            string strFilePath = String.Format(@"{0}\Data\PowerSupplyData.dat", AppDomain.CurrentDomain.BaseDirectory);

            if (File.Exists(strFilePath))
            {
                string str = File.ReadAllText(strFilePath);
                string[] lines = File.ReadAllLines(String.Format(@"{0}\Data\PowerSupplyData.dat", AppDomain.CurrentDomain.BaseDirectory));

                StringBuilder encryptTitle = new StringBuilder();
                string title = "";
                try
                {
                    foreach (string str1 in lines)
                    {
                        // AppendLine adds line breaks between the lines; Convert.FromBase64String
                        // skips whitespace, so the breaks do not disturb decoding.
                        if (str1 != null)
                            encryptTitle.AppendLine(str1);
                    }

                    //decrypt
                    title = DecryptBase64(encryptTitle.ToString(7, encryptTitle.Length - 7), CryptoKey);
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter("Support list format failed! (1) <" + ex.Message+">", true);
                }
                                               
                // If decryption failed, title is still empty and parsing it throws, which this
                // catch logs.
                try
                {
                    DataCenter.MKT_List = JsonDeserialize<DataCenter.SupportList>(title);
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter("Support list deserialize failed! (2) <" + ex.Message+">", true);
                }                                
            }
            else
            {
                Log.LibLogWriter("Not found PowerSupplyData.dat SDK ver must more then 3.2024.0619.0", false);
            }
        }

        // original json deserialize
        public static T JsonDeserialize<T>(string jsonString)
        {
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(T));
            MemoryStream mStream = new MemoryStream(Encoding.UTF8.GetBytes(jsonString));
            return (T)ser.ReadObject(mStream);
        }

        //json decrypt method

        public static string DecryptBase64(string SourceStr, string CryptoKey)
        {
            string result = "";
            try
            {
                byte[] key;
                byte[] iv;

                using (var cryptoProvider = new AesCryptoServiceProvider())
                using (var md5 = new MD5CryptoServiceProvider())
                using (var sha256 = new SHA256CryptoServiceProvider())
                {
                    key = sha256.ComputeHash(Encoding.UTF8.GetBytes(CryptoKey));
                    iv = md5.ComputeHash(Encoding.UTF8.GetBytes(CryptoKey));

                    cryptoProvider.Key = key;
                    cryptoProvider.IV = iv;
                    byte[] _baseString = Convert.FromBase64String(SourceStr);
                    using (MemoryStream encryptionStream = new MemoryStream())
                    {
                        using (CryptoStream encrypt = new CryptoStream(encryptionStream,
                            cryptoProvider.CreateDecryptor(), CryptoStreamMode.Write))
                        {
                            encrypt.Write(_baseString, 0, _baseString.Length);
                            // FlushFinalBlock decrypts the last block and strips its padding; the
                            // output stream is read only afterwards so the plaintext is complete.
                            encrypt.FlushFinalBlock();
                            result = Encoding.UTF8.GetString(encryptionStream.ToArray());
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return result;
        }
    }
}
