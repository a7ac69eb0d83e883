/*
 * Handles mouse hover over the key shapes drawn for the GK50LP keyboard in each layout. A key is
 * highlighted while the pointer is on it and gets its stored colour back when the pointer leaves.
 * Each enter handler turns the sender Path's Name into a key index, writes it to a shared
 * per-layout field on Class_GK50LP, and then restyles the shape at that index in the matching
 * shape list. The matching leave handler ignores its sender and rereads that same index field, so
 * it must run after the enter handler for the same layout and always restores the key that was
 * last entered. Restoring takes the fill colour from columns 2–4 of the layout's per-key table and
 * keeps the outline only when column 5 holds 1.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_GK50LP : UserControl
    {
        #region -- 设备GK50LP - US 事件 --
        /// <summary>
        /// Restores the US key recorded in GK50LP_US_Number, not the key under the sender, so that
        /// index must still point at the key being left. The EU and JP leave handlers below work
        /// the same way on their own fields.
        /// </summary>
        private void GK50LP_MouseLeave(object sender, MouseEventArgs e)
        {
            // Rebuilds the resting fill as an opaque colour, reading columns 2, 3 and 4 of the
            // key's row as red, green and blue; a row holding 0, 128, 255 there gives a blue fill.
            // Each value is cast to byte, so only values from 0 to 255 give the intended channel.
            Class_GK50LP.GK50_RadioButtonList_US[Class_GK50LP.GK50LP_US_Number].Fill = new SolidColorBrush(Color.FromRgb((byte)Class_GK50LP.GK50LP_US[Class_GK50LP.GK50LP_US_Number, 2], (byte)Class_GK50LP.GK50LP_US[Class_GK50LP.GK50LP_US_Number, 3], (byte)Class_GK50LP.GK50LP_US[Class_GK50LP.GK50LP_US_Number, 4]));
            // Resting keys are dimmed to 40% opacity, against 1 while hovered, which is what makes
            // a hovered key stand out from the rest.
            Class_GK50LP.GK50_RadioButtonList_US[Class_GK50LP.GK50LP_US_Number].Opacity = 0.4;
            // Column 5 decides whether the outline survives leaving. With any value other than 1,
            // the thickness drops to 0 and the outline vanishes. With 1 nothing is changed, so
            // whatever stroke the shape already has stays, such as the white 4-unit one the EU and
            // JP enter handlers apply.
            if (Class_GK50LP.GK50LP_US[Class_GK50LP.GK50LP_US_Number, 5] != 1)
                Class_GK50LP.GK50_RadioButtonList_US[Class_GK50LP.GK50LP_US_Number].StrokeThickness = 0f;
        }
        #endregion

        #region -- 设备GK50LP - EU 事件 --
        /// <summary>
        /// Runs when the pointer enters an EU key shape. It maps the shape's Name to a fixed index,
        /// then highlights the shape stored at that index in GK50_RadioButtonList_EU, so the names
        /// on the shapes and the order of that list must agree for the right key to light.
        /// </summary>
        private void GK50LP_MouseEnter_EU(object sender, MouseEventArgs e)
        {
            // The handler assumes a Path sender: for any other type the as-cast gives null and
            // reading Name throws. A name not listed leaves GK50LP_EU_Number at its previous
            // value, so the restyle below lands on whichever key was indexed last.
            switch ((sender as Path).Name)
            {
                // Indices follow the keyboard in a fixed order: Escape and F1–F12 take 0–12,
                // PrintScreen, ScrollLock and PauseBreak take 13–15, the Insert-to-PageDown
                // cluster takes 16–21 and the arrows take 22–25. The JP switch uses the same
                // numbers up to 102, so one index names the same key in both tables.
                case "RadioButton_EU_Escape": Class_GK50LP.GK50LP_EU_Number = 0; break;
                case "RadioButton_EU_F1": Class_GK50LP.GK50LP_EU_Number = 1; break;
                case "RadioButton_EU_F2": Class_GK50LP.GK50LP_EU_Number = 2; break;
                case "RadioButton_EU_F3": Class_GK50LP.GK50LP_EU_Number = 3; break;
                case "RadioButton_EU_F4": Class_GK50LP.GK50LP_EU_Number = 4; break;
                case "RadioButton_EU_F5": Class_GK50LP.GK50LP_EU_Number = 5; break;
                case "RadioButton_EU_F6": Class_GK50LP.GK50LP_EU_Number = 6; break;
                case "RadioButton_EU_F7": Class_GK50LP.GK50LP_EU_Number = 7; break;
                case "RadioButton_EU_F8": Class_GK50LP.GK50LP_EU_Number = 8; break;
                case "RadioButton_EU_F9": Class_GK50LP.GK50LP_EU_Number = 9; break;
                case "RadioButton_EU_F10": Class_GK50LP.GK50LP_EU_Number = 10; break;
                case "RadioButton_EU_F11": Class_GK50LP.GK50LP_EU_Number = 11; break;
                case "RadioButton_EU_F12": Class_GK50LP.GK50LP_EU_Number = 12; break;
                case "RadioButton_EU_PrintScreen": Class_GK50LP.GK50LP_EU_Number = 13; break;
                case "RadioButton_EU_ScrollLock": Class_GK50LP.GK50LP_EU_Number = 14; break;
                case "RadioButton_EU_PauseBreak": Class_GK50LP.GK50LP_EU_Number = 15; break;
                case "RadioButton_EU_Insert": Class_GK50LP.GK50LP_EU_Number = 16; break;
                case "RadioButton_EU_Home": Class_GK50LP.GK50LP_EU_Number = 17; break;
                case "RadioButton_EU_PageUp": Class_GK50LP.GK50LP_EU_Number = 18; break;
                case "RadioButton_EU_Delete": Class_GK50LP.GK50LP_EU_Number = 19; break;
                case "RadioButton_EU_End": Class_GK50LP.GK50LP_EU_Number = 20; break;
                case "RadioButton_EU_PageDown": Class_GK50LP.GK50LP_EU_Number = 21; break;
                case "RadioButton_EU_UpArrow": Class_GK50LP.GK50LP_EU_Number = 22; break;
                case "RadioButton_EU_LeftArrow": Class_GK50LP.GK50LP_EU_Number = 23; break;
                case "RadioButton_EU_DownArrow": Class_GK50LP.GK50LP_EU_Number = 24; break;
                case "RadioButton_EU_RightArrow": Class_GK50LP.GK50LP_EU_Number = 25; break;
                // Keypad keys take 26–42, ordered row by row across the pad rather than by digit;
                // for example, Keypad7 is 30 and Keypad1 is 37.
                case "RadioButton_EU_NumLock": Class_GK50LP.GK50LP_EU_Number = 26; break;
                case "RadioButton_EU_KeypadSlash": Class_GK50LP.GK50LP_EU_Number = 27; break;
                case "RadioButton_EU_KeypadAsterisk": Class_GK50LP.GK50LP_EU_Number = 28; break;
                case "RadioButton_EU_KeypadMinus": Class_GK50LP.GK50LP_EU_Number = 29; break;
                case "RadioButton_EU_Keypad7": Class_GK50LP.GK50LP_EU_Number = 30; break;
                case "RadioButton_EU_Keypad8": Class_GK50LP.GK50LP_EU_Number = 31; break;
                case "RadioButton_EU_Keypad9": Class_GK50LP.GK50LP_EU_Number = 32; break;
                case "RadioButton_EU_KeypadPlus": Class_GK50LP.GK50LP_EU_Number = 33; break;
                case "RadioButton_EU_Keypad4": Class_GK50LP.GK50LP_EU_Number = 34; break;
                case "RadioButton_EU_Keypad5": Class_GK50LP.GK50LP_EU_Number = 35; break;
                case "RadioButton_EU_Keypad6": Class_GK50LP.GK50LP_EU_Number = 36; break;
                case "RadioButton_EU_Keypad1": Class_GK50LP.GK50LP_EU_Number = 37; break;
                case "RadioButton_EU_Keypad2": Class_GK50LP.GK50LP_EU_Number = 38; break;
                case "RadioButton_EU_Keypad3": Class_GK50LP.GK50LP_EU_Number = 39; break;
                case "RadioButton_EU_Keypad0": Class_GK50LP.GK50LP_EU_Number = 40; break;
                case "RadioButton_EU_KeypadComma": Class_GK50LP.GK50LP_EU_Number = 41; break;
                case "RadioButton_EU_KeypadEnter": Class_GK50LP.GK50LP_EU_Number = 42; break;
                // The main block starts here at 43 and runs row by row, from the number row
                // through Tab, CapsLock and LeftShift rows, ending with RightShift at 94.
                case "RadioButton_EU_GraveAccentAndTilde": Class_GK50LP.GK50LP_EU_Number = 43; break;
                case "RadioButton_EU_1": Class_GK50LP.GK50LP_EU_Number = 44; break;
                case "RadioButton_EU_2": Class_GK50LP.GK50LP_EU_Number = 45; break;
                case "RadioButton_EU_3": Class_GK50LP.GK50LP_EU_Number = 46; break;
                case "RadioButton_EU_4": Class_GK50LP.GK50LP_EU_Number = 47; break;
                case "RadioButton_EU_5": Class_GK50LP.GK50LP_EU_Number = 48; break;
                case "RadioButton_EU_6": Class_GK50LP.GK50LP_EU_Number = 49; break;
                case "RadioButton_EU_7": Class_GK50LP.GK50LP_EU_Number = 50; break;
                case "RadioButton_EU_8": Class_GK50LP.GK50LP_EU_Number = 51; break;
                case "RadioButton_EU_9": Class_GK50LP.GK50LP_EU_Number = 52; break;
                case "RadioButton_EU_0": Class_GK50LP.GK50LP_EU_Number = 53; break;
                case "RadioButton_EU_MinusAndUnderscore": Class_GK50LP.GK50LP_EU_Number = 54; break;
                case "RadioButton_EU_EqualsAndPlus": Class_GK50LP.GK50LP_EU_Number = 55; break;
                case "RadioButton_EU_Backspace": Class_GK50LP.GK50LP_EU_Number = 56; break;
                case "RadioButton_EU_Tab": Class_GK50LP.GK50LP_EU_Number = 57; break;
                case "RadioButton_EU_Q": Class_GK50LP.GK50LP_EU_Number = 58; break;
                case "RadioButton_EU_W": Class_GK50LP.GK50LP_EU_Number = 59; break;
                case "RadioButton_EU_E": Class_GK50LP.GK50LP_EU_Number = 60; break;
                case "RadioButton_EU_R": Class_GK50LP.GK50LP_EU_Number = 61; break;
                case "RadioButton_EU_T": Class_GK50LP.GK50LP_EU_Number = 62; break;
                case "RadioButton_EU_Y": Class_GK50LP.GK50LP_EU_Number = 63; break;
                case "RadioButton_EU_U": Class_GK50LP.GK50LP_EU_Number = 64; break;
                case "RadioButton_EU_I": Class_GK50LP.GK50LP_EU_Number = 65; break;
                case "RadioButton_EU_O": Class_GK50LP.GK50LP_EU_Number = 66; break;
                case "RadioButton_EU_P": Class_GK50LP.GK50LP_EU_Number = 67; break;
                case "RadioButton_EU_BracketLeft": Class_GK50LP.GK50LP_EU_Number = 68; break;
                case "RadioButton_EU_BracketRight": Class_GK50LP.GK50LP_EU_Number = 69; break;
                case "RadioButton_EU_CapsLock": Class_GK50LP.GK50LP_EU_Number = 70; break;
                case "RadioButton_EU_A": Class_GK50LP.GK50LP_EU_Number = 71; break;
                case "RadioButton_EU_S": Class_GK50LP.GK50LP_EU_Number = 72; break;
                case "RadioButton_EU_D": Class_GK50LP.GK50LP_EU_Number = 73; break;
                case "RadioButton_EU_F": Class_GK50LP.GK50LP_EU_Number = 74; break;
                case "RadioButton_EU_G": Class_GK50LP.GK50LP_EU_Number = 75; break;
                case "RadioButton_EU_H": Class_GK50LP.GK50LP_EU_Number = 76; break;
                case "RadioButton_EU_J": Class_GK50LP.GK50LP_EU_Number = 77; break;
                case "RadioButton_EU_K": Class_GK50LP.GK50LP_EU_Number = 78; break;
                case "RadioButton_EU_L": Class_GK50LP.GK50LP_EU_Number = 79; break;
                case "RadioButton_EU_SemicolonAndColon": Class_GK50LP.GK50LP_EU_Number = 80; break;
                case "RadioButton_EU_ApostropheAndDoubleQuote": Class_GK50LP.GK50LP_EU_Number = 81; break;
                case "RadioButton_EU_Enter": Class_GK50LP.GK50LP_EU_Number = 82; break;
                case "RadioButton_EU_LeftShift": Class_GK50LP.GK50LP_EU_Number = 83; break;
                case "RadioButton_EU_Z": Class_GK50LP.GK50LP_EU_Number = 84; break;
                case "RadioButton_EU_X": Class_GK50LP.GK50LP_EU_Number = 85; break;
                case "RadioButton_EU_C": Class_GK50LP.GK50LP_EU_Number = 86; break;
                case "RadioButton_EU_V": Class_GK50LP.GK50LP_EU_Number = 87; break;
                case "RadioButton_EU_B": Class_GK50LP.GK50LP_EU_Number = 88; break;
                case "RadioButton_EU_N": Class_GK50LP.GK50LP_EU_Number = 89; break;
                case "RadioButton_EU_M": Class_GK50LP.GK50LP_EU_Number = 90; break;
                case "RadioButton_EU_CommaAndLessThan": Class_GK50LP.GK50LP_EU_Number = 91; break;
                case "RadioButton_EU_PeriodAndBiggerThan": Class_GK50LP.GK50LP_EU_Number = 92; break;
                case "RadioButton_EU_SlashAndQuestionMark": Class_GK50LP.GK50LP_EU_Number = 93; break;
                case "RadioButton_EU_RightShift": Class_GK50LP.GK50LP_EU_Number = 94; break;
                // The bottom row of modifiers and Space fills 95–101, left to right.
                case "RadioButton_EU_LeftCtrl": Class_GK50LP.GK50LP_EU_Number = 95; break;
                case "RadioButton_EU_LeftGui": Class_GK50LP.GK50LP_EU_Number = 96; break;
                case "RadioButton_EU_LeftAlt": Class_GK50LP.GK50LP_EU_Number = 97; break;
                case "RadioButton_EU_Space": Class_GK50LP.GK50LP_EU_Number = 98; break;
                case "RadioButton_EU_RightAlt": Class_GK50LP.GK50LP_EU_Number = 99; break;
                case "RadioButton_EU_RightGui": Class_GK50LP.GK50LP_EU_Number = 100; break;
                case "RadioButton_EU_RightCtrl": Class_GK50LP.GK50LP_EU_Number = 101; break;
                // 102 is the last index shared with the JP layout. EU then adds two keys at 103
                // and 104, so GK50_RadioButtonList_EU and the GK50LP_EU table need at least 105
                // entries for every index here to be in range.
                case "RadioButton_EU_dragon": Class_GK50LP.GK50LP_EU_Number = 102; break;
                case "RadioButton_EU_Code45": Class_GK50LP.GK50LP_EU_Number = 103; break;
                case "RadioButton_EU_Code42": Class_GK50LP.GK50LP_EU_Number = 104; break;
            }
            // The highlight is four writes to the same shape. The fill is white with alpha 0x21,
            // which is 33 of 255 or about 13% opaque, so the key reads as lightly tinted. The
            // stroke is solid white and 4 units thick, and opacity is full, undoing the 0.4
            // applied on leave.
            Class_GK50LP.GK50_RadioButtonList_EU[Class_GK50LP.GK50LP_EU_Number].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xff, 0xff, 0xff));
            Class_GK50LP.GK50_RadioButtonList_EU[Class_GK50LP.GK50LP_EU_Number].Stroke = new SolidColorBrush(Color.FromRgb(0xff, 0xff, 0xff));
            // This 4-unit thickness is what the leave handler keeps when column 5 of the key's row
            // is 1, so such a key still shows a white outline after the pointer goes.
            Class_GK50LP.GK50_RadioButtonList_EU[Class_GK50LP.GK50LP_EU_Number].StrokeThickness = 4f;
            Class_GK50LP.GK50_RadioButtonList_EU[Class_GK50LP.GK50LP_EU_Number].Opacity = 1f;
        }
        #endregion

        #region -- 设备GK50LP - EU 事件 --
        /// <summary>
        /// Mirrors the US leave logic for the EU layout, reading GK50LP_EU_Number as last written
        /// by GK50LP_MouseEnter_EU. If a leave arrives for a key whose enter did not update the
        /// index, the restore falls on the previously entered key.
        /// </summary>
        private void GK50LP_MouseLeave_EU(object sender, MouseEventArgs e)
        {
            // Example: for index 5, the F5 shape, the fill becomes Color.FromRgb of
            // GK50LP_EU[5,2], [5,3] and [5,4]. Alpha is fixed at opaque, and the dimming comes
            // only from Opacity on the next line.
            Class_GK50LP.GK50_RadioButtonList_EU[Class_GK50LP.GK50LP_EU_Number].Fill = new SolidColorBrush(Color.FromRgb((byte)Class_GK50LP.GK50LP_EU[Class_GK50LP.GK50LP_EU_Number, 2], (byte)Class_GK50LP.GK50LP_EU[Class_GK50LP.GK50LP_EU_Number, 3], (byte)Class_GK50LP.GK50LP_EU[Class_GK50LP.GK50LP_EU_Number, 4]));
            Class_GK50LP.GK50_RadioButtonList_EU[Class_GK50LP.GK50LP_EU_Number].Opacity = 0.4;
            // When column 5 holds 1, both the thickness and the white stroke colour set on enter
            // are left in place, because Stroke itself is never reset here.
            if (Class_GK50LP.GK50LP_EU[Class_GK50LP.GK50LP_EU_Number, 5] != 1)
                Class_GK50LP.GK50_RadioButtonList_EU[Class_GK50LP.GK50LP_EU_Number].StrokeThickness = 0f;
        }
        #endregion

        #region -- 设备GK50LP - JP 事件 --
        /// <summary>
        /// JP counterpart of the EU enter handler, with its own index field, shape list and six
        /// extra keys. It shares no state with the EU or US handlers, so each layout remembers its
        /// own hovered key.
        /// </summary>
        private void GK50LP_MouseEnter_JP(object sender, MouseEventArgs e)
        {
            // Has the same Path assumption and the same fallback as the EU switch: an unlisted
            // name keeps GK50LP_JP_Number unchanged and re-highlights the last indexed key.
            switch ((sender as Path).Name)
            {
                // Indices 0–102 match the EU switch key for key, from Escape at 0 to dragon at
                // 102, so the two tables can be read with the same row numbers for shared keys.
                case "RadioButton_JP_Escape": Class_GK50LP.GK50LP_JP_Number = 0; break;
                case "RadioButton_JP_F1": Class_GK50LP.GK50LP_JP_Number = 1; break;
                case "RadioButton_JP_F2": Class_GK50LP.GK50LP_JP_Number = 2; break;
                case "RadioButton_JP_F3": Class_GK50LP.GK50LP_JP_Number = 3; break;
                case "RadioButton_JP_F4": Class_GK50LP.GK50LP_JP_Number = 4; break;
                case "RadioButton_JP_F5": Class_GK50LP.GK50LP_JP_Number = 5; break;
                case "RadioButton_JP_F6": Class_GK50LP.GK50LP_JP_Number = 6; break;
                case "RadioButton_JP_F7": Class_GK50LP.GK50LP_JP_Number = 7; break;
                case "RadioButton_JP_F8": Class_GK50LP.GK50LP_JP_Number = 8; break;
                case "RadioButton_JP_F9": Class_GK50LP.GK50LP_JP_Number = 9; break;
                case "RadioButton_JP_F10": Class_GK50LP.GK50LP_JP_Number = 10; break;
                case "RadioButton_JP_F11": Class_GK50LP.GK50LP_JP_Number = 11; break;
                case "RadioButton_JP_F12": Class_GK50LP.GK50LP_JP_Number = 12; break;
                case "RadioButton_JP_PrintScreen": Class_GK50LP.GK50LP_JP_Number = 13; break;
                case "RadioButton_JP_ScrollLock": Class_GK50LP.GK50LP_JP_Number = 14; break;
                case "RadioButton_JP_PauseBreak": Class_GK50LP.GK50LP_JP_Number = 15; break;
                case "RadioButton_JP_Insert": Class_GK50LP.GK50LP_JP_Number = 16; break;
                case "RadioButton_JP_Home": Class_GK50LP.GK50LP_JP_Number = 17; break;
                case "RadioButton_JP_PageUp": Class_GK50LP.GK50LP_JP_Number = 18; break;
                case "RadioButton_JP_Delete": Class_GK50LP.GK50LP_JP_Number = 19; break;
                case "RadioButton_JP_End": Class_GK50LP.GK50LP_JP_Number = 20; break;
                case "RadioButton_JP_PageDown": Class_GK50LP.GK50LP_JP_Number = 21; break;
                case "RadioButton_JP_UpArrow": Class_GK50LP.GK50LP_JP_Number = 22; break;
                case "RadioButton_JP_LeftArrow": Class_GK50LP.GK50LP_JP_Number = 23; break;
                case "RadioButton_JP_DownArrow": Class_GK50LP.GK50LP_JP_Number = 24; break;
                case "RadioButton_JP_RightArrow": Class_GK50LP.GK50LP_JP_Number = 25; break;
                // Keypad keys take 26–42 here too, in the same row-by-row order as EU.
                case "RadioButton_JP_NumLock": Class_GK50LP.GK50LP_JP_Number = 26; break;
                case "RadioButton_JP_KeypadSlash": Class_GK50LP.GK50LP_JP_Number = 27; break;
                case "RadioButton_JP_KeypadAsterisk": Class_GK50LP.GK50LP_JP_Number = 28; break;
                case "RadioButton_JP_KeypadMinus": Class_GK50LP.GK50LP_JP_Number = 29; break;
                case "RadioButton_JP_Keypad7": Class_GK50LP.GK50LP_JP_Number = 30; break;
                case "RadioButton_JP_Keypad8": Class_GK50LP.GK50LP_JP_Number = 31; break;
                case "RadioButton_JP_Keypad9": Class_GK50LP.GK50LP_JP_Number = 32; break;
                case "RadioButton_JP_KeypadPlus": Class_GK50LP.GK50LP_JP_Number = 33; break;
                case "RadioButton_JP_Keypad4": Class_GK50LP.GK50LP_JP_Number = 34; break;
                case "RadioButton_JP_Keypad5": Class_GK50LP.GK50LP_JP_Number = 35; break;
                case "RadioButton_JP_Keypad6": Class_GK50LP.GK50LP_JP_Number = 36; break;
                case "RadioButton_JP_Keypad1": Class_GK50LP.GK50LP_JP_Number = 37; break;
                case "RadioButton_JP_Keypad2": Class_GK50LP.GK50LP_JP_Number = 38; break;
                case "RadioButton_JP_Keypad3": Class_GK50LP.GK50LP_JP_Number = 39; break;
                case "RadioButton_JP_Keypad0": Class_GK50LP.GK50LP_JP_Number = 40; break;
                case "RadioButton_JP_KeypadComma": Class_GK50LP.GK50LP_JP_Number = 41; break;
                case "RadioButton_JP_KeypadEnter": Class_GK50LP.GK50LP_JP_Number = 42; break;
                // The main block again spans 43–94 and the bottom modifiers and Space 95–101,
                // identical to the EU numbering.
                case "RadioButton_JP_GraveAccentAndTilde": Class_GK50LP.GK50LP_JP_Number = 43; break;
                case "RadioButton_JP_1": Class_GK50LP.GK50LP_JP_Number = 44; break;
                case "RadioButton_JP_2": Class_GK50LP.GK50LP_JP_Number = 45; break;
                case "RadioButton_JP_3": Class_GK50LP.GK50LP_JP_Number = 46; break;
                case "RadioButton_JP_4": Class_GK50LP.GK50LP_JP_Number = 47; break;
                case "RadioButton_JP_5": Class_GK50LP.GK50LP_JP_Number = 48; break;
                case "RadioButton_JP_6": Class_GK50LP.GK50LP_JP_Number = 49; break;
                case "RadioButton_JP_7": Class_GK50LP.GK50LP_JP_Number = 50; break;
                case "RadioButton_JP_8": Class_GK50LP.GK50LP_JP_Number = 51; break;
                case "RadioButton_JP_9": Class_GK50LP.GK50LP_JP_Number = 52; break;
                case "RadioButton_JP_0": Class_GK50LP.GK50LP_JP_Number = 53; break;
                case "RadioButton_JP_MinusAndUnderscore": Class_GK50LP.GK50LP_JP_Number = 54; break;
                case "RadioButton_JP_EqualsAndPlus": Class_GK50LP.GK50LP_JP_Number = 55; break;
                case "RadioButton_JP_Backspace": Class_GK50LP.GK50LP_JP_Number = 56; break;
                case "RadioButton_JP_Tab": Class_GK50LP.GK50LP_JP_Number = 57; break;
                case "RadioButton_JP_Q": Class_GK50LP.GK50LP_JP_Number = 58; break;
                case "RadioButton_JP_W": Class_GK50LP.GK50LP_JP_Number = 59; break;
                case "RadioButton_JP_E": Class_GK50LP.GK50LP_JP_Number = 60; break;
                case "RadioButton_JP_R": Class_GK50LP.GK50LP_JP_Number = 61; break;
                case "RadioButton_JP_T": Class_GK50LP.GK50LP_JP_Number = 62; break;
                case "RadioButton_JP_Y": Class_GK50LP.GK50LP_JP_Number = 63; break;
                case "RadioButton_JP_U": Class_GK50LP.GK50LP_JP_Number = 64; break;
                case "RadioButton_JP_I": Class_GK50LP.GK50LP_JP_Number = 65; break;
                case "RadioButton_JP_O": Class_GK50LP.GK50LP_JP_Number = 66; break;
                case "RadioButton_JP_P": Class_GK50LP.GK50LP_JP_Number = 67; break;
                case "RadioButton_JP_BracketLeft": Class_GK50LP.GK50LP_JP_Number = 68; break;
                case "RadioButton_JP_BracketRight": Class_GK50LP.GK50LP_JP_Number = 69; break;
                case "RadioButton_JP_CapsLock": Class_GK50LP.GK50LP_JP_Number = 70; break;
                case "RadioButton_JP_A": Class_GK50LP.GK50LP_JP_Number = 71; break;
                case "RadioButton_JP_S": Class_GK50LP.GK50LP_JP_Number = 72; break;
                case "RadioButton_JP_D": Class_GK50LP.GK50LP_JP_Number = 73; break;
                case "RadioButton_JP_F": Class_GK50LP.GK50LP_JP_Number = 74; break;
                case "RadioButton_JP_G": Class_GK50LP.GK50LP_JP_Number = 75; break;
                case "RadioButton_JP_H": Class_GK50LP.GK50LP_JP_Number = 76; break;
                case "RadioButton_JP_J": Class_GK50LP.GK50LP_JP_Number = 77; break;
                case "RadioButton_JP_K": Class_GK50LP.GK50LP_JP_Number = 78; break;
                case "RadioButton_JP_L": Class_GK50LP.GK50LP_JP_Number = 79; break;
                case "RadioButton_JP_SemicolonAndColon": Class_GK50LP.GK50LP_JP_Number = 80; break;
                case "RadioButton_JP_ApostropheAndDoubleQuote": Class_GK50LP.GK50LP_JP_Number = 81; break;
                case "RadioButton_JP_Enter": Class_GK50LP.GK50LP_JP_Number = 82; break;
                case "RadioButton_JP_LeftShift": Class_GK50LP.GK50LP_JP_Number = 83; break;
                case "RadioButton_JP_Z": Class_GK50LP.GK50LP_JP_Number = 84; break;
                case "RadioButton_JP_X": Class_GK50LP.GK50LP_JP_Number = 85; break;
                case "RadioButton_JP_C": Class_GK50LP.GK50LP_JP_Number = 86; break;
                case "RadioButton_JP_V": Class_GK50LP.GK50LP_JP_Number = 87; break;
                case "RadioButton_JP_B": Class_GK50LP.GK50LP_JP_Number = 88; break;
                case "RadioButton_JP_N": Class_GK50LP.GK50LP_JP_Number = 89; break;
                case "RadioButton_JP_M": Class_GK50LP.GK50LP_JP_Number = 90; break;
                case "RadioButton_JP_CommaAndLessThan": Class_GK50LP.GK50LP_JP_Number = 91; break;
                case "RadioButton_JP_PeriodAndBiggerThan": Class_GK50LP.GK50LP_JP_Number = 92; break;
                case "RadioButton_JP_SlashAndQuestionMark": Class_GK50LP.GK50LP_JP_Number = 93; break;
                case "RadioButton_JP_RightShift": Class_GK50LP.GK50LP_JP_Number = 94; break;
                case "RadioButton_JP_LeftCtrl": Class_GK50LP.GK50LP_JP_Number = 95; break;
                case "RadioButton_JP_LeftGui": Class_GK50LP.GK50LP_JP_Number = 96; break;
                case "RadioButton_JP_LeftAlt": Class_GK50LP.GK50LP_JP_Number = 97; break;
                case "RadioButton_JP_Space": Class_GK50LP.GK50LP_JP_Number = 98; break;
                case "RadioButton_JP_RightAlt": Class_GK50LP.GK50LP_JP_Number = 99; break;
                case "RadioButton_JP_RightGui": Class_GK50LP.GK50LP_JP_Number = 100; break;
                case "RadioButton_JP_RightCtrl": Class_GK50LP.GK50LP_JP_Number = 101; break;
                case "RadioButton_JP_dragon": Class_GK50LP.GK50LP_JP_Number = 102; break;
                // JP1 to JP6 take 103–108 in place of the EU's two extra keys. The JP shape list
                // and the GK50LP_JP table therefore need at least 109 entries.
                case "RadioButton_JP_JP1": Class_GK50LP.GK50LP_JP_Number = 103; break;
                case "RadioButton_JP_JP2": Class_GK50LP.GK50LP_JP_Number = 104; break;
                case "RadioButton_JP_JP3": Class_GK50LP.GK50LP_JP_Number = 105; break;
                case "RadioButton_JP_JP4": Class_GK50LP.GK50LP_JP_Number = 106; break;
                case "RadioButton_JP_JP5": Class_GK50LP.GK50LP_JP_Number = 107; break;
                case "RadioButton_JP_JP6": Class_GK50LP.GK50LP_JP_Number = 108; break;
            }
            // Applies the same highlight values as the EU handler. They are written out separately
            // in each handler, so a change to the hover look has to be made in both places to keep
            // the layouts consistent.
            Class_GK50LP.GK50_RadioButtonList_JP[Class_GK50LP.GK50LP_JP_Number].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xff, 0xff, 0xff));
            Class_GK50LP.GK50_RadioButtonList_JP[Class_GK50LP.GK50LP_JP_Number].Stroke = new SolidColorBrush(Color.FromRgb(0xff, 0xff, 0xff));
            Class_GK50LP.GK50_RadioButtonList_JP[Class_GK50LP.GK50LP_JP_Number].StrokeThickness = 4f;
            Class_GK50LP.GK50_RadioButtonList_JP[Class_GK50LP.GK50LP_JP_Number].Opacity = 1f;
        }
        #endregion

        #region -- 设备GK50LP - JP 事件 --
        /// <summary>
        /// Reads GK50LP_JP_Number as left by GK50LP_MouseEnter_JP and restores that key from its
        /// GK50LP_JP row.
        /// </summary>
        private void GK50LP_MouseLeave_JP(object sender, MouseEventArgs e)
        {
            // Columns 2–4 of the JP row give red, green and blue, just as in the EU and US tables.
            // Columns 0 and 1 are not read by any handler here.
            Class_GK50LP.GK50_RadioButtonList_JP[Class_GK50LP.GK50LP_JP_Number].Fill = new SolidColorBrush(Color.FromRgb((byte)Class_GK50LP.GK50LP_JP[Class_GK50LP.GK50LP_JP_Number, 2], (byte)Class_GK50LP.GK50LP_JP[Class_GK50LP.GK50LP_JP_Number, 3], (byte)Class_GK50LP.GK50LP_JP[Class_GK50LP.GK50LP_JP_Number, 4]));
            Class_GK50LP.GK50_RadioButtonList_JP[Class_GK50LP.GK50LP_JP_Number].Opacity = 0.4;
            // A column 5 value of 1 keeps the hover outline. Any other value, including 0, hides
            // it by setting the thickness to 0.
            if (Class_GK50LP.GK50LP_JP[Class_GK50LP.GK50LP_JP_Number, 5] != 1)
                Class_GK50LP.GK50_RadioButtonList_JP[Class_GK50LP.GK50LP_JP_Number].StrokeThickness = 0f;
        }
        #endregion
    }
}
