/*
 * Handles the apply actions of a mouse-settings panel for GM60 and GM70 models: button assignments
 * (macro or disabled), sensor settings (DPI, lift distance, polling rate, angle snapping) and
 * typed DPI entry. Most handlers read WPF controls and write the results into the shared device
 * object reached through DataCenter._MainWindow.Device_Mouse_GM6070, and then call writeMacro,
 * Set_Button_Data or Set_Sensor_Data on it. Each Apply button disables Canvas_PopContent and
 * starts a worker thread. That thread waits 100 ms and then queues the real work back onto the UI
 * dispatcher, which re-enables the canvas at its end. Sensor apply also reports each chosen value
 * to SendActionToSDK as an underscore-joined message and, for GM70 models, writes the
 * independent-DPI flag to a per-profile, per-level file under GearPath.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using static System.Windows.MessageBox;

namespace UC_Dynamic
{
    public partial class UC_GM6070 : UserControl
    {
        /// <summary>
        /// Assigns the macro picked in ComboBox_MacroStitch to a button: it records the slot, pads
        /// the macro buffer, uploads it with writeMacro and rewrites the button's six-byte record
        /// in ProfileData_Temp. The only caller here, ComboBox_MacroStitch_SelectionChanged, passes
        /// the device's current ButtonNumber, so the parameter and the ButtonNumber field used for
        /// the record below refer to the same button.
        /// </summary>
        private void ButtonFunction_Macro(byte ButtonNumber)
        {
            // Nothing changes while Profile equals WM_INPUT or -1; both checks must pass before
            // any buffer is touched.
            var num = DataCenter._MainWindow.Device_Mouse_GM6070.Profile == WM_INPUT;
            if (!num)
            {
                var num2 = DataCenter._MainWindow.Device_Mouse_GM6070.Profile == -1;
                if (!num2)
                {
                    // Slot numbers are stored 1-based: combo index 0 becomes 1, and index 2
                    // becomes 3.
                    DataCenter._MainWindow.Device_Mouse_GM6070.ButtonMacroList[ButtonNumber] = Convert.ToByte(this.ComboBox_MacroStitch.SelectedIndex + 1);
                    // The fill starts 52 bytes past the value formed by MacroData[7] plus 256 ×
                    // MacroData[8]. For example, bytes 10 and 1 give 10 + 256 = 266, so every
                    // entry from 318 through 2051 becomes WM_INPUT.
                    for (var i = 52 + DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[7] + (DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[8] * 256); i < 2052; i++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[i] = WM_INPUT;
                    }
                    // GM6070MacroData is rebuilt from scratch below, so it is emptied first;
                    // MacroData2 is likewise zeroed before the copy.
                    DataCenter._MainWindow.Device_Mouse_GM6070.GM6070MacroData = "";
                    Array.Clear(DataCenter._MainWindow.Device_Mouse_GM6070.MacroData2, 0, DataCenter._MainWindow.Device_Mouse_GM6070.MacroData2.Length);
                    // One pass does two things. MacroData2 receives MacroData shifted left by
                    // four, dropping its first four bytes. GM6070MacroData collects
                    // MacroData[0..2047] as decimal text, each value followed by a comma, for
                    // example "3,0,18,". That trailing comma is why the loader in
                    // Button_Illumination skips the last split piece.
                    for (var j = 0; j < 2048; j++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM6070.MacroData2[j] = DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[j + 4];
                        DataCenter._MainWindow.Device_Mouse_GM6070.GM6070MacroData = DataCenter._MainWindow.Device_Mouse_GM6070.GM6070MacroData + DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[j] + ",";
                    }
                    // The macro id is 8 × Profile + button, so profile 2 with button 3 gives 19;
                    // Convert.ToByte throws OverflowException once that passes 255. The 69 and
                    // null are passed to writeMacro unchanged.
                    Class_Mouse_GM6070.writeMacro(Convert.ToByte((8 * DataCenter._MainWindow.Device_Mouse_GM6070.Profile) + ButtonNumber), DataCenter._MainWindow.Device_Mouse_GM6070.MacroData2, 69, null);
                    // Each button owns six bytes of ProfileData_Temp starting at 60 + 6 ×
                    // ButtonNumber, so button 0 uses bytes 60–65 and button 3 uses 78–83. A macro
                    // record is 20, then the same macro id sent to writeMacro, then 1 and three
                    // zeros.
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber)] = 20;
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber * 6) + 1] = Convert.ToByte((8 * DataCenter._MainWindow.Device_Mouse_GM6070.Profile) + DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber);
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber) + 2] = 1;
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber) + 3] = 0;
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber) + 4] = 0;
                    DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber) + 5] = 0;
                }
            }
        }

        /// <summary>
        /// Marks the current button as disabled in ProfileData_Temp. The first byte of its six-byte
        /// record becomes WM_INPUT and the other five are zeroed, so no macro id or parameter from
        /// an earlier assignment stays in the record. It only edits the buffer; nothing is sent to
        /// the device here.
        /// </summary>
        private void ButtonFunction_Disable()
        {
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber)] = WM_INPUT;
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber) + 1] = 0;
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber) + 2] = 0;
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber) + 3] = 0;
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber) + 4] = 0;
            DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[60 + (6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber) + 5] = 0;
        }

        /// <summary>
        /// Apply for the button page. When CheckButtonL returns false, nothing happens and the
        /// canvas stays enabled.
        /// </summary>
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            var num = this.CheckButtonL();
            if (num)
            {
                // The canvas stays disabled until the dispatched work in Button_Illumination
                // finishes, which blocks input to its contents while the apply is queued.
                this.Canvas_PopContent.IsEnabled = false;
                // The new thread replaces whatever Thread_Reset held before; Sensor_Apply_Click
                // stores its worker in the same field.
                this.Thread_Reset = new Thread(new ThreadStart(this.Button_Illumination))
                {
                    Priority = ThreadPriority.AboveNormal
                };
                this.Thread_Reset.Start();
            }
        }

        /// <summary>
        /// Runs on the worker thread only to wait 100 ms. All reads of controls and device fields
        /// happen inside the BeginInvoke callback on the UI thread, since WPF controls may only be
        /// used from their dispatcher thread.
        /// </summary>
        private void Button_Illumination()
        {
            Thread.Sleep(100);
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Action index 6 takes the macro path; any other index goes to Set_Button_Data.
                var num = this.ComboBox_ActionsSelector.SelectedIndex == 6;
                if (num)
                {
                    var array = new byte[650];
                    // The macro file sits in a folder named after MouseType under GearPath, and
                    // its name is MouseType, an underscore and MacroName. MacroName is the macro
                    // combo index as text, so index 0 on a GM60 reads GM60\GM60_0. When the file
                    // is absent, MacroData keeps its current contents.
                    var num2 = File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType + "\\" + DataCenter._MainWindow.MouseType + "_" + DataCenter._MainWindow.Device_Mouse_GM6070.MacroName);
                    if (num2)
                    {
                        using (var streamReader = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType + "\\" + DataCenter._MainWindow.MouseType + "_" + DataCenter._MainWindow.Device_Mouse_GM6070.MacroName))
                        {
                            // Only the first line is read: the comma-separated byte list in the
                            // format that ButtonFunction_Macro builds.
                            var text = streamReader.ReadLine();
                            var array2 = text.Split(new char[]
                            {
                                ','
                            });
                            // The piece after the final comma is empty, so the loop stops one
                            // short of it: "3,0,18," splits into four pieces and fills
                            // MacroData[0..2]. Convert.ToByte throws on any piece that is not a
                            // number from 0 to 255.
                            for (var i = 0; i < array2.Length - 1; i++)
                            {
                                DataCenter._MainWindow.Device_Mouse_GM6070.MacroData[i] = Convert.ToByte(array2[i]);
                            }
                            streamReader.Close();
                        }
                    }
                    // HookHandle.Mouse_myStringLists is cleared before ShowMacro runs, and
                    // Button_MacroApply_Click is then invoked with a null sender and null args.
                    HookHandle.Mouse_myStringLists.Clear();
                    this.ShowMacro();
                    this.Button_MacroApply_Click(null, null);
                    
                }
                else
                {
                    DataCenter._MainWindow.Device_Mouse_GM6070.Set_Button_Data();
                }
                // Both branches end by refreshing the button captions and re-enabling the canvas
                // that Button_Apply_Click disabled.
                this.UIButtonStringChange();
                this.Canvas_PopContent.IsEnabled = true;
            }));
        }

        /// <summary>
        /// Changing the DPI level tells the device first through setCurrentDPI, then reloads data
        /// from the device and refreshes the DPI controls, so the reload happens after the new
        /// level is set. The level byte is the combo index itself.
        /// </summary>
        private void ComboBox_DPISwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataCenter._MainWindow.Device_Mouse_GM6070.DPILevel = Convert.ToByte(this.ComboBox_DPISwitch.SelectedIndex);
            Class_Mouse_GM6070.setCurrentDPI(DataCenter._MainWindow.Device_Mouse_GM6070.DPILevel, true);
            this.LoadDataFromDevice();
            this.UILoadDataFromProfile_DPI();
        }

        /// <summary>
        /// Maps the combo index to a stored lift-distance code: 0 gives 0, 1 gives 4 and 2 gives 9.
        /// Any other index leaves LiftDistance as it was. Sensor_Illumination recomputes
        /// LiftDistance from the same combo with its own table, so this value is replaced on apply.
        /// </summary>
        private void ComboBox_LiftDistanceSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var num = this.ComboBox_LiftDistanceSwitch.SelectedIndex == 0;
            if (num)
            {
                DataCenter._MainWindow.Device_Mouse_GM6070.LiftDistance = 0;
            }
            else
            {
                var num2 = this.ComboBox_LiftDistanceSwitch.SelectedIndex == 1;
                if (num2)
                {
                    DataCenter._MainWindow.Device_Mouse_GM6070.LiftDistance = 4;
                }
                else
                {
                    var num3 = this.ComboBox_LiftDistanceSwitch.SelectedIndex == 2;
                    if (num3)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM6070.LiftDistance = 9;
                    }
                }
            }
        }
        /// <summary>
        /// Maps the polling-rate combo index to a device code. Indices 0–3 give 8, 4, 2 and 1 on
        /// every model, and index 7 gives 0. Indices 4–6 depend on MouseType: 160, 128 and 16 for
        /// GM60, GM70_ND, GM70_NDWL and GM70_TIWL, and 192, 64 and 32 for GM70_TI. A model outside
        /// the switch, or an index above 7, leaves PollingRate unchanged.
        /// </summary>
        private void ComboBox_PollingRateSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var num = this.ComboBox_PollingRateSwitch.SelectedIndex == 0;
            if (num)
            {
                DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 8;
            }
            else
            {
                var num2 = this.ComboBox_PollingRateSwitch.SelectedIndex == 1;
                if (num2)
                {
                    DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 4;
                }
                else
                {
                    var num3 = this.ComboBox_PollingRateSwitch.SelectedIndex == 2;
                    if (num3)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 2;
                    }
                    else
                    {
                        var num4 = this.ComboBox_PollingRateSwitch.SelectedIndex == 3;
                        if (num4)
                        {
                            DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 1;
                        }
                        else
                        {
                            var num5 = this.ComboBox_PollingRateSwitch.SelectedIndex == 4;
                            if (num5)
                            {
                                switch (DataCenter._MainWindow.MouseType)
                                {
                                    case MainWindow.EnumMouseType.GM60:
                                    case MainWindow.EnumMouseType.GM70_ND:
                                    case MainWindow.EnumMouseType.GM70_NDWL:
                                    case MainWindow.EnumMouseType.GM70_TIWL:
                                        {
                                            DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 160;
                                            break;
                                        }

                                    case MainWindow.EnumMouseType.GM70_TI:
                                        {
                                            DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 192;
                                            break;
                                        }
                                    default:
                                        {
                                            break;
                                        }
                                }
                            }
                            else
                            {
                                var num6 = this.ComboBox_PollingRateSwitch.SelectedIndex == 5;
                                if (num6)
                                {
                                    switch (DataCenter._MainWindow.MouseType)
                                    {
                                        case MainWindow.EnumMouseType.GM60:
                                        case MainWindow.EnumMouseType.GM70_ND:
                                        case MainWindow.EnumMouseType.GM70_NDWL:
                                        case MainWindow.EnumMouseType.GM70_TIWL:
                                            {
                                                DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 128;
                                                break;
                                            }

                                        case MainWindow.EnumMouseType.GM70_TI:
                                            {
                                                DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 64;
                                                break;
                                            }
                                        default:
                                            {
                                                break;
                                            }
                                    }
                                }
                                else
                                {
                                    var num7 = this.ComboBox_PollingRateSwitch.SelectedIndex == 6;
                                    if (num7)
                                    {
                                        switch (DataCenter._MainWindow.MouseType)
                                        {
                                            case MainWindow.EnumMouseType.GM60:
                                            case MainWindow.EnumMouseType.GM70_ND:
                                            case MainWindow.EnumMouseType.GM70_NDWL:
                                            case MainWindow.EnumMouseType.GM70_TIWL:
                                                {
                                                    DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 16;
                                                    break;
                                                }

                                            case MainWindow.EnumMouseType.GM70_TI:
                                                {
                                                    DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 32;
                                                    break;
                                                }
                                            default:
                                                {
                                                    break;
                                                }
                                        }
                                    }
                                    else
                                    {
                                        var num8 = this.ComboBox_PollingRateSwitch.SelectedIndex == 7;
                                        if (num8)
                                        {
                                            DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 0;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// IndependentDPI is indexed by profile and DPI level. The flag is stored as the text of
        /// IsChecked, "True" here, and the write is skipped when the array is null. The X/Y panel
        /// then replaces the single-value panel.
        /// </summary>
        private void CheckBox_IndependentDPI_Checked(object sender, RoutedEventArgs e)
        {
            var independentDPI = DataCenter._MainWindow.Device_Mouse_GM6070.IndependentDPI;
            if (independentDPI != null)
            {
                independentDPI[DataCenter._MainWindow.Device_Mouse_GM6070.Profile, DataCenter._MainWindow.Device_Mouse_GM6070.DPILevel] = this.CheckBox_IndependentDPI.IsChecked.ToString();
            }
            this.DPIAll.Visibility = Visibility.Collapsed;
            this.DPIXY.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Mirror of the Checked handler: it stores "False" for the current profile and level and
        /// shows the single-value DPIAll panel again.
        /// </summary>
        private void CheckBox_IndependentDPI_Unchecked(object sender, RoutedEventArgs e)
        {
            var independentDPI = DataCenter._MainWindow.Device_Mouse_GM6070.IndependentDPI;
            if (independentDPI != null)
            {
                independentDPI[DataCenter._MainWindow.Device_Mouse_GM6070.Profile, DataCenter._MainWindow.Device_Mouse_GM6070.DPILevel] = this.CheckBox_IndependentDPI.IsChecked.ToString();
            }
            this.DPIAll.Visibility = Visibility.Visible;
            this.DPIXY.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Same thread-then-dispatcher pattern as Button_Apply_Click, but without the CheckButtonL
        /// gate.
        /// </summary>
        private void Sensor_Apply_Click(object sender, RoutedEventArgs e)
        {
            this.Canvas_PopContent.IsEnabled = false;
            this.Thread_Reset = new Thread(new ThreadStart(this.Sensor_Illumination))
            {
                Priority = ThreadPriority.AboveNormal
            };
            this.Thread_Reset.Start();
        }
        /// <summary>
        /// Collects every sensor setting from the controls into the device object, sends them with
        /// Set_Sensor_Data and reports each value to SendActionToSDK. The steps run in order: the
        /// DPI text boxes are normalised, the fields are written, the SDK messages are built, the
        /// minimum of 100 is enforced just before Set_Sensor_Data, and the canvas is re-enabled
        /// last.
        /// </summary>
        private void Sensor_Illumination()
        {
            Thread.Sleep(100);
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
            
                switch (DataCenter._MainWindow.MouseType) { 
                    case MainWindow.EnumMouseType.GM60: 
                    {
                            // GM60 works in steps of 100, up to 108 steps. The slider holds steps
                            // and the text box holds DPI. Convert.ToInt32 throws FormatException
                            // if the text is not a number.
                            if (Convert.ToInt32(this.Slider_DPI_All.TextBox_DPI.Text) / 100 > 108)
                            {
                                this.Slider_DPI_All._slider.Value = 108.0;
                            }
                            if (Convert.ToInt32(this.Slider_DPI_All.TextBox_DPI.Text) / 100 < 1)
                            {
                                this.Slider_DPI_All._slider.Value = 1.0;
                            }
                            // Rounds the text down to a whole step: "1250" gives (1250 − 50) / 100
                            // = 12, so the slider becomes 12 and the text is rewritten as "1200".
                            // Both DPI_X and DPI_Y take that value.
                            this.Slider_DPI_All._slider.Value = (double)((Convert.ToInt32(this.Slider_DPI_All.TextBox_DPI.Text) - (Convert.ToInt32(this.Slider_DPI_All.TextBox_DPI.Text) % 100)) / 100);
                            this.Slider_DPI_All.TextBox_DPI.Text = (this.Slider_DPI_All._slider.Value * 100.0).ToString();
                            DataCenter._MainWindow.Device_Mouse_GM6070.DPI_X = Convert.ToInt32(this.Slider_DPI_All.TextBox_DPI.Text);
                            DataCenter._MainWindow.Device_Mouse_GM6070.DPI_Y = Convert.ToInt32(this.Slider_DPI_All.TextBox_DPI.Text);
                        }
                        break;
                    case MainWindow.EnumMouseType.GM70_TI:
                    case MainWindow.EnumMouseType.GM70_ND:
                    case MainWindow.EnumMouseType.GM70_NDWL:
                    case MainWindow.EnumMouseType.GM70_TIWL:
                    {

                        // GM70 models use a 240-step range and normalise the All, X and Y boxes
                        // the same way, each rounded down to a multiple of 100.
                        if (Convert.ToInt32(this.Slider_DPI_All.TextBox_DPI.Text) / 100 > 240)
                        {
                            this.Slider_DPI_All._slider.Value = 240.0;
                        }
                        if (Convert.ToInt32(this.Slider_DPI_All.TextBox_DPI.Text) / 100 < 1)
                        {
                            this.Slider_DPI_All._slider.Value = 1.0;
                        }
                        this.Slider_DPI_All._slider.Value = (double)((Convert.ToInt32(this.Slider_DPI_All.TextBox_DPI.Text) - (Convert.ToInt32(this.Slider_DPI_All.TextBox_DPI.Text) % 100)) / 100);
                        this.Slider_DPI_All.TextBox_DPI.Text = (this.Slider_DPI_All._slider.Value * 100.0).ToString();
                        if (Convert.ToInt32(this.Slider_DPI_X.TextBox_DPI.Text) / 100 > 240)
                        {
                            this.Slider_DPI_X._slider.Value = 240.0;
                        }
                        if (Convert.ToInt32(this.Slider_DPI_X.TextBox_DPI.Text) / 100 < 1)
                        {
                            this.Slider_DPI_X._slider.Value = 1.0;
                        }
                        this.Slider_DPI_X._slider.Value = (double)((Convert.ToInt32(this.Slider_DPI_X.TextBox_DPI.Text) - (Convert.ToInt32(this.Slider_DPI_X.TextBox_DPI.Text) % 100)) / 100);
                        this.Slider_DPI_X.TextBox_DPI.Text = (this.Slider_DPI_X._slider.Value * 100.0).ToString();
                        if (Convert.ToInt32(this.Slider_DPI_Y.TextBox_DPI.Text) / 100 > 240)
                        {
                            this.Slider_DPI_Y._slider.Value = 240.0;
                        }
                        if (Convert.ToInt32(this.Slider_DPI_Y.TextBox_DPI.Text) / 100 < 1)
                        {
                            this.Slider_DPI_Y._slider.Value = 1.0;
                        }
                        this.Slider_DPI_Y._slider.Value = (double)((Convert.ToInt32(this.Slider_DPI_Y.TextBox_DPI.Text) - (Convert.ToInt32(this.Slider_DPI_Y.TextBox_DPI.Text) % 100)) / 100);
                        this.Slider_DPI_Y.TextBox_DPI.Text = (this.Slider_DPI_Y._slider.Value * 100.0).ToString();
                        // The extra null test makes an indeterminate checkbox count as unchecked;
                        // only a true value selects the separate X and Y values.
                        var IsChecked = this.CheckBox_IndependentDPI.IsChecked;
                        if ((IsChecked.GetValueOrDefault() == true) & (IsChecked != null))
                        {
                            DataCenter._MainWindow.Device_Mouse_GM6070.DPI_X = Convert.ToInt32(this.Slider_DPI_X.TextBox_DPI.Text);
                            DataCenter._MainWindow.Device_Mouse_GM6070.DPI_Y = Convert.ToInt32(this.Slider_DPI_Y.TextBox_DPI.Text);
                        }
                        else
                        {
                            DataCenter._MainWindow.Device_Mouse_GM6070.DPI_X = Convert.ToInt32(this.Slider_DPI_All.TextBox_DPI.Text);
                            DataCenter._MainWindow.Device_Mouse_GM6070.DPI_Y = Convert.ToInt32(this.Slider_DPI_All.TextBox_DPI.Text);
                        }
                    break;
                }
            }

                // Lift distance is recomputed here with its own table: index 0 gives 9, 1 gives 4
                // and 2 gives 0. The SDK message further down names the same indices Low, Medium
                // and High.
                var num = this.ComboBox_LiftDistanceSwitch.SelectedIndex == 0;
                if (num)
                {
                    DataCenter._MainWindow.Device_Mouse_GM6070.LiftDistance = 9;
                }
                else
                {
                    var num2 = this.ComboBox_LiftDistanceSwitch.SelectedIndex == 1;
                    if (num2)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM6070.LiftDistance = 4;
                    }
                    else
                    {
                    var num3 = this.ComboBox_LiftDistanceSwitch.SelectedIndex == 2;
                    if (num3)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM6070.LiftDistance = 0;
                    }
                }
            }
                // Convert.ToByte rounds the slider's double to the nearest integer and throws
                // OverflowException outside 0–255.
                DataCenter._MainWindow.Device_Mouse_GM6070.AngleSnapping = Convert.ToByte(this.Slider_AngleSnapping._slider.Value);
                // Same polling-rate table as ComboBox_PollingRateSwitch_SelectionChanged; the SDK
                // switch below pairs index 0 with 125 up to index 7 with 3000.
                var num4 = this.ComboBox_PollingRateSwitch.SelectedIndex == 0;
                if (num4)
                {
                    DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 8;
                }
                else
                {
                var num5 = this.ComboBox_PollingRateSwitch.SelectedIndex == 1;
                if (num5)
                {
                    DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 4;
                }
                else
                {
                    var num6 = this.ComboBox_PollingRateSwitch.SelectedIndex == 2;
                    if (num6)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 2;
                    }
                    else
                    {
                        var num7 = this.ComboBox_PollingRateSwitch.SelectedIndex == 3;
                        if (num7)
                        {
                            DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 1;
                        }
                        else
                        {
                            var num8 = this.ComboBox_PollingRateSwitch.SelectedIndex == 4;
                            if (num8)
                            {
                                switch (DataCenter._MainWindow.MouseType)
                                {
                                    case MainWindow.EnumMouseType.GM60:
                                    case MainWindow.EnumMouseType.GM70_ND:
                                    case MainWindow.EnumMouseType.GM70_NDWL:
                                    case MainWindow.EnumMouseType.GM70_TIWL:
                                        {
                                            DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 160;
                                            break;
                                        }

                                    case MainWindow.EnumMouseType.GM70_TI:
                                        {
                                            DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 192;
                                            break;
                                        }
                                    default:
                                    {
                                            break;
                                        }
                                }
                            }
                            else
                            {
                                var num9 = this.ComboBox_PollingRateSwitch.SelectedIndex == 5;
                                if (num9)
                                {
                                    switch (DataCenter._MainWindow.MouseType)
                                    {
                                        case MainWindow.EnumMouseType.GM60:
                                        case MainWindow.EnumMouseType.GM70_ND:
                                        case MainWindow.EnumMouseType.GM70_NDWL:
                                        case MainWindow.EnumMouseType.GM70_TIWL:
                                            {
                                                DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 128;
                                                break;
                                            }

                                        case MainWindow.EnumMouseType.GM70_TI:
                                            {
                                                DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 64;
                                                break;
                                            }
                                        default:
                                        {
                                                break;
                                            }
                                    }
                                }
                                else
                                {
                                    var num10 = this.ComboBox_PollingRateSwitch.SelectedIndex == 6;
                                    if (num10)
                                    {
                                        switch (DataCenter._MainWindow.MouseType)
                                        {
                                            case MainWindow.EnumMouseType.GM60:
                                            case MainWindow.EnumMouseType.GM70_ND:
                                            case MainWindow.EnumMouseType.GM70_NDWL:
                                            case MainWindow.EnumMouseType.GM70_TIWL:
                                                {
                                                    DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 16;
                                                    break;
                                                }

                                            case MainWindow.EnumMouseType.GM70_TI:
                                                {
                                                    DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 32;
                                                    break;
                                                }
                                            default:
                                            {
                                                    break;
                                                }
                                        }
                                    }
                                    else
                                    {
                                        var num11 = this.ComboBox_PollingRateSwitch.SelectedIndex == 7;
                                        if (num11)
                                        {
                                            DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate = 0;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                }
                // Model label used in every SDK message. A MouseType outside these cases leaves it
                // empty, which gives messages such as "Mouse_DPI__1600".
                var text = "";
                switch (DataCenter._MainWindow.MouseType)
                {
                    case MainWindow.EnumMouseType.GM60:
                        {
                            text = "GM60";
                            break;
                        }
                    case MainWindow.EnumMouseType.GM70_TI:
                    case MainWindow.EnumMouseType.GM70_ND:
                    case MainWindow.EnumMouseType.GM70_NDWL:
                    case MainWindow.EnumMouseType.GM70_TIWL:
                        {
                            text = "GM70";
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
                // DPI_X and DPI_Y are written again here. With the independent box checked, a GM70
                // takes the X and Y boxes and the message carries both values, for example
                // "Mouse_DPI_GM70_1600_800". Otherwise both fields take the All box and the
                // message carries one value, for example "Mouse_DPI_GM60_1600".
                var IsChecked2 = this.CheckBox_IndependentDPI.IsChecked;
                if ((IsChecked2.GetValueOrDefault() == true) & (IsChecked2 != null))
                {
                    switch (DataCenter._MainWindow.MouseType)
                    {
                        case MainWindow.EnumMouseType.GM60:
                            {
                                DataCenter._MainWindow.Device_Mouse_GM6070.DPI_X = Convert.ToInt32(this.Slider_DPI_All.TextBox_DPI.Text);
                                DataCenter._MainWindow.Device_Mouse_GM6070.DPI_Y = Convert.ToInt32(this.Slider_DPI_All.TextBox_DPI.Text);
                                break;
                            }
                        case MainWindow.EnumMouseType.GM70_TI:
                        case MainWindow.EnumMouseType.GM70_ND:
                        case MainWindow.EnumMouseType.GM70_NDWL:
                        case MainWindow.EnumMouseType.GM70_TIWL:
                            {
                                DataCenter._MainWindow.Device_Mouse_GM6070.DPI_X = Convert.ToInt32(this.Slider_DPI_X.TextBox_DPI.Text);
                                DataCenter._MainWindow.Device_Mouse_GM6070.DPI_Y = Convert.ToInt32(this.Slider_DPI_Y.TextBox_DPI.Text);
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }
                    DataCenter._MainWindow.SendActionToSDK(string.Concat(new string[]
                    {
                        "Mouse_DPI_",
                        text,
                        "_",
                        this.Slider_DPI_X.TextBox_DPI.Text,
                        "_",
                        this.Slider_DPI_Y.TextBox_DPI.Text
                    }));
                }
                else
                {
                    switch (DataCenter._MainWindow.MouseType)
                    {
                        case MainWindow.EnumMouseType.GM60:
                            {
                                DataCenter._MainWindow.Device_Mouse_GM6070.DPI_X = Convert.ToInt32(this.Slider_DPI_All.TextBox_DPI.Text);
                                DataCenter._MainWindow.Device_Mouse_GM6070.DPI_Y = Convert.ToInt32(this.Slider_DPI_All.TextBox_DPI.Text);
                            break;
                        }
                    case MainWindow.EnumMouseType.GM70_TI:
                    case MainWindow.EnumMouseType.GM70_ND:
                    case MainWindow.EnumMouseType.GM70_NDWL:
                    case MainWindow.EnumMouseType.GM70_TIWL:
                            {
                                DataCenter._MainWindow.Device_Mouse_GM6070.DPI_X = Convert.ToInt32(this.Slider_DPI_All.TextBox_DPI.Text);
                                DataCenter._MainWindow.Device_Mouse_GM6070.DPI_Y = Convert.ToInt32(this.Slider_DPI_All.TextBox_DPI.Text);
                            break;
                            }
                    }
                    DataCenter._MainWindow.SendActionToSDK("Mouse_DPI_" + text + "_" + this.Slider_DPI_All.TextBox_DPI.Text);
                }
                // The minimum of 100 is enforced after the SDK message, so a text below 100 is
                // corrected in the box and in the device fields before Set_Sensor_Data runs. GM60
                // passes true and the GM70 models pass false to Set_Sensor_Data.
                switch (DataCenter._MainWindow.MouseType)
                {
                    case MainWindow.EnumMouseType.GM60:
                        {
                            var num12 = Convert.ToInt64(this.Slider_DPI_All.TextBox_DPI.Text) < 100L;
                            if (num12)
                            {
                                this.Slider_DPI_All.TextBox_DPI.Text = "100";
                                DataCenter._MainWindow.Device_Mouse_GM6070.DPI_X = 100;
                                DataCenter._MainWindow.Device_Mouse_GM6070.DPI_Y = 100;
                            }
                            DataCenter._MainWindow.Device_Mouse_GM6070.Set_Sensor_Data(true);
                            break;
                        }
                    case MainWindow.EnumMouseType.GM70_TI:
                    case MainWindow.EnumMouseType.GM70_ND:
                    case MainWindow.EnumMouseType.GM70_NDWL:
                    case MainWindow.EnumMouseType.GM70_TIWL:
                        {
                            // DirectoryDetect runs before the flag file is opened. The file name
                            // holds MouseType, "_Independent_", the profile and the DPI level, for
                            // example GM70_TI_Independent_1_2. The checkbox state is written as
                            // "True" or "False" on its first line.
                            DirectoryDetect();
                            using (var fileStream = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType + "\\" + DataCenter._MainWindow.MouseType + "_Independent_" + DataCenter._MainWindow.Device_Mouse_GM6070.Profile.ToString() + "_" + DataCenter._MainWindow.Device_Mouse_GM6070.DPILevel.ToString(), FileMode.OpenOrCreate))
                            {
                                using (var streamWriter = new StreamWriter(fileStream))
                                {
                                    streamWriter.WriteLine(this.CheckBox_IndependentDPI.IsChecked.Value.ToString());
                                }
                            }
                            // Each GM70 box is checked on its own. X and Y correct only their own
                            // field, while the All box resets both fields, so a low All value also
                            // overwrites DPI_X and DPI_Y.
                            var num13 = Convert.ToInt64(this.Slider_DPI_X.TextBox_DPI.Text) < 100L;
                            if (num13)
                            {
                                this.Slider_DPI_X.TextBox_DPI.Text = "100";
                                DataCenter._MainWindow.Device_Mouse_GM6070.DPI_X = 100;
                            }
                            var num14 = Convert.ToInt64(this.Slider_DPI_Y.TextBox_DPI.Text) < 100L;
                            if (num14)
                            {
                                this.Slider_DPI_Y.TextBox_DPI.Text = "100";
                                DataCenter._MainWindow.Device_Mouse_GM6070.DPI_Y = 100;
                            }
                            var num15 = Convert.ToInt64(this.Slider_DPI_All.TextBox_DPI.Text) < 100L;
                            if (num15)
                            {
                                this.Slider_DPI_All.TextBox_DPI.Text = "100";
                                DataCenter._MainWindow.Device_Mouse_GM6070.DPI_X = 100;
                                DataCenter._MainWindow.Device_Mouse_GM6070.DPI_Y = 100;
                            }
                            DataCenter._MainWindow.Device_Mouse_GM6070.Set_Sensor_Data(false);
                            break;
                        }
                }
                // Reports the polling rate by combo index; indices outside 0–7 send nothing.
                var selectedIndex = this.ComboBox_PollingRateSwitch.SelectedIndex;
                switch (selectedIndex)
                {
                    case 0:
                        {
                            DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_" + text + "_125");
                            break;
                        }
                    case 1:
                        {
                            DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_" + text + "_250");
                            break;
                        }
                    case 2:
                        {
                            DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_" + text + "_500");
                            break;
                        }
                    case 3:
                        {
                            DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_" + text + "_1000");
                            break;
                        }
                    case 4:
                        {
                            DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_" + text + "_1500");
                            break;
                        }
                    case 5:
                        {
                            DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_" + text + "_2000");
                            break;
                        }
                    case 6:
                        {
                            DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_" + text + "_2500");
                            break;
                        }
                    case 7:
                        {
                            DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_" + text + "_3000");
                            break;
                        }
                }
                // Lift-distance indices 0, 1 and 2 are reported as Low, Medium and High; other
                // indices send nothing.
                var selectedIndex2 = this.ComboBox_LiftDistanceSwitch.SelectedIndex;
                switch (selectedIndex2)
                {
                    case 0:
                        {
                            DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_" + text + "_Low");
                            break;
                        }
                    case 1:
                        {
                            DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_" + text + "_Medium");
                            break;
                        }
                    case 2:
                        {
                            DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_" + text + "_High");
                            break;
                        }
                }
                // The angle-snapping value is the slider's double, formatted by string.Concat
                // using the current culture, for example "Mouse_AngleSnapping_GM70_1".
                DataCenter._MainWindow.SendActionToSDK(string.Concat(new object[]
                {
                    "Mouse_AngleSnapping_",
                    text,
                    "_",
                    this.Slider_AngleSnapping._slider.Value
                }));
                // Re-enabling the canvas last releases the block set in Sensor_Apply_Click.
                this.Canvas_PopContent.IsEnabled = true;
            }));
        }

        /// <summary>
        /// Shared KeyUp handler for the DPI text boxes. Any key pressed on an empty box puts "100"
        /// back; only Enter applies the value.
        /// </summary>
        private void TextBox_DPI_KeyUp(object sender,System.Windows.Input.KeyEventArgs e)
        {
            
            if ((sender as TextBox).Text == "") (sender as TextBox).Text = "100";
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                int val;
                
                // Text that does not parse as an int is left as typed. A parsed value is written
                // back in plain form, so "0800" becomes "800".
                if (int.TryParse((sender as TextBox).Text, out val))
                {
                    (sender as TextBox).Text = val.ToString();

                    switch (DataCenter._MainWindow.MouseType)
                    {
                        // The model cap applies before rounding: GM60 stops at 10800 and the GM70
                        // models at 18000, while other models have no cap.
                        case MainWindow.EnumMouseType.GM60:
                        {
                            if (val > 10800)
                            {
                                val = 10800;
                                (sender as TextBox).Text = "10800";
                            }
                            break;
                        }
                        case MainWindow.EnumMouseType.GM70_TI:
                        case MainWindow.EnumMouseType.GM70_ND:
                        case MainWindow.EnumMouseType.GM70_NDWL:
                        case MainWindow.EnumMouseType.GM70_TIWL:
                        {
                            if (val > 18000)
                            {
                                val = 18000;
                                (sender as TextBox).Text = "18000";
                            }
                            break;
                        }
                        default:
                        {
                            break;
                        }
                    }
                    
                    // Rounds down to a multiple of 100, then raises anything below 100 to 100:
                    // 1650 gives 1600, and 50 gives 0 and then 100.
                    val -= val % 100;
                    if (val < 100)
                    {
                        val = 100;
                        (sender as TextBox).Text = "100";
                    }

                    // The focused box decides what is updated. The All box pushes the value into
                    // the X, Y and All sliders and texts, keeping the three in step; the X or Y
                    // box updates only itself. Because val is already a multiple of 100, val / 100
                    // is exact.
                    if (Slider_DPI_All.TextBox_DPI.IsFocused)
                    {
                        Slider_DPI_X._slider.Value = val / 100;
                        Slider_DPI_Y._slider.Value = val / 100;
                        Slider_DPI_All._slider.Value = val / 100;

                        Slider_DPI_X.TextBox_DPI.Text = val.ToString();
                        Slider_DPI_Y.TextBox_DPI.Text = val.ToString();
                        Slider_DPI_All.TextBox_DPI.Text = val.ToString();

                    }
                    else if (Slider_DPI_X.TextBox_DPI.IsFocused)
                    {
                        Slider_DPI_X._slider.Value = val / 100;
                        Slider_DPI_X.TextBox_DPI.Text = val.ToString();
                    }
                    else if (Slider_DPI_Y.TextBox_DPI.IsFocused)
                    {
                        Slider_DPI_Y._slider.Value = val / 100;
                        Slider_DPI_Y.TextBox_DPI.Text = val.ToString();
                    }

                }

            }
            }

        /// <summary>
        /// Stores the macro index as MacroName, the same text Button_Illumination uses to find the
        /// macro file. The macro is assigned to the current button only when bSelf is false.
        /// </summary>
        private void ComboBox_MacroStitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataCenter._MainWindow.Device_Mouse_GM6070.MacroName = this.ComboBox_MacroStitch.SelectedIndex.ToString();
            var num = !this.bSelf;
            if (num)
            {
                this.ButtonFunction_Macro(DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber);
            }
        }
    }
}
