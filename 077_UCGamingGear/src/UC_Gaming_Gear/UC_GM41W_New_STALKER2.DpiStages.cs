/*
 * Drives the DPI section of this mouse control: five stage radio buttons, the connector lines
 * between neighbouring stages, and a slider paired with a text box for the DPI value. The Checked
 * handlers here highlight a stage, hide the lines touching it and call ChangeProfile with the
 * stage number minus one. Hover gives a stage the same look for a while; Unchecked restores a line
 * when the stage at its other end is unchecked, and MouseLeave also needs that stage not to be
 * hovered. The slider counts hundreds of DPI, so the text box shows its value times 100, and text
 * committed with Enter or on focus loss is clamped, divided by 100 and written back to the slider.
 * A custom caret on a canvas follows the text box caret while it has focus, and two buttons show
 * hint panels chosen by Tag.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace UC_Gaming_Gear
{
    public partial class UC_GM41W_New_STALKER2 : UserControl
    {
        /// <summary>
        /// Gives stage 2 its normal brush again and shows each connector line only when the stage
        /// at its other end is unchecked, because a checked stage keeps the lines touching it
        /// hidden.
        /// </summary>
        private void RadioButton_DPI_2_Unchecked(object sender, RoutedEventArgs e)
        {
            DPI_2_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
            if (RadioButton_DPI_1.IsChecked == false)
            {
                DPI_Line_12.Visibility = Visibility.Visible;
            }
            if (RadioButton_DPI_3.IsChecked == false)
            {
                DPI_Line_23.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Stage 3 touches both Line_23 and Line_34, so both are hidden; ChangeProfile gets 2, one
        /// less than the stage number, just as stages 4 and 5 pass 3 and 4.
        /// </summary>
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
            {
                DPI_Line_23.Visibility = Visibility.Visible;
            }
            if (RadioButton_DPI_4.IsChecked == false)
            {
                DPI_Line_34.Visibility = Visibility.Visible;
            }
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
            {
                DPI_Line_34.Visibility = Visibility.Visible;
            }
            if (RadioButton_DPI_5.IsChecked == false)
            {
                DPI_Line_45.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Stage 5 is the last stage, so only Line_45 touches it.
        /// </summary>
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
            {
                DPI_Line_45.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Each MouseEnter handler gives the hovered stage the pressed look and hides its lines
        /// whether or not it is checked; the matching MouseLeave handler undoes this.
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
        /// Does nothing while stage 1 is checked, so its pressed look outlasts the pointer. Line_12
        /// comes back only if stage 2 is neither checked nor under the pointer; if the pointer is
        /// already over stage 2, the line stays hidden.
        /// </summary>
        private void RadioButton_DPI_1_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RadioButton_DPI_1.IsChecked == false)
            {
                DPI_1_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
                if (RadioButton_DPI_2.IsChecked == false && RadioButton_DPI_2.IsMouseOver == false)
                {
                    DPI_Line_12.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Stage 2 has two neighbours, so each line is tested on its own against the stage at its
        /// far end.
        /// </summary>
        private void RadioButton_DPI_2_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RadioButton_DPI_2.IsChecked == false)
            {
                DPI_2_BG.Background = (SolidColorBrush)TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
                if (RadioButton_DPI_1.IsChecked == false && RadioButton_DPI_1.IsMouseOver == false)
                {
                    DPI_Line_12.Visibility = Visibility.Visible;
                }
                if (RadioButton_DPI_3.IsChecked == false && RadioButton_DPI_3.IsMouseOver == false)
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
                if (RadioButton_DPI_2.IsChecked == false && RadioButton_DPI_2.IsMouseOver == false)
                {
                    DPI_Line_23.Visibility = Visibility.Visible;
                }
                if (RadioButton_DPI_4.IsChecked == false && RadioButton_DPI_4.IsMouseOver == false)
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
                if (RadioButton_DPI_3.IsChecked == false && RadioButton_DPI_3.IsMouseOver == false)
                {
                    DPI_Line_34.Visibility = Visibility.Visible;
                }
                if (RadioButton_DPI_5.IsChecked == false && RadioButton_DPI_5.IsMouseOver == false)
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
                if (RadioButton_DPI_4.IsChecked == false && RadioButton_DPI_4.IsMouseOver == false)
                {
                    DPI_Line_45.Visibility = Visibility.Visible;
                }
            }
        }

        private void Slider_DPI_All_NEW_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The handler can run while the control is still being built, before the text box
            // field is set.
            if (DPI_All_SliderValue != null)
            {
                // The slider counts hundreds of DPI: a slider value of 16 shows as 1600.
                DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100).ToString();
            }
        }

        private void DPI_All_SliderValue_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Enter commits the typed value; marking the key handled keeps the text box from acting on
        /// it. Empty text only reverts to the slider's value.
        /// </summary>
        private void DPI_All_SliderValue_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                if (string.IsNullOrEmpty(DPI_All_SliderValue.Text))
                {
                    DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100).ToString();
                }
                else
                {
                    // Values above 19000, digit strings too long for an int among them, are clamped
                    // first and values below 100 next; together they keep the text within
                    // 100–19000 before it is converted. Other text (pasted) takes the slider value.
                    int dpiValue;
                    // Traces: 25000 parses but is above 19000, so it becomes 19000; 99999999999
                    // fails to parse but is all digits, so it also becomes 19000; 50 passes here
                    // and is raised to 100 below.
                    if (!int.TryParse(DPI_All_SliderValue.Text, out dpiValue) || dpiValue > 19000)
                    {
                        DPI_All_SliderValue.Text = DPI_All_SliderValue.Text.All(char.IsDigit) ? "19000" : (Slider_DPI_All_NEW.Value * 100).ToString();
                    }
                    if (Convert.ToInt32(DPI_All_SliderValue.Text) < 100)
                    {
                        DPI_All_SliderValue.Text = "100";
                    }
                }
                // Integer division drops the remainder: 1550 gives 15, so the slider moves to 1500
                // DPI, and if that changes the slider value, its ValueChanged handler rewrites the
                // text as 1500.
                Slider_DPI_All_NEW.Value = Convert.ToInt32(DPI_All_SliderValue.Text) / 100;
            }
        }

        private void DPI_All_SliderValue_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // The pattern matches any run of non-digit characters, so typed input holding one is
            // marked handled and never reaches the text box, while digits pass. Only typed text is
            // filtered here, which is why committed text is checked again.
            System.Text.RegularExpressions.Regex OnlyNumberRG = new System.Text.RegularExpressions.Regex(@"[^0-9]+");
            e.Handled = OnlyNumberRG.IsMatch(e.Text);
        }

        private void MoveCustomCaret_DPI()
        {
            // GetRectFromCharacterIndex can return a rectangle with infinite coordinates before
            // layout, so each coordinate is applied only when finite and the caret otherwise keeps
            // its previous position.
            Point caretPos = DPI_All_SliderValue.GetRectFromCharacterIndex(DPI_All_SliderValue.CaretIndex).Location;
            if (!double.IsInfinity(caretPos.X))
            {
                Canvas.SetLeft(Caret_DPI, caretPos.X);
            }
            if (!double.IsInfinity(caretPos.Y))
            {
                Canvas.SetTop(Caret_DPI, caretPos.Y);
            }
        }

        private void DPI_All_SliderValue_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // SelectionChanged also fires when the caret moves without a selection, which keeps
            // the custom caret in step with typing and arrow keys.
            MoveCustomCaret_DPI();
        }

        private void DPI_All_SliderValue_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_DPI.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Commits like the Enter handler, but the upper bound is DPI_Max * 100 rather than 19000,
        /// and text is not screened first: Convert.ToInt32 throws FormatException or
        /// OverflowException on text it cannot convert, control jumps to the catch, and the text
        /// and slider stay as they were.
        /// </summary>
        private void DPI_All_SliderValue_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Hidden first, so the caret is gone even if the conversion below throws.
                Caret_DPI.Visibility = Visibility.Collapsed;
                if (string.IsNullOrEmpty(DPI_All_SliderValue.Text))
                {
                    DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100).ToString();
                }
                else
                {
                    // DPI_Max is in slider units, hence the factor 100: with DPI_Max at 160, 20000
                    // becomes 16000.
                    if (Convert.ToInt32(DPI_All_SliderValue.Text) > DPI_Max * 100)
                    {
                        DPI_All_SliderValue.Text = (DPI_Max * 100).ToString();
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
                // Errors are logged through the main window and not rethrown, so losing focus
                // never fails.
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]" +
                        "\n\tFunction : DPI_All_SliderValue_LostFocus" +
                        "\n\tInnerException : " + ex.InnerException +
                        "\n\tSource : " + ex.Source +
                        "\n\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Steps the slider down by one unit, 100 DPI, only while it is above DPI_min; the slider's
        /// ValueChanged handler then refreshes the text.
        /// </summary>
        private void DPI_ALL_Down_Click(object sender, RoutedEventArgs e)
        {
            if (Slider_DPI_All_NEW.Value > DPI_min)
            {
                Slider_DPI_All_NEW.Value -= 1;
            }
        }

        /// <summary>
        /// Steps the slider up by one unit while it is below DPI_190; this bound is separate from
        /// the DPI_Max used on focus loss.
        /// </summary>
        private void DPI_ALL_UP_Click(object sender, RoutedEventArgs e)
        {
            if (Slider_DPI_All_NEW.Value < DPI_190)
            {
                Slider_DPI_All_NEW.Value += 1;
            }
        }

        /// <summary>
        /// Shared by the hint buttons: Tag picks which hint panel to show, and any other Tag does
        /// nothing.
        /// </summary>
        private void Button_MouseEnter(object sender, MouseEventArgs e)
        {
            Button button = sender as Button;
            if (button.Tag.Equals("Sensor"))
            {
                Sensor_Hint.Visibility = Visibility.Visible;
            }
            else if (button.Tag.Equals("Power"))
            {
                Power_Hint_WD.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Collapses the same panel that MouseEnter showed for this Tag.
        /// </summary>
        private void Button_MouseLeave(object sender, MouseEventArgs e)
        {
            Button button = sender as Button;
            if (button.Tag.Equals("Sensor"))
            {
                Sensor_Hint.Visibility = Visibility.Collapsed;
            }
            else if (button.Tag.Equals("Power"))
            {
                Power_Hint_WD.Visibility = Visibility.Collapsed;
            }
        }
    }
}
