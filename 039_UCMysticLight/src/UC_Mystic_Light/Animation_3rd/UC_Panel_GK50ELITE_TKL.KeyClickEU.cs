/*
 * Handles a left-button press on one of the key shapes in the EU layout keyboard drawing, turning
 * that key's color on or off. The clicked shape's Name is mapped to a fixed index from 0 to 87 and
 * stored in the static field Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked. That same index then
 * selects both a row of the shared GK50LP_EU table and the matching shape in
 * GK50_RadioButtonList_EU. A key whose stored red, green and blue columns are all zero is painted
 * with the color currently chosen in the main window's color palette, and any other key is cleared
 * back to black. The table row and the shape's appearance are updated together, so the drawing and
 * the stored colors stay in step.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using UC_Mystic_Light;

namespace UC_Mystic_Light.Animation_3rd
{
	/// <summary>
	/// UC_Panel_GK50ELITE_TKL.xaml 的互動邏輯
	/// </summary>
	public partial class UC_Panel_GK50ELITE_TKL : UserControl
	{
        #region GK50_MouseDown
        /// <summary>
        /// Serves as the mouse-down handler of the key shapes, and the sender must be a
        /// System.Windows.Shapes.Path. The cast with as yields null for any other type, and reading
        /// Name on null throws a NullReferenceException.
        /// </summary>
        private void GK50LP_TKL_MouseDown_EU(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Only a left-button press acts, so right or middle clicks and release events change
            // neither the stored index nor the table.
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left && e.ButtonState == System.Windows.Input.MouseButtonState.Pressed)
            {
                #region DeviceSelectedChanged
                // The switch has no default branch, so a Name not listed here leaves
                // GK50LP_EU_Number_Checked at the value it already held, and the toggle below then
                // acts on that earlier key. The indices run without gaps from 0 to 87 in case
                // order. Each one must equal the position of the same key's shape in
                // GK50_RadioButtonList_EU and its row in GK50LP_EU.
                switch ((sender as System.Windows.Shapes.Path).Name)
                {
                    // The top row starts with Escape at 0, and F1 to F12 follow at 1 to 12, so an
                    // F key's index equals its number.
                    case "RadioButton_EU_Escape":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 0;
                        break;
                    case "RadioButton_EU_F1":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 1;
                        break;
                    case "RadioButton_EU_F2":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 2;
                        break;
                    case "RadioButton_EU_F3":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 3;
                        break;
                    case "RadioButton_EU_F4":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 4;
                        break;
                    case "RadioButton_EU_F5":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 5;
                        break;
                    case "RadioButton_EU_F6":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 6;
                        break;
                    case "RadioButton_EU_F7":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 7;
                        break;
                    case "RadioButton_EU_F8":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 8;
                        break;
                    case "RadioButton_EU_F9":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 9;
                        break;
                    case "RadioButton_EU_F10":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 10;
                        break;
                    case "RadioButton_EU_F11":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 11;
                        break;
                    case "RadioButton_EU_F12":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 12;
                        break;
                    // The print screen, scroll lock and pause block takes 13 to 15, and the
                    // six-key navigation block after it takes 16 to 21.
                    case "RadioButton_EU_PrintScreen":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 13;
                        break;
                    case "RadioButton_EU_ScrollLock":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 14;
                        break;
                    case "RadioButton_EU_PauseBreak":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 15;
                        break;
                    case "RadioButton_EU_Insert":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 16;
                        break;
                    case "RadioButton_EU_Home":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 17;
                        break;
                    case "RadioButton_EU_PageUp":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 18;
                        break;
                    case "RadioButton_EU_Delete":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 19;
                        break;
                    case "RadioButton_EU_End":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 20;
                        break;
                    case "RadioButton_EU_PageDown":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 21;
                        break;
                    // The arrow keys take 22 to 25 in the order up, left, down, right.
                    case "RadioButton_EU_UpArrow":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 22;
                        break;
                    case "RadioButton_EU_LeftArrow":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 23;
                        break;
                    case "RadioButton_EU_DownArrow":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 24;
                        break;
                    case "RadioButton_EU_RightArrow":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 25;
                        break;
                    // The number row starts at 26 with the grave accent key. Digits 1 to 9 map to
                    // 27 to 35, so a digit d gets 26 + d, while 0 comes after 9 at 36.
                    case "RadioButton_EU_GraveAccentAndTilde":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 26;
                        break;
                    case "RadioButton_EU_1":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 27;
                        break;
                    case "RadioButton_EU_2":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 28;
                        break;
                    case "RadioButton_EU_3":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 29;
                        break;
                    case "RadioButton_EU_4":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 30;
                        break;
                    case "RadioButton_EU_5":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 31;
                        break;
                    case "RadioButton_EU_6":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 32;
                        break;
                    case "RadioButton_EU_7":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 33;
                        break;
                    case "RadioButton_EU_8":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 34;
                        break;
                    case "RadioButton_EU_9":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 35;
                        break;
                    case "RadioButton_EU_0":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 36;
                        break;
                    // Minus, equals and Backspace close the number row at 37 to 39.
                    case "RadioButton_EU_MinusAndUnderscore":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 37;
                        break;
                    case "RadioButton_EU_EqualsAndPlus":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 38;
                        break;
                    case "RadioButton_EU_Backspace":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 39;
                        break;
                    // Tab opens the next row at 40, with the letter keys Q to P at 41 to 50 and
                    // the two bracket keys at 51 and 52.
                    case "RadioButton_EU_Tab":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 40;
                        break;
                    case "RadioButton_EU_Q":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 41;
                        break;
                    case "RadioButton_EU_W":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 42;
                        break;
                    case "RadioButton_EU_E":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 43;
                        break;
                    case "RadioButton_EU_R":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 44;
                        break;
                    case "RadioButton_EU_T":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 45;
                        break;
                    case "RadioButton_EU_Y":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 46;
                        break;
                    case "RadioButton_EU_U":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 47;
                        break;
                    case "RadioButton_EU_I":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 48;
                        break;
                    case "RadioButton_EU_O":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 49;
                        break;
                    case "RadioButton_EU_P":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 50;
                        break;
                    case "RadioButton_EU_BracketLeft":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 51;
                        break;
                    case "RadioButton_EU_BracketRight":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 52;
                        break;
                    // Caps lock opens the home row at 53, and Enter closes it at 65.
                    case "RadioButton_EU_CapsLock":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 53;
                        break;
                    case "RadioButton_EU_A":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 54;
                        break;
                    case "RadioButton_EU_S":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 55;
                        break;
                    case "RadioButton_EU_D":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 56;
                        break;
                    case "RadioButton_EU_F":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 57;
                        break;
                    case "RadioButton_EU_G":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 58;
                        break;
                    case "RadioButton_EU_H":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 59;
                        break;
                    case "RadioButton_EU_J":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 60;
                        break;
                    case "RadioButton_EU_K":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 61;
                        break;
                    case "RadioButton_EU_L":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 62;
                        break;
                    case "RadioButton_EU_SemicolonAndColon":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 63;
                        break;
                    case "RadioButton_EU_ApostropheAndDoubleQuote":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 64;
                        break;
                    case "RadioButton_EU_Enter":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 65;
                        break;
                    // The shift row runs from left shift at 66 to right shift at 77.
                    case "RadioButton_EU_LeftShift":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 66;
                        break;
                    case "RadioButton_EU_Z":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 67;
                        break;
                    case "RadioButton_EU_X":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 68;
                        break;
                    case "RadioButton_EU_C":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 69;
                        break;
                    case "RadioButton_EU_V":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 70;
                        break;
                    case "RadioButton_EU_B":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 71;
                        break;
                    case "RadioButton_EU_N":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 72;
                        break;
                    case "RadioButton_EU_M":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 73;
                        break;
                    case "RadioButton_EU_CommaAndLessThan":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 74;
                        break;
                    case "RadioButton_EU_PeriodAndBiggerThan":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 75;
                        break;
                    case "RadioButton_EU_SlashAndQuestionMark":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 76;
                        break;
                    case "RadioButton_EU_RightShift":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 77;
                        break;
                    // The bottom row runs from left control at 78 to right control at 84.
                    case "RadioButton_EU_LeftCtrl":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 78;
                        break;
                    case "RadioButton_EU_LeftGui":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 79;
                        break;
                    case "RadioButton_EU_LeftAlt":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 80;
                        break;
                    case "RadioButton_EU_Space":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 81;
                        break;
                    case "RadioButton_EU_RightAlt":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 82;
                        break;
                    case "RadioButton_EU_RightGui":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 83;
                        break;
                    case "RadioButton_EU_RightCtrl":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 84;
                        break;
                    // The last three names come after the regular rows at 85 to 87. The table and
                    // the shape list therefore need at least 88 entries for every listed index to
                    // be in range.
                    case "RadioButton_EU_dragon":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 85;
                        break;
                    case "RadioButton_EU_Code45":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 86;
                        break;
                    case "RadioButton_EU_Code42":
                        Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked = 87;
                        break;
                }
                #endregion
                // A row whose red, green and blue columns are all zero counts as unlit, so the
                // click paints it; any other stored color makes the click clear it. Column 5 plays
                // no part in this test. For example, if the palette's current color is black,
                // painting stores 0, 0, 0, so the next click on that key again takes this first
                // branch instead of clearing it.
                if (Class_GK50ELITE_TKL.GK50LP_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked, 2] == 0 && Class_GK50ELITE_TKL.GK50LP_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked, 3] == 0 && Class_GK50ELITE_TKL.GK50LP_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked, 4] == 0)
                {
                    // GetCurrentRGB is read at indices 0, 1 and 2 as red, green and blue, matching
                    // the argument order of Color.FromRgb. The same three values are written into
                    // the table below, so the shape and its row hold the same color.
                    Class_GK50ELITE_TKL.GK50_RadioButtonList_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(
                        MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                    // Painted keys get a stroke thickness of 4 and cleared keys get 0, so the
                    // outline shows which keys currently hold a color.
                    Class_GK50ELITE_TKL.GK50_RadioButtonList_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked].StrokeThickness = 4;
                    // Opacity is set to 0.4 in both branches, so toggling changes only the fill
                    // and the outline, never the transparency.
                    Class_GK50ELITE_TKL.GK50_RadioButtonList_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked].Opacity = 0.4;

                    // Column 0 is set to 1 in both branches, so once a key has been clicked it
                    // stays marked even after its color is cleared. Column 1 is never touched
                    // here.
                    Class_GK50ELITE_TKL.GK50LP_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked, 0] = 1; //有選擇
                    // The palette values are stored unchanged; for example, a palette color of
                    // 255, 128, 0 puts 255, 128 and 0 into columns 2, 3 and 4.
                    Class_GK50ELITE_TKL.GK50LP_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0]; //color 紅
                    Class_GK50ELITE_TKL.GK50LP_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1]; //color 綠
                    Class_GK50ELITE_TKL.GK50LP_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2]; //color 藍
                    // Column 5 is set to 1 only when a color is applied and back to 0 in the clear
                    // branch, so it tracks the same on and off state as the color test above.
                    Class_GK50ELITE_TKL.GK50LP_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked, 5] = 1; //有在選擇中
                }
                else
                {
                    // Clearing fills the shape with black, matching the zeroed color columns
                    // written below.
                    Class_GK50ELITE_TKL.GK50_RadioButtonList_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                    // Removing the outline puts the key back to its unpainted look, the reverse of
                    // the thickness of 4 set in the paint branch.
                    Class_GK50ELITE_TKL.GK50_RadioButtonList_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked].StrokeThickness = 0;
                    Class_GK50ELITE_TKL.GK50_RadioButtonList_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked].Opacity = 0.4;

                    Class_GK50ELITE_TKL.GK50LP_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked, 0] = 1; //有選擇
                    // Zeroing all three color columns is what sends the next click on this key
                    // into the paint branch again.
                    Class_GK50ELITE_TKL.GK50LP_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked, 2] = 0; //color 紅
                    Class_GK50ELITE_TKL.GK50LP_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked, 3] = 0; //color 綠
                    Class_GK50ELITE_TKL.GK50LP_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked, 4] = 0; //color 藍
                    // Resetting column 5 here keeps it at 1 only for keys that currently hold a
                    // palette color.
                    Class_GK50ELITE_TKL.GK50LP_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number_Checked, 5] = 0; //有在選擇中
                }
            }
        }
        #endregion
    }
}
