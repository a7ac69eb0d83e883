/*
 * Wires the profile and macro rename panels, tears the device connection down when the page
 * unloads, sends low-battery OSD settings to another component, and copies device replies into the
 * controls. Replies arrive as events on DataCenter._MainWindow.Device_Mouse_GM41W, and each
 * handler moves its work onto the UI dispatcher before it touches a control. PageUnloaded detaches
 * those handlers before it stops the reader thread and closes the device. Renames share two name
 * lists: DeviceNameData is saved to storage, and DeviceNameData_Show feeds the combo boxes. Each
 * OSD command is a byte prefix from DataCenter followed by UTF-8 comma-separated text, and is sent
 * with C_Client.SendData to DataCenter.ComponentID.
 */
using Point = System.Windows.Point;
using System;
using System.Text;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Management;
using System.Windows.Threading;
using HidSharp;
using SharpDX;
using SharpDX.XInput;
using Microsoft.Win32;
using GongSolutions.Wpf.DragDrop;
using CS_CommonAPI;
using System.Windows.Shapes;
using Application = System.Windows.Application;
using Button = System.Windows.Controls.Button;
using TextBox = System.Windows.Controls.TextBox;
using Timers = System.Timers;
using Path = System.Windows.Shapes.Path;
using System.ComponentModel;

