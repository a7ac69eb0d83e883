/*
 * Gives the key shapes of the GK_Strike panel their hover look for the EU and JP layouts. An enter
 * handler turns the hovered shape's Name into a key index, stores it in a static field of
 * Class_GK_Strike, and paints the shape at that index in a shared list with a faint white fill, a
 * 4-pixel white outline and full opacity. The leave handlers ignore the sender. They read the
 * stored index, restore that key's fill from its colour row in the layout's table, dim it to 0.4,
 * and remove the outline unless column 5 of the row is 1. For this to work, an enter for the same
 * layout must run before its leave, and the name numbering, the list order and the table row order
 * must all agree.
 */
using CommonAPI;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_GK_Strike : UserControl
    {
        /// <summary>
        /// Runs when the pointer enters an EU key shape. It maps the shape's Name to an index from
        /// 0 to 108 and stores it in GK_Strike_EU_Number. It then highlights the list entry at that
        /// index. The stored value stays in place for GK_Strike_MouseLeave_EU, which has no other
        /// way to know which key to restore.
        /// </summary>
        private void GK_Strike_MouseEnter_EU(object sender, MouseEventArgs e)
        {
            // The sender must be a Path. The as cast gives null for any other element, and reading
            // Name then throws NullReferenceException. A Name that matches no case leaves
            // GK_Strike_EU_Number unchanged, so the highlight below lands on whichever key was
            // stored last.
            switch ((sender as System.Windows.Shapes.Path).Name)
            {
                // The cases number the keys 0 to 108 with no gaps, so GK_Strike_RadioButtonList_EU
                // must hold at least 109 shapes in this same order. For example, the shape named
                // RadioButton_EU_Q gives 58, and list entry 58 is the one painted.
                case "RadioButton_EU_Escape":
                    Class_GK_Strike.GK_Strike_EU_Number = 0;
                    break;

                case "RadioButton_EU_F1":
                    Class_GK_Strike.GK_Strike_EU_Number = 1;
                    break;

                case "RadioButton_EU_F2":
                    Class_GK_Strike.GK_Strike_EU_Number = 2;
                    break;

                case "RadioButton_EU_F3":
                    Class_GK_Strike.GK_Strike_EU_Number = 3;
                    break;

                case "RadioButton_EU_F4":
                    Class_GK_Strike.GK_Strike_EU_Number = 4;
                    break;

                case "RadioButton_EU_F5":
                    Class_GK_Strike.GK_Strike_EU_Number = 5;
                    break;

                case "RadioButton_EU_F6":
                    Class_GK_Strike.GK_Strike_EU_Number = 6;
                    break;

                case "RadioButton_EU_F7":
                    Class_GK_Strike.GK_Strike_EU_Number = 7;
                    break;

                case "RadioButton_EU_F8":
                    Class_GK_Strike.GK_Strike_EU_Number = 8;
                    break;

                case "RadioButton_EU_F9":
                    Class_GK_Strike.GK_Strike_EU_Number = 9;
                    break;

                case "RadioButton_EU_F10":
                    Class_GK_Strike.GK_Strike_EU_Number = 10;
                    break;

                case "RadioButton_EU_F11":
                    Class_GK_Strike.GK_Strike_EU_Number = 11;
                    break;

                case "RadioButton_EU_F12":
                    Class_GK_Strike.GK_Strike_EU_Number = 12;
                    break;

                // After Escape and F1 to F12 at 0 to 12, indices 13 to 25 cover PrintScreen,
                // ScrollLock, PauseBreak, the six keys from Insert to PageDown, and the four
                // arrows, in the order written here.
                case "RadioButton_EU_PrintScreen":
                    Class_GK_Strike.GK_Strike_EU_Number = 13;
                    break;

                case "RadioButton_EU_ScrollLock":
                    Class_GK_Strike.GK_Strike_EU_Number = 14;
                    break;

                case "RadioButton_EU_PauseBreak":
                    Class_GK_Strike.GK_Strike_EU_Number = 15;
                    break;

                case "RadioButton_EU_Insert":
                    Class_GK_Strike.GK_Strike_EU_Number = 16;
                    break;

                case "RadioButton_EU_Home":
                    Class_GK_Strike.GK_Strike_EU_Number = 17;
                    break;

                case "RadioButton_EU_PageUp":
                    Class_GK_Strike.GK_Strike_EU_Number = 18;
                    break;

                case "RadioButton_EU_Delete":
                    Class_GK_Strike.GK_Strike_EU_Number = 19;
                    break;

                case "RadioButton_EU_End":
                    Class_GK_Strike.GK_Strike_EU_Number = 20;
                    break;

                case "RadioButton_EU_PageDown":
                    Class_GK_Strike.GK_Strike_EU_Number = 21;
                    break;

                case "RadioButton_EU_UpArrow":
                    Class_GK_Strike.GK_Strike_EU_Number = 22;
                    break;

                case "RadioButton_EU_LeftArrow":
                    Class_GK_Strike.GK_Strike_EU_Number = 23;
                    break;

                case "RadioButton_EU_DownArrow":
                    Class_GK_Strike.GK_Strike_EU_Number = 24;
                    break;

                case "RadioButton_EU_RightArrow":
                    Class_GK_Strike.GK_Strike_EU_Number = 25;
                    break;

                // The keypad takes 26 to 42, listed by rows of the keypad. KeypadPlus sits at 33,
                // after 7, 8 and 9, and KeypadEnter is last at 42, after KeypadComma.
                case "RadioButton_EU_NumLock":
                    Class_GK_Strike.GK_Strike_EU_Number = 26;
                    break;

                case "RadioButton_EU_KeypadSlash":
                    Class_GK_Strike.GK_Strike_EU_Number = 27;
                    break;

                case "RadioButton_EU_KeypadAsterisk":
                    Class_GK_Strike.GK_Strike_EU_Number = 28;
                    break;

                case "RadioButton_EU_KeypadMinus":
                    Class_GK_Strike.GK_Strike_EU_Number = 29;
                    break;

                case "RadioButton_EU_Keypad7":
                    Class_GK_Strike.GK_Strike_EU_Number = 30;
                    break;

                case "RadioButton_EU_Keypad8":
                    Class_GK_Strike.GK_Strike_EU_Number = 31;
                    break;

                case "RadioButton_EU_Keypad9":
                    Class_GK_Strike.GK_Strike_EU_Number = 32;
                    break;

                case "RadioButton_EU_KeypadPlus":
                    Class_GK_Strike.GK_Strike_EU_Number = 33;
                    break;

                case "RadioButton_EU_Keypad4":
                    Class_GK_Strike.GK_Strike_EU_Number = 34;
                    break;

                case "RadioButton_EU_Keypad5":
                    Class_GK_Strike.GK_Strike_EU_Number = 35;
                    break;

                case "RadioButton_EU_Keypad6":
                    Class_GK_Strike.GK_Strike_EU_Number = 36;
                    break;

                case "RadioButton_EU_Keypad1":
                    Class_GK_Strike.GK_Strike_EU_Number = 37;
                    break;

                case "RadioButton_EU_Keypad2":
                    Class_GK_Strike.GK_Strike_EU_Number = 38;
                    break;

                case "RadioButton_EU_Keypad3":
                    Class_GK_Strike.GK_Strike_EU_Number = 39;
                    break;

                case "RadioButton_EU_Keypad0":
                    Class_GK_Strike.GK_Strike_EU_Number = 40;
                    break;

                case "RadioButton_EU_KeypadComma":
                    Class_GK_Strike.GK_Strike_EU_Number = 41;
                    break;

                case "RadioButton_EU_KeypadEnter":
                    Class_GK_Strike.GK_Strike_EU_Number = 42;
                    break;

                // The main block starts at 43 with GraveAccentAndTilde. Digits 1 to 9 take 44 to
                // 52, 0 takes 53, and minus, equals and Backspace take 54 to 56.
                case "RadioButton_EU_GraveAccentAndTilde":
                    Class_GK_Strike.GK_Strike_EU_Number = 43;
                    break;

                case "RadioButton_EU_1":
                    Class_GK_Strike.GK_Strike_EU_Number = 44;
                    break;

                case "RadioButton_EU_2":
                    Class_GK_Strike.GK_Strike_EU_Number = 45;
                    break;

                case "RadioButton_EU_3":
                    Class_GK_Strike.GK_Strike_EU_Number = 46;
                    break;

                case "RadioButton_EU_4":
                    Class_GK_Strike.GK_Strike_EU_Number = 47;
                    break;

                case "RadioButton_EU_5":
                    Class_GK_Strike.GK_Strike_EU_Number = 48;
                    break;

                case "RadioButton_EU_6":
                    Class_GK_Strike.GK_Strike_EU_Number = 49;
                    break;

                case "RadioButton_EU_7":
                    Class_GK_Strike.GK_Strike_EU_Number = 50;
                    break;

                case "RadioButton_EU_8":
                    Class_GK_Strike.GK_Strike_EU_Number = 51;
                    break;

                case "RadioButton_EU_9":
                    Class_GK_Strike.GK_Strike_EU_Number = 52;
                    break;

                case "RadioButton_EU_0":
                    Class_GK_Strike.GK_Strike_EU_Number = 53;
                    break;

                case "RadioButton_EU_MinusAndUnderscore":
                    Class_GK_Strike.GK_Strike_EU_Number = 54;
                    break;

                case "RadioButton_EU_EqualsAndPlus":
                    Class_GK_Strike.GK_Strike_EU_Number = 55;
                    break;

                case "RadioButton_EU_Backspace":
                    Class_GK_Strike.GK_Strike_EU_Number = 56;
                    break;

                // Tab and the Q to BracketRight row take 57 to 69. CapsLock begins the next run at
                // 70.
                case "RadioButton_EU_Tab":
                    Class_GK_Strike.GK_Strike_EU_Number = 57;
                    break;

                case "RadioButton_EU_Q":
                    Class_GK_Strike.GK_Strike_EU_Number = 58;
                    break;

                case "RadioButton_EU_W":
                    Class_GK_Strike.GK_Strike_EU_Number = 59;
                    break;

                case "RadioButton_EU_E":
                    Class_GK_Strike.GK_Strike_EU_Number = 60;
                    break;

                case "RadioButton_EU_R":
                    Class_GK_Strike.GK_Strike_EU_Number = 61;
                    break;

                case "RadioButton_EU_T":
                    Class_GK_Strike.GK_Strike_EU_Number = 62;
                    break;

                case "RadioButton_EU_Y":
                    Class_GK_Strike.GK_Strike_EU_Number = 63;
                    break;

                case "RadioButton_EU_U":
                    Class_GK_Strike.GK_Strike_EU_Number = 64;
                    break;

                case "RadioButton_EU_I":
                    Class_GK_Strike.GK_Strike_EU_Number = 65;
                    break;

                case "RadioButton_EU_O":
                    Class_GK_Strike.GK_Strike_EU_Number = 66;
                    break;

                case "RadioButton_EU_P":
                    Class_GK_Strike.GK_Strike_EU_Number = 67;
                    break;

                case "RadioButton_EU_BracketLeft":
                    Class_GK_Strike.GK_Strike_EU_Number = 68;
                    break;

                case "RadioButton_EU_BracketRight":
                    Class_GK_Strike.GK_Strike_EU_Number = 69;
                    break;

                // CapsLock, A to L, SemicolonAndColon, ApostropheAndDoubleQuote and Enter take 70
                // to 82.
                case "RadioButton_EU_CapsLock":
                    Class_GK_Strike.GK_Strike_EU_Number = 70;
                    break;

                case "RadioButton_EU_A":
                    Class_GK_Strike.GK_Strike_EU_Number = 71;
                    break;

                case "RadioButton_EU_S":
                    Class_GK_Strike.GK_Strike_EU_Number = 72;
                    break;

                case "RadioButton_EU_D":
                    Class_GK_Strike.GK_Strike_EU_Number = 73;
                    break;

                case "RadioButton_EU_F":
                    Class_GK_Strike.GK_Strike_EU_Number = 74;
                    break;

                case "RadioButton_EU_G":
                    Class_GK_Strike.GK_Strike_EU_Number = 75;
                    break;

                case "RadioButton_EU_H":
                    Class_GK_Strike.GK_Strike_EU_Number = 76;
                    break;

                case "RadioButton_EU_J":
                    Class_GK_Strike.GK_Strike_EU_Number = 77;
                    break;

                case "RadioButton_EU_K":
                    Class_GK_Strike.GK_Strike_EU_Number = 78;
                    break;

                case "RadioButton_EU_L":
                    Class_GK_Strike.GK_Strike_EU_Number = 79;
                    break;

                case "RadioButton_EU_SemicolonAndColon":
                    Class_GK_Strike.GK_Strike_EU_Number = 80;
                    break;

                case "RadioButton_EU_ApostropheAndDoubleQuote":
                    Class_GK_Strike.GK_Strike_EU_Number = 81;
                    break;

                case "RadioButton_EU_Enter":
                    Class_GK_Strike.GK_Strike_EU_Number = 82;
                    break;

                // LeftShift, Z to M, the three punctuation keys and RightShift take 83 to 94.
                case "RadioButton_EU_LeftShift":
                    Class_GK_Strike.GK_Strike_EU_Number = 83;
                    break;

                case "RadioButton_EU_Z":
                    Class_GK_Strike.GK_Strike_EU_Number = 84;
                    break;

                case "RadioButton_EU_X":
                    Class_GK_Strike.GK_Strike_EU_Number = 85;
                    break;

                case "RadioButton_EU_C":
                    Class_GK_Strike.GK_Strike_EU_Number = 86;
                    break;

                case "RadioButton_EU_V":
                    Class_GK_Strike.GK_Strike_EU_Number = 87;
                    break;

                case "RadioButton_EU_B":
                    Class_GK_Strike.GK_Strike_EU_Number = 88;
                    break;

                case "RadioButton_EU_N":
                    Class_GK_Strike.GK_Strike_EU_Number = 89;
                    break;

                case "RadioButton_EU_M":
                    Class_GK_Strike.GK_Strike_EU_Number = 90;
                    break;

                case "RadioButton_EU_CommaAndLessThan":
                    Class_GK_Strike.GK_Strike_EU_Number = 91;
                    break;

                case "RadioButton_EU_PeriodAndBiggerThan":
                    Class_GK_Strike.GK_Strike_EU_Number = 92;
                    break;

                case "RadioButton_EU_SlashAndQuestionMark":
                    Class_GK_Strike.GK_Strike_EU_Number = 93;
                    break;

                case "RadioButton_EU_RightShift":
                    Class_GK_Strike.GK_Strike_EU_Number = 94;
                    break;

                // The bottom row, LeftCtrl to RightCtrl, takes 95 to 101. In this layout RightAlt
                // is 99.
                case "RadioButton_EU_LeftCtrl":
                    Class_GK_Strike.GK_Strike_EU_Number = 95;
                    break;

                case "RadioButton_EU_LeftGui":
                    Class_GK_Strike.GK_Strike_EU_Number = 96;
                    break;

                case "RadioButton_EU_LeftAlt":
                    Class_GK_Strike.GK_Strike_EU_Number = 97;
                    break;

                case "RadioButton_EU_Space":
                    Class_GK_Strike.GK_Strike_EU_Number = 98;
                    break;

                case "RadioButton_EU_RightAlt":
                    Class_GK_Strike.GK_Strike_EU_Number = 99;
                    break;

                case "RadioButton_EU_RightGui":
                    Class_GK_Strike.GK_Strike_EU_Number = 100;
                    break;

                case "RadioButton_EU_RightCtrl":
                    Class_GK_Strike.GK_Strike_EU_Number = 101;
                    break;

                // MM, Backslash and TildeHashtag are numbered 102 to 104, after the bottom row
                // rather than among the rows they border. Their indices therefore do not follow
                // row order.
                case "RadioButton_EU_MM":
                    Class_GK_Strike.GK_Strike_EU_Number = 102;
                    break;

                case "RadioButton_EU_Backslash":
                    Class_GK_Strike.GK_Strike_EU_Number = 103;
                    break;

                case "RadioButton_EU_TildeHashtag":
                    Class_GK_Strike.GK_Strike_EU_Number = 104;
                    break;

                // back, wheel, pause and next end the EU numbering at 105 to 108. The JP handler
                // gives the same four names 108 to 111, so an index from one layout does not carry
                // over to the other.
                case "RadioButton_EU_back":
                    Class_GK_Strike.GK_Strike_EU_Number = 105;
                    break;

                case "RadioButton_EU_wheel":
                    Class_GK_Strike.GK_Strike_EU_Number = 106;
                    break;

                case "RadioButton_EU_pause":
                    Class_GK_Strike.GK_Strike_EU_Number = 107;
                    break;

                case "RadioButton_EU_next":
                    Class_GK_Strike.GK_Strike_EU_Number = 108;
                    break;
            }
            // The shape is found through the stored index, not through sender. It is the hovered
            // shape only if entry N of GK_Strike_RadioButtonList_EU is the shape whose name maps
            // to N. The fill is white with alpha 33 of 255, about 13 percent, so it is mostly
            // transparent. It replaces the colour fill that the leave handler later rebuilds.
            Class_GK_Strike.GK_Strike_RadioButtonList_EU[Class_GK_Strike.GK_Strike_EU_Number].Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(33, 255, 255, 255));
            // The outline is opaque white. The leave handlers only change its thickness and never
            // reset this brush, so a key whose outline is kept after leave keeps this white
            // stroke.
            Class_GK_Strike.GK_Strike_RadioButtonList_EU[Class_GK_Strike.GK_Strike_EU_Number].Stroke = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
            // GK_Strike_MouseLeave_EU later keeps this thickness of 4 or sets it to 0, depending
            // on column 5 of the key's row in GK_Strike_EU.
            Class_GK_Strike.GK_Strike_RadioButtonList_EU[Class_GK_Strike.GK_Strike_EU_Number].StrokeThickness = 4;
            // Opacity is full while hovered. Leaving sets it back to 0.4, so the hovered key
            // stands out from keys that have been left.
            Class_GK_Strike.GK_Strike_RadioButtonList_EU[Class_GK_Strike.GK_Strike_EU_Number].Opacity = 1;
        }

        /// <summary>
        /// JP counterpart of GK_Strike_MouseEnter_EU. It writes GK_Strike_JP_Number and highlights
        /// an entry of GK_Strike_RadioButtonList_JP. Its indices run 0 to 111 with no gaps, so that
        /// list must hold at least 112 shapes in this order.
        /// </summary>
        private void GK_Strike_MouseEnter_JP(object sender, MouseEventArgs e)
        {
            // As in the EU handler, a sender that is not a Path gives null here, and reading Name
            // then throws. A Name with no matching case keeps the previously stored JP index.
            switch ((sender as System.Windows.Shapes.Path).Name)
            {
                // Indices 0 to 98, from Escape through Space, match the EU handler name for name.
                // The two layouts share their numbering up to that point.
                case "RadioButton_JP_Escape":
                    Class_GK_Strike.GK_Strike_JP_Number = 0;
                    break;

                case "RadioButton_JP_F1":
                    Class_GK_Strike.GK_Strike_JP_Number = 1;
                    break;

                case "RadioButton_JP_F2":
                    Class_GK_Strike.GK_Strike_JP_Number = 2;
                    break;

                case "RadioButton_JP_F3":
                    Class_GK_Strike.GK_Strike_JP_Number = 3;
                    break;

                case "RadioButton_JP_F4":
                    Class_GK_Strike.GK_Strike_JP_Number = 4;
                    break;

                case "RadioButton_JP_F5":
                    Class_GK_Strike.GK_Strike_JP_Number = 5;
                    break;

                case "RadioButton_JP_F6":
                    Class_GK_Strike.GK_Strike_JP_Number = 6;
                    break;

                case "RadioButton_JP_F7":
                    Class_GK_Strike.GK_Strike_JP_Number = 7;
                    break;

                case "RadioButton_JP_F8":
                    Class_GK_Strike.GK_Strike_JP_Number = 8;
                    break;

                case "RadioButton_JP_F9":
                    Class_GK_Strike.GK_Strike_JP_Number = 9;
                    break;

                case "RadioButton_JP_F10":
                    Class_GK_Strike.GK_Strike_JP_Number = 10;
                    break;

                case "RadioButton_JP_F11":
                    Class_GK_Strike.GK_Strike_JP_Number = 11;
                    break;

                case "RadioButton_JP_F12":
                    Class_GK_Strike.GK_Strike_JP_Number = 12;
                    break;

                case "RadioButton_JP_PrintScreen":
                    Class_GK_Strike.GK_Strike_JP_Number = 13;
                    break;

                case "RadioButton_JP_ScrollLock":
                    Class_GK_Strike.GK_Strike_JP_Number = 14;
                    break;

                case "RadioButton_JP_PauseBreak":
                    Class_GK_Strike.GK_Strike_JP_Number = 15;
                    break;

                case "RadioButton_JP_Insert":
                    Class_GK_Strike.GK_Strike_JP_Number = 16;
                    break;

                case "RadioButton_JP_Home":
                    Class_GK_Strike.GK_Strike_JP_Number = 17;
                    break;

                case "RadioButton_JP_PageUp":
                    Class_GK_Strike.GK_Strike_JP_Number = 18;
                    break;

                case "RadioButton_JP_Delete":
                    Class_GK_Strike.GK_Strike_JP_Number = 19;
                    break;

                case "RadioButton_JP_End":
                    Class_GK_Strike.GK_Strike_JP_Number = 20;
                    break;

                case "RadioButton_JP_PageDown":
                    Class_GK_Strike.GK_Strike_JP_Number = 21;
                    break;

                case "RadioButton_JP_UpArrow":
                    Class_GK_Strike.GK_Strike_JP_Number = 22;
                    break;

                case "RadioButton_JP_LeftArrow":
                    Class_GK_Strike.GK_Strike_JP_Number = 23;
                    break;

                case "RadioButton_JP_DownArrow":
                    Class_GK_Strike.GK_Strike_JP_Number = 24;
                    break;

                case "RadioButton_JP_RightArrow":
                    Class_GK_Strike.GK_Strike_JP_Number = 25;
                    break;

                case "RadioButton_JP_NumLock":
                    Class_GK_Strike.GK_Strike_JP_Number = 26;
                    break;

                case "RadioButton_JP_KeypadSlash":
                    Class_GK_Strike.GK_Strike_JP_Number = 27;
                    break;

                case "RadioButton_JP_KeypadAsterisk":
                    Class_GK_Strike.GK_Strike_JP_Number = 28;
                    break;

                case "RadioButton_JP_KeypadMinus":
                    Class_GK_Strike.GK_Strike_JP_Number = 29;
                    break;

                case "RadioButton_JP_Keypad7":
                    Class_GK_Strike.GK_Strike_JP_Number = 30;
                    break;

                case "RadioButton_JP_Keypad8":
                    Class_GK_Strike.GK_Strike_JP_Number = 31;
                    break;

                case "RadioButton_JP_Keypad9":
                    Class_GK_Strike.GK_Strike_JP_Number = 32;
                    break;

                case "RadioButton_JP_KeypadPlus":
                    Class_GK_Strike.GK_Strike_JP_Number = 33;
                    break;

                case "RadioButton_JP_Keypad4":
                    Class_GK_Strike.GK_Strike_JP_Number = 34;
                    break;

                case "RadioButton_JP_Keypad5":
                    Class_GK_Strike.GK_Strike_JP_Number = 35;
                    break;

                case "RadioButton_JP_Keypad6":
                    Class_GK_Strike.GK_Strike_JP_Number = 36;
                    break;

                case "RadioButton_JP_Keypad1":
                    Class_GK_Strike.GK_Strike_JP_Number = 37;
                    break;

                case "RadioButton_JP_Keypad2":
                    Class_GK_Strike.GK_Strike_JP_Number = 38;
                    break;

                case "RadioButton_JP_Keypad3":
                    Class_GK_Strike.GK_Strike_JP_Number = 39;
                    break;

                case "RadioButton_JP_Keypad0":
                    Class_GK_Strike.GK_Strike_JP_Number = 40;
                    break;

                case "RadioButton_JP_KeypadComma":
                    Class_GK_Strike.GK_Strike_JP_Number = 41;
                    break;

                case "RadioButton_JP_KeypadEnter":
                    Class_GK_Strike.GK_Strike_JP_Number = 42;
                    break;

                // The number row and the three letter rows use the same indices as EU, from
                // GraveAccentAndTilde at 43 to RightShift at 94.
                case "RadioButton_JP_GraveAccentAndTilde":
                    Class_GK_Strike.GK_Strike_JP_Number = 43;
                    break;

                case "RadioButton_JP_1":
                    Class_GK_Strike.GK_Strike_JP_Number = 44;
                    break;

                case "RadioButton_JP_2":
                    Class_GK_Strike.GK_Strike_JP_Number = 45;
                    break;

                case "RadioButton_JP_3":
                    Class_GK_Strike.GK_Strike_JP_Number = 46;
                    break;

                case "RadioButton_JP_4":
                    Class_GK_Strike.GK_Strike_JP_Number = 47;
                    break;

                case "RadioButton_JP_5":
                    Class_GK_Strike.GK_Strike_JP_Number = 48;
                    break;

                case "RadioButton_JP_6":
                    Class_GK_Strike.GK_Strike_JP_Number = 49;
                    break;

                case "RadioButton_JP_7":
                    Class_GK_Strike.GK_Strike_JP_Number = 50;
                    break;

                case "RadioButton_JP_8":
                    Class_GK_Strike.GK_Strike_JP_Number = 51;
                    break;

                case "RadioButton_JP_9":
                    Class_GK_Strike.GK_Strike_JP_Number = 52;
                    break;

                case "RadioButton_JP_0":
                    Class_GK_Strike.GK_Strike_JP_Number = 53;
                    break;

                case "RadioButton_JP_MinusAndUnderscore":
                    Class_GK_Strike.GK_Strike_JP_Number = 54;
                    break;

                case "RadioButton_JP_EqualsAndPlus":
                    Class_GK_Strike.GK_Strike_JP_Number = 55;
                    break;

                case "RadioButton_JP_Backspace":
                    Class_GK_Strike.GK_Strike_JP_Number = 56;
                    break;

                case "RadioButton_JP_Tab":
                    Class_GK_Strike.GK_Strike_JP_Number = 57;
                    break;

                case "RadioButton_JP_Q":
                    Class_GK_Strike.GK_Strike_JP_Number = 58;
                    break;

                case "RadioButton_JP_W":
                    Class_GK_Strike.GK_Strike_JP_Number = 59;
                    break;

                case "RadioButton_JP_E":
                    Class_GK_Strike.GK_Strike_JP_Number = 60;
                    break;

                case "RadioButton_JP_R":
                    Class_GK_Strike.GK_Strike_JP_Number = 61;
                    break;

                case "RadioButton_JP_T":
                    Class_GK_Strike.GK_Strike_JP_Number = 62;
                    break;

                case "RadioButton_JP_Y":
                    Class_GK_Strike.GK_Strike_JP_Number = 63;
                    break;

                case "RadioButton_JP_U":
                    Class_GK_Strike.GK_Strike_JP_Number = 64;
                    break;

                case "RadioButton_JP_I":
                    Class_GK_Strike.GK_Strike_JP_Number = 65;
                    break;

                case "RadioButton_JP_O":
                    Class_GK_Strike.GK_Strike_JP_Number = 66;
                    break;

                case "RadioButton_JP_P":
                    Class_GK_Strike.GK_Strike_JP_Number = 67;
                    break;

                case "RadioButton_JP_BracketLeft":
                    Class_GK_Strike.GK_Strike_JP_Number = 68;
                    break;

                case "RadioButton_JP_BracketRight":
                    Class_GK_Strike.GK_Strike_JP_Number = 69;
                    break;

                case "RadioButton_JP_CapsLock":
                    Class_GK_Strike.GK_Strike_JP_Number = 70;
                    break;

                case "RadioButton_JP_A":
                    Class_GK_Strike.GK_Strike_JP_Number = 71;
                    break;

                case "RadioButton_JP_S":
                    Class_GK_Strike.GK_Strike_JP_Number = 72;
                    break;

                case "RadioButton_JP_D":
                    Class_GK_Strike.GK_Strike_JP_Number = 73;
                    break;

                case "RadioButton_JP_F":
                    Class_GK_Strike.GK_Strike_JP_Number = 74;
                    break;

                case "RadioButton_JP_G":
                    Class_GK_Strike.GK_Strike_JP_Number = 75;
                    break;

                case "RadioButton_JP_H":
                    Class_GK_Strike.GK_Strike_JP_Number = 76;
                    break;

                case "RadioButton_JP_J":
                    Class_GK_Strike.GK_Strike_JP_Number = 77;
                    break;

                case "RadioButton_JP_K":
                    Class_GK_Strike.GK_Strike_JP_Number = 78;
                    break;

                case "RadioButton_JP_L":
                    Class_GK_Strike.GK_Strike_JP_Number = 79;
                    break;

                case "RadioButton_JP_SemicolonAndColon":
                    Class_GK_Strike.GK_Strike_JP_Number = 80;
                    break;

                case "RadioButton_JP_ApostropheAndDoubleQuote":
                    Class_GK_Strike.GK_Strike_JP_Number = 81;
                    break;

                case "RadioButton_JP_Enter":
                    Class_GK_Strike.GK_Strike_JP_Number = 82;
                    break;

                case "RadioButton_JP_LeftShift":
                    Class_GK_Strike.GK_Strike_JP_Number = 83;
                    break;

                case "RadioButton_JP_Z":
                    Class_GK_Strike.GK_Strike_JP_Number = 84;
                    break;

                case "RadioButton_JP_X":
                    Class_GK_Strike.GK_Strike_JP_Number = 85;
                    break;

                case "RadioButton_JP_C":
                    Class_GK_Strike.GK_Strike_JP_Number = 86;
                    break;

                case "RadioButton_JP_V":
                    Class_GK_Strike.GK_Strike_JP_Number = 87;
                    break;

                case "RadioButton_JP_B":
                    Class_GK_Strike.GK_Strike_JP_Number = 88;
                    break;

                case "RadioButton_JP_N":
                    Class_GK_Strike.GK_Strike_JP_Number = 89;
                    break;

                case "RadioButton_JP_M":
                    Class_GK_Strike.GK_Strike_JP_Number = 90;
                    break;

                case "RadioButton_JP_CommaAndLessThan":
                    Class_GK_Strike.GK_Strike_JP_Number = 91;
                    break;

                case "RadioButton_JP_PeriodAndBiggerThan":
                    Class_GK_Strike.GK_Strike_JP_Number = 92;
                    break;

                case "RadioButton_JP_SlashAndQuestionMark":
                    Class_GK_Strike.GK_Strike_JP_Number = 93;
                    break;

                case "RadioButton_JP_RightShift":
                    Class_GK_Strike.GK_Strike_JP_Number = 94;
                    break;

                case "RadioButton_JP_LeftCtrl":
                    Class_GK_Strike.GK_Strike_JP_Number = 95;
                    break;

                case "RadioButton_JP_LeftGui":
                    Class_GK_Strike.GK_Strike_JP_Number = 96;
                    break;

                case "RadioButton_JP_LeftAlt":
                    Class_GK_Strike.GK_Strike_JP_Number = 97;
                    break;

                case "RadioButton_JP_Space":
                    Class_GK_Strike.GK_Strike_JP_Number = 98;
                    break;

                // Here the layouts diverge. JP has no RightAlt case, so RightGui is 99 and
                // RightCtrl is 100, where EU gives them 100 and 101.
                case "RadioButton_JP_RightGui":
                    Class_GK_Strike.GK_Strike_JP_Number = 99;
                    break;

                case "RadioButton_JP_RightCtrl":
                    Class_GK_Strike.GK_Strike_JP_Number = 100;
                    break;

                // dragon and JP1 to JP6 take 101 to 107. The EU handler has no case for these
                // names, and the EU names MM, Backslash and TildeHashtag have no JP case.
                case "RadioButton_JP_dragon":
                    Class_GK_Strike.GK_Strike_JP_Number = 101;
                    break;

                case "RadioButton_JP_JP1":
                    Class_GK_Strike.GK_Strike_JP_Number = 102;
                    break;

                case "RadioButton_JP_JP2":
                    Class_GK_Strike.GK_Strike_JP_Number = 103;
                    break;

                case "RadioButton_JP_JP3":
                    Class_GK_Strike.GK_Strike_JP_Number = 104;
                    break;

                case "RadioButton_JP_JP4":
                    Class_GK_Strike.GK_Strike_JP_Number = 105;
                    break;

                case "RadioButton_JP_JP5":
                    Class_GK_Strike.GK_Strike_JP_Number = 106;
                    break;

                case "RadioButton_JP_JP6":
                    Class_GK_Strike.GK_Strike_JP_Number = 107;
                    break;

                // back, wheel, pause and next close the JP numbering at 108 to 111, three places
                // later than in EU.
                case "RadioButton_JP_back":
                    Class_GK_Strike.GK_Strike_JP_Number = 108;
                    break;

                case "RadioButton_JP_wheel":
                    Class_GK_Strike.GK_Strike_JP_Number = 109;
                    break;

                case "RadioButton_JP_pause":
                    Class_GK_Strike.GK_Strike_JP_Number = 110;
                    break;

                case "RadioButton_JP_next":
                    Class_GK_Strike.GK_Strike_JP_Number = 111;
                    break;
            }
            // The same highlight as the EU handler, applied to the JP list through the stored
            // index. For example, RadioButton_JP_RightCtrl stores 100, so entry 100 of
            // GK_Strike_RadioButtonList_JP is painted with the 13 percent white fill.
            Class_GK_Strike.GK_Strike_RadioButtonList_JP[Class_GK_Strike.GK_Strike_JP_Number].Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(33, 255, 255, 255));
            Class_GK_Strike.GK_Strike_RadioButtonList_JP[Class_GK_Strike.GK_Strike_JP_Number].Stroke = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
            // GK_Strike_MouseLeave_EU and GK_Strike_MouseLeave both read a layout's stored index
            // and zero StrokeThickness unless column 5 is 1. Neither reads GK_Strike_JP_Number.
            Class_GK_Strike.GK_Strike_RadioButtonList_JP[Class_GK_Strike.GK_Strike_JP_Number].StrokeThickness = 4;
            // Full opacity marks the hovered JP key until something sets its opacity again.
            Class_GK_Strike.GK_Strike_RadioButtonList_JP[Class_GK_Strike.GK_Strike_JP_Number].Opacity = 1;
        }

        /// <summary>
        /// Restores the US key whose index is in GK_Strike_US_Number. It ignores sender and acts on
        /// whatever index that field holds; these handlers read that field but never assign it. The
        /// row of GK_Strike_US at that index supplies both the colour and the outline rule.
        /// </summary>
        private void GK_Strike_MouseLeave(object sender, MouseEventArgs e)
        {
            // Columns 2, 3 and 4 of the key's row are used as red, green and blue, each cast to
            // byte. The table values must lie in 0 to 255 to give the intended colour. For
            // example, 0, 128 and 255 in those columns give an opaque blue-leaning fill with no
            // alpha from the table.
            Class_GK_Strike.GK_Strike_RadioButtonList_US[Class_GK_Strike.GK_Strike_US_Number].Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)Class_GK_Strike.GK_Strike_US[Class_GK_Strike.GK_Strike_US_Number, 2], (byte)Class_GK_Strike.GK_Strike_US[Class_GK_Strike.GK_Strike_US_Number, 3], (byte)Class_GK_Strike.GK_Strike_US[Class_GK_Strike.GK_Strike_US_Number, 4]));
            // 0.4 is the resting opacity. It is set on every leave regardless of column 5, so a
            // key that keeps its outline is dimmed too.
            Class_GK_Strike.GK_Strike_RadioButtonList_US[Class_GK_Strike.GK_Strike_US_Number].Opacity = 0.4;
            // Column 5 decides the outline. Only a value of exactly 1 keeps the stroke left by the
            // hover. Any other value, including 0, removes it by zeroing the thickness while the
            // white brush stays set.
            if (Class_GK_Strike.GK_Strike_US[Class_GK_Strike.GK_Strike_US_Number, 5] != 1)
            {
                // Zero thickness hides the outline, and the next hover sets it back to 4.
                Class_GK_Strike.GK_Strike_RadioButtonList_US[Class_GK_Strike.GK_Strike_US_Number].StrokeThickness = 0;
            }
        }

        /// <summary>
        /// EU version of GK_Strike_MouseLeave. It uses GK_Strike_EU_Number as stored by
        /// GK_Strike_MouseEnter_EU and the row of GK_Strike_EU at that index. For example, after
        /// hovering RadioButton_EU_Q, row 58 gives the fill colour from columns 2 to 4 and decides
        /// the outline from column 5.
        /// </summary>
        private void GK_Strike_MouseLeave_EU(object sender, MouseEventArgs e)
        {
            // This line and the two below undo the hover's fill, opacity and, when column 5 is not
            // 1, its outline. The white stroke brush set on enter is left in place.
            Class_GK_Strike.GK_Strike_RadioButtonList_EU[Class_GK_Strike.GK_Strike_EU_Number].Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)Class_GK_Strike.GK_Strike_EU[Class_GK_Strike.GK_Strike_EU_Number, 2], (byte)Class_GK_Strike.GK_Strike_EU[Class_GK_Strike.GK_Strike_EU_Number, 3], (byte)Class_GK_Strike.GK_Strike_EU[Class_GK_Strike.GK_Strike_EU_Number, 4]));
            // This dims the key back to 0.4, the opacity it has whenever it is not hovered.
            Class_GK_Strike.GK_Strike_RadioButtonList_EU[Class_GK_Strike.GK_Strike_EU_Number].Opacity = 0.4;
            // Same rule as the US handler: 1 in column 5 keeps the 4-pixel outline, and anything
            // else removes it.
            if (Class_GK_Strike.GK_Strike_EU[Class_GK_Strike.GK_Strike_EU_Number, 5] != 1)
            {
                // Zeroing only the thickness is enough to hide the outline, because the enter
                // handler sets thickness and brush again on the next hover.
                Class_GK_Strike.GK_Strike_RadioButtonList_EU[Class_GK_Strike.GK_Strike_EU_Number].StrokeThickness = 0;
            }
        }
    }
}
