/*
 * Highlights a key shape on a keyboard panel while the mouse is over it, then restores that
 * shape's stored colour when the mouse leaves. Each enter handler maps the hovered element's name
 * to a fixed integer index and writes it to a static field on Class_GK50ELITE_TKL; the matching
 * leave handler ignores its sender and uses that same field to find the shape again. The index
 * selects both a shape in a static shape list and a row in a static table, so each list and its
 * table must keep the same key order. There is one such trio of index, shape list and table for
 * each of the US, EU and JP layouts.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using UC_Mystic_Light.Animation_3rd;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_GK50ELITE_TKL : UserControl
    {
        /// <summary>
        /// Hover handler for the EU layout. It only records which key is hovered and paints it;
        /// nothing else is changed. GK50LP_TKL_MouseLeave_EU later reads the index stored here, so
        /// the two handlers must fire in enter-then-leave order for the same shape.
        /// </summary>
        private void GK50LP_TKL_MouseEnter_EU(object sender, MouseEventArgs e)
        {
            // The sender is cast with "as", so this handler must only be attached to Path
            // elements; any other sender gives null and the Name access throws. A name that
            // matches no case leaves GK50LP_EU_Number holding its previous value, so the last
            // recorded key is painted instead.
            switch ((sender as Path).Name)
            {
                // Indices run in row order: Escape and F1–F12 are 0–12, PrintScreen to PageDown
                // 13–21, the arrows 22–25, then the number row from 26 and the letter rows down to
                // the bottom row ending at 84.
                case "RadioButton_EU_Escape": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 0; break; }
                case "RadioButton_EU_F1": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 1; break; }
                case "RadioButton_EU_F2": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 2; break; }
                case "RadioButton_EU_F3": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 3; break; }
                case "RadioButton_EU_F4": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 4; break; }
                case "RadioButton_EU_F5": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 5; break; }
                case "RadioButton_EU_F6": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 6; break; }
                case "RadioButton_EU_F7": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 7; break; }
                case "RadioButton_EU_F8": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 8; break; }
                case "RadioButton_EU_F9": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 9; break; }
                case "RadioButton_EU_F10": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 10; break; }
                case "RadioButton_EU_F11": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 11; break; }
                case "RadioButton_EU_F12": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 12; break; }
                case "RadioButton_EU_PrintScreen": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 13; break; }
                case "RadioButton_EU_ScrollLock": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 14; break; }
                case "RadioButton_EU_PauseBreak": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 15; break; }
                case "RadioButton_EU_Insert": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 16; break; }
                case "RadioButton_EU_Home": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 17; break; }
                case "RadioButton_EU_PageUp": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 18; break; }
                case "RadioButton_EU_Delete": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 19; break; }
                case "RadioButton_EU_End": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 20; break; }
                case "RadioButton_EU_PageDown": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 21; break; }
                case "RadioButton_EU_UpArrow": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 22; break; }
                case "RadioButton_EU_LeftArrow": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 23; break; }
                case "RadioButton_EU_DownArrow": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 24; break; }
                case "RadioButton_EU_RightArrow": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 25; break; }
                case "RadioButton_EU_GraveAccentAndTilde": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 26; break; }
                case "RadioButton_EU_1": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 27; break; }
                case "RadioButton_EU_2": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 28; break; }
                case "RadioButton_EU_3": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 29; break; }
                case "RadioButton_EU_4": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 30; break; }
                case "RadioButton_EU_5": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 31; break; }
                case "RadioButton_EU_6": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 32; break; }
                case "RadioButton_EU_7": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 33; break; }
                case "RadioButton_EU_8": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 34; break; }
                case "RadioButton_EU_9": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 35; break; }
                case "RadioButton_EU_0": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 36; break; }
                case "RadioButton_EU_MinusAndUnderscore": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 37; break; }
                case "RadioButton_EU_EqualsAndPlus": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 38; break; }
                case "RadioButton_EU_Backspace": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 39; break; }
                case "RadioButton_EU_Tab": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 40; break; }
                case "RadioButton_EU_Q": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 41; break; }
                case "RadioButton_EU_W": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 42; break; }
                case "RadioButton_EU_E": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 43; break; }
                case "RadioButton_EU_R": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 44; break; }
                case "RadioButton_EU_T": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 45; break; }
                case "RadioButton_EU_Y": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 46; break; }
                case "RadioButton_EU_U": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 47; break; }
                case "RadioButton_EU_I": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 48; break; }
                case "RadioButton_EU_O": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 49; break; }
                case "RadioButton_EU_P": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 50; break; }
                case "RadioButton_EU_BracketLeft": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 51; break; }
                case "RadioButton_EU_BracketRight": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 52; break; }
                case "RadioButton_EU_CapsLock": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 53; break; }
                case "RadioButton_EU_A": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 54; break; }
                case "RadioButton_EU_S": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 55; break; }
                case "RadioButton_EU_D": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 56; break; }
                case "RadioButton_EU_F": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 57; break; }
                case "RadioButton_EU_G": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 58; break; }
                case "RadioButton_EU_H": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 59; break; }
                case "RadioButton_EU_J": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 60; break; }
                case "RadioButton_EU_K": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 61; break; }
                case "RadioButton_EU_L": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 62; break; }
                case "RadioButton_EU_SemicolonAndColon": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 63; break; }
                case "RadioButton_EU_ApostropheAndDoubleQuote": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 64; break; }
                case "RadioButton_EU_Enter": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 65; break; }
                case "RadioButton_EU_LeftShift": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 66; break; }
                case "RadioButton_EU_Z": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 67; break; }
                case "RadioButton_EU_X": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 68; break; }
                case "RadioButton_EU_C": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 69; break; }
                case "RadioButton_EU_V": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 70; break; }
                case "RadioButton_EU_B": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 71; break; }
                case "RadioButton_EU_N": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 72; break; }
                case "RadioButton_EU_M": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 73; break; }
                case "RadioButton_EU_CommaAndLessThan": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 74; break; }
                case "RadioButton_EU_PeriodAndBiggerThan": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 75; break; }
                case "RadioButton_EU_SlashAndQuestionMark": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 76; break; }
                case "RadioButton_EU_RightShift": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 77; break; }
                case "RadioButton_EU_LeftCtrl": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 78; break; }
                case "RadioButton_EU_LeftGui": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 79; break; }
                case "RadioButton_EU_LeftAlt": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 80; break; }
                case "RadioButton_EU_Space": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 81; break; }
                case "RadioButton_EU_RightAlt": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 82; break; }
                case "RadioButton_EU_RightGui": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 83; break; }
                case "RadioButton_EU_RightCtrl": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 84; break; }
                // Entries 85–87 are the EU-only tail of the table. GK50_RadioButtonList_EU
                // therefore needs at least 88 entries, or the indexing below throws for these
                // keys.
                case "RadioButton_EU_dragon": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 85; break; }
                case "RadioButton_EU_Code45": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 86; break; }
                case "RadioButton_EU_Code42": { Class_GK50ELITE_TKL.GK50LP_EU_Number = 87; break; }
            }

            // The hover fill is white with alpha 0x21, which is 33 of 255, so about 13% opaque.
            // The shape underneath therefore keeps showing through while the key is highlighted.
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xFF, 0xFF, 0xFF));
            // The outline is set to solid white. The leave handler never resets Stroke, so this
            // colour persists whenever it keeps the outline thickness.
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number].Stroke = new SolidColorBrush(Color.FromRgb(0xFF, 0xFF, 0xFF));
            // A thickness of 4 makes the hovered outline visible. On leave it is kept only when
            // column 5 of the key's row equals 1.
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number].StrokeThickness = 4;
            // Hovering raises the key to full opacity. The leave handler drops it back to 0.4.
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number].Opacity = 1;
        }

        /// <summary>
        /// Hover handler for the JP layout, built the same way as the EU one. It uses its own index
        /// field, GK50LP_JP_Number, and its own shape list, so the EU and JP state never overwrite
        /// each other.
        /// </summary>
        private void GK50LP_TKL_MouseEnter_JP(object sender, MouseEventArgs e)
        {
            // As for EU, the sender must be a Path. An unmatched name keeps the previous
            // GK50LP_JP_Number, so the last recorded JP key is highlighted again.
            switch ((sender as Path).Name)
            {
                // Indices 0–85 follow the same key order as the EU handler. For example,
                // "RadioButton_JP_Q" maps to 41, exactly as "RadioButton_EU_Q" does.
                case "RadioButton_JP_Escape": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 0; break; }
                case "RadioButton_JP_F1": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 1; break; }
                case "RadioButton_JP_F2": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 2; break; }
                case "RadioButton_JP_F3": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 3; break; }
                case "RadioButton_JP_F4": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 4; break; }
                case "RadioButton_JP_F5": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 5; break; }
                case "RadioButton_JP_F6": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 6; break; }
                case "RadioButton_JP_F7": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 7; break; }
                case "RadioButton_JP_F8": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 8; break; }
                case "RadioButton_JP_F9": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 9; break; }
                case "RadioButton_JP_F10": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 10; break; }
                case "RadioButton_JP_F11": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 11; break; }
                case "RadioButton_JP_F12": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 12; break; }
                case "RadioButton_JP_PrintScreen": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 13; break; }
                case "RadioButton_JP_ScrollLock": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 14; break; }
                case "RadioButton_JP_PauseBreak": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 15; break; }
                case "RadioButton_JP_Insert": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 16; break; }
                case "RadioButton_JP_Home": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 17; break; }
                case "RadioButton_JP_PageUp": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 18; break; }
                case "RadioButton_JP_Delete": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 19; break; }
                case "RadioButton_JP_End": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 20; break; }
                case "RadioButton_JP_PageDown": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 21; break; }
                case "RadioButton_JP_UpArrow": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 22; break; }
                case "RadioButton_JP_LeftArrow": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 23; break; }
                case "RadioButton_JP_DownArrow": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 24; break; }
                case "RadioButton_JP_RightArrow": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 25; break; }
                case "RadioButton_JP_GraveAccentAndTilde": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 26; break; }
                case "RadioButton_JP_1": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 27; break; }
                case "RadioButton_JP_2": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 28; break; }
                case "RadioButton_JP_3": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 29; break; }
                case "RadioButton_JP_4": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 30; break; }
                case "RadioButton_JP_5": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 31; break; }
                case "RadioButton_JP_6": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 32; break; }
                case "RadioButton_JP_7": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 33; break; }
                case "RadioButton_JP_8": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 34; break; }
                case "RadioButton_JP_9": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 35; break; }
                case "RadioButton_JP_0": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 36; break; }
                case "RadioButton_JP_MinusAndUnderscore": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 37; break; }
                case "RadioButton_JP_EqualsAndPlus": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 38; break; }
                case "RadioButton_JP_Backspace": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 39; break; }
                case "RadioButton_JP_Tab": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 40; break; }
                case "RadioButton_JP_Q": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 41; break; }
                case "RadioButton_JP_W": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 42; break; }
                case "RadioButton_JP_E": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 43; break; }
                case "RadioButton_JP_R": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 44; break; }
                case "RadioButton_JP_T": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 45; break; }
                case "RadioButton_JP_Y": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 46; break; }
                case "RadioButton_JP_U": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 47; break; }
                case "RadioButton_JP_I": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 48; break; }
                case "RadioButton_JP_O": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 49; break; }
                case "RadioButton_JP_P": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 50; break; }
                case "RadioButton_JP_BracketLeft": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 51; break; }
                case "RadioButton_JP_BracketRight": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 52; break; }
                case "RadioButton_JP_CapsLock": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 53; break; }
                case "RadioButton_JP_A": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 54; break; }
                case "RadioButton_JP_S": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 55; break; }
                case "RadioButton_JP_D": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 56; break; }
                case "RadioButton_JP_F": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 57; break; }
                case "RadioButton_JP_G": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 58; break; }
                case "RadioButton_JP_H": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 59; break; }
                case "RadioButton_JP_J": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 60; break; }
                case "RadioButton_JP_K": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 61; break; }
                case "RadioButton_JP_L": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 62; break; }
                case "RadioButton_JP_SemicolonAndColon": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 63; break; }
                case "RadioButton_JP_ApostropheAndDoubleQuote": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 64; break; }
                case "RadioButton_JP_Enter": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 65; break; }
                case "RadioButton_JP_LeftShift": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 66; break; }
                case "RadioButton_JP_Z": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 67; break; }
                case "RadioButton_JP_X": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 68; break; }
                case "RadioButton_JP_C": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 69; break; }
                case "RadioButton_JP_V": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 70; break; }
                case "RadioButton_JP_B": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 71; break; }
                case "RadioButton_JP_N": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 72; break; }
                case "RadioButton_JP_M": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 73; break; }
                case "RadioButton_JP_CommaAndLessThan": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 74; break; }
                case "RadioButton_JP_PeriodAndBiggerThan": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 75; break; }
                case "RadioButton_JP_SlashAndQuestionMark": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 76; break; }
                case "RadioButton_JP_RightShift": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 77; break; }
                case "RadioButton_JP_LeftCtrl": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 78; break; }
                case "RadioButton_JP_LeftGui": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 79; break; }
                case "RadioButton_JP_LeftAlt": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 80; break; }
                case "RadioButton_JP_Space": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 81; break; }
                case "RadioButton_JP_RightAlt": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 82; break; }
                case "RadioButton_JP_RightGui": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 83; break; }
                case "RadioButton_JP_RightCtrl": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 84; break; }
                case "RadioButton_JP_dragon": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 85; break; }
                // JP-specific keys take indices 86–91, in the slots the EU layout uses for its own
                // two extra keys. GK50_RadioButtonList_JP therefore needs at least 92 entries.
                case "RadioButton_JP_JP1": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 86; break; }
                case "RadioButton_JP_JP2": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 87; break; }
                case "RadioButton_JP_JP3": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 88; break; }
                case "RadioButton_JP_JP4": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 89; break; }
                case "RadioButton_JP_JP5": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 90; break; }
                case "RadioButton_JP_JP6": { Class_GK50ELITE_TKL.GK50LP_JP_Number = 91; break; }
            }

            // The hover style is identical to EU: a roughly 13% white fill, a white stroke of
            // thickness 4 and full opacity. Any change to the look should be made in both enter
            // handlers.
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xFF, 0xFF, 0xFF));
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number].Stroke = new SolidColorBrush(Color.FromRgb(0xFF, 0xFF, 0xFF));
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number].StrokeThickness = 4;
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number].Opacity = 1;
        }

        /// <summary>
        /// Leave handler for the US layout. It ignores the sender and restores whichever shape
        /// GK50LP_US_Number currently points to, so that field must hold the index of the key that
        /// was just hovered. It reads its colours from the table GK50ELITE_TKL_US rather than a
        /// GK50LP_-named table.
        /// </summary>
        private void GK50LP_TKL_MouseLeave(object sender, MouseEventArgs e)
        {
            // The restored fill comes from columns 2, 3 and 4 of the key's row, taken as red,
            // green and blue in that order. Each value is cast to byte, so it must lie in 0–255 to
            // keep its meaning. For example, a row holding 0, 128, 255 in those columns gives a
            // fill of (0, 128, 255).
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US[Class_GK50ELITE_TKL.GK50LP_US_Number].Fill = new SolidColorBrush(Color.FromRgb((byte)Class_GK50ELITE_TKL.GK50ELITE_TKL_US[Class_GK50ELITE_TKL.GK50LP_US_Number, 2], (byte)Class_GK50ELITE_TKL.GK50ELITE_TKL_US[Class_GK50ELITE_TKL.GK50LP_US_Number, 3], (byte)Class_GK50ELITE_TKL.GK50ELITE_TKL_US[Class_GK50ELITE_TKL.GK50LP_US_Number, 4]));
            // Keys at rest are drawn at 40% opacity, which sets them apart from the full-opacity
            // hover state.
            Class_GK50ELITE_TKL.GK50_RadioButtonList_US[Class_GK50ELITE_TKL.GK50LP_US_Number].Opacity = .4;

            // Column 5 decides whether the outline survives leaving. When it equals 1, the current
            // stroke is left as it is. Any other value, including 0, removes the outline by
            // setting the thickness to 0.
            if (Class_GK50ELITE_TKL.GK50ELITE_TKL_US[Class_GK50ELITE_TKL.GK50LP_US_Number, 5] != 1)
            {
                Class_GK50ELITE_TKL.GK50_RadioButtonList_US[Class_GK50ELITE_TKL.GK50LP_US_Number].StrokeThickness = 0;
            }
        }

        /// <summary>
        /// Leave handler for the EU layout. It uses GK50LP_EU_Number as stored by
        /// GK50LP_TKL_MouseEnter_EU, so leaving restores the key that was last entered, even if the
        /// sender is a different shape.
        /// </summary>
        private void GK50LP_TKL_MouseLeave_EU(object sender, MouseEventArgs e)
        {
            // Columns 2–4 of GK50LP_EU give the key's resting RGB colour. For example, after
            // hovering "RadioButton_EU_Q" this reads row 41. If that row holds 255, 0, 0, the key
            // returns to red at 40% opacity.
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number].Fill = new SolidColorBrush(Color.FromRgb((byte)Class_GK50ELITE_TKL.GK50LP_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number, 2], (byte)Class_GK50ELITE_TKL.GK50LP_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number, 3], (byte)Class_GK50ELITE_TKL.GK50LP_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number, 4]));
            Class_GK50ELITE_TKL.GK50_RadioButtonList_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number].Opacity = .4;

            // When column 5 equals 1, the white stroke of thickness 4 set on hover stays in place
            // after the mouse leaves. Otherwise the outline is hidden.
            if (Class_GK50ELITE_TKL.GK50LP_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number, 5] != 1)
            {
                Class_GK50ELITE_TKL.GK50_RadioButtonList_EU[Class_GK50ELITE_TKL.GK50LP_EU_Number].StrokeThickness = 0;
            }
        }

        /// <summary>
        /// Leave handler for the JP layout. It mirrors the EU version, but its index field, shape
        /// list and table are all JP-specific, so rows 86–91 here belong to the JP-only keys.
        /// </summary>
        private void GK50LP_TKL_MouseLeave_JP(object sender, MouseEventArgs e)
        {
            // The restored colour comes from columns 2–4 of GK50LP_JP, cast to bytes. The row is
            // the one recorded by GK50LP_TKL_MouseEnter_JP for the key that was hovered.
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number].Fill = new SolidColorBrush(Color.FromRgb((byte)Class_GK50ELITE_TKL.GK50LP_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number, 2], (byte)Class_GK50ELITE_TKL.GK50LP_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number, 3], (byte)Class_GK50ELITE_TKL.GK50LP_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number, 4]));
            Class_GK50ELITE_TKL.GK50_RadioButtonList_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number].Opacity = .4;

            // Only a column-5 value of exactly 1 keeps the hover outline. Any other value sets the
            // thickness to 0, while the white Stroke brush stays assigned.
            if (Class_GK50ELITE_TKL.GK50LP_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number, 5] != 1)
            {
                Class_GK50ELITE_TKL.GK50_RadioButtonList_JP[Class_GK50ELITE_TKL.GK50LP_JP_Number].StrokeThickness = 0;
            }
        }
    }
}
