/*
 * Edits a mouse DPI setting through a slider and a text box, with the slider holding DPI in steps
 * of 100 and the text box showing the step times 100. The repeat buttons and the thumb drag pass a
 * step to FeedBack_CurValue, which clamps it to the range of the current mouse model and writes
 * only the text. The text box accepts only digit, Backspace, Delete and arrow keys, and it blocks
 * clipboard commands and right-clicks. When it loses focus, the typed value is capped by model,
 * rounded down to a multiple of 100 and written back to the slider. A separate border acts as the
 * caret and is moved on each selection change.
 */
using CommonAPI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using static UC_Dynamic.MainWindow;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Slider_Style_MouseDPI_GM41W.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Slider_Style_MouseDPI_GM41W : UserControl
    {
        /// <summary>
        /// Holds the last caret rectangle found by ChangeCaretPos.
        /// </summary>
        Rect Rect_Caret;
        Point Point_Caret;

        public UC_Slider_Style_MouseDPI_GM41W()
        {

            InitializeComponent();
            // With the input method disabled and set to alphanumeric, keystrokes arrive as plain
            // keys that the PreviewKeyDown filter can check.
            System.Windows.Input.InputMethod.SetPreferredImeConversionMode(TextBox_DPI, ImeConversionModeValues.Alphanumeric);
            System.Windows.Input.InputMethod.SetIsInputMethodEnabled(TextBox_DPI, false);
        }


        /// <summary>
        /// Starts at -1 until Set_FeedBack_CurValue or SetFeedBackValue stores an index.
        /// </summary>
        int OptionIndex = -1;

        public void Set_FeedBack_CurValue(int OptionIndex)
        {
            this.OptionIndex = OptionIndex;
        }

        /// <summary>
        /// Clamps a slider step to the current model's range and shows step times 100, for example
        /// GM30 with 70 becomes 62 and shows "6200"; models in the default case, GM08 among them,
        /// are not clamped, and _slider.Value is never changed here.
        /// </summary>
        private void FeedBack_CurValue(int CurValue)
        {

            switch (DataCenter._MainWindow.MouseType)
            {
                case EnumMouseType.GM11:

                    if (CurValue < 1)
                        CurValue = 1;
                    if (CurValue > 50)
                        CurValue = 50;

                    break;
                case EnumMouseType.GM20:

                    if (CurValue < 1)
                        CurValue = 1;
                    if (CurValue > 240)
                        CurValue = 240;

                    break;
                case EnumMouseType.GM30:

                    // GM30 and GM20Elite start at step 2 (200 DPI) where the other listed models
                    // start at 1.
                    if (CurValue < 2)
                        CurValue = 2;
                    if (CurValue > 62)
                        CurValue = 62;

                    break;
                case EnumMouseType.GM50:

                    if (CurValue < 1)
                        CurValue = 1;
                    if (CurValue > 72)
                        CurValue = 72;


                    break;
                case EnumMouseType.GM60:

                    if (CurValue < 1)
                        CurValue = 1;
                    if (CurValue > 108)
                        CurValue = 108;

                    break;
                case EnumMouseType.GM70_ND:
                case EnumMouseType.GM70_TI:
                case EnumMouseType.GM70_NDWL:
                case EnumMouseType.GM70_TIWL:

                    if (CurValue < 1)
                        CurValue = 1;
                    if (CurValue > 180)
                        CurValue = 180;

                    break;

                case EnumMouseType.GM20Elite:

                    if (CurValue < 2)
                        CurValue = 2;
                    if (CurValue > 64)
                        CurValue = 64;

                    break;
                default:
                    break;
            }

            TextBox_DPI.Text = (CurValue * 100).ToString();
        }

        /// <summary>
        /// GM08 moves by two steps and only while below 42, so 40 shows "4200"; every other model
        /// adds one step and lets FeedBack_CurValue clamp it.
        /// </summary>
        private void PART_IncreaseRepeatButton_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MainWindow.MouseType == EnumMouseType.GM08)
            {
                if (_slider.Value < 42)
                    FeedBack_CurValue(Convert.ToInt32(_slider.Value + 2));
            }
            else
                FeedBack_CurValue(Convert.ToInt32(_slider.Value + 1));

        }

        /// <summary>
        /// During a drag the text follows the slider's current value, clamped by model.
        /// </summary>
        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }

        /// <summary>
        /// Sets the slider and text directly, without the per-model clamp in FeedBack_CurValue.
        /// </summary>
        public void SetFeedBackValue(int OptionIndex, int value)
        {
            this.OptionIndex = OptionIndex;
            _slider.Value = value;
            TextBox_DPI.Text = (value * 100).ToString();
        }


        /// <summary>
        /// Mirrors the increase handler: GM08 moves down two steps only while above 2, other models
        /// subtract one and rely on the clamp.
        /// </summary>
        private void PART_DecreaseRepeatButton_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MainWindow.MouseType == EnumMouseType.GM08)
            {
                if (_slider.Value > 2)
                    FeedBack_CurValue(Convert.ToInt32(_slider.Value - 2));
            }
            else
                FeedBack_CurValue(Convert.ToInt32(_slider.Value - 1));
        }

        /// <summary>
        /// True from a Shift key-down until its key-up; while set, every key is rejected, so Shift
        /// with a digit key cannot enter the symbol on that key.
        /// </summary>
        bool bPressShift = false;
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
                bPressShift = true;
            // Because && binds tighter than ||, this reads as Shift held OR every allowed-key test
            // failing; a key passes only if it is a top-row or numpad digit, an IME-processed
            // numpad digit, Backspace, Delete, Left or Right.
            if (bPressShift || (e.Key < Key.D0 || e.Key > Key.D9) 
                && (e.Key < Key.NumPad0 || e.Key > Key.NumPad9) 
                && (e.ImeProcessedKey < Key.NumPad0 || e.ImeProcessedKey > Key.NumPad9)
                && e.Key != Key.Back
                && e.Key != Key.Delete
                && e.Key != Key.Left
                && e.Key != Key.Right
                )
                e.Handled = true;
        }
        private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
                bPressShift = false;
        }

        /// <summary>
        /// Marking Paste, Copy and Cut handled keeps clipboard text from getting past the key
        /// filter.
        /// </summary>
        private void TextBox_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste)
                e.Handled = true;
            else if (e.Command == ApplicationCommands.Copy)
                e.Handled = true;
            else if (e.Command == ApplicationCommands.Cut)
                e.Handled = true;
        }

        /// <summary>
        /// Handling the right-button release stops it from reaching the text box.
        /// </summary>
        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void TextBox_DPI_KeyUp(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// True between GotFocus and LostFocus; ChangeCaretPos shows the caret border only while it
        /// is set.
        /// </summary>
        bool GetTextBoxFocus = false;

        private void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }
        /// <summary>
        /// Empty text becomes "100"; a parsed value is capped by model, rounded down to a multiple
        /// of 100 and raised to at least 100, for example GM50 with "7350" gives 7200 and step 72,
        /// and "50" gives 100 and step 1; text that does not parse as an int, such as an
        /// overflowing digit string, is left unchanged.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Collapsed;

            if ((sender as TextBox).Text == "")
                (sender as TextBox).Text = "100";

            string s = (sender as TextBox).Text;

            int a;


            if (int.TryParse(s, out a))
            {
                (sender as TextBox).Text = a.ToString();

                // These upper limits must match the step limits in FeedBack_CurValue, scaled by
                // 100.
                switch (DataCenter._MainWindow.MouseType)
                {
                    case EnumMouseType.GM30:
                        if (a > 6200)
                        {
                            a = 6200;
                            (sender as TextBox).Text = "6200";
                        }
                        break;
                    case EnumMouseType.GM11:
                        if (a > 5000)
                        {
                            a = 5000;
                            (sender as TextBox).Text = "5000";
                        }
                        break;
                    case EnumMouseType.GM60:
                        if (a > 10800)
                        {
                            a = 10800;
                            (sender as TextBox).Text = "10800";
                        }
                        break;
                    case EnumMouseType.GM70_ND:
                    case EnumMouseType.GM70_TI:
                    case EnumMouseType.GM70_NDWL:
                    case EnumMouseType.GM70_TIWL:

                        if (a > 18000)
                        {
                            a = 18000;
                            (sender as TextBox).Text = "18000";
                        }
                        break;
                    case EnumMouseType.GM50:
                        if (a > 7200)
                        {
                            a = 7200;
                            (sender as TextBox).Text = "7200";
                        }
                        break;
                    case EnumMouseType.GM20:
                        if (a > 24000)
                        {
                            a = 24000;
                            (sender as TextBox).Text = "24000";
                        }
                        break;
                    case EnumMouseType.GM20Elite:
                        if (a > 6400)
                        {
                            a = 6400;
                            (sender as TextBox).Text = "6400";
                        }
                        break;
                    default:
                        break;
                }
                // Integer remainder rounds down, so 1234 becomes 1200.
                a -= a % 100;
                if (a < 100)
                {
                    a = 100;
                    (sender as TextBox).Text = "100";
                }

                // a is a multiple of 100 here, so the integer division is exact.
                _slider.Value = a / 100;
                // The text is rebuilt from the slider, so if the slider coerces the value into its
                // Minimum to Maximum range, the text shows the coerced value.
                TextBox_DPI.Text = (_slider.Value * 100).ToString();
            }

        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }

        /// <summary>
        /// A rectangle with infinite coordinates, as Rect.Empty has, is skipped, so the border
        /// keeps its last position; the border is 8 shorter than the caret and placed 4 lower,
        /// leaving a 4-unit inset at top and bottom, with a fixed 850 horizontal offset.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            if (!Double.IsInfinity(Rect_Caret.X) && !Double.IsInfinity(Rect_Caret.Y))
            {
                if (GetTextBoxFocus)
                {
                    if (Border_Caret.Visibility != Visibility.Visible)
                    {
                        Border_Caret.Visibility = Visibility.Visible;
                    }
                }

                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(Rect_Caret.X + 850, Rect_Caret.Y + 4, 0, 0);
            }
        }
    }
}
