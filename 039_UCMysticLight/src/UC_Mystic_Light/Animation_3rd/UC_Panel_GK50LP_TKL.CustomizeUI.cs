/*
 * Lets the user colour single keys of a keyboard drawing by clicking their shapes, and repaints
 * every key shape from stored colour tables. A left click maps the clicked Path's name to a row
 * index, then toggles that row of Class_GK50LP_TKL.GK50LP_TKL_US: a row with no colour (columns 2
 * to 4 all zero) takes the palette's current RGB, and a coloured row is reset to black. The same
 * index also picks the shape in GK50_TKL_RadioButtonList_US, so the table rows and the shape list
 * must follow the switch numbering. Set_GK50LP_TKL_Customize_UI works in the other direction: it
 * reads columns 2 to 4 of the table chosen by Class_GK50LP_TKL.Language and writes them into each
 * shape's fill and outline. All of this state is held in members reached through Class_GK50LP_TKL,
 * so both methods share it with any other code that uses those members.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Media;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_GK50LP_TKL.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_GK50LP_TKL : UserControl
    {
        /// <summary>
        /// 設置滑鼠左鍵點選時的動作
        /// </summary>
        private void GK50LP_TKL_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only a left-button press acts, and other buttons leave all state untouched. The
            // sender must be a Path: for any other sender the as-cast yields null, and reading
            // Name then throws a NullReferenceException.
            if (e.ChangedButton == MouseButton.Left && e.ButtonState == MouseButtonState.Pressed)
            {
                // Each shape name maps to a fixed row index from 0 to 86, in keyboard order row by
                // row. A name not listed here leaves GK50LP_TKL_US_Number_Checked at the value the
                // previous click stored, so that earlier key is toggled again.
                switch ((sender as Path).Name)
                {
                    // Escape is row 0, so F1 through F12 land on rows 1 through 12, matching their
                    // own numbers.
                    case "RadioButton_Escape":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 0;
                            break;
                        }

                    case "RadioButton_F1":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 1;
                            break;
                        }

                    case "RadioButton_F2":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 2;
                            break;
                        }

                    case "RadioButton_F3":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 3;
                            break;
                        }

                    case "RadioButton_F4":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 4;
                            break;
                        }

                    case "RadioButton_F5":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 5;
                            break;
                        }

                    case "RadioButton_F6":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 6;
                            break;
                        }

                    case "RadioButton_F7":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 7;
                            break;
                        }

                    case "RadioButton_F8":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 8;
                            break;
                        }

                    case "RadioButton_F9":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 9;
                            break;
                        }

                    case "RadioButton_F10":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 10;
                            break;
                        }

                    case "RadioButton_F11":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 11;
                            break;
                        }

                    case "RadioButton_F12":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 12;
                            break;
                        }

                    // Rows 13 to 25 hold the three keys above the navigation block, then the six
                    // navigation keys, then the four arrows, in that order.
                    case "RadioButton_PrintScreen":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 13;
                            break;
                        }

                    case "RadioButton_ScrollLock":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 14;
                            break;
                        }

                    case "RadioButton_PauseBreak":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 15;
                            break;
                        }

                    case "RadioButton_Insert":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 16;
                            break;
                        }

                    case "RadioButton_Home":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 17;
                            break;
                        }

                    case "RadioButton_PageUp":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 18;
                            break;
                        }

                    case "RadioButton_Delete":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 19;
                            break;
                        }

                    case "RadioButton_End":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 20;
                            break;
                        }

                    case "RadioButton_PageDown":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 21;
                            break;
                        }

                    case "RadioButton_UpArrow":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 22;
                            break;
                        }

                    case "RadioButton_LeftArrow":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 23;
                            break;
                        }

                    case "RadioButton_DownArrow":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 24;
                            break;
                        }

                    case "RadioButton_RightArrow":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 25;
                            break;
                        }

                    // The main block starts at row 26, so a digit key sits at row 26 plus its
                    // digit, for example 7 at row 33. The exception is 0, which comes after 9 at
                    // row 36.
                    case "RadioButton_GraveAccentAndTilde":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 26;
                            break;
                        }

                    case "RadioButton_1":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 27;
                            break;
                        }

                    case "RadioButton_2":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 28;
                            break;
                        }

                    case "RadioButton_3":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 29;
                            break;
                        }

                    case "RadioButton_4":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 30;
                            break;
                        }

                    case "RadioButton_5":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 31;
                            break;
                        }

                    case "RadioButton_6":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 32;
                            break;
                        }

                    case "RadioButton_7":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 33;
                            break;
                        }

                    case "RadioButton_8":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 34;
                            break;
                        }

                    case "RadioButton_9":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 35;
                            break;
                        }

                    case "RadioButton_0":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 36;
                            break;
                        }

                    case "RadioButton_MinusAndUnderscore":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 37;
                            break;
                        }

                    case "RadioButton_EqualsAndPlus":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 38;
                            break;
                        }

                    case "RadioButton_Backspace":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 39;
                            break;
                        }

                    case "RadioButton_Tab":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 40;
                            break;
                        }

                    // Letters follow keyboard order, not alphabetical order: Q is row 41 because
                    // Tab takes row 40 at the start of that physical row.
                    case "RadioButton_Q":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 41;
                            break;
                        }

                    case "RadioButton_W":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 42;
                            break;
                        }

                    case "RadioButton_E":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 43;
                            break;
                        }

                    case "RadioButton_R":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 44;
                            break;
                        }

                    case "RadioButton_T":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 45;
                            break;
                        }

                    case "RadioButton_Y":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 46;
                            break;
                        }

                    case "RadioButton_U":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 47;
                            break;
                        }

                    case "RadioButton_I":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 48;
                            break;
                        }

                    case "RadioButton_O":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 49;
                            break;
                        }

                    case "RadioButton_P":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 50;
                            break;
                        }

                    case "RadioButton_BracketLeft":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 51;
                            break;
                        }

                    case "RadioButton_BracketRight":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 52;
                            break;
                        }

                    case "RadioButton_Backslash":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 53;
                            break;
                        }

                    // CapsLock opens the home row at 54 and Enter closes it at 66.
                    case "RadioButton_CapsLock":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 54;
                            break;
                        }

                    case "RadioButton_A":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 55;
                            break;
                        }

                    case "RadioButton_S":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 56;
                            break;
                        }

                    case "RadioButton_D":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 57;
                            break;
                        }

                    case "RadioButton_F":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 58;
                            break;
                        }

                    case "RadioButton_G":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 59;
                            break;
                        }

                    case "RadioButton_H":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 60;
                            break;
                        }

                    case "RadioButton_J":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 61;
                            break;
                        }

                    case "RadioButton_K":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 62;
                            break;
                        }

                    case "RadioButton_L":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 63;
                            break;
                        }

                    case "RadioButton_SemicolonAndColon":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 64;
                            break;
                        }

                    case "RadioButton_ApostropheAndDoubleQuote":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 65;
                            break;
                        }

                    case "RadioButton_Enter":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 66;
                            break;
                        }

                    // The last two rows run from LeftShift at 67, through the space bar at 82, to
                    // RightCtrl at 85.
                    case "RadioButton_LeftShift":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 67;
                            break;
                        }

                    case "RadioButton_Z":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 68;
                            break;
                        }

                    case "RadioButton_X":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 69;
                            break;
                        }

                    case "RadioButton_C":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 70;
                            break;
                        }

                    case "RadioButton_V":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 71;
                            break;
                        }

                    case "RadioButton_B":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 72;
                            break;
                        }

                    case "RadioButton_N":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 73;
                            break;
                        }

                    case "RadioButton_M":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 74;
                            break;
                        }

                    case "RadioButton_CommaAndLessThan":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 75;
                            break;
                        }

                    case "RadioButton_PeriodAndBiggerThan":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 76;
                            break;
                        }

                    case "RadioButton_SlashAndQuestionMark":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 77;
                            break;
                        }

                    case "RadioButton_RightShift":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 78;
                            break;
                        }

                    case "RadioButton_LeftCtrl":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 79;
                            break;
                        }

                    case "RadioButton_LeftGui":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 80;
                            break;
                        }

                    case "RadioButton_LeftAlt":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 81;
                            break;
                        }

                    case "RadioButton_Space":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 82;
                            break;
                        }

                    case "RadioButton_RightAlt":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 83;
                            break;
                        }

                    case "RadioButton_RightGui":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 84;
                            break;
                        }

                    case "RadioButton_RightCtrl":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 85;
                            break;
                        }

                    // RadioButton_MM takes the last index, 86, which matches the 87 iterations of
                    // the US loop in Set_GK50LP_TKL_Customize_UI.
                    case "RadioButton_MM":
                        {
                            Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked = 86;
                            break;
                        }
                }
                // The switch writes to the Checked field and the value is then copied here. Every
                // access below indexes through GK50LP_TKL_US_Number, so the two fields are equal
                // after each click.
                Class_GK50LP_TKL.GK50LP_TKL_US_Number = Class_GK50LP_TKL.GK50LP_TKL_US_Number_Checked;

                // A row counts as having no colour when its red, green and blue columns (2, 3, 4)
                // are all zero. A key stored as pure black is therefore treated like an uncoloured
                // key, and clicking it assigns the palette colour instead of clearing it.
                if (Class_GK50LP_TKL.GK50LP_TKL_US[Class_GK50LP_TKL.GK50LP_TKL_US_Number, 2] == 0 && Class_GK50LP_TKL.GK50LP_TKL_US[Class_GK50LP_TKL.GK50LP_TKL_US_Number, 3] == 0 && Class_GK50LP_TKL.GK50LP_TKL_US[Class_GK50LP_TKL.GK50LP_TKL_US_Number, 4] == 0)
                {
                    // The palette colour is read at click time from
                    // MainData.main_window.ColorPalette.GetCurrentRGB. Indices 0, 1 and 2 are used
                    // as red, green and blue, the same order that is stored into columns 2 to 4
                    // below.
                    Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US[Class_GK50LP_TKL.GK50LP_TKL_US_Number].Fill = new SolidColorBrush(Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                    // A thick outline marks a coloured key. Only the thickness is set here, so the
                    // outline uses whatever Stroke brush the shape already has, such as the white
                    // brush that Set_GK50LP_TKL_Customize_UI assigns.
                    Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US[Class_GK50LP_TKL.GK50LP_TKL_US_Number].StrokeThickness = 4;
                    // Opacity is 0.4 in both branches and in the repaint loops, so a shape stays
                    // translucent whether or not it is coloured.
                    Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US[Class_GK50LP_TKL.GK50LP_TKL_US_Number].Opacity = 0.4;

                    // Column 0 becomes 1 in both branches, so after any click it does not tell a
                    // coloured key from a cleared one; column 5 makes that distinction. Column 1
                    // is never touched in this file.
                    Class_GK50LP_TKL.GK50LP_TKL_US[Class_GK50LP_TKL.GK50LP_TKL_US_Number, 0] = 1;
                    // Example: with the palette at (255, 128, 0), clicking RadioButton_Q fills
                    // shape 41 orange and writes 255, 128, 0 into row 41 columns 2, 3, 4, with
                    // column 5 set to 1. A second click on Q takes the else branch and sets all of
                    // them back to 0.
                    Class_GK50LP_TKL.GK50LP_TKL_US[Class_GK50LP_TKL.GK50LP_TKL_US_Number, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                    Class_GK50LP_TKL.GK50LP_TKL_US[Class_GK50LP_TKL.GK50LP_TKL_US_Number, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                    Class_GK50LP_TKL.GK50LP_TKL_US[Class_GK50LP_TKL.GK50LP_TKL_US_Number, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                    // Column 5 is the on flag for the key: 1 after this branch and 0 after the
                    // clearing branch.
                    Class_GK50LP_TKL.GK50LP_TKL_US[Class_GK50LP_TKL.GK50LP_TKL_US_Number, 5] = 1;
                }
                else
                {
                    // Clearing branch: any row with at least one nonzero channel is reset,
                    // whatever its colour. Repeated clicks therefore switch a key back and forth
                    // between the palette colour and black.
                    Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US[Class_GK50LP_TKL.GK50LP_TKL_US_Number].Fill = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                    // Zero thickness hides the outline, so a cleared key loses the coloured-key
                    // border.
                    Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US[Class_GK50LP_TKL.GK50LP_TKL_US_Number].StrokeThickness = 0;
                    Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US[Class_GK50LP_TKL.GK50LP_TKL_US_Number].Opacity = 0.4;

                    Class_GK50LP_TKL.GK50LP_TKL_US[Class_GK50LP_TKL.GK50LP_TKL_US_Number, 0] = 1;
                    // All three channels go back to zero, which the test above reads as no colour,
                    // so the next click on this key assigns a colour again.
                    Class_GK50LP_TKL.GK50LP_TKL_US[Class_GK50LP_TKL.GK50LP_TKL_US_Number, 2] = 0;
                    Class_GK50LP_TKL.GK50LP_TKL_US[Class_GK50LP_TKL.GK50LP_TKL_US_Number, 3] = 0;
                    Class_GK50LP_TKL.GK50LP_TKL_US[Class_GK50LP_TKL.GK50LP_TKL_US_Number, 4] = 0;
                    // The flag is turned off only here. Set_GK50LP_TKL_Customize_UI sets it to 1
                    // and never clears it.
                    Class_GK50LP_TKL.GK50LP_TKL_US[Class_GK50LP_TKL.GK50LP_TKL_US_Number, 5] = 0;
                }
            }
        }

        /// <summary>
        /// 設置 UI 客製化
        /// </summary>
        public void Set_GK50LP_TKL_Customize_UI()
        {
            // The US and KR layouts share the US table and shape list, while EU and JP each have
            // their own. Any other Language value matches no branch, and the method returns
            // without changing anything.
            if (Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.US || Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.KR)
            {
                // The 87 rows, indices 0 to 86, are the same range the click handler's switch
                // produces. Neither the shape list nor the table may be shorter than this, or
                // indexing throws.
                for (int i = 0; i < 87; ++i)
                {
                    // Every key is first set to the same 0.4 opacity the click handler uses,
                    // whether or not it is coloured.
                    Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US[i].Opacity = 0.4;
                    // Convert.ToByte throws an OverflowException when a stored channel is outside
                    // 0 to 255, so the table must hold only byte-range values. An all-zero row
                    // produces a black fill.
                    Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromRgb(System.Convert.ToByte(Class_GK50LP_TKL.GK50LP_TKL_US[i, 2]), System.Convert.ToByte(Class_GK50LP_TKL.GK50LP_TKL_US[i, 3]), System.Convert.ToByte(Class_GK50LP_TKL.GK50LP_TKL_US[i, 4])));

                    // Only keys with at least one nonzero channel get the flag and the white
                    // outline. For an all-zero row nothing else changes: column 5 and the existing
                    // outline keep their earlier values, because this loop never clears them.
                    if (!(Class_GK50LP_TKL.GK50LP_TKL_US[i, 2] == 0 && Class_GK50LP_TKL.GK50LP_TKL_US[i, 3] == 0 && Class_GK50LP_TKL.GK50LP_TKL_US[i, 4] == 0))
                    {
                        // The flag is derived again from the colour here. A table that holds
                        // colours but no flags ends up with column 5 set for every coloured key.
                        Class_GK50LP_TKL.GK50LP_TKL_US[i, 5] = 1;
                        // A white outline of thickness 4 is the coloured-key look. The click
                        // handler sets only the thickness, so a key coloured by a click shows
                        // whatever brush an earlier repaint or the shape itself supplied.
                        Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                        Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US[i].StrokeThickness = 4;
                    }
                }
            }
            else if (Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.EU)
            {
                // The EU layout has 88 rows, one more than US. The click handler above indexes
                // only the US table and shape list, so nothing in that handler changes these rows.
                for (int i = 0; i < 88; ++i)
                {
                    Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU[i].Opacity = 0.4;
                    // The fill rule is the same as in the US loop: columns 2, 3 and 4 are red,
                    // green and blue, converted to bytes, and a value outside 0 to 255 throws.
                    Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromRgb(System.Convert.ToByte(Class_GK50LP_TKL.GK50LP_TKL_EU[i, 2]), System.Convert.ToByte(Class_GK50LP_TKL.GK50LP_TKL_EU[i, 3]), System.Convert.ToByte(Class_GK50LP_TKL.GK50LP_TKL_EU[i, 4])));

                    if (!(Class_GK50LP_TKL.GK50LP_TKL_EU[i, 2] == 0 && Class_GK50LP_TKL.GK50LP_TKL_EU[i, 3] == 0 && Class_GK50LP_TKL.GK50LP_TKL_EU[i, 4] == 0))
                    {
                        // Coloured EU keys get the flag in column 5, and all-zero rows keep
                        // whatever flag they had before.
                        Class_GK50LP_TKL.GK50LP_TKL_EU[i, 5] = 1;
                        Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                        Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU[i].StrokeThickness = 4;
                    }
                }
            }
            else if (Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.JP)
            {
                // The JP layout has 92 rows, the most of the three. Neither GK50LP_TKL_JP nor
                // GK50_TKL_RadioButtonList_JP may be shorter than this bound.
                for (int i = 0; i < 92; ++i)
                {
                    Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP[i].Opacity = 0.4;
                    Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromRgb(System.Convert.ToByte(Class_GK50LP_TKL.GK50LP_TKL_JP[i, 2]), System.Convert.ToByte(Class_GK50LP_TKL.GK50LP_TKL_JP[i, 3]), System.Convert.ToByte(Class_GK50LP_TKL.GK50LP_TKL_JP[i, 4])));

                    // As in the other layouts, a key with any nonzero channel gets column 5 set
                    // and a white outline of thickness 4. A black key keeps its outline and flag
                    // unchanged.
                    if (!(Class_GK50LP_TKL.GK50LP_TKL_JP[i, 2] == 0 && Class_GK50LP_TKL.GK50LP_TKL_JP[i, 3] == 0 && Class_GK50LP_TKL.GK50LP_TKL_JP[i, 4] == 0))
                    {
                        Class_GK50LP_TKL.GK50LP_TKL_JP[i, 5] = 1;
                        Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                        Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP[i].StrokeThickness = 4;
                    }
                }
            }

        }
    }
}
