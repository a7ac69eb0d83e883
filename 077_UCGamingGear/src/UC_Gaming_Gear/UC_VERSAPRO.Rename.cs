/*
 * Shows one button's stored assignment from the active profile, fills the DPI fields, renames
 * profiles and macros, and drives the hover and selected look of the button radio buttons. Button
 * numbers travel as 176 plus a slot index: RadioButton_ButtonSetting_Checked writes them to
 * Temp_ButtonNumber and ButtonNumber, UILoadDataFromProfile_Button reduces them back to a slot,
 * and Button_Back_Click compares them to pick a macro buffer. A rename starts when its toggle is
 * checked, focusing the text box loads the current name, and Return, Tab or unchecking commits the
 * name to DeviceNameData (saved) and DeviceNameData_Show (displayed). The fields radioButton,
 * IsEdit and GetTextBoxFocus are shared between handlers, so the order in which events fire
 * decides what each handler sees.
 */
using System;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace UC_Gaming_Gear
{
    public partial class UC_VERSAPRO : UserControl
    {
        /// <summary>
        /// Reads the assignment byte of one button from the current profile, then sets the action
        /// selector and the matching sub-combo. ButtonNumber is reduced mod 176, so 176 + i and i
        /// pick the same slot i. Categories are tested in a fixed order: mouse, multimedia, wheel,
        /// keyboard, DPI, macro switch, macro button. The first that fits wins, and a byte that
        /// fits none leaves the combos as they were. Any exception is logged, and the UI may then
        /// be partly updated.
        /// </summary>
        void UILoadDataFromProfile_Button(int ButtonNumber)
        {
            try
            {
                byte TepmRead = 0;
                {
                    // Example: ButtonNumber 178 gives 178 % 176 = 2, so byte slot 2 of the active
                    // profile's PELRAVELProtocol_ButtonData is read.
                    TepmRead = DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].PELRAVELProtocol_ButtonData[ButtonNumber % 176];
                }

                int WithOutMacroButtonNumber = ButtonNumber % 176;
                // A slot counts as a macro switch whenever its ButtonData_CurrentMacro entry is
                // anything but 0xFF, whatever TepmRead holds.
                bool IsMacroSwitch = DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].ButtonData_CurrentMacro[WithOutMacroButtonNumber] != 0xFF;
                bool IsMouseButton = (TepmRead >= 0xB0 && TepmRead <= 0xB6) || (TepmRead == 0xB9) || (TepmRead == 0xBA);
                bool IsMultimediaButton = TepmRead >= 0xF0 && TepmRead <= 0xF6 || TepmRead == 0xB8;
                bool IsMouseWheelButton = (TepmRead >= 0xE8 && TepmRead <= 0xE9) || TepmRead == 0xBB || TepmRead == 0xBC;
                bool IsDPISwitch = TepmRead >= 0xEA && TepmRead <= 0xEB || TepmRead == 0xB7;
                // Keyboard is the only class that excludes macro-switch slots directly; the mouse,
                // multimedia and wheel tests come earlier in the if-chain, so they still win over
                // a macro switch.
                bool IsKeyBoardButton = !IsMacroSwitch && (TepmRead >= 0x04 && TepmRead <= 0x65 || TepmRead >= 0xA0 && TepmRead <= 0xA7);
                bool IsMacroButton = TepmRead == 0xFF;


                // Mouse codes 0xB0–0xB4 map by mod 176 to indices 0–4 (0xB2 gives 2). The codes
                // 0xB5, 0xB6, 0xB9 and 0xBA get the fixed indices 7, 8, 9 and 10 instead.
                if (IsMouseButton == true)
                {
                    if (TepmRead != 0xB9 && TepmRead != 0xBA && TepmRead != 0xB5 && TepmRead != 0xB6)
                    {
                        ComboBox_1_ActionsSelector.SelectedIndex = 1;
                        ComboBox_1_MouseButton.SelectedIndex = TepmRead % 176;
                    }
                    else if (TepmRead == 0xB5)
                    {
                        ComboBox_1_ActionsSelector.SelectedIndex = 1;
                        ComboBox_1_MouseButton.SelectedIndex = 7;
                    }
                    else if (TepmRead == 0xB6)
                    {
                        ComboBox_1_ActionsSelector.SelectedIndex = 1;
                        ComboBox_1_MouseButton.SelectedIndex = 8;
                    }
                    else if (TepmRead == 0xB9)
                    {
                        ComboBox_1_ActionsSelector.SelectedIndex = 1;
                        ComboBox_1_MouseButton.SelectedIndex = 9;
                    }
                    else if (TepmRead == 0xBA)
                    {
                        ComboBox_1_ActionsSelector.SelectedIndex = 1;
                        ComboBox_1_MouseButton.SelectedIndex = 10;
                    }
                }
                else if (IsMultimediaButton == true)
                {
                    // Codes 0xF0–0xF6 give indices 0–6 by mod 240 (0xF3 gives 3); 0xB8 shares
                    // index 4 with 0xF4.
                    if (TepmRead != 0xB8)
                    {
                        ComboBox_1_ActionsSelector.SelectedIndex = 3;
                        ComboBox_1_Multimedia.SelectedIndex = TepmRead % 240;
                    }
                    else if (TepmRead == 0xB8)
                    {
                        ComboBox_1_ActionsSelector.SelectedIndex = 3;
                        ComboBox_1_Multimedia.SelectedIndex = 4;
                    }
                }
                else if (IsMouseWheelButton == true)
                {
                    // Wheel codes use the mouse-button list after its first five entries: 0xE8
                    // gives 5 + 0 = 5 and 0xE9 gives 6, and 0xBB and 0xBC land on the same 5 and
                    // 6.
                    if (TepmRead != 0xBB && TepmRead != 0xBC)
                    {
                        ComboBox_1_ActionsSelector.SelectedIndex = 1;
                        ComboBox_1_MouseButton.SelectedIndex = 5 + TepmRead % 232;
                    }
                    else if (TepmRead == 0xBB)
                    {
                        ComboBox_1_ActionsSelector.SelectedIndex = 1;
                        ComboBox_1_MouseButton.SelectedIndex = 5;
                    }
                    else if (TepmRead == 0xBC)
                    {
                        ComboBox_1_ActionsSelector.SelectedIndex = 1;
                        ComboBox_1_MouseButton.SelectedIndex = 6;
                    }
                }
                else if (IsKeyBoardButton == true)
                {
                    // Two code ranges are joined into one list index: 0x04–0x65 become 0–97 (0x04
                    // gives 0), and 0xA0–0xA7 continue at 98–105 (0xA3 gives 3 + 98 = 101).
                    int TempKeyIndex = 0;
                    if (TepmRead >= 0x04 && TepmRead <= 0x65)
                    {
                        TempKeyIndex = TepmRead - 0x04;
                    }
                    else if (TepmRead >= 0xA0 && TepmRead <= 0xA7)
                    {
                        TempKeyIndex = TepmRead - 0xA0 + 0x62;
                    }
                    ComboBox_1_ActionsSelector.SelectedIndex = 2;

                    // The key is selected only if the list holds that many items; otherwise the
                    // action selector still switches to index 2, but the key selection stays as it
                    // was.
                    if (TempKeyIndex >= 0 && TempKeyIndex < ComboBox_1_KeyboardButton.Items.Count)
                    {
                        ComboBox_1_KeyboardButton.SelectedIndex = TempKeyIndex;
                    }
                }
                //DPI鍵
                else if (IsDPISwitch == true)
                {
                    // 0xEA gives 0 and 0xEB gives 1 by mod 0xEA; 0xB7 also selects index 0.
                    if (TepmRead != 0xB7)
                    {
                        ComboBox_1_ActionsSelector.SelectedIndex = 4;
                        ComboBox_1_DPIButton.SelectedIndex = TepmRead % 0xEA;
                    }
                    else if (TepmRead == 0xB7)
                    {
                        ComboBox_1_ActionsSelector.SelectedIndex = 4;
                        ComboBox_1_DPIButton.SelectedIndex = 0;
                    }
                }
                else if (IsMacroSwitch == true)
                {
                    ComboBox_1_ActionsSelector.SelectedIndex = 5;
                    byte Temp_DPILocate;
                    // This branch runs only when IsMacroSwitch is true, so the stored macro number
                    // from ButtonData_CurrentMacro is what gets read here.
                    Temp_DPILocate = IsMacroSwitch == true ? DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].ButtonData_CurrentMacro[ButtonNumber % 176] : TepmRead;

                    // Macro numbers 1–30 select entries 0–29 (5 selects 4); any other stored value
                    // falls back to TepmRead − 1.
                    if (Temp_DPILocate >= 1 && Temp_DPILocate <= 30)
                        ComboBox_MacroSwitch.SelectedIndex = Temp_DPILocate - 1;
                    else
                        ComboBox_MacroSwitch.SelectedIndex = TepmRead - 1;
                }
                else if (IsMacroButton == true)
                {
                    // Reached only for byte 0xFF in a slot that is not a macro switch; only the
                    // action selector changes.
                    ComboBox_1_ActionsSelector.SelectedIndex = 6;
                }


            }
            catch (Exception ex)
            {
                // Logs the function name, inner exception, source and message; nothing is
                // rethrown, so the caller carries on.
                DataCenter._MainWindow.ErrorLogMessagePrint(
                    "\n" +
                    "\n" + "\t" + "[ ERROR ]" +
                    "\n" + "\t" + "Function : UILoadDataFromProfile_Button" +
                    "\n" + "\t" + "InnerException : " + ex.InnerException +
                    "\n" + "\t" + "Source : " + ex.Source +
                    "\n" + "\t" + "Message : " + ex.Message +
                    "\n");
            }
        }
        /// <summary>
        /// Fills the five DPI stage texts of the active profile and sets the slider. Stored values
        /// count in hundreds, so a stored 16 shows as "1600".
        /// </summary>
        void UILoadDataFromProfile_DPI()
        {
            try
            {
                // bFeedback is set true before these controls are written and set false after the
                // last write.
                bFeedback = true;
                Textblock_DPI_1_ALL.Text = (DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].DPIData_Int[0] * 100).ToString();
                Textblock_DPI_2_ALL.Text = (DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].DPIData_Int[1] * 100).ToString();
                Textblock_DPI_3_ALL.Text = (DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].DPIData_Int[2] * 100).ToString();
                Textblock_DPI_4_ALL.Text = (DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].DPIData_Int[3] * 100).ToString();
                Textblock_DPI_5_ALL.Text = (DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].DPIData_Int[4] * 100).ToString();

                // Two-level lookup: DPILevel_temp picks the stage, and that stage's
                // DPIData_Int_temp entry becomes the slider value, without the ×100 used for the
                // texts.
                int TempDPIIndex = DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].DPIData_Int_temp[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].DPILevel_temp];
                Slider_DPI_All_NEW.Value = TempDPIIndex;

                bFeedback = false;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint(
                    "\n" +
                    "\n" + "\t" + "[ ERROR ]" +
                    "\n" + "\t" + "Function : UILoadDataFromProfile_DPI" +
                    "\n" + "\t" + "InnerException : " + ex.InnerException +
                    "\n" + "\t" + "Source : " + ex.Source +
                    "\n" + "\t" + "Message : " + ex.Message +
                    "\n");
            }
        }
        ///----------------------Combobox 名稱替換----------------------///---
        private void Button_Rename_Checked(object sender, RoutedEventArgs e)
        {
            // Checking the rename toggle enters profile edit mode: IsEdit is set, the overlays are
            // shown, and the macro rename and record controls are disabled while the box is open.
            IsEdit = true;
            Button_Rename.Style = (Style)TryFindResource("Gaming_Style_Button_Profile_Edit_save");
            TextBox_Rename.Margin = new Thickness(-630, 0, 0, 0);
            Border_Disable.Visibility = Visibility.Visible;
            Border_Disable_RenameMacro.Visibility = Visibility.Visible;
            BottomLine.Visibility = Visibility.Visible;
            CheckBox_RenameMacro.IsEnabled = false;
            CheckBox_MacroRecord.IsEnabled = false;
            TextBox_Rename.Visibility = Visibility.Visible;
            // Focusing the box raises TextBox_Rename_GotFocus, which loads the current profile
            // name and selects all of it.
            TextBox_Rename.Focus();

        }

        /// <summary>
        /// The name is committed here, when the toggle is unchecked either by a second click or by
        /// Return or Tab in the box.
        /// </summary>
        private void Button_Rename_Unchecked(object sender, RoutedEventArgs e)
        {
            IsEdit = false;
            Button_Rename.Style = (Style)TryFindResource("Gaming_Style_Button_Profile_Edit");
            Border_Disable.Visibility = Visibility.Collapsed;
            Border_Disable_RenameMacro.Visibility = Visibility.Collapsed;
            BottomLine.Visibility = Visibility.Collapsed;
            CheckBox_RenameMacro.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;
            TextBox_Rename.Visibility = Visibility.Collapsed;
            // A blank or whitespace-only name is replaced by the default label: resource
            // T_String_Profile_, a space, and the 1-based profile number, so selected index 2 gets
            // number 3.
            if (string.IsNullOrEmpty(TextBox_Rename.Text) == true || string.IsNullOrWhiteSpace(TextBox_Rename.Text) == true)
                TextBox_Rename.Text = (TryFindResource("T_String_Profile_") as string) + " " + (ComboBox_Profile.SelectedIndex + 1).ToString();

            // The index is kept first because clearing ItemsSource below also clears the combo's
            // selection.
            int temp_SelectedIndex = ComboBox_Profile.SelectedIndex;
            // Detaching and then reattaching the same ProfileName collection makes the combo
            // rebuild its items, so the edited entry appears.
            ComboBox_Profile.ItemsSource = null;
            // A name equal to the default label is stored as empty in the saved name data, so
            // only custom names are stored; the shown list always gets the text.
            if (TextBox_Rename.Text != (TryFindResource("T_String_Profile_") as string) + " " + (temp_SelectedIndex + 1).ToString())
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData.ProfileName[temp_SelectedIndex] = TextBox_Rename.Text;
            else
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData.ProfileName[temp_SelectedIndex] = "";
            // The shown copy always holds the visible text, including a default label.
            DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData_Show.ProfileName[temp_SelectedIndex] = TextBox_Rename.Text;
            // Only DeviceNameData, in which default labels are blanked, is passed to SaveNameData,
            // keyed by the string of MouseType.
            NameDataManagement.SaveNameData(DataCenter._MainWindow.MouseType.ToString(), DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData);

            ComboBox_Profile.ItemsSource = DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData_Show.ProfileName;
            ComboBox_Profile.SelectedIndex = temp_SelectedIndex;
            // The box is emptied for the next edit; GotFocus refills it from the shown names.
            TextBox_Rename.Text = "";
            Border_Caret.Visibility = Visibility.Collapsed;

        }

        private void TextBox_Rename_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Every caret or selection move repositions the custom caret border.
            ChangeCaretPos(sender as TextBox);
        }

        private void TextBox_Rename_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
            // Loads the shown name of the selected profile, including a default label, and selects
            // all of it so that typing replaces it.
            TextBox_Rename.Text = DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData_Show.ProfileName[ComboBox_Profile.SelectedIndex];
            TextBox_Rename.Select(0, TextBox_Rename.Text.Length);
        }

        private void TextBox_Rename_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Return and Tab uncheck the toggle, which runs Button_Rename_Unchecked and commits
            // the name.
            if (e.Key == Key.Return || e.Key == Key.Tab)
                Button_Rename.IsChecked = false;
        }
        private void TextBox_Rename_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Blocks paste, copy and cut in the box, so a name can only be typed.
            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut)
                e.Handled = true;
        }
        private void TextBox_Rename_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Marking the right-button release as handled keeps it from reaching the box's default
            // handling.
            e.Handled = true;
        }

        private void TextBox_Rename_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;

            // Hides the box only when edit mode is off; while IsEdit is true, losing focus leaves
            // the box and its typed text in place.
            if (TextBox_Rename.Visibility == Visibility.Visible && IsEdit == false)
            {
                Border_Caret.Visibility = Visibility.Collapsed;
                TextBox_Rename.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Places Border_Caret over the caret of the given box, in the coordinates of
        /// Canvas_PopContent on DataCenter._VERSAPRO.
        /// </summary>
        void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);

            // When the character rectangle has infinite coordinates, as Rect.Empty does, nothing
            // is moved or shown.
            if (!double.IsInfinity(Rect_Caret.X) == true && !double.IsInfinity(Rect_Caret.Y))
            {
                // The border is made visible only while a rename box has focus, as recorded in
                // GetTextBoxFocus.
                if (GetTextBoxFocus == true && Border_Caret.Visibility != Visibility.Visible)
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), DataCenter._VERSAPRO.Canvas_PopContent);
                // The caret is drawn 8 shorter than the character box and moved down 4, which
                // centres it. Example: a 20-high rect at (35, 2) in a box whose origin maps to
                // (100, 50) gives height 12 at margin (135, 56).
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }

        private void CheckBox_RenameMacro_Checked(object sender, RoutedEventArgs e)
        {
            // Macro counterpart of Button_Rename_Checked: the macro editor button is hidden, and
            // the profile rename and record controls are disabled while editing.
            IsEdit = true;
            CheckBox_RenameMacro.Style = (Style)TryFindResource("Gaming_Style_Button_Profile_Edit_save");
            VERSAPRO_Button_Macro_Editor.Visibility = Visibility.Collapsed;
            Border_Disable_Rename.Visibility = Visibility.Visible;
            BottomLine.Visibility = Visibility.Visible;
            Button_Rename.IsEnabled = false;
            CheckBox_MacroRecord.IsEnabled = false;
            TextBox_RenameMacro.Visibility = Visibility.Visible;
            // Focusing raises TextBox_RenameMacro_GotFocus, which loads the selected macro's shown
            // name.
            TextBox_RenameMacro.Focus();
        }

        private void CheckBox_RenameMacro_Unchecked(object sender, RoutedEventArgs e)
        {
            // Commits the macro name the same way a profile name is committed, using
            // ComboBox_MacroSwitch's selection and the MacroName arrays.
            IsEdit = false;
            CheckBox_RenameMacro.Style = (Style)TryFindResource("Gaming_Style_Button_Profile_Edit");
            VERSAPRO_Button_Macro_Editor.Visibility = Visibility.Visible;
            Border_Disable_Rename.Visibility = Visibility.Collapsed;
            Border_Caret.Visibility = Visibility.Collapsed;
            BottomLine.Visibility = Visibility.Collapsed;
            Button_Rename.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;
            Border_Caret.Visibility = Visibility.Collapsed;
            TextBox_RenameMacro.Visibility = Visibility.Collapsed;

            // Read before ItemsSource is cleared, because clearing it also clears the selection.
            int temp_SelectedIndex = ComboBox_MacroSwitch.SelectedIndex;

            // A blank name becomes resource T_String_Macro_, a space, and the 1-based macro
            // number; index 0 gets number 1.
            if (string.IsNullOrEmpty(TextBox_RenameMacro.Text) == true || string.IsNullOrWhiteSpace(TextBox_RenameMacro.Text) == true)
                TextBox_RenameMacro.Text = (TryFindResource("T_String_Macro_") as string) + " " + (temp_SelectedIndex + 1).ToString();

            // Detaching the list here and reattaching it below makes the combo show the edited
            // MacroName entry.
            ComboBox_MacroSwitch.ItemsSource = null;
            // As for profiles, only a name that differs from the default macro label is written to
            // the saved name data; the default label is stored as empty.
            if (TextBox_RenameMacro.Text != (TryFindResource("T_String_Macro_") as string) + " " + (temp_SelectedIndex + 1).ToString())
            {
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData.MacroName[temp_SelectedIndex] = TextBox_RenameMacro.Text;
            }
            else
            {
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData.MacroName[temp_SelectedIndex] = "";
            }
            // The shown copy always gets the visible text, including a default label.
            DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData_Show.MacroName[temp_SelectedIndex] = TextBox_RenameMacro.Text;

            NameDataManagement.SaveNameData(DataCenter._MainWindow.MouseType.ToString(), DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData);

            ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData_Show.MacroName;
            ComboBox_MacroSwitch.SelectedIndex = temp_SelectedIndex;
            TextBox_RenameMacro.Text = "";
            // IsChecked is already false at this point, so setting it again raises no second
            // Unchecked event.
            CheckBox_RenameMacro.IsChecked = false;
            // UIButtonStringChange runs only after the new names are in ComboBox_MacroSwitch's
            // source.
            UIButtonStringChange();
            Border_Caret.Visibility = Visibility.Collapsed;
        }

        private void TextBox_RenameMacro_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;

            // Restores the non-editing look on any focus loss, without checking IsEdit as the
            // profile box does. It neither writes the name nor changes IsEdit or
            // CheckBox_RenameMacro.IsChecked.
            CheckBox_RenameMacro.Style = (Style)TryFindResource("Gaming_Style_Button_Profile_Edit");
            VERSAPRO_Button_Macro_Editor.Visibility = Visibility.Visible;
            Border_Disable_Rename.Visibility = Visibility.Collapsed;
            Border_Caret.Visibility = Visibility.Collapsed;
            BottomLine.Visibility = Visibility.Collapsed;
            Button_Rename.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;
            Border_Caret.Visibility = Visibility.Collapsed;
            TextBox_RenameMacro.Visibility = Visibility.Collapsed;
        }

        private void TextBox_RenameMacro_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Marking the right-button release as handled keeps it from reaching the box's default
            // handling.
            e.Handled = true;
        }

        private void TextBox_RenameMacro_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Blocks paste, copy and cut, so a macro name can only be typed.
            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut)
                e.Handled = true;
        }

        private void TextBox_RenameMacro_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Return and Tab uncheck the toggle, which runs CheckBox_RenameMacro_Unchecked and
            // commits the name.
            if (e.Key == Key.Return || e.Key == Key.Tab)
                CheckBox_RenameMacro.IsChecked = false;
        }

        private void TextBox_RenameMacro_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
            // Loads the shown name of the selected macro and selects all of it so that typing
            // replaces it.
            TextBox_RenameMacro.Text = DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData_Show.MacroName[ComboBox_MacroSwitch.SelectedIndex];
            TextBox_RenameMacro.Select(0, TextBox_RenameMacro.Text.Length);
        }
        private void TextBox_RenameMacro_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Every caret or selection move repositions the custom caret border.
            ChangeCaretPos(sender as TextBox);
        }


        private void RadioButton_ButtonSetting_Checked(object sender, RoutedEventArgs e)
        {
            // Acts on the field radioButton, set by MouseEnter to the hovered button, not on
            // sender. CheckButtonL decides whether switching is allowed; if it is not, the
            // previously selected canvas stays visible and Temp_ButtonNumber goes back to
            // ButtonNumber.
            if (CheckButtonL() == true)
            {
                if (Canvas_MacroSetting.Visibility == Visibility.Visible)
                {
                    // Leaving the macro editor goes through Button_Back_Click first, so it stores
                    // into the buffer of the button still held in Temp_ButtonNumber before that
                    // number changes.
                    Button_Back_Click(null, null);    //從連發編輯器切出來時,使其回到基礎編輯設定UI
                    Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                    CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
                }

                // All 13 entries are reset to the normal look, and only the entry whose key is
                // radioButton is switched to selected. For position 3 the number becomes 176 + 3 =
                // 179, which UILoadDataFromProfile_Button reduces back to slot 3.
                for (int i = 0; i < 13; i++)
                {
                    // ElementAt(i) walks the dictionaries in their enumeration order, so position
                    // i here is the slot number that reaches the profile data.
                    Dict_RadioToNorCanvas.ElementAt(i).Value.Visibility = Visibility.Visible;
                    Dict_RadioToSelectCanvas.ElementAt(i).Value.Visibility = Visibility.Collapsed;

                    if (radioButton == Dict_RadioToNorCanvas.ElementAt(i).Key && i < 13)
                    {
                        {
                            DataCenter._MainWindow.Device_Mouse_VERSAPROW.Temp_ButtonNumber = (byte)(176 + i);

                            {
                                Dict_RadioToNorCanvas.ElementAt(i).Value.Visibility = Visibility.Collapsed;
                                Dict_RadioToSelectCanvas.ElementAt(i).Value.Visibility = Visibility.Visible;
                                Canvas_Checked = Dict_RadioToSelectCanvas.ElementAt(i).Value;
                            }
                        }
                    }
                }

                // If no entry matched, Temp_ButtonNumber keeps its earlier value, and that value
                // becomes ButtonNumber.
                radioButton_Checked = radioButton;
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.ButtonNumber = DataCenter._MainWindow.Device_Mouse_VERSAPROW.Temp_ButtonNumber;
                // Reloads the selectors from the stored byte of the newly chosen slot.
                UILoadDataFromProfile_Button(DataCenter._MainWindow.Device_Mouse_VERSAPROW.ButtonNumber);
            }
            else
            {
                Canvas_Checked.Visibility = Visibility.Visible;
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.Temp_ButtonNumber = DataCenter._MainWindow.Device_Mouse_VERSAPROW.ButtonNumber;
            }
        }

        private void RadioButton_ButtonSetting_Unchecked(object sender, RoutedEventArgs e)
        {
            var uncheckedButton = sender as RadioButton;

            // Restores the normal look of the button that lost its check.
            Dict_RadioToNorCanvas[uncheckedButton].Visibility = Visibility.Visible;
            Dict_RadioToSelectCanvas[uncheckedButton].Visibility = Visibility.Collapsed;
        }

        private void RadioButton_ButtonSetting_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Records the hovered button for RadioButton_ButtonSetting_Checked and shows its
            // highlighted canvas.
            radioButton = sender as RadioButton;
            canvas = Dict_RadioToSelectCanvas[radioButton];

            Dict_RadioToNorCanvas[radioButton].Visibility = Visibility.Collapsed;
            Dict_RadioToSelectCanvas[radioButton].Visibility = Visibility.Visible;
        }
        private void RadioButton_ButtonSetting_MouseEnter_Path(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }

        private void RadioButton_ButtonSetting_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            radioButton = sender as RadioButton;

            // On leave, the highlight stays only if the button is checked.
            if (radioButton.IsChecked == true)
            {
                Dict_RadioToNorCanvas[radioButton].Visibility = Visibility.Collapsed;
                Dict_RadioToSelectCanvas[radioButton].Visibility = Visibility.Visible;
            }
            else
            {
                Dict_RadioToNorCanvas[radioButton].Visibility = Visibility.Visible;
                Dict_RadioToSelectCanvas[radioButton].Visibility = Visibility.Collapsed;
            }

            // radioButton and canvas are reset to RadioButton_ButtonSetting1, so a Checked event
            // with no hover before it acts on that first button.
            radioButton = RadioButton_ButtonSetting1;
            canvas = Dict_RadioToSelectCanvas[radioButton];
        }

        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            // Closes the macro editor and restores StackPanel_Rename's z-order from Zindex_temp.
            // RadioButton_ButtonSetting_Checked calls this with null sender and args, so it must
            // not use them.
            Canvas_MacroSetting.Visibility = Visibility.Collapsed;
            MacroSettingBorder.Visibility = Visibility.Collapsed;
            Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
            CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
            Macro_Apply.Visibility = Visibility.Collapsed;
            Button_Apply.Visibility = Visibility.Visible;
            CheckBox_RenameMacro.Visibility = Visibility.Visible;
            Button_Default.Visibility = Visibility.Visible;
            Button_Clear.Visibility = Visibility.Collapsed;

            // The copies below take MacroData as it stands after VERSAPRO_MacroData returns.
            VERSAPRO_MacroData();

            // Copies the 200×4 MacroData, element by element, into the buffer chosen by
            // Temp_ButtonNumber: 0xB0 (slot 0) goes to MacroData_temp1, up to 0xBA (slot 10),
            // which goes to MacroData_temp11. Any other number copies nothing.
            if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.Temp_ButtonNumber == 0xB0)
            {
                for (int i = 0; i < 200; i++)
                {
                    for (int j = 0; j < 4; j++)
                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData_temp1[i][j] = DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData[i][j];
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.Temp_ButtonNumber == 0xB1)
            {
                for (int i = 0; i < 200; i++)
                {
                    for (int j = 0; j < 4; j++)
                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData_temp2[i][j] = DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData[i][j];
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.Temp_ButtonNumber == 0xB2)
            {
                for (int i = 0; i < 200; i++)
                {
                    for (int j = 0; j < 4; j++)
                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData_temp3[i][j] = DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData[i][j];
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.Temp_ButtonNumber == 0xB3)
            {
                for (int i = 0; i < 200; i++)
                {
                    for (int j = 0; j < 4; j++)
                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData_temp4[i][j] = DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData[i][j];
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.Temp_ButtonNumber == 0xB4)
            {
                for (int i = 0; i < 200; i++)
                {
                    for (int j = 0; j < 4; j++)
                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData_temp5[i][j] = DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData[i][j];
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.Temp_ButtonNumber == 0xB5)
            {
                for (int i = 0; i < 200; i++)
                {
                    for (int j = 0; j < 4; j++)
                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData_temp6[i][j] = DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData[i][j];
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.Temp_ButtonNumber == 0xB6)
            {
                for (int i = 0; i < 200; i++)
                {
                    for (int j = 0; j < 4; j++)
                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData_temp7[i][j] = DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData[i][j];
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.Temp_ButtonNumber == 0xB7)
            {
                for (int i = 0; i < 200; i++)
                {
                    for (int j = 0; j < 4; j++)
                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData_temp8[i][j] = DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData[i][j];
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.Temp_ButtonNumber == 0xB8)
            {
                for (int i = 0; i < 200; i++)
                {
                    for (int j = 0; j < 4; j++)
                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData_temp9[i][j] = DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData[i][j];
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.Temp_ButtonNumber == 0xB9)
            {
                for (int i = 0; i < 200; i++)
                {
                    for (int j = 0; j < 4; j++)
                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData_temp10[i][j] = DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData[i][j];
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.Temp_ButtonNumber == 0xBA)
            {
                for (int i = 0; i < 200; i++)
                {
                    for (int j = 0; j < 4; j++)
                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData_temp11[i][j] = DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData[i][j];
                }
            }
        }
    }
}
