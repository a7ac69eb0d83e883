/*
 * Handles a click on three mouse families by querying the device over HID before opening its
 * settings page. Each method checks which vendor/product ID pair answers, sends a version query in
 * a 65-byte buffer, resends it until the reply echoes the two command bytes, and builds OldVersion
 * from five reply characters. DevectNewVersion is then called with the model name, and the
 * NeedUpdate flag read afterwards decides between starting FWUpdate, showing a replug or
 * plug-receiver message in the firmware popup, or installing the model's page into Canvas_Main.
 * State passes through shared fields (OldVersion, NeedUpdate, bShow, UserControl_DevicePage,
 * MouseType_temp) and DataCenter objects, and every UI change goes through Dispatcher.Invoke, so
 * the methods can run on a worker thread.
 */
using System;
using System.IO;
using System.Drawing.Imaging;
using System.Xml.Serialization;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Security.Cryptography;

namespace UC_Dynamic
{
    public partial class MainWindow : System.Windows.Controls.UserControl
    {
        #region GM31 GM31W GM31W_Dongle

        /// <summary>
        /// GM31W receiver path: if the receiver answers on its _1 ID pair, only the cable message
        /// is shown. Otherwise the receiver is asked for its version, its reply status and bytes 5
        /// to 8, and the GM31/GM31W page is shown only when bShow ends true. Any exception leaves
        /// the method silently.
        /// </summary>
        private void Mouse_Click_event_GM31W_Dongle()
        {
            try
            {
                #region ///check GM31WD VersionFromDevice
                // When the receiver answers on the VID_GM31WD_1/PID_GM31WD_1 pair, no HID traffic
                // is sent; the popup asks for the cable and offers only the replug button.
                if (HID_Basic.IsDeviceConnect(Device_Mouse_GM31_GM31W.VID_GM31WD_1, Device_Mouse_GM31_GM31W.PID_GM31WD_1, 0, 0) == 1)
                {
                    // Dispatcher.Invoke runs the block on the UI thread and waits until it
                    // finishes, so the control changes are in place before the code below runs.
                    Dispatcher.Invoke(new Action(() =>
                    {
                        UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                        _content_FWUpdate.Text = TryFindResource("T_String_GM31WConnectMouseIncludeCable") as string;
                        grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                        Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                        Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                        Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                        Grid_Gear_Description.Visibility = Visibility.Collapsed;
                    }));
                }
                else
                {
                    // Opens a handle on the normal receiver ID pair; the same handle is used for
                    // every exchange in this branch.
                    IntPtr Read_DeviceIntPtr_temp = HID_Basic.openMyDevice_Read(Device_Mouse_GM31_GM31W.VID_GM31WD, Device_Mouse_GM31_GM31W.PID_GM31WD, 1, 0, 1);
                    byte[] HIDBufferTemp = new byte[65];
                    byte[] HIDBufferTempIn = new byte[65];
                    Array.Clear(HIDBufferTemp, 0, 65);
                    Array.Clear(HIDBufferTempIn, 0, 65);
                    // Sends command bytes 0x0F,0x29 once and reads one reply, which is discarded:
                    // both buffers are cleared right after, before the version query.
                    HIDBufferTemp[1] = 0x0F;
                    HIDBufferTemp[2] = 0x29;
                    HID_Basic.WriteDeviceOutput(Read_DeviceIntPtr_temp, HIDBufferTemp, (ulong)HIDBufferTemp.Length);
                    HID_Basic.ReadDeviceInput(Read_DeviceIntPtr_temp, HIDBufferTempIn, (ulong)HIDBufferTemp.Length);
                    Array.Clear(HIDBufferTemp, 0, 65);
                    Array.Clear(HIDBufferTempIn, 0, 65);
                    // Version query: command 0x12,0x20 in bytes 1 and 2. A matching reply echoes
                    // the same two bytes at the same positions, which the loop below tests.
                    HIDBufferTemp[1] = 0x12;
                    HIDBufferTemp[2] = 0x20;
                    HID_Basic.WriteDeviceOutput(Read_DeviceIntPtr_temp, HIDBufferTemp, (ulong)HIDBufferTemp.Length);
                    HID_Basic.ReadDeviceInput(Read_DeviceIntPtr_temp, HIDBufferTempIn, (ulong)HIDBufferTemp.Length);
                    // The loop resends the query until the echo matches. loop_count climbs from 0
                    // to 10 and the next failed pass breaks, so there are at most 11 resends with
                    // 10 ms pauses, about 110 ms plus I/O time, before the last reply is used as
                    // it is.
                    int loop_count = 0;
                    //Device Full Version
                    while (HIDBufferTempIn[1] != 0x12 || HIDBufferTempIn[2] != 0x20)
                    {
                        // Only the output buffer is cleared here; the input buffer is overwritten
                        // by the next read.
                        Array.Clear(HIDBufferTemp, 0, 65);
                        HIDBufferTemp[1] = 0x12;
                        HIDBufferTemp[2] = 0x20;
                        HID_Basic.WriteDeviceOutput(Read_DeviceIntPtr_temp, HIDBufferTemp, (ulong)HIDBufferTemp.Length);
                        HID_Basic.ReadDeviceInput(Read_DeviceIntPtr_temp, HIDBufferTempIn, (ulong)HIDBufferTemp.Length);
                        Thread.Sleep(10);
                        if (loop_count < 10)
                            loop_count++;
                        else
                            break;
                    }
                    // Builds a dotted string from the reply's characters at indices 11, 15, 17, 21
                    // and 23 in the form "a.bc.de"; for example the bytes '1','0','3','0','7' give
                    // "1.03.07". It is parsed even if the loop ran out of passes, so a
                    // non-matching reply yields whatever characters it holds.
                    OldVersion = Convert.ToChar(HIDBufferTempIn[11]) + "." + Convert.ToChar(HIDBufferTempIn[15]) + Convert.ToChar(HIDBufferTempIn[17]) + "." + Convert.ToChar(HIDBufferTempIn[21]) + Convert.ToChar(HIDBufferTempIn[23]);

                    // A reply with byte 0 equal to WM_INPUT and byte 1 equal to 0xAA is handled as
                    // a lost link: the check-status message is shown, bShow is cleared so the page
                    // is not opened, and the disconnect is logged.
                    if (HIDBufferTempIn[0] == WM_INPUT && HIDBufferTempIn[1] == 0xAA)
                    {
                        Dispatcher.Invoke(new Action(() =>
                        {
                            UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                            _content_FWUpdate.Text = TryFindResource("T_String_CheckDeviceStatus") as string;
                            grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                            Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                            Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                            Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                            Grid_Gear_Description.Visibility = Visibility.Collapsed;
                            bShow = false;
                            DataCenter._MainWindow.WriteLog("GM31WD DisConnect");
                        }));
                    }
                    else
                    {
                        // Checks OldVersion under the name "GM31W_Dongle"; the NeedUpdate test
                        // right after picks the branch, and a set flag asks for the cable
                        // connection instead of opening the page.
                        DevectNewVersion("GM31W_Dongle", 3);
                        if (NeedUpdate)
                        {
                            Dispatcher.Invoke(new Action(() =>
                            {
                                UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                                _content_FWUpdate.Text = TryFindResource("T_String_GM31WConnectMouseIncludeCable") as string;
                                grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                                Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                                Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                                Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                Grid_Gear_Description.Visibility = Visibility.Collapsed;
                            }));
                        }
                        else
                        {
                            #region ///check GM31WD whether Stand on or Power Saving Mode
                            // Second query, command 0x0F,0x20, retried like the version query but
                            // up to 100 resends (loop_count_temp reaches 100 and breaks), about
                            // one second at 10 ms each.
                            Array.Clear(HIDBufferTemp, 0, 65);
                            Array.Clear(HIDBufferTempIn, 0, 65);
                            HIDBufferTemp[1] = 0x0F;
                            HIDBufferTemp[2] = 0x20;
                            HID_Basic.WriteDeviceOutput(Read_DeviceIntPtr_temp, HIDBufferTemp, (ulong)HIDBufferTemp.Length);
                            HID_Basic.ReadDeviceInput(Read_DeviceIntPtr_temp, HIDBufferTempIn, (ulong)HIDBufferTemp.Length);
                            int loop_count_temp = 0;
                            //Device Power Saving Mode
                            while (HIDBufferTempIn[1] != 0x0F || HIDBufferTempIn[2] != 0x20)
                            {
                                Array.Clear(HIDBufferTemp, 0, 65);
                                HIDBufferTemp[1] = 0x0F;
                                HIDBufferTemp[2] = 0x20;
                                HID_Basic.WriteDeviceOutput(Read_DeviceIntPtr_temp, HIDBufferTemp, (ulong)HIDBufferTemp.Length);
                                HID_Basic.ReadDeviceInput(Read_DeviceIntPtr_temp, HIDBufferTempIn, (ulong)HIDBufferTemp.Length);
                                Thread.Sleep(10);
                                loop_count_temp++;
                                if (loop_count_temp >= 100)
                                    break;
                            }
                            // Bytes 5 to 8 of that reply are kept. All four being zero is handled
                            // the same way as the lost link above.
                            byte Data1 = HIDBufferTempIn[5];
                            byte Data2 = HIDBufferTempIn[6];
                            byte Data3 = HIDBufferTempIn[7];
                            byte Data4 = HIDBufferTempIn[8];
                            if (Data1 == 0x00 && Data2 == 0x00 && Data3 == 0x00 && Data4 == 0x00)
                            {
                                Dispatcher.Invoke(new Action(() =>
                                {
                                    UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                                    _content_FWUpdate.Text = TryFindResource("T_String_CheckDeviceStatus") as string;
                                    grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                                    Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                                    Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                                    Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                    Grid_Gear_Description.Visibility = Visibility.Collapsed;
                                    bShow = false;
                                    DataCenter._MainWindow.WriteLog("GM31WD DisConnect");
                                }));
                            }
                            else
                            {
                                // When they are not all zero, the four bytes are sent back with
                                // command 0x0F,0x29; the reply to this write is read after a 10 ms
                                // pause and not inspected.
                                Array.Clear(HIDBufferTemp, 0, 65);
                                Array.Clear(HIDBufferTempIn, 0, 65);
                                HIDBufferTemp[1] = 0x0F;
                                HIDBufferTemp[2] = 0x29;
                                HIDBufferTemp[5] = Data1;
                                HIDBufferTemp[6] = Data2;
                                HIDBufferTemp[7] = Data3;
                                HIDBufferTemp[8] = Data4;
                                HID_Basic.WriteDeviceOutput(Read_DeviceIntPtr_temp, HIDBufferTemp, (ulong)HIDBufferTemp.Length);
                                Thread.Sleep(10);
                                HID_Basic.ReadDeviceInput(Read_DeviceIntPtr_temp, HIDBufferTempIn, (ulong)HIDBufferTemp.Length);

                                // bShow is set before the UI block so that the final Dispatcher
                                // block below adds the page.
                                bShow = true;
                                Dispatcher.Invoke(new Action(() =>
                                {
                                    // The GM31/GM31W page is created once and kept in DataCenter,
                                    // so later clicks reuse the same control and its state.
                                    if (DataCenter._GM31_GM31W == null)
                                        DataCenter._GM31_GM31W = new UC_GM31_GM31W();

                                    // The version text read from the receiver is stored on the
                                    // device object, the page is chosen for display, and the
                                    // current MouseType is recorded in MouseType_temp.
                                    Device_Mouse_GM31_GM31W.Version = OldVersion;
                                    UserControl_DevicePage = DataCenter._GM31_GM31W;
                                    MouseType_temp = MouseType;

                                    // While CheckBox_RenameMacro is checked, the text box is reset
                                    // to the stored name of the macro selected in
                                    // ComboBox_MacroSwitch, unless that name is null, and the
                                    // check box is cleared. Nothing changes when List_MacroName is
                                    // null.
                                    if (DataCenter._GM31_GM31W.CheckBox_RenameMacro.IsChecked == true)
                                    {
                                        if (DataCenter._GM31_GM31W.List_MacroName != null)
                                        {
                                            if(DataCenter._GM31_GM31W.List_MacroName[DataCenter._GM31_GM31W.ComboBox_MacroSwitch.SelectedIndex].Value != null)
                                                DataCenter._GM31_GM31W.TextBox_RenameMacro.Text = DataCenter._GM31_GM31W.List_MacroName[DataCenter._GM31_GM31W.ComboBox_MacroSwitch.SelectedIndex].Value;
                                            DataCenter._GM31_GM31W.CheckBox_RenameMacro.IsChecked = false;
                                        }
                                    }
                                }));
                            }
                            #endregion
                        }
                    }
                }

                // Runs on every path that did not throw: the per-model folder under GearPath is
                // created if absent, and only when bShow is true is Canvas_Main emptied and the
                // page added, with the popup window shown and the loading image hidden.
                Dispatcher.Invoke(new Action(() =>
                {
                    if (!Directory.Exists(GearPath + MouseType.ToString()))
                        Directory.CreateDirectory(GearPath + MouseType.ToString());

                    if (bShow)
                    {
                        Canvas_Main.Children.Clear();
                        Canvas_Main.Children.Add(UserControl_DevicePage);
                        grid_pop_window.Visibility = Visibility.Visible;
                        UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                    }
                }));
            }
            catch (Exception)
            {
                // Any failure in the HID exchange or the UI work ends the method with no message
                // or log.
                return;
            }
            #endregion
        }
        #endregion
        #region GM51
        /// <summary>
        /// GM51 path, with no try/catch, so an exception propagates to the caller. The _1 ID pair
        /// goes straight to FWUpdate; otherwise the version is read, and NeedUpdate chooses between
        /// FWUpdate and opening the GM51 page.
        /// </summary>
        private void Mouse_Click_event_GM51()
        {
            // The device object is created on first use; its ID pairs are needed by the checks
            // just below.
            if (Device_Mouse_GM51 == null)
                Device_Mouse_GM51 = new Class_Mouse_GM51();
            #region ///check VersionFromDevice
            // When the alternate VID/PID pair answers, FWUpdate starts at once and the method
            // returns without testing NeedUpdate.
            if (HID_Basic.IsDeviceConnect(Device_Mouse_GM51.VID_GM51_1, Device_Mouse_GM51.PID_GM51_1, 0, 0) == 1)
            {
                FWUpdate(MouseType.ToString());
                return;
            }
            else
            {
                // Unlike the GM31W path, only the version query is sent, with no 0x0F,0x29
                // exchange before it.
                IntPtr Read_DeviceIntPtr_temp = HID_Basic.openMyDevice_Read(Device_Mouse_GM51.VID_GM51, Device_Mouse_GM51.PID_GM51, 1, 0, 1);
                byte[] HIDBufferTemp = new byte[65];
                byte[] HIDBufferTempIn = new byte[65];
                Array.Clear(HIDBufferTemp, 0, 65);
                Array.Clear(HIDBufferTempIn, 0, 65);
                HIDBufferTemp[1] = 0x12;
                HIDBufferTemp[2] = 0x20;
                HID_Basic.WriteDeviceOutput(Read_DeviceIntPtr_temp, HIDBufferTemp, (ulong)HIDBufferTemp.Length);
                HID_Basic.ReadDeviceInput(Read_DeviceIntPtr_temp, HIDBufferTempIn, (ulong)HIDBufferTemp.Length);
                // Up to 101 resends: loop_count goes from 0 to 100 and the next failed pass
                // breaks, about one second at 10 ms pauses.
                int loop_count = 0;
                while (HIDBufferTempIn[1] != 0x12 || HIDBufferTempIn[2] != 0x20)
                {
                    Array.Clear(HIDBufferTemp, 0, 65);
                    HIDBufferTemp[1] = 0x12;
                    HIDBufferTemp[2] = 0x20;
                    HID_Basic.WriteDeviceOutput(Read_DeviceIntPtr_temp, HIDBufferTemp, (ulong)HIDBufferTemp.Length);
                    HID_Basic.ReadDeviceInput(Read_DeviceIntPtr_temp, HIDBufferTempIn, (ulong)HIDBufferTemp.Length);
                    Thread.Sleep(10);
                    if (loop_count < 100)
                        loop_count++;
                    else
                        break;
                }
                // Same five-character layout as in the GM31W path, for example "1.03.07".
                OldVersion = Convert.ToChar(HIDBufferTempIn[11]) + "." + Convert.ToChar(HIDBufferTempIn[15]) + Convert.ToChar(HIDBufferTempIn[17]) + "." + Convert.ToChar(HIDBufferTempIn[21]) + Convert.ToChar(HIDBufferTempIn[23]);
                DevectNewVersion("GM51", 3);
            }
            // NeedUpdate is read after DevectNewVersion("GM51", 3); the early return above keeps
            // the _1 branch from reaching this test.
            if (NeedUpdate)
            {
                FWUpdate(MouseType.ToString());
            }
            else
            {
                // The UI block stores the version, creates the GM51 page once, resets a pending
                // macro rename as in the GM31W path, and records the page and MouseType_temp.
                Dispatcher.Invoke(new Action(() =>
                {
                    DataCenter._MainWindow.Device_Mouse_GM51.Version = OldVersion;
                    if (DataCenter._GM51 == null)
                        DataCenter._GM51 = new UC_GM51();

                    if (DataCenter._GM51.CheckBox_RenameMacro.IsChecked == true)
                    {
                        if (DataCenter._GM51.List_MacroName != null)
                        {
                            if (DataCenter._GM51.List_MacroName[DataCenter._GM51.ComboBox_MacroSwitch.SelectedIndex].Value != null)
                                DataCenter._GM51.TextBox_RenameMacro.Text = DataCenter._GM51.List_MacroName[DataCenter._GM51.ComboBox_MacroSwitch.SelectedIndex].Value;
                            DataCenter._GM51.CheckBox_RenameMacro.IsChecked = false;
                        }
                    }

                    UserControl_DevicePage = DataCenter._GM51;
                    MouseType_temp = MouseType;

                    // SetHook on DataCenter._Device is called before the page is shown; the folder
                    // under GearPath is then created if absent.
                    DataCenter._Device.SetHook();
                    if (!Directory.Exists(GearPath + MouseType.ToString()))
                        Directory.CreateDirectory(GearPath + MouseType.ToString());

                    // bShow is not assigned anywhere in this method, so showing the page depends
                    // on the value it already holds.
                    if (bShow)
                    {
                        Canvas_Main.Children.Clear();
                        Canvas_Main.Children.Add(UserControl_DevicePage);
                        grid_pop_window.Visibility = Visibility.Visible;
                        UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                        Grid_Gear_Description.Visibility = Visibility.Collapsed;
                    }
                }));
            }
            #endregion
        }
        #endregion
        #region GM51W Mouse GM51W_Dongle

