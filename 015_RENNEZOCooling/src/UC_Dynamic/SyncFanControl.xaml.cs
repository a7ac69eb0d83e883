/*
 * Implements one editable point of a fan curve as a WPF user control, with CPU and GPU temperature
 * boxes and CPU and GPU duty boxes. The instance's Name decides which slot it edits (index 0, 1 or
 * 2) in the shared DataCenter.AI_Cooling arrays. Key, paste and right-click filters let only typed
 * digits and editing keys reach the boxes. A custom Border_Caret overlay on Canvas_Main follows
 * the caret while a box has focus, driven by GotFocus, SelectionChanged and LostFocus. On
 * LostFocus the entry is converted from °F to °C when needed and clamped so the three slots never
 * decrease from index 0 to 2, then stored and shown back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UC_Dynamic
{
    public partial class SyncFanControl : UserControl
    {
        /// <summary>
        /// Caret rectangle in the TextBox's own coordinates, refreshed by ChangeCaretPos on every
        /// selection change.
        /// </summary>
        Rect Rect_Caret;
        /// <summary>
        /// Origin of the active TextBox translated into Canvas_Main coordinates, added to
        /// Rect_Caret to place the overlay caret on the canvas.
        /// </summary>
        Point Point_Caret;

        /// <summary>
        /// Set by TextBox_GotFocus and cleared at the end of TextBox_LostFocus; ChangeCaretPos only
        /// reveals Border_Caret while this is true, so caret moves from other causes do not show
        /// the overlay.
        /// </summary>
        bool GetTextBoxFocus;

        public SyncFanControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Lets only plain digits and the editing or navigation keys through to the TextBox; a key
        /// is blocked by marking it handled so the TextBox never receives it.
        /// </summary>
        void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Any held modifier blocks the key outright, which stops Ctrl+V, Ctrl+X, Shift+digit
            // symbols and Shift+Insert before the digit checks below can let them through.
            if (!Keyboard.Modifiers.Equals(ModifierKeys.None))//Ctrl V X keydown
            {
                e.Handled = true;
                return;
            }
            // The period keys are marked handled here, and they also fall through to the final
            // line, so a decimal point can never be typed and every value stays an integer for
            // Convert.ToInt32.
            if (e.Key.Equals(Key.Decimal) || e.Key.Equals(Key.OemPeriod))
            {
                e.Handled = true;
            }
            // Returning without setting Handled leaves the event to the TextBox, which inserts the
            // digit.
            if (e.Key >= Key.D0 && e.Key <= Key.D9)//normal number keydown
            {
                return;
            }
            if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)//numpad number keydown
            {
                return;
            }
            // Backspace, Delete, arrow, Home and End keys pass so the user can still correct an
            // entry.
            if (e.Key.Equals(Key.Back) || e.Key.Equals(Key.Left) || e.Key.Equals(Key.Right) || e.Key.Equals(Key.Home) || e.Key.Equals(Key.End) || e.Key.Equals(Key.Delete))
            {
                return;
            }
            // Every key not accepted above, letters and signs included, is swallowed.
            e.Handled = true;
        }
        /// <summary>
        /// Marking the right-button release handled keeps the TextBox's default context menu from
        /// opening, so its Paste entry cannot be used to insert text.
        /// </summary>
        void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        /// <summary>
        /// Cancels the Paste command however it was raised, which covers routes that do not go
        /// through PreviewKeyDown; other commands run normally.
        /// </summary>
        void TextBox_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste)//ctrl+V
            {
                e.Handled = true;
                return;
            }
        }
        //ChangeCaretPos---------------------------------------------------------------
        void TextBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        /// <summary>
        /// Fires on caret moves caused by typing, clicks and arrow keys, so the overlay caret is
        /// repositioned after each of them.
        /// </summary>
        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }
        /// <summary>
        /// Places Border_Caret over the real caret: the TextBox origin in canvas space plus the
        /// caret rectangle's offset inside the box.
        /// </summary>
        void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            // The rectangle is in the TextBox's coordinate space and its height follows the line
            // height of the text.
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            // When the TextBox has no usable layout the returned rectangle has infinite
            // coordinates; positioning the border from it is not possible, so the method exits and
            // leaves the overlay where it was.
            if (double.IsInfinity(Rect_Caret.X) || double.IsInfinity(Rect_Caret.Y))
            {
                return;
            }
            // Reveals the overlay only for a focused box; LostFocus hides it again.
            if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible)
            {
                Border_Caret.Visibility = Visibility.Visible;
            }
            // Translated on each call rather than cached, so the overlay stays aligned even if the
            // TextBox has moved within Canvas_Main.
            Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), Canvas_Main);
            // The border is 8 units shorter than the caret and shifted down 4, trimming 4 from
            // each end. Example: TextBox at (50, 10), caret rect X=12, Y=2, height 24 gives height
            // 16 and margin left 62, top 16.
            Border_Caret.Height = Rect_Caret.Height - 8;
            Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
        }
        /// <summary>
        /// Only records focus; the overlay appears on the next SelectionChanged, which
        /// ChangeCaretPos handles.
        /// </summary>
        internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }
        /// <summary>
        /// Validates the finished entry when the box loses focus. It picks the array slot from the
        /// control's Name and the series from the TextBox name, then writes the accepted value or
        /// the clamped value back into DataCenter.AI_Cooling. Text is rewritten only on clamping or
        /// on an empty entry; an accepted entry is left as typed. Parsing relies on the key filter
        /// and the paste block having left only digits.
        /// </summary>
        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            string TextBoxName = (sender as TextBox).Name;
            string CurrentText = (sender as TextBox).Text;
            // Only the exact strings "00" and "000" are collapsed to "0"; other leading-zero
            // entries such as "05" keep their text, though Convert.ToInt32 still parses them as 5.
            if (CurrentText.Equals("00") || CurrentText.Equals("000"))
            {
                CurrentText = "0";
                (sender as TextBox).Text = CurrentText;
            }

            // Each of the three instances owns one index of every array: _1 edits [0], _2 edits
            // [1], _3 edits [2]. Instances with any other name change no data but still hide the
            // caret below.
            switch (this.Name)
            {
                case "uc_syncfancontrol_1":
                    switch (TextBoxName)
                    {
                        //1
                        case "TextBox_CPUTemp":
                            // A cleared box is refilled with the stored value, and the stored
                            // value stays as it was. In the Fahrenheit mode this shows the raw °C
                            // number, because no conversion is applied here.
                            if (string.IsNullOrWhiteSpace(CurrentText))
                            {
                                (sender as TextBox).Text = DataCenter.AI_Cooling.Array_CurrentCPUTemp[0].ToString();
                                break;
                            }
                            // CurrentDegree_Temp == 1 means the box holds °F; the arrays always
                            // store °C, so the entry is converted with integer arithmetic before
                            // comparing.
                            if (DataCenter.CurrentDegree_Temp == 1)
                            {
                                // Below 32 °F the conversion would go negative, so the first point
                                // is floored at 0 °C and the box shows 0 * 9 / 5 + 32 = 32.
                                if (Convert.ToInt32(CurrentText) < 32)
                                {
                                    DataCenter.AI_Cooling.Array_CurrentCPUTemp[0] = 0;
                                    (sender as TextBox).Text = ((DataCenter.AI_Cooling.Array_CurrentCPUTemp[0]) * 9 / 5 + 32).ToString();
                                    break;
                                }
                                // Integer division truncates. Example: 100 °F gives (100 - 32) * 5
                                // / 9 = 340 / 9 = 37 °C, which is stored if it does not exceed
                                // slot [1].
                                if ((Convert.ToInt32(CurrentText) - 32) * 5 / 9 <= DataCenter.AI_Cooling.Array_CurrentCPUTemp[1])
                                {
                                    DataCenter.AI_Cooling.Array_CurrentCPUTemp[0] = (Convert.ToInt32(CurrentText) - 32) * 5 / 9;
                                    break;
                                }
                                // An entry above the second point is clamped to it, and the box
                                // shows it back in °F. Example: slot [1] = 37 gives 37 * 9 / 5 +
                                // 32 = 66 + 32 = 98, so a round trip can differ from the typed
                                // value.
                                DataCenter.AI_Cooling.Array_CurrentCPUTemp[0] = DataCenter.AI_Cooling.Array_CurrentCPUTemp[1];
                                (sender as TextBox).Text = ((DataCenter.AI_Cooling.Array_CurrentCPUTemp[0]) * 9 / 5 + 32).ToString();
                                break;
                            }
                            // In the Celsius mode the first point's only rule is not exceeding
                            // slot [1]; the digits-only input already rules out negatives.
                            if (Convert.ToInt32(CurrentText) <= DataCenter.AI_Cooling.Array_CurrentCPUTemp[1])
                            {
                                DataCenter.AI_Cooling.Array_CurrentCPUTemp[0] = Convert.ToInt32(CurrentText);
                                break;
                            }
                            // Clamping to the neighbour keeps index 0 no greater than index 1.
                            DataCenter.AI_Cooling.Array_CurrentCPUTemp[0] = DataCenter.AI_Cooling.Array_CurrentCPUTemp[1];
                            (sender as TextBox).Text = DataCenter.AI_Cooling.Array_CurrentCPUTemp[0].ToString();
                            break;
                        case "TextBox_GPUTemp":
                            if (string.IsNullOrWhiteSpace(CurrentText))
                            {
                                (sender as TextBox).Text = DataCenter.AI_Cooling.Array_CurrentGPUTemp[0].ToString();
                                break;
                            }
                            if (DataCenter.CurrentDegree_Temp == 1)
                            {
                                if (Convert.ToInt32(CurrentText) < 32)
                                {
                                    DataCenter.AI_Cooling.Array_CurrentGPUTemp[0] = 0;
                                    (sender as TextBox).Text = ((DataCenter.AI_Cooling.Array_CurrentGPUTemp[0]) * 9 / 5 + 32).ToString();
                                    break;
                                }
                                if ((Convert.ToInt32(CurrentText) - 32) * 5 / 9 <= DataCenter.AI_Cooling.Array_CurrentGPUTemp[1])
                                {
                                    DataCenter.AI_Cooling.Array_CurrentGPUTemp[0] = (Convert.ToInt32(CurrentText) - 32) * 5 / 9;
                                    break;
                                }
                                DataCenter.AI_Cooling.Array_CurrentGPUTemp[0] = DataCenter.AI_Cooling.Array_CurrentGPUTemp[1];
                                (sender as TextBox).Text = ((DataCenter.AI_Cooling.Array_CurrentGPUTemp[0]) * 9 / 5 + 32).ToString();
                                break;
                            }
                            if (Convert.ToInt32(CurrentText) <= DataCenter.AI_Cooling.Array_CurrentGPUTemp[1])
                            {
                                DataCenter.AI_Cooling.Array_CurrentGPUTemp[0] = Convert.ToInt32(CurrentText);
                                break;
                            }
                            DataCenter.AI_Cooling.Array_CurrentGPUTemp[0] = DataCenter.AI_Cooling.Array_CurrentGPUTemp[1];
                            (sender as TextBox).Text = DataCenter.AI_Cooling.Array_CurrentGPUTemp[0].ToString();
                            break;
                        // Duty values have no unit conversion; the first duty point may not exceed
                        // the second and is otherwise stored as typed.
                        case "TextBox_CPUDuty":
                            if (string.IsNullOrWhiteSpace(CurrentText))
                            {
                                (sender as TextBox).Text = DataCenter.AI_Cooling.Array_CurrentCPUDuty[0].ToString();
                                break;
                            }
                            if (Convert.ToInt32(CurrentText) <= DataCenter.AI_Cooling.Array_CurrentCPUDuty[1])
                            {
                                DataCenter.AI_Cooling.Array_CurrentCPUDuty[0] = Convert.ToInt32(CurrentText);
                                break;
                            }
                            DataCenter.AI_Cooling.Array_CurrentCPUDuty[0] = DataCenter.AI_Cooling.Array_CurrentCPUDuty[1];
                            (sender as TextBox).Text = DataCenter.AI_Cooling.Array_CurrentCPUDuty[0].ToString();
                            break;
                        case "TextBox_GPUDuty":
                            if (string.IsNullOrWhiteSpace(CurrentText))
                            {
                                (sender as TextBox).Text = DataCenter.AI_Cooling.Array_CurrentGPUDuty[0].ToString();
                                break;
                            }
                            if (Convert.ToInt32(CurrentText) <= DataCenter.AI_Cooling.Array_CurrentGPUDuty[1])
                            {
                                DataCenter.AI_Cooling.Array_CurrentGPUDuty[0] = Convert.ToInt32(CurrentText);
                                break;
                            }
                            DataCenter.AI_Cooling.Array_CurrentGPUDuty[0] = DataCenter.AI_Cooling.Array_CurrentGPUDuty[1];
                            (sender as TextBox).Text = DataCenter.AI_Cooling.Array_CurrentGPUDuty[0].ToString();
                            break;
                    }
                    break;
                // The middle point is bounded on both sides by slots [0] and [2], so it must lie
                // within that range.
                case "uc_syncfancontrol_2":
                    switch ((sender as TextBox).Name)
                    {
                        //2
                        case "TextBox_CPUTemp":
                            if (string.IsNullOrWhiteSpace(CurrentText))
                            {
                                (sender as TextBox).Text = DataCenter.AI_Cooling.Array_CurrentCPUTemp[1].ToString();
                                break;
                            }
                            if (DataCenter.CurrentDegree_Temp == 1)
                            {
                                // The converted °C value is accepted when it lies within [slot 0,
                                // slot 2]. Example: with slots 30 and 70, 122 °F gives 90 * 5 / 9
                                // = 50 and is stored.
                                if ((Convert.ToInt32(CurrentText) - 32) * 5 / 9 >= DataCenter.AI_Cooling.Array_CurrentCPUTemp[0] && (Convert.ToInt32(CurrentText) - 32) * 5 / 9 <= DataCenter.AI_Cooling.Array_CurrentCPUTemp[2])
                                {
                                    DataCenter.AI_Cooling.Array_CurrentCPUTemp[1] = (Convert.ToInt32(CurrentText) - 32) * 5 / 9;
                                    break;
                                }
                                // Out of range, the value snaps to whichever bound it crossed and
                                // the box is redrawn in °F. Example: 50 °F gives 10, below 30, so
                                // slot [1] becomes 30 and the box shows 86.
                                if ((Convert.ToInt32(CurrentText) - 32) * 5 / 9 < DataCenter.AI_Cooling.Array_CurrentCPUTemp[0])
                                {
                                    DataCenter.AI_Cooling.Array_CurrentCPUTemp[1] = DataCenter.AI_Cooling.Array_CurrentCPUTemp[0];
                                }
                                else if ((Convert.ToInt32(CurrentText) - 32) * 5 / 9 > DataCenter.AI_Cooling.Array_CurrentCPUTemp[2])
                                {
                                    DataCenter.AI_Cooling.Array_CurrentCPUTemp[1] = DataCenter.AI_Cooling.Array_CurrentCPUTemp[2];
                                }
                                (sender as TextBox).Text = ((DataCenter.AI_Cooling.Array_CurrentCPUTemp[1]) * 9 / 5 + 32).ToString();
                                break;
                            }
                            // Same range test without conversion when the unit is °C.
                            if (Convert.ToInt32(CurrentText) >= DataCenter.AI_Cooling.Array_CurrentCPUTemp[0] && Convert.ToInt32(CurrentText) <= DataCenter.AI_Cooling.Array_CurrentCPUTemp[2])
                            {
                                DataCenter.AI_Cooling.Array_CurrentCPUTemp[1] = Convert.ToInt32(CurrentText);
                                break;
                            }
                            // The else-if picks the crossed bound; because values inside the range
                            // returned earlier, exactly one branch applies here.
                            if (Convert.ToInt32(CurrentText) < DataCenter.AI_Cooling.Array_CurrentCPUTemp[0])
                            {
                                DataCenter.AI_Cooling.Array_CurrentCPUTemp[1] = DataCenter.AI_Cooling.Array_CurrentCPUTemp[0];
                            }
                            else if (Convert.ToInt32(CurrentText) > DataCenter.AI_Cooling.Array_CurrentCPUTemp[2])
                            {
                                DataCenter.AI_Cooling.Array_CurrentCPUTemp[1] = DataCenter.AI_Cooling.Array_CurrentCPUTemp[2];
                            }
                            (sender as TextBox).Text = DataCenter.AI_Cooling.Array_CurrentCPUTemp[1].ToString();
                            break;
                        // "uc_syncfancontrol_2\TextBox_GPUTemp" process----------------------------------------------

                        case "TextBox_GPUTemp":
                            if (string.IsNullOrWhiteSpace(CurrentText))
                            {
                                (sender as TextBox).Text = DataCenter.AI_Cooling.Array_CurrentGPUTemp[1].ToString();
                                break;
                            }
                            if (DataCenter.CurrentDegree_Temp == 1)
                            {
                                if ((Convert.ToInt32(CurrentText) - 32) * 5 / 9 >= DataCenter.AI_Cooling.Array_CurrentGPUTemp[0] && (Convert.ToInt32(CurrentText) - 32) * 5 / 9 <= DataCenter.AI_Cooling.Array_CurrentGPUTemp[2])
                                {
                                    DataCenter.AI_Cooling.Array_CurrentGPUTemp[1] = (Convert.ToInt32(CurrentText) - 32) * 5 / 9;
                                    break;
                                }
                                if ((Convert.ToInt32(CurrentText) - 32) * 5 / 9 < DataCenter.AI_Cooling.Array_CurrentGPUTemp[0])
                                {
                                    DataCenter.AI_Cooling.Array_CurrentGPUTemp[1] = DataCenter.AI_Cooling.Array_CurrentGPUTemp[0];
                                }
                                else if ((Convert.ToInt32(CurrentText) - 32) * 5 / 9 > DataCenter.AI_Cooling.Array_CurrentGPUTemp[2])
                                {
                                    DataCenter.AI_Cooling.Array_CurrentGPUTemp[1] = DataCenter.AI_Cooling.Array_CurrentGPUTemp[2];
                                }
                                (sender as TextBox).Text = ((DataCenter.AI_Cooling.Array_CurrentGPUTemp[1]) * 9 / 5 + 32).ToString();
                                break;
                            }
                            if (Convert.ToInt32(CurrentText) >= DataCenter.AI_Cooling.Array_CurrentGPUTemp[0] && Convert.ToInt32(CurrentText) <= DataCenter.AI_Cooling.Array_CurrentGPUTemp[2])
                            {
                                DataCenter.AI_Cooling.Array_CurrentGPUTemp[1] = Convert.ToInt32(CurrentText);
                                break;
                            }
                            if (Convert.ToInt32(CurrentText) < DataCenter.AI_Cooling.Array_CurrentGPUTemp[0])
                            {
                                DataCenter.AI_Cooling.Array_CurrentGPUTemp[1] = DataCenter.AI_Cooling.Array_CurrentGPUTemp[0];
                            }
                            else if (Convert.ToInt32(CurrentText) > DataCenter.AI_Cooling.Array_CurrentGPUTemp[2])
                            {
                                DataCenter.AI_Cooling.Array_CurrentGPUTemp[1] = DataCenter.AI_Cooling.Array_CurrentGPUTemp[2];
                            }
                            (sender as TextBox).Text = DataCenter.AI_Cooling.Array_CurrentGPUTemp[1].ToString();
                            break;
                        // "uc_syncfancontrol_2\TextBox_CPUDuty" process----------------------------------------------

                        case "TextBox_CPUDuty":
                            // The middle duty point is clamped to the duty values on either side
                            // by the same rule as the temperatures.
                            if (string.IsNullOrWhiteSpace(CurrentText))
                            {
                                (sender as TextBox).Text = DataCenter.AI_Cooling.Array_CurrentCPUDuty[1].ToString();
                                break;
                            }
                            if (Convert.ToInt32(CurrentText) >= DataCenter.AI_Cooling.Array_CurrentCPUDuty[0] && Convert.ToInt32(CurrentText) <= DataCenter.AI_Cooling.Array_CurrentCPUDuty[2])
                            {
                                DataCenter.AI_Cooling.Array_CurrentCPUDuty[1] = Convert.ToInt32(CurrentText);
                                break;
                            }
                            if (Convert.ToInt32(CurrentText) < DataCenter.AI_Cooling.Array_CurrentCPUDuty[0])
                            {
                                DataCenter.AI_Cooling.Array_CurrentCPUDuty[1] = DataCenter.AI_Cooling.Array_CurrentCPUDuty[0];
                            }
                            else if (Convert.ToInt32(CurrentText) > DataCenter.AI_Cooling.Array_CurrentCPUDuty[2])
                            {
                                DataCenter.AI_Cooling.Array_CurrentCPUDuty[1] = DataCenter.AI_Cooling.Array_CurrentCPUDuty[2];
                            }
                            (sender as TextBox).Text = DataCenter.AI_Cooling.Array_CurrentCPUDuty[1].ToString();
                            break;
                        // "uc_syncfancontrol_2\TextBox_GPUDuty" process----------------------------------------------

                        case "TextBox_GPUDuty":
                            if (string.IsNullOrWhiteSpace(CurrentText))
                            {
                                (sender as TextBox).Text = DataCenter.AI_Cooling.Array_CurrentGPUDuty[1].ToString();
                                break;
                            }
                            if (Convert.ToInt32(CurrentText) >= DataCenter.AI_Cooling.Array_CurrentGPUDuty[0] && Convert.ToInt32(CurrentText) <= DataCenter.AI_Cooling.Array_CurrentGPUDuty[2])
                            {
                                DataCenter.AI_Cooling.Array_CurrentGPUDuty[1] = Convert.ToInt32(CurrentText);
                                break;
                            }
                            if (Convert.ToInt32(CurrentText) < DataCenter.AI_Cooling.Array_CurrentGPUDuty[0])
                            {
                                DataCenter.AI_Cooling.Array_CurrentGPUDuty[1] = DataCenter.AI_Cooling.Array_CurrentGPUDuty[0];
                            }
                            else if (Convert.ToInt32(CurrentText) > DataCenter.AI_Cooling.Array_CurrentGPUDuty[2])
                            {
                                DataCenter.AI_Cooling.Array_CurrentGPUDuty[1] = DataCenter.AI_Cooling.Array_CurrentGPUDuty[2];
                            }
                            (sender as TextBox).Text = DataCenter.AI_Cooling.Array_CurrentGPUDuty[1].ToString();
                            break;
                    }
                    break;
                // The last point has a fixed ceiling of 100 plus a floor at slot [1], so the curve
                // ends no higher than 100 °C or 100 % duty.
                case "uc_syncfancontrol_3":
                    switch ((sender as TextBox).Name)
                    {
                        //3
                        case "TextBox_CPUTemp":
                            if (string.IsNullOrWhiteSpace(CurrentText))
                            {
                                (sender as TextBox).Text = DataCenter.AI_Cooling.Array_CurrentCPUTemp[2].ToString();
                                break;
                            }
                            if (DataCenter.CurrentDegree_Temp == 1)
                            {
                                // 212 °F maps to exactly 100 °C, since (212 - 32) * 5 / 9 = 100.
                                // Anything higher is capped at 100 and shown as 212.
                                if (Convert.ToInt32(CurrentText) > 212)
                                {
                                    DataCenter.AI_Cooling.Array_CurrentCPUTemp[2] = 100;
                                    (sender as TextBox).Text = ((DataCenter.AI_Cooling.Array_CurrentCPUTemp[2]) * 9 / 5 + 32).ToString();
                                    break;
                                }
                                // Within the ceiling, the converted value must not fall below the
                                // middle point to be stored.
                                if ((Convert.ToInt32(CurrentText) - 32) * 5 / 9 >= DataCenter.AI_Cooling.Array_CurrentCPUTemp[1])
                                {
                                    DataCenter.AI_Cooling.Array_CurrentCPUTemp[2] = (Convert.ToInt32(CurrentText) - 32) * 5 / 9;
                                    break;
                                }
                                // Below the middle point, the value is raised to it and
                                // redisplayed in °F.
                                DataCenter.AI_Cooling.Array_CurrentCPUTemp[2] = DataCenter.AI_Cooling.Array_CurrentCPUTemp[1];
                                (sender as TextBox).Text = ((DataCenter.AI_Cooling.Array_CurrentCPUTemp[2]) * 9 / 5 + 32).ToString();
                                break;
                            }
                            // The Celsius ceiling is checked before the lower bound, so an entry
                            // such as 150 becomes 100 whatever slot [1] holds.
                            if (Convert.ToInt32(CurrentText) > 100)
                            {
                                DataCenter.AI_Cooling.Array_CurrentCPUTemp[2] = 100;
                                (sender as TextBox).Text = DataCenter.AI_Cooling.Array_CurrentCPUTemp[2].ToString();
                                break;
                            }
                            // Entries from slot [1] up to 100 are stored unchanged.
                            if (Convert.ToInt32(CurrentText) >= DataCenter.AI_Cooling.Array_CurrentCPUTemp[1])
                            {
                                DataCenter.AI_Cooling.Array_CurrentCPUTemp[2] = Convert.ToInt32(CurrentText);
                                break;
                            }
                            DataCenter.AI_Cooling.Array_CurrentCPUTemp[2] = DataCenter.AI_Cooling.Array_CurrentCPUTemp[1];
                            (sender as TextBox).Text = DataCenter.AI_Cooling.Array_CurrentCPUTemp[2].ToString();
                            break;
                        // "uc_syncfancontrol_3\TextBox_GPUTemp" process----------------------------------------------

                        case "TextBox_GPUTemp":
                            if (string.IsNullOrWhiteSpace(CurrentText))
                            {
                                (sender as TextBox).Text = DataCenter.AI_Cooling.Array_CurrentGPUTemp[2].ToString();
                                break;
                            }
                            if (DataCenter.CurrentDegree_Temp == 1)
                            {
                                if (Convert.ToInt32(CurrentText) > 212)
                                {
                                    DataCenter.AI_Cooling.Array_CurrentGPUTemp[2] = 100;
                                    (sender as TextBox).Text = ((DataCenter.AI_Cooling.Array_CurrentGPUTemp[2]) * 9 / 5 + 32).ToString();
                                    break;
                                }
                                if ((Convert.ToInt32(CurrentText) - 32) * 5 / 9 >= DataCenter.AI_Cooling.Array_CurrentGPUTemp[1])
                                {
                                    DataCenter.AI_Cooling.Array_CurrentGPUTemp[2] = (Convert.ToInt32(CurrentText) - 32) * 5 / 9;
                                    break;
                                }
                                DataCenter.AI_Cooling.Array_CurrentGPUTemp[2] = DataCenter.AI_Cooling.Array_CurrentGPUTemp[1];
                                (sender as TextBox).Text = ((DataCenter.AI_Cooling.Array_CurrentGPUTemp[2]) * 9 / 5 + 32).ToString();
                                break;
                            }
                            if (Convert.ToInt32(CurrentText) > 100)
                            {
                                DataCenter.AI_Cooling.Array_CurrentGPUTemp[2] = 100;
                                (sender as TextBox).Text = DataCenter.AI_Cooling.Array_CurrentGPUTemp[2].ToString();
                                break;
                            }
                            if (Convert.ToInt32(CurrentText) >= DataCenter.AI_Cooling.Array_CurrentGPUTemp[1])
                            {
                                DataCenter.AI_Cooling.Array_CurrentGPUTemp[2] = Convert.ToInt32(CurrentText);
                                break;
                            }
                            DataCenter.AI_Cooling.Array_CurrentGPUTemp[2] = DataCenter.AI_Cooling.Array_CurrentGPUTemp[1];
                            (sender as TextBox).Text = DataCenter.AI_Cooling.Array_CurrentGPUTemp[2].ToString();
                            break;
                        // "uc_syncfancontrol_3\TextBox_CPUDuty" process----------------------------------------------

                        case "TextBox_CPUDuty":
                            if (string.IsNullOrWhiteSpace(CurrentText))
                            {
                                (sender as TextBox).Text = DataCenter.AI_Cooling.Array_CurrentCPUDuty[2].ToString();
                                break;
                            }
                            // The duty ceiling of 100 comes first, then the floor at the middle
                            // duty point.
                            if (Convert.ToInt32(CurrentText) > 100)
                            {
                                DataCenter.AI_Cooling.Array_CurrentCPUDuty[2] = 100;
                                (sender as TextBox).Text = DataCenter.AI_Cooling.Array_CurrentCPUDuty[2].ToString();
                                break;
                            }
                            if (Convert.ToInt32(CurrentText) >= DataCenter.AI_Cooling.Array_CurrentCPUDuty[1])
                            {
                                DataCenter.AI_Cooling.Array_CurrentCPUDuty[2] = Convert.ToInt32(CurrentText);
                                break;
                            }
                            DataCenter.AI_Cooling.Array_CurrentCPUDuty[2] = DataCenter.AI_Cooling.Array_CurrentCPUDuty[1];
                            (sender as TextBox).Text = DataCenter.AI_Cooling.Array_CurrentCPUDuty[2].ToString();
                            break;
                        // "uc_syncfancontrol_3\TextBox_GPUDuty" process----------------------------------------------

                        case "TextBox_GPUDuty":
                            if (string.IsNullOrWhiteSpace(CurrentText))
                            {
                                (sender as TextBox).Text = DataCenter.AI_Cooling.Array_CurrentGPUDuty[2].ToString();
                                break;
                            }
                            if (Convert.ToInt32(CurrentText) > 100)
                            {
                                DataCenter.AI_Cooling.Array_CurrentGPUDuty[2] = 100;
                                (sender as TextBox).Text = DataCenter.AI_Cooling.Array_CurrentGPUDuty[2].ToString();
                                break;
                            }
                            if (Convert.ToInt32(CurrentText) >= DataCenter.AI_Cooling.Array_CurrentGPUDuty[1])
                            {
                                DataCenter.AI_Cooling.Array_CurrentGPUDuty[2] = Convert.ToInt32(CurrentText);
                                break;
                            }
                            DataCenter.AI_Cooling.Array_CurrentGPUDuty[2] = DataCenter.AI_Cooling.Array_CurrentGPUDuty[1];
                            (sender as TextBox).Text = DataCenter.AI_Cooling.Array_CurrentGPUDuty[2].ToString();
                            break;
                    }
                    break;
            }
            // Runs for every box and instance, clamped or not: focus is cleared and the overlay
            // caret hidden, so the next GotFocus and SelectionChanged pair must show it again.
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Sets the unit labels to match DataCenter.CurrentDegree_Temp, using the same value 1 for
        /// °F that LostFocus checks. The labels are set only when the control loads, not on later
        /// changes.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (DataCenter.CurrentDegree_Temp == 1)//F
            {
                CPUTemp_unit.Text = "°F";
                GPUTemp_unit.Text = "°F";
                return;
            }
            CPUTemp_unit.Text = "°C";//C
            GPUTemp_unit.Text = "°C";
        }
    }
}
