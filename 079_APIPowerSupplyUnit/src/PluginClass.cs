/*
 * Implements the host's IPlugin_SDK for a USB power supply and keeps all shared state in static
 * DataCenter fields. MainEntry checks for ARM64, for an X86 platform type and for an SDK version
 * read from the registry, then builds the C_PSU controller on a thread-pool task. Transfer_Command
 * is the command channel: a USB-change command compares HID hardware IDs with the last list to
 * stop or start the PSU timers, and text commands are routed by keyword to C_PSU formatters. Power
 * and USB events stop the timers or rescan, Release disposes them, and on ARM64 the command, event
 * and release methods return early.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using CS_CommonAPI;

namespace API_Power_Supply_Unit
{
    public class PluginClass : IPlugin_SDK
    {
        #region Add---arm64
        /// <summary>
        /// Machine-type values as IsWow64Process2 reports them; IsArm64 compares against the ARM64
        /// value.
        /// </summary>
        private const ushort IMAGE_FILE_MACHINE_UNKNOWN = 0;
        private const ushort IMAGE_FILE_MACHINE_AMD64 = 0x8664;
        private const ushort IMAGE_FILE_MACHINE_ARM64 = 0xAA64;

        /// <summary>
        /// SetLastError = true lets Marshal.GetLastWin32Error read the failure code after a false
        /// return.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool IsWow64Process2(IntPtr hProcess, out ushort processMachine, out ushort nativeMachine);

        private static bool IsArm64()
        {
            ushort processMachine;
            ushort nativeMachine;

            // Throws a Win32Exception if the call fails; MainEntry catches it and treats the
            // platform as not ARM64.
            var success = IsWow64Process2(Process.GetCurrentProcess().Handle, out processMachine, out nativeMachine);
            if (!success)
            {
                var win32Exception = new Win32Exception(Marshal.GetLastWin32Error());
                throw win32Exception;
            }

            // nativeMachine is the host's architecture, not the process's, so an x86 or x64
            // process running under emulation on ARM64 still gets true.
            return (nativeMachine == IMAGE_FILE_MACHINE_ARM64);
        }
        #endregion
        public int MainEntry()
        {
            try { DataCenter.isArm64 = IsArm64(); }
            catch (Exception ex) { DataCenter.isArm64 = false; Log.LibLogWriter("IsArm64 exception:" + ex.ToString(), false); }
            // On ARM64 no C_PSU is created and the other entry points return early on isArm64, so
            // the plugin stays inert and reports 0.
            if (DataCenter.isArm64) { Log.LibLogWriter("It is ARM64 platform and return.", false); return 0; }
            Log.LibLogWriter("It is x86 / x64 platform.", false);
            // An X86 platform type clears bSupportPlatform and returns 0 before any registry read;
            // any other type, or no PlatformInfo yet, sets it true and goes on.
            if ((object)CS_CommonAPI.DataCenter.PlatformInfo != null && CS_CommonAPI.DataCenter.PlatformInfo.PlatformType == Enum_Platform.X86) { DataCenter.bSupportPlatform = false; return 0; }
            DataCenter.bSupportPlatform = true;
            try
            {
                // Reads the SDK Version string from HKLM through the 32-bit registry view, so on
                // 64-bit Windows it comes from the WOW6432Node branch; null means the key or value
                // is missing or the read failed.
                object _result_RegValue = RegistryReadValue(RegistryHive.LocalMachine, DataCenter.PlatformInfo.Path_Reg_Root + @"\Component\SDK", "Version", RegistryView.Registry32);
                if (_result_RegValue != null)
                {
                    string _get_Reg_SDKVer = (string)_result_RegValue;
                    DataCenter.SDKVersion = new Version(_get_Reg_SDKVer);
                    Log.LibLogWriter(string.Format("SDK version is {0}", _get_Reg_SDKVer), false);
                    // Version compares major, minor, build and revision in turn: 3.2021.1020.0
                    // passes, 3.2021.930.0 fails because 930 < 1020, and a failing version returns
                    // 0 without creating C_PSU.
                    if (DataCenter.SDKVersion != null && DataCenter.SDKVersion >= new Version("3.2021.1020.00"))
                    {
                        try
                        {
                            // C_PSU is built on a thread-pool thread and MainEntry does not wait
                            // for it, so DataCenter._C_PSU can still be null when commands or
                            // events arrive; every use in this class checks for null first.
                            Task.Run(() => { DataCenter._C_PSU = new C_PSU(); });
                        }
                        catch (Exception _e_in)
                        {
                            Log.LibLogWriter("C_PSU class exception: " + _e_in.ToString(), false);
                        }
                    }
                    else
                        return 0;
                }
                else
                {
                    Log.LibLogWriter("SDK version at least over 3.21.1020.00", false);
                    return 0;
                }
            }
            catch (Exception ex)
            {
                // Failures such as an unparsable version string or a non-string registry value are
                // logged with the stack trace and fall through to return 1.
                Log.LibLogWriter(string.Format("SDK version get failed! {0}", ex.StackTrace), true);
            }
            return 1;
        }

        /// <summary>
        /// The host-assigned ID is kept in DataCenter, where ComponentName and DisplayName also
        /// read their values.
        /// </summary>
        public void ComponentID(int ID)
        {
            DataCenter.ComponentID = ID;
        }

        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }

        public string[] DisplayName()
        {
            return DataCenter.DisplayName;
        }

        /// <summary>
        /// Opens the hive in the given view, then the subkey read-only, and returns the raw value
        /// object; any exception is swallowed, so null covers a missing key, a missing value and an
        /// access failure alike.
        /// </summary>
        public static object RegistryReadValue(RegistryHive hKey, string sRegPath, string sValueName, RegistryView hKeyView = RegistryView.Registry32)
        {
            try
            {
                RegistryKey _regValue;
                _regValue = RegistryKey.OpenBaseKey(hKey, hKeyView);
                _regValue = _regValue.OpenSubKey(sRegPath, false);
                if (_regValue != null)
                    return _regValue.GetValue(sValueName);
            }
            catch (Exception)
            {
            }

            return null;
        }

        public void Release()
        {
            try
            {
                if (DataCenter.isArm64) { return; }

                if (DataCenter._C_PSU != null)
                {
                    // Each timer is stopped, unhooked, disposed and set to null; the null is what
                    // makes the USB-change path in Transfer_Command treat the timers as absent and
                    // call SetTimer again. Unhooking with a new delegate works because delegates
                    // compare equal by target and method.
                    if (DataCenter._C_PSU._timerMonitor != null)
                    {
                        DataCenter._C_PSU._timerMonitor.Stop();
                        DataCenter._C_PSU._timerMonitor.Elapsed -= new System.Timers.ElapsedEventHandler(DataCenter._C_PSU._timerMonitor_Tick);
                        DataCenter._C_PSU._timerMonitor.Dispose();
                        DataCenter._C_PSU._timerMonitor = null;
                    }
                    if (DataCenter._C_PSU._timerProfile != null)
                    {
                        DataCenter._C_PSU._timerProfile.Stop();
                        DataCenter._C_PSU._timerProfile.Elapsed -= new System.Timers.ElapsedEventHandler(DataCenter._C_PSU._timerProfile_Tick);
                        DataCenter._C_PSU._timerProfile.Dispose();
                        DataCenter._C_PSU._timerProfile = null;
                    }
                    Log.LibLogWriter("*****PluginClass Release() : 1 *****", false);
                }
                else
                {
                    Log.LibLogWriter("***** PluginClass Release() : 0  => DataCenter._C_PSU == null ****", false);
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("***** PluginClass Release() exception: " + ex.ToString(), false);
            }
        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            // MainEntry's platform-type test and registry path and the HID list read on USB-change
            // commands all come from PlatformInfo, so it needs to arrive before those run; on
            // ARM64 it is not stored.
            if (DataCenter.isArm64) { return; }

            DataCenter.PlatformInfo = PlatformInfo;
        }

        public byte[] Transfer_Command(byte[] SourceData)
        {
            // ARM64 answers every command with ASCII "1", the same reply used below when no
            // handler produced one.
            if (DataCenter.isArm64) { return System.Text.Encoding.ASCII.GetBytes("1"); }
            if (Encoding.UTF8.GetString(SourceData).Split(',').Length > 0)
            {
                string _SourceCMD = Encoding.UTF8.GetString(SourceData);
                // The USB-change command is matched on its bytes against CMD_USB_DeviceChange, the
                // rest by IndexOf in the order below, with the first keyword found anywhere in the
                // text winning; a new keyword that contains an earlier one, or arguments that
                // contain one, would go to the earlier branch.
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_USB_DeviceChange) == 0)
                {
                    Log.LibLogWriter("***** USB Change Event *****", false);
                    // Rebuilds the list from PlatformInfo, keeping only hardware IDs that contain
                    // HID\, to compare with the list saved on the previous change.
                    USB_HardwareID_New.Clear();
                    foreach (var _info in DataCenter.PlatformInfo.HIDInfo)
                    {
                        if (_info.HardwareID.Contains("HID\\"))
                        {
                            this.USB_HardwareID_New.Add(_info.HardwareID);
                        }
                    }
                    // Except gives set differences: with previous {A, B} and new {B, C}, A lands
                    // in the remove list and C in the add list.
                    IEnumerable<string> _diffDevices_Remove = DataCenter.list_CurrentDevice.Except(this.USB_HardwareID_New);
                    IEnumerable<string> _diffDevices_Add = this.USB_HardwareID_New.Except(DataCenter.list_CurrentDevice);
                    List<string> _list_Remove = _diffDevices_Remove.ToList();
                    List<string> _list_Add = _diffDevices_Add.ToList();
                    if (_list_Remove.Count > 0)
                    {
                        Log.LibLogWriter("Recive command >> DeletionEvent.", false);
                        if (DataCenter.MKT_List != null)
                        {
                            for (int i = 0; i < DataCenter.MKT_List.models.Count; i++)
                            {
                                // A removal counts as a PSU if any removed ID contains a model pid
                                // from MKT_List; the first match ends the loop, so one matching
                                // model is enough.
                                if (_list_Remove.FindIndex(x => x.Contains(DataCenter.MKT_List.models.ElementAt(i).pid)) > -1)
                                {
                                    // Timers are stopped only when both exist, but isConnected is
                                    // reset to 0 on any matching removal.
                                    if (DataCenter._C_PSU != null)
                                        if (DataCenter._C_PSU._timerMonitor != null && DataCenter._C_PSU._timerProfile != null)
                                        {
                                            DataCenter._C_PSU.bFoundDevice = false;
                                            DataCenter._C_PSU.StopCleanTimer();
                                        }
                                    DataCenter.isConnected = 0;
                                    Log.LibLogWriter(">> Remove PSU.", false);
                                    break;
                                }
                            }
                        }
                    }
                    if (_list_Add.Count > 0)
                    {
                        Log.LibLogWriter("Recive command >> CreationEvent.", false);
                        if (DataCenter.MKT_List != null)
                        {
                            for (int i = 0; i < DataCenter.MKT_List.models.Count; i++)
                            {
                                if (_list_Add.FindIndex(x => x.Contains(DataCenter.MKT_List.models.ElementAt(i).pid)) > -1)
                                {

                                    if (DataCenter._C_PSU == null)
                                    {
                                        DataCenter._C_PSU = new C_PSU();
                                    }
                                    else
                                        if (DataCenter.SDKVersion != null && DataCenter.SDKVersion >= new Version("3.2021.1020.00"))
                                        {
                                            // A missing monitor timer means the timers were never
                                            // set up or were released, so the order is: flag the
                                            // device found, create the timers, scan, then load the
                                            // profile; otherwise only a rescan is done.
                                            if (DataCenter._C_PSU._timerMonitor == null)
                                            {
                                                DataCenter._C_PSU.bFoundDevice = true;
                                                Log.LibLogWriter("Init Timer.", false);
                                                DataCenter._C_PSU.SetTimer();
                                                DataCenter._C_PSU.ScanDev();
                                                DataCenter._C_PSU.Profile_CW_Load();
                                            }
                                            else
                                            {
                                                Log.LibLogWriter("Alread inited Timer.", false);
                                                DataCenter._C_PSU.ScanDev();
                                            }
                                        }
                                        else
                                        {
                                            Log.LibLogWriter("SDK version at least over 3.21.1020.00", false);
                                        }
                                    Log.LibLogWriter(">> Plug in PSU.", false);
                                    break;
                                }
                            }
                        }
                    }
                    // This check runs whether or not either diff matched a PSU, so any USB change
                    // that finds a PSU flagged as found but without a monitor timer sets the
                    // timers up again and rescans.
                    if (DataCenter._C_PSU != null && DataCenter._C_PSU.bFoundDevice && DataCenter._C_PSU._timerMonitor == null
                        && DataCenter.SDKVersion != null && DataCenter.SDKVersion >= new Version("3.2021.1020.00"))
                    {
                        DataCenter._C_PSU.SetTimer();
                        DataCenter._C_PSU.ScanDev();
                    }
                    // The new IDs are copied with ToList because USB_HardwareID_New is cleared at
                    // the start of the next USB change; keeping it by reference would empty the
                    // saved list as well.
                    DataCenter.list_CurrentDevice.Clear();
                    DataCenter.list_CurrentDevice = this.USB_HardwareID_New.ToList();
                    Log.LibLogWriter("Update current USB device list.", false);
                }
                else if (_SourceCMD.IndexOf("GetPSUSetting") >= 0)
                {
                    if (DataCenter._C_PSU != null)
                    {
                        if (!DataCenter._C_PSU.bConnected) { return System.Text.Encoding.ASCII.GetBytes("Not connected device"); }
                        // The fan mode and customize duty are read from the device into C_PSU's
                        // own fields, using device_ID indexed by DataCenter.isConnected, so
                        // Tx_PSU_Setting formats fresh values.
                        API_PSUMonitor.cPSU.GET_FAN_SETTING(DataCenter._C_PSU.device_ID[DataCenter.isConnected], out DataCenter._C_PSU.Fan_Mode, out DataCenter._C_PSU.CustomizeDuty);
                        return System.Text.Encoding.ASCII.GetBytes(DataCenter._C_PSU.Tx_PSU_Setting());
                    }
                }
                else if (_SourceCMD.IndexOf("GetPSUData") >= 0)
                {
                    // These queries return the ASCII bytes of the text C_PSU builds; with no C_PSU
                    // they fall through to "1".
                    if (DataCenter._C_PSU != null)
                    {
                        return System.Text.Encoding.ASCII.GetBytes(DataCenter._C_PSU.Tx_PSU_Data());
                    }
                }
                else if (_SourceCMD.IndexOf("GetPSUAlert") >= 0)
                {
                    if (DataCenter._C_PSU != null)
                    {
                        return System.Text.Encoding.ASCII.GetBytes(DataCenter._C_PSU.Tx_PSU_Alert());
                    }
                }
                else if (_SourceCMD.IndexOf("GetPSUPCIE5Data") >= 0)
                {
                    if (DataCenter._C_PSU != null)
                    {
                        return System.Text.Encoding.ASCII.GetBytes(DataCenter._C_PSU.Tx_PSU_Data_PCIE5());
                    }
                }
                else if (_SourceCMD.IndexOf("GetPSUPCIE5Alert") >= 0)
                {
                    if (DataCenter._C_PSU != null)
                    {
                        return System.Text.Encoding.ASCII.GetBytes(DataCenter._C_PSU.Tx_PSU_Alert_PCIE5());
                    }
                }
                else if (_SourceCMD.IndexOf("GetProfileData") >= 0)
                {
                    if (DataCenter._C_PSU != null)
                    {
                        return System.Text.Encoding.ASCII.GetBytes(DataCenter._C_PSU.Tx_Profile_Data());
                    }
                }
                else if (_SourceCMD.IndexOf("FanMode") >= 0)
                {
                    if (DataCenter._C_PSU != null)
                    {
                        // Setting commands hand the whole command text to C_PSU and reply with
                        // that method's text in ASCII.
                        return System.Text.Encoding.ASCII.GetBytes(DataCenter._C_PSU.Tx_SettingFan(_SourceCMD));
                    }
                }
                else if (_SourceCMD.IndexOf("OCP") >= 0)
                {
                    if (DataCenter._C_PSU != null)
                    {
                        return System.Text.Encoding.ASCII.GetBytes(DataCenter._C_PSU.Tx_SettingOCP(_SourceCMD));
                    }
                }
                else if (_SourceCMD.IndexOf("Connected") >= 0)
                {
                    if (DataCenter._C_PSU != null)
                    {
                        Log.LibLogWriter("Connect status: " + DataCenter.isConnected, false);
                        // Unlike the other replies this is the value itself as one byte, so 1 is
                        // sent as 0x01, while the no-C_PSU case sends the ASCII character "0"
                        // (0x30).
                        return new byte[] { Convert.ToByte(DataCenter.isConnected) };
                    }
                    else
                        return System.Text.Encoding.ASCII.GetBytes("0");
                }
                else if (_SourceCMD.IndexOf("ZeroFan") >= 0)
                {
                    if (DataCenter._C_PSU != null)
                    {
                        return System.Text.Encoding.ASCII.GetBytes(DataCenter._C_PSU.Tx_SettingZeroFan(_SourceCMD));
                    }
                }
                else if (_SourceCMD.IndexOf("BUZZER_Mute") >= 0)
                {
                    if (DataCenter._C_PSU != null)
                    {
                        return System.Text.Encoding.ASCII.GetBytes(DataCenter._C_PSU.Tx_SettingBUZZER_Switch(_SourceCMD));
                    }
                }
                else if (_SourceCMD.IndexOf("GetPSUCurrentData") >= 0)
                {
                    if (DataCenter._C_PSU != null)
                    {
                        // The one branch that passes C_PSU's bytes straight through with no ASCII
                        // encoding.
                        return DataCenter._C_PSU.Tx_PSU_Current_Data();
                    }
                }
                else
                    return C_Feedback.DataResponse(SourceData);
            }
            // Reached after the USB-change branch finishes or when a matched keyword finds no
            // C_PSU; unknown commands return earlier through C_Feedback.DataResponse, and
            // GetPSUSetting with a disconnected device returns "Not connected device".
            return System.Text.Encoding.ASCII.GetBytes("1");
        }

        public void Transfer_ToAPI(CommandHandler FeedBackHandler)
        {
            
        }

        /// <summary>
        /// Scratch list of HID hardware IDs, rebuilt on each USB-change command and copied into
        /// DataCenter.list_CurrentDevice at its end.
        /// </summary>
        List<string> USB_HardwareID_New = new List<string>();

        /// <summary>
        /// Any USB arrival or removal, whatever its type or device ID, stops the PSU timers when
        /// both exist; setting them up again is left to the USB-change command path in
        /// Transfer_Command.
        /// </summary>
        public void USB_Event_Arrived(USBEventType EventType, string DeviceID)
        {
            if (DataCenter.isArm64) { return; }

            if (DataCenter._C_PSU != null)
                if (DataCenter._C_PSU._timerMonitor != null && DataCenter._C_PSU._timerProfile != null)
                {
                    DataCenter._C_PSU.StopCleanTimer();
                }
        }

        public void Power_Event_Arrived(PowerEventType EventType)
        {
            if (DataCenter.isArm64) { return; }

            Log.LibLogWriter("************************************************", false);
            // Resume rescans; on success ScanDev rebuilds and starts the timers that the suspend
            // branch stopped.
            if (EventType == PowerEventType.ResumeFromSuspend || EventType == PowerEventType.ResumeAutomatic)
            {
                Log.LibLogWriter("ResumeFromSuspend", false);
                if (DataCenter._C_PSU != null)
                {
                    DataCenter._C_PSU.ScanDev();
                }
            }
            else if (EventType == PowerEventType.Suspend)
            {
                Log.LibLogWriter("PBT_APMSUSPEND", false);
                if (DataCenter._C_PSU != null)
                {
                    // Timers are stopped on suspend only when both exist; other event types only
                    // write the separator lines.
                    if (DataCenter._C_PSU._timerMonitor != null && DataCenter._C_PSU._timerProfile != null)
                        DataCenter._C_PSU.StopCleanTimer();
                }

            }
            Log.LibLogWriter("************************************************", false);
        }

        /// <summary>
        /// ProcessChange, SESSIONCHANGE and DisplaySettingsChanged take no action, so process,
        /// session and display events never touch the PSU timers or DataCenter state.
        /// </summary>
        public void ProcessChange(string Type, string Process_Name, int Process_ID)
        {

        }

        public void SESSIONCHANGE(WTSSESSION_CHANGE WTSSESSION)
        {
            if (WTSSESSION != WTSSESSION_CHANGE.WTS_SESSION_LOGON)
            {

            }
        }

        public void DisplaySettingsChanged(List<Struct_MonitorInfo> List_MonitorInfo)
        {

        }
    }
}