namespace UC_Gaming_Gear
{
    public partial class UC_GM41W_New : UserControl
    {
        /// <summary>
        /// Subscribes the rename, save, cancel and selection events of the profile and macro
        /// modules. While one module is in edit mode, its edit-mode handler disables the other
        /// module and the macro-record checkbox. Save or cancel enables them again, so only one
        /// rename can be open at a time.
        /// </summary>
        private void UC_ProfileandMacroModule_Load()
        {
            // b_return is set at the end of the method, so the handlers below are attached only
            // once however often the page is loaded again.
            if (b_return)
            {
                return;
            }

            #region ProfileModule
            // Entering profile rename shows the rename overlay and the bottom line. It also locks
            // the macro module and the record checkbox until save or cancel runs.
            ProfileModule.EditModeEntered += (s, args) =>
            {
                ProfileModule.Border_Disable_Rename.Visibility = Visibility.Visible;
                BottomLine.Visibility = Visibility.Visible;
                MacroModule.IsEnabled = false;
                CheckBox_MacroRecord.IsEnabled = false;
            };
            //【Profile】
            //  -Save
            ProfileModule.SaveRequested += (s, args) =>
            {
                // The real name data only stores a name that differs from the localized default
                // "<Profile> N". Here N is the one-based index, so index 0 is compared with
                // "<Profile> 1". A default name is stored as empty in DeviceNameData, but the
                // shown copy always takes the new name.
                if (args.NewName != (TryFindResource("T_String_Profile_") as String) + " " + (args.SelectedIndex + 1).ToString())
                {
                    DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData.ProfileName[args.SelectedIndex] = args.NewName;
                }
                else
                {
                    DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData.ProfileName[args.SelectedIndex] = "";
                }
                // The shown list always keeps the name exactly as typed, even when the stored copy
                // above was set to empty.
                DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData_Show.ProfileName[args.SelectedIndex] = args.NewName;

                // Only DeviceNameData is written to storage, so a default name is saved as an
                // empty entry, not as the localized text.
                NameDataManagement.SaveNameData(devicename, DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData);

                // 刷新 UI
                ProfileModule.SetItemsSource(null);
                ProfileModule.SetItemsSource(DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData_Show.ProfileName);
                // Selects the renamed entry again once the source has been replaced, then undoes
                // every change the edit-mode handler made.
                ProfileModule.SetSelectedIndex(args.SelectedIndex);
                ProfileModule.Border_Disable_Rename.Visibility = Visibility.Hidden;
                MacroModule.HideOverlay();
                BottomLine.Visibility = Visibility.Hidden;
                MacroModule.IsEnabled = true;
                CheckBox_MacroRecord.IsEnabled = true;
            };
            //  -Cancel
            ProfileModule.CancelRequested += (s, args) =>
            {
                // Cancel puts the old name back into the shown list only. DeviceNameData is left
                // as it was, and nothing is saved.
                DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData_Show.ProfileName[args.SelectedIndex] = args.OldName;

                // 刷新 UI
                ProfileModule.SetItemsSource(null);
                ProfileModule.SetItemsSource(DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData_Show.ProfileName);
                ProfileModule.SetSelectedIndex(args.SelectedIndex);
                ProfileModule.Border_Disable_Rename.Visibility = Visibility.Hidden;
                MacroModule.HideOverlay();
                BottomLine.Visibility = Visibility.Hidden;
                MacroModule.IsEnabled = true;
                CheckBox_MacroRecord.IsEnabled = true;
            };
            //  -Selection Change

            ProfileModule.ProfileSelectionChanged += ComboBox_Profile_SelectionChanged;
            #endregion

            #region MacroModule
            MacroModule.EditModeEntered += (s, args) =>
            {
                GM41W_Button_Macro_Editor.Visibility = Visibility.Hidden;
                BottomLine.Visibility = Visibility.Visible;
                // Fits the rename box into 850 units next to its two buttons. For example, buttons
                // 100 and 90 wide leave 660. ActualWidth is 0 until the buttons have been laid
                // out.
                MacroModule.TextBox_RenameMacro.Width = 850 - MacroModule.Button_RenameMacro_Save.ActualWidth - MacroModule.Button_RenameMacro_Cancel.ActualWidth;
                ProfileModule.IsEnabled = false;
                CheckBox_MacroRecord.IsEnabled = false;
                // Raises the macro module above its siblings while it is being renamed. Save and
                // cancel set its z-index back to 0.
                Panel.SetZIndex(MacroModule, 99);
            };
            //【Macro】
            //  -Save
            MacroModule.SaveRequested += (s, args) =>
            {
                // This follows the same rule as profiles. A name equal to the localized default
                // "<Macro> N" for index+1 is stored as empty in DeviceNameData, and only the shown
                // list takes it.
                if (args.NewName != (TryFindResource("T_String_Macro_") as String) + " " + (args.SelectedIndex + 1).ToString())
                {
                    DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData.MacroName[args.SelectedIndex] = args.NewName;
                }
                else
                {
                    DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData.MacroName[args.SelectedIndex] = "";
                }
                DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData_Show.MacroName[args.SelectedIndex] = args.NewName;

                // As with profiles, a name equal to the default is saved as empty, and the shown
                // list keeps the typed text.
                NameDataManagement.SaveNameData(devicename, DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData);

                // 刷新 UI
                MacroModule.SetItemsSource(null);
                MacroModule.SetItemsSource(DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData_Show.MacroName);
                MacroModule.SetSelectedIndex(args.SelectedIndex);
                GM41W_Button_Macro_Editor.Visibility = Visibility.Visible;
                BottomLine.Visibility = Visibility.Hidden;
                ProfileModule.IsEnabled = true;
                CheckBox_MacroRecord.IsEnabled = true;
                Panel.SetZIndex(MacroModule, 0);
            };
            //  -Cancel
            MacroModule.CancelRequested += (s, args) =>
            {
                // Restores the previous macro name in the shown list without writing to storage.
                DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData_Show.MacroName[args.SelectedIndex] = args.OldName;

                // 刷新 UI
                MacroModule.SetItemsSource(null);
                MacroModule.SetItemsSource(DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData_Show.MacroName);
                MacroModule.SetSelectedIndex(args.SelectedIndex);
                GM41W_Button_Macro_Editor.Visibility = Visibility.Visible;
                BottomLine.Visibility = Visibility.Hidden;
                ProfileModule.IsEnabled = true;
                CheckBox_MacroRecord.IsEnabled = true;
                Panel.SetZIndex(MacroModule, 0);
            };
            //  -Selection Change
            MacroModule.MacroSelectionChanged += ComboBox_ButtonSetting_SelectionChanged;
            #endregion


            // Marks the handlers as attached. Any later call returns at the guard at the top.
            b_return = true;
        }

