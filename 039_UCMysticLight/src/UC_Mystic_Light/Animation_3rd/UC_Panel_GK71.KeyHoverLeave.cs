/*
 * Highlights the keyboard key shape under the mouse pointer and restores that key's saved look
 * when the pointer leaves. Each MouseEnter handler maps the sender Path's Name to a fixed index
 * for its layout, EU or JP, and stores that index on Class_GK71. It then restyles the shape at
 * that index in the layout's list. The matching MouseLeave handler reads the same stored index
 * back, so it relies on an enter for that layout having run first. It repaints the shape from the
 * RGB values in that key's table row, dims it, and drops the outline unless the row's column 5 is
 * 1.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_GK71.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_GK71 : UserControl
    {
        /// <summary>
        /// Hover handler for the EU layout keys. It turns the hovered Path's Name into an index
        /// from 0 to 108 and writes it to Class_GK71.GK71_EU_Number. GK71_MouseLeave_EU later reads
        /// that field to find the shape to undo, so this assignment is how the two handlers pass
        /// the key between them. The index is also used directly against GK71_RadioButtonList_EU
        /// and the rows of GK71_EU. Each number here must therefore equal the position of the same
        /// key's shape in that list and the same key's row in that table.
        /// </summary>
        private void GK71_MouseEnter_EU(object sender, MouseEventArgs e)
        {
            // The Name set on each Path picks the case, so renaming a key shape means changing its
            // case label here too. If the Name matches no case, GK71_EU_Number keeps its previous
            // value, and the styling below is applied again to the key that was hovered before.
            switch ((sender as Path).Name)
            {
                // Numbering runs in rows: Escape and F1 to F12 take 0 to 12, and the editing and
                // arrow cluster takes 13 to 25. The keypad takes 26 to 42 and the main block 43 to
                // 101. The EU-only keys and media keys take 102 to 108.
                case "RadioButton_EU_Escape":
                    Class_GK71.GK71_EU_Number = 0; break;
                case "RadioButton_EU_F1":
                    Class_GK71.GK71_EU_Number = 1; break;
                case "RadioButton_EU_F2":
                    Class_GK71.GK71_EU_Number = 2; break;
                case "RadioButton_EU_F3":
                    Class_GK71.GK71_EU_Number = 3; break;
                case "RadioButton_EU_F4":
                    Class_GK71.GK71_EU_Number = 4; break;
                case "RadioButton_EU_F5":
                    Class_GK71.GK71_EU_Number = 5; break;
                case "RadioButton_EU_F6":
                    Class_GK71.GK71_EU_Number = 6; break;
                case "RadioButton_EU_F7":
                    Class_GK71.GK71_EU_Number = 7; break;
                case "RadioButton_EU_F8":
                    Class_GK71.GK71_EU_Number = 8; break;
                case "RadioButton_EU_F9":
                    Class_GK71.GK71_EU_Number = 9; break;
                case "RadioButton_EU_F10":
                    Class_GK71.GK71_EU_Number = 10; break;
                case "RadioButton_EU_F11":
                    Class_GK71.GK71_EU_Number = 11; break;
                case "RadioButton_EU_F12":
                    Class_GK71.GK71_EU_Number = 12; break;
                case "RadioButton_EU_PrintScreen":
                    Class_GK71.GK71_EU_Number = 13; break;
                case "RadioButton_EU_ScrollLock":
                    Class_GK71.GK71_EU_Number = 14; break;
                case "RadioButton_EU_PauseBreak":
                    Class_GK71.GK71_EU_Number = 15; break;
                case "RadioButton_EU_Insert":
                    Class_GK71.GK71_EU_Number = 16; break;
                case "RadioButton_EU_Home":
                    Class_GK71.GK71_EU_Number = 17; break;
                case "RadioButton_EU_PageUp":
                    Class_GK71.GK71_EU_Number = 18; break;
                case "RadioButton_EU_Delete":
                    Class_GK71.GK71_EU_Number = 19; break;
                case "RadioButton_EU_End":
                    Class_GK71.GK71_EU_Number = 20; break;
                case "RadioButton_EU_PageDown":
                    Class_GK71.GK71_EU_Number = 21; break;
                case "RadioButton_EU_UpArrow":
                    Class_GK71.GK71_EU_Number = 22; break;
                case "RadioButton_EU_LeftArrow":
                    Class_GK71.GK71_EU_Number = 23; break;
                case "RadioButton_EU_DownArrow":
                    Class_GK71.GK71_EU_Number = 24; break;
                case "RadioButton_EU_RightArrow":
                    Class_GK71.GK71_EU_Number = 25; break;
                case "RadioButton_EU_NumLock":
                    Class_GK71.GK71_EU_Number = 26; break;
                case "RadioButton_EU_KeypadSlash":
                    Class_GK71.GK71_EU_Number = 27; break;
                case "RadioButton_EU_KeypadAsterisk":
                    Class_GK71.GK71_EU_Number = 28; break;
                case "RadioButton_EU_KeypadMinus":
                    Class_GK71.GK71_EU_Number = 29; break;
                case "RadioButton_EU_Keypad7":
                    Class_GK71.GK71_EU_Number = 30; break;
                case "RadioButton_EU_Keypad8":
                    Class_GK71.GK71_EU_Number = 31; break;
                case "RadioButton_EU_Keypad9":
                    Class_GK71.GK71_EU_Number = 32; break;
                case "RadioButton_EU_KeypadPlus":
                    Class_GK71.GK71_EU_Number = 33; break;
                case "RadioButton_EU_Keypad4":
                    Class_GK71.GK71_EU_Number = 34; break;
                case "RadioButton_EU_Keypad5":
                    Class_GK71.GK71_EU_Number = 35; break;
                case "RadioButton_EU_Keypad6":
                    Class_GK71.GK71_EU_Number = 36; break;
                case "RadioButton_EU_Keypad1":
                    Class_GK71.GK71_EU_Number = 37; break;
                case "RadioButton_EU_Keypad2":
                    Class_GK71.GK71_EU_Number = 38; break;
                case "RadioButton_EU_Keypad3":
                    Class_GK71.GK71_EU_Number = 39; break;
                case "RadioButton_EU_Keypad0":
                    Class_GK71.GK71_EU_Number = 40; break;
                // Names ending in And… describe both symbols on one keycap. The case labels must
                // still match the XAML names exactly, including spellings such as
                // PeriodAndBiggerThan.
                case "RadioButton_EU_KeypadComma":
                    Class_GK71.GK71_EU_Number = 41; break;
                case "RadioButton_EU_KeypadEnter":
                    Class_GK71.GK71_EU_Number = 42; break;
                case "RadioButton_EU_GraveAccentAndTilde":
                    Class_GK71.GK71_EU_Number = 43; break;
                case "RadioButton_EU_1":
                    Class_GK71.GK71_EU_Number = 44; break;
                case "RadioButton_EU_2":
                    Class_GK71.GK71_EU_Number = 45; break;
                case "RadioButton_EU_3":
                    Class_GK71.GK71_EU_Number = 46; break;
                case "RadioButton_EU_4":
                    Class_GK71.GK71_EU_Number = 47; break;
                case "RadioButton_EU_5":
                    Class_GK71.GK71_EU_Number = 48; break;
                case "RadioButton_EU_6":
                    Class_GK71.GK71_EU_Number = 49; break;
                case "RadioButton_EU_7":
                    Class_GK71.GK71_EU_Number = 50; break;
                case "RadioButton_EU_8":
                    Class_GK71.GK71_EU_Number = 51; break;
                case "RadioButton_EU_9":
                    Class_GK71.GK71_EU_Number = 52; break;
                case "RadioButton_EU_0":
                    Class_GK71.GK71_EU_Number = 53; break;
                case "RadioButton_EU_MinusAndUnderscore":
                    Class_GK71.GK71_EU_Number = 54; break;
                case "RadioButton_EU_EqualsAndPlus":
                    Class_GK71.GK71_EU_Number = 55; break;
                case "RadioButton_EU_Backspace":
                    Class_GK71.GK71_EU_Number = 56; break;
                case "RadioButton_EU_Tab":
                    Class_GK71.GK71_EU_Number = 57; break;
                case "RadioButton_EU_Q":
                    Class_GK71.GK71_EU_Number = 58; break;
                case "RadioButton_EU_W":
                    Class_GK71.GK71_EU_Number = 59; break;
                case "RadioButton_EU_E":
                    Class_GK71.GK71_EU_Number = 60; break;
                case "RadioButton_EU_R":
                    Class_GK71.GK71_EU_Number = 61; break;
                case "RadioButton_EU_T":
                    Class_GK71.GK71_EU_Number = 62; break;
                case "RadioButton_EU_Y":
                    Class_GK71.GK71_EU_Number = 63; break;
                case "RadioButton_EU_U":
                    Class_GK71.GK71_EU_Number = 64; break;
                case "RadioButton_EU_I":
                    Class_GK71.GK71_EU_Number = 65; break;
                case "RadioButton_EU_O":
                    Class_GK71.GK71_EU_Number = 66; break;
                case "RadioButton_EU_P":
                    Class_GK71.GK71_EU_Number = 67; break;
                case "RadioButton_EU_BracketLeft":
                    Class_GK71.GK71_EU_Number = 68; break;
                case "RadioButton_EU_BracketRight":
                    Class_GK71.GK71_EU_Number = 69; break;
                case "RadioButton_EU_CapsLock":
                    Class_GK71.GK71_EU_Number = 70; break;
                case "RadioButton_EU_A":
                    Class_GK71.GK71_EU_Number = 71; break;
                case "RadioButton_EU_S":
                    Class_GK71.GK71_EU_Number = 72; break;
                case "RadioButton_EU_D":
                    Class_GK71.GK71_EU_Number = 73; break;
                case "RadioButton_EU_F":
                    Class_GK71.GK71_EU_Number = 74; break;
                case "RadioButton_EU_G":
                    Class_GK71.GK71_EU_Number = 75; break;
                case "RadioButton_EU_H":
                    Class_GK71.GK71_EU_Number = 76; break;
                case "RadioButton_EU_J":
                    Class_GK71.GK71_EU_Number = 77; break;
                case "RadioButton_EU_K":
                    Class_GK71.GK71_EU_Number = 78; break;
                case "RadioButton_EU_L":
                    Class_GK71.GK71_EU_Number = 79; break;
                case "RadioButton_EU_SemicolonAndColon":
                    Class_GK71.GK71_EU_Number = 80; break;
                case "RadioButton_EU_ApostropheAndDoubleQuote":
                    Class_GK71.GK71_EU_Number = 81; break;
                case "RadioButton_EU_Enter":
                    Class_GK71.GK71_EU_Number = 82; break;
                case "RadioButton_EU_LeftShift":
                    Class_GK71.GK71_EU_Number = 83; break;
                case "RadioButton_EU_Z":
                    Class_GK71.GK71_EU_Number = 84; break;
                case "RadioButton_EU_X":
                    Class_GK71.GK71_EU_Number = 85; break;
                case "RadioButton_EU_C":
                    Class_GK71.GK71_EU_Number = 86; break;
                case "RadioButton_EU_V":
                    Class_GK71.GK71_EU_Number = 87; break;
                case "RadioButton_EU_B":
                    Class_GK71.GK71_EU_Number = 88; break;
                case "RadioButton_EU_N":
                    Class_GK71.GK71_EU_Number = 89; break;
                case "RadioButton_EU_M":
                    Class_GK71.GK71_EU_Number = 90; break;
                case "RadioButton_EU_CommaAndLessThan":
                    Class_GK71.GK71_EU_Number = 91; break;
                case "RadioButton_EU_PeriodAndBiggerThan":
                    Class_GK71.GK71_EU_Number = 92; break;
                case "RadioButton_EU_SlashAndQuestionMark":
                    Class_GK71.GK71_EU_Number = 93; break;
                case "RadioButton_EU_RightShift":
                    Class_GK71.GK71_EU_Number = 94; break;
                case "RadioButton_EU_LeftCtrl":
                    Class_GK71.GK71_EU_Number = 95; break;
                case "RadioButton_EU_LeftGui":
                    Class_GK71.GK71_EU_Number = 96; break;
                case "RadioButton_EU_LeftAlt":
                    Class_GK71.GK71_EU_Number = 97; break;
                case "RadioButton_EU_Space":
                    Class_GK71.GK71_EU_Number = 98; break;
                // In this layout RightAlt occupies 99, so RightGui is 100 and RightCtrl is 101.
                // The JP handler gives those two keys different numbers, so the EU and JP indices
                // cannot be mixed.
                case "RadioButton_EU_RightAlt":
                    Class_GK71.GK71_EU_Number = 99; break;
                case "RadioButton_EU_RightGui":
                    Class_GK71.GK71_EU_Number = 100; break;
                case "RadioButton_EU_RightCtrl":
                    Class_GK71.GK71_EU_Number = 101; break;
                // Indices 102 to 104 are EU-only keys appended after the shared block. Adding
                // another key means giving it the next free number and placing its shape and table
                // row at that same position.
                case "RadioButton_EU_MM":
                    Class_GK71.GK71_EU_Number = 102; break;
                case "RadioButton_EU_Backslash":
                    Class_GK71.GK71_EU_Number = 103; break;
                case "RadioButton_EU_TildeHashtag":
                    Class_GK71.GK71_EU_Number = 104; break;
                // The four media keys end the EU numbering at 105 to 108. 108 is therefore the
                // highest index this handler can store, and the EU list and table need at least
                // 109 entries.
                case "RadioButton_EU_back":
                    Class_GK71.GK71_EU_Number = 105; break;
                case "RadioButton_EU_play_pause":
                    Class_GK71.GK71_EU_Number = 106; break;
                case "RadioButton_EU_next":
                    Class_GK71.GK71_EU_Number = 107; break;
                case "RadioButton_EU_mute":
                    Class_GK71.GK71_EU_Number = 108; break;
            }

            // Hover styling has four parts. The fill is white at alpha 33 of 255, about 13
            // percent, so the key's own colour no longer shows. The outline is solid white and 4
            // units thick, and the shape is fully opaque. Each brush is newly created, so the
            // key's previous fill brush is replaced, not modified.
            Class_GK71.GK71_RadioButtonList_EU[Class_GK71.GK71_EU_Number].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 255, 255));
            Class_GK71.GK71_RadioButtonList_EU[Class_GK71.GK71_EU_Number].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
            // This thickness is what the leave handler resets to 0 for ordinary keys. It is left
            // in place when the key's table row has a 1 in column 5.
            Class_GK71.GK71_RadioButtonList_EU[Class_GK71.GK71_EU_Number].StrokeThickness = 4;
            // On leave the opacity drops back to 0.4, so a hovered key stands out against the
            // dimmed keys around it.
            Class_GK71.GK71_RadioButtonList_EU[Class_GK71.GK71_EU_Number].Opacity = 1;
        }

        /// <summary>
        /// Hover handler for the JP layout. It follows the same steps as GK71_MouseEnter_EU but
        /// writes GK71_JP_Number and indexes GK71_RadioButtonList_JP. Its index range is 0 to 111,
        /// so the JP list and the GK71_JP table need at least 112 entries. The numbers must follow
        /// the position of each key's shape in that list and row in that table.
        /// </summary>
        private void GK71_MouseEnter_JP(object sender, MouseEventArgs e)
        {
            // As in the EU handler, an unmatched Name leaves GK71_JP_Number unchanged and
            // re-highlights the key hovered before.
            switch ((sender as Path).Name)
            {
                case "RadioButton_JP_Escape":
                    Class_GK71.GK71_JP_Number = 0; break;
                case "RadioButton_JP_F1":
                    Class_GK71.GK71_JP_Number = 1; break;
                case "RadioButton_JP_F2":
                    Class_GK71.GK71_JP_Number = 2; break;
                case "RadioButton_JP_F3":
                    Class_GK71.GK71_JP_Number = 3; break;
                case "RadioButton_JP_F4":
                    Class_GK71.GK71_JP_Number = 4; break;
                case "RadioButton_JP_F5":
                    Class_GK71.GK71_JP_Number = 5; break;
                case "RadioButton_JP_F6":
                    Class_GK71.GK71_JP_Number = 6; break;
                case "RadioButton_JP_F7":
                    Class_GK71.GK71_JP_Number = 7; break;
                case "RadioButton_JP_F8":
                    Class_GK71.GK71_JP_Number = 8; break;
                case "RadioButton_JP_F9":
                    Class_GK71.GK71_JP_Number = 9; break;
                case "RadioButton_JP_F10":
                    Class_GK71.GK71_JP_Number = 10; break;
                case "RadioButton_JP_F11":
                    Class_GK71.GK71_JP_Number = 11; break;
                case "RadioButton_JP_F12":
                    Class_GK71.GK71_JP_Number = 12; break;
                case "RadioButton_JP_PrintScreen":
                    Class_GK71.GK71_JP_Number = 13; break;
                case "RadioButton_JP_ScrollLock":
                    Class_GK71.GK71_JP_Number = 14; break;
                case "RadioButton_JP_PauseBreak":
                    Class_GK71.GK71_JP_Number = 15; break;
                case "RadioButton_JP_Insert":
                    Class_GK71.GK71_JP_Number = 16; break;
                case "RadioButton_JP_Home":
                    Class_GK71.GK71_JP_Number = 17; break;
                case "RadioButton_JP_PageUp":
                    Class_GK71.GK71_JP_Number = 18; break;
                case "RadioButton_JP_Delete":
                    Class_GK71.GK71_JP_Number = 19; break;
                case "RadioButton_JP_End":
                    Class_GK71.GK71_JP_Number = 20; break;
                case "RadioButton_JP_PageDown":
                    Class_GK71.GK71_JP_Number = 21; break;
                case "RadioButton_JP_UpArrow":
                    Class_GK71.GK71_JP_Number = 22; break;
                case "RadioButton_JP_LeftArrow":
                    Class_GK71.GK71_JP_Number = 23; break;
                case "RadioButton_JP_DownArrow":
                    Class_GK71.GK71_JP_Number = 24; break;
                case "RadioButton_JP_RightArrow":
                    Class_GK71.GK71_JP_Number = 25; break;
                case "RadioButton_JP_NumLock":
                    Class_GK71.GK71_JP_Number = 26; break;
                case "RadioButton_JP_KeypadSlash":
                    Class_GK71.GK71_JP_Number = 27; break;
                case "RadioButton_JP_KeypadAsterisk":
                    Class_GK71.GK71_JP_Number = 28; break;
                case "RadioButton_JP_KeypadMinus":
                    Class_GK71.GK71_JP_Number = 29; break;
                case "RadioButton_JP_Keypad7":
                    Class_GK71.GK71_JP_Number = 30; break;
                case "RadioButton_JP_Keypad8":
                    Class_GK71.GK71_JP_Number = 31; break;
                case "RadioButton_JP_Keypad9":
                    Class_GK71.GK71_JP_Number = 32; break;
                case "RadioButton_JP_KeypadPlus":
                    Class_GK71.GK71_JP_Number = 33; break;
                case "RadioButton_JP_Keypad4":
                    Class_GK71.GK71_JP_Number = 34; break;
                case "RadioButton_JP_Keypad5":
                    Class_GK71.GK71_JP_Number = 35; break;
                case "RadioButton_JP_Keypad6":
                    Class_GK71.GK71_JP_Number = 36; break;
                case "RadioButton_JP_Keypad1":
                    Class_GK71.GK71_JP_Number = 37; break;
                case "RadioButton_JP_Keypad2":
                    Class_GK71.GK71_JP_Number = 38; break;
                case "RadioButton_JP_Keypad3":
                    Class_GK71.GK71_JP_Number = 39; break;
                case "RadioButton_JP_Keypad0":
                    Class_GK71.GK71_JP_Number = 40; break;
                case "RadioButton_JP_KeypadComma":
                    Class_GK71.GK71_JP_Number = 41; break;
                case "RadioButton_JP_KeypadEnter":
                    Class_GK71.GK71_JP_Number = 42; break;
                case "RadioButton_JP_GraveAccentAndTilde":
                    Class_GK71.GK71_JP_Number = 43; break;
                case "RadioButton_JP_1":
                    Class_GK71.GK71_JP_Number = 44; break;
                case "RadioButton_JP_2":
                    Class_GK71.GK71_JP_Number = 45; break;
                case "RadioButton_JP_3":
                    Class_GK71.GK71_JP_Number = 46; break;
                case "RadioButton_JP_4":
                    Class_GK71.GK71_JP_Number = 47; break;
                case "RadioButton_JP_5":
                    Class_GK71.GK71_JP_Number = 48; break;
                case "RadioButton_JP_6":
                    Class_GK71.GK71_JP_Number = 49; break;
                case "RadioButton_JP_7":
                    Class_GK71.GK71_JP_Number = 50; break;
                case "RadioButton_JP_8":
                    Class_GK71.GK71_JP_Number = 51; break;
                case "RadioButton_JP_9":
                    Class_GK71.GK71_JP_Number = 52; break;
                case "RadioButton_JP_0":
                    Class_GK71.GK71_JP_Number = 53; break;
                case "RadioButton_JP_MinusAndUnderscore":
                    Class_GK71.GK71_JP_Number = 54; break;
                case "RadioButton_JP_EqualsAndPlus":
                    Class_GK71.GK71_JP_Number = 55; break;
                case "RadioButton_JP_Backspace":
                    Class_GK71.GK71_JP_Number = 56; break;
                case "RadioButton_JP_Tab":
                    Class_GK71.GK71_JP_Number = 57; break;
                case "RadioButton_JP_Q":
                    Class_GK71.GK71_JP_Number = 58; break;
                case "RadioButton_JP_W":
                    Class_GK71.GK71_JP_Number = 59; break;
                case "RadioButton_JP_E":
                    Class_GK71.GK71_JP_Number = 60; break;
                case "RadioButton_JP_R":
                    Class_GK71.GK71_JP_Number = 61; break;
                case "RadioButton_JP_T":
                    Class_GK71.GK71_JP_Number = 62; break;
                case "RadioButton_JP_Y":
                    Class_GK71.GK71_JP_Number = 63; break;
                case "RadioButton_JP_U":
                    Class_GK71.GK71_JP_Number = 64; break;
                case "RadioButton_JP_I":
                    Class_GK71.GK71_JP_Number = 65; break;
                case "RadioButton_JP_O":
                    Class_GK71.GK71_JP_Number = 66; break;
                case "RadioButton_JP_P":
                    Class_GK71.GK71_JP_Number = 67; break;
                case "RadioButton_JP_BracketLeft":
                    Class_GK71.GK71_JP_Number = 68; break;
                case "RadioButton_JP_BracketRight":
                    Class_GK71.GK71_JP_Number = 69; break;
                case "RadioButton_JP_CapsLock":
                    Class_GK71.GK71_JP_Number = 70; break;
                case "RadioButton_JP_A":
                    Class_GK71.GK71_JP_Number = 71; break;
                case "RadioButton_JP_S":
                    Class_GK71.GK71_JP_Number = 72; break;
                case "RadioButton_JP_D":
                    Class_GK71.GK71_JP_Number = 73; break;
                case "RadioButton_JP_F":
                    Class_GK71.GK71_JP_Number = 74; break;
                case "RadioButton_JP_G":
                    Class_GK71.GK71_JP_Number = 75; break;
                case "RadioButton_JP_H":
                    Class_GK71.GK71_JP_Number = 76; break;
                case "RadioButton_JP_J":
                    Class_GK71.GK71_JP_Number = 77; break;
                case "RadioButton_JP_K":
                    Class_GK71.GK71_JP_Number = 78; break;
                case "RadioButton_JP_L":
                    Class_GK71.GK71_JP_Number = 79; break;
                case "RadioButton_JP_SemicolonAndColon":
                    Class_GK71.GK71_JP_Number = 80; break;
                case "RadioButton_JP_ApostropheAndDoubleQuote":
                    Class_GK71.GK71_JP_Number = 81; break;
                case "RadioButton_JP_Enter":
                    Class_GK71.GK71_JP_Number = 82; break;
                case "RadioButton_JP_LeftShift":
                    Class_GK71.GK71_JP_Number = 83; break;
                case "RadioButton_JP_Z":
                    Class_GK71.GK71_JP_Number = 84; break;
                case "RadioButton_JP_X":
                    Class_GK71.GK71_JP_Number = 85; break;
                case "RadioButton_JP_C":
                    Class_GK71.GK71_JP_Number = 86; break;
                case "RadioButton_JP_V":
                    Class_GK71.GK71_JP_Number = 87; break;
                case "RadioButton_JP_B":
                    Class_GK71.GK71_JP_Number = 88; break;
                case "RadioButton_JP_N":
                    Class_GK71.GK71_JP_Number = 89; break;
                case "RadioButton_JP_M":
                    Class_GK71.GK71_JP_Number = 90; break;
                case "RadioButton_JP_CommaAndLessThan":
                    Class_GK71.GK71_JP_Number = 91; break;
                case "RadioButton_JP_PeriodAndBiggerThan":
                    Class_GK71.GK71_JP_Number = 92; break;
                case "RadioButton_JP_SlashAndQuestionMark":
                    Class_GK71.GK71_JP_Number = 93; break;
                case "RadioButton_JP_RightShift":
                    Class_GK71.GK71_JP_Number = 94; break;
                case "RadioButton_JP_LeftCtrl":
                    Class_GK71.GK71_JP_Number = 95; break;
                case "RadioButton_JP_LeftGui":
                    Class_GK71.GK71_JP_Number = 96; break;
                case "RadioButton_JP_LeftAlt":
                    Class_GK71.GK71_JP_Number = 97; break;
                case "RadioButton_JP_Space":
                    Class_GK71.GK71_JP_Number = 98; break;
                // JP has no RightAlt case, so the numbering moves down by one from here. RightGui
                // is 99 and RightCtrl is 100, where the EU handler uses 100 and 101. Copying a
                // number from one handler to the other would highlight the wrong key.
                case "RadioButton_JP_RightGui":
                    Class_GK71.GK71_JP_Number = 99; break;
                case "RadioButton_JP_RightCtrl":
                    Class_GK71.GK71_JP_Number = 100; break;
                // Indices 101 to 107 are JP-specific keys that follow the shared block. Their
                // names dragon and JP1 to JP6 must match the Path names exactly.
                case "RadioButton_JP_dragon":
                    Class_GK71.GK71_JP_Number = 101; break;
                case "RadioButton_JP_JP1":
                    Class_GK71.GK71_JP_Number = 102; break;
                case "RadioButton_JP_JP2":
                    Class_GK71.GK71_JP_Number = 103; break;
                case "RadioButton_JP_JP3":
                    Class_GK71.GK71_JP_Number = 104; break;
                case "RadioButton_JP_JP4":
                    Class_GK71.GK71_JP_Number = 105; break;
                case "RadioButton_JP_JP5":
                    Class_GK71.GK71_JP_Number = 106; break;
                case "RadioButton_JP_JP6":
                    Class_GK71.GK71_JP_Number = 107; break;
                // The media keys close the JP numbering at 108 to 111. In EU the same four keys
                // are 105 to 108, because the two layouts have different numbers of keys before
                // them.
                case "RadioButton_JP_back":
                    Class_GK71.GK71_JP_Number = 108; break;
                case "RadioButton_JP_play_pause":
                    Class_GK71.GK71_JP_Number = 109; break;
                case "RadioButton_JP_next":
                    Class_GK71.GK71_JP_Number = 110; break;
                case "RadioButton_JP_mute":
                    Class_GK71.GK71_JP_Number = 111; break;
            }

            // This applies the same four-part hover style as the EU handler: a translucent white
            // fill, a white outline 4 thick, and full opacity. Only the list used differs, so
            // changes to the hover look need to be made in both handlers.
            Class_GK71.GK71_RadioButtonList_JP[Class_GK71.GK71_JP_Number].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 255, 255));
            Class_GK71.GK71_RadioButtonList_JP[Class_GK71.GK71_JP_Number].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
            Class_GK71.GK71_RadioButtonList_JP[Class_GK71.GK71_JP_Number].StrokeThickness = 4;
            Class_GK71.GK71_RadioButtonList_JP[Class_GK71.GK71_JP_Number].Opacity = 1;
        }

        /// <summary>
        /// Leave handler for the US layout. It undoes the hover on the shape at GK71_US_Number,
        /// whatever value that field holds when the pointer leaves. It reads colour columns 2 to 4
        /// and flag column 5 of the same row in GK71_US, using the same steps as the EU and JP
        /// leave handlers below.
        /// </summary>
        private void GK71_MouseLeave(object sender, MouseEventArgs e)
        {
            // The fill is rebuilt from the key's stored colour, with columns 2, 3 and 4 of its row
            // as red, green and blue. The values are cast to byte, and FromRgb gives a fully
            // opaque colour. For example, a row holding 255, 0, 0 in those columns becomes an
            // opaque red brush.
            Class_GK71.GK71_RadioButtonList_US[Class_GK71.GK71_US_Number].Fill = new SolidColorBrush(Color.FromRgb((byte)Class_GK71.GK71_US[Class_GK71.GK71_US_Number, 2], (byte)Class_GK71.GK71_US[Class_GK71.GK71_US_Number, 3], (byte)Class_GK71.GK71_US[Class_GK71.GK71_US_Number, 4]));
            // Opacity 0.4 dims the key back to its resting state. The shape then shows its stored
            // colour at reduced strength, and the next key hovered returns to full opacity.
            Class_GK71.GK71_RadioButtonList_US[Class_GK71.GK71_US_Number].Opacity = 0.4;
            // Only a row whose column 5 equals exactly 1 keeps the outline set by the hover. Any
            // other value, 0 or 2 for example, removes it by setting the thickness to 0.
            if (Class_GK71.GK71_US[Class_GK71.GK71_US_Number, 5] != 1) { Class_GK71.GK71_RadioButtonList_US[Class_GK71.GK71_US_Number].StrokeThickness = 0; }
        }

        /// <summary>
        /// Leave handler for the EU layout. It relies on GK71_MouseEnter_EU having stored the key's
        /// index in GK71_EU_Number. It restores the shape at that index from the matching row of
        /// GK71_EU.
        /// </summary>
        private void GK71_MouseLeave_EU(object sender, MouseEventArgs e)
        {
            // The RGB values come from columns 2 to 4 of row GK71_EU_Number. If the stored colour
            // changes while the key is hovered, the new colour appears as soon as the pointer
            // leaves.
            Class_GK71.GK71_RadioButtonList_EU[Class_GK71.GK71_EU_Number].Fill = new SolidColorBrush(Color.FromRgb((byte)Class_GK71.GK71_EU[Class_GK71.GK71_EU_Number, 2], (byte)Class_GK71.GK71_EU[Class_GK71.GK71_EU_Number, 3], (byte)Class_GK71.GK71_EU[Class_GK71.GK71_EU_Number, 4]));
            Class_GK71.GK71_RadioButtonList_EU[Class_GK71.GK71_EU_Number].Opacity = 0.4;
            // Column 5 of the key's row decides whether the white hover outline stays visible
            // after the pointer leaves. A value of 1 keeps it, and anything else clears it.
            if (Class_GK71.GK71_EU[Class_GK71.GK71_EU_Number, 5] != 1) { Class_GK71.GK71_RadioButtonList_EU[Class_GK71.GK71_EU_Number].StrokeThickness = 0; }
        }

        /// <summary>
        /// Leave handler for the JP layout. It pairs with GK71_MouseEnter_JP through GK71_JP_Number
        /// and restores that key from its row in GK71_JP.
        /// </summary>
        private void GK71_MouseLeave_JP(object sender, MouseEventArgs e)
        {
            // This restores the fill from columns 2 to 4 of the key's GK71_JP row. Indices 0 to
            // 111 set on hover must each have a row here.
            Class_GK71.GK71_RadioButtonList_JP[Class_GK71.GK71_JP_Number].Fill = new SolidColorBrush(Color.FromRgb((byte)Class_GK71.GK71_JP[Class_GK71.GK71_JP_Number, 2], (byte)Class_GK71.GK71_JP[Class_GK71.GK71_JP_Number, 3], (byte)Class_GK71.GK71_JP[Class_GK71.GK71_JP_Number, 4]));
            Class_GK71.GK71_RadioButtonList_JP[Class_GK71.GK71_JP_Number].Opacity = 0.4;
            // A key whose row has 1 in column 5 keeps the outline 4 thick after leaving. Every
            // other key loses it.
            if (Class_GK71.GK71_JP[Class_GK71.GK71_JP_Number, 5] != 1) { Class_GK71.GK71_RadioButtonList_JP[Class_GK71.GK71_JP_Number].StrokeThickness = 0; }
        }
    }
}
