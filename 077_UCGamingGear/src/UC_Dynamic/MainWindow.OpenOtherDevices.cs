/*
 * Device-tile click handlers for the main window. Each handler picks or lazily creates the page
 * for the selected device model, then mounts it in Canvas_Main and shows grid_pop_window. For the
 * GM51W dongle and the GK50LP-family keyboards, the handler first probes the device over HID with
 * 65-byte command buffers and reads a version string into OldVersion. It then calls
 * DevectNewVersion and branches on NeedUpdate, either to an update prompt or FWUpdate, or to the
 * configuration page. The B922 panel gets its versions from registry values instead, re-requesting
 * them until they appear. UserControl_DevicePage, bShow, OldVersion, NeedUpdate and the *_temp
 * fields are shared state that each handler sets before the page swap reads them.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Input;
using System.Data;
using Microsoft.Win32;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using CS_CommonAPI;
using System.Threading;

namespace UC_Dynamic
{
    public partial class MainWindow : UserControl 
    {
        #region USB Wait Open to Set

        #region Mouse_Click_event
       
        //GM51W Dongle
        private void Mouse_Click_event_GM51W_Dongle()
        {
            // Every UI change in this method goes through Dispatcher.Invoke, and it sleeps between
            // HID reads, so it is written to run away from the UI thread. Any exception is logged
            // in the catch, and control still reaches the Thread_Mouse.Abort call below.
            try
            {
                // The _1 VID/PID pair is checked first. When IsDeviceConnect reports 1 for it, no
                // HID probe is made and the replug prompt is shown. bShow is not touched on this
                // path, so whether the page is shown later depends on the value it already had.
                if (HID_Basic.IsDeviceConnect(Device_Mouse_GM51W.VID_GM51WD_1, Device_Mouse_GM51W.PID_GM51WD_1, 0, 0) == 1)
                {
                    //無鼠標 無法燒錄
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                        _content_FWUpdate.Text = this.TryFindResource("T_String_GM51WConnectMouseIncludeCable") as string;
                        grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                        Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                        Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                        Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                        Grid_Gear_Description.Visibility = Visibility.Collapsed;
                    }));
                }
                else
                {
                    // The dongle is opened by its other VID/PID pair, and this one handle is
                    // reused for every write and read below. In each command, byte 0 stays zero
                    // and bytes 1 and 2 carry the command pair.
                    IntPtr hid_read = HID_Basic.openMyDevice_Read(Device_Mouse_GM51W.VID_GM51WD, Device_Mouse_GM51W.PID_GM51WD, 1, 0, 1);
                    byte[] TryWriteBuf = new byte[65];
                    byte[] InputBuf = new byte[65];
                    Array.Clear(TryWriteBuf, 0, 65);
                    Array.Clear(InputBuf, 0, 65);

                    //需要先了解滑鼠是否插入USB中 發送指令查詢狀態
                    TryWriteBuf[1] = 0x0F;
                    TryWriteBuf[2] = 0x29;
                    // The first exchange sends 0x0F/0x29 with no payload. Its reply is never
                    // inspected, and both buffers are cleared right after.
                    HID_Basic.WriteDeviceOutput(hid_read, TryWriteBuf, 65);
                    HID_Basic.ReadDeviceInput(hid_read, InputBuf, 65);

                    Array.Clear(TryWriteBuf, 0, 65);
                    Array.Clear(InputBuf, 0, 65);

                    //判斷是否插入
                    TryWriteBuf[1] = 0x12;
                    // The reply to this command is expected to echo 0x12/0x20 in bytes 1 and 2.
                    // The loop below retries until it does.
                    TryWriteBuf[2] = 0x20;
                    HID_Basic.WriteDeviceOutput(hid_read, TryWriteBuf, 65);
                    HID_Basic.ReadDeviceInput(hid_read, InputBuf, 65);
                    int i = 0;
                    // i is checked before it is incremented, so at most 11 extra exchanges run (i
                    // = 0 through 10), with 10 ms of sleep each. After that the method goes on
                    // with whatever the last reply held.
                    while (InputBuf[1] != 0x12 || InputBuf[2] != 0x20)
                    {
                        Array.Clear(TryWriteBuf, 0, 65);
                        //判斷是否插入
                        TryWriteBuf[1] = 0x12;
                        TryWriteBuf[2] = 0x20;
                        HID_Basic.WriteDeviceOutput(hid_read, TryWriteBuf, 65);
                        HID_Basic.ReadDeviceInput(hid_read, InputBuf, 65);
                        Thread.Sleep(10);
                        if (i >= 10)
                            break;
                        i++;
                    }
                    // The version text is built from bytes 11, 15, 17, 21 and 23 in the form
                    // a.bc.de. For example, character codes for '1','0','3','0','7' give
                    // "1.03.07". This also runs when the retries ran out, in which case the string
                    // comes from a non-echo reply.
                    OldVersion = Convert.ToChar(InputBuf[11]) + "." + Convert.ToChar(InputBuf[15]) + Convert.ToChar(InputBuf[17]) + "." + Convert.ToChar(InputBuf[21]) + Convert.ToChar(InputBuf[23]);

                    // The loop above only ends normally when byte 1 is 0x12, so this branch, which
                    // needs byte 1 equal to 0xAA and byte 0 equal to WM_INPUT, can only be reached
                    // after the retries were used up. It shows the check-status popup, clears
                    // bShow so no page is mounted, and logs the disconnect.
                    if ((InputBuf[0] == WM_INPUT) && InputBuf[1] == 0xAA)
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                            _content_FWUpdate.Text = this.TryFindResource("T_String_CheckDeviceStatus") as string;
                            grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                            Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                            Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                            Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                            Grid_Gear_Description.Visibility = Visibility.Collapsed;
                            bShow = false;
                            DataCenter._MainWindow.WriteLog("GM51W DisConnect");
                        }));
                    }
                    else
                    {
                        // The model key and 3 are passed in, and the next line branches on
                        // NeedUpdate as that call leaves it.
                        DevectNewVersion("GM51W_Dongle", 3);
                        // When an update is found, the same connect-with-cable prompt as the _1
                        // path is shown instead of the page, and bShow keeps its earlier value.
                        if (NeedUpdate)   //discover new version    
                        {
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                                _content_FWUpdate.Text = this.TryFindResource("T_String_GM51WConnectMouseIncludeCable") as string;
                                grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                                Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                                Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                                Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                Grid_Gear_Description.Visibility = Visibility.Collapsed;
                            }));
                        }
                        else
                        {
                            Array.Clear(TryWriteBuf, 0, 65);
                            Array.Clear(InputBuf, 0, 65);
                            //查詢目前狀態
                            TryWriteBuf[1] = 0x0F;
                            TryWriteBuf[2] = 0x20;
                            // This status query must be echoed as 0x0F/0x20 before bytes 5 to 8 of
                            // the reply are used.
                            HID_Basic.WriteDeviceOutput(hid_read, TryWriteBuf, 65);
                            HID_Basic.ReadDeviceInput(hid_read, InputBuf, 65);
                            i = 0;
                            // Unlike the first loop, i is incremented before the check, so at most
                            // 100 retries run with 10 ms of sleep each, about one second, before
                            // the last reply is used as it stands.
                            while (InputBuf[1] != 0x0F || InputBuf[2] != 0x20)
                            {
                                Array.Clear(TryWriteBuf, 0, 65);
                                //查詢目前狀態
                                TryWriteBuf[1] = 0x0F;
                                TryWriteBuf[2] = 0x20;
                                HID_Basic.WriteDeviceOutput(hid_read, TryWriteBuf, 65);
                                HID_Basic.ReadDeviceInput(hid_read, InputBuf, 65);
                                Thread.Sleep(10);
                                i++;
                                if (i >= 100)
                                    break;
                            }
                            // The four status bytes are saved because the buffers are cleared
                            // next, and the values are written back in the following command.
                            byte basic1 = InputBuf[5];
                            byte basic2 = InputBuf[6];
                            byte f1 = InputBuf[7];
                            byte f2 = InputBuf[8];
                            // All four bytes being zero is treated like a disconnected dongle:
                            // status popup, bShow cleared, log entry. A reply left over after
                            // failed retries can also land here if these positions are zero.
                            if (basic1 == 0x00 && basic2 == 0x00 && f1 == 0x00 && f2 == 0x00)
                            {
                                this.Dispatcher.Invoke(new Action(() =>
                                {
                                    UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                                    _content_FWUpdate.Text = this.TryFindResource("T_String_CheckDeviceStatus") as string;
                                    grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                                    Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                                    Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                                    Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                    Grid_Gear_Description.Visibility = Visibility.Collapsed;
                                    bShow = false;
                                    DataCenter._MainWindow.WriteLog("GM51W DisConnect");
                                }));
                            }
                            else
                            {
                                // The 0x0F/0x29 command from the first exchange is sent again, now
                                // carrying the saved status bytes in positions 5 to 8. A 10 ms
                                // pause separates the write from the read, and the reply is not
                                // checked.
                                Array.Clear(TryWriteBuf, 0, 65);
                                Array.Clear(InputBuf, 0, 65);
                                TryWriteBuf[1] = 0x0F;
                                TryWriteBuf[2] = 0x29;
                                TryWriteBuf[5] = basic1;
                                TryWriteBuf[6] = basic2;
                                TryWriteBuf[7] = f1;
                                TryWriteBuf[8] = f2;
                                HID_Basic.WriteDeviceOutput(hid_read, TryWriteBuf, 65);
                                Thread.Sleep(10);
                                HID_Basic.ReadDeviceInput(hid_read, InputBuf, 65);
                                // This is the only place in the method that sets bShow to true.
                                // The probed version string is stored on Device_Mouse_GM51W.
                                bShow = true;
                                Device_Mouse_GM51W.Version = OldVersion;
                                this.Dispatcher.Invoke(new Action(() =>
                                {
                                    // UC_GM51W is a WPF control, so it is created inside
                                    // Dispatcher.Invoke on the dispatcher thread. It is built
                                    // once, kept in DataCenter and reused on later clicks.
                                    // MouseType_temp records the current MouseType.
                                    if (DataCenter._GM51W == null)
                                        DataCenter._GM51W = new UC_GM51W();
                                    UserControl_DevicePage = DataCenter._GM51W;
                                    MouseType_temp = MouseType;
                                }));
                            }
                        }
                    }
                }
                // This runs on every path, including the popup ones. GearPath and MouseType are
                // joined by plain concatenation, so a separator at the end of GearPath decides
                // whether this makes a subfolder.
                if (!Directory.Exists(GearPath + MouseType.ToString()))
                    Directory.CreateDirectory(GearPath + MouseType.ToString());
                // SetHook is called after every probe outcome, not only when the page opens.
                DataCenter._Device.SetHook();
                this.Dispatcher.Invoke(new Action(() =>
                {
                    // If the rename checkbox was left checked and a name list exists, the text box
                    // is refilled from the list entry at the macro combo's selected index (when
                    // that entry's Value is not null). The checkbox is then cleared, so any
                    // unsaved rename text is replaced.
                    if (DataCenter._GM51W.CheckBox_RenameMacro.IsChecked == true && DataCenter._GM51W.List_MacroName != null)
                    {
                        if (DataCenter._GM51W.List_MacroName[DataCenter._GM51W.ComboBox_MacroSwitch.SelectedIndex].Value != null)
                            DataCenter._GM51W.TextBox_RenameMacro.Text = DataCenter._GM51W.List_MacroName[DataCenter._GM51W.ComboBox_MacroSwitch.SelectedIndex].Value;
                        DataCenter._GM51W.CheckBox_RenameMacro.IsChecked = false;
                    }
                }));
                // The swap empties Canvas_Main before adding the page, so only one device page is
                // ever mounted. The loading image and the description are hidden along with it.
                if (bShow)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        Canvas_Main.Children.Clear();
                        Canvas_Main.Children.Add(UserControl_DevicePage);
                        grid_pop_window.Visibility = Visibility.Visible;
                        UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                        Grid_Gear_Description.Visibility = Visibility.Collapsed;
                    }));
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex.Message);
            }
            // This call sits outside the try, so it runs both after a full probe and after a
            // logged exception.
            Thread_Mouse.Abort();
        }
        #endregion Mouse_Click_event
        #region Keyboard_Click_event
        /// <summary>
        /// As a click handler, this runs on the UI thread and changes controls directly, without
        /// Dispatcher. Any exception is logged, and the page swap is skipped if the exception comes
        /// before it.
        /// </summary>
        private void Keyboard_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Grid_Gear_Description.Visibility = Visibility.Collapsed;
                bShow = true;
                DeviceType = EnumDeviceType.Keyboard;
                // GK80 and GK70 share one device class and page. GK50_Elite, GK50_LP, GK50_LPTKL,
                // GK71_Sonic and GK41 share Class_Keyboard_GK50LP_All and UC_GK50LP_All, each with
                // its own two VID/PID pairs. GK50 has its own class and page. A KeyboardType with
                // no case leaves UserControl_DevicePage unchanged, and because bShow is true, that
                // earlier page is shown.
                switch (KeyboardType)
                {
                    case EnumKeyboardType.GK80:
                        // The GK80 and GK70 models are not probed. The device object and the page
                        // are each created once, then reused.
                        if (Device_Keyboard_GK7080 == null)
                            Device_Keyboard_GK7080 = new Class_Keyboard_GK7080();
                        if (DataCenter._GK7080 == null)
                            DataCenter._GK7080 = new UC_GK7080();
                        UserControl_DevicePage = DataCenter._GK7080;
                        KeyboardType_temp = EnumKeyboardType.GK80;
                        break;
                    case EnumKeyboardType.GK70:
                        if (Device_Keyboard_GK7080 == null)
                            Device_Keyboard_GK7080 = new Class_Keyboard_GK7080();
                        if (DataCenter._GK7080 == null)
                            DataCenter._GK7080 = new UC_GK7080();
                        UserControl_DevicePage = DataCenter._GK7080;
                        KeyboardType_temp = EnumKeyboardType.GK70;
                        break;
                    case EnumKeyboardType.GK50_Elite:
                        if (Device_Keyboard_GK50LP_All == null)
                            Device_Keyboard_GK50LP_All = new Class_Keyboard_GK50LP_All();
                        // The GK50LP-family flow: if the _1 pair reports 1, FWUpdate is called
                        // directly with the model name. Otherwise the other pair is opened and
                        // probed.
                        if (HID_Basic.IsDeviceConnect(Device_Keyboard_GK50LP_All.VID_GK50Elite_1, Device_Keyboard_GK50LP_All.PID_GK50Elite_1, 0, 0) == 1)
                        {
                            FWUpdate(KeyboardType.ToString());
                        }
                        else
                        {
                            IntPtr hid_read = HID_Basic.openMyDevice_Read(Device_Keyboard_GK50LP_All.VID_GK50Elite, Device_Keyboard_GK50LP_All.PID_GK50Elite, 1, 0, 1);
                            byte[] stgWriteBuf = new byte[65];
                            byte[] stgInputBuf = new byte[65];
                            Array.Clear(stgWriteBuf, 0, 65);
                            Array.Clear(stgInputBuf, 0, 65);
                            // This is the same 0x12/0x20 query and echo check as in the GM51W
                            // probe.
                            stgWriteBuf[1] = 0x12;
                            stgWriteBuf[2] = 0x20;
                            HID_Basic.WriteDeviceOutput(hid_read, stgWriteBuf, 65);
                            HID_Basic.ReadDeviceInput(hid_read, stgInputBuf, 65);
                            int i = 0;
                            // i is checked before it is incremented, so up to 101 retries run with
                            // 10 ms of sleep each. The last reply is then used even if it never
                            // echoed.
                            while (stgInputBuf[1] != 0x12 || stgInputBuf[2] != 0x20)
                            {
                                Array.Clear(stgWriteBuf, 0, 65);
                                stgWriteBuf[1] = 0x12;
                                stgWriteBuf[2] = 0x20;
                                HID_Basic.WriteDeviceOutput(hid_read, stgWriteBuf, 65);
                                HID_Basic.ReadDeviceInput(hid_read, stgInputBuf, 65);
                                Thread.Sleep(10);
                                if (i >= 100)
                                    break;
                                i++;
                            }
                            // Same byte layout as the GM51W version: bytes 11, 15, 17, 21 and 23
                            // become a.bc.de.
                            OldVersion = Convert.ToChar(stgInputBuf[11]) + "." + Convert.ToChar(stgInputBuf[15]) + Convert.ToChar(stgInputBuf[17]) + "." + Convert.ToChar(stgInputBuf[21]) + Convert.ToChar(stgInputBuf[23]);
                            DevectNewVersion("GK50_Elite", 3);
                            if (NeedUpdate)   //discover new version
                            {
                                // The page is not changed here and bShow stays true. Unless
                                // FWUpdate alters bShow or UserControl_DevicePage, the page that
                                // was already assigned is what the swap below mounts.
                                FWUpdate(KeyboardType.ToString());
                            }
                            else
                            {
                                if (DataCenter._GK50LP_All == null)
                                    DataCenter._GK50LP_All = new UC_GK50LP_All();
                                // All five GK50LP-family models share this single page instance,
                                // and KeyboardType_temp records which model opened it.
                                UserControl_DevicePage = DataCenter._GK50LP_All;
                                KeyboardType_temp = EnumKeyboardType.GK50_Elite;
                            }
                        }
                        break;
                    case EnumKeyboardType.GK50_LP:
                        if (Device_Keyboard_GK50LP_All == null)
                            Device_Keyboard_GK50LP_All = new Class_Keyboard_GK50LP_All();
                        // Same flow as GK50_Elite, with the GK50_LP VID/PID pairs and the
                        // "GK50_LP" key.
                        if (HID_Basic.IsDeviceConnect(Device_Keyboard_GK50LP_All.VID_GK50LP_1, Device_Keyboard_GK50LP_All.PID_GK50LP_1, 0, 0) == 1)
                        {
                            FWUpdate(KeyboardType.ToString());
                        }
                        else
                        {
                            IntPtr hid_read = HID_Basic.openMyDevice_Read(Device_Keyboard_GK50LP_All.VID_GK50LP, Device_Keyboard_GK50LP_All.PID_GK50LP, 1, 0, 1);
                            byte[] stgWriteBuf = new byte[65];
                            byte[] stgInputBuf = new byte[65];
                            Array.Clear(stgWriteBuf, 0, 65);
                            Array.Clear(stgInputBuf, 0, 65);
                            stgWriteBuf[1] = 0x12;
                            stgWriteBuf[2] = 0x20;
                            HID_Basic.WriteDeviceOutput(hid_read, stgWriteBuf, 65);
                            HID_Basic.ReadDeviceInput(hid_read, stgInputBuf, 65);
                            int i = 0;
                            while (stgInputBuf[1] != 0x12 || stgInputBuf[2] != 0x20)
                            {
                                Array.Clear(stgWriteBuf, 0, 65);
                                stgWriteBuf[1] = 0x12;
                                stgWriteBuf[2] = 0x20;
                                HID_Basic.WriteDeviceOutput(hid_read, stgWriteBuf, 65);
                                HID_Basic.ReadDeviceInput(hid_read, stgInputBuf, 65);
                                Thread.Sleep(10);
                                if (i >= 100)
                                    break;
                                i++;
                            }
                            OldVersion = Convert.ToChar(stgInputBuf[11]) + "." + Convert.ToChar(stgInputBuf[15]) + Convert.ToChar(stgInputBuf[17]) + "." + Convert.ToChar(stgInputBuf[21]) + Convert.ToChar(stgInputBuf[23]);
                            DevectNewVersion("GK50_LP", 3);
                            if (NeedUpdate)   //discover new version
                            {
                                FWUpdate(KeyboardType.ToString());
                            }
                            else
                            {
                                if (DataCenter._GK50LP_All == null)
                                    DataCenter._GK50LP_All = new UC_GK50LP_All();
                                UserControl_DevicePage = DataCenter._GK50LP_All;
                                KeyboardType_temp = EnumKeyboardType.GK50_LP;
                            }
                        }
                        break;
                    case EnumKeyboardType.GK50_LPTKL:
                        if (Device_Keyboard_GK50LP_All == null)
                            Device_Keyboard_GK50LP_All = new Class_Keyboard_GK50LP_All();
                        // Same flow as GK50_Elite, with the GK50_LPTKL pairs and key.
                        if (HID_Basic.IsDeviceConnect(Device_Keyboard_GK50LP_All.VID_GK50LPTKL_1, Device_Keyboard_GK50LP_All.PID_GK50LPTKL_1, 0, 0) == 1)
                        {
                            FWUpdate(KeyboardType.ToString());
                        }
                        else
                        {
                            IntPtr hid_read = HID_Basic.openMyDevice_Read(Device_Keyboard_GK50LP_All.VID_GK50LPTKL, Device_Keyboard_GK50LP_All.PID_GK50LPTKL, 1, 0, 1);
                            byte[] stgWriteBuf = new byte[65];
                            byte[] stgInputBuf = new byte[65];
                            Array.Clear(stgWriteBuf, 0, 65);
                            Array.Clear(stgInputBuf, 0, 65);
                            stgWriteBuf[1] = 0x12;
                            stgWriteBuf[2] = 0x20;
                            HID_Basic.WriteDeviceOutput(hid_read, stgWriteBuf, 65);
                            HID_Basic.ReadDeviceInput(hid_read, stgInputBuf, 65);
                            int i = 0;
                            while (stgInputBuf[1] != 0x12 || stgInputBuf[2] != 0x20)
                            {
                                Array.Clear(stgWriteBuf, 0, 65);
                                stgWriteBuf[1] = 0x12;
                                stgWriteBuf[2] = 0x20;
                                HID_Basic.WriteDeviceOutput(hid_read, stgWriteBuf, 65);
                                HID_Basic.ReadDeviceInput(hid_read, stgInputBuf, 65);
                                Thread.Sleep(10);
                                if (i >= 100)
                                    break;
                                i++;
                            }
                            OldVersion = Convert.ToChar(stgInputBuf[11]) + "." + Convert.ToChar(stgInputBuf[15]) + Convert.ToChar(stgInputBuf[17]) + "." + Convert.ToChar(stgInputBuf[21]) + Convert.ToChar(stgInputBuf[23]);
                            DevectNewVersion("GK50_LPTKL", 3);
                            if (NeedUpdate)   //discover new version
                            {
                                FWUpdate(KeyboardType.ToString());
                            }
                            else
                            {
                                if (DataCenter._GK50LP_All == null)
                                    DataCenter._GK50LP_All = new UC_GK50LP_All();
                                UserControl_DevicePage = DataCenter._GK50LP_All;
                                KeyboardType_temp = EnumKeyboardType.GK50_LPTKL;
                            }
                        }
                        break;
                    case EnumKeyboardType.GK71_Sonic:
                        if (Device_Keyboard_GK50LP_All == null)
                            Device_Keyboard_GK50LP_All = new Class_Keyboard_GK50LP_All();
                        // Same flow as GK50_Elite, with the GK71_Sonic pairs and key.
                        if (HID_Basic.IsDeviceConnect(Device_Keyboard_GK50LP_All.VID_GK71Sonic_1, Device_Keyboard_GK50LP_All.PID_GK71Sonic_1, 0, 0) == 1)
                        {
                            FWUpdate(KeyboardType.ToString());
                        }
                        else
                        {
                            IntPtr hid_read = HID_Basic.openMyDevice_Read(Device_Keyboard_GK50LP_All.VID_GK71Sonic, Device_Keyboard_GK50LP_All.PID_GK71Sonic, 1, 0, 1);
                            byte[] stgWriteBuf = new byte[65];
                            byte[] stgInputBuf = new byte[65];
                            Array.Clear(stgWriteBuf, 0, 65);
                            Array.Clear(stgInputBuf, 0, 65);
                            stgWriteBuf[1] = 0x12;
                            stgWriteBuf[2] = 0x20;
                            HID_Basic.WriteDeviceOutput(hid_read, stgWriteBuf, 65);
                            HID_Basic.ReadDeviceInput(hid_read, stgInputBuf, 65);
                            int i = 0;
                            while (stgInputBuf[1] != 0x12 || stgInputBuf[2] != 0x20)
                            {
                                Array.Clear(stgWriteBuf, 0, 65);
                                stgWriteBuf[1] = 0x12;
                                stgWriteBuf[2] = 0x20;
                                HID_Basic.WriteDeviceOutput(hid_read, stgWriteBuf, 65);
                                HID_Basic.ReadDeviceInput(hid_read, stgInputBuf, 65);
                                Thread.Sleep(10);
                                if (i >= 100)
                                    break;
                                i++;
                            }
                            OldVersion = Convert.ToChar(stgInputBuf[11]) + "." + Convert.ToChar(stgInputBuf[15]) + Convert.ToChar(stgInputBuf[17]) + "." + Convert.ToChar(stgInputBuf[21]) + Convert.ToChar(stgInputBuf[23]);
                            DevectNewVersion("GK71_Sonic", 3);
                            if (NeedUpdate)   //discover new version
                            {
                                FWUpdate(KeyboardType.ToString());
                            }
                            else
                            {
                                if (DataCenter._GK50LP_All == null)
                                    DataCenter._GK50LP_All = new UC_GK50LP_All();
                                UserControl_DevicePage = DataCenter._GK50LP_All;
                                KeyboardType_temp = EnumKeyboardType.GK71_Sonic;
                            }
                        }
                        break;
                    case EnumKeyboardType.GK50:
                        // GK50 is not probed. Its device object and page are created once and
                        // reused.
                        if (Device_Keyboard_GK50 == null)
                            Device_Keyboard_GK50 = new Class_Keyboard_GK50();
                        if (DataCenter._GK50 == null)
                            DataCenter._GK50 = new UC_GK50();
                        UserControl_DevicePage = DataCenter._GK50;
                        KeyboardType_temp = EnumKeyboardType.GK50;
                        break;
                    case EnumKeyboardType.GK41:
                        if (Device_Keyboard_GK50LP_All == null)
                            Device_Keyboard_GK50LP_All = new Class_Keyboard_GK50LP_All();
                        // Same flow as GK50_Elite, with the GK41 pairs and key.
                        if (HID_Basic.IsDeviceConnect(Device_Keyboard_GK50LP_All.VID_GK41_1, Device_Keyboard_GK50LP_All.PID_GK41_1, 0, 0) == 1)
                        {
                            FWUpdate(KeyboardType.ToString());
                        }
                        else
                        {
                            IntPtr hid_read = HID_Basic.openMyDevice_Read(Device_Keyboard_GK50LP_All.VID_GK41, Device_Keyboard_GK50LP_All.PID_GK41, 1, 0, 1);
                            byte[] stgWriteBuf = new byte[65];
                            byte[] stgInputBuf = new byte[65];
                            Array.Clear(stgWriteBuf, 0, 65);
                            Array.Clear(stgInputBuf, 0, 65);
                            stgWriteBuf[1] = 0x12;
                            stgWriteBuf[2] = 0x20;
                            HID_Basic.WriteDeviceOutput(hid_read, stgWriteBuf, 65);
                            HID_Basic.ReadDeviceInput(hid_read, stgInputBuf, 65);
                            int i = 0;
                            while (stgInputBuf[1] != 0x12 || stgInputBuf[2] != 0x20)
                            {
                                Array.Clear(stgWriteBuf, 0, 65);
                                stgWriteBuf[1] = 0x12;
                                stgWriteBuf[2] = 0x20;
                                HID_Basic.WriteDeviceOutput(hid_read, stgWriteBuf, 65);
                                HID_Basic.ReadDeviceInput(hid_read, stgInputBuf, 65);
                                Thread.Sleep(10);
                                if (i >= 100)
                                    break;
                                i++;
                            }
                            OldVersion = Convert.ToChar(stgInputBuf[11]) + "." + Convert.ToChar(stgInputBuf[15]) + Convert.ToChar(stgInputBuf[17]) + "." + Convert.ToChar(stgInputBuf[21]) + Convert.ToChar(stgInputBuf[23]);
                            DevectNewVersion("GK41", 3);
                            if (NeedUpdate)   //discover new version
                            {
                                FWUpdate(KeyboardType.ToString());
                            }
                            else
                            {
                                if (DataCenter._GK50LP_All == null)
                                    DataCenter._GK50LP_All = new UC_GK50LP_All();
                                UserControl_DevicePage = DataCenter._GK50LP_All;
                                KeyboardType_temp = EnumKeyboardType.GK41;
                            }
                        }
                        break;
                }
                // A folder named after KeyboardType is created on every path, including the
                // FWUpdate ones, with the same plain concatenation onto GearPath.
                if (!Directory.Exists(GearPath + KeyboardType.ToString()))
                    Directory.CreateDirectory(GearPath + KeyboardType.ToString());
                if (bShow)
                {
                    // Unlike the GM51W path, the loading image and the description are not touched
                    // here.
                    Canvas_Main.Children.Clear();
                    Canvas_Main.Children.Add(UserControl_DevicePage);
                    grid_pop_window.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                WriteLog(" Keyboard Click failed - " + ex.Message);
            }
        }
        #endregion Keyboard_Click_event
        #region Hub_Click_event
        /// <summary>
        /// The hub device object is created once, and InitialFanCruve runs only at that creation.
        /// UC_B905D takes the device in its constructor, so the device has to exist before the page
        /// is first built.
        /// </summary>
        public void B905D_Click(object sender, RoutedEventArgs e)
        {
            Grid_Gear_Description.Visibility = Visibility.Collapsed;
            bShow = true;
            DeviceType = EnumDeviceType.B905D;

            switch (B905DType)
            {
                case EnumB905DType.B905D:
                    if (Device_B905D == null)
                    {
                        Device_B905D = new Class_Hub_B905D();
                        Device_B905D.InitialFanCruve();
                    }
                    if (DataCenter._B905D == null)
                        DataCenter._B905D = new UC_B905D(Device_B905D);
                    // Both calls run on every click, even when the device and the page already
                    // existed from an earlier click.
                    Device_B905D.MonitorResume();
                    DataCenter._B905D.UC_Thread_Start();
                    UserControl_DevicePage = DataCenter._B905D;
                    B905DType_temp = EnumB905DType.B905D;
                    break;
            }

            if (bShow)
            {
                Canvas_Main.Children.Clear();
                Canvas_Main.Children.Add(UserControl_DevicePage);
                grid_pop_window.Visibility = Visibility.Visible;
            }
        }


        #endregion Hub_Click_event
        #region Hub_Click_event
        /// <summary>
        /// A single-case switch: the page is a lazily created singleton in DataCenter, and any
        /// other KC013Type value leaves the previous page in place.
        /// </summary>
        public void KC013_Click(object sender, RoutedEventArgs e)
        {
            Grid_Gear_Description.Visibility = Visibility.Collapsed;
            bShow = true;
            DeviceType = EnumDeviceType.KC013;

            switch (KC013Type)
            {
                //--KC013
                case EnumKC013Type.KC013:
                    if (DataCenter._KC013 == null)
                        DataCenter._KC013 = new UC_KC013();
                    UserControl_DevicePage = DataCenter._KC013;
                    KC013Type_temp = EnumKC013Type.KC013;
                    break;
            }

            if (bShow)
            {
                Canvas_Main.Children.Clear();
                Canvas_Main.Children.Add(UserControl_DevicePage);
                grid_pop_window.Visibility = Visibility.Visible;
            }
        }

        #endregion Hub_Click_event
        #region Hub_Click_event
        /// <summary>
        /// Same single-case pattern for MEG381: one page instance, created on first click and
        /// reused after that.
        /// </summary>
        public void MEG381_Click(object sender, RoutedEventArgs e)
        {
            Grid_Gear_Description.Visibility = Visibility.Collapsed;
            bShow = true;
            DeviceType = EnumDeviceType.MEG381;

            switch (MEG381Type)
            {
                //--MEG381
                case EnumMEG381Type.MEG381:
                    if (DataCenter._MEG381 == null)
                        DataCenter._MEG381 = new UC_MEG381CQR();
                    UserControl_DevicePage = DataCenter._MEG381;
                    MEG381Type_temp = EnumMEG381Type.MEG381;
                    break;
            }

            if (bShow)
            {
                Canvas_Main.Children.Clear();
                Canvas_Main.Children.Add(UserControl_DevicePage);
                grid_pop_window.Visibility = Visibility.Visible;
            }
        }
        #endregion Hub_Click_event

        #region G_Key_Click_event
        /// <summary>
        /// Same single-case pattern for the G_Key page.
        /// </summary>
        public void G_Key_Click(object sender, RoutedEventArgs e)
        {
            Grid_Gear_Description.Visibility = Visibility.Collapsed;
            bShow = true;
            DeviceType = EnumDeviceType.G_Key;

            switch (G_Key_Type)
            {
                //--Gkey
                case Enum_G_Key_Type.G_Key:
                    if (DataCenter._G_Key == null)
                        DataCenter._G_Key = new UC_G_Key();
                    UserControl_DevicePage = DataCenter._G_Key;
                    G_Key_Type_temp = Enum_G_Key_Type.G_Key;
                    break;
            }

            if (bShow)
            {
                Canvas_Main.Children.Clear();
                Canvas_Main.Children.Add(UserControl_DevicePage);
                grid_pop_window.Visibility = Visibility.Visible;
            }
        }
        #endregion G_Key_Click_event
        #region B922_Click_event
        public void B922_Click(object sender, RoutedEventArgs e)
        {
            // The version request goes to the component before the registry is read.
            // GetB922FWVersion sends it again each time the values come back empty.
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GetVersionB922);
            if (Device_TouchPanel_B922 == null)
                Device_TouchPanel_B922 = new Class_TouchPanel_B922();
            Grid_Gear_Description.Visibility = Visibility.Collapsed;
            bShow = true;
            DeviceType = EnumDeviceType.B922;
            // Resetting the counter gives every click a fresh budget of 10 registry reads.
            GetB922FWVersion_Count = 0;
            GetB922FWVersion();
            // B922_Language, read from the registry value LCID, is passed along with the model
            // key. The branch then follows NeedUpdate.
            DevectNewVersion_B922("B922", B922_Language);
            if (NeedUpdate)
                FWUpdate(B922_Type.ToString());
            else
            {
                if (DataCenter._MEG_HMI == null)
                    DataCenter._MEG_HMI = new UC_MEG_HMI();
                UserControl_DevicePage = DataCenter._MEG_HMI;
                // B922_Type_Temp records which panel type opened the shared UC_MEG_HMI page.
                B922_Type_Temp = B922_Type;
            }
            if (bShow)
            {
                Canvas_Main.Children.Clear();
                Canvas_Main.Children.Add(UserControl_DevicePage);
                grid_pop_window.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// This is a recursive retry. Calls with counts 0 through 9 each read the registry, so at
        /// most 10 reads happen. Each failed read sends the request and sleeps 1000 ms, which
        /// blocks the calling click handler for up to about 10 seconds. Once the budget is spent,
        /// the three fields keep their last values, empty or not, and the caller goes on with them.
        /// </summary>
        private void GetB922FWVersion()
        {
            if (GetB922FWVersion_Count < 10)
            {
                GetB922FWVersion_Count++;
                // The path includes WOW6432Node and is opened through the 64-bit view of HKLM, so
                // it names the redirected 32-bit branch explicitly.
                string detailPath = "SOFTWARE" + "\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\MEG_HMI\\MEG Trident X2 HMI";
                RegistryKey view64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                RegistryKey key2 = view64.OpenSubKey(detailPath);
                // If the key or a value is absent, the value read is empty and the read is
                // retried.
                FlashOldVersion = Convert.ToString(key2?.GetValue("flashVer"));
                OldVersion = Convert.ToString(key2?.GetValue("fwVer"));
                B922_Language = Convert.ToString(key2?.GetValue("LCID"));
                // An empty result in any one of the three values triggers a retry, and all three
                // are read again on the next pass.
                if (string.IsNullOrEmpty(OldVersion) || string.IsNullOrEmpty(FlashOldVersion) || string.IsNullOrEmpty(B922_Language))
                {
                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GetVersionB922);
                    Thread.Sleep(1000);
                    GetB922FWVersion();
                }
            }
        }
        #endregion B922_Click_event
        #endregion USB Wait Open to Set
    }
}