        /// <summary>
        /// Runs PageUnloaded on a worker thread so the UI thread does not wait for device shutdown.
        /// If an earlier unload thread is still alive, it is aborted before the new one starts.
        /// </summary>
        public void UserControl_Unloaded(object sender, RoutedEventArgs e)  // 網頁隱藏時
        {
            if (Thread_GM41W_Unload == null)
            {
                Thread_GM41W_Unload = new Thread(PageUnloaded);
                Thread_GM41W_Unload.Start();
            }
            else
            {
                if (Thread_GM41W_Unload.IsAlive == true)
                {
                    Thread_GM41W_Unload.Abort();
                }
                Thread_GM41W_Unload = new Thread(PageUnloaded);
                Thread_GM41W_Unload.Start();
            }
        }

        /// <summary>
        /// Detaches the reply handlers first, so no device event reaches this control while the
        /// reader thread stops and the device closes. CloseDevice is called last, after the reader
        /// thread and Thread_GM41W have been aborted and their fields set to null.
        /// </summary>
        public void PageUnloaded()
        {
            DataCenter._MainWindow.Device_Mouse_GM41W.Handler_FwVer -= DataIn_FwVer;
            DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Battery -= DataIn_Battery;
            DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Profile -= DataIn_Profile;
            DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Sensor_PollingRate -= DataIn_PollingRate;
            DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Sensor_AngleSnap -= DataIn_AngleSnap;
            DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Sensor_LOD -= DataIn_LOD;
            DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Sensor_DpiIndex -= DataIn_DpiIndex;
            DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Sensor_DpiLevel -= DataIn_DpiLevel;
            DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Button_Function -= DataIn_Button;
            DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Button_Macro -= DataIn_Macro;
            DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Motion_Sync -= DataIn_Motion_Sync;

            // The reader thread field is set to null after the abort, so a later null check treats
            // the reader as stopped.
            if (DataCenter._MainWindow.Device_Mouse_GM41W.Thread_ReadInput != null)
            {
                DataCenter._MainWindow.Device_Mouse_GM41W.Thread_ReadInput.Abort();
                DataCenter._MainWindow.Device_Mouse_GM41W.Thread_ReadInput = null;
            }

            if (Thread_GM41W != null)
            {
                if (Thread_GM41W.IsAlive == true)
                {
                    Thread_GM41W.Abort();
                }
                Thread_GM41W = null;
            }
            DataCenter._MainWindow.Device_Mouse_GM41W.CloseDevice();
        }

        /// <summary>
        /// Clears the main canvas, hides the popup grid, and sets both device type and mouse type
        /// to Error. Once MouseType is neither GM41 type, the wait loop in GM41W ends.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Hidden;
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
            DataCenter._MainWindow.MouseType = MainWindow.EnumMouseType.Error;
        }

