/*
 * Handles a gamepad settings control's events for renaming the selected profile inline, editing
 * each stick's response curve, deadzone, outer threshold and mode, and setting trigger and rumble
 * vibration strengths. Each editor writes into the current profile's entry,
 * `GamePad_Profile[Profile]`, on the device object reached through `DataCenter._MainWindow`, then
 * pushes it with a device `Set...` call and persists it with `Save`. Curve Y values are stored as
 * 100 minus the chart's Y, and every read and write applies that flip. Class fields carry state
 * between handlers: `IsEdit` and `GetTextBoxFocus` tie the rename button, text box and drawn caret
 * together, and `readstick` or `bSelf` make some handlers skip their work.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using System.Windows.Controls;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GamePad_GC300W.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GamePad_GC300W : UserControl
    {
        #region Rename 有效區塊

        /// <summary>
        /// Enters rename mode. Setting `IsEdit` first keeps `TextBox_Rename_LostFocus` from hiding
        /// the box while editing. The button gets its save-look style, and the text box is shifted,
        /// shown and focused. Focusing raises `TextBox_Rename_GotFocus`, which loads the current
        /// name into the box.
        /// </summary>
        private void Button_Rename_Checked(object sender, RoutedEventArgs e)
        {
            IsEdit = true;
            Button_Rename.Style = TryFindResource("Gaming_Style_Button_Profile_Edit_save") as Style;
            TextBox_Rename.Margin = new Thickness(-630, 0, 0, 0);
            TextBox_Rename.Visibility = Visibility.Visible;
            TextBox_Rename.Focus();
        }
        /// <summary>
        /// Commits the rename when the toggle is unchecked, either by clicking it or through Return
        /// or Tab in `TextBox_Rename_PreviewKeyDown`. Clearing `IsEdit` first means a later focus
        /// loss finds the box already hidden.
        /// </summary>
        private void Button_Rename_Unchecked(object sender, RoutedEventArgs e)
        {
            IsEdit = false;
            Button_Rename.Style = TryFindResource("Gaming_Style_Button_Profile_Edit") as Style;
            TextBox_Rename.Visibility = Visibility.Hidden;

            // An empty or all-whitespace entry falls back to the default label, which is the
            // `T_String_Profile_` resource, a space and the one-based index. For example, index 2
            // gives the label followed by " 3". `IsNullOrWhiteSpace` alone already covers the
            // empty case.
            if (string.IsNullOrEmpty(TextBox_Rename.Text)
                || (string.IsNullOrWhiteSpace(TextBox_Rename.Text)))
                TextBox_Rename.Text = (TryFindResource("T_String_Profile_") as string) + " " + (ComboBox_Profile.SelectedIndex + 1).ToString();

            // The index is saved before `ItemsSource` is cleared, because clearing the source
            // empties the combo box and resets its selection. `Buffer` is used for all the writes
            // below and to restore the selection afterwards.
            int Buffer = ComboBox_Profile.SelectedIndex;
            ComboBox_Profile.ItemsSource = null;

            // A name equal to the default label is stored as "" in `DeviceNameData`, so only
            // custom names are saved. `DeviceNameData_Show` always gets the text that is
            // displayed.
            if (TextBox_Rename.Text != ((TryFindResource("T_String_Profile_") as string) + " " + (Buffer + 1).ToString()))
            {
                DataCenter._MainWindow.Device_GamePad_GC300W.DeviceNameData.ProfileName[Buffer] = TextBox_Rename.Text;
            }
            else
            {
                DataCenter._MainWindow.Device_GamePad_GC300W.DeviceNameData.ProfileName[Buffer] = "";
            }

            DataCenter._MainWindow.Device_GamePad_GC300W.DeviceNameData_Show.ProfileName[Buffer] = TextBox_Rename.Text;

            // Persists only `DeviceNameData`, the copy without default labels, under the gamepad
            // type's string name.
            NameDataManagement.SaveNameData(DataCenter._MainWindow.GamePadType.ToString() ,DataCenter._MainWindow.Device_GamePad_GC300W.DeviceNameData);
            // Rebinding to the display list makes the combo box show the new name. The saved index
            // is then reselected, the edit text is cleared and the drawn caret is hidden.
            ComboBox_Profile.ItemsSource = DataCenter._MainWindow.Device_GamePad_GC300W.DeviceNameData_Show.ProfileName;
            ComboBox_Profile.SelectedIndex = Buffer;
            TextBox_Rename.Text = "";
            Border_Caret.Visibility = Visibility.Hidden;

        }
        /// <summary>
        /// Every caret move or selection change redraws the custom caret border over the text box.
        /// </summary>
        private void TextBox_Rename_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos((sender as TextBox));
        }
        /// <summary>
        /// Marks focus so that `ChangeCaretPos` may show the caret. It loads the selected profile's
        /// display name and selects all of it, so typing replaces the whole name.
        /// </summary>
        private void TextBox_Rename_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
            TextBox_Rename.Text = DataCenter._MainWindow.Device_GamePad_GC300W.DeviceNameData_Show.ProfileName[ComboBox_Profile.SelectedIndex];
            TextBox_Rename.Select(0, TextBox_Rename.Text.Length);
        }
        /// <summary>
        /// Return or Tab ends editing by unchecking the rename button, which runs
        /// `Button_Rename_Unchecked` to commit the name.
        /// </summary>
        private void TextBox_Rename_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                Button_Rename.IsChecked = false;
            }
        }
        /// <summary>
        /// Stops paste, copy and cut commands from running in the rename box, so its text changes
        /// only through typing.
        /// </summary>
        private void TextBox_Rename_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut)
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Marks right-button-up as handled, so the event does not go on to the text box's own
        /// right-click handling.
        /// </summary>
        private void TextBox_Rename_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        /// <summary>
        /// When focus leaves while not in edit mode, a visible box and caret are hidden. While
        /// `IsEdit` is true, both stay visible, and the commit happens only through the button.
        /// </summary>
        private void TextBox_Rename_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;

            if ((TextBox_Rename.Visibility == Visibility.Visible) && (!IsEdit))
            {
                Border_Caret.Visibility = Visibility.Hidden;
                TextBox_Rename.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Places `Border_Caret`, an element drawn on `Canvas_PopContent`, over the text box's real
        /// caret position. `GetRectFromCharacterIndex` gives a rectangle relative to the text box.
        /// When no layout is available it returns an empty rect whose X and Y are infinite, and the
        /// check below then skips the update.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);

            if ((!double.IsInfinity(Rect_Caret.X)) && (!double.IsInfinity(Rect_Caret.Y)))
            {
                // The border is shown only while the box holds focus. Moving the caret while focus
                // is away only repositions it.
                if ((GetTextBoxFocus) && (Border_Caret.Visibility != Visibility.Visible))
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }
                // Converts the text box's origin into canvas coordinates and adds the caret
                // offset. The border is 8 shorter than the caret rect and starts 4 lower, so it is
                // trimmed by 4 at each end. For example, an origin of (100, 50) and a caret rect
                // at (12, 2) with height 24 give a margin of (112, 56) and a height of 16.
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), DataCenter._GM51W.Canvas_PopContent);
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }
        #endregion

        #region Stick & Trigger

        /// <summary>
        /// Switches the editor to the left stick. It shows that stick's panel and unchecks the
        /// right button, so the two act as a pair. It then loads the stick's deadzone, outer
        /// threshold and three curve points into the sliders and chart. The Y flip turns a stored
        /// 30 into a chart Y of 70.
        /// </summary>
        private void STICK_Button_Left_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                STICK_LeftSTICK.Visibility = Visibility.Visible;
                STICK_RightSTICK.Visibility = Visibility.Hidden;
                STICK_Button_Right.IsChecked = false;

                STICK_Slider_DeadZone.Value = Convert.ToDouble(DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.Deadzone);
                STICK_Slider_OuterThreshold.Value = Convert.ToDouble(DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.OuterThreshold);

                STICK_ValueChart.UpdatePointCenter("PointA", DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.CurvePoint_1[0], (100 - (DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.CurvePoint_1[1])));
                STICK_ValueChart.UpdatePointCenter("PointB", DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.CurvePoint_2[0], (100 - (DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.CurvePoint_2[1])));
                STICK_ValueChart.UpdatePointCenter("PointC", DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.CurvePoint_3[0], (100 - (DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.CurvePoint_3[1])));
            }
            catch (Exception ee)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("STICK_Button_Left_Checked", ee);
            }
        }
        /// <summary>
        /// Mirrors `STICK_Button_Left_Checked` for the right stick, using the `RightStick` values
        /// and unchecking the left button.
        /// </summary>
        private void STICK_Button_Right_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                STICK_LeftSTICK.Visibility = Visibility.Hidden;
                STICK_RightSTICK.Visibility = Visibility.Visible;
                STICK_Button_Left.IsChecked = false;

                STICK_Slider_DeadZone.Value = Convert.ToDouble(DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.Deadzone);
                STICK_Slider_OuterThreshold.Value = Convert.ToDouble(DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.OuterThreshold);

                STICK_ValueChart.UpdatePointCenter("PointA", DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.CurvePoint_1[0], (100 - (DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.CurvePoint_1[1])));
                STICK_ValueChart.UpdatePointCenter("PointB", DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.CurvePoint_2[0], (100 - (DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.CurvePoint_2[1])));
                STICK_ValueChart.UpdatePointCenter("PointC", DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.CurvePoint_3[0], (100 - (DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.CurvePoint_3[1])));
            }
            catch (Exception ee)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("STICK_Button_Right_Checked", ee);
            }
        }

        /// <summary>
        /// Copies the chart's three point centres into the checked stick's curve points, sends them
        /// to the device and saves. It then calls `UpdateStick`, even when neither stick button is
        /// checked.
        /// </summary>
        public void SetStick(object sender, EventArgs e)
        {
            try
            {
                // While `readstick` is set, nothing is written, and only a "readstick" program log
                // line is printed.
                if (!readstick)
                {
                    if (STICK_Button_Left.IsChecked == true)
                    {                       
                        // Casting to `Byte` truncates, and Y is flipped back. For example, a
                        // centre of (40.7, 70.2) is stored as [40, 29], since 100 - 70.2 = 29.8
                        // becomes 29.
                        DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.CurvePoint_1[0] = (Byte)STICK_ValueChart.CenterA.X;
                        DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.CurvePoint_1[1] = (Byte)(100 - STICK_ValueChart.CenterA.Y);
                        DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.CurvePoint_2[0] = (Byte)STICK_ValueChart.CenterB.X;
                        DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.CurvePoint_2[1] = (Byte)(100 - STICK_ValueChart.CenterB.Y);
                        DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.CurvePoint_3[0] = (Byte)STICK_ValueChart.CenterC.X;
                        DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.CurvePoint_3[1] = (Byte)(100 - STICK_ValueChart.CenterC.Y);

                        // The argument selects the stick: 1 is the left stick and 2 is the right
                        // stick. The same pairing is used by `SetStickmode` and `GetStickValue`.
                        DataCenter._MainWindow.Device_GamePad_GC300W.SetStickValue(1);
                        DataCenter._MainWindow.Device_GamePad_GC300W.Save();
                    }
                    else if(STICK_Button_Right.IsChecked == true)
                    {
                        DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.CurvePoint_1[0] = (Byte)STICK_ValueChart.CenterA.X;
                        DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.CurvePoint_1[1] = (Byte)(100 - STICK_ValueChart.CenterA.Y);
                        DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.CurvePoint_2[0] = (Byte)STICK_ValueChart.CenterB.X;
                        DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.CurvePoint_2[1] = (Byte)(100 - STICK_ValueChart.CenterB.Y);
                        DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.CurvePoint_3[0] = (Byte)STICK_ValueChart.CenterC.X;
                        DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.CurvePoint_3[1] = (Byte)(100 - STICK_ValueChart.CenterC.Y);

                        DataCenter._MainWindow.Device_GamePad_GC300W.SetStickValue(2);
                        DataCenter._MainWindow.Device_GamePad_GC300W.Save();
                    }
                    UpdateStick(sender, e);
                }
                else
                {
                    DataCenter._MainWindow.ProgramLogMessagePrint("readstick");
                }


            }
            catch (Exception ee)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("SetStick", ee);
            }
        }

        private void STICK_Slider_DeadZone_PreviewDragOver(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

        }
        private void STICK_Slider_OuterThreshold_PreviewDragOver(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

        }
        /// <summary>
        /// Commits the outer threshold when the mouse is released on the slider, not on every value
        /// change. The slider value is truncated to a byte and stored for the checked stick. The
        /// value is sent and saved, and the chart's `XMax` is set so the curve's X range ends at
        /// the threshold.
        /// </summary>
        private void STICK_Slider_OuterThreshold_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // As in `SetStick`, a set `readstick` makes the release do nothing.
                if (!readstick)
                {
                    if (STICK_Button_Left.IsChecked == true)
                    {
                        DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.OuterThreshold = (Byte)STICK_Slider_OuterThreshold.Value;
                        DataCenter._MainWindow.Device_GamePad_GC300W.SetStickValue(1);
                        DataCenter._MainWindow.Device_GamePad_GC300W.Save();
                        STICK_ValueChart.XMax = STICK_Slider_OuterThreshold.Value;

                    }
                    else if (STICK_Button_Right.IsChecked == true)
                    {
                        DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.OuterThreshold = (Byte)STICK_Slider_OuterThreshold.Value;
                        DataCenter._MainWindow.Device_GamePad_GC300W.SetStickValue(2);
                        DataCenter._MainWindow.Device_GamePad_GC300W.Save();
                        STICK_ValueChart.XMax = STICK_Slider_OuterThreshold.Value;
                    }
                }
            }
            catch (Exception ee)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("STICK_Slider_OuterThreshold_PreviewDragOver", ee);
            }
        }
        /// <summary>
        /// Commits the deadzone on mouse release in the same way, and the slider value becomes the
        /// chart's `XMin`. Unlike the outer-threshold handler, this one writes whatever `readstick`
        /// is.
        /// </summary>
        private void STICK_Slider_DeadZone_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (STICK_Button_Left.IsChecked == true)
                {
                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.Deadzone = (Byte)STICK_Slider_DeadZone.Value;
                    DataCenter._MainWindow.Device_GamePad_GC300W.SetStickValue(1);
                    DataCenter._MainWindow.Device_GamePad_GC300W.Save();
                    STICK_ValueChart.XMin = STICK_Slider_DeadZone.Value;
                }
                else if (STICK_Button_Right.IsChecked == true)
                {
                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.Deadzone = (Byte)STICK_Slider_DeadZone.Value;
                    DataCenter._MainWindow.Device_GamePad_GC300W.SetStickValue(2);
                    DataCenter._MainWindow.Device_GamePad_GC300W.Save();
                    STICK_ValueChart.XMin = STICK_Slider_DeadZone.Value;
                }
            }
            catch (Exception ee)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("STICK_Slider_DeadZone_PreviewDragOver", ee);
            }
        }

        /// <summary>
        /// When the mode changes, it first stores the chart's current curve points into the checked
        /// stick, using the same truncation and Y flip as `SetStick`. It stores the combo box index
        /// as `Stickmode`, sends the mode, saves, and then calls `GetStickValue` for the same
        /// stick. Nothing happens when neither stick button is checked.
        /// </summary>
        private void STICK_ComboBox_Mode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (STICK_Button_Left.IsChecked == true)
            {
                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.CurvePoint_1[0] = (Byte)STICK_ValueChart.CenterA.X;
                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.CurvePoint_1[1] = (Byte)(100 - STICK_ValueChart.CenterA.Y);
                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.CurvePoint_2[0] = (Byte)STICK_ValueChart.CenterB.X;
                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.CurvePoint_2[1] = (Byte)(100 - STICK_ValueChart.CenterB.Y);
                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.CurvePoint_3[0] = (Byte)STICK_ValueChart.CenterC.X;
                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.CurvePoint_3[1] = (Byte)(100 - STICK_ValueChart.CenterC.Y);

                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftStick.Stickmode = (Byte)STICK_ComboBox_Mode.SelectedIndex;
                DataCenter._MainWindow.Device_GamePad_GC300W.SetStickmode(1);
                DataCenter._MainWindow.Device_GamePad_GC300W.Save();
                DataCenter._MainWindow.Device_GamePad_GC300W.GetStickValue(1);
            }
            else if (STICK_Button_Right.IsChecked == true)
            {
                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.CurvePoint_1[0] = (Byte)STICK_ValueChart.CenterA.X;
                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.CurvePoint_1[1] = (Byte)(100 - STICK_ValueChart.CenterA.Y);
                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.CurvePoint_2[0] = (Byte)STICK_ValueChart.CenterB.X;
                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.CurvePoint_2[1] = (Byte)(100 - STICK_ValueChart.CenterB.Y);
                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.CurvePoint_3[0] = (Byte)STICK_ValueChart.CenterC.X;
                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.CurvePoint_3[1] = (Byte)(100 - STICK_ValueChart.CenterC.Y);

                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightStick.Stickmode = (Byte)STICK_ComboBox_Mode.SelectedIndex;
                DataCenter._MainWindow.Device_GamePad_GC300W.SetStickmode(2);
                DataCenter._MainWindow.Device_GamePad_GC300W.Save();
                DataCenter._MainWindow.Device_GamePad_GC300W.GetStickValue(2);
            }
        }

        #endregion

        #region others
        /// <summary>
        /// Shows the "LED auto sleep on" pop-up message in the main window. When `bSelf` is true,
        /// the handler returns without showing it.
        /// </summary>
        private void CheckBox_LEDSleepMode_Checked(object sender, RoutedEventArgs e)
        {
            if (bSelf == true) return;
            DataCenter._MainWindow._content.Text = TryFindResource("T_String_LEDAutoSleepModeOn") as string;
            DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;

        }
        /// <summary>
        /// Same as the checked handler, with the "off" message and the same `bSelf` guard.
        /// </summary>
        private void CheckBox_LEDSleepMode_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bSelf == true) return;
            DataCenter._MainWindow._content.Text = TryFindResource("T_String_LEDAutoSleepModeOff") as string;
            DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Finds a slider's thumb through the `Track` named `PART_Track` in its template. It
        /// returns null for a null slider or when the template holds no `Track` under that name.
        /// </summary>
        private System.Windows.Controls.Primitives.Thumb GetThumb(Slider slider)
        {
            if (slider != null)
            {
                System.Windows.Controls.Primitives.Track fdTrack = slider.Template.FindName("PART_Track", slider) as System.Windows.Controls.Primitives.Track;
                if (fdTrack != null)
                {
                    return fdTrack.Thumb;
                }
            }
            return null;
        }
        /// <summary>
        /// Releasing the mouse on any trigger or rumble slider commits all four vibration values
        /// together.
        /// </summary>
        private void Slider_Trigger_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Thumb_DragCompleted();
        }

        /// <summary>
        /// Reads all four sliders into the current profile, sends them with `SetVibrationValue`,
        /// saves, and then writes the stored values back to the labels and sliders.
        /// </summary>
        private void Thumb_DragCompleted()
        {
            try
            {
                // `Convert.ToByte` rounds to the nearest whole number, with halves going to the
                // even neighbour, so 50.5 becomes 50 and 51.5 becomes 52. A value outside 0 to 255
                // throws, and the `catch` below logs it before anything is sent or saved.
                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftImpulseTrigger.VibrationStrength = Convert.ToByte(Slider_LeftImpluseTrigger.Value);
                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftRumbleMotor.VibrationStrength = Convert.ToByte(Slider_LeftRumbleMotor.Value);
                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightImpulseTrigger.VibrationStrength = Convert.ToByte(Slider_RightImpluseTrigger.Value);
                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightRumbleMotor.VibrationStrength = Convert.ToByte(Slider_RightRumbleMotor.Value);
                // The device call takes the arguments in the order left impulse, right impulse,
                // left rumble, right rumble, which differs from the order of the assignments
                // above.
                DataCenter._MainWindow.Device_GamePad_GC300W.SetVibrationValue(
                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftImpulseTrigger.VibrationStrength,
                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightImpulseTrigger.VibrationStrength,
                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftRumbleMotor.VibrationStrength,
                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightRumbleMotor.VibrationStrength);

                DataCenter._MainWindow.Device_GamePad_GC300W.Save();

                // Runs on the control's dispatcher. It refreshes the text labels and snaps each
                // slider to its stored whole value. For example, a slider left at 50.5 is set back
                // to 50.
                this.Dispatcher.Invoke(() =>
                {
                    INFO_RightImpulseTriggerINFO_VibrationStrengthValue.Text = DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightImpulseTrigger.VibrationStrength.ToString();
                    Slider_RightImpluseTrigger.Value = Convert.ToDouble( DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightImpulseTrigger.VibrationStrength);
                    INFO_LeftImpulseTriggerINFO_VibrationStrengthValue.Text = DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftImpulseTrigger.VibrationStrength.ToString();
                    Slider_LeftImpluseTrigger.Value = Convert.ToDouble(DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftImpulseTrigger.VibrationStrength);
                    INFO_RightImpulseMotorINFO_VibrationStrengthValue.Text = DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightRumbleMotor.VibrationStrength.ToString();
                    Slider_RightRumbleMotor.Value = Convert.ToDouble(DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightRumbleMotor.VibrationStrength);
                    INFO_LeftImpulseMotorINFO_VibrationStrengthValue.Text = DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftRumbleMotor.VibrationStrength.ToString();
                    Slider_LeftRumbleMotor.Value = Convert.ToDouble(DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftRumbleMotor.VibrationStrength);
                });
            }
            catch (Exception ee)
            {
                // Builds one log message from the method name, the inner exception text (empty
                // when there is none), the source and the message.
                DataCenter._MainWindow.ErrorLogMessagePrint("Function : Thumb_DragCompleted\n\tInnerException : " + ee.InnerException?.ToString() + "\n\tSource : " + ee.Source + "\n\tMessage : " + ee.Message + "\n");
            }
        }

        /// <summary>
        /// Resets all four vibration sliders to 50. It converts them into the profile, sends them
        /// to the device and saves.
        /// </summary>
        private void Button_Trigger_Default_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // One value is used for all four outputs, so the defaults stay equal.
                int num = 50;
                Slider_LeftImpluseTrigger.Value = num;
                Slider_LeftRumbleMotor.Value = num;
                Slider_RightImpluseTrigger.Value = num;
                Slider_RightRumbleMotor.Value = num;
                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftImpulseTrigger.VibrationStrength = Convert.ToByte(Slider_LeftImpluseTrigger.Value);
                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftRumbleMotor.VibrationStrength = Convert.ToByte(Slider_LeftRumbleMotor.Value);
                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightImpulseTrigger.VibrationStrength = Convert.ToByte(Slider_RightImpluseTrigger.Value);
                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightRumbleMotor.VibrationStrength = Convert.ToByte(Slider_RightRumbleMotor.Value);
                DataCenter._MainWindow.Device_GamePad_GC300W.SetVibrationValue(
                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftImpulseTrigger.VibrationStrength,
                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightImpulseTrigger.VibrationStrength,
                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftRumbleMotor.VibrationStrength,
                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightRumbleMotor.VibrationStrength);

                DataCenter._MainWindow.Device_GamePad_GC300W.Save();
            }
            catch (Exception ee)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Function : Button_Trigger_Default_Click\n\tInnerException : " + ee.InnerException?.ToString() + "\n\tSource : " + ee.Source + "\n\tMessage : " + ee.Message + "\n");
            }
        }

        #endregion
    }
}
