/*
 * Event handlers for the GC300W gamepad panel copy the state of the device object at
 * DataCenter._MainWindow.Device_GamePad_GC300W into this control. The handlers that take (object
 * sender, EventArgs e) wrap every control access in Dispatcher.Invoke, so they can be raised from
 * a non-UI thread. Most per-profile values are read through GamePad_Profile[Profile], so the
 * device's current Profile index decides which profile's mapping and stick settings are shown. Two
 * lookup methods turn a raw mapping byte into a display string and a pair of combobox indices. The
 * tab RadioButton handlers show one settings canvas, hide the others, and stop the trigger-reading
 * thread when it exists.
 */
using CommonAPI;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace UC_Gaming_Gear
{
    public partial class UC_GamePad_GC300W : UserControl
    {
        /// <summary>
        /// Refreshes the four mapping rows (M1 to M4) from the active profile. It first logs the
        /// raw bytes, then on the UI thread sets each INFO label from GetMappingFunctionString and
        /// each combobox pair from GetMappingComboboxIndex. GetReturn is cleared only after the UI
        /// work has finished. If anything throws first, GetReturn keeps its old value and the error
        /// is only logged.
        /// </summary>
        public void UpdateMapping(object sender, EventArgs e)
        {
            try
            {
                // Logs the raw mapping bytes joined with "/", for example "UpdateMapping :
                // 1/2/97/0", before any UI change is made.
                DataCenter._MainWindow.ProgramLogMessagePrint("UpdateMapping : " + DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M1.ToString() + "/" + DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M2.ToString() + "/" + DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M3.ToString() + "/" + DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M4.ToString());
                // Dispatcher.Invoke is synchronous, so control returns here only after every label
                // and combobox below has been set. A caller waiting on GetReturn therefore sees it
                // cleared only after the UI matches the device.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    this.INFO_Mapping_M1Value.Text = GetMappingFunctionString(DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M1);
                    this.INFO_Mapping_M2Value.Text = GetMappingFunctionString(DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M2);
                    this.INFO_Mapping_M3Value.Text = GetMappingFunctionString(DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M3);
                    this.INFO_Mapping_M4Value.Text = GetMappingFunctionString(DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M4);

                    // The returned array is [category, item]. Category selects the row in
                    // ComboBox_M1, and item selects the entry in whichever sub-combobox belongs to
                    // that category. Example: mapping byte 97 gives [1, 1], so ComboBox_M1 gets
                    // index 1 and ComboBox_M1_StickMap gets index 1.
                    int[] M1ComboboxIndex = GetMappingComboboxIndex(DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M1);
                    this.ComboBox_M1.SelectedIndex = M1ComboboxIndex[0];
                    // Only categories 0, 1 and 2 have a sub-combobox. For categories 3, 4 and 5
                    // only the top combobox changes, and the sub-comboboxes keep their previous
                    // selection.
                    switch (M1ComboboxIndex[0])
                    {
                        case 0:
                            // Category 0 covers mapping bytes 1 to 14, which land on ButtonMap
                            // indices 0 to 13. For example, byte 9 gives index 8.
                            this.ComboBox_M1_ButtonMap.SelectedIndex = M1ComboboxIndex[1];
                            break;
                        case 1:
                        case 2:
                            // Categories 1 and 2 both drive the StickMap combobox. Byte 15
                            // (category 2) therefore selects StickMap index 0, the same entry as
                            // byte 96.
                            this.ComboBox_M1_StickMap.SelectedIndex = M1ComboboxIndex[1];
                            break;
                    }
                    // Same translation as M1, applied to the second mapping slot and its own
                    // combobox pair.
                    int[] M2ComboboxIndex = GetMappingComboboxIndex(DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M2);
                    this.ComboBox_M2.SelectedIndex = M2ComboboxIndex[0];
                    switch (M2ComboboxIndex[0])
                    {
                        case 0:
                            this.ComboBox_M2_ButtonMap.SelectedIndex = M2ComboboxIndex[1];
                            break;
                        case 1:
                        case 2:
                            this.ComboBox_M2_StickMap.SelectedIndex = M2ComboboxIndex[1];
                            break;
                    }
                    // Same translation as M1, applied to the third mapping slot.
                    int[] M3ComboboxIndex = GetMappingComboboxIndex(DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M3);
                    this.ComboBox_M3.SelectedIndex = M3ComboboxIndex[0];
                    switch (M3ComboboxIndex[0])
                    {
                        case 0:
                            this.ComboBox_M3_ButtonMap.SelectedIndex = M3ComboboxIndex[1];
                            break;
                        case 1:
                        case 2:
                            this.ComboBox_M3_StickMap.SelectedIndex = M3ComboboxIndex[1];
                            break;
                    }
                    // Same translation as M1, applied to the fourth mapping slot.
                    int[] M4ComboboxIndex = GetMappingComboboxIndex(DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M4);
                    this.ComboBox_M4.SelectedIndex = M4ComboboxIndex[0];
                    switch (M4ComboboxIndex[0])
                    {
                        case 0:
                            this.ComboBox_M4_ButtonMap.SelectedIndex = M4ComboboxIndex[1];
                            break;
                        case 1:
                        case 2:
                            this.ComboBox_M4_StickMap.SelectedIndex = M4ComboboxIndex[1];
                            break;
                    }
                }));
                // Runs after the synchronous Invoke above has returned. It is skipped when an
                // exception jumps to the catch block.
                DataCenter._MainWindow.Device_GamePad_GC300W.GetReturn = false;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("UpdateMapping", ex);
            }
        }

        /// <summary>
        /// Pushes the GC300W battery level to every device card whose type is GamePad with
        /// GamePadType Force_Pro_wired or Force_Pro_wireless. Each matching card receives the same
        /// Battery value, plus a flag that is true only when BatteryStatus is 1 or 2. Unlike the
        /// other handlers there is no try/catch here, so an exception raised inside the Invoke
        /// reaches the caller of this handler.
        /// </summary>
        public void UpdateBattery(object sender, EventArgs e)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                if (DataCenter._MainWindow.UC_DeviceCardPanel.Children.Count != 0)
                {
                    // The foreach casts each panel child to UC_DeviceCard. The panel must
                    // therefore hold only device cards, or the loop throws InvalidCastException.
                    foreach (UC_DeviceCard ucDeviceCard in DataCenter._MainWindow.UC_DeviceCardPanel.Children)
                    {
                        if (ucDeviceCard.DeviceType == MainWindow.EnumDeviceType.GamePad && ucDeviceCard.GamePadType == MainWindow.EnumGamePadType.Force_Pro_wired)
                        {

                            // BatteryStatus 1 or 2 passes true to SetBattery, and any other value
                            // (including 0) passes false. The level argument itself is passed
                            // through unchanged.
                            if (DataCenter._MainWindow.Device_GamePad_GC300W.BatteryStatus == 1 || DataCenter._MainWindow.Device_GamePad_GC300W.BatteryStatus == 2)
                            {
                                ucDeviceCard.SetBattery(DataCenter._MainWindow.Device_GamePad_GC300W.Battery, true);
                            }
                            else
                            {
                                ucDeviceCard.SetBattery(DataCenter._MainWindow.Device_GamePad_GC300W.Battery, false);
                            }
                        }
                        else if (ucDeviceCard.DeviceType == MainWindow.EnumDeviceType.GamePad && ucDeviceCard.GamePadType == MainWindow.EnumGamePadType.Force_Pro_wireless)
                        {

                            // Wireless cards use exactly the same status test and the same GC300W
                            // values as wired cards.
                            if (DataCenter._MainWindow.Device_GamePad_GC300W.BatteryStatus == 1 || DataCenter._MainWindow.Device_GamePad_GC300W.BatteryStatus == 2)
                            {
                                ucDeviceCard.SetBattery(DataCenter._MainWindow.Device_GamePad_GC300W.Battery, true);
                            }
                            else
                            {
                                ucDeviceCard.SetBattery(DataCenter._MainWindow.Device_GamePad_GC300W.Battery, false);
                            }
                        }
                    }
                }
            }));

        }

        /// <summary>
        /// Selects the profile combobox entry whose index equals the device's Profile number. The
        /// combobox items must be in the same order as the profile indices, because no lookup is
        /// done.
        /// </summary>
        public void UpdateProfile(object sender, EventArgs e)
        {
            try
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("UpdateProfile : " + DataCenter._MainWindow.Device_GamePad_GC300W.Profile.ToString());

                this.Dispatcher.Invoke(new Action(() =>
                {
                    // Setting SelectedIndex from code can raise the combobox's SelectionChanged
                    // event, so any handler attached there also runs during this update.
                    this.ComboBox_Profile.SelectedIndex = DataCenter._MainWindow.Device_GamePad_GC300W.Profile;

                }));
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("UpdateProfile", ex);
            }
        }

        /// <summary>
        /// Chooses which device picture the panel shows. Any nonzero DeviceVersion shows
        /// Device_Image_STALKER2 and hides Device_Image, and 0 does the opposite. Exactly one of
        /// the two is visible afterwards. Errors here are logged under the "UpdateProfile" tag, not
        /// under this method's name.
        /// </summary>
        public void UpdateDeviceVersion(object sender, EventArgs e)
        {
            try
            {
                if (DataCenter._MainWindow.Device_GamePad_GC300W.DeviceVersion != 0)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        this.Device_Image.Visibility = Visibility.Collapsed;
                        this.Device_Image_STALKER2.Visibility = Visibility.Visible;
                    }));
                    // The log line is written after Invoke returns, so it appears only after the
                    // image swap has been applied.
                    DataCenter._MainWindow.ProgramLogMessagePrint(" STALKER 2 Version ");
                }
                else
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        this.Device_Image.Visibility = Visibility.Visible;
                        this.Device_Image_STALKER2.Visibility = Visibility.Collapsed;
                    }));
                    DataCenter._MainWindow.ProgramLogMessagePrint(" Normal Version");
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("UpdateProfile", ex);
            }
        }

        /// <summary>
        /// Reacts to the manual calibration result. Success hides the manual calibration canvas,
        /// shows the success canvas for about 1.5 seconds, then hides it again. Fail hides the
        /// manual canvas and shows the fail canvas, which stays visible because nothing in this
        /// method hides it. Null and Doing change nothing, and any other value falls through the
        /// switch without effect.
        /// </summary>
        public void UpdateCalibration_Status(object sender, EventArgs e)
        {
            try
            {
                switch (DataCenter._MainWindow.Device_GamePad_GC300W.Calibration_Status)
                {

                    // The enum value is cast to int because Calibration_Status on the device is
                    // compared as a plain integer.
                    case (int)DataCenter.Calibration_Status.Success:

                        this.Dispatcher.Invoke(new Action(() =>
                        {

                            // The manual canvas is collapsed only if it is open, so a result that
                            // arrives while that canvas is hidden still shows the success canvas.
                            if (this.Manual_Calibration_Canvas.Visibility == Visibility.Visible)
                            {

                                this.Manual_Calibration_Canvas.Visibility = Visibility.Collapsed;
                            }
                            this.Manual_Calibration_Success_Canvas.Visibility = Visibility.Visible;
                        }));
                        // The sleep sits between two separate Invoke calls, so it blocks only the
                        // thread that raised the event. The UI can draw the success canvas during
                        // the pause only when this handler runs off the UI thread. On the UI
                        // thread, both Invokes run inline and the sleep freezes the window.
                        Thread.Sleep(1500);
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            this.Manual_Calibration_Success_Canvas.Visibility = Visibility.Collapsed;
                        }));
                        break;
                    // On failure the fail canvas is opened and left open. Closing it has to happen
                    // elsewhere.
                    case (int)DataCenter.Calibration_Status.Fail:
                        this.Dispatcher.Invoke(new Action(() =>
                        {

                            if (this.Manual_Calibration_Canvas.Visibility == Visibility.Visible)
                            {
                                this.Manual_Calibration_Canvas.Visibility = Visibility.Collapsed;
                            }
                            this.Manual_Calibration_Fail_Canvas.Visibility = Visibility.Visible;
                        }));
                        break;
                    // Null and Doing are listed explicitly so that these states do nothing.
                    case (int)DataCenter.Calibration_Status.Null:
                    case (int)DataCenter.Calibration_Status.Doing:
                        break;

                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("UpdateCalibration_Status", ex);
            }
        }

        /// <summary>
        /// Handles an auto calibration status report from the device. GetAutoCalibration is true
        /// while the status is being processed and is set back to false on both the normal path and
        /// the exception path.
        /// </summary>
        public void UpdateAutoCalibration_Status(object sender, EventArgs e)
        {
            try
            {
                // Set before the switch so that any code checking GetAutoCalibration during the UI
                // round-trip sees it as true.
                GetAutoCalibration = true;
                switch (DataCenter._MainWindow.Device_GamePad_GC300W.AutoCalibration_Status)
                {
                    case (int)DataCenter.AutoCalibration_Status.Finish:
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                        }));
                        break;
                    case (int)DataCenter.AutoCalibration_Status.Doing:
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                        }));
                        break;
                }
                GetAutoCalibration = false;
            }
            catch (Exception ex)
            {
                // Reset here as well so that a thrown exception cannot leave GetAutoCalibration
                // stuck at true.
                GetAutoCalibration = false;
                DataCenter._MainWindow.ErrorLogMessagePrint("UpdateCalibration_Status", ex);
            }
        }

        /// <summary>
        /// Shows the firmware version as a localized prefix followed by FWVersion.
        /// </summary>
        public void UpdateFW(object sender, EventArgs e)
        {
            try
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    // TryFindResource returns null when "T_String_FWVersion" is not found. Casting
                    // that null to string and concatenating it leaves only the version text, for
                    // example a bare version number with no label.
                    this.Label_Version.Text = (string)this.TryFindResource("T_String_FWVersion") + DataCenter._MainWindow.Device_GamePad_GC300W.FWVersion;

                }));
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("UpdateFW", ex);
            }
        }

        /// <summary>
        /// Turns a mapping byte into the text shown in the INFO mapping rows. Bytes 1 to 17 and 60
        /// to 64 have names, and every other value (including 0 and 96 to 100) returns "Not
        /// assign". Its value set differs from GetMappingComboboxIndex: bytes 60 to 64 are named
        /// here but fall into category 4 there, and bytes 96 to 100 show "Not assign" here but
        /// select stick entries there. A new value must be added to both methods.
        /// </summary>
        private string GetMappingFunctionString(byte MappingValue)
        {
            // The initial empty string is always replaced, because every path through the switch,
            // including default, assigns a value.
            string ReturnString = "";
            switch (MappingValue)
            {
                case 1:
                    ReturnString = "Button A";
                    break;
                case 2:
                    ReturnString = "Button B";
                    break;
                case 3:
                    ReturnString = "Button X";
                    break;
                case 4:
                    ReturnString = "Button Y";
                    break;
                case 5:
                    ReturnString = "Button Up";
                    break;
                case 6:
                    ReturnString = "Button Down";
                    break;
                case 7:
                    ReturnString = "Button Left";
                    break;
                case 8:
                    ReturnString = "Button Right";
                    break;
                case 9:
                    ReturnString = "Button LB";
                    break;
                case 10:
                    ReturnString = "Button RB";
                    break;
                case 11:
                    ReturnString = "Button LSB";
                    break;
                case 12:
                    ReturnString = "Button RSB";
                    break;
                case 13:
                    ReturnString = "Button LT";
                    break;
                case 14:
                    ReturnString = "Button RT";
                    break;
                case 15:
                    ReturnString = "Screen Shot";
                    break;
                case 16:
                    ReturnString = "Screen recording";
                    break;
                case 17:
                    ReturnString = "Launch PELRAVEL Center";
                    break;
                // Values 60 to 64 form a separate block from the 1 to 17 range. They are displayed
                // here but have no combobox position of their own.
                case 60:
                    ReturnString = "FPS Gaming mode";
                    break;
                case 61:
                    ReturnString = "FPS Sniper mode";
                    break;
                case 62:
                    ReturnString = "Infiltration mode";
                    break;
                case 63:
                    ReturnString = "Acade /Fighting mode";
                    break;
                case 64:
                    ReturnString = "Racing /Sporting mode";
                    break;
                // Any byte not listed above, including 0, shows "Not assign".
                default:
                    ReturnString = "Not assign";
                    break;
            }
            return ReturnString;
        }

        /// <summary>
        /// Turns a mapping byte into a two-element array: index 0 is the row for the top mapping
        /// combobox (the category) and index 1 is the row inside that category's sub-combobox.
        /// Bytes 1 to 14 give [0, byte - 1]. Bytes 96 to 100 give [1, byte - 96]. Bytes 15, 16 and
        /// 17 give [2, 0], [3, 0] and [5, 0]. Everything else gives [4, 0]. Every result is written
        /// to the program log.
        /// </summary>
        private int[] GetMappingComboboxIndex(byte MappingValue)
        {
            // A new int[2] starts as [0, 0], but every case below sets both elements explicitly.
            int[] ReturnInt = new int[2];
            switch (MappingValue)
            {
                // Button block: byte n maps to ButtonMap row n - 1, so byte 1 gives [0, 0] and
                // byte 14 gives [0, 13].
                case 1:
                    ReturnInt[0] = 0;
                    ReturnInt[1] = 0;
                    break;
                case 2:
                    ReturnInt[0] = 0;
                    ReturnInt[1] = 1;
                    break;
                case 3:
                    ReturnInt[0] = 0;
                    ReturnInt[1] = 2;
                    break;
                case 4:
                    ReturnInt[0] = 0;
                    ReturnInt[1] = 3;
                    break;
                case 5:
                    ReturnInt[0] = 0;
                    ReturnInt[1] = 4;
                    break;
                case 6:
                    ReturnInt[0] = 0;
                    ReturnInt[1] = 5;
                    break;
                case 7:
                    ReturnInt[0] = 0;
                    ReturnInt[1] = 6;
                    break;
                case 8:
                    ReturnInt[0] = 0;
                    ReturnInt[1] = 7;
                    break;
                case 9:
                    ReturnInt[0] = 0;
                    ReturnInt[1] = 8;
                    break;
                case 10:
                    ReturnInt[0] = 0;
                    ReturnInt[1] = 9;
                    break;
                case 11:
                    ReturnInt[0] = 0;
                    ReturnInt[1] = 10;
                    break;
                case 12:
                    ReturnInt[0] = 0;
                    ReturnInt[1] = 11;
                    break;
                case 13:
                    ReturnInt[0] = 0;
                    ReturnInt[1] = 12;
                    break;
                case 14:
                    ReturnInt[0] = 0;
                    ReturnInt[1] = 13;
                    break;
                case 15:
                    // Bytes 15, 16 and 17 each have a category of their own with sub-index 0.
                    // Category 5 is used only by byte 17.
                    ReturnInt[0] = 2;
                    ReturnInt[1] = 0;
                    break;
                case 16:
                    ReturnInt[0] = 3;
                    ReturnInt[1] = 0;
                    break;
                case 17:
                    ReturnInt[0] = 5;
                    ReturnInt[1] = 0;
                    break;
                // Stick block: byte n maps to StickMap row n - 96, so byte 96 gives [1, 0] and
                // byte 100 gives [1, 4].
                case 96:
                    ReturnInt[0] = 1;
                    ReturnInt[1] = 0;
                    break;
                case 97:
                    ReturnInt[0] = 1;
                    ReturnInt[1] = 1;
                    break;
                case 98:
                    ReturnInt[0] = 1;
                    ReturnInt[1] = 2;
                    break;
                case 99:
                    ReturnInt[0] = 1;
                    ReturnInt[1] = 3;
                    break;
                case 100:
                    ReturnInt[0] = 1;
                    ReturnInt[1] = 4;
                    break;
                // Unlisted bytes, including 0 and 60 to 64, map to category 4. UpdateMapping then
                // leaves both sub-comboboxes untouched.
                default:
                    ReturnInt[0] = 4;
                    ReturnInt[1] = 0;
                    break;
            }
            // Logs the pair as "ReturnIndex : category/item", for example "ReturnIndex : 0/8" for
            // byte 9.
            DataCenter._MainWindow.ProgramLogMessagePrint("ReturnIndex : " + ReturnInt[0].ToString() + "/" + ReturnInt[1].ToString());
            return ReturnInt;
        }

        /// <summary>
        /// Closes the popup. It removes everything from the main window's Canvas_Main (this control
        /// included), collapses grid_pop_window, sends CMD_SetLED_DPISync through
        /// SetMysticLightSync with an empty string, and sets the main window's DeviceType and
        /// GamePadType back to Error.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
            DataCenter._MainWindow.GamePadType = MainWindow.EnumGamePadType.Error;
        }

        /// <summary>
        /// Shows the INFO tab. It hides the other five settings canvases along with Bottom_Line and
        /// Unplug_Warning, which are visible on every other tab.
        /// </summary>
        private void RadioButton_INFO_Click(object sender, RoutedEventArgs e)
        {
            // The button is forced back to checked, so clicking the current tab keeps it selected
            // instead of clearing it.
            if (this.RadioButton_INFO.IsChecked == false)
            {
                this.RadioButton_INFO.IsChecked = true;
            }

            this.Canvas_INFO.Visibility = Visibility.Visible;
            this.Canvas_MAPPING.Visibility = Visibility.Collapsed;
            this.Canvas_VIBRATION.Visibility = Visibility.Collapsed;
            this.Canvas_STICK.Visibility = Visibility.Collapsed;
            this.Canvas_TRIGGER.Visibility = Visibility.Collapsed;
            this.Canvas_POWER.Visibility = Visibility.Collapsed;
            this.Bottom_Line.Visibility = Visibility.Collapsed;
            this.Unplug_Warning.Visibility = Visibility.Collapsed;
            // Every tab handler stops the trigger-reading thread when Thread_Read_TriggerState is
            // non-null, so that thread does not keep running on tabs that do not use it.
            if (Thread_Read_TriggerState != null)
            {
                Thread_Trigger_Stop();
            }
        }

        /// <summary>
        /// Shows the MAPPING tab. It uses the same visibility pattern as the INFO tab, but with
        /// Bottom_Line and Unplug_Warning visible.
        /// </summary>
        private void RadioButton_MAPPING_Click(object sender, RoutedEventArgs e)
        {
            if (this.RadioButton_MAPPING.IsChecked == false)
            {
                this.RadioButton_MAPPING.IsChecked = true;
            }
            this.Canvas_INFO.Visibility = Visibility.Collapsed;
            this.Canvas_MAPPING.Visibility = Visibility.Visible;
            this.Canvas_VIBRATION.Visibility = Visibility.Collapsed;
            this.Canvas_STICK.Visibility = Visibility.Collapsed;
            this.Canvas_TRIGGER.Visibility = Visibility.Collapsed;
            this.Canvas_POWER.Visibility = Visibility.Collapsed;
            this.Bottom_Line.Visibility = Visibility.Visible;
            this.Unplug_Warning.Visibility = Visibility.Visible;
            if (Thread_Read_TriggerState != null)
            {
                Thread_Trigger_Stop();
            }
        }

        /// <summary>
        /// Shows the VIBRATION tab and picks its picture. UI_Platform equal to 11 shows
        /// Image_Vibration_STALKER2, and any other value shows Image_Vibration.
        /// </summary>
        private void RadioButton_VIBRATION_Click(object sender, RoutedEventArgs e)
        {
            if (this.RadioButton_VIBRATION.IsChecked == false)
            {
                this.RadioButton_VIBRATION.IsChecked = true;
            }
            this.Canvas_INFO.Visibility = Visibility.Collapsed;
            this.Canvas_MAPPING.Visibility = Visibility.Collapsed;
            this.Canvas_VIBRATION.Visibility = Visibility.Visible;
            this.Canvas_STICK.Visibility = Visibility.Collapsed;
            this.Canvas_TRIGGER.Visibility = Visibility.Collapsed;
            this.Canvas_POWER.Visibility = Visibility.Collapsed;
            this.Bottom_Line.Visibility = Visibility.Visible;
            this.Unplug_Warning.Visibility = Visibility.Visible;
            // This choice depends on DataCenter.PlatformInfo.UI_Platform, whereas
            // UpdateDeviceVersion picks the INFO picture from the device's DeviceVersion. The two
            // can disagree.
            if (DataCenter.PlatformInfo.UI_Platform == 11)
            {
                this.Image_Vibration.Visibility = Visibility.Collapsed;
                this.Image_Vibration_STALKER2.Visibility = Visibility.Visible;
            }
            else
            {
                this.Image_Vibration.Visibility = Visibility.Visible;
                this.Image_Vibration_STALKER2.Visibility = Visibility.Collapsed;
            }

            if (Thread_Read_TriggerState != null)
            {
                Thread_Trigger_Stop();
            }
        }

        /// <summary>
        /// Shows the STICK tab after loading the selected stick's curve points, dead zone and outer
        /// threshold into the chart and sliders. Unlike the other tab handlers, it does not force
        /// its own radio button to checked.
        /// </summary>
        private void RadioButton_STICK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The log always reports the left stick's three curve points, whichever stick
                // button is checked. Each Y value is written as 100 minus the stored value, and
                // "F0" drops the decimals.
                DataCenter._MainWindow.ProgramLogMessagePrint("Stick Point Place Init : A : " + DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.CurvePoint_1[0].ToString("F0") + " / " + (100 - DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.CurvePoint_1[1]).ToString("F0") + "\nB : " + DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.CurvePoint_2[0].ToString("F0") + " / " + (100 - DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.CurvePoint_2[1]).ToString("F0") + "\nC : " + DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.CurvePoint_3[0].ToString("F0") + " / " + (100 - DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.CurvePoint_3[1]).ToString("F0"));

                // If neither STICK_Button_Left nor STICK_Button_Right is checked, the chart and
                // sliders keep their previous values.
                if (this.STICK_Button_Left.IsChecked == true)
                {
                    // The chart's Y axis is flipped against the stored curve value. A stored point
                    // (40, 30) is placed at (40, 70).
                    this.STICK_ValueChart.UpdatePointCenter("PointA",(double)DataCenter._MainWindow. Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.CurvePoint_1[0],(double)( 100- DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.CurvePoint_1[1]));
                    this.STICK_ValueChart.UpdatePointCenter("PointB",(double)DataCenter._MainWindow. Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.CurvePoint_2[0], (double)(100 - DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.CurvePoint_2[1]));
                    this.STICK_ValueChart.UpdatePointCenter("PointC",(double)DataCenter._MainWindow. Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.CurvePoint_3[0], (double)(100 - DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.CurvePoint_3[1]));

                    // The sliders take the stored Deadzone and OuterThreshold values directly,
                    // with no conversion.
                    this.STICK_Slider_DeadZone.Value = DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.Deadzone;
                    this.STICK_Slider_OuterThreshold.Value = DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.OuterThreshold;
                }
                else if (this.STICK_Button_Right.IsChecked == true)
                {
                    // The right stick sets the chart's CenterA, CenterB and CenterC properties
                    // directly, while the left stick goes through UpdatePointCenter. Both paths
                    // use the same 100 minus Y flip, so a stored (60, 20) becomes (60, 80).
                    this.STICK_ValueChart.CenterA = new Point(DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.CurvePoint_1[0], 100 - DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.CurvePoint_1[1]);
                    this.STICK_ValueChart.CenterB = new Point(DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.CurvePoint_2[0], 100 - DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.CurvePoint_2[1]);
                    this.STICK_ValueChart.CenterC = new Point(DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.CurvePoint_3[0], 100 - DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.CurvePoint_3[1]);

                    this.STICK_Slider_DeadZone.Value = DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.Deadzone;
                    this.STICK_Slider_OuterThreshold.Value = DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.OuterThreshold;
                }
            }
            catch (Exception ex)
            {
                // Errors while loading stick data are logged under the "UserControl_Loaded : Get
                // Data" tag.
                DataCenter._MainWindow.ErrorLogMessagePrint("UserControl_Loaded : Get Data ", ex);
            }
            // The tab switch comes after the try block, so the STICK canvas is still shown when
            // loading the stick data fails.
            this.Canvas_INFO.Visibility = Visibility.Collapsed;
            this.Canvas_MAPPING.Visibility = Visibility.Collapsed;
            this.Canvas_VIBRATION.Visibility = Visibility.Collapsed;
            this.Canvas_STICK.Visibility = Visibility.Visible;
            this.Canvas_TRIGGER.Visibility = Visibility.Collapsed;
            this.Canvas_POWER.Visibility = Visibility.Collapsed;
            this.Bottom_Line.Visibility = Visibility.Visible;
            this.Unplug_Warning.Visibility = Visibility.Visible;
            // Uses the same UI_Platform equal to 11 test as the VIBRATION tab to choose between
            // the two stick pictures.
            if (DataCenter.PlatformInfo.UI_Platform == 11)
            {
                this.STICK_DeviceImgae.Visibility = Visibility.Collapsed;
                this.STICK_DeviceImgae_STALKER2.Visibility = Visibility.Visible;
            }
            else
            {
                this.STICK_DeviceImgae.Visibility = Visibility.Visible;
                this.STICK_DeviceImgae_STALKER2.Visibility = Visibility.Collapsed;
            }

            // The trigger-reading thread is stopped after the stick tab has been set up, as on
            // every other tab.
            if (Thread_Read_TriggerState != null)
            {
                Thread_Trigger_Stop();
            }
        }
    }
}
