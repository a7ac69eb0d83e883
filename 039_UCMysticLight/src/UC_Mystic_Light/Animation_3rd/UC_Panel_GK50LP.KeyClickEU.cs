/*
 * Turns a left-click on one key shape of the on-screen keyboard panel into a toggle of that key's
 * stored color. The handler maps the clicked Path's name to a fixed key index from 0 to 104 and
 * saves it in the static field Class_GK50LP.GK50LP_EU_Number_Checked. It then uses that index both
 * as a row of the Class_GK50LP.GK50LP_EU table and as a position in
 * Class_GK50LP.GK50_RadioButtonList_EU. A key that already holds a nonzero color is reset to black
 * with no outline, while an uncolored key takes the color currently chosen in the main window's
 * color palette. Because the table and the shape list are read with the same index, their order
 * must match the numbering in the switch.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_GK50LP.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_GK50LP : UserControl
    {



        /// <summary>
        /// Handles a mouse press on one key shape and returns nothing. Its effects are on the
        /// static table, the static shape list and the selected-index field, which other code can
        /// read afterwards. The switch must run before the toggle, because the toggle reads the
        /// index that the switch has just written.
        /// </summary>
        private void GK50LP_MouseDown_EU(object sender, MouseButtonEventArgs e)
        {
            // Only a left button going down is acted on, so right or middle clicks and button
            // releases leave both the table and the shapes untouched.
            if (e.ChangedButton == MouseButton.Left && e.ButtonState == MouseButtonState.Pressed)
            {
                // The handler expects the sender to be a Path whose XAML name is one of the names
                // below, and the name alone decides the row index. A name that matches no case
                // leaves the selected index at whatever value it held before, so the toggle below
                // then acts on the previously chosen key.
                switch ((sender as System.Windows.Shapes.Path).Name)
                {
                    // Indices 0 to 12 run along the top row, Escape first and then F1 through F12,
                    // so each function key's index equals its number; for example, F7 gives 7.
                    case "RadioButton_EU_Escape":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 0;
                        break;
                    case "RadioButton_EU_F1":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 1;
                        break;
                    case "RadioButton_EU_F2":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 2;
                        break;
                    case "RadioButton_EU_F3":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 3;
                        break;
                    case "RadioButton_EU_F4":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 4;
                        break;
                    case "RadioButton_EU_F5":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 5;
                        break;
                    case "RadioButton_EU_F6":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 6;
                        break;
                    case "RadioButton_EU_F7":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 7;
                        break;
                    case "RadioButton_EU_F8":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 8;
                        break;
                    case "RadioButton_EU_F9":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 9;
                        break;
                    case "RadioButton_EU_F10":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 10;
                        break;
                    case "RadioButton_EU_F11":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 11;
                        break;
                    case "RadioButton_EU_F12":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 12;
                        break;
                    // Indices 13 to 15 cover the three keys to the right of the function row:
                    // Print Screen, Scroll Lock and Pause Break.
                    case "RadioButton_EU_PrintScreen":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 13;
                        break;
                    case "RadioButton_EU_ScrollLock":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 14;
                        break;
                    case "RadioButton_EU_PauseBreak":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 15;
                        break;
                    // Indices 16 to 21 cover the six-key block of Insert, Home, Page Up, Delete,
                    // End and Page Down, in that order.
                    case "RadioButton_EU_Insert":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 16;
                        break;
                    case "RadioButton_EU_Home":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 17;
                        break;
                    case "RadioButton_EU_PageUp":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 18;
                        break;
                    case "RadioButton_EU_Delete":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 19;
                        break;
                    case "RadioButton_EU_End":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 20;
                        break;
                    case "RadioButton_EU_PageDown":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 21;
                        break;
                    // Indices 22 to 25 are the arrow keys, ordered up, left, down, right.
                    case "RadioButton_EU_UpArrow":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 22;
                        break;
                    case "RadioButton_EU_LeftArrow":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 23;
                        break;
                    case "RadioButton_EU_DownArrow":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 24;
                        break;
                    case "RadioButton_EU_RightArrow":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 25;
                        break;
                    // Indices 26 to 42 cover the numeric keypad, read row by row from Num Lock
                    // down to the keypad Enter, with the keypad plus coming after 9 and before 4.
                    case "RadioButton_EU_NumLock":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 26;
                        break;
                    case "RadioButton_EU_KeypadSlash":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 27;
                        break;
                    case "RadioButton_EU_KeypadAsterisk":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 28;
                        break;
                    case "RadioButton_EU_KeypadMinus":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 29;
                        break;
                    case "RadioButton_EU_Keypad7":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 30;
                        break;
                    case "RadioButton_EU_Keypad8":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 31;
                        break;
                    case "RadioButton_EU_Keypad9":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 32;
                        break;
                    case "RadioButton_EU_KeypadPlus":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 33;
                        break;
                    case "RadioButton_EU_Keypad4":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 34;
                        break;
                    case "RadioButton_EU_Keypad5":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 35;
                        break;
                    case "RadioButton_EU_Keypad6":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 36;
                        break;
                    case "RadioButton_EU_Keypad1":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 37;
                        break;
                    case "RadioButton_EU_Keypad2":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 38;
                        break;
                    case "RadioButton_EU_Keypad3":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 39;
                        break;
                    case "RadioButton_EU_Keypad0":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 40;
                        break;
                    case "RadioButton_EU_KeypadComma":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 41;
                        break;
                    case "RadioButton_EU_KeypadEnter":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 42;
                        break;
                    // Indices 43 to 56 are the number row from the grave accent key through
                    // Backspace. Digit keys 1 to 9 map to 44 to 52, and 0 comes after 9 at 53.
                    case "RadioButton_EU_GraveAccentAndTilde":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 43;
                        break;
                    case "RadioButton_EU_1":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 44;
                        break;
                    case "RadioButton_EU_2":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 45;
                        break;
                    case "RadioButton_EU_3":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 46;
                        break;
                    case "RadioButton_EU_4":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 47;
                        break;
                    case "RadioButton_EU_5":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 48;
                        break;
                    case "RadioButton_EU_6":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 49;
                        break;
                    case "RadioButton_EU_7":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 50;
                        break;
                    case "RadioButton_EU_8":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 51;
                        break;
                    case "RadioButton_EU_9":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 52;
                        break;
                    case "RadioButton_EU_0":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 53;
                        break;
                    case "RadioButton_EU_MinusAndUnderscore":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 54;
                        break;
                    case "RadioButton_EU_EqualsAndPlus":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 55;
                        break;
                    case "RadioButton_EU_Backspace":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 56;
                        break;
                    // Indices 57 to 69 are the Tab row, with the letters in their on-keyboard
                    // order rather than alphabetical order.
                    case "RadioButton_EU_Tab":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 57;
                        break;
                    case "RadioButton_EU_Q":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 58;
                        break;
                    case "RadioButton_EU_W":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 59;
                        break;
                    case "RadioButton_EU_E":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 60;
                        break;
                    case "RadioButton_EU_R":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 61;
                        break;
                    case "RadioButton_EU_T":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 62;
                        break;
                    case "RadioButton_EU_Y":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 63;
                        break;
                    case "RadioButton_EU_U":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 64;
                        break;
                    case "RadioButton_EU_I":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 65;
                        break;
                    case "RadioButton_EU_O":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 66;
                        break;
                    case "RadioButton_EU_P":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 67;
                        break;
                    case "RadioButton_EU_BracketLeft":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 68;
                        break;
                    case "RadioButton_EU_BracketRight":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 69;
                        break;
                    // Indices 70 to 82 are the Caps Lock row, ending with Enter.
                    case "RadioButton_EU_CapsLock":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 70;
                        break;
                    case "RadioButton_EU_A":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 71;
                        break;
                    case "RadioButton_EU_S":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 72;
                        break;
                    case "RadioButton_EU_D":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 73;
                        break;
                    case "RadioButton_EU_F":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 74;
                        break;
                    case "RadioButton_EU_G":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 75;
                        break;
                    case "RadioButton_EU_H":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 76;
                        break;
                    case "RadioButton_EU_J":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 77;
                        break;
                    case "RadioButton_EU_K":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 78;
                        break;
                    case "RadioButton_EU_L":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 79;
                        break;
                    case "RadioButton_EU_SemicolonAndColon":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 80;
                        break;
                    case "RadioButton_EU_ApostropheAndDoubleQuote":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 81;
                        break;
                    case "RadioButton_EU_Enter":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 82;
                        break;
                    // Indices 83 to 94 are the Shift row, from left Shift to right Shift.
                    case "RadioButton_EU_LeftShift":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 83;
                        break;
                    case "RadioButton_EU_Z":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 84;
                        break;
                    case "RadioButton_EU_X":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 85;
                        break;
                    case "RadioButton_EU_C":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 86;
                        break;
                    case "RadioButton_EU_V":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 87;
                        break;
                    case "RadioButton_EU_B":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 88;
                        break;
                    case "RadioButton_EU_N":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 89;
                        break;
                    case "RadioButton_EU_M":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 90;
                        break;
                    case "RadioButton_EU_CommaAndLessThan":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 91;
                        break;
                    case "RadioButton_EU_PeriodAndBiggerThan":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 92;
                        break;
                    case "RadioButton_EU_SlashAndQuestionMark":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 93;
                        break;
                    case "RadioButton_EU_RightShift":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 94;
                        break;
                    // Indices 95 to 101 are the bottom row: the left modifiers, then Space, then
                    // the right modifiers.
                    case "RadioButton_EU_LeftCtrl":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 95;
                        break;
                    case "RadioButton_EU_LeftGui":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 96;
                        break;
                    case "RadioButton_EU_LeftAlt":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 97;
                        break;
                    case "RadioButton_EU_Space":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 98;
                        break;
                    case "RadioButton_EU_RightAlt":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 99;
                        break;
                    case "RadioButton_EU_RightGui":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 100;
                        break;
                    case "RadioButton_EU_RightCtrl":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 101;
                        break;
                    // The last three names, dragon, Code45 and Code42, take indices 102 to 104.
                    // The table and the shape list therefore need at least 105 entries for every
                    // case to stay in range.
                    case "RadioButton_EU_dragon":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 102;
                        break;
                    case "RadioButton_EU_Code45":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 103;
                        break;
                    case "RadioButton_EU_Code42":
                        Class_GK50LP.GK50LP_EU_Number_Checked = 104;
                        break;
                } //switch

                // Columns 2, 3 and 4 of a row hold the key's red, green and blue values. If any of
                // them is nonzero, the key counts as colored and this click clears it; otherwise
                // the key is painted. For example, a row holding 255, 0, 0 takes the first branch
                // and ends as 0, 0, 0, and a second click then paints it with the palette color.
                if (Class_GK50LP.GK50LP_EU[Class_GK50LP.GK50LP_EU_Number_Checked, 2] != 0 || 
                    Class_GK50LP.GK50LP_EU[Class_GK50LP.GK50LP_EU_Number_Checked, 3] != 0 || 
                    Class_GK50LP.GK50LP_EU[Class_GK50LP.GK50LP_EU_Number_Checked, 4] != 0)
                {
                    // A cleared key shows a black fill with no outline at 40 percent opacity.
                    Class_GK50LP.GK50_RadioButtonList_EU[Class_GK50LP.GK50LP_EU_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                    Class_GK50LP.GK50_RadioButtonList_EU[Class_GK50LP.GK50LP_EU_Number_Checked].StrokeThickness = 0;
                    Class_GK50LP.GK50_RadioButtonList_EU[Class_GK50LP.GK50LP_EU_Number_Checked].Opacity = 0.4;
                    // Column 0 is set to 1 in both branches, so any clicked key ends up marked as
                    // selected whether it was cleared or painted.
                    Class_GK50LP.GK50LP_EU[Class_GK50LP.GK50LP_EU_Number_Checked, 0] = 1;       //將選取狀態改為啟用
                    Class_GK50LP.GK50LP_EU[Class_GK50LP.GK50LP_EU_Number_Checked, 2] = 0;       //初始化RGB值為0
                    Class_GK50LP.GK50LP_EU[Class_GK50LP.GK50LP_EU_Number_Checked, 3] = 0;
                    Class_GK50LP.GK50LP_EU[Class_GK50LP.GK50LP_EU_Number_Checked, 4] = 0;
                    // Column 5 becomes 0 here and 1 in the other branch, so it records whether the
                    // click left the key holding a palette color.
                    Class_GK50LP.GK50LP_EU[Class_GK50LP.GK50LP_EU_Number_Checked, 5] = 0;
                }
                else
                {
                    // The fill is built from the palette's current red, green and blue, read at
                    // the moment of the click. If the palette is at 0, 0, 0, the stored values
                    // stay zero, so the next click on that key takes this branch again instead of
                    // clearing it.
                    Class_GK50LP.GK50_RadioButtonList_EU[Class_GK50LP.GK50LP_EU_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                    // An outline thickness of 4 marks a painted key, in contrast to the zero
                    // outline of a cleared one.
                    Class_GK50LP.GK50_RadioButtonList_EU[Class_GK50LP.GK50LP_EU_Number_Checked].StrokeThickness = 4;
                    // Opacity is 0.4 in both branches, so the toggle shows only through the fill
                    // and the outline.
                    Class_GK50LP.GK50_RadioButtonList_EU[Class_GK50LP.GK50LP_EU_Number_Checked].Opacity = 0.4;
                    Class_GK50LP.GK50LP_EU[Class_GK50LP.GK50LP_EU_Number_Checked, 0] = 1;       //將選取狀態改為啟用
                    // The same three palette values are copied into columns 2 to 4. These are the
                    // values the test above reads on the next click to decide whether to clear the
                    // key.
                    Class_GK50LP.GK50LP_EU[Class_GK50LP.GK50LP_EU_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];       //將RGB值改為當下RGB值
                    Class_GK50LP.GK50LP_EU[Class_GK50LP.GK50LP_EU_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                    Class_GK50LP.GK50LP_EU[Class_GK50LP.GK50LP_EU_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                    Class_GK50LP.GK50LP_EU[Class_GK50LP.GK50LP_EU_Number_Checked, 5] = 1;       //確認選取狀態為啟用 

                }
            }
        }
    }
}
