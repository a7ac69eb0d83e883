/*
 * Builds and runs the editing panel for one fan group, whose index comes from the control's Tag.
 * On load it fills the fan check boxes and the twelve curve text boxes from DataCenter.AI_Cooling
 * and places them in Grid_2 and Grid_3. Checking a fan here unchecks the same fan in the other
 * group panels reached through DataCenter.uC_FanGroup, and DataCenter.bAuto is raised around the
 * fan check box changes made by code so the check handlers skip their own logic. Curve values
 * accept digits only, are clamped against neighbouring points when a box loses focus, and are
 * written back to Array_Group_FanCurve. A drawn Border_Caret on Canvas_Main follows the caret of
 * the focused editable box, and title editing moves through states kept in beditcheck, from the
 * edit check box through focus and back to read-only.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;

namespace RENNEZO_Cooling
{
   public partial class UC_FanGroup_Context : System.Windows.Controls.UserControl
   {
      /// <summary>
      /// One check box per fan slot, created in UserControl_Loaded. It is public so that
      /// Check_group_fan_Checked in another group panel can set the same fan index here.
      /// </summary>
      public CheckBox[] CheckBox_Fan = new CheckBox[10];
      /// <summary>
      /// Label for each fan, paired by index with CheckBox_Fan and shown or collapsed together with
      /// it.
      /// </summary>
      public TextBlock[] TextBlock_Fan = new TextBlock[10];
      /// <summary>
      /// Twelve curve points laid out in three rows of four. Index k sits in row k / 4 and column
      /// slot k % 4, and its Tag holds k as a string, which TextBox_LostFocus switches on.
      /// </summary>
      public TextBox[] TextBox_FanCurve = new TextBox[12];

      /// <summary>
      /// Holds the most recent worker started by TextBox_Rename_LostFocus. Each focus loss during
      /// editing replaces it with a new thread.
      /// </summary>
      private Thread Thread_LostFoucs;
      /// <summary>
      /// Scratch value for ChangeCaretPos: the caret rectangle inside the text box, in the box's
      /// own coordinates.
      /// </summary>
      private Rect Rect_Caret = new Rect();
      /// <summary>
      /// Scratch value for ChangeCaretPos: the text box origin translated into Canvas_Main
      /// coordinates.
      /// </summary>
      private Point Point_Caret = new Point();
      /// <summary>
      /// Set on focus and cleared on focus loss or when title editing ends. ChangeCaretPos only
      /// makes Border_Caret visible while this is true, though it still moves the caret when it is
      /// false.
      /// </summary>
      private bool GetTextBoxFocus = false;
      /// <summary>
      /// Title edit state: -1 means not editing, 1 means edit was just switched on and focus is
      /// awaited, and 2 means focus arrived and the text was selected. TextBox_Rename_LostFocus
      /// acts on any value above -1.
      /// </summary>
      private Int32 beditcheck = -1;

      public UC_FanGroup_Context()
      {
         this.InitializeComponent();
      }

      /// <summary>
      /// Builds the panel from shared data in a set order: unit labels, interval labels, group
      /// index and title, fan check boxes, their state, then the curve boxes. Every step runs
      /// inside one try, so an exception ends the rest of the build silently.
      /// </summary>
      private void UserControl_Loaded(object sender, RoutedEventArgs e)
      {
         try
         {

            // A value of 1 selects °F labels, and any other value selects °C. The same test
            // decides below whether the even curve indices are shown through DataCenter.CToF.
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

            // Each interval label is the localized "T_AC_Interval" resource followed by its row
            // number, 1 to 3.
            text_group_interval1.Text = string.Format("{0} 1", TryFindResource("T_AC_Interval") as String);
            text_group_interval2.Text = string.Format("{0} 2", TryFindResource("T_AC_Interval") as String);
            text_group_interval3.Text = string.Format("{0} 3", TryFindResource("T_AC_Interval") as String);
            // Raised so that the IsChecked assignments in the second loop do not trigger the group
            // exchange in Check_group_fan_Checked. It is lowered again after the curve boxes are
            // built.
            DataCenter.bAuto = true;
            // Tag goes through ToString before conversion, so either a string or a number in Tag
            // works. The result is written to the shared DataCenter.iGroup, which the
            // title-restore code reads later.
            DataCenter.iGroup = Convert.ToUInt16((this.Tag).ToString());
            textbox_Group_Title.Text = DataCenter.AI_Cooling.FanGroupTitle[DataCenter.iGroup];


            // Places fans 0–4 in grid row 6 and fans 5–9 in row 8, at columns 0, 4, 8, 12 and 16,
            // with each label two columns to the right. For example, fan index 7 gets its check
            // box at column 4 × (7 − 5) = 8 in row 8, and its label border at column 10.
            for (int i = 0; i < 10; i++)
            {
               CheckBox_Fan[i] = new CheckBox();
               CheckBox_Fan[i].Width = 40;
               CheckBox_Fan[i].Height = 40;
               CheckBox_Fan[i].SetResourceReference(FrameworkElement.StyleProperty, "Style_AC_CheckBox_Content_40x40");
               CheckBox_Fan[i].Checked += Check_group_fan_Checked;
               CheckBox_Fan[i].Unchecked += Check_group_fan_Unchecked;
               // The Tag holds the fan index that Check_group_fan_Checked uses to find the same
               // fan in the other group panels.
               CheckBox_Fan[i].Tag = i;
               // The automation name uses the zero-based i, while the visible label text uses i +
               // 1.
               AutomationProperties.SetName(CheckBox_Fan[i], string.Format("Fan {0} check box", i));
               Grid.SetColumn(CheckBox_Fan[i], 4 * (i < 5 ? i : (i - 5)));
               Grid.SetRow(CheckBox_Fan[i], (i < 5 ? 6 : 8));
               Grid_2.Children.Add(CheckBox_Fan[i]);

               Border bor = new Border();
               bor.Width = 136;
               bor.Height = 60;
               bor.VerticalAlignment = VerticalAlignment.Top;
               bor.HorizontalAlignment = HorizontalAlignment.Left;
               TextBlock_Fan[i] = new TextBlock();
               TextBlock_Fan[i].SetResourceReference(FrameworkElement.StyleProperty, "Style_AI_Cooling_Group_Content");
               TextBlock_Fan[i].Text = string.Format("{0} {1}", TryFindResource("T_AC_Fan") as string, i + 1);
               bor.Child = TextBlock_Fan[i];

               Grid.SetColumn(bor, 2 + 4 * (i < 5 ? i : (i - 5)));
               Grid.SetRow(bor, (i < 5 ? 6 : 8));
               Grid_2.Children.Add(bor);

            }


            // Runs after all ten boxes exist. A fan whose SysFanCheck entry is not 1 has both its
            // box and its label collapsed, but its checked state is still loaded from SysFanGroup.
            for (int i = 0; i < 10; i++)
            {
               CheckBox_Fan[i].IsChecked = DataCenter.AI_Cooling.SysFanGroup[DataCenter.iGroup][i];
               CheckBox_Fan[i].Visibility = DataCenter.AI_Cooling.SysFanCheck[i] == 1 ? Visibility.Visible : Visibility.Collapsed;
               TextBlock_Fan[i].Visibility = DataCenter.AI_Cooling.SysFanCheck[i] == 1 ? Visibility.Visible : Visibility.Collapsed;
            }

            // Each box gets identical styling and handlers. MaxLength 3, together with the
            // digit-only key filter, limits entries to at most 999 before TextBox_LostFocus clamps
            // them.
            for (int i = 0; i < 12; i++)
            {
               TextBox_FanCurve[i] = new TextBox();
               TextBox_FanCurve[i].Tag = i.ToString();
               TextBox_FanCurve[i].Width = 100;
               TextBox_FanCurve[i].Height = 60;
               TextBox_FanCurve[i].Padding = new Thickness(10, 0, 0, 0);
               TextBox_FanCurve[i].MaxLength = 3;
               TextBox_FanCurve[i].SetResourceReference(FrameworkElement.StyleProperty, "Style_GPU_TextBox_Common2");
               TextBox_FanCurve[i].PreviewKeyDown += TextBox_PreviewKeyDown;
               TextBox_FanCurve[i].PreviewMouseLeftButtonDown += TextBox_PreviewMouseLeftButtonDown;
               TextBox_FanCurve[i].PreviewMouseRightButtonUp += TextBox_PreviewMouseRightButtonUp;
               TextBox_FanCurve[i].GotFocus += TextBox_GotFocus;
               TextBox_FanCurve[i].LostFocus += TextBox_LostFocus;
               TextBox_FanCurve[i].SelectionChanged += TextBox_SelectionChanged;
               // A Paste command routed to the box is cancelled in TextBox_PreviewExecuted,
               // whatever raised it, which the key filter alone would not catch.
               CommandManager.AddPreviewExecutedHandler(TextBox_FanCurve[i], TextBox_PreviewExecuted);

               // In °F mode the even indices are shown through CToF, and in any mode the odd
               // indices are shown as stored. TextBox_LostFocus follows the same split when it
               // reads text back.
               if (i % 2 == 0)
               {
                  TextBox_FanCurve[i].Text = (DataCenter.CurrentDegree_Temp == 1 ? DataCenter.CToF(DataCenter.AI_Cooling.Array_Group_FanCurve[DataCenter.iGroup][i]) : DataCenter.AI_Cooling.Array_Group_FanCurve[DataCenter.iGroup][i]).ToString();
               }
               else
               {
                  TextBox_FanCurve[i].Text = DataCenter.AI_Cooling.Array_Group_FanCurve[DataCenter.iGroup][i].ToString();
               }

               Int32 temp_int;
               // Maps the slot within a row to a grid column: 0→4, 1→7, 2→12, 3→15. For example, i
               // = 6 gives 6 % 4 = 2, so column 12, and row 1 + (6 / 4) × 2 = 3.
               switch (i % 4)
               {
                  case 0:
                     temp_int = 4;
                     break;
                  case 1:
                     temp_int = 7;
                     break;
                  case 2:
                     temp_int = 12;
                     break;
                  case 3:
                     temp_int = 15;
                     break;
                  default:
                     temp_int = 4;
                     break;
               }
               Grid.SetColumn(TextBox_FanCurve[i], temp_int);
               Grid.SetRow(TextBox_FanCurve[i], 1 + (i / 4) * 2);
               Grid_3.Children.Add(TextBox_FanCurve[i]);
            }
            // Lowered only when the whole build finishes. After this, check changes made by the
            // user run the group logic again.
            DataCenter.bAuto = false;
         }
         catch
         { }
      }

      private void UserControl_Unloaded(object sender, RoutedEventArgs e)
      {
      }

      /// <summary>
      /// Key filter for the curve boxes. Any key pressed with a modifier is swallowed, so
      /// Shift+digit symbols and Ctrl shortcuts never reach the box.
      /// </summary>
      private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
      {
         if (!Keyboard.Modifiers.Equals(ModifierKeys.None))
         {
            e.Handled = true;
         }
         else
         {
            // Decimal and period keys are also outside the allowed list below, so this test gives
            // the same outcome that list already does.
            if (e.Key.Equals(Key.Decimal) || e.Key.Equals(Key.OemPeriod))
            {
               e.Handled = true;
            }
            // Only top-row digits, keypad digits, Back, Delete, Left, Right, Home and End get
            // through. Tab, Enter, Up and Down are swallowed as well, so the text can only ever
            // hold digits.
            if (!((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) || e.Key.Equals(Key.Back) || e.Key.Equals(Key.Left) || e.Key.Equals(Key.Right) || e.Key.Equals(Key.Home) || e.Key.Equals(Key.End) || e.Key.Equals(Key.Delete)))
            {
               e.Handled = true;
            }
         }
      }

      /// <summary>
      /// Marks the right-button release as handled so the curve box does not process it further.
      /// </summary>
      private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
      {
         e.Handled = true;
      }

      /// <summary>
      /// Cancels only Paste here, while copy and cut stay allowed in the curve boxes. The title box
      /// uses TextBox_PreviewExecuted_CtrlV, which blocks all three.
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
      /// Makes a fan belong to the group of this panel only. The check box state is changed in
      /// every panel, but this handler does not itself write SysFanGroup.
      /// </summary>
      private void Check_group_fan_Checked(object sender, RoutedEventArgs e)
      {
         // The guard skips the change when code made it, including the loop below. Without it, the
         // loop's IsChecked writes would re-enter this handler and the Unchecked handler in every
         // other panel.
         if (!DataCenter.bAuto)
         {
            DataCenter.bAuto = true;
            DataCenter.iGroup = Convert.ToUInt16((this.Tag).ToString());
            // The fan index comes from the sender's Tag, which UserControl_Loaded set to its loop
            // index.
            Int32 check_number = Convert.ToUInt16((((CheckBox)sender).Tag).ToString());

            // Sets the same fan in all four group panels, true only where the panel index equals
            // this group. For example, checking fan 3 in group 2 clears CheckBox_Fan[3] in panels
            // 0, 1 and 3. This needs all four contexts loaded, or indexing their CheckBox_Fan
            // fails.
            for (int i = 0; i < 4; i++)
            {
               DataCenter.uC_FanGroup.uC_FanGroup_Contexts[i].CheckBox_Fan[check_number].IsChecked = i == DataCenter.iGroup;
            }
            DataCenter.bAuto = false;
         }
      }

      /// <summary>
      /// A direct uncheck by the user is turned back into checked, so a fan can only leave a group
      /// by being checked in another group. Unchecks made while bAuto is raised are left alone.
      /// </summary>
      private void Check_group_fan_Unchecked(object sender, RoutedEventArgs e)
      {
         if (!DataCenter.bAuto)
         {
            DataCenter.bAuto = true;
            ((CheckBox)sender).IsChecked = true;
            DataCenter.bAuto = false;
         }
      }

      /// <summary>
      /// Starts title editing. State 1 tells TextBox_Rename_GotFocus to select the whole title on
      /// the focus that Focus() is about to deliver.
      /// </summary>
      private void Check_edit_Checked(object sender, RoutedEventArgs e)
      {
         beditcheck = 1;
         textbox_Group_Title.IsReadOnly = false;
         textbox_Group_Title.Focus();
         // The flag is indexed by this panel's Tag directly, not by the shared DataCenter.iGroup.
         DataCenter.AI_Cooling.bEditFanGroupTitle[Convert.ToInt32(this.Tag)] = true;
      }

      /// <summary>
      /// Ends title editing. A blank title is restored from FanGroupTitle at the shared
      /// DataCenter.iGroup, and any other typed text stays in the box as it is.
      /// </summary>
      private void Check_edit_Unchecked(object sender, RoutedEventArgs e)
      {
         if (string.IsNullOrWhiteSpace(textbox_Group_Title.Text))
         {
            textbox_Group_Title.Text = DataCenter.AI_Cooling.FanGroupTitle[DataCenter.iGroup];
         }
         GetTextBoxFocus = false;
         beditcheck = -1;
         Border_Caret.Visibility = Visibility.Collapsed;
         textbox_Group_Title.IsReadOnly = true;
      }

      /// <summary>
      /// Keeps the drawn caret in step with each caret or selection move, in the curve boxes and in
      /// any box whose XAML wires this handler.
      /// </summary>
      internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
      {
         ChangeCaretPos(sender as TextBox);
      }

      /// <summary>
      /// Positions Border_Caret over the caret of an editable box. Read-only boxes are ignored, so
      /// the title box only moves the caret while editing. A negative CaretIndex means the box's
      /// current caret index is used.
      /// </summary>
      private void ChangeCaretPos(TextBox TextBoxBuffer, Int32 CaretIndex = -1)
      {
         if (!TextBoxBuffer.IsReadOnly)
         {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(CaretIndex < 0 ? TextBoxBuffer.CaretIndex : CaretIndex);
            // A rectangle with an infinite X or Y, as Rect.Empty has, gives no usable position, so
            // the caret is left where it was.
            if (!(Double.IsInfinity(Rect_Caret.X) || Double.IsInfinity(Rect_Caret.Y)))
            {
               if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible)
               {
                  Border_Caret.Visibility = Visibility.Visible;
               }
               // Worked example: a box whose origin is at (100, 50) on Canvas_Main, with a caret
               // rectangle X = 30, Y = 2, Height = 40, gives a caret margin of (130, 56) and a
               // height of 32. The caret is inset by 4 at both top and bottom.
               Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), Canvas_Main);
               Border_Caret.Height = Rect_Caret.Height - 8;
               Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
         }
      }

      /// <summary>
      /// Allows ChangeCaretPos to show the caret on the next selection change in this box.
      /// </summary>
      internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
      {
         GetTextBoxFocus = true;
      }

      /// <summary>
      /// Checks one curve point and writes it back when its box loses focus, using the box's Tag as
      /// the point index k. Each point is kept between point k − 4 above it and point k + 4 below
      /// it, so each of the four columns stays non-decreasing down its three rows. The last row is
      /// capped at 100 stored. Blank text restores the stored value and leaves the array unchanged.
      /// The caret is hidden at the end.
      /// </summary>
      internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
      {
         string curve_tag = ((TextBox)sender).Tag.ToString();
         string curve_txt = ((TextBox)sender).Text;
         // This unboxing cast needs Tag to hold a boxed Int32.
         Int32 group_index = (Int32)this.Tag;
         // Multi-zero entries collapse to "0" in the box. Other leading zeros, such as "05", stay
         // in the text, though Convert.ToInt32 reads them as 5.
         if (curve_txt.Equals("00") || curve_txt.Equals("000"))
         {
            curve_txt = "0";
            ((TextBox)sender).Text = curve_txt;
         }

         switch (curve_tag)
         {
            // Point 0 has only an upper bound, point 4. In °F mode, text below 32 stores 0 and the
            // box is refilled through CToF.
            case "0":
               if (string.IsNullOrWhiteSpace(curve_txt))
               {
                  ((TextBox)sender).Text = (DataCenter.CurrentDegree_Temp == 1 ? DataCenter.CToF(DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][0]) : DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][0]).ToString();
               }
               else
               {
                  if (DataCenter.CurrentDegree_Temp == 1)
                  {
                     if (Convert.ToInt32(curve_txt) < 32)
                     {
                        DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][0] = 0;
                        ((TextBox)sender).Text = DataCenter.CToF(DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][0]).ToString();
                     }
                     else
                     {
                        // In °F mode the typed number passes through FToC before it is compared,
                        // so the array holds values in the scale FToC returns.
                        if (DataCenter.FToC(Convert.ToInt32(curve_txt)) <= DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][4])
                        {
                           DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][0] = DataCenter.FToC(Convert.ToInt32(curve_txt));
                        }
                        else
                        {
                           // Clamp example: if point 4 is stored as 60 and the value reached here
                           // is 75, point 0 becomes 60 and the box is rewritten to show it.
                           DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][0] = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][4];
                           ((TextBox)sender).Text = DataCenter.CToF(DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][0]).ToString();
                        }
                     }
                  }
                  else
                  {
                     if (Convert.ToInt32(curve_txt) <= DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][4])
                     {
                        DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][0] = Convert.ToInt32(curve_txt);
                     }
                     else
                     {
                        DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][0] = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][4];
                        ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][0].ToString();
                     }
                  }
               }
               break;
            // Odd indices are never converted. Point 1 is capped by point 5 and has no lower
            // clamp.
            case "1":
               if (string.IsNullOrWhiteSpace(curve_txt))
               {
                  ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][1].ToString();
               }
               else
               {
                  if (Convert.ToInt32(curve_txt) <= DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][5])
                  {
                     DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][1] = Convert.ToInt32(curve_txt);
                  }
                  else
                  {
                     DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][1] = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][5];
                     ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][1].ToString();
                  }
               }
               break;
            // Same rules as point 0, but capped by point 6 and with the even-index conversion in
            // °F mode.
            case "2":
               if (string.IsNullOrWhiteSpace(curve_txt))
               {
                  ((TextBox)sender).Text = (DataCenter.CurrentDegree_Temp == 1 ? DataCenter.CToF(DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][2]) : DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][2]).ToString();
               }
               else
               {
                  if (DataCenter.CurrentDegree_Temp == 1)
                  {
                     if (Convert.ToInt32(curve_txt) < 32)
                     {
                        DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][2] = 0;
                        ((TextBox)sender).Text = DataCenter.CToF(DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][2]).ToString();
                     }
                     else
                     {
                        if (DataCenter.FToC(Convert.ToInt32(curve_txt)) <= DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][6])
                        {
                           DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][2] = DataCenter.FToC(Convert.ToInt32(curve_txt));
                        }
                        else
                        {
                           DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][2] = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][6];
                           ((TextBox)sender).Text = DataCenter.CToF(DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][2]).ToString();
                        }
                     }
                  }
                  else
                  {
                     if (Convert.ToInt32(curve_txt) <= DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][6])
                     {
                        DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][2] = Convert.ToInt32(curve_txt);
                     }
                     else
                     {
                        DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][2] = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][6];
                        ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][2].ToString();
                     }
                  }
               }
               break;
            // Same rules as point 1, capped by point 7.
            case "3":
               if (string.IsNullOrWhiteSpace(curve_txt))
               {
                  ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][3].ToString();
               }
               else
               {
                  if (Convert.ToInt32(curve_txt) <= DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][7])
                  {
                     DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][3] = Convert.ToInt32(curve_txt);
                  }
                  else
                  {
                     DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][3] = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][7];
                     ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][3].ToString();
                  }
               }
               break;
            // Point 4 sits between point 0 and point 8. Example in °C mode with point 0 = 40 and
            // point 8 = 80: typing 90 stores 80 and rewrites the box, and typing 000 becomes 0,
            // then 40.
            case "4":
               if (string.IsNullOrWhiteSpace(curve_txt))
               {
                  ((TextBox)sender).Text = (DataCenter.CurrentDegree_Temp == 1 ? DataCenter.CToF(DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][4]) : DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][4]).ToString();
               }
               else
               {
                  if (DataCenter.CurrentDegree_Temp == 1)
                  {
                     if (DataCenter.FToC(Convert.ToInt32(curve_txt)) >= DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][0]
                         && DataCenter.FToC(Convert.ToInt32(curve_txt)) <= DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][8])
                     {
                        DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][4] = DataCenter.FToC(Convert.ToInt32(curve_txt));
                     }
                     else
                     {
                        // Only one side can be exceeded, since point 0 is not above point 8 while
                        // the column stays ordered. The box is rewritten in either clamped case.
                        if (DataCenter.FToC(Convert.ToInt32(curve_txt)) < DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][0])
                        {
                           DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][4] = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][0];
                        }
                        else if (DataCenter.FToC(Convert.ToInt32(curve_txt)) > DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][8])
                        {
                           DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][4] = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][8];
                        }
                        ((TextBox)sender).Text = DataCenter.CToF(DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][4]).ToString();
                     }
                  }
                  else
                  {
                     if (Convert.ToInt32(curve_txt) >= DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][0]
                         && Convert.ToInt32(curve_txt) <= DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][8])
                     {
                        DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][4] = Convert.ToInt32(curve_txt);
                     }
                     else
                     {
                        if (Convert.ToInt32(curve_txt) < DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][0])
                        {
                           DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][4] = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][0];
                        }
                        else if (Convert.ToInt32(curve_txt) > DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][8])
                        {
                           DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][4] = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][8];
                        }
                        ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][4].ToString();
                     }
                  }
               }
               break;
            // Point 5 sits between point 1 and point 9, with no unit conversion.
            case "5":
               if (string.IsNullOrWhiteSpace(curve_txt))
               {
                  ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][5].ToString();
               }
               else
               {
                  if (Convert.ToInt32(curve_txt) >= DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][1]
                      && Convert.ToInt32(curve_txt) <= DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][9])
                  {
                     DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][5] = Convert.ToInt32(curve_txt);
                  }
                  else
                  {
                     if (Convert.ToInt32(curve_txt) < DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][1])
                     {
                        DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][5] = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][1];
                     }
                     else if (Convert.ToInt32(curve_txt) > DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][9])
                     {
                        DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][5] = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][9];
                     }
                     ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][5].ToString();
                  }
               }
               break;
            // Point 6 sits between point 2 and point 10, converted through FToC and CToF in °F
            // mode exactly as point 4 is.
            case "6":
               if (string.IsNullOrWhiteSpace(curve_txt))
               {
                  ((TextBox)sender).Text = (DataCenter.CurrentDegree_Temp == 1 ? DataCenter.CToF(DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][6]) : DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][6]).ToString();
               }
               else
               {
                  if (DataCenter.CurrentDegree_Temp == 1)
                  {
                     if (DataCenter.FToC(Convert.ToInt32(curve_txt)) >= DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][2]
                         && DataCenter.FToC(Convert.ToInt32(curve_txt)) <= DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][10])
                     {
                        DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][6] = DataCenter.FToC(Convert.ToInt32(curve_txt));
                     }
                     else
                     {
                        if (DataCenter.FToC(Convert.ToInt32(curve_txt)) < DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][2])
                        {
                           DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][6] = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][2];
                        }
                        else if (DataCenter.FToC(Convert.ToInt32(curve_txt)) > DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][10])
                        {
                           DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][6] = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][10];
                        }
                        ((TextBox)sender).Text = DataCenter.CToF(DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][6]).ToString();
                     }
                  }
                  else
                  {
                     if (Convert.ToInt32(curve_txt) >= DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][2]
                         && Convert.ToInt32(curve_txt) <= DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][10])
                     {
                        DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][6] = Convert.ToInt32(curve_txt);
                     }
                     else
                     {
                        if (Convert.ToInt32(curve_txt) < DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][2])
                        {
                           DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][6] = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][2];
                        }
                        else if (Convert.ToInt32(curve_txt) > DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][10])
                        {
                           DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][6] = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][10];
                        }
                        ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][6].ToString();
                     }
                  }
               }
               break;
            // Point 7 sits between point 3 and point 11, with no unit conversion.
            case "7":
               if (string.IsNullOrWhiteSpace(curve_txt))
               {
                  ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][7].ToString();
               }
               else
               {
                  if (Convert.ToInt32(curve_txt) >= DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][3]
                      && Convert.ToInt32(curve_txt) <= DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][11])
                  {
                     DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][7] = Convert.ToInt32(curve_txt);
                  }
                  else
                  {
                     if (Convert.ToInt32(curve_txt) < DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][3])
                     {
                        DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][7] = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][3];
                     }
                     else if (Convert.ToInt32(curve_txt) > DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][11])
                     {
                        DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][7] = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][11];
                     }
                     ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][7].ToString();
                  }
               }
               break;
            // Point 8 has a fixed cap of 100 stored and a lower bound of point 4.
            case "8":
               if (string.IsNullOrWhiteSpace(curve_txt))
               {
                  ((TextBox)sender).Text = (DataCenter.CurrentDegree_Temp == 1 ? DataCenter.CToF(DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][8]) : DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][8]).ToString();
               }
               else
               {
                  if (DataCenter.CurrentDegree_Temp == 1)
                  {
                     // In °F mode the cap is tested on the typed number, so text above 212 stores
                     // 100 and the box is refilled with CToF(100).
                     if (Convert.ToInt32(curve_txt) > 212)
                     {
                        DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][8] = 100;
                        ((TextBox)sender).Text = DataCenter.CToF(DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][8]).ToString();
                     }
                     else
                     {
                        if (DataCenter.FToC(Convert.ToInt32(curve_txt)) >= DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][4])
                        {
                           DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][8] = DataCenter.FToC(Convert.ToInt32(curve_txt));
                        }
                        else
                        {
                           DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][8] = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][4];
                           ((TextBox)sender).Text = DataCenter.CToF(DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][8]).ToString();
                        }
                     }
                  }
                  else
                  {
                     // In °C mode the typed number is compared with 100 directly.
                     if (Convert.ToInt32(curve_txt) > 100)
                     {
                        DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][8] = 100;
                        ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][8].ToString();
                     }
                     else
                     {
                        if (Convert.ToInt32(curve_txt) >= DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][4])
                        {
                           DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][8] = Convert.ToInt32(curve_txt);
                        }
                        else
                        {
                           DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][8] = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][4];
                           ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][8].ToString();
                        }
                     }
                  }
               }
               break;
            // Point 9 has a fixed cap of 100 and a lower bound of point 5, with no unit
            // conversion.
            case "9":
               if (string.IsNullOrWhiteSpace(curve_txt))
               {
                  ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][9].ToString();
               }
               else
               {
                  if (Convert.ToInt32(curve_txt) > 100)
                  {
                     DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][9] = 100;
                     ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][9].ToString();
                  }
                  else
                  {
                     if (Convert.ToInt32(curve_txt) >= DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][5])
                     {
                        DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][9] = Convert.ToInt32(curve_txt);
                     }
                     else
                     {
                        DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][9] = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][5];
                        ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][9].ToString();
                     }
                  }
               }
               break;
            // Point 10 follows the same rules as point 8, with point 6 as its lower bound.
            case "10":
               if (string.IsNullOrWhiteSpace(curve_txt))
               {
                  ((TextBox)sender).Text = (DataCenter.CurrentDegree_Temp == 1 ? DataCenter.CToF(DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][10]) : DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][10]).ToString();
               }
               else
               {
                  if (DataCenter.CurrentDegree_Temp == 1)
                  {
                     if (Convert.ToInt32(curve_txt) > 212)
                     {
                        DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][10] = 100;
                        ((TextBox)sender).Text = DataCenter.CToF(DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][10]).ToString();
                     }
                     else
                     {
                        if (DataCenter.FToC(Convert.ToInt32(curve_txt)) >= DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][6])
                        {
                           DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][10] = DataCenter.FToC(Convert.ToInt32(curve_txt));
                        }
                        else
                        {
                           DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][10] = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][6];
                           ((TextBox)sender).Text = DataCenter.CToF(DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][10]).ToString();
                        }
                     }
                  }
                  else
                  {
                     if (Convert.ToInt32(curve_txt) > 100)
                     {
                        DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][10] = 100;
                        ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][10].ToString();
                     }
                     else
                     {
                        if (Convert.ToInt32(curve_txt) >= DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][6])
                        {
                           DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][10] = Convert.ToInt32(curve_txt);
                        }
                        else
                        {
                           DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][10] = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][6];
                           ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][10].ToString();
                        }
                     }
                  }
               }
               break;
            // Point 11 has a fixed cap of 100 and a lower bound of point 7.
            case "11":
               if (string.IsNullOrWhiteSpace(curve_txt))
               {
                  ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][11].ToString();
               }
               else
               {
                  if (Convert.ToInt32(curve_txt) > 100)
                  {
                     DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][11] = 100;
                     ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][11].ToString();
                  }
                  else
                  {
                     if (Convert.ToInt32(curve_txt) >= DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][7])
                     {
                        DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][11] = Convert.ToInt32(curve_txt);
                     }
                     else
                     {
                        DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][11] = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][7];
                        ((TextBox)sender).Text = DataCenter.AI_Cooling.Array_Group_FanCurve[group_index][11].ToString();
                     }
                  }
               }
               break;
            // Any Tag outside "0"–"11" changes nothing, but the caret is still hidden below.
            default:
               break;
         }

         // Runs after every case, so the caret is hidden whenever a curve box loses focus.
         GetTextBoxFocus = false;
         Border_Caret.Visibility = Visibility.Hidden;
      }

      /// <summary>
      /// Points the shared DataCenter.iGroup at this panel, so a blank-title restore reads this
      /// group's title. Only the first focus after edit starts (state 1) selects all the text and
      /// moves to state 2.
      /// </summary>
      internal void TextBox_Rename_GotFocus(object sender, System.Windows.RoutedEventArgs e)
      {
         DataCenter.iGroup = Convert.ToUInt16((this.Tag).ToString());
         GetTextBoxFocus = true;
         if (beditcheck == 1)
         {
            textbox_Group_Title.Select(0, textbox_Group_Title.Text.Length);
            // Passing -1 makes ChangeCaretPos use the box's current caret index after the
            // selection.
            ChangeCaretPos(textbox_Group_Title, -1);
            beditcheck = 2;
         }
      }

      /// <summary>
      /// During editing, focus loss ends the edit on a worker thread after a short delay rather
      /// than at once. The delayed work only runs if the edit check box is still checked by then.
      /// </summary>
      private void TextBox_Rename_LostFocus(object sender, RoutedEventArgs e)
      {
         if (beditcheck > -1)
         {
            Thread_LostFoucs = new Thread(LostFoucs);
            Thread_LostFoucs.Start();
         }
      }

      /// <summary>
      /// Blocks F1–F24 in the title box. Return ends editing the same way Check_edit_Unchecked
      /// does.
      /// </summary>
      internal void TextBox_Rename_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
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
            GetTextBoxFocus = false;
            beditcheck = -1;
            textbox_Group_Title.IsReadOnly = true;
            Border_Caret.Visibility = Visibility.Collapsed;
            // Setting IsChecked false raises the check box's Unchecked event, which repeats the
            // cleanup just done.
            check_edit.IsChecked = false;
         }
      }

      /// <summary>
      /// Blocks paste, copy and cut for the box whose XAML routes commands here.
      /// </summary>
      internal void TextBox_PreviewExecuted_CtrlV(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
      {
         if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut)
         {
            e.Handled = true;
         }
      }

      /// <summary>
      /// Runs on the thread started by TextBox_Rename_LostFocus. It waits 100 ms, then marshals the
      /// UI work to the control's dispatcher, since WPF controls may only be touched from their own
      /// thread. The IsChecked test skips the cleanup if Return or an uncheck already ended editing
      /// within the delay.
      /// </summary>
      private void LostFoucs()
      {
         Thread.Sleep(100);
         Dispatcher.BeginInvoke(new Action(() =>
         {
            if (check_edit.IsChecked == true)
            {
               if (string.IsNullOrWhiteSpace(textbox_Group_Title.Text))
               {
                  textbox_Group_Title.Text = DataCenter.AI_Cooling.FanGroupTitle[DataCenter.iGroup];
               }
               GetTextBoxFocus = false;
               beditcheck = -1;
               Border_Caret.Visibility = Visibility.Collapsed;
               textbox_Group_Title.IsReadOnly = true;
               check_edit.IsChecked = false;
            }
         }));
      }
   }
}
