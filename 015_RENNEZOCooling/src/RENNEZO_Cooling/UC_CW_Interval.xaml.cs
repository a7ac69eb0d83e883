/*
 * Shows and edits a three-point CPU and GPU cooling curve held in
 * DataCenter._CoolingWizard_AI_Cooling, as temperature and duty arrays indexed 0 to 2, one index
 * per interval. On load, the labels are built from a resource string and UpdateInterval copies the
 * shared arrays into the text boxes. Temperatures are converted to Fahrenheit for display when
 * DataCenter.CurrentDegree_Temp is 1. Input filters limit typing to digits and editing keys and
 * block paste and right-click, so a box holds only a non-negative integer or nothing. When a box
 * loses focus, its Tag picks the array slot; the value is clamped so each array stays ordered from
 * index 0 to 2, stored in Celsius and shown again. A separate Border_Caret drawn on Canvas_Main
 * follows the caret while a box has focus.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RENNEZO_Cooling
{
    /// <summary>
    /// UC_CW_Interval.xaml 的互動邏輯
    /// </summary>
    public partial class UC_CW_Interval : UserControl
    {
        public UC_CW_Interval()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each label is the T_AC_Interval resource plus the interval number. If the resource is
        /// missing, TryFindResource returns null and Convert.ToString turns it into an empty
        /// string, which leaves just " 1". UpdateInterval runs here so the boxes show the stored
        /// values once the control has loaded.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            text_interval1.Text = Convert.ToString(TryFindResource("T_AC_Interval")) + " 1";
            text_interval2.Text = Convert.ToString(TryFindResource("T_AC_Interval")) + " 2";
            text_interval3.Text = Convert.ToString(TryFindResource("T_AC_Interval")) + " 3";
            UpdateInterval();
        }

        /// <summary>
        /// Pushes the shared arrays into all twelve boxes; it is public so it can run again after
        /// the data or the unit setting changes. The arrays are read at indices 0 to 2, so each one
        /// must hold at least three entries. Temperatures are stored in Celsius and only converted
        /// for display.
        /// </summary>
        public void UpdateInterval()
        {
            // Only a value of 1 selects Fahrenheit; any other value falls through to Celsius,
            // which is the same test IsFahrenheit uses.
            if (DataCenter.CurrentDegree_Temp == 1)
            {
                textbox_cputemp_unit1.Text = "°F";
                textbox_cputemp_unit2.Text = "°F";
                textbox_cputemp_unit3.Text = "°F";
                textbox_cputemp1.Text = DataCenter.CToF(DataCenter._CoolingWizard_AI_Cooling.Array_CPUTemp[0]).ToString();
                textbox_cputemp2.Text = DataCenter.CToF(DataCenter._CoolingWizard_AI_Cooling.Array_CPUTemp[1]).ToString();
                textbox_cputemp3.Text = DataCenter.CToF(DataCenter._CoolingWizard_AI_Cooling.Array_CPUTemp[2]).ToString();
            }
            else
            {
                textbox_cputemp_unit1.Text = "°C";
                textbox_cputemp_unit2.Text = "°C";
                textbox_cputemp_unit3.Text = "°C";
                textbox_cputemp1.Text = DataCenter._CoolingWizard_AI_Cooling.Array_CPUTemp[0].ToString();
                textbox_cputemp2.Text = DataCenter._CoolingWizard_AI_Cooling.Array_CPUTemp[1].ToString();
                textbox_cputemp3.Text = DataCenter._CoolingWizard_AI_Cooling.Array_CPUTemp[2].ToString();
            }
            // Duty values have no unit and are shown unchanged in both modes.
            textbox_cpuduty1.Text = DataCenter._CoolingWizard_AI_Cooling.Array_CPUDuty[0].ToString();
            textbox_cpuduty2.Text = DataCenter._CoolingWizard_AI_Cooling.Array_CPUDuty[1].ToString();
            textbox_cpuduty3.Text = DataCenter._CoolingWizard_AI_Cooling.Array_CPUDuty[2].ToString();

            if (DataCenter.CurrentDegree_Temp == 1)
            {
                textbox_gputemp_unit1.Text = "°F";
                textbox_gputemp_unit2.Text = "°F";
                textbox_gputemp_unit3.Text = "°F";
                textbox_gputemp1.Text = DataCenter.CToF(DataCenter._CoolingWizard_AI_Cooling.Array_GPUTemp[0]).ToString();
                textbox_gputemp2.Text = DataCenter.CToF(DataCenter._CoolingWizard_AI_Cooling.Array_GPUTemp[1]).ToString();
                textbox_gputemp3.Text = DataCenter.CToF(DataCenter._CoolingWizard_AI_Cooling.Array_GPUTemp[2]).ToString();
            }
            else
            {
                textbox_gputemp_unit1.Text = "°C";
                textbox_gputemp_unit2.Text = "°C";
                textbox_gputemp_unit3.Text = "°C";
                textbox_gputemp1.Text = DataCenter._CoolingWizard_AI_Cooling.Array_GPUTemp[0].ToString();
                textbox_gputemp2.Text = DataCenter._CoolingWizard_AI_Cooling.Array_GPUTemp[1].ToString();
                textbox_gputemp3.Text = DataCenter._CoolingWizard_AI_Cooling.Array_GPUTemp[2].ToString();
            }
            textbox_gpuduty1.Text = DataCenter._CoolingWizard_AI_Cooling.Array_GPUDuty[0].ToString();
            textbox_gpuduty2.Text = DataCenter._CoolingWizard_AI_Cooling.Array_GPUDuty[1].ToString();
            textbox_gpuduty3.Text = DataCenter._CoolingWizard_AI_Cooling.Array_GPUDuty[2].ToString();
        }

        /// <summary>
        /// Filters keystrokes before the TextBox sees them; setting Handled drops the key. A key
        /// pressed while any modifier is held is rejected outright. This also stops shifted digit
        /// keys from producing symbols and blocks shortcuts such as Ctrl+V.
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!Keyboard.Modifiers.Equals(ModifierKeys.None))
            {
                e.Handled = true;
            }
            else
            {
                // Decimal points are rejected so only whole numbers can be typed, which matches
                // the int parsing in TextBox_LostFocus.
                if (e.Key.Equals(Key.Decimal) || e.Key.Equals(Key.OemPeriod))
                {
                    e.Handled = true;
                }

                // A key outside the top-row and keypad digit ranges is dropped unless it is one of
                // the six editing or navigation keys below. The minus keys are dropped this way
                // too, so no negative value can be typed.
                if ((e.Key < Key.D0 || e.Key > Key.D9) && (e.Key < Key.NumPad0 || e.Key > Key.NumPad9))
                {
                    if (!e.Key.Equals(Key.Back) && !e.Key.Equals(Key.Left) && !e.Key.Equals(Key.Right) && !e.Key.Equals(Key.Home) && !e.Key.Equals(Key.End) && !e.Key.Equals(Key.Delete))
                    {
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Marking the right-button release as handled keeps the TextBox from reacting to it, for
        /// example by opening its context menu with a Paste item.
        /// </summary>
        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Blocks the Paste command however it is invoked, so text cannot get past the key filter;
        /// other commands, such as Copy, pass through.
        /// </summary>
        private void TextBox_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste)
            {
                e.Handled = true;
            }
        }

        private void TextBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Keeps the drawn caret in step with the TextBox caret each time the selection or caret
        /// moves.
        /// </summary>
        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }

        /// <summary>
        /// Positions Border_Caret over the character at CaretIndex, or at the box's own caret when
        /// the default of -1 is passed. Read-only boxes are skipped, so no caret is drawn in them.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer, int CaretIndex = -1)
        {
            if (!TextBoxBuffer.IsReadOnly)
            {
                Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex((CaretIndex < 0) ? TextBoxBuffer.CaretIndex : CaretIndex);
                // GetRectFromCharacterIndex returns Rect.Empty, whose X and Y are infinite, when
                // the box has no layout yet; positioning is skipped then so the margin never
                // becomes infinite.
                if (!double.IsInfinity(Rect_Caret.X) && !double.IsInfinity(Rect_Caret.Y))
                {
                    // The caret is made visible only after TextBox_GotFocus has set the flag, so a
                    // selection change before focus moves the caret without showing it.
                    if (this.GetTextBoxFocus)
                    {
                        if (Border_Caret.Visibility != Visibility.Visible)
                        {
                            Border_Caret.Visibility = Visibility.Visible;
                        }
                    }
                    // The box origin is mapped into Canvas_Main coordinates and the character
                    // offset is added to it. The 8-pixel height cut and the 4-pixel downward shift
                    // inset the caret by 4 pixels at the top and bottom of the line. For example,
                    // a box at (100, 50) with a character rect at (12, 2) and height 24 gives a
                    // 16-pixel caret at margin (112, 56).
                    Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0.0, 0.0), Canvas_Main);
                    Border_Caret.Height = Rect_Caret.Height - 8.0;
                    Thickness thickness_Caret = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4.0, 0.0, 0.0);
                    Border_Caret.Margin = thickness_Caret;
                }
            }
        }

        /// <summary>
        /// Scratch values that ChangeCaretPos overwrites on each call; no other method reads them.
        /// </summary>
        private Rect Rect_Caret;
        private Point Point_Caret;

        internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            this.GetTextBoxFocus = true;
        }

        /// <summary>
        /// True between TextBox_GotFocus and TextBox_LostFocus; it controls whether ChangeCaretPos
        /// shows Border_Caret.
        /// </summary>
        private bool GetTextBoxFocus;

        private bool IsFahrenheit => DataCenter.CurrentDegree_Temp == 1;

        /// <summary>
        /// Turns a stored Celsius value into the text for the current unit.
        /// </summary>
        private string TempToDisplay(int celsius)
        {
            return IsFahrenheit ? DataCenter.CToF(celsius).ToString() : celsius.ToString();
        }

        /// <summary>
        /// Parses the box text as an int and converts it back to Celsius when Fahrenheit is shown,
        /// so the arrays always receive Celsius values.
        /// </summary>
        private int DisplayToTempC(string text)
        {
            return IsFahrenheit ? DataCenter.FToC(Convert.ToInt32(text)) : Convert.ToInt32(text);
        }

        /// <summary>
        /// Checks and commits one box when focus leaves it. The box's Tag, "0" to "11", selects the
        /// slot: 0 to 3 belong to interval 1, 4 to 7 to interval 2 and 8 to 11 to interval 3. Each
        /// group is ordered CPU temperature, CPU duty, GPU temperature, GPU duty. Empty text
        /// restores the stored value and writes nothing. Otherwise each case clamps so that index 0
        /// ≤ index 1 ≤ index 2, and index 2 is capped at 100. A Tag outside that set changes
        /// nothing but still hides the caret.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox TextBoxBuffer = (TextBox)sender;
            string TextBoxName = TextBoxBuffer.Tag.ToString();
            string TextBoxContent = TextBoxBuffer.Text;
            // Entries of two or three zeros are shortened to a single 0, so the box shows the
            // number that gets stored.
            if (TextBoxContent.Equals("00") || TextBoxContent.Equals("000"))
            {
                TextBoxContent = "0";
                TextBoxBuffer.Text = TextBoxContent;
            }

            switch (TextBoxName)
            {
                case "0": // CPUTemp1
                    if (string.IsNullOrWhiteSpace(TextBoxContent))
                    {
                        TextBoxBuffer.Text = TempToDisplay(DataCenter._CoolingWizard_AI_Cooling.Array_CPUTemp[0]);
                    }
                    else
                    {
                        // In Fahrenheit mode, any entry below 32 is stored as 0 °C instead of
                        // being converted. The result may not exceed interval 2. With interval 2
                        // at 60 °C, typing 70 in Celsius stores 60, and the box is rewritten to
                        // 60.
                        int valueC = (IsFahrenheit && Convert.ToInt32(TextBoxContent) < 32) ? 0 : DisplayToTempC(TextBoxContent);
                        if (valueC <= DataCenter._CoolingWizard_AI_Cooling.Array_CPUTemp[1])
                        {
                            DataCenter._CoolingWizard_AI_Cooling.Array_CPUTemp[0] = valueC;
                        }
                        else
                        {
                            DataCenter._CoolingWizard_AI_Cooling.Array_CPUTemp[0] = DataCenter._CoolingWizard_AI_Cooling.Array_CPUTemp[1];
                        }
                        TextBoxBuffer.Text = TempToDisplay(DataCenter._CoolingWizard_AI_Cooling.Array_CPUTemp[0]);
                    }
                    break;
                case "1": // CPUDuty1
                    // Duty 1 may not exceed duty 2. A value within range is stored but the text
                    // stays as typed, so "05" remains "05" while 5 is stored; only a clamped value
                    // rewrites the box.
                    if (string.IsNullOrWhiteSpace(TextBoxContent))
                    {
                        TextBoxBuffer.Text = DataCenter._CoolingWizard_AI_Cooling.Array_CPUDuty[0].ToString();
                    }
                    else if (Convert.ToInt32(TextBoxContent) <= DataCenter._CoolingWizard_AI_Cooling.Array_CPUDuty[1])
                    {
                        DataCenter._CoolingWizard_AI_Cooling.Array_CPUDuty[0] = Convert.ToInt32(TextBoxContent);
                    }
                    else
                    {
                        DataCenter._CoolingWizard_AI_Cooling.Array_CPUDuty[0] = DataCenter._CoolingWizard_AI_Cooling.Array_CPUDuty[1];
                        TextBoxBuffer.Text = DataCenter._CoolingWizard_AI_Cooling.Array_CPUDuty[0].ToString();
                    }
                    break;
                case "2": // GPUTemp1
                    if (string.IsNullOrWhiteSpace(TextBoxContent))
                    {
                        TextBoxBuffer.Text = TempToDisplay(DataCenter._CoolingWizard_AI_Cooling.Array_GPUTemp[0]);
                    }
                    else
                    {
                        // Applies the same rule as CPU temperature 1, including the 32 °F floor,
                        // to the GPU array.
                        int valueC = (IsFahrenheit && Convert.ToInt32(TextBoxContent) < 32) ? 0 : DisplayToTempC(TextBoxContent);
                        if (valueC <= DataCenter._CoolingWizard_AI_Cooling.Array_GPUTemp[1])
                        {
                            DataCenter._CoolingWizard_AI_Cooling.Array_GPUTemp[0] = valueC;
                        }
                        else
                        {
                            DataCenter._CoolingWizard_AI_Cooling.Array_GPUTemp[0] = DataCenter._CoolingWizard_AI_Cooling.Array_GPUTemp[1];
                        }
                        TextBoxBuffer.Text = TempToDisplay(DataCenter._CoolingWizard_AI_Cooling.Array_GPUTemp[0]);
                    }
                    break;
                case "3": // GPUDuty1
                    // Applies the same rule as CPU duty 1: the value may not exceed GPU duty 2,
                    // and the text is rewritten only when clamped.
                    if (string.IsNullOrWhiteSpace(TextBoxContent))
                    {
                        TextBoxBuffer.Text = DataCenter._CoolingWizard_AI_Cooling.Array_GPUDuty[0].ToString();
                    }
                    else if (Convert.ToInt32(TextBoxContent) <= DataCenter._CoolingWizard_AI_Cooling.Array_GPUDuty[1])
                    {
                        DataCenter._CoolingWizard_AI_Cooling.Array_GPUDuty[0] = Convert.ToInt32(TextBoxContent);
                    }
                    else
                    {
                        DataCenter._CoolingWizard_AI_Cooling.Array_GPUDuty[0] = DataCenter._CoolingWizard_AI_Cooling.Array_GPUDuty[1];
                        TextBoxBuffer.Text = DataCenter._CoolingWizard_AI_Cooling.Array_GPUDuty[0].ToString();
                    }
                    break;
                case "4": // CPUTemp2
                    if (string.IsNullOrWhiteSpace(TextBoxContent))
                    {
                        TextBoxBuffer.Text = TempToDisplay(DataCenter._CoolingWizard_AI_Cooling.Array_CPUTemp[1]);
                    }
                    else
                    {
                        // Interval 2 is clamped between intervals 1 and 3. With 40 and 80 on
                        // either side, 90 becomes 80 and 30 becomes 40. Math.Max is applied last,
                        // so if interval 1 ever exceeds interval 3, the lower bound wins.
                        int valueC = DisplayToTempC(TextBoxContent);
                        valueC = Math.Max(DataCenter._CoolingWizard_AI_Cooling.Array_CPUTemp[0], Math.Min(DataCenter._CoolingWizard_AI_Cooling.Array_CPUTemp[2], valueC));
                        DataCenter._CoolingWizard_AI_Cooling.Array_CPUTemp[1] = valueC;
                        TextBoxBuffer.Text = TempToDisplay(DataCenter._CoolingWizard_AI_Cooling.Array_CPUTemp[1]);
                    }
                    break;
                case "5": // CPUDuty2
                    if (string.IsNullOrWhiteSpace(TextBoxContent))
                    {
                        TextBoxBuffer.Text = DataCenter._CoolingWizard_AI_Cooling.Array_CPUDuty[1].ToString();
                    }
                    else
                    {
                        // Applies the same clamp to duty 2, between duty 1 and duty 3, and always
                        // rewrites the box with the result.
                        int value = Convert.ToInt32(TextBoxContent);
                        value = Math.Max(DataCenter._CoolingWizard_AI_Cooling.Array_CPUDuty[0], Math.Min(DataCenter._CoolingWizard_AI_Cooling.Array_CPUDuty[2], value));
                        DataCenter._CoolingWizard_AI_Cooling.Array_CPUDuty[1] = value;
                        TextBoxBuffer.Text = DataCenter._CoolingWizard_AI_Cooling.Array_CPUDuty[1].ToString();
                    }
                    break;
                case "6": // GPUTemp2
                    if (string.IsNullOrWhiteSpace(TextBoxContent))
                    {
                        TextBoxBuffer.Text = TempToDisplay(DataCenter._CoolingWizard_AI_Cooling.Array_GPUTemp[1]);
                    }
                    else
                    {
                        // Applies the GPU version of the interval 2 clamp, between GPU
                        // temperatures 1 and 3, in Celsius.
                        int valueC = DisplayToTempC(TextBoxContent);
                        valueC = Math.Max(DataCenter._CoolingWizard_AI_Cooling.Array_GPUTemp[0], Math.Min(DataCenter._CoolingWizard_AI_Cooling.Array_GPUTemp[2], valueC));
                        DataCenter._CoolingWizard_AI_Cooling.Array_GPUTemp[1] = valueC;
                        TextBoxBuffer.Text = TempToDisplay(DataCenter._CoolingWizard_AI_Cooling.Array_GPUTemp[1]);
                    }
                    break;
                case "7": // GPUDuty2
                    if (string.IsNullOrWhiteSpace(TextBoxContent))
                    {
                        TextBoxBuffer.Text = DataCenter._CoolingWizard_AI_Cooling.Array_GPUDuty[1].ToString();
                    }
                    else
                    {
                        // GPU duty 2 is clamped between GPU duties 1 and 3.
                        int value = Convert.ToInt32(TextBoxContent);
                        value = Math.Max(DataCenter._CoolingWizard_AI_Cooling.Array_GPUDuty[0], Math.Min(DataCenter._CoolingWizard_AI_Cooling.Array_GPUDuty[2], value));
                        DataCenter._CoolingWizard_AI_Cooling.Array_GPUDuty[1] = value;
                        TextBoxBuffer.Text = DataCenter._CoolingWizard_AI_Cooling.Array_GPUDuty[1].ToString();
                    }
                    break;
                case "8": // CPUTemp3
                    if (string.IsNullOrWhiteSpace(TextBoxContent))
                    {
                        TextBoxBuffer.Text = TempToDisplay(DataCenter._CoolingWizard_AI_Cooling.Array_CPUTemp[2]);
                    }
                    else
                    {
                        // Interval 3 is capped at 100 after conversion, so the cap is in Celsius
                        // even when Fahrenheit is shown. A value below interval 2 is then raised
                        // to it; this step comes second, so the ordering rule takes priority over
                        // the cap.
                        int valueC = DisplayToTempC(TextBoxContent);
                        if (valueC > 100) valueC = 100;
                        if (valueC < DataCenter._CoolingWizard_AI_Cooling.Array_CPUTemp[1])
                            valueC = DataCenter._CoolingWizard_AI_Cooling.Array_CPUTemp[1];
                        DataCenter._CoolingWizard_AI_Cooling.Array_CPUTemp[2] = valueC;
                        TextBoxBuffer.Text = TempToDisplay(DataCenter._CoolingWizard_AI_Cooling.Array_CPUTemp[2]);
                    }
                    break;
                case "9": // CPUDuty3
                    if (string.IsNullOrWhiteSpace(TextBoxContent))
                    {
                        TextBoxBuffer.Text = DataCenter._CoolingWizard_AI_Cooling.Array_CPUDuty[2].ToString();
                    }
                    else
                    {
                        int value = Convert.ToInt32(TextBoxContent);
                        // Duty 3 gets the same cap of 100, then a floor at duty 2.
                        if (value > 100) value = 100;
                        if (value < DataCenter._CoolingWizard_AI_Cooling.Array_CPUDuty[1])
                            value = DataCenter._CoolingWizard_AI_Cooling.Array_CPUDuty[1];
                        DataCenter._CoolingWizard_AI_Cooling.Array_CPUDuty[2] = value;
                        TextBoxBuffer.Text = DataCenter._CoolingWizard_AI_Cooling.Array_CPUDuty[2].ToString();
                    }
                    break;
                case "10": // GPUTemp3
                    if (string.IsNullOrWhiteSpace(TextBoxContent))
                    {
                        TextBoxBuffer.Text = TempToDisplay(DataCenter._CoolingWizard_AI_Cooling.Array_GPUTemp[2]);
                    }
                    else
                    {
                        // Applies the same cap of 100 °C and floor at interval 2 to GPU
                        // temperature 3.
                        int valueC = DisplayToTempC(TextBoxContent);
                        if (valueC > 100) valueC = 100;
                        if (valueC < DataCenter._CoolingWizard_AI_Cooling.Array_GPUTemp[1])
                            valueC = DataCenter._CoolingWizard_AI_Cooling.Array_GPUTemp[1];
                        DataCenter._CoolingWizard_AI_Cooling.Array_GPUTemp[2] = valueC;
                        TextBoxBuffer.Text = TempToDisplay(DataCenter._CoolingWizard_AI_Cooling.Array_GPUTemp[2]);
                    }
                    break;
                case "11": // GPUDuty3
                    if (string.IsNullOrWhiteSpace(TextBoxContent))
                    {
                        TextBoxBuffer.Text = DataCenter._CoolingWizard_AI_Cooling.Array_GPUDuty[2].ToString();
                    }
                    else
                    {
                        // Applies the same cap of 100 and floor at duty 2 to GPU duty 3.
                        int value = Convert.ToInt32(TextBoxContent);
                        if (value > 100) value = 100;
                        if (value < DataCenter._CoolingWizard_AI_Cooling.Array_GPUDuty[1])
                            value = DataCenter._CoolingWizard_AI_Cooling.Array_GPUDuty[1];
                        DataCenter._CoolingWizard_AI_Cooling.Array_GPUDuty[2] = value;
                        TextBoxBuffer.Text = DataCenter._CoolingWizard_AI_Cooling.Array_GPUDuty[2].ToString();
                    }
                    break;
                default:
                    break;
            }
            // Clearing the flag and collapsing Border_Caret hide the drawn caret until the next
            // TextBox_GotFocus.
            this.GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Collapsed;
        }
    }
}
