/*
 * Runs the firmware-update flow and a few device hooks for the main window. FWUpdate records the
 * device in bUpdateDevice and sets up the update popup. The Illumination methods then write the
 * shared DataCenter command buffers (CMD_ExeZip, CMD_UpdateFW), send them through C_Client, and
 * poll until the updater process is gone. After that they delete FWUpdateFolder and reset
 * bUpdateDevice and bUpdate on the UI thread. These methods block with Thread.Sleep and route
 * every UI change through Dispatcher.Invoke, so they must run on a worker thread. Each buffer must
 * be filled before its send or thread start.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using CS_CommonAPI;

namespace UC_Gaming_Gear
{
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Asks the WinINet connection check whether any connection exists and returns only its
        /// boolean result.
        /// </summary>
        internal static bool GetNetworkStatus()
        {
            // Starts at zero; the flags the call writes back are never read.
            uint flag = new uint();
            return InternetGetConnectedState(ref flag, 0);
        }


        #region MysticLight
        /// <summary>
        /// Builds the Mystic Light sync message: the first two bytes of Type stay as the header and
        /// the UTF-8 bytes of Device follow them.
        /// </summary>
        public void SetMysticLightSync(byte[] Type, string Device)
        {
            byte[] DeviceMsg = System.Text.Encoding.UTF8.GetBytes(Device);
            // The length becomes header plus text, so bytes of Type past index 1 are dropped or
            // overwritten. Example: Device "ABC" gives 2 + 3 = 5 bytes, with the text in bytes 2
            // to 4.
            Array.Resize<byte>(ref Type, 2 + DeviceMsg.Length);
            Array.Copy(DeviceMsg, 0, Type, 2, DeviceMsg.Length);
            C_Client.SendData(DataCenter.ComponentID, Type);
        }
        #endregion

        #region S3S4

        /// <summary>
        /// Re-initialises known devices found in DeviceList. The B905D fan device gets its fan
        /// curve reset. For GM08/DM07 mice the USB driver is reopened, and the saved DPI settings
        /// are resent or a driver install is requested.
        /// </summary>
        public void WndProc_S3S4()
        {
            // The branches are exclusive, so only the first matching device gets handled.
            if (DeviceList.Contains("VID_1462&PID_905D"))
            {
                Device_B905D.InitialFanCruve();
            }
            else if (DeviceList.Contains("VID_0DB0&PID_0D08") || DeviceList.Contains("VID_0DB0&PID_CD07"))
            {
                // Any exception in driver opening or file checks is discarded, so a failure here
                // leaves the mouse unconfigured without a log entry.
                try
                {
                    DataCenter._MainWindow.ProgramLogMessagePrint("S3/S4 - GM08/DM07");
                    // The open result is stored in HaveDriver so the rest of the mouse code can
                    // see whether the driver is available.
                    DataCenter._MainWindow.Device_Mouse_GM08.HaveDriver = DataCenter._MainWindow.Device_Mouse_GM08._OpenUsbDriver();
                    if (!DataCenter._MainWindow.Device_Mouse_GM08.HaveDriver)
                    {
                        // Without an open driver no DPI data is sent; the install command goes out
                        // instead.
                        C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GM08InatallDriver);
                    }
                    else if (DataCenter._MainWindow.Device_Mouse_GM08.HaveDriver)
                    {
                        // The path is plain string concatenation, e.g. GearPath + "GM08" +
                        // "\DPI_Data.txt" when MouseType is GM08, so GearPath must end with a
                        // separator.
                        if (File.Exists(GearPath + MouseType.ToString() + "\\DPI_Data.txt"))
                        {
                            // Runs on its own thread because Illumination_DPIAll sleeps for three
                            // seconds in total.
                            Thread Thread_IlluminationDPIAll = new Thread(Illumination_DPIAll);
                            Thread_IlluminationDPIAll.Start();
                        }
                    }
                }
                catch { }
            }
        }
        /// <summary>
        /// Resends the saved DPI data and then the DPI level for GM08 or DM07; any other MouseType
        /// sends nothing.
        /// </summary>
        private void Illumination_DPIAll()
        {
            switch (DataCenter._MainWindow.MouseType)
            {
                case EnumMouseType.GM08:
                    // The delays space the commands: two seconds before the data and one more
                    // before the level, so the level is applied after the data.
                    Thread.Sleep(2000);
                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GM08SetDPIData);
                    Thread.Sleep(1000);
                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GM08SetDPILevel);
                    break;
                case EnumMouseType.DM07:
                    Thread.Sleep(2000);
                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_DM07SetDPIData);
                    Thread.Sleep(1000);
                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_DM07SetDPILevel);
                    break;
            }
        }
        #endregion

        #region 按鈕事件
        //拖拉視窗
        private void ThumbTop_Move(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // SingleOrDefault requires exactly one active window: with none it yields null, and
            // with more than one it throws.
            Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive).DragMove();
        }

        //彈跳視窗_結果
        private void Grid_PopMessage_Button_Close_Click(object sender, RoutedEventArgs e)
        {
            // Hidden keeps the popup's layout space, unlike Collapsed.
            grid_PopMessage.Visibility = Visibility.Hidden;
        }
        #endregion

        /// <summary>
        /// Marshals to the UI thread and opens the firmware popup for Device. Wireless
        /// VERSA/STRIKEPRO names, combined "Mouse/Dongle" names and LiveUpdate get the live-update
        /// install button. Every other name gets the regular install button.
        /// </summary>
        private void FWUpdate(string Device)
        {
            switch (Device)
            {
                // Combined entries such as "A/B" are matched as whole strings, so a new pairing
                // needs its own case here.
                case "VERSA300Elite_Mouse":
                case "VERSA300Elite_Dongle":
                case "VERSA300Elite_Mouse/VERSA300Elite_Dongle":
                case "VERSA300Elite_MLG_Mouse":
                case "VERSAPRO_WIRELESS_Mouse":
                case "VERSA300Elite_MLG_Dongle":
                case "VERSAPRO_WIRELESS_Dongle":
                case "VERSA300Elite_MLG_Mouse/VERSA300Elite_MLG_Dongle":
                case "VERSAPRO_WIRELESS_Mouse/VERSAPRO_WIRELESS_Dongle":
                case "STRIKEPRO_Keyboard":
                case "STRIKEPRO_Dongle":
                case "STRIKEPRO_Keyboard/STRIKEPRO_Dongle":
                    // Invoke is synchronous, so the caller continues only after the popup state is
                    // set.
                    this.Dispatcher.Invoke(() =>
                    {
                        ProgramLogMessagePrint(" Detect New FW - " + Device);
                        // bUpdateDevice is the device that the later Illumination step and the
                        // success handler act on; it stays set until an update finishes.
                        bShow = false;
                        bUpdateDevice = Device;
                        _content_FWUpdate.Text = this.TryFindResource("T_FWNeedUpdate") as string;
                        _content_FWUpdate.Visibility = Visibility.Visible;
                        grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                        Button_Replug_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Close_FWUpdate.Visibility = Visibility.Visible;
                        Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                        UI_Popup_LoadImage.Visibility = Visibility.Hidden;

                        // The live-update button replaces the regular install button for these
                        // devices.
                        Button_Install_LiveUpdate.Visibility = Visibility.Visible;
                        GamePad_Update_Hint.Visibility = Visibility.Hidden;
                        // The gamepad hint is hidden and moved to row 1 in every branch.
                        Grid.SetRow(GamePad_Update_Hint, 1);
                    });
                    break;
                // Gives the same popup layout as the device list above, with only the live-update
                // button offered.
                case "LiveUpdate":
                    this.Dispatcher.Invoke(() =>
                    {
                        ProgramLogMessagePrint(" Detect New FW - " + Device);
                        bShow = false;
                        bUpdateDevice = Device;
                        _content_FWUpdate.Text = this.TryFindResource("T_FWNeedUpdate") as string;
                        _content_FWUpdate.Visibility = Visibility.Visible;
                        grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                        Button_Replug_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Close_FWUpdate.Visibility = Visibility.Visible;
                        Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                        UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                        Button_Install_LiveUpdate.Visibility = Visibility.Visible;
                        GamePad_Update_Hint.Visibility = Visibility.Hidden;
                        Grid.SetRow(GamePad_Update_Hint, 1);
                    });
                    break;
                // Any other device, including an empty or unknown name, gets the regular install
                // button.
                default:
                    this.Dispatcher.Invoke(() =>
                    {
                        ProgramLogMessagePrint(" Detect New FW - " + Device);
                        bShow = false;
                        bUpdateDevice = Device;
                        _content_FWUpdate.Text = this.TryFindResource("T_FWNeedUpdate") as string;
                        _content_FWUpdate.Visibility = Visibility.Visible;
                        grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                        Button_Replug_FWUpdate.Visibility = Visibility.Hidden;
                        Button_Close_FWUpdate.Visibility = Visibility.Visible;
                        // This is the only branch where the regular install button is shown.
                        Button_Install_FWUpdate.Visibility = Visibility.Visible;
                        UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                        Button_Install_LiveUpdate.Visibility = Visibility.Hidden;
                        GamePad_Update_Hint.Visibility = Visibility.Hidden;
                        Grid.SetRow(GamePad_Update_Hint, 1);
                    });
                    break;
            }

        }

        #region 更新後的動作
        /// <summary>
        /// Runs one single-device update. It waits for the package, sends the update command,
        /// blocks until the GGDFWUpdate process has exited, and shows the result. It then removes
        /// FWUpdateFolder.
        /// </summary>
        private void Illumination()
        {
            // The five-second pause comes before the package check.
            Thread.Sleep(5000);
            // Waits up to 60 seconds for all three package files. On a timeout the update is
            // abandoned and the popup offers a replug.
            if (!MsiUpdateFilesReady("Illumination"))
            {
                return;
            }
            // CMD_UpdateFW is sent as it currently stands; this method does not rebuild it.
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_UpdateFW);
            // The pause gives the updater time to start before the poll below checks for it by
            // name.
            Thread.Sleep(1000);
            // Polls every 100 ms until no process with this name is running; there is no time
            // limit.
            while (System.Diagnostics.Process.GetProcessesByName("GGDFWUpdate").Length != 0)
            {
                Thread.Sleep(100);
            }
            this.Dispatcher.Invoke(() =>
            {
                // The listed devices keep bUpdateDevice and bUpdate set and show a replug prompt.
                // Every other device has its state cleared and triggers a USB rescan.
                switch (bUpdateDevice)
                {
                    case "GH50":
                    case "GM60":
                    case "GM70_TI":
                    case "GM70_TIWL":
                    case "GM70_ND":
                    case "GM70_NDWL":
                        _content_FWUpdate.Text = this.TryFindResource("T_FWUpdateComplete_Replug") as string;
                        // bMessage marks that a replug is still pending for these devices.
                        bMessage = true;
                        break;
                    default:
                        // Clearing bUpdateDevice and bUpdate before the rescan lets
                        // DetectAllUsbDevice treat the device as no longer updating.
                        bUpdateDevice = "";
                        bUpdate = false;
                        _content_FWUpdate.Text = this.TryFindResource("T_FWUpdateComplete") as string;

                        DetectAllUsbDevice();
                        break;
                }
                // Both outcomes end with only the replug button visible.
                Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                Button_Install_LiveUpdate.Visibility = Visibility.Hidden;
            });
            // The folder is removed five seconds after the result is shown, and removal failures
            // are only logged.
            Thread.Sleep(5000);
            try
            {
                if (Directory.Exists(FWUpdateFolder))
                {
                    // Recursive delete, so the unpacked package and any subfolders are removed
                    // together.
                    Directory.Delete(FWUpdateFolder, true);
                }
            }
            catch (Exception ex)
            {
                ErrorLogMessagePrint("刪除Update資料夾", ex);
            }
        }

        /// <summary>
        /// Updates the GM31W mouse and then its dongle in two stages that use the same buffers.
        /// Each stage rewrites CMD_ExeZip and starts Thread_ExeZip to send it. It then rewrites
        /// CMD_UpdateFW, waits for the package, sends the update and waits for GGDFWUpdate to exit.
        /// If the package check fails in either stage, the method returns without showing the
        /// success text.
        /// </summary>
        private void Illumination_GM31W_Both()
        {
            // Both starting arrays are replaced below before use; their sizes do not matter.
            byte[] InQ = new byte[4];
            byte[] DeviceMsgQ = new byte[6];
            #region 滑鼠
            // The ID is sent as its six UTF-8 characters, not as a number.
            DeviceMsgQ = System.Text.Encoding.UTF8.GetBytes("0x0D3B");
            // The enum name "GM31W_Mouse" has 11 characters, so CMD_ExeZip becomes 3 + 11 = 14
            // bytes. The name fills bytes 3 to 13 exactly, so no old bytes remain.
            InQ = new byte[EnumMouseType.GM31W_Mouse.ToString().Length];
            // Resizing keeps bytes 0 to 2, so the existing command header in bytes 0 and 1 is
            // preserved.
            Array.Resize<byte>(ref DataCenter.CMD_ExeZip, 3 + InQ.Length);
            InQ = System.Text.Encoding.UTF8.GetBytes("GM31W_Mouse");
            Array.Copy(InQ, 0, DataCenter.CMD_ExeZip, 3, InQ.Length);
            // Byte 2 is a language flag: 1 when the system default language ID is 0x0804, 0 for
            // any other.
            if (Define_Dll.GetSystemDefaultLangID() == 0x0804)
            {
                DataCenter.CMD_ExeZip[2] = 0x01;
            }
            else
            {
                DataCenter.CMD_ExeZip[2] = 0x00;
            }
            // CMD_ExeZip must be complete before Start, because the thread reads the shared field
            // when it sends.
            Thread_ExeZip = new Thread(Illumination_ExeZip);
            Thread_ExeZip.Start();
            // The two-byte header is kept and the six-character ID follows, giving 8 bytes.
            Array.Resize<byte>(ref DataCenter.CMD_UpdateFW, 2 + DeviceMsgQ.Length);
            Array.Copy(DeviceMsgQ, 0, DataCenter.CMD_UpdateFW, 2, DeviceMsgQ.Length);

            // Gives the package request time to produce the files before they are checked.
            Thread.Sleep(5000);

            // On failure the dongle stage and the success text are both skipped.
            if (!MsiUpdateFilesReady("Illumination_GM31W_Both (mouse)"))
            {
                return;
            }
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_UpdateFW);
            Thread.Sleep(1000);
            // Polls every 100 ms with no time limit; the next stage waits for this process to
            // exit.
            while (System.Diagnostics.Process.GetProcessesByName("GGDFWUpdate").Length != 0)
            {
                Thread.Sleep(100);
            }

            // A further five-second wait before the folder is deleted, so the dongle stage starts
            // with no leftover package.
            Thread.Sleep(5000);
            try
            {
                if (Directory.Exists(FWUpdateFolder))
                {
                    Directory.Delete(FWUpdateFolder, true);
                }
            }
            catch (Exception ex)
            {
                ErrorLogMessagePrint("刪除Update資料夾", ex);
            }
            #endregion

            #region 發射器
            // The dongle stage repeats the mouse stage with the dongle ID and name.
            DeviceMsgQ = System.Text.Encoding.UTF8.GetBytes("0x0D3C");
            // "GM31W_Dongle" has 12 characters, giving a 15-byte CMD_ExeZip.
            InQ = new byte[EnumMouseType.GM31W_Dongle.ToString().Length];
            Array.Resize<byte>(ref DataCenter.CMD_ExeZip, 3 + InQ.Length);
            InQ = System.Text.Encoding.UTF8.GetBytes("GM31W_Dongle");
            Array.Copy(InQ, 0, DataCenter.CMD_ExeZip, 3, InQ.Length);
            if (Define_Dll.GetSystemDefaultLangID() == 0x0804)
            {
                DataCenter.CMD_ExeZip[2] = 0x01;
            }
            else
            {
                DataCenter.CMD_ExeZip[2] = 0x00;
            }
            // Stops the mouse-stage sender thread if it is still running before a new one is
            // started for the dongle.
            Thread_ExeZip.Abort();
            Thread_ExeZip = new Thread(Illumination_ExeZip);
            Thread_ExeZip.Start();
            Array.Resize<byte>(ref DataCenter.CMD_UpdateFW, 2 + DeviceMsgQ.Length);
            Array.Copy(DeviceMsgQ, 0, DataCenter.CMD_UpdateFW, 2, DeviceMsgQ.Length);

            Thread.Sleep(5000);

            // A timeout here returns after the mouse is already updated, with no success text.
            if (!MsiUpdateFilesReady("Illumination_GM31W_Both (dongle)"))
            {
                return;
            }
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_UpdateFW);
            Thread.Sleep(1000);
            while (System.Diagnostics.Process.GetProcessesByName("GGDFWUpdate").Length != 0)
            {
                Thread.Sleep(100);
            }

            Thread.Sleep(5000);
            try
            {
                if (Directory.Exists(FWUpdateFolder))
                {
                    Directory.Delete(FWUpdateFolder, true);
                }
            }
            catch (Exception ex)
            {
                ErrorLogMessagePrint("刪除Update資料夾", ex);
            }
            #endregion

            // The success text is shown only after both stages finish. A failed flash in either
            // stage does not change this message.
            this.Dispatcher.Invoke(() =>
            {
                // Runs only after both stages pass; it resets the update state and rescans USB
                // devices.
                bUpdateDevice = "";
                bUpdate = false;
                _content_FWUpdate.Text = this.TryFindResource("T_String_FWUpdateSuccessful") as string;
                DetectAllUsbDevice();
                Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                Button_Install_LiveUpdate.Visibility = Visibility.Hidden;
            });
        }

        /// <summary>
        /// Same two-stage flow as the GM31W method, with GM51W IDs and separate updater process
        /// names for each stage. After the mouse stage it waits nine seconds before the dongle
        /// stage starts.
        /// </summary>
        private void Illumination_GM51W_Both()
        {
            byte[] InQ = new byte[4];
            byte[] DeviceMsgQ = new byte[6];
            #region 滑鼠
            DeviceMsgQ = System.Text.Encoding.UTF8.GetBytes("0x0D5B");
            // The GM31W_Mouse name is used only for its length of 11, which matches "GM51W_Mouse",
            // giving 14 bytes.
            InQ = new byte[EnumMouseType.GM31W_Mouse.ToString().Length];
            Array.Resize<byte>(ref DataCenter.CMD_ExeZip, 3 + InQ.Length);
            InQ = System.Text.Encoding.UTF8.GetBytes("GM51W_Mouse");
            Array.Copy(InQ, 0, DataCenter.CMD_ExeZip, 3, InQ.Length);
            if (Define_Dll.GetSystemDefaultLangID() == 0x0804)
            {
                DataCenter.CMD_ExeZip[2] = 0x01;
            }
            else
            {
                DataCenter.CMD_ExeZip[2] = 0x00;
            }
            Thread_ExeZip = new Thread(Illumination_ExeZip);
            Thread_ExeZip.Start();
            Array.Resize<byte>(ref DataCenter.CMD_UpdateFW, 2 + DeviceMsgQ.Length);
            Array.Copy(DeviceMsgQ, 0, DataCenter.CMD_UpdateFW, 2, DeviceMsgQ.Length);

            Thread.Sleep(5000);

            if (!MsiUpdateFilesReady("Illumination_GM51W_Both (mouse)"))
            {
                return;
            }
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_UpdateFW);
            Thread.Sleep(1000);
            // The mouse stage waits for its own updater process name rather than GGDFWUpdate.
            while (System.Diagnostics.Process.GetProcessesByName("GM51WUpdate_Mouse").Length != 0)
            {
                Thread.Sleep(100);
            }
            // Unlike the GM31W flow, the folder is deleted right after the updater exits, with no
            // pause first.
            try
            {
                if (Directory.Exists(FWUpdateFolder))
                {
                    Directory.Delete(FWUpdateFolder, true);
                }
            }
            catch (Exception ex)
            {
                ErrorLogMessagePrint("刪除Update資料夾", ex);
            }
            #endregion
            // The nine-second gap between stages runs after the mouse folder has been removed.
            Thread.Sleep(9000);

            #region 發射器
            DeviceMsgQ = System.Text.Encoding.UTF8.GetBytes("0x0D5C");
            // "GM31W_Dongle" and "GM51W_Dongle" both have 12 characters, so CMD_ExeZip becomes 15
            // bytes.
            InQ = new byte[EnumMouseType.GM31W_Dongle.ToString().Length];
            Array.Resize<byte>(ref DataCenter.CMD_ExeZip, 3 + InQ.Length);
            InQ = System.Text.Encoding.UTF8.GetBytes("GM51W_Dongle");
            Array.Copy(InQ, 0, DataCenter.CMD_ExeZip, 3, InQ.Length);
            if (Define_Dll.GetSystemDefaultLangID() == 0x0804)
            {
                DataCenter.CMD_ExeZip[2] = 0x01;
            }
            else
            {
                DataCenter.CMD_ExeZip[2] = 0x00;
            }
            Thread_ExeZip.Abort();
            Thread_ExeZip = new Thread(Illumination_ExeZip);
            Thread_ExeZip.Start();
            Array.Resize<byte>(ref DataCenter.CMD_UpdateFW, 2 + DeviceMsgQ.Length);
            Array.Copy(DeviceMsgQ, 0, DataCenter.CMD_UpdateFW, 2, DeviceMsgQ.Length);

            Thread.Sleep(5000);

            if (!MsiUpdateFilesReady("Illumination_GM51W_Both (dongle)"))
            {
                return;
            }
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_UpdateFW);
            Thread.Sleep(1000);
            // Polls the dongle's own updater process name every 100 ms.
            while (System.Diagnostics.Process.GetProcessesByName("GM51WUpdate_Dongle").Length != 0)
            {
                Thread.Sleep(100);
            }

            Thread.Sleep(5000);
            try
            {
                if (Directory.Exists(FWUpdateFolder))
                {
                    Directory.Delete(FWUpdateFolder, true);
                }
            }
            catch (Exception ex)
            {
                ErrorLogMessagePrint("刪除Update資料夾", ex);
            }
            #endregion

            // Reached only when both stages pass their package checks.
            this.Dispatcher.Invoke(() =>
            {
                bUpdateDevice = "";
                bUpdate = false;
                _content_FWUpdate.Text = this.TryFindResource("T_String_FWUpdateSuccessful") as string;
                DetectAllUsbDevice();
                Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                Button_Install_LiveUpdate.Visibility = Visibility.Hidden;
            });
        }

        /// <summary>
        /// Two-stage update for the VERSA 300 Elite mouse and dongle. Both stages wait for
        /// GGDFWUpdate, and there is a nine-second gap between them.
        /// </summary>
        private void Illumination_VERSA300ELITE_Both()
        {
            byte[] InQ = new byte[8];
            byte[] DeviceMsgQ = new byte[6];
            #region 滑鼠
            DeviceMsgQ = System.Text.Encoding.UTF8.GetBytes("0x87CF");
            // "VERSA300Elite_Mouse" has 19 characters, so CMD_ExeZip becomes 22 bytes.
            InQ = new byte[EnumMouseType.VERSA300Elite_Mouse.ToString().Length];
            Array.Resize<byte>(ref DataCenter.CMD_ExeZip, 3 + InQ.Length);
            InQ = System.Text.Encoding.UTF8.GetBytes("VERSA300Elite_Mouse");
            Array.Copy(InQ, 0, DataCenter.CMD_ExeZip, 3, InQ.Length);
            if (Define_Dll.GetSystemDefaultLangID() == 0x0804)
            {
                DataCenter.CMD_ExeZip[2] = 0x01;
            }
            else
            {
                DataCenter.CMD_ExeZip[2] = 0x00;
            }
            Thread_ExeZip = new Thread(Illumination_ExeZip);
            Thread_ExeZip.Start();
            Array.Resize<byte>(ref DataCenter.CMD_UpdateFW, 2 + DeviceMsgQ.Length);
            Array.Copy(DeviceMsgQ, 0, DataCenter.CMD_UpdateFW, 2, DeviceMsgQ.Length);

            Thread.Sleep(5000);

            // A timeout ends the method before the dongle stage starts.
            if (!MsiUpdateFilesReady("Illumination_VERSA300ELITE_Both (mouse)"))
            {
                return;
            }
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_UpdateFW);
            Thread.Sleep(1000);
            while (System.Diagnostics.Process.GetProcessesByName("GGDFWUpdate").Length != 0)
            {
                Thread.Sleep(100);
            }
            try
            {
                if (Directory.Exists(FWUpdateFolder))
                {
                    Directory.Delete(FWUpdateFolder, true);
                }
            }
            catch (Exception ex)
            {
                ErrorLogMessagePrint("刪除Update資料夾", ex);
            }
            #endregion
            // Pause between the mouse and dongle stages, after the mouse package folder is
            // removed.
            Thread.Sleep(9000);

            #region 發射器
            DeviceMsgQ = System.Text.Encoding.UTF8.GetBytes("0x9E22");
            // "VERSA300Elite_Dongle" has 20 characters, so CMD_ExeZip becomes 23 bytes.
            InQ = new byte[EnumMouseType.VERSA300Elite_Dongle.ToString().Length];
            Array.Resize<byte>(ref DataCenter.CMD_ExeZip, 3 + InQ.Length);

            InQ = System.Text.Encoding.UTF8.GetBytes("VERSA300Elite_Dongle");
            Array.Copy(InQ, 0, DataCenter.CMD_ExeZip, 3, InQ.Length);
            if (Define_Dll.GetSystemDefaultLangID() == 0x0804)
            {
                DataCenter.CMD_ExeZip[2] = 0x01;
            }
            else
            {
                DataCenter.CMD_ExeZip[2] = 0x00;
            }
            // Stops the mouse-stage sender thread if it is still running before the dongle
            // request.
            Thread_ExeZip.Abort();
            Thread_ExeZip = new Thread(Illumination_ExeZip);
            Thread_ExeZip.Start();
            Array.Resize<byte>(ref DataCenter.CMD_UpdateFW, 2 + DeviceMsgQ.Length);
            Array.Copy(DeviceMsgQ, 0, DataCenter.CMD_UpdateFW, 2, DeviceMsgQ.Length);

            Thread.Sleep(5000);

            if (!MsiUpdateFilesReady("Illumination_VERSA300ELITE_Both (dongle)"))
            {
                return;
            }
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_UpdateFW);
            Thread.Sleep(1000);
            while (System.Diagnostics.Process.GetProcessesByName("GGDFWUpdate").Length != 0)
            {
                Thread.Sleep(100);
            }

            Thread.Sleep(5000);
            try
            {
                if (Directory.Exists(FWUpdateFolder))
                {
                    Directory.Delete(FWUpdateFolder, true);
                }
            }
            catch (Exception ex)
            {
                ErrorLogMessagePrint("刪除Update資料夾", ex);
            }
            #endregion
            // Reset and rescan happen only after both stages pass their package checks.
            this.Dispatcher.Invoke(() =>
            {
                bUpdateDevice = "";
                bUpdate = false;
                _content_FWUpdate.Text = this.TryFindResource("T_String_FWUpdateSuccessful") as string;

                DetectAllUsbDevice();
                Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                Button_Install_LiveUpdate.Visibility = Visibility.Hidden;
            });
        }
        /// <summary>
        /// Two-stage update for the STRIKE PRO keyboard and its dongle, each waiting for its own
        /// updater process name.
        /// </summary>
        private void Illumination_Strike_Both()
        {
            // bUpdateDevice must not be null here, because its Length is read; this first array is
            // replaced below.
            byte[] InQ = new byte[bUpdateDevice.Length];
            byte[] DeviceMsgQ = new byte[6];
            #region 鍵盤
            DeviceMsgQ = System.Text.Encoding.UTF8.GetBytes("0xB231");
            // "STRIKEPRO_Keyboard" has 18 characters, so CMD_ExeZip becomes 21 bytes.
            InQ = new byte[EnumKeyboardType.STRIKEPRO_Keyboard.ToString().Length];
            Array.Resize<byte>(ref DataCenter.CMD_ExeZip, 3 + InQ.Length);
            InQ = System.Text.Encoding.UTF8.GetBytes("STRIKEPRO_Keyboard");
            Array.Copy(InQ, 0, DataCenter.CMD_ExeZip, 3, InQ.Length);
            if (Define_Dll.GetSystemDefaultLangID() == 0x0804)
            {
                DataCenter.CMD_ExeZip[2] = 0x01;
            }
            else
            {
                DataCenter.CMD_ExeZip[2] = 0x00;
            }
            Thread_ExeZip = new Thread(Illumination_ExeZip);
            Thread_ExeZip.Start();
            Array.Resize<byte>(ref DataCenter.CMD_UpdateFW, 2 + DeviceMsgQ.Length);
            Array.Copy(DeviceMsgQ, 0, DataCenter.CMD_UpdateFW, 2, DeviceMsgQ.Length);

            Thread.Sleep(5000);

            if (!MsiUpdateFilesReady("Illumination_Strike_Both (keyboard)"))
            {
                return;
            }
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_UpdateFW);
            Thread.Sleep(1000);
            // Polls the keyboard updater's process name every 100 ms with no time limit.
            while (System.Diagnostics.Process.GetProcessesByName("StrikeUpdate_Keyboard").Length != 0)
            {
                Thread.Sleep(100);
            }
            try
            {
                if (Directory.Exists(FWUpdateFolder))
                {
                    Directory.Delete(FWUpdateFolder, true);
                }
            }
            catch (Exception ex)
            {
                ErrorLogMessagePrint("刪除Update資料夾", ex);
            }
            #endregion
            // Nine-second gap before the dongle stage.
            Thread.Sleep(9000);

            #region 發射器
            DeviceMsgQ = System.Text.Encoding.UTF8.GetBytes("0x1620");
            // "STRIKEPRO_Dongle" has 16 characters, so CMD_ExeZip becomes 19 bytes.
            InQ = new byte[EnumKeyboardType.STRIKEPRO_Dongle.ToString().Length];
            Array.Resize<byte>(ref DataCenter.CMD_ExeZip, 3 + InQ.Length);

            InQ = System.Text.Encoding.UTF8.GetBytes("STRIKEPRO_Dongle");
            Array.Copy(InQ, 0, DataCenter.CMD_ExeZip, 3, InQ.Length);
            if (Define_Dll.GetSystemDefaultLangID() == 0x0804)
            {
                DataCenter.CMD_ExeZip[2] = 0x01;
            }
            else
            {
                DataCenter.CMD_ExeZip[2] = 0x00;
            }
            // Stops the keyboard-stage sender thread if it is still running.
            Thread_ExeZip.Abort();
            Thread_ExeZip = new Thread(Illumination_ExeZip);
            Thread_ExeZip.Start();
            Array.Resize<byte>(ref DataCenter.CMD_UpdateFW, 2 + DeviceMsgQ.Length);
            Array.Copy(DeviceMsgQ, 0, DataCenter.CMD_UpdateFW, 2, DeviceMsgQ.Length);

            Thread.Sleep(5000);

            if (!MsiUpdateFilesReady("Illumination_Strike_Both (dongle)"))
            {
                return;
            }
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_UpdateFW);
            Thread.Sleep(1000);
            // Polls the dongle updater's process name every 100 ms.
            while (System.Diagnostics.Process.GetProcessesByName("StrikeUpdate_Dongle").Length != 0)
            {
                Thread.Sleep(100);
            }

            Thread.Sleep(5000);
            try
            {
                if (Directory.Exists(FWUpdateFolder))
                {
                    Directory.Delete(FWUpdateFolder, true);
                }
            }
            catch (Exception ex)
            {
                ErrorLogMessagePrint("刪除Update資料夾", ex);
            }
            #endregion

            // Reached only when both stages pass their package checks.
            this.Dispatcher.Invoke(() =>
            {
                bUpdateDevice = "";
                bUpdate = false;
                _content_FWUpdate.Text = this.TryFindResource("T_String_FWUpdateSuccessful") as string;

                DetectAllUsbDevice();
                Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                Button_Install_LiveUpdate.Visibility = Visibility.Hidden;
            });
        }


        /// <summary>
        /// Updates the B922 device with its own popup controls. It waits for the package, sends the
        /// update and waits for GGDFWUpdate to exit. It then reports the language and version
        /// values back through CMD_SetVersionB922. Any exception is logged, not rethrown.
        /// </summary>
        private void Illumination_B922()
        {
            try
            {
                Thread.Sleep(5000);
                // Waits for MsiHid.dll in the package with a 60000 ms limit; a false result
                // abandons the update.
                if (!WaitForUpdateFiles("MsiHid.dll", 60000))
                {
                    ProgramLogMessagePrint("Illumination_B922: update files timeout.");
                    // On timeout the update state is cleared and only the close button is offered,
                    // with a check-device message.
                    this.Dispatcher.Invoke(() =>
                    {
                        bUpdateDevice = "";
                        bUpdate = false;
                        _content_B922FWUpdate.Text = this.TryFindResource("T_String_CheckDeviceStatus") as string;
                        Button_Close_B922FWUpdate.Visibility = Visibility.Visible;
                    });
                    return;
                }
                // CMD_UpdateFW is sent as already prepared; this method does not rebuild it.
                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_UpdateFW);
                // A longer two-second pause than the other flows before polling for the updater
                // process.
                Thread.Sleep(2000);
                while (System.Diagnostics.Process.GetProcessesByName("GGDFWUpdate").Length != 0)
                {
                    Thread.Sleep(100);
                }
                this.Dispatcher.Invoke(() =>
                {
                    bUpdateDevice = "";
                    bUpdate = false;
                    _content_B922FWUpdate.Text = this.TryFindResource("T_FWUpdateComplete") as string;
                    DetectAllUsbDevice();


                    // Clears UpdateByMainwindow before DevectNewVersion_B922, whose result feeds
                    // NewVersion and FlashNewVersion below.
                    UpdateByMainwindow = false;
                    DevectNewVersion_B922("B922", B922_Language);
                    ProgramLogMessagePrint("Set B922 FW : " + B922_Language + "," + NewVersion + "," + FlashNewVersion);
                    // The payload is the text "language,NewVersion,FlashNewVersion" in UTF-8.
                    byte[] Value = System.Text.Encoding.UTF8.GetBytes((B922_Language + "," + NewVersion + "," + FlashNewVersion));
                    byte[] combinedInit = new byte[DataCenter.CMD_SetVersionB922.Length + Value.Length];
                    // Concatenates the header and the payload. Example: a 2-byte header and
                    // "a,b,c" give 7 bytes, where i 0 to 1 copy the header and i 2 to 6 copy
                    // Value[i - 2].
                    for (int i = 0; i < combinedInit.Length; i++)
                    {
                        combinedInit[i] = (i < DataCenter.CMD_SetVersionB922.Length) ? DataCenter.CMD_SetVersionB922[i] : Value[i - DataCenter.CMD_SetVersionB922.Length];
                    }
                    // The send runs on the thread pool, so the UI thread inside this Invoke is not
                    // blocked by it; the array is fully built before capture.
                    System.Threading.Tasks.Task.Run(() =>
                    {
                        C_Client.SendData(DataCenter.ComponentID, combinedInit);
                    });
                    // The close button appears without waiting for the version send to finish.
                    Button_Close_B922FWUpdate.Visibility = Visibility.Visible;
                });
                // The package folder is removed five seconds after completion; a failure there is
                // logged under its own label.
                Thread.Sleep(5000);

                #region 刪除FW_Update Folder

                try
                {
                    if (Directory.Exists(FWUpdateFolder))
                    {
                        Directory.Delete(FWUpdateFolder, true);
                    }
                }
                catch (Exception ex)
                {
                    ErrorLogMessagePrint("Illumination_B922 - Delete B922 Update Folder", ex);
                }
                #endregion

                // The finish line is logged only when no exception escaped the steps above.
                ProgramLogMessagePrint("B922 FW Update Finish \n ------------------------------------------------------------------------------------------------------------------------------------ ");
            }
            catch (Exception ex)
            {
                // Catches failures from any step, including the UI updates, so the worker thread
                // ends without an unhandled exception.
                ErrorLogMessagePrint("Illumination_B922", ex);
            }


        }

        /// <summary>
        /// Thread body used by the two-stage updates: it sends CMD_ExeZip once, reading whatever
        /// the shared field holds at that moment.
        /// </summary>
        private void Illumination_ExeZip()
        {
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_ExeZip);
        }
        #endregion
    }
}
