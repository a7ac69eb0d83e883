/*
 * Handles a click on a GM31W dongle, a GM51 or a GM51W mouse. It checks which USB HID id pairs are
 * present and sends 65-byte HID reports to read the firmware version. It then starts FWUpdate,
 * shows a popup asking the user to replug or plug in a part, or shows the device's settings page.
 * Each method does its HID traffic on the calling thread and makes every control change on the UI
 * thread through Dispatcher.Invoke. OldVersion is filled from a device reply before
 * DevectNewVersion is called, NeedUpdate is read right after that call, and bShow and
 * UserControl_DevicePage are set in the branches and read by a final UI block that puts the page
 * on Canvas_Main.
 */
using CommonAPI;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.IO.Compression;
using System.Management;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace UC_Gaming_Gear
{
    public partial class MainWindow : System.Windows.Controls.UserControl, IComponentConnector
    {
        /// <summary>
        /// Checks the GM31W dongle and opens the GM31/GM31W page when it answers and needs no
        /// update. The outcomes are: the _1 id pair present gives the connect-by-cable popup; a
        /// reply starting 255,170 gives the check-device popup; NeedUpdate gives the
        /// connect-by-cable popup; a 15/32 reply with bytes 5 to 8 all zero gives the check-device
        /// popup; otherwise those four bytes are written back and the page is prepared. Every
        /// branch assigns bShow, so only the last one leads to the page being shown.
        /// </summary>
        private void Mouse_Click_event_GM31W_Dongle()
        {
            try
            {
                // Only a return of exactly 1 counts as present; in that case no handle is opened
                // and no report is sent in this method.
                if (HID_Basic.IsDeviceConnect(Device_Mouse_GM31_GM31W.VID_GM31WD_1, Device_Mouse_GM31_GM31W.PID_GM31WD_1, 0, 0) == 1)
                {
                    // Dispatcher.Invoke blocks until the delegate has run on the UI thread, so
                    // bShow = false is in place before the final block below reads it.
                    Dispatcher.Invoke(delegate
                    {
                        UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                        _content_FWUpdate.Text = TryFindResource("T_String_GM31WConnectMouseIncludeCable") as string;
                        grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                        Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                        Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                        Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                        Button_Install_LiveUpdate.Visibility = Visibility.Collapsed;
                        bShow = false;
                    });
                }
                else
                {
                    // The DPI-sync LED command is set before the dongle is queried; each popup or
                    // update branch below sets it again with an empty string, while the path that
                    // opens the page leaves it as set here.
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D3C");
                    Thread.Sleep(200);
                    // The handle from the regular id pair is used for every request and reply in
                    // the rest of this method.
                    IntPtr num = HID_Basic.openMyDevice_Read(Device_Mouse_GM31_GM31W.VID_GM31WD, Device_Mouse_GM31_GM31W.PID_GM31WD, 1, 0, 1);
                    // Byte 0 of each 65-byte buffer stays zero as the HID report ID slot, and the
                    // request is written into bytes 1 and 2, for example 15/41 or 18/32.
                    byte[] buffer = new byte[65];
                    byte[] data = new byte[65];
                    Array.Clear(buffer, 0, buffer.Length);
                    Array.Clear(data, 0, data.Length);
                    // The 15/41 reply is read but not inspected; both arrays are cleared again
                    // before the next request so no old bytes are carried over.
                    buffer[1] = 15;
                    buffer[2] = 41;
                    HID_Basic.WriteDeviceOutput(num, buffer, 65uL);
                    HID_Basic.ReadDeviceInput(num, data, 65uL);
                    Array.Clear(buffer, 0, buffer.Length);
                    Array.Clear(data, 0, data.Length);
                    // The reply to 18/32 carries the version characters, and a matching reply
                    // echoes 18 and 32 in bytes 1 and 2.
                    buffer[1] = 18;
                    buffer[2] = 32;
                    HID_Basic.WriteDeviceOutput(num, buffer, 65uL);
                    HID_Basic.ReadDeviceInput(num, data, 65uL);
                    int num2 = 0;
                    // Resends 18/32 until the reply echoes it, sleeping 10 ms per pass. num2 is
                    // tested before it is incremented, so the loop breaks on the pass where num2
                    // is 10, after at most 11 resends; if no echo arrives, the last reply is used
                    // as it is.
                    while (data[1] != 18 || data[2] != 32)
                    {
                        Array.Clear(buffer, 0, buffer.Length);
                        buffer[1] = 18;
                        buffer[2] = 32;
                        HID_Basic.WriteDeviceOutput(num, buffer, 65uL);
                        HID_Basic.ReadDeviceInput(num, data, 65uL);
                        Thread.Sleep(10);
                        if (num2 >= 10)
                        {
                            break;
                        }
                        num2++;
                    }
                    // The version is one character, a dot, two characters, a dot and two
                    // characters, taken from reply bytes 11, 15, 17, 21 and 23 as char codes. For
                    // example, bytes holding '1', '0', '2', '0', '5' give "1.02.05".
                    OldVersion = Convert.ToChar(data[11]).ToString() + "." + Convert.ToChar(data[15]) + Convert.ToChar(data[17]) + "." + Convert.ToChar(data[21]) + Convert.ToChar(data[23]);
                    // A reply with 255 in byte 0 and 170 in byte 1 is handled as a disconnected
                    // dongle: the check-device popup is shown and "GM31WD DisConnect" is logged.
                    // OldVersion has already been built from this same reply at that point.
                    if (data[0] == 255 && data[1] == 170)
                    {
                        Dispatcher.Invoke(delegate
                        {
                            UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                            _content_FWUpdate.Text = TryFindResource("T_String_CheckDeviceStatus") as string;
                            grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                            Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                            Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                            Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                            Button_Install_LiveUpdate.Visibility = Visibility.Collapsed;
                            bShow = false;
                            DataCenter._MainWindow.ProgramLogMessagePrint("GM31WD DisConnect");
                        });
                        // Runs after the Invoke returns, so the popup is already set up when the
                        // LED command is changed.
                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                    }
                    else
                    {
                        // NeedUpdate is read right after this call, with OldVersion already set
                        // from the dongle reply above.
                        DevectNewVersion("GM31W_Dongle", 3);
                        if (NeedUpdate)
                        {
                            Dispatcher.Invoke(delegate
                            {
                                UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                                _content_FWUpdate.Text = TryFindResource("T_String_GM31WConnectMouseIncludeCable") as string;
                                grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                                Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                                Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                                Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                Button_Install_LiveUpdate.Visibility = Visibility.Collapsed;
                                bShow = false;
                            });
                            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                        }
                        else
                        {
                            Array.Clear(buffer, 0, buffer.Length);
                            Array.Clear(data, 0, data.Length);
                            // A second request, 15/32, is retried until the reply echoes 15 and
                            // 32; num3 is incremented before its test, so the loop gives up after
                            // exactly 100 resends, each followed by a 10 ms sleep.
                            buffer[1] = 15;
                            buffer[2] = 32;
                            HID_Basic.WriteDeviceOutput(num, buffer, 65uL);
                            HID_Basic.ReadDeviceInput(num, data, 65uL);
                            int num3 = 0;
                            while (data[1] != 15 || data[2] != 32)
                            {
                                Array.Clear(buffer, 0, buffer.Length);
                                buffer[1] = 15;
                                buffer[2] = 32;
                                HID_Basic.WriteDeviceOutput(num, buffer, 65uL);
                                HID_Basic.ReadDeviceInput(num, data, 65uL);
                                Thread.Sleep(10);
                                num3++;
                                if (num3 >= 100)
                                {
                                    break;
                                }
                            }
                            // Reply bytes 5 to 8 are kept. All four zero leads to the check-device
                            // popup; any other value is sent back unchanged in a 15/41 request.
                            byte b = data[5];
                            byte b2 = data[6];
                            byte b3 = data[7];
                            byte b4 = data[8];
                            if (b == 0 && b2 == 0 && b3 == 0 && b4 == 0)
                            {
                                Dispatcher.Invoke(delegate
                                {
                                    UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                                    _content_FWUpdate.Text = TryFindResource("T_String_CheckDeviceStatus") as string;
                                    grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                                    Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                                    Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                                    Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                    Button_Install_LiveUpdate.Visibility = Visibility.Collapsed;
                                    bShow = false;
                                    DataCenter._MainWindow.ProgramLogMessagePrint("GM31WD DisConnect");
                                });
                                DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                            }
                            else
                            {
                                Array.Clear(buffer, 0, buffer.Length);
                                Array.Clear(data, 0, data.Length);
                                // This 15/41 request carries the four bytes from the 15/32 reply
                                // in the same positions 5 to 8; its reply is read after a 10 ms
                                // pause and not inspected.
                                buffer[1] = 15;
                                buffer[2] = 41;
                                buffer[5] = b;
                                buffer[6] = b2;
                                buffer[7] = b3;
                                buffer[8] = b4;
                                HID_Basic.WriteDeviceOutput(num, buffer, 65uL);
                                Thread.Sleep(10);
                                HID_Basic.ReadDeviceInput(num, data, 65uL);
                                // Set here so the final block below places the page on
                                // Canvas_Main.
                                bShow = true;
                                Dispatcher.Invoke(delegate
                                {
                                    // The page control is created once and kept in DataCenter, so
                                    // later calls reuse the same instance and the state of its
                                    // controls.
                                    if (DataCenter._GM31_GM31W == null)
                                    {
                                        DataCenter._GM31_GM31W = new UC_GM31_GM31W_New();
                                    }
                                    // The version read from the dongle is handed to the device
                                    // object before the page becomes the current one.
                                    Device_Mouse_GM31_GM31W.Version = OldVersion;
                                    UserControl_DevicePage = DataCenter._GM31_GM31W;
                                    MouseType_temp = MouseType;
                                    // If the macro rename checkbox is still checked, the textbox
                                    // is reset to the stored name at the selected macro index and
                                    // the checkbox is cleared, so the page opens out of rename
                                    // mode. A null stored name leaves the textbox text as it was.
                                    if (DataCenter._GM31_GM31W.CheckBox_RenameMacro.IsChecked == true && DataCenter._GM31_GM31W.List_MacroName != null)
                                    {
                                        if (DataCenter._GM31_GM31W.List_MacroName[DataCenter._GM31_GM31W.ComboBox_MacroSwitch.SelectedIndex].Value != null)
                                        {
                                            DataCenter._GM31_GM31W.TextBox_RenameMacro.Text = DataCenter._GM31_GM31W.List_MacroName[DataCenter._GM31_GM31W.ComboBox_MacroSwitch.SelectedIndex].Value;
                                        }
                                        DataCenter._GM31_GM31W.CheckBox_RenameMacro.IsChecked = false;
                                    }
                                });
                            }
                        }
                    }
                }
                // Runs on every path that does not throw, including the popup paths. The type
                // folder under GearPath is created when absent, but the page is placed on
                // Canvas_Main only when bShow is true.
                Dispatcher.Invoke(delegate
                {
                    // MouseType.ToString() is used as the folder name, so the folder depends on
                    // the current MouseType value.
                    if (!Directory.Exists(GearPath + MouseType.ToString()))
                    {
                        Directory.CreateDirectory(GearPath + MouseType.ToString());
                    }
                    if (bShow)
                    {
                        // Clearing Canvas_Main first leaves the device page as its only child.
                        Canvas_Main.Children.Clear();
                        Canvas_Main.Children.Add(UserControl_DevicePage);
                        grid_pop_window.Visibility = Visibility.Visible;
                        UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                    }
                });
            }
            catch (Exception ex)
            {
                // Any exception from the HID calls or the UI updates ends here. It is logged under
                // this method's name and no popup is shown, so any UI state set before the
                // exception stays as it was.
                ErrorLogMessagePrint("Mouse_Click_event_GM31W_Dongle", ex);
            }
        }

        /// <summary>
        /// Reads the GM51 version over HID and either starts FWUpdate or shows the GM51 page. When
        /// the _1 id pair is present, FWUpdate runs at once with the mouse type name and the method
        /// returns. Otherwise the 18/32 request is retried, OldVersion is built and
        /// DevectNewVersion is called before NeedUpdate is read. bShow is not assigned in this
        /// method, so the value already in the field decides whether the page is shown.
        /// </summary>
        private void Mouse_Click_event_GM51()
        {
            try
            {
                // The device object is created on first use and then kept in the field for later
                // calls.
                if (Device_Mouse_GM51 == null)
                {
                    Device_Mouse_GM51 = new Class_Mouse_GM51();
                }
                if (HID_Basic.IsDeviceConnect(Device_Mouse_GM51.VID_GM51_1, Device_Mouse_GM51.PID_GM51_1, 0, 0) == 1)
                {
                    // The return skips the NeedUpdate check below, so no version is read for a
                    // device found under the _1 ids.
                    FWUpdate(MouseType.ToString());
                    return;
                }
                else
                {
                    IntPtr num = HID_Basic.openMyDevice_Read(Device_Mouse_GM51.VID_GM51, Device_Mouse_GM51.PID_GM51, 1, 0, 1);
                    byte[] buffer = new byte[65];
                    byte[] data = new byte[65];
                    Array.Clear(buffer, 0, buffer.Length);
                    Array.Clear(data, 0, data.Length);
                    // Same 18/32 request and echo check as in the other methods. num2 is tested
                    // before it is incremented and breaks at 100, which allows up to 101 resends
                    // at 10 ms each.
                    buffer[1] = 18;
                    buffer[2] = 32;
                    HID_Basic.WriteDeviceOutput(num, buffer, 65uL);
                    HID_Basic.ReadDeviceInput(num, data, 65uL);
                    int num2 = 0;
                    while (data[1] != 18 || data[2] != 32)
                    {
                        Array.Clear(buffer, 0, buffer.Length);
                        buffer[1] = 18;
                        buffer[2] = 32;
                        HID_Basic.WriteDeviceOutput(num, buffer, 65uL);
                        HID_Basic.ReadDeviceInput(num, data, 65uL);
                        Thread.Sleep(10);
                        if (num2 >= 100)
                        {
                            break;
                        }
                        num2++;
                    }
                    // Same character layout as the other version strings: bytes 11, 15, 17, 21 and
                    // 23 give a string of the form "x.yy.zz".
                    OldVersion = Convert.ToChar(data[11]).ToString() + "." + Convert.ToChar(data[15]) + Convert.ToChar(data[17]) + "." + Convert.ToChar(data[21]) + Convert.ToChar(data[23]);
                    DevectNewVersion("GM51", 3);
                }

                // This check runs only after the version has been read above.
                if (NeedUpdate)
                {
                    FWUpdate(MouseType.ToString());
                }
                else
                {
                    Dispatcher.Invoke(delegate
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51.Version = OldVersion;
                        if (DataCenter._GM51 == null)
                        {
                            DataCenter._GM51 = new UC_GM51_New();
                        }
                        // An unfinished macro rename is rolled back from
                        // DeviceNameData_Show.MacroName at the selected macro index, and the
                        // checkbox is cleared.
                        if (DataCenter._GM51.CheckBox_RenameMacro.IsChecked == true && DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData_Show.MacroName != null)
                        {
                            if (DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData_Show.MacroName[DataCenter._GM51.ComboBox_MacroSwitch.SelectedIndex] != null)
                            {
                                DataCenter._GM51.TextBox_RenameMacro.Text = DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData_Show.MacroName[DataCenter._GM51.ComboBox_MacroSwitch.SelectedIndex];
                            }
                            DataCenter._GM51.CheckBox_RenameMacro.IsChecked = false;
                        }
                        // A profile rename is rolled back the same way, using
                        // DeviceNameData_Show.ProfileName at the selected profile index and the
                        // Button_Rename toggle.
                        if (DataCenter._GM51.Button_Rename.IsChecked == true && DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData_Show.ProfileName != null)
                        {
                            if (DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData_Show.ProfileName[DataCenter._GM51.ComboBox_Profile.SelectedIndex] != null)
                            {
                                DataCenter._GM51.TextBox_Rename.Text = DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData_Show.ProfileName[DataCenter._GM51.ComboBox_Profile.SelectedIndex];
                            }
                            DataCenter._GM51.Button_Rename.IsChecked = false;
                        }
                        UserControl_DevicePage = DataCenter._GM51;
                        MouseType_temp = MouseType;
                        // SetHook runs each time this page path is taken, whether or not bShow
                        // lets the page be shown.
                        DataCenter._Device.SetHook();
                        if (bShow)
                        {
                            Canvas_Main.Children.Clear();
                            Canvas_Main.Children.Add(UserControl_DevicePage);
                            grid_pop_window.Visibility = Visibility.Visible;
                            UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                // Errors from either the HID exchange or the UI delegate are logged here, and the
                // method ends without showing a popup.
                ErrorLogMessagePrint("Mouse_Click_event_GM51", ex);
            }
        }

        /// <summary>
        /// Works out which GM51W parts are present, the mouse and its dongle, each under a _1 id
        /// pair or a regular one. It reads firmware versions from the parts that answer and then
        /// picks an FWUpdate target or the GM51W page. The targets are MouseType + "/" +
        /// GM51W_Dongle for both parts, MouseType for the mouse, or GM51W_Dongle for the dongle,
        /// and each FWUpdate call is followed by PowerSavingMode_GM51W being set to false. After
        /// the try/catch the method aborts Thread_Mouse and sets the field to null.
        /// </summary>
        private void Mouse_Click_event_GM51W_Mouse()
        {
            try
            {
                if (Device_Mouse_GM51W == null)
                {
                    Device_Mouse_GM51W = new Class_Mouse_GM51W();
                }

                // Keeps the mouse's own NeedUpdate result once the later dongle check overwrites
                // NeedUpdate. It is set only when the mouse is read under its regular ids and the
                // dongle is found under its regular ids.
                bool DachButNoNEedUpdate = false;
                // When the mouse is found under its _1 ids, no report is sent to the mouse; only
                // the dongle is examined in this branch.
                if (HID_Basic.IsDeviceConnect(Device_Mouse_GM51W.VID_GM51W_1, Device_Mouse_GM51W.PID_GM51W_1, 0, 0) == 1)
                {
                    if (HID_Basic.IsDeviceConnect(Device_Mouse_GM51W.VID_GM51WD_1, Device_Mouse_GM51W.PID_GM51WD_1, 0, 0) == 1)
                    {
                        // With both the mouse and the dongle under their _1 ids, the combined
                        // target goes to FWUpdate without any version being read.
                        FWUpdate(MouseType + "/" + EnumMouseType.GM51W_Dongle);
                        DataCenter.PowerSavingMode_GM51W = false;
                    }
                    else if (HID_Basic.IsDeviceConnect(Device_Mouse_GM51W.VID_GM51WD, Device_Mouse_GM51W.PID_GM51WD, 0, 0) == 1)
                    {
                        IntPtr num = HID_Basic.openMyDevice_Read(Device_Mouse_GM51W.VID_GM51WD, Device_Mouse_GM51W.PID_GM51WD, 1, 0, 1);
                        // A zero handle means the dongle could not be opened, and the else branch
                        // shows the plug-dongle popup instead.
                        if (num != IntPtr.Zero)
                        {
                            byte[] buffer = new byte[65];
                            byte[] data = new byte[65];
                            Array.Clear(buffer, 0, buffer.Length);
                            Array.Clear(data, 0, data.Length);

                            // The 15/41 request goes first and its reply is ignored, then the
                            // 18/32 version request follows, as in the GM31W path, with 10 ms and
                            // 5 ms waits here.
                            buffer[1] = 15;
                            buffer[2] = 41;
                            HID_Basic.WriteDeviceOutput(num, buffer, 65uL);
                            HID_Basic.ReadDeviceInput(num, data, 65uL);
                            Thread.Sleep(10);

                            Array.Clear(buffer, 0, buffer.Length);
                            Array.Clear(data, 0, data.Length);
                            buffer[1] = 18;
                            buffer[2] = 32;
                            HID_Basic.WriteDeviceOutput(num, buffer, 65uL);
                            HID_Basic.ReadDeviceInput(num, data, 65uL);
                            Thread.Sleep(5);
                            int num2 = 0;
                            // Resends 18/32 at 5 ms intervals until the reply echoes it, up to 101
                            // times, because num2 is tested before it is incremented.
                            while (data[1] != 18 || data[2] != 32)
                            {
                                Array.Clear(buffer, 0, buffer.Length);
                                buffer[1] = 18;
                                buffer[2] = 32;
                                HID_Basic.WriteDeviceOutput(num, buffer, 65uL);
                                HID_Basic.ReadDeviceInput(num, data, 65uL);
                                Thread.Sleep(5);
                                if (num2 >= 100)
                                {
                                    break;
                                }
                                num2++;
                            }
                            OldVersion = Convert.ToChar(data[11]).ToString() + "." + Convert.ToChar(data[15]) + Convert.ToChar(data[17]) + "." + Convert.ToChar(data[21]) + Convert.ToChar(data[23]);

                            DevectNewVersion("GM51W_Dongle", 3);

                            // In this branch FWUpdate runs either way, and the dongle result
                            // decides only whether the dongle target is added to the mouse type.
                            if (NeedUpdate)
                            {
                                FWUpdate(MouseType + "/" + EnumMouseType.GM51W_Dongle);
                                DataCenter.PowerSavingMode_GM51W = false;
                            }
                            else if (!NeedUpdate)
                            {
                                FWUpdate(MouseType.ToString());
                                DataCenter.PowerSavingMode_GM51W = false;
                            }
                        }
                        else
                        {
                            Dispatcher.Invoke(delegate
                            {
                                _content_FWUpdate.Text = TryFindResource("T_String_GM51WPlugDongle") as string;
                                grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                                Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                                Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                                Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                Button_Install_LiveUpdate.Visibility = Visibility.Collapsed;
                                UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                                bShow = false;
                            });
                        }
                    }
                    else
                    {
                        Dispatcher.Invoke(delegate
                        {
                            _content_FWUpdate.Text = TryFindResource("T_String_GM51WPlugDongle") as string;
                            grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                            Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                            Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                            Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                            Button_Install_LiveUpdate.Visibility = Visibility.Collapsed;
                            UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                            bShow = false;
                        });
                    }
                }
                else
                {
                    // The mouse is opened under its regular ids and read first, so NeedUpdate from
                    // DevectNewVersion("GM51W_Mouse", 3) refers to the mouse when the dongle
                    // checks begin.
                    IntPtr num3 = HID_Basic.openMyDevice_Read(Device_Mouse_GM51W.VID_GM51W, Device_Mouse_GM51W.PID_GM51W, 1, 0, 1);
                    byte[] buffer2 = new byte[65];
                    byte[] data2 = new byte[65];
                    Array.Clear(buffer2, 0, buffer2.Length);
                    Array.Clear(data2, 0, data2.Length);
                    buffer2[1] = 18;
                    buffer2[2] = 32;
                    HID_Basic.WriteDeviceOutput(num3, buffer2, 65uL);
                    HID_Basic.ReadDeviceInput(num3, data2, 65uL);
                    Thread.Sleep(5);
                    int num4 = 0;
                    while (data2[1] != 18 || data2[2] != 32)
                    {
                        Array.Clear(buffer2, 0, buffer2.Length);
                        buffer2[1] = 18;
                        buffer2[2] = 32;
                        HID_Basic.WriteDeviceOutput(num3, buffer2, 65uL);
                        HID_Basic.ReadDeviceInput(num3, data2, 65uL);
                        Thread.Sleep(5);
                        if (num4 >= 100)
                        {
                            break;
                        }
                        num4++;
                    }
                    OldVersion = Convert.ToChar(data2[11]).ToString() + "." + Convert.ToChar(data2[15]) + Convert.ToChar(data2[17]) + "." + Convert.ToChar(data2[21]) + Convert.ToChar(data2[23]);

                    DevectNewVersion("GM51W_Mouse", 3);

                    // A dongle under its regular ids gets a second version read on its own handle,
                    // num5, with the same 15/41 then 18/32 sequence; num4 is reset to 0 so the
                    // retry limit starts over.
                    if (HID_Basic.IsDeviceConnect(Device_Mouse_GM51W.VID_GM51WD, Device_Mouse_GM51W.PID_GM51WD, 0, 0) == 1)
                    {
                        if (NeedUpdate)
                        {
                            // Copies the mouse result before NeedUpdate is overwritten by
                            // DevectNewVersion("GM51W_Dongle", 3) below.
                            DachButNoNEedUpdate = true;
                        }
                        IntPtr num5 = HID_Basic.openMyDevice_Read(Device_Mouse_GM51W.VID_GM51WD, Device_Mouse_GM51W.PID_GM51WD, 1, 0, 1);
                        if (num5 != IntPtr.Zero)
                        {
                            Array.Clear(buffer2, 0, buffer2.Length);
                            Array.Clear(data2, 0, data2.Length);
                            buffer2[1] = 15;
                            buffer2[2] = 41;
                            HID_Basic.WriteDeviceOutput(num5, buffer2, 65uL);
                            HID_Basic.ReadDeviceInput(num5, data2, 65uL);
                            Thread.Sleep(10);

                            Array.Clear(buffer2, 0, buffer2.Length);
                            Array.Clear(data2, 0, data2.Length);
                            buffer2[1] = 18;
                            buffer2[2] = 32;
                            HID_Basic.WriteDeviceOutput(num5, buffer2, 65uL);
                            HID_Basic.ReadDeviceInput(num5, data2, 65uL);
                            Thread.Sleep(5);
                            num4 = 0;
                            while (data2[1] != 18 || data2[2] != 32)
                            {
                                Array.Clear(buffer2, 0, buffer2.Length);
                                buffer2[1] = 18;
                                buffer2[2] = 32;
                                HID_Basic.WriteDeviceOutput(num5, buffer2, 65uL);
                                HID_Basic.ReadDeviceInput(num5, data2, 65uL);
                                Thread.Sleep(5);
                                if (num4 >= 100)
                                {
                                    break;
                                }
                                num4++;
                            }
                            // OldVersion is about to be replaced by the dongle version, so the
                            // mouse version is saved here and later given to
                            // Device_Mouse_GM51W.Version if the page opens.
                            string MouseOldVersion_Temp = OldVersion;
                            OldVersion = Convert.ToChar(data2[11]).ToString() + "." + Convert.ToChar(data2[15]) + Convert.ToChar(data2[17]) + "." + Convert.ToChar(data2[21]) + Convert.ToChar(data2[23]);
                            DevectNewVersion("GM51W_Dongle", 3);
                            // Combines the mouse result (DachButNoNEedUpdate) with the dongle
                            // result (NeedUpdate). Both true updates both parts, mouse only gives
                            // MouseType, dongle only gives GM51W_Dongle, and neither opens the
                            // page. For example, an up-to-date mouse with a dongle needing an
                            // update reaches FWUpdate("GM51W_Dongle").
                            if (NeedUpdate && DachButNoNEedUpdate != false)
                            {
                                FWUpdate(MouseType + "/" + EnumMouseType.GM51W_Dongle);
                                DataCenter.PowerSavingMode_GM51W = false;
                            }
                            else if (!NeedUpdate && DachButNoNEedUpdate != false)
                            {
                                FWUpdate(MouseType.ToString());
                                DataCenter.PowerSavingMode_GM51W = false;
                            }
                            else if (NeedUpdate && DachButNoNEedUpdate == false)
                            {
                                FWUpdate(EnumMouseType.GM51W_Dongle.ToString());
                                DataCenter.PowerSavingMode_GM51W = false;
                            }
                            else
                            {
                                Dispatcher.Invoke(delegate
                                {
                                    if (DataCenter._GM51W == null)
                                    {
                                        DataCenter._GM51W = new UC_GM51W_New();
                                    }
                                    // The page shows the saved mouse version, not the dongle
                                    // version now held in OldVersion.
                                    Device_Mouse_GM51W.Version = MouseOldVersion_Temp;
                                    UserControl_DevicePage = DataCenter._GM51W;
                                    MouseType_temp = MouseType;
                                    bShow = true;
                                });
                            }
                        }
                        else
                        {
                            // The dongle was listed under its regular ids but could not be opened,
                            // so the plug-dongle popup is shown and bShow is cleared.
                            Dispatcher.Invoke(delegate
                            {
                                _content_FWUpdate.Text = TryFindResource("T_String_GM51WPlugDongle") as string;
                                grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                                Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                                Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                                Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                Button_Install_LiveUpdate.Visibility = Visibility.Collapsed;
                                UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                                bShow = false;
                            });
                        }
                    }
                    else if (HID_Basic.IsDeviceConnect(Device_Mouse_GM51W.VID_GM51WD_1, Device_Mouse_GM51W.PID_GM51WD_1, 0, 0) == 1)
                    {
                        // With the dongle under its _1 ids no dongle version is read. The mouse
                        // result alone picks between the combined target and the dongle-only
                        // target, so the dongle is passed to FWUpdate in both cases.
                        if (NeedUpdate)
                        {
                            FWUpdate(MouseType + "/" + EnumMouseType.GM51W_Dongle);
                            DataCenter.PowerSavingMode_GM51W = false;
                        }
                        else if (!NeedUpdate)
                        {
                            FWUpdate(EnumMouseType.GM51W_Dongle.ToString());
                            DataCenter.PowerSavingMode_GM51W = false;
                        }
                    }
                    else if (NeedUpdate)
                    {
                        // No dongle was found under either id pair and the mouse needs an update,
                        // so the plug-dongle popup is shown instead of starting FWUpdate; an
                        // up-to-date mouse goes to the page in the next branch.
                        Dispatcher.Invoke(delegate
                        {
                            _content_FWUpdate.Text = TryFindResource("T_String_GM51WPlugDongle") as string;
                            grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                            Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                            Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                            Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                            Button_Install_LiveUpdate.Visibility = Visibility.Collapsed;
                            UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                            bShow = false;
                        });
                    }
                    else
                    {
                        Dispatcher.Invoke(delegate
                        {
                            if (DataCenter._GM51W == null)
                            {
                                DataCenter._GM51W = new UC_GM51W_New();
                            }
                            Device_Mouse_GM51W.Version = OldVersion;
                            UserControl_DevicePage = DataCenter._GM51W;
                            MouseType_temp = MouseType;
                            bShow = true;
                        });
                    }
                }
                // Runs on every path that does not throw, including the FWUpdate and popup paths.
                // Paths that call FWUpdate do not assign bShow in this method, so the value
                // already in the field decides whether the page is placed on Canvas_Main.
                Dispatcher.Invoke(delegate
                {
                    DataCenter._Device.SetHook();
                    if (bShow)
                    {
                        Canvas_Main.Children.Clear();
                        Canvas_Main.Children.Add(UserControl_DevicePage);
                        grid_pop_window.Visibility = Visibility.Visible;
                        UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                    }
                });
            }
            catch (Exception ex)
            {
                ErrorLogMessagePrint("Mouse_Click_event_GM51W_Mouse", ex);
            }
            // These lines follow the catch, so Thread_Mouse is aborted and cleared whether the try
            // block finished normally or an exception was logged.
            Thread_Mouse.Abort();
            Thread_Mouse = null;
        }
    }
}
