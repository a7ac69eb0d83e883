/*
 * Validates and clamps one column of a three-point fan curve. Each instance, picked by its Name,
 * edits index 0, 1 or 2 of the CPU/GPU temperature and CPU/GPU duty arrays in
 * DataCenter.AI_Cooling through four text boxes. Key, paste and right-click filters keep typed
 * text to digits, so the commit in TextBox_LostFocus can parse it with Convert.ToInt32 and clamp
 * it so that index 0 ≤ index 1 ≤ index 2, with the last point capped at 100. Temperatures are
 * typed in Fahrenheit when DataCenter.CurrentDegree_Temp is 1 and stored in Celsius via FToC/CToF.
 * A Border_Caret drawn on Canvas_Main follows the caret while a box has focus: GotFocus sets a
 * flag, SelectionChanged positions and shows the border, and LostFocus hides it.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace RENNEZO_Cooling
{
    public partial class SyncFanControl : UserControl
    {

        /// <summary>
        /// Caret rectangle and text-box origin from the latest ChangeCaretPos call; they are kept
        /// in fields but read only inside that method.
        /// </summary>
        Rect Rect_Caret;
        Point Point_Caret;


        /// <summary>
        /// Set by TextBox_GotFocus and cleared at the end of TextBox_LostFocus. ChangeCaretPos
        /// makes Border_Caret visible only while it is true, so a selection change in an unfocused
        /// box moves the border without revealing it.
        /// </summary>
        bool GetTextBoxFocus= false;

        public SyncFanControl()
        {
            InitializeComponent();
        }
        #region[函數執行順序]
        /// <summary>
        /// Lets through only unmodified digit keys from the main row or keypad, plus Backspace,
        /// Delete, Left, Right, Home and End. Every other key, Tab and Enter included, is marked
        /// handled and never becomes input. This keeps the text to non-negative whole numbers for
        /// the Convert.ToInt32 calls in TextBox_LostFocus.
        /// </summary>
        void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Any held modifier blocks the key outright, so Shift+digit symbols and Ctrl shortcuts
            // such as Ctrl+V never reach the box.
            if (!Keyboard.Modifiers.Equals(ModifierKeys.None))
            {
                e.Handled = true;
                return;
            }
            
            // Decimal points are refused so values stay integers; these keys also fall outside the
            // digit ranges tested next, which gives the same result and returns.
            if (e.Key.Equals(Key.Decimal) || e.Key.Equals(Key.OemPeriod))
            {
                e.Handled = true;
            }

            // Relies on the WPF Key enum listing D0–D9 and NumPad0–NumPad9 as contiguous runs, so
            // each range test covers ten digits. Example: Key.D5 lies between D0 and D9 and
            // passes; Key.A fails both ranges and every listed exception, so it is swallowed.
            if ((e.Key < Key.D0 || e.Key > Key.D9) &&
                (e.Key < Key.NumPad0 || e.Key > Key.NumPad9) &&
                !e.Key.Equals(Key.Back) && !e.Key.Equals(Key.Left) &&
                !e.Key.Equals(Key.Right) && !e.Key.Equals(Key.Home) &&
                !e.Key.Equals(Key.End) && !e.Key.Equals(Key.Delete))
            {
                e.Handled = true;
                return;
            }

        }

        /// <summary>
        /// Marking the right-button release handled keeps the text box from opening its context
        /// menu, which closes the mouse route to Paste.
        /// </summary>
        void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Cancels the Paste command however it is raised, so pasted text cannot bypass the key
        /// filter in TextBox_PreviewKeyDown.
        /// </summary>
        void TextBox_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste)
            {
                e.Handled = true;
            }
        }

        void TextBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Every caret move or selection change re-places the overlay caret, so it tracks typing,
        /// arrow keys and clicks.
        /// </summary>
        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
           
            ChangeCaretPos(sender as TextBox);
        }
        /// <summary>
        /// Draws Border_Caret over the caret of TextBoxBuffer. The caret rectangle is in text-box
        /// coordinates, so it is offset by the box's origin in Canvas_Main, and the sum is written
        /// into Margin as the left and top offsets.
        /// </summary>
        void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            // Rectangle of the character at CaretIndex. When the box has no valid layout yet, WPF
            // returns Rect.Empty, whose X and Y are positive infinity.
            this.Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);

            // Positioning and showing are skipped until a real rectangle exists, so Margin and
            // Height are only set from finite coordinates.
            if (!Double.IsInfinity(Rect_Caret.X) && !Double.IsInfinity(Rect_Caret.Y))
            {
              
                // Reveals the border only while this control's box holds focus; the Visibility
                // test avoids reassigning a value that is already Visible.
                if (this.GetTextBoxFocus && this.Border_Caret.Visibility != Visibility.Visible)
                {
                    this.Border_Caret.Visibility = Visibility.Visible;
                }

                // Origin of the text box in Canvas_Main coordinates, recomputed each time so that
                // a moved or re-laid-out box still lines up.
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), Canvas_Main);
                // Trims 8 from the line height and, below, shifts the top down by 4, leaving the
                // caret 4 units short at each end. Example: a 24-high caret rect at Y 2, in a box
                // whose origin is at Y 10, gives a 16-high border whose top is 10 + 2 + 4 = 16.
                Border_Caret.Height = this.Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(this.Point_Caret.X + this.Rect_Caret.X, this.Point_Caret.Y + this.Rect_Caret.Y+4, 0, 0);
            }
        }

        /// <summary>
        /// Only raises the flag; the border appears on the next SelectionChanged that
        /// ChangeCaretPos handles while the flag is set.
        /// </summary>
        internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            this.GetTextBoxFocus = true;
        }

        /// <summary>
        /// Commits the edited box to DataCenter.AI_Cooling. this.Name picks the array index the
        /// instance owns (_1 → 0, _2 → 1, _3 → 2), and the text box name picks the array: CPU or
        /// GPU temperature, or CPU or GPU duty. Blank text restores the stored value. Otherwise the
        /// number is clamped against the neighbouring points, and the box is rewritten whenever
        /// clamping changed it. Finally the focus flag is cleared and the caret border hidden.
        /// </summary>
        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            
            // Read once; the local Text is only changed by the zero collapse below, so every later
            // check uses what was typed even after the box itself is rewritten.
            string TextBoxName = ((TextBox)sender).Name;
            string Text = ((TextBox)sender).Text;

            // Collapses "00" or "000" to a single 0; the parsed value is the same, only the shown
            // text changes. Longer runs such as "0000" are left as typed.
            if (Text.Equals("00") || Text.Equals("000"))
            {
                Text = "0";
                ((TextBox)sender).Text = Text;
            }


            // An instance whose Name matches none of the cases, or a box with any other name,
            // stores nothing but still hides the caret below.
            switch (this.Name)
            {
                // First point: its value may not exceed the second point, index 1 of the same
                // array.
                case "uc_syncfancontrol_1":
                    switch (TextBoxName)
                    {
                        case "TextBox_CPUTemp":
                            // Blank or whitespace-only text is not stored; the box is refilled
                            // from the current value, converted to Fahrenheit when that unit is
                            // active.
                            if (string.IsNullOrWhiteSpace(Text))
                            {
                                ((TextBox)sender).Text = (DataCenter.CurrentDegree_Temp == 1 ? DataCenter.CToF(DataCenter.AI_Cooling.Array_CurrentCPUTemp[0]) : DataCenter.AI_Cooling.Array_CurrentCPUTemp[0]).ToString();
                            }
                            else
                            {
                                // CurrentDegree_Temp 1 means the box holds Fahrenheit; input goes
                                // through FToC before it is compared or stored, because the arrays
                                // hold Celsius.
                                if(DataCenter.CurrentDegree_Temp == 1)
                                {
                                    //"32"華氏溫度轉攝氏為0
                                    if (Convert.ToInt32(Text) < 32)
                                    {
                                        // Entries under 32 store 0 and the box shows that value
                                        // converted back with CToF, so the first point's floor is
                                        // 0 in stored units.
                                        DataCenter.AI_Cooling.Array_CurrentCPUTemp[0] = 0;
                                        ((TextBox)sender).Text = DataCenter.CToF(DataCenter.AI_Cooling.Array_CurrentCPUTemp[0]).ToString();
                                    }
                                    else if(DataCenter.FToC(Convert.ToInt32(Text)) <= DataCenter.AI_Cooling.Array_CurrentCPUTemp[1])
                                    {
                                        // In range: the Celsius value is stored, while the box
                                        // keeps the Fahrenheit text as typed.
                                        DataCenter.AI_Cooling.Array_CurrentCPUTemp[0] = DataCenter.FToC(Convert.ToInt32(Text));
                                    }
                                    else
                                    {
                                        // Above the second point: the value is pinned to index 1
                                        // and the box is rewritten through CToF. Example with
                                        // index 1 at 50: any entry whose FToC exceeds 50 stores
                                        // 50.
                                        DataCenter.AI_Cooling.Array_CurrentCPUTemp[0] = DataCenter.AI_Cooling.Array_CurrentCPUTemp[1];
                                        ((TextBox)sender).Text = DataCenter.CToF(DataCenter.AI_Cooling.Array_CurrentCPUTemp[0]).ToString();
                                    }
                                }
                                else
                                {
                                    // The Celsius path has no explicit floor, since the key filter
                                    // already keeps the text non-negative. Example with index 1 at
                                    // 60: "45" is stored as is, while "75" stores 60 and the box
                                    // shows 60.
                                    if (Convert.ToInt32(Text) <= DataCenter.AI_Cooling.Array_CurrentCPUTemp[1])
                                    {
                                        DataCenter.AI_Cooling.Array_CurrentCPUTemp[0] = Convert.ToInt32(Text);
                                    }
                                    else
                                    {
                                        DataCenter.AI_Cooling.Array_CurrentCPUTemp[0] = DataCenter.AI_Cooling.Array_CurrentCPUTemp[1];
                                        ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_CurrentCPUTemp[0].ToString();
                                    }
                                }
                               

                            }
                            break;
                        // Same rules as the CPU temperature case, applied to Array_CurrentGPUTemp.
                        case "TextBox_GPUTemp":

                            if (string.IsNullOrWhiteSpace(Text))
                            {
                                ((TextBox)sender).Text = (DataCenter.CurrentDegree_Temp == 1 ? DataCenter.CToF(DataCenter.AI_Cooling.Array_CurrentGPUTemp[0]) : DataCenter.AI_Cooling.Array_CurrentGPUTemp[0]).ToString();
                            }
                            else
                            {
                                if(DataCenter.CurrentDegree_Temp == 1)
                                {
                                    if (Convert.ToInt32(Text) < 32)
                                    {
                                        DataCenter.AI_Cooling.Array_CurrentGPUTemp[0] = 0;
                                        ((TextBox)sender).Text = DataCenter.CToF(DataCenter.AI_Cooling.Array_CurrentGPUTemp[0]).ToString();
                                    }
                                    else if (DataCenter.FToC(Convert.ToInt32(Text)) <= DataCenter.AI_Cooling.Array_CurrentGPUTemp[1])
                                    {
                                        DataCenter.AI_Cooling.Array_CurrentGPUTemp[0] = DataCenter.FToC(Convert.ToInt32(Text));
                                    }
                                    else
                                    {
                                        DataCenter.AI_Cooling.Array_CurrentGPUTemp[0] = DataCenter.AI_Cooling.Array_CurrentGPUTemp[1];
                                        ((TextBox)sender).Text = DataCenter.CToF(DataCenter.AI_Cooling.Array_CurrentGPUTemp[0]).ToString();
                                    }
                                }
                                else
                                {
                                    if (Convert.ToInt32(Text) <= DataCenter.AI_Cooling.Array_CurrentGPUTemp[1])
                                    {
                                        DataCenter.AI_Cooling.Array_CurrentGPUTemp[0] = Convert.ToInt32(Text);
                                    }
                                    else
                                    {
                                        DataCenter.AI_Cooling.Array_CurrentGPUTemp[0] = DataCenter.AI_Cooling.Array_CurrentGPUTemp[1];
                                        ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_CurrentGPUTemp[0].ToString();
                                    }
                                }

                            }
                            break;
                        // Duty values have no unit conversion; the first point is capped only by
                        // the second point.
                        case "TextBox_CPUDuty":

                            if (string.IsNullOrWhiteSpace(Text))
                            {
                                ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_CurrentCPUDuty[0].ToString();
                            }
                            else
                            {
                                // Example with index 1 at 60: "80" stores 60 and the box shows 60;
                                // "35" is stored unchanged.
                                if (Convert.ToInt32(Text) <= DataCenter.AI_Cooling.Array_CurrentCPUDuty[1])
                                {
                                    DataCenter.AI_Cooling.Array_CurrentCPUDuty[0] = Convert.ToInt32(Text);
                                }
                                else
                                {
                                    DataCenter.AI_Cooling.Array_CurrentCPUDuty[0] = DataCenter.AI_Cooling.Array_CurrentCPUDuty[1];
                                    ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_CurrentCPUDuty[0].ToString();
                                }

                            }
                            break;
                        // Same first-point rule, applied to Array_CurrentGPUDuty.
                        case "TextBox_GPUDuty":

                            if (string.IsNullOrWhiteSpace(Text))
                            {
                                ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_CurrentGPUDuty[0].ToString();
                            }
                            else
                            {
                                if (Convert.ToInt32(Text) <= DataCenter.AI_Cooling.Array_CurrentGPUDuty[1])
                                {
                                    DataCenter.AI_Cooling.Array_CurrentGPUDuty[0] = Convert.ToInt32(Text);
                                }
                                else
                                {
                                    DataCenter.AI_Cooling.Array_CurrentGPUDuty[0] = DataCenter.AI_Cooling.Array_CurrentGPUDuty[1];
                                    ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_CurrentGPUDuty[0].ToString();
                                }

                            }
                            break;
                    }
                    break;
                // Middle point: kept between index 0 and index 2 of the same array, clamping to
                // whichever bound was crossed.
                case "uc_syncfancontrol_2":
                    switch (((TextBox)sender).Name)
                    {
                        case "TextBox_CPUTemp":
                            if (string.IsNullOrWhiteSpace(Text))
                            {
                                ((TextBox)sender).Text = (DataCenter.CurrentDegree_Temp == 1 ? DataCenter.CToF(DataCenter.AI_Cooling.Array_CurrentCPUTemp[1]) : DataCenter.AI_Cooling.Array_CurrentCPUTemp[1]).ToString();
                            }
                            else
                            {
                                if(DataCenter.CurrentDegree_Temp == 1)
                                {
                                    // The bounds are inclusive: a value equal to index 0 or index
                                    // 2 is accepted unchanged.
                                    if (DataCenter.FToC(Convert.ToInt32(Text)) >= DataCenter.AI_Cooling.Array_CurrentCPUTemp[0] &&
                                        DataCenter.FToC(Convert.ToInt32(Text)) <= DataCenter.AI_Cooling.Array_CurrentCPUTemp[2])
                                    {
                                        DataCenter.AI_Cooling.Array_CurrentCPUTemp[1] = DataCenter.FToC(Convert.ToInt32(Text));
                                    }
                                    else
                                    {
                                        // Out of range: the value is pinned to the lower or upper
                                        // bound, then the box is rewritten in Fahrenheit from the
                                        // stored Celsius value. Example with bounds 30 and 80: an
                                        // entry that converts to 85 stores 80.
                                        if (DataCenter.FToC(Convert.ToInt32(Text)) < DataCenter.AI_Cooling.Array_CurrentCPUTemp[0])
                                        {
                                            DataCenter.AI_Cooling.Array_CurrentCPUTemp[1] = DataCenter.AI_Cooling.Array_CurrentCPUTemp[0];
                                        }
                                        else if (DataCenter.FToC(Convert.ToInt32(Text)) > DataCenter.AI_Cooling.Array_CurrentCPUTemp[2])
                                        {
                                            DataCenter.AI_Cooling.Array_CurrentCPUTemp[1] = DataCenter.AI_Cooling.Array_CurrentCPUTemp[2];
                                        }
                                        ((TextBox)sender).Text = DataCenter.CToF(DataCenter.AI_Cooling.Array_CurrentCPUTemp[1]).ToString();
                                    }
                                }
                                else
                                {
                                    // Celsius form of the same clamp. Example with index 0 at 30
                                    // and index 2 at 80: "20" stores 30 and "90" stores 80, and
                                    // both rewrite the box; "55" is stored as is.
                                    if (Convert.ToInt32(Text) >= DataCenter.AI_Cooling.Array_CurrentCPUTemp[0] &&
                                      Convert.ToInt32(Text) <= DataCenter.AI_Cooling.Array_CurrentCPUTemp[2])
                                    {
                                        DataCenter.AI_Cooling.Array_CurrentCPUTemp[1] = Convert.ToInt32(Text);
                                    }
                                    else
                                    {
                                        if (Convert.ToInt32(Text) < DataCenter.AI_Cooling.Array_CurrentCPUTemp[0])
                                        {
                                            DataCenter.AI_Cooling.Array_CurrentCPUTemp[1] = DataCenter.AI_Cooling.Array_CurrentCPUTemp[0];
                                        }
                                        else if (Convert.ToInt32(Text) > DataCenter.AI_Cooling.Array_CurrentCPUTemp[2])
                                        {
                                            DataCenter.AI_Cooling.Array_CurrentCPUTemp[1] = DataCenter.AI_Cooling.Array_CurrentCPUTemp[2];
                                        }
                                        ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_CurrentCPUTemp[1].ToString();
                                    }
                                }
                               
                            }
                            break;

                        // Same middle-point clamp, applied to Array_CurrentGPUTemp.
                        case "TextBox_GPUTemp":

                            if (string.IsNullOrWhiteSpace(Text))
                            {
                                ((TextBox)sender).Text = (DataCenter.CurrentDegree_Temp == 1 ? DataCenter.CToF(DataCenter.AI_Cooling.Array_CurrentGPUTemp[1]) : DataCenter.AI_Cooling.Array_CurrentGPUTemp[1]).ToString();
                            }
                            else
                            {
                                if(DataCenter.CurrentDegree_Temp == 1)
                                {
                                    if (DataCenter.FToC(Convert.ToInt32(Text)) >= DataCenter.AI_Cooling.Array_CurrentGPUTemp[0] &&
                                    DataCenter.FToC(Convert.ToInt32(Text)) <= DataCenter.AI_Cooling.Array_CurrentGPUTemp[2])
                                    {
                                        DataCenter.AI_Cooling.Array_CurrentGPUTemp[1] = DataCenter.FToC(Convert.ToInt32(Text));
                                    }
                                    else
                                    {
                                        if (DataCenter.FToC(Convert.ToInt32(Text)) < DataCenter.AI_Cooling.Array_CurrentGPUTemp[0])
                                        {
                                            DataCenter.AI_Cooling.Array_CurrentGPUTemp[1] = DataCenter.AI_Cooling.Array_CurrentGPUTemp[0];
                                        }
                                        else if (DataCenter.FToC(Convert.ToInt32(Text)) > DataCenter.AI_Cooling.Array_CurrentGPUTemp[2])
                                        {
                                            DataCenter.AI_Cooling.Array_CurrentGPUTemp[1] = DataCenter.AI_Cooling.Array_CurrentGPUTemp[2];
                                        }
                                        ((TextBox)sender).Text = DataCenter.CToF(DataCenter.AI_Cooling.Array_CurrentGPUTemp[1]).ToString();
                                    }
                                }
                                else
                                {
                                    if (Convert.ToInt32(Text) >= DataCenter.AI_Cooling.Array_CurrentGPUTemp[0] &&
                                     Convert.ToInt32(Text) <= DataCenter.AI_Cooling.Array_CurrentGPUTemp[2])
                                    {
                                        DataCenter.AI_Cooling.Array_CurrentGPUTemp[1] = Convert.ToInt32(Text);
                                    }
                                    else
                                    {
                                        if (Convert.ToInt32(Text) < DataCenter.AI_Cooling.Array_CurrentGPUTemp[0])
                                        {
                                            DataCenter.AI_Cooling.Array_CurrentGPUTemp[1] = DataCenter.AI_Cooling.Array_CurrentGPUTemp[0];
                                        }
                                        else if (Convert.ToInt32(Text) > DataCenter.AI_Cooling.Array_CurrentGPUTemp[2])
                                        {
                                            DataCenter.AI_Cooling.Array_CurrentGPUTemp[1] = DataCenter.AI_Cooling.Array_CurrentGPUTemp[2];
                                        }
                                        ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_CurrentGPUTemp[1].ToString();
                                    }
                                }
                               
                            }
                            break;
                        // The duty middle point uses the same inclusive clamp between index 0 and
                        // index 2, without unit conversion.
                        case "TextBox_CPUDuty":

                            if (string.IsNullOrWhiteSpace(Text))
                            {
                                ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_CurrentCPUDuty[1].ToString();
                            }
                            else
                            {
                                // Example with index 0 at 20 and index 2 at 70: "10" stores 20,
                                // "90" stores 70, and "50" is kept as typed.
                                if (Convert.ToInt32(Text) >= DataCenter.AI_Cooling.Array_CurrentCPUDuty[0] &&
                                  Convert.ToInt32(Text) <= DataCenter.AI_Cooling.Array_CurrentCPUDuty[2])
                                {
                                    DataCenter.AI_Cooling.Array_CurrentCPUDuty[1] = Convert.ToInt32(Text);
                                }
                                else
                                {
                                    if (Convert.ToInt32(Text) < DataCenter.AI_Cooling.Array_CurrentCPUDuty[0])
                                    {
                                        DataCenter.AI_Cooling.Array_CurrentCPUDuty[1] = DataCenter.AI_Cooling.Array_CurrentCPUDuty[0];
                                    }
                                    else if (Convert.ToInt32(Text) > DataCenter.AI_Cooling.Array_CurrentCPUDuty[2])
                                    {
                                        DataCenter.AI_Cooling.Array_CurrentCPUDuty[1] = DataCenter.AI_Cooling.Array_CurrentCPUDuty[2];
                                    }
                                    ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_CurrentCPUDuty[1].ToString();
                                }
                            }
                            break;
                        case "TextBox_GPUDuty":

                            if (string.IsNullOrWhiteSpace(Text))
                            {
                                ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_CurrentGPUDuty[1].ToString();
                            }
                            else
                            {
                                if (Convert.ToInt32(Text) >= DataCenter.AI_Cooling.Array_CurrentGPUDuty[0] &&
                                  Convert.ToInt32(Text) <= DataCenter.AI_Cooling.Array_CurrentGPUDuty[2])
                                {
                                    DataCenter.AI_Cooling.Array_CurrentGPUDuty[1] = Convert.ToInt32(Text);
                                }
                                else
                                {
                                    if (Convert.ToInt32(Text) < DataCenter.AI_Cooling.Array_CurrentGPUDuty[0])
                                    {
                                        DataCenter.AI_Cooling.Array_CurrentGPUDuty[1] = DataCenter.AI_Cooling.Array_CurrentGPUDuty[0];
                                    }
                                    else if (Convert.ToInt32(Text) > DataCenter.AI_Cooling.Array_CurrentGPUDuty[2])
                                    {
                                        DataCenter.AI_Cooling.Array_CurrentGPUDuty[1] = DataCenter.AI_Cooling.Array_CurrentGPUDuty[2];
                                    }
                                    ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_CurrentGPUDuty[1].ToString();
                                }

                            }
                            break;
                    }
                    break;
                // Last point: may not fall below index 1, and is capped at 100, or 212 when the
                // box shows Fahrenheit. The cap is tested first.
                case "uc_syncfancontrol_3":
                    switch (((TextBox)sender).Name)
                    {
                        case "TextBox_CPUTemp":
                            if (string.IsNullOrWhiteSpace(Text))
                            {
                                ((TextBox)sender).Text = (DataCenter.CurrentDegree_Temp == 1 ? DataCenter.CToF(DataCenter.AI_Cooling.Array_CurrentCPUTemp[2]) : DataCenter.AI_Cooling.Array_CurrentCPUTemp[2]).ToString();
                            }
                            else
                            {
                                // The 212 cap is compared against the raw Fahrenheit text before
                                // FToC, and a capped entry stores 100 directly.
                                if(DataCenter.CurrentDegree_Temp == 1)
                                {
                                    //"212"華氏溫度轉攝氏為100
                                    if (Convert.ToInt32(Text) > 212)
                                    {
                                        DataCenter.AI_Cooling.Array_CurrentCPUTemp[2] = 100;
                                        ((TextBox)sender).Text = DataCenter.CToF(DataCenter.AI_Cooling.Array_CurrentCPUTemp[2]).ToString();
                                    }
                                    else if(DataCenter.FToC(Convert.ToInt32(Text)) >= DataCenter.AI_Cooling.Array_CurrentCPUTemp[1])
                                    {
                                        DataCenter.AI_Cooling.Array_CurrentCPUTemp[2] = DataCenter.FToC(Convert.ToInt32(Text));
                                    }
                                    else
                                    {
                                        DataCenter.AI_Cooling.Array_CurrentCPUTemp[2] = DataCenter.AI_Cooling.Array_CurrentCPUTemp[1];
                                        ((TextBox)sender).Text = DataCenter.CToF(DataCenter.AI_Cooling.Array_CurrentCPUTemp[2]).ToString();
                                    }
                                }
                                else
                                {
                                    // Example with index 1 at 70: "120" stores 100, "85" stores
                                    // 85, and "60" is raised to 70. Capped or raised values
                                    // rewrite the box.
                                    if (Convert.ToInt32(Text) > 100)
                                    {
                                        DataCenter.AI_Cooling.Array_CurrentCPUTemp[2] = 100;
                                        ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_CurrentCPUTemp[2].ToString();
                                    }
                                    else if (Convert.ToInt32(Text) >= DataCenter.AI_Cooling.Array_CurrentCPUTemp[1])
                                    {
                                        DataCenter.AI_Cooling.Array_CurrentCPUTemp[2] = Convert.ToInt32(Text);
                                    }
                                    else
                                    {
                                        DataCenter.AI_Cooling.Array_CurrentCPUTemp[2] = DataCenter.AI_Cooling.Array_CurrentCPUTemp[1];
                                        ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_CurrentCPUTemp[2].ToString();
                                    }
                                }

                            }
                            break;
                        // Same last-point rules, applied to Array_CurrentGPUTemp.
                        case "TextBox_GPUTemp":

                            if (string.IsNullOrWhiteSpace(Text))
                            {
                                ((TextBox)sender).Text = (DataCenter.CurrentDegree_Temp == 1 ? DataCenter.CToF(DataCenter.AI_Cooling.Array_CurrentGPUTemp[2]) : DataCenter.AI_Cooling.Array_CurrentGPUTemp[2]).ToString();
                            }
                            else
                            {
                                if (DataCenter.CurrentDegree_Temp == 1)
                                {
                                    if (Convert.ToInt32(Text) > 212)
                                    {
                                        DataCenter.AI_Cooling.Array_CurrentGPUTemp[2] = 100;
                                        ((TextBox)sender).Text = DataCenter.CToF(DataCenter.AI_Cooling.Array_CurrentGPUTemp[2]).ToString();
                                    }
                                    else if (DataCenter.FToC(Convert.ToInt32(Text)) >= DataCenter.AI_Cooling.Array_CurrentGPUTemp[1])
                                    {
                                        DataCenter.AI_Cooling.Array_CurrentGPUTemp[2] = DataCenter.FToC(Convert.ToInt32(Text));
                                    }
                                    else
                                    {
                                        DataCenter.AI_Cooling.Array_CurrentGPUTemp[2] = DataCenter.AI_Cooling.Array_CurrentGPUTemp[1];
                                        ((TextBox)sender).Text = DataCenter.CToF(DataCenter.AI_Cooling.Array_CurrentGPUTemp[2]).ToString();
                                    }
                                }
                                else
                                {
                                    if (Convert.ToInt32(Text) > 100)
                                    {
                                        DataCenter.AI_Cooling.Array_CurrentGPUTemp[2] = 100;
                                        ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_CurrentGPUTemp[2].ToString();
                                    }
                                    else if (Convert.ToInt32(Text) >= DataCenter.AI_Cooling.Array_CurrentGPUTemp[1])
                                    {
                                        DataCenter.AI_Cooling.Array_CurrentGPUTemp[2] = Convert.ToInt32(Text);
                                    }
                                    else
                                    {
                                        DataCenter.AI_Cooling.Array_CurrentGPUTemp[2] = DataCenter.AI_Cooling.Array_CurrentGPUTemp[1];
                                        ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_CurrentGPUTemp[2].ToString();
                                    }
                                }

                            }
                            break;
                        // Duty last point: capped at 100 and kept at or above index 1, so the
                        // three duty points stay ordered.
                        case "TextBox_CPUDuty":

                            if (string.IsNullOrWhiteSpace(Text))
                            {
                                ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_CurrentCPUDuty[2].ToString();
                            }
                            else
                            {
                                // Example with index 1 at 40: "150" stores 100 and "30" stores 40,
                                // and both rewrite the box; "75" is stored as is.
                                if (Convert.ToInt32(Text) > 100)
                                {
                                    DataCenter.AI_Cooling.Array_CurrentCPUDuty[2] = 100;
                                    ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_CurrentCPUDuty[2].ToString();
                                }
                                else if (Convert.ToInt32(Text) >= DataCenter.AI_Cooling.Array_CurrentCPUDuty[1])
                                {
                                    DataCenter.AI_Cooling.Array_CurrentCPUDuty[2] = Convert.ToInt32(Text);
                                }
                                else
                                {
                                    DataCenter.AI_Cooling.Array_CurrentCPUDuty[2] = DataCenter.AI_Cooling.Array_CurrentCPUDuty[1];
                                    ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_CurrentCPUDuty[2].ToString();
                                }
                            }
                            break;
                        // Same last-point duty rules, applied to Array_CurrentGPUDuty.
                        case "TextBox_GPUDuty":

                            if (string.IsNullOrWhiteSpace(Text))
                            {
                                ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_CurrentGPUDuty[2].ToString();
                            }
                            else
                            {
                                if (Convert.ToInt32(Text) > 100)
                                {
                                    DataCenter.AI_Cooling.Array_CurrentGPUDuty[2] = 100;
                                    ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_CurrentGPUDuty[2].ToString();
                                }
                                else if (Convert.ToInt32(Text) >= DataCenter.AI_Cooling.Array_CurrentGPUDuty[1])
                                {
                                    DataCenter.AI_Cooling.Array_CurrentGPUDuty[2] = Convert.ToInt32(Text);
                                }
                                else
                                {
                                    DataCenter.AI_Cooling.Array_CurrentGPUDuty[2] = DataCenter.AI_Cooling.Array_CurrentGPUDuty[1];
                                    ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_CurrentGPUDuty[2].ToString();
                                }

                            }
                            break;
                    }
                    break;
            }



            // Runs for every box, whatever the switch did, so the overlay caret never stays on
            // screen after the box loses focus.
            this.GetTextBoxFocus = false;
            this.Border_Caret.Visibility = Visibility.Hidden;
        }
 
        /// <summary>
        /// The unit labels are chosen once, when the control loads; this code does not refresh them
        /// if CurrentDegree_Temp changes later, while TextBox_LostFocus reads the setting on every
        /// commit.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // 1 selects Fahrenheit, the same test TextBox_LostFocus uses; any other value shows
            // Celsius.
            if(DataCenter.CurrentDegree_Temp == 1)
            {
                CPUTemp_unit.Text = "°F";
                GPUTemp_unit.Text = "°F";
            }
            else
            {
                CPUTemp_unit.Text = "°C";
                GPUTemp_unit.Text = "°C";
            }
        }
        #endregion
    }
}