        /// <summary>
        /// GM51W path: decides between updating the mouse, the receiver, both, or opening the page,
        /// from which ID pairs answer and from up to two version comparisons. The target is passed
        /// to FWUpdate as a name: MouseType, "GM51W_Dongle", or both joined with "/". Exceptions
        /// are logged, and the method ends by aborting Thread_Mouse and clearing that field.
        /// </summary>
        private void Mouse_Click_event_GM51W_Mouse()
        {
            try
            {
                // The device object is created on first use; its ID pairs drive all the checks
                // below.
                if (Device_Mouse_GM51W == null)
                    Device_Mouse_GM51W = new Class_Mouse_GM51W();

                #region ///check VersionFromDevice

                // Set only in the branch where the mouse answers on its normal pair, when the
                // mouse comparison sets NeedUpdate and the receiver answers on its normal pair. It
                // carries the mouse result past the receiver's comparison, which reuses
                // NeedUpdate.
                bool Dongle_Connect = false;
                // Mouse on its _1 pair: the receiver's state decides the update target, and no
                // branch here sets bShow to true.
                if (HID_Basic.IsDeviceConnect(Device_Mouse_GM51W.VID_GM51W_1, Device_Mouse_GM51W.PID_GM51W_1, 0, 0) == 1)
                {
                    // Both _1 pairs present: both targets go to FWUpdate together, and
                    // PowerSavingMode_GM51W is cleared, as after every FWUpdate call in this
                    // method.
                    if (HID_Basic.IsDeviceConnect(Device_Mouse_GM51W.VID_GM51WD_1, Device_Mouse_GM51W.PID_GM51WD_1, 0, 0) == 1)
                    {
                        FWUpdate(MouseType.ToString() + "/" + EnumMouseType.GM51W_Dongle.ToString());
                        DataCenter.PowerSavingMode_GM51W = false;
                    }
                    else if (HID_Basic.IsDeviceConnect(Device_Mouse_GM51W.VID_GM51WD, Device_Mouse_GM51W.PID_GM51WD, 0, 0) == 1)
                    {
                        // Receiver on its normal pair: open it and read its version. A zero handle
                        // leads to the plug-receiver message instead.
                        IntPtr Read_DeviceIntPtr_temp = HID_Basic.openMyDevice_Read(Device_Mouse_GM51W.VID_GM51WD, Device_Mouse_GM51W.PID_GM51WD, 1, 0, 1);
                        if (Read_DeviceIntPtr_temp != IntPtr.Zero)
                        {
                            byte[] HIDBufferTemp = new byte[65];
                            byte[] HIDBufferTempIn = new byte[65];
                            Array.Clear(HIDBufferTemp, 0, 65);
                            Array.Clear(HIDBufferTempIn, 0, 65);
                            // The 0x0F,0x29 exchange comes before the version query, with a 10 ms
                            // and then a 5 ms pause; its reply is cleared unread.
                            HIDBufferTemp[1] = 0x0F;
                            HIDBufferTemp[2] = 0x29;
                            HID_Basic.WriteDeviceOutput(Read_DeviceIntPtr_temp, HIDBufferTemp, (ulong)HIDBufferTemp.Length);
                            HID_Basic.ReadDeviceInput(Read_DeviceIntPtr_temp, HIDBufferTempIn, (ulong)HIDBufferTemp.Length);
                            Thread.Sleep(10);
                            Array.Clear(HIDBufferTemp, 0, 65);
                            Array.Clear(HIDBufferTempIn, 0, 65);
                            HIDBufferTemp[1] = 0x12;
                            HIDBufferTemp[2] = 0x20;
                            HID_Basic.WriteDeviceOutput(Read_DeviceIntPtr_temp, HIDBufferTemp, (ulong)HIDBufferTemp.Length);
                            HID_Basic.ReadDeviceInput(Read_DeviceIntPtr_temp, HIDBufferTempIn, (ulong)HIDBufferTemp.Length);
                            Thread.Sleep(5);
                            // Same echo wait as elsewhere but with 5 ms pauses: up to 101 resends,
                            // about half a second.
                            int loop_count = 0;
                            //Device Full Version
                            while (HIDBufferTempIn[1] != 0x12 || HIDBufferTempIn[2] != 0x20)
                            {
                                Array.Clear(HIDBufferTemp, 0, 65);
                                HIDBufferTemp[1] = 0x12;
                                HIDBufferTemp[2] = 0x20;
                                HID_Basic.WriteDeviceOutput(Read_DeviceIntPtr_temp, HIDBufferTemp, (ulong)HIDBufferTemp.Length);
                                HID_Basic.ReadDeviceInput(Read_DeviceIntPtr_temp, HIDBufferTempIn, (ulong)HIDBufferTemp.Length);
                                Thread.Sleep(5);
                                if (loop_count < 100)
                                    loop_count++;
                                else
                                    break;
                            }
                            // Version text from the receiver, checked under the name
                            // "GM51W_Dongle".
                            OldVersion = Convert.ToChar(HIDBufferTempIn[11]) + "." + Convert.ToChar(HIDBufferTempIn[15]) + Convert.ToChar(HIDBufferTempIn[17]) + "." + Convert.ToChar(HIDBufferTempIn[21]) + Convert.ToChar(HIDBufferTempIn[23]);
                            DevectNewVersion("GM51W_Dongle", 3);
                            // With the mouse on its _1 pair, the mouse is updated either way; the
                            // receiver result only decides whether "/GM51W_Dongle" is added to the
                            // name.
                            if (NeedUpdate)
                            {
                                FWUpdate(MouseType.ToString() + "/" + EnumMouseType.GM51W_Dongle.ToString());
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
                            // Handle open failed: the popup asks to plug in the receiver, offers
                            // only the replug button, and bShow is cleared.
                            Dispatcher.Invoke(new Action(() =>
                            {
                                _content_FWUpdate.Text = TryFindResource("T_String_GM51WPlugDongle") as string;
                                grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                                Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                                Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                                Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                Grid_Gear_Description.Visibility = Visibility.Collapsed;
                                bShow = false;
                            }));
                        }
                    }
                    // This runs only when no receiver answers in the alternate-mouse case, so
                    // the mouse update is started here.
                    else
                        FWUpdate(MouseType.ToString());
                }
                else
                {
                    // Mouse on its normal pair: the mouse version is read first, then the receiver
                    // is examined.
                    IntPtr Read_DeviceIntPtr_temp = HID_Basic.openMyDevice_Read(Device_Mouse_GM51W.VID_GM51W, Device_Mouse_GM51W.PID_GM51W, 1, 0, 1);
                    byte[] HIDBufferTemp = new byte[65];
                    byte[] HIDBufferTempIn = new byte[65];
                    Array.Clear(HIDBufferTemp, 0, 65);
                    Array.Clear(HIDBufferTempIn, 0, 65);
                    HIDBufferTemp[1] = 0x12;
                    HIDBufferTemp[2] = 0x20;
                    HID_Basic.WriteDeviceOutput(Read_DeviceIntPtr_temp, HIDBufferTemp, (ulong)HIDBufferTemp.Length);
                    HID_Basic.ReadDeviceInput(Read_DeviceIntPtr_temp, HIDBufferTempIn, (ulong)HIDBufferTemp.Length);
                    Thread.Sleep(5);
                    int loop_count = 0;
                    //Device Full Version
                    while (HIDBufferTempIn[1] != 0x12 || HIDBufferTempIn[2] != 0x20)
                    {
                        Array.Clear(HIDBufferTemp, 0, 65);
                        HIDBufferTemp[1] = 0x12;
                        HIDBufferTemp[2] = 0x20;
                        HID_Basic.WriteDeviceOutput(Read_DeviceIntPtr_temp, HIDBufferTemp, (ulong)HIDBufferTemp.Length);
                        HID_Basic.ReadDeviceInput(Read_DeviceIntPtr_temp, HIDBufferTempIn, (ulong)HIDBufferTemp.Length);
                        Thread.Sleep(5);
                        if (loop_count < 100)
                            loop_count++;
                        else
                            break;
                    }
                    OldVersion = Convert.ToChar(HIDBufferTempIn[11]) + "." + Convert.ToChar(HIDBufferTempIn[15]) + Convert.ToChar(HIDBufferTempIn[17]) + "." + Convert.ToChar(HIDBufferTempIn[21]) + Convert.ToChar(HIDBufferTempIn[23]);
                    // Mouse comparison under "GM51W_Mouse"; NeedUpdate holds the mouse result
                    // until the receiver comparison below replaces it.
                    DevectNewVersion("GM51W_Mouse", 3);
                    // Receiver on its normal pair: its version is read too, so both results can be
                    // combined.
                    if (HID_Basic.IsDeviceConnect(Device_Mouse_GM51W.VID_GM51WD, Device_Mouse_GM51W.PID_GM51WD, 0, 0) == 1)
                    {
                        // Keeps the mouse result before NeedUpdate is reused for the receiver.
                        if (NeedUpdate)
                            Dongle_Connect = true;
                        // A second handle is opened, on the receiver; the version exchange below
                        // uses it with the same two buffers.
                        IntPtr Read_DeviceIntPtr_temp_Dongle = HID_Basic.openMyDevice_Read(Device_Mouse_GM51W.VID_GM51WD, Device_Mouse_GM51W.PID_GM51WD, 1, 0, 1);
                        if (Read_DeviceIntPtr_temp_Dongle != IntPtr.Zero)
                        {
                            Array.Clear(HIDBufferTemp, 0, 65);
                            Array.Clear(HIDBufferTempIn, 0, 65);
                            HIDBufferTemp[1] = 0x0F;
                            HIDBufferTemp[2] = 0x29;
                            HID_Basic.WriteDeviceOutput(Read_DeviceIntPtr_temp_Dongle, HIDBufferTemp, (ulong)HIDBufferTemp.Length);
                            HID_Basic.ReadDeviceInput(Read_DeviceIntPtr_temp_Dongle, HIDBufferTempIn, (ulong)HIDBufferTemp.Length);
                            Thread.Sleep(10);
                            Array.Clear(HIDBufferTemp, 0, 65);
                            Array.Clear(HIDBufferTempIn, 0, 65);
                            HIDBufferTemp[1] = 0x12;
                            HIDBufferTemp[2] = 0x20;
                            HID_Basic.WriteDeviceOutput(Read_DeviceIntPtr_temp_Dongle, HIDBufferTemp, (ulong)HIDBufferTemp.Length);
                            HID_Basic.ReadDeviceInput(Read_DeviceIntPtr_temp_Dongle, HIDBufferTempIn, (ulong)HIDBufferTemp.Length);
                            Thread.Sleep(5);
                            // loop_count is reset so the receiver gets the full retry budget of
                            // 101 resends.
                            loop_count = 0;
                            //Device Full Version
                            while (HIDBufferTempIn[1] != 0x12 || HIDBufferTempIn[2] != 0x20)
                            {
                                Array.Clear(HIDBufferTemp, 0, 65);
                                HIDBufferTemp[1] = 0x12;
                                HIDBufferTemp[2] = 0x20;
                                HID_Basic.WriteDeviceOutput(Read_DeviceIntPtr_temp_Dongle, HIDBufferTemp, (ulong)HIDBufferTemp.Length);
                                HID_Basic.ReadDeviceInput(Read_DeviceIntPtr_temp_Dongle, HIDBufferTempIn, (ulong)HIDBufferTemp.Length);
                                Thread.Sleep(5);
                                if (loop_count < 100)
                                    loop_count++;
                                else
                                    break;
                            }
                            // OldVersion is about to be overwritten with the receiver version, so
                            // the mouse version is kept here for the page shown when nothing needs
                            // updating.
                            string MouseOldVersion_Temp = OldVersion;
                            OldVersion = Convert.ToChar(HIDBufferTempIn[11]) + "." + Convert.ToChar(HIDBufferTempIn[15]) + Convert.ToChar(HIDBufferTempIn[17]) + "." + Convert.ToChar(HIDBufferTempIn[21]) + Convert.ToChar(HIDBufferTempIn[23]);
                            DevectNewVersion("GM51W_Dongle", 3);
                            // Four cases from the receiver result (NeedUpdate) and the mouse
                            // result (Dongle_Connect): both gives "MouseType/GM51W_Dongle"; only
                            // the mouse gives MouseType; only the receiver gives "GM51W_Dongle";
                            // neither opens the page. For example, a current mouse with an
                            // outdated receiver leaves Dongle_Connect false and NeedUpdate true,
                            // so the third branch runs.
                            if ((NeedUpdate) && (Dongle_Connect))
                            {
                                FWUpdate(MouseType.ToString() + "/" + EnumMouseType.GM51W_Dongle.ToString());
                                DataCenter.PowerSavingMode_GM51W = false;
                            }
                            else if ((!NeedUpdate) && (Dongle_Connect))
                            {
                                FWUpdate(MouseType.ToString());
                                DataCenter.PowerSavingMode_GM51W = false;
                            }
                            else if ((NeedUpdate) && (!Dongle_Connect))
                            {
                                FWUpdate(EnumMouseType.GM51W_Dongle.ToString());
                                DataCenter.PowerSavingMode_GM51W = false;
                            }
                            else if ((!NeedUpdate) && (!Dongle_Connect))
                            {
                                // Nothing to update: the GM51W page is created once, given the
                                // saved mouse version, and bShow is set so the final block shows
                                // it.
                                Dispatcher.Invoke(new Action(() =>
                                {
                                    if (DataCenter._GM51W == null)
                                        DataCenter._GM51W = new UC_GM51W();

                                    // MouseOldVersion_Temp is used here rather than OldVersion,
                                    // which now holds the receiver version.
                                    Device_Mouse_GM51W.Version = MouseOldVersion_Temp;
                                    UserControl_DevicePage = DataCenter._GM51W;
                                    MouseType_temp = MouseType;
                                    bShow = true;
                                }));
                            }
                        }
                        else
                        {
                            // The receiver answered IsDeviceConnect but its handle could not be
                            // opened: ask to plug it in, hide the loading image and keep the page
                            // closed.
                            Dispatcher.Invoke(new Action(() =>
                            {
                                _content_FWUpdate.Text = TryFindResource("T_String_GM51WPlugDongle") as string;
                                grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                                Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                                Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                                Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                Grid_Gear_Description.Visibility = Visibility.Collapsed;
                                UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                                bShow = false;
                            }));
                        }
                    }
                    else if (HID_Basic.IsDeviceConnect(Device_Mouse_GM51W.VID_GM51WD_1, Device_Mouse_GM51W.PID_GM51WD_1, 0, 0) == 1)
                    {
                        // Receiver on its _1 pair: only the mouse result is known here. An
                        // outdated mouse gives the combined target; a current mouse still sends
                        // "GM51W_Dongle" to FWUpdate without a receiver version check.
                        if (NeedUpdate)
                        {
                            FWUpdate(MouseType.ToString() + "/" + EnumMouseType.GM51W_Dongle.ToString());
                            DataCenter.PowerSavingMode_GM51W = false;
                        }
                        else if (!NeedUpdate)
                        {
                            FWUpdate(EnumMouseType.GM51W_Dongle.ToString());
                            DataCenter.PowerSavingMode_GM51W = false;
                        }
                    }
                    else
                    {
                        // No receiver found: an outdated mouse gets the plug-receiver message
                        // rather than an update.
                        if (NeedUpdate)
                        {
                            Dispatcher.Invoke(new Action(() =>
                            {
                                _content_FWUpdate.Text = TryFindResource("T_String_GM51WPlugDongle") as string;
                                grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                                Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                                Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                                Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                Grid_Gear_Description.Visibility = Visibility.Collapsed;
                                UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                                bShow = false;
                            }));
                        }
                        else
                        {
                            // A current mouse with no receiver opens the page with OldVersion,
                            // which on this branch still holds the mouse version.
                            Dispatcher.Invoke(new Action(() =>
                            {
                                if (DataCenter._GM51W == null)
                                    DataCenter._GM51W = new UC_GM51W();

                                Device_Mouse_GM51W.Version = OldVersion;
                                UserControl_DevicePage = DataCenter._GM51W;
                                MouseType_temp = MouseType;
                                bShow = true;
                            }));
                        }
                    }
                }
                #endregion

                // Runs after every branch that did not throw: folder creation, the macro rename
                // reset, SetHook, and showing the page only when bShow is true.
                Dispatcher.Invoke(new Action(() =>
                {
                    if (!Directory.Exists(GearPath + MouseType.ToString()))
                        Directory.CreateDirectory(GearPath + MouseType.ToString());

                    // Same rename reset as in the other models, applied to the GM51W page.
                    if (DataCenter._GM51W.CheckBox_RenameMacro.IsChecked == true)
                    {
                        if (DataCenter._GM51W.List_MacroName != null)
                        {
                            if (DataCenter._GM51W.List_MacroName[DataCenter._GM51W.ComboBox_MacroSwitch.SelectedIndex].Value != null)
                                DataCenter._GM51W.TextBox_RenameMacro.Text = DataCenter._GM51W.List_MacroName[DataCenter._GM51W.ComboBox_MacroSwitch.SelectedIndex].Value;
                            DataCenter._GM51W.CheckBox_RenameMacro.IsChecked = false;
                        }
                    }

                    DataCenter._Device.SetHook();
                    if (bShow)
                    {
                        Canvas_Main.Children.Clear();
                        Canvas_Main.Children.Add(UserControl_DevicePage);
                        grid_pop_window.Visibility = Visibility.Visible;
                        UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                        Grid_Gear_Description.Visibility = Visibility.Collapsed;
                    }
                }));
            }
            catch (Exception ex)
            {
                // Only the exception message is logged; any UI changes made before the failure
                // stay as they are.
                WriteLog(ex.Message);
            }
            // Runs after both the try and the catch, so Thread_Mouse is aborted and then the field
            // is set to null.
            Thread_Mouse.Abort();
            Thread_Mouse = null;
        }
        #endregion
    }
}
