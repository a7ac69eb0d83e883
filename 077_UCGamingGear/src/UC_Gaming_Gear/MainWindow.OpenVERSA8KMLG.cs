/*
 * Handles the selection of four wireless mouse and dongle models. Each method talks to the device
 * over HID, reads a firmware version, and then does one of three things: shows an error popup,
 * starts an update through FWUpdate, or places the model's settings control into Canvas_Main.
 * Control changes all go through this.Dispatcher.Invoke, which blocks until the UI thread has run
 * the lambda, so flags set inside a lambda are visible to the checks that follow it. State is
 * shared with the rest of MainWindow through fields: OldVersion is filled before DevectNewVersion
 * is called, the code then reads NeedUpdate as that call's verdict, and bShow decides whether the
 * page held in UserControl_DevicePage is finally displayed. Each method calls Thread_Mouse.Abort()
 * after its try/catch, so that call is reached whether the body finished or an exception was
 * logged.
 */
using System;
using System.Collections.Concurrent;
using System.Drawing.Imaging;
using System.Linq;
using System.Management;
using System.Runtime.Serialization.Json;
using System.Security;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace UC_Gaming_Gear
{
    public partial class MainWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// For the VERSA 300 8K dongle, this refreshes the header card, then reads the dongle
        /// firmware version with retries. It then shows an error, starts an update, or opens the
        /// UC_VERSA3008K page. The first GetBatteryandFWVersion(false) runs before the card update,
        /// which reads Mouse_is_Draco to pick the image and title.
        /// </summary>
        private void Mouse_Click_event_VERSA3008K_Dongle()
        {
            try
            {
                Device_Mouse_VERSA3008K.GetBatteryandFWVersion(false);

                this.Dispatcher.Invoke(new Action(() =>
                {
                    if (DataCenter._MainWindow.UC_DeviceCardPanel.Children.Count != 0)
                    {
                        // Only the first card whose DeviceType is Mouse and whose MouseType is
                        // VERSA3008K_Dongle is changed, because the break ends the search there.
                        // When the panel has no children, no card is touched.
                        foreach (UC_DeviceCard Item in DataCenter._MainWindow.UC_DeviceCardPanel.Children.OfType<UC_DeviceCard>())
                        {
                            if ((Item.DeviceType == EnumDeviceType.Mouse) && (Item.MouseType == EnumMouseType.VERSA3008K_Dongle))
                            {
                                //標題卡片換圖
                                string path = Device_Mouse_VERSA3008K.Mouse_is_Draco ? (DataCenter.APIImagePath + @"Mouse\VERSA300\VERSADraco.png") : (DataCenter.APIImagePath + @"Mouse\VERSA300\VERSA300.png");
                                // Draco gets its edition title and image. Every other reading
                                // falls back to the standard VERSA 300 8K title and image.
                                string text = Device_Mouse_VERSA3008K.Mouse_is_Draco ? "VERSA WIRELESS 8K DRACO EPIC EDITION" : "VERSA 300 WIRELESS 8K";

                                BitmapImage bitmapImage = new BitmapImage();
                                bitmapImage.BeginInit();
                                // OnLoad makes WPF decode the whole image during EndInit and keep
                                // it in memory, so the file is not read again when the card
                                // renders it.
                                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                                bitmapImage.UriSource = new Uri(path, UriKind.Relative);
                                bitmapImage.EndInit();
                                Item._Image_Big.Source = bitmapImage;

                                // The small image is hidden and the big one shown, so the freshly
                                // loaded picture is the one visible on the card.
                                Item._Image.Visibility = Visibility.Hidden;
                                Item._Image_Big.Visibility = Visibility.Visible;
                                Item._Content.Text = text;
                                break;
                            }
                        }
                    }
                }));

                // bShow starts true and is cleared only by the error and update branches below.
                // The final block uses it to decide whether to display the device page.
                bShow = true;

                // An existing handle is reused. A new one is opened only when the stored handle is
                // IntPtr.Zero.
                if (Device_Mouse_VERSA3008K.device == IntPtr.Zero)
                {
                    Device_Mouse_VERSA3008K.device = HID_Basic.openMyDevice_Read(Device_Mouse_VERSA3008K.VID_VERSA300_8KWD, Device_Mouse_VERSA3008K.PID_VERSA300_8KWD, 2, 1, 1);
                }

                // This is cleared before the loop, so an empty value after the loop can only mean
                // that no read in this call succeeded, not a leftover version from an earlier
                // call.
                Device_Mouse_VERSA3008K.DongleVersion = string.Empty;

                // There are up to five reads, with a 180 ms sleep after each one that comes back
                // empty. A dongle that never answers therefore costs about 900 ms of waiting
                // before the error branch. The handle is reopened inside the loop while it is
                // still IntPtr.Zero.
                for (int retry = 1; retry <= 5; retry++)
                {
                    Device_Mouse_VERSA3008K.GetBatteryandFWVersion(true);

                    if (!string.IsNullOrEmpty(Device_Mouse_VERSA3008K.DongleVersion))
                    {
                        break;
                    }

                    ProgramLogMessagePrint("VERSA3008K Dongle FW read retry: " + retry + "/" + 5);

                    if (Device_Mouse_VERSA3008K.device == IntPtr.Zero)
                    {
                        Device_Mouse_VERSA3008K.device = HID_Basic.openMyDevice_Read(Device_Mouse_VERSA3008K.VID_VERSA300_8KWD, Device_Mouse_VERSA3008K.PID_VERSA300_8KWD, 2, 1, 1);
                    }

                    Thread.Sleep(180);
                }

                // OldVersion must hold the dongle version read above before DevectNewVersion runs,
                // since that is the value the check is given to compare.
                OldVersion = Device_Mouse_VERSA3008K.DongleVersion;

                // The Draco edition skips the version check. NeedUpdate then keeps whatever value
                // it held before this method, and that value decides the update branch below.
                if (!Device_Mouse_VERSA3008K.Mouse_is_Draco)
                {
                    DevectNewVersion("VERSA3008K_Dongle", 4);
                }

                // An empty version after all retries is treated as a disconnected device. The page
                // is cleared, DeviceType becomes Error, and only the replug button is offered in
                // the popup.
                if (string.IsNullOrEmpty(Device_Mouse_VERSA3008K.DongleVersion))
                {
                    //回應長度必須大於0 判斷為無資料狀態
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        Canvas_Main.Children.Clear();
                        grid_pop_window.Visibility = System.Windows.Visibility.Hidden;
                        DeviceType = EnumDeviceType.Error;
                        UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                        _content_FWUpdate.Text = TryFindResource("T_String_CheckDeviceStatus") as string;
                        grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                        Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                        Button_Install_LiveUpdate.Visibility = Visibility.Hidden;

                        ProgramLogMessagePrint("VERSA 300 8K DisConnect");
                    }));
                    bShow = false;
                }
                else if (NeedUpdate)
                {
                    // The update flow receives MouseType as text. bShow is cleared so the device
                    // page is not placed over the update UI.
                    FWUpdate(MouseType.ToString());
                    bShow = false;
                }
                else
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // The settings control is created once and cached in DataCenter, so later
                        // selections reuse the same instance and whatever state it holds.
                        if (DataCenter._VERSA300_8K == null)
                        {
                            DataCenter._VERSA300_8K = new UC_VERSA3008K();
                        }
                        UserControl_DevicePage = DataCenter._VERSA300_8K;
                        // MouseType_temp records which model the displayed page belongs to.
                        MouseType_temp = EnumMouseType.VERSA3008K_Dongle;
                    }));
                }

                if (bShow)
                {
                    // This runs only when neither the error branch nor the update branch cleared
                    // bShow. The page replaces whatever Canvas_Main held, and the loading image is
                    // hidden.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        Canvas_Main.Children.Clear();
                        Canvas_Main.Children.Add(UserControl_DevicePage);
                        grid_pop_window.Visibility = System.Windows.Visibility.Visible;
                        UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                    }));
                }
            }
            catch (Exception ex)
            {
                // Any exception from HID access or UI work lands here. The UI is left in whatever
                // state the last completed step set.
                ErrorLogMessagePrint("Mouse_Click_event_VERSA3008K_Dongle", ex);
            }
            Thread_Mouse.Abort();
        }

        /// <summary>
        /// Follows the same flow as the VERSA 300 8K handler, but for the VERSA 500 8K dongle.
        /// There is a single version read with no retry loop and no header-card update, and
        /// DevectNewVersion is always called because there is no Draco exception.
        /// </summary>
        private void Mouse_Click_event_VERSA5008K_Dongle()
        {
            try
            {
                bShow = true;

                if (Device_Mouse_VERSA5008K.device == IntPtr.Zero)
                {
                    Device_Mouse_VERSA5008K.device = HID_Basic.openMyDevice_Read(Device_Mouse_VERSA5008K.VID_VERSA500_8KWD, Device_Mouse_VERSA5008K.PID_VERSA500_8KWD, 2, 1, 1);
                }

                // This is a single read. If DongleVersion is empty afterwards, the disconnect
                // popup below is shown with no further attempt.
                Device_Mouse_VERSA5008K.GetBatteryandFWVersion(true);

                OldVersion = Device_Mouse_VERSA5008K.DongleVersion;
                // The version check runs before the empty-version test, so it is called even when
                // the read returned nothing.
                DevectNewVersion("VERSA5008K_Dongle", 4);

                // An empty version is treated as a disconnect, using the same popup as the 300 8K
                // handler but logged under the VERSA 500 8K name.
                if (string.IsNullOrEmpty(Device_Mouse_VERSA5008K.DongleVersion))
                {
                    //回應長度必須大於0 判斷為無資料狀態
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        Canvas_Main.Children.Clear();
                        grid_pop_window.Visibility = System.Windows.Visibility.Hidden;
                        DeviceType = EnumDeviceType.Error;
                        UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                        _content_FWUpdate.Text = TryFindResource("T_String_CheckDeviceStatus") as string;
                        grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                        Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                        Button_Install_LiveUpdate.Visibility = Visibility.Hidden;

                        ProgramLogMessagePrint("VERSA 500 8K DisConnect");
                    }));
                    bShow = false;
                }
                else if (NeedUpdate)
                {
                    // Starts the update flow and keeps the device page hidden.
                    FWUpdate(MouseType.ToString());
                    bShow = false;
                }
                else
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        if (DataCenter._VERSA500_8K == null)
                        {
                            // Created only on the first selection and cached in DataCenter for
                            // reuse.
                            DataCenter._VERSA500_8K = new UC_VERSA5008K();
                        }
                        UserControl_DevicePage = DataCenter._VERSA500_8K;
                        MouseType_temp = EnumMouseType.VERSA5008K_Dongle;
                    }));
                }

                if (bShow)
                {
                    // The page is placed in Canvas_Main only when no earlier branch cleared bShow.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        Canvas_Main.Children.Clear();
                        Canvas_Main.Children.Add(UserControl_DevicePage);
                        grid_pop_window.Visibility = System.Windows.Visibility.Visible;
                        UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                    }));
                }
            }
            catch (Exception ex)
            {
                // The log entry names this method, and the thread is still aborted after it.
                ErrorLogMessagePrint("Mouse_Click_event_VERSA5008K_Dongle", ex);
            }
            Thread_Mouse.Abort();
        }

        /// <summary>
        /// For the VERSA 300 Elite MLG opened from the mouse card. It first checks whether the
        /// device with the _1 VID/PID pair is present. Otherwise it queries the mouse directly and
        /// reads its version. Then, depending on which dongle IDs are attached, it starts
        /// LiveUpdate, asks for the dongle to be plugged in, or shows UC_VERSA300Elite_MLG.
        /// </summary>
        private void Mouse_Click_event_VERSA300ELITE_MLG_Mouse()
        {
            try
            {
                // The device helper is created on first use, because every check below reads its
                // VID and PID properties.
                if (Device_Mouse_VERSA300Elite_MLG == null)
                {
                    Device_Mouse_VERSA300Elite_MLG = new Class_Mouse_VERSA300Elite_MLG();
                }

                // bSearch_Dongle later carries the mouse's update verdict after NeedUpdate has
                // been reused for the dongle. bShow stays false unless a branch explicitly opens
                // the page.
                bool bSearch_Dongle = false;
                bShow = false;

                //連線模式優先判斷
                if (HID_Basic.IsDeviceConnect(Device_Mouse_VERSA300Elite_MLG.VID_VERSA300Elite_1, Device_Mouse_VERSA300Elite_MLG.PID_VERSA300Elite_1, 0, 0) == 1)
                {
                    //不再判斷是否需要更新韌體 始終進入韌體更新頁面
                    if (HID_Basic.IsDeviceConnect(Device_Mouse_VERSA300Elite_MLG.VID_VERSA300EliteWD_1, Device_Mouse_VERSA300Elite_MLG.PID_VERSA300EliteWD_1, 0, 0) == 1)
                    {
                        // Either dongle ID leads to LiveUpdate, and the MLG power-saving flag in
                        // DataCenter is cleared.
                        FWUpdate("LiveUpdate");
                        DataCenter.PowerSavingMode_VERSA300ELITE_MLG = false;
                    }
                    else if (HID_Basic.IsDeviceConnect(Device_Mouse_VERSA300Elite_MLG.VID_VERSA300EliteWD, Device_Mouse_VERSA300Elite_MLG.PID_VERSA300EliteWD, 0, 0) == 1)
                    {
                        FWUpdate("LiveUpdate");
                        DataCenter.PowerSavingMode_VERSA300ELITE_MLG = false;
                    }
                    else
                    {
                        // No dongle is found in this mode, so the user is asked to plug in the
                        // dongle and only the replug button is offered.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            _content_FWUpdate.Text = TryFindResource("T_String_DevicePlugDongle") as string;
                            grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                            Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                            Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                            Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                            Button_Install_LiveUpdate.Visibility = Visibility.Hidden;
                            UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                            bShow = false;
                        }));
                    }
                }
                else
                {
                    //滑鼠連線
                    IntPtr deviceHandle = HID_Basic.openMyDevice_Read(Device_Mouse_VERSA300Elite_MLG.VID_VERSA300Elite, Device_Mouse_VERSA300Elite_MLG.PID_VERSA300Elite, 1, 0, 1);
                    // Both 65-byte buffers carry the command in positions 1 and 2, and every other
                    // byte stays zero.
                    byte[] HIDCommand_Tx = new byte[65];
                    byte[] HIDCommand_Rx = new byte[65];

                    System.Array.Clear(HIDCommand_Tx, 0, 65);
                    System.Array.Clear(HIDCommand_Rx, 0, 65);

                    HIDCommand_Tx[1] = 0x12;
                    HIDCommand_Tx[2] = 0x20;

                    HID_Basic.WriteDeviceOutput(deviceHandle, HIDCommand_Tx, 65);
                    Thread.Sleep(5);
                    HID_Basic.ReadDeviceInput(deviceHandle, HIDCommand_Rx, 65);
                    Thread.Sleep(5);

                    int HIDCommandCnt = 0;

                    // Resends 0x12 0x20 until the reply echoes those two bytes in positions 1 and
                    // 2. The counter is tested before it is incremented, so up to 101 resends
                    // follow the first attempt, about 0.5 s of 5 ms sleeps. The loop then gives up
                    // without an error and leaves the last reply in HIDCommand_Rx.
                    while ((HIDCommand_Rx[1] != 0x12) || (HIDCommand_Rx[2] != 0x20))
                    {
                        System.Array.Clear(HIDCommand_Tx, 0, 65);

                        HIDCommand_Tx[1] = 0x12;
                        HIDCommand_Tx[2] = 0x20;

                        HID_Basic.WriteDeviceOutput(deviceHandle, HIDCommand_Tx, 65);
                        HID_Basic.ReadDeviceInput(deviceHandle, HIDCommand_Rx, 65);
                        Thread.Sleep(5);
                        if (HIDCommandCnt >= 100)
                        {
                            break;
                        }
                        HIDCommandCnt++;
                    }

                    // The version is built from three reply bytes read as characters. For example,
                    // the characters '1', '0' and '5' at offsets 0x0B, 0x0F and 0x17 give "1.05".
                    // A reply that never matched is parsed the same way.
                    OldVersion = Convert.ToChar(HIDCommand_Rx[0x0B]).ToString() + "." + Convert.ToChar(HIDCommand_Rx[0x0F]) + Convert.ToChar(HIDCommand_Rx[0x17]);

                    // Checks the mouse version now in OldVersion. The code below reads NeedUpdate
                    // as the mouse's result.
                    DevectNewVersion("VERSA300Elite_MLG_Mouse", 0x02);

                    // When a dongle with the standard ID is attached, its version is read as well.
                    // The mouse verdict is saved into bSearch_Dongle first, because NeedUpdate is
                    // about to be reused for the dongle.
                    if (HID_Basic.IsDeviceConnect(Device_Mouse_VERSA300Elite_MLG.VID_VERSA300EliteWD, Device_Mouse_VERSA300Elite_MLG.PID_VERSA300EliteWD, 0, 0) == 1)
                    {
                        if (NeedUpdate)
                        {
                            bSearch_Dongle = true;
                        }

                        IntPtr deviceHandle_DL = HID_Basic.openMyDevice_Read(Device_Mouse_VERSA300Elite_MLG.VID_VERSA300EliteWD, Device_Mouse_VERSA300Elite_MLG.PID_VERSA300EliteWD, 1, 0, 1);
                        // The dongle exchange runs only when the handle opened. Otherwise the else
                        // branch below starts LiveUpdate.
                        if (deviceHandle_DL != IntPtr.Zero)
                        {
                            byte[] HIDCommand_Tx_DL = new byte[65];
                            byte[] HIDCommand_Rx_DL = new byte[65];

                            System.Array.Clear(HIDCommand_Tx_DL, 0, 65);
                            System.Array.Clear(HIDCommand_Rx_DL, 0, 65);

                            // A 0x0F 0x29 command with an all-zero payload is sent first and its
                            // reply discarded before the 0x12 0x20 version query. The dongle
                            // handler uses the same pair in the same order.
                            HIDCommand_Tx_DL[1] = 0x0F;
                            HIDCommand_Tx_DL[2] = 0x29;

                            HID_Basic.WriteDeviceOutput(deviceHandle_DL, HIDCommand_Tx_DL, 65);
                            Thread.Sleep(5);
                            HID_Basic.ReadDeviceInput(deviceHandle_DL, HIDCommand_Rx_DL, 65);
                            Thread.Sleep(10);

                            System.Array.Clear(HIDCommand_Tx_DL, 0, 65);
                            System.Array.Clear(HIDCommand_Rx_DL, 0, 65);

                            HIDCommand_Tx_DL[1] = 0x12;
                            HIDCommand_Tx_DL[2] = 0x20;

                            HID_Basic.WriteDeviceOutput(deviceHandle_DL, HIDCommand_Tx_DL, 65);
                            Thread.Sleep(5);
                            HID_Basic.ReadDeviceInput(deviceHandle_DL, HIDCommand_Rx_DL, 65);
                            Thread.Sleep(5);

                            HIDCommandCnt = 0;
                            // This is the same echo-wait loop as for the mouse, but with 5 ms
                            // sleeps on both sides of the read. Its worst case is therefore about
                            // twice as long, roughly 1 s.
                            while ((HIDCommand_Rx_DL[1] != 0x12) || (HIDCommand_Rx_DL[2] != 0x20))
                            {
                                System.Array.Clear(HIDCommand_Tx_DL, 0, 65);

                                HIDCommand_Tx_DL[1] = 0x12;
                                HIDCommand_Tx_DL[2] = 0x20;

                                HID_Basic.WriteDeviceOutput(deviceHandle_DL, HIDCommand_Tx_DL, 65);
                                Thread.Sleep(5);
                                HID_Basic.ReadDeviceInput(deviceHandle_DL, HIDCommand_Rx_DL, 65);
                                Thread.Sleep(5);
                                if (HIDCommandCnt >= 100)
                                {
                                    break;
                                }
                                HIDCommandCnt++;
                            }

                            // The mouse version is kept here because OldVersion is about to be
                            // replaced by the dongle version. The settings page later receives
                            // this saved value.
                            string MouseOldVersion_Temp = OldVersion;
                            OldVersion = Convert.ToChar(HIDCommand_Rx_DL[0x0B]).ToString() + "." + Convert.ToChar(HIDCommand_Rx_DL[0x0F]) + Convert.ToChar(HIDCommand_Rx_DL[0x17]);
                            DevectNewVersion("VERSA300Elite_MLG_Dongle", 0x02);

                            // At this point bSearch_Dongle holds the mouse's verdict and
                            // NeedUpdate holds the dongle's. Each of the three branches where at
                            // least one is true starts LiveUpdate and clears
                            // PowerSavingMode_VERSA300ELITE. The page opens only when both are
                            // false.
                            if (NeedUpdate && bSearch_Dongle != false)
                            {//有鼠有dongle 鼠有更新
                                FWUpdate("LiveUpdate");
                                DataCenter.PowerSavingMode_VERSA300ELITE = false;
                                bShow = false;
                            }
                            else if (!NeedUpdate && bSearch_Dongle != false)
                            {//有鼠有dongle 雖然滑鼠不用更新 但dongle需要更新
                                FWUpdate("LiveUpdate");
                                DataCenter.PowerSavingMode_VERSA300ELITE = false;
                                bShow = false;
                            }
                            else if (NeedUpdate && bSearch_Dongle == false)
                            {
                                FWUpdate("LiveUpdate");
                                DataCenter.PowerSavingMode_VERSA300ELITE = false;
                                bShow = false;
                            }
                            else
                            {
                                this.Dispatcher.Invoke(new Action(() =>
                                {
                                    if (DataCenter._VERSA300Elite_MLG == null)
                                    {
                                        DataCenter._VERSA300Elite_MLG = new UC_VERSA300Elite_MLG();
                                    }
                                    // Both are up to date, so Version gets the mouse's version
                                    // rather than the dongle version that OldVersion now holds.
                                    Device_Mouse_VERSA300Elite_MLG.Version = MouseOldVersion_Temp;
                                    UserControl_DevicePage = DataCenter._VERSA300Elite_MLG;
                                    MouseType_temp = MouseType;
                                    bShow = true;
                                }));
                            }
                        }
                        else
                        {
                            // When the dongle handle could not be opened, both inner branches
                            // start LiveUpdate, so the outcome does not depend on bSearch_Dongle.
                            if (bSearch_Dongle)
                            {
                                FWUpdate("LiveUpdate");
                                DataCenter.PowerSavingMode_VERSA300ELITE = false;
                                bShow = false;
                            }
                            else
                            {
                                if (!bSearch_Dongle)
                                {
                                    FWUpdate("LiveUpdate");
                                    DataCenter.PowerSavingMode_VERSA300ELITE = false;
                                    bShow = false;
                                }
                            }
                        }
                    }
                    else if (HID_Basic.IsDeviceConnect(Device_Mouse_VERSA300Elite_MLG.VID_VERSA300EliteWD_1, Device_Mouse_VERSA300Elite_MLG.PID_VERSA300EliteWD_1, 0, 0) == 1)
                    {
                        // The _1 dongle ID without the standard one starts LiveUpdate directly.
                        // bShow remains false, so no page is shown.
                        FWUpdate("LiveUpdate");
                    }
                    else if (NeedUpdate)
                    {
                        // No dongle is attached and the mouse needs an update, so the user is
                        // asked to plug in the dongle instead of updating.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            _content_FWUpdate.Text = TryFindResource("T_String_DevicePlugDongle") as string;
                            grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                            Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                            Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                            Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                            Button_Install_LiveUpdate.Visibility = Visibility.Hidden;
                            UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                            bShow = false;
                        }));
                    }
                    else
                    {
                        // No dongle is attached and no update is needed, so the page opens.
                        // Version is set from OldVersion, which here still holds the mouse
                        // version.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            if (DataCenter._VERSA300Elite_MLG == null)
                            {
                                DataCenter._VERSA300Elite_MLG = new UC_VERSA300Elite_MLG();
                            }
                            Device_Mouse_VERSA300Elite_MLG.Version = OldVersion;
                            UserControl_DevicePage = DataCenter._VERSA300Elite_MLG;
                            MouseType_temp = MouseType;
                            bShow = true;
                        }));
                    }
                }

                // Unlike the other handlers, bShow is tested inside the UI-thread call, after
                // every branch has finished setting it.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    if (bShow)
                    {
                        Canvas_Main.Children.Clear();
                        Canvas_Main.Children.Add(UserControl_DevicePage);
                        grid_pop_window.Visibility = System.Windows.Visibility.Visible;
                        UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                    }
                }));
            }
            catch (Exception ex)
            {
                // Errors here are logged under the tag Mouse_Click_event_VERSA300Elite_Mouse.
                ErrorLogMessagePrint("Mouse_Click_event_VERSA300Elite_Mouse", ex);
            }
            Thread_Mouse.Abort();
            // Of the four handlers here, only this one sets Thread_Mouse to null after aborting
            // it.
            Thread_Mouse = null;

        }

        /// <summary>
        /// For the VERSA 300 Elite MLG opened from the dongle card. It stops when the _1 ID is
        /// present. Otherwise it queries the dongle, rejects two reply patterns, and reads a second
        /// version through the dongle after a 0x0F 0x20 / 0x0F 0x29 exchange. It opens the page
        /// only when neither version check reports an update.
        /// </summary>
        private void Mouse_Click_event_VERSA300Elite_MLG_Dongle()
        {
            try
            {
                // With the _1 ID present, the method only shows the
                // T_String_DeviceWConnectMouseIncludeCable message and never opens the dongle.
                if (HID_Basic.IsDeviceConnect(Device_Mouse_VERSA300Elite_MLG.VID_VERSA300EliteWD_1, Device_Mouse_VERSA300Elite_MLG.PID_VERSA300EliteWD_1, 0, 0) == 1)
                {
                    //WCONNECT模式
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                        _content_FWUpdate.Text = TryFindResource("T_String_DeviceWConnectMouseIncludeCable") as string;
                        grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                        Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                        Button_Install_LiveUpdate.Visibility = Visibility.Hidden;
                        bShow = false;
                    }));
                }
                else
                {
                    //Dongle連線
                    bShow = false;

                    // Opens the dongle with the same open arguments that the mouse handler uses
                    // for it.
                    IntPtr deviceHandle = HID_Basic.openMyDevice_Read(Device_Mouse_VERSA300Elite_MLG.VID_VERSA300EliteWD, Device_Mouse_VERSA300Elite_MLG.PID_VERSA300EliteWD, 1, 0, 1);
                    byte[] HIDCommand_Tx = new byte[65];
                    byte[] HIDCommand_Rx = new byte[65];

                    System.Array.Clear(HIDCommand_Tx, 0, 65);
                    System.Array.Clear(HIDCommand_Rx, 0, 65);

                    HIDCommand_Tx[1] = 0x0F;
                    HIDCommand_Tx[2] = 0x29;

                    // This command carries an all-zero payload and is sent before the version
                    // query.
                    HID_Basic.WriteDeviceOutput(deviceHandle, HIDCommand_Tx, 65);
                    HID_Basic.ReadDeviceInput(deviceHandle, HIDCommand_Rx, 65);//清掉傳送結果
                    Thread.Sleep(10);

                    System.Array.Clear(HIDCommand_Tx, 0, 65);
                    System.Array.Clear(HIDCommand_Rx, 0, 65);

                    HIDCommand_Tx[1] = 0x12;
                    HIDCommand_Tx[2] = 0x20;

                    // Unlike the mouse handler, there is no echo-wait loop here, so the first
                    // reply is parsed as it is.
                    HID_Basic.WriteDeviceOutput(deviceHandle, HIDCommand_Tx, 65);
                    HID_Basic.ReadDeviceInput(deviceHandle, HIDCommand_Rx, 65);
                    Thread.Sleep(10);

                    // Captured before any validation. MouseOldVersion_Temp keeps this first
                    // reading because OldVersion is overwritten further down.
                    OldVersion = Convert.ToChar(HIDCommand_Rx[0x0B]).ToString() + "." + Convert.ToChar(HIDCommand_Rx[0x0F]) + Convert.ToChar(HIDCommand_Rx[0x17]);
                    string MouseOldVersion_Temp = OldVersion;

                    // Two reply patterns are rejected before any version check. A first byte equal
                    // to WM_INPUT with 170 in byte 1 gives the check-device popup. Zeros at every
                    // tested position give the T_String_DeviceWConnectMouseIncludeCable popup.
                    if ((HIDCommand_Rx[0x00] == WM_INPUT) && (HIDCommand_Rx[1] == 170))
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                            _content_FWUpdate.Text = TryFindResource("T_String_CheckDeviceStatus") as string;
                            grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                            Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                            Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                            Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                            Button_Install_LiveUpdate.Visibility = Visibility.Hidden;
                            bShow = false;
                            DataCenter._MainWindow.ProgramLogMessagePrint("GM51W DisConnect");
                        }));
                    }
                    else if ((HIDCommand_Rx[0x00] == 0x00) && (HIDCommand_Rx[1] == 0x00) &&
                        (HIDCommand_Rx[0x0B] == 0x00) && (HIDCommand_Rx[0x0F] == 0x00) && (HIDCommand_Rx[0x17] == 0x00))
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                            _content_FWUpdate.Text = TryFindResource("T_String_DeviceWConnectMouseIncludeCable") as string;
                            grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                            Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                            Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                            Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                            Button_Install_LiveUpdate.Visibility = Visibility.Hidden;
                            bShow = false;
                        }));
                    }
                    else
                    {
                        // The dongle verdict is copied to DongleNeedUpdate because the mouse check
                        // below overwrites NeedUpdate.
                        DevectNewVersion("VERSA300Elite_MLG_Dongle", 0x02);
                        bool DongleNeedUpdate = NeedUpdate;

                        System.Array.Clear(HIDCommand_Tx, 0, 65);
                        System.Array.Clear(HIDCommand_Rx, 0, 65);

                        //HID Command
                        HIDCommand_Tx[1] = 0x0F;
                        HIDCommand_Tx[2] = 0x20;

                        HID_Basic.WriteDeviceOutput(deviceHandle, HIDCommand_Tx, 65);
                        HID_Basic.ReadDeviceInput(deviceHandle, HIDCommand_Rx, 65);
                        Thread.Sleep(10);

                        int HIDCommandCnt_1 = 0;

                        // Waits for 0x0F 0x20 to be echoed. Here the counter is incremented before
                        // the test, so there are at most 100 resends at 10 ms each, about 1 s. The
                        // loop then ends with whatever reply came last.
                        while ((HIDCommand_Rx[1] != 0x0F) || (HIDCommand_Rx[2] != 0x20))
                        {
                            Array.Clear(HIDCommand_Tx, 0, 65);

                            HIDCommand_Tx[1] = 0x0F;
                            HIDCommand_Tx[2] = 0x20;

                            HID_Basic.WriteDeviceOutput(deviceHandle, HIDCommand_Tx, 65);
                            HID_Basic.ReadDeviceInput(deviceHandle, HIDCommand_Rx, 65);
                            Thread.Sleep(10);
                            HIDCommandCnt_1++;
                            if (HIDCommandCnt_1 >= 100)
                            {
                                break;
                            }
                        }

                        // Bytes 5 to 8 of that reply are kept and sent back in the same positions
                        // of the next 0x0F 0x29 command.
                        byte CheckSum_HW0 = HIDCommand_Rx[5];
                        byte CheckSum_HW1 = HIDCommand_Rx[6];
                        byte CheckSum_HW2 = HIDCommand_Rx[7];
                        byte CheckSum_HW3 = HIDCommand_Rx[8];

                        // Four zero bytes are treated as an unreadable device. The check-device
                        // popup appears, the page stays closed, and the log records V300E
                        // DisConnect.
                        if ((CheckSum_HW0 == 0x00) && (CheckSum_HW1 == 0x00) && (CheckSum_HW2 == 0x00) && (CheckSum_HW3 == 0x00))
                        {//拔除zs主板後使用 會無法抓版號
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                                _content_FWUpdate.Text = TryFindResource("T_String_CheckDeviceStatus") as string;
                                grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                                Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                                Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                                Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                Button_Install_LiveUpdate.Visibility = Visibility.Hidden;
                                bShow = false;

                                DataCenter._MainWindow.ProgramLogMessagePrint("V300E DisConnect");
                            }));
                        }
                        else
                        {

                            System.Array.Clear(HIDCommand_Tx, 0, 65);
                            System.Array.Clear(HIDCommand_Rx, 0, 65);

                            //HID Command
                            HIDCommand_Tx[1] = 0x0F;
                            HIDCommand_Tx[2] = 0x29;

                            HIDCommand_Tx[5] = CheckSum_HW0;
                            HIDCommand_Tx[6] = CheckSum_HW1;
                            HIDCommand_Tx[7] = CheckSum_HW2;
                            HIDCommand_Tx[8] = CheckSum_HW3;

                            HID_Basic.WriteDeviceOutput(deviceHandle, HIDCommand_Tx, 65);
                            // There is no sleep and no echo wait between these two exchanges. The
                            // second read overwrites the reply to the first.
                            HID_Basic.ReadDeviceInput(deviceHandle, HIDCommand_Rx, 65);

                            System.Array.Clear(HIDCommand_Tx, 0, 65);

                            //HID Command
                            HIDCommand_Tx[1] = 0x12;
                            HIDCommand_Tx[2] = 0x20;

                            HID_Basic.WriteDeviceOutput(deviceHandle, HIDCommand_Tx, 65);
                            HID_Basic.ReadDeviceInput(deviceHandle, HIDCommand_Rx, 65);


                            // This second version, read through the dongle after the 0x0F 0x29
                            // exchange, is the one the mouse check compares.
                            OldVersion = Convert.ToChar(HIDCommand_Rx[0x0B]).ToString() + "." + Convert.ToChar(HIDCommand_Rx[0x0F]) + Convert.ToChar(HIDCommand_Rx[0x17]);

                            DevectNewVersion("VERSA300Elite_MLG_Mouse", 0x02);

                            // If either check reports an update, the
                            // T_String_DeviceWConnectMouseIncludeCable popup is shown instead of
                            // starting an update from here.
                            if (NeedUpdate || DongleNeedUpdate)
                            {
                                this.Dispatcher.Invoke(new Action(() =>
                                {
                                    UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                                    _content_FWUpdate.Text = TryFindResource("T_String_DeviceWConnectMouseIncludeCable") as string;
                                    grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                                    Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                                    Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                                    Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                    Button_Install_LiveUpdate.Visibility = Visibility.Hidden;
                                    bShow = false;
                                }));
                            }
                            else
                            {
                                // bShow is set on this thread before the UI call. Version receives
                                // the first reading saved in MouseOldVersion_Temp, not the later
                                // one in OldVersion.
                                bShow = true;
                                Device_Mouse_VERSA300Elite_MLG.Version = MouseOldVersion_Temp;

                                this.Dispatcher.Invoke(new Action(() =>
                                {
                                    if (DataCenter._VERSA300Elite_MLG == null)
                                    {
                                        DataCenter._VERSA300Elite_MLG = new UC_VERSA300Elite_MLG();
                                    }
                                    UserControl_DevicePage = DataCenter._VERSA300Elite_MLG;
                                    MouseType_temp = MouseType;
                                }));
                            }
                        }
                    }
                }

                if (bShow)
                {
                    // The cached page replaces Canvas_Main's content only when the earlier
                    // branches left bShow true.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        Canvas_Main.Children.Clear();
                        Canvas_Main.Children.Add(UserControl_DevicePage);
                        grid_pop_window.Visibility = System.Windows.Visibility.Visible;
                        UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                    }));
                }
            }
            catch (Exception ex)
            {
                ErrorLogMessagePrint("Mouse_Click_event_VERSA300Elite_MLG_Dongle", ex);
            }
            Thread_Mouse.Abort();
        }
    }
}
