/*
 * A DPI editor pairing a slider counted in hundreds of DPI with a digits-only text box that shows
 * the value times 100. Buttons and thumb drag go through FeedBack_CurValue, which clamps to a
 * per-mouse-type range from DataCenter._MainWindow.MouseType and writes only the text. Losing
 * focus parses the text, caps it, rounds it down to a DPI step and moves the slider to match. Key,
 * paste and context-menu handlers keep non-digit input out, and Border_Caret follows the caret
 * while the box has focus.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UC_Dynamic {
    /// <summary>
    /// Interaction logic for UC_Slider_Style_MouseDPI.xaml
    /// </summary>
    public partial class UC_Slider_Style_MouseDPI : UserControl {
        /// <summary>
        /// Last caret rectangle from ChangeCaretPos, used to size and place Border_Caret.
        /// </summary>
        Rect Rect_Caret;
        Point Point_Caret;
        public UC_Slider_Style_MouseDPI() {
            InitializeComponent();
            // With the IME off, typed characters arrive as plain key presses that
            // TextBox_PreviewKeyDown can filter.
            InputMethod.SetPreferredImeConversionMode(TextBox_DPI, ImeConversionModeValues.Alphanumeric);
            InputMethod.SetIsInputMethodEnabled(TextBox_DPI, false);
        }

        int OptionIndex = -1;
        /// <summary>
        /// True between a Shift press and its release; while set, every key is blocked, so shifted
        /// digit keys cannot type symbols.
        /// </summary>
        bool bPressShift = false;
        /// <summary>
        /// Set on GotFocus and cleared on LostFocus; ChangeCaretPos only shows the caret border
        /// while it is true.
        /// </summary>
        bool GetTextBoxFocus = false;
        public void Set_FeedBack_CurValue(int OptionIndex) {
            this.OptionIndex = OptionIndex;
        }
        void FeedBack_CurValue(int CurValue) {
            // Ranges are in slider units, e.g. GM20 allows 1 to 240, shown as 100 to 24000; mouse
            // types without a case, such as GM08 or DM07, pass through unclamped.
            switch(DataCenter._MainWindow.MouseType) {
                case MainWindow.EnumMouseType.GM11:
                    if(CurValue < 1) CurValue = 1;
                    if(CurValue > 50) CurValue = 50;
                    break;
                case MainWindow.EnumMouseType.GM20:
                    if(CurValue < 1) CurValue = 1;
                    if(CurValue > 240) CurValue = 240;
                    break;
                case MainWindow.EnumMouseType.GM30:
                    if(CurValue < 2) CurValue = 2;
                    if(CurValue > 62) CurValue = 62;
                    break;
                case MainWindow.EnumMouseType.GM50:
                    if(CurValue < 1) CurValue = 1;
                    if(CurValue > 72) CurValue = 72;
                    break;
                case MainWindow.EnumMouseType.GM60:
                    if(CurValue < 1) CurValue = 1;
                    if(CurValue > 108) CurValue = 108;
                    break;
                case MainWindow.EnumMouseType.GM70_ND:
                case MainWindow.EnumMouseType.GM70_TI:
                case MainWindow.EnumMouseType.GM70_NDWL:
                case MainWindow.EnumMouseType.GM70_TIWL:
                    if(CurValue < 1) CurValue = 1;
                    if(CurValue > 180) CurValue = 180;
                    break;
                case MainWindow.EnumMouseType.GM20Elite:
                    if(CurValue < 2) CurValue = 2;
                    if(CurValue > 64) CurValue = 64;
                    break;
            }

            // Only the text is written here; _slider.Value is not touched.
            TextBox_DPI.Text = (CurValue * 100).ToString();
        }
        private void PART_IncreaseRepeatButton_Click(object sender, RoutedEventArgs e) {
            // GM08 steps by 2 and stops at 42: from 40 the text shows 4200, at 42 nothing is
            // reported.
            if(DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM08) {
                if(_slider.Value < 42) {
                    FeedBack_CurValue(Convert.ToInt32(_slider.Value + 2));
                }
            } else FeedBack_CurValue(Convert.ToInt32(_slider.Value + 1));
        }
        private void Thumb_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e) {
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }
        public void SetFeedBackValue(int OptionIndex, int value) {
            this.OptionIndex = OptionIndex;
            _slider.Value = value;
            TextBox_DPI.Text = (value * 100).ToString();
        }
        private void PART_DecreaseRepeatButton_Click(object sender, RoutedEventArgs e) {
            if(DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM08) {
                // GM08 steps down by 2 only while the value is above 2, so from 4 the text shows
                // 200 and at 2 nothing is reported.
                if(_slider.Value > 2) {
                    FeedBack_CurValue(Convert.ToInt32(_slider.Value - 2));
                }
            } else FeedBack_CurValue(Convert.ToInt32(_slider.Value - 1));
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e) {
            if(e.Key == Key.LeftShift || e.Key == Key.RightShift) bPressShift = true;

            // Top-row and keypad digits, IME-processed keypad digits, Backspace, Delete and the
            // Left and Right arrows get through; any other key, or any key while Shift is held, is
            // marked handled and never reaches the text box.
            if(bPressShift || (e.Key < Key.D0 || e.Key > Key.D9) && (e.Key < Key.NumPad0 || e.Key > Key.NumPad9) && (e.ImeProcessedKey < Key.NumPad0 || e.ImeProcessedKey > Key.NumPad9) && e.Key != Key.Back && e.Key != Key.Delete && e.Key != Key.Left && e.Key != Key.Right) e.Handled = true;
        }
        private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e) {
            if(e.Key == Key.LeftShift || e.Key == Key.RightShift) bPressShift = false;
        }
        private void TextBox_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e) {
            // Blocking paste keeps clipboard text, which the key filter never sees, out of the
            // box; copy and cut are blocked as well.
            if(e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut) e.Handled = true;
        }
        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e) {
            // Handling the right-button release keeps the text box's context menu from opening,
            // which closes another route to paste.
            e.Handled = true;
        }
        private void TextBox_DPI_KeyUp(object sender, KeyEventArgs e) {
        }
        private void TextBox_SelectionChanged(object sender, RoutedEventArgs e) {
            ChangeCaretPos(sender as TextBox);
        }
        private void TextBox_LostFocus(object sender, RoutedEventArgs e) {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Hidden;
            // An empty box counts as 100 DPI.
            if((sender as TextBox).Text == "") (sender as TextBox).Text = "100";
            int TextValue;
            // Parsing also normalizes the text, e.g. "0150" becomes "150"; digit strings too long
            // for an int fail to parse and are left as typed.
            if(int.TryParse((sender as TextBox).Text, out TextValue)) {
                (sender as TextBox).Text = TextValue.ToString();
                // Caps are the slider ranges times 100, e.g. GM60 caps at 10800; types without a
                // case keep the typed value.
                switch(DataCenter._MainWindow.MouseType) {
                    case MainWindow.EnumMouseType.GM11:
                        if(TextValue > 5000) {
                            TextValue = 5000;
                            (sender as TextBox).Text = "5000";
                        }
                        break;
                    case MainWindow.EnumMouseType.GM60:
                        if(TextValue > 10800) {
                            TextValue = 10800;
                            (sender as TextBox).Text = "10800";
                        }
                        break;
                    case MainWindow.EnumMouseType.GM70_ND:
                    case MainWindow.EnumMouseType.GM70_TI:
                    case MainWindow.EnumMouseType.GM70_NDWL:
                    case MainWindow.EnumMouseType.GM70_TIWL:
                        if(TextValue > 18000) {
                            TextValue = 18000;
                            (sender as TextBox).Text = "18000";
                        }
                        break;
                    case MainWindow.EnumMouseType.GM50:
                        if(TextValue > 7200) {
                            TextValue = 7200;
                            (sender as TextBox).Text = "7200";
                        }
                        break;
                    case MainWindow.EnumMouseType.GM20:
                        if(TextValue > 24000) {
                            TextValue = 24000;
                            (sender as TextBox).Text = "24000";
                        }
                        break;
                    case MainWindow.EnumMouseType.GM20Elite:
                        if(TextValue > 6400) {
                            TextValue = 6400;
                            (sender as TextBox).Text = "6400";
                        }
                        break;
                    case MainWindow.EnumMouseType.GM30:
                        if(TextValue > 6200) {
                            TextValue = 6200;
                            (sender as TextBox).Text = "6200";
                        }
                        break;
                }

                // Rounds down to a multiple of 200 for GM08 and DM07 and of 100 otherwise, with
                // that step as the floor: for GM08, "1500" becomes 1400 and "150" becomes 200.
                if(DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM08 || DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.DM07) {
                    TextValue = TextValue - (TextValue % 200);
                    if(TextValue < 200) {
                        TextValue = 200;
                        (sender as TextBox).Text = "200";
                    }
                } else {
                    TextValue = TextValue - (TextValue % 100);
                    if(TextValue < 100) {
                        TextValue = 100;
                        (sender as TextBox).Text = "100";
                    }
                }
                // The value is already a multiple of 100, so the integer division is exact, e.g.
                // 1400 gives slider value 14.
                _slider.Value = TextValue / 100;
                // Rebuilding the text from _slider.Value keeps it matching the slider after any
                // coercion to the slider's Minimum and Maximum.
                TextBox_DPI.Text = (_slider.Value * 100).ToString();
            }
        }
        private void TextBox_GotFocus(object sender, RoutedEventArgs e) {
            GetTextBoxFocus = true;
        }
        void ChangeCaretPos(TextBox TextBoxBuffer) {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            // An empty rect has infinite coordinates, as before layout, so the border is then left
            // unchanged.
            if(!(double.IsInfinity(Rect_Caret.X) || double.IsInfinity(Rect_Caret.Y))) {
                if(GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible) {
                    Border_Caret.Visibility = Visibility.Visible;
                }
                // Trimming 8 from the height and moving 4 down centers the border in the caret
                // rect: a rect 20 high gives a border 12 high, from Y+4 to Y+16.
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(Rect_Caret.X + 600, Rect_Caret.Y + 4, 0, 0);
            }
        }
    }
}
