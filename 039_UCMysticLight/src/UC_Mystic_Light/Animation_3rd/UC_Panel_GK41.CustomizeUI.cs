/*
 * Keeps the on-screen key shapes of the GK41 panel in step with the per-key color tables held in
 * Class_GK41. Set_GK41_Customize_UI paints every shape of the current layout from its table row,
 * and GK41_MouseDown toggles one key on a left click, updating both the shape and the US table
 * row. Both methods work through static state in Class_GK41: the language setting, the shape
 * lists, the tables whose columns 2 to 4 hold red, green and blue, and the index of the last
 * clicked key. The shape lists and tables must be filled before either method runs, because both
 * index them directly with no bounds checks.
 */
using System;
using System.IO.Compression;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_GK41 : UserControl
    {
        /// <summary>
        /// Repaints every key shape of the active layout from its table row, so the panel matches
        /// the stored colors. Each layout has its own shape list and table, and the loop count must
        /// not exceed either of them, or an IndexOutOfRangeException is thrown. Since column 5 is
        /// written, each table needs at least six columns.
        /// </summary>
        public void Set_GK41_Customize_UI()
        {
            // US and KR share one shape list and one table, so both languages take this branch and
            // paint the same 104 keys.
            if (Class_GK41.Language == Class_GK41.EnumLanguage.US || Class_GK41.Language == Class_GK41.EnumLanguage.KR)
            {
                // 104 matches the highest index, 103, that GK41_MouseDown can select in the US
                // table.
                for (int i = 0; i < 104; i++)
                {
                    // Every shape is dimmed to 0.4, lit or not, so the colored fill shows through
                    // at the same strength on all keys.
                    Class_GK41.GK41_RadioButtonList_US[i].Opacity = 0.4;
                    // Columns 2, 3 and 4 are red, green and blue. Convert.ToByte throws
                    // OverflowException if a stored channel is above 255. For example, a row
                    // holding 255, 128 and 0 gives an orange fill.
                    Class_GK41.GK41_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(Class_GK41.GK41LP_US[i, 2]), Convert.ToByte(Class_GK41.GK41LP_US[i, 3]), Convert.ToByte(Class_GK41.GK41LP_US[i, 4])));
                    // A row counts as lit when any one channel is non-zero. For example, 0, 0, 1
                    // is lit, and only 0, 0, 0 is unlit.
                    if (Class_GK41.GK41LP_US[i, 2] != 0 || Class_GK41.GK41LP_US[i, 3] != 0 || Class_GK41.GK41LP_US[i, 4] != 0)
                    {
                        // Column 5 is set to 1 to mark the row as lit. Unlit rows are skipped
                        // here, so their column 5 and their current stroke are left as they were.
                        Class_GK41.GK41LP_US[i, 5] = 1u;
                        // A white outline of width 4 marks lit keys. GK41_MouseDown later turns it
                        // on or off by changing only StrokeThickness, so it depends on this brush
                        // already being set.
                        Class_GK41.GK41_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(byte.MaxValue, byte.MaxValue, byte.MaxValue));
                        Class_GK41.GK41_RadioButtonList_US[i].StrokeThickness = 4.0;
                    }
                }
                // Returning here keeps the EU and JP shape lists untouched while the US or KR
                // layout is active.
                return;
            }
            if (Class_GK41.Language == Class_GK41.EnumLanguage.EU)
            {
                // The EU layout has 105 keys, one more than US, and uses its own list and table.
                for (int j = 0; j < 105; j++)
                {
                    Class_GK41.GK41_RadioButtonList_EU[j].Opacity = 0.4;
                    Class_GK41.GK41_RadioButtonList_EU[j].Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(Class_GK41.GK41LP_EU[j, 2]), Convert.ToByte(Class_GK41.GK41LP_EU[j, 3]), Convert.ToByte(Class_GK41.GK41LP_EU[j, 4])));
                    if (Class_GK41.GK41LP_EU[j, 2] != 0 || Class_GK41.GK41LP_EU[j, 3] != 0 || Class_GK41.GK41LP_EU[j, 4] != 0)
                    {
                        Class_GK41.GK41LP_EU[j, 5] = 1u;
                        Class_GK41.GK41_RadioButtonList_EU[j].Stroke = new SolidColorBrush(Color.FromRgb(byte.MaxValue, byte.MaxValue, byte.MaxValue));
                        Class_GK41.GK41_RadioButtonList_EU[j].StrokeThickness = 4.0;
                    }
                }
                // Returning here keeps the JP branch below from running for the EU layout.
                return;
            }
            // Any language other than US, KR, EU or JP leaves all shapes unchanged.
            if (Class_GK41.Language != Class_GK41.EnumLanguage.JP)
            {
                return;
            }
            // The JP layout has 108 keys. Its loop runs unguarded after the check above, which has
            // already returned for every other language.
            for (int k = 0; k < 108; k++)
            {
                Class_GK41.GK41_RadioButtonList_JP[k].Opacity = 0.4;
                Class_GK41.GK41_RadioButtonList_JP[k].Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(Class_GK41.GK41LP_JP[k, 2]), Convert.ToByte(Class_GK41.GK41LP_JP[k, 3]), Convert.ToByte(Class_GK41.GK41LP_JP[k, 4])));
                if (Class_GK41.GK41LP_JP[k, 2] != 0 || Class_GK41.GK41LP_JP[k, 3] != 0 || Class_GK41.GK41LP_JP[k, 4] != 0)
                {
                    Class_GK41.GK41LP_JP[k, 5] = 1u;
                    Class_GK41.GK41_RadioButtonList_JP[k].Stroke = new SolidColorBrush(Color.FromRgb(byte.MaxValue, byte.MaxValue, byte.MaxValue));
                    Class_GK41.GK41_RadioButtonList_JP[k].StrokeThickness = 4.0;
                }
            }
        }

        /// <summary>
        /// Mouse handler for the key shapes. It turns the shape's name into a row index, stores
        /// that index in the shared GK41LP_US_Number_Checked, and then toggles that key between
        /// unlit and the palette's current color. It reads and writes only the US shape list and
        /// table, whatever the language setting.
        /// </summary>
        private void GK41_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only a left-button press gets past this check. Right clicks, middle clicks and
            // button releases return without changing anything.
            if (e.ChangedButton != MouseButton.Left || e.ButtonState != MouseButtonState.Pressed)
            {
                return;
            }
            // The sender is cast with as, so a sender that is not a Path gives null, and reading
            // Name then throws NullReferenceException. A name that matches no case leaves
            // GK41LP_US_Number_Checked at its previous value, so the last clicked key is toggled
            // again.
            switch ((sender as Path).Name)
            {
                // Each case maps a shape name to its row in GK41LP_US. Rows run 0 to 103 in table
                // order, for example RadioButton_Q gives 58 and RadioButton_Space gives 99.
                case "RadioButton_Escape":
                    Class_GK41.GK41LP_US_Number_Checked = 0;
                    break;
                case "RadioButton_F1":
                    Class_GK41.GK41LP_US_Number_Checked = 1;
                    break;
                case "RadioButton_F2":
                    Class_GK41.GK41LP_US_Number_Checked = 2;
                    break;
                case "RadioButton_F3":
                    Class_GK41.GK41LP_US_Number_Checked = 3;
                    break;
                case "RadioButton_F4":
                    Class_GK41.GK41LP_US_Number_Checked = 4;
                    break;
                case "RadioButton_F5":
                    Class_GK41.GK41LP_US_Number_Checked = 5;
                    break;
                case "RadioButton_F6":
                    Class_GK41.GK41LP_US_Number_Checked = 6;
                    break;
                case "RadioButton_F7":
                    Class_GK41.GK41LP_US_Number_Checked = 7;
                    break;
                case "RadioButton_F8":
                    Class_GK41.GK41LP_US_Number_Checked = 8;
                    break;
                case "RadioButton_F9":
                    Class_GK41.GK41LP_US_Number_Checked = 9;
                    break;
                case "RadioButton_F10":
                    Class_GK41.GK41LP_US_Number_Checked = 10;
                    break;
                case "RadioButton_F11":
                    Class_GK41.GK41LP_US_Number_Checked = 11;
                    break;
                case "RadioButton_F12":
                    Class_GK41.GK41LP_US_Number_Checked = 12;
                    break;
                case "RadioButton_PrintScreen":
                    Class_GK41.GK41LP_US_Number_Checked = 13;
                    break;
                case "RadioButton_ScrollLock":
                    Class_GK41.GK41LP_US_Number_Checked = 14;
                    break;
                case "RadioButton_PauseBreak":
                    Class_GK41.GK41LP_US_Number_Checked = 15;
                    break;
                case "RadioButton_Insert":
                    Class_GK41.GK41LP_US_Number_Checked = 16;
                    break;
                case "RadioButton_Home":
                    Class_GK41.GK41LP_US_Number_Checked = 17;
                    break;
                case "RadioButton_PageUp":
                    Class_GK41.GK41LP_US_Number_Checked = 18;
                    break;
                case "RadioButton_Delete":
                    Class_GK41.GK41LP_US_Number_Checked = 19;
                    break;
                case "RadioButton_End":
                    Class_GK41.GK41LP_US_Number_Checked = 20;
                    break;
                case "RadioButton_PageDown":
                    Class_GK41.GK41LP_US_Number_Checked = 21;
                    break;
                case "RadioButton_UpArrow":
                    Class_GK41.GK41LP_US_Number_Checked = 22;
                    break;
                case "RadioButton_LeftArrow":
                    Class_GK41.GK41LP_US_Number_Checked = 23;
                    break;
                case "RadioButton_DownArrow":
                    Class_GK41.GK41LP_US_Number_Checked = 24;
                    break;
                case "RadioButton_RightArrow":
                    Class_GK41.GK41LP_US_Number_Checked = 25;
                    break;
                // The numeric keypad takes indexes 26 to 42, so keypad rows come before the main
                // typing rows in the table.
                case "RadioButton_NumLock":
                    Class_GK41.GK41LP_US_Number_Checked = 26;
                    break;
                case "RadioButton_KeypadSlash":
                    Class_GK41.GK41LP_US_Number_Checked = 27;
                    break;
                case "RadioButton_KeypadAsterisk":
                    Class_GK41.GK41LP_US_Number_Checked = 28;
                    break;
                case "RadioButton_KeypadMinus":
                    Class_GK41.GK41LP_US_Number_Checked = 29;
                    break;
                case "RadioButton_Keypad7":
                    Class_GK41.GK41LP_US_Number_Checked = 30;
                    break;
                case "RadioButton_Keypad8":
                    Class_GK41.GK41LP_US_Number_Checked = 31;
                    break;
                case "RadioButton_Keypad9":
                    Class_GK41.GK41LP_US_Number_Checked = 32;
                    break;
                case "RadioButton_KeypadPlus":
                    Class_GK41.GK41LP_US_Number_Checked = 33;
                    break;
                case "RadioButton_Keypad4":
                    Class_GK41.GK41LP_US_Number_Checked = 34;
                    break;
                case "RadioButton_Keypad5":
                    Class_GK41.GK41LP_US_Number_Checked = 35;
                    break;
                case "RadioButton_Keypad6":
                    Class_GK41.GK41LP_US_Number_Checked = 36;
                    break;
                case "RadioButton_Keypad1":
                    Class_GK41.GK41LP_US_Number_Checked = 37;
                    break;
                case "RadioButton_Keypad2":
                    Class_GK41.GK41LP_US_Number_Checked = 38;
                    break;
                case "RadioButton_Keypad3":
                    Class_GK41.GK41LP_US_Number_Checked = 39;
                    break;
                case "RadioButton_Keypad0":
                    Class_GK41.GK41LP_US_Number_Checked = 40;
                    break;
                case "RadioButton_KeypadComma":
                    Class_GK41.GK41LP_US_Number_Checked = 41;
                    break;
                case "RadioButton_KeypadEnter":
                    Class_GK41.GK41LP_US_Number_Checked = 42;
                    break;
                // The main typing area starts at 43 and follows the keyboard row by row, from the
                // top row down to the bottom modifier row.
                case "RadioButton_GraveAccentAndTilde":
                    Class_GK41.GK41LP_US_Number_Checked = 43;
                    break;
                case "RadioButton_1":
                    Class_GK41.GK41LP_US_Number_Checked = 44;
                    break;
                case "RadioButton_2":
                    Class_GK41.GK41LP_US_Number_Checked = 45;
                    break;
                case "RadioButton_3":
                    Class_GK41.GK41LP_US_Number_Checked = 46;
                    break;
                case "RadioButton_4":
                    Class_GK41.GK41LP_US_Number_Checked = 47;
                    break;
                case "RadioButton_5":
                    Class_GK41.GK41LP_US_Number_Checked = 48;
                    break;
                case "RadioButton_6":
                    Class_GK41.GK41LP_US_Number_Checked = 49;
                    break;
                case "RadioButton_7":
                    Class_GK41.GK41LP_US_Number_Checked = 50;
                    break;
                case "RadioButton_8":
                    Class_GK41.GK41LP_US_Number_Checked = 51;
                    break;
                case "RadioButton_9":
                    Class_GK41.GK41LP_US_Number_Checked = 52;
                    break;
                case "RadioButton_0":
                    Class_GK41.GK41LP_US_Number_Checked = 53;
                    break;
                case "RadioButton_MinusAndUnderscore":
                    Class_GK41.GK41LP_US_Number_Checked = 54;
                    break;
                case "RadioButton_EqualsAndPlus":
                    Class_GK41.GK41LP_US_Number_Checked = 55;
                    break;
                case "RadioButton_Backspace":
                    Class_GK41.GK41LP_US_Number_Checked = 56;
                    break;
                case "RadioButton_Tab":
                    Class_GK41.GK41LP_US_Number_Checked = 57;
                    break;
                case "RadioButton_Q":
                    Class_GK41.GK41LP_US_Number_Checked = 58;
                    break;
                case "RadioButton_W":
                    Class_GK41.GK41LP_US_Number_Checked = 59;
                    break;
                case "RadioButton_E":
                    Class_GK41.GK41LP_US_Number_Checked = 60;
                    break;
                case "RadioButton_R":
                    Class_GK41.GK41LP_US_Number_Checked = 61;
                    break;
                case "RadioButton_T":
                    Class_GK41.GK41LP_US_Number_Checked = 62;
                    break;
                case "RadioButton_Y":
                    Class_GK41.GK41LP_US_Number_Checked = 63;
                    break;
                case "RadioButton_U":
                    Class_GK41.GK41LP_US_Number_Checked = 64;
                    break;
                case "RadioButton_I":
                    Class_GK41.GK41LP_US_Number_Checked = 65;
                    break;
                case "RadioButton_O":
                    Class_GK41.GK41LP_US_Number_Checked = 66;
                    break;
                case "RadioButton_P":
                    Class_GK41.GK41LP_US_Number_Checked = 67;
                    break;
                case "RadioButton_BracketLeft":
                    Class_GK41.GK41LP_US_Number_Checked = 68;
                    break;
                case "RadioButton_BracketRight":
                    Class_GK41.GK41LP_US_Number_Checked = 69;
                    break;
                case "RadioButton_Backslash":
                    Class_GK41.GK41LP_US_Number_Checked = 70;
                    break;
                case "RadioButton_CapsLock":
                    Class_GK41.GK41LP_US_Number_Checked = 71;
                    break;
                case "RadioButton_A":
                    Class_GK41.GK41LP_US_Number_Checked = 72;
                    break;
                case "RadioButton_S":
                    Class_GK41.GK41LP_US_Number_Checked = 73;
                    break;
                case "RadioButton_D":
                    Class_GK41.GK41LP_US_Number_Checked = 74;
                    break;
                case "RadioButton_F":
                    Class_GK41.GK41LP_US_Number_Checked = 75;
                    break;
                case "RadioButton_G":
                    Class_GK41.GK41LP_US_Number_Checked = 76;
                    break;
                case "RadioButton_H":
                    Class_GK41.GK41LP_US_Number_Checked = 77;
                    break;
                case "RadioButton_J":
                    Class_GK41.GK41LP_US_Number_Checked = 78;
                    break;
                case "RadioButton_K":
                    Class_GK41.GK41LP_US_Number_Checked = 79;
                    break;
                case "RadioButton_L":
                    Class_GK41.GK41LP_US_Number_Checked = 80;
                    break;
                case "RadioButton_SemicolonAndColon":
                    Class_GK41.GK41LP_US_Number_Checked = 81;
                    break;
                case "RadioButton_ApostropheAndDoubleQuote":
                    Class_GK41.GK41LP_US_Number_Checked = 82;
                    break;
                case "RadioButton_Enter":
                    Class_GK41.GK41LP_US_Number_Checked = 83;
                    break;
                case "RadioButton_LeftShift":
                    Class_GK41.GK41LP_US_Number_Checked = 84;
                    break;
                case "RadioButton_Z":
                    Class_GK41.GK41LP_US_Number_Checked = 85;
                    break;
                case "RadioButton_X":
                    Class_GK41.GK41LP_US_Number_Checked = 86;
                    break;
                case "RadioButton_C":
                    Class_GK41.GK41LP_US_Number_Checked = 87;
                    break;
                case "RadioButton_V":
                    Class_GK41.GK41LP_US_Number_Checked = 88;
                    break;
                case "RadioButton_B":
                    Class_GK41.GK41LP_US_Number_Checked = 89;
                    break;
                case "RadioButton_N":
                    Class_GK41.GK41LP_US_Number_Checked = 90;
                    break;
                case "RadioButton_M":
                    Class_GK41.GK41LP_US_Number_Checked = 91;
                    break;
                case "RadioButton_CommaAndLessThan":
                    Class_GK41.GK41LP_US_Number_Checked = 92;
                    break;
                case "RadioButton_PeriodAndBiggerThan":
                    Class_GK41.GK41LP_US_Number_Checked = 93;
                    break;
                case "RadioButton_SlashAndQuestionMark":
                    Class_GK41.GK41LP_US_Number_Checked = 94;
                    break;
                case "RadioButton_RightShift":
                    Class_GK41.GK41LP_US_Number_Checked = 95;
                    break;
                case "RadioButton_LeftCtrl":
                    Class_GK41.GK41LP_US_Number_Checked = 96;
                    break;
                case "RadioButton_LeftGui":
                    Class_GK41.GK41LP_US_Number_Checked = 97;
                    break;
                case "RadioButton_LeftAlt":
                    Class_GK41.GK41LP_US_Number_Checked = 98;
                    break;
                case "RadioButton_Space":
                    Class_GK41.GK41LP_US_Number_Checked = 99;
                    break;
                case "RadioButton_RightAlt":
                    Class_GK41.GK41LP_US_Number_Checked = 100;
                    break;
                case "RadioButton_RightGui":
                    Class_GK41.GK41LP_US_Number_Checked = 101;
                    break;
                case "RadioButton_RightCtrl":
                    Class_GK41.GK41LP_US_Number_Checked = 102;
                    break;
                // RadioButton_MM is the last entry, at 103, which is the highest row that the US
                // loop in Set_GK41_Customize_UI repaints.
                case "RadioButton_MM":
                    Class_GK41.GK41LP_US_Number_Checked = 103;
                    break;
            }
            // The branch below acts on the row indexed by GK41LP_US_Number_Checked. Any non-zero channel
            // means the key is lit, so this click turns it off.
            if (Class_GK41.GK41LP_US[Class_GK41.GK41LP_US_Number_Checked, 2] != 0 || Class_GK41.GK41LP_US[Class_GK41.GK41LP_US_Number_Checked, 3] != 0 || Class_GK41.GK41LP_US[Class_GK41.GK41LP_US_Number_Checked, 4] != 0)
            {
                // A black fill with no outline shows the key as unlit. Opacity is set again so the
                // key stays at 0.4 like every other shape.
                Class_GK41.GK41_RadioButtonList_US[Class_GK41.GK41LP_US_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                Class_GK41.GK41_RadioButtonList_US[Class_GK41.GK41LP_US_Number_Checked].StrokeThickness = 0.0;
                Class_GK41.GK41_RadioButtonList_US[Class_GK41.GK41LP_US_Number_Checked].Opacity = 0.4;
                // Column 0 is set to 1 whichever way the toggle goes, so any click on a known key
                // leaves this flag at 1.
                Class_GK41.GK41LP_US[Class_GK41.GK41LP_US_Number_Checked, 0] = 1u;
                // Clearing all three channels makes the row unlit for the test above. A later
                // Set_GK41_Customize_UI call then skips the outline for this key, and the next
                // click takes the painting branch.
                Class_GK41.GK41LP_US[Class_GK41.GK41LP_US_Number_Checked, 2] = 0u;
                Class_GK41.GK41LP_US[Class_GK41.GK41LP_US_Number_Checked, 3] = 0u;
                Class_GK41.GK41LP_US[Class_GK41.GK41LP_US_Number_Checked, 4] = 0u;
                // Column 5 is reset to 0 so it agrees with the cleared channels, just as
                // Set_GK41_Customize_UI sets it to 1 only for rows with a non-zero channel.
                Class_GK41.GK41LP_US[Class_GK41.GK41LP_US_Number_Checked, 5] = 0u;
            }
            else
            {
                // The new color is read from the main window's ColorPalette, with entries 0, 1 and
                // 2 used as red, green and blue. The same three entries are read again below for
                // the table, so the shape and the row get the same color.
                Class_GK41.GK41_RadioButtonList_US[Class_GK41.GK41LP_US_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                // Width 4 shows the outline again, drawn with whatever Stroke brush the shape
                // already holds. Only Set_GK41_Customize_UI sets that brush, to white, and only
                // for keys that were lit at that time.
                Class_GK41.GK41_RadioButtonList_US[Class_GK41.GK41LP_US_Number_Checked].StrokeThickness = 4.0;
                Class_GK41.GK41_RadioButtonList_US[Class_GK41.GK41LP_US_Number_Checked].Opacity = 0.4;
                Class_GK41.GK41LP_US[Class_GK41.GK41LP_US_Number_Checked, 0] = 1u;
                // The palette color is stored so the lit test and later repaints see it. A black
                // palette color stores 0, 0, 0, which still reads as unlit, so the next click on
                // that key takes this branch again instead of clearing it.
                Class_GK41.GK41LP_US[Class_GK41.GK41LP_US_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                Class_GK41.GK41LP_US[Class_GK41.GK41LP_US_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                Class_GK41.GK41LP_US[Class_GK41.GK41LP_US_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                // Column 5 is set to 1 even when the stored color is black, which differs from
                // Set_GK41_Customize_UI. That method sets it only when a channel is non-zero.
                Class_GK41.GK41LP_US[Class_GK41.GK41LP_US_Number_Checked, 5] = 1u;
            }
        }
    }
}
