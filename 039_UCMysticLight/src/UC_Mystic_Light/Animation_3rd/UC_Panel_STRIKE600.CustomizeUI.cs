/*
 * Paints a keyboard's per-key colours from shared static tables in Class_STRIKE600, and lets a
 * left click on a key shape toggle that key between off and the palette's current colour.
 * Set_STRIKE600_Customize_UI picks the US (also used for KR), EU or JP table by
 * Class_STRIKE600.Language. It copies each row's columns 2, 3 and 4 into the fill of the matching
 * shape in the parallel shape list. STRIKE600_MouseDown maps a shape's Name to a row index, stores
 * it in STRIKE600_US_Number_Checked and STRIKE600_US_Number, then rewrites that row and its shape
 * together. Both methods work only through the static state of Class_STRIKE600 and
 * MainData.main_window, so the tables and shape lists must be filled before either runs.
 */
namespace UC_Mystic_Light.Animation_3rd {
    public partial class UC_Panel_STRIKE600 : System.Windows.Controls.UserControl {
        /// <summary>
        /// Rebuilds the look of every key for the active layout from the table data alone, so
        /// calling it again after table edits brings the shapes back in line with the rows. It
        /// reads columns 2 to 4 and only ever raises column 5 to 1; it never clears column 5 or
        /// touches any other column.
        /// </summary>
        public void Set_STRIKE600_Customize_UI() {
            // KR shares the US table and shape list. Any language other than US, KR, EU or JP
            // falls through to the JP check below and returns without changing anything.
            if (Class_STRIKE600.Language == Class_STRIKE600.EnumLanguage.US || Class_STRIKE600.Language == Class_STRIKE600.EnumLanguage.KR) {
                // The US layout walks 108 rows, so its table and shape list must each hold at
                // least 108 entries, or the indexer throws.
                for (int num = 0; num < 108; num++) {
                    // Every key is dimmed to 0.4 whether lit or not, matching the opacity the
                    // click handler leaves on a toggled key.
                    Class_STRIKE600.STRIKE600_RadioButtonList_US[num].Opacity = 0.4;
                    // Columns 2, 3 and 4 feed red, green and blue. Convert.ToByte throws an
                    // OverflowException for any value outside 0 to 255, which would stop the loop
                    // part way. For example, a row holding 255, 0, 0 gets a pure red fill, while
                    // 0, 0, 0 gives black.
                    Class_STRIKE600.STRIKE600_RadioButtonList_US[num].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(System.Convert.ToByte(Class_STRIKE600.STRIKE600_US[num, 2]), System.Convert.ToByte(Class_STRIKE600.STRIKE600_US[num, 3]), System.Convert.ToByte(Class_STRIKE600.STRIKE600_US[num, 4])));
                    // A row counts as lit when any one channel is non-zero. A 0, 0, 0 row keeps
                    // its black fill and whatever stroke the shape already had.
                    if (Class_STRIKE600.STRIKE600_US[num, 2] != 0 || Class_STRIKE600.STRIKE600_US[num, 3] != 0 || Class_STRIKE600.STRIKE600_US[num, 4] != 0) {
                        // Column 5 is set to 1 as the mark for lit rows, the same value the click
                        // handler writes when it switches a key on.
                        Class_STRIKE600.STRIKE600_US[num, 5] = 1;
                        // Lit keys get a white outline 4 units thick, the same thickness the click
                        // handler uses, so a lit key looks the same whichever path drew it.
                        Class_STRIKE600.STRIKE600_RadioButtonList_US[num].Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.MaxValue, byte.MaxValue, byte.MaxValue));
                        Class_STRIKE600.STRIKE600_RadioButtonList_US[num].StrokeThickness = 4.0;
                    }
                }
            }
            else if (Class_STRIKE600.Language == Class_STRIKE600.EnumLanguage.EU) {
                // The EU branch walks 109 rows with the same steps as the US branch, against the
                // EU table and shape list, which need at least 109 entries each.
                for (int num2 = 0; num2 < 109; num2++) {
                    Class_STRIKE600.STRIKE600_RadioButtonList_EU[num2].Opacity = 0.4;
                    // Same red, green and blue mapping from columns 2 to 4, with the same
                    // OverflowException for values outside 0 to 255.
                    Class_STRIKE600.STRIKE600_RadioButtonList_EU[num2].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(System.Convert.ToByte(Class_STRIKE600.STRIKE600_EU[num2, 2]), System.Convert.ToByte(Class_STRIKE600.STRIKE600_EU[num2, 3]), System.Convert.ToByte(Class_STRIKE600.STRIKE600_EU[num2, 4])));
                    // Same lit test as the US branch: any one non-zero channel marks the row with
                    // column 5 = 1 and a white outline.
                    if (Class_STRIKE600.STRIKE600_EU[num2, 2] != 0 || Class_STRIKE600.STRIKE600_EU[num2, 3] != 0 || Class_STRIKE600.STRIKE600_EU[num2, 4] != 0) {
                        Class_STRIKE600.STRIKE600_EU[num2, 5] = 1;
                        Class_STRIKE600.STRIKE600_RadioButtonList_EU[num2].Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.MaxValue, byte.MaxValue, byte.MaxValue));
                        Class_STRIKE600.STRIKE600_RadioButtonList_EU[num2].StrokeThickness = 4.0;
                    }
                }
            }
            else {
                // Only JP is left to handle here. Returning early leaves every shape and table row
                // exactly as it was.
                if (Class_STRIKE600.Language != Class_STRIKE600.EnumLanguage.JP) {
                    return;
                }
                // The JP branch walks 112 rows, so the JP table and shape list need at least 112
                // entries each.
                for (int num3 = 0; num3 < 112; num3++) {
                    Class_STRIKE600.STRIKE600_RadioButtonList_JP[num3].Opacity = 0.4;
                    // Same red, green and blue mapping from columns 2 to 4 as the other layouts.
                    Class_STRIKE600.STRIKE600_RadioButtonList_JP[num3].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(System.Convert.ToByte(Class_STRIKE600.STRIKE600_JP[num3, 2]), System.Convert.ToByte(Class_STRIKE600.STRIKE600_JP[num3, 3]), System.Convert.ToByte(Class_STRIKE600.STRIKE600_JP[num3, 4])));
                    // Same lit test as the other layouts: any non-zero channel marks the row with
                    // column 5 = 1 and a white outline 4 units thick.
                    if (Class_STRIKE600.STRIKE600_JP[num3, 2] != 0 || Class_STRIKE600.STRIKE600_JP[num3, 3] != 0 || Class_STRIKE600.STRIKE600_JP[num3, 4] != 0) {
                        Class_STRIKE600.STRIKE600_JP[num3, 5] = 1;
                        Class_STRIKE600.STRIKE600_RadioButtonList_JP[num3].Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.MaxValue, byte.MaxValue, byte.MaxValue));
                        Class_STRIKE600.STRIKE600_RadioButtonList_JP[num3].StrokeThickness = 4.0;
                    }
                }
            }
        }

        /// <summary>
        /// Handles a mouse press on a key shape. It resolves the shape to a row index, then
        /// switches that key off if it has any colour, or on with the palette's current colour
        /// otherwise, keeping the shape and its table row in step.
        /// </summary>
        private void STRIKE600_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            // Only a press of the left button acts; presses of the right or middle button leave
            // everything unchanged.
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left && e.ButtonState == System.Windows.Input.MouseButtonState.Pressed) {
                // The handler must be attached only to Path shapes. The as-cast gives null for any
                // other sender, and reading Name would then throw a NullReferenceException.
                string name = (sender as System.Windows.Shapes.Path).Name;
                // Each case sets the row index in the order the cases appear, from 0 for Escape up
                // to 107 for mute, which covers exactly the 108 US rows. A name with no matching
                // case leaves STRIKE600_US_Number_Checked at its earlier value, so the toggle
                // below acts on whatever row that value names.
                switch (name) {
                    // Indices 0 to 12 are Escape and F1 to F12, in order.
                    case "RadioButton_Escape": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 0;
                        break;
                    }
                    case "RadioButton_F1": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 1;
                        break;
                    }
                    case "RadioButton_F2": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 2;
                        break;
                    }
                    case "RadioButton_F3": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 3;
                        break;
                    }
                    case "RadioButton_F4": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 4;
                        break;
                    }
                    case "RadioButton_F5": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 5;
                        break;
                    }
                    case "RadioButton_F6": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 6;
                        break;
                    }
                    case "RadioButton_F7": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 7;
                        break;
                    }
                    case "RadioButton_F8": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 8;
                        break;
                    }
                    case "RadioButton_F9": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 9;
                        break;
                    }
                    case "RadioButton_F10": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 10;
                        break;
                    }
                    case "RadioButton_F11": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 11;
                        break;
                    }
                    case "RadioButton_F12": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 12;
                        break;
                    }
                    // Indices 13 to 15 cover PrintScreen, ScrollLock and PauseBreak.
                    case "RadioButton_PrintScreen": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 13;
                        break;
                    }
                    case "RadioButton_ScrollLock": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 14;
                        break;
                    }
                    case "RadioButton_PauseBreak": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 15;
                        break;
                    }
                    // Indices 16 to 21 are the Insert, Home, PageUp, Delete, End and PageDown
                    // keys, taken row by row.
                    case "RadioButton_Insert": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 16;
                        break;
                    }
                    case "RadioButton_Home": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 17;
                        break;
                    }
                    case "RadioButton_PageUp": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 18;
                        break;
                    }
                    case "RadioButton_Delete": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 19;
                        break;
                    }
                    case "RadioButton_End": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 20;
                        break;
                    }
                    case "RadioButton_PageDown": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 21;
                        break;
                    }
                    // Indices 22 to 25 are the arrows, in the order Up, Left, Down, Right.
                    case "RadioButton_UpArrow": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 22;
                        break;
                    }
                    case "RadioButton_LeftArrow": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 23;
                        break;
                    }
                    case "RadioButton_DownArrow": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 24;
                        break;
                    }
                    case "RadioButton_RightArrow": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 25;
                        break;
                    }
                    // Indices 26 to 42 are the keypad, starting with NumLock and reading by rows,
                    // with KeypadPlus at 33 after Keypad9 and KeypadEnter last at 42.
                    case "RadioButton_NumLock": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 26;
                        break;
                    }
                    case "RadioButton_KeypadSlash": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 27;
                        break;
                    }
                    case "RadioButton_KeypadAsterisk": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 28;
                        break;
                    }
                    case "RadioButton_KeypadMinus": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 29;
                        break;
                    }
                    case "RadioButton_Keypad7": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 30;
                        break;
                    }
                    case "RadioButton_Keypad8": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 31;
                        break;
                    }
                    case "RadioButton_Keypad9": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 32;
                        break;
                    }
                    case "RadioButton_KeypadPlus": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 33;
                        break;
                    }
                    case "RadioButton_Keypad4": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 34;
                        break;
                    }
                    case "RadioButton_Keypad5": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 35;
                        break;
                    }
                    case "RadioButton_Keypad6": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 36;
                        break;
                    }
                    case "RadioButton_Keypad1": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 37;
                        break;
                    }
                    case "RadioButton_Keypad2": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 38;
                        break;
                    }
                    case "RadioButton_Keypad3": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 39;
                        break;
                    }
                    case "RadioButton_Keypad0": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 40;
                        break;
                    }
                    case "RadioButton_KeypadComma": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 41;
                        break;
                    }
                    case "RadioButton_KeypadEnter": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 42;
                        break;
                    }
                    // From 43 on, the cases follow the main block row by row, starting with the
                    // grave accent key at 43.
                    case "RadioButton_GraveAccentAndTilde": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 43;
                        break;
                    }
                    // The digit keys 1 to 9 and then 0 take 44 to 53, followed by minus, equals
                    // and Backspace at 54 to 56.
                    case "RadioButton_1": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 44;
                        break;
                    }
                    case "RadioButton_2": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 45;
                        break;
                    }
                    case "RadioButton_3": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 46;
                        break;
                    }
                    case "RadioButton_4": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 47;
                        break;
                    }
                    case "RadioButton_5": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 48;
                        break;
                    }
                    case "RadioButton_6": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 49;
                        break;
                    }
                    case "RadioButton_7": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 50;
                        break;
                    }
                    case "RadioButton_8": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 51;
                        break;
                    }
                    case "RadioButton_9": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 52;
                        break;
                    }
                    case "RadioButton_0": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 53;
                        break;
                    }
                    case "RadioButton_MinusAndUnderscore": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 54;
                        break;
                    }
                    case "RadioButton_EqualsAndPlus": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 55;
                        break;
                    }
                    case "RadioButton_Backspace": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 56;
                        break;
                    }
                    // Tab opens the next row at 57, followed by Q to P at 58 to 67 and the two
                    // bracket keys and backslash at 68 to 70.
                    case "RadioButton_Tab": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 57;
                        break;
                    }
                    case "RadioButton_Q": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 58;
                        break;
                    }
                    case "RadioButton_W": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 59;
                        break;
                    }
                    case "RadioButton_E": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 60;
                        break;
                    }
                    case "RadioButton_R": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 61;
                        break;
                    }
                    case "RadioButton_T": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 62;
                        break;
                    }
                    case "RadioButton_Y": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 63;
                        break;
                    }
                    case "RadioButton_U": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 64;
                        break;
                    }
                    case "RadioButton_I": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 65;
                        break;
                    }
                    case "RadioButton_O": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 66;
                        break;
                    }
                    case "RadioButton_P": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 67;
                        break;
                    }
                    case "RadioButton_BracketLeft": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 68;
                        break;
                    }
                    case "RadioButton_BracketRight": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 69;
                        break;
                    }
                    case "RadioButton_Backslash": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 70;
                        break;
                    }
                    // The CapsLock row runs from 71 to 83, ending with Enter.
                    case "RadioButton_CapsLock": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 71;
                        break;
                    }
                    case "RadioButton_A": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 72;
                        break;
                    }
                    case "RadioButton_S": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 73;
                        break;
                    }
                    case "RadioButton_D": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 74;
                        break;
                    }
                    case "RadioButton_F": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 75;
                        break;
                    }
                    case "RadioButton_G": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 76;
                        break;
                    }
                    case "RadioButton_H": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 77;
                        break;
                    }
                    case "RadioButton_J": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 78;
                        break;
                    }
                    case "RadioButton_K": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 79;
                        break;
                    }
                    case "RadioButton_L": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 80;
                        break;
                    }
                    case "RadioButton_SemicolonAndColon": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 81;
                        break;
                    }
                    case "RadioButton_ApostropheAndDoubleQuote": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 82;
                        break;
                    }
                    case "RadioButton_Enter": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 83;
                        break;
                    }
                    // The shift row runs from LeftShift at 84 to RightShift at 95.
                    case "RadioButton_LeftShift": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 84;
                        break;
                    }
                    case "RadioButton_Z": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 85;
                        break;
                    }
                    case "RadioButton_X": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 86;
                        break;
                    }
                    case "RadioButton_C": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 87;
                        break;
                    }
                    case "RadioButton_V": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 88;
                        break;
                    }
                    case "RadioButton_B": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 89;
                        break;
                    }
                    case "RadioButton_N": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 90;
                        break;
                    }
                    case "RadioButton_M": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 91;
                        break;
                    }
                    case "RadioButton_CommaAndLessThan": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 92;
                        break;
                    }
                    case "RadioButton_PeriodAndBiggerThan": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 93;
                        break;
                    }
                    case "RadioButton_SlashAndQuestionMark": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 94;
                        break;
                    }
                    case "RadioButton_RightShift": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 95;
                        break;
                    }
                    // The bottom row runs from LeftCtrl at 96 to RightCtrl at 102, with Space at
                    // 99.
                    case "RadioButton_LeftCtrl": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 96;
                        break;
                    }
                    case "RadioButton_LeftGui": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 97;
                        break;
                    }
                    case "RadioButton_LeftAlt": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 98;
                        break;
                    }
                    case "RadioButton_Space": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 99;
                        break;
                    }
                    case "RadioButton_RightAlt": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 100;
                        break;
                    }
                    case "RadioButton_RightGui": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 101;
                        break;
                    }
                    case "RadioButton_RightCtrl": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 102;
                        break;
                    }
                    // The last five indices, 103 to 107, belong to RadioButton_MM and the four
                    // media-key shapes, whose names are matched exactly as they stand.
                    case "RadioButton_MM": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 103;
                        break;
                    }
                    case "RadioButton_back": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 104;
                        break;
                    }
                    case "RadioButton_play_pause": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 105;
                        break;
                    }
                    case "RadioButton_next": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 106;
                        break;
                    }
                    // RadioButton_mute at 107 is the highest index, one below the 108 rows walked
                    // for the US layout.
                    case "RadioButton_mute": {
                        Class_STRIKE600.STRIKE600_US_Number_Checked = 107;
                        break;
                    }
                }
                // STRIKE600_US_Number keeps the row just changed even after the switch-off branch
                // overwrites STRIKE600_US_Number_Checked with byte.MaxValue.
                Class_STRIKE600.STRIKE600_US_Number = Class_STRIKE600.STRIKE600_US_Number_Checked;
                // The toggle reads and writes the row at STRIKE600_US_Number, which takes
                // STRIKE600_US_Number_Checked. It touches only the US list and table, whatever
                // layout is active. A row with any non-zero channel counts as on and is switched
                // off; otherwise it is switched on.
                if (Class_STRIKE600.STRIKE600_US[Class_STRIKE600.STRIKE600_US_Number, 2] != 0 || Class_STRIKE600.STRIKE600_US[Class_STRIKE600.STRIKE600_US_Number, 3] != 0 || Class_STRIKE600.STRIKE600_US[Class_STRIKE600.STRIKE600_US_Number, 4] != 0) {
                    // Switching off paints the shape black and drops the outline to thickness 0.
                    // The stroke brush itself is left as it was.
                    Class_STRIKE600.STRIKE600_RadioButtonList_US[Class_STRIKE600.STRIKE600_US_Number].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 0, 0));
                    Class_STRIKE600.STRIKE600_RadioButtonList_US[Class_STRIKE600.STRIKE600_US_Number].StrokeThickness = 0.0;
                    // Opacity stays at 0.4 in both branches, the same value
                    // Set_STRIKE600_Customize_UI uses.
                    Class_STRIKE600.STRIKE600_RadioButtonList_US[Class_STRIKE600.STRIKE600_US_Number].Opacity = 0.4;
                    // Column 0 is set to 1 in both branches, so after any toggle the row carries
                    // that mark whether the key ended on or off.
                    Class_STRIKE600.STRIKE600_US[Class_STRIKE600.STRIKE600_US_Number, 0] = 1;
                    // Zeroing columns 2 to 4 makes the next click on this key take the switch-on
                    // path, and column 5 falls back to 0 to match.
                    Class_STRIKE600.STRIKE600_US[Class_STRIKE600.STRIKE600_US_Number, 2] = 0;
                    Class_STRIKE600.STRIKE600_US[Class_STRIKE600.STRIKE600_US_Number, 3] = 0;
                    Class_STRIKE600.STRIKE600_US[Class_STRIKE600.STRIKE600_US_Number, 4] = 0;
                    Class_STRIKE600.STRIKE600_US[Class_STRIKE600.STRIKE600_US_Number, 5] = 0;
                    // byte.MaxValue (255) lies past the last case index 107, so after a switch-off
                    // no key is recorded as checked. The next matched click overwrites it.
                    Class_STRIKE600.STRIKE600_US_Number_Checked = byte.MaxValue;
                }
                else {
                    // Switching on takes red, green and blue from ColorPalette.GetCurrentRGB at
                    // indices 0, 1 and 2. For example, with the palette at 30, 144, 255, a click
                    // on RadioButton_Q (row 58, all channels 0) fills that shape with that colour
                    // and stores 30, 144, 255 in columns 2 to 4.
                    Class_STRIKE600.STRIKE600_RadioButtonList_US[Class_STRIKE600.STRIKE600_US_Number].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                    // The thickness of 4 matches lit keys drawn by Set_STRIKE600_Customize_UI. No
                    // stroke brush is set here, so the outline shows whatever Stroke the shape
                    // already holds.
                    Class_STRIKE600.STRIKE600_RadioButtonList_US[Class_STRIKE600.STRIKE600_US_Number].StrokeThickness = 4.0;
                    Class_STRIKE600.STRIKE600_RadioButtonList_US[Class_STRIKE600.STRIKE600_US_Number].Opacity = 0.4;
                    // Column 0 gets the same 1 as in the switch-off branch.
                    Class_STRIKE600.STRIKE600_US[Class_STRIKE600.STRIKE600_US_Number, 0] = 1;
                    // The palette values are written to the row unchanged, so a second click on
                    // the same key sees them as non-zero and switches it off. If the palette
                    // colour was 0, 0, 0, the row stays all zero and the next click takes the
                    // switch-on path again.
                    Class_STRIKE600.STRIKE600_US[Class_STRIKE600.STRIKE600_US_Number, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                    Class_STRIKE600.STRIKE600_US[Class_STRIKE600.STRIKE600_US_Number, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                    Class_STRIKE600.STRIKE600_US[Class_STRIKE600.STRIKE600_US_Number, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                    // Column 5 = 1 marks the row lit, as Set_STRIKE600_Customize_UI does for any
                    // row that holds a colour.
                    Class_STRIKE600.STRIKE600_US[Class_STRIKE600.STRIKE600_US_Number, 5] = 1;
                }
            }
        }
    }
}
