/*
 * Links a DPI slider to a text box. The slider works in units of 100 DPI, and the text box shows
 * slider value times 100. Repeat buttons and thumb drags pass a step value to FeedBack_CurValue.
 * That method clamps the value to a range for the current mouse model and writes only the text.
 * Typing is limited to digits. On losing focus, the typed DPI is capped, rounded down to a
 * multiple of 100 and written back to the slider. A custom Border_Caret is drawn at the caret
 * position while the box has focus.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Text.RegularExpressions;
using UC_Gaming_Gear.Properties;

namespace UC_Gaming_Gear
{
    public partial class UC_Slider_Style_MouseDPI_GM41W : UserControl
    {
        /// <summary>
        /// Set while either Shift key is held, between PreviewKeyDown and PreviewKeyUp. While it is
        /// set, every key-down is swallowed, so shifted digit keys cannot enter symbols.
        /// </summary>
        private bool bPressShift;

        private Rect Rect_Caret;

        private Point Point_Caret;

        /// <summary>
        /// Set on GotFocus and cleared on LostFocus; ChangeCaretPos shows the custom caret only
        /// while this is true.
        /// </summary>
        private bool GetTextBoxFocus;

        private int OptionIndex = -1;

        public UC_Slider_Style_MouseDPI_GM41W()
        {
            InitializeComponent();
            // IME is switched off and set to alphanumeric so keystrokes reach the preview handlers
            // as plain keys, not composed text.
            InputMethod.SetPreferredImeConversionMode(TextBox_DPI, ImeConversionModeValues.Alphanumeric);
            InputMethod.SetIsInputMethodEnabled(TextBox_DPI, false);
        }

        public void Set_FeedBack_CurValue(int OptionIndex)
        {
            this.OptionIndex = OptionIndex;
        }

        private void FeedBack_CurValue(int CurValue)
        {
            // Clamps the slider-unit value per model before display. For example, a GM30 at 62
            // pressed up gives 63, which is clamped to 62 and shown as "6200". Models not listed
            // here, GM08 included, pass through unclamped.
            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.GM11:
                    if (CurValue < 1)
                    {
                        CurValue = 1;
                    }
                    if (CurValue > 50)
                    {
                        CurValue = 50;
                    }
                    break;
                case MainWindow.EnumMouseType.GM20:
                    if (CurValue < 1)
                    {
                        CurValue = 1;
                    }
                    if (CurValue > 240)
                    {
                        CurValue = 240;
                    }
                    break;
                case MainWindow.EnumMouseType.GM30:
                    if (CurValue < 2)
                    {
                        CurValue = 2;
                    }
                    if (CurValue > 62)
                    {
                        CurValue = 62;
                    }
                    break;
                case MainWindow.EnumMouseType.GM50:
                    if (CurValue < 1)
                    {
                        CurValue = 1;
                    }
                    if (CurValue > 72)
                    {
                        CurValue = 72;
                    }
                    break;
                case MainWindow.EnumMouseType.GM60:
                    if (CurValue < 1)
                    {
                        CurValue = 1;
                    }
                    if (CurValue > 108)
                    {
                        CurValue = 108;
                    }
                    break;
                case MainWindow.EnumMouseType.GM70_ND:
                case MainWindow.EnumMouseType.GM70_TI:
                case MainWindow.EnumMouseType.GM70_NDWL:
                case MainWindow.EnumMouseType.GM70_TIWL:
                    if (CurValue < 1)
                    {
                        CurValue = 1;
                    }
                    if (CurValue > 180)
                    {
                        CurValue = 180;
                    }
                    break;
                case MainWindow.EnumMouseType.GM20Elite:
                    if (CurValue < 2)
                    {
                        CurValue = 2;
                    }
                    if (CurValue > 64)
                    {
                        CurValue = 64;
                    }
                    break;
            }
            // Only the text is updated; _slider.Value is not changed here.
            TextBox_DPI.Text = (CurValue * 100).ToString();
        }

        private void PART_IncreaseRepeatButton_Click(object sender, RoutedEventArgs e)
        {
            // GM08 steps by 2 and only moves up while below 42; at 42 the press does nothing.
            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM08)
            {
                if (_slider.Value < 42.0)
                {
                    FeedBack_CurValue(System.Convert.ToInt32(_slider.Value + 2.0));
                }
            }
            else
            {
                FeedBack_CurValue(System.Convert.ToInt32(_slider.Value + 1.0));
            }
        }

        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // While dragging, the text follows the slider's current value, clamped like a button
            // step.
            FeedBack_CurValue(System.Convert.ToInt32(_slider.Value));
        }

        /// <summary>
        /// Sets the slider and text with no clamping; value 16 shows "1600".
        /// </summary>
        public void SetFeedBackValue(int OptionIndex, int value)
        {
            this.OptionIndex = OptionIndex;
            _slider.Value = value;
            TextBox_DPI.Text = (value * 100).ToString();
        }

        private void PART_DecreaseRepeatButton_Click(object sender, RoutedEventArgs e)
        {
            // GM08 steps down by 2 only while above 2. Other models step by 1 and rely on the
            // clamp: a GM30 at 2 goes to 1, is clamped back to 2 and shows "200".
            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM08)
            {
                if (_slider.Value > 2.0)
                {
                    FeedBack_CurValue(System.Convert.ToInt32(_slider.Value - 2.0));
                }
            }
            else
            {
                FeedBack_CurValue(System.Convert.ToInt32(_slider.Value - 1.0));
            }
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                bPressShift = true;
            }
            // Allowed keys are top-row and keypad digits, IME-processed keypad digits, Back,
            // Delete, Left and Right. All other keys, Tab included, are marked handled, and so are
            // all keys while Shift is held.
            if (bPressShift || ((e.Key < Key.D0 || e.Key > Key.D9) && (e.Key < Key.NumPad0 || e.Key > Key.NumPad9) && (e.ImeProcessedKey < Key.NumPad0 || e.ImeProcessedKey > Key.NumPad9) && e.Key != Key.Back && e.Key != Key.Delete && e.Key != Key.Left && e.Key != Key.Right))
            {
                e.Handled = true;
            }
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Rejects any composed text that holds a non-digit, as a second guard after the key
            // filter.
            e.Handled = new Regex("[^0-9]+").IsMatch(e.Text);
        }

        private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                bPressShift = false;
            }
        }

        private void TextBox_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e)
        {
            // Paste, copy and cut are blocked, so text can only arrive through the filtered keys.
            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut)
            {
                e.Handled = true;
            }
        }

        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Marks the right-button release handled so it goes no further to the text box.
            e.Handled = true;
        }

        private void TextBox_DPI_KeyUp(object sender, KeyEventArgs e)
        {
        }

        private void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Hidden;
            // An empty box falls back to 100 DPI before parsing.
            if ((sender as TextBox).Text == "")
            {
                (sender as TextBox).Text = "100";
            }
            // If parsing fails, for example on a digit string too long for an int, the text is
            // left as typed and the slider is not touched.
            if (int.TryParse((sender as TextBox).Text, out var result))
            {
                (sender as TextBox).Text = result.ToString();
                // Caps the typed DPI at the model's top value, which is its slider maximum times
                // 100 (GM60: 108 becomes 10800). This switch sets no lower bound and has no case
                // for GM30 or GM08.
                switch (DataCenter._MainWindow.MouseType)
                {
                    case MainWindow.EnumMouseType.GM11:
                        if (result > 5000)
                        {
                            result = 5000;
                            (sender as TextBox).Text = "5000";
                        }
                        break;
                    case MainWindow.EnumMouseType.GM60:
                        if (result > 10800)
                        {
                            result = 10800;
                            (sender as TextBox).Text = "10800";
                        }
                        break;
                    case MainWindow.EnumMouseType.GM70_ND:
                    case MainWindow.EnumMouseType.GM70_TI:
                    case MainWindow.EnumMouseType.GM70_NDWL:
                    case MainWindow.EnumMouseType.GM70_TIWL:
                        if (result > 18000)
                        {
                            result = 18000;
                            (sender as TextBox).Text = "18000";
                        }
                        break;
                    case MainWindow.EnumMouseType.GM50:
                        if (result > 7200)
                        {
                            result = 7200;
                            (sender as TextBox).Text = "7200";
                        }
                        break;
                    case MainWindow.EnumMouseType.GM20:
                        if (result > 24000)
                        {
                            result = 24000;
                            (sender as TextBox).Text = "24000";
                        }
                        break;
                    case MainWindow.EnumMouseType.GM20Elite:
                        if (result > 6400)
                        {
                            result = 6400;
                            (sender as TextBox).Text = "6400";
                        }
                        break;
                }
                // Rounds down to a whole 100. "250" becomes 200 and slider 2; "50" becomes 0 and
                // is raised to 100, slider 1; "12345" on a GM60 is capped to 10800, slider 108.
                result -= result % 100;
                if (result < 100)
                {
                    result = 100;
                    (sender as TextBox).Text = "100";
                }
                _slider.Value = result / 100;
                // The text is rebuilt from the slider's value, so it shows whatever the slider
                // ends up holding.
                TextBox_DPI.Text = (_slider.Value * 100.0).ToString();
            }
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }

        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            // The rectangle can come back with infinite coordinates, for example before layout is
            // done; the caret is then left where it was.
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            if (!double.IsInfinity(Rect_Caret.X) && !double.IsInfinity(Rect_Caret.Y))
            {
                if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible)
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }
                // Subtracting 8 from the height and adding 4 to the top insets the drawn caret 4
                // px at top and bottom. The left margin is the caret X plus a fixed 850.
                Border_Caret.Height = Rect_Caret.Height - 8.0;
                Border_Caret.Margin = new Thickness(Rect_Caret.X + 850.0, Rect_Caret.Y + 4.0, 0.0, 0.0);
            }
        }
    }
}
