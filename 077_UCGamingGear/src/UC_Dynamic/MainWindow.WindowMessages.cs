/*
 * Handles Win32 window messages for the gaming-gear control and applies them to device state
 * shared through DataCenter and MainWindow fields. WndProc zeroes the DataCenter and headset
 * IntLoop values at session end. For the listed 0x0D22 devices it turns raw input reports into
 * profile, DPI, reset and power changes. On display power changes it moves wireless dongles into
 * or out of power saving and removes or re-registers their raw input. LowBatteryCurrentDevice acts
 * as a small state machine: a hardware id, the same id with "-Sleep" while its raw input is
 * removed, or empty. The remaining methods resend DPI data after resume, show the firmware-update
 * prompt, and wait for an updater run before reporting completion and deleting the update folder.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Threading;
using System.Windows.Threading;
using System.IO;
using System.Diagnostics;
using Newtonsoft.Json;
using System.Linq;
using CS_CommonAPI;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Input;
using Microsoft.Win32;

namespace UC_Dynamic
{
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// The signature matches the WPF HwndSourceHook delegate. It always returns IntPtr.Zero and
        /// never sets handled, so every message, including the ones acted on here, still goes on to
        /// default processing.
        /// </summary>
        public IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // On session end it only logs and sets IntLoop to 0 on DataCenter and, when one
            // exists, on the GH50W headset object. Because handled stays false, Windows still gets
            // the default answer to the query.
            if (msg == 0x0011 /*WM_QUERYENDSESSION*/)
            {
                WriteLog("System Power Off!");
                DataCenter.IntLoop = 0;
                if (Device_Headset_GH50W != null)
                    Device_Headset_GH50W.IntLoop = 0;
            }
            else if (msg != 0x0218 /*WM_POWERBROADCAST*/)
            {
                // Any exception in report handling, such as a null device or form object, is
                // caught and logged so it does not escape into message dispatch.
                try
                {
                    // The block runs only while one of these five hardware ids appears in
                    // DeviceList. Otherwise the message passes through untouched.
                    if (DeviceList.Contains("VID_0D22&PID_0D60") || DeviceList.Contains("VID_0D22&PID_0D7C") || DeviceList.Contains("VID_0D22&PID_0D70") || DeviceList.Contains("VID_0D22&PID_0D7A") || DeviceList.Contains("VID_0D22&PID_0D7B"))
                    {
                        // Reports are decoded here only when IcPELRAVELDll.dll is missing from
                        // both the update folder and PELRAVEL\OneDC\SUtility on the system drive.
                        // Path.GetPathRoot of the System folder yields a root such as "C:\". If
                        // either copy exists, control goes to the GM6070UpdateStart check instead.
                        if (!File.Exists(FWUpdateFolder + "IcPELRAVELDll.dll") && !File.Exists(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + @"PELRAVEL\OneDC\SUtility\IcPELRAVELDll.dll"))
                        {
                            if (msg == WM_INPUT)
                            {
                                // The registry value is reread on every WM_INPUT. If the
                                // LiveUpdate string mentions GM70 or GM60, the report is ignored
                                // entirely.
                                Reg_LiveUpdateRelease = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Gaming Gear", "LiveUpdate");
                                if (!Reg_LiveUpdateRelease.Contains("GM70") && !Reg_LiveUpdateRelease.Contains("GM60"))
                                {
                                    // processInfoReport receives lParam, the raw input handle, and
                                    // returns zero when there is nothing to act on. Otherwise six
                                    // bytes are copied out: byte 0 selects the action and byte 1
                                    // carries its value.
                                    IntPtr resPtr = Class_Mouse_GM6070.processInfoReport(0, lParam);
                                    if (resPtr != IntPtr.Zero)
                                    {
                                        byte[] res = new byte[6];
                                        Marshal.Copy(resPtr, res, 0, 6);
                                        // A pending bReset is consumed exactly once and overrides
                                        // the report code with 0xAA. The first report after a
                                        // reset therefore triggers a reload whatever it actually
                                        // contained.
                                        if (DataCenter._MainWindow.Device_Mouse_GM6070.bReset)
                                        {
                                            DataCenter._MainWindow.Device_Mouse_GM6070.bReset = false;
                                            res[0] = 0xAA;
                                        }
                                        if (DataCenter._GM6070 != null)
                                        {
                                            switch (res[0])
                                            {
                                                // Byte 1 is used directly as the item index. For
                                                // example, the report {A2, 02, ...} selects the
                                                // third profile entry.
                                                case 0xA2:
                                                    if (DataCenter._GM6070.ComboBox_Profile != null)
                                                        DataCenter._GM6070.ComboBox_Profile.SelectedIndex = res[1];
                                                    break;
                                                // Same scheme as the profile case. For example, {A3,
                                                // 01, ...} selects the second entry of the DPI
                                                // switch box.
                                                case 0xA3:
                                                    if (DataCenter._GM6070.ComboBox_DPISwitch != null)
                                                        DataCenter._GM6070.ComboBox_DPISwitch.SelectedIndex = res[1];
                                                    break;
                                                case 0xAA:
                                                    // Calls processDeviceConnectionChanged with 0x8000
                                                    // and 0, then makes the GM6070 form reload its data.
                                                    Class_Mouse_GM6070.processDeviceConnectionChanged((IntPtr)0x8000, 0);
                                                    DataCenter._GM6070.ReloadData();
                                                    break;
                                                case 0xAC:
                                                    // Byte 1 values 1 or 3 mean power on, and 0 or 2
                                                    // mean power off. Any other value leaves bPowerOn as
                                                    // it was.
                                                    if (res[1] == 0x01 || res[1] == 0x03)
                                                        DataCenter._MainWindow.Device_Mouse_GM6070.bPowerOn = true;
                                                    else if (res[1] == 0x00 || res[1] == 0x02)
                                                        DataCenter._MainWindow.Device_Mouse_GM6070.bPowerOn = false;
                                                    // A full USB rescan runs only when the power state
                                                    // differs from the last one seen. For example, with
                                                    // GM6070_Power false, {AC, 01} flips it to true and
                                                    // rescans. A following {AC, 03} keeps it true and
                                                    // does nothing.
                                                    if (GM6070_Power != DataCenter._MainWindow.Device_Mouse_GM6070.bPowerOn)
                                                    {
                                                        GM6070_Power = DataCenter._MainWindow.Device_Mouse_GM6070.bPowerOn;
                                                        DetectAllUsbDevice();
                                                    }
                                                    break;
                                                default:
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (lParam == GM6070UpdateStart)
                        {
                            // Reached when an IcPELRAVELDll.dll copy exists. A message of any id
                            // whose lParam equals GM6070UpdateStart makes the window thread block
                            // until every running GGDFWUpdate process exits, and no messages are
                            // pumped meanwhile.
                            Process[] GM6070Update = Process.GetProcessesByName("GGDFWUpdate");
                            foreach (Process GM6070 in GM6070Update)
                            {
                                GM6070.WaitForExit();
                            }
                        }
                    }
                }
                catch
                {
                    // The message names the GM60/GM70 path, but this log line also covers any
                    // failure in the GM6070UpdateStart wait.
                    WriteLog("GM60/GM70 Warn!");
                }
            }
            else if (msg == 0x0218 /*WM_POWERBROADCAST*/)
            {
                try
                {
                    // wParam holds the power event type. Only 0x8013 (PBT_POWERSETTINGCHANGE)
                    // carries a POWERBROADCAST_SETTING, so every other event returns straight
                    // away.
                    int evtype = wParam.ToInt32();

                    if (evtype != 0x8013)
                        return IntPtr.Zero;

                    IntPtr data = lParam;
                    // lParam points to the setting block. Data is the console display state: 0
                    // means off and 1 means on. Any other value, such as 2 for dimmed, matches
                    // neither branch below and changes nothing.
                    POWERBROADCAST_SETTING s = (POWERBROADCAST_SETTING)Marshal.PtrToStructure(data, typeof(POWERBROADCAST_SETTING));

                    if (s.PowerSetting == GUID_CONSOLE_DISPLAY_STATE)
                    {
                        // There are two policies. While a process named LEDKeeper2 runs, this side
                        // only updates flags, the UI and raw input registration, and never calls
                        // SetPowerSaving_In or SetPowerSaving_Out. Without it, the else branch
                        // also drives those calls.
                        if (Process.GetProcessesByName("LEDKeeper2").Length > 0)
                        {
                            // Here the device is picked by presence in DeviceList, and the first
                            // match wins in the order GM51W, GM41W, GM31W.
                            if (s.Data == 0)
                            {//Power Off
                                if (DeviceList.Contains("VID_0DB0&PID_0D5B") || DeviceList.Contains("VID_0DB0&PID_0D5C"))
                                {//GM51W
                                    WriteLog("Monitor Sleep - GM51W - Control by ML");
                                    DataCenter.PowerSavingMode_GM51W = true;
                                    // The UI is reset only when the GM51W dongle is the device on
                                    // screen. Dispatcher.Invoke runs the block synchronously on
                                    // the UI thread. The block shows the description grid when its
                                    // Tag is "1", empties Canvas_Main, hides the popup and sets
                                    // DeviceType to Error.
                                    if (DataCenter._MainWindow.DeviceType == EnumDeviceType.Mouse && DataCenter._MainWindow.MouseType == EnumMouseType.GM51W_Dongle)
                                    {
                                        DataCenter._MainWindow.Dispatcher.Invoke(new Action(delegate
                                        {
                                            if (DataCenter._MainWindow.Grid_Gear_Description.Tag.ToString().Equals("1"))
                                            {
                                                DataCenter._MainWindow.Grid_Gear_Description.Visibility = Visibility.Visible;
                                            }
                                            DataCenter._MainWindow.Canvas_Main.Children.Clear();
                                            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
                                            DataCenter._MainWindow.DeviceType = EnumDeviceType.Error;
                                        }));
                                    }

                                    // The raw input registration is removed only while this dongle
                                    // is the tracked low-battery device. rid[0] is rebuilt as a
                                    // fresh struct so Target is zero, which Windows requires for a
                                    // REMOVE registration. The "-Sleep" suffix tells the wake
                                    // branch to register it again. Example: "VID_0DB0&PID_0D5C"
                                    // becomes "VID_0DB0&PID_0D5C-Sleep".
                                    if (LowBatteryCurrentDevice == "VID_0DB0&PID_0D5C")
                                    {
                                        _RDS.rid[0] = new RawInputDeviceStruct.RawInputDevice();
                                        _RDS.rid[0].UsagePage = RawInputDeviceStruct.HidUsagePage.VENDORDEFINED;
                                        _RDS.rid[0].Usage = RawInputDeviceStruct.HidUsage.SystemControl;
                                        _RDS.rid[0].Flags = RawInputDeviceStruct.RawInputDeviceFlags.REMOVE;
                                        RawInputDeviceStruct.RegisterRawInputDevices(_RDS.rid, (uint)_RDS.rid.Length, (uint)Marshal.SizeOf(_RDS.rid[0]));
                                        LowBatteryCurrentDevice = "VID_0DB0&PID_0D5C-Sleep";
                                        WriteLog("Remove RegisterRawInputDevices GM51W");
                                    }
                                }
                                else if (DeviceList.Contains("VID_0DB0&PID_0D4B") || DeviceList.Contains("VID_0DB0&PID_0D4C"))
                                {//GM41W
                                    WriteLog("Monitor Sleep - GM41W - Control by ML");
                                    // This is the GM41W counterpart, using the 0xFF40 vendor page
                                    // with Keyboard usage. It leaves PowerSavingMode flags and the
                                    // UI alone.
                                    if (LowBatteryCurrentDevice == "VID_0DB0&PID_0D4C")
                                    {
                                        _RDS.rid[0] = new RawInputDeviceStruct.RawInputDevice();
                                        _RDS.rid[0].UsagePage = RawInputDeviceStruct.HidUsagePage.VENDORDEFINED_0XFF40;
                                        _RDS.rid[0].Usage = RawInputDeviceStruct.HidUsage.Keyboard;
                                        _RDS.rid[0].Flags = RawInputDeviceStruct.RawInputDeviceFlags.REMOVE;
                                        RawInputDeviceStruct.RegisterRawInputDevices(_RDS.rid, (uint)_RDS.rid.Length, (uint)Marshal.SizeOf(_RDS.rid[0]));
                                        LowBatteryCurrentDevice = "VID_0DB0&PID_0D4C-Sleep";
                                        WriteLog("Remove RegisterRawInputDevices GM41W");
                                    }
                                }
                                else if (DeviceList.Contains("VID_0DB0&PID_0D3B") || DeviceList.Contains("VID_0DB0&PID_0D3C"))
                                {//GM31W
                                    WriteLog("Monitor Sleep - GM31W - Control by ML");
                                    // GM31W sets only its power-saving flag and resets the UI. No
                                    // raw input registration is touched for it.
                                    DataCenter.PowerSavingMode_GM31W = true;
                                    if (DataCenter._MainWindow.DeviceType == EnumDeviceType.Mouse && DataCenter._MainWindow.MouseType == EnumMouseType.GM31W_Dongle)
                                    {
                                        DataCenter._MainWindow.Dispatcher.Invoke(new Action(delegate
                                        {
                                            if (DataCenter._MainWindow.Grid_Gear_Description.Tag.ToString().Equals("1"))
                                            {
                                                DataCenter._MainWindow.Grid_Gear_Description.Visibility = Visibility.Visible;
                                            }
                                            DataCenter._MainWindow.Canvas_Main.Children.Clear();
                                            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
                                            DataCenter._MainWindow.DeviceType = EnumDeviceType.Error;
                                        }));
                                    }
                                }
                            }
                            else if (s.Data == 1)
                            {//Power On
                                // Both power-saving flags are cleared on wake, whichever device
                                // went to sleep.
                                WriteLog("Monitor Wake up - Control by ML");
                                DataCenter.PowerSavingMode_GM31W = false;
                                DataCenter.PowerSavingMode_GM51W = false;
                                // The device is re-registered only if it was put to sleep and is
                                // still listed. LBOSD_Hwnd is filled lazily from the application
                                // main window. INPUTSINK with that target lets the window receive
                                // the input even when it is not in the foreground. The id then
                                // loses its "-Sleep" suffix.
                                if (LowBatteryCurrentDevice == "VID_0DB0&PID_0D5C-Sleep" && DeviceList.Contains("VID_0DB0&PID_0D5C"))
                                {
                                    if (LBOSD_Hwnd == IntPtr.Zero)
                                        LBOSD_Hwnd = new WindowInteropHelper(Application.Current.MainWindow).Handle;
                                    _RDS.rid[0].UsagePage = RawInputDeviceStruct.HidUsagePage.VENDORDEFINED;
                                    _RDS.rid[0].Usage = RawInputDeviceStruct.HidUsage.SystemControl;
                                    _RDS.rid[0].Flags = RawInputDeviceStruct.RawInputDeviceFlags.INPUTSINK;
                                    _RDS.rid[0].Target = LBOSD_Hwnd;
                                    RawInputDeviceStruct.RegisterRawInputDevices(_RDS.rid, (uint)_RDS.rid.Length, (uint)Marshal.SizeOf(_RDS.rid[0]));
                                    LowBatteryCurrentDevice = "VID_0DB0&PID_0D5C";
                                    WriteLog("Re-add RegisterRawInputDevices GM51W");
                                }
                                else if (LowBatteryCurrentDevice == "VID_0DB0&PID_0D4C-Sleep" && DeviceList.Contains("VID_0DB0&PID_0D4C") && !DeviceList.Contains("VID_0DB0&PID_0D5C"))
                                {
                                    // GM41W is restored only when the GM51W dongle is absent. With
                                    // both present, only the GM51W state is kept in
                                    // LowBatteryCurrentDevice.
                                    if (LBOSD_Hwnd == IntPtr.Zero)
                                        LBOSD_Hwnd = new WindowInteropHelper(Application.Current.MainWindow).Handle;
                                    _RDS.rid[0].UsagePage = RawInputDeviceStruct.HidUsagePage.VENDORDEFINED_0XFF40;
                                    _RDS.rid[0].Usage = RawInputDeviceStruct.HidUsage.Keyboard;
                                    _RDS.rid[0].Flags = RawInputDeviceStruct.RawInputDeviceFlags.INPUTSINK;
                                    _RDS.rid[0].Target = LBOSD_Hwnd;
                                    RawInputDeviceStruct.RegisterRawInputDevices(_RDS.rid, (uint)_RDS.rid.Length, (uint)Marshal.SizeOf(_RDS.rid[0]));
                                    LowBatteryCurrentDevice = "VID_0DB0&PID_0D4C";
                                    WriteLog("Re-add RegisterRawInputDevices GM41W");
                                }
                                else if (LowBatteryCurrentDevice == "VID_0DB0&PID_0D5C" && !DeviceList.Contains("VID_0DB0&PID_0D5C"))
                                {
                                    // A tracked id whose device is no longer in DeviceList is
                                    // reset to empty, so no later sleep tries to remove it.
                                    LowBatteryCurrentDevice = "";
                                }
                                else if (LowBatteryCurrentDevice == "VID_0DB0&PID_0D4C" && !DeviceList.Contains("VID_0DB0&PID_0D4C"))
                                {
                                    LowBatteryCurrentDevice = "";
                                }
                                else if (LowBatteryCurrentDevice == "VID_0DB0&PID_0D4C" && DeviceList.Contains("VID_0DB0&PID_0D5C"))
                                {
                                    // When the GM51W dongle is present, a tracked GM41W id is
                                    // dropped. For example, "VID_0DB0&PID_0D4C" with 0D5C in
                                    // DeviceList becomes "".
                                    LowBatteryCurrentDevice = "";
                                }
                            }
                        }
                        else
                        {
                            // Without LEDKeeper2, the sleep action is chosen by the device
                            // currently displayed (DeviceType and MouseType), not by DeviceList.
                            if (s.Data == 0)
                            {//Power Off
                                if (DataCenter._MainWindow.DeviceType == EnumDeviceType.Mouse && DataCenter._MainWindow.MouseType == EnumMouseType.GM51W_Dongle)
                                {
                                    DataCenter._MainWindow.Dispatcher.Invoke(new Action(delegate
                                    {
                                        if (DataCenter._MainWindow.Grid_Gear_Description.Tag.ToString().Equals("1"))
                                        {
                                            DataCenter._MainWindow.Grid_Gear_Description.Visibility = Visibility.Visible;
                                        }
                                        DataCenter._MainWindow.Canvas_Main.Children.Clear();
                                        DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
                                        DataCenter._MainWindow.DeviceType = EnumDeviceType.Error;
                                    }));
                                    // After the synchronous UI reset, the flag is set and the
                                    // dongle is switched into power saving through the GM51W
                                    // device object.
                                    DataCenter.PowerSavingMode_GM51W = true;
                                    DataCenter._MainWindow.Device_Mouse_GM51W.SetPowerSaving_In("GM51W_Dongle");
                                    WriteLog("Monitor Sleep - GM51W");
                                }
                                else if (DataCenter._MainWindow.DeviceType == EnumDeviceType.Mouse && DataCenter._MainWindow.MouseType == EnumMouseType.GM41Wireless)
                                {
                                    // A displayed GM41W only gets a log line here. Its raw input
                                    // removal happens in the DeviceList check below.
                                    WriteLog("Monitor Sleep - GM41W");
                                }
                                else if (DataCenter._MainWindow.DeviceType == EnumDeviceType.Mouse && DataCenter._MainWindow.MouseType == EnumMouseType.GM31W_Dongle)
                                {
                                    DataCenter._MainWindow.Dispatcher.Invoke(new Action(delegate
                                    {
                                        if (DataCenter._MainWindow.Grid_Gear_Description.Tag.ToString().Equals("1"))
                                        {
                                            DataCenter._MainWindow.Grid_Gear_Description.Visibility = Visibility.Visible;
                                        }
                                        DataCenter._MainWindow.Canvas_Main.Children.Clear();
                                        DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
                                        DataCenter._MainWindow.DeviceType = EnumDeviceType.Error;
                                    }));
                                    DataCenter.PowerSavingMode_GM31W = true;
                                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.SetPowerSaving_In("GM31W_Dongle");
                                    WriteLog("Monitor Sleep - GM31W");
                                }

                                // The raw input removal is independent of which mouse is
                                // displayed. It keys on DeviceList and the tracked id, and only
                                // one of the two dongles is handled per event.
                                if (DeviceList.Contains("VID_0DB0&PID_0D5C") && LowBatteryCurrentDevice == "VID_0DB0&PID_0D5C")
                                {
                                    _RDS.rid[0] = new RawInputDeviceStruct.RawInputDevice();
                                    _RDS.rid[0].UsagePage = RawInputDeviceStruct.HidUsagePage.VENDORDEFINED;
                                    _RDS.rid[0].Usage = RawInputDeviceStruct.HidUsage.SystemControl;
                                    _RDS.rid[0].Flags = RawInputDeviceStruct.RawInputDeviceFlags.REMOVE;
                                    RawInputDeviceStruct.RegisterRawInputDevices(_RDS.rid, (uint)_RDS.rid.Length, (uint)Marshal.SizeOf(_RDS.rid[0]));
                                    LowBatteryCurrentDevice = "VID_0DB0&PID_0D5C-Sleep";
                                    WriteLog("Remove RegisterRawInputDevices GM51W");
                                }
                                else if (DeviceList.Contains("VID_0DB0&PID_0D4C") && LowBatteryCurrentDevice == "VID_0DB0&PID_0D4C")
                                {
                                    // Unlike the GM51W case, rid[0] is changed in place here, so
                                    // it keeps whatever Target the last registration left in it.
                                    _RDS.rid[0].UsagePage = RawInputDeviceStruct.HidUsagePage.VENDORDEFINED_0XFF40;
                                    _RDS.rid[0].Usage = RawInputDeviceStruct.HidUsage.Keyboard;
                                    _RDS.rid[0].Flags = RawInputDeviceStruct.RawInputDeviceFlags.REMOVE;
                                    RawInputDeviceStruct.RegisterRawInputDevices(_RDS.rid, (uint)_RDS.rid.Length, (uint)Marshal.SizeOf(_RDS.rid[0]));
                                    LowBatteryCurrentDevice = "VID_0DB0&PID_0D4C-Sleep";
                                    WriteLog("Remove RegisterRawInputDevices GM41W");
                                }
                            }
                            else if (s.Data == 1)
                            {//Power On
                                WriteLog("Monitor Wake up");
                                // Leaving power saving is chosen by DeviceList, with GM51W first.
                                // At most one dongle is switched out per wake.
                                if (DeviceList.Contains("VID_0DB0&PID_0D5C"))
                                {
                                    DataCenter.PowerSavingMode_GM51W = false;
                                    DataCenter._MainWindow.Device_Mouse_GM51W.SetPowerSaving_Out("GM51W_Dongle");
                                }
                                else if (DeviceList.Contains("VID_0DB0&PID_0D3C"))
                                {
                                    DataCenter.PowerSavingMode_GM31W = false;
                                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.SetPowerSaving_Out("GM31W_Dongle");
                                }
                                // Same re-registration and cleanup sequence as the LEDKeeper2
                                // branch. Only the GM51W/GM31W power-saving calls above differ.
                                if (LowBatteryCurrentDevice == "VID_0DB0&PID_0D5C-Sleep" && DeviceList.Contains("VID_0DB0&PID_0D5C"))
                                {
                                    if (LBOSD_Hwnd == IntPtr.Zero)
                                        LBOSD_Hwnd = new WindowInteropHelper(Application.Current.MainWindow).Handle;
                                    _RDS.rid[0].UsagePage = RawInputDeviceStruct.HidUsagePage.VENDORDEFINED;
                                    _RDS.rid[0].Usage = RawInputDeviceStruct.HidUsage.SystemControl;
                                    _RDS.rid[0].Flags = RawInputDeviceStruct.RawInputDeviceFlags.INPUTSINK;
                                    _RDS.rid[0].Target = LBOSD_Hwnd;
                                    RawInputDeviceStruct.RegisterRawInputDevices(_RDS.rid, (uint)_RDS.rid.Length, (uint)Marshal.SizeOf(_RDS.rid[0]));
                                    LowBatteryCurrentDevice = "VID_0DB0&PID_0D5C";
                                    WriteLog("Re-add RegisterRawInputDevices GM51W");
                                }
                                else if (LowBatteryCurrentDevice == "VID_0DB0&PID_0D4C-Sleep" && DeviceList.Contains("VID_0DB0&PID_0D4C") && !DeviceList.Contains("VID_0DB0&PID_0D5C"))
                                {
                                    if (LBOSD_Hwnd == IntPtr.Zero)
                                        LBOSD_Hwnd = new WindowInteropHelper(Application.Current.MainWindow).Handle;
                                    _RDS.rid[0].UsagePage = RawInputDeviceStruct.HidUsagePage.VENDORDEFINED_0XFF40;
                                    _RDS.rid[0].Usage = RawInputDeviceStruct.HidUsage.Keyboard;
                                    _RDS.rid[0].Flags = RawInputDeviceStruct.RawInputDeviceFlags.INPUTSINK;
                                    _RDS.rid[0].Target = LBOSD_Hwnd;
                                    RawInputDeviceStruct.RegisterRawInputDevices(_RDS.rid, (uint)_RDS.rid.Length, (uint)Marshal.SizeOf(_RDS.rid[0]));
                                    LowBatteryCurrentDevice = "VID_0DB0&PID_0D4C";
                                    WriteLog("Re-add RegisterRawInputDevices GM41W");
                                }
                                else if (LowBatteryCurrentDevice == "VID_0DB0&PID_0D5C" && !DeviceList.Contains("VID_0DB0&PID_0D5C"))
                                {
                                    LowBatteryCurrentDevice = "";
                                }
                                else if (LowBatteryCurrentDevice == "VID_0DB0&PID_0D4C" && !DeviceList.Contains("VID_0DB0&PID_0D4C"))
                                {
                                    LowBatteryCurrentDevice = "";
                                }
                                else if (LowBatteryCurrentDevice == "VID_0DB0&PID_0D4C" && DeviceList.Contains("VID_0DB0&PID_0D5C"))
                                {
                                    LowBatteryCurrentDevice = "";
                                }
                            }
                        }
                    }
                }
                catch
                {

                }
            }

            return IntPtr.Zero;
        }

		/// <summary>
		/// Builds and sends a sync packet. Only the first two bytes of Type are kept, because
		/// Array.Resize truncates a longer array or pads a shorter one with zeros. The UTF-8 bytes
		/// of Device follow from offset 2. Example: Type {01, 02, 09} and Device "AB" become {01,
		/// 02, 41, 42}. Resize creates a new array, so the caller's array object is not modified.
		/// </summary>
		public void SetMysticLightSync(byte[] Type, string Device)
        {
            byte[] bDevice = System.Text.Encoding.UTF8.GetBytes(Device);
            Array.Resize(ref Type, 2 + bDevice.Length);
            Array.Copy(bDevice, 0, Type, 2, bDevice.Length);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, Type);
        }

        /// <summary>
        /// Acts on the first match in DeviceList. B905D gets its fan curve reinitialised. GM08 or
        /// DM07 has its USB driver reopened, and after that either a driver install is requested or
        /// the DPI settings are replayed.
        /// </summary>
        public void WndProc_S3S4()
        {
            if (DeviceList.Contains("VID_1462&PID_905D"))
            {
                Device_B905D.InitialFanCruve();
            }
            else if (DeviceList.Contains("VID_0DB0&PID_0D08") || DeviceList.Contains("VID_0DB0&PID_CD07"))
            {
                try
                {
                    DataCenter._MainWindow.WriteLog("S3/S4 - GM08/DM07");
                    // The result of _OpenUsbDriver is stored in HaveDriver, so later code sees
                    // whether the reopen succeeded. A false result asks the other component,
                    // through CMD_GM08InatallDriver, to install the driver.
                    DataCenter._MainWindow.Device_Mouse_GM08.HaveDriver = DataCenter._MainWindow.Device_Mouse_GM08._OpenUsbDriver();
                    if (!DataCenter._MainWindow.Device_Mouse_GM08.HaveDriver)
                    {
                        CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GM08InatallDriver);
                    }
                    else if (DataCenter._MainWindow.Device_Mouse_GM08.HaveDriver)
                    {
                        // The DPI data is replayed only when a saved file exists. The path is
                        // built from the enum name, for example GearPath + "GM08" +
                        // "\DPI_Data.txt".
                        if (File.Exists(GearPath + MouseType.ToString() + @"\DPI_Data.txt"))
                        {
                            // The replay runs on its own thread because it sleeps for three
                            // seconds in total.
                            Thread IlluminationThread = new Thread(Illumination_DPIAll);
                            IlluminationThread.Start();
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Sends the DPI data and then the DPI level for the current mouse type. It waits 2 s
        /// before the data and 1 s between data and level, so the level follows the data. Types
        /// other than GM08 and DM07 send nothing.
        /// </summary>
        private void Illumination_DPIAll()
        {
            switch (DataCenter._MainWindow.MouseType)
            {
                case EnumMouseType.GM08:
                    Thread.Sleep(2000);
                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GM08SetDPIData);
                    Thread.Sleep(1000);
                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GM08SetDPILevel);
                    break;
                case EnumMouseType.DM07:
                    Thread.Sleep(2000);
                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_DM07SetDPIData);
                    Thread.Sleep(1000);
                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_DM07SetDPILevel);
                    break;
            }

        }

        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            // Drags the application window that is currently active. SingleOrDefault expects
            // exactly one window to be active.
            Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive).DragMove();
        }

        private void Grid_PopMessage_Button_Close_Click(object sender, RoutedEventArgs e)
        {
            grid_PopMessage.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Runs on the UI thread through Dispatcher.Invoke. It records Device in bUpdateDevice,
        /// which Illumination later reads to pick the updater to wait on. It then shows the update
        /// popup with Install and Close, hiding Replug and the loading image. TryFindResource with
        /// "as string" yields null when the resource is missing.
        /// </summary>
        private void FWUpdate(string Device)
        {
            this.Dispatcher.Invoke(new Action(delegate
            {
                WriteLog(" Detect New FW - " + Device);
                bDescription_Show = false;
                bShow = false;
                bUpdateDevice = Device;
                _content_FWUpdate.Text = this.TryFindResource("T_FWNeedUpdate") as string;
                grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                Button_Replug_FWUpdate.Visibility = Visibility.Collapsed;
                Button_Close_FWUpdate.Visibility = Visibility.Visible;
                Button_Install_FWUpdate.Visibility = Visibility.Visible;
                UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
            }));
        }

        /// <summary>
        /// Calls WinINet InternetGetConnectedState and returns only its boolean result. The
        /// connection flags it writes are discarded.
        /// </summary>
        internal static bool GetNetworkStatus()
        {
            uint flags = 0;
            bool isNetWorkStatus = InternetGetConnectedState(ref flags, 0);
            return isNetWorkStatus;
        }

        /// <summary>
        /// Performs the whole update wait and blocks throughout, with sleeps and polling. Only its
        /// UI changes are marshalled through Dispatcher.Invoke.
        /// </summary>
        private void Illumination()
        {
            Thread.Sleep(5000);
            // The loop polls every 100 ms with no timeout until GGDFWUpdate.exe, Version.txt and
            // PelravelHid.dll all exist. The condition !(A && B) || !C is false only when all
            // three are present.
            while (!(File.Exists(FWUpdateFolder + "GGDFWUpdate.exe") && File.Exists(FWUpdateFolder + "Version.txt")) || !File.Exists(FWUpdateFolder + "PelravelHid.dll"))
                Thread.Sleep(100);
            // The update command is sent only after the files are in place. The updater process
            // name then follows bUpdateDevice, as set by FWUpdate: the two GM51W values have their
            // own names, and everything else waits on GGDFWUpdate.
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_UpdateFW);
            switch (bUpdateDevice)
            {
                case "GM51W_Mouse":
                    WaitForUpdater("GM51WUpdate_Mouse");
                    break;
                case "GM51W_Dongle":
                    WaitForUpdater("GM51WUpdate_Dongle");
                    break;
                default:
                    WaitForUpdater("GGDFWUpdate");
                    break;
            }
            this.Dispatcher.Invoke(new Action(delegate
            {
                // For the listed devices the replug text is shown and bMessage is set, while
                // bUpdateDevice is kept. For any other device the update state is cleared and the
                // USB devices are rescanned at once. Both paths show the Replug button and hide
                // Install and Close.
                switch (bUpdateDevice)
                {
                    case "GH50":
                    case "GM20_Elite":
                    case "GM60":
                    case "GM70_TI":
                    case "GM70_TIWL":
                    case "GM70_ND":
                    case "GM70_NDWL":
                        _content_FWUpdate.Text = this.TryFindResource("T_FWUpdateComplete_Replug") as string;
                        bMessage = true;
                        break;
                    default:
                        bUpdateDevice = "";
                        bUpdate = false;
                        _content_FWUpdate.Text = this.TryFindResource("T_FWUpdateComplete") as string;
                        DetectAllUsbDevice();
                        break;
                }
                Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                Grid_Gear_Description.Visibility = Visibility.Collapsed;
            }));
            // The update folder is deleted recursively 5 s after completion. Errors such as files
            // still in use are ignored, which leaves the folder in place.
            Thread.Sleep(5000);
            try
            {
                if (Directory.Exists(FWUpdateFolder))
                    Directory.Delete(FWUpdateFolder, true);
            }
            catch (Exception)
            {
            }

        }
    }
}
