/*
 * Builds and drives the editor for one fan group of the cooling settings. The group index comes
 * from the control's Tag and selects the data in DataCenter.AI_Cooling. On load it creates ten fan
 * checkboxes and twelve fan-curve text boxes in code and fills them from the shared arrays.
 * Checking a fan rewrites the same fan's checkbox in four sibling group controls so that only this
 * group keeps it, with DataCenter.bAuto raised around those programmatic changes so the handlers
 * skip them. Curve boxes take digits only; on losing focus each value is converted from Fahrenheit
 * if needed, clamped against its neighbours and stored. The group title is edited via check_edit,
 * trimmed by measured width, and a drawn caret border is moved over Canvas_Main.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_FanGroup_Context.xaml 的互i?
    /// </summary>
    public partial class UC_FanGroup_Context : UserControl
    {
        /// <summary>
        /// Started by TextBox_Rename_LostFocus; LostFoucs sleeps 100 ms on this thread, then does
        /// all its UI work on the dispatcher.
        /// </summary>
        Thread Thread_LostFoucs;
        //游标区域
        Rect Rect_Caret;
        //游标位移基准点
        Point Point_Caret;
        /// <summary>
        /// Set by the GotFocus handlers and cleared when a curve box loses focus or a title edit is
        /// committed; ChangeCaretPos only makes Border_Caret visible while this is true, though it
        /// moves the border either way.
        /// </summary>
        bool GetTextBoxFocus = false;

        /// <summary>
        /// The dynamic checkboxes and text boxes are created in UserControl_Loaded, not here, so
        /// the three arrays below hold nulls until that event has run.
        /// </summary>
        public UC_FanGroup_Context()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Index i is fan i+1 and equals the checkbox Tag, the column used in SysFanGroup and
        /// SysFanCheck, and the slot other group controls write through in Check_group_fan_Checked,
        /// which is why the array is public.
        /// </summary>
        public CheckBox[] CheckBox_Fan = new CheckBox[10];
        /// <summary>
        /// Labels paired with CheckBox_Fan by index; their visibility follows the same SysFanCheck
        /// flag.
        /// </summary>
        public TextBlock[] TextBlock_Fan = new TextBlock[10];
        /// <summary>
        /// Index is both the box's Tag and the slot in Array_Group_FanCurve[group]; i / 4 picks one
        /// of three rows and i % 4 one of four columns. Even indices are shown through the
        /// Fahrenheit formula when CurrentDegree_Temp is 1, odd indices never are.
        /// </summary>
        public TextBox[] TextBox_FanCurve = new TextBox[12];

        /// <summary>
        /// Title edit state: -1 idle, 1 after Check_edit_Checked, 2 once TextBox_Rename_GotFocus
        /// has selected the whole title. TextBox_Rename_LostFocus schedules a commit only when it
        /// is above -1.
        /// </summary>
        int beditcheck = -1;
        /// <summary>
        /// Builds the dynamic children and loads this group's data. The whole body sits in a try
        /// with an empty catch, so an exception stops the build at that point without notice and
        /// later controls stay unbuilt.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // A value of 1 selects Fahrenheit labels; any other value shows Celsius. Each of
                // the three intervals has a CPU and a GPU unit label.
                if (DataCenter.CurrentDegree_Temp == 1)
                {
                    textbox_group_cputemp_unit1.Text = "°F";
                    textbox_group_gputemp_unit1.Text = "°F";
                    textbox_group_cputemp_unit2.Text = "°F";
                    textbox_group_gputemp_unit2.Text = "°F";
                    textbox_group_cputemp_unit3.Text = "°F";
                    textbox_group_gputemp_unit3.Text = "°F";
                }
                else
                {
                    textbox_group_cputemp_unit1.Text = "°C";
                    textbox_group_gputemp_unit1.Text = "°C";
                    textbox_group_cputemp_unit2.Text = "°C";
                    textbox_group_gputemp_unit2.Text = "°C";
                    textbox_group_cputemp_unit3.Text = "°C";
                    textbox_group_gputemp_unit3.Text = "°C";
                }

                // TryFindResource returns null if the key is missing, and string.Format prints
                // null as empty, giving just " 1".
                text_group_interval1.Text = (string.Format("{0} 1", TryFindResource("T_AC_Interval") as string));
                text_group_interval2.Text = (string.Format("{0} 2", TryFindResource("T_AC_Interval") as string));
                text_group_interval3.Text = (string.Format("{0} 3", TryFindResource("T_AC_Interval") as string));

                // Raised so that setting IsChecked in the second loop does not run the group
                // reassignment in Check_group_fan_Checked or the re-check in
                // Check_group_fan_Unchecked; lowered again after the curve boxes are built.
                DataCenter.bAuto = true;
                // Tag must be numeric text or Convert.ToUInt16 throws. This writes the shared
                // DataCenter.iGroup, so after several groups load it holds the last one loaded.
                DataCenter.iGroup = Convert.ToUInt16(Tag.ToString());
                textbox_Group_Title.Text = DataCenter.AI_Cooling.FanGroupTitle[DataCenter.iGroup];
                //新增Fan組fan checkbox
                for (int i = 0; i < 10; i++)
                {
                    // Fans 0–4 go on row 6 and fans 5–9 on row 8, in column (i mod 5) * 4; for
                    // example fan index 7 lands in column 8, row 8, with its label border in
                    // column 10.
                    CheckBox_Fan[i] = new CheckBox();
                    CheckBox_Fan[i].Width = 40;
                    CheckBox_Fan[i].Height = 40;
                    CheckBox_Fan[i].Style = TryFindResource("Style_AC_CheckBox_Content_40x40") as Style;
                    CheckBox_Fan[i].Checked += Check_group_fan_Checked;
                    CheckBox_Fan[i].Unchecked += Check_group_fan_Unchecked;
                    // Stored as a boxed int; the checked handler reads it back through ToString
                    // and Convert.ToUInt16.
                    CheckBox_Fan[i].Tag = i;
                    // Grid_2 is assumed to define at least 19 columns and 9 rows for these
                    // positions.
                    Grid.SetColumn(CheckBox_Fan[i], (i < 5 ? i : i - 5) * 4);
                    Grid.SetRow(CheckBox_Fan[i], i < 5 ? 6 : 8);
                    Grid_2.Children.Add(CheckBox_Fan[i]);
                    Border TempBorder = new Border();
                    TempBorder.Width = 136;
                    TempBorder.Height = 60;
                    TempBorder.VerticalAlignment = VerticalAlignment.Top;
                    TempBorder.HorizontalAlignment = HorizontalAlignment.Left;
                    TextBlock_Fan[i] = new TextBlock();
                    TextBlock_Fan[i].Style = TryFindResource("Style_AI_Cooling_Group_Content") as Style;
                    TextBlock_Fan[i].Text = string.Format("{0} {1}", TryFindResource("T_AC_Fan") as string, i + 1);
                    TempBorder.Child = TextBlock_Fan[i];
                    // Each label sits two columns to the right of its checkbox.
                    Grid.SetColumn(TempBorder, 2 + ((i < 5 ? i : i - 5) * 4));
                    Grid.SetRow(TempBorder, i < 5 ? 6 : 8);
                    Grid_2.Children.Add(TempBorder);

                }
                // Runs after every checkbox exists. A fan with SysFanCheck[i] other than 1 has
                // both checkbox and label collapsed, but its IsChecked is still loaded from
                // SysFanGroup.
                for (int i = 0; i < 10; i++)
                {
                    CheckBox_Fan[i].IsChecked = DataCenter.AI_Cooling.SysFanGroup[DataCenter.iGroup][i];
                    CheckBox_Fan[i].Visibility = DataCenter.AI_Cooling.SysFanCheck[i] == 1 ? Visibility.Visible : Visibility.Collapsed;
                    TextBlock_Fan[i].Visibility = DataCenter.AI_Cooling.SysFanCheck[i] == 1 ? Visibility.Visible : Visibility.Collapsed;
                }
                //新增fan curve textbox
                for (int i = 0; i < 12; i++)
                {
                    // The string Tag is what the switch in TextBox_LostFocus matches on, so it
                    // must stay the plain index text.
                    TextBox_FanCurve[i] = new TextBox();
                    TextBox_FanCurve[i].Tag = i.ToString();
                    TextBox_FanCurve[i].Width = 100;
                    TextBox_FanCurve[i].Height = 60;
                    TextBox_FanCurve[i].Padding = new Thickness(10, 0, 0, 0);
                    // With the digit-only key filter, three characters cap any typed value at 999
                    // before TextBox_LostFocus clamps it.
                    TextBox_FanCurve[i].MaxLength = 3;
                    TextBox_FanCurve[i].Style = TryFindResource("Style_GPU_TextBox_Common") as Style;
                    // Input is limited by three routes: keys are filtered here, right-button
                    // release is swallowed, and the Paste command is cancelled in
                    // TextBox_PreviewExecuted.
                    TextBox_FanCurve[i].PreviewKeyDown += TextBox_PreviewKeyDown;
                    TextBox_FanCurve[i].PreviewMouseLeftButtonDown += TextBox_PreviewMouseLeftButtonDown;
                    TextBox_FanCurve[i].PreviewMouseRightButtonUp += TextBox_PreviewMouseRightButtonUp;
                    TextBox_FanCurve[i].GotFocus += TextBox_GotFocus;
                    TextBox_FanCurve[i].LostFocus += TextBox_LostFocus;
                    // Every caret move or selection change repositions the drawn caret border
                    // through ChangeCaretPos.
                    TextBox_FanCurve[i].SelectionChanged += TextBox_SelectionChanged; ;
                    CommandManager.AddPreviewExecutedHandler(TextBox_FanCurve[i], TextBox_PreviewExecuted);
                    // Even slots go through integer C * 9 / 5 + 32, so 45 becomes 405 / 5 = 81,
                    // plus 32 = 113. Odd slots are shown as stored.
                    if (i % 2 == 0)
                    {
                        TextBox_FanCurve[i].Text = DataCenter.CurrentDegree_Temp == 1 ? (DataCenter.AI_Cooling.Array_Group_FanCurve[DataCenter.iGroup][i] * 9 / 5 + 32).ToString() : DataCenter.AI_Cooling.Array_Group_FanCurve[DataCenter.iGroup][i].ToString();
                    }
                    else
                    {
                        TextBox_FanCurve[i].Text = DataCenter.AI_Cooling.Array_Group_FanCurve[DataCenter.iGroup][i].ToString();
                    }

                    // Column map for i % 4: 0→4, 1→7, 2→12, 3→15. The row is 1 + (i / 4) * 2,
                    // giving rows 1, 3 and 5; e.g. i = 6 goes to column 12, row 3.
                    int j = 4;
                    switch (i % 4)
                    {
                        case 0:
                            j = 4;
                            break;
                        case 1:
                            j = 7;
                            break;
                        case 2:
                            j = 12;
                            break;
                        case 3:
                            j = 15;
                            break;
                    }

                    Grid.SetColumn(TextBox_FanCurve[i], j);
                    Grid.SetRow(TextBox_FanCurve[i], 1 + i / 4 * 2);

                    Grid_3.Children.Add(TextBox_FanCurve[i]);
                }
                // Lowered only on a successful build; programmatic checkbox changes after this
                // point reach the handlers as user changes.
                DataCenter.bAuto = false;

            }
            catch { }
        }
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }
        #region 限制TextBox只能輸入數半
        /// <summary>
        /// Any modifier key blocks the keystroke, which rules out shifted digits and Ctrl
        /// shortcuts. Beyond D0–D9 and NumPad0–NumPad9 only Back, Delete, Left, Right, Home and End
        /// pass; Tab, Enter and the rest are swallowed.
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!Keyboard.Modifiers.Equals(ModifierKeys.None))
            {
                e.Handled = true;
                return;
            }
            if (e.Key.Equals(Key.Decimal) || (e.Key.Equals(Key.OemPeriod)))
            {
                e.Handled = true;
            }
            if ((e.Key < Key.D0 || e.Key > Key.D9) && (e.Key < Key.NumPad0 || e.Key > Key.NumPad9))
            {
                if (!e.Key.Equals(Key.Back) && !e.Key.Equals(Key.Left) && !e.Key.Equals(Key.Right) && !e.Key.Equals(Key.Home) && !e.Key.Equals(Key.End) && !e.Key.Equals(Key.Delete))
                {
                    e.Handled = true;
                }
            }
        }
        /// <summary>
        /// Marks the right-button release handled so the text box itself does not receive it.
        /// </summary>
        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        /// <summary>
        /// Registered per curve box through CommandManager; cancelling Paste keeps pasted
        /// non-numeric text out of the value that TextBox_LostFocus hands to Convert.ToInt32.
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
        #endregion

        #region 群組/檔位控制
        /// <summary>
        /// Moves a fan into this group when the user checks it. The loop writes the same fan index
        /// in sibling controls 0 to 3: checked for this group and unchecked for the others; e.g.
        /// checking fan index 3 in group 2 unchecks it in groups 0, 1 and 3. Those writes re-enter
        /// both handlers on the siblings, which return at once because bAuto is true.
        /// uC_FanGroup_Contexts must hold four loaded controls here.
        /// </summary>
        private void Check_group_fan_Checked(object sender, RoutedEventArgs e)
        {
            if (DataCenter.bAuto == false)
            {
                DataCenter.bAuto = true;
                // Refreshes the shared current group from this control's Tag before it is used as
                // the loop's target.
                DataCenter.iGroup = Convert.ToUInt16(Tag.ToString());
                int ifantag = Convert.ToUInt16((sender as CheckBox).Tag.ToString());
                for (int i = 0; i < 4; i++)
                {
                    DataCenter.uC_FanGroup.uC_FanGroup_Contexts[i].CheckBox_Fan[ifantag].IsChecked = ((i == DataCenter.iGroup) ? true : false);
                }
                DataCenter.bAuto = false;
            }
        }

        /// <summary>
        /// A fan cannot be removed from a group directly: a user uncheck is reversed at once, so a
        /// fan only leaves a group when it is checked in another one.
        /// </summary>
        private void Check_group_fan_Unchecked(object sender, RoutedEventArgs e)
        {
            if (DataCenter.bAuto == false)
            {
                DataCenter.bAuto = true;
                (sender as CheckBox).IsChecked = true;
                DataCenter.bAuto = false;
            }
        }

        /// <summary>
        /// Opens the title for editing; beditcheck = 1 lets TextBox_Rename_GotFocus select the
        /// whole title on the focus that follows.
        /// </summary>
        private void Check_edit_Checked(object sender, RoutedEventArgs e)
        {
            beditcheck = 1;
            textbox_Group_Title.IsReadOnly = false;
            textbox_Group_Title.Focus();
            // Convert.ToInt32(Tag) accepts a numeric string or a boxed number, so this works with
            // either Tag form.
            DataCenter.AI_Cooling.bEditFanGroupTitle[Convert.ToInt32(Tag)] = true;
        }

        /// <summary>
        /// Commits a title edit. A blank title is replaced by the stored FanGroupTitle of
        /// DataCenter.iGroup; otherwise trailing characters are dropped one at a time until
        /// GetSizeF reports 180 or less. For example, if a 12-character title measures 200 and the
        /// 10-character prefix measures 178, lengths 11 and then 10 are tried before the loop
        /// breaks.
        /// </summary>
        private void Check_edit_Unchecked(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(textbox_Group_Title.Text))
            {
                textbox_Group_Title.Text = DataCenter.AI_Cooling.FanGroupTitle[DataCenter.iGroup];
            }
            else
            {
                string tempbuffer = textbox_Group_Title.Text;
                if (DataCenter.GetSizeF(tempbuffer) > 180)
                {
                    // The loop stops at i = 1, so at least one character remains even if that
                    // character alone still measures over 180.
                    for (int i = tempbuffer.Length - 1; i > 0; i = i - 1)
                    {
                        tempbuffer = tempbuffer.Substring(0, i);
                        if (DataCenter.GetSizeF(tempbuffer) <= 180)
                        {
                            break;
                        }
                    }
                    textbox_Group_Title.Text = tempbuffer;
                }
            }
            // Leaves edit mode: caret hidden, beditcheck back to -1 so a later LostFocus schedules
            // nothing, and the title read-only again.
            GetTextBoxFocus = false;
            beditcheck = -1;
            Border_Caret.Visibility = Visibility.Hidden;
            textbox_Group_Title.IsReadOnly = true;

        }

        #endregion


        /// <summary>
        /// Wired to every curve box in UserControl_Loaded; the caret border follows the box's
        /// current CaretIndex.
        /// </summary>
        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }
        //重新定位游标
        private void ChangeCaretPos(TextBox TextBoxBuffer, int CaretIndex = -1)
        {
            // Read-only boxes, such as the title outside edit mode, are skipped. A negative
            // CaretIndex argument means use the box's own CaretIndex.
            if (!TextBoxBuffer.IsReadOnly)
            {
                Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(CaretIndex < 0 ? TextBoxBuffer.CaretIndex : CaretIndex);

                // An infinite coordinate means no usable character rectangle, so the border is
                // left where it was.
                if (!Double.IsInfinity(Rect_Caret.X) && !Double.IsInfinity(Rect_Caret.Y))
                {
                    if (GetTextBoxFocus)
                    {
                        if (Border_Caret.Visibility != Visibility.Visible)
                        {
                            Border_Caret.Visibility = Visibility.Visible;
                        }
                    }

                    // The border is placed in Canvas_Main at box origin plus character offset,
                    // inset 4 px from the top and 8 px shorter; e.g. a 30 px rect at y = 10 in a
                    // box at (100, 50) gives height 22 and top margin 64.
                    Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), Canvas_Main);
                    Border_Caret.Height = Rect_Caret.Height - 8;
                    Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
                }
            }
        }

        /// <summary>
        /// Only flags focus; the caret border appears on the next selection change through
        /// ChangeCaretPos.
        /// </summary>
        internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }

        /// <summary>
        /// Validates and stores one curve value. (int)Tag is an unboxing cast, so this control's
        /// Tag must hold a boxed int here, while the other handlers parse Tag.ToString and accept
        /// either form.
        /// </summary>
        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            string tag = (sender as TextBox).Tag.ToString();
            string text = (sender as TextBox).Text;
            int igroup = (int)Tag;

            // Only "00" and "000" are normalised; other leading zeros such as "05" are parsed as
            // 5, and the box keeps "05" unless clamping rewrites it.
            if (text.Equals("00") || text.Equals("000"))
            {
                text = "0";
                (sender as TextBox).Text = text;
            }

            // Each slot k is clamped within its column: slots 0–3 at most slot k+4, slots 4–7
            // between k-4 and k+4, slots 8–11 at least k-4 and at most 100. A blank box gets its
            // stored value back, and even slots are converted from Fahrenheit first when
            // CurrentDegree_Temp is 1.
            switch (tag)
            {
                // In Fahrenheit, input below 32 stores 0 and shows 32. Otherwise the integer (F -
                // 32) * 5 / 9 is stored; 100 °F gives 340 / 9 = 37, while the box keeps "100", so
                // the next load shows 37 * 9 / 5 + 32 = 98.
                case "0":
                    if (string.IsNullOrWhiteSpace(text))
                    {
                        (sender as TextBox).Text = (DataCenter.CurrentDegree_Temp == 1 ? DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][0] * 9 / 5 + 32 : DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][0]).ToString();
                    }
                    else
                    {
                        if (DataCenter.CurrentDegree_Temp == 1)
                        {
                            if (Convert.ToInt32(text) < 32)
                            {
                                DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][0] = 0;
                                (sender as TextBox).Text = (DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][0] * 9 / 5 + 32).ToString();
                            }
                            else if ((Convert.ToInt32(text) - 32) * 5 / 9 <= DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][4])
                            {
                                DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][0] = (Convert.ToInt32(text) - 32) * 5 / 9;
                            }
                            else
                            {
                                DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][0] = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][4];
                                (sender as TextBox).Text = (DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][0] * 9 / 5 + 32).ToString();
                            }
                        }
                        else
                        {
                            // In Celsius only the upper neighbour, slot 4, bounds the value; the
                            // key filter already keeps it non-negative.
                            if (Convert.ToInt32(text) <= DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][4])
                            {
                                DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][0] = Convert.ToInt32(text);
                            }
                            else
                            {
                                DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][0] = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][4];
                                (sender as TextBox).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][0].ToString();
                            }
                        }
                    }
                    break;
                // Odd slot with no conversion; it is only capped by slot 5.
                case "1":
                    if (string.IsNullOrWhiteSpace(text))
                    {
                        (sender as TextBox).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][1].ToString();
                    }
                    else
                    {
                        if (Convert.ToInt32(text) <= DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][5])
                        {
                            DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][1] = Convert.ToInt32(text);
                        }
                        else
                        {
                            DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][1] = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][5];
                            (sender as TextBox).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][1].ToString();
                        }

                    }
                    break;
                // Same rules as slot 0, with slot 6 as the upper bound.
                case "2":
                    if (string.IsNullOrWhiteSpace(text))
                    {
                        (sender as TextBox).Text = (DataCenter.CurrentDegree_Temp == 1 ? DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][2] * 9 / 5 + 32 : DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][2]).ToString();
                    }
                    else
                    {
                        if (DataCenter.CurrentDegree_Temp == 1)
                        {
                            if (Convert.ToInt32(text) < 32)
                            {
                                DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][2] = 0;
                                (sender as TextBox).Text = (DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][2] * 9 / 5 + 32).ToString();
                            }
                            else if ((Convert.ToInt32(text) - 32) * 5 / 9 <= DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][6])
                            {
                                DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][2] = (Convert.ToInt32(text) - 32) * 5 / 9;
                            }
                            else
                            {
                                DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][2] = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][6];
                                (sender as TextBox).Text = (DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][2] * 9 / 5 + 32).ToString();
                            }
                        }
                        else
                        {
                            if (Convert.ToInt32(text) <= DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][6])
                            {
                                DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][2] = Convert.ToInt32(text);
                            }
                            else
                            {
                                DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][2] = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][6];
                                (sender as TextBox).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][2].ToString();
                            }
                        }
                    }
                    break;
                // Odd slot capped by slot 7, with no lower bound.
                case "3":
                    if (string.IsNullOrWhiteSpace(text))
                    {
                        (sender as TextBox).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][3].ToString();
                    }
                    else
                    {
                        if (Convert.ToInt32(text) <= DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][7])
                        {
                            DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][3] = Convert.ToInt32(text);
                        }
                        else
                        {
                            DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][3] = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][7];
                            (sender as TextBox).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][3].ToString();
                        }
                    }
                    break;
                // Bounded below by slot 0 and above by slot 8. In Fahrenheit, 50 gives 18 * 5 / 9
                // = 10; with slot 0 at 20 the stored value becomes 20 and the box shows 20 * 9 / 5
                // + 32 = 68.
                case "4":
                    if (string.IsNullOrWhiteSpace(text))
                    {
                        (sender as TextBox).Text = (DataCenter.CurrentDegree_Temp == 1 ? DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][4] * 9 / 5 + 32 : DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][4]).ToString();
                    }
                    else if (DataCenter.CurrentDegree_Temp == 1)
                    {
                        if ((Convert.ToInt32(text) - 32) * 5 / 9 >= DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][0] && (Convert.ToInt32(text) - 32) * 5 / 9 <= DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][8])
                        {
                            DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][4] = (Convert.ToInt32(text) - 32) * 5 / 9;
                        }
                        else
                        {
                            if ((Convert.ToInt32(text) - 32) * 5 / 9 < DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][0])
                            {
                                DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][4] = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][0];
                            }
                            else if ((Convert.ToInt32(text) - 32) * 5 / 9 > DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][8])
                            {
                                DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][4] = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][8];
                            }
                            (sender as TextBox).Text = (DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][4] * 9 / 5 + 32).ToString();
                        }
                    }
                    else
                    {
                        if (Convert.ToInt32(text) >= DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][0] && Convert.ToInt32(text) <= DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][8])
                        {
                            DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][4] = Convert.ToInt32(text);
                        }
                        else
                        {
                            if (Convert.ToInt32(text) < DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][0])
                            {
                                DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][4] = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][0];
                            }
                            else if (Convert.ToInt32(text) > DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][8])
                            {
                                DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][4] = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][8];
                            }
                            (sender as TextBox).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][4].ToString();
                        }
                    }
                    break;
                // Bounded by slot 1 below and slot 9 above; out-of-range input is replaced by the
                // bound it crossed and the box is rewritten.
                case "5":
                    if (string.IsNullOrWhiteSpace(text))
                    {
                        (sender as TextBox).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][5].ToString();
                    }
                    else
                    {
                        if (Convert.ToInt32(text) >= DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][1] && Convert.ToInt32(text) <= DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][9])
                        {
                            DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][5] = Convert.ToInt32(text);
                        }
                        else
                        {
                            if (Convert.ToInt32(text) < DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][1])
                            {
                                DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][5] = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][1];
                            }
                            else if (Convert.ToInt32(text) > DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][9])
                            {
                                DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][5] = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][9];
                            }
                            (sender as TextBox).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][5].ToString();
                        }
                    }
                    break;
                // Same rules as slot 4, with slot 2 as the lower bound and slot 10 as the upper.
                case "6":
                    if (string.IsNullOrWhiteSpace(text))
                    {
                        (sender as TextBox).Text = (DataCenter.CurrentDegree_Temp == 1 ? DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][6] * 9 / 5 + 32 : DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][6]).ToString();
                    }
                    else if (DataCenter.CurrentDegree_Temp == 1)
                    {
                        if ((Convert.ToInt32(text) - 32) * 5 / 9 >= DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][2] && (Convert.ToInt32(text) - 32) * 5 / 9 <= DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][10])
                        {
                            DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][6] = (Convert.ToInt32(text) - 32) * 5 / 9;
                        }
                        else
                        {
                            if ((Convert.ToInt32(text) - 32) * 5 / 9 < DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][2])
                            {
                                DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][6] = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][2];
                            }
                            else if ((Convert.ToInt32(text) - 32) * 5 / 9 > DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][10])
                            {
                                DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][6] = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][10];
                            }
                            (sender as TextBox).Text = (DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][6] * 9 / 5 + 32).ToString();
                        }
                    }
                    else
                    {
                        if (Convert.ToInt32(text) >= DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][2] && Convert.ToInt32(text) <= DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][10])
                        {
                            DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][6] = Convert.ToInt32(text);
                        }
                        else
                        {
                            if (Convert.ToInt32(text) < DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][2])
                            {
                                DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][6] = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][2];
                            }
                            else if (Convert.ToInt32(text) > DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][10])
                            {
                                DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][6] = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][10];
                            }
                            (sender as TextBox).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][6].ToString();
                        }
                    }
                    break;
                // Bounded by slot 3 below and slot 11 above, with no conversion.
                case "7":
                    if (string.IsNullOrWhiteSpace(text))
                    {
                        (sender as TextBox).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][7].ToString();
                    }
                    else
                    {
                        if (Convert.ToInt32(text) >= DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][3] && Convert.ToInt32(text) <= DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][11])
                        {
                            DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][7] = Convert.ToInt32(text);
                        }
                        else
                        {
                            if (Convert.ToInt32(text) < DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][3])
                            {
                                DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][7] = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][3];
                            }
                            else if (Convert.ToInt32(text) > DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][11])
                            {
                                DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][7] = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][11];
                            }
                            (sender as TextBox).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][7].ToString();
                        }
                    }
                    break;
                // Fixed ceiling of 100, tested as 212 on the raw Fahrenheit text, and floor of
                // slot 4. For example 210 °F gives 178 * 5 / 9 = 98, stored if slot 4 is not above
                // it.
                case "8":
                    if (string.IsNullOrWhiteSpace(text))
                    {
                        (sender as TextBox).Text = (DataCenter.CurrentDegree_Temp == 1 ? DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][8] * 9 / 5 + 32 : DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][8]).ToString();
                    }
                    else
                    {
                        if (DataCenter.CurrentDegree_Temp == 1)
                        {
                            // The 212 test runs on the typed value before conversion, so anything
                            // up to 212 is converted and compared against slot 4.
                            if (Convert.ToInt32(text) > 212)
                            {
                                DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][8] = 100;
                                (sender as TextBox).Text = (DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][8] * 9 / 5 + 32).ToString();
                            }
                            else if ((Convert.ToInt32(text) - 32) * 5 / 9 >= DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][4])
                            {
                                DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][8] = (Convert.ToInt32(text) - 32) * 5 / 9;
                            }
                            else
                            {
                                DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][8] = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][4];
                                (sender as TextBox).Text = (DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][8] * 9 / 5 + 32).ToString();
                            }
                        }
                        else
                        {
                            if (Convert.ToInt32(text) > 100)
                            {
                                DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][8] = 100;
                                (sender as TextBox).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][8].ToString();
                            }
                            else if (Convert.ToInt32(text) >= DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][4])
                            {
                                DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][8] = Convert.ToInt32(text);
                            }
                            else
                            {
                                DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][8] = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][4];
                                (sender as TextBox).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][8].ToString();
                            }
                        }

                    }
                    break;
                // Odd top-row slot: capped at 100 and raised to slot 5 when below it.
                case "9":
                    if (string.IsNullOrWhiteSpace(text))
                    {
                        (sender as TextBox).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][9].ToString();
                    }
                    else
                    {
                        if (Convert.ToInt32(text) > 100)
                        {
                            DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][9] = 100;
                            (sender as TextBox).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][9].ToString();
                        }
                        else if (Convert.ToInt32(text) >= DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][5])
                        {
                            DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][9] = Convert.ToInt32(text);
                        }
                        else
                        {
                            DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][9] = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][5];
                            (sender as TextBox).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][9].ToString();
                        }
                    }
                    break;
                // Same rules as slot 8, with slot 6 as the floor.
                case "10":
                    if (string.IsNullOrWhiteSpace(text))
                    {
                        (sender as TextBox).Text = (DataCenter.CurrentDegree_Temp == 1 ? DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][10] * 9 / 5 + 32 : DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][10]).ToString();
                    }
                    else
                    {
                        if (DataCenter.CurrentDegree_Temp == 1)
                        {
                            if (Convert.ToInt32(text) > 212)
                            {
                                DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][10] = 100;
                                (sender as TextBox).Text = (DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][10] * 9 / 5 + 32).ToString();
                            }
                            else if ((Convert.ToInt32(text) - 32) * 5 / 9 >= DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][6])
                            {
                                DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][10] = (Convert.ToInt32(text) - 32) * 5 / 9;
                            }
                            else
                            {
                                DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][10] = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][6];
                                (sender as TextBox).Text = (DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][10] * 9 / 5 + 32).ToString();
                            }
                        }
                        else
                        {
                            if (Convert.ToInt32(text) > 100)
                            {
                                DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][10] = 100;
                                (sender as TextBox).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][10].ToString();
                            }
                            else if (Convert.ToInt32(text) >= DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][6])
                            {
                                DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][10] = Convert.ToInt32(text);
                            }
                            else
                            {
                                DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][10] = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][6];
                                (sender as TextBox).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][10].ToString();
                            }
                        }

                    }
                    break;
                // Same as slot 9, with slot 7 as the floor.
                case "11":
                    if (string.IsNullOrWhiteSpace(text))
                    {
                        (sender as TextBox).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][11].ToString();
                    }
                    else
                    {
                        if (Convert.ToInt32(text) > 100)
                        {
                            DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][11] = 100;
                            (sender as TextBox).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][11].ToString();
                        }
                        else if (Convert.ToInt32(text) >= DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][7])
                        {
                            DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][11] = Convert.ToInt32(text);
                        }
                        else
                        {
                            DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][11] = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][7];
                            (sender as TextBox).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[igroup][11].ToString();
                        }
                    }
                    break;
            }

            // Clears focus for every tag, including tags the switch does not match.
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Points the shared DataCenter.iGroup at this control, so a title commit restores this
        /// group's stored title. The whole title is selected only on the first focus after
        /// Check_edit_Checked; moving beditcheck to 2 stops later focuses from reselecting it.
        /// </summary>
        internal void TextBox_Rename_GotFocus(object sender, RoutedEventArgs e)
        {
            DataCenter.iGroup = Convert.ToUInt16(Tag.ToString());
            GetTextBoxFocus = true;
            if (beditcheck == 1)
            {
                textbox_Group_Title.Select(0, textbox_Group_Title.Text.Length);
                ChangeCaretPos(textbox_Group_Title);
                beditcheck = 2;
            }
        }
        /// <summary>
        /// Defers the commit: LostFoucs waits 100 ms and then acts only if check_edit is still
        /// checked. If check_edit was unchecked in that time, Check_edit_Unchecked has already
        /// committed and the delayed block does nothing.
        /// </summary>
        private void TextBox_Rename_LostFocus(object sender, RoutedEventArgs e)
        {
            if (beditcheck > -1)
            {
                Thread_LostFoucs = new Thread(new ThreadStart(LostFoucs));
                Thread_LostFoucs.Start();
            }
        }
        /// <summary>
        /// F1–F24 are swallowed. Enter runs the same blank-restore and 180-width trim as
        /// Check_edit_Unchecked, then unchecks check_edit, which raises Check_edit_Unchecked once
        /// more on the already trimmed title.
        /// </summary>
        internal void TextBox_Rename_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key >= Key.F1 && e.Key <= Key.F24)
            {
                e.Handled = true;
            }
            if (e.Key == Key.Return)
            {
                if (string.IsNullOrWhiteSpace(textbox_Group_Title.Text))
                {
                    textbox_Group_Title.Text = DataCenter.AI_Cooling.FanGroupTitle[DataCenter.iGroup];
                }
                else
                {
                    string tempbuffer = textbox_Group_Title.Text;
                    if (DataCenter.GetSizeF(tempbuffer) > 180)
                    {
                        for (int i = tempbuffer.Length - 1; i > 0; i = i - 1)
                        {
                            tempbuffer = tempbuffer.Substring(0, i);
                            if (DataCenter.GetSizeF(tempbuffer) <= 180)
                            {
                                break;
                            }
                        }
                        textbox_Group_Title.Text = tempbuffer;
                    }
                }
                GetTextBoxFocus = false;
                beditcheck = -1;
                textbox_Group_Title.IsReadOnly = true;
                Border_Caret.Visibility = Visibility.Hidden;
                check_edit.IsChecked = false;
            }
        }

        /// <summary>
        /// Cancels Paste, Copy and Cut, unlike TextBox_PreviewExecuted, which cancels Paste only.
        /// </summary>
        internal void TextBox_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e)
        {

            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut)
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Runs on the worker thread started by TextBox_Rename_LostFocus. Only the 100 ms sleep
        /// happens there; every control access is queued to the UI thread through
        /// Dispatcher.BeginInvoke.
        /// </summary>
        private void LostFoucs()
        {
            Thread.Sleep(100);
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Checked at dispatch time, not at focus loss, so a commit already made through
                // Enter or the edit checkbox is not repeated.
                if (check_edit.IsChecked == true)
                {
                    if (string.IsNullOrWhiteSpace(textbox_Group_Title.Text))
                    {
                        textbox_Group_Title.Text = DataCenter.AI_Cooling.FanGroupTitle[DataCenter.iGroup];
                    }
                    else
                    {
                        string tempbuffer = textbox_Group_Title.Text;
                        if (DataCenter.GetSizeF(tempbuffer) > 180)
                        {
                            for (int i = tempbuffer.Length - 1; i > 0; i = i - 1)
                            {
                                tempbuffer = tempbuffer.Substring(0, i);
                                if (DataCenter.GetSizeF(tempbuffer) <= 180)
                                {
                                    break;
                                }
                            }
                            textbox_Group_Title.Text = tempbuffer;
                        }
                    }
                    GetTextBoxFocus = false;
                    beditcheck = -1;
                    Border_Caret.Visibility = Visibility.Hidden;
                    textbox_Group_Title.IsReadOnly = true;
                    // Unchecking here raises Check_edit_Unchecked, which repeats the trim on the
                    // committed title and hides the caret again.
                    check_edit.IsChecked = false;
                }
            }));
        }
    }
}
