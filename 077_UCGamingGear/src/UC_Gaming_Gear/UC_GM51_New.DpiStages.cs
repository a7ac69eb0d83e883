/*
 * Runs the DPI stage part of a GM51 mouse settings control: five radio buttons pick the active DPI
 * level, and a slider with a text box edits a DPI value. Checking a stage calls ChangeProfile,
 * which records the level in the current profile, writes it to the device on a background task,
 * reloads the DPI UI and requests a device sync. Checked, Unchecked, MouseEnter and MouseLeave
 * handlers share one visual state: each stage's background and the connector lines between
 * neighbouring stages. The text box shows the slider value times 100, accepts only digits, and
 * commits on Enter or focus loss. Mouse wheel events are passed to an outer ScrollViewer when the
 * inner one reaches an end.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading.Tasks;
using System.Windows.Controls.Primitives;

namespace UC_Gaming_Gear
{
    public partial class UC_GM51_New : UserControl
    {
        #region CFunction-Core
        /// <summary>
        /// Applies the stage index (0 to 4, passed by the Checked handlers) to the active profile.
        /// It returns at once while bFeedback or firstload is true, so a Checked event raised in
        /// that state writes nothing to the device and requests no sync.
        /// </summary>
        private void ChangeProfile(int index)
        {
            if (bFeedback) return;
            if (firstload) return;
            DataCenter._MainWindow.WriteLog("========================================================");
            DataCenter._MainWindow.WriteLog("DPI Level Change : " + index);
            // DPILevel_temp and DPILevel_cur both take the index, cast to byte, before the
            // background task reads the profile.
            DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel_temp = (byte)index;
            DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel_cur = (byte)index;

            // The task is not awaited, so the UI reload and the DPILevel copy below can run before
            // the device calls finish. Inside the task the order is fixed: enable remote control,
            // set the level, save, then disable remote control.
            Task.Run(() =>
            {
                DataCenter._MainWindow.Device_Mouse_GM51.EnableRemoteControl();
                DataCenter._MainWindow.Device_Mouse_GM51.SetDPILevel();
                DataCenter._MainWindow.Device_Mouse_GM51.Save();
                DataCenter._MainWindow.Device_Mouse_GM51.DisableRemoteControl();
            });
            UILoadDataFromProfile_DPI();
            // DPILevel is copied from DPILevel_temp only after the DPI UI has been reloaded.
            DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel_temp;

            // The sync code depends on the connection type: the mouse and dongle variants each
            // send their own code, and any other MouseType skips the sync.
            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.GM51W_Mouse:
                    DataCenter._MainWindow.SetDeviceSync("0D5B");
                    break;
                case MainWindow.EnumMouseType.GM51W_Dongle:
                    DataCenter._MainWindow.SetDeviceSync("0D5C");
                    break;
                default:
                    break;
            }

            DataCenter._MainWindow.WriteLog("Finish");
        }
        #endregion

        #region CEvent-Function
        /// <summary>
        /// Each Checked handler highlights its stage, hides the connector lines touching it, and
        /// calls ChangeProfile with a zero-based index, so DPI_1 gives 0 and DPI_5 gives 4.
        /// </summary>
        private void RadioButton_DPI_1_Checked(object sender, RoutedEventArgs e)
        {
            DPI_1_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_12.Visibility = Visibility.Hidden;
            ChangeProfile(0);
        }

        /// <summary>
        /// Each Unchecked handler restores the normal background and shows a connector line again
        /// only if the neighbour on that side is not checked. Hover is not checked here, unlike in
        /// the MouseLeave handlers. IsChecked is a bool?, so "== false" is not true for a null
        /// state.
        /// </summary>
        private void RadioButton_DPI_1_Unchecked(object sender, RoutedEventArgs e)
        {
            DPI_1_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
            if (RadioButton_DPI_2.IsChecked == false)
                DPI_Line_12.Visibility = Visibility.Visible;
        }

        private void RadioButton_DPI_2_Checked(object sender, RoutedEventArgs e)
        {
            DPI_2_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_12.Visibility = Visibility.Hidden;
            DPI_Line_23.Visibility = Visibility.Hidden;
            ChangeProfile(1);
        }

        private void RadioButton_DPI_2_Unchecked(object sender, RoutedEventArgs e)
        {
            DPI_2_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
            if (RadioButton_DPI_1.IsChecked == false)
                DPI_Line_12.Visibility = Visibility.Visible;
            if (RadioButton_DPI_3.IsChecked == false)
                DPI_Line_23.Visibility = Visibility.Visible;
        }

        private void RadioButton_DPI_3_Checked(object sender, RoutedEventArgs e)
        {
            DPI_3_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_23.Visibility = Visibility.Hidden;
            DPI_Line_34.Visibility = Visibility.Hidden;
            ChangeProfile(2);
        }

        private void RadioButton_DPI_3_Unchecked(object sender, RoutedEventArgs e)
        {
            DPI_3_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
            if (RadioButton_DPI_2.IsChecked == false)
                DPI_Line_23.Visibility = Visibility.Visible;
            if (RadioButton_DPI_4.IsChecked == false)
                DPI_Line_34.Visibility = Visibility.Visible;
        }

        private void RadioButton_DPI_4_Checked(object sender, RoutedEventArgs e)
        {
            DPI_4_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_34.Visibility = Visibility.Hidden;
            DPI_Line_45.Visibility = Visibility.Hidden;
            ChangeProfile(3);
        }

        private void RadioButton_DPI_4_Unchecked(object sender, RoutedEventArgs e)
        {
            DPI_4_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
            if (RadioButton_DPI_3.IsChecked == false)
                DPI_Line_34.Visibility = Visibility.Visible;
            if (RadioButton_DPI_5.IsChecked == false)
                DPI_Line_45.Visibility = Visibility.Visible;
        }

        private void RadioButton_DPI_5_Checked(object sender, RoutedEventArgs e)
        {
            DPI_5_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_45.Visibility = Visibility.Hidden;
            ChangeProfile(4);
        }

        private void RadioButton_DPI_5_Unchecked(object sender, RoutedEventArgs e)
        {
            DPI_5_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
            if (RadioButton_DPI_4.IsChecked == false)
                DPI_Line_45.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The MouseEnter handlers give the same highlight and line hiding as the matching Checked
        /// handler, without calling ChangeProfile.
        /// </summary>
        private void RadioButton_DPI_5_MouseEnter(object sender, MouseEventArgs e)
        {
            DPI_5_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_45.Visibility = Visibility.Hidden;
        }

        private void RadioButton_DPI_4_MouseEnter(object sender, MouseEventArgs e)
        {
            DPI_4_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_45.Visibility = Visibility.Hidden;
            DPI_Line_34.Visibility = Visibility.Hidden;
        }

        private void RadioButton_DPI_3_MouseEnter(object sender, MouseEventArgs e)
        {
            DPI_3_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_34.Visibility = Visibility.Hidden;
            DPI_Line_23.Visibility = Visibility.Hidden;
        }

        private void RadioButton_DPI_2_MouseEnter(object sender, MouseEventArgs e)
        {
            DPI_2_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_23.Visibility = Visibility.Hidden;
            DPI_Line_12.Visibility = Visibility.Hidden;
        }

        private void RadioButton_DPI_1_MouseEnter(object sender, MouseEventArgs e)
        {
            DPI_1_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_12.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Each MouseLeave handler acts only on an unchecked stage. A line reappears only when the
        /// neighbour it joins is neither checked nor under the mouse, so moving from one stage
        /// straight onto the next keeps the line between them hidden.
        /// </summary>
        private void RadioButton_DPI_1_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RadioButton_DPI_1.IsChecked == false)
            {
                DPI_1_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
                if (RadioButton_DPI_2.IsChecked == false && !RadioButton_DPI_2.IsMouseOver)
                    DPI_Line_12.Visibility = Visibility.Visible;
            }
        }

        private void RadioButton_DPI_2_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RadioButton_DPI_2.IsChecked == false)
            {
                DPI_2_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
                if (RadioButton_DPI_1.IsChecked == false && !RadioButton_DPI_1.IsMouseOver)
                    DPI_Line_12.Visibility = Visibility.Visible;
                if (RadioButton_DPI_3.IsChecked == false && !RadioButton_DPI_3.IsMouseOver)
                    DPI_Line_23.Visibility = Visibility.Visible;
            }
        }

        private void RadioButton_DPI_3_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RadioButton_DPI_3.IsChecked == false)
            {
                DPI_3_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
                if (RadioButton_DPI_2.IsChecked == false && !RadioButton_DPI_2.IsMouseOver)
                    DPI_Line_23.Visibility = Visibility.Visible;
                if (RadioButton_DPI_4.IsChecked == false && !RadioButton_DPI_4.IsMouseOver)
                    DPI_Line_34.Visibility = Visibility.Visible;
            }
        }

        private void RadioButton_DPI_4_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RadioButton_DPI_4.IsChecked == false)
            {
                DPI_4_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
                if (RadioButton_DPI_3.IsChecked == false && !RadioButton_DPI_3.IsMouseOver)
                    DPI_Line_34.Visibility = Visibility.Visible;
                if (RadioButton_DPI_5.IsChecked == false && !RadioButton_DPI_5.IsMouseOver)
                    DPI_Line_45.Visibility = Visibility.Visible;
            }
        }

        private void RadioButton_DPI_5_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RadioButton_DPI_5.IsChecked == false)
            {
                DPI_5_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
                if (RadioButton_DPI_4.IsChecked == false && !RadioButton_DPI_4.IsMouseOver)
                    DPI_Line_45.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// The text box shows the slider value times 100; for example, a value of 8 shows "800".
        /// The null check skips the update while the text box field is not set.
        /// </summary>
        private void Slider_DPI_All_NEW_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (DPI_All_SliderValue != null)
                DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100).ToString();
        }

        private void DPI_All_SliderValue_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Commits the typed DPI (Enter and LostFocus): empty text takes the slider's value, other text is
        /// clamped to 100..26000 and set on the slider. Convert.ToInt32 throws on digit strings too long for
        /// an int; that is logged under functionName, and the slider and text keep their current values.
        /// </summary>
        private void CommitDpiText(string functionName)
        {
            try
            {
                // An empty box is refilled from the slider instead of being parsed.
                if (string.IsNullOrEmpty(DPI_All_SliderValue.Text))
                {
                    DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100).ToString();
                }
                else
                {
                    // Clamps before converting the final value: "30000" becomes "26000" and "50"
                    // becomes "100". Each comparison parses the text again after any rewrite.
                    if (Convert.ToInt32(DPI_All_SliderValue.Text) > 26000)
                        DPI_All_SliderValue.Text = "26000";
                    if (Convert.ToInt32(DPI_All_SliderValue.Text) < 100)
                        DPI_All_SliderValue.Text = "100";
                }
                // Integer division drops the last two digits: "850" gives 8. If that changes the
                // slider, ValueChanged rewrites the text as "800"; if the slider was already 8,
                // the text stays "850".
                Slider_DPI_All_NEW.Value = Convert.ToInt32(DPI_All_SliderValue.Text) / 100;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint(functionName, ex);
            }
        }

        private void DPI_All_SliderValue_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Marking Enter as handled stops the text box from processing the key any further
                // after the commit.
                e.Handled = true;
                CommitDpiText("DPI_All_SliderValue_PreviewKeyDown");
            }
        }

        private void DPI_All_SliderValue_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // The pattern matches any run of non-digit characters, so a typed minus sign, dot or
            // letter is rejected by setting Handled. Digit-only input passes through.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^0-9]+");
            e.Handled =
            regex.IsMatch(e.Text);
        }

        private void MoveCustomCaret_DPI()
        {
            // Places the Caret_DPI element on its Canvas at the rectangle of the character at the
            // caret index. An axis with an infinite coordinate is skipped, which leaves the caret
            // at its previous position on that axis.
            var positionInTextBox = DPI_All_SliderValue.GetRectFromCharacterIndex(DPI_All_SliderValue.CaretIndex).Location;
            if (!double.IsInfinity(positionInTextBox.X))
                Canvas.SetLeft(Caret_DPI, positionInTextBox.X);
            if (!double.IsInfinity(positionInTextBox.Y))
                Canvas.SetTop(Caret_DPI, positionInTextBox.Y);
        }

        private void DPI_All_SliderValue_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_DPI();
        }

        private void DPI_All_SliderValue_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_DPI.Visibility = Visibility.Visible;
        }

        private void DPI_All_SliderValue_LostFocus(object sender, RoutedEventArgs e)
        {
            // Hides the custom caret, then the same commit as Enter.
            Caret_DPI.Visibility = Visibility.Collapsed;
            CommitDpiText("DPI_All_SliderValue_LostFocus");
        }

        private void DPI_ALL_Down_Click(object sender, RoutedEventArgs e)
        {
            // The slider steps by 1, which is 100 DPI in the text box. The check against DPI_min
            // happens before the step.
            if (Slider_DPI_All_NEW.Value > DPI_min)
                Slider_DPI_All_NEW.Value -= 1;
        }

        private void DPI_ALL_UP_Click(object sender, RoutedEventArgs e)
        {
            // Mirrors the down button, stepping up by 1 (100 DPI) while the value is below
            // DPI_Max.
            if (Slider_DPI_All_NEW.Value < DPI_Max)
                Slider_DPI_All_NEW.Value += 1;
        }
        #endregion

        #region CEvent-Hint
        private void Button_MouseEnter(object sender, MouseEventArgs e)
        {
            // Dispatches on the sender Button's Tag text. Only "Sensor" has a hint; any other tag
            // does nothing.
            switch ((sender as Button).Tag.ToString())
            {
                case "Sensor":
                    Sensor_Hint.Visibility = Visibility.Visible;
                    break;
                default:
                    break;
            }
        }

        private void Button_MouseLeave(object sender, MouseEventArgs e)
        {
            // Collapses the Sensor hint shown by Button_MouseEnter. Other tags are ignored here as
            // well.
            switch ((sender as Button).Tag.ToString())
            {
                case "Sensor":
                    Sensor_Hint.Visibility = Visibility.Collapsed;
                    break;
                default:
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Walks up the visual tree starting at the child's parent and returns the nearest ancestor
        /// of type T. It returns null when the root is reached without a match, or after logging an
        /// exception from VisualTreeHelper.
        /// </summary>
        private static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            try
            {
                DependencyObject parentObject = VisualTreeHelper.GetParent(child);
                while (parentObject != null)
                {
                    if (parentObject is T)
                    {
                        return (T)parentObject;
                    }
                    parentObject = VisualTreeHelper.GetParent(parentObject);
                }

                return null;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("FindParent", ex);
                return null;
            }
        }

        private void sss_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                var myScrollViewer = sender as ScrollViewer;

                if (myScrollViewer != null)
                {
                    var scrollViewerCurrentVerticalOffset = myScrollViewer.VerticalOffset;
                    var scrollViewerScrollableHeight = myScrollViewer.ScrollableHeight;
                    // A negative Delta sets mouseWheelScrollUp, and with it the inner viewer can
                    // still move down while its offset is below ScrollableHeight. A positive Delta
                    // sets mouseWheelScrollDown, and with it the inner viewer can still move up
                    // while its offset is above 0.
                    var mouseWheelScrollUp = e.Delta < 0;
                    var mouseWheelScrollDown = e.Delta > 0;

                    if ((mouseWheelScrollUp && scrollViewerCurrentVerticalOffset < scrollViewerScrollableHeight)
                         || (mouseWheelScrollDown && scrollViewerCurrentVerticalOffset > 0))
                    {
                        // While the inner viewer can still scroll in the wheel's direction, the
                        // event is left to it and the outer viewer does not move.
                        return;
                    }
                    else
                    {
                        var parentScrollViewer = FindParent<ScrollViewer>(myScrollViewer);

                        if (parentScrollViewer != null)
                        {
                            // At an end of the inner viewer, the nearest outer ScrollViewer is
                            // scrolled by a third of the wheel delta using integer division. For
                            // example, Delta -120 raises the outer offset by 40, and Delta 120
                            // lowers it by 40.
                            parentScrollViewer.ScrollToVerticalOffset(parentScrollViewer.VerticalOffset - e.Delta / 3);
                        }
                    }
                }
            }
            catch (Exception e1)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("sss_PreviewMouseWheel", e1);
            }
        }
    }
}
