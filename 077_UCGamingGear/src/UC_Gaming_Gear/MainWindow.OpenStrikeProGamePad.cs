/*
 * Handles clicks on device tiles for a keyboard with a wireless dongle, two families of gamepads,
 * a hub and a KC013 device. For each device it probes the hardware over raw HID reports, a device
 * model or the platform's HID list, turns the reply into a version string in OldVersion, and calls
 * DevectNewVersion, then reads NeedUpdate right after. Depending on the result it either starts
 * FWUpdate, shows the firmware popup with only the replug button, or puts the device's user
 * control into Canvas_Main and opens grid_pop_window. Probing runs on the Thread_Keyboard or
 * Thread_GamePad worker or on a Task, and every UI change is sent to the dispatcher. The methods
 * share the window's fields OldVersion, NeedUpdate, bShow, UserControl_DevicePage and the *_temp
 * type markers, so each one assigns OldVersion immediately before its own DevectNewVersion call.
 */
using CS_CommonAPI;
using HidSharp;
using RawInput_dll;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using static UC_Gaming_Gear.DataCenter;
using UC_Gaming_Gear.PELRAVELGamePadModels;


namespace UC_Gaming_Gear
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Checks the cabled keyboard first and then, if it is present, the dongle, and joins the
        /// two update results into a single FWUpdate target. The keyboard's NeedUpdate is kept in
        /// bDeviceChange before the dongle check replaces it. Errors are logged and swallowed, and
        /// the method ends by aborting Thread_Keyboard and clearing the field.
        /// </summary>
        private void keyboard_Click_event_StrikePro()
        {
            try
            {
                #region API
                // Created only once and kept in the field, so later clicks reuse the same protocol
                // object and its VID/PID values.
                if (Device_Keyboard_Strike == null)
                {
                    Device_Keyboard_Strike = new Class_Keyboard_PELRAVELProtocol();
                }

                // Holds the keyboard's update result; it is set only when the dongle is found.
                bool bDeviceChange = false;
                #endregion API

                #region detect data
                // Opens a read/write handle to the cabled keyboard using the StrikeProW VID/PID
                // pair.
                IntPtr detectionIncludeCablePtr = HID_Basic.openMyDevice_Read(Device_Keyboard_Strike.VID_StrikeProW, Device_Keyboard_Strike.PID_StrikeProW, 1, 0x00, 1);

                // Each report is 65 bytes. Byte 0 stays zero, and the query sets bytes 1-2 to 0x0d
                // 0xb0, byte 3 to 0x01 and byte 7 to 0x01. A reply is accepted only when its bytes
                // 1-2 echo 0x0d 0xb0.
                byte[] detectData = new byte[65];
                byte[] detectDataread = new byte[65];

                // **清除 detectData，确保数据干净**
                Array.Clear(detectData, 0, 65);
                detectData[1] = 0x0d;
                detectData[2] = 0xb0;
                detectData[3] = 0x01;//report ID 
                detectData[7] = 0x01;
                HID_Basic.WriteDeviceOutput(detectionIncludeCablePtr, detectData, 65);
                HID_Basic.ReadDeviceInput(detectionIncludeCablePtr, detectDataread, 65);
                // One query is sent before the loop, so the retry loop only runs when this first
                // reply lacks the 0x0d 0xb0 echo.
                Thread.Sleep(5);

                // The bound is checked after each retry and before the increment, so the loop runs
                // at most 101 rounds (retryCount 0 through 100). At 5 ms each, that adds at least
                // 505 ms before it gives up.
                int retryCount  = 0;
                const int maxRetries = 100;

                // The full command is rebuilt on each round, so the device always gets a clean
                // report.
                while (detectDataread[1] != 0x0d || detectDataread[2] != 0xb0)
                {
                    // **重新清除 detectData**
                    Array.Clear(detectData, 0, 65);
                    detectData[1] = 0x0d;
                    detectData[2] = 0xb0;
                    detectData[3] = 0x01;//report ID 
                    detectData[7] = 0x01;

                    // **发送命令**
                    HID_Basic.WriteDeviceOutput(detectionIncludeCablePtr, detectData, 65);

                    // **读取设备回应数据**
                    HID_Basic.ReadDeviceInput(detectionIncludeCablePtr, detectDataread, 65);

                    // **等待 5ms 让设备有时间回复**
                    System.Threading.Thread.Sleep(5);

                    // When the limit is reached the loop just stops, and the version below is
                    // still built from whatever the last read left in the buffer.
                    if (retryCount >= maxRetries)
                    {
                        break;
                    }
                    retryCount++;
                }

                // The version is bytes 10 and 11 as two-digit uppercase hex, joined together. For
                // example, 0x01 and 0x2A give "012A".
                OldVersion = detectDataread[10].ToString("X2") + detectDataread[11].ToString("X2");
                // After this call NeedUpdate describes the keyboard.
                DevectNewVersion("STRIKEPRO_Keyboard", 1);
                #endregion detect data

                #region KeyBoard Wool

                // A return of 1 from IsDeviceConnect means the dongle (StrikeProWD VID/PID) is
                // present.
                if (HID_Basic.IsDeviceConnect(Device_Keyboard_Strike.VID_StrikeProWD, Device_Keyboard_Strike.PID_StrikeProWD, 0, 0) == 1)
                {
                    // The keyboard's result is saved here because the dongle check below
                    // overwrites NeedUpdate.
                    if (NeedUpdate)
                    {
                        bDeviceChange = true;
                    }

                    #region API
                    IntPtr oIntPtr = HID_Basic.openMyDevice_Read(Device_Keyboard_Strike.VID_StrikeProWD, Device_Keyboard_Strike.PID_StrikeProWD, 1, 0x00, 1);
                    #endregion API

                    #region detect data
                    // If the dongle handle can't be opened, the else branch shows the plug-dongle
                    // message.
                    if (oIntPtr != IntPtr.Zero)
                    {
                        // **清除 detectData，确保数据干净**
                        Array.Clear(detectData, 0, 65);
                        // The read buffer is cleared here because it still holds the keyboard's
                        // reply, which already has 0x0d 0xb0. Without the clear, the loop below
                        // would accept that stale reply and report the keyboard's version as the
                        // dongle's.
                        Array.Clear(detectDataread, 0, 65);

                        detectData[1] = 0x0d;
                        detectData[2] = 0xb0;
                        detectData[3] = 0x01;//report ID 
                        detectData[4] = 0x00;
                        detectData[5] = 0x00;
                        detectData[6] = 0x00;
                        detectData[7] = 0x01;
                        detectData[8] = 0x00;

                        // **发送命令**
                        HID_Basic.WriteDeviceOutput(oIntPtr, detectData, 65);

                        // **读取设备回应数据**
                        HID_Basic.ReadDeviceInput(oIntPtr, detectDataread, 65);

                        // **等待 5ms 让设备有时间回复**
                        System.Threading.Thread.Sleep(5);

                        // The counter is reset, so the dongle gets the same 101-round limit as the
                        // keyboard.
                        retryCount = 0;
                        while (detectDataread[1] != 0x0d || detectDataread[2] != 0xb0)
                        {
                            // **重新清除 detectData**
                            Array.Clear(detectData, 0, 65);
                            detectData[1] = 0x0d;
                            detectData[2] = 0xb0;
                            detectData[3] = 0x01;//report ID 
                            detectData[4] = 0x00;
                            detectData[5] = 0x00;
                            detectData[6] = 0x00;
                            detectData[7] = 0x01;
                            detectData[8] = 0x00;

                            // **发送命令**
                            HID_Basic.WriteDeviceOutput(oIntPtr, detectData, 65);

                            // **读取设备回应数据**
                            HID_Basic.ReadDeviceInput(oIntPtr, detectDataread, 65);

                            // **等待 5ms 让设备有时间回复**
                            System.Threading.Thread.Sleep(5);

                            if (retryCount >= maxRetries)
                            {
                                break;
                            }
                            retryCount++;
                        }

                        // Keeps the keyboard's version before OldVersion is overwritten with the
                        // dongle's, because the no-update branch shows the keyboard's version.
                        string KeyboardOldVersion_Temp = OldVersion;

                        OldVersion = detectDataread[10].ToString("X2") + detectDataread[11].ToString("X2");
                        // From here on, NeedUpdate describes the dongle and bDeviceChange
                        // describes the keyboard.
                        DevectNewVersion("STRIKEPRO_Dongle", 1);

                        // There are four cases. If both need an update, the target is
                        // "STRIKEPRO_Keyboard/STRIKEPRO_Dongle". If only the keyboard does, the
                        // target is "STRIKEPRO_Keyboard". If only the dongle does, it is
                        // "STRIKEPRO_Dongle". If neither does, the device page is shown.
                        if (NeedUpdate && bDeviceChange != false)
                        {
                            FWUpdate(EnumKeyboardType.STRIKEPRO_Keyboard.ToString() + "/" + EnumKeyboardType.STRIKEPRO_Dongle.ToString()); // 更新韌體
                        }
                        else if (NeedUpdate == false && bDeviceChange != false)
                        {
                            FWUpdate(EnumKeyboardType.STRIKEPRO_Keyboard.ToString()); // 更新韌體
                        }
                        else if (NeedUpdate && bDeviceChange == false)
                        {
                            FWUpdate(EnumKeyboardType.STRIKEPRO_Dongle.ToString()); // 更新韌體
                        }
                        else
                        {
                            // The page is created lazily on the UI thread and then reused. It gets
                            // the saved keyboard version, not the dongle's.
                            Dispatcher.Invoke(new Action(() =>
                            {
                                if (DataCenter._Keyboard_Strike == null)
                                {
                                    DataCenter._Keyboard_Strike = new UC_Keyboard_Strike();
                                }
                                Device_Keyboard_Strike.Version = KeyboardOldVersion_Temp;
                                UserControl_DevicePage = DataCenter._Keyboard_Strike;
                                // KeyboardType_temp records which keyboard type the open page
                                // belongs to.
                                KeyboardType_temp = KeyboardType;
                                bShow = true;
                            }));
                        }
                    }
                    else
                    {
                        // The dongle is reported present but can't be opened. The message asks the
                        // user to plug in the dongle, only the replug button is shown, and bShow
                        // is cleared so the Show UI block does nothing.
                        Dispatcher.Invoke(new Action(() =>
                        {
                            _content_FWUpdate.Text = TryFindResource("T_String_DevicePlugDongle") as string;
                            grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                            Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                            Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                            Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                            UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                            bShow = false;
                        }));
                    }
                    #endregion detect data
                }
                else
                {
                    // No dongle was found. If the keyboard needs an update, the user is asked to
                    // plug in the dongle instead of updating. Otherwise the page opens with the
                    // keyboard's version, which OldVersion still holds.
                    if (NeedUpdate)
                    {
                        Dispatcher.Invoke(new Action(() =>
                        {
                            _content_FWUpdate.Text = TryFindResource("T_String_DevicePlugDongle") as string;
                            grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                            Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                            Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                            Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                            UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                            bShow = false;
                        }));
                    }
                    else
                    {
                        Dispatcher.Invoke(new Action(() =>
                        {
                            if (DataCenter._Keyboard_Strike == null)
                            {
                                DataCenter._Keyboard_Strike = new UC_Keyboard_Strike();
                            }
                            Device_Keyboard_Strike.Version = OldVersion;
                            UserControl_DevicePage = DataCenter._Keyboard_Strike;
                            KeyboardType_temp = KeyboardType;
                            bShow = true;
                        }));
                    }
                }
                #endregion KeyBoard Wool

                #region Show UI
                // bShow is assigned only in the branches that don't call FWUpdate. The page is
                // added to Canvas_Main only when one of them set it true.
                Dispatcher.Invoke(new Action(() =>
                {
                    //success change UserControlPage

                    if (bShow)
                    {
                        Canvas_Main.Children.Clear();
                        Canvas_Main.Children.Add(UserControl_DevicePage);
                        grid_pop_window.Visibility = Visibility.Visible;
                        UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                    }
                }));
                #endregion Show UI

            }
            catch (Exception ex)
            {
                // All failures above end here, so the thread cleanup that follows always runs.
                ErrorLogMessagePrint("Mouse_Click_event_GM51W_Mouse", ex);
            }

            Thread_Keyboard.Abort();
            Thread_Keyboard = null;
        }

        #region STRIKE PRO 0

        /// <summary>
        /// Starts from the dongle: a battery query first decides whether a dongle answers at all.
        /// Then two single-shot queries follow, with byte 4 set to 0x00 for the reply checked as
        /// the dongle and 0x01 for the reply checked as the keyboard. Each reply must echo 0x0d
        /// 0xb0 and carry a version other than "0000". If either unit needs an update, a message is
        /// shown instead of FWUpdate being called. The method ends by aborting Thread_Keyboard and
        /// clearing the field.
        /// </summary>
        private void keyboard_Click_event_StrikePro_Dongle()
        {
            try
            {
                #region API
                // Created only once, like in keyboard_Click_event_StrikePro, and shared with it
                // through the same field.
                if (Device_Keyboard_Strike == null)
                {
                    Device_Keyboard_Strike = new Class_Keyboard_PELRAVELProtocol();
                }

                // Fills Battery. The branch below treats a value of 0 as no dongle.
                Device_Keyboard_Strike.GetBattery_Outside(true);

                #endregion API

                #region detect data
                // With no dongle the method shows the check-device message and never opens a HID
                // handle.
                if (Device_Keyboard_Strike.Battery == 0) // none dongle
                {
                    Dispatcher.Invoke(new Action(() =>
                    {
                        UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                        _content_FWUpdate.Text = TryFindResource("T_String_CheckDeviceStatus") as string;
                        grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                        Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Replug_FWUpdate.Visibility = Visibility.Visible;

                        Button_Install_LiveUpdate.Visibility = Visibility.Hidden;

                        bShow = false;

                        DataCenter._MainWindow.ProgramLogMessagePrint("VERSA PRO DisConnect");
                    }));
                }
                else //connect
                {
                    #region API
                    // Opens the dongle handle. Unlike the cabled path, no retry loop follows.
                    IntPtr oIntPtr = HID_Basic.openMyDevice_Read(Device_Keyboard_Strike.VID_StrikeProWD, Device_Keyboard_Strike.PID_StrikeProWD, 1, 0x00, 1);
                    #endregion API

                    #region detect data
                    byte[] detectData = new byte[65];
                    byte[] detectDataread = new byte[65];
                    // **清除 detectData，确保数据干净**
                    Array.Clear(detectData, 0, 65);
                    Array.Clear(detectDataread, 0, 65);

                    // Byte 4 is 0x00 in this first query, and its reply is checked against the
                    // "STRIKEPRO_Dongle" version.
                    detectData[1] = 0x0d;
                    detectData[2] = 0xb0;
                    detectData[3] = 0x01;//report ID 
                    detectData[4] = 0x00;
                    detectData[5] = 0x00;
                    detectData[6] = 0x00;
                    detectData[7] = 0x01;
                    detectData[8] = 0x00;

                    // **发送命令**
                    HID_Basic.WriteDeviceOutput(oIntPtr, detectData, 65);

                    // **读取设备回应数据**
                    HID_Basic.ReadDeviceInput(oIntPtr, detectDataread, 65);

                    // **等待 10ms 让设备有时间回复**
                    System.Threading.Thread.Sleep(10);

                    // Built the same way as elsewhere: bytes 10 and 11 as two hex digits each.
                    OldVersion = detectDataread[10].ToString("X2") + detectDataread[11].ToString("X2");

                    // Rejects a reply without the 0x0d 0xb0 echo, or with both version bytes zero.
                    // An all-zero buffer fails on both counts.
                    if ((detectDataread[1] != 0x0d || detectDataread[2] != 0xb0) || OldVersion == "0000")
                    {
                        Dispatcher.Invoke(new Action(() =>
                        {
                            UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                            _content_FWUpdate.Text = TryFindResource("T_String_CheckDeviceStatus") as string;
                            grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                            Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                            Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                            Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                            Grid_Gear_Description.Visibility = Visibility.Hidden;
                            Button_Install_LiveUpdate.Visibility = Visibility.Hidden;

                            bShow = false;

                            DataCenter._MainWindow.ProgramLogMessagePrint("Strike DisConnect");
                        }));
                    }
                    else //ok
                    {
                        // NeedUpdate now describes the dongle.
                        DevectNewVersion("STRIKEPRO_Dongle", 1);

                        // A dongle update is not started here. The user sees the
                        // "T_String_DeviceWConnectMouseIncludeCable" message with the replug
                        // button.
                        if (NeedUpdate == true)
                        {
                            Dispatcher.Invoke(new Action(() =>
                            {
                                UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                                _content_FWUpdate.Text = TryFindResource("T_String_DeviceWConnectMouseIncludeCable") as string;
                                grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                                Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                                Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                                Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                bShow = false;
                            }));
                        }
                        else
                        {// **清除 detectData，确保数据干净**
                            // The second query differs from the first only in byte 4 (0x01). Its
                            // reply is checked as the keyboard's version.
                            Array.Clear(detectData, 0, 65);
                            Array.Clear(detectDataread, 0, 65);

                            detectData[1] = 0x0d;
                            detectData[2] = 0xb0;
                            detectData[3] = 0x01;//report ID 
                            detectData[4] = 0x01;
                            detectData[5] = 0x00;
                            detectData[6] = 0x00;
                            detectData[7] = 0x01;
                            detectData[8] = 0x00;

                            // **发送命令**
                            HID_Basic.WriteDeviceOutput(oIntPtr, detectData, 65);

                            // **读取设备回应数据**
                            HID_Basic.ReadDeviceInput(oIntPtr, detectDataread, 65);

                            // **等待 10ms 让设备有时间回复**
                            System.Threading.Thread.Sleep(10);

                            OldVersion = detectDataread[10].ToString("X2") + detectDataread[11].ToString("X2");

                            // Same acceptance rule as for the dongle reply: the echo must be
                            // present and the version must not be "0000".
                            if ((detectDataread[1] != 0x0d || detectDataread[2] != 0xb0) || OldVersion == "0000")
                            {
                                Dispatcher.Invoke(new Action(() =>
                                {
                                    UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                                    _content_FWUpdate.Text = TryFindResource("T_String_CheckDeviceStatus") as string;
                                    grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                                    Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                                    Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                                    Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                    Grid_Gear_Description.Visibility = Visibility.Hidden;
                                    Button_Install_LiveUpdate.Visibility = Visibility.Hidden;

                                    bShow = false;

                                    DataCenter._MainWindow.ProgramLogMessagePrint("Strike DisConnect");
                                }));
                            }
                            else //ok
                            {
                                // NeedUpdate now describes the keyboard. The dongle result was
                                // already acted on above.
                                DevectNewVersion("STRIKEPRO_Keyboard", 1);

                                if (NeedUpdate == true)
                                {
                                    Dispatcher.Invoke(new Action(() =>
                                    {
                                        UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                                        _content_FWUpdate.Text = TryFindResource("T_String_DeviceWConnectMouseIncludeCable") as string;
                                        grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                                        Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                                        Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                                        Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                        bShow = false;
                                    }));
                                }
                                else
                                {
                                    // bShow and Version are set on the worker thread before the
                                    // page is built, so the Show UI block below sees bShow as
                                    // true.
                                    bShow = true;
                                    Device_Keyboard_Strike.Version = OldVersion;

                                    Dispatcher.Invoke(new Action(() =>
                                    {
                                        // A new page is created on every successful pass here,
                                        // replacing any earlier instance.
                                        DataCenter._Keyboard_Strike = new UC_Keyboard_Strike();

                                        UserControl_DevicePage = DataCenter._Keyboard_Strike;
                                        // Records that the page was opened through the dongle
                                        // path.
                                        KeyboardType_temp = EnumKeyboardType.STRIKEPRO_Dongle;
                                    }));
                                }

                            }
                            #endregion detect data
                        }
                    }

                    #region Show UI
                    // Reached by every branch after the battery check. Only the path that set
                    // bShow true adds the page.
                    if (bShow == true)
                    {
                        Dispatcher.Invoke(new Action(() =>
                        {
                            Canvas_Main.Children.Clear();
                            Canvas_Main.Children.Add(UserControl_DevicePage);
                            grid_pop_window.Visibility = Visibility.Visible;
                            UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                        }));
                    }
                    #endregion Show UI
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the thread cleanup that follows always runs.
                ErrorLogMessagePrint("keyboard_Click_event_Strike_ProZero", ex);
            }

            Thread_Keyboard.Abort();
            Thread_Keyboard = null;
        }
        #endregion KEYBOARD Strike PRO 0
        #endregion KEYBOARD

        #region GamePad

        /// <summary>
        /// Shows the loading image and starts a worker thread chosen by GamePadType:
        /// GamePad_Click_Event for Force_Pro_wired, and GamePad_Click_Event_GC300W for both GC300W
        /// variants. Any other type starts nothing, and the loading image stays visible. Exceptions
        /// are swallowed.
        /// </summary>
        public void GamePad_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.UI_Popup_LoadImage.Visibility = Visibility.Visible;
                switch (this.GamePadType)
                {
                    case EnumGamePadType.Force_Pro_wired:
                        // On the first click there is no thread yet, so one is created and started
                        // right away.
                        if (this.Thread_GamePad == null)
                        {
                            this.Thread_GamePad = new Thread(new ThreadStart(this.GamePad_Click_Event))
                            {
                                Priority = ThreadPriority.AboveNormal
                            };
                            this.Thread_GamePad.Start();
                            break;
                        }
                        // A worker that is still running from an earlier click is aborted before
                        // the new one starts. A finished one is simply replaced.
                        if (this.Thread_GamePad.IsAlive)
                        {
                            this.Thread_GamePad.Abort();
                            this.Thread_GamePad = null;
                        }
                        this.Thread_GamePad = new Thread(new ThreadStart(this.GamePad_Click_Event))
                        {
                            Priority = ThreadPriority.AboveNormal
                        };
                        this.Thread_GamePad.Start();
                        return;
                    // Both GC300W variants share one worker, which later branches on GamePadType.
                    case EnumGamePadType.GC300W_wired:
                    case EnumGamePadType.GC300W_wireless:
                        this.UI_Popup_LoadImage.Visibility = Visibility.Visible;
                        if (this.Thread_GamePad == null)
                        {
                            this.Thread_GamePad = new Thread(new ThreadStart(this.GamePad_Click_Event_GC300W))
                            {
                                Priority = ThreadPriority.AboveNormal
                            };
                            this.Thread_GamePad.Start();
                            return;
                        }
                        if (this.Thread_GamePad.IsAlive)
                        {
                            this.Thread_GamePad.Abort();
                            this.Thread_GamePad = null;
                        }
                        this.Thread_GamePad = new Thread(new ThreadStart(this.GamePad_Click_Event_GC300W))
                        {
                            Priority = ThreadPriority.AboveNormal
                        };
                        this.Thread_GamePad.Start();
                        return;
                    // Other gamepad types get no handler here.
                    default:
                        return;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Handles the Force Pro gamepad. If DeviceList contains the ID "VID_0DB0&amp;PID_E0F8",
        /// FWUpdate runs directly without reading a version. Otherwise the version from ReadREV
        /// decides between FWUpdate and opening the page.
        /// </summary>
        private void GamePad_Click_Event()
        {
            try
            {
                #region USER DIY GamePad
                // This is a plain substring test on DeviceList, so any entry containing that text
                // matches.
                if (DeviceList.Contains("VID_0DB0&PID_E0F8"))
                {
                    this.Dispatcher.Invoke(new Action(() => this.UI_Popup_LoadImage.Visibility = Visibility.Hidden));
                    this.FWUpdate("GamePad_Force_Pro"); // 更新韌體
                }
                else
                {
                    ProgramLogMessagePrint("GamePad Click");

                    #region API
                    // Created once and kept, so later clicks reuse the same device object.
                    if (this.Device_GamePad_ForceProWireless == null)
                    {
                        this.Device_GamePad_ForceProWireless = new Class_GamePad_ForceProWireless();
                    }
                    #endregion API

                    #region Data
                    // OldVersion is set immediately before DevectNewVersion, so NeedUpdate below
                    // belongs to this reading.
                    this.OldVersion = this.Device_GamePad_ForceProWireless.ReadREV();
                    this.DevectNewVersion("GamePad_Force_Pro", 1);
                    #endregion Data

                    #region more page action
                    // The loading image is hidden before FWUpdate is called, so the update view
                    // doesn't open under the loading overlay.
                    if (this.NeedUpdate)
                    {

                        this.Dispatcher.Invoke(new Action(() => this.UI_Popup_LoadImage.Visibility = Visibility.Hidden));
                        this.FWUpdate("GamePad_Force_Pro"); // 更新韌體
                    }
                    else
                    {
                        #region creat UCGamePad
                        // The page is created lazily and reused across clicks. All of it,
                        // including the show step, runs in one dispatcher call.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            if (DataCenter._ForceProW == null)
                            {
                                DataCenter._ForceProW = new UC_GamePad_ForceProW();
                            }

                            UserControl_DevicePage = DataCenter._ForceProW;
                            GamePadType_temp = GamePadType;
                            DeviceType = EnumDeviceType.GamePad;
                            bShow = true;
                            #region Show UI
                            if (bShow == true)
                            {
                                Canvas_Main.Children.Clear();
                                Canvas_Main.Children.Add(UserControl_DevicePage);
                                grid_pop_window.Visibility = Visibility.Visible;
                                UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                            }
                            #endregion
                        }));
                        #endregion creat UCGamePad

                    }
                    #endregion more page action
                }
                #endregion USER DIY GamePad
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, and Thread_GamePad is left as it is.
                DataCenter._MainWindow.ErrorLogMessagePrint("GamePad_Click_Event", ex);
            }
        }

        /// <summary>
        /// Handles the GC300W gamepad. The whole body runs inside one Dispatcher.Invoke, so all of
        /// it executes on the UI thread, and the worker thread only waits. Any exception thrown in
        /// the delegate is rethrown by Invoke and reaches the catch below. A return inside the
        /// lambda only ends the delegate, which then ends the method.
        /// </summary>
        private void GamePad_Click_Event_GC300W()
        {
            try
            {
                ProgramLogMessagePrint("GamePad GC300W Click");
                this.Dispatcher.Invoke(new Action(() =>
                {
                    var mbx = DataCenter.PlatformInfo;
                    // Needs a HID entry whose hardware ID contains "0DB0" and either "0126" or
                    // "C0F0". If PlatformInfo is null, or HIDInfo is null so that Any yields null,
                    // the result becomes false through GetValueOrDefault and the check-device
                    // message is shown.
                    if ((mbx != null && (mbx.HIDInfo?.Any(h => h.HardwareID.Contains("0DB0") && (h.HardwareID.Contains("0126") || h.HardwareID.Contains("C0F0")))).GetValueOrDefault()) == false)
                    {
                        ProgramLogMessagePrint("Device not in HIDInfo");
                        UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                        _content_FWUpdate.Text = TryFindResource("T_String_CheckDeviceStatus") as string;
                        grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                        Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                        return;
                    }

                    ProgramLogMessagePrint("Device confirmed in HIDInfo");

                    // The page is kept in DataCenter and reused unless an earlier failed connect
                    // cleared it.
                    if (DataCenter._GC300W == null)
                    {
                        ProgramLogMessagePrint("Creating new UC_GC300W");
                        DataCenter._GC300W = new UC_GC300W();
                    }
                    else
                    {
                        ProgramLogMessagePrint("UC_GC300W already exists");
                    }

                    // The entry view model becomes the page's DataContext, so the page binds to
                    // the same object whose IsConnected and Proxy are read below.
                    if (DataCenter._GC300W.entry == null)
                    {
                        DataCenter._GC300W.entry = new UC_Gaming_Gear.PELRAVELGamePadModels.EntryViewModel();
                        DataCenter._GC300W.DataContext = DataCenter._GC300W.entry;
                    }

                    // A DevicesViewModel is built for this call only: the first device is
                    // configured through ConfigDeviceCommand, then the view model is disposed.
                    // First throws on an empty list, which ends the method in the catch.
                    var devices = new UC_Gaming_Gear.PELRAVELGamePadModels.DevicesViewModel();
                    ProgramLogMessagePrint(devices.Devices.Count().ToString());
                    var device = devices.Devices.First();
                    if (device == null)
                    {
                        device = devices.Devices[1];
                    }
                    devices.ConfigDeviceCommand.Execute(device);
                    devices.Dispose();

                    // Read after the configure command has run.
                    bool isConnected = DataCenter._GC300W.entry.IsConnected;

                    // If the device is not connected, the page object is dropped, so the next
                    // click builds a fresh page and entry.
                    if (isConnected == false)
                    {
                        UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                        _content_FWUpdate.Text = TryFindResource("T_String_CheckDeviceStatus") as string;
                        grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                        Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Replug_FWUpdate.Visibility = Visibility.Visible;

                        DataCenter._GC300W = null;
                        return;
                    }

                    if (DataCenter._GC300W.entry == null)
                    {
                        Dispatcher.Invoke(new Action(() =>
                        {
                            if (DataCenter._GC300W.entry == null)
                            {
                                DataCenter._GC300W.entry = new UC_Gaming_Gear.PELRAVELGamePadModels.EntryViewModel();
                                DataCenter._GC300W.DataContext = DataCenter._GC300W.entry;
                            }
                        }));
                    }
                    // Proxy.DeviceInfo.Version is read as a dotted string.
                    this.OldVersion = DataCenter._GC300W.entry?.Proxy?.DeviceInfo?.Version ?? string.Empty;

                    // 補正錯誤的Ver
                    this.OldVersion = DataCenter._GC300W.entry.Proxy.DeviceInfo.Version;
                    // The first two dot-separated parts are parsed as integers. For example,
                    // "1.5.2" gives Old0 = 1 and Old1 = 5. A version with fewer than two parts
                    // makes array[1] throw, and the catch handles it.
                    string[] array = OldVersion.Split(new char[] { '.' });
                    this.Old0 = Convert.ToInt32(array[0]);
                    this.Old1 = Convert.ToInt32(array[1]);

                    // When the version starts with 0.0, the profile is loaded and the version is
                    // read again. Old0 and Old1 keep the 0.0 values.
                    if (Old0 == 0 && Old1 == 0)
                    {
                        DataCenter._GC300W.entry.Proxy.LoadProfile();
                        this.OldVersion = DataCenter._GC300W.entry.Proxy.DeviceInfo.Version;
                    }

                    // Wireless and wired use different DevectNewVersion keys and FWUpdate targets,
                    // both with 2 as the second argument.
                    if (EnumGamePadType.GC300W_wireless == GamePadType)
                    {
                        DevectNewVersion("GC300W_wireless", 2);
                        if (NeedUpdate)
                        {
                            Dispatcher.Invoke(new Action(() => UI_Popup_LoadImage.Visibility = Visibility.Hidden));
                            FWUpdate("GamePad_Force_GC300W_Wireless"); // 更新韌體
                            // Returning here skips showing the page, so only the update view
                            // opens.
                            return;
                        }
                        else
                        {
                            // Already on the UI thread, so the page is shown directly without
                            // another dispatcher call.
                            UserControl_DevicePage = DataCenter._GC300W;
                            GamePadType_temp = GamePadType;
                            DeviceType = EnumDeviceType.GamePad;
                            bShow = true;
                            if (bShow == true)
                            {
                                Canvas_Main.Children.Clear();
                                Canvas_Main.Children.Add(UserControl_DevicePage);
                                grid_pop_window.Visibility = Visibility.Visible;
                                UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                            }
                        }
                    }
                    else
                    {
                        DevectNewVersion("GC300W_Wired", 2);
                        if (this.NeedUpdate)
                        {
                            Dispatcher.Invoke(new Action(() => UI_Popup_LoadImage.Visibility = Visibility.Hidden));
                            FWUpdate("GamePad_Force_GC300W_Wired"); // 更新韌體
                            return;
                        }
                        else
                        {
                            UserControl_DevicePage = DataCenter._GC300W;
                            GamePadType_temp = GamePadType;
                            DeviceType = EnumDeviceType.GamePad;
                            bShow = true;
                            if (bShow == true)
                            {
                                Canvas_Main.Children.Clear();
                                Canvas_Main.Children.Add(UserControl_DevicePage);
                                grid_pop_window.Visibility = Visibility.Visible;
                                UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                            }
                        }
                    }
                }));
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("GamePad_Click_Event_GC300W", ex);
            }
        }
        #endregion GamePad

        /// <summary>
        /// Runs on the UI thread and opens the hub page. bShow is set true before the type check,
        /// so when B905DType is another value, the block at the end still adds whatever
        /// UserControl_DevicePage already holds.
        /// </summary>
        public void B905D_Click(object sender, RoutedEventArgs e)
        {
            bShow = true;
            DeviceType = EnumDeviceType.B905D;

            if (B905DType == EnumB905DType.B905D)
            {
                // The device object and its fan curve setup happen only once. The page receives
                // this same instance when it is first created.
                if (Device_B905D == null)
                {
                    Device_B905D = new Class_Hub_B905D();
                    Device_B905D.InitialFanCruve();
                }
                if (DataCenter._B905D == null)
                {
                    DataCenter._B905D = new UC_B905D(Device_B905D);
                }
                // MonitorResume and UC_Thread_Start run on every click, including when the page
                // already exists.
                Device_B905D.MonitorResume();
                DataCenter._B905D.UC_Thread_Start();
                UserControl_DevicePage = DataCenter._B905D;
                B905DType_temp = EnumB905DType.B905D;
            }

            if (bShow)
            {
                Canvas_Main.Children.Clear();
                Canvas_Main.Children.Add(UserControl_DevicePage);
                grid_pop_window.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Shows the loading page, then waits in a background task while
        /// PlatformInfo.IsWTSSESSION_CHANGE is set. It then opens the KC013 page only when the
        /// current user is an admin; otherwise it shows the user-account popup. Both branches turn
        /// the loading page off.
        /// </summary>
        public void KC013_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Transfer_ToUI("MainUI", CMD_LoadingPage_On);

                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // Waits up to 30 rounds of 1 s each. The loop stops early once the flag
                        // clears, and after about 30 s it continues even if the flag is still set.
                        for (int i = 30; DataCenter.PlatformInfo.IsWTSSESSION_CHANGE && i > 0; i--)
                        {
                            ProgramLogMessagePrint("Waiting for WTSSESSION_CHANGE");
                            // The condition never becomes true, so SpinUntil always waits for the
                            // full 1000 ms timeout.
                            System.Threading.SpinWait.SpinUntil(new Func<bool>(() => false), 1000);
                        }
                        ProgramLogMessagePrint("Finish for WTSSESSION_CHANGE.");
                        Task.Factory.StartNew(() =>
                        {
                            if (DataCenter.PlatformInfo.CurUserIsAdmin)
                            {
                                // BeginInvoke queues the page setup without blocking the task.
                                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    try
                                    {
                                        // bShow is set true before the type check, so if KC013Type
                                        // is another value, the existing UserControl_DevicePage is
                                        // added again.
                                        bShow = true;
                                        DeviceType = EnumDeviceType.KC013;

                                        if (KC013Type == EnumKC013Type.KC013)
                                        {
                                            if (DataCenter._KC013 == null)
                                            {
                                                DataCenter._KC013 = new UC_KC013();
                                            }
                                            UserControl_DevicePage = DataCenter._KC013;
                                            KC013Type_temp = EnumKC013Type.KC013;
                                        }

                                        if (bShow == true)
                                        {
                                            Canvas_Main.Children.Clear();
                                            Canvas_Main.Children.Add(UserControl_DevicePage);
                                            grid_pop_window.Visibility = Visibility.Visible;
                                        }


                                    }
                                    catch (Exception)
                                    {
                                    }
                                    // This sits outside the inner try, so the loading page is
                                    // turned off even when the page setup throws.
                                    Transfer_ToUI("MainUI", CMD_LoadingPage_Off);
                                }));
                            }
                            else
                            {
                                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    try
                                    {
                                        // A non-admin user never gets the KC013 page, only the
                                        // user-account popup.
                                        ProgramLogMessagePrint("User Permissions");
                                        grid_PopMessageUserAccount.Visibility = Visibility.Visible;
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    Transfer_ToUI("MainUI", CMD_LoadingPage_Off);
                                }));
                            }
                        });
                    }
                    catch (Exception)
                    {
                    }
                });
            }
            catch (Exception ex)
            {
                // Only exceptions from starting the loading page or the task reach here. Errors
                // inside the task are swallowed by its own catch.
                ErrorLogMessagePrint("KC013_Click", ex);
            }
        }
    }
}
