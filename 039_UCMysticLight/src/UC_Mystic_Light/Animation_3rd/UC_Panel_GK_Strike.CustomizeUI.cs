/*
 * Paints a diagram of key shapes from per-key colour tables kept in static fields of
 * Class_GK_Strike, and lets a left click on a shape set or clear that key's colour.
 * Set_GK_Strike_Customize_UI uses Class_GK_Strike.Language to pick the US/KR, EU or JP table and
 * shape list, then repaints every row from its colour columns and flags coloured rows.
 * GK_Strike_MouseDown turns the clicked shape's name into a row index, stores it in
 * GK_Strike_US_Number_Checked and GK_Strike_US_Number, and toggles that row between the palette's
 * current colour and black. The click handler works only on the US table and US shape list,
 * whatever the language. Because it writes the US table that the US/KR repaint reads, a click
 * shows up again on the next repaint.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_GK_Strike : UserControl
    {
        /// <summary>
        /// Category/Language-specific listing loop (US/EU/JP) within Set_GK_Strike_Customize_UI().
        /// </summary>
        public void Set_GK_Strike_Customize_UI()
        {
            // US/KR variant
            if (Class_GK_Strike.Language == Class_GK_Strike.EnumLanguage.US
                || Class_GK_Strike.Language == Class_GK_Strike.EnumLanguage.KR)
            {
                // The loop touches rows 0 to 107, so the US shape list and the US table must each
                // hold at least 108 rows. The click handler's switch produces indices over the
                // same 0–107 range.
                for (int i = 0; i < 108; i++)
                {
                    // Every shape is dimmed to 0.4, whether or not it carries a colour. Both
                    // branches of the click toggle keep the same opacity.
                    Class_GK_Strike.GK_Strike_RadioButtonList_US[i].Opacity = 0.4;
                    // Columns 2, 3 and 4 hold red, green and blue, so a row of (0, 0, 0) paints
                    // black. A value outside 0–255 makes Convert.ToByte throw an
                    // OverflowException, which leaves the method with the earlier rows already
                    // repainted.
                    Class_GK_Strike.GK_Strike_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromRgb(
                        Convert.ToByte(Class_GK_Strike.GK_Strike_US[i, 2]),
                        Convert.ToByte(Class_GK_Strike.GK_Strike_US[i, 3]),
                        Convert.ToByte(Class_GK_Strike.GK_Strike_US[i, 4])));
                    // A row counts as coloured if any channel is nonzero, so (0, 0, 1) counts and
                    // (0, 0, 0) does not. Rows that fail the test skip this block and keep
                    // whatever column 5 value and outline they already had.
                    if (Class_GK_Strike.GK_Strike_US[i, 2] != 0 ||
                        Class_GK_Strike.GK_Strike_US[i, 3] != 0 ||
                        Class_GK_Strike.GK_Strike_US[i, 4] != 0)
                    {
                        // Column 5 is set to 1 for a coloured row. The click handler sets the same
                        // flag when it gives a key a colour and clears it when it removes one.
                        Class_GK_Strike.GK_Strike_US[i, 5] = 1;
                        // A white outline marks the key as coloured; together with the thickness
                        // set on the next line, it is the visible sign that column 5 is 1.
                        Class_GK_Strike.GK_Strike_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(0xFF, 0xFF, 0xFF));
                        Class_GK_Strike.GK_Strike_RadioButtonList_US[i].StrokeThickness = 4;
                    }
                }
            }
            // EU variant
            else if (Class_GK_Strike.Language == Class_GK_Strike.EnumLanguage.EU)
            {
                // The EU branch repeats the US/KR steps over 109 rows, so both the EU table and
                // the EU shape list need at least 109 entries.
                for (int i = 0; i < 109; i++)
                {
                    Class_GK_Strike.GK_Strike_RadioButtonList_EU[i].Opacity = 0.4;
                    // The EU fill comes from columns 2 to 4, with the same 0–255 range that
                    // Convert.ToByte needs.
                    Class_GK_Strike.GK_Strike_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromRgb(
                        Convert.ToByte(Class_GK_Strike.GK_Strike_EU[i, 2]),
                        Convert.ToByte(Class_GK_Strike.GK_Strike_EU[i, 3]),
                        Convert.ToByte(Class_GK_Strike.GK_Strike_EU[i, 4])));
                    // A single nonzero channel is enough to mark an EU row as coloured. All-zero
                    // rows keep their previous flag and outline.
                    if (Class_GK_Strike.GK_Strike_EU[i, 2] != 0 ||
                        Class_GK_Strike.GK_Strike_EU[i, 3] != 0 ||
                        Class_GK_Strike.GK_Strike_EU[i, 4] != 0)
                    {
                        // This sets the EU table's column 5 flag. The click handler never writes
                        // to the EU table, so only this loop and unshown code change it.
                        Class_GK_Strike.GK_Strike_EU[i, 5] = 1;
                        Class_GK_Strike.GK_Strike_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(0xFF, 0xFF, 0xFF));
                        Class_GK_Strike.GK_Strike_RadioButtonList_EU[i].StrokeThickness = 4;
                    }
                }
            }
            // JP variant
            else if (Class_GK_Strike.Language == Class_GK_Strike.EnumLanguage.JP)
            {
                // The JP branch covers 112 rows, the most of the three. If Language matches none
                // of US, KR, EU or JP, no branch runs and nothing is repainted.
                for (int i = 0; i < 112; i++)
                {
                    Class_GK_Strike.GK_Strike_RadioButtonList_JP[i].Opacity = 0.4;
                    // The JP fill is built from columns 2 to 4 in the same way as the other two
                    // branches.
                    Class_GK_Strike.GK_Strike_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromRgb(
                        Convert.ToByte(Class_GK_Strike.GK_Strike_JP[i, 2]),
                        Convert.ToByte(Class_GK_Strike.GK_Strike_JP[i, 3]),
                        Convert.ToByte(Class_GK_Strike.GK_Strike_JP[i, 4])));
                    // This uses the same any-nonzero-channel test as the US/KR and EU loops.
                    if (Class_GK_Strike.GK_Strike_JP[i, 2] != 0 ||
                        Class_GK_Strike.GK_Strike_JP[i, 3] != 0 ||
                        Class_GK_Strike.GK_Strike_JP[i, 4] != 0)
                    {
                        // Column 5 of the JP table is flagged only here in this file.
                        Class_GK_Strike.GK_Strike_JP[i, 5] = 1;
                        Class_GK_Strike.GK_Strike_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(0xFF, 0xFF, 0xFF));
                        Class_GK_Strike.GK_Strike_RadioButtonList_JP[i].StrokeThickness = 4;
                    }
                }
            } // end language-specific loops
        } // end Set_GK_Strike_Customize_UI()

        /// <summary>
        /// Handles MouseDown events for GK_Strike diagram.
        /// </summary>
        private void GK_Strike_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only a left-button press acts; right or middle clicks are ignored. The sender is
            // cast with as, so a sender that is not a Path gives null, and reading its Name then
            // throws a NullReferenceException.
            if (e.ChangedButton == MouseButton.Left && e.ButtonState == MouseButtonState.Pressed)
            {
                // Determine which key was clicked
                switch ((sender as Path).Name)
                {
                    // Maps the clicked Path's name to a row index 0–107, matching the 108 rows the
                    // US/KR loop paints. Any other name hits default and leaves
                    // GK_Strike_US_Number_Checked at its previous value. The toggle below indexes
                    // rows with GK_Strike_US_Number, which is copied from this field.
                    case "RadioButton_Escape": Class_GK_Strike.GK_Strike_US_Number_Checked = 0; break;
                    // F1 to F12 take indices 1 to 12 in order, directly after the index 0 case.
                    case "RadioButton_F1": Class_GK_Strike.GK_Strike_US_Number_Checked = 1; break;
                    case "RadioButton_F2": Class_GK_Strike.GK_Strike_US_Number_Checked = 2; break;
                    case "RadioButton_F3": Class_GK_Strike.GK_Strike_US_Number_Checked = 3; break;
                    case "RadioButton_F4": Class_GK_Strike.GK_Strike_US_Number_Checked = 4; break;
                    case "RadioButton_F5": Class_GK_Strike.GK_Strike_US_Number_Checked = 5; break;
                    case "RadioButton_F6": Class_GK_Strike.GK_Strike_US_Number_Checked = 6; break;
                    case "RadioButton_F7": Class_GK_Strike.GK_Strike_US_Number_Checked = 7; break;
                    case "RadioButton_F8": Class_GK_Strike.GK_Strike_US_Number_Checked = 8; break;
                    case "RadioButton_F9": Class_GK_Strike.GK_Strike_US_Number_Checked = 9; break;
                    case "RadioButton_F10": Class_GK_Strike.GK_Strike_US_Number_Checked = 10; break;
                    case "RadioButton_F11": Class_GK_Strike.GK_Strike_US_Number_Checked = 11; break;
                    case "RadioButton_F12": Class_GK_Strike.GK_Strike_US_Number_Checked = 12; break;
                    // Indices 13 to 25 follow, covering the print/scroll/pause group, the six-key
                    // navigation group and the four arrows.
                    case "RadioButton_PrintScreen": Class_GK_Strike.GK_Strike_US_Number_Checked = 13; break;
                    case "RadioButton_ScrollLock": Class_GK_Strike.GK_Strike_US_Number_Checked = 14; break;
                    case "RadioButton_PauseBreak": Class_GK_Strike.GK_Strike_US_Number_Checked = 15; break;
                    case "RadioButton_Insert": Class_GK_Strike.GK_Strike_US_Number_Checked = 16; break;
                    case "RadioButton_Home": Class_GK_Strike.GK_Strike_US_Number_Checked = 17; break;
                    case "RadioButton_PageUp": Class_GK_Strike.GK_Strike_US_Number_Checked = 18; break;
                    case "RadioButton_Delete": Class_GK_Strike.GK_Strike_US_Number_Checked = 19; break;
                    case "RadioButton_End": Class_GK_Strike.GK_Strike_US_Number_Checked = 20; break;
                    case "RadioButton_PageDown": Class_GK_Strike.GK_Strike_US_Number_Checked = 21; break;
                    case "RadioButton_UpArrow": Class_GK_Strike.GK_Strike_US_Number_Checked = 22; break;
                    case "RadioButton_LeftArrow": Class_GK_Strike.GK_Strike_US_Number_Checked = 23; break;
                    case "RadioButton_DownArrow": Class_GK_Strike.GK_Strike_US_Number_Checked = 24; break;
                    case "RadioButton_RightArrow": Class_GK_Strike.GK_Strike_US_Number_Checked = 25; break;
                    // The keypad shapes take indices 26 to 42.
                    case "RadioButton_NumLock": Class_GK_Strike.GK_Strike_US_Number_Checked = 26; break;
                    case "RadioButton_KeypadSlash": Class_GK_Strike.GK_Strike_US_Number_Checked = 27; break;
                    case "RadioButton_KeypadAsterisk": Class_GK_Strike.GK_Strike_US_Number_Checked = 28; break;
                    case "RadioButton_KeypadMinus": Class_GK_Strike.GK_Strike_US_Number_Checked = 29; break;
                    case "RadioButton_Keypad7": Class_GK_Strike.GK_Strike_US_Number_Checked = 30; break;
                    case "RadioButton_Keypad8": Class_GK_Strike.GK_Strike_US_Number_Checked = 31; break;
                    case "RadioButton_Keypad9": Class_GK_Strike.GK_Strike_US_Number_Checked = 32; break;
                    case "RadioButton_KeypadPlus": Class_GK_Strike.GK_Strike_US_Number_Checked = 33; break;
                    case "RadioButton_Keypad4": Class_GK_Strike.GK_Strike_US_Number_Checked = 34; break;
                    case "RadioButton_Keypad5": Class_GK_Strike.GK_Strike_US_Number_Checked = 35; break;
                    case "RadioButton_Keypad6": Class_GK_Strike.GK_Strike_US_Number_Checked = 36; break;
                    case "RadioButton_Keypad1": Class_GK_Strike.GK_Strike_US_Number_Checked = 37; break;
                    case "RadioButton_Keypad2": Class_GK_Strike.GK_Strike_US_Number_Checked = 38; break;
                    case "RadioButton_Keypad3": Class_GK_Strike.GK_Strike_US_Number_Checked = 39; break;
                    case "RadioButton_Keypad0": Class_GK_Strike.GK_Strike_US_Number_Checked = 40; break;
                    case "RadioButton_KeypadComma": Class_GK_Strike.GK_Strike_US_Number_Checked = 41; break;
                    case "RadioButton_KeypadEnter": Class_GK_Strike.GK_Strike_US_Number_Checked = 42; break;
                    // From 43 to 102, the shapes named after the main typing keys follow one after
                    // another with no gaps, so every index in that range has exactly one name.
                    case "RadioButton_GraveAccentAndTilde": Class_GK_Strike.GK_Strike_US_Number_Checked = 43; break;
                    case "RadioButton_1": Class_GK_Strike.GK_Strike_US_Number_Checked = 44; break;
                    case "RadioButton_2": Class_GK_Strike.GK_Strike_US_Number_Checked = 45; break;
                    case "RadioButton_3": Class_GK_Strike.GK_Strike_US_Number_Checked = 46; break;
                    case "RadioButton_4": Class_GK_Strike.GK_Strike_US_Number_Checked = 47; break;
                    case "RadioButton_5": Class_GK_Strike.GK_Strike_US_Number_Checked = 48; break;
                    case "RadioButton_6": Class_GK_Strike.GK_Strike_US_Number_Checked = 49; break;
                    case "RadioButton_7": Class_GK_Strike.GK_Strike_US_Number_Checked = 50; break;
                    case "RadioButton_8": Class_GK_Strike.GK_Strike_US_Number_Checked = 51; break;
                    case "RadioButton_9": Class_GK_Strike.GK_Strike_US_Number_Checked = 52; break;
                    case "RadioButton_0": Class_GK_Strike.GK_Strike_US_Number_Checked = 53; break;
                    case "RadioButton_MinusAndUnderscore": Class_GK_Strike.GK_Strike_US_Number_Checked = 54; break;
                    case "RadioButton_EqualsAndPlus": Class_GK_Strike.GK_Strike_US_Number_Checked = 55; break;
                    case "RadioButton_Backspace": Class_GK_Strike.GK_Strike_US_Number_Checked = 56; break;
                    case "RadioButton_Tab": Class_GK_Strike.GK_Strike_US_Number_Checked = 57; break;
                    case "RadioButton_Q": Class_GK_Strike.GK_Strike_US_Number_Checked = 58; break;
                    case "RadioButton_W": Class_GK_Strike.GK_Strike_US_Number_Checked = 59; break;
                    case "RadioButton_E": Class_GK_Strike.GK_Strike_US_Number_Checked = 60; break;
                    case "RadioButton_R": Class_GK_Strike.GK_Strike_US_Number_Checked = 61; break;
                    case "RadioButton_T": Class_GK_Strike.GK_Strike_US_Number_Checked = 62; break;
                    case "RadioButton_Y": Class_GK_Strike.GK_Strike_US_Number_Checked = 63; break;
                    case "RadioButton_U": Class_GK_Strike.GK_Strike_US_Number_Checked = 64; break;
                    case "RadioButton_I": Class_GK_Strike.GK_Strike_US_Number_Checked = 65; break;
                    case "RadioButton_O": Class_GK_Strike.GK_Strike_US_Number_Checked = 66; break;
                    case "RadioButton_P": Class_GK_Strike.GK_Strike_US_Number_Checked = 67; break;
                    case "RadioButton_BracketLeft": Class_GK_Strike.GK_Strike_US_Number_Checked = 68; break;
                    case "RadioButton_BracketRight": Class_GK_Strike.GK_Strike_US_Number_Checked = 69; break;
                    case "RadioButton_Backslash": Class_GK_Strike.GK_Strike_US_Number_Checked = 70; break;
                    case "RadioButton_CapsLock": Class_GK_Strike.GK_Strike_US_Number_Checked = 71; break;
                    case "RadioButton_A": Class_GK_Strike.GK_Strike_US_Number_Checked = 72; break;
                    case "RadioButton_S": Class_GK_Strike.GK_Strike_US_Number_Checked = 73; break;
                    case "RadioButton_D": Class_GK_Strike.GK_Strike_US_Number_Checked = 74; break;
                    case "RadioButton_F": Class_GK_Strike.GK_Strike_US_Number_Checked = 75; break;
                    case "RadioButton_G": Class_GK_Strike.GK_Strike_US_Number_Checked = 76; break;
                    case "RadioButton_H": Class_GK_Strike.GK_Strike_US_Number_Checked = 77; break;
                    case "RadioButton_J": Class_GK_Strike.GK_Strike_US_Number_Checked = 78; break;
                    case "RadioButton_K": Class_GK_Strike.GK_Strike_US_Number_Checked = 79; break;
                    case "RadioButton_L": Class_GK_Strike.GK_Strike_US_Number_Checked = 80; break;
                    case "RadioButton_SemicolonAndColon": Class_GK_Strike.GK_Strike_US_Number_Checked = 81; break;
                    case "RadioButton_ApostropheAndDoubleQuote": Class_GK_Strike.GK_Strike_US_Number_Checked = 82; break;
                    case "RadioButton_Enter": Class_GK_Strike.GK_Strike_US_Number_Checked = 83; break;
                    case "RadioButton_LeftShift": Class_GK_Strike.GK_Strike_US_Number_Checked = 84; break;
                    case "RadioButton_Z": Class_GK_Strike.GK_Strike_US_Number_Checked = 85; break;
                    case "RadioButton_X": Class_GK_Strike.GK_Strike_US_Number_Checked = 86; break;
                    case "RadioButton_C": Class_GK_Strike.GK_Strike_US_Number_Checked = 87; break;
                    case "RadioButton_V": Class_GK_Strike.GK_Strike_US_Number_Checked = 88; break;
                    case "RadioButton_B": Class_GK_Strike.GK_Strike_US_Number_Checked = 89; break;
                    case "RadioButton_N": Class_GK_Strike.GK_Strike_US_Number_Checked = 90; break;
                    case "RadioButton_M": Class_GK_Strike.GK_Strike_US_Number_Checked = 91; break;
                    case "RadioButton_CommaAndLessThan": Class_GK_Strike.GK_Strike_US_Number_Checked = 92; break;
                    case "RadioButton_PeriodAndBiggerThan": Class_GK_Strike.GK_Strike_US_Number_Checked = 93; break;
                    case "RadioButton_SlashAndQuestionMark": Class_GK_Strike.GK_Strike_US_Number_Checked = 94; break;
                    case "RadioButton_RightShift": Class_GK_Strike.GK_Strike_US_Number_Checked = 95; break;
                    case "RadioButton_LeftCtrl": Class_GK_Strike.GK_Strike_US_Number_Checked = 96; break;
                    case "RadioButton_LeftGui": Class_GK_Strike.GK_Strike_US_Number_Checked = 97; break;
                    case "RadioButton_LeftAlt": Class_GK_Strike.GK_Strike_US_Number_Checked = 98; break;
                    case "RadioButton_Space": Class_GK_Strike.GK_Strike_US_Number_Checked = 99; break;
                    case "RadioButton_RightAlt": Class_GK_Strike.GK_Strike_US_Number_Checked = 100; break;
                    case "RadioButton_RightGui": Class_GK_Strike.GK_Strike_US_Number_Checked = 101; break;
                    case "RadioButton_RightCtrl": Class_GK_Strike.GK_Strike_US_Number_Checked = 102; break;
                    // Indices 103 to 107 go to the last five shapes, whose names are matched
                    // exactly as they are written, lower case included.
                    case "RadioButton_MM": Class_GK_Strike.GK_Strike_US_Number_Checked = 103; break;
                    case "RadioButton_back": Class_GK_Strike.GK_Strike_US_Number_Checked = 104; break;
                    case "RadioButton_wheel": Class_GK_Strike.GK_Strike_US_Number_Checked = 105; break;
                    case "RadioButton_pause": Class_GK_Strike.GK_Strike_US_Number_Checked = 106; break;
                    case "RadioButton_next": Class_GK_Strike.GK_Strike_US_Number_Checked = 107; break;
                    // Because default changes nothing, a click on an unlisted shape still runs the
                    // toggle below, acting on the row chosen by the previous click.
                    default: break;
                }
                // From here on the toggle indexes rows with GK_Strike_US_Number. After this line
                // it always equals GK_Strike_US_Number_Checked.
                Class_GK_Strike.GK_Strike_US_Number = Class_GK_Strike.GK_Strike_US_Number_Checked;

                // Toggle selected state
                if (Class_GK_Strike.GK_Strike_US[Class_GK_Strike.GK_Strike_US_Number, 2] != 0 ||
                    Class_GK_Strike.GK_Strike_US[Class_GK_Strike.GK_Strike_US_Number, 3] != 0 ||
                    Class_GK_Strike.GK_Strike_US[Class_GK_Strike.GK_Strike_US_Number, 4] != 0)
                {
                    // This branch clears a coloured key. For example, clicking RadioButton_Q
                    // selects row 58; if that row holds (255, 0, 0), the test sees 255 != 0 and
                    // resets the row to (0, 0, 0), which the repaint loop also treats as
                    // uncoloured.
                    Class_GK_Strike
                        .GK_Strike_RadioButtonList_US[Class_GK_Strike.GK_Strike_US_Number].Fill =
                        new SolidColorBrush(Color.FromRgb(0, 0, 0));
                    // Thickness 0 hides the outline, but the Stroke brush stays assigned. It
                    // becomes visible again when the else branch sets the thickness back to 4.
                    Class_GK_Strike
                        .GK_Strike_RadioButtonList_US[Class_GK_Strike.GK_Strike_US_Number].StrokeThickness = 0;
                    // Opacity stays at 0.4, the same value the repaint loop uses, so clearing a
                    // key changes only its fill and outline.
                    Class_GK_Strike
                        .GK_Strike_RadioButtonList_US[Class_GK_Strike.GK_Strike_US_Number].Opacity = 0.4;
                    // Column 0 is set to 1 in both branches, so any click that reaches the toggle
                    // leaves it at 1.
                    Class_GK_Strike.GK_Strike_US[Class_GK_Strike.GK_Strike_US_Number, 0] = 1;
                    // Zeroing all three channels makes the next click on this key take the else
                    // branch and apply the palette colour.
                    Class_GK_Strike.GK_Strike_US[Class_GK_Strike.GK_Strike_US_Number, 2] = 0;
                    Class_GK_Strike.GK_Strike_US[Class_GK_Strike.GK_Strike_US_Number, 3] = 0;
                    Class_GK_Strike.GK_Strike_US[Class_GK_Strike.GK_Strike_US_Number, 4] = 0;
                    // Clearing column 5 matches the repaint rule that only rows with a nonzero
                    // channel carry the flag.
                    Class_GK_Strike.GK_Strike_US[Class_GK_Strike.GK_Strike_US_Number, 5] = 0;
                }
                else
                {
                    // This branch sets an uncoloured key to the palette's current colour, reading
                    // GetCurrentRGB once per channel for the fill here and again for the table
                    // below. If the palette colour is (0, 0, 0), the row stays all zero, so the
                    // next click on it lands in this branch again instead of clearing it.
                    Class_GK_Strike
                        .GK_Strike_RadioButtonList_US[Class_GK_Strike.GK_Strike_US_Number]
                        .Fill = new SolidColorBrush(Color.FromRgb(
                            MainData.main_window.ColorPalette.GetCurrentRGB[0],
                            MainData.main_window.ColorPalette.GetCurrentRGB[1],
                            MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                    // Only the thickness is set here; the outline uses whatever Stroke brush the
                    // shape already holds, which is white if the repaint loop gave it one.
                    Class_GK_Strike
                        .GK_Strike_RadioButtonList_US[Class_GK_Strike.GK_Strike_US_Number]
                        .StrokeThickness = 4;
                    // Opacity is kept at 0.4 so set and cleared keys differ only in their fill and
                    // outline.
                    Class_GK_Strike
                        .GK_Strike_RadioButtonList_US[Class_GK_Strike.GK_Strike_US_Number]
                        .Opacity = 0.4;

                    // Column 0 gets 1, the same as in the clear branch.
                    Class_GK_Strike.GK_Strike_US[Class_GK_Strike.GK_Strike_US_Number, 0] = 1;
                    // The table's channels mirror the fill just applied, so a later call to
                    // Set_GK_Strike_Customize_UI repaints this key in the same colour.
                    Class_GK_Strike.GK_Strike_US[Class_GK_Strike.GK_Strike_US_Number, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                    Class_GK_Strike.GK_Strike_US[Class_GK_Strike.GK_Strike_US_Number, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                    Class_GK_Strike.GK_Strike_US[Class_GK_Strike.GK_Strike_US_Number, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                    // Column 5 is set to 1, as the repaint loop does for every row with a nonzero
                    // channel, except when the palette colour was (0, 0, 0).
                    Class_GK_Strike.GK_Strike_US[Class_GK_Strike.GK_Strike_US_Number, 5] = 1;
                }
            }
        } // end GK_Strike_MouseDown
    }
}
