/*
 * Toggles the stored color of one key on the EU keyboard layout when the user left-clicks that
 * key's shape in the GK Strike panel. GK_Strike_MouseDown_EU first turns the clicked Path's Name
 * into a key index from 0 to 108 and records it in the shared
 * Class_GK_Strike.GK_Strike_EU_Number_Checked. That index then selects both a row of the
 * GK_Strike_EU data table and the matching shape in GK_Strike_RadioButtonList_EU, so both must
 * list the keys in the same order. The table, not the shape, decides what happens: a key whose
 * red, green or blue column is nonzero is cleared. Any other key takes the color currently
 * selected in MainData.main_window.ColorPalette, and its fill, stroke and table row are updated
 * together.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_GK_Strike : UserControl
    {

        #region // GK STRIKE EVENT UI_EU
        // RadioButton mouse down event
        private void GK_Strike_MouseDown_EU(object sender, MouseButtonEventArgs e)
        {
            // Only a left-button press goes on. A right or middle click, or an event whose button
            // state is not Pressed, leaves the index, the table and the shapes untouched. For
            // example, a right click on RadioButton_EU_A returns here, and index 71 is never
            // recorded.
            if ((e.ChangedButton != MouseButton.Left) || (e.ButtonState != MouseButtonState.Pressed))
            {
                // Returning before the switch keeps GK_Strike_EU_Number_Checked at the key from
                // the last accepted click.
                return;
            }

            // The cast means this handler must only be attached to Path elements, since any other
            // sender throws InvalidCastException. Names are matched exactly and are
            // case-sensitive. A name with no case leaves GK_Strike_EU_Number_Checked holding
            // whatever it held before, and the code after the switch acts on that earlier index.
            switch (((Path)sender).Name)
            {
                // The number chosen in each case is both the row used in GK_Strike_EU and the
                // position used in GK_Strike_RadioButtonList_EU. Renumbering a case without
                // reordering both tables ties a shape to another key's data. Indexes 0 to 15 run
                // left to right: Escape, F1 to F12, PrintScreen, ScrollLock and PauseBreak.
                case "RadioButton_EU_Escape":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 0;
                    break;
                case "RadioButton_EU_F1":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 1;
                    break;
                case "RadioButton_EU_F2":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 2;
                    break;
                case "RadioButton_EU_F3":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 3;
                    break;
                case "RadioButton_EU_F4":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 4;
                    break;
                case "RadioButton_EU_F5":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 5;
                    break;
                case "RadioButton_EU_F6":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 6;
                    break;
                case "RadioButton_EU_F7":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 7;
                    break;
                case "RadioButton_EU_F8":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 8;
                    break;
                case "RadioButton_EU_F9":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 9;
                    break;
                case "RadioButton_EU_F10":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 10;
                    break;
                case "RadioButton_EU_F11":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 11;
                    break;
                case "RadioButton_EU_F12":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 12;
                    break;
                case "RadioButton_EU_PrintScreen":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 13;
                    break;
                case "RadioButton_EU_ScrollLock":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 14;
                    break;
                case "RadioButton_EU_PauseBreak":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 15;
                    break;
                // Indexes 16 to 21 are the block of six navigation keys, read Insert, Home,
                // PageUp, then Delete, End, PageDown. Indexes 22 to 25 are the arrows, with
                // UpArrow first.
                case "RadioButton_EU_Insert":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 16;
                    break;
                case "RadioButton_EU_Home":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 17;
                    break;
                case "RadioButton_EU_PageUp":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 18;
                    break;
                case "RadioButton_EU_Delete":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 19;
                    break;
                case "RadioButton_EU_End":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 20;
                    break;
                case "RadioButton_EU_PageDown":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 21;
                    break;
                case "RadioButton_EU_UpArrow":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 22;
                    break;
                case "RadioButton_EU_LeftArrow":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 23;
                    break;
                case "RadioButton_EU_DownArrow":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 24;
                    break;
                case "RadioButton_EU_RightArrow":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 25;
                    break;
                // Indexes 26 to 42 cover the numeric keypad row by row. KeypadPlus comes right
                // after Keypad9, and KeypadEnter is last at 42.
                case "RadioButton_EU_NumLock":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 26;
                    break;
                case "RadioButton_EU_KeypadSlash":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 27;
                    break;
                case "RadioButton_EU_KeypadAsterisk":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 28;
                    break;
                case "RadioButton_EU_KeypadMinus":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 29;
                    break;
                case "RadioButton_EU_Keypad7":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 30;
                    break;
                case "RadioButton_EU_Keypad8":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 31;
                    break;
                case "RadioButton_EU_Keypad9":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 32;
                    break;
                case "RadioButton_EU_KeypadPlus":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 33;
                    break;
                case "RadioButton_EU_Keypad4":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 34;
                    break;
                case "RadioButton_EU_Keypad5":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 35;
                    break;
                case "RadioButton_EU_Keypad6":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 36;
                    break;
                case "RadioButton_EU_Keypad1":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 37;
                    break;
                case "RadioButton_EU_Keypad2":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 38;
                    break;
                case "RadioButton_EU_Keypad3":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 39;
                    break;
                case "RadioButton_EU_Keypad0":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 40;
                    break;
                case "RadioButton_EU_KeypadComma":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 41;
                    break;
                case "RadioButton_EU_KeypadEnter":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 42;
                    break;
                // From 43 onward the main typing area follows row by row. 43 to 56 is the number
                // row, ending with Backspace. 57 to 69 starts with Tab. 70 to 82 starts with
                // CapsLock and ends with Enter. 83 to 94 runs from LeftShift to RightShift.
                case "RadioButton_EU_GraveAccentAndTilde":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 43;
                    break;
                case "RadioButton_EU_1":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 44;
                    break;
                case "RadioButton_EU_2":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 45;
                    break;
                case "RadioButton_EU_3":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 46;
                    break;
                case "RadioButton_EU_4":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 47;
                    break;
                case "RadioButton_EU_5":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 48;
                    break;
                case "RadioButton_EU_6":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 49;
                    break;
                case "RadioButton_EU_7":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 50;
                    break;
                case "RadioButton_EU_8":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 51;
                    break;
                case "RadioButton_EU_9":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 52;
                    break;
                case "RadioButton_EU_0":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 53;
                    break;
                case "RadioButton_EU_MinusAndUnderscore":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 54;
                    break;
                case "RadioButton_EU_EqualsAndPlus":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 55;
                    break;
                case "RadioButton_EU_Backspace":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 56;
                    break;
                case "RadioButton_EU_Tab":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 57;
                    break;
                case "RadioButton_EU_Q":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 58;
                    break;
                case "RadioButton_EU_W":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 59;
                    break;
                case "RadioButton_EU_E":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 60;
                    break;
                case "RadioButton_EU_R":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 61;
                    break;
                case "RadioButton_EU_T":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 62;
                    break;
                case "RadioButton_EU_Y":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 63;
                    break;
                case "RadioButton_EU_U":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 64;
                    break;
                case "RadioButton_EU_I":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 65;
                    break;
                case "RadioButton_EU_O":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 66;
                    break;
                case "RadioButton_EU_P":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 67;
                    break;
                case "RadioButton_EU_BracketLeft":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 68;
                    break;
                case "RadioButton_EU_BracketRight":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 69;
                    break;
                case "RadioButton_EU_CapsLock":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 70;
                    break;
                case "RadioButton_EU_A":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 71;
                    break;
                case "RadioButton_EU_S":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 72;
                    break;
                case "RadioButton_EU_D":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 73;
                    break;
                case "RadioButton_EU_F":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 74;
                    break;
                case "RadioButton_EU_G":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 75;
                    break;
                case "RadioButton_EU_H":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 76;
                    break;
                case "RadioButton_EU_J":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 77;
                    break;
                case "RadioButton_EU_K":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 78;
                    break;
                case "RadioButton_EU_L":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 79;
                    break;
                case "RadioButton_EU_SemicolonAndColon":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 80;
                    break;
                case "RadioButton_EU_ApostropheAndDoubleQuote":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 81;
                    break;
                case "RadioButton_EU_Enter":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 82;
                    break;
                case "RadioButton_EU_LeftShift":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 83;
                    break;
                case "RadioButton_EU_Z":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 84;
                    break;
                case "RadioButton_EU_X":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 85;
                    break;
                case "RadioButton_EU_C":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 86;
                    break;
                case "RadioButton_EU_V":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 87;
                    break;
                case "RadioButton_EU_B":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 88;
                    break;
                case "RadioButton_EU_N":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 89;
                    break;
                case "RadioButton_EU_M":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 90;
                    break;
                case "RadioButton_EU_CommaAndLessThan":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 91;
                    break;
                case "RadioButton_EU_PeriodAndBiggerThan":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 92;
                    break;
                case "RadioButton_EU_SlashAndQuestionMark":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 93;
                    break;
                case "RadioButton_EU_RightShift":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 94;
                    break;
                // Indexes 95 to 101 form the bottom modifier row, with Space at 98 between the
                // left and right modifiers.
                case "RadioButton_EU_LeftCtrl":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 95;
                    break;
                case "RadioButton_EU_LeftGui":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 96;
                    break;
                case "RadioButton_EU_LeftAlt":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 97;
                    break;
                case "RadioButton_EU_Space":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 98;
                    break;
                case "RadioButton_EU_RightAlt":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 99;
                    break;
                case "RadioButton_EU_RightGui":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 100;
                    break;
                case "RadioButton_EU_RightCtrl":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 101;
                    break;
                // The last seven cases, 102 to 108, follow the bottom row. With 109 cases in all,
                // GK_Strike_EU needs at least 109 rows and GK_Strike_RadioButtonList_EU at least
                // 109 shapes; otherwise indexing below throws.
                case "RadioButton_EU_MM":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 102;
                    break;
                case "RadioButton_EU_Backslash":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 103;
                    break;
                case "RadioButton_EU_TildeHashtag":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 104;
                    break;
                case "RadioButton_EU_back":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 105;
                    break;
                case "RadioButton_EU_wheel":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 106;
                    break;
                case "RadioButton_EU_pause":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 107;
                    break;
                case "RadioButton_EU_next":
                    Class_GK_Strike.GK_Strike_EU_Number_Checked = 108;
                    break;
            }

            // if what is clicked has colors...
            if (Class_GK_Strike.GK_Strike_EU[Class_GK_Strike.GK_Strike_EU_Number_Checked, 2] != 0 ||
                Class_GK_Strike.GK_Strike_EU[Class_GK_Strike.GK_Strike_EU_Number_Checked, 3] != 0 ||
                 Class_GK_Strike.GK_Strike_EU[Class_GK_Strike.GK_Strike_EU_Number_Checked, 4] != 0
                )
            {
                // Delete UI colors, stroke

                Class_GK_Strike.GK_Strike_RadioButtonList_EU[Class_GK_Strike.GK_Strike_EU_Number_Checked].Fill = (SolidColorBrush)new BrushConverter().ConvertFrom("#000000");
                // This branch runs when any of columns 2, 3 or 4 of the key's row is nonzero; even
                // a stored (0, 0, 5) counts as colored. The fill set just above goes black, and a
                // zero stroke hides the border that the coloring branch draws at thickness 4.
                Class_GK_Strike.GK_Strike_RadioButtonList_EU[Class_GK_Strike.GK_Strike_EU_Number_Checked].StrokeThickness = 0;
                // Opacity is 0.4 in both branches, so only the fill and the stroke show whether a
                // key is set.
                Class_GK_Strike.GK_Strike_RadioButtonList_EU[Class_GK_Strike.GK_Strike_EU_Number_Checked].Opacity = 0.4;

                // Delete color data
                Class_GK_Strike.GK_Strike_EU[Class_GK_Strike.GK_Strike_EU_Number_Checked, 0] = 1;
                // Column 0 is set to 1 in both branches, and column 1 is never touched in this
                // handler. Zeroing the color columns 2 to 4 is what sends the next click on this
                // key to the else branch, so it is colored again.
                Class_GK_Strike.GK_Strike_EU[Class_GK_Strike.GK_Strike_EU_Number_Checked, 2] = 0;
                Class_GK_Strike.GK_Strike_EU[Class_GK_Strike.GK_Strike_EU_Number_Checked, 3] = 0;
                Class_GK_Strike.GK_Strike_EU[Class_GK_Strike.GK_Strike_EU_Number_Checked, 4] = 0;
                // Column 5 works as the key's on flag: 0 after clearing and 1 after a color is
                // written. It stays in step with columns 2 to 4, except when the written color is
                // all zero.
                Class_GK_Strike.GK_Strike_EU[Class_GK_Strike.GK_Strike_EU_Number_Checked, 5] = 0;

            }
            // if it doesn't have color...
            else
            {
                // Write UI colors, stroke
                Class_GK_Strike.GK_Strike_RadioButtonList_EU[Class_GK_Strike.GK_Strike_EU_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                // The fill above is a new SolidColorBrush built from the palette's current color.
                // A thickness of 4 adds the border that marks a colored key, and the clearing
                // branch sets it back to 0.
                Class_GK_Strike.GK_Strike_RadioButtonList_EU[Class_GK_Strike.GK_Strike_EU_Number_Checked].StrokeThickness = 4;
                // The opacity is the same 0.4 used when clearing, so the chosen color appears
                // dimmed on the shape.
                Class_GK_Strike.GK_Strike_RadioButtonList_EU[Class_GK_Strike.GK_Strike_EU_Number_Checked].Opacity = 0.4;

                // Write color data
                Class_GK_Strike.GK_Strike_EU[Class_GK_Strike.GK_Strike_EU_Number_Checked, 0] = 1;
                // Columns 2, 3 and 4 copy GetCurrentRGB indexes 0, 1 and 2. A palette color of
                // (255, 128, 0) stores 255, 128 and 0, so the next click on this key clears it. If
                // the palette color is (0, 0, 0), all three columns stay zero, so the next click
                // writes the color again instead of clearing.
                Class_GK_Strike.GK_Strike_EU[Class_GK_Strike.GK_Strike_EU_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                Class_GK_Strike.GK_Strike_EU[Class_GK_Strike.GK_Strike_EU_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                Class_GK_Strike.GK_Strike_EU[Class_GK_Strike.GK_Strike_EU_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                // Setting column 5 to 1 pairs with the 0 written by the clearing branch. After a
                // non-black color is written, the row reads 1 in column 0 and column 5, with the
                // color in between.
                Class_GK_Strike.GK_Strike_EU[Class_GK_Strike.GK_Strike_EU_Number_Checked, 5] = 1;
            }
         }
        #endregion

    }
}
