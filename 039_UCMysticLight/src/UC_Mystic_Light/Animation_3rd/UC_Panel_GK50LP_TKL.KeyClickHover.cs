/*
 * Handles mouse input on the key shapes of a keyboard panel. A left press on a key in the JP
 * layout toggles that key's stored color, and the pointer entering a key in the US layout
 * highlights it. Each handler first matches the sender Path's Name against a fixed list to get a
 * key index. It stores that index in a static field of Class_GK50LP_TKL, then uses it to index
 * that class's shape list and, for presses, its two-dimensional color table. The index lives in
 * shared static state, so the last key matched stays selected until another event sets a new one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;


namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_GK50LP_TKL : UserControl
    {
        /// <summary>
        /// Toggles one JP key between having a color and having none, on a left press. The key's
        /// shape and its row in GK50LP_TKL_JP are updated together, so later reads of the table and
        /// the on-screen shape agree. The sender must be a Path, because the as-cast yields null
        /// for any other type and reading Name on it would throw.
        /// </summary>
        private void GK50LP_TKL_MouseDown_JP(object sender, MouseButtonEventArgs e)
        {
            // Both checks are needed: ChangedButton filters out right and middle presses, and
            // ButtonState confirms this event is the press itself. Any other press leaves both the
            // table and the shape untouched.
            if (e.ChangedButton == MouseButton.Left && e.ButtonState == MouseButtonState.Pressed)
            {
                // Turns the shape's Name into a row index, from 0 for Escape to 91 for the last
                // extra key, following the keyboard's rows from top to bottom. A Name not listed
                // here keeps the index from the previous event, so the code below then acts on
                // that earlier key instead.
                switch ((sender as Path).Name)
                {
                    // The same index selects both the row in GK50LP_TKL_JP and the entry in
                    // GK50_TKL_RadioButtonList_JP, so the order of these cases must match the
                    // order of both collections. For example, "RadioButton_JP_Q" gives 41, and row
                    // 41 of the table and item 41 of the list must both describe Q.
                    case "RadioButton_JP_Escape": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 0; break;
                    case "RadioButton_JP_F1": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 1; break;
                    case "RadioButton_JP_F2": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 2; break;
                    case "RadioButton_JP_F3": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 3; break;
                    case "RadioButton_JP_F4": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 4; break;
                    case "RadioButton_JP_F5": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 5; break;
                    case "RadioButton_JP_F6": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 6; break;
                    case "RadioButton_JP_F7": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 7; break;
                    case "RadioButton_JP_F8": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 8; break;
                    case "RadioButton_JP_F9": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 9; break;
                    case "RadioButton_JP_F10": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 10; break;
                    case "RadioButton_JP_F11": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 11; break;
                    case "RadioButton_JP_F12": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 12; break;
                    case "RadioButton_JP_PrintScreen": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 13; break;
                    case "RadioButton_JP_ScrollLock": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 14; break;
                    case "RadioButton_JP_PauseBreak": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 15; break;
                    case "RadioButton_JP_Insert": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 16; break;
                    case "RadioButton_JP_Home": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 17; break;
                    case "RadioButton_JP_PageUp": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 18; break;
                    case "RadioButton_JP_Delete": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 19; break;
                    case "RadioButton_JP_End": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 20; break;
                    case "RadioButton_JP_PageDown": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 21; break;
                    case "RadioButton_JP_UpArrow": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 22; break;
                    case "RadioButton_JP_LeftArrow": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 23; break;
                    case "RadioButton_JP_DownArrow": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 24; break;
                    case "RadioButton_JP_RightArrow": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 25; break;
                    case "RadioButton_JP_GraveAccentAndTilde": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 26; break;
                    case "RadioButton_JP_1": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 27; break;
                    case "RadioButton_JP_2": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 28; break;
                    case "RadioButton_JP_3": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 29; break;
                    case "RadioButton_JP_4": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 30; break;
                    case "RadioButton_JP_5": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 31; break;
                    case "RadioButton_JP_6": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 32; break;
                    // The JP numbering has no Backslash entry at this point, so CapsLock takes 53
                    // here. The US hover mapping below gives it 54, which means an index from one
                    // layout can't be used in the other layout's collections.
                    case "RadioButton_JP_7": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 33; break;
                    case "RadioButton_JP_8": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 34; break;
                    case "RadioButton_JP_9": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 35; break;
                    case "RadioButton_JP_0": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 36; break;
                    case "RadioButton_JP_MinusAndUnderscore": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 37; break;
                    case "RadioButton_JP_EqualsAndPlus": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 38; break;
                    case "RadioButton_JP_Backspace": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 39; break;
                    case "RadioButton_JP_Tab": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 40; break;
                    case "RadioButton_JP_Q": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 41; break;
                    case "RadioButton_JP_W": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 42; break;
                    case "RadioButton_JP_E": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 43; break;
                    case "RadioButton_JP_R": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 44; break;
                    case "RadioButton_JP_T": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 45; break;
                    case "RadioButton_JP_Y": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 46; break;
                    case "RadioButton_JP_U": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 47; break;
                    case "RadioButton_JP_I": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 48; break;
                    case "RadioButton_JP_O": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 49; break;
                    case "RadioButton_JP_P": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 50; break;
                    case "RadioButton_JP_BracketLeft": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 51; break;
                    case "RadioButton_JP_BracketRight": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 52; break;
                    case "RadioButton_JP_CapsLock": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 53; break;
                    case "RadioButton_JP_A": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 54; break;
                    case "RadioButton_JP_S": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 55; break;
                    case "RadioButton_JP_D": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 56; break;
                    case "RadioButton_JP_F": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 57; break;
                    case "RadioButton_JP_G": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 58; break;
                    case "RadioButton_JP_H": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 59; break;
                    case "RadioButton_JP_J": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 60; break;
                    case "RadioButton_JP_K": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 61; break;
                    case "RadioButton_JP_L": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 62; break;
                    case "RadioButton_JP_SemicolonAndColon": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 63; break;
                    case "RadioButton_JP_ApostropheAndDoubleQuote": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 64; break;
                    case "RadioButton_JP_Enter": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 65; break;
                    case "RadioButton_JP_LeftShift": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 66; break;
                    case "RadioButton_JP_Z": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 67; break;
                    case "RadioButton_JP_X": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 68; break;
                    case "RadioButton_JP_C": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 69; break;
                    case "RadioButton_JP_V": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 70; break;
                    case "RadioButton_JP_B": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 71; break;
                    case "RadioButton_JP_N": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 72; break;
                    case "RadioButton_JP_M": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 73; break;
                    case "RadioButton_JP_CommaAndLessThan": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 74; break;
                    case "RadioButton_JP_PeriodAndBiggerThan": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 75; break;
                    case "RadioButton_JP_SlashAndQuestionMark": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 76; break;
                    case "RadioButton_JP_RightShift": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 77; break;
                    case "RadioButton_JP_LeftCtrl": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 78; break;
                    case "RadioButton_JP_LeftGui": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 79; break;
                    case "RadioButton_JP_LeftAlt": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 80; break;
                    case "RadioButton_JP_Space": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 81; break;
                    case "RadioButton_JP_RightAlt": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 82; break;
                    case "RadioButton_JP_RightGui": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 83; break;
                    case "RadioButton_JP_RightCtrl": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 84; break;
                    // Seven keys at the end of the list, 85 to 91, occur only in the JP layout,
                    // which gives 92 rows in total against 87 in the US mapping.
                    case "RadioButton_JP_dragon": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 85; break;
                    case "RadioButton_JP_JP1": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 86; break;
                    case "RadioButton_JP_JP2": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 87; break;
                    case "RadioButton_JP_JP3": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 88; break;
                    case "RadioButton_JP_JP4": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 89; break;
                    case "RadioButton_JP_JP5": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 90; break;
                    case "RadioButton_JP_JP6": Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked = 91; break;
                }

                // Columns 2, 3 and 4 of the row hold the stored red, green and blue, and any
                // nonzero channel counts as "colored", so this click clears the key. For example,
                // a stored (255, 0, 0) goes to the first branch and is reset to zeros. A stored
                // (0, 0, 0) goes to the else branch and takes the palette color. If that palette
                // color is itself black, the stored values stay all zero, and the next click takes
                // the else branch again.
                if (Class_GK50LP_TKL.GK50LP_TKL_JP[Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked, 2] != 0 || Class_GK50LP_TKL.GK50LP_TKL_JP[Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked, 3] != 0 || Class_GK50LP_TKL.GK50LP_TKL_JP[Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked, 4] != 0)
                {
                    // The cleared look is a black fill with no border at 0.4 opacity. The zero
                    // stroke thickness is what visually tells a cleared key apart from a colored
                    // one, which gets thickness 4.
                    Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP[Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                    Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP[Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked].StrokeThickness = 0;
                    Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP[Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked].Opacity = 0.4;
                    // Column 0 is set to 1 in both branches, so it records that the key was
                    // clicked, not which way it was toggled. Column 5 is the column that differs
                    // between the branches: 0 after clearing, 1 after coloring.
                    Class_GK50LP_TKL.GK50LP_TKL_JP[Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked, 0] = 1;
                    // Zeroing all three channels is what makes the next click on this key fall to
                    // the else branch. If any channel kept a nonzero value, the key could never be
                    // recolored from the palette.
                    Class_GK50LP_TKL.GK50LP_TKL_JP[Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked, 2] = 0;
                    Class_GK50LP_TKL.GK50LP_TKL_JP[Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked, 3] = 0;
                    Class_GK50LP_TKL.GK50LP_TKL_JP[Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked, 4] = 0;
                    Class_GK50LP_TKL.GK50LP_TKL_JP[Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked, 5] = 0;
                }
                else
                {
                    // The fill comes from the color palette's current selection, read as three
                    // separate elements in red, green, blue order to match Color.FromRgb's
                    // parameters. Those elements must therefore fit in a byte. GetCurrentRGB is
                    // read again for the table below, so the fill and the stored values only match
                    // if the palette doesn't change between these reads.
                    Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP[Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                    // Only the thickness is set here; the Stroke brush itself is not assigned. The
                    // border color is therefore whatever brush the shape already had, for example
                    // the white one the hover handler sets on US shapes.
                    Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP[Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked].StrokeThickness = 4;
                    // Opacity is 0.4 in both branches, so a pressed key is always drawn
                    // semi-transparent whether it was just colored or cleared.
                    Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP[Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked].Opacity = 0.4;
                    Class_GK50LP_TKL.GK50LP_TKL_JP[Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked, 0] = 1;
                    // The stored channels repeat exactly the values used for the fill, so the test
                    // at the top of this method sees them on the next click. For example, a
                    // palette of (0, 128, 255) stores 0, 128 and 255 in columns 2 to 4. Because
                    // column 3 is nonzero, the next click clears the key.
                    Class_GK50LP_TKL.GK50LP_TKL_JP[Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                    Class_GK50LP_TKL.GK50LP_TKL_JP[Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                    Class_GK50LP_TKL.GK50LP_TKL_JP[Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                    // Column 5 set to 1 marks the row as colored. This is the counterpart of the 0
                    // written in the clearing branch.
                    Class_GK50LP_TKL.GK50LP_TKL_JP[Class_GK50LP_TKL.GK50LP_TKL_JP_Number_Checked, 5] = 1;
                }
            }
        }

        /// <summary>
        /// Highlights a US key when the pointer enters its shape. It has no button check, since
        /// entering needs no press, and it writes only to the shape, never to a color table. The
        /// sender must be a Path; any other type makes the as-cast null and reading Name throws.
        /// </summary>
        private void GK50LP_TKL_MouseEnter(object sender, MouseEventArgs e)
        {
            // Maps the US shape Name to an index from 0 to 86 and stores it in
            // GK50LP_TKL_US_Number, which is separate from the JP index above. The order must
            // match GK50_TKL_RadioButtonList_US. An unlisted Name keeps the previous index, so the
            // highlight is drawn again on the last key matched.
            switch ((sender as Path).Name)
            {
                // The first 53 entries, Escape through BracketRight, use the same numbers as the
                // JP mapping. For example, "RadioButton_Q" is 41 here and "RadioButton_JP_Q" is 41
                // above.
                case "RadioButton_Escape": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 0; break;
                case "RadioButton_F1": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 1; break;
                case "RadioButton_F2": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 2; break;
                case "RadioButton_F3": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 3; break;
                case "RadioButton_F4": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 4; break;
                case "RadioButton_F5": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 5; break;
                case "RadioButton_F6": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 6; break;
                case "RadioButton_F7": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 7; break;
                case "RadioButton_F8": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 8; break;
                case "RadioButton_F9": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 9; break;
                case "RadioButton_F10": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 10; break;
                case "RadioButton_F11": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 11; break;
                case "RadioButton_F12": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 12; break;
                case "RadioButton_PrintScreen": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 13; break;
                case "RadioButton_ScrollLock": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 14; break;
                case "RadioButton_PauseBreak": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 15; break;
                case "RadioButton_Insert": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 16; break;
                case "RadioButton_Home": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 17; break;
                case "RadioButton_PageUp": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 18; break;
                case "RadioButton_Delete": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 19; break;
                case "RadioButton_End": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 20; break;
                case "RadioButton_PageDown": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 21; break;
                case "RadioButton_UpArrow": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 22; break;
                case "RadioButton_LeftArrow": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 23; break;
                case "RadioButton_DownArrow": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 24; break;
                case "RadioButton_RightArrow": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 25; break;
                case "RadioButton_GraveAccentAndTilde": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 26; break;
                case "RadioButton_1": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 27; break;
                case "RadioButton_2": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 28; break;
                case "RadioButton_3": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 29; break;
                case "RadioButton_4": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 30; break;
                case "RadioButton_5": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 31; break;
                case "RadioButton_6": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 32; break;
                case "RadioButton_7": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 33; break;
                case "RadioButton_8": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 34; break;
                case "RadioButton_9": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 35; break;
                case "RadioButton_0": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 36; break;
                case "RadioButton_MinusAndUnderscore": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 37; break;
                case "RadioButton_EqualsAndPlus": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 38; break;
                case "RadioButton_Backspace": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 39; break;
                case "RadioButton_Tab": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 40; break;
                case "RadioButton_Q": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 41; break;
                case "RadioButton_W": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 42; break;
                case "RadioButton_E": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 43; break;
                case "RadioButton_R": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 44; break;
                case "RadioButton_T": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 45; break;
                case "RadioButton_Y": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 46; break;
                case "RadioButton_U": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 47; break;
                case "RadioButton_I": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 48; break;
                case "RadioButton_O": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 49; break;
                case "RadioButton_P": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 50; break;
                case "RadioButton_BracketLeft": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 51; break;
                case "RadioButton_BracketRight": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 52; break;
                // Backslash takes 53 here, so every key after it is one higher than its JP
                // counterpart. For example, A is 55 here against 54 in the JP mapping, and
                // RightCtrl is 85 against 84.
                case "RadioButton_Backslash": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 53; break;
                case "RadioButton_CapsLock": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 54; break;
                case "RadioButton_A": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 55; break;
                case "RadioButton_S": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 56; break;
                case "RadioButton_D": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 57; break;
                case "RadioButton_F": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 58; break;
                case "RadioButton_G": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 59; break;
                case "RadioButton_H": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 60; break;
                case "RadioButton_J": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 61; break;
                case "RadioButton_K": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 62; break;
                case "RadioButton_L": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 63; break;
                case "RadioButton_SemicolonAndColon": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 64; break;
                case "RadioButton_ApostropheAndDoubleQuote": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 65; break;
                case "RadioButton_Enter": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 66; break;
                case "RadioButton_LeftShift": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 67; break;
                case "RadioButton_Z": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 68; break;
                case "RadioButton_X": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 69; break;
                case "RadioButton_C": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 70; break;
                case "RadioButton_V": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 71; break;
                case "RadioButton_B": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 72; break;
                case "RadioButton_N": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 73; break;
                case "RadioButton_M": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 74; break;
                case "RadioButton_CommaAndLessThan": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 75; break;
                case "RadioButton_PeriodAndBiggerThan": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 76; break;
                case "RadioButton_SlashAndQuestionMark": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 77; break;
                case "RadioButton_RightShift": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 78; break;
                case "RadioButton_LeftCtrl": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 79; break;
                case "RadioButton_LeftGui": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 80; break;
                case "RadioButton_LeftAlt": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 81; break;
                case "RadioButton_Space": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 82; break;
                case "RadioButton_RightAlt": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 83; break;
                case "RadioButton_RightGui": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 84; break;
                case "RadioButton_RightCtrl": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 85; break;
                // This is the last US entry, so valid indices end at 86. Any shape Name beyond
                // these cases keeps the previous index.
                case "RadioButton_MM": Class_GK50LP_TKL.GK50LP_TKL_US_Number = 86; break;
            }


            // The hover fill is white with alpha 33 out of 255, roughly 13 percent coverage. This
            // lets the shape's background show through while still marking the key. The fill the
            // shape had before is replaced, not saved.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US[Class_GK50LP_TKL.GK50LP_TKL_US_Number].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 255, 255));
            // A new white border brush replaces whatever stroke the shape had. A later
            // stroke-thickness change on this shape will therefore also draw white.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US[Class_GK50LP_TKL.GK50LP_TKL_US_Number].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US[Class_GK50LP_TKL.GK50LP_TKL_US_Number].StrokeThickness = 4;
            // Full opacity here, unlike the 0.4 the press handler sets. A hovered key is therefore
            // drawn at full strength even if it was dimmed earlier.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US[Class_GK50LP_TKL.GK50LP_TKL_US_Number].Opacity = 1;
        }
    }
}
