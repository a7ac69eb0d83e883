/*
 * Turns a left-button press on one key shape of the EU layout into a colour toggle for that key.
 * The handler maps the pressed Path's name to a row index, keeps it in the shared static
 * Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked, and uses that row in two shared tables: the
 * GK50LP_TKL_EU grid of per-key numbers and the GK50_TKL_RadioButtonList_EU list of shapes. A row
 * whose stored RGB is not all zero is cleared to black. Any other row takes the colour currently
 * picked in MainData.main_window.ColorPalette. The shape's look and the stored numbers are changed
 * together, so the two tables stay in step.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using UC_Mystic_Light.Animation_3rd;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_GK50LP_TKL.xaml 的交互逻辑
    /// </summary>
    public partial class UC_Panel_GK50LP_TKL : UserControl
    {
        /// <summary>
        /// Handles a press on a key Path of the EU layout. The index into both tables is taken from
        /// the Path's Name, not from its place in the visual tree. So a new key shape needs a
        /// matching case below, and a row in both tables at that index.
        /// </summary>
        private void GK50LP_TKL_MouseDown_EU(object sender, MouseButtonEventArgs e)
        {
            MouseButtonEventArgs M_E = e;

            // Only a left-button press is handled. Right or middle clicks, and events where the
            // left button is not down, return without touching any shared state.
            if (M_E.ChangedButton == MouseButton.Left && M_E.ButtonState == MouseButtonState.Pressed)
            {
                // Maps each "RadioButton_EU_…" name to a fixed row index. A name with no case
                // leaves GK50LP_TKL_EU_Number_Checked at its previous value, and the toggle below
                // then acts on that earlier row. The index is static, so other code reading it
                // sees the key last clicked here.
                switch ((sender as Path).Name)
                {
                    // The indices run without gaps from 0 for Escape up to 87. Each case assigns a
                    // distinct number, so every named key has its own row.
                    case "RadioButton_EU_Escape": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 0; break;
                    case "RadioButton_EU_F1": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 1; break;
                    case "RadioButton_EU_F2": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 2; break;
                    case "RadioButton_EU_F3": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 3; break;
                    case "RadioButton_EU_F4": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 4; break;
                    case "RadioButton_EU_F5": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 5; break;
                    case "RadioButton_EU_F6": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 6; break;
                    case "RadioButton_EU_F7": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 7; break;
                    case "RadioButton_EU_F8": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 8; break;
                    case "RadioButton_EU_F9": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 9; break;
                    case "RadioButton_EU_F10": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 10; break;
                    case "RadioButton_EU_F11": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 11; break;
                    case "RadioButton_EU_F12": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 12; break;
                    case "RadioButton_EU_PrintScreen": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 13; break;
                    case "RadioButton_EU_ScrollLock": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 14; break;
                    case "RadioButton_EU_PauseBreak": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 15; break;
                    case "RadioButton_EU_Insert": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 16; break;
                    case "RadioButton_EU_Home": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 17; break;
                    case "RadioButton_EU_PageUp": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 18; break;
                    case "RadioButton_EU_Delete": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 19; break;
                    case "RadioButton_EU_End": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 20; break;
                    case "RadioButton_EU_PageDown": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 21; break;
                    case "RadioButton_EU_UpArrow": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 22; break;
                    case "RadioButton_EU_LeftArrow": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 23; break;
                    case "RadioButton_EU_DownArrow": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 24; break;
                    case "RadioButton_EU_RightArrow": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 25; break;
                    case "RadioButton_EU_GraveAccentAndTilde": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 26; break;
                    case "RadioButton_EU_1": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 27; break;
                    case "RadioButton_EU_2": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 28; break;
                    case "RadioButton_EU_3": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 29; break;
                    case "RadioButton_EU_4": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 30; break;
                    case "RadioButton_EU_5": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 31; break;
                    case "RadioButton_EU_6": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 32; break;
                    case "RadioButton_EU_7": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 33; break;
                    case "RadioButton_EU_8": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 34; break;
                    case "RadioButton_EU_9": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 35; break;
                    case "RadioButton_EU_0": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 36; break;
                    case "RadioButton_EU_MinusAndUnderscore": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 37; break;
                    case "RadioButton_EU_EqualsAndPlus": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 38; break;
                    case "RadioButton_EU_Backspace": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 39; break;
                    case "RadioButton_EU_Tab": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 40; break;
                    case "RadioButton_EU_Q": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 41; break;
                    case "RadioButton_EU_W": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 42; break;
                    case "RadioButton_EU_E": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 43; break;
                    case "RadioButton_EU_R": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 44; break;
                    case "RadioButton_EU_T": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 45; break;
                    case "RadioButton_EU_Y": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 46; break;
                    case "RadioButton_EU_U": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 47; break;
                    case "RadioButton_EU_I": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 48; break;
                    case "RadioButton_EU_O": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 49; break;
                    case "RadioButton_EU_P": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 50; break;
                    case "RadioButton_EU_BracketLeft": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 51; break;
                    case "RadioButton_EU_BracketRight": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 52; break;
                    case "RadioButton_EU_CapsLock": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 53; break;
                    case "RadioButton_EU_A": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 54; break;
                    case "RadioButton_EU_S": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 55; break;
                    case "RadioButton_EU_D": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 56; break;
                    case "RadioButton_EU_F": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 57; break;
                    case "RadioButton_EU_G": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 58; break;
                    case "RadioButton_EU_H": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 59; break;
                    case "RadioButton_EU_J": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 60; break;
                    case "RadioButton_EU_K": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 61; break;
                    case "RadioButton_EU_L": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 62; break;
                    case "RadioButton_EU_SemicolonAndColon": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 63; break;
                    case "RadioButton_EU_ApostropheAndDoubleQuote": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 64; break;
                    case "RadioButton_EU_Enter": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 65; break;
                    case "RadioButton_EU_LeftShift": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 66; break;
                    case "RadioButton_EU_Z": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 67; break;
                    case "RadioButton_EU_X": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 68; break;
                    case "RadioButton_EU_C": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 69; break;
                    case "RadioButton_EU_V": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 70; break;
                    case "RadioButton_EU_B": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 71; break;
                    case "RadioButton_EU_N": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 72; break;
                    case "RadioButton_EU_M": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 73; break;
                    case "RadioButton_EU_CommaAndLessThan": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 74; break;
                    case "RadioButton_EU_PeriodAndBiggerThan": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 75; break;
                    case "RadioButton_EU_SlashAndQuestionMark": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 76; break;
                    case "RadioButton_EU_RightShift": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 77; break;
                    case "RadioButton_EU_LeftCtrl": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 78; break;
                    case "RadioButton_EU_LeftGui": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 79; break;
                    case "RadioButton_EU_LeftAlt": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 80; break;
                    case "RadioButton_EU_Space": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 81; break;
                    case "RadioButton_EU_RightAlt": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 82; break;
                    case "RadioButton_EU_RightGui": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 83; break;
                    case "RadioButton_EU_RightCtrl": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 84; break;
                    // The last three cases, 85 to 87, finish the numbering after the bottom-row
                    // modifiers. Their rows sit at the end of both tables.
                    case "RadioButton_EU_dragon": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 85; break;
                    case "RadioButton_EU_Code45": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 86; break;
                    case "RadioButton_EU_Code42": Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked = 87; break;

                }
                // Columns 2, 3 and 4 of the row hold the key's stored red, green and blue. If any
                // of them is non-zero, the key counts as coloured and the click clears it. For
                // example, a row holding (255, 0, 0) takes this branch. A row holding (0, 0, 0)
                // takes the else branch and is coloured. If the palette's current colour is black,
                // the else branch stores zeros again, so later clicks keep taking the else branch.
                if (Class_GK50LP_TKL.GK50LP_TKL_EU[Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked, 2] != 0 || Class_GK50LP_TKL.GK50LP_TKL_EU[Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked, 3] != 0 || Class_GK50LP_TKL.GK50LP_TKL_EU[Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked, 4] != 0)
                {
                    // The clear branch paints the shape black with no outline. The shape keeps
                    // opacity 0.4, the same as the coloured branch, so only the fill and stroke
                    // show the change.
                    Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU[Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked].Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 0, 0));
                    Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU[Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked].StrokeThickness = 0;
                    Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU[Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked].Opacity = 0.4;
                    // Column 0 is set to 1 in both branches. A click therefore always marks the
                    // row this way, whether it colours the key or clears it.
                    Class_GK50LP_TKL.GK50LP_TKL_EU[Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked, 0] = 1;
                    // Zeroes the stored RGB. This is what makes the next click on the same key
                    // take the colouring branch.
                    Class_GK50LP_TKL.GK50LP_TKL_EU[Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked, 2] = 0;
                    Class_GK50LP_TKL.GK50LP_TKL_EU[Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked, 3] = 0;
                    Class_GK50LP_TKL.GK50LP_TKL_EU[Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked, 4] = 0;
                    // Column 5 is 0 after a clear and 1 after a colouring. It records the same
                    // on/off state as columns 2 to 4 for code that reads the table.
                    Class_GK50LP_TKL.GK50LP_TKL_EU[Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked, 5] = 0;
                }
                else
                {
                    // Fills the shape with the palette's current colour. GetCurrentRGB is read
                    // once per channel, with index 0 as red, 1 as green and 2 as blue. The same
                    // indices are stored into columns 2, 3 and 4 below.
                    Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU[Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                    // A stroke thickness of 4 outlines the coloured key. The clear branch sets 0,
                    // so the outline shows which keys hold a colour.
                    Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU[Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked].StrokeThickness = 4;
                    Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU[Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked].Opacity = 0.4;
                    Class_GK50LP_TKL.GK50LP_TKL_EU[Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked, 0] = 1;
                    // Stores the picked colour in the row, so the shape's fill and the table
                    // agree. For example, picking (0, 128, 255) and clicking Q writes 0, 128 and
                    // 255 into row 41, columns 2 to 4. The next click on Q finds column 3 non-zero
                    // and clears the row.
                    Class_GK50LP_TKL.GK50LP_TKL_EU[Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                    Class_GK50LP_TKL.GK50LP_TKL_EU[Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                    Class_GK50LP_TKL.GK50LP_TKL_EU[Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                    // Marks the row as coloured, the counterpart of the 0 written in the clear
                    // branch.
                    Class_GK50LP_TKL.GK50LP_TKL_EU[Class_GK50LP_TKL.GK50LP_TKL_EU_Number_Checked, 5] = 1;
                }
            }
        }
    }
}
