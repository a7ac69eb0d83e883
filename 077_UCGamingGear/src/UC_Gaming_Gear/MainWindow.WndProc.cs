/*
 * Handles window messages for the main control: at session end it zeroes the low-battery band
 * counters, on raw input it decodes HID battery, charge and DPI reports from a fixed set of vendor
 * 0x0DB0 products, and on display power changes it moves two wireless mouse dongles in and out of
 * power saving. Decoded battery values go to the device objects, to the matching UC_DeviceCard
 * entries on the UI thread, and to the per-device button pages. Low readings are checked against
 * per-profile settings in the 64-bit LocalMachine registry and against shared DataCenter band
 * counters, which decide when an on-screen popup is shown. When none of the listed products is
 * present, or a packet is not HID data, raw input goes instead to an in-process handler for vendor
 * 0x0D22 mice.
 */
using System;
using Linearstar.Windows.RawInput;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using Path = System.IO.Path;
using Newtonsoft.Json;
using System.Net.Http;
using System.IO.Ports;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using static UC_Gaming_Gear.MainWindow;
using System.Runtime.Remoting.Messaging;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Drawing2D;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Matches the signature of the WPF HwndSourceHook delegate. It branches first on
        /// WM_POWERBROADCAST versus everything else, then on WM_QUERYENDSESSION and WM_INPUT inside
        /// the non-power branch. Every path returns IntPtr.Zero, and handled is never assigned, so
        /// the caller's value passes through unchanged. Several device blocks return early, and an
        /// early return skips every later block for the same message, including the 0x0D22 fallback
        /// at the end of the raw input branch.
        /// </summary>
        public IntPtr WndProc(System.IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Only the final fall-through path assigns this; the early returns inside the branches
            // return IntPtr.Zero directly.
            IntPtr result;
            // The two top-level branches are exclusive. Messages other than WM_QUERYENDSESSION and
            // WM_INPUT enter the first branch, match neither inner test, and reach the common
            // IntPtr.Zero return at the end of the method.
            if (msg != Win32API.WM_POWERBROADCAST)
            {
                // 0x0011 is sent when the session is ending. Zeroing a band counter puts that
                // device back in the state where no low-battery band has been recorded. The band
                // logic below treats this as permission to show the 30, 20 and 10 popups again.
                // Only the counters named here are reset; the counters for the other mouse blocks
                // keep their values.
                if (msg == 0x0011) //WM_QUERYENDSESSION
                {
                    ProgramLogMessagePrint("System Power Off!");
                    DataCenter.IntLoop = 0;
                    DataCenter.IntLoop_GM51W = 0;
                    DataCenter.IntLoop_STRIKEPRO = 0;
                    DataCenter.IntLoop_STRIKEPRO = 0;
                    // The headset object can be null at this point, so it is tested first. Its
                    // counter is a field on the object rather than a DataCenter field like the
                    // others.
                    if (Device_Headset_GH50W != null)
                    {
                        Device_Headset_GH50W.IntLoop = 0;
                    }
                }
                else if (msg == WM_INPUT)
                {
                    // This try covers both the vendor 0x0DB0 parsing and the 0x0D22 fallback.
                    // Exceptions that the inner catch around the device blocks does not take end
                    // up here and are logged under the GM60/70 label.
                    try
                    {
                        // Starts false. It becomes true once a HID packet from one of the listed
                        // products has passed the first device blocks. It stays false when none of
                        // the listed IDs is in DeviceList, when the packet is not HID data, or
                        // when an exception is thrown before the first assignment. Only a false
                        // value lets the vendor 0x0D22 fallback below run for this message.
                        var flag = false;
                        // If any one of these VID/PID strings is in DeviceList, every WM_INPUT
                        // message is parsed here, whichever device sent it. The device blocks
                        // inside then filter again on the sender's own vendor and product IDs. The
                        // VID/PID strings use hexadecimal, while most blocks below compare against
                        // decimal or hex literals of the same IDs.
                        if (DeviceList.Contains("VID_0DB0&PID_0D5C") ||
                            DeviceList.Contains("VID_0DB0&PID_0D5B") ||
                            DeviceList.Contains("VID_0DB0&PID_1620") ||
                            DeviceList.Contains("VID_0DB0&PID_B231") ||
                            DeviceList.Contains("VID_0DB0&PID_87CF") ||
                            DeviceList.Contains("VID_0DB0&PID_9E22") ||
                            DeviceList.Contains("VID_0DB0&PID_E52E") ||
                            DeviceList.Contains("VID_0DB0&PID_1620") ||
                            DeviceList.Contains("VID_0DB0&PID_361A") ||
                            DeviceList.Contains("VID_0DB0&PID_1FC6"))
                        {
                            try
                            {
                                // FromHandle reads the raw input packet that lParam refers to,
                                // through the Linearstar RawInput library. Only HID packets are
                                // examined below. Keyboard and mouse raw input arriving on the
                                // same message is not handled in this branch and falls past the
                                // HID test.
                                var data = RawInputData.FromHandle(lParam);

                                if (data is RawInputHidData)
                                {
                                    // The cast gives access to Hid.RawData, the report bytes that
                                    // every block indexes. Byte positions below are offsets into
                                    // this array.
                                    RawInputHidData hidData = (RawInputHidData)data;                                    
                                    #region 電池
                                    #region pro 2代 電池
                                    // 3504 is 0x0DB0 and 3420 is 0x0D5C, so this block serves the
                                    // first entry of the DeviceList test. Later blocks write the
                                    // same kind of IDs in decimal or hex interchangeably.
                                    if (data.Device.VendorId == 3504 && data.Device.ProductId == 3420)
                                    {
                                        // Only reports whose bytes 1 and 2 are 15 and 32 carry the
                                        // battery field, so other reports from this device skip
                                        // the whole block. Byte 15 holds the level, and its top
                                        // bit is used as the charge flag.
                                        if (hidData.Hid.RawData[1] == 15 && hidData.Hid.RawData[2] == 32)
                                        {
                                            bool IsCharge = false;
                                            int battery = hidData.Hid.RawData[15];
                                            // Worked example: a raw byte of 0xB2 (178) is at least
                                            // 128, so 128 is removed to leave 50 and charging is
                                            // set to true. A raw 0x32 (50) stays 50 and charging
                                            // stays false.
                                            if (battery >= 128)
                                            {
                                                battery = battery - 128;
                                                IsCharge = true;
                                            }
                                            // Clamps the level to 0..100 before it reaches cards
                                            // and popups. With the top bit removed, the value can
                                            // be at most 127, so for example 110 becomes 100. The
                                            // lower branch only matches an exact 0 and leaves it
                                            // unchanged.
                                            if (battery >= 100)
                                            {
                                                battery = 100;
                                            }
                                            else if (battery <= 0)
                                            {
                                                battery = 0;
                                            }

                                            // The device object is optional at this point. The
                                            // decoded charge flag is copied to it only when it
                                            // exists, and the UI and popup steps below run either
                                            // way.
                                            if (Device_Mouse_GM51W != null)
                                            {
                                                Device_Mouse_GM51W.IsCharging = IsCharge;
                                            }

                                            // Written on every matching packet, not only when the
                                            // level or charge state changes.
                                            WriteLog($"GM51W Battery In \nBattery Value : {battery.ToString()}%\nCharge : {IsCharge.ToString()}");
                                            #region 顯示於主視窗
                                            try
                                            {
                                                // Dispatcher.Invoke runs the card update on the UI
                                                // thread and waits for it to finish, because the
                                                // panel and its children belong to that thread.
                                                // Every card whose device type is Mouse and whose
                                                // mouse type is GM51W_Dongle gets the same level and
                                                // charge flag.
                                                Dispatcher.Invoke(new Action(() =>
                                                {
                                                    if (UC_DeviceCardPanel.Children.Count != 0)
                                                    {
                                                        // The foreach casts each child to UC_DeviceCard, so
                                                        // the panel is expected to hold only cards. Any
                                                        // other child type throws and is logged by the catch
                                                        // below.
                                                        foreach (UC_DeviceCard item in UC_DeviceCardPanel.Children)//如果有線或無線鍵存在,更改線上狀態
                                                        {
                                                            if (item.DeviceType == EnumDeviceType.Mouse && item.MouseType == EnumMouseType.GM51W_Dongle)
                                                            {
                                                                item.SetBattery(battery, IsCharge);
                                                            }
                                                        }
                                                    }
                                                }));
                                            }
                                            catch (Exception ex)
                                            {
                                                // A failure in the card update is logged here and
                                                // does not stop the popup step that follows.
                                                ErrorLogMessagePrint("Set GM51W Button Battery UI", ex);
                                            }
                                            #endregion




                                            #region OSD
                                            // The 64-bit registry view is opened on LocalMachine,
                                            // and the path names Wow6432Node explicitly, so the
                                            // values come from the 32-bit redirected area. For
                                            // this product the registry is read on every battery
                                            // packet, before any level check. This differs from
                                            // the later mouse blocks, which only open it at 30% or
                                            // below.
                                            RegistryKey openBaseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);

                                            // The settings sit under a key named after the product
                                            // ID, here 0x0D5C. The later blocks use 0x9E22,
                                            // 0xE52E, 0x1620 and 0x1FC6 with the same value names.
                                            var mouseKey = openBaseKey.OpenSubKey("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\Data\\0x0D5C".Replace("\\", "\\\\"));
                                            var strsetting = "";
                                            // CurrentProfile selects one of three value sets with
                                            // suffixes _1, _2 and _3. Any other profile text
                                            // leaves strsetting empty, so the comparison with
                                            // "True" fails and no popup is considered. When
                                            // CurrentProfile is absent, the whole popup step is
                                            // skipped and the band counter keeps its value.
                                            if (mouseKey.GetValue("CurrentProfile") != null)
                                            {
                                                var CurrentProfile = mouseKey.GetValue("CurrentProfile").ToString();
                                                if (CurrentProfile == "1")
                                                {
                                                    strsetting = mouseKey.GetValue("OSDOnOff_1").ToString();
                                                }
                                                else if (CurrentProfile == "2")
                                                {
                                                    strsetting = mouseKey.GetValue("OSDOnOff_2").ToString();
                                                }
                                                else if (CurrentProfile == "3")
                                                {
                                                    strsetting = mouseKey.GetValue("OSDOnOff_3").ToString();
                                                }

                                                // OSDOnOff_n is compared with the exact string
                                                // "True", which is the form bool.ToString produces.
                                                // Because string equality here is case-sensitive,
                                                // "true" or any other text turns the popup off for
                                                // this packet.
                                                if (strsetting == "True")
                                                {
                                                    int ShowTime;
                                                    // The three times start at 0, and a ShowTime of 0
                                                    // later means no popup. A band whose time is stored
                                                    // as 0 is therefore silent even when the popup
                                                    // switch is on. The band counter is still updated in
                                                    // that case.
                                                    var _Time_10 = 0;
                                                    var _Time_20 = 0;
                                                    var _Time_30 = 0;
                                                    // DataCenter.Alpha is shared by all devices. It is
                                                    // reset here and then overwritten from Alpha_n. The
                                                    // queued popup reads it only when it finally runs on
                                                    // the UI thread, so a later packet from another
                                                    // device can change the value it uses.
                                                    DataCenter.Alpha = 0;
                                                    int Currentbatteryrange = 0;
                                                    if (CurrentProfile == "1")
                                                    {
                                                        // Convert.ToInt32 and Convert.ToByte parse the
                                                        // stored text. A value that is absent throws at
                                                        // ToString, and a number outside the target range
                                                        // throws from Convert. Either case ends in the
                                                        // "WndProc - Device" log and aborts the rest of this
                                                        // message's device parsing. Alpha values must fit
                                                        // 0..255.
                                                        _Time_10 = Convert.ToInt32( mouseKey.GetValue("Time_10_1").ToString() );
                                                        _Time_20 = Convert.ToInt32( mouseKey.GetValue("Time_20_1").ToString() );
                                                        _Time_30 = Convert.ToInt32( mouseKey.GetValue("Time_30_1").ToString() );
                                                        DataCenter.Alpha = Convert.ToByte(mouseKey.GetValue("Alpha_1").ToString());
                                                    }
                                                    else if (CurrentProfile == "2")
                                                    {
                                                        _Time_10 = Convert.ToInt32( mouseKey.GetValue("Time_10_2").ToString() );
                                                        _Time_20 = Convert.ToInt32( mouseKey.GetValue("Time_20_2").ToString() );
                                                        _Time_30 = Convert.ToInt32( mouseKey.GetValue("Time_30_2").ToString() );
                                                        DataCenter.Alpha = Convert.ToByte( mouseKey.GetValue("Alpha_2").ToString());
                                                    }
                                                    else if (CurrentProfile == "3")
                                                    {
                                                        _Time_10 = Convert.ToInt32( mouseKey.GetValue("Time_10_3").ToString() );
                                                        _Time_20 = Convert.ToInt32( mouseKey.GetValue("Time_20_3").ToString() );
                                                        _Time_30 = Convert.ToInt32( mouseKey.GetValue("Time_30_3").ToString() );
                                                        DataCenter.Alpha = Convert.ToByte(mouseKey.GetValue("Alpha_3").ToString());
                                                    }

                                                    // A level of exactly 0 skips band selection, so the
                                                    // counter keeps its value and no popup is queued.
                                                    if (battery != 0)
                                                    {
                                                        ShowTime = 0;
                                                        // DataCenter.IntLoop_GM51W holds the last band
                                                        // shown: 0 for none, then 30, 20 or 10. This makes
                                                        // each band fire once per discharge. Trace: 29% with
                                                        // counter 0 sets 30 and shows the popup; 27% finds
                                                        // 30 and shows nothing; 19% accepts 30, sets 20 and
                                                        // shows; 9% accepts 20, sets 10 and shows; further
                                                        // packets at 10% or below find 10 and stay silent.
                                                        if (battery <= 10 && !IsCharge)
                                                        {
                                                            // The 10 band accepts only a counter of 0 or 20. A
                                                            // drop straight from the 30 band to 10% or below,
                                                            // with the counter at 30, therefore shows nothing,
                                                            // and the counter stays at 30.
                                                            if (DataCenter.IntLoop_GM51W == 0 || DataCenter.IntLoop_GM51W == 20)
                                                            {
                                                                DataCenter.IntLoop_GM51W = 10;
                                                                ShowTime = _Time_10;
                                                                Currentbatteryrange = 10;
                                                            }
                                                        }
                                                        else if (battery <= 20 && !IsCharge)
                                                        {

                                                            // The 20 band accepts 0 or 30. After the 10 band has
                                                            // fired (counter 10), a report back in 11..20 shows
                                                            // nothing and leaves the counter at 10.
                                                            if (DataCenter.IntLoop_GM51W == 0 || DataCenter.IntLoop_GM51W == 30)
                                                            {
                                                                DataCenter.IntLoop_GM51W = 20;
                                                                ShowTime = _Time_20;
                                                                Currentbatteryrange = 20;
                                                            }
                                                        }
                                                        else if (battery <= 30 && !IsCharge)
                                                        {

                                                            // The 30 band fires only from the reset state,
                                                            // counter 0.
                                                            if (DataCenter.IntLoop_GM51W == 0)
                                                            {
                                                                DataCenter.IntLoop_GM51W = 30;
                                                                ShowTime = _Time_30;
                                                                Currentbatteryrange = 30;
                                                            }
                                                        }
                                                        else if (battery >= 45)
                                                        {
                                                            DataCenter.IntLoop_GM51W = 0;
                                                        }

                                                        // ShowTime is non-zero only when a band fired in
                                                        // this packet and its stored time is non-zero.
                                                        if (ShowTime != 0)
                                                        {
                                                            // The wait runs on a thread-pool task, so the
                                                            // message hook returns while an earlier popup may
                                                            // still be showing.
                                                            Task.Run(() =>
                                                            {
                                                                // DataCenter.LowBatteryOSDShow works as a
                                                                // single-popup gate shared by all devices. The task
                                                                // polls it once a second and continues only after it
                                                                // reads false. It then sets the gate to true, so
                                                                // later popups from any device wait behind this one.
                                                                // Nothing in this method clears it.
                                                                while (DataCenter.LowBatteryOSDShow) { System.Threading.Thread.Sleep(1000); }
                                                                DataCenter.LowBatteryOSDShow = true;
                                                                // Show_New and the timer start run on the UI thread
                                                                // through Dispatcher.Invoke. ShowTime is multiplied
                                                                // by 1000 for both, so a stored 5 becomes 5000. The
                                                                // band value, 10, 20 or 30, goes to Show_New with
                                                                // the tag "GM51W_Dongle".
                                                                Dispatcher.Invoke(async () =>
                                                                {
                                                                    _osd.Show_New(DataCenter.Alpha, ShowTime * 1000,"GM51W_Dongle",Currentbatteryrange);

                                                                    // Thread_ListTimer is replaced by a new thread each
                                                                    // time a popup runs. Its start argument is one
                                                                    // string made of the device's product name, a "|"
                                                                    // and the scaled time, for example "name|5000".
                                                                    Thread_ListTimer = new Thread(ListTimer);
                                                                    Thread_ListTimer.Start(data.Device.ProductName + "|" + (ShowTime * 1000).ToString());
                                                                    // LoopFunction receives the same tag string that
                                                                    // Show_New got.
                                                                    LoopFunction("GM51W_Dongle");
                                                                });
                                                            });
                                                        }
                                                    }
                                                }
                                            }
                                            #endregion
                                        }
                                    }
                                    #endregion

                                    #region GM51W 

                                    // 3419 is 0x0D5B. This report type is recognised by bytes 1
                                    // and 2 being 0x52 and 0x97. It carries the level in byte 5
                                    // with no charge bit, so neither the device object nor a popup
                                    // is touched here.
                                    if (data.Device.VendorId == 3504 && data.Device.ProductId == 3419)
                                    {
                                        if (hidData.Hid.RawData[1] == 0x52 && hidData.Hid.RawData[2] == 0x97)
                                        {
                                            var battery = hidData.Hid.RawData[5];
                                            // battery is a byte here, so only the upper clamp can
                                            // change it; for example 120 becomes 100. The lower
                                            // branch matches only 0 and assigns the same value.
                                            if (battery >= 100)
                                            {
                                                battery = 100;
                                            }
                                            else if (battery <= 0)
                                            {
                                                battery = 0;
                                            }

                                            //更新顯示
                                            try
                                            {
                                                // Cards of type GM51W_Mouse get the level with the
                                                // charge argument fixed to true. The dongle block
                                                // above passes the decoded flag instead.
                                                Dispatcher.Invoke(new Action(() =>
                                                {
                                                    if (UC_DeviceCardPanel.Children.Count != 0)
                                                    {
                                                        foreach (UC_DeviceCard item in UC_DeviceCardPanel.Children)//如果有線或無線鍵存在,更改線上狀態
                                                        {
                                                            if (item.DeviceType == EnumDeviceType.Mouse && item.MouseType == EnumMouseType.GM51W_Mouse)
                                                            {
                                                                item.SetBattery(battery, true);
                                                            }
                                                        }
                                                    }
                                                }));
                                            }
                                            catch (Exception ex)
                                            {
                                                // Errors here go through ProgramLogMessagePrint with
                                                // only the exception message appended. The dongle
                                                // block above uses ErrorLogMessagePrint with the
                                                // whole exception.
                                                ProgramLogMessagePrint("Set GM51W Button Battery UI Error" + ex.Message);
                                            }
                                        }
                                    }
                                    #endregion

                                    #region versa300elite
                                    // The same assignment follows each group of device blocks. The
                                    // first one is enough to keep the 0x0D22 fallback from running
                                    // for this message. The later ones are reached only when no
                                    // block has returned early.
                                    flag = true;
                                    // 0x9E22 uses the same report layout as the 0x0D5C block:
                                    // bytes 1 and 2 equal to 15 and 32, and the level in byte 15
                                    // with the top bit as the charge flag. Example: 0x8A (138)
                                    // gives 10% charging.
                                    if (data.Device.VendorId == 3504 && data.Device.ProductId == 0x9E22)
                                    {
                                        if (hidData.Hid.RawData[1] == 15 && hidData.Hid.RawData[2] == 32)
                                        {
                                            bool IsCharge = false;
                                            int battery = hidData.Hid.RawData[15];
                                            if (battery >= 128)
                                            {
                                                battery = battery - 128;
                                                IsCharge = true;
                                            }

                                            // The same 0..100 clamp as the 0x0D5C block, applied
                                            // after the charge bit has been removed.
                                            if (battery >= 100)
                                            {
                                                battery = 100;
                                            }
                                            else if (battery <= 0)
                                            {
                                                battery = 0;
                                            }

                                            // The charge flag is copied to the device object only
                                            // when it exists. The cards below are updated either
                                            // way.
                                            if (Device_Mouse_VERSA300Elite != null)
                                            {
                                                Device_Mouse_VERSA300Elite.IsCharging = IsCharge;
                                            }

                                            #region 顯示於主視窗
                                            // Cards of type VERSA300Elite_Dongle receive the
                                            // decoded level and charge flag, on the UI thread.
                                            try
                                            {
                                                Dispatcher.Invoke(new Action(() =>
                                                {
                                                    if (UC_DeviceCardPanel.Children.Count != 0)
                                                    {
                                                        foreach (UC_DeviceCard item in UC_DeviceCardPanel.Children)//如果有線或無線鍵存在,更改線上狀態
                                                        {
                                                            if (item.DeviceType == EnumDeviceType.Mouse && item.MouseType == EnumMouseType.VERSA300Elite_Dongle)
                                                            {
                                                                item.SetBattery(battery, IsCharge);
                                                            }
                                                        }
                                                    }
                                                }));
                                            }
                                            catch (Exception ex)
                                            {
                                                ErrorLogMessagePrint("Set VERSA300Elite Button Battery UI", ex);
                                            }
                                            #endregion

                                            #region OSD
                                            // Unlike the 0x0D5C block, the registry is opened only
                                            // when the level is 30 or below and the device is not
                                            // charging. Every other packet either resets the
                                            // counter at 45% and above or does nothing. The inner
                                            // band tests therefore repeat conditions that already
                                            // hold inside this branch.
                                            if (battery <= 30 && !IsCharge)
                                            {
                                                RegistryKey openBaseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                                                var mouseKey = openBaseKey.OpenSubKey("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\Data\\0x9E22".Replace("\\", "\\\\"));
                                                var strsetting = "";
                                                // When CurrentProfile is absent, the popup step is
                                                // skipped and DataCenter.IntLoop_VERSA300ELITE keeps
                                                // its value.
                                                if (mouseKey.GetValue("CurrentProfile") != null)
                                                {
                                                    var CurrentProfile = mouseKey.GetValue("CurrentProfile").ToString();
                                                    if (CurrentProfile == "1")
                                                    {
                                                        strsetting = mouseKey.GetValue("OSDOnOff_1").ToString();
                                                    }
                                                    else if (CurrentProfile == "2")
                                                    {
                                                        strsetting = mouseKey.GetValue("OSDOnOff_2").ToString();
                                                    }
                                                    else if (CurrentProfile == "3")
                                                    {
                                                        strsetting = mouseKey.GetValue("OSDOnOff_3").ToString();
                                                    }

                                                    if (strsetting == "True")
                                                    {
                                                        int ShowTime;
                                                        var _Time_10 = 0;
                                                        var _Time_20 = 0;
                                                        var _Time_30 = 0;
                                                        DataCenter.Alpha = 0;
                                                        // Holds the band that fired (10, 20 or 30) and is
                                                        // passed to Show_New. It stays 0 when no band fires,
                                                        // but then ShowTime is also 0 and nothing is queued.
                                                        int batterycurrentrangeflag = 0;
                                                        if (CurrentProfile == "1")
                                                        {
                                                            _Time_10 = Convert.ToInt32(mouseKey.GetValue("Time_10_1").ToString());
                                                            _Time_20 = Convert.ToInt32(mouseKey.GetValue("Time_20_1").ToString());
                                                            _Time_30 = Convert.ToInt32(mouseKey.GetValue("Time_30_1").ToString());
                                                            DataCenter.Alpha = Convert.ToByte(mouseKey.GetValue("Alpha_1").ToString());
                                                        }
                                                        else if (CurrentProfile == "2")
                                                        {
                                                            _Time_10 = Convert.ToInt32(mouseKey.GetValue("Time_10_2").ToString());
                                                            _Time_20 = Convert.ToInt32(mouseKey.GetValue("Time_20_2").ToString());
                                                            _Time_30 = Convert.ToInt32(mouseKey.GetValue("Time_30_2").ToString());
                                                            DataCenter.Alpha = Convert.ToByte(mouseKey.GetValue("Alpha_2").ToString());
                                                        }
                                                        else if (CurrentProfile == "3")
                                                        {
                                                            _Time_10 = Convert.ToInt32(mouseKey.GetValue("Time_10_3").ToString());
                                                            _Time_20 = Convert.ToInt32(mouseKey.GetValue("Time_20_3").ToString());
                                                            _Time_30 = Convert.ToInt32(mouseKey.GetValue("Time_30_3").ToString());
                                                            DataCenter.Alpha = Convert.ToByte(mouseKey.GetValue("Alpha_3").ToString());
                                                        }

                                                        // A reported 0% skips band selection. Together with
                                                        // the gate above, this block only selects bands for
                                                        // levels 1..30 while not charging.
                                                        if (battery != 0)
                                                        {
                                                            ShowTime = 0;

                                                            // The counter rules match the 0x0D5C block, kept in
                                                            // DataCenter.IntLoop_VERSA300ELITE: the 10 band
                                                            // accepts 0 or 20, the 20 band accepts 0 or 30, and
                                                            // the 30 band accepts only 0. Trace: 30% from reset
                                                            // shows the 30 band; 15% shows the 20 band; a rise
                                                            // to 40% keeps 20; 46% resets to 0.
                                                            if (battery <= 10 && !IsCharge)
                                                            {
                                                                if (DataCenter.IntLoop_VERSA300ELITE == 0 || DataCenter.IntLoop_VERSA300ELITE == 20)
                                                                {
                                                                    DataCenter.IntLoop_VERSA300ELITE = 10;
                                                                    ShowTime = _Time_10;
                                                                    batterycurrentrangeflag = 10;
                                                                }
                                                            }
                                                            else if (battery <= 20 && !IsCharge)
                                                            {
                                                                if (DataCenter.IntLoop_VERSA300ELITE == 0 || DataCenter.IntLoop_VERSA300ELITE == 30)
                                                                {
                                                                    DataCenter.IntLoop_VERSA300ELITE = 20;
                                                                    ShowTime = _Time_20;
                                                                    batterycurrentrangeflag = 20;
                                                                }
                                                            }
                                                            else if (battery <= 30 && !IsCharge)
                                                            {
                                                                if (DataCenter.IntLoop_VERSA300ELITE == 0)
                                                                {
                                                                    DataCenter.IntLoop_VERSA300ELITE = 30;
                                                                    ShowTime = _Time_30;
                                                                    batterycurrentrangeflag = 30;
                                                                }
                                                            }
                                                            else if (battery >= 45)
                                                            {
                                                                DataCenter.IntLoop_VERSA300ELITE = 0;
                                                            }

                                                            if (ShowTime != 0)
                                                            {

                                                                // Queued behind the shared LowBatteryOSDShow gate in
                                                                // the same way as the 0x0D5C popup. The UI-thread
                                                                // call passes "VERSA300ELITE" to both Show_New and
                                                                // LoopFunction.
                                                                Task.Run(() =>
                                                                {

                                                                    while (DataCenter.LowBatteryOSDShow) { System.Threading.Thread.Sleep(1000); }
                                                                    DataCenter.LowBatteryOSDShow = true;
                                                                    Dispatcher.Invoke(async () =>
                                                                    {
                                                                        _osd.Show_New(DataCenter.Alpha, ShowTime * 1000 ,"VERSA300ELITE", batterycurrentrangeflag);

                                                                        Thread_ListTimer = new Thread(ListTimer);
                                                                        Thread_ListTimer.Start(data.Device.ProductName + "|" + (ShowTime * 1000).ToString());
                                                                        LoopFunction("VERSA300ELITE");
                                                                    });
                                                                });

                                                            }
                                                        }
                                                    }
                                                }



                                            }
                                            else if (battery >= 45)
                                            {
                                                DataCenter.IntLoop_VERSA300ELITE = 0;
                                            }
                                            #endregion
                                        }

                                    }
                                    #endregion

                                    #region versa300elite UI button page
                                    // 34767 is 0x87CF. It uses the same 0x52/0x97 report as the
                                    // 0x0D5B block, with the level in byte 5 clamped to 100.
                                    // VERSA300Elite_Mouse cards get it with the charge argument
                                    // fixed to true.
                                    if (data.Device.VendorId == 3504 && data.Device.ProductId == 34767)
                                    {
                                        if (hidData.Hid.RawData[1] == 0x52 && hidData.Hid.RawData[2] == 0x97)
                                        {
                                            var battery = hidData.Hid.RawData[5];
                                            if (battery >= 100)
                                            {
                                                battery = 100;
                                            }
                                            else if (battery <= 0)
                                            {
                                                battery = 0;
                                            }

                                            //更新顯示
                                            try
                                            {
                                                Dispatcher.Invoke(new Action(() =>
                                                {
                                                    if (UC_DeviceCardPanel.Children.Count != 0)
                                                    {
                                                        foreach (UC_DeviceCard item in UC_DeviceCardPanel.Children)//如果有線或無線鍵存在,更改線上狀態
                                                        {
                                                            if (item.DeviceType == EnumDeviceType.Mouse && item.MouseType == EnumMouseType.VERSA300Elite_Mouse)
                                                            {
                                                                item.SetBattery(battery, true);
                                                            }
                                                        }
                                                    }
                                                }));
                                            }
                                            catch (Exception ex)
                                            {
                                                ProgramLogMessagePrint("Set VERSA 300 ELITE Button Battery UI Error" + ex.Message);
                                            }
                                        }
                                    }
                                    #endregion
                                    flag = true;
                                    #region versa300elite mlg
                                    // 0xE52E uses the 15/32 report layout with the level in byte
                                    // 15 and the charge flag in its top bit. Its band state is
                                    // DataCenter.IntLoop_VERSA300ELITE_MLG, which is separate from
                                    // the 0x9E22 counter, so the two devices fire their bands
                                    // independently.
                                    if (data.Device.VendorId == 3504 && data.Device.ProductId == 0xE52E)
                                    {
                                        if (hidData.Hid.RawData[1] == 15 && hidData.Hid.RawData[2] == 32)
                                        {
                                            bool IsCharge = false;
                                            int battery = hidData.Hid.RawData[15];
                                            if (battery >= 128)
                                            {
                                                battery = battery - 128;
                                                IsCharge = true;
                                            }

                                            if (battery >= 100)
                                            {
                                                battery = 100;
                                            }
                                            else if (battery <= 0)
                                            {
                                                battery = 0;
                                            }

                                            if (Device_Mouse_VERSA300Elite_MLG != null)
                                            {
                                                Device_Mouse_VERSA300Elite_MLG.IsCharging = IsCharge;
                                            }

                                            // Logging depends on a comparison with the values held
                                            // on the device object, whose charge flag was updated
                                            // just above. When no device object exists, every
                                            // matching packet is logged.
                                            if (Device_Mouse_VERSA300Elite_MLG != null)
                                            {
                                                if (Device_Mouse_VERSA300Elite_MLG.Battery_cur != battery || Device_Mouse_VERSA300Elite_MLG.IsCharging != IsCharge)
                                                {
                                                    WriteLog($"VERSA300Elite_MLG Battery In \nBattery Value : {battery.ToString()}%\nCharge : {IsCharge.ToString()}");
                                                }
                                            }
                                            else
                                            {
                                                WriteLog($"VERSA300Elite_MLG Battery In \nBattery Value : {battery.ToString()}%\nCharge : {IsCharge.ToString()}");
                                            }

                                            #region 顯示於主視窗
                                            try
                                            {
                                                Dispatcher.Invoke(new Action(() =>
                                                {
                                                    if (UC_DeviceCardPanel.Children.Count != 0)
                                                    {
                                                        foreach (UC_DeviceCard item in UC_DeviceCardPanel.Children)//如果有線或無線鍵存在,更改線上狀態
                                                        {
                                                            // Only cards of type VERSA300Elite_MLG_Dongle are
                                                            // updated. The log label in the catch below is
                                                            // shared with the 0x9E22 block.
                                                            if (item.DeviceType == EnumDeviceType.Mouse && item.MouseType == EnumMouseType.VERSA300Elite_MLG_Dongle)
                                                            {
                                                                item.SetBattery(battery, IsCharge);
                                                            }
                                                        }
                                                    }
                                                }));
                                            }
                                            catch (Exception ex)
                                            {
                                                ErrorLogMessagePrint("Set VERSA300Elite Button Battery UI", ex);
                                            }
                                            #endregion



                                            #region OSD
                                            // As with 0x9E22, the registry is read only at 30% or
                                            // below while not charging. 45% and above resets the
                                            // counter in the outer else branch.
                                            if (battery <= 30 && !IsCharge)
                                            {
                                                RegistryKey openBaseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);

                                                var mouseKey = openBaseKey.OpenSubKey("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\Data\\0xE52E".Replace("\\", "\\\\"));
                                                var strsetting = "";
                                                if (mouseKey.GetValue("CurrentProfile") != null)
                                                {
                                                    var CurrentProfile = mouseKey.GetValue("CurrentProfile").ToString();
                                                    if (CurrentProfile == "1")
                                                    {
                                                        strsetting = mouseKey.GetValue("OSDOnOff_1").ToString();
                                                    }
                                                    else if (CurrentProfile == "2")
                                                    {
                                                        strsetting = mouseKey.GetValue("OSDOnOff_2").ToString();
                                                    }
                                                    else if (CurrentProfile == "3")
                                                    {
                                                        strsetting = mouseKey.GetValue("OSDOnOff_3").ToString();
                                                    }

                                                    if (strsetting == "True")
                                                    {
                                                        int ShowTime;
                                                        var _Time_10 = 0;
                                                        var _Time_20 = 0;
                                                        var _Time_30 = 0;
                                                        DataCenter.Alpha = 0;
                                                        int batterycurrentrangeflag = 0;
                                                        if (CurrentProfile == "1")
                                                        {
                                                            _Time_10 = Convert.ToInt32(mouseKey.GetValue("Time_10_1").ToString());
                                                            _Time_20 = Convert.ToInt32(mouseKey.GetValue("Time_20_1").ToString());
                                                            _Time_30 = Convert.ToInt32(mouseKey.GetValue("Time_30_1").ToString());
                                                            DataCenter.Alpha = Convert.ToByte(mouseKey.GetValue("Alpha_1").ToString());
                                                        }
                                                        else if (CurrentProfile == "2")
                                                        {
                                                            _Time_10 = Convert.ToInt32(mouseKey.GetValue("Time_10_2").ToString());
                                                            _Time_20 = Convert.ToInt32(mouseKey.GetValue("Time_20_2").ToString());
                                                            _Time_30 = Convert.ToInt32(mouseKey.GetValue("Time_30_2").ToString());
                                                            DataCenter.Alpha = Convert.ToByte(mouseKey.GetValue("Alpha_2").ToString());
                                                        }
                                                        else if (CurrentProfile == "3")
                                                        {
                                                            _Time_10 = Convert.ToInt32(mouseKey.GetValue("Time_10_3").ToString());
                                                            _Time_20 = Convert.ToInt32(mouseKey.GetValue("Time_20_3").ToString());
                                                            _Time_30 = Convert.ToInt32(mouseKey.GetValue("Time_30_3").ToString());
                                                            DataCenter.Alpha = Convert.ToByte(mouseKey.GetValue("Alpha_3").ToString());
                                                        }

                                                        if (battery != 0)
                                                        {
                                                            ShowTime = 0;

                                                            // The band rules are the same as in the other mouse
                                                            // blocks: the 10 band accepts 0 or 20, the 20 band
                                                            // accepts 0 or 30, and the 30 band accepts 0 only.
                                                            // Example: counter 0 and a report of 18% sets 20 and
                                                            // queues the Time_20_n duration.
                                                            if (battery <= 10 && !IsCharge)
                                                            {
                                                                if (DataCenter.IntLoop_VERSA300ELITE_MLG == 0 || DataCenter.IntLoop_VERSA300ELITE_MLG == 20)
                                                                {
                                                                    DataCenter.IntLoop_VERSA300ELITE_MLG = 10;
                                                                    ShowTime = _Time_10;
                                                                    batterycurrentrangeflag = 10;
                                                                }
                                                            }
                                                            else if (battery <= 20 && !IsCharge)
                                                            {
                                                                if (DataCenter.IntLoop_VERSA300ELITE_MLG == 0 || DataCenter.IntLoop_VERSA300ELITE_MLG == 30)
                                                                {
                                                                    DataCenter.IntLoop_VERSA300ELITE_MLG = 20;
                                                                    ShowTime = _Time_20;
                                                                    batterycurrentrangeflag = 20;
                                                                }
                                                            }
                                                            else if (battery <= 30 && !IsCharge)
                                                            {
                                                                if (DataCenter.IntLoop_VERSA300ELITE_MLG == 0)
                                                                {
                                                                    DataCenter.IntLoop_VERSA300ELITE_MLG = 30;
                                                                    ShowTime = _Time_30;
                                                                    batterycurrentrangeflag = 30;
                                                                }
                                                            }
                                                            else if (battery >= 45)
                                                            {
                                                                DataCenter.IntLoop_VERSA300ELITE_MLG = 0;
                                                            }

                                                            if (ShowTime != 0)
                                                            {
                                                                // Waits behind the shared popup gate before running
                                                                // on the UI thread, exactly like the other mouse
                                                                // blocks.
                                                                Task.Run(() =>
                                                                {
                                                                    while (DataCenter.LowBatteryOSDShow) { System.Threading.Thread.Sleep(1000); }
                                                                    DataCenter.LowBatteryOSDShow = true;
                                                                    Dispatcher.Invoke(async () =>
                                                                    {
                                                                        // The tag here is "IntLoop_VERSA300ELITE_MLG", and
                                                                        // LoopFunction receives the same string.
                                                                        _osd.Show_New(DataCenter.Alpha, ShowTime * 1000,"IntLoop_VERSA300ELITE_MLG", batterycurrentrangeflag);

                                                                        Thread_ListTimer = new Thread(ListTimer);
                                                                        Thread_ListTimer.Start(data.Device.ProductName + "|" + (ShowTime * 1000).ToString());
                                                                        LoopFunction("IntLoop_VERSA300ELITE_MLG");
                                                                    });
                                                                });

                                                            }
                                                        }
                                                    }
                                                }



                                            }
                                            else if (battery >= 45)
                                            {
                                                DataCenter.IntLoop_VERSA300ELITE_MLG = 0;
                                            }
                                            #endregion
                                        }
                                    }
                                    #endregion

                                    #region versa300elite mlg UI button page
                                    // The product ID here is the same 34767 (0x87CF) with the
                                    // header written in decimal: 82 is 0x52 and 151 is 0x97. It
                                    // updates cards of type VERSA300Elite_Mouse with charge true.
                                    if (data.Device.VendorId == 3504 && data.Device.ProductId == 34767)
                                    {
                                        if (hidData.Hid.RawData[1] == 82 && hidData.Hid.RawData[2] == 151)
                                        {
                                            var battery = hidData.Hid.RawData[5];
                                            if (battery >= 100)
                                            {
                                                battery = 100;
                                            }
                                            else if (battery <= 0)
                                            {
                                                battery = 0;
                                            }

                                            //更新顯示
                                            try
                                            {
                                                Dispatcher.Invoke(new Action(() =>
                                                {
                                                    if (UC_DeviceCardPanel.Children.Count != 0)
                                                    {
                                                        foreach (UC_DeviceCard item in UC_DeviceCardPanel.Children)//如果有線或無線鍵存在,更改線上狀態
                                                        {
                                                            if (item.DeviceType == EnumDeviceType.Mouse && item.MouseType == EnumMouseType.VERSA300Elite_Mouse)
                                                            {
                                                                item.SetBattery(battery, true);
                                                            }
                                                        }
                                                    }
                                                }));
                                            }
                                            catch (Exception ex)
                                            {
                                                ProgramLogMessagePrint("Set VERSA 300 ELITE Button Battery UI Error" + ex.Message);
                                            }
                                        }
                                    }
                                    #endregion
                                    flag = true;
                                    #region STRIKE_PRO ZERO WIRELESS   //Class_Keyboard_STRIKEPRO -Battery
                                    // Receiver 0x1620 uses a different report layout. Byte 0 is
                                    // 0x0D, byte 1 is 0xB0, bytes 5 and 6 are 0x00 and 0x05, the
                                    // level is byte 8 and the charge state is byte 9.
                                    if (data.Device.VendorId == 3504 && data.Device.ProductId == 0x1620)
                                    {
                                        if (hidData.Hid.RawData[0] == 0x0D && hidData.Hid.RawData[1] == 0xB0 && hidData.Hid.RawData[5] == 0x00 && hidData.Hid.RawData[6] == 0x05)
                                        {
                                            bool IsCharge = false;
                                            // The level is used as sent, without clamping. Being a
                                            // byte, it stays within 0..255.
                                            var battery = hidData.Hid.RawData[8];

                                            // A byte 9 value of 1 means charging, and 0 or 2 mean
                                            // not charging. Any other value also leaves the flag
                                            // false because of its starting value.
                                            if (hidData.Hid.RawData[9] == 0x01)
                                            {
                                                IsCharge = true;
                                            }
                                            else if (hidData.Hid.RawData[9] == 0x02 || hidData.Hid.RawData[9] == 0x00)
                                            {
                                                IsCharge = false;
                                            }

                                            #region 更改keyboard充電狀態
                                            // The charge flag is stored on the keyboard object
                                            // before the UI call, so the icon choice below reads
                                            // the value from this packet.
                                            if (Device_Keyboard_Strike != null)
                                            {
                                                Device_Keyboard_Strike.IsCharge = IsCharge;
                                            }
                                            #endregion

                                            //更新顯示
                                            try
                                            {
                                                // One UI-thread call does all of this:
                                                // STRIKEPRO_Dongle cards get the decoded level and
                                                // flag, then the keyboard object and its button page
                                                // are refreshed.
                                                Dispatcher.Invoke(new Action(() =>
                                                {
                                                    if (UC_DeviceCardPanel.Children.Count != 0)
                                                    {
                                                        foreach (UC_DeviceCard item in UC_DeviceCardPanel.Children)//如果有線或無線鍵存在,更改線上狀態
                                                        {
                                                            if (item.DeviceType == EnumDeviceType.Keyboard && item.KeyboardType == EnumKeyboardType.STRIKEPRO_Dongle)//Strike_Pro_ZeroWireless_BTwired
                                                            {
                                                                item.SetBattery(battery, IsCharge);
                                                            }
                                                        }
                                                    }


                                                    if (DataCenter._MainWindow.Device_Keyboard_Strike != null)
                                                    {
                                                        // The keyboard object is reached through
                                                        // DataCenter._MainWindow rather than this instance.
                                                        // The button page text is read back from that
                                                        // object, so the object and the page show the same
                                                        // number.
                                                        DataCenter._MainWindow.Device_Keyboard_Strike.Battery = (byte)battery;
                                                        //更新按鍵頁面 (無線鍵自動)
                                                        if (DataCenter._Keyboard_Strike != null)
                                                        {
                                                            DataCenter._Keyboard_Strike.Textblock_Battery_ButtonPage.Text = DataCenter._MainWindow.Device_Keyboard_Strike.Battery.ToString();
                                                            //充電圖標
                                                            if (!DataCenter._MainWindow.Device_Keyboard_Strike.IsCharge)
                                                            {
                                                                DataCenter._Keyboard_Strike.UI_Button_Battery_Chargeing_Icon.Visibility = System.Windows.Visibility.Collapsed;
                                                                DataCenter._Keyboard_Strike.UI_Button_Battery_Icon.Visibility = System.Windows.Visibility.Visible;

                                                                // Thresholds are tested from the top down: 0 selects
                                                                // the empty icon, above 80 the full icon, then above
                                                                // 60, above 40 and above 20, and 1..20 the lowest.
                                                                // Example: 55 fails >80 and >60, passes >40 and gets
                                                                // the 60 icon. Exactly 20 fails >20 and gets the 20
                                                                // icon.
                                                                if (DataCenter._MainWindow.Device_Keyboard_Strike.Battery == 0)
                                                                {
                                                                    DataCenter._Keyboard_Strike.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_0.png"));
                                                                }
                                                                else if (DataCenter._MainWindow.Device_Keyboard_Strike.Battery > 80)
                                                                {
                                                                    DataCenter._Keyboard_Strike.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_100.png"));
                                                                }
                                                                else if (DataCenter._MainWindow.Device_Keyboard_Strike.Battery > 60)
                                                                {
                                                                    DataCenter._Keyboard_Strike.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_80.png"));
                                                                }
                                                                else if (DataCenter._MainWindow.Device_Keyboard_Strike.Battery > 40)
                                                                {
                                                                    DataCenter._Keyboard_Strike.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_60.png"));
                                                                }
                                                                else if (DataCenter._MainWindow.Device_Keyboard_Strike.Battery > 20)
                                                                {
                                                                    DataCenter._Keyboard_Strike.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_40.png"));
                                                                }
                                                                else if (DataCenter._MainWindow.Device_Keyboard_Strike.Battery >= 1)
                                                                {
                                                                    DataCenter._Keyboard_Strike.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_20.png"));
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // While charging, the icon swap is queued with
                                                                // InvokeAsync. The code is already running inside a
                                                                // UI-thread Invoke, so the swap runs after the
                                                                // current delegate finishes rather than immediately.
                                                                Dispatcher.InvokeAsync(new Action(() =>
                                                                {
                                                                    DataCenter._Keyboard_Strike.UI_Button_Battery_Chargeing_Icon.Visibility = System.Windows.Visibility.Visible;
                                                                    DataCenter._Keyboard_Strike.UI_Button_Battery_Icon.Visibility = System.Windows.Visibility.Collapsed;
                                                                }));

                                                            }
                                                        }
                                                    }


                                                }));
                                            }
                                            catch (Exception ex)
                                            {
                                                // The error is written as a multi-line block with
                                                // the inner exception, source and message. Once
                                                // logged, the popup step below still runs.
                                                WriteLog($"\n\n\t[ ERROR ]" +
                                                    $"\n\tFunction : WndProc - Set Strike Pro Zero Wireless Button Battery UI " +
                                                    $"\n\tInnerException : {ex.InnerException }" +
                                                    $"\n\tSource : {ex.Source}" +
                                                    $"\n\tMessage : {ex.Message}" +
                                                    $"\n");
                                            }


                                            #region OSD
                                            // A level of 0 returns from WndProc at once. This
                                            // skips the popup, every later device block for this
                                            // message, and the 0x0D22 fallback. The cards and
                                            // button page have already been updated by this point.
                                            if (battery <= 0)
                                            {
                                                return IntPtr.Zero;
                                            }
                                            // This block reads only the values for the band the
                                            // level falls into. It shows the popup directly on the
                                            // UI thread, without the LowBatteryOSDShow wait that
                                            // the mouse blocks use.
                                            RegistryKey openBaseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                                            //Strike Pro ZeroWireless 1620
                                            var mouseKey = openBaseKey.OpenSubKey("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\Data\\0x1620".Replace("\\", "\\\\"));
                                            var strsetting = "";
                                            // FontColor starts Transparent and becomes red, orange
                                            // or yellow only when a band fires. It works as the
                                            // marker that a popup is due; the colour itself is not
                                            // passed to Show_New.
                                            System.Drawing.Color FontColor = System.Drawing.Color.Transparent;
                                            int ShowTime = 0;
                                            var _Time_10 = 0;
                                            var _Time_20 = 0;
                                            var _Time_30 = 0;
                                            int batterycurrentrangeflag = 0;

                                            // Bands are chosen from the level alone, because the
                                            // charge state is not tested here. A charging keyboard
                                            // at 15% can still fire the 20 band when the counter
                                            // allows it.
                                            if (battery <= 10)
                                            {
                                                var CurrentProfile = mouseKey.GetValue("CurrentProfile").ToString();
                                                // Only this band tests CurrentProfile for empty. The
                                                // 20 and 30 bands go straight to the profile
                                                // comparison.
                                                if (!string.IsNullOrEmpty(CurrentProfile))
                                                {
                                                    if (CurrentProfile == "1")
                                                    {
                                                        strsetting = mouseKey.GetValue("OSDOnOff_1").ToString();
                                                    }
                                                    else if (CurrentProfile == "2")
                                                    {
                                                        strsetting = mouseKey.GetValue("OSDOnOff_2").ToString();
                                                    }
                                                    else if (CurrentProfile == "3")
                                                    {
                                                        strsetting = mouseKey.GetValue("OSDOnOff_3").ToString();
                                                    }

                                                    if (strsetting == "True")
                                                    {
                                                        if (CurrentProfile == "1")
                                                        {
                                                            _Time_10 = Convert.ToInt32(mouseKey.GetValue("Time_10_1").ToString());
                                                            DataCenter.Alpha = Convert.ToByte(mouseKey.GetValue("Alpha_1").ToString());
                                                        }
                                                        else if (CurrentProfile == "2")
                                                        {
                                                            _Time_10 = Convert.ToInt32(mouseKey.GetValue("Time_10_2").ToString());
                                                            DataCenter.Alpha = Convert.ToByte(mouseKey.GetValue("Alpha_2").ToString());
                                                        }
                                                        else if (CurrentProfile == "3")
                                                        {
                                                            _Time_10 = Convert.ToInt32(mouseKey.GetValue("Time_10_3").ToString());
                                                            DataCenter.Alpha = Convert.ToByte(mouseKey.GetValue("Alpha_3").ToString());
                                                        }


                                                        // DataCenter.IntLoop is this keyboard's band
                                                        // counter, with the same accept rules as the mouse
                                                        // blocks. Trace: 25% from reset sets 30 and shows
                                                        // yellow; 18% accepts 30, sets 20 and shows orange;
                                                        // 8% accepts 20, sets 10 and shows red.
                                                        if (DataCenter.IntLoop == 0 || DataCenter.IntLoop == 20)
                                                        {
                                                            DataCenter.IntLoop = 10;
                                                            ShowTime = _Time_10;
                                                            batterycurrentrangeflag = 10;
                                                            FontColor = System.Drawing.Color.Red;
                                                            try
                                                            {
                                                                ProgramLogMessagePrint($"\t[ Battery ] Strike Battery under 10 %, OSD Profile {CurrentProfile}Show");
                                                            }
                                                            catch
                                                            {

                                                            }

                                                        }
                                                    }
                                                }
                                            }
                                            else if (battery <= 20)
                                            {
                                                var CurrentProfile = mouseKey.GetValue("CurrentProfile").ToString();
                                                if (CurrentProfile == "1")
                                                {
                                                    strsetting = mouseKey.GetValue("OSDOnOff_1").ToString();
                                                }
                                                else if (CurrentProfile == "2")
                                                {
                                                    strsetting = mouseKey.GetValue("OSDOnOff_2").ToString();
                                                }
                                                else if (CurrentProfile == "3")
                                                {
                                                    strsetting = mouseKey.GetValue("OSDOnOff_3").ToString();
                                                }

                                                if (strsetting == "True")
                                                {
                                                    if (CurrentProfile == "1")
                                                    {
                                                        _Time_20 = Convert.ToInt32(mouseKey.GetValue("Time_20_1").ToString());
                                                        DataCenter.Alpha = Convert.ToByte(mouseKey.GetValue("Alpha_1").ToString());
                                                    }
                                                    else if (CurrentProfile == "2")
                                                    {
                                                        _Time_20 = Convert.ToInt32(mouseKey.GetValue("Time_20_2").ToString());
                                                        DataCenter.Alpha = Convert.ToByte(mouseKey.GetValue("Alpha_2").ToString());
                                                    }
                                                    else if (CurrentProfile == "3")
                                                    {
                                                        _Time_20 = Convert.ToInt32(mouseKey.GetValue("Time_20_3").ToString());
                                                        DataCenter.Alpha = Convert.ToByte(mouseKey.GetValue("Alpha_3").ToString());
                                                    }


                                                    // The 20 band accepts a counter of 0 or 30. After
                                                    // the 10 band, a report in 11..20 stays silent and
                                                    // FontColor remains Transparent.
                                                    if (DataCenter.IntLoop == 0 || DataCenter.IntLoop == 30)
                                                    {
                                                        DataCenter.IntLoop = 20;
                                                        ShowTime = _Time_20;
                                                        batterycurrentrangeflag = 20;
                                                        FontColor = System.Drawing.Color.Orange;
                                                        try
                                                        {
                                                            ProgramLogMessagePrint($"\t[ Battery ] Strike Battery under 20 %, OSD Profile {CurrentProfile}Show");
                                                        }
                                                        catch
                                                        {

                                                        }

                                                    }
                                                }
                                            }
                                            else if (battery <= 30)
                                            {
                                                var CurrentProfile = mouseKey.GetValue("CurrentProfile").ToString();
                                                if (CurrentProfile == "1")
                                                {
                                                    strsetting = mouseKey.GetValue("OSDOnOff_1").ToString();
                                                }
                                                else if (CurrentProfile == "2")
                                                {
                                                    strsetting = mouseKey.GetValue("OSDOnOff_2").ToString();
                                                }
                                                else if (CurrentProfile == "3")
                                                {
                                                    strsetting = mouseKey.GetValue("OSDOnOff_3").ToString();
                                                }

                                                if (strsetting == "True")
                                                {
                                                    if (CurrentProfile == "1")
                                                    {
                                                        _Time_30 = Convert.ToInt32(mouseKey.GetValue("Time_30_1").ToString());
                                                        DataCenter.Alpha = Convert.ToByte(mouseKey.GetValue("Alpha_1").ToString());
                                                    }
                                                    else if (CurrentProfile == "2")
                                                    {
                                                        _Time_30 = Convert.ToInt32(mouseKey.GetValue("Time_30_2").ToString());
                                                        DataCenter.Alpha = Convert.ToByte(mouseKey.GetValue("Alpha_2").ToString());
                                                    }
                                                    else if (CurrentProfile == "3")
                                                    {
                                                        _Time_30 = Convert.ToInt32(mouseKey.GetValue("Time_30_3").ToString());
                                                        DataCenter.Alpha = Convert.ToByte(mouseKey.GetValue("Alpha_3").ToString());
                                                    }

                                                    // The 30 band fires only from counter 0, so a
                                                    // recovery from 20 back into 21..30 shows nothing.
                                                    if (DataCenter.IntLoop == 0)
                                                    {
                                                        DataCenter.IntLoop = 30;
                                                        ShowTime = _Time_30;
                                                        batterycurrentrangeflag = 30;
                                                        FontColor = System.Drawing.Color.Yellow;
                                                        try
                                                        {
                                                            ProgramLogMessagePrint($"\t[ Battery ] Battery under 30 %, OSD Profile {CurrentProfile}Show");
                                                        }
                                                        catch
                                                        {

                                                        }

                                                    }
                                                }
                                            }
                                            else if (battery >= 45)
                                            {
                                                // The reset is logged only when a band had been
                                                // recorded, so repeated reports above 45% do not
                                                // fill the log. Levels 31..44 keep the counter.
                                                if (DataCenter.IntLoop != 0)
                                                {
                                                    ProgramLogMessagePrint($"\t[ Battery ] Strike Battery Over 45 %, OSD Reset");
                                                }
                                                DataCenter.IntLoop = 0;
                                            }

                                            // Both tests are needed. strsetting is "True" whenever
                                            // the switch is on for the current band, but only
                                            // FontColor shows that the counter allowed a new
                                            // popup. Example: at 15% with counter 20, strsetting
                                            // is "True" yet FontColor stays Transparent, so
                                            // nothing is shown.
                                            if (strsetting == "True" && FontColor != System.Drawing.Color.Transparent)
                                            {
                                                Dispatcher.Invoke(async () =>
                                                {
                                                    _osd.Show_New(DataCenter.Alpha, ShowTime * 1000,"STRIKEPRO", batterycurrentrangeflag);

                                                    Thread_ListTimer = new Thread(ListTimer);
                                                    // The timer thread's argument uses the literal
                                                    // "STRIKEPRO |" instead of the device's product
                                                    // name, followed by the scaled time, for example
                                                    // "STRIKEPRO |5000".
                                                    Thread_ListTimer.Start("STRIKEPRO |" + (ShowTime * 1000).ToString());
                                                    LoopFunction("STRIKEPRO");
                                                });
                                            }
                                            #endregion

                                        }
                                    }
                                    #endregion

                                    #region STRIKE_PRO ZERO WIRELESS 無線接收器更多中間包  //Class_Keyboard_STRIKEPRO -Battery
                                    // 0xB231 sends the same report layout as 0x1620, but only the
                                    // level in byte 8 is read. Byte 9 is ignored, and charge is
                                    // passed as true to STRIKEPRO_Keyboard cards.
                                    if (data.Device.VendorId == 3504 && data.Device.ProductId == 0xB231)
                                    {
                                        if (hidData.Hid.RawData[0] == 0x0D && hidData.Hid.RawData[1] == 0xB0 && hidData.Hid.RawData[5] == 0x00 && hidData.Hid.RawData[6] == 0x05)
                                        {
                                            var battery = hidData.Hid.RawData[8];

                                            //更新顯示
                                            try
                                            {
                                                Dispatcher.Invoke(new Action(() =>
                                                {
                                                    if (UC_DeviceCardPanel.Children.Count != 0)
                                                    {
                                                        foreach (UC_DeviceCard item in UC_DeviceCardPanel.Children)//如果有線或無線鍵存在,更改線上狀態
                                                        {
                                                            if (item.DeviceType == EnumDeviceType.Keyboard && item.KeyboardType == EnumKeyboardType.STRIKEPRO_Keyboard)//Strike_Pro_ZeroWireless_BTwired
                                                            {
                                                                item.SetBattery(battery, true);
                                                            }
                                                        }
                                                    }


                                                    // This writes the same keyboard object as the 0x1620
                                                    // block, so whichever report arrives last sets
                                                    // Battery. Here the button page is always switched
                                                    // to the charging icon.
                                                    if (DataCenter._MainWindow.Device_Keyboard_Strike != null)
                                                    {
                                                        DataCenter._MainWindow.Device_Keyboard_Strike.Battery = (byte)battery;
                                                        //更新按鍵頁面 (無線鍵自動)
                                                        if (DataCenter._Keyboard_Strike != null)
                                                        {
                                                            DataCenter._Keyboard_Strike.Textblock_Battery_ButtonPage.Text = DataCenter._MainWindow.Device_Keyboard_Strike.Battery.ToString();
                                                            Dispatcher.InvokeAsync(new Action(() =>
                                                            {
                                                                DataCenter._Keyboard_Strike.UI_Button_Battery_Chargeing_Icon.Visibility = System.Windows.Visibility.Visible;
                                                                DataCenter._Keyboard_Strike.UI_Button_Battery_Icon.Visibility = System.Windows.Visibility.Collapsed;
                                                            }));
                                                        }
                                                    }


                                                }));
                                            }
                                            catch (Exception ex)
                                            {
                                                WriteLog($"\n\n\t[ ERROR ]" +
                                                    $"\n\tFunction : WndProc - Set Strike Pro Zero Wireless Button Battery UI " +
                                                    $"\n\tInnerException : {ex.InnerException }" +
                                                    $"\n\tSource : {ex.Source}" +
                                                    $"\n\tMessage : {ex.Message}" +
                                                    $"\n");
                                            }
                                        }
                                    }
                                    #endregion
                                    flag = true;
                                    #region versa PRO WIRELESS   //Class_Mouse_VERSAPROW -Battery
                                    // 0x1FC6 uses the 0x0D/0xB0 layout of the 0x1620 block: the
                                    // level is in byte 8 without clamping, and the charge state is
                                    // in byte 9.
                                    if (data.Device.VendorId == 3504 && data.Device.ProductId == 0x1FC6)
                                    {
                                        if (hidData.Hid.RawData[0] == 0x0D && hidData.Hid.RawData[1] == 0xB0 && hidData.Hid.RawData[5] == 0x00 && hidData.Hid.RawData[6] == 0x05)
                                        {
                                            bool IsCharge = false;
                                            var battery = hidData.Hid.RawData[8];
                                            // 1 sets charging and 2 clears it. Any other value,
                                            // including 0, leaves the starting value of false.
                                            if (hidData.Hid.RawData[9] == 0x01) //系統回應充電
                                            { IsCharge = true; }
                                            else if (hidData.Hid.RawData[9] == 0x02)//系統回應沒充電
                                            { IsCharge = false; }

                                            #region 更改滑鼠充電狀態
                                            if (Device_Mouse_VERSAPROW != null)
                                            {
                                                Device_Mouse_VERSAPROW.IsCharging = IsCharge;
                                            }
                                            #endregion

                                            #region 更新UI
                                            try
                                            {
                                                // Logged on every matching packet, before the UI
                                                // update.
                                                ProgramLogMessagePrint("Device AUTO reply Battery : " + battery.ToString() + " / IsCharge : " + IsCharge.ToString());
                                                Dispatcher.Invoke(new Action(() =>
                                                {
                                                    if (UC_DeviceCardPanel.Children.Count != 0)
                                                    {
                                                        foreach (UC_DeviceCard item in UC_DeviceCardPanel.Children)//如果有線或無線鍵存在,更改線上狀態
                                                        {
                                                            if (item.DeviceType == EnumDeviceType.Mouse && item.MouseType == EnumMouseType.VERSAPRO_WIRELESS_Dongle)
                                                            {
                                                                item.SetBattery(battery, IsCharge);
                                                            }
                                                        }
                                                    }


                                                    // Updates the shared mouse object and the VERSAPRO
                                                    // button page in the same UI-thread call as the
                                                    // VERSAPRO_WIRELESS_Dongle cards.
                                                    if (DataCenter._MainWindow.Device_Mouse_VERSAPROW != null)
                                                    {
                                                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.Battery_cur = (byte)battery;
                                                        //更新按鍵頁面 (無線滑鼠自動)
                                                        if (DataCenter._VERSAPRO != null)
                                                        {
                                                            DataCenter._VERSAPRO.Textblock_Battery_ButtonPage.Text = DataCenter._MainWindow.Device_Mouse_VERSAPROW.Battery_cur.ToString();
                                                            //充電圖標
                                                            if (!DataCenter._MainWindow.Device_Mouse_VERSAPROW.IsCharging)
                                                            {
                                                                DataCenter._VERSAPRO.UI_Button_Battery_Chargeing_Icon.Visibility = System.Windows.Visibility.Collapsed;
                                                                DataCenter._VERSAPRO.UI_Button_Battery_Icon.Visibility = System.Windows.Visibility.Visible;

                                                                // Uses the same icon thresholds as the keyboard
                                                                // page. For example, 81 gets the full icon and 1
                                                                // gets the lowest.
                                                                if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.Battery_cur == 0)
                                                                {
                                                                    DataCenter._VERSAPRO.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_0.png"));
                                                                }
                                                                else if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.Battery_cur > 80)
                                                                {
                                                                    DataCenter._VERSAPRO.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_100.png"));
                                                                }
                                                                else if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.Battery_cur > 60)
                                                                {
                                                                    DataCenter._VERSAPRO.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_80.png"));
                                                                }
                                                                else if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.Battery_cur > 40)
                                                                {
                                                                    DataCenter._VERSAPRO.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_60.png"));
                                                                }
                                                                else if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.Battery_cur > 20)
                                                                {
                                                                    DataCenter._VERSAPRO.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_40.png"));
                                                                }
                                                                else if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.Battery_cur >= 1)
                                                                {
                                                                    DataCenter._VERSAPRO.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_20.png"));
                                                                }
                                                            }
                                                            else
                                                            {
                                                                Dispatcher.InvokeAsync(new Action(() =>
                                                                {
                                                                    DataCenter._VERSAPRO.UI_Button_Battery_Chargeing_Icon.Visibility = System.Windows.Visibility.Visible;
                                                                    DataCenter._VERSAPRO.UI_Button_Battery_Icon.Visibility = System.Windows.Visibility.Collapsed;
                                                                }));

                                                            }
                                                        }
                                                    }


                                                }));
                                            }
                                            catch (Exception ex)
                                            {
                                                WriteLog($"\n\n\t[ ERROR ]" +
                                                    $"\n\tFunction : WndProc - Set VERSA Pro Wireless Button Battery UI " +
                                                    $"\n\tInnerException : {ex.InnerException }" +
                                                    $"\n\tSource : {ex.Source}" +
                                                    $"\n\tMessage : {ex.Message}" +
                                                    $"\n");
                                            }

                                            #endregion

                                            #region OSD
                                            // A 0% report ends WndProc here, after the UI update,
                                            // with no popup. The later 0x361A block and the
                                            // fallback are not reached for this message.
                                            if (battery <= 0)
                                            {
                                                return IntPtr.Zero;
                                            }
                                            // As in the keyboard block, only the values for the
                                            // current band are read. The popup is not queued
                                            // behind LowBatteryOSDShow, and charging does not
                                            // suppress a band.
                                            RegistryKey openBaseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                                            //versa pro Wireless 1FC6
                                            var mouseKey = openBaseKey.OpenSubKey("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\Data\\0x1FC6".Replace("\\", "\\\\"));
                                            var strsetting = "";
                                            System.Drawing.Color FontColor = System.Drawing.Color.Transparent;
                                            int ShowTime = 0;
                                            var _Time_10 = 0;
                                            var _Time_20 = 0;
                                            var _Time_30 = 0;
                                            int batterycurrentrangeflag = 0;

                                            if (battery <= 10)
                                            {
                                                var CurrentProfile = mouseKey.GetValue("CurrentProfile").ToString();
                                                if (!string.IsNullOrEmpty(CurrentProfile))
                                                {
                                                    if (CurrentProfile == "1")
                                                    {
                                                        strsetting = mouseKey.GetValue("OSDOnOff_1").ToString();
                                                    }
                                                    else if (CurrentProfile == "2")
                                                    {
                                                        strsetting = mouseKey.GetValue("OSDOnOff_2").ToString();
                                                    }
                                                    else if (CurrentProfile == "3")
                                                    {
                                                        strsetting = mouseKey.GetValue("OSDOnOff_3").ToString();
                                                    }

                                                    if (strsetting == "True")
                                                    {
                                                        if (CurrentProfile == "1")
                                                        {
                                                            _Time_10 = Convert.ToInt32(mouseKey.GetValue("Time_10_1").ToString());
                                                            DataCenter.Alpha = Convert.ToByte(mouseKey.GetValue("Alpha_1").ToString());
                                                        }
                                                        else if (CurrentProfile == "2")
                                                        {
                                                            _Time_10 = Convert.ToInt32(mouseKey.GetValue("Time_10_2").ToString());
                                                            DataCenter.Alpha = Convert.ToByte(mouseKey.GetValue("Alpha_2").ToString());
                                                        }
                                                        else if (CurrentProfile == "3")
                                                        {
                                                            _Time_10 = Convert.ToInt32(mouseKey.GetValue("Time_10_3").ToString());
                                                            DataCenter.Alpha = Convert.ToByte(mouseKey.GetValue("Alpha_3").ToString());
                                                        }


                                                        // The 10 band here also accepts a counter of 30,
                                                        // unlike the keyboard block. Trace: after 28% sets
                                                        // the counter to 30, a next report of 9% shows the
                                                        // 10 band here. The keyboard block, which needs 0 or
                                                        // 20, would stay silent in that case.
                                                        if (DataCenter.IntLoop_VERSAPRO == 0 || DataCenter.IntLoop_VERSAPRO == 20 || DataCenter.IntLoop_VERSAPRO == 30)
                                                        {
                                                            DataCenter.IntLoop_VERSAPRO = 10;
                                                            ShowTime = _Time_10;
                                                            batterycurrentrangeflag = 10;
                                                            FontColor = System.Drawing.Color.Red;
                                                            try
                                                            {
                                                                ProgramLogMessagePrint($"\t[ Battery ] Strike Battery under 10 %, OSD Profile {CurrentProfile}Show");
                                                            }
                                                            catch
                                                            {

                                                            }

                                                        }
                                                    }
                                                }
                                            }
                                            else if (battery <= 20)
                                            {
                                                var CurrentProfile = mouseKey.GetValue("CurrentProfile").ToString();
                                                if (CurrentProfile == "1")
                                                {
                                                    strsetting = mouseKey.GetValue("OSDOnOff_1").ToString();
                                                }
                                                else if (CurrentProfile == "2")
                                                {
                                                    strsetting = mouseKey.GetValue("OSDOnOff_2").ToString();
                                                }
                                                else if (CurrentProfile == "3")
                                                {
                                                    strsetting = mouseKey.GetValue("OSDOnOff_3").ToString();
                                                }

                                                if (strsetting == "True")
                                                {
                                                    if (CurrentProfile == "1")
                                                    {
                                                        _Time_20 = Convert.ToInt32(mouseKey.GetValue("Time_20_1").ToString());
                                                        DataCenter.Alpha = Convert.ToByte(mouseKey.GetValue("Alpha_1").ToString());
                                                    }
                                                    else if (CurrentProfile == "2")
                                                    {
                                                        _Time_20 = Convert.ToInt32(mouseKey.GetValue("Time_20_2").ToString());
                                                        DataCenter.Alpha = Convert.ToByte(mouseKey.GetValue("Alpha_2").ToString());
                                                    }
                                                    else if (CurrentProfile == "3")
                                                    {
                                                        _Time_20 = Convert.ToInt32(mouseKey.GetValue("Time_20_3").ToString());
                                                        DataCenter.Alpha = Convert.ToByte(mouseKey.GetValue("Alpha_3").ToString());
                                                    }


                                                    // The 20 band accepts 0 or 30, so after the 10 band
                                                    // fires, reports in 11..20 stay silent.
                                                    if (DataCenter.IntLoop_VERSAPRO == 0 || DataCenter.IntLoop_VERSAPRO == 30)
                                                    {
                                                        DataCenter.IntLoop_VERSAPRO = 20;
                                                        ShowTime = _Time_20;
                                                        batterycurrentrangeflag = 20;
                                                        FontColor = System.Drawing.Color.Orange;
                                                        try
                                                        {
                                                            ProgramLogMessagePrint($"\t[ Battery ] Strike Battery under 20 %, OSD Profile {CurrentProfile}Show");
                                                        }
                                                        catch
                                                        {

                                                        }

                                                    }
                                                }
                                            }
                                            else if (battery <= 30)
                                            {
                                                var CurrentProfile = mouseKey.GetValue("CurrentProfile").ToString();
                                                if (CurrentProfile == "1")
                                                {
                                                    strsetting = mouseKey.GetValue("OSDOnOff_1").ToString();
                                                }
                                                else if (CurrentProfile == "2")
                                                {
                                                    strsetting = mouseKey.GetValue("OSDOnOff_2").ToString();
                                                }
                                                else if (CurrentProfile == "3")
                                                {
                                                    strsetting = mouseKey.GetValue("OSDOnOff_3").ToString();
                                                }

                                                if (strsetting == "True")
                                                {
                                                    if (CurrentProfile == "1")
                                                    {
                                                        _Time_30 = Convert.ToInt32(mouseKey.GetValue("Time_30_1").ToString());
                                                        DataCenter.Alpha = Convert.ToByte(mouseKey.GetValue("Alpha_1").ToString());
                                                    }
                                                    else if (CurrentProfile == "2")
                                                    {
                                                        _Time_30 = Convert.ToInt32(mouseKey.GetValue("Time_30_2").ToString());
                                                        DataCenter.Alpha = Convert.ToByte(mouseKey.GetValue("Alpha_2").ToString());
                                                    }
                                                    else if (CurrentProfile == "3")
                                                    {
                                                        _Time_30 = Convert.ToInt32(mouseKey.GetValue("Time_30_3").ToString());
                                                        DataCenter.Alpha = Convert.ToByte(mouseKey.GetValue("Alpha_3").ToString());
                                                    }

                                                    // The 30 band fires only from counter 0.
                                                    if (DataCenter.IntLoop_VERSAPRO == 0)
                                                    {
                                                        DataCenter.IntLoop_VERSAPRO = 30;
                                                        ShowTime = _Time_30;
                                                        batterycurrentrangeflag = 30;
                                                        FontColor = System.Drawing.Color.Yellow;
                                                        try
                                                        {
                                                            ProgramLogMessagePrint($"\t[ Battery ] Battery under 30 %, OSD Profile {CurrentProfile}Show");
                                                        }
                                                        catch
                                                        {

                                                        }

                                                    }
                                                }
                                            }
                                            else if (battery >= 45)
                                            {
                                                // Logs only when a band had been recorded, then
                                                // clears DataCenter.IntLoop_VERSAPRO so all three
                                                // bands can fire on the next discharge.
                                                if (DataCenter.IntLoop_VERSAPRO != 0)
                                                {
                                                    ProgramLogMessagePrint($"\t[ Battery ] Strike Battery Over 45 %, OSD Reset");
                                                }
                                                DataCenter.IntLoop_VERSAPRO = 0;
                                            }

                                            // Shows the popup only when the switch is on and a
                                            // band fired in this packet.
                                            if (strsetting == "True" && FontColor != System.Drawing.Color.Transparent)
                                            {
                                                Dispatcher.Invoke(async () =>
                                                {
                                                    _osd.Show_New(DataCenter.Alpha, ShowTime * 1000,"VERSAPRO_WIRELESS_Dongle", batterycurrentrangeflag);

                                                    Thread_ListTimer = new Thread(ListTimer);
                                                    Thread_ListTimer.Start("VERSAPRO_WIRELESS_Dongle |" + (ShowTime * 1000).ToString());
                                                    // Show_New receives "VERSAPRO_WIRELESS_Dongle",
                                                    // while LoopFunction receives "VERSAPRO".
                                                    LoopFunction("VERSAPRO");
                                                });
                                            }
                                            #endregion

                                        }
                                    }
                                    #endregion
                                    flag = true;
                                    #region versa PRO WIRELESS 無線接收器更多中間包
                                    // 0x361A carries two report kinds. Battery reports use the
                                    // 0x0D/0xB0 header starting at byte 0, and DPI reports use a
                                    // header one byte later.
                                    if (data.Device.VendorId == 3504 && data.Device.ProductId == 0x361A)
                                    {
                                        if (hidData.Hid.RawData[0] == 0x0D && hidData.Hid.RawData[1] == 0xB0 && hidData.Hid.RawData[5] == 0x00 && hidData.Hid.RawData[6] == 0x05)
                                        {
                                            var battery = hidData.Hid.RawData[8];
                                            // Clamped to 100 at most before use. The level is
                                            // stored on the shared mouse object, which the 0x1FC6
                                            // block also writes.
                                            if (battery >= 100)
                                            {
                                                battery = 100;
                                            }
                                            else if (battery <= 0)
                                            {
                                                battery = 0;
                                            }
                                            //更新顯示
                                            try
                                            {
                                                // VERSAPRO_WIRELESS_Mouse cards get the level with
                                                // charge fixed to true, and the button page is
                                                // switched to the charging icon.
                                                Dispatcher.Invoke(new Action(() =>
                                                {
                                                    if (UC_DeviceCardPanel.Children.Count != 0)
                                                    {
                                                        foreach (UC_DeviceCard item in UC_DeviceCardPanel.Children)//如果有線或無線鍵存在,更改線上狀態
                                                        {
                                                            if (item.DeviceType == EnumDeviceType.Mouse && item.MouseType == EnumMouseType.VERSAPRO_WIRELESS_Mouse)
                                                            {
                                                                item.SetBattery(battery, true);
                                                            }
                                                        }
                                                    }


                                                    if (DataCenter._MainWindow.Device_Mouse_VERSAPROW != null)
                                                    {
                                                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.Battery_cur = (byte)battery;
                                                        //更新按鍵頁面 (無線滑鼠自動)
                                                        if (DataCenter._VERSAPRO != null)
                                                        {
                                                            DataCenter._VERSAPRO.Textblock_Battery_ButtonPage.Text = DataCenter._MainWindow.Device_Mouse_VERSAPROW.Battery_cur.ToString();
                                                            Dispatcher.InvokeAsync(new Action(() =>
                                                            {
                                                                DataCenter._VERSAPRO.UI_Button_Battery_Chargeing_Icon.Visibility = System.Windows.Visibility.Visible;
                                                                DataCenter._VERSAPRO.UI_Button_Battery_Icon.Visibility = System.Windows.Visibility.Collapsed;
                                                            }));

                                                        }
                                                    }


                                                }));
                                            }
                                            catch (Exception ex)
                                            {
                                                WriteLog($"\n\n\t[ ERROR ]" +
                                                    $"\n\tFunction : WndProc - Set Strike Pro Zero Wireless Button Battery UI " +
                                                    $"\n\tInnerException : {ex.InnerException }" +
                                                    $"\n\tSource : {ex.Source}" +
                                                    $"\n\tMessage : {ex.Message}" +
                                                    $"\n");
                                            }
                                        }
                                        else
                                        {
                                            #region DPI BUTTON
                                            // DPI report: bytes 1 and 2 are 0x0D and 0xB0, and
                                            // bytes 6 and 7 are 0x00 and 0x06.
                                            if (hidData.Hid.RawData[1] == 0x0D && hidData.Hid.RawData[2] == 0xB0 && hidData.Hid.RawData[6] == 0x00 && hidData.Hid.RawData[7] == 0x06)
                                            {
                                                // Byte 9 holds a one-based stage number, and
                                                // subtracting 1 gives the zero-based DPILevel_cur.
                                                // For example, 3 becomes 2. A byte of 0 gives -1,
                                                // which Convert.ToByte rejects with an exception
                                                // that the catch below logs.
                                                var DPIValue = hidData.Hid.RawData[9] - 1;
                                                try
                                                {
                                                    Dispatcher.Invoke(new Action(() =>
                                                    {
                                                        // Applied only while this window is showing a
                                                        // VERSAPRO wireless mouse of either type. The value
                                                        // goes into the active profile's MouseData entry,
                                                        // and DataIn_DPIStage is then called with empty
                                                        // arguments to refresh the page.
                                                        if (DeviceType == EnumDeviceType.Mouse)
                                                        {
                                                            if (MouseType == EnumMouseType.VERSAPRO_WIRELESS_Mouse ||
                                                                MouseType == EnumMouseType.VERSAPRO_WIRELESS_Dongle)
                                                            {
                                                                Device_Mouse_VERSAPROW.MouseData[Device_Mouse_VERSAPROW.Profile].DPILevel_cur = Convert.ToByte(DPIValue);
                                                                EventArgs _e = EventArgs.Empty;
                                                                DataCenter._VERSAPRO.DataIn_DPIStage(this, _e);
                                                            }
                                                        }
                                                    }));
                                                }
                                                catch (Exception ex)
                                                {
                                                    WriteLog($"\n\n\t[ ERROR ]" +
                                                        $"\n\tFunction : WndProc - Set VERSA Pro Wireless DPI UI " +
                                                        $"\n\tInnerException : {ex.InnerException }" +
                                                        $"\n\tSource : {ex.Source}" +
                                                        $"\n\tMessage : {ex.Message}" +
                                                        $"\n");
                                                }
                                            }
                                            #endregion  
                                        }
                                    }
                                    #endregion
                                    #endregion









                                    // The last assignment of the group. Any path that reaches it
                                    // also keeps the fallback below from running.
                                    flag = true;

                                }
                            }
                            catch (Exception ex)
                            {
                                // Exceptions from any device block are logged here. flag keeps the
                                // value it had at the throw, so an exception raised before the
                                // first assignment still lets the fallback below run.
                                ErrorLogMessagePrint("WndProc - Device", ex);
                            }
                        }
                        // Runs only when no listed vendor 0x0DB0 product took this message, as
                        // explained for flag above.
                        if (!flag)
                        {
                            #region GM60/70
                            // Vendor 0x0D22 mice are handled only when one of these five product
                            // IDs is in DeviceList.
                            if (DeviceList.Contains("VID_0D22&PID_0D60") ||
                                DeviceList.Contains("VID_0D22&PID_0D7C") ||
                                DeviceList.Contains("VID_0D22&PID_0D70") ||
                                DeviceList.Contains("VID_0D22&PID_0D7A") ||
                                DeviceList.Contains("VID_0D22&PID_0D7B")
                            )
                            {
                                // This in-process path runs only when IcPELRAVELDll.dll is in
                                // neither the update folder nor the system drive's SUtility
                                // folder. When it is found, only the firmware-update wait below
                                // applies.
                                if (!File.Exists(FWUpdateFolder + "IcPELRAVELDll.dll") && !System.IO.File.Exists(System.IO.Path.GetPathRoot(System.Environment.GetFolderPath(System.Environment.SpecialFolder.System)) + "PELRAVEL\\OneDC\\SUtility\\IcPELRAVELDll.dll"))
                                {
                                    // The LiveUpdate value under the component key is checked for
                                    // either of the two model strings. When either appears, the
                                    // message is dropped with an early return.
                                    Reg_LiveUpdateRelease = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Gaming Gear", "LiveUpdate");
                                    if (Reg_LiveUpdateRelease.Contains("GM70") ||
                                       Reg_LiveUpdateRelease.Contains("GM60")
                                       )
                                    {
                                        return IntPtr.Zero;
                                    }

                                    // processInfoReport receives the raw input handle from lParam
                                    // and returns a pointer to a report. A zero pointer ends
                                    // processing. Otherwise the first 6 bytes are copied into a
                                    // managed buffer with Marshal.Copy.
                                    IntPtr dataPtr = Class_Mouse_GM6070.processInfoReport(0, lParam);
                                    if (dataPtr == IntPtr.Zero)
                                    {
                                        return IntPtr.Zero;
                                    }

                                    byte[] buff = new byte[6];

                                    Marshal.Copy(dataPtr, buff, 0, 6);

                                    // A pending bReset replaces the report code with 0xAA, which
                                    // forces the reconnect path once. The flag is cleared first so
                                    // that the next report is decoded normally.
                                    if (DataCenter._MainWindow.Device_Mouse_GM6070.bReset)
                                    {
                                        DataCenter._MainWindow.Device_Mouse_GM6070.bReset = false;
                                        buff[0] = 0xAA;
                                    }

                                    // Without the device page object none of the report codes can
                                    // be applied, so the message is dropped.
                                    if (DataCenter._GM6070 == null) { return IntPtr.Zero; }

                                    // buff[0] is the report code and buff[1] its argument. Codes
                                    // other than the four cases are ignored.
                                    switch (buff[0])
                                    {
                                        case 0xA2:  // The profile index has changed
                                            // The combo box index comes straight from buff[1], so
                                            // 2 selects the third item. A missing combo box ends
                                            // the hook early.
                                            if (DataCenter._GM6070.ComboBox_Profile == null) { return IntPtr.Zero; }
                                            DataCenter._GM6070.ComboBox_Profile.SelectedIndex = buff[1];
                                            break;

                                        case 0xA3:  // The DPI switch index has changed
                                            // The same pattern as the profile case: buff[1]
                                            // becomes the DPI switch combo box index directly.
                                            if (DataCenter._GM6070.ComboBox_DPISwitch == null) { return IntPtr.Zero; }
                                            DataCenter._GM6070.ComboBox_DPISwitch.SelectedIndex = buff[1];
                                            break;

                                        case 0xAA://GM6070 Strata需要此callback
                                            // processDeviceConnectionChanged is called with 0x8000
                                            // and 0 before the page reloads its data. This is also
                                            // the path that a pending bReset forces.
                                            Class_Mouse_GM6070.processDeviceConnectionChanged((IntPtr)0x8000, 0);
                                            DataCenter._GM6070.ReloadData();
                                            break;

                                        case 0xAC: // Power
                                            // A buff[1] of 1 or 3 means power on, and 0 or 2 means
                                            // power off. Any other value keeps the previous
                                            // bPowerOn. A USB rescan runs only when the result
                                            // differs from GM6070_Power, so repeated reports of
                                            // the same state do not rescan.
                                            if (buff[1] == 0x01 || buff[1] == 0x03)
                                            {
                                                DataCenter._MainWindow.Device_Mouse_GM6070.bPowerOn = true;
                                            }
                                            else if (buff[1] == 0x00 || buff[1] == 0x02)
                                            {
                                                DataCenter._MainWindow.Device_Mouse_GM6070.bPowerOn = false;
                                            }

                                            if (GM6070_Power != DataCenter._MainWindow.Device_Mouse_GM6070.bPowerOn)
                                            {
                                                GM6070_Power = DataCenter._MainWindow.Device_Mouse_GM6070.bPowerOn;
                                                DetectAllUsbDevice();
                                            }
                                            break;
                                    }
                                }
                                else
                                {
                                    // When the library file is present, the only remaining work is
                                    // a wait. If lParam equals GM6070UpdateStart, the hook blocks
                                    // the calling thread until every process with the named update
                                    // tool's name has exited.
                                    if (lParam == GM6070UpdateStart)
                                    {
                                        foreach (Process proc in Process.GetProcessesByName("GGDFWUpdate"))
                                        {
                                            proc.WaitForExit();
                                        }
                                    }
                                }

                            }
                            #endregion
                        }

                    }
                    catch (Exception ex)
                    {
                        // Catches what escapes both the device blocks and the fallback, including
                        // errors from processInfoReport, Marshal.Copy or DetectAllUsbDevice.
                        ErrorLogMessagePrint("WndProc - GM60/70", ex);
                    }

                }
            }
            else if (msg == Win32API.WM_POWERBROADCAST)
            {
                try
                {
                    // Only PBT_POWERSETTINGCHANGE broadcasts are read. For those, lParam points to
                    // a POWERBROADCAST_SETTING, which is copied out with Marshal.PtrToStructure.
                    if (wParam.ToInt32() == Win32API.PBT_POWERSETTINGCHANGE)
                    {
                        POWERBROADCAST_SETTING PWS = (POWERBROADCAST_SETTING)Marshal.PtrToStructure(lParam, typeof(POWERBROADCAST_SETTING));
                        // For GUID_CONSOLE_DISPLAY_STATE, Data 0 means the display turned off and
                        // 1 means it turned on. Data 2 (dimmed) matches neither branch and is
                        // ignored.
                        if (PWS.PowerSetting == GUID_CONSOLE_DISPLAY_STATE)
                        {
                            // There are two modes. When a process with the checked name is
                            // running, this code only records power-saving flags and clears the
                            // page. Otherwise it also calls SetPowerSaving_In and
                            // SetPowerSaving_Out on the mouse objects itself.
                            if (System.Diagnostics.Process.GetProcessesByName("LEDKeeper2").Count() > 0)//監測LEDKeeper是否啟用
                            {
                                if (PWS.Data == 0) //休眠
                                {
                                    // On display off, the first matching product family wins.
                                    // 0x0D5B or 0x0D5C sets the GM51W flag; otherwise 0x0D3B or
                                    // 0x0D3C sets the GM31W flag.
                                    if (DeviceList.Contains("VID_0DB0&PID_0D5B")||
                                        DeviceList.Contains("VID_0DB0&PID_0D5C"))//GM51W
                                    {
                                        ProgramLogMessagePrint($"Monitor Sleep - GM51W - Control by ML");
                                        DataCenter.PowerSavingMode_GM51W = true;

                                        #region MainPage UC
                                        // The page is cleared and DeviceType set to Error only
                                        // when that mouse is the one currently shown. The
                                        // power-saving flag is set either way.
                                        if (DataCenter._MainWindow.DeviceType == EnumDeviceType.Mouse &&
                                                DataCenter._MainWindow.MouseType == EnumMouseType.GM51W_Dongle)
                                        {
                                            DataCenter._MainWindow.Dispatcher.Invoke(new Action(() =>
                                            {
                                                DataCenter._MainWindow.Canvas_Main.Children.Clear();
                                                DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
                                                DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
                                            }));
                                        }

                                        #endregion
                                    }
                                    else if (DeviceList.Contains("VID_0DB0&PID_0D3B") ||
                                        DeviceList.Contains("VID_0DB0&PID_0D3C"))//GM31W
                                    {
                                        ProgramLogMessagePrint($"Monitor Sleep - GM31W - Control by ML");
                                        DataCenter.PowerSavingMode_GM31W = true;
                                        #region MainPage UC
                                        if (DataCenter._MainWindow.DeviceType == EnumDeviceType.Mouse &&
                                                    DataCenter._MainWindow.MouseType == EnumMouseType.GM31W_Dongle)
                                        {
                                            DataCenter._MainWindow.Dispatcher.Invoke(new Action(() =>
                                            {
                                                DataCenter._MainWindow.Canvas_Main.Children.Clear();
                                                DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
                                                DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
                                            }));
                                        }

                                        #endregion
                                    }


                                    //移除低電量drawing設置
                                    if (LowBatteryCurrentDevice)
                                    {
                                        // Entry 0 is reset with default first, so Target becomes
                                        // zero, which RegisterRawInputDevices requires together
                                        // with REMOVE. This unregisters usage page 0xFF0D, usage
                                        // 0xB0, so those HID reports stop arriving while the
                                        // display is off.
                                        _RDS.rid[0] = default(RawInputDeviceStruct.RawInputDevice);
                                        _RDS.rid[0].UsagePage = (RawInputDeviceStruct.HidUsagePage)0xFF0D;
                                        _RDS.rid[0].Usage = (RawInputDeviceStruct.HidUsage)0xB0;
                                        _RDS.rid[0].Flags = RawInputDeviceStruct.RawInputDeviceFlags.REMOVE;
                                        RawInputDeviceStruct.RegisterRawInputDevices(_RDS.rid, (uint)_RDS.rid.Length, (uint)Marshal.SizeOf(_RDS.rid[0]));

                                        ProgramLogMessagePrint($"Remove RegisterRawInputDevices GM51W");
                                    }
                                }
                                else if (PWS.Data == 1)  //喚醒
                                {
                                    // Display on clears both power-saving flags, whichever mouse
                                    // is connected.
                                    ProgramLogMessagePrint($"Monitor Wake up - Control by ML");
                                    DataCenter.PowerSavingMode_GM31W = false;
                                    DataCenter.PowerSavingMode_GM51W= false;
                                    //重新添加低電量drawing設置
                                    if (LowBatteryCurrentDevice)
                                    {

                                        // The registration is restored only when one of these four
                                        // products is still listed.
                                        if (DeviceList.Contains("VID_0DB0&PID_0D5C") ||
                                            DeviceList.Contains("VID_0DB0&PID_0D5B") ||
                                            DeviceList.Contains("VID_0DB0&PID_B231") ||
                                            DeviceList.Contains("VID_0DB0&PID_1620"))
                                        {
                                            // LBOSD_Hwnd is filled from the application's main
                                            // window handle the first time it is zero, and reused
                                            // afterwards.
                                            if (LBOSD_Hwnd == System.IntPtr.Zero)
                                            {
                                                LBOSD_Hwnd = new WindowInteropHelper(Application.Current.MainWindow).Handle;
                                            }

                                            _RDS.rid[0].UsagePage = (RawInputDeviceStruct.HidUsagePage)0xFF0D;
                                            _RDS.rid[0].Usage = (RawInputDeviceStruct.HidUsage)0xB0;
                                            // INPUTSINK delivers the reports even when the window
                                            // is not in the foreground. It needs a non-zero
                                            // Target, which is why the handle is prepared above.
                                            _RDS.rid[0].Flags = RawInputDeviceStruct.RawInputDeviceFlags.INPUTSINK;
                                            _RDS.rid[0].Target = LBOSD_Hwnd;
                                            RawInputDeviceStruct.RegisterRawInputDevices(_RDS.rid, (uint)_RDS.rid.Length, (uint)Marshal.SizeOf(_RDS.rid[0]));

                                            ProgramLogMessagePrint($"Re-add RegisterRawInputDevices GM51W");
                                        }
                                        else if (LowBatteryCurrentDevice &&
                                            !(DeviceList.Contains("VID_0DB0&PID_0D5B") ||
                                            DeviceList.Contains("VID_0DB0&PID_0D5C") ||
                                            DeviceList.Contains("VID_0DB0&PID_B231") ||
                                            DeviceList.Contains("VID_0DB0&PID_1620")))
                                        {
                                            // When none of the four products remains,
                                            // LowBatteryCurrentDevice is cleared, so later display
                                            // changes skip both the removal and the
                                            // re-registration.
                                            LowBatteryCurrentDevice = false;
                                        }

                                    }
                                }
                            }
                            else
                            {
                                // Without the watched process, display off is acted on only for
                                // the dongle that is currently shown. The flag, the page reset and
                                // SetPowerSaving_In all depend on that test.
                                if (PWS.Data == 0)
                                {
                                    if (DataCenter._MainWindow.DeviceType == EnumDeviceType.Mouse &&
                                                DataCenter._MainWindow.MouseType == EnumMouseType.GM51W_Dongle)
                                    {
                                        #region MainPage UC
                                        DataCenter._MainWindow.Dispatcher.Invoke(new Action(() =>
                                        {
                                            DataCenter._MainWindow.Canvas_Main.Children.Clear();
                                            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
                                            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
                                        }));
                                        #endregion
                                        DataCenter.PowerSavingMode_GM51W = true;

                                        // SetPowerSaving_In is called with the dongle tag after
                                        // the flag is set and the page has been cleared on the UI
                                        // thread.
                                        DataCenter._MainWindow.Device_Mouse_GM51W.SetPowerSaving_In("GM51W_Dongle");
                                        ProgramLogMessagePrint($"Monitor Sleep - GM51W");
                                    }
                                    else if (DataCenter._MainWindow.DeviceType == EnumDeviceType.Mouse &&
                                            DataCenter._MainWindow.MouseType == EnumMouseType.GM31W_Dongle)
                                    {
                                        #region MainPage UC
                                        DataCenter._MainWindow.Dispatcher.Invoke(new Action(() =>
                                        {
                                            DataCenter._MainWindow.Canvas_Main.Children.Clear();
                                            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
                                            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
                                        }));
                                        #endregion
                                        DataCenter.PowerSavingMode_GM31W = true;
                                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.SetPowerSaving_In("GM31W_Dongle");
                                        ProgramLogMessagePrint($"Monitor Sleep - GM31W");
                                    }
                                    //移除低電量drawing設置
                                    if (LowBatteryCurrentDevice)
                                    {
                                        // The same unregistration as in the other mode: the entry
                                        // is zeroed first so that Target is empty for REMOVE.
                                        _RDS.rid[0] = default(RawInputDeviceStruct.RawInputDevice);
                                        _RDS.rid[0].UsagePage = (RawInputDeviceStruct.HidUsagePage)0xFF0D;
                                        _RDS.rid[0].Usage = (RawInputDeviceStruct.HidUsage)0xB0;
                                        _RDS.rid[0].Flags = RawInputDeviceStruct.RawInputDeviceFlags.REMOVE;
                                        RawInputDeviceStruct.RegisterRawInputDevices(_RDS.rid, (uint)_RDS.rid.Length, (uint)Marshal.SizeOf(_RDS.rid[0]));

                                        ProgramLogMessagePrint($"Remove RegisterRawInputDevices ");
                                    }
                                }
                                else if (PWS.Data == 1)
                                {
                                    ProgramLogMessagePrint($"Monitor Wake up");
                                    // Only the dongle IDs 0x0D5C and 0x0D3C trigger
                                    // SetPowerSaving_Out, and the first one found wins. The flag
                                    // of the other mouse is left as it was.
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

                                    //重新添加低電量drawing設置
                                    if (LowBatteryCurrentDevice)
                                    {
                                        // Re-registers with INPUTSINK when one of the four
                                        // products is still listed, exactly as in the other mode.
                                        if (DeviceList.Contains("VID_0DB0&PID_0D5C") ||
                                            DeviceList.Contains("VID_0DB0&PID_0D5B") ||
                                            DeviceList.Contains("VID_0DB0&PID_B231") ||
                                            DeviceList.Contains("VID_0DB0&PID_1620"))
                                        {
                                            if (LBOSD_Hwnd == System.IntPtr.Zero)
                                            {
                                                LBOSD_Hwnd = new WindowInteropHelper(Application.Current.MainWindow).Handle;
                                            }

                                            _RDS.rid[0].UsagePage = (RawInputDeviceStruct.HidUsagePage)0xFF0D;
                                            _RDS.rid[0].Usage = (RawInputDeviceStruct.HidUsage)0xB0;
                                            _RDS.rid[0].Flags = RawInputDeviceStruct.RawInputDeviceFlags.INPUTSINK;
                                            _RDS.rid[0].Target = LBOSD_Hwnd;
                                            RawInputDeviceStruct.RegisterRawInputDevices(_RDS.rid, (uint)_RDS.rid.Length, (uint)Marshal.SizeOf(_RDS.rid[0]));

                                            ProgramLogMessagePrint($"Re-add RegisterRawInputDevices GM51W");
                                        }
                                        else if (LowBatteryCurrentDevice &&
                                            !(DeviceList.Contains("VID_0DB0&PID_0D5B") ||
                                            DeviceList.Contains("VID_0DB0&PID_0D5C") ||
                                            DeviceList.Contains("VID_0DB0&PID_B231") ||
                                            DeviceList.Contains("VID_0DB0&PID_1620")))
                                        {
                                            LowBatteryCurrentDevice = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors from structure marshalling, registration or the power-saving calls
                    // are logged, and the method still returns IntPtr.Zero.
                    ErrorLogMessagePrint("WndProc - WM_POWERBROADCAST", ex);
                }
                return IntPtr.Zero;
            }
            // Reached by every message that is not WM_POWERBROADCAST and not returned from early,
            // including WM_QUERYENDSESSION and WM_INPUT.
            result = IntPtr.Zero;
            return result;
        }
    }
}
