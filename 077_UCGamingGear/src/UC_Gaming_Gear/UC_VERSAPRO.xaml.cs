/*
 * Drives a settings page for one mouse model in two connection modes, the MouseType values
 * VERSAPRO_WIRELESS_Mouse and VERSAPRO_WIRELESS_Dongle, all through the shared device object
 * DataCenter._MainWindow.Device_Mouse_VERSAPROW. Usercontrolload sets the LED sync key and
 * subscribes to battery and DPI events. It then opens the device if its reader thread is absent,
 * reads profile, battery and firmware version, and fills the macro and profile names on a worker
 * task before binding them to the combo boxes. UserControl_Unloaded hands UsercontrolUnload to a
 * new thread, which reverses those steps in turn: unsubscribe, stop reader threads, clear the sync
 * key, close the device. The tab radio buttons switch the visible panels and set ReadFeedbackData,
 * which Illumination reads to decide whether to poll the device's DPI stage and push a changed
 * stage into the UI.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Threading.Tasks;
using System.Threading;
using System.IO;
using System.Security.Principal;
using static UC_Gaming_Gear.MainWindow;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_VERSAPRO.xaml 的互動邏輯
    /// </summary>
    public partial class UC_VERSAPRO : UserControl
    {
        /// <summary>
        /// Runs the whole page start-up in a fixed order. UI changes go through Dispatcher.Invoke,
        /// so the method can run off the UI thread. Any exception is caught by the outer handler,
        /// which logs only its message, and the remaining steps are skipped; the loading popup
        /// hidden near the end then stays as it was.
        /// </summary>
        private void Usercontrolload()
        {
            try
            {
                //Mouse Function start////////////////////////////////////////////////////////////////////////////////////////////
                DataCenter._MainWindow.ProgramLogMessagePrint($"{DataCenter._MainWindow.MouseType.ToString()}Page initialization");
                // Stops a still-running reset thread before the page sets up the device, then
                // drops the reference so a later check sees null.
                if (Thread_Reset != null)
                {
                    if (Thread_Reset.IsAlive)
                    {
                        Thread_Reset.Abort();
                    }
                    Thread_Reset = null;
                }

                // Visible is the default; the switch below hides the panel only for
                // VERSAPRO_WIRELESS_Mouse, so any other MouseType keeps it shown.
                Dispatcher.Invoke(new Action(() =>
                {
                    Canvas_LEDSleepMode.Visibility = Visibility.Visible;
                }));

                switch (DataCenter._MainWindow.MouseType)
                {
                    case EnumMouseType.VERSAPRO_WIRELESS_Mouse:
                        // Each connection type registers its own key string with DPI sync;
                        // UsercontrolUnload later passes an empty string to clear it.
                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "B231");
                        Dispatcher.Invoke(new Action(() =>
                        {
                            Canvas_LEDSleepMode.Visibility = Visibility.Collapsed;
                        }));
                        // Each += adds one subscription. UsercontrolUnload removes it with -= on a
                        // new delegate of the same method and instance, which matches because
                        // delegates compare by target and method, so loads and unloads must stay
                        // paired.
                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.Handler_Battery += new EventHandler(DataIn_Battery);
                        break;

                    case EnumMouseType.VERSAPRO_WIRELESS_Dongle:
                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "1FC6");
                        Dispatcher.Invoke(new Action(() =>
                        {
                            Canvas_LEDSleepMode.Visibility = Visibility.Visible;
                        }));
                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.Handler_Battery += new EventHandler(DataIn_Battery);
                        break;

                }

                // Subscribed for every MouseType, unlike the battery handler, which only the two
                // cases above add.
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.Handler_DPIStage += new EventHandler(DataIn_DPIStage);
                
                try
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        var bitimg = new BitmapImage();
                        bitimg.BeginInit();
                        // OnLoad makes the image read in full at EndInit, so the file is not kept
                        // open after the bitmap is built.
                        bitimg.CacheOption = BitmapCacheOption.OnLoad;
                        // The path is the configured image folder plus a fixed relative part,
                        // resolved as a relative URI.
                        bitimg.UriSource = new Uri(DataCenter.APIImagePath + "Mouse\\VERSAPRO\\Versa Pro.png", UriKind.Relative);
                        bitimg.EndInit();
                        Device_png.Stretch = Stretch.Fill;
                        Device_png.Source = bitimg;

                        var bitimg2 = new BitmapImage();
                        bitimg2.BeginInit();
                        bitimg2.CacheOption = BitmapCacheOption.OnLoad;
                        bitimg2.UriSource = new Uri(DataCenter.APIImagePath + "Mouse\\VERSAPRO\\Versa Pro_back.png", UriKind.Relative);
                        bitimg2.EndInit();
                        Device_Back_png.Stretch = Stretch.Fill;
                        Device_Back_png.Source = bitimg2;
                    });
                }
                catch (Exception ex)
                {
                    // An image failure is logged on its own and does not stop the rest of the page
                    // load.
                    DataCenter._MainWindow.ErrorLogMessagePrint("Load VERSA 300 ELITE Image", ex);
                }

                /////////////////////////////////////////////////////////////////////////////////////////////////////////////////
                //讀取裝置內資訊//讀取裝置版號//讀取裝置電量//////////////////////////////////////////////////////////////////////
                //Get Device FW Version and Battery Value////////////////////////////////////////////////////////////////////////
                /////////////////////////////////////////////////////////////////////////////////////////////////////////////////

                //Setting
                if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.Thread_ReadInput == null)
                {
                    // Init only runs when the device has no reader thread. UsercontrolUnload sets
                    // Thread_ReadInput to null, so every load after an unload opens the device
                    // again.
                    DataCenter._MainWindow.ProgramLogMessagePrint(DataCenter._MainWindow.MouseType.ToString() + "Device Init");
                    DataCenter._MainWindow.Device_Mouse_VERSAPROW.Init();
                    bool IsDonngle = DataCenter._MainWindow.Device_Mouse_VERSAPROW.IsDonngleConnect;
                }

                //Get profile
                DataCenter._MainWindow.ProgramLogMessagePrint($"Read Profile");
                // EnableRemoteControl is sent before GetProfile here, and Illumination also sends
                // it before its second DPI query.
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.EnableRemoteControl();
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.GetProfile();

                //Get FW version and Battery
                DataCenter._MainWindow.ProgramLogMessagePrint($"Read FW version and battery value");
                // Battery is requested with false for the Mouse type and true for the Dongle type;
                // the value comes back through Handler_Battery to DataIn_Battery, which is
                // subscribed earlier in this method.
                switch (DataCenter._MainWindow.MouseType)
                {
                    case EnumMouseType.VERSAPRO_WIRELESS_Mouse:
                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.GetBattery(false);
                        break;

                    case EnumMouseType.VERSAPRO_WIRELESS_Dongle:
                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.GetBattery(true);
                        break;

                }

                Dispatcher.Invoke(new Action(() =>
                {
                    // TryFindResource returns null when the key is missing, and a null in the
                    // interpolated string prints as nothing, so the label then shows only the
                    // version.
                    Label_Version.Text = $"{TryFindResource("T_String_FWVersion") as string}{DataCenter._MainWindow.Device_Mouse_VERSAPROW.Version}";
                }));

                DataCenter._MainWindow.ProgramLogMessagePrint($"Finish，current FW version : {DataCenter._MainWindow.Device_Mouse_VERSAPROW.Version}");
                //Get FW version and Battery END//////////////////////////////////////////////////////////////////////////////////////////

                /////////////////////////////////////////////////////////////////////////////////////////////////////////////////
                //取得使用者的App Data檔案案裡，載入使用者上一次的設定//////////////////////////////////////////////////////////////
                /////////////////////////////////////////////////////////////////////////////////////////////////////////////////

                //Read Marco Name and Profile Name From HDD
                DataCenter._MainWindow.ProgramLogMessagePrint("set Marco and Profile name list");
                // Makes sure the per-type folder under GearPath exists before the name files in it
                // are looked up.
                DirectoryDetect();

                Dispatcher.Invoke(new Action(() =>
                {
                    // Both combo boxes are unbound here and rebound only after NameTask, so they
                    // are not showing the name arrays while the task writes them.
                    ComboBox_MacroSwitch.ItemsSource = null;
                    ComboBox_Profile.ItemsSource = null;
                }));


                //Setting Marco and Profile Name//////////////////////////////////////////////////////////
                // Macro and profile names are filled on a worker task. The combo boxes below are
                // only bound to the show lists after this task has finished or failed.
                Task NameTask = Task.Run(new Action(() =>
                {
                    // The current Windows account SID string forms part of the per-user folder
                    // name GearPath + SID + "_" + MouseType.
                    string CurrentUserIDStr = WindowsIdentity.GetCurrent().User.Value;
                    // When that per-user folder is missing, names come from the two per-type text
                    // files and are then passed to SaveNameData; when it exists, GetNameData
                    // supplies them instead.
                    if (!Directory.Exists(DataCenter._MainWindow.GearPath + CurrentUserIDStr + "_" + DataCenter._MainWindow.MouseType.ToString()))
                    {
                        //Macro Name
                        if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
                        {
                            using (StreamReader MacroName = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
                            {
                                string TempMacroName = "";
                                // Reads up to 30 lines, one macro name each; line i fills index i
                                // - 1.
                                for (int i = 1; i <= 30; i++)
                                {
                                    TempMacroName = MacroName.ReadLine();
                                    // A non-empty line sets both the stored and shown name. An
                                    // empty line leaves the stored entry as it was and shows a
                                    // numbered default, e.g. an empty third line shows the
                                    // T_String_Macro_ text followed by " 3".
                                    if (TempMacroName != "")
                                    {
                                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData.MacroName[i - 1] = TempMacroName;
                                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData_Show.MacroName[i - 1] = TempMacroName;
                                    }
                                    else
                                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData_Show.MacroName[i - 1] = $"{TryFindResource("T_String_Macro_") as string} {i}";
                                }
                                MacroName.Close();
                            }
                        }
                        else
                        {
                            // With no macro file, all 30 shown names get the numbered default and
                            // the stored names are not touched.
                            for (int i = 1; i <= 30; i++)
                                DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData_Show.MacroName[i - 1] = $"{TryFindResource("T_String_Macro_") as string} {i}";
                        }
                        //Profile Name
                        if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile"))
                        {
                            using (StreamReader ProfileName = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile"))
                            {
                                string TempProfileName = "";
                                // The bound i < 4 gives three profiles, indices 0 to 2, matching
                                // the three-entry loop in the other branch.
                                for (int i = 1; i < 4; i++)
                                {
                                    TempProfileName = ProfileName.ReadLine();
                                    if (TempProfileName != "")
                                    {
                                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData.ProfileName[i - 1] = TempProfileName;
                                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData_Show.ProfileName[i - 1] = TempProfileName;
                                    }
                                    else
                                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData_Show.ProfileName[i - 1] = $"{TryFindResource("T_String_Profile_") as string} {i}";
                                }
                                ProfileName.Close();
                            }
                        }
                        else
                        {
                            // With no profile file, the three shown profile names all get numbered
                            // defaults.
                            for (int i = 1; i < 4; i++)
                                DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData_Show.ProfileName[i - 1] = $"{TryFindResource("T_String_Profile_") as string} {i}";
                        }
                        // Saves DeviceNameData, not DeviceNameData_Show, so the numbered default
                        // labels are not written as names.
                        NameDataManagement.SaveNameData(DataCenter._MainWindow.MouseType.ToString(), DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData);
                    }
                    else
                    {
                        // Replaces the whole stored name object with the loaded one, then rebuilds
                        // the shown names from it.
                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData = NameDataManagement.GetNameData(DataCenter._MainWindow.MouseType.ToString());
                        // Indices here are zero-based, so the default label adds one: index 0
                        // shows the T_String_Macro_ text followed by " 1", the same numbering as
                        // the file branch.
                        for (int i = 0; i < 30; i++)
                        {
                            if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData.MacroName[i] != "")
                                DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData_Show.MacroName[i] = DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData.MacroName[i];
                            else
                                DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData_Show.MacroName[i] = $"{TryFindResource("T_String_Macro_") as string} {i + 1}";
                        }

                        // Three profile slots, the same count the file branch reads.
                        for (int i = 0; i < 3; i++)
                        {
                            if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData.ProfileName[i] != "")
                                DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData_Show.ProfileName[i] = DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData.ProfileName[i];
                            else
                                DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData_Show.ProfileName[i] = $"{TryFindResource("T_String_Profile_") as string} {i + 1}";
                        }

                    }
                }));
                // The wait ends when the names are done or the task fails.
                try
                {
                    // Blocks this load until the names are ready; Wait rethrows any task failure
                    // wrapped in an AggregateException.
                    NameTask.Wait();
                }
                catch (AggregateException)
                {
                    // The base exception's message is logged and loading continues, so the combos
                    // are bound to whatever the name arrays hold at that point.
                    DataCenter._MainWindow.ErrorLogMessagePrint(" [VERSAPRO Usercontrolload ERROR] | " + NameTask.Exception.GetBaseException().Message);
                }

                Dispatcher.Invoke(new Action(() =>
                {
                    // Bound only after NameTask has ended, so the combo shows the finished names.
                    ComboBox_Profile.ItemsSource = DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData_Show.ProfileName;
                }));

                //Reload UI
                Dispatcher.Invoke(new Action(() =>
                {
                    ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData_Show.MacroName;
                    ComboBox_MacroSwitch.SelectedIndex = 0;
                    // Profile cast to int is used both as the combo index into the three profile
                    // names and as the MouseData index elsewhere in this class.
                    ComboBox_Profile.SelectedIndex = (int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile;
                    // Start-up state shows the Buttons apply button and hides the macro one,
                    // matching the Buttons tab selected just below.
                    Macro_Apply.Visibility = Visibility.Collapsed;
                    Button_Apply.Visibility = Visibility.Visible;

                }));

                Dispatcher.Invoke(new Action(() =>
                {
                    // Resets the page to the Buttons tab, the first button setting and the first
                    // entry of each button-action combo.
                    RadioButton_Buttons.IsChecked = true;
                    RadioButton_ButtonSetting1.IsChecked = true;
                    OSD_Alert_Message.Visibility = Visibility.Collapsed;
                    ComboBox_1_Multimedia.SelectedIndex = 0;
                    ComboBox_1_DPIButton.SelectedIndex = 0;
                    ComboBox_1_MouseButton.SelectedIndex = 0;
                    ComboBox_1_KeyboardButton.SelectedIndex = 0;
                }));

                //Profile get end wait
                while (Thread_Profile != null && Thread_Profile.IsAlive == true)
                {
                    // Polls every 10 ms until Thread_Profile is null or has ended; only then is
                    // the loading popup hidden, so it stays up while the profile read is running.
                    Thread.Sleep(10);
                }
                Dispatcher.Invoke(new Action(() =>
                {
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                }));

                // Cleared only when every step above has run without an exception.
                firstload = false;
                DataCenter._MainWindow.ProgramLogMessagePrint("Page init Finish");
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint(" [VERSAPRO Usercontrolload ERROR] | " + ex.Message);
            }
        }
        /// <summary>
        /// Unload work runs on a new thread so device shutdown does not block the UI thread.
        /// Thread_VERSAPRO_Unload is not cleared when UsercontrolUnload finishes, so from the
        /// second unload on the else branch runs: it aborts a still-running earlier unload and
        /// starts a new one.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // An active recording is ended so its hooks are removed with the page.
            if (CheckBox_MacroRecord.IsChecked == true)
            {
                // The hook flag is set before the checkbox is cleared, so the recording stop is
                // signalled first.
                HookHandle.Mouse_MacroStop = true;
                CheckBox_MacroRecord.IsChecked = false;
            }

            if (Thread_VERSAPRO_Unload == null)
            {
                Thread_VERSAPRO_Unload = new Thread(new ThreadStart(UsercontrolUnload));
                Thread_VERSAPRO_Unload.Start();
            }
            else
            {
                if (Thread_VERSAPRO_Unload.IsAlive == true)
                {
                    Thread_VERSAPRO_Unload.Abort();
                }
                Thread_VERSAPRO_Unload = null;
                Thread_VERSAPRO_Unload = new Thread(new ThreadStart(UsercontrolUnload));
                Thread_VERSAPRO_Unload.Start();
            }

        }
        /// <summary>
        /// Reverses Usercontrolload on a worker thread: stop DPI polling and events first, then the
        /// device threads, the DPI sync key and the load thread, and close the device last. Any
        /// exception is logged and the steps after it are skipped.
        /// </summary>
        private void UsercontrolUnload()
        {
            try
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("Page close");

                // Clearing this stops the DPI polling path in Illumination for this page.
                ReadFeedbackData = false;
                // A fresh delegate for the same handler and instance removes one matching
                // subscription; with none present, -= does nothing.
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.Handler_Battery -= new EventHandler(DataIn_Battery);
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.Handler_DPIStage -= new EventHandler(DataIn_DPIStage);

                // Aborting and nulling the reader thread makes the next Usercontrolload see null
                // and call Init again.
                if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.Thread_ReadInput != null)
                {
                    if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.Thread_ReadInput.IsAlive == true)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.Thread_ReadInput.Abort();
                    }
                    DataCenter._MainWindow.Device_Mouse_VERSAPROW.Thread_ReadInput = null;
                }

                if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.Thread_ReadInput_DPI != null)
                {
                    if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.Thread_ReadInput_DPI.IsAlive == true)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.Thread_ReadInput_DPI.Abort();
                    }
                    DataCenter._MainWindow.Device_Mouse_VERSAPROW.Thread_ReadInput_DPI = null;
                }

                // An empty key clears the DPI sync that Usercontrolload set for this connection
                // type.
                DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");

                if (DataCenter._MainWindow.Thread_Mouse != null)
                {
                    if (DataCenter._MainWindow.Thread_Mouse.IsAlive)
                    {
                        DataCenter._MainWindow.Thread_Mouse.Abort();
                    }
                    DataCenter._MainWindow.Thread_Mouse = null;
                }

                // Stops a load that is still running, e.g. when the page is left before
                // Usercontrolload has finished.
                if (Thread_VERSAPRO_load != null)
                {
                    if (Thread_VERSAPRO_load.IsAlive == true)
                    {
                        Thread_VERSAPRO_load.Abort();
                    }
                    Thread_VERSAPRO_load = null;
                }
                DataCenter._MainWindow.ProgramLogMessagePrint("Device Close");
                // The device is closed only after its reader threads have been stopped above.
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.CloseDevice();

                DataCenter._MainWindow.ProgramLogMessagePrint("Page close finish");
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint(" [VERSAPRO UsercontrolUnload ERROR] | " + ex.Message);
            }

        }
        /// <summary>
        /// Raised through Handler_Battery and run on the UI thread via Dispatcher.Invoke. It writes
        /// Battery_cur to the page and to every matching device card in the main window.
        /// </summary>
        private void DataIn_Battery(object sender, EventArgs e)
        {
            Dispatcher.Invoke(new Action(() =>
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("Get Battery value reply : " + DataCenter._MainWindow.Device_Mouse_VERSAPROW.Battery_cur.ToString() + "%");
                Textblock_Battery_ButtonPage.Text = DataCenter._MainWindow.Device_Mouse_VERSAPROW.Battery_cur.ToString();
                try
                {
                    switch (DataCenter._MainWindow.MouseType)
                    {
                        // This type always shows the charging icon and passes true as the charging
                        // flag to the cards, whatever IsCharging holds.
                        case EnumMouseType.VERSAPRO_WIRELESS_Mouse:
                            UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Visible;
                            UI_Button_Battery_Icon.Visibility = Visibility.Collapsed;

                            if (DataCenter._MainWindow.UC_DeviceCardPanel.Children.Count > 0)
                            {
                                foreach (UC_DeviceCard UC in DataCenter._MainWindow.UC_DeviceCardPanel.Children)
                                {
                                    if (UC.DeviceType == EnumDeviceType.Mouse && UC.MouseType == EnumMouseType.VERSAPRO_WIRELESS_Mouse)
                                    {
                                        UC.SetBattery(DataCenter._MainWindow.Device_Mouse_VERSAPROW.Battery_cur, true);
                                    }
                                }
                            }
                            break;
                        case EnumMouseType.VERSAPRO_WIRELESS_Dongle:
                            // When not charging, the icon is chosen by thresholds checked from the
                            // top: 0 shows the empty icon, 85 the full one, 80 the 80 icon, 50 the
                            // 60 icon, 21 the 40 icon and 20 or 1 the 20 icon.
                            if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.IsCharging == false)
                            {
                                UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Collapsed;
                                UI_Button_Battery_Icon.Visibility = Visibility.Visible;
                                if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.Battery_cur == 0)
                                {
                                    UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_0.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.Battery_cur > 80)
                                {
                                    UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_100.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.Battery_cur > 60)
                                {
                                    UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_80.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.Battery_cur > 40)
                                {
                                    UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_60.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.Battery_cur > 20)
                                {
                                    UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_40.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.Battery_cur >= 1)
                                {
                                    UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_20.png"));
                                }
                            }
                            else
                            {
                                // Already on the UI thread here, so InvokeAsync queues the icon
                                // swap to run after this callback returns.
                                Dispatcher.InvokeAsync(new Action(() =>
                                {
                                    UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Visible;
                                    UI_Button_Battery_Icon.Visibility = Visibility.Collapsed;
                                }));
                            }
                            // Only cards that are mice of this exact MouseType are updated; cards
                            // of other devices keep their own values.
                            if (DataCenter._MainWindow.UC_DeviceCardPanel.Children.Count > 0)
                            {
                                foreach (UC_DeviceCard UC in DataCenter._MainWindow.UC_DeviceCardPanel.Children)
                                {
                                    if (UC.DeviceType == EnumDeviceType.Mouse && UC.MouseType == EnumMouseType.VERSAPRO_WIRELESS_Dongle)
                                    {
                                        UC.SetBattery(DataCenter._MainWindow.Device_Mouse_VERSAPROW.Battery_cur, DataCenter._MainWindow.Device_Mouse_VERSAPROW.IsCharging);
                                    }
                                }
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint($"\tDevice : {DataCenter._MainWindow.MouseType.ToString()}" +
                                           $"\n\tFunction : DataIn_Battery" +
                                           $"\n\tInnerException : {ex.InnerException}" +
                                           $"\n\tSource : {ex.Source}" +
                                           $"\n\tMessage : {ex.Message}\n");
                }
            }));
        }
        /// <summary>
        /// Raised through Handler_DPIStage when the device reports a stage change. On the UI thread
        /// it shows DPILevel_cur for the active profile, then copies it into DPILevel and
        /// DPILevel_temp, so later checks in Illumination compare against the new stage.
        /// </summary>
        public void DataIn_DPIStage(object sender, EventArgs e)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    SetDPIStageUI(DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].DPILevel_cur);
                    // The chained assignment gives both DPILevel and DPILevel_temp the value of
                    // DPILevel_cur.
                    DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].DPILevel =
                    DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].DPILevel_temp =
                    DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].DPILevel_cur;
                    DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].DPIData_Int_temp =
                    DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].DPIData_Int;
                }
                catch (Exception ex)
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint($"\tDevice : {DataCenter._MainWindow.MouseType.ToString()}" +
                                           $"\n\tFunction : DataIn_DPIStage" +
                                           $"\n\tInnerException : {ex.InnerException}" +
                                           $"\n\tSource : {ex.Source}" +
                                           $"\n\tMessage : {ex.Message}\n");
                }
            }));
        }
        private void LowbatteryIconShow()
        {

        }
        /// <summary>
        /// Only acts for the two types of this page and only while ReadFeedbackData is true, which
        /// the Sensor tab sets and the Buttons tab and unload clear. It queries the DPI stage, and
        /// when DPILevel_cur differs from the stored DPILevel it queries again after
        /// EnableRemoteControl and updates the UI and the stored levels as DataIn_DPIStage does.
        /// </summary>
        public void Illumination()
        {
            try
            {
                // Both flags are set on every call, before the MouseType and ReadFeedbackData
                // checks.
                Illumination_Status = true;
                Re_Illumination = false;
                if (DataCenter._MainWindow.MouseType == EnumMouseType.VERSAPRO_WIRELESS_Mouse || DataCenter._MainWindow.MouseType == EnumMouseType.VERSAPRO_WIRELESS_Dongle)
                {
                    if (ReadFeedbackData)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.GetDPILevel();
                        // Compares the stage just read with the stored one; if they are equal
                        // nothing more is sent or redrawn.
                        if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].DPILevel_cur != DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].DPILevel)
                        {
                            if (DataCenter._MainWindow.MouseType == EnumMouseType.VERSAPRO_WIRELESS_Mouse && DataCenter._MainWindow.MouseType == EnumMouseType.VERSAPRO_WIRELESS_Dongle)
                                return;
                            DataCenter._MainWindow.Device_Mouse_VERSAPROW.EnableRemoteControl();
                            DataCenter._MainWindow.Device_Mouse_VERSAPROW.GetDPILevel();
                            Dispatcher.Invoke(new Action(() =>
                            {
                                SetDPIStageUI(DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].DPILevel_cur);
                                DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].DPILevel =
                                DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].DPILevel_temp =
                                DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].DPILevel_cur;
                                DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].DPIData_Int_temp =
                                DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].DPIData_Int;
                            }));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint($"\n\n\t[ ERROR ]" +
                                        $"\n\tFunction : Illumination" +
                                        $"\n\tInnerException : {ex.InnerException}" +
                                        $"\n\tSource : {ex.Source}" +
                                        $"\n\tMessage : {ex.Message}\n");
            }
        }
        /// <summary>
        /// Stages 0 to 4 check RadioButton_DPI_1 to RadioButton_DPI_5; any other value leaves the
        /// radio buttons as they are. Both callers run it inside Dispatcher.Invoke, so the slider
        /// line outside the inner Invoke also runs on the UI thread.
        /// </summary>
        private void SetDPIStageUI(byte stage)
        {
            Dispatcher.Invoke(new Action(() =>
            {
                switch (stage)
                {
                    case 0:
                        RadioButton_DPI_1.IsChecked = true;
                        break;
                    case 1:
                        RadioButton_DPI_2.IsChecked = true;
                        break;
                    case 2:
                        RadioButton_DPI_3.IsChecked = true;
                        break;
                    case 3:
                        RadioButton_DPI_4.IsChecked = true;
                        break;
                    case 4:
                        RadioButton_DPI_5.IsChecked = true;
                        break;

                }
            }));
            //Slider
            Slider_DPI_All_NEW.Value = DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].DPIData_Int[DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].DPILevel_cur];
        }
        /// <summary>
        /// Creates GearPath + MouseType when it is missing; Usercontrolload calls it before the
        /// name files in that folder are checked.
        /// </summary>
        private void DirectoryDetect()
        {
            if (!Directory.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString()))
            {
                Directory.CreateDirectory(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString());
            }
        }
        /// <summary>
        /// Shows only the Buttons panel and its apply button, and clears ReadFeedbackData so
        /// Illumination stops polling the DPI stage while this tab is shown.
        /// </summary>
        private void RadioButton_Buttons_Checked(object sender, RoutedEventArgs e)
        {
            ReadFeedbackData = false;
            Canvas_Button.Visibility = Visibility.Visible;
            Canvas_Sensor.Visibility = Visibility.Collapsed;
            Canvas_GearMode.Visibility = Visibility.Collapsed;
            Canvas_POWER.Visibility = Visibility.Collapsed;
            Button_Apply.Visibility = Visibility.Visible;
            Sensor_Apply.Visibility = Visibility.Collapsed;
            POWER_Apply.Visibility = Visibility.Collapsed;
            GearMode_Apply.Visibility = Visibility.Collapsed;
            Macro_Apply.Visibility = Visibility.Collapsed;
            // The record checkbox comes back only if the macro setting panel was still visible,
            // since the Sensor and Power tabs hide both.
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
            {
                CheckBox_MacroRecord.Visibility = Visibility.Visible;
            }
            // The rename checkbox only returns when the action selector is at index 5.
            if (ComboBox_1_ActionsSelector.SelectedIndex == 5)
            {
                CheckBox_RenameMacro.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Shows only the Sensor panel and hides every macro control, including the macro setting
        /// panel. ReadFeedbackData is set last, turning on the DPI polling in Illumination.
        /// </summary>
        private void RadioButton_Sensor_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Button.Visibility = Visibility.Collapsed;
            Canvas_Sensor.Visibility = Visibility.Visible;
            Canvas_GearMode.Visibility = Visibility.Collapsed;
            Canvas_POWER.Visibility = Visibility.Collapsed;
            Button_Apply.Visibility = Visibility.Collapsed;
            Sensor_Apply.Visibility = Visibility.Visible;
            POWER_Apply.Visibility = Visibility.Collapsed;
            GearMode_Apply.Visibility = Visibility.Collapsed;
            Macro_Apply.Visibility = Visibility.Collapsed;
            CheckBox_RenameMacro.Visibility = Visibility.Collapsed;
            CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
            Canvas_MacroSetting.Visibility = Visibility.Collapsed;
            ReadFeedbackData = true;
        }
        /// <summary>
        /// Shows only the Power panel and hides the macro controls like the Sensor tab. It does not
        /// touch ReadFeedbackData, so DPI polling keeps whatever state the previous tab left.
        /// </summary>
        private void RadioButton_power_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Button.Visibility = Visibility.Collapsed;
            Canvas_Sensor.Visibility = Visibility.Collapsed;
            Canvas_GearMode.Visibility = Visibility.Collapsed;
            Canvas_POWER.Visibility = Visibility.Visible;
            Button_Apply.Visibility = Visibility.Collapsed;
            Sensor_Apply.Visibility = Visibility.Collapsed;
            POWER_Apply.Visibility = Visibility.Visible;
            GearMode_Apply.Visibility = Visibility.Collapsed;
            Macro_Apply.Visibility = Visibility.Collapsed;
            CheckBox_RenameMacro.Visibility = Visibility.Collapsed;
            CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
            Canvas_MacroSetting.Visibility = Visibility.Collapsed;
        }
    }
}
