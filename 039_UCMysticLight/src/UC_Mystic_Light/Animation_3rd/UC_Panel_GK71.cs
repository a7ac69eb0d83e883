/*
 * Handles left clicks on the EU-layout key shapes of the GK71 panel and toggles a colour
 * assignment for each key. The handler turns the clicked Path's name into a key index and stores
 * it in the shared Class_GK71.GK71_EU_Number_Checked. It then reads and writes that key's row in
 * the shared GK71_EU table and restyles the matching shape in GK71_RadioButtonList_EU. A key whose
 * stored red, green or blue byte is non-zero is cleared back to black; otherwise it takes the
 * colour currently chosen in the main window's ColorPalette. Index i must refer to the same key in
 * both the table and the shape list.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_GK71 : UserControl
    {
        /// <summary>
        /// Toggles one key between coloured and cleared. The row layout it relies on: column 0 is
        /// set to 1 on every handled click, columns 2 to 4 hold the red, green and blue bytes, and
        /// column 5 is 1 while a colour is stored and 0 after clearing. Column 1 is never read or
        /// written here.
        /// </summary>
        private void GK71_MouseDown_EU(object sender, MouseButtonEventArgs e)
        {
            // Only a press of the left button continues. Releases and other buttons leave the
            // shared state and the shapes unchanged.
            if (e.ChangedButton == MouseButton.Left && e.ButtonState == MouseButtonState.Pressed)
            {
                // The Path's name selects the key index, from Escape at 0 up to 108. A name
                // missing from this switch does not assign anything, so GK71_EU_Number_Checked
                // keeps whatever value the previous click left in it.
                switch ((sender as Path).Name)
                {
                    case "RadioButton_EU_Escape": Class_GK71.GK71_EU_Number_Checked = 0; break;
                    case "RadioButton_EU_F1": Class_GK71.GK71_EU_Number_Checked = 1; break;
                    case "RadioButton_EU_F2": Class_GK71.GK71_EU_Number_Checked = 2; break;
                    case "RadioButton_EU_F3": Class_GK71.GK71_EU_Number_Checked = 3; break;
                    case "RadioButton_EU_F4": Class_GK71.GK71_EU_Number_Checked = 4; break;
                    case "RadioButton_EU_F5": Class_GK71.GK71_EU_Number_Checked = 5; break;
                    case "RadioButton_EU_F6": Class_GK71.GK71_EU_Number_Checked = 6; break;
                    case "RadioButton_EU_F7": Class_GK71.GK71_EU_Number_Checked = 7; break;
                    case "RadioButton_EU_F8": Class_GK71.GK71_EU_Number_Checked = 8; break;
                    case "RadioButton_EU_F9": Class_GK71.GK71_EU_Number_Checked = 9; break;
                    case "RadioButton_EU_F10": Class_GK71.GK71_EU_Number_Checked = 10; break;
                    case "RadioButton_EU_F11": Class_GK71.GK71_EU_Number_Checked = 11; break;
                    case "RadioButton_EU_F12": Class_GK71.GK71_EU_Number_Checked = 12; break;
                    case "RadioButton_EU_PrintScreen": Class_GK71.GK71_EU_Number_Checked = 13; break;
                    case "RadioButton_EU_ScrollLock": Class_GK71.GK71_EU_Number_Checked = 14; break;
                    case "RadioButton_EU_PauseBreak": Class_GK71.GK71_EU_Number_Checked = 15; break;
                    case "RadioButton_EU_Insert": Class_GK71.GK71_EU_Number_Checked = 16; break;
                    case "RadioButton_EU_Home": Class_GK71.GK71_EU_Number_Checked = 17; break;
                    case "RadioButton_EU_PageUp": Class_GK71.GK71_EU_Number_Checked = 18; break;
                    case "RadioButton_EU_Delete": Class_GK71.GK71_EU_Number_Checked = 19; break;
                    case "RadioButton_EU_End": Class_GK71.GK71_EU_Number_Checked = 20; break;
                    case "RadioButton_EU_PageDown": Class_GK71.GK71_EU_Number_Checked = 21; break;
                    case "RadioButton_EU_UpArrow": Class_GK71.GK71_EU_Number_Checked = 22; break;
                    case "RadioButton_EU_LeftArrow": Class_GK71.GK71_EU_Number_Checked = 23; break;
                    case "RadioButton_EU_DownArrow": Class_GK71.GK71_EU_Number_Checked = 24; break;
                    case "RadioButton_EU_RightArrow": Class_GK71.GK71_EU_Number_Checked = 25; break;
                    case "RadioButton_EU_NumLock": Class_GK71.GK71_EU_Number_Checked = 26; break;
                    case "RadioButton_EU_KeypadSlash": Class_GK71.GK71_EU_Number_Checked = 27; break;
                    case "RadioButton_EU_KeypadAsterisk": Class_GK71.GK71_EU_Number_Checked = 28; break;
                    case "RadioButton_EU_KeypadMinus": Class_GK71.GK71_EU_Number_Checked = 29; break;
                    case "RadioButton_EU_Keypad7": Class_GK71.GK71_EU_Number_Checked = 30; break;
                    case "RadioButton_EU_Keypad8": Class_GK71.GK71_EU_Number_Checked = 31; break;
                    case "RadioButton_EU_Keypad9": Class_GK71.GK71_EU_Number_Checked = 32; break;
                    case "RadioButton_EU_KeypadPlus": Class_GK71.GK71_EU_Number_Checked = 33; break;
                    case "RadioButton_EU_Keypad4": Class_GK71.GK71_EU_Number_Checked = 34; break;
                    case "RadioButton_EU_Keypad5": Class_GK71.GK71_EU_Number_Checked = 35; break;
                    case "RadioButton_EU_Keypad6": Class_GK71.GK71_EU_Number_Checked = 36; break;
                    case "RadioButton_EU_Keypad1": Class_GK71.GK71_EU_Number_Checked = 37; break;
                    case "RadioButton_EU_Keypad2": Class_GK71.GK71_EU_Number_Checked = 38; break;
                    case "RadioButton_EU_Keypad3": Class_GK71.GK71_EU_Number_Checked = 39; break;
                    case "RadioButton_EU_Keypad0": Class_GK71.GK71_EU_Number_Checked = 40; break;
                    case "RadioButton_EU_KeypadComma": Class_GK71.GK71_EU_Number_Checked = 41; break;
                    case "RadioButton_EU_KeypadEnter": Class_GK71.GK71_EU_Number_Checked = 42; break;
                    // Each index is both the shape's position in GK71_RadioButtonList_EU and its
                    // row in GK71_EU. Changing a number here without moving the matching entries
                    // in both places would paint one key and store the colour for another.
                    case "RadioButton_EU_GraveAccentAndTilde": Class_GK71.GK71_EU_Number_Checked = 43; break;
                    case "RadioButton_EU_1": Class_GK71.GK71_EU_Number_Checked = 44; break;
                    case "RadioButton_EU_2": Class_GK71.GK71_EU_Number_Checked = 45; break;
                    case "RadioButton_EU_3": Class_GK71.GK71_EU_Number_Checked = 46; break;
                    case "RadioButton_EU_4": Class_GK71.GK71_EU_Number_Checked = 47; break;
                    case "RadioButton_EU_5": Class_GK71.GK71_EU_Number_Checked = 48; break;
                    case "RadioButton_EU_6": Class_GK71.GK71_EU_Number_Checked = 49; break;
                    case "RadioButton_EU_7": Class_GK71.GK71_EU_Number_Checked = 50; break;
                    case "RadioButton_EU_8": Class_GK71.GK71_EU_Number_Checked = 51; break;
                    case "RadioButton_EU_9": Class_GK71.GK71_EU_Number_Checked = 52; break;
                    case "RadioButton_EU_0": Class_GK71.GK71_EU_Number_Checked = 53; break;
                    case "RadioButton_EU_MinusAndUnderscore": Class_GK71.GK71_EU_Number_Checked = 54; break;
                    case "RadioButton_EU_EqualsAndPlus": Class_GK71.GK71_EU_Number_Checked = 55; break;
                    case "RadioButton_EU_Backspace": Class_GK71.GK71_EU_Number_Checked = 56; break;
                    case "RadioButton_EU_Tab": Class_GK71.GK71_EU_Number_Checked = 57; break;
                    case "RadioButton_EU_Q": Class_GK71.GK71_EU_Number_Checked = 58; break;
                    case "RadioButton_EU_W": Class_GK71.GK71_EU_Number_Checked = 59; break;
                    case "RadioButton_EU_E": Class_GK71.GK71_EU_Number_Checked = 60; break;
                    case "RadioButton_EU_R": Class_GK71.GK71_EU_Number_Checked = 61; break;
                    case "RadioButton_EU_T": Class_GK71.GK71_EU_Number_Checked = 62; break;
                    case "RadioButton_EU_Y": Class_GK71.GK71_EU_Number_Checked = 63; break;
                    case "RadioButton_EU_U": Class_GK71.GK71_EU_Number_Checked = 64; break;
                    case "RadioButton_EU_I": Class_GK71.GK71_EU_Number_Checked = 65; break;
                    case "RadioButton_EU_O": Class_GK71.GK71_EU_Number_Checked = 66; break;
                    case "RadioButton_EU_P": Class_GK71.GK71_EU_Number_Checked = 67; break;
                    case "RadioButton_EU_BracketLeft": Class_GK71.GK71_EU_Number_Checked = 68; break;
                    case "RadioButton_EU_BracketRight": Class_GK71.GK71_EU_Number_Checked = 69; break;
                    case "RadioButton_EU_CapsLock": Class_GK71.GK71_EU_Number_Checked = 70; break;
                    case "RadioButton_EU_A": Class_GK71.GK71_EU_Number_Checked = 71; break;
                    case "RadioButton_EU_S": Class_GK71.GK71_EU_Number_Checked = 72; break;
                    case "RadioButton_EU_D": Class_GK71.GK71_EU_Number_Checked = 73; break;
                    case "RadioButton_EU_F": Class_GK71.GK71_EU_Number_Checked = 74; break;
                    case "RadioButton_EU_G": Class_GK71.GK71_EU_Number_Checked = 75; break;
                    case "RadioButton_EU_H": Class_GK71.GK71_EU_Number_Checked = 76; break;
                    case "RadioButton_EU_J": Class_GK71.GK71_EU_Number_Checked = 77; break;
                    case "RadioButton_EU_K": Class_GK71.GK71_EU_Number_Checked = 78; break;
                    case "RadioButton_EU_L": Class_GK71.GK71_EU_Number_Checked = 79; break;
                    case "RadioButton_EU_SemicolonAndColon": Class_GK71.GK71_EU_Number_Checked = 80; break;
                    case "RadioButton_EU_ApostropheAndDoubleQuote": Class_GK71.GK71_EU_Number_Checked = 81; break;
                    case "RadioButton_EU_Enter": Class_GK71.GK71_EU_Number_Checked = 82; break;
                    case "RadioButton_EU_LeftShift": Class_GK71.GK71_EU_Number_Checked = 83; break;
                    case "RadioButton_EU_Z": Class_GK71.GK71_EU_Number_Checked = 84; break;
                    case "RadioButton_EU_X": Class_GK71.GK71_EU_Number_Checked = 85; break;
                    case "RadioButton_EU_C": Class_GK71.GK71_EU_Number_Checked = 86; break;
                    case "RadioButton_EU_V": Class_GK71.GK71_EU_Number_Checked = 87; break;
                    case "RadioButton_EU_B": Class_GK71.GK71_EU_Number_Checked = 88; break;
                    case "RadioButton_EU_N": Class_GK71.GK71_EU_Number_Checked = 89; break;
                    case "RadioButton_EU_M": Class_GK71.GK71_EU_Number_Checked = 90; break;
                    case "RadioButton_EU_CommaAndLessThan": Class_GK71.GK71_EU_Number_Checked = 91; break;
                    case "RadioButton_EU_PeriodAndBiggerThan": Class_GK71.GK71_EU_Number_Checked = 92; break;
                    case "RadioButton_EU_SlashAndQuestionMark": Class_GK71.GK71_EU_Number_Checked = 93; break;
                    case "RadioButton_EU_RightShift": Class_GK71.GK71_EU_Number_Checked = 94; break;
                    case "RadioButton_EU_LeftCtrl": Class_GK71.GK71_EU_Number_Checked = 95; break;
                    case "RadioButton_EU_LeftGui": Class_GK71.GK71_EU_Number_Checked = 96; break;
                    case "RadioButton_EU_LeftAlt": Class_GK71.GK71_EU_Number_Checked = 97; break;
                    case "RadioButton_EU_Space": Class_GK71.GK71_EU_Number_Checked = 98; break;
                    case "RadioButton_EU_RightAlt": Class_GK71.GK71_EU_Number_Checked = 99; break;
                    case "RadioButton_EU_RightGui": Class_GK71.GK71_EU_Number_Checked = 100; break;
                    case "RadioButton_EU_RightCtrl": Class_GK71.GK71_EU_Number_Checked = 101; break;
                    case "RadioButton_EU_MM": Class_GK71.GK71_EU_Number_Checked = 102; break;
                    case "RadioButton_EU_Backslash": Class_GK71.GK71_EU_Number_Checked = 103; break;
                    case "RadioButton_EU_TildeHashtag": Class_GK71.GK71_EU_Number_Checked = 104; break;
                    // The last four cases, 105 to 108, come after the modifier keys. Index 108 is
                    // the highest one assigned, so the table and the shape list each need at least
                    // 109 entries.
                    case "RadioButton_EU_back": Class_GK71.GK71_EU_Number_Checked = 105; break;
                    case "RadioButton_EU_play_pause": Class_GK71.GK71_EU_Number_Checked = 106; break;
                    case "RadioButton_EU_next": Class_GK71.GK71_EU_Number_Checked = 107; break;
                    case "RadioButton_EU_mute": Class_GK71.GK71_EU_Number_Checked = 108; break;
                }
                // Any non-zero colour byte counts as an assignment, so the click clears it. For
                // example, a key stored as (255, 0, 0) has column 2 non-zero and takes the
                // clearing branch. A key stored as (0, 0, 0) fails all three tests and is treated
                // as unassigned, so clicking it applies the palette colour again instead of
                // clearing it.
                if (Class_GK71.GK71_EU[Class_GK71.GK71_EU_Number_Checked, 2] != 0
                    || Class_GK71.GK71_EU[Class_GK71.GK71_EU_Number_Checked, 3] != 0
                    || Class_GK71.GK71_EU[Class_GK71.GK71_EU_Number_Checked, 4] != 0)
                {
                    // Clearing fills the shape with black and sets its outline width to zero,
                    // which shows that no colour is set. Opacity is 0.4 in both branches, so only
                    // the fill and the stroke tell the two states apart.
                    Class_GK71.GK71_RadioButtonList_EU[Class_GK71.GK71_EU_Number_Checked].Fill =
                        new SolidColorBrush(Color.FromRgb(0, 0, 0));
                    Class_GK71.GK71_RadioButtonList_EU[Class_GK71.GK71_EU_Number_Checked].StrokeThickness = 0;
                    Class_GK71.GK71_RadioButtonList_EU[Class_GK71.GK71_EU_Number_Checked].Opacity = 0.4;
                    // Column 0 becomes 1 in both branches, so it records that the key was clicked,
                    // not whether it holds a colour. Column 5 carries that difference.
                    Class_GK71.GK71_EU[Class_GK71.GK71_EU_Number_Checked, 0] = 1;
                    Class_GK71.GK71_EU[Class_GK71.GK71_EU_Number_Checked, 2] = 0;
                    Class_GK71.GK71_EU[Class_GK71.GK71_EU_Number_Checked, 3] = 0;
                    Class_GK71.GK71_EU[Class_GK71.GK71_EU_Number_Checked, 4] = 0;
                    Class_GK71.GK71_EU[Class_GK71.GK71_EU_Number_Checked, 5] = 0;
                    // Setting the selection to 255, outside the 0 to 108 range this handler
                    // assigns, leaves no key selected after a clear. The colouring branch keeps
                    // the clicked index instead.
                    Class_GK71.GK71_EU_Number_Checked = 255;
                }
                else
                {
                    // GetCurrentRGB is read as red, green and blue at indices 0, 1 and 2, matching
                    // the argument order of Color.FromRgb. The stored bytes below come from the
                    // same three positions, so the shape's fill and the table row describe the
                    // same colour.
                    Class_GK71.GK71_RadioButtonList_EU[Class_GK71.GK71_EU_Number_Checked].Fill =
                        new SolidColorBrush(Color.FromRgb(
                            MainData.main_window.ColorPalette.GetCurrentRGB[0],
                            MainData.main_window.ColorPalette.GetCurrentRGB[1],
                            MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                    // A stroke thickness of 4 outlines the key as coloured, in contrast with the
                    // zero-width stroke of a cleared key.
                    Class_GK71.GK71_RadioButtonList_EU[Class_GK71.GK71_EU_Number_Checked].StrokeThickness = 4;
                    Class_GK71.GK71_RadioButtonList_EU[Class_GK71.GK71_EU_Number_Checked].Opacity = 0.4;
                    Class_GK71.GK71_EU[Class_GK71.GK71_EU_Number_Checked, 0] = 1;
                    // Storing the colour in columns 2 to 4 is what sends the next click on this
                    // key into the clearing branch, provided at least one channel is non-zero. A
                    // palette colour of pure black is stored as all zeros and looks unassigned to
                    // the test above.
                    Class_GK71.GK71_EU[Class_GK71.GK71_EU_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                    Class_GK71.GK71_EU[Class_GK71.GK71_EU_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                    Class_GK71.GK71_EU[Class_GK71.GK71_EU_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                    // Column 5 becomes 1 together with the colour and goes back to 0 on clear. It
                    // marks which rows hold an assignment, even when every stored channel is zero.
                    Class_GK71.GK71_EU[Class_GK71.GK71_EU_Number_Checked, 5] = 1;
                }
            }
        }
    }
}
