/*
 * Drives the DPI panel: five stage radio buttons swap their background brush and hide the
 * connector lines to their neighbours while checked or hovered, and a line reappears only when
 * neither stage at its ends is still checked or under the mouse. Checking the fifth stage also
 * calls ChangeProfile with 4. The slider and its text box mirror each other: the box shows the
 * slider value times 100, and on Enter or focus loss it is clamped to 100–26000 and written back
 * divided by 100. A custom caret follows the box, tagged buttons toggle hint panels, and a wheel
 * handler hands scrolling to an outer ScrollViewer.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_VERSA300Elite_MLG.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_VERSA300Elite_MLG : UserControl
    {
        /// <summary>
        /// Each DPI_Line_xy joins stage x to stage y, so dropping stage 4 restores the line on
        /// either side only when the neighbour at the other end of that line is not checked as
        /// well.
        /// </summary>
        private void RadioButton_DPI_4_Unchecked(object sender, RoutedEventArgs e)
        {
            DPI_4_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
            if (RadioButton_DPI_3.IsChecked == false)
            {
                DPI_Line_34.Visibility = Visibility.Visible;
            }
            if (RadioButton_DPI_5.IsChecked == false)
            {
                DPI_Line_45.Visibility = Visibility.Visible;
            }
        }

        private void RadioButton_DPI_5_Checked(object sender, RoutedEventArgs e)
        {
            DPI_5_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_45.Visibility = Visibility.Hidden;
            // The value passed here is 4 for the fifth stage.
            ChangeProfile(4);
        }

        private void RadioButton_DPI_5_Unchecked(object sender, RoutedEventArgs e)
        {
            DPI_5_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
            if(RadioButton_DPI_4.IsChecked == false)
            {
                DPI_Line_45.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Hover uses the same Press brush as the checked state and hides the same lines, so a
        /// hovered stage looks selected until MouseLeave undoes it.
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
        /// Nothing is undone while the stage is checked, because the checked look must persist
        /// after the mouse leaves.
        /// </summary>
        private void RadioButton_DPI_1_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RadioButton_DPI_1.IsChecked == false)
            {
                DPI_1_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
                // IsMouseOver is also tested because the neighbour's own MouseEnter may already
                // have hidden this shared line, and showing it again would cut through that
                // highlight.
                if (RadioButton_DPI_2.IsChecked == false && !RadioButton_DPI_2.IsMouseOver)
                {
                    DPI_Line_12.Visibility = Visibility.Visible;
        }
            }
        }

        /// <summary>
        /// Middle stages own two connectors, and each one is restored on its own test against the
        /// neighbour at its far end.
        /// </summary>
        private void RadioButton_DPI_2_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RadioButton_DPI_2.IsChecked == false)
            {
                DPI_2_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
                if (RadioButton_DPI_1.IsChecked == false && !RadioButton_DPI_1.IsMouseOver)
                {
                    DPI_Line_12.Visibility = Visibility.Visible;
                }
                if (RadioButton_DPI_3.IsChecked == false && !RadioButton_DPI_3.IsMouseOver)
                {
                    DPI_Line_23.Visibility = Visibility.Visible;
                }
            }
        }

        private void RadioButton_DPI_3_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RadioButton_DPI_3.IsChecked == false)
            {
                DPI_3_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
                if (RadioButton_DPI_2.IsChecked == false && !RadioButton_DPI_2.IsMouseOver)
                {
                    DPI_Line_23.Visibility = Visibility.Visible;
                }
                if (RadioButton_DPI_4.IsChecked == false && !RadioButton_DPI_4.IsMouseOver)
                {
                    DPI_Line_34.Visibility = Visibility.Visible;
                }
            }
        }

        private void RadioButton_DPI_4_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RadioButton_DPI_4.IsChecked == false)
            {
                DPI_4_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
                if (RadioButton_DPI_3.IsChecked == false && !RadioButton_DPI_3.IsMouseOver)
                {
                    DPI_Line_34.Visibility = Visibility.Visible;
                }
                if (RadioButton_DPI_5.IsChecked == false && !RadioButton_DPI_5.IsMouseOver)
                {
                    DPI_Line_45.Visibility = Visibility.Visible;
                }
            }
        }

        private void RadioButton_DPI_5_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RadioButton_DPI_5.IsChecked == false)
            {
                DPI_5_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
                if (RadioButton_DPI_4.IsChecked == false && !RadioButton_DPI_4.IsMouseOver)
                {
                    DPI_Line_45.Visibility = Visibility.Visible;
      }
            }
        }


        /// <summary>
        /// The null test covers ValueChanged firing while the XAML is still loading, before the
        /// text box field is assigned. Example: a slider value of 16 shows "1600".
        /// </summary>
        private void Slider_DPI_All_NEW_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (DPI_All_SliderValue != null)
            {
                DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100).ToString();
            }
        }

        private void DPI_All_SliderValue_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// Return is marked handled so the key is used only to commit the typed value.
        /// </summary>
        private void DPI_All_SliderValue_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = true;

                // An empty box, or text that is not a whole number that fits, gets the slider's
                // current value back, so the conversion below always has digits to read.
                if (!int.TryParse(DPI_All_SliderValue.Text, out _))
                {
                    DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100).ToString();
                }
                else
                {
                    // Clamping happens on the text before conversion, so the slider always gets a
                    // value from 1 to 260. A value of 30000 becomes "26000", and 50 becomes "100".
                    if (Convert.ToInt32(DPI_All_SliderValue.Text) > 26000)
                    {
                        DPI_All_SliderValue.Text = "26000";
                    }
                    if (Convert.ToInt32(DPI_All_SliderValue.Text) < 100)
                    {
                        DPI_All_SliderValue.Text = "100";
                    }
                }

                // Integer division drops the last two digits before the slider sees the value.
                // Example: "1250" gives 1250 / 100 = 12, and the slider's ValueChanged then
                // rewrites the box as "1200".
                Slider_DPI_All_NEW.Value = Convert.ToInt32(DPI_All_SliderValue.Text) / 100;
            }
        }

        /// <summary>
        /// Rejects any typed text that contains a non-digit character, so signs, spaces and decimal
        /// points never reach the box from the keyboard.
        /// </summary>
        private void DPI_All_SliderValue_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        /// <summary>
        /// GetRectFromCharacterIndex can return infinite coordinates, for example before the box
        /// has been laid out. Each axis is checked on its own so the Caret_DPI element keeps its
        /// last position on that axis rather than being placed at infinity.
        /// </summary>
        void MoveCustomCaret_DPI()
        {
            var rightPosition = DPI_All_SliderValue.GetRectFromCharacterIndex(DPI_All_SliderValue.CaretIndex).Location;
            if (!double.IsInfinity(rightPosition.X))
                Canvas.SetLeft(Caret_DPI, rightPosition.X);

            if (!double.IsInfinity(rightPosition.Y))
                Canvas.SetTop(Caret_DPI, rightPosition.Y);
        }

        /// <summary>
        /// Runs on every selection or caret move, so the custom caret follows arrow keys, clicks
        /// and typing.
        /// </summary>
        private void DPI_All_SliderValue_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_DPI();
        }

        private void DPI_All_SliderValue_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_DPI.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Does the same clamp and write-back as the Enter key, but only an empty box is restored
        /// from the slider. Other text goes straight to Convert.ToInt32.
        /// </summary>
        private void DPI_All_SliderValue_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_DPI.Visibility = Visibility.Collapsed;

                if (string.IsNullOrEmpty(DPI_All_SliderValue.Text))
                {
                    DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100).ToString();
                }
                else
                {
                    // A digit string too long for an int makes Convert.ToInt32 throw. The catch
                    // below then logs it, and both the text and the slider keep their current
                    // values.
                    if (Convert.ToInt32(DPI_All_SliderValue.Text) > 26000)
                    {
                        DPI_All_SliderValue.Text = "26000";
                    }
                    if (Convert.ToInt32(DPI_All_SliderValue.Text) < 100)
                    {
                        DPI_All_SliderValue.Text = "100";
                    }
                }

                Slider_DPI_All_NEW.Value = Convert.ToInt32(DPI_All_SliderValue.Text) / 100;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : DPI_All_SliderValue_LostFocus" +
                    "\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// One slider step equals 100 in the text box, so each click changes the displayed value by
        /// 100. The bounds come from the DPI_min and DPI_Max fields.
        /// </summary>
        private void DPI_ALL_Down_Click(object sender, RoutedEventArgs e)
        {
            if (Slider_DPI_All_NEW.Value > DPI_min)
            {
                Slider_DPI_All_NEW.Value -= 1;
            }
        }

        private void DPI_ALL_UP_Click(object sender, RoutedEventArgs e)
        {
            if (Slider_DPI_All_NEW.Value < DPI_Max)
            {
                Slider_DPI_All_NEW.Value += 1;
            }
        }

        /// <summary>
        /// The button's Tag selects which hint to show. The Power hint also depends on the main
        /// window's MouseType, so only the W or WD variant appears, and neither appears for any
        /// other type.
        /// </summary>
        private void Button_MouseEnter(object sender, MouseEventArgs e)
        {
            var target = sender as Button;
            if (target.Tag.Equals("Sensor"))
            {
                Sensor_Hint.Visibility = Visibility.Visible;
            }
            else if(target.Tag.Equals("Power"))
            {
                if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA300Elite_MLG_Mouse)
                {
                    Power_Hint_W.Visibility = Visibility.Visible;
                }
                else if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA300Elite_MLG_Dongle)
                {
                    Power_Hint_WD.Visibility = Visibility.Visible;
                }
            }
            else if (target.Tag.Equals("Gearmode"))
            {
                Gearmode_Hint.Visibility = Visibility.Visible;
            }
        }

        private void Button_MouseLeave(object sender, MouseEventArgs e)
        {
            var target = sender as Button;
            if (target.Tag.Equals("Sensor"))
            {
                Sensor_Hint.Visibility = Visibility.Collapsed;
            }
            else if (target.Tag.Equals("Power"))
            {
                // Both power hints are collapsed because it is not re-checked which one MouseEnter
                // showed.
                Power_Hint_W.Visibility = Visibility.Collapsed;
                Power_Hint_WD.Visibility = Visibility.Collapsed;
            }
            else if (target.Tag.Equals("Gearmode"))
            {
                Gearmode_Hint.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Walks up the visual tree one parent at a time by recursion and returns the nearest
        /// ancestor of type T. It returns null when the root is reached, and also after logging any
        /// exception.
        /// </summary>
        private static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            try
            {
                //get parent item
                DependencyObject parentObject = System.Windows.Media.VisualTreeHelper.GetParent(child);

                //we've reached the end of the tree
                if (parentObject == null) return null;

                //check if the parent matches the type we're looking for
                T parent = parentObject as T;
                if (parent != null)
                    return parent;
                else
                    return FindParent<T>(parentObject);
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("FindParent", ex);
            }
            return null;
        }

        /// <summary>
        /// Forwards wheel scrolling to the enclosing ScrollViewer once the inner one cannot move
        /// further in the wheel's direction.
        /// </summary>
        private void sss_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            try
            {
                var scrollViewer = sender as System.Windows.Controls.ScrollViewer;
                if (scrollViewer != null)
                {
                    var verticalOffset = scrollViewer.VerticalOffset;
                    var maxScrollOffset = scrollViewer.ScrollableHeight;
                    // In WPF a negative Delta means the wheel turned toward the user, which moves
                    // content down. So scrollingUp actually covers the case where the offset can
                    // still grow toward ScrollableHeight.
                    var scrollingUp = e.Delta < 0;
                    var scrollingDown = e.Delta > 0;

                    if ((scrollingUp && verticalOffset < maxScrollOffset) ||
                        (scrollingDown && verticalOffset > 0))
                    {
                        // While the inner viewer can still scroll in this direction, the handler
                        // leaves the event to it and nothing is forwarded.
                        return;
                    }
                    // The search starts at the inner viewer's parent, so it finds an outer
                    // ScrollViewer and not the sender itself.
                    var parent = FindParent<ScrollViewer>(scrollViewer);
                    if (parent != null)
                    {
                        // Delta is divided by 3 using integer division. Example: a single notch of
                        // 120 moves the parent up by 40, and -120 moves it down by 40.
                        parent.ScrollToVerticalOffset(parent.VerticalOffset - e.Delta / 3);
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("sss_PreviewMouseWheel", ex);
            }
        }
    }
}
