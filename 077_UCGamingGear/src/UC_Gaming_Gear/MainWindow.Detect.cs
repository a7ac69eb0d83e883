/*
 * Rebuilds the per-category lists of recognised headsets, mice, keyboards and gamepads from the
 * device ID strings in DeviceList. It also sets the single-value types used for boards and panels.
 * For many wireless models it opens HID handles, starts or replaces battery-reading threads,
 * registers raw input and power-setting notifications on the main window, and stops the threads it
 * owns once their IDs disappear. After detection it closes an open device popup whose device is
 * gone, sends a semicolon-joined name string to the main UI, and handles the touch-panel page.
 * Most WPF access is marshalled through Dispatcher.Invoke, so the scan itself can run off the UI
 * thread.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Media;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using System.Xml.XPath;
using CS_CommonAPI;
using Microsoft.Win32;
using Newtonsoft.Json;
using SharpDX.Mathematics.Interop;
using SharpDX.XInput;
using Timer = System.Windows.Forms.Timer;

namespace UC_Gaming_Gear
{
    using HIDPageMode = RawInputDeviceStruct.HidUsagePage;
    using HIDUsageMode = RawInputDeviceStruct.HidUsage;

    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// When DeviceList is empty and SHOWAIHMI is false, the method takes the teardown branch:
        /// it stops most battery threads, clears the shown device, sends an empty name list and
        /// returns early. Passing SHOWAIHMI as true forces the full scan even with an empty
        /// DeviceList, so the BIOS product-name check near the end can still set AIHMI_Type.
        /// Exceptions that escape the inner try blocks end the scan at that point, are logged, and
        /// hide the loading image.
        /// </summary>
        public void Detect_MultipleDevice(bool SHOWAIHMI = false)
        {
            try
            {
                // The loading image stays visible for the whole scan. Each exit path hides it
                // again: the empty-list branch, the normal end of the scan, and the outer catch.
                Dispatcher.Invoke(() =>
                {
                    UI_Popup_LoadImage.Visibility = Visibility.Visible;
                });
                if (DeviceList.Count > 0 || SHOWAIHMI)
                {
                    // The four category lists start empty on every scan, so a type is listed only
                    // if this pass finds it. The single-value types, such as B905DType or
                    // KC013Type, are not reset here.
                    HeadsetList.Clear();
                    MouseList.Clear();
                    KeyboardList.Clear();
                    GamePadList.Clear();

                    try
                    {
                        // This cleanup reads Application.Current.MainWindow, a WPF object, so it
                        // runs through the dispatcher.
                        Dispatcher.Invoke(() =>
                        {
                            // _RDS holds the rid array that is passed to RegisterRawInputDevices.
                            // It is created once and reused by every register and remove step in
                            // this method, and all of those steps write entry 0.
                            if (_RDS == null)
                                _RDS = new RawInputDeviceStruct();

                            // LBOSD_Hwnd is read from the main window once and then cached. The
                            // registration blocks below share this cache and only read the handle
                            // again while it is still IntPtr.Zero.
                            if (LBOSD_Hwnd == IntPtr.Zero)
                            {
                                var helper = new WindowInteropHelper(System.Windows.Application.Current.MainWindow);
                                LBOSD_Hwnd = helper.Handle;
                            }


                            // This drops the raw-input registration left by a previous scan when
                            // none of these four IDs is present. Other models that register, such
                            // as VERSAPRO (361A/1FC6), lose the registration here and get it back
                            // in their own block below, because LowBatteryCurrentDevice is now
                            // false. Trace: the flag is true and only VID_0DB0&PID_361A is listed.
                            // The condition holds, the registration is removed and the flag
                            // clears. The 361A block then registers again.
                            if (LowBatteryCurrentDevice && !DeviceList.Contains("VID_0DB0&PID_0D5B") && !DeviceList.Contains("VID_0DB0&PID_0D5C") && !DeviceList.Contains("VID_0DB0&PID_B231") && !DeviceList.Contains("VID_0DB0&PID_1620"))
                            {
                                // A new entry resets every field. The removal request therefore
                                // carries only the usage page, the usage and the REMOVE flag set
                                // below, and not the Target from the earlier INPUTSINK
                                // registration.
                                _RDS.rid[0] = new RawInputDeviceStruct.RawInputDevice();
                                _RDS.rid[0].UsagePage = HIDPageMode.HID_USAGE_PAGE_VENDOR_DEFINED_BEGIN;
                                _RDS.rid[0].Usage = HIDUsageMode.HID_USAGE_PAGE_VENDOR_DEFINED_BEGIN;
                                _RDS.rid[0].Flags = RawInputDeviceStruct.RawInputDeviceFlags.REMOVE;
                                // The arguments are the array, its element count, and the
                                // unmanaged size of one element from Marshal.SizeOf. This matches
                                // the array, count and cbSize parameters of the Win32
                                // RegisterRawInputDevices call.
                                RawInputDeviceStruct.RegisterRawInputDevices(_RDS.rid, Convert.ToUInt32(_RDS.rid.Length), Convert.ToUInt32(System.Runtime.InteropServices.Marshal.SizeOf(_RDS.rid[0])));
                                // Clearing the flag lets the next registration block run its
                                // register step again.
                                LowBatteryCurrentDevice = false;
                                ProgramLogMessagePrint("Remove RegisterRawInputDevices");
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                        // A failure in the removal step is logged, and the headset scan below
                        // still runs.
                        ErrorLogMessagePrint("移除監聽", ex);
                    }

                    try
                    {
                        // The headset checks are separate ifs, so several headsets can be listed
                        // at once. Either of these two IDs maps to GH70.
                        if (DeviceList.Contains("VID_0D22&PID_2870") || DeviceList.Contains("VID_0D22&PID_2871"))
                        {
                            HeadsetList.Add(EnumHeadsetType.GH70);
                        }

                        if (DeviceList.Contains("VID_0DB0&PID_0761"))
                        {
                            HeadsetList.Add(EnumHeadsetType.GH61);
                        }

                        if (DeviceList.Contains("VID_0DB0&PID_0750"))
                        {
                            HeadsetList.Add(EnumHeadsetType.GH50);
                        }

                        // For GH50 Wireless, the OSD window is created if missing and the battery
                        // thread is replaced on every scan while it stays connected. The UI page is
                        // created once on the UI thread because it is a WPF control.
                        if (DeviceList.Contains("VID_0DB0&PID_075A"))
                        {
                            HeadsetList.Add(EnumHeadsetType.GH50W);

                            // Device_Headset_GH50W is created once and kept across scans. Its
                            // device field is the value the battery thread receives as its start
                            // argument.
                            if (Device_Headset_GH50W == null)
                                Device_Headset_GH50W = new Class_Headset_GH50W();

                            Dispatcher.Invoke(() =>
                            {
                                if (DataCenter._GH50W == null)
                                    DataCenter._GH50W = new UC_GH50W();
                            });

                            // _osd is shared by every model that shows battery pop-ups. Whichever
                            // block runs first creates it, and later blocks and later scans reuse
                            // it.
                            if (_osd == null) _osd = new FloatingOSDWindow();
                            // The primary screen size is refreshed on each scan that finds this
                            // headset.
                            WorkAreaWidth = Screen.PrimaryScreen.Bounds.Width;
                            WorkAreaHeight = Screen.PrimaryScreen.Bounds.Height;

                            // A live thread from the previous scan is aborted before a new one
                            // starts, so this field leaves one GH50WBatteryOSD thread per scan.
                            // Unlike several mouse threads below, this one is not marked as
                            // background.
                            if (Thread_BatteryTimer_GH50W != null && Thread_BatteryTimer_GH50W.IsAlive) Thread_BatteryTimer_GH50W.Abort();
                            Thread_BatteryTimer_GH50W = new Thread(GH50WBatteryOSD);
                            Thread_BatteryTimer_GH50W.Start(Device_Headset_GH50W.device);
                        }

                        if (DeviceList.Contains("VID_0DB0&PID_0740"))
                        {
                            HeadsetList.Add(EnumHeadsetType.GH40ENC);
                        }

                        // When the GH50W ID is gone, its battery thread is aborted and the field
                        // is cleared. The next scan that finds the ID starts a fresh thread.
                        if (DeviceList.Contains("VID_0DB0&PID_075A") == false)
                        {
                            if (Thread_BatteryTimer_GH50W != null)
                            {
                                Thread_BatteryTimer_GH50W.Abort();
                                Thread_BatteryTimer_GH50W = null;
                            }
                        }

                        // Device_Headset_GH5070 is released when the 0750 ID is missing. This
                        // method never creates that object; it only clears it.
                        if (DeviceList.Contains("VID_0DB0&PID_0750") == false)
                        {
                            if (Device_Headset_GH5070 != null)
                            {
                                Device_Headset_GH5070 = null;
                            }
                        }

                        if (DeviceList.Contains("VID_0DB0&PID_E2D0"))
                        {
                            HeadsetList.Add(EnumHeadsetType.MAESTRO300);
                        }

                        if (DeviceList.Contains("VID_0DB0&PID_9690"))
                        {
                            HeadsetList.Add(EnumHeadsetType.MAESTRO500);
                        }

                        #region Check Device Popup

                        // If a headset page is open (DeviceType is Headset) for HeadsetType_temp,
                        // and that type is not in the rebuilt list, the page is treated as
                        // disconnected. DeviceType becomes Error, and a visible popup is emptied
                        // and hidden. When HeadsetType_temp is Error, no headset page is
                        // remembered and the check is skipped.
                        if (HeadsetType_temp != EnumHeadsetType.Error && HeadsetList.Contains(HeadsetType_temp) == false && DeviceType == EnumDeviceType.Headset)
                        {
                            Dispatcher.Invoke(() =>
                            {
                                DeviceType = EnumDeviceType.Error;
                                if (grid_pop_window.Visibility == Visibility.Visible)
                                {
                                    // The canvas is cleared before the popup is hidden, so no
                                    // device page stays attached to it.
                                    Canvas_Main.Children.Clear();
                                    grid_pop_window.Visibility = Visibility.Hidden;
                                }
                            });
                        }

                        #endregion
                    }
                    catch (Exception ex)
                    {
                        // Any exception from the headset checks is logged here, and the mouse scan
                        // continues.
                        ErrorLogMessagePrint("Detect_MultipleDevice - HeadSet", ex);
                    }

                    // The wired ID and the dongle ID are checked with else if, so when both are
                    // listed only the 8BA3 path runs. GetBatteryandFWVersion(false) runs before
                    // the handle test. The type is listed only when the object then holds a
                    // non-zero device handle.
                    if (DeviceList.Contains("VID_0DB0&PID_8BA3"))
                    {
                        if (Device_Mouse_VERSA3008K == null) Device_Mouse_VERSA3008K = new Class_Mouse_VERSA3008K();
                        Device_Mouse_VERSA3008K.GetBatteryandFWVersion(false);

                        if (Device_Mouse_VERSA3008K.device != IntPtr.Zero)
                        {
                            MouseList.Add(EnumMouseType.VERSA3008K_Mouse);

                            // A thread from the previous scan is aborted and dropped. The null
                            // test below therefore always passes, and a new VERSA3008KBattery
                            // background thread starts on every scan that finds this mouse.
                            if (Thread_BatteryTimer_VERSA3008K != null)
                            {
                                if (Thread_BatteryTimer_VERSA3008K.IsAlive)
                                {
                                    Thread_BatteryTimer_VERSA3008K.Abort();
                                }
                                Thread_BatteryTimer_VERSA3008K = null;
                            }

                            if (Thread_BatteryTimer_VERSA3008K == null)
                            {
                                Thread_BatteryTimer_VERSA3008K = new Thread(VERSA3008KBattery);
                                Thread_BatteryTimer_VERSA3008K.IsBackground = true;
                                Thread_BatteryTimer_VERSA3008K.Start(Device_Mouse_VERSA3008K.device);
                            }
                            // The power-saving flag is cleared each time the wired mouse is found
                            // with a usable handle.
                            DataCenter.PowerSavingMode_VERSA300_8K = false;
                        }
                    }
                    else if (DeviceList.Contains("VID_0DB0&PID_E77E"))
                    {
                        if (Device_Mouse_VERSA3008K == null) Device_Mouse_VERSA3008K = new Class_Mouse_VERSA3008K();
                        Device_Mouse_VERSA3008K.GetBatteryandFWVersion(false);

                        if (Device_Mouse_VERSA3008K.device != IntPtr.Zero)
                        {
                            MouseList.Add(EnumMouseType.VERSA3008K_Dongle);

                            if (Thread_BatteryTimer_VERSA3008K != null)
                            {
                                if (Thread_BatteryTimer_VERSA3008K.IsAlive)
                                {
                                    Thread_BatteryTimer_VERSA3008K.Abort();
                                }
                                Thread_BatteryTimer_VERSA3008K = null;
                            }

                            // The dongle path starts VERSA3008KBatteryOSD instead of the plain
                            // reader, and only while IsCharging is false. While charging, the
                            // field stays null after the reset above, and the power-saving flag is
                            // not touched. This thread is not marked as background.
                            if (Thread_BatteryTimer_VERSA3008K == null && Device_Mouse_VERSA3008K.IsCharging == false)
                            {
                                Thread_BatteryTimer_VERSA3008K = new Thread(VERSA3008KBatteryOSD);
                                Thread_BatteryTimer_VERSA3008K.Start(Device_Mouse_VERSA3008K.device);
                                DataCenter.PowerSavingMode_VERSA300_8K = false;
                                // The pop-up window used by the OSD thread is created on this path
                                // only when the thread starts.
                                if (_osd == null) _osd = new FloatingOSDWindow();
                            }
                        }
                    }
                    // Any of these five IDs triggers the GM6070 check, and DataCenter._GM6070 is
                    // set to null on every such scan. Only one type is listed, picked in the order
                    // shown. For example, with both 0D7C and 0D60 present, only GM70_TI is added.
                    if (DeviceList.Contains("VID_0D22&PID_0D7C") || DeviceList.Contains("VID_0D22&PID_0D7B") ||
                        DeviceList.Contains("VID_0D22&PID_0D7A") || DeviceList.Contains("VID_0D22&PID_0D70") ||
                        DeviceList.Contains("VID_0D22&PID_0D60"))
                    {
                        DataCenter._GM6070 = null;

                        if (Device_Mouse_GM6070 == null)
                            Device_Mouse_GM6070 = new Class_Mouse_GM6070();

                        // Nothing is listed unless IsDeviceConnect_CheckWireless returns true, so
                        // the ID being in DeviceList is not enough on its own.
                        if (Device_Mouse_GM6070.IsDeviceConnect_CheckWireless())
                        {
                            if (DeviceList.Contains("VID_0D22&PID_0D7C"))
                                MouseList.Add(EnumMouseType.GM70_TI);
                            else if (DeviceList.Contains("VID_0D22&PID_0D7B"))
                                MouseList.Add(EnumMouseType.GM70_TIWL);
                            else if (DeviceList.Contains("VID_0D22&PID_0D7A"))
                                MouseList.Add(EnumMouseType.GM70_ND);
                            else if (DeviceList.Contains("VID_0D22&PID_0D70"))
                                MouseList.Add(EnumMouseType.GM70_NDWL);
                            else if (DeviceList.Contains("VID_0D22&PID_0D60"))
                                MouseList.Add(EnumMouseType.GM60);

                            // GM6070_Power takes bPowerOn from the object reached through
                            // DataCenter._MainWindow, read after the connection check.
                            GM6070_Power = DataCenter._MainWindow.Device_Mouse_GM6070.bPowerOn;
                        }
                    }
                    // The VERSAPRO mouse (361A) and dongle (1FC6) share the Device_Mouse_VERSAPROW
                    // object, and the mouse ID wins when both are present. The type is added
                    // before any device work, so it is listed even if opening a handle later
                    // yields nothing.
                    if (DeviceList.Contains("VID_0DB0&PID_361A"))
                    {
                        MouseList.Add(EnumMouseType.VERSAPRO_WIRELESS_Mouse);

                        if (Device_Mouse_VERSAPROW == null) Device_Mouse_VERSAPROW = new Class_Mouse_PELRAVELProtocol();

                        if (_RDS == null) _RDS = new RawInputDeviceStruct();

                        if (_osd == null) _osd = new FloatingOSDWindow();

                        // Raw input from the vendor-defined usage page is registered once, guarded
                        // by LowBatteryCurrentDevice. The INPUTSINK flag with a Target handle asks
                        // Windows to deliver WM_INPUT to that window even when it is not in the
                        // foreground. The same block repeats for each model below: the first one
                        // to run sets the flag, and the rest skip it.
                        if (LowBatteryCurrentDevice == false)
                        {
                            if (LBOSD_Hwnd == IntPtr.Zero)
                            {
                                var helper = new WindowInteropHelper(System.Windows.Application.Current.MainWindow);
                                LBOSD_Hwnd = helper.Handle;
                            }

                            _RDS.rid[0].UsagePage = HIDPageMode.HID_USAGE_PAGE_VENDOR_DEFINED_BEGIN;
                            _RDS.rid[0].Usage = HIDUsageMode.HID_USAGE_PAGE_VENDOR_DEFINED_BEGIN;
                            _RDS.rid[0].Flags = RawInputDeviceStruct.RawInputDeviceFlags.INPUTSINK;
                            _RDS.rid[0].Target = LBOSD_Hwnd;
                            RawInputDeviceStruct.RegisterRawInputDevices(_RDS.rid, Convert.ToUInt32(_RDS.rid.Length), Convert.ToUInt32(System.Runtime.InteropServices.Marshal.SizeOf(_RDS.rid[0])));
                            LowBatteryCurrentDevice = true;
                            ProgramLogMessagePrint("Add RegisterRawInputDevices");

                        }
                        // Each scan opens fresh read handles and overwrites both fields. The two
                        // calls differ only in the third argument: 1 for device and 3 for
                        // device_DPI.
                        Device_Mouse_VERSAPROW.device = HID_Basic.openMyDevice_Read(Device_Mouse_VERSAPROW.VID_VERSAPROW, Device_Mouse_VERSAPROW.PID_VERSAPROW, 1, 0, 1);
                        Device_Mouse_VERSAPROW.device_DPI = HID_Basic.openMyDevice_Read(Device_Mouse_VERSAPROW.VID_VERSAPROW, Device_Mouse_VERSAPROW.PID_VERSAPROW, 3, 0, 1);
                    }
                    else if (DeviceList.Contains("VID_0DB0&PID_1FC6"))
                    {
                        MouseList.Add(EnumMouseType.VERSAPRO_WIRELESS_Dongle);

                        if (Device_Mouse_VERSAPROW == null) Device_Mouse_VERSAPROW = new Class_Mouse_PELRAVELProtocol();

                        if (_RDS == null) _RDS = new RawInputDeviceStruct();

                        if (_osd == null) _osd = new FloatingOSDWindow();

                        if (LowBatteryCurrentDevice == false)
                        {
                            if (LBOSD_Hwnd == IntPtr.Zero)
                            {
                                var helper = new WindowInteropHelper(System.Windows.Application.Current.MainWindow);
                                LBOSD_Hwnd = helper.Handle;
                            }

                            _RDS.rid[0].UsagePage = HIDPageMode.HID_USAGE_PAGE_VENDOR_DEFINED_BEGIN;
                            _RDS.rid[0].Usage = HIDUsageMode.HID_USAGE_PAGE_VENDOR_DEFINED_BEGIN;
                            _RDS.rid[0].Flags = RawInputDeviceStruct.RawInputDeviceFlags.INPUTSINK;
                            _RDS.rid[0].Target = LBOSD_Hwnd;
                            RawInputDeviceStruct.RegisterRawInputDevices(_RDS.rid, Convert.ToUInt32(_RDS.rid.Length), Convert.ToUInt32(System.Runtime.InteropServices.Marshal.SizeOf(_RDS.rid[0])));
                            LowBatteryCurrentDevice = true;
                            ProgramLogMessagePrint("Add RegisterRawInputDevices");
                        }

                        // EnsureHandle creates the main window's HWND if needed. WndProc is then
                        // added as a message hook, and power-setting notifications for
                        // GUID_CONSOLE_DISPLAY_STATE are registered on that handle. The same three
                        // steps appear in the other dongle blocks and run again on every scan that
                        // finds the dongle.
                        Dispatcher.Invoke(() =>
                        {
                            Hwnd = new WindowInteropHelper(System.Windows.Application.Current.MainWindow).EnsureHandle();
                            HwndSource.FromHwnd(Hwnd).AddHook(WndProc);
                            registerConsoleDisplayHandle = RegisterPowerSettingNotification(Hwnd, ref GUID_CONSOLE_DISPLAY_STATE, 0);
                        });

                        // For the dongle, the second handle uses 4 as the third argument, where
                        // the mouse path uses 3.
                        Device_Mouse_VERSAPROW.device = HID_Basic.openMyDevice_Read(Device_Mouse_VERSAPROW.VID_VERSAPROWD, Device_Mouse_VERSAPROW.PID_VERSAPROWD, 1, 0, 1);
                        Device_Mouse_VERSAPROW.device_DPI = HID_Basic.openMyDevice_Read(Device_Mouse_VERSAPROW.VID_VERSAPROWD, Device_Mouse_VERSAPROW.PID_VERSAPROWD, 4, 0, 1);


                        // Init runs only when either reader thread field is null. The teardown
                        // further down sets both fields to null, so a reconnect calls Init again.
                        if (Device_Mouse_VERSAPROW.Thread_ReadInput == null || Device_Mouse_VERSAPROW.Thread_ReadInput_DPI == null)
                        {
                            Device_Mouse_VERSAPROW.Init();
                        }

                        // Battery_cur is refreshed here, before the OSD decision below reads it.
                        Device_Mouse_VERSAPROW.GetBattery_Outside(true);

                        // The whole low-battery decision, including the registry reads, runs on
                        // the dispatcher thread.
                        this.Dispatcher.Invoke(delegate //Send to UI
                        {
                            // OSD_VERSAPRO_Check makes the decision run once per connection of
                            // either VERSAPRO ID. It is set back to false only when both IDs are
                            // gone, in the teardown further down.
                            if (DataCenter.OSD_VERSAPRO_Check == false)
                            {
                                DataCenter.OSD_VERSAPRO_Check = true;
                                try
                                {

                                // The battery bands are 1-10 (red), 11-20 (orange) and 21-30
                                // (yellow). A charge of 0 or of 31-44 shows nothing, and 45 or
                                // more resets the band state. DataCenter.IntLoop_VERSAPRO records
                                // the last band shown, with 0 meaning none, so each band shows
                                // once as the charge falls.
                                if (Device_Mouse_VERSAPROW.Battery_cur > 0 && Device_Mouse_VERSAPROW.Battery_cur <= 30)
                                {

                                    // Transparent marks "no band chosen". The show test below
                                    // needs a real color, and ShowTime and batteryshow stay 0
                                    // until a band is picked.
                                    Color _OSD_TEXT_COLOR = Color.Transparent;
                                    int ShowTime = 0;
                                    int ten = 0;
                                    int twenty = 0;
                                    int thirty = 0;
                                    int batteryshow = 0;
                                    // HKLM is opened in its 64-bit registry view, and the explicit
                                    // Wow6432Node path is read from there.
                                    RegistryKey CurrentUser = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                                    string KeyPath = @"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\Data\0x1FC6";
                                    // Backslashes are doubled before OpenSubKey. If the key or any
                                    // value read below is missing, the catch below logs it, so the
                                    // rest of the scan still runs.
                                    RegistryKey regKey = CurrentUser.OpenSubKey(KeyPath.Replace(@"\", @"\\"));
                                    string _Statu = "";
                                    // The bands are tried lowest first with else if, so a charge
                                    // of 8 takes only this branch and reads only the Time_10_n
                                    // keys.
                                    if (Device_Mouse_VERSAPROW.Battery_cur <= 10)
                                    {

                                        // CurrentProfile must be "1", "2" or "3"; it picks the
                                        // suffix of OSDOnOff_n, Time_10_n and Alpha_n. Any other
                                        // non-empty value leaves _Statu empty, so nothing is
                                        // shown. A missing value makes ToString throw, and the
                                        // catch below logs it.
                                        string _ = regKey.GetValue("CurrentProfile").ToString();
                                        if (!string.IsNullOrEmpty(_))
                                        {
                                            if (_ == "1")
                                                _Statu = regKey.GetValue("OSDOnOff_1").ToString();
                                            else if (_ == "2")
                                                _Statu = regKey.GetValue("OSDOnOff_2").ToString();
                                            else if (_ == "3")
                                                _Statu = regKey.GetValue("OSDOnOff_3").ToString();

                                            // Only the exact text "True" enables the pop-up.
                                            // Values such as "true" or "1" leave it off.
                                            if (_Statu == "True")
                                            {
                                                if (_ == "1")
                                                {
                                                    ten = Convert.ToInt32(regKey.GetValue("Time_10_1").ToString());
                                                    // Alpha must fit in a byte; a stored value above 255
                                                    // makes Convert.ToByte throw into the catch.
                                                    // DataCenter.Alpha is updated even when the band
                                                    // test below then skips the pop-up.
                                                    DataCenter.Alpha = Convert.ToByte(regKey.GetValue("Alpha_1").ToString());
                                                }
                                                else if (_ == "2")
                                                {
                                                    ten = Convert.ToInt32(regKey.GetValue("Time_10_2").ToString());
                                                    DataCenter.Alpha = Convert.ToByte(regKey.GetValue("Alpha_2").ToString());
                                                }
                                                else if (_ == "3")
                                                {
                                                    ten = Convert.ToInt32(regKey.GetValue("Time_10_3").ToString());
                                                    DataCenter.Alpha = Convert.ToByte(regKey.GetValue("Alpha_3").ToString());
                                                }

                                                // Red shows when nothing was shown yet (0) or when
                                                // orange was shown last (20). Trace:
                                                // IntLoop_VERSAPRO is 30 after a yellow pop-up, and
                                                // the charge drops straight to 8. Neither test
                                                // holds, so no red pop-up appears and the state
                                                // stays 30.
                                                if (DataCenter.IntLoop_VERSAPRO == 0 || DataCenter.IntLoop_VERSAPRO == 20)
                                                {
                                                    DataCenter.IntLoop_VERSAPRO = 10;
                                                    ShowTime = ten;
                                                    batteryshow = 10;
                                                    _OSD_TEXT_COLOR = Color.Red;
                                                    try { ProgramLogMessagePrint("\t[ Battery ] Strike Battery under 10 %, OSD Profile " + _ + "Show"); } catch { }
                                                }
                                            }
                                        }
                                    }
                                    else if (Device_Mouse_VERSAPROW.Battery_cur <= 20)
                                    {

                                        // Orange band: the same profile lookup as the red band,
                                        // reading the Time_20_n keys.
                                        string _ = regKey.GetValue("CurrentProfile").ToString();
                                        if (!string.IsNullOrEmpty(_))
                                        {

                                            if (_ == "1")
                                                _Statu = regKey.GetValue("OSDOnOff_1").ToString();
                                            else if (_ == "2")
                                                _Statu = regKey.GetValue("OSDOnOff_2").ToString();
                                            else if (_ == "3")
                                                _Statu = regKey.GetValue("OSDOnOff_3").ToString();

                                            if (_Statu == "True")
                                            {
                                                if (_ == "1")
                                                {
                                                    twenty = Convert.ToInt32(regKey.GetValue("Time_20_1").ToString());
                                                    DataCenter.Alpha = Convert.ToByte(regKey.GetValue("Alpha_1").ToString());
                                                }
                                                else if (_ == "2")
                                                {
                                                    twenty = Convert.ToInt32(regKey.GetValue("Time_20_2").ToString());
                                                    DataCenter.Alpha = Convert.ToByte(regKey.GetValue("Alpha_2").ToString());
                                                }
                                                else if (_ == "3")
                                                {
                                                    twenty = Convert.ToInt32(regKey.GetValue("Time_20_3").ToString());
                                                    DataCenter.Alpha = Convert.ToByte(regKey.GetValue("Alpha_3").ToString());
                                                }
                                                // Orange shows from state 0 or after yellow (30).
                                                // For example, readings of 25% and then 18% give a
                                                // yellow pop-up and then an orange one. A repeat at
                                                // 18% finds state 20 and shows nothing.
                                                if (DataCenter.IntLoop_VERSAPRO == 0 || DataCenter.IntLoop_VERSAPRO == 30)
                                                {
                                                    DataCenter.IntLoop_VERSAPRO = 20;
                                                    ShowTime = twenty;
                                                    batteryshow = 20;
                                                    _OSD_TEXT_COLOR = Color.Orange;
                                                    try { ProgramLogMessagePrint("\t[ Battery ] Strike Battery under 20 %, OSD Profile " + _ + "Show"); } catch { }
                                                }
                                            }
                                        }
                                    }
                                    else if (Device_Mouse_VERSAPROW.Battery_cur <= 30)
                                    {

                                        string _ = regKey.GetValue("CurrentProfile").ToString();
                                        if (!string.IsNullOrEmpty(_))
                                        {

                                            if (_ == "1")
                                                _Statu = regKey.GetValue("OSDOnOff_1").ToString();
                                            else if (_ == "2")
                                                _Statu = regKey.GetValue("OSDOnOff_2").ToString();
                                            else if (_ == "3")
                                                _Statu = regKey.GetValue("OSDOnOff_3").ToString();

                                            if (_Statu == "True")
                                            {
                                                if (_ == "1")
                                                {
                                                    thirty = Convert.ToInt32(regKey.GetValue("Time_30_1").ToString());
                                                    DataCenter.Alpha = Convert.ToByte(regKey.GetValue("Alpha_1").ToString());
                                                }
                                                else if (_ == "2")
                                                {
                                                    thirty = Convert.ToInt32(regKey.GetValue("Time_30_2").ToString());
                                                    DataCenter.Alpha = Convert.ToByte(regKey.GetValue("Alpha_2").ToString());
                                                }
                                                else if (_ == "3")
                                                {
                                                    thirty = Convert.ToInt32(regKey.GetValue("Time_30_3").ToString());
                                                    DataCenter.Alpha = Convert.ToByte(regKey.GetValue("Alpha_3").ToString());
                                                }
                                                // Yellow shows only from state 0, so it appears once
                                                // until a charge of 45 or more resets the state.
                                                if (DataCenter.IntLoop_VERSAPRO == 0)
                                                {
                                                    DataCenter.IntLoop_VERSAPRO = 30;
                                                    ShowTime = thirty;
                                                    batteryshow = 30;
                                                    _OSD_TEXT_COLOR = Color.Yellow;
                                                    try { ProgramLogMessagePrint("\t[ Battery ] Battery under 30 %, OSD Profile " + _ + "Show"); } catch { }
                                                }
                                            }
                                        }
                                    }

                                    // Both checks are needed. _Statu can be "True" while the band
                                    // test failed, which leaves the color Transparent and ShowTime
                                    // at 0.
                                    if (_Statu == "True" && _OSD_TEXT_COLOR != Color.Transparent)
                                    {
                                        this.Dispatcher.Invoke(async () =>
                                        {
                                            // Show_New gets the duration in milliseconds. With
                                            // Time_10_1 set to 5, ShowTime is 5 and 5000 is
                                            // passed, together with the band number 10, 20 or 30.
                                            _osd.Show_New(DataCenter.Alpha, (ShowTime * 1000), "VERSAPRO_WIRELESS_Dongle", batteryshow);
                                            this.Thread_ListTimer = new Thread(ListTimer);
                                            // ListTimer receives one string made of the device
                                            // name, a space and a bar, and the milliseconds, for
                                            // example "VERSAPRO_WIRELESS_Dongle |5000".
                                            this.Thread_ListTimer.Start("VERSAPRO_WIRELESS_Dongle |" + (ShowTime * 1000).ToString());
                                            // LoopFunction is called with "VERSAPRO" after the
                                            // timer thread has been started.
                                            LoopFunction("VERSAPRO");
                                        });
                                    }
                                }
                                else if (Device_Mouse_VERSAPROW.Battery_cur >= 45)
                                {
                                    // The reset is logged only when a band had been shown. The
                                    // state returns to 0, so the bands can show again on a later
                                    // drop. Readings of 31-44 leave the state unchanged.
                                    if (DataCenter.IntLoop_VERSAPRO != 0)
                                    {
                                        ProgramLogMessagePrint("\t[ Battery ] Strike Battery Over 45 %, OSD Reset");
                                    }
                                    DataCenter.IntLoop_VERSAPRO = 0;
                                }
                                }
                                catch (Exception ex)
                                {
                                    // Registry or parse failures in the decision are logged here.
                                    // OSD_VERSAPRO_Check stays true, so the decision is not
                                    // retried until both IDs disappear.
                                    ErrorLogMessagePrint("Detect_MultipleDevice - VERSAPRO OSD", ex);
                                }
                            }
                        });
                    }
                    // The 87CF mouse path registers raw input and opens one read handle. It adds
                    // no power hook and starts no battery thread; those belong to the 9E22 dongle
                    // path.
                    if (DeviceList.Contains("VID_0DB0&PID_87CF"))
                    {

                        MouseList.Add(EnumMouseType.VERSA300Elite_Mouse);

                        if (Device_Mouse_VERSA300Elite == null) Device_Mouse_VERSA300Elite = new Class_Mouse_VERSA300Elite();
                        if (_RDS == null) _RDS = new RawInputDeviceStruct();
                        if (_osd == null) _osd = new FloatingOSDWindow();

                        if (LowBatteryCurrentDevice == false)
                        {
                            if (LBOSD_Hwnd == IntPtr.Zero)
                            {
                                var helper = new WindowInteropHelper(System.Windows.Application.Current.MainWindow);
                                LBOSD_Hwnd = helper.Handle;
                            }

                            _RDS.rid[0].UsagePage = HIDPageMode.HID_USAGE_PAGE_VENDOR_DEFINED_BEGIN;
                            _RDS.rid[0].Usage = HIDUsageMode.HID_USAGE_PAGE_VENDOR_DEFINED_BEGIN;
                            _RDS.rid[0].Flags = RawInputDeviceStruct.RawInputDeviceFlags.INPUTSINK;
                            _RDS.rid[0].Target = LBOSD_Hwnd;
                            RawInputDeviceStruct.RegisterRawInputDevices(_RDS.rid, Convert.ToUInt32(_RDS.rid.Length), Convert.ToUInt32(System.Runtime.InteropServices.Marshal.SizeOf(_RDS.rid[0])));
                            LowBatteryCurrentDevice = true;
                            ProgramLogMessagePrint("Add RegisterRawInputDevices");
                        }

                        // The handle is opened with 1 as the third argument and overwrites any
                        // handle from a previous scan.
                        Device_Mouse_VERSA300Elite.device = HID_Basic.openMyDevice_Read(Device_Mouse_VERSA300Elite.VID_VERSA300Elite, Device_Mouse_VERSA300Elite.PID_VERSA300Elite, 1, 0, 1);
                    }
                    else if (DeviceList.Contains("VID_0DB0&PID_9E22"))
                    {
                        MouseList.Add(EnumMouseType.VERSA300Elite_Dongle);

                        if (Device_Mouse_VERSA300Elite == null) Device_Mouse_VERSA300Elite = new Class_Mouse_VERSA300Elite();
                        if (_RDS == null) _RDS = new RawInputDeviceStruct();
                        if (_osd == null) _osd = new FloatingOSDWindow();
                        if (LowBatteryCurrentDevice == false)
                        {

                            if (LBOSD_Hwnd == IntPtr.Zero)
                            {
                                var helper = new WindowInteropHelper(System.Windows.Application.Current.MainWindow);
                                LBOSD_Hwnd = helper.Handle;
                            }

                            _RDS.rid[0].UsagePage = HIDPageMode.HID_USAGE_PAGE_VENDOR_DEFINED_BEGIN;
                            _RDS.rid[0].Usage = HIDUsageMode.HID_USAGE_PAGE_VENDOR_DEFINED_BEGIN;
                            _RDS.rid[0].Flags = RawInputDeviceStruct.RawInputDeviceFlags.INPUTSINK;
                            _RDS.rid[0].Target = LBOSD_Hwnd;
                            RawInputDeviceStruct.RegisterRawInputDevices(_RDS.rid, Convert.ToUInt32(_RDS.rid.Length), Convert.ToUInt32(System.Runtime.InteropServices.Marshal.SizeOf(_RDS.rid[0])));
                            LowBatteryCurrentDevice = true;
                            ProgramLogMessagePrint("Add RegisterRawInputDevices");
                        }

                        Dispatcher.Invoke(() =>
                        {
                            Hwnd = new WindowInteropHelper(System.Windows.Application.Current.MainWindow).EnsureHandle();
                            HwndSource.FromHwnd(Hwnd).AddHook(WndProc);
                            registerConsoleDisplayHandle = RegisterPowerSettingNotification(Hwnd, ref GUID_CONSOLE_DISPLAY_STATE, 0);
                        });

                        Device_Mouse_VERSA300Elite.device = HID_Basic.openMyDevice_Read(Device_Mouse_VERSA300Elite.VID_VERSA300EliteWD, Device_Mouse_VERSA300Elite.PID_VERSA300EliteWD, 1, 0, 1);

                        // The battery reader starts only while the field is null. The field is
                        // cleared when 9E22 is missing at the teardown step after the mouse scan,
                        // or in the empty-list branch.
                        if (Thread_BatteryTimer_VERSA300ELITE == null)
                        {
                            Thread_BatteryTimer_VERSA300ELITE = new Thread(VERSA300ELITE_BatteryReadInput);
                            Thread_BatteryTimer_VERSA300ELITE.IsBackground = true;
                            Thread_BatteryTimer_VERSA300ELITE.Start(Device_Mouse_VERSA300Elite.device);
                        }

                    }
                    else if (DeviceList.Contains("VID_1915&PID_3006"))
                    {
                        // These two IDs only list a type. The 3006 mouse gets its object but no
                        // handle, and 3004 creates nothing.
                        MouseList.Add(EnumMouseType.VERSA300Elite_Mouse);

                        if (Device_Mouse_VERSA300Elite == null) Device_Mouse_VERSA300Elite = new Class_Mouse_VERSA300Elite();
                    }
                    else if (DeviceList.Contains("VID_1915&PID_3004"))
                    {
                        MouseList.Add(EnumMouseType.VERSA300Elite_Dongle);
                    }
                    // The MLG pair follows the VERSA300Elite pair, with its own object and its own
                    // battery thread field.
                    if (DeviceList.Contains("VID_0DB0&PID_BB4B"))
                    {
                        MouseList.Add(EnumMouseType.VERSA300Elite_MLG_Mouse);

                        if (Device_Mouse_VERSA300Elite_MLG == null)
                            Device_Mouse_VERSA300Elite_MLG = new Class_Mouse_VERSA300Elite_MLG();

                        if (_RDS == null) _RDS = new RawInputDeviceStruct();
                        if (_osd == null) _osd = new FloatingOSDWindow();

                        if (LowBatteryCurrentDevice == false)
                        {
                            if (LBOSD_Hwnd == IntPtr.Zero)
                            {
                                var helper = new WindowInteropHelper(System.Windows.Application.Current.MainWindow);
                                LBOSD_Hwnd = helper.Handle;
                            }

                            _RDS.rid[0].UsagePage = HIDPageMode.HID_USAGE_PAGE_VENDOR_DEFINED_BEGIN;
                            _RDS.rid[0].Usage = HIDUsageMode.HID_USAGE_PAGE_VENDOR_DEFINED_BEGIN;
                            _RDS.rid[0].Flags = RawInputDeviceStruct.RawInputDeviceFlags.INPUTSINK;
                            _RDS.rid[0].Target = LBOSD_Hwnd;
                            RawInputDeviceStruct.RegisterRawInputDevices(_RDS.rid, Convert.ToUInt32(_RDS.rid.Length), Convert.ToUInt32(System.Runtime.InteropServices.Marshal.SizeOf(_RDS.rid[0])));
                            LowBatteryCurrentDevice = true;
                            ProgramLogMessagePrint("Add RegisterRawInputDevices");
                        }

                        Device_Mouse_VERSA300Elite_MLG.device = HID_Basic.openMyDevice_Read(Device_Mouse_VERSA300Elite_MLG.VID_VERSA300Elite, Device_Mouse_VERSA300Elite_MLG.PID_VERSA300Elite, 1, 0, 1);
                    }
                    else if (DeviceList.Contains("VID_0DB0&PID_E52E"))
                    {
                        MouseList.Add(EnumMouseType.VERSA300Elite_MLG_Dongle);

                        if (Device_Mouse_VERSA300Elite_MLG == null)
                            Device_Mouse_VERSA300Elite_MLG = new Class_Mouse_VERSA300Elite_MLG();

                        if (_RDS == null) _RDS = new RawInputDeviceStruct();
                        if (_osd == null) _osd = new FloatingOSDWindow();

                        if (LowBatteryCurrentDevice == false)
                        {
                            if (LBOSD_Hwnd == IntPtr.Zero)
                            {
                                var helper = new WindowInteropHelper(System.Windows.Application.Current.MainWindow);
                                LBOSD_Hwnd = helper.Handle;
                            }

                            _RDS.rid[0].UsagePage = HIDPageMode.HID_USAGE_PAGE_VENDOR_DEFINED_BEGIN;
                            _RDS.rid[0].Usage = HIDUsageMode.HID_USAGE_PAGE_VENDOR_DEFINED_BEGIN;
                            _RDS.rid[0].Flags = RawInputDeviceStruct.RawInputDeviceFlags.INPUTSINK;
                            _RDS.rid[0].Target = LBOSD_Hwnd;
                            RawInputDeviceStruct.RegisterRawInputDevices(_RDS.rid, Convert.ToUInt32(_RDS.rid.Length), Convert.ToUInt32(System.Runtime.InteropServices.Marshal.SizeOf(_RDS.rid[0])));
                            LowBatteryCurrentDevice = true;
                            ProgramLogMessagePrint("Add RegisterRawInputDevices");
                        }

                        Dispatcher.Invoke(() =>
                        {
                            Hwnd = new WindowInteropHelper(System.Windows.Application.Current.MainWindow).EnsureHandle();
                            HwndSource.FromHwnd(Hwnd).AddHook(WndProc);
                            registerConsoleDisplayHandle = RegisterPowerSettingNotification(Hwnd, ref GUID_CONSOLE_DISPLAY_STATE, 0);
                        });

                        Device_Mouse_VERSA300Elite_MLG.device = HID_Basic.openMyDevice_Read(Device_Mouse_VERSA300Elite_MLG.VID_VERSA300EliteWD, Device_Mouse_VERSA300Elite_MLG.PID_VERSA300EliteWD, 1, 0, 1);

                        // Started once while the field is null. This method does not abort or
                        // clear Thread_BatteryTimer_VERSA300ELITE_MLG anywhere.
                        if (Thread_BatteryTimer_VERSA300ELITE_MLG == null)
                        {
                            Thread_BatteryTimer_VERSA300ELITE_MLG = new Thread(VERSA300ELITE_MLG_BatteryReadInput);
                            Thread_BatteryTimer_VERSA300ELITE_MLG.IsBackground = true;
                            Thread_BatteryTimer_VERSA300ELITE_MLG.Start(Device_Mouse_VERSA300Elite_MLG.device);
                        }
                    }
                    // Both wired GM51 IDs map to the same type and need no device work.
                    if (DeviceList.Contains("VID_0DB0&PID_0D51"))
                    {
                        MouseList.Add(EnumMouseType.GM51);
                    }
                    else if (DeviceList.Contains("VID_0DB0&PID_0F51"))
                    {
                        MouseList.Add(EnumMouseType.GM51);
                    }
                    // Either GM51W mouse ID takes this path. The dongle pair is tried only when
                    // neither mouse ID is present.
                    if (DeviceList.Contains("VID_0DB0&PID_0D5B") || DeviceList.Contains("VID_0DB0&PID_0F5B"))
                    {
                        MouseList.Add(EnumMouseType.GM51W_Mouse);

                        if (Device_Mouse_GM51W == null)
                            Device_Mouse_GM51W = new Class_Mouse_GM51W();

                        if (_RDS == null) _RDS = new RawInputDeviceStruct();
                        if (_osd == null) _osd = new FloatingOSDWindow();

                        if (LowBatteryCurrentDevice == false)
                        {
                            if (LBOSD_Hwnd == IntPtr.Zero)
                            {
                                var helper = new WindowInteropHelper(System.Windows.Application.Current.MainWindow);
                                LBOSD_Hwnd = helper.Handle;
                            }

                            _RDS.rid[0].UsagePage = HIDPageMode.HID_USAGE_PAGE_VENDOR_DEFINED_BEGIN;
                            _RDS.rid[0].Usage = HIDUsageMode.HID_USAGE_PAGE_VENDOR_DEFINED_BEGIN;
                            _RDS.rid[0].Flags = RawInputDeviceStruct.RawInputDeviceFlags.INPUTSINK;
                            _RDS.rid[0].Target = LBOSD_Hwnd;
                            RawInputDeviceStruct.RegisterRawInputDevices(_RDS.rid, Convert.ToUInt32(_RDS.rid.Length), Convert.ToUInt32(System.Runtime.InteropServices.Marshal.SizeOf(_RDS.rid[0])));
                            LowBatteryCurrentDevice = true;
                            ProgramLogMessagePrint("Add RegisterRawInputDevices");
                        }

                        // The handle of the scan before is closed first, but not while the
                        // page's reader thread runs, which may be blocked in a read on it.
                        if (Device_Mouse_GM51W.Thread_ReadInput == null) Device_Mouse_GM51W.CloseDevice();
                        Device_Mouse_GM51W.device = HID_Basic.openMyDevice_Read(Device_Mouse_GM51W.VID_GM51W, Device_Mouse_GM51W.PID_GM51W, 1, 0, 1);
                        // The battery is read right after the handle opens: with false on the
                        // mouse path here, and with true on the dongle path below.
                        Device_Mouse_GM51W.GetBattery_Outside(false);
                    }
                    else if (DeviceList.Contains("VID_0DB0&PID_0D5C") || DeviceList.Contains("VID_0DB0&PID_0F5C"))
                    {
                        MouseList.Add(EnumMouseType.GM51W_Dongle);

                        if (Device_Mouse_GM51W == null)
                            Device_Mouse_GM51W = new Class_Mouse_GM51W();

                        if (_RDS == null) _RDS = new RawInputDeviceStruct();
                        if (_osd == null) _osd = new FloatingOSDWindow();

                        if (LowBatteryCurrentDevice == false)
                        {
                            if (LBOSD_Hwnd == IntPtr.Zero)
                            {
                                var helper = new WindowInteropHelper(System.Windows.Application.Current.MainWindow);
                                LBOSD_Hwnd = helper.Handle;
                            }

                            _RDS.rid[0].UsagePage = HIDPageMode.HID_USAGE_PAGE_VENDOR_DEFINED_BEGIN;
                            _RDS.rid[0].Usage = HIDUsageMode.HID_USAGE_PAGE_VENDOR_DEFINED_BEGIN;
                            _RDS.rid[0].Flags = RawInputDeviceStruct.RawInputDeviceFlags.INPUTSINK;
                            _RDS.rid[0].Target = LBOSD_Hwnd;
                            RawInputDeviceStruct.RegisterRawInputDevices(_RDS.rid, Convert.ToUInt32(_RDS.rid.Length), Convert.ToUInt32(System.Runtime.InteropServices.Marshal.SizeOf(_RDS.rid[0])));
                            LowBatteryCurrentDevice = true;
                            ProgramLogMessagePrint("Add RegisterRawInputDevices");
                        }
                        Dispatcher.Invoke(() =>
                        {
                            Hwnd = new WindowInteropHelper(System.Windows.Application.Current.MainWindow).EnsureHandle();
                            HwndSource.FromHwnd(Hwnd).AddHook(WndProc);
                            registerConsoleDisplayHandle = RegisterPowerSettingNotification(Hwnd, ref GUID_CONSOLE_DISPLAY_STATE, 0);
                        });

                        // The handle of the scan before is closed first, but not while the
                        // page's reader thread runs, which may be blocked in a read on it.
                        if (Device_Mouse_GM51W.Thread_ReadInput == null) Device_Mouse_GM51W.CloseDevice();
                        Device_Mouse_GM51W.device = HID_Basic.openMyDevice_Read(Device_Mouse_GM51W.VID_GM51WD, Device_Mouse_GM51W.PID_GM51WD, 1, 0, 1);
                        Device_Mouse_GM51W.GetBattery_Outside(true);
                    }
                    if (DeviceList.Contains("VID_0DB0&PID_0D50"))
                    {
                        MouseList.Add(EnumMouseType.GM50);
                    }
                    // The GM41W handles are opened with numeric arguments rather than object
                    // fields. The wired ID passes 3403 and the wireless ID passes 3404 as the
                    // second argument.
                    if (DeviceList.Contains("VID_0DB0&PID_0D4B"))
                    {
                        MouseList.Add(EnumMouseType.GM41Wired);

                        if (Device_Mouse_GM41W == null)
                            Device_Mouse_GM41W = new Class_Mouse_GM41W();

                        Device_Mouse_GM41W.device = HID_Basic.openMyDevice_Read(3504, 3403, 1, 0, 1);

                        // The battery thread starts only while the field is null:
                        // GM41WWiredBattery here and GM41WBattery for the wireless ID. The field
                        // is cleared at the teardown step once neither ID is listed.
                        if (Thread_BatteryTimer_GM41W == null)
                        {
                            Thread_BatteryTimer_GM41W = new Thread(GM41WWiredBattery);
                            Thread_BatteryTimer_GM41W.IsBackground = true;
                            Thread_BatteryTimer_GM41W.Start(Device_Mouse_GM41W.device);
                        }
                    }
                    else if (DeviceList.Contains("VID_0DB0&PID_0D4C"))
                    {
                        if (Device_Mouse_GM41W == null)
                            Device_Mouse_GM41W = new Class_Mouse_GM41W();

                        MouseList.Add(EnumMouseType.GM41Wireless);

                        Device_Mouse_GM41W.device = HID_Basic.openMyDevice_Read(3504, 3404, 1, 0, 1);

                        if (Thread_BatteryTimer_GM41W == null)
                        {
                            Thread_BatteryTimer_GM41W = new Thread(GM41WBattery);
                            Thread_BatteryTimer_GM41W.IsBackground = true;
                            Thread_BatteryTimer_GM41W.Start(Device_Mouse_GM41W.device);
                        }

                        // Only the wireless path prepares the pop-up window.
                        if (_osd == null) _osd = new FloatingOSDWindow();
                    }

                    // The STALKER2 variant repeats the GM41W pattern with its own object, numeric
                    // arguments and thread field, and it is cleared by its own teardown check.
                    if (DeviceList.Contains("VID_0DB0&PID_04E2"))
                    {
                        MouseList.Add(EnumMouseType.GM41Wired_STALKER2);

                        if (Device_Mouse_GM41W_STALKER2 == null)
                            Device_Mouse_GM41W_STALKER2 = new Class_Mouse_GM41W_STALKER2();

                        Device_Mouse_GM41W_STALKER2.device = HID_Basic.openMyDevice_Read(3504, 1250, 1, 0, 1);

                        if (Thread_BatteryTimer_GM41W_STALKER2 == null)
                        {
                            Thread_BatteryTimer_GM41W_STALKER2 = new Thread(GM41WWiredBattery_STALKER2);
                            Thread_BatteryTimer_GM41W_STALKER2.IsBackground = true;
                            Thread_BatteryTimer_GM41W_STALKER2.Start(Device_Mouse_GM41W_STALKER2.device);
                        }
                    }
                    else if (DeviceList.Contains("VID_0DB0&PID_4518"))
                    {
                        if (Device_Mouse_GM41W_STALKER2 == null)
                            Device_Mouse_GM41W_STALKER2 = new Class_Mouse_GM41W_STALKER2();

                        MouseList.Add(EnumMouseType.GM41Wireless_STALKER2);

                        Device_Mouse_GM41W_STALKER2.device = HID_Basic.openMyDevice_Read(3504, 17688, 1, 0, 1);

                        if (Thread_BatteryTimer_GM41W_STALKER2 == null)
                        {
                            Thread_BatteryTimer_GM41W_STALKER2 = new Thread(GM41WBattery_STALKER2);
                            Thread_BatteryTimer_GM41W_STALKER2.IsBackground = true;
                            Thread_BatteryTimer_GM41W_STALKER2.Start(Device_Mouse_GM41W_STALKER2.device);
                        }

                        if (_osd == null) _osd = new FloatingOSDWindow();
                    }
                    // These models only list a type. Either ID of each pair is enough.
                    if (DeviceList.Contains("VID_0DB0&PID_0D41") || DeviceList.Contains("VID_0DB0&PID_0F41"))
                    {
                        MouseList.Add(EnumMouseType.GM41);
                    }
                    if (DeviceList.Contains("VID_0DB0&PID_0D31") || DeviceList.Contains("VID_0DB0&PID_0F31"))
                    {
                        MouseList.Add(EnumMouseType.GM31);
                    }
                    // GM31W mouse path: the handle is reopened, the battery thread is replaced on
                    // every scan, and power saving is cleared before the hook is set.
                    if (DeviceList.Contains("VID_0DB0&PID_0D3B") || DeviceList.Contains("VID_0DB0&PID_0F3B"))
                    {
                        if (Device_Mouse_GM31_GM31W == null)
                            Device_Mouse_GM31_GM31W = new Class_Mouse_GM31_GM31W();

                        MouseList.Add(EnumMouseType.GM31W_Mouse);

                        Device_Mouse_GM31_GM31W.device = HID_Basic.openMyDevice_Read(Device_Mouse_GM31_GM31W.VID_GM31W, Device_Mouse_GM31_GM31W.PID_GM31W, 1, 0, 1);

                        if (Thread_BatteryTimer_GM31W != null && Thread_BatteryTimer_GM31W.IsAlive) Thread_BatteryTimer_GM31W.Abort();
                        Thread_BatteryTimer_GM31W = new Thread(GM31Battery);
                        Thread_BatteryTimer_GM31W.Start(Device_Mouse_GM31_GM31W.device);
                        DataCenter.PowerSavingMode_GM31W = false;

                        Dispatcher.Invoke(() =>
                        {
                            Hwnd = new WindowInteropHelper(System.Windows.Application.Current.MainWindow).EnsureHandle();
                            HwndSource.FromHwnd(Hwnd).AddHook(WndProc);
                            registerConsoleDisplayHandle = RegisterPowerSettingNotification(Hwnd, ref GUID_CONSOLE_DISPLAY_STATE, 0);
                        });
                    }
                    else if (DeviceList.Contains("VID_0DB0&PID_0D3C") || DeviceList.Contains("VID_0DB0&PID_0F3C"))
                    {
                        // GM31W dongle path: the handle is opened, and a read-back exchange runs
                        // before the type is listed. An exception here leaves the method through
                        // the outer catch, so the type is not listed and the later checks are
                        // skipped.
                        if (Device_Mouse_GM31_GM31W == null)
                            Device_Mouse_GM31_GM31W = new Class_Mouse_GM31_GM31W();

                        Device_Mouse_GM31_GM31W.device = HID_Basic.openMyDevice_Read(Device_Mouse_GM31_GM31W.VID_GM31WD, Device_Mouse_GM31_GM31W.PID_GM31WD, 1, 0, 1);

                        // Both buffers are 65 bytes. Index 0 is left zero, and the command sits in
                        // bytes 1 and 2.
                        byte[] OutBuffer_ByteArr = new byte[65];
                        byte[] InputBuffer_ByteArr = new byte[65];

                        System.Array.Clear(OutBuffer_ByteArr, 0, 65);
                        System.Array.Clear(InputBuffer_ByteArr, 0, 65);

                        OutBuffer_ByteArr[1] = 0x0F;
                        OutBuffer_ByteArr[2] = 0x20;
                        // There is one write and read first. The loop below repeats only when the
                        // reply does not echo bytes 1 and 2 of the request.
                        HID_Basic.WriteDeviceOutput(Device_Mouse_GM31_GM31W.device, OutBuffer_ByteArr, 65);
                        HID_Basic.ReadDeviceInput(Device_Mouse_GM31_GM31W.device, InputBuffer_ByteArr, 65);
                        int _Count = 0;
                        // The exchange is retried up to 100 times with a 10 ms pause, about one
                        // second at most, and then the method goes on with whatever the last reply
                        // held. Trace: if the third reply echoes both bytes, _Count is 2 when the
                        // loop ends.
                        while (InputBuffer_ByteArr[1] != 0x0F || InputBuffer_ByteArr[2] != 0x20)
                        {
                            System.Array.Clear(OutBuffer_ByteArr, 0, 65);
                            OutBuffer_ByteArr[1] = 0x0F;
                            OutBuffer_ByteArr[2] = 0x20;
                            HID_Basic.WriteDeviceOutput(Device_Mouse_GM31_GM31W.device, OutBuffer_ByteArr, 65);
                            HID_Basic.ReadDeviceInput(Device_Mouse_GM31_GM31W.device, InputBuffer_ByteArr, 65);
                            Thread.Sleep(10);
                            _Count++;
                            if (_Count >= 100)
                                break;
                        }

                        // Bytes 5 to 8 of the reply are kept and written back unchanged, with 0x29
                        // in byte 2 of the next request.
                        Byte _RGB_Red = InputBuffer_ByteArr[5];
                        Byte _RGB_Gre = InputBuffer_ByteArr[6];
                        Byte _RGB_Blu = InputBuffer_ByteArr[7];
                        Byte _Brightness = InputBuffer_ByteArr[8];

                        System.Array.Clear(OutBuffer_ByteArr, 0, 65);
                        System.Array.Clear(InputBuffer_ByteArr, 0, 65);

                        OutBuffer_ByteArr[1] = 0x0F;
                        OutBuffer_ByteArr[2] = 0x29;
                        OutBuffer_ByteArr[5] = _RGB_Red;
                        OutBuffer_ByteArr[6] = _RGB_Gre;
                        OutBuffer_ByteArr[7] = _RGB_Blu;
                        OutBuffer_ByteArr[8] = _Brightness;
                        HID_Basic.WriteDeviceOutput(Device_Mouse_GM31_GM31W.device, OutBuffer_ByteArr, 65);
                        // A 10 ms pause separates this write from the read of its reply.
                        Thread.Sleep(10);
                        HID_Basic.ReadDeviceInput(Device_Mouse_GM31_GM31W.device, InputBuffer_ByteArr, 65);

                        // The OSD window and the screen size are prepared before the OSD battery
                        // thread starts.
                        if (_osd == null) _osd = new FloatingOSDWindow();
                        WorkAreaWidth = Screen.PrimaryScreen.Bounds.Width;
                        WorkAreaHeight = Screen.PrimaryScreen.Bounds.Height;

                        // The dongle uses the shared Thread_BatteryTimer field, replaced on each
                        // scan. The cleanup after the mouse scan aborts it when the dongle is gone
                        // or when a GM31W mouse ID is also present.
                        if (Thread_BatteryTimer != null && Thread_BatteryTimer.IsAlive) Thread_BatteryTimer.Abort();
                        Thread_BatteryTimer = new Thread(GM31BatteryOSD);
                        Thread_BatteryTimer.Start(Device_Mouse_GM31_GM31W.device);

                        // The type is added only after the exchange and the thread start have
                        // finished.
                        MouseList.Add(EnumMouseType.GM31W_Dongle);

                        Dispatcher.Invoke(() =>
                        {
                            Hwnd = new WindowInteropHelper(System.Windows.Application.Current.MainWindow).Handle;
                            var source = HwndSource.FromHwnd(Hwnd);
                            source.AddHook(WndProc);
                            registerConsoleDisplayHandle = RegisterPowerSettingNotification(Hwnd, ref GUID_CONSOLE_DISPLAY_STATE, 0);
                        });

                    }
                    if (DeviceList.Contains("VID_0DB0&PID_0D30") || DeviceList.Contains("VID_0DB0&PID_0F30"))
                    {


                        MouseList.Add(EnumMouseType.GM30);
                    }
                    // GM20Elite has its own try, so a failure is logged under its name and the
                    // scan goes on. The type is listed only when isHIDOpened and isInit are both
                    // true after HIDDeviceInit and HIDDeviceOpen.
                    if (DeviceList.Contains("VID_0DB0&PID_0D2E"))
                    {


                        try
                        {
                            if (Device_Mouse_GM20Elite == null)
                                Device_Mouse_GM20Elite = new Class_Mouse_GM20Elite();

                            Device_Mouse_GM20Elite.HIDDeviceInit();
                            Device_Mouse_GM20Elite.HIDDeviceOpen();

                            if (Device_Mouse_GM20Elite.isHIDOpened && Device_Mouse_GM20Elite.isInit)
                            {
                                MouseList.Add(EnumMouseType.GM20Elite);
                            }
                        }
                        catch (Exception ex)
                        {
                            ErrorLogMessagePrint("DetectDevice - GM20 Elite", ex);
                        }
                    }
                    if (DeviceList.Contains("VID_0DB0&PID_0D20"))
                    {
                        MouseList.Add(EnumMouseType.GM20);
                    }
                    if (DeviceList.Contains("VID_0DB0&PID_0D11") || DeviceList.Contains("VID_0DB0&PID_8022"))
                    {
                        MouseList.Add(EnumMouseType.GM11);
                    }
                    // GM08 relies on a USB driver, and _OpenUsbDriver's result is stored in
                    // HaveDriver. Without the driver, an install request is sent over C_Client.
                    // With it, a feature report is sent, and the saved DPI data may be loaded.
                    if (DeviceList.Contains("VID_0DB0&PID_0D08"))
                    {
                        MouseList.Add(EnumMouseType.GM08);

                        if (Device_Mouse_GM08 == null)
                            Device_Mouse_GM08 = new Class_Mouse_GM08();

                        DataCenter._MainWindow.Device_Mouse_GM08.HaveDriver = DataCenter._MainWindow.Device_Mouse_GM08._OpenUsbDriver();
                        if (DataCenter._MainWindow.Device_Mouse_GM08.HaveDriver == false)
                        {
                            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GM08InatallDriver);
                        }
                        else if (DataCenter._MainWindow.Device_Mouse_GM08.HaveDriver)
                        {
                            // A handle is opened with numeric arguments, and a 9-byte feature
                            // report with bytes 1 and 2 set is sent. The handle is kept only in
                            // this local variable.
                            IntPtr device = HID_Basic.openMyDevice(3504, 3336, 0, 0, 1);
                            byte[] buffer = new byte[9];
                            buffer[1] = 33;
                            buffer[2] = 0x0a;
                            HID_Basic.SetFeature(device, buffer, 9);


                            // bLoadGM08 is a one-shot flag. It is cleared before the file test, so
                            // the load is attempted at most once while the flag stays false, even
                            // when DPI_Data.txt is missing.
                            if (bLoadGM08)
                            {
                                bLoadGM08 = false;
                                if (File.Exists(GearPath + @"GM08\" + @"DPI_Data.txt"))
                                {
                                    Dispatcher.Invoke(() =>
                                    {
                                        if (DataCenter._GM08 == null)
                                            DataCenter._GM08 = new UC_GM08();

                                        DataCenter._GM08.CurrentMouseType = EnumMouseType.GM08;
                                        // The two commands to the component are bracketed by
                                        // SetMysticLightSync, first with "0D08" and then with an
                                        // empty string, with a 10 ms gap between the two sends.
                                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D08");
                                        C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GM08SetDPIData);
                                        Thread.Sleep(10);
                                        C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GM08SetDPILevel);
                                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                                    });
                                }
                            }
                        }
                    }
                    // DM07 shares the Class_Mouse_GM08 object and the same driver check. bLoadDM07
                    // is its own one-shot flag, cleared as soon as the driver is present.
                    if (DeviceList.Contains("VID_0DB0&PID_CD07"))
                    {
                        MouseList.Add(EnumMouseType.DM07);

                        if (Device_Mouse_GM08 == null)
                            Device_Mouse_GM08 = new Class_Mouse_GM08();

                        DataCenter._MainWindow.Device_Mouse_GM08.HaveDriver = DataCenter._MainWindow.Device_Mouse_GM08._OpenUsbDriver();
                        if (DataCenter._MainWindow.Device_Mouse_GM08.HaveDriver == false)
                        {
                            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GM08InatallDriver);
                        }
                        else if (DataCenter._MainWindow.Device_Mouse_GM08.HaveDriver && bLoadDM07)
                        {
                            bLoadDM07 = false;
                            // The file path uses the DM07 type, so it does not depend on the
                            // currently selected mouse type.
                            if (File.Exists(GearPath + EnumMouseType.DM07.ToString() + @"\" + @"DPI_Data.txt"))
                            {
                                Dispatcher.Invoke(() =>
                                {
                                    if (DataCenter._GM08 == null)
                                        DataCenter._GM08 = new UC_GM08();

                                    DataCenter._GM08.CurrentMouseType = EnumMouseType.DM07;
                                });
                                // The page is created on the dispatcher first. This thread then
                                // waits 1 s and calls SetDPI_DPI_All on that page from the
                                // scanning thread.
                                Thread.Sleep(1000);
                                DataCenter._GM08.SetDPI_DPI_All();
                            }
                        }
                    }

                    #region Check Device Popup
                    // This is the mouse counterpart of the headset popup check, comparing
                    // MouseType_temp with the rebuilt MouseList.
                    if (MouseType_temp != EnumMouseType.Error && MouseList.Contains(MouseType_temp) == false && DeviceType == EnumDeviceType.Mouse)
                    {
                        Dispatcher.Invoke(() =>
                        {
                            DeviceType = EnumDeviceType.Error;
                            if (grid_pop_window.Visibility == Visibility.Visible)
                            {
                                Canvas_Main.Children.Clear();
                                grid_pop_window.Visibility = Visibility.Hidden;
                            }
                        });
                    }

                    #endregion

                    // Distinct keeps the first occurrence of each type in order, so the list used
                    // below has no repeats.
                    MouseList = MouseList.Distinct().ToList();

                    // This stops the GM31W dongle thread when the dongle is absent or when a GM31W
                    // mouse ID is present. Trace: 0D3B and 0D3C are both listed, so only the mouse
                    // branch ran above. The first clause is false but the second is true, so
                    // Thread_BatteryTimer is aborted.
                    if ((!DeviceList.Contains("VID_0DB0&PID_0D3C") && !DeviceList.Contains("VID_0DB0&PID_0F3C")) || DeviceList.Contains("VID_0DB0&PID_0D3B") || DeviceList.Contains("VID_0DB0&PID_0F3B"))
                    {
                        if (Thread_BatteryTimer != null)
                        {
                            Thread_BatteryTimer.Abort();
                            Thread_BatteryTimer = null;
                        }
                        DataCenter.PowerSavingMode_GM31W = false;
                    }
                    // The GM31W mouse thread is stopped only when neither wired GM31W ID is
                    // listed.
                    if (!DeviceList.Contains("VID_0DB0&PID_0D3B") && !DeviceList.Contains("VID_0DB0&PID_0F3B"))
                    {
                        if (Thread_BatteryTimer_GM31W != null)
                        {
                            Thread_BatteryTimer_GM31W.Abort();
                            Thread_BatteryTimer_GM31W = null;
                        }
                        DataCenter.PowerSavingMode_GM31W = false;
                    }

                    // A thread is aborted only while it is alive, and the field is cleared either
                    // way, so the next scan that finds the device starts a new one.
                    if (!DeviceList.Contains("VID_0DB0&PID_0D4B") && !DeviceList.Contains("VID_0DB0&PID_0D4C"))
                    {
                        if (Thread_BatteryTimer_GM41W != null)
                        {
                            if (Thread_BatteryTimer_GM41W.IsAlive)
                            {
                                Thread_BatteryTimer_GM41W.Abort();

                            }
                            Thread_BatteryTimer_GM41W = null;
                        }
                    }

                    if (!DeviceList.Contains("VID_0DB0&PID_04E2") && !DeviceList.Contains("VID_0DB0&PID_4518"))
                    {
                        if (Thread_BatteryTimer_GM41W_STALKER2 != null)
                        {
                            if (Thread_BatteryTimer_GM41W_STALKER2.IsAlive)
                            {
                                Thread_BatteryTimer_GM41W_STALKER2.Abort();

                            }
                            Thread_BatteryTimer_GM41W_STALKER2 = null;
                        }
                    }
                    // Only the dongle ID keeps this thread; the 87CF mouse path never starts it.
                    if (!DeviceList.Contains("VID_0DB0&PID_9E22"))
                    {
                        if (Thread_BatteryTimer_VERSA300ELITE != null)
                        {
                            if (Thread_BatteryTimer_VERSA300ELITE.IsAlive)
                            {
                                Thread_BatteryTimer_VERSA300ELITE.Abort();

                            }
                            Thread_BatteryTimer_VERSA300ELITE = null;
                        }
                    }
                    // IsReadInputRunning is cleared before the abort so that a reader loop
                    // checking it can end. Both the object's reader and the battery thread are
                    // then stopped, and the object itself is kept.
                    if (!DeviceList.Contains("VID_0DB0&PID_8BA3") && !DeviceList.Contains("VID_0DB0&PID_E77E"))
                    {
                        if (Device_Mouse_VERSA3008K != null)
                        {
                            Device_Mouse_VERSA3008K.IsReadInputRunning = false;
                            if (Device_Mouse_VERSA3008K.Thread_ReadInput != null)
                            {
                                if (Device_Mouse_VERSA3008K.Thread_ReadInput.IsAlive)
                                {
                                    Device_Mouse_VERSA3008K.Thread_ReadInput.Abort();
                                }

                                Device_Mouse_VERSA3008K.Thread_ReadInput = null;
                            }
                        }

                        if (Thread_BatteryTimer_VERSA3008K != null)
                        {
                            if (Thread_BatteryTimer_VERSA3008K.IsAlive)
                            {
                                Thread_BatteryTimer_VERSA3008K.Abort();
                            }
                            Thread_BatteryTimer_VERSA3008K = null;
                        }
                    }
                    // VERSAPRO teardown. CancelIoEx with a null OVERLAPPED cancels every pending
                    // I/O request on the handle, so a reader blocked in a read can return before
                    // the handle is closed. Each reader then gets 500 ms to finish and is
                    // interrupted if it is still alive. Errors are ignored, and the fields are
                    // cleared and the object released afterwards in every case.
                    if ((DeviceList.Contains("VID_0DB0&PID_361A") == false && DeviceList.Contains("VID_0DB0&PID_1FC6") == false))
                    {
                        // Resetting the check lets the low-battery decision run again on the next
                        // connection.
                        DataCenter.OSD_VERSAPRO_Check = false;
                        if (Device_Mouse_VERSAPROW != null)
                        {
                            try
                            {
                                if (Device_Mouse_VERSAPROW.device != IntPtr.Zero)
                                {
                                    CancelIoEx(Device_Mouse_VERSAPROW.device, IntPtr.Zero);
                                    HID_Basic.CloseDevice(Device_Mouse_VERSAPROW.device);
                                    Device_Mouse_VERSAPROW.device = IntPtr.Zero;
                                }

                                if (Device_Mouse_VERSAPROW.Thread_ReadInput != null && Device_Mouse_VERSAPROW.Thread_ReadInput.IsAlive)
                                {
                                    if (!Device_Mouse_VERSAPROW.Thread_ReadInput.Join(500))
                                    {
                                        try { Device_Mouse_VERSAPROW.Thread_ReadInput.Interrupt(); } catch { }
                                    }
                                }

                                if (Device_Mouse_VERSAPROW.Thread_ReadInput_DPI != null && Device_Mouse_VERSAPROW.Thread_ReadInput_DPI.IsAlive)
                                {
                                    if (!Device_Mouse_VERSAPROW.Thread_ReadInput_DPI.Join(500))
                                    {
                                        try { Device_Mouse_VERSAPROW.Thread_ReadInput_DPI.Interrupt(); } catch { }
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                // ignore
                            }
                            Device_Mouse_VERSAPROW.Thread_ReadInput = null;
                            Device_Mouse_VERSAPROW.Thread_ReadInput_DPI = null;
                            Device_Mouse_VERSAPROW = null;
                        }
                    }
                    // Most keyboard checks only list a type, and each ID pair maps to one type.
                    if (DeviceList.Contains("VID_0D22&PID_0B80"))
                    {
                        KeyboardList.Add(EnumKeyboardType.GK80);
                    }
                    if (DeviceList.Contains("VID_0D22&PID_0B70"))
                    {
                        KeyboardList.Add(EnumKeyboardType.GK70);
                    }
                    if (DeviceList.Contains("VID_0DB0&PID_0B7A") || DeviceList.Contains("VID_0DB0&PID_FB7A"))
                    {
                        KeyboardList.Add(EnumKeyboardType.GK71_Sonic);
                    }
                    if (DeviceList.Contains("VID_0DB0&PID_0B5D") || DeviceList.Contains("VID_0DB0&PID_FB5D"))
                    {
                        KeyboardList.Add(EnumKeyboardType.GK50_EliteTKL);
                    }
                    if (DeviceList.Contains("VID_0DB0&PID_0B5C") || DeviceList.Contains("VID_0DB0&PID_FB5C"))
                    {
                        KeyboardList.Add(EnumKeyboardType.GK50_LPTKL);
                    }
                    if (DeviceList.Contains("VID_0DB0&PID_0B5B") || DeviceList.Contains("VID_0DB0&PID_FB5B"))
                    {
                        KeyboardList.Add(EnumKeyboardType.GK50_Elite);
                    }
                    if (DeviceList.Contains("VID_0DB0&PID_0B5A") || DeviceList.Contains("VID_0DB0&PID_FB5A"))
                    {
                        KeyboardList.Add(EnumKeyboardType.GK50_LP);
                    }
                    if (DeviceList.Contains("VID_0DB0&PID_0B50"))
                    {
                        KeyboardList.Add(EnumKeyboardType.GK50);
                    }
                    // GK41, GK41_Lite and GK41_STALKER2 share one UC_GK50LP_All page, created on
                    // the dispatcher the first time any of them is found.
                    if (DeviceList.Contains("VID_0DB0&PID_0B41") || DeviceList.Contains("VID_0DB0&PID_FB41"))
                    {
                        KeyboardList.Add(EnumKeyboardType.GK41);
                        this.Dispatcher.Invoke(() =>
                        {
                            if (DataCenter._GK50LP_All == null)
                                DataCenter._GK50LP_All = new UC_GK50LP_All();
                        });
                    }
                    if (DeviceList.Contains("VID_0DB0&PID_0B4A") || DeviceList.Contains("VID_0DB0&PID_FB4A"))
                    {
                        KeyboardList.Add(EnumKeyboardType.GK41_Lite);
                        this.Dispatcher.Invoke(() =>
                        {
                            if (DataCenter._GK50LP_All == null)
                                DataCenter._GK50LP_All = new UC_GK50LP_All();
                        });
                    }
                    if (DeviceList.Contains("VID_0DB0&PID_3C16") || DeviceList.Contains("VID_0DB0&PID_FBE0"))
                    {
                        KeyboardList.Add(EnumKeyboardType.GK41_STALKER2);
                        this.Dispatcher.Invoke(() =>
                        {
                            if (DataCenter._GK50LP_All == null)
                                DataCenter._GK50LP_All = new UC_GK50LP_All();
                        });
                    }
                    if (DeviceList.Contains("VID_0DB0&PID_CBB6"))
                    {
                        KeyboardList.Add(EnumKeyboardType.STRIKE600);
                    }
                    // The STRIKEPRO keyboard (B231) and dongle (1620) share Device_Keyboard_Strike
                    // and follow the VERSAPRO pattern: raw-input registration, power hook, one
                    // read handle and a battery read.
                    if (DeviceList.Contains("VID_0DB0&PID_B231"))
                    {
                        KeyboardList.Add(EnumKeyboardType.STRIKEPRO_Keyboard);

                        if (Device_Keyboard_Strike == null)
                            Device_Keyboard_Strike = new Class_Keyboard_PELRAVELProtocol();

                        if (_RDS == null) _RDS = new RawInputDeviceStruct();
                        if (_osd == null) _osd = new FloatingOSDWindow();

                        if (LowBatteryCurrentDevice == false)
                        {
                            if (LBOSD_Hwnd == IntPtr.Zero)
                            {
                                var helper = new WindowInteropHelper(System.Windows.Application.Current.MainWindow);
                                LBOSD_Hwnd = helper.Handle;
                            }

                            _RDS.rid[0].UsagePage = HIDPageMode.HID_USAGE_PAGE_VENDOR_DEFINED_BEGIN;
                            _RDS.rid[0].Usage = HIDUsageMode.HID_USAGE_PAGE_VENDOR_DEFINED_BEGIN;
                            _RDS.rid[0].Flags = RawInputDeviceStruct.RawInputDeviceFlags.INPUTSINK;
                            _RDS.rid[0].Target = LBOSD_Hwnd;
                            RawInputDeviceStruct.RegisterRawInputDevices(_RDS.rid, Convert.ToUInt32(_RDS.rid.Length), Convert.ToUInt32(System.Runtime.InteropServices.Marshal.SizeOf(_RDS.rid[0])));
                            LowBatteryCurrentDevice = true;
                            ProgramLogMessagePrint("Add RegisterRawInputDevices");
                        }

                        Dispatcher.Invoke(() =>
                        {
                            Hwnd = new WindowInteropHelper(System.Windows.Application.Current.MainWindow).EnsureHandle();
                            HwndSource.FromHwnd(Hwnd).AddHook(WndProc);
                            registerConsoleDisplayHandle = RegisterPowerSettingNotification(Hwnd, ref GUID_CONSOLE_DISPLAY_STATE, 0);
                        });

                        Device_Keyboard_Strike.device = HID_Basic.openMyDevice_Read(Device_Keyboard_Strike.VID_StrikeProW, Device_Keyboard_Strike.PID_StrikeProW, 1, 0, 1);

                        // The battery is read with false on the keyboard path and with true on the
                        // dongle path.
                        Device_Keyboard_Strike.GetBattery_Outside(false);

                        // The keyboard page is created once and kept across scans.
                        this.Dispatcher.Invoke(() =>
                        {
                            if (DataCenter._Keyboard_Strike == null)
                                DataCenter._Keyboard_Strike = new UC_Keyboard_Strike();
                        });
                    }
                    else if (DeviceList.Contains("VID_0DB0&PID_1620"))
                    {
                        KeyboardList.Add(EnumKeyboardType.STRIKEPRO_Dongle);

                        if (Device_Keyboard_Strike == null)
                            Device_Keyboard_Strike = new Class_Keyboard_PELRAVELProtocol();

                        if (_RDS == null) _RDS = new RawInputDeviceStruct();
                        if (_osd == null) _osd = new FloatingOSDWindow();

                        if (LowBatteryCurrentDevice == false)
                        {
                            if (LBOSD_Hwnd == IntPtr.Zero)
                            {
                                var helper = new WindowInteropHelper(System.Windows.Application.Current.MainWindow);
                                LBOSD_Hwnd = helper.Handle;
                            }

                            _RDS.rid[0].UsagePage = RawInputDeviceStruct.HidUsagePage.HID_USAGE_PAGE_VENDOR_DEFINED_BEGIN;
                            _RDS.rid[0].Usage = RawInputDeviceStruct.HidUsage.HID_USAGE_PAGE_VENDOR_DEFINED_BEGIN;
                            _RDS.rid[0].Flags = RawInputDeviceStruct.RawInputDeviceFlags.INPUTSINK;
                            _RDS.rid[0].Target = LBOSD_Hwnd;
                            RawInputDeviceStruct.RegisterRawInputDevices(_RDS.rid, Convert.ToUInt32(_RDS.rid.Length), Convert.ToUInt32(System.Runtime.InteropServices.Marshal.SizeOf(_RDS.rid[0])));
                            LowBatteryCurrentDevice = true;
                            WriteLog("Add RegisterRawInputDevices - Strike_ProZero_Wireless");
                        }

                        Dispatcher.Invoke(() =>
                        {
                            Hwnd = new WindowInteropHelper(System.Windows.Application.Current.MainWindow).EnsureHandle();
                            HwndSource.FromHwnd(Hwnd).AddHook(WndProc);
                            registerConsoleDisplayHandle = RegisterPowerSettingNotification(Hwnd, ref GUID_CONSOLE_DISPLAY_STATE, 0);
                        });

                        Device_Keyboard_Strike.device = HID_Basic.openMyDevice_Read(Device_Keyboard_Strike.VID_StrikeProWD, Device_Keyboard_Strike.PID_StrikeProWD, 1, 0, 1);
                        Device_Keyboard_Strike.GetBattery_Outside(true);

                        // This is the same once-per-connection decision as for VERSAPRO, but it
                        // runs on the scanning thread. It tracks its band in DataCenter.IntLoop
                        // and its once flag in OSD_STRIKEPRO_Check, and only the pop-up goes
                        // through the dispatcher.
                        if (DataCenter.OSD_STRIKEPRO_Check == false)
                        {
                            DataCenter.OSD_STRIKEPRO_Check = true;
                            try
                            {

                            // The bands match the VERSAPRO ones (1-10, 11-20 and 21-30), and a
                            // charge of 45 or more resets IntLoop.
                            if (Device_Keyboard_Strike.Battery > 0 && Device_Keyboard_Strike.Battery <= 30)
                            {

                                Color _OSD_TEXT_COLOR = Color.Transparent;
                                int ShowTime = 0;
                                int ten = 0;
                                int twenty = 0;
                                int thirty = 0;
                                int batteryshow = 0;
                                RegistryKey CurrentUser = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                                string KeyPath = @"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\Data\0x1620";
                                // A missing key or value throws here. The catch below logs it, so
                                // the rest of the scan and the device list update still run.
                                RegistryKey regKey = CurrentUser.OpenSubKey(KeyPath.Replace(@"\", @"\\"));
                                string _Statu = "";
                                if (Device_Keyboard_Strike.Battery <= 10)
                                {

                                    string _ = regKey.GetValue("CurrentProfile").ToString();
                                    if (!string.IsNullOrEmpty(_))
                                    {
                                        if (_ == "1")
                                            _Statu = regKey.GetValue("OSDOnOff_1").ToString();
                                        else if (_ == "2")
                                            _Statu = regKey.GetValue("OSDOnOff_2").ToString();
                                        else if (_ == "3")
                                            _Statu = regKey.GetValue("OSDOnOff_3").ToString();

                                        if (_Statu == "True")
                                        {
                                            if (_ == "1")
                                            {
                                                ten = Convert.ToInt32(regKey.GetValue("Time_10_1").ToString());
                                                DataCenter.Alpha = Convert.ToByte(regKey.GetValue("Alpha_1").ToString());
                                            }
                                            else if (_ == "2")
                                            {
                                                ten = Convert.ToInt32(regKey.GetValue("Time_10_2").ToString());
                                                DataCenter.Alpha = Convert.ToByte(regKey.GetValue("Alpha_2").ToString());
                                            }
                                            else if (_ == "3")
                                            {
                                                ten = Convert.ToInt32(regKey.GetValue("Time_10_3").ToString());
                                                DataCenter.Alpha = Convert.ToByte(regKey.GetValue("Alpha_3").ToString());
                                            }

                                            // Trace: the first connection at 9% with IntLoop at 0
                                            // sets it to 10 and shows the red pop-up. A reconnect
                                            // at 9% finds 10 and shows nothing until a reading of
                                            // 45 or more resets the state.
                                            if (DataCenter.IntLoop == 0 || DataCenter.IntLoop == 20)
                                            {
                                                DataCenter.IntLoop = 10;
                                                ShowTime = ten;
                                                batteryshow = 10;
                                                _OSD_TEXT_COLOR = Color.Red;
                                                try { ProgramLogMessagePrint("\t[ Battery ] Strike Battery under 10 %, OSD Profile " + _ + "Show"); } catch { }
                                            }
                                        }
                                    }
                                }
                                else if (Device_Keyboard_Strike.Battery <= 20)
                                {

                                    string _ = regKey.GetValue("CurrentProfile").ToString();
                                    if (!string.IsNullOrEmpty(_))
                                    {

                                        if (_ == "1")
                                            _Statu = regKey.GetValue("OSDOnOff_1").ToString();
                                        else if (_ == "2")
                                            _Statu = regKey.GetValue("OSDOnOff_2").ToString();
                                        else if (_ == "3")
                                            _Statu = regKey.GetValue("OSDOnOff_3").ToString();

                                        if (_Statu == "True")
                                        {
                                            if (_ == "1")
                                            {
                                                twenty = Convert.ToInt32(regKey.GetValue("Time_20_1").ToString());
                                                DataCenter.Alpha = Convert.ToByte(regKey.GetValue("Alpha_1").ToString());
                                            }
                                            else if (_ == "2")
                                            {
                                                twenty = Convert.ToInt32(regKey.GetValue("Time_20_2").ToString());
                                                DataCenter.Alpha = Convert.ToByte(regKey.GetValue("Alpha_2").ToString());
                                            }
                                            else if (_ == "3")
                                            {
                                                twenty = Convert.ToInt32(regKey.GetValue("Time_20_3").ToString());
                                                DataCenter.Alpha = Convert.ToByte(regKey.GetValue("Alpha_3").ToString());
                                            }
                                            if (DataCenter.IntLoop == 0 || DataCenter.IntLoop == 30)
                                            {
                                                DataCenter.IntLoop = 20;
                                                ShowTime = twenty;
                                                batteryshow = 20;
                                                _OSD_TEXT_COLOR = Color.Orange;
                                                try { ProgramLogMessagePrint("\t[ Battery ] Strike Battery under 20 %, OSD Profile " + _ + "Show"); } catch { }
                                            }
                                        }
                                    }
                                }
                                else if (Device_Keyboard_Strike.Battery <= 30)
                                {

                                    string _ = regKey.GetValue("CurrentProfile").ToString();
                                    if (!string.IsNullOrEmpty(_))
                                    {

                                        if (_ == "1")
                                            _Statu = regKey.GetValue("OSDOnOff_1").ToString();
                                        else if (_ == "2")
                                            _Statu = regKey.GetValue("OSDOnOff_2").ToString();
                                        else if (_ == "3")
                                            _Statu = regKey.GetValue("OSDOnOff_3").ToString();

                                        if (_Statu == "True")
                                        {
                                            if (_ == "1")
                                            {
                                                thirty = Convert.ToInt32(regKey.GetValue("Time_30_1").ToString());
                                                DataCenter.Alpha = Convert.ToByte(regKey.GetValue("Alpha_1").ToString());
                                            }
                                            else if (_ == "2")
                                            {
                                                thirty = Convert.ToInt32(regKey.GetValue("Time_30_2").ToString());
                                                DataCenter.Alpha = Convert.ToByte(regKey.GetValue("Alpha_2").ToString());
                                            }
                                            else if (_ == "3")
                                            {
                                                thirty = Convert.ToInt32(regKey.GetValue("Time_30_3").ToString());
                                                DataCenter.Alpha = Convert.ToByte(regKey.GetValue("Alpha_3").ToString());
                                            }
                                            if (DataCenter.IntLoop == 0)
                                            {
                                                DataCenter.IntLoop = 30;
                                                ShowTime = thirty;
                                                batteryshow = 30;
                                                _OSD_TEXT_COLOR = Color.Yellow;
                                                try { ProgramLogMessagePrint("\t[ Battery ] Battery under 30 %, OSD Profile " + _ + "Show"); } catch { }
                                            }
                                        }
                                    }
                                }

                                // The pop-up needs both an enabled profile and a band that passed
                                // its state test.
                                if (_Statu == "True" && _OSD_TEXT_COLOR != Color.Transparent)
                                {
                                    this.Dispatcher.Invoke(async () =>
                                    {
                                        _osd.Show_New(DataCenter.Alpha, (ShowTime * 1000), "STRIKEPRO", batteryshow);
                                        this.Thread_ListTimer = new Thread(ListTimer);
                                        // For example, Time_20_2 set to 3 gives the string
                                        // "STRIKEPRO |3000".
                                        this.Thread_ListTimer.Start("STRIKEPRO |" + (ShowTime * 1000).ToString());
                                        LoopFunction("STRIKEPRO");
                                    });
                                }
                            }
                            else if (Device_Keyboard_Strike.Battery >= 45)
                            {
                                if (DataCenter.IntLoop != 0)
                                {
                                    ProgramLogMessagePrint("\t[ Battery ] Strike Battery Over 45 %, OSD Reset");
                                }
                                DataCenter.IntLoop = 0;
                            }
                            }
                            catch (Exception ex)
                            {
                                // Failures are logged, and the page creation below still runs.
                                ErrorLogMessagePrint("Detect_MultipleDevice - STRIKEPRO OSD", ex);
                            }
                        }

                        this.Dispatcher.Invoke(() =>
                        {
                            if (DataCenter._Keyboard_Strike == null)
                                DataCenter._Keyboard_Strike = new UC_Keyboard_Strike();
                        });
                    }
                    else
                    {
                        try
                        {
                            // When neither STRIKEPRO ID is listed, Thread_BatteryTimer_STRIKEPRO
                            // is aborted and cleared. Errors from the abort are swallowed.
                            if (Thread_BatteryTimer_STRIKEPRO != null)
                            {
                                if (Thread_BatteryTimer_STRIKEPRO.IsAlive)
                                {
                                    Thread_BatteryTimer_STRIKEPRO.Abort();

                                }
                                Thread_BatteryTimer_STRIKEPRO = null;
                            }
                        }
                        catch { }
                    }

                    #region Check Device Popup

                    // This is the keyboard counterpart of the popup check.
                    if (KeyboardType_temp != EnumKeyboardType.Error && KeyboardList.Contains(KeyboardType_temp) == false && DeviceType == EnumDeviceType.Keyboard)
                    {
                        Dispatcher.Invoke(() =>
                        {
                            DeviceType = EnumDeviceType.Error;
                            if (grid_pop_window.Visibility == Visibility.Visible)
                            {
                                Canvas_Main.Children.Clear();
                                grid_pop_window.Visibility = Visibility.Hidden;
                            }
                        });
                    }
                    // Strike teardown: both reader threads are aborted if alive, the object is
                    // dropped, and OSD_STRIKEPRO_Check is reset so the decision runs again on the
                    // next connection.
                    if (!DeviceList.Contains("VID_0DB0&PID_1620") && !DeviceList.Contains("VID_0DB0&PID_B231"))
                    {
                        DataCenter.OSD_STRIKEPRO_Check = false;
                        if (Device_Keyboard_Strike != null)
                        {
                            if (Device_Keyboard_Strike.Thread_ReadInput?.IsAlive == true)
                            {
                                Device_Keyboard_Strike.Thread_ReadInput.Abort();
                            }
                            if (Device_Keyboard_Strike.Thread_ReadInput_DeviceReturn?.IsAlive == true)
                            {
                                Device_Keyboard_Strike.Thread_ReadInput_DeviceReturn.Abort();
                            }
                            Device_Keyboard_Strike = null;
                        }
                    }

                    // STRIKE700: a new object replaces the old one on every scan. The wired ID
                    // marks it as connected and not a dongle, and the first matching device card
                    // gets SetBattery(100, true).
                    if (DeviceList.Contains("VID_0DB0&PID_32C0"))
                    {
                        KeyboardList.Add(EnumKeyboardType.STRIKE700_Keyboard);
                        Device_Keyboard_Strike700 = new Class_Keyboard_Strike700();
                        DataCenter._MainWindow.Device_Keyboard_Strike700._is_dongle = false;
                        DataCenter._MainWindow.Device_Keyboard_Strike700._is_connected = true;
                        // 3504 and 12992 are stored in the VID and PID fields here. The dongle
                        // path stores 3504 and 36506.
                        DataCenter._MainWindow.Device_Keyboard_Strike700.VID_STRIKE700_1 = 3504;
                        DataCenter._MainWindow.Device_Keyboard_Strike700.PID_STRIKE700_1 = 12992;

                        DataCenter._MainWindow.Dispatcher.Invoke(() =>
                        {
                            if (DataCenter._MainWindow.UC_DeviceCardPanel.Children.Count != 0)
                            {
                                foreach (UC_DeviceCard card in DataCenter._MainWindow.UC_DeviceCardPanel.Children)
                                {
                                    if (card.DeviceType == EnumDeviceType.Keyboard && card.KeyboardType == EnumKeyboardType.STRIKE700_Keyboard)
                                    {
                                        card.SetBattery(100, true);
                                        break;
                                    }
                                }
                            }

                        });
                    }
                    else if (DeviceList.Contains("VID_0DB0&PID_8E9A"))
                    {
                        KeyboardList.Add(EnumKeyboardType.STRIKE700_Dongle);
                        Device_Keyboard_Strike700 = new Class_Keyboard_Strike700();
                        DataCenter._MainWindow.Device_Keyboard_Strike700._is_dongle = true;
                        DataCenter._MainWindow.Device_Keyboard_Strike700.VID_STRIKE700_1 = 3504;
                        DataCenter._MainWindow.Device_Keyboard_Strike700.PID_STRIKE700_1 = 36506;
                        // The dongle path starts a background STRIKE700_BatteryReadInput thread
                        // held only in a local variable, so this method keeps no reference with
                        // which to stop it.
                        Thread Thread_ReadInput = new Thread(STRIKE700_BatteryReadInput);
                        Thread_ReadInput.IsBackground = true;
                        Thread_ReadInput.Start();
                    }

                    // When no device page is open (DeviceType is Error) but a gamepad type is
                    // remembered, the gamepad list and the remembered type are cleared before the
                    // checks below refill the list.
                    if (DeviceType == EnumDeviceType.Error && GamePadType_temp != EnumGamePadType.Error)
                    {
                        GamePadList.Clear();
                        GamePadType_temp = EnumGamePadType.Error;
                        ProgramLogMessagePrint("Force cleared GamePadList due to DeviceType=Error");
                    }

                    // Either ID lists Force_Pro_wired. The object's ReadData thread is started
                    // when the object is new, or restarted when its state equals exactly Aborted,
                    // Stopped or Unstarted. Any other state, such as a running thread, is kept.
                    if (DeviceList.Contains("VID_0DB0&PID_DDD1") || DeviceList.Contains("VID_0DB0&PID_E0F8"))
                    {
                        GamePadList.Add(EnumGamePadType.Force_Pro_wired);
                        try
                        {
                            if (Device_GamePad_ForceProWireless == null)
                            {
                                Device_GamePad_ForceProWireless = new Class_GamePad_ForceProWireless();
                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadInput_Thread = new Thread(new ThreadStart(DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadData));
                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadInput_Thread.Start();
                            }
                            else if (DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadInput_Thread.ThreadState == ThreadState.Aborted)
                            {
                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadInput_Thread = new Thread(new ThreadStart(DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadData));
                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadInput_Thread.Start();
                            }
                            else if (DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadInput_Thread.ThreadState == ThreadState.Stopped)
                            {
                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadInput_Thread = new Thread(new ThreadStart(DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadData));
                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadInput_Thread.Start();
                            }
                            else if (DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadInput_Thread.ThreadState == ThreadState.Unstarted)
                            {
                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadInput_Thread = new Thread(new ThreadStart(DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadData));
                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.ReadInput_Thread.Start();
                            }

                            // GatDeviceID and ReadDeviceVersion are each followed by a 50 ms pause
                            // before DeviceVersion is read.
                            Device_GamePad_ForceProWireless.GatDeviceID();
                            Thread.Sleep(50);
                            Device_GamePad_ForceProWireless.ReadDeviceVersion();
                            Thread.Sleep(50);

                            // DeviceVersion picks the reply. With 0, SKin_FeedBack_DeviceInfo is
                            // sent alone to target 9999, and the color-code command is sent with
                            // "0" appended. With 1, the device info is sent with
                            // "11,VID_0DB0&PID_DDD1" appended, and the color-code command with
                            // "1". Any other value sends nothing.
                            switch (Device_GamePad_ForceProWireless.DeviceVersion)
                            {
                                case 0:
                                    C_Client.SendData(9999, DataCenter.SKin_FeedBack_DeviceInfo);
                                    byte[] data_2 = Encoding.UTF8.GetBytes("0");
                                    // The loop joins the command bytes and the payload. With an
                                    // N-byte command, indices 0 to N-1 copy the command and index
                                    // N holds the single byte of "0".
                                    byte[] data_3 = new byte[DataCenter.CMD_ForcePRO_ReturnColorCode.Length + data_2.Length];
                                    for (int i = 0; i < data_3.Length; i++)
                                    {
                                        data_3[i] = (i < DataCenter.CMD_ForcePRO_ReturnColorCode.Length) ? DataCenter.CMD_ForcePRO_ReturnColorCode[i] : data_2[i - DataCenter.CMD_ForcePRO_ReturnColorCode.Length];
                                    }
                                    C_Client.SendData(DataCenter.ComponentID, data_3);
                                    break;
                                case 1:
                                    byte[] data_5 = Encoding.UTF8.GetBytes("11,VID_0DB0&PID_DDD1");
                                    byte[] data_6 = new byte[DataCenter.SKin_FeedBack_DeviceInfo.Length + data_5.Length];
                                    for (int i = 0; i < data_6.Length; i++)
                                    {
                                        data_6[i] = (i < DataCenter.SKin_FeedBack_DeviceInfo.Length) ? DataCenter.SKin_FeedBack_DeviceInfo[i] : data_5[i - DataCenter.SKin_FeedBack_DeviceInfo.Length];
                                    }
                                    C_Client.SendData(9999, data_6);
                                    byte[] data_7 = Encoding.UTF8.GetBytes("1");
                                    byte[] data_8 = new byte[DataCenter.CMD_ForcePRO_ReturnColorCode.Length + data_7.Length];
                                    for (int i = 0; i < data_8.Length; i++)
                                    {
                                        data_8[i] = (i < DataCenter.CMD_ForcePRO_ReturnColorCode.Length) ? DataCenter.CMD_ForcePRO_ReturnColorCode[i] : data_7[i - DataCenter.CMD_ForcePRO_ReturnColorCode.Length];
                                    }
                                    C_Client.SendData(DataCenter.ComponentID, data_8);
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            ErrorLogMessagePrint("DetectDevice - Force Pro", ex);
                        }
                    }
                    // GC300 – detect wired/wireless without changing DeviceType
                    if (DeviceList.Any(d =>
                        d.Contains("VID_0DB0") &&
                        d.Contains("C0F0")))
                    {
                        // These checks match substrings inside each ID string rather than whole
                        // entries, so any entry containing both VID_0DB0 and C0F0 counts. The
                        // wireless type is preferred, and wired is listed only when no such entry
                        // exists.
                        GamePadList.Add(EnumGamePadType.GC300W_wireless);
                    }
                    else if (DeviceList.Any(d =>
                        d.Contains("VID_0DB0") &&
                        d.Contains("0126")))
                    {
                        GamePadList.Add(EnumGamePadType.GC300W_wired);
                    }


                    // If a gamepad page is open for a type that is no longer listed, a GC300 swap
                    // between wired and wireless keeps the page and moves GamePadType to the new
                    // type. Any other loss closes the page.
                    if (GamePadType_temp != EnumGamePadType.Error && GamePadList.Contains(GamePadType_temp) == false && DeviceType == EnumDeviceType.GamePad)
                    {
                        if ((GamePadType_temp == EnumGamePadType.GC300W_wireless && GamePadList.Contains(EnumGamePadType.GC300W_wired)) ||
                            (GamePadType_temp == EnumGamePadType.GC300W_wired && GamePadList.Contains(EnumGamePadType.GC300W_wireless)))
                        {
                            // Trace: the page shows GC300W_wireless, the C0F0 entry is gone, and
                            // an 0126 entry is present. GamePadList holds GC300W_wired, so newType
                            // is wired and GamePadType_temp follows it.
                            EnumGamePadType newType = GamePadList.Contains(EnumGamePadType.GC300W_wired)
                                ? EnumGamePadType.GC300W_wired
                                : EnumGamePadType.GC300W_wireless;
                            GamePadType_temp = newType;
                            Dispatcher.Invoke(() =>
                            {
                                GamePadType = newType;
                                ProgramLogMessagePrint($"GC300W switched: {GamePadType_temp} → {newType} (DeviceList rescan)");
                            });
                        }
                        else
                        {
                            Dispatcher.Invoke(() =>
                            {
                                DeviceType = EnumDeviceType.Error;
                                GamePadList.Clear();
                                bool guardActive =
                                    GamePadType_temp == EnumGamePadType.GC300W_wired ||
                                    GamePadType_temp == EnumGamePadType.GC300W_wireless;
                                // While a GC300 calibration guard is active, the popup is left
                                // visible, yet DeviceType and the remembered type are still
                                // cleared.
                                if (!guardActive || !DataCenter.IsGC300CalibrationGuardActive)
                                {
                                    if (grid_pop_window.Visibility == Visibility.Visible)
                                    {
                                        Canvas_Main.Children.Clear();
                                        grid_pop_window.Visibility = Visibility.Hidden;
                                    }
                                }
                                GamePadType_temp = EnumGamePadType.Error;
                            });
                        }
                    }

                    #endregion
                    // Single-value types: each one is set when its ID is found. The check after it
                    // closes an open page of that kind when the remembered _temp value differs
                    // from the current value.
                    if (DeviceList.Contains("VID_1462&PID_905D"))
                    {
                        B905DType = EnumB905DType.B905D;
                    }
                    if (B905DType_temp != EnumB905DType.Error && B905DType_temp != B905DType && DeviceType == EnumDeviceType.B905D)
                    {
                        Dispatcher.Invoke(() =>
                        {
                            DeviceType = EnumDeviceType.Error;
                            if (grid_pop_window.Visibility == Visibility.Visible)
                            {
                                Canvas_Main.Children.Clear();
                                grid_pop_window.Visibility = Visibility.Hidden;
                            }
                        });
                    }
                    if (DeviceList.Contains("VID_1462&PID_B931"))
                    {
                        KC013Type = EnumKC013Type.KC013;
                    }
                    if (KC013Type_temp != EnumKC013Type.Error && KC013Type_temp != KC013Type && DeviceType == EnumDeviceType.KC013)
                    {
                        Dispatcher.Invoke(() =>
                        {
                            DeviceType = EnumDeviceType.Error;
                            if (grid_pop_window.Visibility == Visibility.Visible)
                            {
                                Canvas_Main.Children.Clear();
                                grid_pop_window.Visibility = Visibility.Hidden;
                            }
                        });
                    }
                    if (DeviceList.Contains("VID_1462&PID_4EA4"))
                    {
                        MEG381Type = EnumMEG381Type.MEG381;
                        // CMD_MEG381_KC is resized to three bytes and byte 2 is zeroed, so every
                        // send from here carries 0 in that position.
                        Array.Resize(ref DataCenter.CMD_MEG381_KC, 3);
                        DataCenter.CMD_MEG381_KC[2] = 0;
                        C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_MEG381_KC);
                    }
                    if (MEG381Type_temp != EnumMEG381Type.Error && MEG381Type_temp != MEG381Type && DeviceType == EnumDeviceType.MEG381)
                    {
                        Dispatcher.Invoke(() =>
                        {
                            DeviceType = EnumDeviceType.Error;
                            if (grid_pop_window.Visibility == Visibility.Visible)
                            {
                                Canvas_Main.Children.Clear();
                                grid_pop_window.Visibility = Visibility.Hidden;
                            }
                        });
                    }
                    // This entry is matched by a name string in DeviceList, not by a VID/PID pair.
                    if (DeviceList.Contains("MAG B300 Trident S (MS-B936)"))
                    {
                        G_Key_Type = Enum_G_Key_Type.G_Key;
                    }
                    if (G_Key_Type_temp != Enum_G_Key_Type.Error && G_Key_Type_temp != G_Key_Type && DeviceType == EnumDeviceType.G_Key)
                    {
                        Dispatcher.Invoke(() =>
                        {
                            DeviceType = EnumDeviceType.Error;
                            if (grid_pop_window.Visibility == Visibility.Visible)
                            {
                                Canvas_Main.Children.Clear();
                                grid_pop_window.Visibility = Visibility.Hidden;
                            }
                        });
                    }
                    if (DeviceList.Contains("VID_1462&PID_922C"))
                    {
                        B922_Type = EnumB922Type.B922;
                    }
                    if (B922_Type_Temp != EnumB922Type.Error && B922_Type_Temp != B922_Type && DeviceType == EnumDeviceType.B922)
                    {
                        Dispatcher.Invoke(() =>
                        {
                            DeviceType = EnumDeviceType.Error;
                            if (grid_pop_window.Visibility == Visibility.Visible)
                            {
                                Canvas_Main.Children.Clear();
                                grid_pop_window.Visibility = Visibility.Hidden;
                            }
                        });
                    }

                    // The AIHMI board is found from the BIOS SystemProductName value. The empty
                    // default is returned when that value is absent, which fails the Contains
                    // test.
                    if (Registry.GetValue("HKEY_LOCAL_MACHINE\\HARDWARE\\DESCRIPTION\\System\\BIOS", "SystemProductName", "").ToString().Contains("MEG Z890 Vision X AI"))
                    {
                        AIHMI_Type = EnumAIHMIType.AIHMI;
                    }

                    if (AIHMI_Type_Temp != EnumAIHMIType.Error && AIHMI_Type_Temp != AIHMI_Type && DeviceType == EnumDeviceType.AIHMI)
                    {
                        Dispatcher.Invoke(() =>
                        {
                            DeviceType = EnumDeviceType.Error;
                            if (grid_pop_window.Visibility == Visibility.Visible)
                            {
                                Canvas_Main.Children.Clear();
                                grid_pop_window.Visibility = Visibility.Hidden;
                            }
                        });
                    }
                    // The hook is removed first and set again only when one of the listed
                    // keyboards or mice is present, so its state follows this scan.
                    DataCenter._Device.UnHook();
                    if (KeyboardList.Contains(EnumKeyboardType.GK50_Elite) || KeyboardList.Contains(EnumKeyboardType.GK50_LP)
                        || KeyboardList.Contains(EnumKeyboardType.GK50_LPTKL) || KeyboardList.Contains(EnumKeyboardType.GK71_Sonic)
                        || KeyboardList.Contains(EnumKeyboardType.GK70) || KeyboardList.Contains(EnumKeyboardType.GK80)
                        || KeyboardList.Contains(EnumKeyboardType.GK41) || KeyboardList.Contains(EnumKeyboardType.GK41_Lite) || KeyboardList.Contains(EnumKeyboardType.GK41_STALKER2)
                        || KeyboardList.Contains(EnumKeyboardType.GK50_EliteTKL) || KeyboardList.Contains(EnumKeyboardType.STRIKEPRO_Dongle)
                        || KeyboardList.Contains(EnumKeyboardType.STRIKEPRO_Keyboard) || KeyboardList.Contains(EnumKeyboardType.STRIKE600)
                        || MouseList.Contains(EnumMouseType.GM31) || MouseList.Contains(EnumMouseType.GM31W_Mouse) || MouseList.Contains(EnumMouseType.GM31W_Dongle) || MouseList.Contains(EnumMouseType.GM51)
                        || MouseList.Contains(EnumMouseType.GM51W_Mouse) || MouseList.Contains(EnumMouseType.GM51W_Dongle)
                        || MouseList.Contains(EnumMouseType.VERSA300Elite_Mouse) || MouseList.Contains(EnumMouseType.VERSA300Elite_Dongle)
                        || MouseList.Contains(EnumMouseType.VERSAPRO_WIRELESS_Dongle) || MouseList.Contains(EnumMouseType.VERSAPRO_WIRELESS_Mouse) || MouseList.Contains(EnumMouseType.VERSA300Elite_MLG_Mouse) || MouseList.Contains(EnumMouseType.VERSA300Elite_MLG_Dongle))
                    {
                        DataCenter._Device.SetHook();
                    }
                }
                else
                {
                    // Empty-list branch: the hook is removed, the listed battery threads and the
                    // VERSA3008K reader are stopped, and then the UI is reset.
                    DataCenter._Device.UnHook();

                    if (Thread_BatteryTimer_VERSA300ELITE != null)
                    {
                        if (Thread_BatteryTimer_VERSA300ELITE.IsAlive)
                        {
                            Thread_BatteryTimer_VERSA300ELITE.Abort();
                        }
                        Thread_BatteryTimer_VERSA300ELITE = null;
                    }
                    if (Thread_BatteryTimer != null)
                    {
                        if (Thread_BatteryTimer.IsAlive)
                        {
                            Thread_BatteryTimer.Abort();
                        }
                        Thread_BatteryTimer = null;
                    }
                    DataCenter.PowerSavingMode_GM31W = false;
                    if (Thread_BatteryTimer_GM31W != null)
                    {
                        if (Thread_BatteryTimer_GM31W.IsAlive)
                        {
                            Thread_BatteryTimer_GM31W.Abort();
                        }
                        Thread_BatteryTimer_GM31W = null;
                    }
                    DataCenter.PowerSavingMode_GM31W = false;
                    if (Thread_BatteryTimer_GH50W != null)
                    {
                        if (Thread_BatteryTimer_GH50W.IsAlive)
                        {
                            Thread_BatteryTimer_GH50W.Abort();
                        }
                        Thread_BatteryTimer_GH50W = null;
                    }

                    if (Thread_BatteryTimer_GM41W != null)
                    {
                        if (Thread_BatteryTimer_GM41W.IsAlive)
                        {
                            Thread_BatteryTimer_GM41W.Abort();
                        }
                        Thread_BatteryTimer_GM41W = null;
                    }

                    if (Thread_BatteryTimer_GM41W_STALKER2 != null)
                    {
                        if (Thread_BatteryTimer_GM41W_STALKER2.IsAlive)
                        {
                            Thread_BatteryTimer_GM41W_STALKER2.Abort();
                        }
                        Thread_BatteryTimer_GM41W_STALKER2 = null;
                    }

                    if (Thread_BatteryTimer_STRIKEPRO != null)
                    {
                        if (Thread_BatteryTimer_STRIKEPRO.IsAlive)
                        {
                            Thread_BatteryTimer_STRIKEPRO.Abort();
                        }
                        Thread_BatteryTimer_STRIKEPRO = null;
                    }

                    if (Thread_BatteryTimer_VERSA3008K != null)
                    {
                        if (Thread_BatteryTimer_VERSA3008K.IsAlive)
                        {
                            Thread_BatteryTimer_VERSA3008K.Abort();
                        }
                        Thread_BatteryTimer_VERSA3008K = null;
                    }
                    if (Device_Mouse_VERSA3008K != null)
                    {
                        Device_Mouse_VERSA3008K.IsReadInputRunning = false;
                        if (Device_Mouse_VERSA3008K.Thread_ReadInput != null)
                        {
                            if (Device_Mouse_VERSA3008K.Thread_ReadInput.IsAlive)
                            {
                                Device_Mouse_VERSA3008K.Thread_ReadInput.Abort();
                            }
                            Device_Mouse_VERSA3008K.Thread_ReadInput = null;
                        }
                    }

                    Dispatcher.Invoke(() =>
                    {
                        DeviceType = EnumDeviceType.Error;
                        if (grid_pop_window.Visibility == Visibility.Visible)
                        {
                            Canvas_Main.Children.Clear();
                            grid_pop_window.Visibility = Visibility.Hidden;
                        }
                        // CMD_ShowDevice keeps its first 8 bytes, and the UTF-8 text is copied
                        // after them. The empty string here leaves the command 8 bytes long, so it
                        // is sent with no names.
                        byte[] data9 = System.Text.Encoding.UTF8.GetBytes("");
                        Array.Resize(ref DataCenter.CMD_ShowDevice, 8 + data9.Length);
                        Array.Copy(data9, 0, DataCenter.CMD_ShowDevice, 8, data9.Length);
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_ShowDevice);
                        UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                    });
                    // Returning here skips the name list and the touch-panel step.
                    return;
                }

                // Names are appended in a fixed order, and most end with a semicolon. For example,
                // GM50 and GK80 give "CLUTCH GM50;VIGOR GK80;".
                string str_device = "";
                if (HeadsetList.Count() != 0)
                {
                    if (HeadsetList.Contains(EnumHeadsetType.GH70))
                    {
                        str_device += "IMMERSE GH70;".Trim();
                    }
                    if (HeadsetList.Contains(EnumHeadsetType.GH50))
                    {
                        str_device += "IMMERSE GH50;".Trim();
                    }
                    if (HeadsetList.Contains(EnumHeadsetType.GH61))
                    {
                        str_device += "IMMERSE GH61;".Trim();
                    }
                    if (HeadsetList.Contains(EnumHeadsetType.GH40ENC))
                    {
                        str_device += "IMMERSE GH40 ENC;".Trim();
                    }
                    if (HeadsetList.Contains(EnumHeadsetType.GH50W))
                    {
                        str_device += "IMMERSE GH50 Wireless;".Trim();
                    }
                    if (HeadsetList.Contains(EnumHeadsetType.MAESTRO300))
                    {
                        str_device += "MAESTRO 300;".Trim();
                    }
                    if (HeadsetList.Contains(EnumHeadsetType.MAESTRO500))
                    {
                        str_device += "MAESTRO 500;".Trim();
                    }
                }

                if (MouseList.Count() != 0)
                {
                    if (MouseList.Contains(EnumMouseType.GM70_ND) || MouseList.Contains(EnumMouseType.GM70_TI))
                    {
                        str_device += "CLUTCH GM70;".Trim();
                    }

                    if (MouseList.Contains(EnumMouseType.GM70_NDWL) || MouseList.Contains(EnumMouseType.GM70_TIWL))
                    {
                        str_device += "CLUTCH GM70 Wireless;".Trim();
                    }
                    if (MouseList.Contains(EnumMouseType.GM60))
                    {
                        str_device += "CLUTCH GM60;".Trim();
                    }
                    if (MouseList.Contains(EnumMouseType.GM50))
                    {
                        str_device += "CLUTCH GM50;".Trim();
                    }

                    if (MouseList.Contains(EnumMouseType.GM51))
                    {
                        str_device += "CLUTCH GM51 LIGHTWEIGHT;";
                    }
                    if (MouseList.Contains(EnumMouseType.GM51W_Mouse) || MouseList.Contains(EnumMouseType.GM51W_Dongle))
                    {
                        str_device += "CLUTCH GM51 LIGHTWEIGHT WIRELESS;";
                    }

                    if (MouseList.Contains(EnumMouseType.GM41))
                    {
                        str_device += "CLUTCH GM4l LIGHTWEIGHT;";
                    }
                    if (MouseList.Contains(EnumMouseType.GM41Wired) || MouseList.Contains(EnumMouseType.GM41Wireless))
                    {
                        str_device += "CLUTCH GM41 LIGHTWEIGHT WIRELESS;";
                    }

                    if (MouseList.Contains(EnumMouseType.GM41Wired_STALKER2) || MouseList.Contains(EnumMouseType.GM41Wireless_STALKER2))
                    {
                        str_device += "CLUTCH GM41 LIGHTWEIGHT WIRELESS STALKER 2 EDITION;";
                    }

                    if (MouseList.Contains(EnumMouseType.GM31))
                    {
                        str_device += "CLUTCH GM31 LIGHTWEIGHT;";
                    }
                    if (MouseList.Contains(EnumMouseType.GM31W_Mouse) || MouseList.Contains(EnumMouseType.GM31W_Dongle))
                    {
                        str_device += "CLUTCH GM31 LIGHTWEIGHT WIRELESS;".Trim();
                    }
                    if (MouseList.Contains(EnumMouseType.GM30))
                    {
                        str_device += "CLUTCH GM30;".Trim();
                    }

                    if (MouseList.Contains(EnumMouseType.GM20Elite))
                    {
                        str_device += "CLUTCH GM20 ELITE;";
                    }
                    if (MouseList.Contains(EnumMouseType.GM20))
                    {
                        str_device += "CLUTCH GM20;";
                    }
                    if (MouseList.Contains(EnumMouseType.GM11))
                    {
                        str_device += "CLUTCH GM11;";
                    }
                    if (MouseList.Contains(EnumMouseType.GM08))
                    {
                        str_device += "CLUTCH GM08;";
                    }
                    if (MouseList.Contains(EnumMouseType.DM07))
                    {
                        str_device += "CLUTCH DM07;";
                    }
                    if (MouseList.Contains(EnumMouseType.VERSA3008K_Mouse) || MouseList.Contains(EnumMouseType.VERSA3008K_Dongle))
                    {
                        str_device += "VERSA 300 WIRELESS 8K;";
                    }
                    if (MouseList.Contains(EnumMouseType.VERSA5008K_Mouse) || MouseList.Contains(EnumMouseType.VERSA5008K_Dongle))
                    {
                        str_device += "VERSA 500 WIRELESS 8K;";
                    }
                    if (MouseList.Contains(EnumMouseType.VERSA300Elite_Mouse) || MouseList.Contains(EnumMouseType.VERSA300Elite_Dongle))
                    {
                        str_device += "VERSA 300 ELITE WIRELESS;";
                    }
                    if (MouseList.Contains(EnumMouseType.VERSA300Elite_MLG_Mouse) || MouseList.Contains(EnumMouseType.VERSA300Elite_MLG_Dongle))
                    {
                        str_device += "VERSA WIRELESS MLG Edition;";
                    }
                    if (MouseList.Contains(EnumMouseType.VERSAPRO_WIRELESS_Mouse) || MouseList.Contains(EnumMouseType.VERSAPRO_WIRELESS_Dongle))
                    {
                        str_device += "VERSA PRO WIRELESS;";
                    }
                }
                else if (DataCenter._MainWindow != null && DataCenter._MainWindow.Device_Mouse_GM41W != null)
                {
                    // With no mice listed, the GM41W object's reader thread is aborted and
                    // cleared, and the object is kept.
                    if (DataCenter._MainWindow.Device_Mouse_GM41W.Thread_ReadInput != null)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM41W.Thread_ReadInput.Abort();
                        DataCenter._MainWindow.Device_Mouse_GM41W.Thread_ReadInput = null;
                    }
                }
                if (KeyboardList.Count != 0)
                {
                    if (KeyboardList.Contains(EnumKeyboardType.GK80))
                    {
                        str_device += "VIGOR GK80;".Trim();
                    }
                    if (KeyboardList.Contains(EnumKeyboardType.GK70))
                    {
                        str_device += "VIGOR GK70;".Trim();
                    }
                    if (KeyboardList.Contains(EnumKeyboardType.GK50))
                    {
                        str_device += "VIGOR GK50;".Trim();
                    }
                    if (KeyboardList.Contains(EnumKeyboardType.GK50_LP))
                    {
                        str_device += "VIGOR GK50 LOW PROFILE;".Trim();
                    }
                    if (KeyboardList.Contains(EnumKeyboardType.GK50_Elite))
                    {
                        str_device += "VIGOR GK50 ELITE;".Trim();
                    }
                    if (KeyboardList.Contains(EnumKeyboardType.GK50_LPTKL))
                    {
                        str_device += "VIGOR GK50 LOW PROFILE TKL;".Trim();
                    }
                    if (KeyboardList.Contains(EnumKeyboardType.GK71_Sonic))
                    {
                        str_device += "VIGOR GK71 SONIC;".Trim();
                    }
                    if (KeyboardList.Contains(EnumKeyboardType.GK41))
                    {
                        str_device += "VIGOR GK41 DUSK;".Trim();
                    }
                    if (KeyboardList.Contains(EnumKeyboardType.GK50_EliteTKL))
                    {
                        str_device += "VIGOR GK50 ELITE TKL";
                    }
                    if (KeyboardList.Contains(EnumKeyboardType.GK41_Lite))
                    {
                        str_device += "VIGOR GK41;".Trim();
                    }
                    if (KeyboardList.Contains(EnumKeyboardType.GK41_STALKER2))
                    {
                        str_device += "VIGOR GK41 STALKER 2 EDITION;".Trim();
                    }
                    if (KeyboardList.Contains(EnumKeyboardType.STRIKEPRO_Keyboard))
                    {
                        str_device += "STRIKE PRO WIRELESS;";
                    }
                    if (KeyboardList.Contains(EnumKeyboardType.STRIKEPRO_Dongle))
                    {
                        str_device += "STRIKE PRO WIRELESS;";
                    }
                    if (KeyboardList.Contains(EnumKeyboardType.STRIKE600))
                    {
                        str_device += "STRIKE 600;".Trim();
                    }
                    if (KeyboardList.Contains(EnumKeyboardType.STRIKE700_Keyboard))
                    {
                        str_device += "STRIKE 700;".Trim();
                    }
                    if (KeyboardList.Contains(EnumKeyboardType.STRIKE700_Dongle))
                    {
                        str_device += "STRIKE 700;".Trim();
                    }
                }

                // The wired and wireless variants of each gamepad add the same name, so having
                // both present adds that name twice.
                if (GamePadList.Count > 0)
                {
                    if (GamePadList.Contains(EnumGamePadType.Force_Pro_wired))
                    {
                        str_device += "FORCE PRO WIRELESS;";
                    }
                    if (GamePadList.Contains(EnumGamePadType.Force_Pro_wireless))
                    {
                        str_device += "FORCE PRO WIRELESS;";
                    }
                    if (GamePadList.Contains(EnumGamePadType.GC300W_wired))
                    {
                        str_device += "FORCE GC300 WIRELESS;";
                    }
                    if (GamePadList.Contains(EnumGamePadType.GC300W_wireless))
                    {
                        str_device += "FORCE GC300 WIRELESS;";
                    }
                }

                // These entries add a separator only when a later one of them is set. Trace: B905D
                // and G_Key are set, KC013 and MEG381 are not. The string gets "B905D", then ";",
                // then "MAG Trident S G Key".
                if (B905DType != EnumB905DType.Error)
                {
                    str_device += B905DType.ToString();
                    if (KC013Type != EnumKC013Type.Error || MEG381Type != EnumMEG381Type.Error || G_Key_Type != Enum_G_Key_Type.Error)
                    {
                        str_device += ";";
                    }
                }

                if (KC013Type != EnumKC013Type.Error)
                {
                    // TryFindResource returns null for a missing key, and appending null adds
                    // nothing.
                    str_device += TryFindResource("T_String_KC013_MarketName") as string;
                    if (MEG381Type != EnumMEG381Type.Error || G_Key_Type != Enum_G_Key_Type.Error)
                    {
                        str_device += ";";
                    }
                }

                if (MEG381Type != EnumMEG381Type.Error)
                {
                    str_device += TryFindResource("T_String_MEG381CQR_MarketName") as string;
                    if (G_Key_Type != Enum_G_Key_Type.Error)
                    {
                        str_device += ";";
                    }
                }

                if (G_Key_Type != Enum_G_Key_Type.Error)
                {
                    str_device += "MAG Trident S G Key";
                }

                // The B922 and AIHMI names are appended without a separator, and both use the same
                // resource key.
                if (B922_Type != EnumB922Type.Error)
                {
                    str_device += TryFindResource("T_String_MEG_HMI_MarketName") as string;
                }
                if (AIHMI_Type != EnumAIHMIType.Error)
                {
                    str_device += TryFindResource("T_String_MEG_HMI_MarketName") as string;
                }
                // Device cards are rebuilt before the name list is sent, both on the dispatcher.
                // Trace: "CLUTCH GM50;" is 12 bytes, so CMD_ShowDevice grows to 20 bytes with the
                // text starting at index 8.
                Dispatcher.Invoke(new Action(() =>
                {
                    NewDeviceCards_Multiple( );
                    byte[] ShowDevice = System.Text.Encoding.UTF8.GetBytes(str_device);
                    Array.Resize(ref DataCenter.CMD_ShowDevice, 8 + ShowDevice.Length);
                    Array.Copy(ShowDevice, 0, DataCenter.CMD_ShowDevice, 8, ShowDevice.Length);
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_ShowDevice);
                }));

                try
                {
                    // The touch-panel step runs only when the B922 type is set; otherwise the
                    // watcher is stopped.
                    if (B922_Type != EnumB922Type.Error)
                    {
                        // If the registry flag TouchPELRAVELCenter is "1", the panel page opens in
                        // the center. A missing key throws and is logged by the catch below.
                        if (RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\MEG_HMI\MEG Trident X2 HMI".Replace("\\", "\\\\")).GetValue("TouchPELRAVELCenter").ToString() == "1")
                        {
                            // On the dispatcher, the popup is hidden and the center is opened on
                            // its "Gaming Gear" page. The panel then gets a reset command and a
                            // version request 10 ms apart, and the B922 page is prepared and
                            // shown.
                            Dispatcher.Invoke(async () =>
                            {
                                if (this.grid_pop_window.Visibility == Visibility.Visible)
                                {
                                    this.grid_pop_window.Visibility = Visibility.Hidden;
                                }
                                Open_PELRAVELCenter("Gaming Gear");
                                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_ResetB922TouchPanel);
                                Thread.Sleep(10);
                                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GetVersionB922);
                                if (Device_TouchPanel_B922 == null)
                                    Device_TouchPanel_B922 = new Class_TouchPanel_B922();

                                // bShow and DeviceType are set before the version and language
                                // steps, so the page is shown below unless those steps change
                                // bShow.
                                bShow = true;
                                DeviceType = EnumDeviceType.B922;

                                // The version counter is reset to 0 before GetB922FWVersion runs.
                                GetB922FWVersion_Count = 0;
                                GetB922FWVersion();

                                // An empty or "0" language takes the platform's display LCID and
                                // marks an update as needed. Any other value goes to
                                // DevectNewVersion_B922, which may set NeedUpdate.
                                if (string.IsNullOrEmpty(B922_Language) || B922_Language == "0")
                                {
                                    B922_Language = DataCenter.PlatformInfo.DisplayLCID.ToString();
                                    NeedUpdate = true;
                                }
                                else
                                {
                                    DevectNewVersion_B922("B922", B922_Language);
                                }

                                // When NeedUpdate is set, FWUpdate runs with "B922". Otherwise the
                                // MEG_HMI page is created once and made the current page, and
                                // B922_Type_Temp records the shown type for later popup checks.
                                if (NeedUpdate)
                                {
                                    FWUpdate(B922_Type.ToString());
                                }
                                else
                                {
                                    if (DataCenter._MEG_HMI == null)
                                        DataCenter._MEG_HMI = new UC_MEG_HMI();

                                    UserControl_DevicePage = DataCenter._MEG_HMI;
                                    B922_Type_Temp = B922_Type;
                                }
                                if (bShow)
                                {
                                    // The canvas is cleared first so that it holds only the
                                    // current device page.
                                    Canvas_Main.Children.Clear();
                                    Canvas_Main.Children.Add(UserControl_DevicePage);
                                    grid_pop_window.Visibility = Visibility.Visible;
                                }
                            });
                        }


                        // The watcher starts whenever the B922 type is set, whatever the flag
                        // value was.
                        C_WatcherHandler.StartWatcher(B922TouchPanel_GG_EventWatcher, "TouchPELRAVELCenter");
                    }
                    else
                        C_WatcherHandler.StopWatcher("B922TouchPanel_GG_EventWatcher");
                }
                catch (Exception ex)
                {
                    // A missing registry key or value ends this step with a log entry, and the
                    // loading image is still hidden below.
                    ErrorLogMessagePrint("DetectDevice - DetectDevice - Check B922 Touchpanel Control", ex);
                }
                Dispatcher.Invoke(() =>
                {
                    // This is the normal end of the scan.
                    UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                });
            }
            catch (Exception ex)
            {
                Dispatcher.Invoke(() =>//處理UI
                {
                    // The loading image is hidden first so the UI is not left covered. The error
                    // is then logged, and the steps after the failing one do not run.
                    UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                });
                ErrorLogMessagePrint("DetectDevice_NEW", ex);
            }
        }

    }
}
