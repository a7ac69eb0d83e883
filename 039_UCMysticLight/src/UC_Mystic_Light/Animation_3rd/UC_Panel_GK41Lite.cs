/*
 * Draws the keyboard key shapes from a shared per-key colour table and lets a left click turn a
 * colour on or off for one key. The data lives in static members of Class_GK41Lite. Each layout
 * has a two-dimensional table (GK41LP_US, GK41LP_EU, GK41LP_JP) whose columns 2 to 4 hold a red,
 * green and blue value. Column 5 is written as 1 when a colour is assigned and 0 when it is
 * cleared. Each table is paired with a list of shapes that uses the same row indices.
 * Set_GK41Lite_Customize_UI reads a whole table and restyles every shape of the active layout.
 * GK41_MouseDown maps one clicked shape's name to a row, flips that row between (0, 0, 0) and the
 * palette's current colour, and restyles just that shape. Both methods index the lists and tables
 * directly, so these must already be filled and at least as long as the row counts used here.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_GK41Lite.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_GK41Lite : UserControl
    {
        /// <summary>
        /// Restyles every key shape of the current layout from the stored table, so the panel
        /// matches the data after the table has been loaded or changed. In the US, KR and EU
        /// branches each shape ends at opacity 0.4. A row whose colour columns are all zero shows
        /// that colour (black) with no outline. A row with any nonzero channel is marked with a red
        /// fill and a white outline of thickness 4. Column 5 is rewritten to agree: 1 for a
        /// coloured row, 0 otherwise.
        /// </summary>
        public void Set_GK41Lite_Customize_UI()
        {
            // Language picks which table and shape list are walked and how many rows; a value not
            // listed below falls to the default case and changes neither shapes nor table.
            switch (Class_GK41Lite.Language)
            {
                default:
                    break;
                // KR shares the US table and shape list, so both layouts walk the same 104 rows.
                case Class_GK41Lite.EnumLanguage.US:
                case Class_GK41Lite.EnumLanguage.KR:
                    // Rows 0 to 103 are the same range GK41_MouseDown assigns; the list and table
                    // must hold at least 104 entries or the indexer throws partway through.
                    for (int index = 0; index < 104; index++)
                    {
                        // Opacity and outline are reset first so a key that lost its colour since
                        // the last call does not keep the marker it had before.
                        Class_GK41Lite.GK41_RadioButtonList_US[index].Opacity = 0.4;
                        Class_GK41Lite.GK41_RadioButtonList_US[index].StrokeThickness = 0D;
                        // The flag is cleared here and set again below only when a channel is
                        // nonzero, so in this branch column 5 ends matching columns 2 to 4.
                        Class_GK41Lite.GK41LP_US[index, 5] = 0;
                        // Columns 2, 3 and 4 are read as red, green and blue. Convert.ToByte
                        // throws an OverflowException for a value below 0 or above 255, which
                        // stops the loop with earlier rows already restyled. For a row of (0, 0,
                        // 0) this leaves a black fill that the test below keeps.
                        Class_GK41Lite.GK41_RadioButtonList_US[index].Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(Class_GK41Lite.GK41LP_US[index, 2]), Convert.ToByte(Class_GK41Lite.GK41LP_US[index, 3]), Convert.ToByte(Class_GK41Lite.GK41LP_US[index, 4])));
                        // Any nonzero channel counts as an assigned colour; for example (0, 0, 1)
                        // passes, so the row is flagged and marked even though its colour is
                        // almost black.
                        if (Class_GK41Lite.GK41LP_US[index, 2] != 0 || Class_GK41Lite.GK41LP_US[index, 3] != 0 || Class_GK41Lite.GK41LP_US[index, 4] != 0)
                        {
                            Class_GK41Lite.GK41LP_US[index, 5] = 1;
                            // The red fill replaces the fill set just above, so the shape shows
                            // that a colour is assigned, not which colour; the white stroke with
                            // thickness 4 draws the outline around it.
                            Class_GK41Lite.GK41_RadioButtonList_US[index].Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                            Class_GK41Lite.GK41_RadioButtonList_US[index].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                            Class_GK41Lite.GK41_RadioButtonList_US[index].StrokeThickness = 4D;
                        }
                    }
                    break;
                case Class_GK41Lite.EnumLanguage.EU:
                    // The EU layout has 105 rows, one more than US, and runs the same reset,
                    // colour and marker steps on the EU table and list.
                    for (int index = 0; index < 105; index++)
                    {
                        Class_GK41Lite.GK41_RadioButtonList_EU[index].Opacity = 0.4;
                        Class_GK41Lite.GK41_RadioButtonList_EU[index].StrokeThickness = 0D;
                        Class_GK41Lite.GK41LP_EU[index, 5] = 0;
                        Class_GK41Lite.GK41_RadioButtonList_EU[index].Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(Class_GK41Lite.GK41LP_EU[index, 2]), Convert.ToByte(Class_GK41Lite.GK41LP_EU[index, 3]), Convert.ToByte(Class_GK41Lite.GK41LP_EU[index, 4])));
                        if (Class_GK41Lite.GK41LP_EU[index, 2] != 0 || Class_GK41Lite.GK41LP_EU[index, 3] != 0 || Class_GK41Lite.GK41LP_EU[index, 4] != 0)
                        {
                            Class_GK41Lite.GK41LP_EU[index, 5] = 1;
                            Class_GK41Lite.GK41_RadioButtonList_EU[index].Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                            Class_GK41Lite.GK41_RadioButtonList_EU[index].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                            Class_GK41Lite.GK41_RadioButtonList_EU[index].StrokeThickness = 4D;
                        }
                    }
                    break;
                case Class_GK41Lite.EnumLanguage.JP:
                    // The JP layout walks 108 rows of its own table and list.
                    for (int index = 0; index < 108; index++)
                    {
                        Class_GK41Lite.GK41_RadioButtonList_JP[index].Opacity = 0.4;
                        // This branch sets only opacity and fill before the test. A coloured row
                        // keeps its stored colour as the fill and gains flag 1 and a white outline
                        // of thickness 4. A row of (0, 0, 0) keeps whatever outline and column 5
                        // value it already had.
                        Class_GK41Lite.GK41_RadioButtonList_JP[index].Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(Class_GK41Lite.GK41LP_JP[index, 2]), Convert.ToByte(Class_GK41Lite.GK41LP_JP[index, 3]), Convert.ToByte(Class_GK41Lite.GK41LP_JP[index, 4])));
                        if (Class_GK41Lite.GK41LP_JP[index, 2] != 0 || Class_GK41Lite.GK41LP_JP[index, 3] != 0 || Class_GK41Lite.GK41LP_JP[index, 4] != 0)
                        {
                            Class_GK41Lite.GK41LP_JP[index, 5] = 1;
                            Class_GK41Lite.GK41_RadioButtonList_JP[index].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                            Class_GK41Lite.GK41_RadioButtonList_JP[index].StrokeThickness = 4D;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Handles mouse presses on key shapes: turns the shape's Name into a row index, then
        /// toggles that row. It reads and writes only GK41LP_US and GK41_RadioButtonList_US,
        /// whichever layout Language names. Clicking a key with no colour gives it the palette's
        /// current colour; clicking it again clears it to (0, 0, 0).
        /// </summary>
        private void GK41_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only a left-button press acts; other buttons and releases leave the table and shapes
            // unchanged.
            if (e.ChangedButton == MouseButton.Left && e.ButtonState == MouseButtonState.Pressed)
            {
                // The shape's Name chooses the row, and each number must equal that key's position
                // in both the shape list and the table. A name not listed matches no case and
                // leaves GK41LP_US_Number_Checked at its last value, so the click toggles the
                // previously chosen row instead.
                switch ((sender as Path).Name)
                {
                    // Row 0 is Escape, and F1 to F12 take rows 1 to 12, so each function key's row
                    // equals its number.
                    case "RadioButton_Escape":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 0;
                        break;
                    case "RadioButton_F1":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 1;
                        break;
                    case "RadioButton_F2":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 2;
                        break;
                    case "RadioButton_F3":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 3;
                        break;
                    case "RadioButton_F4":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 4;
                        break;
                    case "RadioButton_F5":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 5;
                        break;
                    case "RadioButton_F6":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 6;
                        break;
                    case "RadioButton_F7":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 7;
                        break;
                    case "RadioButton_F8":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 8;
                        break;
                    case "RadioButton_F9":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 9;
                        break;
                    case "RadioButton_F10":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 10;
                        break;
                    case "RadioButton_F11":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 11;
                        break;
                    case "RadioButton_F12":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 12;
                        break;
                    // Rows 13 to 15 are the three keys after F12, in the order PrintScreen,
                    // ScrollLock, PauseBreak.
                    case "RadioButton_PrintScreen":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 13;
                        break;
                    case "RadioButton_ScrollLock":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 14;
                        break;
                    case "RadioButton_PauseBreak":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 15;
                        break;
                    // Rows 16 to 21 are the editing block, in the order Insert, Home, PageUp,
                    // Delete, End, PageDown.
                    case "RadioButton_Insert":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 16;
                        break;
                    case "RadioButton_Home":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 17;
                        break;
                    case "RadioButton_PageUp":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 18;
                        break;
                    case "RadioButton_Delete":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 19;
                        break;
                    case "RadioButton_End":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 20;
                        break;
                    case "RadioButton_PageDown":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 21;
                        break;
                    // Arrow keys take rows 22 to 25: up first, then left, down and right.
                    case "RadioButton_UpArrow":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 22;
                        break;
                    case "RadioButton_LeftArrow":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 23;
                        break;
                    case "RadioButton_DownArrow":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 24;
                        break;
                    case "RadioButton_RightArrow":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 25;
                        break;
                    // Keypad rows run from 26 (NumLock) to 42 (KeypadEnter), 17 rows in total.
                    case "RadioButton_NumLock":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 26;
                        break;
                    case "RadioButton_KeypadSlash":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 27;
                        break;
                    case "RadioButton_KeypadAsterisk":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 28;
                        break;
                    case "RadioButton_KeypadMinus":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 29;
                        break;
                    case "RadioButton_Keypad7":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 30;
                        break;
                    case "RadioButton_Keypad8":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 31;
                        break;
                    case "RadioButton_Keypad9":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 32;
                        break;
                    case "RadioButton_KeypadPlus":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 33;
                        break;
                    case "RadioButton_Keypad4":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 34;
                        break;
                    case "RadioButton_Keypad5":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 35;
                        break;
                    case "RadioButton_Keypad6":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 36;
                        break;
                    case "RadioButton_Keypad1":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 37;
                        break;
                    case "RadioButton_Keypad2":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 38;
                        break;
                    case "RadioButton_Keypad3":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 39;
                        break;
                    case "RadioButton_Keypad0":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 40;
                        break;
                    case "RadioButton_KeypadComma":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 41;
                        break;
                    case "RadioButton_KeypadEnter":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 42;
                        break;
                    // Number row: the grave key is row 43, digit n is row 43 + n for 1 to 9, 0
                    // follows 9 at row 53, and minus, equals and Backspace take 54 to 56.
                    case "RadioButton_GraveAccentAndTilde":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 43;
                        break;
                    case "RadioButton_1":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 44;
                        break;
                    case "RadioButton_2":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 45;
                        break;
                    case "RadioButton_3":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 46;
                        break;
                    case "RadioButton_4":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 47;
                        break;
                    case "RadioButton_5":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 48;
                        break;
                    case "RadioButton_6":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 49;
                        break;
                    case "RadioButton_7":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 50;
                        break;
                    case "RadioButton_8":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 51;
                        break;
                    case "RadioButton_9":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 52;
                        break;
                    case "RadioButton_0":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 53;
                        break;
                    case "RadioButton_MinusAndUnderscore":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 54;
                        break;
                    case "RadioButton_EqualsAndPlus":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 55;
                        break;
                    case "RadioButton_Backspace":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 56;
                        break;
                    // Rows 57 (Tab) to 70 (Backslash) cover the Q row from left to right.
                    case "RadioButton_Tab":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 57;
                        break;
                    case "RadioButton_Q":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 58;
                        break;
                    case "RadioButton_W":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 59;
                        break;
                    case "RadioButton_E":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 60;
                        break;
                    case "RadioButton_R":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 61;
                        break;
                    case "RadioButton_T":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 62;
                        break;
                    case "RadioButton_Y":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 63;
                        break;
                    case "RadioButton_U":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 64;
                        break;
                    case "RadioButton_I":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 65;
                        break;
                    case "RadioButton_O":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 66;
                        break;
                    case "RadioButton_P":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 67;
                        break;
                    case "RadioButton_BracketLeft":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 68;
                        break;
                    case "RadioButton_BracketRight":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 69;
                        break;
                    case "RadioButton_Backslash":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 70;
                        break;
                    // Rows 71 (CapsLock) to 83 (Enter) cover the A row from left to right.
                    case "RadioButton_CapsLock":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 71;
                        break;
                    case "RadioButton_A":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 72;
                        break;
                    case "RadioButton_S":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 73;
                        break;
                    case "RadioButton_D":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 74;
                        break;
                    case "RadioButton_F":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 75;
                        break;
                    case "RadioButton_G":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 76;
                        break;
                    case "RadioButton_H":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 77;
                        break;
                    case "RadioButton_J":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 78;
                        break;
                    case "RadioButton_K":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 79;
                        break;
                    case "RadioButton_L":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 80;
                        break;
                    case "RadioButton_SemicolonAndColon":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 81;
                        break;
                    case "RadioButton_ApostropheAndDoubleQuote":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 82;
                        break;
                    case "RadioButton_Enter":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 83;
                        break;
                    // Rows 84 (LeftShift) to 95 (RightShift) cover the Z row from left to right.
                    case "RadioButton_LeftShift":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 84;
                        break;
                    case "RadioButton_Z":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 85;
                        break;
                    case "RadioButton_X":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 86;
                        break;
                    case "RadioButton_C":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 87;
                        break;
                    case "RadioButton_V":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 88;
                        break;
                    case "RadioButton_B":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 89;
                        break;
                    case "RadioButton_N":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 90;
                        break;
                    case "RadioButton_M":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 91;
                        break;
                    case "RadioButton_CommaAndLessThan":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 92;
                        break;
                    case "RadioButton_PeriodAndBiggerThan":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 93;
                        break;
                    case "RadioButton_SlashAndQuestionMark":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 94;
                        break;
                    case "RadioButton_RightShift":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 95;
                        break;
                    // Rows 96 to 103 cover the bottom row, LeftCtrl to RightCtrl, followed by
                    // RadioButton_MM.
                    case "RadioButton_LeftCtrl":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 96;
                        break;
                    case "RadioButton_LeftGui":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 97;
                        break;
                    case "RadioButton_LeftAlt":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 98;
                        break;
                    case "RadioButton_Space":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 99;
                        break;
                    case "RadioButton_RightAlt":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 100;
                        break;
                    case "RadioButton_RightGui":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 101;
                        break;
                    case "RadioButton_RightCtrl":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 102;
                        break;
                    // Row 103 is the highest index the 104-row loop in Set_GK41Lite_Customize_UI
                    // covers.
                    case "RadioButton_MM":
                        Class_GK41Lite.GK41LP_US_Number_Checked = 103;
                        break;
                }
                // The chosen index is copied to GK41LP_US_Number, which every step below uses to
                // address both the table row and the shape.
                Class_GK41Lite.GK41LP_US_Number = Class_GK41Lite.GK41LP_US_Number_Checked;
                // The row counts as coloured when any of columns 2 to 4 is nonzero, the same test
                // Set_GK41Lite_Customize_UI applies, so a click flips the key between the two
                // looks that method draws. For example, clicking RadioButton_F5 with row 5 at (0,
                // 0, 0) takes the else branch and stores the palette colour; the next click finds
                // it nonzero and clears it.
                if (Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number, 2] != 0 || Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number, 3] != 0 || Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number, 4] != 0)
                {
                    // Clearing: the fill goes black and the outline thickness to 0, the same look
                    // a (0, 0, 0) row gets from Set_GK41Lite_Customize_UI.
                    Class_GK41Lite.GK41_RadioButtonList_US[Class_GK41Lite.GK41LP_US_Number].Fill = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                    Class_GK41Lite.GK41_RadioButtonList_US[Class_GK41Lite.GK41LP_US_Number].StrokeThickness = 0D;
                    Class_GK41Lite.GK41_RadioButtonList_US[Class_GK41Lite.GK41LP_US_Number].Opacity = 0.4;
                    // Column 0 is set to 1 in both branches. Column 5 and the colour channels are
                    // zeroed, so the row reads as uncoloured on the next click or redraw.
                    Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number, 0] = 1;
                    Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number, 2] = 0;
                    Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number, 3] = 0;
                    Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number, 4] = 0;
                    Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number, 5] = 0;
                }
                else
                {
                    // Assigning: the red fill and thickness 4 give the marker
                    // Set_GK41Lite_Customize_UI uses for a coloured row. Stroke itself is not set
                    // here, so the outline is drawn with the brush the shape already has.
                    Class_GK41Lite.GK41_RadioButtonList_US[Class_GK41Lite.GK41LP_US_Number].Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                    Class_GK41Lite.GK41_RadioButtonList_US[Class_GK41Lite.GK41LP_US_Number].StrokeThickness = 4D;
                    Class_GK41Lite.GK41_RadioButtonList_US[Class_GK41Lite.GK41LP_US_Number].Opacity = 0.4;
                    Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number, 0] = 1;
                    // The channels come from the palette's current colour, with indices 0, 1 and 2
                    // as red, green and blue. If that colour is (0, 0, 0), the row stays all zero
                    // while column 5 becomes 1, and the next click takes this branch again.
                    Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                    Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                    Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                    // Column 5 is set to 1 to record that a colour was just assigned to this row.
                    Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number, 5] = 1;
                }
            }
        }
    }
}
