/*
 * Lets the user paint the keys of a GK71 keyboard picture one at a time, and redraws the whole
 * picture from stored colour tables. A click on a key shape maps the shape's name to a row index
 * and records it in Class_GK71.GK71_US_Number_Checked. It then toggles that row: a key that
 * already holds a non-black colour is cleared to black, and any other key takes the palette's
 * current RGB. Both methods work on the static tables in Class_GK71, the colour rows GK71_US,
 * GK71_EU and GK71_JP and the shape lists that draw them, where columns 2 to 4 hold red, green and
 * blue and column 5 marks a coloured key. Set_GK71_Customize_UI reads those tables back into the
 * shapes for the layout that Class_GK71.Language selects.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_GK71 : UserControl
    {
        /// <summary>
        /// Handles mouse presses on key shapes; the sender is expected to be a Path whose Name
        /// matches one of the cases below. A click toggles the selected row of GK71_US and its
        /// shape in GK71_RadioButtonList_US, and never touches the EU or JP tables, whatever the
        /// current language.
        /// </summary>
        private void GK71_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only a left-button press acts; presses of other buttons change nothing.
            if (e.ChangedButton == MouseButton.Left && e.ButtonState == MouseButtonState.Pressed)
            {
                Path _p = sender as Path;
                // The case order fixes each key's row index in GK71_US and
                // GK71_RadioButtonList_US, so it must stay in step with how those tables are
                // filled. Indices run from 0 to 107 with no gaps, which matches the 108 keys that
                // Set_GK71_Customize_UI loops over for the US and KR layouts. A name with no case
                // leaves GK71_US_Number_Checked at whatever value it held before the click.
                switch (_p.Name)
                {
                    // Row 0 is Escape, and rows 1 to 12 follow F1 to F12 in order, so F5 maps to
                    // 5.
                    case "RadioButton_Escape":
                        Class_GK71.GK71_US_Number_Checked = 0;
                        break;

                    case "RadioButton_F1":
                        Class_GK71.GK71_US_Number_Checked = 1;
                        break;

                    case "RadioButton_F2":
                        Class_GK71.GK71_US_Number_Checked = 2;
                        break;

                    case "RadioButton_F3":
                        Class_GK71.GK71_US_Number_Checked = 3;
                        break;

                    case "RadioButton_F4":
                        Class_GK71.GK71_US_Number_Checked = 4;
                        break;

                    case "RadioButton_F5":
                        Class_GK71.GK71_US_Number_Checked = 5;
                        break;

                    case "RadioButton_F6":
                        Class_GK71.GK71_US_Number_Checked = 6;
                        break;

                    case "RadioButton_F7":
                        Class_GK71.GK71_US_Number_Checked = 7;
                        break;

                    case "RadioButton_F8":
                        Class_GK71.GK71_US_Number_Checked = 8;
                        break;

                    case "RadioButton_F9":
                        Class_GK71.GK71_US_Number_Checked = 9;
                        break;

                    case "RadioButton_F10":
                        Class_GK71.GK71_US_Number_Checked = 10;
                        break;

                    case "RadioButton_F11":
                        Class_GK71.GK71_US_Number_Checked = 11;
                        break;

                    case "RadioButton_F12":
                        Class_GK71.GK71_US_Number_Checked = 12;
                        break;

                    // Rows 13 to 15 are PrintScreen, ScrollLock and PauseBreak.
                    case "RadioButton_PrintScreen":
                        Class_GK71.GK71_US_Number_Checked = 13;
                        break;

                    case "RadioButton_ScrollLock":
                        Class_GK71.GK71_US_Number_Checked = 14;
                        break;

                    case "RadioButton_PauseBreak":
                        Class_GK71.GK71_US_Number_Checked = 15;
                        break;

                    // Rows 16 to 21 are the editing block: Insert, Home and PageUp, then Delete,
                    // End and PageDown.
                    case "RadioButton_Insert":
                        Class_GK71.GK71_US_Number_Checked = 16;
                        break;

                    case "RadioButton_Home":
                        Class_GK71.GK71_US_Number_Checked = 17;
                        break;

                    case "RadioButton_PageUp":
                        Class_GK71.GK71_US_Number_Checked = 18;
                        break;

                    case "RadioButton_Delete":
                        Class_GK71.GK71_US_Number_Checked = 19;
                        break;

                    case "RadioButton_End":
                        Class_GK71.GK71_US_Number_Checked = 20;
                        break;

                    case "RadioButton_PageDown":
                        Class_GK71.GK71_US_Number_Checked = 21;
                        break;

                    // Rows 22 to 25 are the arrow keys in the order up, left, down, right.
                    case "RadioButton_UpArrow":
                        Class_GK71.GK71_US_Number_Checked = 22;
                        break;

                    case "RadioButton_LeftArrow":
                        Class_GK71.GK71_US_Number_Checked = 23;
                        break;

                    case "RadioButton_DownArrow":
                        Class_GK71.GK71_US_Number_Checked = 24;
                        break;

                    case "RadioButton_RightArrow":
                        Class_GK71.GK71_US_Number_Checked = 25;
                        break;

                    // Rows 26 to 42 walk the numeric keypad, from NumLock to KeypadEnter at 42.
                    case "RadioButton_NumLock":
                        Class_GK71.GK71_US_Number_Checked = 26;
                        break;

                    case "RadioButton_KeypadSlash":
                        Class_GK71.GK71_US_Number_Checked = 27;
                        break;

                    case "RadioButton_KeypadAsterisk":
                        Class_GK71.GK71_US_Number_Checked = 28;
                        break;

                    case "RadioButton_KeypadMinus":
                        Class_GK71.GK71_US_Number_Checked = 29;
                        break;

                    case "RadioButton_Keypad7":
                        Class_GK71.GK71_US_Number_Checked = 30;
                        break;

                    case "RadioButton_Keypad8":
                        Class_GK71.GK71_US_Number_Checked = 31;
                        break;

                    case "RadioButton_Keypad9":
                        Class_GK71.GK71_US_Number_Checked = 32;
                        break;

                    case "RadioButton_KeypadPlus":
                        Class_GK71.GK71_US_Number_Checked = 33;
                        break;

                    case "RadioButton_Keypad4":
                        Class_GK71.GK71_US_Number_Checked = 34;
                        break;

                    case "RadioButton_Keypad5":
                        Class_GK71.GK71_US_Number_Checked = 35;
                        break;

                    case "RadioButton_Keypad6":
                        Class_GK71.GK71_US_Number_Checked = 36;
                        break;

                    case "RadioButton_Keypad1":
                        Class_GK71.GK71_US_Number_Checked = 37;
                        break;

                    case "RadioButton_Keypad2":
                        Class_GK71.GK71_US_Number_Checked = 38;
                        break;

                    case "RadioButton_Keypad3":
                        Class_GK71.GK71_US_Number_Checked = 39;
                        break;

                    case "RadioButton_Keypad0":
                        Class_GK71.GK71_US_Number_Checked = 40;
                        break;

                    case "RadioButton_KeypadComma":
                        Class_GK71.GK71_US_Number_Checked = 41;
                        break;

                    case "RadioButton_KeypadEnter":
                        Class_GK71.GK71_US_Number_Checked = 42;
                        break;

                    // Rows 43 to 56 are the number row, from the grave accent key to Backspace;
                    // digit 1 is 44 and digit 0 is 53.
                    case "RadioButton_GraveAccentAndTilde":
                        Class_GK71.GK71_US_Number_Checked = 43;
                        break;

                    case "RadioButton_1":
                        Class_GK71.GK71_US_Number_Checked = 44;
                        break;

                    case "RadioButton_2":
                        Class_GK71.GK71_US_Number_Checked = 45;
                        break;

                    case "RadioButton_3":
                        Class_GK71.GK71_US_Number_Checked = 46;
                        break;

                    case "RadioButton_4":
                        Class_GK71.GK71_US_Number_Checked = 47;
                        break;

                    case "RadioButton_5":
                        Class_GK71.GK71_US_Number_Checked = 48;
                        break;

                    case "RadioButton_6":
                        Class_GK71.GK71_US_Number_Checked = 49;
                        break;

                    case "RadioButton_7":
                        Class_GK71.GK71_US_Number_Checked = 50;
                        break;

                    case "RadioButton_8":
                        Class_GK71.GK71_US_Number_Checked = 51;
                        break;

                    case "RadioButton_9":
                        Class_GK71.GK71_US_Number_Checked = 52;
                        break;

                    case "RadioButton_0":
                        Class_GK71.GK71_US_Number_Checked = 53;
                        break;

                    case "RadioButton_MinusAndUnderscore":
                        Class_GK71.GK71_US_Number_Checked = 54;
                        break;

                    case "RadioButton_EqualsAndPlus":
                        Class_GK71.GK71_US_Number_Checked = 55;
                        break;

                    case "RadioButton_Backspace":
                        Class_GK71.GK71_US_Number_Checked = 56;
                        break;

                    // Rows 57 to 70 run from Tab through Backslash.
                    case "RadioButton_Tab":
                        Class_GK71.GK71_US_Number_Checked = 57;
                        break;

                    case "RadioButton_Q":
                        Class_GK71.GK71_US_Number_Checked = 58;
                        break;

                    case "RadioButton_W":
                        Class_GK71.GK71_US_Number_Checked = 59;
                        break;

                    case "RadioButton_E":
                        Class_GK71.GK71_US_Number_Checked = 60;
                        break;

                    case "RadioButton_R":
                        Class_GK71.GK71_US_Number_Checked = 61;
                        break;

                    case "RadioButton_T":
                        Class_GK71.GK71_US_Number_Checked = 62;
                        break;

                    case "RadioButton_Y":
                        Class_GK71.GK71_US_Number_Checked = 63;
                        break;

                    case "RadioButton_U":
                        Class_GK71.GK71_US_Number_Checked = 64;
                        break;

                    case "RadioButton_I":
                        Class_GK71.GK71_US_Number_Checked = 65;
                        break;

                    case "RadioButton_O":
                        Class_GK71.GK71_US_Number_Checked = 66;
                        break;

                    case "RadioButton_P":
                        Class_GK71.GK71_US_Number_Checked = 67;
                        break;

                    case "RadioButton_BracketLeft":
                        Class_GK71.GK71_US_Number_Checked = 68;
                        break;

                    case "RadioButton_BracketRight":
                        Class_GK71.GK71_US_Number_Checked = 69;
                        break;

                    case "RadioButton_Backslash":
                        Class_GK71.GK71_US_Number_Checked = 70;
                        break;

                    // Rows 71 to 83 run from CapsLock through Enter.
                    case "RadioButton_CapsLock":
                        Class_GK71.GK71_US_Number_Checked = 71;
                        break;

                    case "RadioButton_A":
                        Class_GK71.GK71_US_Number_Checked = 72;
                        break;

                    case "RadioButton_S":
                        Class_GK71.GK71_US_Number_Checked = 73;
                        break;

                    case "RadioButton_D":
                        Class_GK71.GK71_US_Number_Checked = 74;
                        break;

                    case "RadioButton_F":
                        Class_GK71.GK71_US_Number_Checked = 75;
                        break;

                    case "RadioButton_G":
                        Class_GK71.GK71_US_Number_Checked = 76;
                        break;

                    case "RadioButton_H":
                        Class_GK71.GK71_US_Number_Checked = 77;
                        break;

                    case "RadioButton_J":
                        Class_GK71.GK71_US_Number_Checked = 78;
                        break;

                    case "RadioButton_K":
                        Class_GK71.GK71_US_Number_Checked = 79;
                        break;

                    case "RadioButton_L":
                        Class_GK71.GK71_US_Number_Checked = 80;
                        break;

                    case "RadioButton_SemicolonAndColon":
                        Class_GK71.GK71_US_Number_Checked = 81;
                        break;

                    case "RadioButton_ApostropheAndDoubleQuote":
                        Class_GK71.GK71_US_Number_Checked = 82;
                        break;

                    case "RadioButton_Enter":
                        Class_GK71.GK71_US_Number_Checked = 83;
                        break;

                    // Rows 84 to 95 run from LeftShift through RightShift.
                    case "RadioButton_LeftShift":
                        Class_GK71.GK71_US_Number_Checked = 84;
                        break;

                    case "RadioButton_Z":
                        Class_GK71.GK71_US_Number_Checked = 85;
                        break;

                    case "RadioButton_X":
                        Class_GK71.GK71_US_Number_Checked = 86;
                        break;

                    case "RadioButton_C":
                        Class_GK71.GK71_US_Number_Checked = 87;
                        break;

                    case "RadioButton_V":
                        Class_GK71.GK71_US_Number_Checked = 88;
                        break;

                    case "RadioButton_B":
                        Class_GK71.GK71_US_Number_Checked = 89;
                        break;

                    case "RadioButton_N":
                        Class_GK71.GK71_US_Number_Checked = 90;
                        break;

                    case "RadioButton_M":
                        Class_GK71.GK71_US_Number_Checked = 91;
                        break;

                    case "RadioButton_CommaAndLessThan":
                        Class_GK71.GK71_US_Number_Checked = 92;
                        break;

                    case "RadioButton_PeriodAndBiggerThan":
                        Class_GK71.GK71_US_Number_Checked = 93;
                        break;

                    case "RadioButton_SlashAndQuestionMark":
                        Class_GK71.GK71_US_Number_Checked = 94;
                        break;

                    case "RadioButton_RightShift":
                        Class_GK71.GK71_US_Number_Checked = 95;
                        break;

                    // Rows 96 to 102 are the bottom row, from LeftCtrl to RightCtrl, with Space at
                    // 99.
                    case "RadioButton_LeftCtrl":
                        Class_GK71.GK71_US_Number_Checked = 96;
                        break;

                    case "RadioButton_LeftGui":
                        Class_GK71.GK71_US_Number_Checked = 97;
                        break;

                    case "RadioButton_LeftAlt":
                        Class_GK71.GK71_US_Number_Checked = 98;
                        break;

                    case "RadioButton_Space":
                        Class_GK71.GK71_US_Number_Checked = 99;
                        break;

                    case "RadioButton_RightAlt":
                        Class_GK71.GK71_US_Number_Checked = 100;
                        break;

                    case "RadioButton_RightGui":
                        Class_GK71.GK71_US_Number_Checked = 101;
                        break;

                    case "RadioButton_RightCtrl":
                        Class_GK71.GK71_US_Number_Checked = 102;
                        break;

                    // Rows 103 to 107 are the keys named MM, back, play_pause, next and mute; 107
                    // is the last US row.
                    case "RadioButton_MM":
                        Class_GK71.GK71_US_Number_Checked = 103;
                        break;

                    case "RadioButton_back":
                        Class_GK71.GK71_US_Number_Checked = 104;
                        break;

                    case "RadioButton_play_pause":
                        Class_GK71.GK71_US_Number_Checked = 105;
                        break;

                    case "RadioButton_next":
                        Class_GK71.GK71_US_Number_Checked = 106;
                        break;

                    case "RadioButton_mute":
                        Class_GK71.GK71_US_Number_Checked = 107;
                        break;
                }

                // A key counts as coloured when any of its red, green or blue columns is non-zero,
                // so pure black 0,0,0 is treated as no colour. For example, a row holding 0,128,0
                // takes the clearing branch, and a row holding 0,0,0 takes the painting branch.
                if (Class_GK71.GK71_US[Class_GK71.GK71_US_Number_Checked, 2] != 0
                 || Class_GK71.GK71_US[Class_GK71.GK71_US_Number_Checked, 3] != 0
                 || Class_GK71.GK71_US[Class_GK71.GK71_US_Number_Checked, 4] != 0)
                {
                    // Clearing fills the shape black with no outline, which matches how
                    // Set_GK71_Customize_UI fills a row whose RGB is all zero.
                    Class_GK71.GK71_RadioButtonList_US[Class_GK71.GK71_US_Number_Checked].Fill =
                        new SolidColorBrush(Color.FromRgb(0, 0, 0));
                    // Opacity stays at 0.4 in both branches, the same value the full redraw uses.
                    Class_GK71.GK71_RadioButtonList_US[Class_GK71.GK71_US_Number_Checked].StrokeThickness = 0;
                    Class_GK71.GK71_RadioButtonList_US[Class_GK71.GK71_US_Number_Checked].Opacity = 0.4;

                    // Column 0 is set to 1 in both branches, so every clicked row ends with it
                    // set. Columns 2 to 5 are zeroed so the row reads as uncoloured on the next
                    // click and on the next redraw.
                    Class_GK71.GK71_US[Class_GK71.GK71_US_Number_Checked, 0] = 1;
                    Class_GK71.GK71_US[Class_GK71.GK71_US_Number_Checked, 2] = 0;
                    Class_GK71.GK71_US[Class_GK71.GK71_US_Number_Checked, 3] = 0;
                    Class_GK71.GK71_US[Class_GK71.GK71_US_Number_Checked, 4] = 0;
                    Class_GK71.GK71_US[Class_GK71.GK71_US_Number_Checked, 5] = 0;
                    // 255 lies outside the 0 to 107 row range, so after a clear no row stays
                    // recorded as the checked key.
                    Class_GK71.GK71_US_Number_Checked = 255;
                }
                else
                {
                    // Painting fills the shape with the colour palette's current RGB from
                    // MainData.main_window.ColorPalette.GetCurrentRGB. Indices 0, 1 and 2 are used
                    // as red, green and blue, both here and in the stored row.
                    Class_GK71.GK71_RadioButtonList_US[Class_GK71.GK71_US_Number_Checked].Fill =
                        new SolidColorBrush(Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0],
                            MainData.main_window.ColorPalette.GetCurrentRGB[1],
                            MainData.main_window.ColorPalette.GetCurrentRGB[2]));

                    // A thickness of 4 outlines the painted key. Only the thickness is set here,
                    // so the outline uses whatever Stroke brush the shape already has.
                    Class_GK71.GK71_RadioButtonList_US[Class_GK71.GK71_US_Number_Checked].StrokeThickness = 4;
                    Class_GK71.GK71_RadioButtonList_US[Class_GK71.GK71_US_Number_Checked].Opacity = 0.4;

                    // Storing the same RGB in columns 2 to 4 means the next click on this key sees
                    // a non-zero colour and clears it. If the palette's current colour is 0,0,0,
                    // the row stores zeros with column 5 set to 1, and the next click takes this
                    // painting branch again because the test reads only columns 2 to 4.
                    Class_GK71.GK71_US[Class_GK71.GK71_US_Number_Checked, 0] = 1;
                    Class_GK71.GK71_US[Class_GK71.GK71_US_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                    Class_GK71.GK71_US[Class_GK71.GK71_US_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                    Class_GK71.GK71_US[Class_GK71.GK71_US_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                    // Column 5 is set to 1 for a painted key; Set_GK71_Customize_UI writes the
                    // same marker when it finds a non-zero colour.
                    Class_GK71.GK71_US[Class_GK71.GK71_US_Number_Checked, 5] = 1;
                }
            }
        }

        /// <summary>
        /// Redraws every key shape of the active layout from its colour table, so it needs the
        /// tables and shape lists to be filled first. It is suited to running after the tables
        /// change in bulk. Each layout has its own pair of table and shape list, and each loop
        /// bound equals the number of rows in that layout.
        /// </summary>
        public void Set_GK71_Customize_UI()
        {
            // US and KR share the US table and shape list, both with 108 rows indexed as in
            // GK71_MouseDown.
            if (Class_GK71.Language == Class_GK71.EnumLanguage.US
             || Class_GK71.Language == Class_GK71.EnumLanguage.KR)
            {
                for (int _key_num = 0; _key_num < 108; _key_num++)
                {
                    // Every key is drawn at 0.4 opacity, the same value the click handler uses, so
                    // coloured and uncoloured keys both stay semi-transparent over the keyboard
                    // image.
                    Class_GK71.GK71_RadioButtonList_US[_key_num].Opacity = 0.4;
                    // Convert.ToByte raises an OverflowException when a stored channel lies
                    // outside 0 to 255, so the colour columns must stay within byte range. A row
                    // of 0,0,0 gives a black fill, the same look the click handler gives a cleared
                    // key.
                    Class_GK71.GK71_RadioButtonList_US[_key_num].Fill = new SolidColorBrush(
                        Color.FromRgb(
                            Convert.ToByte(Class_GK71.GK71_US[_key_num, 2]),
                            Convert.ToByte(Class_GK71.GK71_US[_key_num, 3]),
                            Convert.ToByte(Class_GK71.GK71_US[_key_num, 4])));
                    // This is the same non-black test the click handler uses; only keys that pass
                    // it get the marker and a white outline.
                    if (Class_GK71.GK71_US[_key_num, 2] != 0
                     || Class_GK71.GK71_US[_key_num, 3] != 0
                     || Class_GK71.GK71_US[_key_num, 4] != 0)
                    {
                        // A row with a non-zero colour gets column 5 set to 1 even if it was
                        // stored as 0. Keys stored as 0,0,0 keep their current column 5, Stroke
                        // and StrokeThickness, because nothing resets them here.
                        Class_GK71.GK71_US[_key_num, 5] = 1;

                        // The outline is set to white with thickness 4 here, unlike the click
                        // handler, which sets only the thickness.
                        Class_GK71.GK71_RadioButtonList_US[_key_num].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                        Class_GK71.GK71_RadioButtonList_US[_key_num].StrokeThickness = 4;
                    }
                }
            }
            // The EU layout uses its own table and shape list with 109 rows, one more than US. Its
            // row order is set wherever GK71_EU and GK71_RadioButtonList_EU are filled, not by the
            // click handler's cases.
            if (Class_GK71.Language == Class_GK71.EnumLanguage.EU)
            {
                for (int _key_num = 0; _key_num < 109; _key_num++)
                {
                    Class_GK71.GK71_RadioButtonList_EU[_key_num].Opacity = 0.4;
                    Class_GK71.GK71_RadioButtonList_EU[_key_num].Fill = new SolidColorBrush(
                        Color.FromRgb(
                            Convert.ToByte(Class_GK71.GK71_EU[_key_num, 2]),
                            Convert.ToByte(Class_GK71.GK71_EU[_key_num, 3]),
                            Convert.ToByte(Class_GK71.GK71_EU[_key_num, 4])));
                    // The same rule as the US loop applies: any non-zero channel marks the key in
                    // column 5 and gives it a white outline of thickness 4.
                    if (Class_GK71.GK71_EU[_key_num, 2] != 0
                     || Class_GK71.GK71_EU[_key_num, 3] != 0
                     || Class_GK71.GK71_EU[_key_num, 4] != 0)
                    {
                        Class_GK71.GK71_EU[_key_num, 5] = 1;

                        Class_GK71.GK71_RadioButtonList_EU[_key_num].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                        Class_GK71.GK71_RadioButtonList_EU[_key_num].StrokeThickness = 4;
                    }
                }
            }
            // The JP layout uses its own table and shape list with 112 rows, the largest of the
            // three layouts.
            if (Class_GK71.Language == Class_GK71.EnumLanguage.JP)
            {
                for (int _key_num = 0; _key_num < 112; _key_num++)
                {
                    Class_GK71.GK71_RadioButtonList_JP[_key_num].Opacity = 0.4;
                    Class_GK71.GK71_RadioButtonList_JP[_key_num].Fill = new SolidColorBrush(
                        Color.FromRgb(
                            Convert.ToByte(Class_GK71.GK71_JP[_key_num, 2]),
                            Convert.ToByte(Class_GK71.GK71_JP[_key_num, 3]),
                            Convert.ToByte(Class_GK71.GK71_JP[_key_num, 4])));
                    // The same rule applies to JP rows: black rows keep their previous marker and
                    // stroke, and coloured rows get the marker and a white outline of thickness 4.
                    if (Class_GK71.GK71_JP[_key_num, 2] != 0
                     || Class_GK71.GK71_JP[_key_num, 3] != 0
                     || Class_GK71.GK71_JP[_key_num, 4] != 0)
                    {
                        Class_GK71.GK71_JP[_key_num, 5] = 1;

                        Class_GK71.GK71_RadioButtonList_JP[_key_num].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                        Class_GK71.GK71_RadioButtonList_JP[_key_num].StrokeThickness = 4;
                    }
                }
            }
        }
    }
}