        #region LowbatteryOSD
        /// <summary>
        /// Reads the checkbox, profile, opacity slider and show-time boxes through a blocking
        /// Dispatcher.Invoke, so every value is set before the packet is built. The method can
        /// therefore be called from a non-UI thread. The profile number sent is the combo index
        /// plus one.
        /// </summary>
        private void SaveLowBatteryOSD()
        {
            string profile = "";
            this.Dispatcher.Invoke((new Action(() =>
            {
                OSDOnOff = Convert.ToBoolean(CheckBox_LowbatteryOSD.IsChecked);
                profile = (ProfileModule.ComboBox_Profile.SelectedIndex + 1).ToString();
                // Maps the slider percentage to a byte as percent times 255 / 100, for example 60
                // to 153. Any slider value other than these five leaves Transparent unchanged.
                if (Slider_OSD_Opacity.Value == 20)
                {
                    Transparent = (Byte)51;
                }
                else if (Slider_OSD_Opacity.Value == 40)
                {
                    Transparent = (Byte)102;
                }
                else if (Slider_OSD_Opacity.Value == 60)
                {
                    Transparent = (Byte)153;
                }
                else if (Slider_OSD_Opacity.Value == 80)
                {
                    Transparent = (Byte)204;
                }
                else if (Slider_OSD_Opacity.Value == 100)
                {
                    Transparent = (Byte)255;
                }
                // Each show time is clamped to 5–60 and written back to the text box, so the UI
                // displays what is sent. Empty or non-numeric text, or a value outside the short
                // range, keeps the previous show time and writes it back to the text box.
                ApplyShowtime(Timebox_10, ref Showtime_10);
                ApplyShowtime(Timebox_20, ref Showtime_20);
                ApplyShowtime(Timebox_30, ref Showtime_30);
            })));
            // bool.ToString writes "True" or "False". When the OSD is on, the text is
            // "GM41W,True,<profile>,<t10>,<t20>,<t30>,<opacity>", for example
            // "GM41W,True,2,30,25,20,255". When it is off, only the first three fields are sent.
            if (OSDOnOff)
            {
                byte[] Value = System.Text.Encoding.UTF8.GetBytes($"GM41W," + $"{OSDOnOff.ToString()}" + $"," + $"{profile}" + $"," + $"{Showtime_10}" + $"," + $"{Showtime_20}" + $"," + $"{Showtime_30}" + $"," + $"{Transparent}");
                // The buffer is the command prefix followed by the payload. Indexes below the
                // prefix length copy prefix bytes, and later indexes copy Value. For example, with
                // a 4-byte prefix, index 4 takes Value[0].
                byte[] tosend = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + Value.Length];
                for (int i = 0; i < tosend.Length; i++)
                {
                    tosend[i] = (i < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[i] : Value[i - DataCenter.CMD_SetLowbatteryTemp.Length]);
                }
                C_Client.SendData(DataCenter.ComponentID, tosend);
            }
            else
            {
                // The off command carries only the name, the flag and the profile, so the stored
                // show times and opacity are not sent.
                byte[] Value = System.Text.Encoding.UTF8.GetBytes($"GM41W," + $"{OSDOnOff.ToString()}" + $"," + $"{profile}");
                byte[] tosend = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + Value.Length];
                for (int i = 0; i < tosend.Length; i++)
                {
                    tosend[i] = (i < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[i] : Value[i - DataCenter.CMD_SetLowbatteryTemp.Length]);
                }
                C_Client.SendData(DataCenter.ComponentID, tosend);
            }
        }
        // Text that is not a short writes the stored show time back into the box. Otherwise the
        // value is clamped to 5–60 and stored, and a clamped value is written back to the box
        // first.
        private static void ApplyShowtime(TextBox box, ref int showtime)
        {
            short t;
            // Negative text such as "-3" parses and is clamped to 5 by the next branch.
            if (!short.TryParse(box.Text, out t))
            {
                box.Text = showtime.ToString();
            }
            else if (t < 5)
            {
                box.Text = "5";
                showtime = 5;
            }
            else if (t > 60)
            {
                box.Text = "60";
                showtime = 60;
            }
            else
            {
                // An in-range value is stored, but the box keeps its text as typed. For example,
                // "007" stores 7 and still shows "007".
                showtime = t;
            }
        }
        /// <summary>
        /// Sends two commands for the given profile. The first turns the OSD on with show times 30,
        /// 25, 20 and opacity 255, and the second turns it off. The defaults are stored and the OSD
        /// ends up disabled. Profilenumber is written as given, without adding one. The controls
        /// are then reset to match, asynchronously on the UI thread.
        /// </summary>
        private void ResetLowBatteryOSD(int Profilenumber)
        {
            byte[] Value = System.Text.Encoding.UTF8.GetBytes($"GM41W," + $"{true}" + $"," + $"{Profilenumber}" + $"," + $"{30}" + $"," + $"{25}" + $"," + $"{20}" + $"," + $"{255}");
            byte[] tosend = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + Value.Length];
            for (int i = 0; i < tosend.Length; i++)
            {
                tosend[i] = (i < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[i] : Value[i - DataCenter.CMD_SetLowbatteryTemp.Length]);
            }
            C_Client.SendData(DataCenter.ComponentID, tosend);

            Value = System.Text.Encoding.UTF8.GetBytes($"GM41W," + $"{false}" + $"," + $"{Profilenumber}");
            tosend = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + Value.Length];
            for (int i = 0; i < tosend.Length; i++)
            {
                tosend[i] = (i < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[i] : Value[i - DataCenter.CMD_SetLowbatteryTemp.Length]);
            }
            C_Client.SendData(DataCenter.ComponentID, tosend);

            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                Timebox_10.Text = "30";
                Timebox_20.Text = "25";
                Timebox_30.Text = "20";
                // Profilechange is set only when assigning 100 below changes the slider, since a
                // slider already at 100 raises no value change.
                if (Slider_OSD_Opacity.Value != 100)
                {
                    Profilechange = true;
                }
                Slider_OSD_Opacity.Value = 100;
                CheckBox_LowbatteryOSD.IsChecked = false;
                {
                    OSD_Alert_Message.Visibility = Visibility.Hidden;
                    Button_OSDAlertSetting.Tag = "1";
                }
                {
                    OSDOpacity_Popup.Visibility = Visibility.Hidden;
                    Button_OSDOpacitySetting.Tag = "1";
                }
            }));
        }
        #endregion

        #region Refresh UI
        /// <summary>
        /// Builds the label from the localized firmware-version prefix followed by the version text
        /// the device reported.
        /// </summary>
        private void DataIn_FwVer(object sender, EventArgs e)    // HID 回覆 Ver
        {
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                Label_Version.Text = (TryFindResource("T_String_FWVersion") as String) + DataCenter._MainWindow.Device_Mouse_GM41W.Version;
            }));
        }
        /// <summary>
        /// Unlike the other reply handlers, this one uses the blocking Dispatcher.Invoke, so the
        /// raising thread waits until the icons and device cards are updated. Any exception is
        /// logged and not rethrown.
        /// </summary>
        private void DataIn_Battery(object sender, EventArgs e)  // HID 回覆 電量
        {
            this.Dispatcher.Invoke((Action)(() =>
            {
                DataCenter._MainWindow.ProgramLogMessagePrint($"Get Battery value reply : {DataCenter._MainWindow.Device_Mouse_GM41W.Battrey}%");
                this.Textblock_Battery_ButtonPage.Text = $"{DataCenter._MainWindow.Device_Mouse_GM41W.Battrey}";
                try
                {
                    switch (DataCenter._MainWindow.MouseType)
                    {
                        // On the wired type, the charging icon is always shown. Matching device
                        // cards get the level with charging set to true.
                        case MainWindow.EnumMouseType.GM41Wired:
                            {
                                this.UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Visible;
                                this.UI_Button_Battery_Icon.Visibility = Visibility.Hidden;
                                if (DataCenter._MainWindow.UC_DeviceCardPanel.Children.Count != 0)
                                {
                                    foreach (UC_DeviceCard card in DataCenter._MainWindow.UC_DeviceCardPanel.Children)
                                    {
                                        if (card.DeviceType == MainWindow.EnumDeviceType.Mouse && card.MouseType == MainWindow.EnumMouseType.GM51W_Mouse)
                                        {
                                            card.SetBattery(DataCenter._MainWindow.Device_Mouse_GM41W.Battrey, true);
                                        }
                                    }
                                }
                            }; break;
                        case MainWindow.EnumMouseType.GM41Wireless:
                            {

                                // Picks the icon by level when not charging. 0 gives the 0 icon,
                                // above 80 the 100 icon, 61 to 80 the 80 icon, 41 to 60 the 60
                                // icon, 21 to 40 the 40 icon, and 1 to 20 the 20 icon. For
                                // example, 55 shows the 60 icon.
                                if (!DataCenter._MainWindow.Device_Mouse_GM41W.bCharging)
                                {
                                    this.UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Hidden;
                                    this.UI_Button_Battery_Icon.Visibility = Visibility.Visible;
                                    if (DataCenter._MainWindow.Device_Mouse_GM41W.Battrey == 0)
                                    {
                                        UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_0.png"));
                                    }
                                    else if (DataCenter._MainWindow.Device_Mouse_GM41W.Battrey > 80)
                                    {
                                        UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_100.png"));
                                    }
                                    else if (DataCenter._MainWindow.Device_Mouse_GM41W.Battrey > 60)
                                    {
                                        UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_80.png"));
                                    }
                                    else if (DataCenter._MainWindow.Device_Mouse_GM41W.Battrey > 40)
                                    {
                                        UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_60.png"));
                                    }
                                    else if (DataCenter._MainWindow.Device_Mouse_GM41W.Battrey > 20)
                                    {
                                        UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_40.png"));
                                    }
                                    else if (DataCenter._MainWindow.Device_Mouse_GM41W.Battrey >= 1)
                                    {
                                        UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_20.png"));
                                    }
                                }
                                else
                                {
                                    // This code already runs on the UI thread, so this queues the
                                    // icon swap to run after the current dispatcher work finishes.
                                    this.Dispatcher.InvokeAsync(new Action(() =>
                                    {
                                        this.UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Visible;
                                        this.UI_Button_Battery_Icon.Visibility = Visibility.Hidden;
                                    }));
                                }
                                // Passes the reported charging flag to each matching card, so the
                                // card follows the same charging state as the icon.
                                if (DataCenter._MainWindow.UC_DeviceCardPanel.Children.Count != 0)
                                {
                                    foreach (UC_DeviceCard card in DataCenter._MainWindow.UC_DeviceCardPanel.Children)
                                    {
                                        if (card.DeviceType == MainWindow.EnumDeviceType.Mouse && card.MouseType == MainWindow.EnumMouseType.GM51W_Dongle)
                                        {
                                            card.SetBattery(DataCenter._MainWindow.Device_Mouse_GM41W.Battrey, DataCenter._MainWindow.Device_Mouse_GM41W.bCharging);
                                        }
                                    }
                                }
                            }; break;
                    }
                }
                catch (Exception ex)
                {
                    // Catches failures from the icon loads and the card loop. For example, a panel
                    // child that is not a UC_DeviceCard fails the foreach cast and is logged here.
                    DataCenter._MainWindow.ErrorLogMessagePrint("GM41W DataIn_Battery", ex);
                }
            }));
        }

        /// <summary>
        /// Acts only when the reported profile differs from Profile_temp, so repeated replies for
        /// the same profile neither reset the button selection nor resend the command. The device
        /// profile is zero-based and is used as the combo index. The command sends index plus one,
        /// so profile 2 gives "GM41W,3".
        /// </summary>
        private void DataIn_Profile(object sender, EventArgs e)  // HID 回覆 Profile
        {
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                if (DataCenter._MainWindow.Device_Mouse_GM41W.Profile != Profile_temp)
                {
                    ProfileModule.ComboBox_Profile.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM41W.Profile;
                    // Selects the first button radio and loads its path and line from the two
                    // dictionaries, so the button page starts from button 1 after a profile
                    // switch.
                    radioButton = RadioButton_ButtonSetting1;
                    path = Dict_RadioToPath[(RadioButton)radioButton];
                    Line = Dict_RadioToLine[(RadioButton)radioButton];
                    radioButton.IsChecked = true;
                    // Profile_temp is updated before the command is sent, so a reply for the same
                    // profile that arrives next is ignored.
                    Profile_temp = DataCenter._MainWindow.Device_Mouse_GM41W.Profile;
                    // LowBattery
                    byte[] Value = System.Text.Encoding.UTF8.GetBytes($"GM41W," + $"{ProfileModule.ComboBox_Profile.SelectedIndex + 1}");
                    byte[] tosend = new byte[DataCenter.CMD_SetLowbatteryProfile.Length + Value.Length];
                    for (int i = 0; i < tosend.Length; i++)
                    {
                        tosend[i] = (i < DataCenter.CMD_SetLowbatteryProfile.Length ? DataCenter.CMD_SetLowbatteryProfile[i] : Value[i - DataCenter.CMD_SetLowbatteryProfile.Length]);
                    }
                    C_Client.SendData(DataCenter.ComponentID, tosend);
                }
            }));
        }
        private void DataIn_PollingRate(object sender, EventArgs e) // 回報PollingRate
        {
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                // The combo index is the base-2 logarithm of the reported rate, truncated by the
                // byte cast. For example, 1 gives 0, 8 gives 3, and 3 gives 1 (log2 about 1.58).
                ComboBox_PollingRateSwitch.SelectedIndex = (Byte)Math.Log(DataCenter._MainWindow.Device_Mouse_GM41W.PollingRate, 2);
            }));
        }
        private void DataIn_AngleSnap(object sender, EventArgs e) // 回報AngleSnap
        {
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                // Any nonzero angle-snap value checks the box.
                CheckBox_AngleSnap.IsChecked = (DataCenter._MainWindow.Device_Mouse_GM41W.AngleSnap != 0);
            }));
        }
        private void DataIn_LOD(object sender, EventArgs e) // 回報Lift off distance
        {
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                // LOD is reported one-based, so 1 selects combo index 0.
                ComboBox_LiftSwitch.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM41W.LOD - 1;
            }));
        }
        private void DataIn_DpiIndex(object sender, EventArgs e) // 回報DPI Index
        {
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                // Shows the DPI step stored for the current level. The text is the step times 100,
                // for example 16 shows "1600". Step 200 is 20000 and also checks the 20000
                // checkbox.
                Slider_DPI_All_NEW.Value = DataCenter._MainWindow.Device_Mouse_GM41W.DpiIndex[DataCenter._MainWindow.Device_Mouse_GM41W.DpiLevel];
                if (DataCenter._MainWindow.Device_Mouse_GM41W.DpiIndex[DataCenter._MainWindow.Device_Mouse_GM41W.DpiLevel] == 200)
                {
                    DPI_All_SliderValue.Text = "20000";
                    CheckBox_DPI20000.IsChecked = true;
                }
                else
                {
                    CheckBox_DPI20000.IsChecked = false;
                }
                DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100).ToString();
            }));
        }
        /// <summary>
        /// Checks the radio for levels 0 to 4. Any other level checks none, but the slider below
        /// still indexes DpiIndex with it. The slider and text are then refreshed the same way as
        /// in DataIn_DpiIndex.
        /// </summary>
        private void DataIn_DpiLevel(object sender, EventArgs e) // 回報目前DPI Level
        {
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                switch (DataCenter._MainWindow.Device_Mouse_GM41W.DpiLevel)
                {
                    case 0:
                        {
                            RadioButton_DPI_1.IsChecked = true; break;
                        };
                    case 1:
                        {
                            RadioButton_DPI_2.IsChecked = true; break;
                        };
                    case 2:
                        {
                            RadioButton_DPI_3.IsChecked = true; break;
                        };
                    case 3:
                        {
                            RadioButton_DPI_4.IsChecked = true; break;
                        };
                    case 4:
                        {
                            RadioButton_DPI_5.IsChecked = true; break;
                        };
                }
                Slider_DPI_All_NEW.Value = DataCenter._MainWindow.Device_Mouse_GM41W.DpiIndex[DataCenter._MainWindow.Device_Mouse_GM41W.DpiLevel];
                if (DataCenter._MainWindow.Device_Mouse_GM41W.DpiIndex[DataCenter._MainWindow.Device_Mouse_GM41W.DpiLevel] == 200)
                {
                    DPI_All_SliderValue.Text = "20000";
                    CheckBox_DPI20000.IsChecked = true;
                }
                else
                {
                    CheckBox_DPI20000.IsChecked = false;
                }
                DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100).ToString();
            }));
        }
        /// <summary>
        /// Refreshes the labels of buttons 0 to 4 on every reply. The function combo boxes are
        /// reloaded only when the reply is for the button being edited, so replies for other
        /// buttons do not overwrite the editor.
        /// </summary>
        private void DataIn_Button(object sender, Class_Mouse_GM41W.ButtonDataEventArgs e)   // 按鍵
        {
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                for (int i = 0; i < 5; i++)
                {
                    UILoadData_ButtonString(i);
                }
                if (e.ButtonNum == DataCenter._MainWindow.Device_Mouse_GM41W.SelectedButton)
                {
                    UILoadData_ButtonComboBox(DataCenter._MainWindow.Device_Mouse_GM41W.SelectedButton);
                }
            }));

        }

        /// <summary>
        /// MacroData holds 3-byte entries. The scan checks the first byte of up to 120 entries
        /// (indexes 0, 3, … 357) and stops at the first 0x00 or 0xFF. For example, valid entries 0
        /// to 4 with entry 5 starting 0x00 give length 5, and no terminator gives 120. The length
        /// is stored before ShowMacro draws the list.
        /// </summary>
        private void DataIn_Macro(object sender, EventArgs e)    // 巨集
        {
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                Byte i = 0;
                for (i = 0; i < 120; i++)
                {
                    if ((DataCenter._MainWindow.Device_Mouse_GM41W.MacroData[i * 3]) == 0x00 || (DataCenter._MainWindow.Device_Mouse_GM41W.MacroData[i * 3]) == 0xFF)
                    {
                        break;
                    }
                }
                DataCenter._MainWindow.Device_Mouse_GM41W.GM41WMacroLength = i;
                ShowMacro();
            }));
        }

        private void DataIn_Motion_Sync(object sender, EventArgs e) // Motion_Sync
        {
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                // bSelf is true only while the reply sets the checkbox, so code that reads it can
                // tell this change came from the device and not from the user.
                bSelf = true;
                if (DataCenter._MainWindow.Device_Mouse_GM41W.bMotionSync == 1)
                {
                    CheckBox_MotionSync.IsChecked = true;
                }
                else
                {
                    CheckBox_MotionSync.IsChecked = false;
                }
                bSelf = false;
            }));
        }

        private void DataIn_LED_Sleep_Mode(object sender, EventArgs e) // LED Sleep Mode
        {
            this.Dispatcher.InvokeAsync(new Action(() =>
            {
                // Uses the same bSelf bracket as the motion-sync reply. A value of 1 checks the
                // box, and any other value clears it.
                bSelf = true;
                if (DataCenter._MainWindow.Device_Mouse_GM41W.bLEDSleepMode == 1)
                {
                    CheckBox_LEDSleepMode.IsChecked = true;
                }
                else
                {
                    CheckBox_LEDSleepMode.IsChecked = false;
                }
                bSelf = false;
            }));
        }
        #endregion

        #region 全局函數
        /// <summary>
        /// Polls every 200 ms while the mouse type is either GM41 type. Once it changes, for
        /// example when Button_Close_Click sets Error, the reader thread is aborted and cleared if
        /// the device no longer reports a connection.
        /// </summary>
        private void GM41W()    // Thread_01
        {

            while (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM41Wireless || DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM41Wired) { Thread.Sleep(200); }

            if (!DataCenter._MainWindow.Device_Mouse_GM41W.IsDeviceConnect())
            {
                if (DataCenter._MainWindow.Device_Mouse_GM41W.Thread_ReadInput != null)
                {
                    DataCenter._MainWindow.Device_Mouse_GM41W.Thread_ReadInput.Abort();
                    DataCenter._MainWindow.Device_Mouse_GM41W.Thread_ReadInput = null;
                }
            }
        }
        #endregion

        #region  TextBox Caret
        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Every caret or selection move in a wired text box repositions the drawn caret.
            ChangeCaretPos(sender as TextBox);
        }

        /// <summary>
        /// Draws Border_Caret as a custom caret at the text box's caret index. An infinite X or Y,
        /// as in Rect.Empty when no character rectangle is available, skips the update. The border
        /// is made visible only while a text box has focus.
        /// </summary>
        void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            //获取位置
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);         // 移動藍線位置

            if (!double.IsInfinity(Rect_Caret.X) && !double.IsInfinity(Rect_Caret.Y))       // 計算藍線顯示位置及對輸入友善
            {
                //如果有焦点
                if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible)
                    Border_Caret.Visibility = Visibility.Visible;

                // The text box origin is translated into Canvas_PopContent coordinates, and the
                // character rectangle is added to it. The height is cut by 8 and the top moved
                // down by 4, so the line sits 4 units inside the top and bottom. For example,
                // origin (100, 50) with rect Y 2 and height 30 gives top 56 and height 22.
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), DataCenter._GM41W.Canvas_PopContent);
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }

        //textBox获取焦点
        internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Lets ChangeCaretPos show the caret border while a text box has focus.
            GetTextBoxFocus = true;
        }

        //textBox失去焦点
        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Collapses the caret border on blur, and clears the flag so later selection changes
            // do not show it again.
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Collapsed;
        }
        #endregion
    }
}
