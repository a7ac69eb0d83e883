/*
 * Drives the magnetic-key settings panel of a keyboard control. It uses four vertical travel
 * sliders (top deadzone, press trigger, release trigger, button deadzone) and two rapid-trigger
 * sliders, all on a scale of thousandths of a millimetre where 3300 is full travel. Each setting
 * goes to the device as a low/high byte pair. For one selected key it is written directly. For
 * several keys, a whole per-key table is built from the current profile JSON, the selected keys
 * are overwritten, and the table is sent in 56-byte chunks. After sending, the same pairs are
 * written into the profile JSON through UpdateLocalJson. The selection lives in
 * _currentSelectedTags and _currentSelectedCount, and _isSyncing stops the value-changed and
 * text-box handlers from re-entering each other.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Newtonsoft.Json;
using Color = System.Windows.Media.Color;
using Image = System.Windows.Controls.Image;

namespace UC_Gaming_Gear
{
    public partial class UC_Keyboard_STRIKE700_UK : UserControl
    {
        /// <summary>
        /// Applies all four travel settings at once. It clamps the press and release triggers
        /// against the deadzones, sends button deadzone, press trigger and release trigger to the
        /// device, then stores all four values, including the top deadzone, in the profile JSON for
        /// every selected key.
        /// </summary>
        private async void Button_Deadzone_Apply_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            }

            // Awaiting briefly yields to the dispatcher so the loading popup can render before the
            // synchronous device writes and Thread.Sleep calls below hold the UI thread.
            await Task.Delay(50);
            try
            {
                DeadzoneSlider.Visibility = Visibility.Collapsed;

                // With no key selected nothing is sent or saved, but the finally block still hides
                // the popup.
                if (_currentSelectedCount == 0) return;

                int selectedPhysTop = (int)Math.Round(Button_Deadzone_Slider.Value);
                int selectedSurfaceDZ = (int)Math.Round(Top_Deadzone_Slider.Value);

                // The release trigger cannot go past the end of travel minus the button deadzone;
                // with a button deadzone of 300 the limit is 3300 - 300 = 3000.
                int maxPhysTravel = 3300 - selectedPhysTop;

                // Press may not start inside the top deadzone and release may not pass the bottom
                // limit; the clamped slider values are the ones encoded and sent below.
                if (PressTrigger_Slider.Value < selectedSurfaceDZ) PressTrigger_Slider.Value = selectedSurfaceDZ;
                if (ReleaseTrigger_Slider.Value > maxPhysTravel) ReleaseTrigger_Slider.Value = maxPhysTravel;

                // Values are split little-endian: 3000 is 0x0BB8, so the low byte is 0xB8 and the
                // high byte 0x0B.
                byte valBtnL = (byte)(selectedPhysTop & 0xFF);
                byte valBtnH = (byte)((selectedPhysTop >> 8) & 0xFF);
                byte valTopL = (byte)(selectedSurfaceDZ & 0xFF);
                byte valTopH = (byte)((selectedSurfaceDZ >> 8) & 0xFF);

                int vPressDeep = (int)Math.Round(PressTrigger_Slider.Value);
                byte pdL = (byte)(vPressDeep & 0xFF);
                byte pdH = (byte)((vPressDeep >> 8) & 0xFF);

                int vReleaseDeep = (int)Math.Round(ReleaseTrigger_Slider.Value);
                byte rdL = (byte)(vReleaseDeep & 0xFF);
                byte rdH = (byte)((vReleaseDeep >> 8) & 0xFF);

                if (_currentSelectedCount == 1)
                {
                    // Tags are hex strings such as "0x1A"; Convert.ToByte with base 16 accepts the
                    // 0x prefix, giving 26.
                    byte singleTag = Convert.ToByte(_currentSelectedTags[0], 16);

                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_ButtonDeadzone(singleTag, 0x01, valBtnL, valBtnH);
                    Thread.Sleep(15);
                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_PressTrigger(singleTag, 0x01, pdL, pdH);
                    Thread.Sleep(15);
                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_ReleaseTrigger(singleTag, 0x01, rdL, rdH);
                    Thread.Sleep(15);
                }
                else if (_currentSelectedCount > 1)
                {
                    // A failure in any batch is logged here and does not stop the JSON update that
                    // follows.
                    try
                    {
                        // 1. ButtonDeadzone (Index 9)
                        byte[] BtnDZ_Stack = GetStackedList_2Byte_FromJSON(9, selectedPhysTop, _currentSelectedTags);
                        // Index 9 is the data group of the button deadzone in the profile JSON; if
                        // the profile cannot be read the table is null and this batch sends
                        // nothing.
                        ExecuteBatchSend_Sequence(BtnDZ_Stack, DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_ButtonDeadzone, 0x01);
                        Thread.Sleep(20);

                        // 2.按鍵行程 (PressTrigger, Index 5)
                        byte[] Press_Stack = GetStackedList_2Byte_FromJSON(5, vPressDeep, _currentSelectedTags);
                        ExecuteBatchSend_Sequence(Press_Stack, DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_PressTrigger, 0x01);
                        Thread.Sleep(20);

                        // 3.放開行程 (ReleaseTrigger, Index 6)
                        byte[] Release_Stack = GetStackedList_2Byte_FromJSON(6, vReleaseDeep, _currentSelectedTags);
                        ExecuteBatchSend_Sequence(Release_Stack, DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_ReleaseTrigger, 0x01);
                        Thread.Sleep(20);
                    }
                    catch (Exception ex)
                    {
                        DataCenter._MainWindow.ErrorLogMessagePrint("Apply多鍵異常: " + ex.Message);
                    }
                }

                // Keys are profile data-group indexes. Group 10, the top deadzone, is only stored
                // in the JSON; neither branch above writes it to the device.
                var allUiVals = new Dictionary<int, byte[]>
                {
                    { 9, new byte[] { valBtnL, valBtnH } }, // ButtonDeadzone
                    { 10, new byte[] { valTopL, valTopH } }, // TopDeadzone
                    { 5, new byte[] { pdL, pdH } }, // PressTrigger
                    { 6, new byte[] { rdL, rdH } }  // ReleaseTrigger
                };

                int currentProfile = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;
                // Every selected key receives the same four pairs in the profile currently active
                // on the device.
                foreach (string tag in _currentSelectedTags)
                {
                    int hw = Convert.ToInt32(tag, 16);
                    UpdateLocalJson(currentProfile, hw, allUiVals);
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Apply 發生錯誤: " + ex.Message);
            }
            finally
            {
                if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
                {
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// Sends the value of whichever slider was released, identified by its Name. A changed
        /// deadzone can push a trigger back into range, and that trigger is then sent and saved as
        /// well. Device writes and the JSON update run on a worker task. The handler is also called
        /// directly from RTTextBox_LostFocus with a null e, which is never read.
        /// </summary>
        private async void Slider_DragCompleted(object sender, MouseButtonEventArgs e)
        {
            var slider = sender as Slider;
            if (slider == null) return;

            if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            }
            try
            {
                string sliderName = slider.Name;

                // Read once on the UI thread so the clamps, pushes and the worker task all use the
                // same deadzone limits.
                int Top_DZ = (int)Math.Round(Top_Deadzone_Slider.Value);
                int ButtonDeadzone_Value = (int)Math.Round(Button_Deadzone_Slider.Value);
                int physicalEnd = 3300 - ButtonDeadzone_Value;

                if (sliderName == "PressTrigger_Slider")
                {
                    if (slider.Value < Top_DZ)
                        slider.Value = Top_DZ;
                }
                else if (sliderName == "ReleaseTrigger_Slider")
                {
                    if (slider.Value > physicalEnd)
                        slider.Value = physicalEnd;
                }

                // Read after clamping, so the encoded value is already within the deadzone limits;
                // 1500 becomes the pair { 0xDC, 0x05 }.
                double currentValue = slider.Value;
                int val = (int)Math.Round(currentValue);
                byte deepH = (byte)((val >> 8) & 0xFF);
                byte deepL = (byte)(val & 0xFF);
                byte[] valBytes = new byte[] { deepL, deepH };

                // Unless the release switch is checked, RT press and RT release are linked, and
                // moving RT press also moves RT release to the same value.
                bool isReleaseIndependent = CheckBox_ReleaseSwitch.IsChecked.GetValueOrDefault();
                bool isLinkedMode = !isReleaseIndependent;

                if (sliderName == "RTPressTrigger_Slider" && isLinkedMode)
                {
                    RTReleaseTrigger_Slider.Value = currentValue;
                }

                // These flags record that a deadzone change moved the opposite trigger, so the
                // worker also sends and stores that trigger's new value.
                bool needsReleasePush = false;
                bool needsPressPush = false;

                if (sliderName == "Button_Deadzone_Slider")
                {
                    if (ReleaseTrigger_Slider.Value > physicalEnd)
                    {
                        ReleaseTrigger_Slider.Value = physicalEnd;
                        needsReleasePush = true;
                    }
                }
                else if (sliderName == "Top_Deadzone_Slider")
                {
                    if (PressTrigger_Slider.Value < Top_DZ)
                    {
                        PressTrigger_Slider.Value = Top_DZ;
                        needsPressPush = true;
                    }
                }

                // The selection is copied so that selection changes made while the worker runs do
                // not alter this send.
                int selectedCount = _currentSelectedCount;
                List<string> selectedTags = _currentSelectedTags != null ? new List<string>(_currentSelectedTags) : new List<string>();
                int currentProfile = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;

                // Exceptions thrown in the single-key branch propagate through the await to the
                // outer catch. The multi-key branch catches its own, so its JSON update still
                // runs.
                await Task.Run(() =>
                {

                    if (selectedCount == 1)
                    {
                        byte singleTag = Convert.ToByte(selectedTags[0], 16);
                        switch (sliderName)
                        {
                            // In linked mode the press write carries 0x00 and the release write
                            // after it carries 0x01, so the 0x01 flag sits on the last write of
                            // the pair.
                            case "RTPressTrigger_Slider":
                                if (isLinkedMode)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_RTPressTrigger(singleTag, 0x00, deepL, deepH);
                                    Thread.Sleep(10);
                                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_RTReleaseTrigger(singleTag, 0x01, deepL, deepH);
                                }
                                else
                                {
                                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_RTPressTrigger(singleTag, 0x01, deepL, deepH);
                                }
                                break;

                            case "RTReleaseTrigger_Slider":
                                DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_RTReleaseTrigger(singleTag, 0x01, deepL, deepH);
                                break;

                            case "PressTrigger_Slider":
                                DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_PressTrigger(singleTag, 0x01, deepL, deepH);
                                break;

                            case "ReleaseTrigger_Slider":
                                DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_ReleaseTrigger(singleTag, 0x01, deepL, deepH);
                                break;
                                                       
                            // The button deadzone is sent first, then the release trigger that was
                            // clamped to the new end of travel (3300 minus the deadzone).
                            case "Button_Deadzone_Slider":
                                DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_ButtonDeadzone(singleTag, 0x01, deepL, deepH);

                                if (needsReleasePush)
                                {
                                    byte rpH = (byte)((physicalEnd >> 8) & 0xFF);
                                    byte rpL = (byte)(physicalEnd & 0xFF);
                                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_ReleaseTrigger(singleTag, 0x01, rpL, rpH);
                                }
                                break;

                            // The top deadzone itself is not written to the device here; only a
                            // press trigger raised to the new deadzone value is sent.
                            case "Top_Deadzone_Slider":
                                if (needsPressPush)
                                {
                                    byte ppH = (byte)((Top_DZ >> 8) & 0xFF);
                                    byte ppL = (byte)(Top_DZ & 0xFF);
                                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_PressTrigger(singleTag, 0x01, ppL, ppH);
                                }
                                break;
                        }
                        Thread.Sleep(20);
                    }
                    else if (selectedCount > 1)
                    {

                        try
                        {
                            int vendorCode = -1;
                            Action<byte, byte, byte[]> batchMethod = null;

                            // vendorCode is the JSON data-group index used to build the table: 5
                            // press, 6 release, 7 RT press, 8 RT release, 9 button deadzone.
                            switch (sliderName)
                            {
                                case "PressTrigger_Slider": vendorCode = 5; batchMethod = DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_PressTrigger; break;
                                case "ReleaseTrigger_Slider": vendorCode = 6; batchMethod = DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_ReleaseTrigger; break;
                                case "RTPressTrigger_Slider": vendorCode = 7; batchMethod = DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_RTPressTrigger; break;
                                case "RTReleaseTrigger_Slider": vendorCode = 8; batchMethod = DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_RTReleaseTrigger; break;

                                case "Button_Deadzone_Slider":
                                    vendorCode = 9;
                                    batchMethod = DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_ButtonDeadzone;
                                    // The pushed release table is sent before the deadzone table,
                                    // which goes out after the switch.
                                    if (needsReleasePush)
                                    {
                                        byte[] subStack = GetStackedList_2Byte_FromJSON(6, physicalEnd, selectedTags);
                                        ExecuteBatchSend_Sequence(subStack, DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_ReleaseTrigger, 0x01);
                                        Thread.Sleep(20);
                                    }
                                    break;
                                case "Top_Deadzone_Slider":
                                    if (needsPressPush)
                                    {
                                        byte[] subStack = GetStackedList_2Byte_FromJSON(5, Top_DZ, selectedTags);
                                        ExecuteBatchSend_Sequence(subStack, DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_PressTrigger, 0x01);
                                        Thread.Sleep(20);
                                    }
                                    break;
                            }

                            // The top deadzone case leaves vendorCode at -1, so no main batch is
                            // sent for it.
                            if (vendorCode != -1 && batchMethod != null)
                            {
                                // Linked mode sends the same value as both RT press (group 7,
                                // closing flag 0x00) and RT release (group 8, closing flag 0x01).
                                if (sliderName == "RTPressTrigger_Slider" && isLinkedMode)
                                {
                                    byte[] rtDataStackPress = GetStackedList_2Byte_FromJSON(7, val, selectedTags);
                                    ExecuteBatchSend_Sequence(rtDataStackPress, DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_RTPressTrigger, 0x00);
                                    Thread.Sleep(20);

                                    byte[] rtDataStackRelease = GetStackedList_2Byte_FromJSON(8, val, selectedTags);
                                    ExecuteBatchSend_Sequence(rtDataStackRelease, DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_RTReleaseTrigger, 0x01);

                                    Thread.Sleep(500);

                                }
                                else
                                {

                                    byte[] dataStack = GetStackedList_2Byte_FromJSON(vendorCode, val, selectedTags);
                                    ExecuteBatchSend_Sequence(dataStack, batchMethod, 0x01);

                                    Thread.Sleep(500);

                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            DataCenter._MainWindow.ErrorLogMessagePrint("多鍵發送異常: " + ex.Message);
                        }
                    }
                    // Runs for both single and multi-key selection, storing the moved slider's
                    // pair plus any pushed trigger under the same group indexes used for sending.
                    if (selectedCount > 0)
                    {
                        var uiValues = new Dictionary<int, byte[]>();

                        switch (sliderName)
                        {
                            case "PressTrigger_Slider":
                                uiValues.Add(5, valBytes);
                                break;
                            case "ReleaseTrigger_Slider":
                                uiValues.Add(6, valBytes);
                                break;
                            case "RTPressTrigger_Slider":
                                uiValues.Add(7, valBytes);
                                // Linked mode stores the RT release value too, matching the slider
                                // mirrored on the UI thread.
                                if (isLinkedMode)
                                {
                                    uiValues.Add(8, valBytes);
                                }
                                break;
                            case "RTReleaseTrigger_Slider":
                                uiValues.Add(8, valBytes);
                                break;
                            case "Button_Deadzone_Slider":
                                uiValues.Add(9, valBytes);
                                if (needsReleasePush)
                                {
                                    byte rpH = (byte)((physicalEnd >> 8) & 0xFF);
                                    byte rpL = (byte)(physicalEnd & 0xFF);
                                    uiValues.Add(6, new byte[] { rpL, rpH });
                                }
                                break;
                            case "Top_Deadzone_Slider":
                                uiValues.Add(10, valBytes);
                                if (needsPressPush)
                                {
                                    byte ppH = (byte)((Top_DZ >> 8) & 0xFF);
                                    byte ppL = (byte)(Top_DZ & 0xFF);
                                    uiValues.Add(5, new byte[] { ppL, ppH });
                                }
                                break;
                        }

                        if (uiValues.Count > 0)
                        {
                            foreach (string tag in selectedTags)
                            {
                                int hw = Convert.ToInt32(tag, 16);
                                UpdateLocalJson(currentProfile, hw, uiValues);
                            }
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Slider_DragCompleted 發生錯誤: " + ex.Message);
            }
            finally
            {
                if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
                {
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// Converts the top and button deadzones into offsets along a 312-unit track. The top
        /// deadzone offset is stored on the press slider's Tag as a double, and the button deadzone
        /// offset on the release slider's Uid as a string.
        /// </summary>
        private void UpdateDeadzoneVisuals()
        {
            if (Top_Deadzone_Slider == null || Button_Deadzone_Slider == null) return;
            if (PressTrigger_Slider == null || ReleaseTrigger_Slider == null) return;

            double maxValue = 3300.0;
            double trackLength = 312.0;

            // Example: a top deadzone of 330 gives 330 / 3300 * 312 = 31.2.
            double pressTopOffset = (Top_Deadzone_Slider.Value / maxValue) * trackLength;
            double releaseBottomOffset = (Button_Deadzone_Slider.Value / maxValue) * trackLength;

            PressTrigger_Slider.Tag = pressTopOffset;
            ReleaseTrigger_Slider.Uid = releaseBottomOffset.ToString();
        }

        /// <summary>
        /// Shows an RT slider's value in its text box in millimetres. The _isSyncing guard skips
        /// this while RTTextBox_LostFocus is itself setting the slider.
        /// </summary>
        private void RTSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (_isSyncing) return;

            _isSyncing = true;

            var slider = sender as Slider;
            if (slider != null)
            {
                // A slider value of 450 shows as "0.450".
                double val = Math.Round(slider.Value);
                double mm = val / 1000.0;
                if (slider.Name == "RTPressTrigger_Slider" && RTPressTrigger_TextBox != null)
                {
                    RTPressTrigger_TextBox.Text = mm.ToString("0.000");
                }
                else if (slider.Name == "RTReleaseTrigger_Slider" && RTReleaseTrigger_TextBox != null)
                {
                    RTReleaseTrigger_TextBox.Text = mm.ToString("0.000");
                }
            }

            _isSyncing = false;
        }

        /// <summary>
        /// Enter clears keyboard focus, which raises LostFocus and so commits the typed value.
        /// </summary>
        private void RTTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                Keyboard.ClearFocus();
            }
        }

        /// <summary>
        /// Parses the typed millimetres, clamps them to 1..2000 thousandths, moves the matching RT
        /// slider, rewrites the text in three-decimal form, and sends the value as if the slider
        /// had been dragged.
        /// </summary>
        private void RTTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox == null) return;
            if (_isSyncing) return;

            _isSyncing = true;

            if (double.TryParse(textBox.Text, out double inputMm))
            {
                // Examples: "0.45" becomes 450, "3" becomes 3000 and is cut to 2000, and "0"
                // becomes 0 and is raised to 1.
                double val = Math.Round(inputMm * 1000.0);
                if (val < 1) val = 1;
                if (val > 2000) val = 2000;

                // The slider is chosen by whether the text box name contains "Press"; any other
                // box drives the RT release slider.
                Slider targetSlider = textBox.Name.Contains("Press") ? RTPressTrigger_Slider : RTReleaseTrigger_Slider;
                // This raises RTSlider_ValueChanged, which returns at once because _isSyncing is
                // set, so the text is written explicitly on the next line.
                targetSlider.Value = val;

                textBox.Text = (val / 1000.0).ToString("0.000");

                // Slider_DragCompleted runs synchronously up to its first await before _isSyncing
                // is cleared below.
                Slider_DragCompleted(targetSlider, null);

            }
            else
            {
                // Unparsable input is replaced with the slider's current value, and nothing is
                // sent.
                Slider targetSlider = textBox.Name.Contains("Press") ? RTPressTrigger_Slider : RTReleaseTrigger_Slider;
                textBox.Text = (Math.Round(targetSlider.Value) / 1000.0).ToString("0.000");
            }

            _isSyncing = false;
        }


        /// <summary>
        /// Keeps the four vertical sliders consistent while they move. It clamps the press and
        /// release triggers to the deadzone limits, updates the one-decimal millimetre label of the
        /// moved slider, then moves the switch stem graphic and the deadzone offsets.
        /// </summary>
        private void VerticalSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (_isSyncing) return;

            var slider = sender as Slider;
            if (slider != null)
            {
                // Clamping below sets slider.Value again, which re-enters this handler; the guard
                // makes that inner call return immediately, including its stem and deadzone
                // updates.
                _isSyncing = true;
                try
                {
                    string name = slider.Name;

                    if (Top_Deadzone_Slider != null && Button_Deadzone_Slider != null)
                    {
                        double currentGate = Top_Deadzone_Slider.Value;
                        double currentBottom = Button_Deadzone_Slider.Value;
                        double maxPhysStopAbsolute = 3300.0 - currentBottom;

                        if (name == "PressTrigger_Slider")
                        {
                            if (slider.Value < currentGate)
                                slider.Value = currentGate;
                        }
                        else if (name == "ReleaseTrigger_Slider")
                        {
                            if (slider.Value > maxPhysStopAbsolute)
                                slider.Value = maxPhysStopAbsolute;
                        }
                    }

                    double val = Math.Round(slider.Value);
                    double mm = val / 1000.0;

                    if (name == "PressTrigger_Slider" && PressTrigger_Slider_TextBlock != null)
                    {
                        // 1500 thousandths shows as "1.5 mm".
                        PressTrigger_Slider_TextBlock.Text = mm.ToString("0.0") + " mm";
                    }
                    else if (name == "ReleaseTrigger_Slider" && ReleaseTrigger_Slider_TextBlock != null)
                    {
                        ReleaseTrigger_Slider_TextBlock.Text = mm.ToString("0.0") + " mm";
                    }
                    else if (name == "Top_Deadzone_Slider" && Top_Deadzone_Slider_TextBlock != null)
                    {
                        Top_Deadzone_Slider_TextBlock.Text = mm.ToString("0.0") + " mm";
                    }
                    else if (name == "Button_Deadzone_Slider" && Button_Deadzone_Slider_TextBlock != null)
                    {
                        Button_Deadzone_Slider_TextBlock.Text = mm.ToString("0.0") + " mm";
                    }
                }
                finally
                {
                    _isSyncing = false;
                }
            }

            // The stem follows the press trigger at one hundredth of its value; a press trigger of
            // 1500 moves it 15 units.
            if (SwitchStemTransform != null && PressTrigger_Slider != null)
            {

                double topGate = PressTrigger_Slider.Value;
                SwitchStemTransform.Y = topGate / 100.0;
            }


            // Runs on every change not blocked by the guard, so the offsets follow deadzone drags
            // live.
            UpdateDeadzoneVisuals();
        }

        /// <summary>
        /// Sends a table as five 56-byte chunks, 280 bytes in all, with chunk indexes 0 to 4. Parts
        /// past the end of the data are sent as zeros. A null table, from a profile that could not
        /// be read, sends nothing.
        /// </summary>
        private void ExecuteBatchSend_Sequence(byte[] dataList, Action<byte, byte, byte[]> sendCmd, byte finalStopValue)
        {
            if (dataList == null) return;
            // Each chunk is copied from offset i * 56. A 168-byte table fills chunks 0 to 2, and
            // chunks 3 and 4 go out as zeros.
            for (int i = 0; i < 5; i++)
            {
                byte[] chunk = new byte[56];
                int offset = i * 56;
                if (offset < dataList.Length)
                {
                    Array.Copy(dataList, offset, chunk, 0, Math.Min(56, dataList.Length - offset));
                }

                // Only chunk 4 carries the caller's closing value; chunks 0 to 3 always carry
                // 0x00.
                byte stopValue = (i == 4) ? finalStopValue : (byte)0x00;
                sendCmd((byte)i, stopValue, chunk);
                Thread.Sleep(10);
            }
        }

        // ==============================================================================
        // JSON 讀取與 168-Byte 建構基本法 (三大 Data Types)
        // ==============================================================================

        public byte[] GetStackedList_1Byte_FromJSON(bool enableRT, List<string> selectedTags)
        {
            // Builds a 168-byte table with one byte per hardware ID from data group 4 of every
            // profile key, then sets or clears bit 7 on the selected keys. IDs of 168 or more are
            // ignored, and keys absent from the file stay zero. Unlike the two-byte builder, every
            // failure is thrown to the caller as InvalidDataException.
            byte[] currentList = new byte[0xA8]; // 168 Bytes

            // 1. 讀取當前 Profile 的 JSON
            try
            {
                string jsonPath = GetProfileJsonPath(DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile);
                if (File.Exists(jsonPath))
                {
                    var profile = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(jsonPath));
                    // A file that deserialises to null, or has no key list, fails here as well and
                    // is wrapped by the catch below.
                    foreach (var unit in profile.Keys)
                    {
                        int hwId = Convert.ToInt32(unit.HardwareID, 16);
                        // A key whose group 4 is missing, or any read or parse failure, stops the
                        // batch.
                        if (hwId < currentList.Length)
                        {
                            if (unit.DataGroups == null || unit.DataGroups.Count <= 4)
                                throw new InvalidDataException("Missing data group 4 for " + unit.HardwareID);
                            byte val = Convert.ToByte(unit.DataGroups[4], 16);
                            currentList[hwId] = val;
                        }
                    }
                }
                else
                {
                    throw new FileNotFoundException("Profile file not found.", jsonPath);
                }
            }
            catch (Exception ex)
            {
                // The original exception is kept as the inner exception.
                throw new InvalidDataException("Profile data could not be read: " + ex.Message, ex);
            }

            // 2. 套用當前被觸發按鍵的改變 (維持 Bit 7，將 Magnetic Mode 寫入 Bits 0-6)
            foreach (var tag in selectedTags)
            {
                int id = Convert.ToInt32(tag, 16);
                if (id < currentList.Length)
                {
                    // The low seven bits are kept: a stored 0x83 becomes 0x03 with RT off, and a
                    // stored 0x03 becomes 0x83 with RT on.
                    byte baseVal = (byte)(currentList[id] & 0x7F); // 取得 Magnetic Mode
                    if (enableRT)
                    {
                        currentList[id] = (byte)(baseVal | 0x80); // enable RT，進入 Bit 7
                    }
                    else
                    {
                        currentList[id] = baseVal;
                    }
                }
            }

            return currentList;
        }

        /// <summary>
        /// Builds a 300-byte table holding two bytes per hardware ID from one data group of the
        /// current profile, then overwrites the selected keys with uiValue. It returns null and
        /// logs instead of throwing, which makes ExecuteBatchSend_Sequence skip that batch.
        /// </summary>
        public byte[] GetStackedList_2Byte_FromJSON(int dataGroupIndex, int uiValue, List<string> _currentSelectedTags)
        {
            // 3. 建立 300 Bytes 陣列 (每個 HardwareID * 2，確保不覆蓋到下一個鍵)
            byte[] currentList = new byte[300];

            try
            {
                string jsonPath = GetProfileJsonPath(DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile);
                if (System.IO.File.Exists(jsonPath))
                {
                    var profile = JsonConvert.DeserializeObject<KeyboardProfile>(System.IO.File.ReadAllText(jsonPath));
                    if (profile != null && profile.Keys != null)
                    {
                        foreach (var unit in profile.Keys)
                        {
                            // Each ID takes two slots: ID 0x1A, which is 26, uses bytes 52 and 53.
                            // Only IDs up to 149 fit, because hwId + 1 must stay below 300.
                            int hwId = Convert.ToInt32(unit.HardwareID, 16) * 2;
                            // Groups hold space-separated hex bytes such as "DC 05". An entry
                            // without the group or with fewer than two bytes stops the batch.
                            if (hwId + 1 < currentList.Length)
                            {
                                if (unit.DataGroups == null || unit.DataGroups.Count <= dataGroupIndex)
                                    throw new InvalidDataException("Missing data group " + dataGroupIndex + " for " + unit.HardwareID);
                                string[] bytes = unit.DataGroups[dataGroupIndex].Split(' ');
                                if (bytes.Length >= 2)
                                {
                                    currentList[hwId] = Convert.ToByte(bytes[0], 16);     // Low
                                    currentList[hwId + 1] = Convert.ToByte(bytes[1], 16); // High
                                }
                                else
                                {
                                    throw new InvalidDataException("Incomplete data group " + dataGroupIndex + " for " + unit.HardwareID);
                                }
                            }
                        }
                    }
                    else
                    {
                        throw new InvalidDataException("Profile has no keys.");
                    }
                }
                else
                {
                    throw new FileNotFoundException("Profile file not found.", jsonPath);
                }
            }
            catch (Exception ex)
            {
                // No table is returned, so ExecuteBatchSend_Sequence sends nothing for this batch.
                DataCenter._MainWindow.ErrorLogMessagePrint("Profile data could not be read: " + ex.Message);
                return null;
            }

            // 4. 將當前 Apply 介面設定的值覆蓋到被選取的目標上
            byte uiLow = (byte)(uiValue & 0xFF);
            // For example, 1500 is 0x05DC, so the low byte is 0xDC and the high byte 0x05, the
            // same order as "DC 05" in the JSON.
            byte uiHigh = (byte)((uiValue >> 8) & 0xFF);

            // Selected keys are written after the file values, so they take the UI value even
            // where the file holds something else.
            foreach (var tag in _currentSelectedTags)
            {
                int id = Convert.ToInt32(tag, 16) * 2;
                if (id + 1 < currentList.Length)
                {
                    currentList[id] = uiLow;
                    currentList[id + 1] = uiHigh;
                }
            }

            return currentList;
        }


        /// <summary>
        /// Rebuilds the selection from scratch by checking every magnetic key box that has a
        /// generated container and adding its tag as a "0xNN" string. The count is then taken from
        /// the list.
        /// </summary>
        private void Button_SelectAll_Click(object sender, RoutedEventArgs e)
        {
            _currentSelectedTags.Clear();
            _currentSelectedCount = 0;

            SetSettingsPanelEnabled(true);

            // The first time magnetic keys are shown, the key buttons replace the key image and
            // the RT controls are set to their off state.
            if (_isFirstMagnetic)
            {
                Button_MagneticButtons.Visibility = Visibility.Visible;
                img_key.Visibility = Visibility.Collapsed;
                UpdateRT_UI_State(false, false);
                _isFirstMagnetic = false;
            }

            foreach (var item in Group_Button_Magnetic.Items)
            {
                // Items whose container has not been generated return null here and are neither
                // checked nor added to the selection.
                ContentPresenter presenter = Group_Button_Magnetic.ItemContainerGenerator.ContainerFromItem(item) as ContentPresenter;
                if (presenter != null)
                {
                    CheckBox cb = VisualTreeHelper.GetChild(presenter, 0) as CheckBox;
                    if (cb != null)
                    {
                        cb.IsChecked = true; // 觸發 Checked 事件，畫面會自動亮黑
                        if (cb.Tag != null)
                        {
                            // The unboxing cast requires Tag to hold a byte; any other boxed type
                            // throws.
                            byte tagVal = (byte)cb.Tag;
                            _currentSelectedTags.Add($"0x{tagVal:X2}");
                        }
                    }
                }
            }

            // The count comes from the tags actually collected, so boxes without a Tag are checked
            // but not counted.
            _currentSelectedCount = _currentSelectedTags.Count;
            txt_SelectedCount.Text = _currentSelectedCount.ToString();
        }

        /// <summary>
        /// Unchecks every generated key box, then empties the selection and disables the settings
        /// panel.
        /// </summary>
        private void Button_ClearAll_Click(object sender, RoutedEventArgs e)
        {
            foreach (var item in Group_Button_Magnetic.Items)
            {
                ContentPresenter presenter = Group_Button_Magnetic.ItemContainerGenerator.ContainerFromItem(item) as ContentPresenter;
                if (presenter != null)
                {
                    CheckBox cb = VisualTreeHelper.GetChild(presenter, 0) as CheckBox;
                    if (cb != null)
                    {
                        cb.IsChecked = false; // 觸發 Unchecked 事件
                    }
                }
            }

            // The list and count are reset after the loop, so they end empty and zero whatever
            // state the loop left them in.
            _currentSelectedTags.Clear();
            _currentSelectedCount = 0;
            SetSettingsPanelEnabled(false);    
            txt_SelectedCount.Text = _currentSelectedCount.ToString();
        }
    }
}
