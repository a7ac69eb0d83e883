/*
 * Handles mouse input on a keyboard drawing whose keys are WPF Path shapes, in two layouts whose
 * names carry a JP or US prefix. A left press on a JP key toggles that key between the color
 * currently picked in the main window's palette and black. Entering a US key with the pointer
 * paints that key with a faint white fill and a white outline. Both handlers keep no state of
 * their own. They write into static members of Class_GK50ELITE_TKL: an index of the key being
 * handled, the 2D array GK50LP_JP holding one row per JP key, and the shape lists
 * GK50_RadioButtonList_JP and GK50_RadioButtonList_US that the same index selects from.
 */
using System.IO;
using System.Net.NetworkInformation;
using System.Runtime.Remoting.Lifetime;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;
using Application = System.Windows.Application;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;
using FlowDirection = System.Windows.FlowDirection;
using GroupBox = System.Windows.Controls.GroupBox;
using ListBox = System.Windows.Controls.ListBox;
using MessageBox = System.Windows.MessageBox;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using Path = System.Windows.Shapes.Path;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_GK50ELITE_TKL.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_GK50ELITE_TKL : UserControl
    {

        /// <summary>
        /// Press handler for the JP layout. The sender's Name picks a row number, and that number
        /// then selects both the row of Class_GK50ELITE_TKL.GK50LP_JP and the shape in
        /// GK50_RadioButtonList_JP that gets repainted. So the numbering in the switch and the
        /// order of that list must agree, or a click on one key would repaint another. The sender
        /// must be a Path; with any other sender the `as` cast yields null and reading Name throws.
        /// </summary>
        private void GK50LP_TKL_MouseDown_JP(object sender, MouseButtonEventArgs e)
        {
            // Only a left button that is down right now goes further. Right or middle presses, and
            // press events for other buttons, leave every value and shape as it was.
            if (e.ChangedButton == MouseButton.Left && e.ButtonState == MouseButtonState.Pressed)
            {
                //触发左键按下事件
                switch ((sender as Path).Name)
                {
                    // Escape is row 0. Rows then run in order across the drawing: the function
                    // row, the navigation block and arrows, then the typing rows from the grave
                    // key to the bottom row. If a name has no case here, GK50LP_JP_Number_Checked
                    // keeps the value from the last press, and the toggle below acts on that
                    // earlier key.
                    case "RadioButton_JP_Escape":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 0;
                        break;
                    case "RadioButton_JP_F1":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 1;
                        break;
                    case "RadioButton_JP_F2":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 2;
                        break;
                    case "RadioButton_JP_F3":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 3;
                        break;
                    case "RadioButton_JP_F4":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 4;
                        break;
                    case "RadioButton_JP_F5":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 5;
                        break;
                    case "RadioButton_JP_F6":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 6;
                        break;
                    case "RadioButton_JP_F7":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 7;
                        break;
                    case "RadioButton_JP_F8":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 8;
                        break;
                    case "RadioButton_JP_F9":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 9;
                        break;
                    case "RadioButton_JP_F10":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 10;
                        break;
                    case "RadioButton_JP_F11":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 11;
                        break;
                    case "RadioButton_JP_F12":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 12;
                        break;
                    // The three keys to the right of F12 take 13 to 15. The navigation cluster
                    // (Insert to PageDown) takes 16 to 21, and the arrows take 22 to 25.
                    case "RadioButton_JP_PrintScreen":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 13;
                        break;
                    case "RadioButton_JP_ScrollLock":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 14;
                        break;
                    case "RadioButton_JP_PauseBreak":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 15;
                        break;
                    case "RadioButton_JP_Insert":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 16;
                        break;
                    case "RadioButton_JP_Home":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 17;
                        break;
                    case "RadioButton_JP_PageUp":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 18;
                        break;
                    case "RadioButton_JP_Delete":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 19;
                        break;
                    case "RadioButton_JP_End":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 20;
                        break;
                    case "RadioButton_JP_PageDown":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 21;
                        break;
                    case "RadioButton_JP_UpArrow":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 22;
                        break;
                    case "RadioButton_JP_LeftArrow":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 23;
                        break;
                    case "RadioButton_JP_DownArrow":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 24;
                        break;
                    case "RadioButton_JP_RightArrow":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 25;
                        break;
                    // The number row starts at 26 with the grave key and ends at Backspace, 39.
                    case "RadioButton_JP_GraveAccentAndTilde":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 26;
                        break;
                    case "RadioButton_JP_1":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 27;
                        break;
                    case "RadioButton_JP_2":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 28;
                        break;
                    case "RadioButton_JP_3":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 29;
                        break;
                    case "RadioButton_JP_4":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 30;
                        break;
                    case "RadioButton_JP_5":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 31;
                        break;
                    case "RadioButton_JP_6":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 32;
                        break;
                    case "RadioButton_JP_7":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 33;
                        break;
                    case "RadioButton_JP_8":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 34;
                        break;
                    case "RadioButton_JP_9":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 35;
                        break;
                    case "RadioButton_JP_0":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 36;
                        break;
                    case "RadioButton_JP_MinusAndUnderscore":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 37;
                        break;
                    case "RadioButton_JP_EqualsAndPlus":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 38;
                        break;
                    case "RadioButton_JP_Backspace":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 39;
                        break;
                    // The top letter row runs from Tab at 40 to BracketRight at 52.
                    case "RadioButton_JP_Tab":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 40;
                        break;
                    case "RadioButton_JP_Q":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 41;
                        break;
                    case "RadioButton_JP_W":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 42;
                        break;
                    case "RadioButton_JP_E":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 43;
                        break;
                    case "RadioButton_JP_R":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 44;
                        break;
                    case "RadioButton_JP_T":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 45;
                        break;
                    case "RadioButton_JP_Y":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 46;
                        break;
                    case "RadioButton_JP_U":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 47;
                        break;
                    case "RadioButton_JP_I":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 48;
                        break;
                    case "RadioButton_JP_O":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 49;
                        break;
                    case "RadioButton_JP_P":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 50;
                        break;
                    case "RadioButton_JP_BracketLeft":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 51;
                        break;
                    case "RadioButton_JP_BracketRight":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 52;
                        break;
                    // This layout has no Backslash case. So CapsLock is 53 here, while the US
                    // handler below gives 53 to Backslash and 54 to CapsLock. From this point on,
                    // each key's JP number is one lower than its US number.
                    case "RadioButton_JP_CapsLock":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 53;
                        break;
                    case "RadioButton_JP_A":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 54;
                        break;
                    case "RadioButton_JP_S":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 55;
                        break;
                    case "RadioButton_JP_D":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 56;
                        break;
                    case "RadioButton_JP_F":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 57;
                        break;
                    case "RadioButton_JP_G":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 58;
                        break;
                    case "RadioButton_JP_H":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 59;
                        break;
                    case "RadioButton_JP_J":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 60;
                        break;
                    case "RadioButton_JP_K":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 61;
                        break;
                    case "RadioButton_JP_L":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 62;
                        break;
                    case "RadioButton_JP_SemicolonAndColon":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 63;
                        break;
                    case "RadioButton_JP_ApostropheAndDoubleQuote":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 64;
                        break;
                    // Enter closes the home row at 65. The shift row follows from 66 (LeftShift)
                    // to 77 (RightShift).
                    case "RadioButton_JP_Enter":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 65;
                        break;
                    case "RadioButton_JP_LeftShift":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 66;
                        break;
                    case "RadioButton_JP_Z":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 67;
                        break;
                    case "RadioButton_JP_X":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 68;
                        break;
                    case "RadioButton_JP_C":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 69;
                        break;
                    case "RadioButton_JP_V":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 70;
                        break;
                    case "RadioButton_JP_B":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 71;
                        break;
                    case "RadioButton_JP_N":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 72;
                        break;
                    case "RadioButton_JP_M":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 73;
                        break;
                    case "RadioButton_JP_CommaAndLessThan":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 74;
                        break;
                    case "RadioButton_JP_PeriodAndBiggerThan":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 75;
                        break;
                    case "RadioButton_JP_SlashAndQuestionMark":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 76;
                        break;
                    case "RadioButton_JP_RightShift":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 77;
                        break;
                    // The bottom row runs from LeftCtrl at 78 to RightCtrl at 84.
                    case "RadioButton_JP_LeftCtrl":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 78;
                        break;
                    case "RadioButton_JP_LeftGui":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 79;
                        break;
                    case "RadioButton_JP_LeftAlt":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 80;
                        break;
                    case "RadioButton_JP_Space":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 81;
                        break;
                    case "RadioButton_JP_RightAlt":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 82;
                        break;
                    case "RadioButton_JP_RightGui":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 83;
                        break;
                    case "RadioButton_JP_RightCtrl":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 84;
                        break;
                    // These seven cases, 85 to 91, have no counterpart in the US handler. They
                    // make 91 the highest row this handler can choose, so GK50LP_JP and
                    // GK50_RadioButtonList_JP need at least 92 entries for every case to index
                    // safely.
                    case "RadioButton_JP_dragon":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 85;
                        break;
                    case "RadioButton_JP_JP1":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 86;
                        break;
                    case "RadioButton_JP_JP2":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 87;
                        break;
                    case "RadioButton_JP_JP3":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 88;
                        break;
                    case "RadioButton_JP_JP4":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 89;
                        break;
                    case "RadioButton_JP_JP5":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 90;
                        break;
                    // JP6 gets 91, the last number assigned here.
                    case "RadioButton_JP_JP6":
                        Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked = 91;
                        break;
                }
                // Columns 2, 3 and 4 of the chosen row hold the key's red, green and blue values.
                // When all three are 0, the key counts as unset and takes the palette color;
                // otherwise it is cleared. Each press therefore flips the key. For example, with
                // the palette at (255, 0, 0) and row 41 (Q) at 0,0,0, the first press stores
                // 255,0,0. The second press sees a nonzero red and writes zeros back. If the
                // palette itself is (0, 0, 0), the stored values stay zero, and every later press
                // takes this first branch again.
                if (Class_GK50ELITE_TKL.GK50LP_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked, 2] == 0 && Class_GK50ELITE_TKL.GK50LP_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked, 3] == 0 && Class_GK50ELITE_TKL.GK50LP_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked, 4] == 0)
                {
                    // The brush color is read from ColorPalette.GetCurrentRGB, the same source as
                    // the three columns written below, so the shape shows the stored values. Each
                    // part is read from the palette separately.
                    Class_GK50ELITE_TKL.GK50_RadioButtonList_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                    // A thick outline of 4 marks a colored key, and the cleared branch sets it
                    // back to 0. The thickness alone therefore shows which state a key is in.
                    Class_GK50ELITE_TKL.GK50_RadioButtonList_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked].StrokeThickness = 4;
                    // Opacity is 0.4 in both branches, so toggling never changes how transparent
                    // the key looks; only the fill and outline change.
                    Class_GK50ELITE_TKL.GK50_RadioButtonList_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked].Opacity = 0.4;
                    // Column 0 is set to 1 whichever branch runs, so after any press on a key this
                    // column is 1 for that row. Column 1 is never read or written in this handler.
                    Class_GK50ELITE_TKL.GK50LP_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked, 0] = 1;
                    // Red, green and blue go into columns 2, 3 and 4, in the order of
                    // GetCurrentRGB indices 0, 1 and 2. The test above depends on exactly these
                    // three columns.
                    Class_GK50ELITE_TKL.GK50LP_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                    Class_GK50ELITE_TKL.GK50LP_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                    Class_GK50ELITE_TKL.GK50LP_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                    // Column 5 is 1 after a press in this branch and 0 after a press in the other.
                    // It follows the toggle, except when the palette color is black, as in the
                    // case above.
                    Class_GK50ELITE_TKL.GK50LP_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked, 5] = 1;
                }
                else
                {
                    // A black fill together with zero outline thickness is how a cleared key
                    // looks.
                    Class_GK50ELITE_TKL.GK50_RadioButtonList_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                    // Removing the outline undoes the thickness of 4 set in the colored branch.
                    Class_GK50ELITE_TKL.GK50_RadioButtonList_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked].StrokeThickness = 0;
                    // This is the same 0.4 as in the colored branch.
                    Class_GK50ELITE_TKL.GK50_RadioButtonList_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked].Opacity = 0.4;

                    // Column 0 still becomes 1 on clearing, so it does not tell a colored key from
                    // a cleared one. Columns 2 to 5 are the ones that change between the branches.
                    Class_GK50ELITE_TKL.GK50LP_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked, 0] = 1;
                    // Writing zeros to columns 2 to 4 is what makes the next press on this key
                    // take the colored branch.
                    Class_GK50ELITE_TKL.GK50LP_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked, 2] = 0;
                    Class_GK50ELITE_TKL.GK50LP_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked, 3] = 0;
                    Class_GK50ELITE_TKL.GK50LP_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked, 4] = 0;
                    // Column 5 goes back to 0, matching the cleared color.
                    Class_GK50ELITE_TKL.GK50LP_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number_Checked, 5] = 0;
                }
            }
        }

        /// <summary>
        /// Pointer-enter handler for the US layout. It runs on every entry, without checking any
        /// button state, and only restyles a shape. It writes to GK50LP_US_Number, which is
        /// separate from the JP index. So hovering never changes which JP key a later press acts
        /// on, and no row of GK50LP_JP is touched.
        /// </summary>
        private void GK50LP_TKL_MouseEnter(object sender, MouseEventArgs e)
        {
            // As in the press handler, the sender must be a Path, or reading Name throws. A name
            // with no case leaves GK50LP_US_Number at its last value, so the previously entered US
            // key is restyled again.
            switch ((sender as Path).Name)
            {
                // US numbering follows the same order as the JP numbering above, from Escape at 0
                // through the grave key at 26. It matches the JP numbers up to BracketRight at 52.
                case "RadioButton_Escape":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 0;
                    break;
                case "RadioButton_F1":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 1;
                    break;
                case "RadioButton_F2":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 2;
                    break;
                case "RadioButton_F3":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 3;
                    break;
                case "RadioButton_F4":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 4;
                    break;
                case "RadioButton_F5":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 5;
                    break;
                case "RadioButton_F6":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 6;
                    break;
                case "RadioButton_F7":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 7;
                    break;
                case "RadioButton_F8":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 8;
                    break;
                case "RadioButton_F9":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 9;
                    break;
                case "RadioButton_F10":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 10;
                    break;
                case "RadioButton_F11":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 11;
                    break;
                case "RadioButton_F12":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 12;
                    break;
                case "RadioButton_PrintScreen":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 13;
                    break;
                case "RadioButton_ScrollLock":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 14;
                    break;
                case "RadioButton_PauseBreak":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 15;
                    break;
                case "RadioButton_Insert":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 16;
                    break;
                case "RadioButton_Home":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 17;
                    break;
                case "RadioButton_PageUp":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 18;
                    break;
                case "RadioButton_Delete":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 19;
                    break;
                case "RadioButton_End":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 20;
                    break;
                case "RadioButton_PageDown":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 21;
                    break;
                case "RadioButton_UpArrow":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 22;
                    break;
                case "RadioButton_LeftArrow":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 23;
                    break;
                case "RadioButton_DownArrow":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 24;
                    break;
                case "RadioButton_RightArrow":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 25;
                    break;
                // The number row again spans 26 to 39, with Backspace at 39.
                case "RadioButton_GraveAccentAndTilde":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 26;
                    break;
                case "RadioButton_1":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 27;
                    break;
                case "RadioButton_2":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 28;
                    break;
                case "RadioButton_3":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 29;
                    break;
                case "RadioButton_4":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 30;
                    break;
                case "RadioButton_5":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 31;
                    break;
                case "RadioButton_6":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 32;
                    break;
                case "RadioButton_7":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 33;
                    break;
                case "RadioButton_8":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 34;
                    break;
                case "RadioButton_9":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 35;
                    break;
                case "RadioButton_0":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 36;
                    break;
                case "RadioButton_MinusAndUnderscore":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 37;
                    break;
                case "RadioButton_EqualsAndPlus":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 38;
                    break;
                case "RadioButton_Backspace":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 39;
                    break;
                case "RadioButton_Tab":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 40;
                    break;
                case "RadioButton_Q":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 41;
                    break;
                case "RadioButton_W":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 42;
                    break;
                case "RadioButton_E":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 43;
                    break;
                case "RadioButton_R":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 44;
                    break;
                case "RadioButton_T":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 45;
                    break;
                case "RadioButton_Y":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 46;
                    break;
                case "RadioButton_U":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 47;
                    break;
                case "RadioButton_I":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 48;
                    break;
                case "RadioButton_O":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 49;
                    break;
                case "RadioButton_P":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 50;
                    break;
                case "RadioButton_BracketLeft":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 51;
                    break;
                case "RadioButton_BracketRight":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 52;
                    break;
                // Backslash takes 53. This shifts every later US key one number above the JP key
                // with the same name; for example, Enter is 66 here and 65 in the JP handler.
                case "RadioButton_Backslash":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 53;
                    break;
                // CapsLock begins the home row at 54, which runs to Enter at 66. The shift row
                // then spans 67 to 78.
                case "RadioButton_CapsLock":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 54;
                    break;
                case "RadioButton_A":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 55;
                    break;
                case "RadioButton_S":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 56;
                    break;
                case "RadioButton_D":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 57;
                    break;
                case "RadioButton_F":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 58;
                    break;
                case "RadioButton_G":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 59;
                    break;
                case "RadioButton_H":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 60;
                    break;
                case "RadioButton_J":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 61;
                    break;
                case "RadioButton_K":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 62;
                    break;
                case "RadioButton_L":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 63;
                    break;
                case "RadioButton_SemicolonAndColon":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 64;
                    break;
                case "RadioButton_ApostropheAndDoubleQuote":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 65;
                    break;
                case "RadioButton_Enter":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 66;
                    break;
                case "RadioButton_LeftShift":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 67;
                    break;
                case "RadioButton_Z":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 68;
                    break;
                case "RadioButton_X":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 69;
                    break;
                case "RadioButton_C":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 70;
                    break;
                case "RadioButton_V":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 71;
                    break;
                case "RadioButton_B":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 72;
                    break;
                case "RadioButton_N":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 73;
                    break;
                case "RadioButton_M":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 74;
                    break;
                case "RadioButton_CommaAndLessThan":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 75;
                    break;
                case "RadioButton_PeriodAndBiggerThan":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 76;
                    break;
                case "RadioButton_SlashAndQuestionMark":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 77;
                    break;
                case "RadioButton_RightShift":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 78;
                    break;
                case "RadioButton_LeftCtrl":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 79;
                    break;
                case "RadioButton_LeftGui":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 80;
                    break;
                case "RadioButton_LeftAlt":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 81;
                    break;
                case "RadioButton_Space":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 82;
                    break;
                case "RadioButton_RightAlt":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 83;
                    break;
                case "RadioButton_RightGui":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 84;
                    break;
                // RightCtrl is 85, and the bottom row spans 79 to 85.
                case "RadioButton_RightCtrl":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 85;
                    break;
                // MM is the last case, at 86. GK50_RadioButtonList_US must hold at least 87 shapes
                // for every case to index safely.
                case "RadioButton_MM":
                    Class_GK50ELITE_TKL.GK50LP_US_Number = 86;
                    break;
            }
            {
                // The fill is white with alpha 33 out of 255, roughly 13 percent. This replaces
                // whatever fill the shape had before, and nothing in this handler puts the old
                // fill back.
                Class_GK50ELITE_TKL.GK50_RadioButtonList_US[Class_GK50ELITE_TKL.GK50LP_US_Number].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 255, 255));
                // A solid white outline is set. The thickness is left unchanged, so the outline
                // only shows if the shape already has a nonzero StrokeThickness.
                Class_GK50ELITE_TKL.GK50_RadioButtonList_US[Class_GK50ELITE_TKL.GK50LP_US_Number].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                // Full opacity makes the hovered key stand out against the 0.4 opacity that the
                // press handler gives keys in the JP list.
                Class_GK50ELITE_TKL.GK50_RadioButtonList_US[Class_GK50ELITE_TKL.GK50LP_US_Number].Opacity = 1;
            }
        }
    }
}
