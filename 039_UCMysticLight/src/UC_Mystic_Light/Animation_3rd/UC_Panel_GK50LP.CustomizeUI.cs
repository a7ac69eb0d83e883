/*
 * Loads a GK50LP keyboard's per-key colour table into its on-screen key shapes and lets left
 * clicks switch single keys on and off. Each table row holds one key: columns 2 to 4 are red,
 * green and blue, column 5 is a lit flag, and column 0 is set to 1 by every click.
 * Set_GK50LP_Customize_UI chooses the US/KR, EU or JP table and shape list from
 * Class_GK50LP.Language and paints every row onto its shape. GK50LP_MouseDown maps the clicked
 * shape's name to a row index in the shared GK50LP_US_Number_Checked. It then updates that row and
 * its shape in the US table, using the colour palette's current RGB.
 */
using System;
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
        /// Sets the UI of the GK50LP Customize panel
        /// </summary>
        public void Set_GK50LP_Customize_UI()
        {
            // US and KR share one table and one shape list. A Language value that matches none of
            // the three branches leaves the panel untouched.
            if (Class_GK50LP.Language == Class_GK50LP.EnumLanguage.US || Class_GK50LP.Language == Class_GK50LP.EnumLanguage.KR)
            {
                // The inclusive bound 103 covers 104 rows. Both GK50_RadioButtonList_US and
                // GK50LP_US must have at least that many entries, or indexing throws.
                for (int i = 0; i <= 103; i++)
                {
                    // Every key is dimmed to 0.4, lit or not, so lit keys stand out through fill
                    // and outline rather than opacity.
                    Class_GK50LP.GK50_RadioButtonList_US[i].Opacity = 0.4;
                    // Each channel must lie in 0–255, or Convert.ToByte throws. For example, a row
                    // with (255, 128, 0) in columns 2–4 is filled with Color.FromRgb(255, 128, 0).
                    Class_GK50LP.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(Class_GK50LP.GK50LP_US[i, 2]),
                                Convert.ToByte(Class_GK50LP.GK50LP_US[i, 3]), Convert.ToByte(Class_GK50LP.GK50LP_US[i, 4])));
                    // A key counts as lit when any channel is non-zero. Lit rows have their flag
                    // set to 1, so column 5 agrees with the stored colour. For an all-zero row,
                    // the flag and outline are left as they were, because this loop only sets them
                    // and never clears them.
                    if (Class_GK50LP.GK50LP_US[i, 2] != 0 || Class_GK50LP.GK50LP_US[i, 3] != 0 || Class_GK50LP.GK50LP_US[i, 4] != 0)
                    {
                        Class_GK50LP.GK50LP_US[i, 5] = 1;
                        // A lit key is marked with a white outline 4 units thick. The click
                        // handler later changes only the thickness, so this brush is the outline
                        // it shows again.
                        Class_GK50LP.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                        Class_GK50LP.GK50_RadioButtonList_US[i].StrokeThickness = 4;
                    }
                }
            }
            else if (Class_GK50LP.Language == Class_GK50LP.EnumLanguage.EU)
            {
                // The EU table has 105 rows (0 to 104), one more than US/KR, and is handled by the
                // same steps.
                for (int i = 0; i <= 104; i++)
                {
                    // The EU key is dimmed the same way as the US/KR keys.
                    Class_GK50LP.GK50_RadioButtonList_EU[i].Opacity = 0.4;
                    // The EU channels go through Convert.ToByte in the same way, so they too must
                    // lie in 0–255.
                    Class_GK50LP.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(Class_GK50LP.GK50LP_EU[i, 2]),
                                Convert.ToByte(Class_GK50LP.GK50LP_EU[i, 3]), Convert.ToByte(Class_GK50LP.GK50LP_EU[i, 4])));
                    // An EU row with any non-zero channel is treated as lit and gets its flag and
                    // outline.
                    if (Class_GK50LP.GK50LP_EU[i, 2] != 0 || Class_GK50LP.GK50LP_EU[i, 3] != 0 || Class_GK50LP.GK50LP_EU[i, 4] != 0)
                    {
                        // The flag is set only here. All-zero EU rows keep their earlier column 5
                        // value.
                        Class_GK50LP.GK50LP_EU[i, 5] = 1;
                        Class_GK50LP.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                        Class_GK50LP.GK50_RadioButtonList_EU[i].StrokeThickness = 4;
                    }
                }
            }
            else if (Class_GK50LP.Language == Class_GK50LP.EnumLanguage.JP)
            {
                // The JP table has 109 rows (0 to 108), the largest of the three, and follows the
                // same steps.
                for (int i = 0; i <= 108; i++)
                {
                    // The JP key is dimmed to 0.4 like the other layouts.
                    Class_GK50LP.GK50_RadioButtonList_JP[i].Opacity = 0.4;
                    // The JP channels must also fit in a byte, or Convert.ToByte throws.
                    Class_GK50LP.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(Class_GK50LP.GK50LP_JP[i, 2]),
                                Convert.ToByte(Class_GK50LP.GK50LP_JP[i, 3]), Convert.ToByte(Class_GK50LP.GK50LP_JP[i, 4])));
                    // A JP row with any non-zero channel counts as lit.
                    if (Class_GK50LP.GK50LP_JP[i, 2] != 0 || Class_GK50LP.GK50LP_JP[i, 3] != 0 || Class_GK50LP.GK50LP_JP[i, 4] != 0)
                    {
                        // Only lit JP rows get their flag set and the white outline of thickness
                        // 4.
                        Class_GK50LP.GK50LP_JP[i, 5] = 1;
                        Class_GK50LP.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                        Class_GK50LP.GK50_RadioButtonList_JP[i].StrokeThickness = 4;
                    }
                }
            }
        }

        /// <summary>
        /// Handles a mouse press on a key shape. The shape's Name picks a row in 0–103, and that
        /// row is switched on or off. Whatever Language is set to, it reads and writes only
        /// GK50LP_US and GK50_RadioButtonList_US.
        /// </summary>
        private void GK50LP_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only a left-button press does anything. Other buttons and releases leave the table
            // and shapes unchanged.
            if (e.ChangedButton == MouseButton.Left && e.ButtonState == MouseButtonState.Pressed)
            {
                // The sender is read as a Path, and its Name is matched against fixed strings. A
                // name with no case leaves GK50LP_US_Number_Checked at its previous value, so the
                // toggle below then acts on the last selected row again.
                switch ((sender as Path).Name)
                {
                    // The indices run 0 to 103 without gaps, one per case. Each must stay below
                    // the US table's 104 rows.
                    case "RadioButton_Escape":
                        Class_GK50LP.GK50LP_US_Number_Checked = 0;
                        break;
                    // F1 to F12 take indices 1 to 12, so a function key's index equals its number.
                    case "RadioButton_F1":
                        Class_GK50LP.GK50LP_US_Number_Checked = 1;
                        break;
                    case "RadioButton_F2":
                        Class_GK50LP.GK50LP_US_Number_Checked = 2;
                        break;
                    case "RadioButton_F3":
                        Class_GK50LP.GK50LP_US_Number_Checked = 3;
                        break;
                    case "RadioButton_F4":
                        Class_GK50LP.GK50LP_US_Number_Checked = 4;
                        break;
                    case "RadioButton_F5":
                        Class_GK50LP.GK50LP_US_Number_Checked = 5;
                        break;
                    case "RadioButton_F6":
                        Class_GK50LP.GK50LP_US_Number_Checked = 6;
                        break;
                    case "RadioButton_F7":
                        Class_GK50LP.GK50LP_US_Number_Checked = 7;
                        break;
                    case "RadioButton_F8":
                        Class_GK50LP.GK50LP_US_Number_Checked = 8;
                        break;
                    case "RadioButton_F9":
                        Class_GK50LP.GK50LP_US_Number_Checked = 9;
                        break;
                    case "RadioButton_F10":
                        Class_GK50LP.GK50LP_US_Number_Checked = 10;
                        break;
                    case "RadioButton_F11":
                        Class_GK50LP.GK50LP_US_Number_Checked = 11;
                        break;
                    case "RadioButton_F12":
                        Class_GK50LP.GK50LP_US_Number_Checked = 12;
                        break;
                    // PrintScreen, ScrollLock and PauseBreak take 13 to 15, and Insert through
                    // PageDown follow at 16 to 21.
                    case "RadioButton_PrintScreen":
                        Class_GK50LP.GK50LP_US_Number_Checked = 13;
                        break;
                    case "RadioButton_ScrollLock":
                        Class_GK50LP.GK50LP_US_Number_Checked = 14;
                        break;
                    case "RadioButton_PauseBreak":
                        Class_GK50LP.GK50LP_US_Number_Checked = 15;
                        break;
                    case "RadioButton_Insert":
                        Class_GK50LP.GK50LP_US_Number_Checked = 16;
                        break;
                    case "RadioButton_Home":
                        Class_GK50LP.GK50LP_US_Number_Checked = 17;
                        break;
                    case "RadioButton_PageUp":
                        Class_GK50LP.GK50LP_US_Number_Checked = 18;
                        break;
                    case "RadioButton_Delete":
                        Class_GK50LP.GK50LP_US_Number_Checked = 19;
                        break;
                    case "RadioButton_End":
                        Class_GK50LP.GK50LP_US_Number_Checked = 20;
                        break;
                    case "RadioButton_PageDown":
                        Class_GK50LP.GK50LP_US_Number_Checked = 21;
                        break;
                    // The four arrow keys take 22 to 25 in the order up, left, down, right.
                    case "RadioButton_UpArrow":
                        Class_GK50LP.GK50LP_US_Number_Checked = 22;
                        break;
                    case "RadioButton_LeftArrow":
                        Class_GK50LP.GK50LP_US_Number_Checked = 23;
                        break;
                    case "RadioButton_DownArrow":
                        Class_GK50LP.GK50LP_US_Number_Checked = 24;
                        break;
                    case "RadioButton_RightArrow":
                        Class_GK50LP.GK50LP_US_Number_Checked = 25;
                        break;
                    // The keypad block takes 26 to 42, from NumLock to KeypadEnter.
                    case "RadioButton_NumLock":
                        Class_GK50LP.GK50LP_US_Number_Checked = 26;
                        break;
                    case "RadioButton_KeypadSlash":
                        Class_GK50LP.GK50LP_US_Number_Checked = 27;
                        break;
                    case "RadioButton_KeypadAsterisk":
                        Class_GK50LP.GK50LP_US_Number_Checked = 28;
                        break;
                    case "RadioButton_KeypadMinus":
                        Class_GK50LP.GK50LP_US_Number_Checked = 29;
                        break;
                    case "RadioButton_Keypad7":
                        Class_GK50LP.GK50LP_US_Number_Checked = 30;
                        break;
                    case "RadioButton_Keypad8":
                        Class_GK50LP.GK50LP_US_Number_Checked = 31;
                        break;
                    case "RadioButton_Keypad9":
                        Class_GK50LP.GK50LP_US_Number_Checked = 32;
                        break;
                    case "RadioButton_KeypadPlus":
                        Class_GK50LP.GK50LP_US_Number_Checked = 33;
                        break;
                    case "RadioButton_Keypad4":
                        Class_GK50LP.GK50LP_US_Number_Checked = 34;
                        break;
                    case "RadioButton_Keypad5":
                        Class_GK50LP.GK50LP_US_Number_Checked = 35;
                        break;
                    case "RadioButton_Keypad6":
                        Class_GK50LP.GK50LP_US_Number_Checked = 36;
                        break;
                    case "RadioButton_Keypad1":
                        Class_GK50LP.GK50LP_US_Number_Checked = 37;
                        break;
                    case "RadioButton_Keypad2":
                        Class_GK50LP.GK50LP_US_Number_Checked = 38;
                        break;
                    case "RadioButton_Keypad3":
                        Class_GK50LP.GK50LP_US_Number_Checked = 39;
                        break;
                    case "RadioButton_Keypad0":
                        Class_GK50LP.GK50LP_US_Number_Checked = 40;
                        break;
                    case "RadioButton_KeypadComma":
                        Class_GK50LP.GK50LP_US_Number_Checked = 41;
                        break;
                    case "RadioButton_KeypadEnter":
                        Class_GK50LP.GK50LP_US_Number_Checked = 42;
                        break;
                    // The main block starts at 43. Digits 1 to 9 take 44 to 52, so digit n maps to
                    // 43 + n. For example, "RadioButton_5" gives 48, and 0 comes after 9 at 53.
                    case "RadioButton_GraveAccentAndTilde":
                        Class_GK50LP.GK50LP_US_Number_Checked = 43;
                        break;
                    case "RadioButton_1":
                        Class_GK50LP.GK50LP_US_Number_Checked = 44;
                        break;
                    case "RadioButton_2":
                        Class_GK50LP.GK50LP_US_Number_Checked = 45;
                        break;
                    case "RadioButton_3":
                        Class_GK50LP.GK50LP_US_Number_Checked = 46;
                        break;
                    case "RadioButton_4":
                        Class_GK50LP.GK50LP_US_Number_Checked = 47;
                        break;
                    case "RadioButton_5":
                        Class_GK50LP.GK50LP_US_Number_Checked = 48;
                        break;
                    case "RadioButton_6":
                        Class_GK50LP.GK50LP_US_Number_Checked = 49;
                        break;
                    case "RadioButton_7":
                        Class_GK50LP.GK50LP_US_Number_Checked = 50;
                        break;
                    case "RadioButton_8":
                        Class_GK50LP.GK50LP_US_Number_Checked = 51;
                        break;
                    case "RadioButton_9":
                        Class_GK50LP.GK50LP_US_Number_Checked = 52;
                        break;
                    case "RadioButton_0":
                        Class_GK50LP.GK50LP_US_Number_Checked = 53;
                        break;
                    case "RadioButton_MinusAndUnderscore":
                        Class_GK50LP.GK50LP_US_Number_Checked = 54;
                        break;
                    case "RadioButton_EqualsAndPlus":
                        Class_GK50LP.GK50LP_US_Number_Checked = 55;
                        break;
                    case "RadioButton_Backspace":
                        Class_GK50LP.GK50LP_US_Number_Checked = 56;
                        break;
                    // Tab is 57, and Q through P follow at 58 to 67.
                    case "RadioButton_Tab":
                        Class_GK50LP.GK50LP_US_Number_Checked = 57;
                        break;
                    case "RadioButton_Q":
                        Class_GK50LP.GK50LP_US_Number_Checked = 58;
                        break;
                    case "RadioButton_W":
                        Class_GK50LP.GK50LP_US_Number_Checked = 59;
                        break;
                    case "RadioButton_E":
                        Class_GK50LP.GK50LP_US_Number_Checked = 60;
                        break;
                    case "RadioButton_R":
                        Class_GK50LP.GK50LP_US_Number_Checked = 61;
                        break;
                    case "RadioButton_T":
                        Class_GK50LP.GK50LP_US_Number_Checked = 62;
                        break;
                    case "RadioButton_Y":
                        Class_GK50LP.GK50LP_US_Number_Checked = 63;
                        break;
                    case "RadioButton_U":
                        Class_GK50LP.GK50LP_US_Number_Checked = 64;
                        break;
                    case "RadioButton_I":
                        Class_GK50LP.GK50LP_US_Number_Checked = 65;
                        break;
                    case "RadioButton_O":
                        Class_GK50LP.GK50LP_US_Number_Checked = 66;
                        break;
                    case "RadioButton_P":
                        Class_GK50LP.GK50LP_US_Number_Checked = 67;
                        break;
                    case "RadioButton_BracketLeft":
                        Class_GK50LP.GK50LP_US_Number_Checked = 68;
                        break;
                    case "RadioButton_BracketRight":
                        Class_GK50LP.GK50LP_US_Number_Checked = 69;
                        break;
                    case "RadioButton_Backslash":
                        Class_GK50LP.GK50LP_US_Number_Checked = 70;
                        break;
                    // CapsLock is 71, and A through L take 72 to 80.
                    case "RadioButton_CapsLock":
                        Class_GK50LP.GK50LP_US_Number_Checked = 71;
                        break;
                    case "RadioButton_A":
                        Class_GK50LP.GK50LP_US_Number_Checked = 72;
                        break;
                    case "RadioButton_S":
                        Class_GK50LP.GK50LP_US_Number_Checked = 73;
                        break;
                    case "RadioButton_D":
                        Class_GK50LP.GK50LP_US_Number_Checked = 74;
                        break;
                    case "RadioButton_F":
                        Class_GK50LP.GK50LP_US_Number_Checked = 75;
                        break;
                    case "RadioButton_G":
                        Class_GK50LP.GK50LP_US_Number_Checked = 76;
                        break;
                    case "RadioButton_H":
                        Class_GK50LP.GK50LP_US_Number_Checked = 77;
                        break;
                    case "RadioButton_J":
                        Class_GK50LP.GK50LP_US_Number_Checked = 78;
                        break;
                    case "RadioButton_K":
                        Class_GK50LP.GK50LP_US_Number_Checked = 79;
                        break;
                    case "RadioButton_L":
                        Class_GK50LP.GK50LP_US_Number_Checked = 80;
                        break;
                    case "RadioButton_SemicolonAndColon":
                        Class_GK50LP.GK50LP_US_Number_Checked = 81;
                        break;
                    case "RadioButton_ApostropheAndDoubleQuote":
                        Class_GK50LP.GK50LP_US_Number_Checked = 82;
                        break;
                    case "RadioButton_Enter":
                        Class_GK50LP.GK50LP_US_Number_Checked = 83;
                        break;
                    // LeftShift is 84, Z through M take 85 to 91, and RightShift is 95.
                    case "RadioButton_LeftShift":
                        Class_GK50LP.GK50LP_US_Number_Checked = 84;
                        break;
                    case "RadioButton_Z":
                        Class_GK50LP.GK50LP_US_Number_Checked = 85;
                        break;
                    case "RadioButton_X":
                        Class_GK50LP.GK50LP_US_Number_Checked = 86;
                        break;
                    case "RadioButton_C":
                        Class_GK50LP.GK50LP_US_Number_Checked = 87;
                        break;
                    case "RadioButton_V":
                        Class_GK50LP.GK50LP_US_Number_Checked = 88;
                        break;
                    case "RadioButton_B":
                        Class_GK50LP.GK50LP_US_Number_Checked = 89;
                        break;
                    case "RadioButton_N":
                        Class_GK50LP.GK50LP_US_Number_Checked = 90;
                        break;
                    case "RadioButton_M":
                        Class_GK50LP.GK50LP_US_Number_Checked = 91;
                        break;
                    case "RadioButton_CommaAndLessThan":
                        Class_GK50LP.GK50LP_US_Number_Checked = 92;
                        break;
                    case "RadioButton_PeriodAndBiggerThan":
                        Class_GK50LP.GK50LP_US_Number_Checked = 93;
                        break;
                    case "RadioButton_SlashAndQuestionMark":
                        Class_GK50LP.GK50LP_US_Number_Checked = 94;
                        break;
                    case "RadioButton_RightShift":
                        Class_GK50LP.GK50LP_US_Number_Checked = 95;
                        break;
                    // The bottom row runs 96 to 102, from LeftCtrl to RightCtrl, with Space at 99.
                    case "RadioButton_LeftCtrl":
                        Class_GK50LP.GK50LP_US_Number_Checked = 96;
                        break;
                    case "RadioButton_LeftGui":
                        Class_GK50LP.GK50LP_US_Number_Checked = 97;
                        break;
                    case "RadioButton_LeftAlt":
                        Class_GK50LP.GK50LP_US_Number_Checked = 98;
                        break;
                    case "RadioButton_Space":
                        Class_GK50LP.GK50LP_US_Number_Checked = 99;
                        break;
                    case "RadioButton_RightAlt":
                        Class_GK50LP.GK50LP_US_Number_Checked = 100;
                        break;
                    case "RadioButton_RightGui":
                        Class_GK50LP.GK50LP_US_Number_Checked = 101;
                        break;
                    case "RadioButton_RightCtrl":
                        Class_GK50LP.GK50LP_US_Number_Checked = 102;
                        break;
                    // "RadioButton_dragon" takes 103, the highest index. This matches the
                    // inclusive bound of the US/KR loop in Set_GK50LP_Customize_UI.
                    case "RadioButton_dragon":
                        Class_GK50LP.GK50LP_US_Number_Checked = 103;
                        break;
                }

                // The row is chosen by GK50LP_US_Number_Checked, and the branch depends on whether that
                // row is lit. Any non-zero channel means lit, so the click turns the key off.
                // Otherwise the click lights it. Example: a row of (0, 0, 0) with palette (255, 0,
                // 0) becomes (255, 0, 0) with flag 1. A second click returns it to (0, 0, 0) with
                // flag 0.
                if (Class_GK50LP.GK50LP_US[Class_GK50LP.GK50LP_US_Number_Checked, 2] != 0 || Class_GK50LP.GK50LP_US[Class_GK50LP.GK50LP_US_Number_Checked, 3] != 0 || Class_GK50LP.GK50LP_US[Class_GK50LP.GK50LP_US_Number_Checked, 4] != 0)
                {
                    // Turning the key off paints it black.
                    Class_GK50LP.GK50_RadioButtonList_US[Class_GK50LP.GK50LP_US_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                    // A thickness of 0 hides the outline but leaves its brush in place.
                    Class_GK50LP.GK50_RadioButtonList_US[Class_GK50LP.GK50LP_US_Number_Checked].StrokeThickness = 0;
                    // Opacity goes back to 0.4, the same value Set_GK50LP_Customize_UI gives every
                    // key.
                    Class_GK50LP.GK50_RadioButtonList_US[Class_GK50LP.GK50LP_US_Number_Checked].Opacity = 0.4;
                    // Column 0 is set to 1 in both branches, so it records that the row was
                    // clicked, not whether it is lit. Column 1 is not touched.
                    Class_GK50LP.GK50LP_US[Class_GK50LP.GK50LP_US_Number_Checked, 0] = 1;
                    // All three channels are zeroed, so a later Set_GK50LP_Customize_UI sees this
                    // row as unlit.
                    Class_GK50LP.GK50LP_US[Class_GK50LP.GK50LP_US_Number_Checked, 2] = 0;
                    Class_GK50LP.GK50LP_US[Class_GK50LP.GK50LP_US_Number_Checked, 3] = 0;
                    Class_GK50LP.GK50LP_US[Class_GK50LP.GK50LP_US_Number_Checked, 4] = 0;
                    // Clearing the flag keeps column 5 consistent with the zeroed channels.
                    Class_GK50LP.GK50LP_US[Class_GK50LP.GK50LP_US_Number_Checked, 5] = 0;
                }
                else
                {
                    // The fill takes indices 0, 1 and 2 of the palette's GetCurrentRGB as red,
                    // green and blue. If the palette is (0, 0, 0), the row stays all zero, so the
                    // next click takes this branch again instead of switching the key off.
                    Class_GK50LP.GK50_RadioButtonList_US[Class_GK50LP.GK50LP_US_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                    // Only the thickness is set. No stroke brush is assigned here, so the outline
                    // shows whatever Stroke the shape already has, such as the white one from
                    // Set_GK50LP_Customize_UI.
                    Class_GK50LP.GK50_RadioButtonList_US[Class_GK50LP.GK50LP_US_Number_Checked].StrokeThickness = 4;
                    // Opacity stays 0.4, so a lit key differs from an unlit one only by fill and
                    // outline.
                    Class_GK50LP.GK50_RadioButtonList_US[Class_GK50LP.GK50LP_US_Number_Checked].Opacity = 0.4;
                    // As in the other branch, column 0 is set to 1 to record the click.
                    Class_GK50LP.GK50LP_US[Class_GK50LP.GK50LP_US_Number_Checked, 0] = 1;
                    // The table stores the same palette values used for the fill. Repainting
                    // through Set_GK50LP_Customize_UI then gives the same colour.
                    Class_GK50LP.GK50LP_US[Class_GK50LP.GK50LP_US_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                    Class_GK50LP.GK50LP_US[Class_GK50LP.GK50LP_US_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                    Class_GK50LP.GK50LP_US[Class_GK50LP.GK50LP_US_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                    // The flag is set to 1 even when the palette colour is all zero, while the
                    // loop above sets it only for non-zero channels.
                    Class_GK50LP.GK50LP_US[Class_GK50LP.GK50LP_US_Number_Checked, 5] = 1;
                }
            }
        }

    } // close class UC_Panel_GK50LP
} // close namespace
