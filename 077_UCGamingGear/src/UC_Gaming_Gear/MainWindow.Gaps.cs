using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using CS_CommonAPI;
using Microsoft.Win32;
using Timer = System.Windows.Forms.Timer;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// The main window's members that its other parts call and no file of this version holds.
    /// Those the older version of the page (src/UC_Dynamic) holds are taken from there; the others
    /// are written from their callers.
    /// </summary>
    public partial class MainWindow : System.Windows.Controls.UserControl
    {
        #region Taken from the older version of this window
        /// <summary>
        /// The version is requested from the client first. The registry values read below are
        /// expected to be filled in as a result.
        /// </summary>
        public void B922_Click(object sender, RoutedEventArgs e)
        {
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GetVersionB922);
            if (Device_TouchPanel_B922 == null)
                Device_TouchPanel_B922 = new Class_TouchPanel_B922();
            Grid_Gear_Description.Visibility = Visibility.Collapsed;
            bShow = true;
            DeviceType = EnumDeviceType.B922;
            // The counter must be reset before each read attempt. GetB922FWVersion stops after 10
            // attempts per click.
            GetB922FWVersion_Count = 0;
            // This blocks the UI thread for up to about 9 seconds, because a 1-second sleep
            // follows each empty read.
            GetB922FWVersion();
            // The version check for this device also takes the language read from the registry.
            DevectNewVersion_B922("B922", B922_Language);
            if (NeedUpdate)
                FWUpdate(B922_Type.ToString());
            else
            {
                if (DataCenter._MEG_HMI == null)
                    DataCenter._MEG_HMI = new UC_MEG_HMI();
                UserControl_DevicePage = DataCenter._MEG_HMI;
                B922_Type_Temp = B922_Type;
            }
            if (bShow)
            {
                Canvas_Main.Children.Clear();
                Canvas_Main.Children.Add(UserControl_DevicePage);
                grid_pop_window.Visibility = Visibility.Visible;
            }
        }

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

            // The same rule holds here: bShow is always true, so the current page is always shown.
            if (bShow)
            {
                Canvas_Main.Children.Clear();
                Canvas_Main.Children.Add(UserControl_DevicePage);
                grid_pop_window.Visibility = Visibility.Visible;
            }
        }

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

            // This behaves the same as the other single-type devices: the page is built lazily
            // once and reused.
            if (bShow)
            {
                Canvas_Main.Children.Clear();
                Canvas_Main.Children.Add(UserControl_DevicePage);
                grid_pop_window.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// This calls itself recursively, up to 10 times in total. If values are still empty after
        /// that, it returns with whatever was read.
        /// </summary>
        private void GetB922FWVersion()
        {
            if (GetB922FWVersion_Count < 10)
            {
                GetB922FWVersion_Count++;
                string detailPath = "SOFTWARE" + "\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\MEG_HMI\\MEG Trident X2 HMI";
                // The 64-bit registry view is opened explicitly and the WOW6432Node path is
                // spelled out. This reaches the 32-bit branch whatever the bitness of this
                // process.
                RegistryKey view64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                RegistryKey key2 = view64.OpenSubKey(detailPath);
                // If the key or a value is absent, the value read is empty and the read is
                // retried.
                FlashOldVersion = Convert.ToString(key2?.GetValue("flashVer"));
                OldVersion = Convert.ToString(key2?.GetValue("fwVer"));
                B922_Language = Convert.ToString(key2?.GetValue("LCID"));
                // Only empty strings trigger a retry. The version request is sent again and given
                // one second to land before the next read.
                if (string.IsNullOrEmpty(OldVersion) || string.IsNullOrEmpty(FlashOldVersion) || string.IsNullOrEmpty(B922_Language))
                {
                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GetVersionB922);
                    Thread.Sleep(1000);
                    GetB922FWVersion();
                }
            }
        }

        /// <summary>
        /// Starts a B922 update. When the call is not made from the window's dialog, Language
        /// selects the firmware language, and a null or empty value means 1033.
        /// </summary>
        public void B922_Update(string Language = null)
        {
            if (GetNetworkStatus())
            {
                bUpdate = true;
                if (grid_pop_window.Visibility == Visibility.Visible)
                    grid_pop_window.Visibility = Visibility.Collapsed;
                if (!Directory.Exists(FWUpdateFolder))
                    Directory.CreateDirectory(FWUpdateFolder);
                Byte[] bytes = new Byte[4];
                Byte[] bytes1 = new Byte[6];
                // This logs the previous value of bUpdateDevice, because the assignment comes
                // after.
                WriteLog($" FW Update - {bUpdateDevice}");
                bUpdateDevice = "B922";
                switch (bUpdateDevice)
                {
                    case "B922":
                        // 1033 is the default. It is overwritten by the combo selection, or by the
                        // Language argument below. An unknown combo index keeps it.
                        B922_Language = "1033";
                        bytes1 = System.Text.ASCIIEncoding.ASCII.GetBytes("0x922C");
                        #region 指定語言檔
                        if (UpdateByMainwindow)
                            switch (Combobox_HMI_Language.SelectedIndex)
                            {
                                case 0:
                                    //英文
                                    B922_Language = "1033";
                                    break;
                                case 1:
                                    //繁體
                                    B922_Language = "1028";
                                    break;
                                case 2:
                                    //簡體
                                    B922_Language = "2052";
                                    break;
                                case 3:
                                    B922_Language = "1041";
                                    break;
                                case 4:
                                    B922_Language = "1031";
                                    break;
                                case 5:
                                    B922_Language = "1036";
                                    break;
                                case 6:
                                    B922_Language = "1055";
                                    break;
                                case 7:
                                    B922_Language = "1040";
                                    break;
                                case 8:
                                    B922_Language = "1045";
                                    break;
                                case 9:
                                    B922_Language = "3082";
                                    break;
                                case 10:
                                    B922_Language = "1042";
                                    break;
                                case 11:
                                    B922_Language = "1049";
                                    break;
                                case 12:
                                    B922_Language = "2070";
                                    break;
                                default:
                                    break;
                            }
                        else
                        {
                            if (string.IsNullOrEmpty(Language))
                                Language = "1033";
                            B922_Language = Language;
                            DevectNewVersion_B922("B922", B922_Language);
                        }
                        // The unpack command for B922 is CMD_ExeB922Zip followed by
                        // "<language>_<flag>" in UTF-8, where flag is 1 for system language 2052
                        // and 0 otherwise. For example, a 2-byte header plus "2052_1" makes 8
                        // bytes.
                        if (Define_Dll.GetSystemDefaultLangID() == 2052)//Chinese
                        {
                            // Byte 1 of the header is set to 3 only on this branch. The other
                            // branch sends the header as it currently stands.
                            DataCenter.CMD_ExeB922Zip[1] = 3;
                            Byte[] ExeF = System.Text.UTF8Encoding.UTF8.GetBytes($"{B922_Language}_1");
                            Byte[] combinedInit = new Byte[DataCenter.CMD_ExeB922Zip.Length + ExeF.Length];
                            for (int i = 0; i < combinedInit.Length; i++)
                            {
                                combinedInit[i] = i < DataCenter.CMD_ExeB922Zip.Length ? DataCenter.CMD_ExeB922Zip[i] : ExeF[i - DataCenter.CMD_ExeB922Zip.Length];
                            }
                            Task.Run(() =>
                            {
                                C_Client.SendData(DataCenter.ComponentID, combinedInit);
                            });
                            WriteLog($"B922 FW Update - {B922_Language}_1");
                        }
                        else
                        {
                            Byte[] ExeF = System.Text.UTF8Encoding.UTF8.GetBytes($"{B922_Language}_0");
                            Byte[] combinedInit = new Byte[DataCenter.CMD_ExeB922Zip.Length + ExeF.Length];
                            for (int i = 0; i < combinedInit.Length; i++)
                            {
                                combinedInit[i] = i < DataCenter.CMD_ExeB922Zip.Length ? DataCenter.CMD_ExeB922Zip[i] : ExeF[i - DataCenter.CMD_ExeB922Zip.Length];
                            }
                            Task.Run(() =>
                            {
                                C_Client.SendData(DataCenter.ComponentID, combinedInit);
                            });
                            WriteLog($"B922 FW Update - {B922_Language}_0");
                        }
                        #endregion
                        _content_B922FWUpdate.Text = TryFindResource("T_FWUpdate") as string;
                        Button_Close_B922FWUpdate.Visibility = Visibility.Collapsed;
                        grid_PopMessageLangFWUpdate.Visibility = Visibility.Collapsed;
                        grid_PopMessageB922FWUpdate.Visibility = Visibility.Visible;
                        // The update command has to be in place before Illumination_B922 starts,
                        // since that thread sends it once the files appear.
                        System.Array.Resize(ref DataCenter.CMD_UpdateFW, 2 + bytes1.Length);
                        Array.Copy(bytes1, 0, DataCenter.CMD_UpdateFW, 2, bytes1.Length);
                        Thread_Update = new Thread(new ThreadStart(Illumination_B922));
                        Thread_Update.Start();
                        break;
                    default:
                        break;
                }
                // These controls are updated for the generic dialog on every successful network
                // check, even though B922 shows its own dialog.
                _content_FWUpdate.Text = TryFindResource("T_FWUpdate") as string;
                Button_Replug_FWUpdate.Visibility = Visibility.Collapsed;
                Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
            }
            else
            {
                _content_FWUpdate.Text = TryFindResource("T_CheckInternet") as string;
                Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
            }
        }

        public bool SendActionToSDK(string ActionString)
        {
            // The SDK version is read from the registry on every call; a missing or malformed
            // value makes the Version constructor throw, and the caller is not shielded from it.
            System.Version _ReturnVersion = new Version(C_Registry.GetKeyValue(@"Component\SDK", "Version"));
            // Older SDKs get no message and the call reports false, the same result as a refused
            // action.
            if (_ReturnVersion >= System.Version.Parse("3.2021.0502.01"))
            {
                byte[] _Data = Encoding.UTF8.GetBytes("Gaming Gear_" + ActionString);
                // The shared command buffer is resized to an 8-byte header plus the payload, e.g.
                // "Gaming Gear_Open" is 16 bytes, giving 24; only the bytes from offset 8 are
                // overwritten, so the header keeps whatever it held before.
                Array.Resize(ref DataCenter.CMD_ActionData, 8 + _Data.Length);
                Array.Copy(_Data, 0, DataCenter.CMD_ActionData, 8, _Data.Length);
                byte[] _Temp = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
                // Success is only a one-byte reply equal to 1; any other length or value counts as
                // failure.
                if (_Temp.Length == 1 && _Temp[0] == 1) return true;
                else return false;
            }
            else
                return false;
        }

        public void WriteLog(string LogMessage)//一般Log
        {
            if (!Directory.Exists(LOG_Location))
                Directory.CreateDirectory(LOG_Location);

            if (!string.IsNullOrEmpty(LogMessage))
            {
                // One file per calendar day; the folder checked above is LOG_Location, while this
                // path is fixed.
                string strPath = @"C:\ProgramData\PELRAVEL\PELRAVEL Center\Gaming Gear\" + "Gaming Gear" + "_" + System.DateTime.Now.ToString("yyyy_MM_dd") + ".txt";
                if (!File.Exists(strPath))
                {
                    File.Create(strPath).Dispose();
                }

                try
                {
                    System.IO.FileInfo fileInfo = new System.IO.FileInfo(strPath);
                    // An oversized file is deleted whole, so that day's log restarts empty rather
                    // than being trimmed.
                    if (fileInfo.Exists && fileInfo.Length > Log_MaxSize) fileInfo.Delete();//檢查檔案大小，超過時刪除

                    System.IO.TextWriter tw = System.IO.TextWriter.Synchronized(File.AppendText(strPath));
                    tw.WriteLine(string.Format("{0} | [ UC ]{1}", System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss"), LogMessage));
                    tw.Flush();
                    tw.Dispose();
                    tw.Close();
                }
                catch (Exception ex)
                {

                }
            }
        }

        /// <summary>
        /// Keeps a device name in DataCenter._ListDevice while its overlay is displayed. This
        /// blocks its own thread for the whole display time. Input "GH50 Wireless |5000" adds "GH50
        /// Wireless ", waits 5 s, then removes that entry.
        /// </summary>
        private void ListTimer(object obj)
        {
            string[] TimeParameter = Convert.ToString(obj).Split('|');
            DataCenter._ListDevice.Add(TimeParameter[0]);
            System.Threading.Thread.Sleep(Convert.ToInt32(TimeParameter[1]));
            DataCenter._ListDevice.Remove(TimeParameter[0]);
        }
        #endregion

        #region Logs
        /// <summary>A progress line in the plug-in's daily log.</summary>
        public void ProgramLogMessagePrint(string LogMessage)
        {
            WriteLog(LogMessage);
        }

        /// <summary>A progress line of a function in the plug-in's daily log.</summary>
        public void ProgramLogMessagePrint(string FunctionName, string LogMessage)
        {
            WriteLog("[ " + FunctionName + " ] " + LogMessage);
        }

        /// <summary>An error line in the plug-in's daily log.</summary>
        public void ErrorLogMessagePrint(string LogMessage)
        {
            WriteLog("\n\n\t[ ERROR ]" + LogMessage);
        }

        /// <summary>An error line of a function in the plug-in's daily log.</summary>
        public void ErrorLogMessagePrint(string FunctionName, string LogMessage)
        {
            WriteLog("\n\n\t[ ERROR ]\n\tFunction : " + FunctionName + "\n\t" + LogMessage);
        }

        /// <summary>An error in a function, with the exception's source and message.</summary>
        public void ErrorLogMessagePrint(string FunctionName, Exception ex)
        {
            WriteLog("\n\n\t[ ERROR ]\n\tFunction : " + FunctionName + "\n\tInnerException : " + ex?.InnerException + "\n\tSource : " + ex?.Source + "\n\tMessage : " + ex?.Message + "\n");
        }
        #endregion

        #region Device cards of the panels
        /// <summary>Opens the AI HMI panel's page, as the other single-type devices do.</summary>
        public void AIHMI_Click(object sender, RoutedEventArgs e)
        {
            Grid_Gear_Description.Visibility = Visibility.Collapsed;
            bShow = true;
            DeviceType = EnumDeviceType.AIHMI;

            if (AIHMI_Type == EnumAIHMIType.AIHMI)
            {
                if (DataCenter._AIHMI == null)
                    DataCenter._AIHMI = new UC_AIHMI();
                UserControl_DevicePage = DataCenter._AIHMI;
                AIHMI_Type_Temp = EnumAIHMIType.AIHMI;
            }

            if (bShow)
            {
                Canvas_Main.Children.Clear();
                Canvas_Main.Children.Add(UserControl_DevicePage);
                grid_pop_window.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// The host's "show VisionX" commands: opens the AI HMI panel's page, and with ThemeSetup
        /// its theme setup as well.
        /// </summary>
        public void Protocol_Open_AIHMI(bool ThemeSetup)
        {
            Dispatcher.Invoke(() =>
            {
                if (AIHMI_Type == EnumAIHMIType.NULL)
                {
                    ProgramLogMessagePrint("Open AI HMI: no panel connected");
                    return;
                }
                AIHMI_Click(this, null);
                if (ThemeSetup)
                    DataCenter._AIHMI.Button_ThemeSetup_Click(this, null);
            });
        }
        #endregion

        #region Battery of the wireless gamepad
        /// <summary>
        /// Reads the wireless gamepad's battery every ten seconds and shows it on its device card
        /// and page; runs until the thread is aborted.
        /// </summary>
        public void GamePad_Wireless_BatteryReadInput()
        {
            while (true)
            {
                try
                {
                    var pad = Device_GamePad_ForceProWireless;
                    if (pad != null)
                    {
                        pad.GetBatteryValue();
                        int battery = pad.Battery;
                        Dispatcher.Invoke(() =>
                        {
                            foreach (UC_DeviceCard card in UC_DeviceCardPanel.Children)
                            {
                                if (card.DeviceType == EnumDeviceType.GamePad)
                                    card.SetBattery(battery, false);
                            }
                        });
                    }
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    ErrorLogMessagePrint("GamePad_Wireless_BatteryReadInput", ex);
                }
                Thread.Sleep(10000);
            }
        }
        #endregion

        #region Low-battery notice reset
        private Timer _viewClock_LOOP_VERSA5008K;

        /// <summary>
        /// Clears a device's last low-battery band three hours after its notice, so the notice is
        /// shown again. An earlier pending reset of the same device is replaced.
        /// </summary>
        private void LoopFunction(string Device)
        {
            switch (Device)
            {
                case "GM51W_Dongle":
                    RestartLoop(ref _viewClock_LOOP_GM51W, () => DataCenter.IntLoop_GM51W = 0);
                    break;
                case "GM41Wireless":
                    RestartLoop(ref _viewClock_LOOP_GM41W, () => DataCenter.IntLoop = 0);
                    break;
                case "GM41Wireless_STALKER2":
                    RestartLoop(ref _viewClock_LOOP_GM41W_STALKER2, () => DataCenter.IntLoop = 0);
                    break;
                case "GH50W":
                    RestartLoop(ref _viewClock_LOOP_GH50W, () => Device_Headset_GH50W.IntLoop = 0);
                    break;
                case "VERSA300ELITE":
                    RestartLoop(ref _viewClock_LOOP_VERSA300ELITE, () => DataCenter.IntLoop_VERSA300ELITE = 0);
                    break;
                case "IntLoop_VERSA300ELITE_MLG":
                    RestartLoop(ref _viewClock_LOOP_VERSA300ELITE_MLG, () => DataCenter.IntLoop_VERSA300ELITE_MLG = 0);
                    break;
                case "VERSA3008K_Dongle":
                    RestartLoop(ref _viewClock_LOOP_VERSA3008K, () => DataCenter.IntLoop_VERSA300_8K = 0);
                    break;
                case "VERSA5008K_Dongle":
                    RestartLoop(ref _viewClock_LOOP_VERSA5008K, () => DataCenter.IntLoop_VERSA500_8K = 0);
                    break;
                case "STRIKEPRO":
                    RestartLoop(ref _viewClock_LOOP_STRIKEPRO, () => { DataCenter.IntLoop_STRIKEPRO = 0; DataCenter.IntLoop = 0; });
                    break;
                case "VERSAPRO":
                    RestartLoop(ref _viewClock_LOOP_VERSAPRO, () => DataCenter.IntLoop_VERSAPRO = 0);
                    break;
                default:
                    RestartLoop(ref _viewClock_LOOP, () => DataCenter.IntLoop = 0);
                    break;
            }
        }

        private static void RestartLoop(ref Timer Clock, Action Reset)
        {
            if (Clock != null)
            {
                Clock.Stop();
                Clock.Dispose();
            }
            Timer clock = new Timer { Interval = 3 * 3600000 };
            clock.Tick += (s, e) =>
            {
                Reset();
                clock.Stop();
                clock.Dispose();
            };
            Clock = clock;
            clock.Start();
        }
        #endregion

        #region Settings changed by another program
        /// <summary>Watches the DeviceSync value that another program sets when it changed a device's settings.</summary>
        public void StartWatcher()
        {
            StopWatcher();
            Reg_DeviceSync_Watcher = new ManagementEventWatcher(new WqlEventQuery(
                "SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = '" +
                @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear".Replace(@"\", @"\\") + "' AND ValueName = 'DeviceSync'"));
            Reg_DeviceSync_Watcher.EventArrived += new EventArrivedEventHandler(DeviceChange_EventWatcher);
            Reg_DeviceSync_Watcher.Start();
        }

        public void StopWatcher()
        {
            if (Reg_DeviceSync_Watcher != null)
            {
                Reg_DeviceSync_Watcher.Stop();
                Reg_DeviceSync_Watcher.Dispose();
                Reg_DeviceSync_Watcher = null;
            }
        }

        /// <summary>
        /// Tells other programs which device's settings this page changed (its product ID), or
        /// clears the value. The change this write causes is skipped by this window's watcher.
        /// </summary>
        public void SetDeviceSync(string Device)
        {
            SetbyGear = !string.IsNullOrEmpty(Device);
            Common_API.SetRegKey(DataCenter.Path_Reg_GamingGear, "DeviceSync", Device, RegistryValueKind.String);
        }

        /// <summary>
        /// The B922 panel's "PELRAVEL Center" touch key sets TouchPELRAVELCenter to "1": the
        /// panel's page is opened.
        /// </summary>
        public void B922TouchPanel_GG_EventWatcher(object sender, EventArrivedEventArgs e)
        {
            if (B922_Type == EnumB922Type.NULL)
                return;
            RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\MEG_HMI\MEG Trident X2 HMI");
            if (Convert.ToString(key?.GetValue("TouchPELRAVELCenter")) == "1")
                Dispatcher.Invoke(() => B922_Click(this, null));
        }
        #endregion

        #region Firmware version of the VERSA PRO receiver
        /// <summary>
        /// The VERSA PRO receiver's firmware commands and the interface they go to. The protocol's
        /// bytes and interface numbers are shown nowhere: distinct values, after the code's layout.
        /// </summary>
        private enum EnumFWCmd : byte
        {
            GetDeviceInfo = 0x01
        }

        private enum EnumFWAddr : byte
        {
            VersionInfo = 0x00
        }

        private enum EnumFWParam : byte
        {
            IsUpgradingOK = 0x00,
            IsUpgradingError = 0x01
        }

        /// <summary>Passed as the device index to HID_Basic: the first matching device.</summary>
        private enum EnumReadOrWrite
        {
            Read = 1
        }

        private enum EnumUsagePageSelection
        {
            ManufacturerUsagePage = 1,
            FirmWareUpgradeFeatureUsagePage = 2
        }

        private enum EnumUsageSelection
        {
            ManufacturerUsageID = 1,
            FirmWareUpgradeFeatureUsageID = 2
        }

        /// <summary>Battery_cur while no mouse answers (the device classes start it at 0xFF).</summary>
        private enum EnumBatteryStatus
        {
            Disconnect = 0xFF
        }
        #endregion

        #region Battery of the VERSA 300 8K (as the VERSA 500 8K's)
        /// <summary>
        /// Polls the dongle mouse every ten minutes. It refreshes the battery icon and device
        /// cards, then decides whether a 30, 20 or 10 percent low-battery notice is due. Its state
        /// is kept in DataCenter.IntLoop_VERSA300_8K between passes.
        /// </summary>
        private void VERSA3008KBatteryOSD(Object obj)
        {
            IntPtr hwnd = (IntPtr)obj;
            while (true)
            {
                try
                {
                    if (Device_Mouse_VERSA3008K == null)
                    {
                        Device_Mouse_VERSA3008K = new Class_Mouse_VERSA3008K();
                    }
                    // The HID handle is opened only while it is still zero. A failed open leaves
                    // it zero, so the next pass tries again.
                    if (Device_Mouse_VERSA3008K.device == IntPtr.Zero)
                    {
                        Device_Mouse_VERSA3008K.device = HID_Basic.openMyDevice_Read(Device_Mouse_VERSA3008K.VID_VERSA300_8K, Device_Mouse_VERSA3008K.PID_VERSA300_8K, 0x02, 0x0001, 0x01);
                    }
                    Device_Mouse_VERSA3008K.GetBatteryandFWVersion(true);

                    try { ProgramLogMessagePrint("Get Battery Reply " + Device_Mouse_VERSA3008K.Battery_cur.ToString() + " % "); } catch { }

                    System.Drawing.Color SpecColor = System.Drawing.Color.Transparent;
                    Int32 ShowTime = 0;
                    Int32 time10 = 0;
                    Int32 time20 = 0;
                    Int32 time30 = 0;

                    int batteryshow = 0;

                    // The settings key is opened for each pass, so profile and OSD changes take
                    // effect without a restart. If the key is missing, GetValue below throws, and
                    // the catch logs it and waits for the next pass.
                    Microsoft.Win32.RegistryKey HKCU_MAIN_Registry = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64)
                                      .OpenSubKey(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\Data\0xE77E_300".Replace(@"\", @"\\"));
                    string showOSD = "";

                    // The device page exists only while it is open, so the icon update is skipped
                    // when it is null.
                    if (DataCenter._VERSA300_8K != null)
                    {
                        this.Dispatcher.InvokeAsync(new Action(() =>
                        {
                            // The icon steps go 100/80/60/40/20. For example, 85 gives the 100
                            // image, 61 gives 80, and 15 gives 20. A reading of 0 shows the empty
                            // image only when the device is not charging.
                            if (!(DataCenter._MainWindow.Device_Mouse_VERSA3008K.IsCharging))
                            {
                                //正常不是在充電的Battery
                                DataCenter._VERSA300_8K.UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Hidden;
                                DataCenter._VERSA300_8K.UI_Button_Battery_Icon.Visibility = Visibility.Visible;
                                if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur == 0)
                                {
                                    DataCenter._VERSA300_8K.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_0.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur > 80)
                                {
                                    DataCenter._VERSA300_8K.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_100.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur > 60)
                                {
                                    DataCenter._VERSA300_8K.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_80.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur > 40)
                                {
                                    DataCenter._VERSA300_8K.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_60.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur > 20)
                                {
                                    DataCenter._VERSA300_8K.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_40.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur >= 1)
                                {
                                    DataCenter._VERSA300_8K.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_20.png"));
                                }
                            }
                            else
                            {
                                this.Dispatcher.InvokeAsync(new Action(() =>
                                {
                                    DataCenter._VERSA300_8K.UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Visible;
                                    DataCenter._VERSA300_8K.UI_Button_Battery_Icon.Visibility = Visibility.Hidden;
                                }));
                            }

                        }));
                    }

                    // This is a blocking Invoke, so the card values are written before the OSD
                    // checks run on this thread.
                    this.Dispatcher.Invoke(new System.Action(() =>
                    {
                        if (UC_DeviceCardPanel.Children.Count != 0)
                        {
                            foreach (UC_DeviceCard card in UC_DeviceCardPanel.Children)
                            {
                                if (card.DeviceType == EnumDeviceType.Mouse && card.MouseType == EnumMouseType.VERSA3008K_Dongle)
                                {
                                    card.SetBattery(Device_Mouse_VERSA3008K.Battery_cur, Device_Mouse_VERSA3008K.IsCharging);
                                }
                            }
                        }
                    }));

                    // A reading of 0 is skipped completely. It neither shows a notice nor resets
                    // the band state.
                    if (Device_Mouse_VERSA3008K.Battery_cur > 0)
                    {
                        if (Device_Mouse_VERSA3008K.Battery_cur <= 10)
                        {
                            // If a profile other than "1", "2" or "3" is selected, showOSD stays
                            // empty and no notice shows.
                            string currentProfile = HKCU_MAIN_Registry.GetValue("CurrentProfile").ToString();

                            if (currentProfile == "1")
                            {

                                showOSD = HKCU_MAIN_Registry.GetValue("OSDOnOff_1").ToString();
                            }
                            else if (currentProfile == "2")
                            {
                                showOSD = HKCU_MAIN_Registry.GetValue("OSDOnOff_2").ToString();
                            }
                            else if (currentProfile == "3")
                            {
                                showOSD = HKCU_MAIN_Registry.GetValue("OSDOnOff_3").ToString();
                            }
                            if (showOSD == "True")
                            {
                                // The bitmap is loaded once and cached in DataCenter. A missing
                                // file throws, and this whole pass is logged as an error.
                                if (DataCenter.image_M_10 == null)
                                {
                                    DataCenter.image_M_10 = new System.Drawing.Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/GM41W/mouse_10.png"));
                                }
                                if (currentProfile == "1")
                                {
                                    // Convert.ToInt32 or Convert.ToByte throws on text that is not
                                    // a number, or on an Alpha outside 0 to 255. This ends the
                                    // pass before any notice is shown.
                                    time10 = Convert.ToInt32(HKCU_MAIN_Registry.GetValue("Time_10_1").ToString());
                                    DataCenter.Alpha = Convert.ToByte(HKCU_MAIN_Registry.GetValue("Alpha_1").ToString());
                                }
                                else if (currentProfile == "2")
                                {
                                    time10 = Convert.ToInt32(HKCU_MAIN_Registry.GetValue("Time_10_2").ToString());
                                    DataCenter.Alpha = Convert.ToByte(HKCU_MAIN_Registry.GetValue("Alpha_2").ToString());
                                }
                                else if (currentProfile == "3")
                                {
                                    time10 = Convert.ToInt32(HKCU_MAIN_Registry.GetValue("Time_10_3").ToString());
                                    DataCenter.Alpha = Convert.ToByte(HKCU_MAIN_Registry.GetValue("Alpha_3").ToString());
                                }

                                // The step is taken only when coming from no notice (0) or from
                                // the 20 band. So each band shows once while the battery falls,
                                // and a reading that stays at or under 10 does not show the notice
                                // again every ten minutes.
                                if (DataCenter.IntLoop_VERSA300_8K == 0 || DataCenter.IntLoop_VERSA300_8K == 20)
                                {
                                    DataCenter.IntLoop_VERSA300_8K = 10;
                                    ShowTime = time10;
                                    batteryshow = 10;
                                    SpecColor = System.Drawing.Color.Red;

                                    DataCenter.image = DataCenter.image_M_10;

                                    try
                                    {
                                        ProgramLogMessagePrint("Battery under 10 %, OSD Profile " + currentProfile + "Show");
                                    }
                                    catch { }
                                }
                            }
                            else
                            {
                                try
                                {
                                    ProgramLogMessagePrint("Battery under 10 %, OSD Profile " + currentProfile + " NOT Show");
                                }
                                catch { }
                            }
                        }
                        else if (Device_Mouse_VERSA3008K.Battery_cur <= 20)
                        {
                            string currentProfile = HKCU_MAIN_Registry.GetValue("CurrentProfile").ToString();
                            if (currentProfile == "1")
                            {

                                showOSD = HKCU_MAIN_Registry.GetValue("OSDOnOff_1").ToString();
                            }
                            else if (currentProfile == "2")
                            {
                                showOSD = HKCU_MAIN_Registry.GetValue("OSDOnOff_2").ToString();
                            }
                            else if (currentProfile == "3")
                            {
                                showOSD = HKCU_MAIN_Registry.GetValue("OSDOnOff_3").ToString();
                            }
                            if (showOSD == "True")
                            {
                                if (DataCenter.image_M_20 == null)
                                {
                                    DataCenter.image_M_20 = new System.Drawing.Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/GM41W/mouse_20.png"));
                                }
                                if (currentProfile == "1")
                                {
                                    time20 = Convert.ToInt32(HKCU_MAIN_Registry.GetValue("Time_20_1").ToString());
                                    DataCenter.Alpha = Convert.ToByte(HKCU_MAIN_Registry.GetValue("Alpha_1").ToString());
                                }
                                else if (currentProfile == "2")
                                {
                                    time20 = Convert.ToInt32(HKCU_MAIN_Registry.GetValue("Time_20_2").ToString());
                                    DataCenter.Alpha = Convert.ToByte(HKCU_MAIN_Registry.GetValue("Alpha_2").ToString());
                                }
                                else if (currentProfile == "3")
                                {
                                    time20 = Convert.ToInt32(HKCU_MAIN_Registry.GetValue("Time_20_3").ToString());
                                    DataCenter.Alpha = Convert.ToByte(HKCU_MAIN_Registry.GetValue("Alpha_3").ToString());
                                }

                                // Entering the 20 band is allowed only from 0 or 30. Once the 10
                                // band has been reached, later readings between 11 and 20 do not
                                // show the 20 notice again.
                                if (DataCenter.IntLoop_VERSA300_8K == 0 || DataCenter.IntLoop_VERSA300_8K == 30)
                                {
                                    DataCenter.IntLoop_VERSA300_8K = 20;
                                    ShowTime = time20;
                                    batteryshow = 20;
                                    SpecColor = System.Drawing.Color.Orange;

                                    DataCenter.image = DataCenter.image_M_20;

                                    try
                                    {
                                        ProgramLogMessagePrint("Battery under 20 %, OSD Profile " + currentProfile + "Show");
                                    }
                                    catch { }
                                }

                            }
                        }
                        else if (Device_Mouse_VERSA3008K.Battery_cur <= 30)
                        {
                            string currentProfile = HKCU_MAIN_Registry.GetValue("CurrentProfile").ToString();
                            if (currentProfile == "1")
                            {

                                showOSD = HKCU_MAIN_Registry.GetValue("OSDOnOff_1").ToString();
                            }
                            else if (currentProfile == "2")
                            {
                                showOSD = HKCU_MAIN_Registry.GetValue("OSDOnOff_2").ToString();
                            }
                            else if (currentProfile == "3")
                            {
                                showOSD = HKCU_MAIN_Registry.GetValue("OSDOnOff_3").ToString();
                            }
                            if (showOSD == "True")
                            {
                                if (DataCenter.image_M_30 == null)
                                {
                                    DataCenter.image_M_30 = new System.Drawing.Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/GM41W/mouse_30.png"));
                                }
                                if (currentProfile == "1")
                                {
                                    time30 = Convert.ToInt32(HKCU_MAIN_Registry.GetValue("Time_30_1").ToString());
                                    DataCenter.Alpha = Convert.ToByte(HKCU_MAIN_Registry.GetValue("Alpha_1").ToString());
                                }
                                else if (currentProfile == "2")
                                {
                                    time30 = Convert.ToInt32(HKCU_MAIN_Registry.GetValue("Time_30_2").ToString());
                                    DataCenter.Alpha = Convert.ToByte(HKCU_MAIN_Registry.GetValue("Alpha_2").ToString());
                                }
                                else if (currentProfile == "3")
                                {
                                    time30 = Convert.ToInt32(HKCU_MAIN_Registry.GetValue("Time_30_3").ToString());
                                    DataCenter.Alpha = Convert.ToByte(HKCU_MAIN_Registry.GetValue("Alpha_3").ToString());
                                }


                                // The 30 notice shows only from the reset state. For example, a
                                // drop from 50 to 28 shows it once, and a later 25 shows nothing.
                                if (DataCenter.IntLoop_VERSA300_8K == 0)
                                {
                                    DataCenter.IntLoop_VERSA300_8K = 30;
                                    ShowTime = time30;
                                    batteryshow = 30;
                                    SpecColor = System.Drawing.Color.Yellow;

                                    DataCenter.image = DataCenter.image_M_30;

                                    try
                                    {
                                        ProgramLogMessagePrint("Battery under 30 %, OSD Profile " + currentProfile + "Show");
                                    }
                                    catch { }

                                }
                            }
                        }
                        else if (Device_Mouse_VERSA3008K.Battery_cur >= 45)
                        {
                            DataCenter.IntLoop_VERSA300_8K = 0;

                            ProgramLogMessagePrint("Battery Over 45 %, OSD Reset");
                        }

                        // SpecColor stays Transparent unless a band was newly entered on this
                        // pass. It is the only signal that a notice is due, since showOSD is still
                        // "True" on passes where the band guard was skipped.
                        if ((showOSD == "True") && SpecColor!=System.Drawing.Color.Transparent)
                        {
                            this.Dispatcher.Invoke(new System.Action(async () =>
                            {
                                // ShowTime is read from the registry in seconds, and the notice
                                // and timer take milliseconds. For example, a Time_20_1 of 5 gives
                                // 5000.
                                _osd.Show_New(DataCenter.Alpha, ShowTime * 1000, "VERSA3008K_Dongle", batteryshow);
                                Thread_ListTimer = new System.Threading.Thread(ListTimer);
                                // The timer thread gets the device name and the duration in one
                                // string, split by '|'. Here the name is followed by a space
                                // before the bar, unlike the "STRIKEPRO|" form used below.
                                Thread_ListTimer.Start("VERSA3008K_Dongle |" + (ShowTime * 1000).ToString());

                                LoopFunction("VERSA3008K_Dongle");
                            }));
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorLogMessagePrint("VERSA3008KBatteryOSD", ex);
                }
                // The wait runs after errors too, so a failing device is retried only every ten
                // minutes.
                System.Threading.Thread.Sleep(600000);

            }
        }

        /// <summary>
        /// Battery-only poller for the mouse card, with no notice. It passes true as the charging
        /// flag to SetBattery on every card, whatever the device reports.
        /// </summary>
        private void VERSA3008KBattery(Object obj)
        {
            IntPtr hwnd = (IntPtr)obj;
            while (true)
            {
                try
                {
                    if (Device_Mouse_VERSA3008K == null)
                    {
                        Device_Mouse_VERSA3008K = new Class_Mouse_VERSA3008K();
                    }
                    if (Device_Mouse_VERSA3008K.device == IntPtr.Zero)
                    {
                        Device_Mouse_VERSA3008K.device = HID_Basic.openMyDevice_Read(Device_Mouse_VERSA3008K.VID_VERSA300_8K, Device_Mouse_VERSA3008K.PID_VERSA300_8K, 0x02, 0x0001, 0x01);
                    }
                    Device_Mouse_VERSA3008K.GetBatteryandFWVersion(false);

                    try { ProgramLogMessagePrint("Get Battery Reply " + Device_Mouse_VERSA3008K.Battery_cur.ToString() + " % "); } catch { }

                    if (DataCenter._VERSA300_8K != null)
                    {
                        this.Dispatcher.InvokeAsync(new Action(() =>
                        {
                            if (!(DataCenter._MainWindow.Device_Mouse_VERSA3008K.IsCharging))
                            {
                                //正常不是在充電的Battery
                                DataCenter._VERSA300_8K.UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Hidden;
                                DataCenter._VERSA300_8K.UI_Button_Battery_Icon.Visibility = Visibility.Visible;
 
                                if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur == 0)
                                {
                                    DataCenter._VERSA300_8K.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_0.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur > 80)
                                {
                                    DataCenter._VERSA300_8K.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_100.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur > 60)
                                {
                                    DataCenter._VERSA300_8K.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_80.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur > 40)
                                {
                                    DataCenter._VERSA300_8K.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_60.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur > 20)
                                {
                                    DataCenter._VERSA300_8K.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_40.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.Battery_cur >= 1)
                                {
                                    DataCenter._VERSA300_8K.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_20.png"));
                                }
                            }
                            else
                            {
                                this.Dispatcher.InvokeAsync(new Action(() =>
                                {
                                    DataCenter._VERSA300_8K.UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Visible;
                                    DataCenter._VERSA300_8K.UI_Button_Battery_Icon.Visibility = Visibility.Hidden;
                                }));
                            }

                        }));
                    }

                    this.Dispatcher.Invoke(new System.Action(() =>
                    {
                        if (UC_DeviceCardPanel.Children.Count != 0)
                        {
                            foreach (UC_DeviceCard card in UC_DeviceCardPanel.Children)
                            {
                                if (card.DeviceType == EnumDeviceType.Mouse && card.MouseType == EnumMouseType.VERSA3008K_Mouse)
                                {
                                    card.SetBattery(Device_Mouse_VERSA3008K.Battery_cur, true);
                                }
                            }
                        }
                    }));

                }

                catch (Exception ex)
                {
                    ErrorLogMessagePrint("VERSA3008KBattery", ex);
                }
                System.Threading.Thread.Sleep(600000);
            }
        }
        #endregion
    }

    /// <summary>The power broadcast message and event the window's message hook tests for.</summary>
    internal static class Win32API
    {
        public const int WM_POWERBROADCAST = 0x0218;
        public const int PBT_POWERSETTINGCHANGE = 0x8013;
    }
}
