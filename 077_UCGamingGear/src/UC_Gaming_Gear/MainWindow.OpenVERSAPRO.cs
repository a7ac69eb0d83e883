/*
 * Queries VERSAPRO wireless firmware versions over HID, then starts a firmware update, shows a
 * message asking the user to replug or connect hardware, or shows the device's settings page. Both
 * methods send the same 65-byte GetDeviceInfo/VersionInfo request and resend it until the reply
 * echoes the expected command, bank and status bytes, or until 100 resends. They then read the
 * version from reply bytes 0x0A and 0x0B and call DevectNewVersion before testing NeedUpdate. They
 * share the fields OldVersion, NeedUpdate, bShow, UserControl_DevicePage and
 * Device_Mouse_VERSAPROW, and touch WPF controls only through Dispatcher.Invoke. Each ends by
 * aborting Thread_Mouse, whether or not an exception was logged.
 */
using System;
using System.Windows;
using HidSharp;
using static System.Threading.Thread;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Web.UI.WebControls;
using CS_CommonAPI;
using Windows.Media.Protection.PlayReady;
using static UC_Gaming_Gear.MainWindow;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Mouse path: reads the mouse version first. If the dongle's manufacturer interface is
        /// present, it also reads the dongle version and picks one of four outcomes from the two
        /// NeedUpdate results. Without the dongle it either asks the user to plug it in (mouse
        /// update needed) or opens the settings page. OldVersion ends up holding the last version
        /// read, while Device_Mouse_VERSAPROW.Version receives the mouse's version.
        /// </summary>
        private void Mouse_Click_event_VERSAPRO_Mouse()
        {
            try
            {
                // Created on first use so later calls reuse the same protocol object and its
                // VID/PID values.
                if (Device_Mouse_VERSAPROW == null)
                {
                    Device_Mouse_VERSAPROW = new Class_Mouse_PELRAVELProtocol();
                }
                // Remembers whether the mouse itself needs an update, because NeedUpdate is
                // overwritten by the dongle check further down.
                bool GetDongleFWFromOnLineSwitch = false;
                // Cleared up front so the page is shown only when a branch below explicitly sets
                // it back to true.
                bShow = false;
                // Handle to the mouse's firmware-upgrade feature interface; every write and read
                // of the first query goes through it.
                IntPtr InputReport = HID_Basic.openMyDevice_Read(Device_Mouse_VERSAPROW.VID_VERSAPROW, Device_Mouse_VERSAPROW.PID_VERSAPROW, (int)EnumUsagePageSelection.FirmWareUpgradeFeatureUsagePage, (int)EnumUsageSelection.FirmWareUpgradeFeatureUsageID, (int)EnumReadOrWrite.Read);
                // 65 bytes per report; byte 0 is never written and stays 0 after each Array.Clear,
                // and the command starts at byte 1.
                byte[] TX_buffer = new byte[65];// pOutputReport
                byte[] RX_buffer = new byte[65];// pInputReport
                System.Array.Clear(TX_buffer, 0, 65);
                // Request layout: byte 1 command, byte 2 bank, byte 3 length 1, bytes 4 to 6 zero,
                // byte 7 set to 1 and byte 8 page 0; the loop below rebuilds exactly the same
                // bytes.
                TX_buffer[0x01] = (byte)EnumFWCmd.GetDeviceInfo;//command code
                TX_buffer[0x02] = (byte)EnumFWAddr.VersionInfo;//bank code
                TX_buffer[0x03] = 0x01;//Length
                TX_buffer[0x04] = 0x00;
                TX_buffer[0x05] = 0x00;
                TX_buffer[0x06] = 0x00;
                //recovery dongle sleep
                TX_buffer[0x07] = 0x01;
                TX_buffer[0x08] = 0x00;//page
                // Write, wait 10 ms, read, wait 10 ms; the same pattern is used for every exchange
                // in both methods.
                HID_Basic.WriteDeviceOutput(InputReport, TX_buffer, 65);
                Thread.Sleep(10);
                HID_Basic.ReadDeviceInput(InputReport, RX_buffer, 65);
                Thread.Sleep(10);
                // Counts resends; because the limit is checked after each resend, the loop
                // performs at most 101 extra exchanges, over 2 s of sleeping alone, before giving
                // up.
                int IntErrorCount = 0;
                // A reply is accepted only when it echoes the command in byte 1 and the bank in
                // byte 2 and carries IsUpgradingOK in byte 6 and IsUpgradingError in byte 7; any
                // mismatch resends the whole request.
                while (RX_buffer[0x01] != (byte)EnumFWCmd.GetDeviceInfo ||
                    RX_buffer[0x02] != (byte)EnumFWAddr.VersionInfo ||
                    RX_buffer[0x06] != (byte)EnumFWParam.IsUpgradingOK ||
                    RX_buffer[0x07] != (byte)EnumFWParam.IsUpgradingError)
                {
                    System.Array.Clear(TX_buffer, 0, 65);
                    TX_buffer[0x01] = (byte)EnumFWCmd.GetDeviceInfo;//command code
                    TX_buffer[0x02] = (byte)EnumFWAddr.VersionInfo;//bank code
                    TX_buffer[0x03] = 0x01;//Length
                    TX_buffer[0x04] = 0x00;
                    TX_buffer[0x05] = 0x00;
                    TX_buffer[0x06] = 0x00;
                    //recovery dongle sleep
                    TX_buffer[0x07] = 0x01;
                    TX_buffer[0x08] = 0x00;//page
                    HID_Basic.WriteDeviceOutput(InputReport, TX_buffer, 65);
                    Thread.Sleep(10);
                    HID_Basic.ReadDeviceInput(InputReport, RX_buffer, 65);
                    Thread.Sleep(10);

                    // Checked after the resend, so at IntErrorCount 100 the last reply is kept and
                    // the code carries on with it even though it never matched.
                    if (IntErrorCount >= 100)
                    {
                        break;
                    }
                    IntErrorCount++;
                }

                // Two reply bytes become a four-digit hex string; for 0x01 and 0x2C this gives
                // "012C". The string is taken even when the retry loop ran out.
                OldVersion = RX_buffer[0x0A].ToString("X2") + RX_buffer[0x0B].ToString("X2");

                // Compares the mouse version held in OldVersion; NeedUpdate is read right after,
                // and the next test goes on to the dongle only when IsDeviceConnect returns 1 for
                // the dongle's manufacturer interface.
                DevectNewVersion("VERSAPRO_WIRELESS_Mouse", 1);
                
                //模式1
                if (HID_Basic.IsDeviceConnect(Device_Mouse_VERSAPROW.VID_VERSAPROWD, Device_Mouse_VERSAPROW.PID_VERSAPROWD, (int)EnumUsagePageSelection.ManufacturerUsagePage, (int)EnumUsageSelection.ManufacturerUsageID) == 1)
                {
                    if (NeedUpdate)
                    {
                        GetDongleFWFromOnLineSwitch = true;
                    }
                    // The dongle is opened on the same firmware-upgrade interface as the mouse,
                    // reusing both buffers.
                    IntPtr InputReport2 = HID_Basic.openMyDevice_Read(Device_Mouse_VERSAPROW.VID_VERSAPROWD, Device_Mouse_VERSAPROW.PID_VERSAPROWD, (int)EnumUsagePageSelection.FirmWareUpgradeFeatureUsagePage, (int)EnumUsageSelection.FirmWareUpgradeFeatureUsageID, (int)EnumReadOrWrite.Read);
                    // With no dongle handle the version query is skipped; the else-if below still
                    // starts an update when the mouse needed one.
                    if (InputReport2 != IntPtr.Zero)
                    {
                        // Both buffers are cleared so the mouse's reply cannot stay in RX_buffer
                        // and pass the loop check if a read leaves the buffer unchanged.
                        System.Array.Clear(TX_buffer, 0, 65);
                        System.Array.Clear(RX_buffer, 0, 65);
                        TX_buffer[0x01] = (byte)EnumFWCmd.GetDeviceInfo;//command code
                        TX_buffer[0x02] = (byte)EnumFWAddr.VersionInfo;//bank code
                        TX_buffer[0x03] = 0x01;//Length
                        TX_buffer[0x04] = 0x00;
                        TX_buffer[0x05] = 0x00;
                        TX_buffer[0x06] = 0x00;
                        //recovery dongle sleep
                        TX_buffer[0x07] = 0x01;
                        TX_buffer[0x08] = 0x00;//page
                        HID_Basic.WriteDeviceOutput(InputReport2, TX_buffer, 65);
                        Thread.Sleep(10);
                        HID_Basic.ReadDeviceInput(InputReport2, RX_buffer, 65);
                        Thread.Sleep(10);
                        // Restarted so the dongle gets its own full budget of resends.
                        IntErrorCount = 0;
                        while (RX_buffer[0x01] != (byte)EnumFWCmd.GetDeviceInfo ||
                            RX_buffer[0x02] != (byte)EnumFWAddr.VersionInfo ||
                            RX_buffer[0x06] != (byte)EnumFWParam.IsUpgradingOK ||
                            RX_buffer[0x07] != (byte)EnumFWParam.IsUpgradingError)
                        {
                            System.Array.Clear(TX_buffer, 0, 65);
                            TX_buffer[0x01] = (byte)EnumFWCmd.GetDeviceInfo;//command code
                            TX_buffer[0x02] = (byte)EnumFWAddr.VersionInfo;//bank code
                            TX_buffer[0x03] = 0x01;//Length
                            TX_buffer[0x04] = 0x00;
                            TX_buffer[0x05] = 0x00;
                            TX_buffer[0x06] = 0x00;
                            //recovery dongle sleep
                            TX_buffer[0x07] = 0x01;
                            TX_buffer[0x08] = 0x00;//page
                            HID_Basic.WriteDeviceOutput(InputReport2, TX_buffer, 65);
                            Thread.Sleep(10);
                            HID_Basic.ReadDeviceInput(InputReport2, RX_buffer, 65);
                            Thread.Sleep(10);


                            if (IntErrorCount >= 100)
                            {
                                break;
                            }
                            IntErrorCount++;
                        }

                        // The mouse version is saved here because OldVersion is about to be
                        // replaced by the dongle's version, and the settings page below stores the
                        // mouse version.
                        string MouseOldVersion_Temp = OldVersion;
                        OldVersion = RX_buffer[0x0A].ToString("X2") + RX_buffer[0x0B].ToString("X2");

                        // After this call NeedUpdate describes the dongle, while
                        // GetDongleFWFromOnLineSwitch still holds the mouse result.
                        DevectNewVersion("VERSAPRO_WIRELESS_Dongle", 1);

                        // Decision table: both outdated passes the mouse type and the dongle name
                        // joined by "/" to FWUpdate; only the mouse passes the mouse type; only
                        // the dongle passes the dongle name; neither opens the settings page.
                        if ((NeedUpdate == true) && (GetDongleFWFromOnLineSwitch != false))
                        {
                            FWUpdate(MouseType.ToString() + "/" + EnumMouseType.VERSAPRO_WIRELESS_Dongle.ToString());
                            // Every update branch clears this flag and leaves bShow false, so the
                            // settings page is not displayed when an update is started.
                            DataCenter.PowerSavingMode_VERSAPROW = false;//模式1
                            bShow = false;
                        }
                        else if ((NeedUpdate == false) && (GetDongleFWFromOnLineSwitch != false))
                        {
                            // Only the mouse is outdated.
                            FWUpdate(MouseType.ToString());
                            DataCenter.PowerSavingMode_VERSAPROW = false;//模式1
                            bShow = false;
                        }
                        else if ((NeedUpdate == true) && (GetDongleFWFromOnLineSwitch == false))
                        {
                            // Only the dongle is outdated.
                            FWUpdate(EnumMouseType.VERSAPRO_WIRELESS_Dongle.ToString());
                            DataCenter.PowerSavingMode_VERSAPROW = false;//模式1
                            bShow = false;
                        }
                        else
                        {
                            // Neither needs an update: the page object is created once on the UI
                            // thread and reused on later calls. bShow set inside this delegate is
                            // seen by the final block because Invoke waits for the delegate to
                            // finish.
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                if (DataCenter._VERSAPRO == null)
                                {
                                    DataCenter._VERSAPRO = new UC_VERSAPRO();
                                }
                                //儲存韌體版本
                                Device_Mouse_VERSAPROW.Version = MouseOldVersion_Temp;
                                UserControl_DevicePage = DataCenter._VERSAPRO;
                                MouseType_temp = MouseType;
                                bShow = true;
                            }));
                        }
                    }
                    else if (GetDongleFWFromOnLineSwitch != false)
                    {
                        // Dongle detected but its handle did not open: the mouse update still
                        // starts, with the combined argument also used when both devices are
                        // outdated. If the mouse was current, nothing is set here and the page
                        // stays hidden.
                        FWUpdate(MouseType.ToString() + "/" + EnumMouseType.VERSAPRO_WIRELESS_Dongle.ToString());
                        DataCenter.PowerSavingMode_VERSAPROW = false;//模式1
                        bShow = false;
                    }
                }
                else
                {
                    // No dongle detected: an outdated mouse is not updated here; the user is asked
                    // to plug in the dongle instead.
                    if (NeedUpdate == true)
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            // The message popup is reduced to the Replug button; the install,
                            // close and live-update buttons and the loading image are hidden.
                            _content_FWUpdate.Text = this.TryFindResource("T_String_DevicePlugDongle") as string;
                            grid_PopMessageFWUpdate.Visibility = System.Windows.Visibility.Visible;
                            Button_Install_FWUpdate.Visibility = System.Windows.Visibility.Hidden;
                            Button_Close_FWUpdate.Visibility = System.Windows.Visibility.Hidden;
                            Button_Replug_FWUpdate.Visibility = System.Windows.Visibility.Visible;
                            Button_Install_LiveUpdate.Visibility = System.Windows.Visibility.Hidden;
                            UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Hidden;
                            bShow = false;
                        }));
                    }
                    else
                    {
                        // Mouse current and no dongle: the page opens with the mouse version from
                        // OldVersion.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            if (DataCenter._VERSAPRO == null)
                            {
                                DataCenter._VERSAPRO = new UC_VERSAPRO();
                            }
                            //儲存韌體版本
                            Device_Mouse_VERSAPROW.Version = OldVersion;
                            UserControl_DevicePage = DataCenter._VERSAPRO;
                            MouseType_temp = MouseType;
                            bShow = true;
                        }));
                    }
                }

                // Reached on every path that got here without an exception, including the update
                // and popup paths.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    if (DataCenter._VERSAPRO != null)
                    {
                        // When the rename checkbox is still ticked, the text box is reset to the
                        // stored name of the selected macro and the checkbox is unticked,
                        // discarding an unfinished rename.
                        if (DataCenter._VERSAPRO.CheckBox_RenameMacro.IsChecked == true)//點擊Rename名稱才更新
                        {
                            if (DataCenter._VERSAPRO.List_MacroName != null)//Default Macro is None
                            {
                                // List_MacroName is indexed by the combo box's SelectedIndex, so
                                // the list and the combo box items must stay in the same order.
                                if (DataCenter._VERSAPRO.List_MacroName[DataCenter._VERSAPRO.ComboBox_MacroSwitch.SelectedIndex].Value != null)
                                {
                                    DataCenter._VERSAPRO.TextBox_RenameMacro.Text = DataCenter._VERSAPRO.List_MacroName[DataCenter._VERSAPRO.ComboBox_MacroSwitch.SelectedIndex].Value;
                                }
                                DataCenter._VERSAPRO.CheckBox_RenameMacro.IsChecked = false;
                            }
                        }
                    }
                    // Only the no-update branches set bShow, so the canvas is swapped only then.
                    if (bShow)
                    {
                        // The canvas holds one page at a time: it is emptied before the VERSAPRO
                        // page is added.
                        Canvas_Main.Children.Clear();
                        Canvas_Main.Children.Add(UserControl_DevicePage);

                        grid_pop_window.Visibility = System.Windows.Visibility.Visible;
                        UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Hidden;
                    }
                }));


            }
            catch (Exception ex)
            {
                // Any exception, from HID calls or UI code, is logged under this name and the
                // method still falls through to the thread cleanup below.
                ErrorLogMessagePrint("Mouse_Click_event_VERSAPROW_Mouse", ex);
            }

            // Placed after the try/catch so it runs on both the success and the error path.
            Thread_Mouse.Abort();
            Thread_Mouse = null;

        }

        /// <summary>
        /// Dongle path: checks the battery status first, then asks the dongle for its own version
        /// and, if current, asks through the same handle for the mouse version. If either is
        /// outdated, a message with only a Replug button is shown; the settings page opens only
        /// when both are current. Unlike the mouse path, this method never calls FWUpdate.
        /// </summary>
        private void Mouse_Click_event_VERSAPRO_Dongle()
        {
            try
            {
                if (Device_Mouse_VERSAPROW == null)
                {
                    Device_Mouse_VERSAPROW = new Class_Mouse_PELRAVELProtocol();
                }
                // A Disconnect battery status stops the method before any HID handle is opened.
                Device_Mouse_VERSAPROW.GetBattery_Outside(true);
                if (Device_Mouse_VERSAPROW.Battery_cur == (int)EnumBatteryStatus.Disconnect)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Hidden;
                        _content_FWUpdate.Text = this.TryFindResource("T_String_CheckDeviceStatus") as string;
                        grid_PopMessageFWUpdate.Visibility = System.Windows.Visibility.Visible;
                        Button_Install_FWUpdate.Visibility = System.Windows.Visibility.Hidden;
                        Button_Close_FWUpdate.Visibility = System.Windows.Visibility.Hidden;
                        Button_Replug_FWUpdate.Visibility = System.Windows.Visibility.Visible;
                        Button_Install_LiveUpdate.Visibility = System.Windows.Visibility.Hidden;
                        bShow = false;

                        // Logged inside the same UI delegate, after the popup is prepared.
                        DataCenter._MainWindow.ProgramLogMessagePrint("VERSA PRO DisConnect");
                    }));
                }
                else
                {
                    bShow = false;
                    // Only the dongle's firmware-upgrade interface is opened here; both version
                    // queries below use this one handle.
                    IntPtr InputReport = HID_Basic.openMyDevice_Read(Device_Mouse_VERSAPROW.VID_VERSAPROWD, Device_Mouse_VERSAPROW.PID_VERSAPROWD, (int)EnumUsagePageSelection.FirmWareUpgradeFeatureUsagePage, (int)EnumUsageSelection.FirmWareUpgradeFeatureUsageID, (int)EnumReadOrWrite.Read);
                    byte[] TX_buffer = new byte[65];// pOutputReport
                    byte[] RX_buffer = new byte[65];// pInputReport
                    System.Array.Clear(TX_buffer, 0, 65);
                    // Same request bytes as the mouse path, with byte 4 zero.
                    TX_buffer[0x01] = (byte)EnumFWCmd.GetDeviceInfo;//command code
                    TX_buffer[0x02] = (byte)EnumFWAddr.VersionInfo;//bank code
                    TX_buffer[0x03] = 0x01;//Length
                    TX_buffer[0x04] = 0x00;
                    TX_buffer[0x05] = 0x00;
                    TX_buffer[0x06] = 0x00;
                    //recovery dongle sleep
                    TX_buffer[0x07] = 0x01;
                    TX_buffer[0x08] = 0x00;//page
                    HID_Basic.WriteDeviceOutput(InputReport, TX_buffer, 65);
                    Thread.Sleep(10);
                    HID_Basic.ReadDeviceInput(InputReport, RX_buffer, 65);
                    Thread.Sleep(10);
                    int IntErrorCount = 0;
                    // Same acceptance test and 100-resend limit as the mouse path.
                    while (RX_buffer[0x01] != (byte)EnumFWCmd.GetDeviceInfo ||
                        RX_buffer[0x02] != (byte)EnumFWAddr.VersionInfo ||
                        RX_buffer[0x06] != (byte)EnumFWParam.IsUpgradingOK ||
                        RX_buffer[0x07] != (byte)EnumFWParam.IsUpgradingError)
                    {
                        System.Array.Clear(TX_buffer, 0, 65);
                        TX_buffer[0x01] = (byte)EnumFWCmd.GetDeviceInfo;//command code
                        TX_buffer[0x02] = (byte)EnumFWAddr.VersionInfo;//bank code
                        TX_buffer[0x03] = 0x01;//Length
                        TX_buffer[0x04] = 0x00;
                        TX_buffer[0x05] = 0x00;
                        TX_buffer[0x06] = 0x00;
                        //recovery dongle sleep
                        TX_buffer[0x07] = 0x01;
                        TX_buffer[0x08] = 0x00;//page
                        HID_Basic.WriteDeviceOutput(InputReport, TX_buffer, 65);
                        Thread.Sleep(10);
                        HID_Basic.ReadDeviceInput(InputReport, RX_buffer, 65);
                        Thread.Sleep(10);

                        if (IntErrorCount >= 100)
                        {
                            break;
                        }
                        IntErrorCount++;
                    }

                    // Dongle version; MouseOldVersion_Temp copies it on the next line, so despite
                    // its name the settings page later stores the dongle's version.
                    OldVersion = RX_buffer[0x0A].ToString("X2") + RX_buffer[0x0B].ToString("X2");
                    string MouseOldVersion_Temp = OldVersion;
                    // A reply whose byte 0 equals WM_INPUT and byte 1 is 0xAA gets the same popup
                    // and log line as a Disconnect battery status.
                    if ((RX_buffer[0] == WM_INPUT) && (RX_buffer[1] == 0xAA))
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Hidden;
                            _content_FWUpdate.Text = this.TryFindResource("T_String_CheckDeviceStatus") as string;
                            grid_PopMessageFWUpdate.Visibility = System.Windows.Visibility.Visible;
                            Button_Install_FWUpdate.Visibility = System.Windows.Visibility.Hidden;
                            Button_Close_FWUpdate.Visibility = System.Windows.Visibility.Hidden;
                            Button_Replug_FWUpdate.Visibility = System.Windows.Visibility.Visible;
                            Button_Install_LiveUpdate.Visibility = System.Windows.Visibility.Hidden;
                            bShow = false;
                            DataCenter._MainWindow.ProgramLogMessagePrint("VERSA PRO DisConnect");
                        }));
                    }
                    else if ((RX_buffer[0x00] == 0x00) && (RX_buffer[0x01] == 0x00) && (RX_buffer[0x0B] == 0x00) && (RX_buffer[0x0F] == 0x00) && (RX_buffer[0x17] == 0x00))
                    {
                        // Zero at bytes 0x00, 0x01, 0x0B, 0x0F and 0x17 is handled like a
                        // disconnect; only these five bytes are checked, not the whole report.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Hidden;
                            _content_FWUpdate.Text = this.TryFindResource("T_String_CheckDeviceStatus") as string;
                            grid_PopMessageFWUpdate.Visibility = System.Windows.Visibility.Visible;
                            Button_Install_FWUpdate.Visibility = System.Windows.Visibility.Hidden;
                            Button_Close_FWUpdate.Visibility = System.Windows.Visibility.Hidden;
                            Button_Replug_FWUpdate.Visibility = System.Windows.Visibility.Visible;
                            Button_Install_LiveUpdate.Visibility = System.Windows.Visibility.Hidden;
                            bShow = false;
                            DataCenter._MainWindow.ProgramLogMessagePrint("VERSA PRO DisConnect");
                        }));
                    }
                    else
                    {
                        // Reached only with a reply that passed both disconnect tests; NeedUpdate
                        // now reflects the dongle.
                        DevectNewVersion("VERSAPRO_WIRELESS_Dongle", 1);
                        // An outdated dongle is not updated from here; the popup shows the
                        // T_String_DeviceWConnectMouseIncludeCable text with only the Replug
                        // button.
                        if (NeedUpdate == true)
                        {
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Hidden;
                                _content_FWUpdate.Text = this.TryFindResource("T_String_DeviceWConnectMouseIncludeCable") as string;
                                grid_PopMessageFWUpdate.Visibility = System.Windows.Visibility.Visible;
                                Button_Install_FWUpdate.Visibility = System.Windows.Visibility.Hidden;
                                Button_Close_FWUpdate.Visibility = System.Windows.Visibility.Hidden;
                                Button_Replug_FWUpdate.Visibility = System.Windows.Visibility.Visible;
                                Button_Install_LiveUpdate.Visibility = System.Windows.Visibility.Hidden;
                                bShow = false;
                            }));
                        }
                        //連接到線材時
                        else
                        {
                            // Dongle current: a second query goes out on the same dongle handle,
                            // and clearing RX_buffer keeps the dongle's reply from passing the
                            // loop test if a read leaves the buffer unchanged.
                            System.Array.Clear(TX_buffer, 0, 65);
                            System.Array.Clear(RX_buffer, 0, 65);
                            TX_buffer[0x01] = (byte)EnumFWCmd.GetDeviceInfo;//command code
                            TX_buffer[0x02] = (byte)EnumFWAddr.VersionInfo;//bank code
                            TX_buffer[0x03] = 0x01;//Length
                            // The only byte that differs from the first request; the reply is then
                            // compared as the mouse's version.
                            TX_buffer[0x04] = 0x01;
                            TX_buffer[0x05] = 0x00;
                            TX_buffer[0x06] = 0x00;
                            //recovery dongle sleep
                            TX_buffer[0x07] = 0x01;
                            TX_buffer[0x08] = 0x00;//page
                            HID_Basic.WriteDeviceOutput(InputReport, TX_buffer, 65);
                            Thread.Sleep(10);
                            HID_Basic.ReadDeviceInput(InputReport, RX_buffer, 65);
                            Thread.Sleep(10);
                            IntErrorCount = 0;
                            // Fresh resend budget with the same acceptance test.
                            while (RX_buffer[0x01] != (byte)EnumFWCmd.GetDeviceInfo ||
                                RX_buffer[0x02] != (byte)EnumFWAddr.VersionInfo ||
                                RX_buffer[0x06] != (byte)EnumFWParam.IsUpgradingOK ||
                                RX_buffer[0x07] != (byte)EnumFWParam.IsUpgradingError)
                            {
                                System.Array.Clear(TX_buffer, 0, 65);
                                TX_buffer[0x01] = (byte)EnumFWCmd.GetDeviceInfo;//command code
                                TX_buffer[0x02] = (byte)EnumFWAddr.VersionInfo;//bank code
                                TX_buffer[0x03] = 0x01;//Length
                                TX_buffer[0x04] = 0x01;
                                TX_buffer[0x05] = 0x00;
                                TX_buffer[0x06] = 0x00;
                                //recovery dongle sleep
                                TX_buffer[0x07] = 0x01;
                                TX_buffer[0x08] = 0x00;//page
                                HID_Basic.WriteDeviceOutput(InputReport, TX_buffer, 65);
                                Thread.Sleep(10);
                                HID_Basic.ReadDeviceInput(InputReport, RX_buffer, 65);
                                Thread.Sleep(10);


                                if (IntErrorCount >= 100)
                                {
                                    break;
                                }
                                IntErrorCount++;
                            }

                            // OldVersion now holds this second version for the mouse comparison,
                            // while MouseOldVersion_Temp keeps the dongle version.
                            OldVersion = RX_buffer[0x0A].ToString("X2") + RX_buffer[0x0B].ToString("X2");

                            // NeedUpdate now reflects the mouse.
                            DevectNewVersion("VERSAPRO_WIRELESS_Mouse", 1);
                            if (NeedUpdate == true)
                            {
                                this.Dispatcher.Invoke(new Action(() =>
                                {
                                    UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Hidden;
                                    _content_FWUpdate.Text = this.TryFindResource("T_String_DeviceWConnectMouseIncludeCable") as string;
                                    grid_PopMessageFWUpdate.Visibility = System.Windows.Visibility.Visible;
                                    Button_Install_FWUpdate.Visibility = System.Windows.Visibility.Hidden;
                                    Button_Close_FWUpdate.Visibility = System.Windows.Visibility.Hidden;
                                    Button_Replug_FWUpdate.Visibility = System.Windows.Visibility.Visible;
                                    Button_Install_LiveUpdate.Visibility = System.Windows.Visibility.Hidden;
                                    bShow = false;
                                }));
                            }
                            else
                            {
                                // Set before the UI delegate; the later bShow test runs on this
                                // method's thread, outside Invoke.
                                bShow = true;
                                //儲存韌體版本
                                Device_Mouse_VERSAPROW.Version = MouseOldVersion_Temp;
                                // Creates the page once and reuses it;
                                // Device_Mouse_VERSAPROW.Version was set just above to the saved
                                // dongle version.
                                this.Dispatcher.Invoke(new Action(() =>
                                {
                                    if (DataCenter._VERSAPRO == null)
                                    {
                                        DataCenter._VERSAPRO = new UC_VERSAPRO();
                                    }
                                    UserControl_DevicePage = DataCenter._VERSAPRO;

                                    MouseType_temp = MouseType;
                                }));
                            }
                        }
                    }
                }

                // Same macro-rename reset as the mouse path, reached on every path without an
                // exception, including the disconnect popups.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    if (DataCenter._VERSAPRO != null)
                    {
                        if (DataCenter._VERSAPRO.CheckBox_RenameMacro.IsChecked == true)//點擊Rename名稱才更新
                        {
                            if (DataCenter._VERSAPRO.List_MacroName != null)//Default Macro is None
                            {
                                if (DataCenter._VERSAPRO.List_MacroName[DataCenter._VERSAPRO.ComboBox_MacroSwitch.SelectedIndex].Value != null)
                                {
                                    DataCenter._VERSAPRO.TextBox_RenameMacro.Text = DataCenter._VERSAPRO.List_MacroName[DataCenter._VERSAPRO.ComboBox_MacroSwitch.SelectedIndex].Value;
                                }
                                DataCenter._VERSAPRO.CheckBox_RenameMacro.IsChecked = false;
                            }
                        }
                    }
                }));

                // Checked outside the dispatcher call here, which works because bShow was set
                // either by this thread or inside an Invoke that has already completed.
                if (bShow)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        Canvas_Main.Children.Clear();
                        Canvas_Main.Children.Add(UserControl_DevicePage);

                        grid_pop_window.Visibility = System.Windows.Visibility.Visible;
                        UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Hidden;
                    }));
                }
            }
            catch (Exception ex)
            {
                // Logged under its own name; the method still continues to the abort below.
                ErrorLogMessagePrint("Mouse_Click_event_VERSAPROW_Dongle", ex);
            }

            // Runs after the try/catch on every path; unlike the mouse path, Thread_Mouse is not
            // set to null here.
            Thread_Mouse.Abort();

        }
    }
}
